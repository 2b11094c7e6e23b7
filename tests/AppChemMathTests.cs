// DRASALOR.App chemistry and maths lessons: each lesson's scene opens through the DRASALOR rig and one of its
// steps is driven through the main panel (see AppLesson in AppPhysicsTests.cs); then the maths and chemistry panels,
// the chemistry drag items and SolidAndPlaneGraphics' shape cycle.
using System;
using System.Collections.Generic;
using System.Linq;
using DRASALOR.App;
using DRASALOR.Core;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AppChemMathTests
    {
        static readonly string[] Chemistry =
        {
            "AtomicStructure Concept clip:character/Concept0; CharacterCurrencyController Concept clip:character/Concept0; CharcoalBurningExperiment ConceptR clip:character/yanshi1",
            "CompositionOfMatter Concept clip:character/yanshi1_1; DrainageGasCollectionDevice Concept clip:character/Concept0; ImproveOxygenContent Concept clip:character/Concept0",
            "LiquidDrugsAccess Concept clip:character/Concept0; MeasureOxygenContent ConceptR clip:character/1_1; OxygenProperties Concept clip:character/Concept0",
            "PACChangeController ConceptR clip:a4/anim3; PACPropertyController Concept none; SolidDrugsAccess Concept clip:character/1_0",
            "WashingGlassware ConceptR clip:character/yanshi2; WireBurningExperiment Introduce clip:character/yindao; WoodReignition Concept clip:character/Concept0",
        };

        static readonly string[] Maths =
        {
            "AboutOriginSymmetryController ConceptR clip:anim/anim3; AngleCompareController ConceptR shown:anim3; AngularBisectorsPDController ConceptR shown:anim3",
            "ArcLengthAndAreaController ConceptR clip:anim/anim3; AxisymmetricController ConceptR shown:anim3; BallStructuralFeaturesIController ConceptR shown:anim3",
            "BallStructuralFeaturesIIController ConceptR shown:anim3; BallSuperficialAreaController ConceptR shown:anim3; BallVolumeController ConceptR shown:anim3",
            "BuildBridgeSiteSelectionController ConceptR shown:anim3; CAAAngleController ConceptR shown:anim3; CAngleAndSAngleController ConceptR shown:anim3",
            "CCPositionRelationController ConceptR clip:anim/anim3; CCTSuperficialAreaController ConceptR shown:anim3; CCTVolumeController ConceptR shown:anim3",
            "CentralAngleController ConceptR clip:anim/anim3; CentralSymmetricController ConceptR clip:anim/anim3; CentralSymmetricFigureController ConceptR shown:anim3",
            "CircularConeStructuralFeaturesIController ConceptR shown:anim3; CircularConeStructuralFeaturesIIController ConceptR shown:anim3; CircularTruncatedStructuralFeaturesIController ConceptR shown:anim3",
            "CircularTruncatedStructuralFeaturesIIController ConceptR shown:anim3; CombinationViewController ConceptR clip:anim/anim3; CongruentTriangleController ConceptR shown:anim3",
            "CoordinatesTranslationController Concept none; CubeExpansionDiagramIController ConceptR shown:anim3; CubeExpansionDiagramIIController ConceptR shown:anim3",
            "CubeExpansionDiagramIIIController ConceptR shown:anim3; CylinderlStructuralFeaturesIController ConceptR shown:anim3; CylinderlStructuralFeaturesIIController ConceptR shown:anim3",
            "DetermineCircleController ConceptR clip:anim/anim3; DrawAxisymmetricFigureController ConceptR shown:anim3; DrawWhoIsLikeController ConceptR clip:anim/anim3",
            "EquilateralTriangleController ConceptR shown:anim3; EquipartitionSegmentTheoremController ConceptR clip:anim/anim3; GeneralDrankHorseController ConceptR shown:anim3",
            "GraphicSimilarityController ConceptR shown:anim3; InscribedQuadrilateralController ConceptR shown:anim3; InscribelAngleTheoremIController ConceptR clip:anim/anim3",
            "InscribelAngleTheoremIIController ConceptR clip:anim/anim3; IntersectionLineController ConceptR shown:anim3; IsoscelesTriangleController ConceptR shown:anim3",
            "KnowAngleController ConceptR shown:anim3; KnowCircleController ConceptR clip:anim/anim3; KnowParallelogramController ConceptR clip:anim/anim3",
            "KnowPolygonController ConceptR shown:anim3; KnowProjectionController ConceptR clip:anim/anim3; KnowRectangleController ConceptR clip:anim/anim3",
            "KnowRhombusController ConceptR clip:anim/anim3; KnowSquareController ConceptR clip:anim/anim3; KonwPlaneIController ConceptR shown:anim3",
            "KonwPlaneIIController ConceptR shown:anim3; KonwTranslationController ConceptR shown:anim3; LALPosRelationController ConceptR shown:anim3",
            "LAPParallelDeterminationController ConceptR shown:anim3; LAPParallelNatureController ConceptR clip:anim/anim3; LAPPosRelationController ConceptR shown:anim3",
            "LAPVerticalDeterminationController ConceptR shown:anim3; LAPVerticalNatureController ConceptR shown:anim3; LCPositionRelationController ConceptR clip:a/anim3",
            "LineRaySegmentController ConceptR shown:anim3; LineSegmentComparisonController ConceptR shown:anim3; MakeAxisProblemController ConceptR shown:anim3",
            "MakeIsoscelesTriangleController ConceptR clip:anim/anim3; OrthographicProjectionController ConceptR clip:anim/anim3; PAPParallelDeterminationController ConceptR clip:anim/anim3",
            "PAPParallelNatureController ConceptR clip:anim/anim3; PAPPosRelationController ConceptR shown:anim3; PAPVerticalDeterminationController ConceptR shown:anim3",
            "PAPVerticalNatureController ConceptR shown:anim3; ParallelLineController ConceptR shown:anim3; ParallelLineDeterminationController ConceptR shown:anim3",
            "ParallelLineNatureController ConceptR shown:anim3; ParallelogramPredicateController ConceptR clip:anim/anim3; PCPositionRelationController ConceptR clip:anim/anim3",
            "PerpendicularToStringController ConceptR clip:anim/anim3; PointLinePlaneBodyIController ConceptR shown:anim3; PointLinePlaneBodyIIController ConceptR shown:anim3",
            "PolarCoordinateSystemController Concept none; PolygonInnerAnglesController ConceptR shown:anim3; PolyhedralClassificationController ConceptR shown:anim3",
            "PrismStructuralFeaturesIController1 ConceptR shown:anim3; PrismStructuralFeaturesIIController ConceptR shown:anim3; PyramidStructuralFeaturesIController ConceptR shown:anim2",
            "PyramidStructuralFeaturesIIController ConceptR shown:anim3; PythagoreanTheoremController ConceptR shown:anim3; RectangleViewController ConceptR clip:anim/anim3",
            "RegularHexagonViewController ConceptR clip:anim/anim3; RegularPolygonsAndCircleController ConceptR clip:a/anim3; ReversePythagoreanTheoremController ConceptR shown:anim3",
            "RotationOfFigureController ConceptR shown:anim3; SimpleAssemblyStructuralFeaturesController ConceptR shown:anim3; SineAngleTheoremController ConceptR clip:anim/anim3",
            "SJXPredicateController ConceptR clip:anim/anim3; SJXPropertyController ConceptR clip:anim/anim3; SolidAndPlaneGraphicsController ConceptR shown:anim2",
            "SolidFgureExpansionDiagramController ConceptR shown:anim2; SpatialGeometryController ConceptR shown:anim2; TheoremPiecewiseProportionalityController ConceptR clip:anim/anim3",
            "ThreeViewsController ConceptR clip:anim/anim3; TrangleHCAController ConceptR shown:anim3; TriangleCongruenceDecisionIController ConceptR shown:anim3",
            "TriangleCongruenceDecisionIIController ConceptR clip:anim/anim3; TriangleCongruenceDecisionIIIController ConceptR shown:anim3; TriangleExteriorAngleController ConceptR shown:anim3",
            "TriangleInnerAngleController ConceptR shown:anim3; TriangleSidesController ConceptR shown:anim3; TriangleStabilityController ConceptR shown:anim3",
            "TriangularPrismExpansionDiagramController ConceptR shown:anim3; TrustumStructuralFeaturesIController ConceptR shown:anim3; TrustumStructuralFeaturesIIController ConceptR shown:anim3",
            "UseProtractorController ConceptR shown:anim3; VerticalBisectorMappingProblemController ConceptR clip:anim/anim3; VerticalLineController ConceptR shown:anim3",
            "VrticalBisectorPController ConceptR shown:anim3; WhoIsLikeController ConceptR shown:anim3; XYCoordinateSystemController ConceptR shown:anim3",
            "XYGeographicPositionController Concept none; XYZCoordinateSystemController ConceptR shown:anim3",
        };

        public static IEnumerable<object[]> ChemistryLessons => AppLesson.Cases(Chemistry);
        public static IEnumerable<object[]> MathsLessons => AppLesson.Cases(Maths);

        [Theory]
        [MemberData(nameof(ChemistryLessons))]
        public void ChemistryLessonStep(string lesson, string step, string expect) => AppLesson.Run(lesson, step, expect);

        [Theory]
        [MemberData(nameof(MathsLessons))]
        public void MathsLessonStep(string lesson, string step, string expect) => AppLesson.Run(lesson, step, expect);
    

        // The maths and chemistry panels in their own scenes (each closed at the start), opened, then one step of theirs:
        // what it shows, as "<scale|text|rotz|open>:<child>".
        static readonly Dictionary<string, Action<UIBase>> PanelSteps = new Dictionary<string, Action<UIBase>>
        {
            ["MathOperatePanel"] = p => Press(p, "Btn1"),
            ["MathIIOperatePanel"] = p => Press(p, "Btn2"),
            ["MathPurePanel"] = p => { },
            ["MathByTimeTipPanel"] = p => MgrCenter.Instance.SendMsg(new MsgString(3020, "tip")),
            ["ChemistryTitlePanel"] = p => { p.InitPanel(1); Press(p, "TipBtn"); },
            ["ChemistryTimePanel"] = p => p.InitPanel(30),
        };

        static void Press(UIBase p, string button) => p.transform.Find(button).GetComponent<Button>().onClick.Invoke();

        [Theory]
        [InlineData("MathOperatePanel", "scale:Btn1/BG", "0", 30)]
        [InlineData("MathIIOperatePanel", "scale:Btn1/BG scale:Btn2/BG", "0 1", 30)]
        [InlineData("MathPurePanel", "open:", "True", 30)]
        [InlineData("MathByTimeTipPanel", "text:TipTxt open:", "tip True", 30)]
        [InlineData("MathByTimeTipPanel", "open:", "False", 150)]
        [InlineData("ChemistryTitlePanel", "text:TipTxt scale:BG", "TitleDetail 1 1", 30)]
        [InlineData("ChemistryTimePanel", "rotz:Fen rotz:Miao", "357 180", 60)]
        public void PanelStepShows(string scene, string what, string expect, int frames)
        {
            AppLesson.Open(scene, 2);
            UIBase panel = UnityEngine.Object.FindObjectsOfType<UIBase>(true).First(u => u.GetType().Name == scene);
            if (what.Contains("/BG"))
            {
                // The marks that the lost scene held under the buttons (<button>/BG): a panel of its own with them.
                var go = new GameObject(scene);
                foreach (string b in new[] { "Btn1", "Btn2" })
                {
                    var btn = new GameObject(b, typeof(RectTransform), typeof(Button));
                    btn.transform.SetParent(go.transform, false);
                    new GameObject("BG", typeof(RectTransform)).transform.SetParent(btn.transform, false);
                }
                panel = (UIBase)go.AddComponent(panel.GetType());
                EngineLoop.RunFrames(2);
            }
            Assert.False(panel.gameObject.activeSelf);
            panel.OpenPanel();
            EngineLoop.RunFrames(30);
            PanelSteps[scene](panel);
            EngineLoop.RunFrames(frames);
            string Seen(string w)
            {
                string[] k = w.Split(':');
                Transform t = k[1] == "" ? panel.transform : panel.transform.Find(k[1]);
                switch (k[0])
                {
                    case "scale": return Math.Round(t.localScale.x, 2).ToString();
                    case "text": return t.GetComponent<Text>().text;
                    case "rotz": return Math.Round(t.eulerAngles.z).ToString();
                }
                return t.gameObject.activeSelf.ToString();
            }
            Assert.Equal(expect, string.Join(" ", what.Split(' ').Select(Seen)));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // MagneticStrengthTipPanel in its lesson: the fourth concept page opens it and counts its reading up to 18.
        [Fact]
        public void MagneticStrengthTipCountsUpToTheReading()
        {
            Component c = AppLesson.Open("MagneticStrengthController");
            AppLesson.Click("ConceptBtn", 60);
            AppLesson.Call(c, "ClickBtnRight", BtnState.Concept, 3);
            UIBase tip = UIMgr.Instance.GetPanel("TipPanel");
            Text num = tip.transform.Find("NumTxt").GetComponent<Text>();
            Assert.True(EngineLoop.RunUntil(() => num.text == "18", 10), num.text);
            Assert.True(tip.gameObject.activeSelf);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // ChemistryDragItemByTrigger (PACChange's drag items): an item dragged onto a holder it matches reports the match
        // (item, holder) and stays; dragged onto another it slides back to its start.
        [Theory]
        [InlineData("hole", true)]
        [InlineData("other", false)]
        public void ChemistryDragMatchesItsHolder(string holder, bool match)
        {
            AppLesson.Open("PACChangeController");
            var target = new GameObject(holder, typeof(BoxCollider));
            target.GetComponent<BoxCollider>().isTrigger = true;
            target.transform.position = new Vector3(0, -5, 5);
            var go = new GameObject("item", typeof(BoxCollider));
            go.transform.position = new Vector3(3, -5, 5);
            var item = go.AddComponent<ChemistryDragItemByTrigger>();
            go.GetComponent<Rigidbody>().isKinematic = true;
            item.matchs = new[] { "hole" };
            item.onMatchSuccess = new ChemistryDragItemByTrigger.MatchEvent();
            string got = null;
            item.onMatchSuccess.AddListener((a, b) => got = a + ">" + b);
            item.OnStart(null);
            QuickDrag drag = go.GetComponent<QuickDrag>();
            drag.onDragStart.Invoke(new Gesture());
            go.transform.position = new Vector3(0, -5, 5);
            EngineLoop.RunFrames(2);
            drag.onDragEnd.Invoke(new Gesture());
            EngineLoop.RunFrames(15);
            Assert.Equal(match ? "item>hole" : null, got);
            Assert.Equal(new Vector3(match ? 0 : 3, -5, 5).ToString(), go.transform.position.ToString());
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // SolidAndPlaneGraphics (UType pyramids, ZType prisms): in point mode each model click shows the next pyramid, round
        // to the first; face mode then shows the prism of that turn, and a click the next prism.
        [Fact]
        public void SolidAndPlaneGraphicsCyclesItsShapes()
        {
            Component c = AppLesson.Open("SolidAndPlaneGraphicsController");
            string[] shapes = { "sanLengZhui", "siLengZhui", "wuLengZhui", "liuLengZhui", "sanLengZhu", "siLengZhu", "wuLengZhu", "liuLengZhu" };
            string Shown() => string.Join(",", shapes.Where(f => ((GameObject)c.GetType().GetField(f).GetValue(c)).activeSelf));
            var seen = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                AppLesson.Call(c, "ClickModel", "model");
                seen.Add(Shown());
            }
            AppLesson.Call(c, "Mian");
            seen.Add(Shown());
            AppLesson.Call(c, "ClickModel", "model");
            seen.Add(Shown());
            Assert.Equal("siLengZhui wuLengZhui liuLengZhui sanLengZhui sanLengZhu siLengZhu", string.Join(" ", seen));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }
    }
}
