// DRASALOR.App chemistry and maths lessons: each lesson's scene opens through the DRASALOR rig and one of its
// steps is driven through the main panel (see AppLesson in AppPhysicsTests.cs).
using System.Collections.Generic;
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
    }
}
