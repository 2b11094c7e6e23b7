// DRASALOR.App chemistry and maths lessons: each lesson's scene opens through the DRASALOR rig, and one of its steps and
// then its App section are driven through the main panel (AppLesson in AppPhysicsTests.cs opens and presses), many on to
// their results by their own controls; the top-level measuring and chemistry lessons' App run to their results, and the
// controls they show only from their App on; then the scene data that the lessons' App sections need (a grid, a chemistry
// step's clip, a tip, counters, pages and a slider range, PACChange's drag items), the maths panels in their lessons and
// SolidAndPlaneGraphics' shape cycle.
using System;
using System.Collections.Generic;
using System.Linq;
using DRASALOR.App;
using DRASALOR.Core;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AppChemMathTests
    {
        static readonly string[] Chemistry =
        {
            "AtomicStructure Concept clip:character/Concept0 zhongziBtn>zhiziBtn>dianziBtn>clip:character/caozuo1",
            "CharacterCurrencyController Concept clip:character/Concept0 clip:character/App0",
            "CharcoalBurningExperiment ConceptR clip:character/yanshi1 _mutanBtn>clip:character/caozuo1",
            "CompositionOfMatter Concept clip:character/yanshi1_1 _o2Btn>_o2FenziBtn>_returnBtn>_shuiBtn>_shuiFenziBtn>_returnBtn>_tieBtn>_tieFenziBtn>_returnBtn>panel:ShowPanel",
            "DrainageGasCollectionDevice Concept clip:character/Concept0 _shuicaoBtn>_shaobeiBtn>_o2pingBtn>_shaobeiSlider=0>_pinggaiSlider=max>_o2pingyiBtn>_zhuangzhiyiBtn>_h2o2Slider=1>_o2pingShouJiBtn>_o2pingGaiBtn>panel:ShowPanel",
            "DrainageGasCollectionDevice Concept clip:character/Concept0 _shuicaoBtn>_shaobeiBtn>_o2pingBtn>_shaobeiSlider=0.005>_pinggaiSlider=max>_o2pingyiBtn>_zhuangzhiyiBtn>_h2o2Slider=1>_o2pingShouJiBtn>_o2pingGaiBtn>panel:ShowPanel",
            "ImproveOxygenContent Concept clip:character/Concept0 _xiangzi2Btn>zhongzhaoBtn>quHongLinSlider=0>jiujingdengBtn>_honglindianranSlider=100>_honglindianranSlider=0>_honglinDownSlider=max>panel:ShowPanel",
            "LiquidDrugsAccess Concept clip:character/Concept0 shihuishuiBtn>daoSlider=0>fentaiBtn>dijiaBtn>dijiaBtn>dijiaBtn>panel:ShowPanel",
            "MeasureOxygenContent ConceptR clip:character/1_1 _rightDownSlider=1>_jqpButton>_leftDownSlider=0>_jiaziSlider=max>_honglinButton>_honglinSlider=1>_jiujingdengButton>_dianHonglinSlider=100>_dianHonglinSlider=0>_honglinDownSlider=max>_jiaziSlider=0>panel:ShowPanel",
            "OxygenProperties Concept clip:character/Concept0 _muutanBtn>_ganguoqianBtn>_jiujingdengBtn>_o21Slider=max>_kongqiSlider=max>_co2Slider=max>panel:GuidePanel>_o2BiaoQian@_qitiaBiaoQian>_kongqiBiaoQian@_qitibBiaoQian>_co2BiaoQian@_qiticBiaoQian>panel:ShowPanel",
            "PACChangeController ConceptR clip:a4/anim3 shown:app; PACPropertyController Concept audio:Concept0 audio:App0",
            "SolidDrugsAccess Concept clip:character/1_0 fenmoBtn>yaoshiBtn>shiguanSlider=1>yaoshiSlider=max>shiguanUpSlider=0>kuaiBtn>nieziBtn>shiguanSlider=1>yaoshiSlider=max>shiguanUpSlider=0>panel:ShowPanel",
            "WashingGlassware ConceptR clip:character/yanshi2 _shaobeiBtn>_shaobeiSlider=1>_zhengliushuiBtn>_yaohuangSlider=max>_shuicaoBtn>_shiguandaoshuicaoSlider=0>_shiguanshuaBtn>_shiguanupdownSlider=1>_zhengliushuiBtn>_yaohuangSlider=0>_yaohuangSlider=max>_shuicaoBtn>_shiguandaoshuicaoSlider=0>_shiguanBtn>_xijietuBtn>panel:ShowPanel",
            "WireBurningExperiment Introduce clip:character/yindao _jiujingdengBtn>_tiesi1Btn>_tiesi1Slider=max>_tiesi2Btn>_timeText=3s>_tiesi2DownSlider=max>check2=四氧化三铁>check1=四氧化三铁>check1=铁>panel:ShowPanel",
            "WoodReignition Concept clip:character/Concept0 _jiujingdengtn>_huocaihetn>_jiujingdengSlider=max>_mutiaoSlider=max>_mutiaoximieSlider=max>_mutiaoximieSlider=0>_mutiaoximieSlider=max>_jiqipingSlider=max>_mutiaofuranSlider=max>"
                + string.Concat(Enumerable.Repeat("_resreshBtn>_mutiaoximieSlider2=max>_mutiaoximieSlider2=0>_mutiaoximieSlider2=max>_mutiaofuranSlider2=max>", 3)) + "panel:ShowPanel",
        };

        static readonly string[] Maths =
        {
            "AboutOriginSymmetryController ConceptR clip:anim/anim3; AngleCompareController ConceptR shown:anim3>SwitchRBtn>SwitchRBtn>tag:0; AngularBisectorsPDController ConceptR shown:anim3",
            "ArcLengthAndAreaController ConceptR clip:anim/anim3; AxisymmetricController ConceptR shown:anim3; BallStructuralFeaturesIController ConceptR shown:anim3",
            "BallStructuralFeaturesIIController ConceptR shown:anim3; BallSuperficialAreaController ConceptR shown:anim3; BallVolumeController ConceptR shown:anim3",
            "BuildBridgeSiteSelectionController ConceptR shown:anim3; CAngleAndSAngleController ConceptR shown:anim3",
            "CAAAngleController ConceptR shown:anim3 ConfirmBtn>AddBtn>AddBtn>AddBtn>AddBtn>ConfirmBtn>tip:∠1和∠5互为同位角",
            "CCPositionRelationController ConceptR clip:anim/anim3; CCTSuperficialAreaController ConceptR shown:anim3; CCTVolumeController ConceptR shown:anim3",
            "CentralAngleController ConceptR clip:anim/anim3; CentralSymmetricController ConceptR clip:anim/anim3; CentralSymmetricFigureController ConceptR shown:anim3",
            "CircularConeStructuralFeaturesIController ConceptR shown:anim3; CircularConeStructuralFeaturesIIController ConceptR shown:anim3; CircularTruncatedStructuralFeaturesIController ConceptR shown:anim3",
            "CircularTruncatedStructuralFeaturesIIController ConceptR shown:anim3; CombinationViewController ConceptR clip:anim/anim3; CongruentTriangleController ConceptR shown:anim3 RightBtn>ConfirmBtn>tip:0>panel:OperatePanel>ConfirmBtn>tip:2",
            "CoordinatesTranslationController Concept on:anim2; CubeExpansionDiagramIController ConceptR shown:anim3",
            "CubeExpansionDiagramIIController ConceptR shown:anim3 ConfirmBtn>SubBtn>ConfirmBtn>shown:ddbb",
            "CubeExpansionDiagramIIIController ConceptR shown:anim3 " + string.Concat(Enumerable.Repeat("ConfirmBtn>RightBtn>", 5)) + "ConfirmBtn>tip:0",
            "CylinderlStructuralFeaturesIController ConceptR shown:anim3; CylinderlStructuralFeaturesIIController ConceptR shown:anim3 AddBtn>ConfirmBtn>panel:AnimationPanel",
            "DetermineCircleController ConceptR clip:anim/anim3; DrawAxisymmetricFigureController ConceptR shown:anim3; DrawWhoIsLikeController ConceptR clip:anim/anim3",
            "EquilateralTriangleController ConceptR shown:anim3; EquipartitionSegmentTheoremController ConceptR clip:anim/anim3; GeneralDrankHorseController ConceptR shown:anim3",
            "GraphicSimilarityController ConceptR shown:anim3; InscribelAngleTheoremIController ConceptR clip:anim/anim3",
            "InscribedQuadrilateralController ConceptR shown:anim3 Btn1>hidden:g>s=1>panel:AnimationPanel>label:t2_1=50°>label:t1_1=130°",
            "InscribelAngleTheoremIIController ConceptR clip:anim/anim3; IntersectionLineController ConceptR shown:anim3; IsoscelesTriangleController ConceptR shown:anim3",
            "KnowAngleController ConceptR shown:anim3 shown:UI; KnowCircleController ConceptR clip:anim/anim3; KnowParallelogramController ConceptR clip:anim/anim3",
            "KnowPolygonController ConceptR shown:anim3; KnowProjectionController ConceptR clip:anim/anim3 panel:OperatePanel>toggle2>dim:toggle1; KnowRectangleController ConceptR clip:anim/anim3",
            "KnowRhombusController ConceptR clip:anim/anim3; KnowSquareController ConceptR clip:anim/anim3; KonwPlaneIController ConceptR shown:anim3",
            "KonwPlaneIIController ConceptR shown:anim3; KonwTranslationController ConceptR shown:anim3; LALPosRelationController ConceptR shown:anim3",
            "LAPParallelDeterminationController ConceptR shown:anim3; LAPParallelNatureController ConceptR clip:anim/anim3; LAPPosRelationController ConceptR shown:anim3",
            "LAPVerticalDeterminationController ConceptR shown:anim3; LAPVerticalNatureController ConceptR shown:anim3; LCPositionRelationController ConceptR clip:a/anim3",
            "LineRaySegmentController ConceptR shown:anim3 AddBtn>AddBtn>AddBtn>ConfirmBtn>AddBtn>AddBtn>shown:xian3>hidden:xian2>hidden:xian5>shown:xian4",
            "LineSegmentComparisonController ConceptR shown:anim3; MakeAxisProblemController ConceptR shown:anim3",
            "MakeIsoscelesTriangleController ConceptR clip:anim/anim3; OrthographicProjectionController ConceptR clip:anim/anim3; PAPParallelDeterminationController ConceptR clip:anim/anim3",
            "PAPParallelNatureController ConceptR clip:anim/anim3; PAPPosRelationController ConceptR shown:anim3; PAPVerticalDeterminationController ConceptR shown:anim3",
            "PAPVerticalNatureController ConceptR shown:anim3; ParallelLineController ConceptR shown:anim3; ParallelLineDeterminationController ConceptR shown:anim3",
            "ParallelLineNatureController ConceptR shown:anim3; ParallelogramPredicateController ConceptR clip:anim/anim3; PCPositionRelationController ConceptR clip:anim/anim3",
            "PerpendicularToStringController ConceptR clip:anim/anim3; PointLinePlaneBodyIController ConceptR shown:anim3; PointLinePlaneBodyIIController ConceptR shown:anim3",
            "PolarCoordinateSystemController Concept on:anim2 panel:OperatePanel>dim:DownBtn>dim:UpBtn; PolygonInnerAnglesController ConceptR shown:anim3; PolyhedralClassificationController ConceptR shown:anim3",
            "PrismStructuralFeaturesIController1 ConceptR shown:anim3 UpBtn>RightBtn>pose:1_5; PrismStructuralFeaturesIIController ConceptR shown:anim3 ConfirmBtn>AddBtn>AddBtn>ConfirmBtn>clip:ac",
            "PyramidStructuralFeaturesIController ConceptR shown:anim2 AddBtn>ConfirmBtn>shown:sac>tip:1",
            "PyramidStructuralFeaturesIIController ConceptR shown:anim3 SubBtn>ConfirmBtn>clip:sdh; PythagoreanTheoremController ConceptR shown:anim3; RectangleViewController ConceptR clip:anim/anim3 t2>pose:bc",
            "RegularHexagonViewController ConceptR clip:anim/anim3 t2>pose:down>t1>pose:up; RegularPolygonsAndCircleController ConceptR clip:a/anim3; ReversePythagoreanTheoremController ConceptR shown:anim3",
            "RotationOfFigureController ConceptR shown:anim3 panel:OperatePanelI; SimpleAssemblyStructuralFeaturesController ConceptR shown:anim3; SineAngleTheoremController ConceptR clip:anim/anim3",
            "SJXPredicateController ConceptR clip:anim/anim3; SJXPropertyController ConceptR clip:anim/anim3; SolidAndPlaneGraphicsController ConceptR shown:anim2",
            "SolidFgureExpansionDiagramController ConceptR shown:anim2 ConfirmBtn>AddBtn>ConfirmBtn>AddBtn>ConfirmBtn>shown:ABACAD",
            "SpatialGeometryController ConceptR shown:anim2 ConfirmBtn>AddBtn>AddBtn>ConfirmBtn>tip:AC是长方体的一条面对角线; TheoremPiecewiseProportionalityController ConceptR clip:anim/anim3",
            "ThreeViewsController ConceptR clip:anim/anim3; TrangleHCAController ConceptR shown:anim3; TriangleCongruenceDecisionIController ConceptR shown:anim3",
            "TriangleCongruenceDecisionIIController ConceptR clip:anim/anim3; TriangleCongruenceDecisionIIIController ConceptR shown:anim3; TriangleExteriorAngleController ConceptR shown:anim3",
            "TriangleInnerAngleController ConceptR shown:anim3; TriangleSidesController ConceptR shown:anim3 panel:OperatePanel>toggle1>clip:a1>label:t=c=1cm; TriangleStabilityController ConceptR shown:anim3",
            "TriangularPrismExpansionDiagramController ConceptR shown:anim3; TrustumStructuralFeaturesIController ConceptR shown:anim3 AddBtn>AddBtn>ConfirmBtn>clip:a3>tip:0",
            "TrustumStructuralFeaturesIIController ConceptR shown:anim3 ConfirmBtn>RightBtn>ConfirmBtn>UpBtn>ConfirmBtn>LeftBtn>ConfirmBtn>clip:OO'A'A",
            "UseProtractorController ConceptR shown:anim3; VerticalBisectorMappingProblemController ConceptR clip:anim/anim3 clip:a/idle; VerticalLineController ConceptR shown:anim3",
            "VrticalBisectorPController ConceptR shown:anim3; WhoIsLikeController ConceptR shown:anim3; XYCoordinateSystemController ConceptR shown:anim3",
            "XYGeographicPositionController Concept on:anim2; XYZCoordinateSystemController ConceptR shown:anim3",
        };

        // TestStoneDensity weighed and its beaker step run, up to its cards, each put on a slot (a wrong one: tip 5, then each
        // card taken off by the mouse and put right).
        const string StoneCards = "TestStoneDensity shikuaiuibtn>50g>20g>20g2>10g>youmaSlider=0.2>shown:shuju_1>shaobeiuibtn>shown:shuju_4>shown:kapian>";

        // The measuring and chemistry lessons at the top level: their App run by their own controls to its result.
        static readonly string[] Measuring =
        {
            StoneCards + "kapian/30.2@kacao/30.2>kapian/11@kacao/11>tip:4>shown:shuju_5",
            StoneCards + "kapian/30.2@kacao/11>kapian/11@kacao/30.2>tip:5>kapian/11@kapian>kapian/30.2@kacao/30.2>kapian/11@kacao/11>shown:shuju_5",
            "TestVolumeMassController 5>20g>10g>youmaSlider=3.5>shown:shuju_5",
            "TestWaterMassController shaobeiUIBtn>50g>20g>20g2>10g>youmaSlider=0.8>shown:shuju_kongshaobei",
            "TestMassController xuanfamaBtn>20g>20g2>10g>label:Text100g=50g",
            "TestSolidMassController uiBtn_lvkuai1>uiBtnfama>50g>20g>20g2>10g>youmaSlider=2>shown:lvkuai1shuju",
            "BalanceUseController slider=0>circleSlider=0.5>shaobeiObj@tuopan>tip:1>famaBtn>200g>100g>50g>20g>20g2>10g>5g>slideryouma2=10>panel:ShowPanel",
            "getDrugController slider=0>luomuslider=0.5>famaBtn>20g>20g2>slider=10>" + string.Concat(Enumerable.Repeat("quyaoCircle=1>", 4))
                + "quyaoCircle=0.5>fangyaoCircle=1>fangyaoCircle=1>panel:ShowPanel",
            "UseGraduateController handClickUI>FalseBtn>tip:0>quyaoCircle=1>tip:1>freshUI>label:mlTextshow=0毫升>quyaoCircle=0.45>label:mlTextshow=≈30毫升"
                + ">dianguanUI>shixianCircle=0.8>tip:3>freshUI2>shixianCircle=0.5>ditouUI>panel:ShowPanel",
            "ConvesLensImageController xuanfamaBtn>tu5tg>xuanfamaBtn>tu10tg>sliderLz=20>slidergp=35.4>tip:0",
            "PeriodicTableController " + string.Concat(Enumerable.Range(1, 9).Select(i => $"yuansu{i}>yuansu{i}_pos>ended:caozuoyuansu{i}>")) + "panel:ShowPanel",
            "ChemistryElementSymbolController fe_2/card>cl_2/card>h_2/card>na_2/card>tip:0>"
                + string.Concat(new[] { "fe", "cl", "h", "na" }.SelectMany(e => new[] { 1, 2 }.Select(i => $"{e}_{i}/card>{e}_{i + 2}/card>hidden:{e}_{i}/card>"))) + "panel:ShowPanel",
            "ChemistryElementController C>H>tip:1>refreshBtn>C>O>panel:ShowPanel",
        };

        public static IEnumerable<object[]> MeasuringLessons => AppLesson.Cases(Measuring);

        // A top-level measuring or chemistry lesson's App run by its controls (the uses of Use) to the sign of its result,
        // which shows only then (within 40 s of the last use, as its clips and timers run).
        [Theory]
        [MemberData(nameof(MeasuringLessons))]
        public void AppRunsToItsResult(string lesson, string app)
        {
            AppLesson.Open(lesson);
            string[] presses = app.Split('>');
            Assert.False(Seen(presses[^1]));
            AppLesson.Click("AppBtn", 1);
            foreach (string press in presses.SkipLast(1))
                Use(press);
            Assert.True(EngineLoop.RunUntil(() => Seen(presses[^1]), 40), lesson + ": no " + presses[^1]);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // getDrug's App pressed again after the weights are placed and the rider moved partway starts over at the
        // rider's zeroing: once its opening clip ends, the rider's slider button shows.
        [Fact]
        public void GetDrugAppAgainMidWeighingStartsAtTheRider()
        {
            Component c = AppLesson.Open("getDrugController");
            AppLesson.Click("AppBtn", 1);
            foreach (string press in "slider=0>luomuslider=0.5>famaBtn>20g>20g2>slider=5".Split('>'))
                Use(press);
            AppLesson.Click("AppBtn", 1);
            Assert.True(EngineLoop.RunUntil(() => Field<GameObject>(c, "operateUI").activeInHierarchy, 20), "operateUI");
            Assert.True(Field<BalanceExtendUI>(c, "sliderBtn").gameObject.activeInHierarchy, "sliderBtn");
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // A measuring lesson's Concept pressed while its App's rider is off zero mid-weighing leaves the rider's reading hidden.
        [Theory]
        [InlineData("TestWaterMassController", "shaobeiUIBtn>youmaSlider=0.5")]
        [InlineData("TestVolumeMassController", "5>youmaSlider=2")]
        [InlineData("TestStoneDensity", "shikuaiuibtn>youmaSlider=0.1")]
        public void ConceptMidWeighingHidesTheRiderReading(string lesson, string app)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("AppBtn", 1);
            foreach (string press in app.Split('>'))
                Use(press);
            AppLesson.Click("ConceptBtn", 60);
            Assert.False(Field<GameObject>(c, "youmatextMesh").activeSelf, "rider reading shown");
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Controls that the code shows or turns on only from its App (or a later step) on, and what its Introduce hides until
        // a later step (tips, lab panels, later models), can't be pressed or seen at the lesson's start; the step given (its
        // main panel's buttons in turn) shows the first of them again; a step "<label>=<text>": the lesson's label reads the text
        // (TestSolidMass' Concept weighing, page 3, ends on its weights' 30 g).
        [Theory]
        [InlineData("MoleculeRunController", "shuiBtn")]
        [InlineData("SolidDrugsAccess", "fenmoBtn kuaiBtn")]
        [InlineData("ChemistryElementController", "refreshBtn")]
        [InlineData("UseGraduateController", "handClickUI freshUI freshUI2")]
        [InlineData("TestSolidMassController", "shiyanqicai xijie heiban lvkuai1shuju famaMassText caozuoUIPanel uiBtnfama uiBtnyouma", "ConceptBtn SwitchRBtn SwitchRBtn famaMassText=30g")]
        [InlineData("BalanceUseController", "slider")]
        [InlineData("UseThermometersController", "wenduji tiwen", "ConceptBtn")]
        [InlineData("PACChangeController", "app anim2 anim3 anim9", "AppBtn")]
        [InlineData("PythagoreanTheoremController", "anim2 anim3 anim6 app", "ConceptBtn")]
        public void AppControlsCantBePressedAtTheStart(string lesson, string controls, string step = null)
        {
            Component c = AppLesson.Open(lesson);
            bool Shown(string f) => c.GetType().GetField(f).GetValue(c) is var v
                && (v as GameObject ?? ((Component)v).gameObject).activeInHierarchy && (!(v is Behaviour b) || b.enabled);
            Assert.DoesNotContain(controls.Split(' '), Shown);
            foreach (string button in step?.Split(' ') ?? new string[0])
                if (button.Split('=') is var r && r.Length == 2)
                    Assert.True(EngineLoop.RunUntil(() => ((GameObject)c.GetType().GetField(r[0]).GetValue(c)).GetComponent<TextMesh>().text == r[1], 5), button);
                else
                    AppLesson.Click(button, 1);
            Assert.True(step == null || EngineLoop.RunUntil(() => Shown(controls.Split(' ')[0]), 5), step);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        public static IEnumerable<object[]> ChemistryLessons => AppLesson.Cases(Chemistry);
        public static IEnumerable<object[]> MathsLessons => AppLesson.Cases(Maths).Select(c => c.Length == 4 ? c : c.Append("panel:OperatePanel").ToArray());

        [Theory]
        [MemberData(nameof(ChemistryLessons))]
        [MemberData(nameof(MathsLessons))]
        public void LessonStepThenApp(string lesson, string step, string expect, string app) => Sections(lesson, step, expect, app);

        // A lesson's step on its main panel (Introduce | Concept | ConceptR: Concept, then the right arrow) after another
        // section, then its App section (a maths lesson's opens its OperatePanel, unless the table says otherwise), with
        // the uses of the lesson's own controls that come first ("<control>>...>", see Use), which a maths lesson shows only
        // from its App on. Each shows within 3 s what was not so before it: "clip:[<object>/]<clip>" plays, "panel:<name>"
        // opens, "shown:<model>" shows a model of the lesson ("on:<model>": switches it on, in a lesson that hides its shadow
        // plane; "hidden:[<holder>/]<object>" hides one), "audio:<clip>" narrates the page, "dim:<toggle>" dims the label of
        // the lesson's option toggle (it is off; "dim:<button>": the button can't be pressed), "tag:<id>" shows that tag of
        // the lesson (faded in beside its target), "tip:<text>" shows the tip, "label:<label>=<text>" a label reads the text, "pose:<clip>" poses the model in that
        // clip (its last one, played or not), "ended:<clip>" the clip has played to its end.
        static void Sections(string lesson, string step, string expect, string app)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click(step == "Introduce" ? "ConceptBtn" : "IntroduceBtn");
            if (step == "ConceptR")
                AppLesson.Click("ConceptBtn");
            foreach ((string button, string[] presses) in new[] { (step == "ConceptR" ? "SwitchRBtn" : step + "Btn", expect.Split('>')), ("AppBtn", app.Split('>')) })
            {
                string what = presses[^1];
                Assert.True(EngineLoop.RunUntil(() => !Seen(what), 5), lesson + ": " + what + " before " + button);
                if (button == "AppBtn" && c is MathCharacterBase)
                    Assert.DoesNotContain(presses.Where(p => !p.Contains(':')).Select(p => Control(p.Split('=')[0])), b => b && b.gameObject.activeInHierarchy);
                AppLesson.Click(button, 1);
                foreach (string press in presses.SkipLast(1))
                    Use(press);
                Assert.True(EngineLoop.RunUntil(() => Seen(what), 3), lesson + ": no " + what + " after " + button);
            }
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // A use of a lesson's control, once the lesson shows it (and has it on): "<control>" pressed (a button, toggle or a
        // tapped part, "<holder>/<part>" one under that holder); "<slider>=<value|max>" pressed, slid there and let go;
        // "<arc slider>=<0..1>" dragged along its arc from its start to that point of it (0 and 1: from one end to past the
        // other; "<circle slider>=<0..1>" round its circle from its start) and let go; "<picker>=<entry>" dragged until that
        // entry snaps; "<label>=<text>" waited for until it reads the text (a timer); "<item>@<target>" dragged (its
        // QuickDrag) onto the target (each may be "<holder>/<name>"); a sign of a step (as "panel:<name>") waited for.
        internal static void Use(string press)
        {
            string[] p = press.Split('='), d = press.Split('@');
            if (press.Contains(':'))
            {
                Assert.True(EngineLoop.RunUntil(() => Seen(press), 10), press);
                EngineLoop.RunFrames(2);
                return;
            }
            if (d.Length == 2)
            {
                AppTest.MouseDrag(Part(d[0]).position, Part(d[1]).position);
                return;
            }
            Behaviour control = p.Length == 1 ? Control(press) : UnityEngine.Object.FindObjectsOfType<Behaviour>(true)
                .First(b => b.name == p[0] && (b is Slider || b is ArcSlider || b is CircleSlider || b is ChemistryItemCheck || b is Text));
            Assert.True(control, press);
            Assert.True(EngineLoop.RunUntil(() => control.isActiveAndEnabled && (!(control is Selectable s) || s.IsInteractable())
                && (!(control is Text t) || t.text == p[1]), 30), press);
            EngineLoop.RunFrames(2);
            switch (control)
            {
                case Behaviour _ when p.Length == 1:
                    AppLesson.Pointer(control, ExecuteEvents.pointerClickHandler);
                    break;
                case Slider slider:
                    AppLesson.Pointer(control, ExecuteEvents.pointerDownHandler);
                    slider.value = p[1] == "max" ? slider.maxValue : float.Parse(p[1]);
                    AppLesson.Pointer(control, ExecuteEvents.pointerUpHandler);
                    break;
                case ArcSlider _:
                case CircleSlider _:
                    // The angles run from the handle's left (the slider mirrors x): pressed at one end, moved in steps to
                    // the point (past the other end).
                    AppLesson.Pointer(control, ExecuteEvents.pointerEnterHandler);
                    AppLesson.Pointer(control, ExecuteEvents.pointerDownHandler);
                    var arc = control as ArcSlider;
                    float v = float.Parse(p[1]), from = !arc ? 2 : v == 0 ? arc.endAngle : arc.startAngle;
                    float to = !arc ? 2 + 356 * v : v == 0 ? arc.startAngle - 15 : v == 1 ? arc.endAngle + 15 : Mathf.Lerp(arc.startAngle, arc.endAngle, v);
                    for (int k = 0; k <= 4; k++)
                    {
                        float angle = (from + (to - from) * k / 4) * Mathf.Deg2Rad;
                        Input.mousePosition = control.transform.position + new Vector3(-100 * Mathf.Cos(angle), 100 * Mathf.Sin(angle), 0);
                        EngineLoop.RunFrames(15);
                    }
                    AppLesson.Pointer(control, ExecuteEvents.pointerUpHandler);
                    break;
                case ChemistryItemCheck picker:
                    Pick(picker, p[1]);
                    break;
            }
            EngineLoop.RunFrames(2);
        }

        // A user's drag of a picker's list until the entry snaps: up by a row's height per row shows the later entries.
        static void Pick(ChemistryItemCheck picker, string entry)
        {
            EngineLoop.RunFrames(2);
            var list = picker.mLoopListView;
            var e = new PointerEventData(EventSystem.current) { position = Vector2.zero };
            ExecuteEvents.Execute(list.gameObject, e, ExecuteEvents.beginDragHandler);
            e.position = new Vector2(0, SuperScrollView.LoopListView2.RowHeight * (Array.IndexOf(picker.mitemArray, entry) - list.CurSnapNearestItemIndex));
            ExecuteEvents.Execute(list.gameObject, e, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(list.gameObject, e, ExecuteEvents.endDragHandler);
        }

        // A lesson's control that a use names ("<holder>/<name>": the one under that holder): a button or toggle, a slider,
        // dial or picker, or a part of a model that a tap reaches.
        static Behaviour Control(string name) => UnityEngine.Object.FindObjectsOfType<Behaviour>(true).FirstOrDefault(b => Named(b, name)
            && (b is Selectable || b is ArcSlider || b is CircleSlider || b is ChemistryItemCheck || b is EventTrigger));

        static bool Named(Component c, string path) => c.name == path.Split('/')[^1] && (!path.Contains('/') || c.transform.parent.name == path.Split('/')[0]);

        static Transform Part(string path) => UnityEngine.Object.FindObjectsOfType<Transform>(true).First(t => Named(t, path));

        static bool Seen(string expect)
        {
            string[] e = expect.Split(':'), p = e[1].Split('/'), label = e[1].Split('=', 2);
            switch (e[0])
            {
                case "tip": return UIMgr.Instance.GetPanel("TipPanel").gameObject.activeSelf && Tip().text == e[1];
                case "label": return UnityEngine.Object.FindObjectsOfType<Component>().Any(c => c.name == label[0] && ((c as TextMesh)?.text == label[1] || (c as Text)?.text == label[1]));
                case "hidden": return !Part(e[1]).gameObject.activeSelf;
                case "ended": return !AppLesson.Playing(e[1]);
                case "pose": return UnityEngine.Object.FindObjectsOfType<Animation>().Any(a => a.Cast<AnimationState>().Any(s => s.name == e[1] && s.weight == 1));
                case "clip": return UnityEngine.Object.FindObjectsOfType<Animation>(true).Any(a => (p.Length == 1 || a.name == p[0]) && a.IsPlaying(p[^1]));
                case "panel": return UnityEngine.Object.FindObjectsOfType<UIBase>(true).Any(u => u.name == e[1] && u.gameObject.activeInHierarchy);
                case "audio": return UnityEngine.Object.FindObjectsOfType<AudioSource>(true).Any(a => a.isPlaying && a.clip && a.clip.name == e[1]);
                case "dim": return UnityEngine.Object.FindObjectsOfType<MIIIToggle>(true).FirstOrDefault(m => m.name == e[1]) is MIIIToggle m
                    ? m.GetComponentInChildren<Text>().color.a < 1 : !((Selectable)Control(e[1])).IsInteractable();
                case "tag": return UnityEngine.Object.FindObjectsOfType<TagItem>().Any(t => t.id == int.Parse(e[1]) && t.GetComponent<CanvasGroup>().alpha == 1);
            }
            return UnityEngine.Object.FindObjectsOfType<Transform>(true).Any(t => t.name == e[1] && t.parent && t.parent.name == "Character"
                && (e[0] == "on" ? t.gameObject.activeSelf : t.gameObject.activeInHierarchy));
        }

        // A press on a lesson's control, through its pointer click.
        static void Tap(Component control, int frames = 30)
        {
            ExecuteEvents.Execute(control.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            EngineLoop.RunFrames(frames);
        }

        static T Field<T>(Component lesson, string name) => (T)lesson.GetType().GetField(name).GetValue(lesson);

        static Text Tip() => UIMgr.Instance.GetPanel("TipPanel").transform.Find("TipTxt").GetComponent<Text>();

        // The lesson opened at its App section, with its operate panel open.
        static Component OpenApp(string lesson, string panel = "OperatePanel")
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("AppBtn");
            Assert.True(EngineLoop.RunUntil(() => UIMgr.Instance.GetPanel(panel).gameObject.activeSelf, 3), panel);
            return c;
        }

        // XYCoordinateSystem's grid (rows Row1..Row9 of 9 cells): the marker starts at the origin cell (4, 4), moves along
        // its row with the right button, and a confirm off the target cell gets the "try again" tip (1).
        [Fact]
        public void GridLessonMovesItsMarkerAndChecksTheTarget()
        {
            Component c = OpenApp("XYCoordinateSystemController");
            Transform marker = Field<Transform>(c, "bi");
            var pad = Field<ALMEDEXToggle>(c, "t");
            Assert.Equal(new Vector3(4, 0, -4), marker.localPosition);
            Tap(pad.transform.Find("RightBtn").GetComponent<Button>());
            Assert.Equal(new Vector3(5, 0, -4), marker.localPosition);
            Tap(pad.transform.Find("LeftBtn").GetComponent<Button>());
            Tap(pad.transform.Find("ConfirmBtn").GetComponent<Button>());
            Assert.Equal("1", Tip().text);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // ParallelLine's App: lines at 180 and 30 degrees are parallel; the second dial let go there turns both lines green
        // and opens the success tip (0).
        [Fact]
        public void ParallelLinesAt180And30AreParallel()
        {
            Component c = OpenApp("ParallelLineController");
            Field<Transform>(c, "t1").localEulerAngles = new Vector3(0, 0, 180);
            Field<Transform>(c, "t2").localEulerAngles = new Vector3(0, 0, 30);
            Use("s1=0.5");
            Use("s2=0.5");
            Assert.Equal(Color.green, Field<MeshRenderer>(c, "m1").sharedMaterial.color);
            Assert.Equal("0", Tip().text);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // KnowCircle's grid (rows Row1..Row11): the marker, moved down from its start cell (4, 0) to the ninth row, sits on
        // that row's first cell.
        [Fact]
        public void KnowCircleMarkerReachesTheNinthRow()
        {
            Component c = OpenApp("KnowCircleController");
            for (int i = 0; i < 4; i++)
                Use("DownBtn");
            Assert.Equal(Field<Transform[]>(c, "Row9")[0].localPosition, Field<Transform>(c, "yuangiu").localPosition);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // The solids turned about an axis of their figure (qi): a new axis (B and C) picked, then the Concept section
        // entered while qi still moves to it; the move's end (3 s) opens no tip or operate panel over the concept.
        [Theory]
        [InlineData("CircularConeStructuralFeaturesIController")]
        [InlineData("CylinderlStructuralFeaturesIController")]
        public void ConceptStopsTheAxisMove(string lesson)
        {
            OpenApp(lesson);
            Use("toggle2");
            Use("toggle3");
            AppLesson.Click("ConceptBtn", 150);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIBase>(), u => u.name == "OperatePanel" || u.name == "TipPanel" || u.name == "BubbleTextPanel");
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // A step-table chemistry lesson's App section: its first step plays App0 on the model, from and to frames counted
        // in the rate of the model's default clip, and at its end frame the step's end callback stops it.
        [Fact]
        public void ChemistryAppStepPlaysToItsEndFrame()
        {
            AppLesson.Open("CharacterCurrencyController");
            AppLesson.Click("AppBtn", 1);
            Assert.True(AppLesson.Playing("App0"));
            Assert.True(EngineLoop.RunUntil(() => !AppLesson.Playing("App0"), 5));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // A step-table chemistry lesson's right arrow is the one its code finds in the scene (Canvas/MainPanel/RightLower/
        // SwitchRBtn): its presses step the demonstration (Concept page 1 plays yanshi1) and, past the last Concept page,
        // into App, whose first page shows and narrates; there the lesson locks the arrow and hides its image. Its App
        // then runs to the result: the charcoal, the tongs' slider slid to its end (the lamp shows), the lamp, the
        // slider that puts the charcoal in the jar, and after the expression's 7 s and the last clip, the result panel.
        [Fact]
        public void ChemistryArrowStepsThroughConceptIntoApp()
        {
            Component c = AppLesson.Open("CharcoalBurningExperiment");
            Button right = AppLesson.Btn("SwitchRBtn");
            AppLesson.Click("ConceptBtn", 1);
            AppLesson.Click(right, 1);
            Assert.True(AppLesson.Playing("yanshi1"));
            for (int page = 2; page <= 4; page++)
                AppLesson.Click(right, 1);
            Assert.False(Seen("audio:App0"));
            AppLesson.Click(right);
            Assert.True(Seen("audio:App0"));
            Assert.Equal("App title 0", UIMgr.Instance.GetPanel("MainPanel").transform.Find("TitleTxt").GetComponent<Text>().text);
            Assert.Equal("False False", right.interactable + " " + right.transform.Find("RightImg").gameObject.activeSelf);
            AppLesson.Click(Field<Button>(c, "_mutanBtn"));
            foreach ((string slider, string button) in new[] { ("_qumutanSlider", "_jiujingdengBtn"), ("_mutanjinruSlider", null) })
            {
                var s = Field<Slider>(c, slider);
                Assert.True(EngineLoop.RunUntil(() => s.gameObject.activeInHierarchy, 5), slider);
                s.value = s.maxValue;
                if (button != null)
                    AppLesson.Click(Field<Button>(c, button));
            }
            Assert.False(Seen("panel:ShowPanel"));
            Assert.True(EngineLoop.RunUntil(() => Seen("panel:ShowPanel"), 5));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // AtomicStructure's App: the three particles pressed, then for each element (hydrogen, carbon, sodium) its button,
        // its slider slid to the end (sodium has none), and its formula's three numbers picked; the result panel opens
        // when the narration that the last answer starts ends.
        [Fact]
        public void AtomicStructureAnswersOpenItsResultAtTheNarrationEnd()
        {
            Component c = AppLesson.Open("AtomicStructure");
            AppLesson.Click("AppBtn");
            foreach (string particle in new[] { "zhongziBtn", "zhiziBtn", "dianziBtn" })
                AppLesson.Click(Field<Button>(c, particle), 1);
            var slider = Field<Slider>(c, "_slider");
            foreach ((string element, string quiz, string answer) in new[] { ("hBtn", "gongshiH", "1 0 1"), ("cBtn", "gongshiC", "6 6 6"), ("naBtn", "gongshiNA", "11 12 11") })
            {
                AppLesson.Click(Field<Button>(c, element));
                var formula = Field<GameObject>(c, quiz);
                if (element != "naBtn")
                {
                    Assert.True(EngineLoop.RunUntil(() => slider.gameObject.activeInHierarchy, 5), element);
                    slider.value = slider.maxValue;
                }
                Assert.True(EngineLoop.RunUntil(() => formula.activeInHierarchy, 5), quiz);
                string[] numbers = answer.Split(' ');
                for (int i = 0; i < 3; i++)
                {
                    Pick(formula.transform.Find("ScrollView" + i).GetComponent<ChemistryItemCheck>(), numbers[i]);
                }
                Assert.True(EngineLoop.RunUntil(() => !formula.activeInHierarchy, 5), quiz);
            }
            Assert.False(Seen("panel:ShowPanel"));
            Assert.True(Seen("audio:App2"));
            Assert.True(EngineLoop.RunUntil(() => Seen("panel:ShowPanel"), 5));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // AtomicStructure's Concept page 4 shows its table with the rows hidden, and its narration (Concept3) shows them one
        // by one, at its 10th, 17th and 26th second.
        [Fact]
        public void AtomicStructureNarrationShowsItsTableRows()
        {
            Component c = AppLesson.Open("AtomicStructure");
            AppLesson.Click("ConceptBtn");
            for (int page = 1; page <= 3; page++)
                AppLesson.Click("SwitchRBtn", 1);
            var shown = new List<string>();
            // At 9.5, 12.5, 19.5 and 27.5 s of the narration (30 frames a second).
            foreach (int frames in new[] { 285, 90, 210, 240 })
            {
                EngineLoop.RunFrames(frames);
                shown.Add(string.Join(",", Field<GameObject[]>(c, "_tableLineObj").Select(r => r.activeSelf)));
            }
            Assert.Equal("False,False,False True,False,False True,True,False True,True,True", string.Join(" ", shown));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // CentralAngle's slider runs 0..720: at 360, released, the angle shown is 60 degrees and the tip for the central
        // angle (0) opens (MathByTimeTipPanel); it stays its time (2.5 s from its fade-in), then fades out and closes.
        [Fact]
        public void CentralAngleTipsTheAngleItMeasured()
        {
            Component c = OpenApp("CentralAngleController");
            var slider = Field<Slider>(c, "s");
            slider.value = 360;
            ExecuteEvents.Execute(slider.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
            EngineLoop.RunFrames(30);
            Assert.Equal("60°", Field<TextMesh>(c, "t").text);
            Assert.Equal("0", Tip().text);
            GameObject tip = UIMgr.Instance.GetPanel("TipPanel").gameObject;
            Assert.True(tip.activeSelf);
            EngineLoop.RunFrames(30);
            Assert.True(tip.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => !tip.activeSelf, 3), "the tip stays");
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // PythagoreanTheorem's counters: 3, 4 and 5 pressed up on a, b and c (each card turned to its number), then
        // confirmed, are judged a Pythagorean triple; confirmed while the last card still turns, that card shows its number.
        [Fact]
        public void PythagoreanCountersMakeATriple()
        {
            Component c = OpenApp("PythagoreanTheoremController");
            foreach ((string counter, int n) in new[] { ("ca", 3), ("cb", 4), ("cc", 5) })
            {
                var add = Field<CountToggle>(c, counter).transform.Find("AddBtn").GetComponent<Button>();
                for (int i = 0; i < n; i++)
                    Tap(add, counter == "cc" && i == n - 1 ? 1 : 30);
            }
            Assert.Equal("3 4 5", string.Join(" ", new[] { "ta", "tb", "tc" }.Select(t => Field<TextMesh>(c, t).text)));
            Tap(Field<Button>(c, "QueDing"));
            Assert.True(Field<TextMesh>(c, "tc").gameObject.activeSelf);
            Assert.Equal("3²+4²=5²，3、4、5是一组勾股数", Tip().text);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // GraphicSimilarity's counters start at the 3 and 2 that the lesson shows: the first + on the upper one shows 4.
        [Fact]
        public void GraphicSimilarityCountsOnFromItsStart()
        {
            Component c = OpenApp("GraphicSimilarityController");
            var up = Field<CountToggle>(c, "tup");
            Tap(up.transform.Find("AddBtn").GetComponent<Button>(), 1);
            Assert.Equal("4 4", Field<TextMesh>(c, "txtup").text + " " + up.transform.Find("NumTxt").GetComponent<Text>().text);
            Assert.True(AppLesson.Playing("a3"));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // BallVolume steps through six Concept pages, the last two showing anim6 and anim7; its App slider is the radius,
        // 1..8, and the volume shown follows it.
        [Fact]
        public void BallVolumeStepsItsPagesAndReadsItsRadius()
        {
            Component c = AppLesson.Open("BallVolumeController");
            AppLesson.Click("ConceptBtn", 70);
            var shown = new List<string>();
            for (int i = 0; i < 5; i++)
            {
                Tap(AppLesson.Btn("SwitchRBtn"), 70);
                shown.Add(string.Join(",", new[] { "anim6", "anim7" }.Where(a => Field<GameObject>(c, a).activeSelf)));
            }
            Assert.Equal(",,,anim6,anim7", string.Join(",", shown));
            Tap(AppLesson.Btn("SwitchRBtn"));
            Assert.True(EngineLoop.RunUntil(() => UIMgr.Instance.GetPanel("OperatePanel").gameObject.activeSelf, 3));
            var slider = Field<Slider>(c, "s");
            slider.value = 2;
            Assert.Equal("1 8 V = 4/3πr³ ≈ 33.51", slider.minValue + " " + slider.maxValue + " " + Field<TextMesh>(c, "txt").text);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // RotationOfFigure's operate panels: its App opens OperatePanelI (MathOperatePanel), the right arrow on to the App's
        // second page OperatePanelII (MathIIOperatePanel); a press of a panel's button flips its mark (Btn1/BG, Btn2/BG: on
        // at 1, off at 0: "<button>:<scale>"), and on OperatePanelII the other's mark goes as one comes.
        [Theory]
        [InlineData("AppBtn", "OperatePanelI", "Btn1", "Btn1:0")]
        [InlineData("AppBtn SwitchRBtn", "OperatePanelII", "Btn2", "Btn1:0 Btn2:1")]
        public void OperatePanelButtonsFlipTheirMarks(string steps, string name, string button, string marks)
        {
            AppLesson.Open("RotationOfFigureController");
            foreach (string step in steps.Split(' '))
                AppLesson.Click(step);
            UIBase panel = UIMgr.Instance.GetPanel(name);
            Assert.True(EngineLoop.RunUntil(() => panel.gameObject.activeSelf, 3), name);
            AppLesson.Click(panel.transform.Find(button).GetComponent<Button>());
            Assert.Equal(marks, string.Join(" ", marks.Split(' ').Select(m => m.Split(':')[0])
                .Select(b => b + ":" + Math.Round(panel.transform.Find(b + "/BG").localScale.x, 2))));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // MagneticStrengthTipPanel in its lesson: the right arrow, pressed on to the fourth concept page, opens it and
        // counts its reading up to 18; on the fifth and sixth pages (the six its arrow handlers step through) it
        // counts again from 0, up to 58 and 82, each after its step's delay.
        [Fact]
        public void MagneticStrengthTipCountsUpToTheReading()
        {
            AppLesson.Open("MagneticStrengthController");
            AppLesson.Click("ConceptBtn", 60);
            for (int i = 0; i < 2; i++)
                AppLesson.Click("SwitchRBtn", 70);
            UIBase tip = UIMgr.Instance.GetPanel("TipPanel");
            Text num = tip.transform.Find("NumTxt").GetComponent<Text>();
            foreach (string reading in new[] { "18", "58", "82" })
            {
                AppLesson.Click("SwitchRBtn", 1);
                Assert.True(EngineLoop.RunUntil(() => num.text == reading, 15), reading + ": " + num.text);
                Assert.True(tip.gameObject.activeSelf);
            }
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // PACChange's App: its drag items (huocai, jiandao, shuibei) beside their target. The match, dragged onto the
        // target, stays and shows its change (a1); dropped elsewhere it slides back. After the change the question opens,
        // its answers unmarked; t1 (wrong for the match) tapped shows its Wrong mark, and after the round restarts and the
        // match is dragged again, t2 (a new substance) shows its Correct mark.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ChemistryDragMatchesItsHolder(bool match)
        {
            Component c = AppLesson.Open("PACChangeController");
            AppLesson.Click("AppBtn");
            Transform item = AppLesson.Child<Transform>("huocai"), target = AppLesson.Child<Transform>("target");
            Vector3 start = item.position;
            void Drag()
            {
                EngineLoop.RunFrames(2);
                AppTest.MouseDrag(item.position, target.position + (match ? Vector3.zero : new Vector3(0, 3, 0)), 15);
            }
            Drag();
            Assert.Equal((match ? target.position : start).ToString(), item.position.ToString());
            Assert.Equal(match + " False", Field<GameObject>(c, "a1").activeSelf + " " + Field<GameObject>(c, "Shou").activeSelf);
            if (match)
            {
                string Marks(string t) => string.Join(",", new[] { "Correct", "Wrong" }.Where(m => Field<TIToggle>(c, t).transform.Find(m).gameObject.activeInHierarchy));
                foreach ((string answer, string marks) in new[] { ("t1", "Wrong "), ("t2", " Correct") })
                {
                    if (answer == "t2")
                    {
                        Assert.True(EngineLoop.RunUntil(() => !Field<GameObject>(c, "a1").activeSelf, 15));
                        Drag();
                    }
                    Assert.True(EngineLoop.RunUntil(() => UIMgr.Instance.GetPanel("OperatePanel").gameObject.activeSelf, 25));
                    Assert.Equal(" ", Marks("t1") + " " + Marks("t2"));
                    AppLesson.Click(Field<TIToggle>(c, answer).GetComponent<Button>());
                    Assert.Equal(marks, Marks("t1") + " " + Marks("t2"));
                }
            }
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // SolidAndPlaneGraphics (UType pyramids, ZType prisms): in point mode each tap on its model shows the next pyramid,
        // round to the first; its face button then shows the prism of that turn, and a tap the next prism; a further tap
        // (the five-sided prism) and its point button show the five-sided pyramid.
        [Fact]
        public void SolidAndPlaneGraphicsCyclesItsShapes()
        {
            Component c = AppLesson.Open("SolidAndPlaneGraphicsController");
            AppLesson.Click("AppBtn");
            string[] shapes = { "sanLengZhui", "siLengZhui", "wuLengZhui", "liuLengZhui", "sanLengZhu", "siLengZhu", "wuLengZhu", "liuLengZhu" };
            string Shown() => string.Join(",", shapes.Where(f => Field<GameObject>(c, f).activeSelf));
            void TapModel()
            {
                Vector3 model = Field<GameObject>(c, "app").transform.position;
                AppLesson.Mouse(model, true);
                AppLesson.Mouse(model, false);
            }
            var seen = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                TapModel();
                seen.Add(Shown());
            }
            Tap(Field<TToggle>(c, "mian").GetComponent<Button>());
            seen.Add(Shown());
            TapModel();
            seen.Add(Shown());
            TapModel();
            Tap(Field<TToggle>(c, "dian").GetComponent<Button>());
            seen.Add(Shown());
            Assert.Equal("siLengZhui wuLengZhui liuLengZhui sanLengZhui sanLengZhu siLengZhu wuLengZhui", string.Join(" ", seen));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }
    }
}
