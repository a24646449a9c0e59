using System;

// Enumerations of the CIM schema that the native engine defines. Their members are the ones that the
// program's files name (code, markup, resource names and strings that the code parses); where no file
// gives the numbers, the members are numbered in the order of their names. esriDatasetType takes the
// numbers that BinaryUtil.TranslateNativeEnumValue gives its members, and its members that it does not
// list take numbers that no listed member uses, in the order of their names. CullDirection keeps the
// numbers of the mapping part's ExploratoryAnalysisCullDirection, whose values it takes and gives
// through integers; TrajectorySubLayerType has the members of the mapping part's enumeration of the
// same name; the two centrality enumerations have the members and numbers of their other-version
// copies under ArcGIS.Core.Internal.CIM, which stay out; esriJoinType, whose members no file names,
// takes the names of the data joins (ArcGIS.Core.Data.JoinType) that a relationship query table
// makes. An enumeration whose members no file names stays empty: its values are written and read
// back by number.

namespace ArcGIS.Core.CIM
{
  /// <summary>Values of the AltitudeMode member of the CIM schema.</summary>
  public enum AltitudeMode
  {
    RelativeToGround = 0
  }

  /// <summary>Values of the Anchor member of the CIM schema.</summary>
  public enum Anchor
  {
    BottomCenterPoint = 0,
    BottomLeft = 1,
    BottomLeftCorner = 2,
    BottomMidPoint = 3,
    BottomMiddle = 4,
    BottomRightCorner = 5,
    CenterLeftPoint = 6,
    CenterPoint = 7,
    CenterRightPoint = 8,
    LeftMidPoint = 9,
    LeftMiddle = 10,
    None = 11,
    RightMidPoint = 12,
    RightMiddle = 13,
    SpatialReference = 14,
    TopCenterPoint = 15,
    TopLeftCorner = 16,
    TopMidPoint = 17,
    TopMiddle = 18,
    TopRightCorner = 19,
    /// <summary>The edge midpoints under the names the vertex editing reads.</summary>
    LeftPoint = LeftMidPoint,
    RightPoint = RightMidPoint,
    TopPoint = TopMidPoint,
    BottomPoint = BottomMidPoint
  }

  /// <summary>Values of the AngleAlignment member of the CIM schema.</summary>
  public enum AngleAlignment
  {
    Map = 0
  }

  /// <summary>Values of the AnimatedSymbolEasingType member of the CIM schema.</summary>
  public enum AnimatedSymbolEasingType
  {
  }

  /// <summary>Values of the AnimatedSymbolRepeatType member of the CIM schema.</summary>
  public enum AnimatedSymbolRepeatType
  {
    Loop = 0
  }

  /// <summary>Values of the AnimationColorMode member of the CIM schema.</summary>
  public enum AnimationColorMode
  {
    Multiply = 0
  }

  /// <summary>Values of the AnimationTransition member of the CIM schema.</summary>
  public enum AnimationTransition
  {
    AdjustableArc = 0,
    Cut = 1,
    Default = 2,
    Ease = 3,
    Exponential = 4,
    Fixed = 5,
    FixedArc = 6,
    FlyRotate = 7,
    Gradual = 8,
    Hold = 9,
    Hop = 10,
    Ignored = 11,
    Immediate = 12,
    Linear = 13,
    Locked = 14,
    None = 15,
    Stepped = 16,
    Unknown = 17,
    // No file gives the numbers of these two; they are taken from a range kept for them.
    Acceleration = 5080,
    Sinusoidal = 5081
  }

  /// <summary>Values of the AttachmentDisplayType member of the CIM schema.</summary>
  public enum AttachmentDisplayType
  {
  }

  /// <summary>Values of the AutoCameraSource member of the CIM schema.</summary>
  public enum AutoCameraSource
  {
    None = 0
  }

  /// <summary>Values of the AutoCameraType member of the CIM schema.</summary>
  public enum AutoCameraType
  {
    Extent = 0
  }

  /// <summary>Values of the BABenchmarkAboveAndBelowType member of the CIM schema.</summary>
  public enum BABenchmarkAboveAndBelowType
  {
    RawValue = 0
  }

  /// <summary>Values of the BABenchmarkHighlightExtremesType member of the CIM schema.</summary>
  public enum BABenchmarkHighlightExtremesType
  {
    IQR = 0
  }

  /// <summary>Values of the BABenchmarkMethod member of the CIM schema.</summary>
  public enum BABenchmarkMethod
  {
    None = 0
  }

  /// <summary>Values of the BABenchmarkStyle member of the CIM schema.</summary>
  public enum BABenchmarkStyle
  {
  }

  /// <summary>Values of the BABenchmarkTopAndBottomType member of the CIM schema.</summary>
  public enum BABenchmarkTopAndBottomType
  {
    Rank = 0
  }

  /// <summary>Values of the BABoundaryMode member of the CIM schema.</summary>
  public enum BABoundaryMode
  {
    Geographies = 0
  }

  /// <summary>Values of the BAColorCodedLayerLODStatus member of the CIM schema.</summary>
  public enum BAColorCodedLayerLODStatus
  {
  }

  /// <summary>Values of the BACombinationMethod member of the CIM schema.</summary>
  public enum BACombinationMethod
  {
    GeometricMean = 0
  }

  /// <summary>Values of the BACriterionInfluence member of the CIM schema.</summary>
  public enum BACriterionInfluence
  {
    Positive = 0
  }

  /// <summary>Values of the BAFinalScoreMethod member of the CIM schema.</summary>
  public enum BAFinalScoreMethod
  {
  }

  /// <summary>Values of the BAHistogramSubsetSelectionMethod member of the CIM schema.</summary>
  public enum BAHistogramSubsetSelectionMethod
  {
    Percentage = 0
  }

  /// <summary>Values of the BAPointCriterionType member of the CIM schema.</summary>
  public enum BAPointCriterionType
  {
    Count = 0,
    Int = 1,
    Weight = 2
  }

  /// <summary>Values of the BAPointStatisticsType member of the CIM schema.</summary>
  public enum BAPointStatisticsType
  {
    Sum = 0
  }

  /// <summary>Values of the BAPreprocessingMethod member of the CIM schema.</summary>
  public enum BAPreprocessingMethod
  {
    MinMax = 0
  }

  /// <summary>Values of the BAPresetMethod member of the CIM schema.</summary>
  public enum BAPresetMethod
  {
    CombineValues = 0
  }

  /// <summary>Values of the BAScatterplotChartType member of the CIM schema.</summary>
  public enum BAScatterplotChartType
  {
    BubbleChart = 0
  }

  /// <summary>Values of the BalloonCalloutStyle member of the CIM schema.</summary>
  public enum BalloonCalloutStyle
  {
    Rectangle = 0,
    RoundedRectangle = 1
  }

  /// <summary>Values of the BarrierWeight member of the CIM schema.</summary>
  public enum BarrierWeight
  {
    High = 0
  }

  /// <summary>Values of the BillboardMode member of the CIM schema.</summary>
  public enum BillboardMode
  {
    FaceNearPlane = 0,
    None = 1,
    SignPost = 2
  }

  /// <summary>Values of the BindVariableType member of the CIM schema.</summary>
  public enum BindVariableType
  {
    Date = 0,
    Double = 1,
    Int = 2,
    Integer = 3,
    Text = 4
  }

  /// <summary>Values of the BinsToPointsThresholdType member of the CIM schema.</summary>
  public enum BinsToPointsThresholdType
  {
  }

  /// <summary>Values of the BivariateGridLegendLabelStrategy member of the CIM schema.</summary>
  public enum BivariateGridLegendLabelStrategy
  {
  }

  /// <summary>Values of the BivariateGridLegendOrientationType member of the CIM schema.</summary>
  public enum BivariateGridLegendOrientationType
  {
    Horizontal = 0
  }

  /// <summary>Values of the BivariateGridSizeOption member of the CIM schema.</summary>
  public enum BivariateGridSizeOption
  {
    Medium = 0,
    ThreeByThree = 1
  }

  /// <summary>Values of the BlendingMode member of the CIM schema.</summary>
  public enum BlendingMode
  {
    Alpha = 0
  }

  /// <summary>Values of the BlockProgression member of the CIM schema.</summary>
  public enum BlockProgression
  {
    RTL = 0
  }

  /// <summary>Values of the CGAAttributeType member of the CIM schema.</summary>
  public enum CGAAttributeType
  {
    Boolean = 0,
    BooleanArray = 1,
    Float = 2,
    FloatArray = 3,
    String = 4,
    StringArray = 5
  }

  /// <summary>Values of the ChartAggregationType member of the CIM schema.</summary>
  public enum ChartAggregationType
  {
    Frequency = 0,
    Majority = 1,
    Mean = 2,
    Minority = 3,
    Mode = 4,
    None = 5
  }

  /// <summary>Values of the ChartDimensionalProfilePlotType member of the CIM schema.</summary>
  public enum ChartDimensionalProfilePlotType
  {
    Area = 0,
    AreaChart = 1,
    Band = 2,
    ByBands = 3,
    ByDimensionValues = 4,
    ByLocations = 5,
    ByLocationsAndBand = 6,
    ByLocationsAndVariable = 7,
    ByVariables = 8,
    ChangeBandTrendYear = 9,
    ChangeDateTrendYear = 10,
    ChangeDetection = 11,
    ChangeDetectionLandTrendr = 12,
    ChangeDetection_Composite = 13,
    ChangeDetection_Difference = 14,
    ChartDimensionalProfilePlotTypeLine = 15,
    ChartDimensionalProfilePlotTypeScatter = 16,
    ChartDimensionalProfilePlotTypeStackedArea = 17,
    ColumnCluster = 18,
    ColumnStack = 19,
    ContinuousChangeDetection = 20,
    ContinuousChangeDetectionScatterPlot = 21,
    CreateMap = 22,
    Dimension = 23,
    DimensionValues = 24,
    DimensionValuesComparison = 25,
    Elevation = 26,
    ElevationMinMax = 27,
    ElevationRange = 28,
    Error = 29,
    Filled = 30,
    FilledSinglePanel = 31,
    Hovmoeller = 32,
    LandTrendr = 33,
    LastBand = 34,
    LayerName = 35,
    Line = 36,
    LineGraph = 37,
    Profile = 38,
    ProfileValues = 39,
    Ridgeline = 40,
    ScatterPlot = 41,
    Series = 42,
    SpectralLine = 43,
    StackedArea = 44,
    SuperImposed = 45,
    TimeSeries = 46,
    Transect = 47,
    Variable = 48
  }

  /// <summary>Values of the ChartGuideType member of the CIM schema.</summary>
  public enum ChartGuideType
  {
    Interval = 0,
    Polyline = 1,
    Regular = 2
  }

  /// <summary>Values of the ChartPosition member of the CIM schema.</summary>
  public enum ChartPosition
  {
    ChartPosition_Top = 0
  }

  /// <summary>Values of the ChartProbabilityPlotType member of the CIM schema.</summary>
  public enum ChartProbabilityPlotType
  {
  }

  /// <summary>Values of the ChartSPMDiagonalOption member of the CIM schema.</summary>
  public enum ChartSPMDiagonalOption
  {
  }

  /// <summary>Values of the ChartSPMDisplayOption member of the CIM schema.</summary>
  public enum ChartSPMDisplayOption
  {
    PreviewPlot = 0,
    ScatterPlots = 1
  }

  /// <summary>Values of the ChartSPMSortByType member of the CIM schema.</summary>
  public enum ChartSPMSortByType
  {
    RMSE = 0,
    TrendLine = 1,
    // The sort choices that the scatter plot page offers and writes.
    PearsonsR = 2,
    RSquared = 3,
    Alphabetical = 4,
    ValueViewRank = 5,
    SeparatePattern = 6
  }

  /// <summary>Values of the ChartScatterDisplayOption member of the CIM schema.</summary>
  public enum ChartScatterDisplayOption
  {
    ClusterAndOutliers = 0,
    HotspotAndColdspot = 1,
    // The display choices that the scatter plot page offers.
    Scatterplot = 2,
    PearsonsR = 3,
    RSquared = 4
  }

  /// <summary>Values of the ChartSortDirection member of the CIM schema.</summary>
  public enum ChartSortDirection
  {
    Ascending = 0,
    Descending = 1
  }

  /// <summary>Values of the ChartStackingType member of the CIM schema.</summary>
  public enum ChartStackingType
  {
  }

  /// <summary>Values of the ChartSurfaceProfilePlotType member of the CIM schema.</summary>
  public enum ChartSurfaceProfilePlotType
  {
    SourceRaster = 0,
    WeightedSum = 1
  }

  /// <summary>Values of the ChartTrajectoryProfilePlotType member of the CIM schema.</summary>
  public enum ChartTrajectoryProfilePlotType
  {
    Layers = 0,
    MultiTrack = 1,
    SingleTrack = 2
  }

  /// <summary>Values of the ChartTrendLineFitType member of the CIM schema.</summary>
  public enum ChartTrendLineFitType
  {
    Exponential = 0,
    HarmonicFit = 1,
    Linear = 2,
    LinearFit = 3,
    Logarithmic = 4,
    NoFit = 5,
    Polynomial = 6,
    Power = 7,
    enumFitTypeExponential = 8,
    enumFitTypeLinear = 9,
    enumFitTypeLogarithmic = 10,
    enumFitTypePolynomial = 11,
    enumFitTypePower = 12,
    esriHarmonicTrendLineFitType = 13,
    esriLinearTrendLineFitType = 14
  }

  /// <summary>Values of the ChartType member of the CIM schema.</summary>
  public enum ChartType
  {
    Area = 0,
    Combo = 1,
    Line = 2,
    Pie = 3,
    ProfileGraph = 4,
    esriChartTypeCombo = 5,
    Scatter = 6
  }

  /// <summary>Values of the ChartValueType member of the CIM schema.</summary>
  public enum ChartValueType
  {
    NumericScale = 0,
    TimeScale = 1
  }

  /// <summary>Values of the ClassBreakType member of the CIM schema.</summary>
  public enum ClassBreakType
  {
    GraduatedColor = 0,
    GraduatedSymbol = 1,
    UnclassedColor = 2,
    UnivariateColorSize = 3
  }

  /// <summary>Values of the ClassBreaksLegendVisualVariableOptions member of the CIM schema.</summary>
  public enum ClassBreaksLegendVisualVariableOptions
  {
    ShowVisualVariableClassBreaks = 0
  }

  /// <summary>Values of the ClassificationMethod member of the CIM schema.</summary>
  public enum ClassificationMethod
  {
    DefinedInterval = 0,
    EqualInterval = 1,
    GeometricInterval = 2,
    GeometricalInterval = 3,
    Manual = 4,
    ManualInterval = 5,
    NaturalBreaks = 6,
    Quantile = 7,
    StandardDeviation = 8
  }

  /// <summary>Values of the ClipDistanceMode member of the CIM schema.</summary>
  public enum ClipDistanceMode
  {
  }

  /// <summary>Values of the ClippingMode member of the CIM schema.</summary>
  public enum ClippingMode
  {
    None = 0
  }

  /// <summary>Values of the ClippingType member of the CIM schema.</summary>
  public enum ClippingType
  {
    Disabled = 0
  }

  /// <summary>Values of the ColorBalanceMethod member of the CIM schema.</summary>
  public enum ColorBalanceMethod
  {
    None = 0
  }

  /// <summary>Values of the ColorChannelTarget member of the CIM schema.</summary>
  public enum ColorChannelTarget
  {
    All = 0
  }

  /// <summary>Values of the ColorCorrectionStretchType member of the CIM schema.</summary>
  public enum ColorCorrectionStretchType
  {
  }

  /// <summary>Values of the ColorMatchingMethod member of the CIM schema.</summary>
  public enum ColorMatchingMethod
  {
    None = 0
  }

  /// <summary>Values of the ColorModel member of the CIM schema.</summary>
  public enum ColorModel
  {
    ArcGIS = 0,
    CMYK = 1,
    RGB = 2
  }

  /// <summary>Values of the ColorSpaceType member of the CIM schema.</summary>
  public enum ColorSpaceType
  {
    HSV = 0
  }

  /// <summary>Values of the ColorVisionDeficiencyType member of the CIM schema.</summary>
  public enum ColorVisionDeficiencyType
  {
    Achromatopsia = 0,
    Deuteranopia = 1,
    None = 2,
    Normal = 3,
    Protanopia = 4,
    Tritanopia = 5
  }

  /// <summary>Values of the ColorizerHillshadeType member of the CIM schema.</summary>
  public enum ColorizerHillshadeType
  {
    Traditional = 0
  }

  /// <summary>Values of the ColorizerScalingType member of the CIM schema.</summary>
  public enum ColorizerScalingType
  {
    None = 0
  }

  /// <summary>Values of the ColumnDirection member of the CIM schema.</summary>
  public enum ColumnDirection
  {
    Across = 0,
    Down = 1,
    DownAcross = 2
  }

  /// <summary>Values of the ComparisonOperator member of the CIM schema.</summary>
  public enum ComparisonOperator
  {
    IsEqual = 0
  }

  /// <summary>Values of the CondensedTabType member of the CIM schema.</summary>
  public enum CondensedTabType
  {
    Open = 0,
    Rectangle = 1,
    Round = 2,
    SquareOpen = 3
  }

  /// <summary>Values of the ConnectionMode member of the CIM schema.</summary>
  public enum ConnectionMode
  {
    AGSHosted = 0,
    AGSProjectServer = 1,
    AGSServer = 2,
    Publish = 3,
    Query = 4,
    Server = 5,
    StandaloneServer = 6,
    AGS4Admin = 7,
    AGS4NonAdmin = 8
  }

  /// <summary>Values of the ContiguousTabType member of the CIM schema.</summary>
  public enum ContiguousTabType
  {
    Notched = 0,
    Rounded = 1,
    Square = 2
  }

  /// <summary>Values of the CruisingAltitudeDiagramType member of the CIM schema.</summary>
  public enum CruisingAltitudeDiagramType
  {
    Horizontal = 0,
    HorizontalArrows = 1,
    Quadrantal = 2,
    QuadrantalBlocks = 3,
    Vertical = 4,
    VerticalArrowBlocks = 5
  }

  /// <summary>Values of the CullDirection member of the CIM schema.</summary>
  public enum CullDirection
  {
    Inward = 0,
    Outward = 1,
    Camera = 2
  }

  /// <summary>Values of the DataEngineeringSourceFilterType member of the CIM schema.</summary>
  public enum DataEngineeringSourceFilterType
  {
  }

  /// <summary>Values of the DataEngineeringStatType member of the CIM schema.</summary>
  public enum DataEngineeringStatType
  {
    CoefficientOfVariation = 0,
    Count = 1,
    FirstQuartile = 2,
    IQR = 3,
    Kurtosis = 4,
    LeastCommon = 5,
    Maximum = 6,
    Mean = 7,
    Median = 8,
    Minimum = 9,
    Mode = 10,
    NumberOfNulls = 11,
    NumberUniqueValues = 12,
    Outliers = 13,
    Range = 14,
    Skewness = 15,
    StandardDeviation = 16,
    Sum = 17,
    ThirdQuartile = 18
  }

  /// <summary>Values of the DataEngineeringTreatFieldAsType member of the CIM schema.</summary>
  public enum DataEngineeringTreatFieldAsType
  {
    NominalOrdinalText = 0,
    NominalType = NominalOrdinalText,
    Quantitative = 3,
    NumericType = Quantitative,
    Temporal = 4,
    TimestampType = Temporal,
    UnSpecified = 6,
    Unknown = 7
  }

  /// <summary>Values of the DataEngineeringViewLayoutType member of the CIM schema.</summary>
  public enum DataEngineeringViewLayoutType
  {
  }

  /// <summary>Values of the DataNormalizationMethod member of the CIM schema.</summary>
  public enum DataNormalizationMethod
  {
    ByField = 0,
    ByLog = 1,
    ByPercentOfTotal = 2,
    Field = 3,
    Log = 4,
    NoChange = 5,
    NoNormalization = 6,
    None = 7,
    Nothing = 8,
    PercentOfTotal = 9,
    Percentage = 10,
    esriNormalizeByField = 11,
    esriNormalizeByLog = 12,
    esriNormalizeByNothing = 13,
    esriNormalizeByPercentOfTotal = 14
  }

  /// <summary>Values of the DataSearchMode member of the CIM schema.</summary>
  public enum DataSearchMode
  {
    Contains = 0,
    Exact = 1,
    FullText = 2,
    Tokenized = 3
  }

  /// <summary>Values of the PlacementOnLineRelativeTo member of the CIM schema.</summary>
  public enum PlacementOnLineRelativeTo
  {
    LineMiddle = 0
  }

  /// <summary>Values of the PlacementPolygonCenterMethod member of the CIM schema.</summary>
  public enum PlacementPolygonCenterMethod
  {
    OnPolygon = 0
  }

  /// <summary>Values of the PlacementRandomlyAlongLineRandomization member of the CIM schema.</summary>
  public enum PlacementRandomlyAlongLineRandomization
  {
    Medium = 0
  }

  /// <summary>Values of the PointCloudFieldTransformType member of the CIM schema.</summary>
  public enum PointCloudFieldTransformType
  {
    Linear = 0,
    NoTransformation = 1,
    None = 2,
    ReturnInfoToReturnNumber = 3
  }

  /// <summary>Values of the PointCloudValueFilterMode member of the CIM schema.</summary>
  public enum PointCloudValueFilterMode
  {
    Exclude = 0,
    Include = 1
  }

  /// <summary>Values of the PointSymbolCalloutScale member of the CIM schema.</summary>
  public enum PointSymbolCalloutScale
  {
  }

  /// <summary>Values of the PolarDirection member of the CIM schema.</summary>
  public enum PolarDirection
  {
    /// <summary>Round the hue circle by the shorter way.</summary>
    Auto = 560,
    /// <summary>Round the hue circle with the hue rising.</summary>
    Clockwise = 561,
    /// <summary>Round the hue circle with the hue falling.</summary>
    CounterClockwise = 562
  }

  /// <summary>Values of the PolygonSymbolColorTarget member of the CIM schema.</summary>
  public enum PolygonSymbolColorTarget
  {
    Fill = 0
  }

  /// <summary>Values of the PopupUtilityNetworkAssociationType member of the CIM schema.</summary>
  public enum PopupUtilityNetworkAssociationType
  {
  }

  /// <summary>Values of the PrimitiveShapeType member of the CIM schema.</summary>
  public enum PrimitiveShapeType
  {
  }

  /// <summary>Values of the PrimitiveType3D member of the CIM schema.</summary>
  public enum PrimitiveType3D
  {
  }

  /// <summary>Values of the ProfileFrameHeightOption member of the CIM schema.</summary>
  public enum ProfileFrameHeightOption
  {
  }

  /// <summary>Values of the ProfileFrameStyle member of the CIM schema.</summary>
  public enum ProfileFrameStyle
  {
    AOC = 0,
    Absolute = 1,
    PATC = 2,
    Relative_to_Runway = 3
  }

  /// <summary>Values of the ProfileFrameType member of the CIM schema.</summary>
  public enum ProfileFrameType
  {
    ApproachVertical = 0,
    Approach_Departure = 1,
    Curved = 2,
    Curved_Approach = 3,
    Straight = 4
  }

  /// <summary>Values of the ProfileGraphLineSeriesType member of the CIM schema.</summary>
  public enum ProfileGraphLineSeriesType
  {
    enumProfileGraphStyle_Fill = 0,
    enumProfileGraphStyle_LineAndVertices = 1,
    enumProfileGraphStyle_LineOnly = 2
  }

  /// <summary>Values of the ProfileGraphVariableInYAxis member of the CIM schema.</summary>
  public enum ProfileGraphVariableInYAxis
  {
    enumGraphYVariableM = 0,
    enumGraphYVariableZ = 1
  }

  /// <summary>Values of the ProfileObstacleGroundDisplayOption member of the CIM schema.</summary>
  public enum ProfileObstacleGroundDisplayOption
  {
    Actual = 0,
    Average = 1,
    Max = 2,
    Min = 3
  }

  /// <summary>Values of the ProfileObstacleMarkerLocation member of the CIM schema.</summary>
  public enum ProfileObstacleMarkerLocation
  {
    Base = 0,
    Surface = 1,
    Top = 2
  }

  /// <summary>Values of the ProfileObstacleSymbolSubstitutionType member of the CIM schema.</summary>
  public enum ProfileObstacleSymbolSubstitutionType
  {
    NoSubstitution = 0,
    None = 1,
    Penetrating = 2,
    Protruding = 3
  }

  /// <summary>Values of the ProfileTerrainDisplayOption member of the CIM schema.</summary>
  public enum ProfileTerrainDisplayOption
  {
    All = 0,
    AllAndPenetrating = 1,
    Highlight = 2,
    None = 3,
    Penetrating = 4,
    PenetratingOnly = 5
  }

  /// <summary>Values of the ProjectThumbnailAutomaticGenerationSource member of the CIM schema.</summary>
  public enum ProjectThumbnailAutomaticGenerationSource
  {
    ActiveMap = 0,
    ActiveView = 1,
    Map = 2,
    SpecificMap = 3
  }

  /// <summary>Values of the ProjectThumbnailGenerationMethod member of the CIM schema.</summary>
  public enum ProjectThumbnailGenerationMethod
  {
    Automatic = 0,
    Manual = 1
  }

  /// <summary>Values of the RangeRelation member of the CIM schema.</summary>
  public enum RangeRelation
  {
    Intersects = 0,
    None = 1,
    // The relations that leave out the range's minimum, its maximum or both (as the animation's
    // range keyframes set them); no file gives their names or numbers.
    ExcludeMin = 5082,
    ExcludeMax = 5083,
    ExcludeMinMax = 5084
  }

  /// <summary>Values of the RasterFootprintDrawMode member of the CIM schema.</summary>
  public enum RasterFootprintDrawMode
  {
    OnlyPrimary = 0
  }

  /// <summary>Values of the RasterHistogramEditType member of the CIM schema.</summary>
  public enum RasterHistogramEditType
  {
  }

  /// <summary>Values of the RasterMosaicMethod member of the CIM schema.</summary>
  public enum RasterMosaicMethod
  {
    LockRaster = 0
  }

  /// <summary>Values of the RasterMosaicOperatorType member of the CIM schema.</summary>
  public enum RasterMosaicOperatorType
  {
  }

  /// <summary>Values of the RasterResamplingType member of the CIM schema.</summary>
  public enum RasterResamplingType
  {
    BilinearInterpolation = 0,
    NearestNeighbor = 1
  }

  /// <summary>Values of the RasterStretchStatsType member of the CIM schema.</summary>
  public enum RasterStretchStatsType
  {
    AreaOfView = 0,
    Dataset = 1,
    GlobalStats = 2
  }

  /// <summary>Values of the RasterStretchType member of the CIM schema.</summary>
  public enum RasterStretchType
  {
    Count = 0,
    ESRI = 1,
    MinimumMaximum = 2,
    None = 3,
    PercentMinimumMaximum = 4,
    StandardDeviations = 5
  }

  /// <summary>Values of the ReviewerSimpleValidationRuleType member of the CIM schema.</summary>
  public enum ReviewerSimpleValidationRuleType
  {
    InvalidGeometry = 0,
    QueryAttributes = 1
  }

  /// <summary>Values of the RotationOrder member of the CIM schema.</summary>
  public enum RotationOrder
  {
    YXZ = 0
  }

  /// <summary>Values of the S52AreaSymbolizationType member of the CIM schema.</summary>
  public enum S52AreaSymbolizationType
  {
    Symbolized = 0
  }

  /// <summary>Values of the S52ColorScheme member of the CIM schema.</summary>
  public enum S52ColorScheme
  {
  }

  /// <summary>Values of the S52DepthDisplayUnits member of the CIM schema.</summary>
  public enum S52DepthDisplayUnits
  {
  }

  /// <summary>Values of the S52PointSymbolizationType member of the CIM schema.</summary>
  public enum S52PointSymbolizationType
  {
  }

  /// <summary>Values of the ScaleBarFittingStrategy member of the CIM schema.</summary>
  public enum ScaleBarFittingStrategy
  {
    AdjustDivision = 0,
    AdjustDivisionDivision = 1,
    AdjustDivisionWidth = 2,
    AdjustDivisions = 3,
    AdjustDivisionsAndDivision = 4,
    AdjustDivisionsAndValues = 5,
    AdjustNumDivisions = 6,
    AdjustNumberOfDivisions = 7,
    AdjustSubdivisionWidth = 8,
    AdjustWidth = 9,
    AdjustWidthAndDivisions = 10,
    AdjustWidthAndSubdivisions = 11,
    DivisionSize = 12,
    FixedBarWidth = 13,
    FromReferenceScale = 14,
    HeightChangesMarkPlacementOnly = 15,
    Resizable = 16,
    XXInvalidXX = 17
    ,
    // The scale bar panel's names of another version (same values): the bar's width adjusted, the number of
    // divisions adjusted, the division value adjusted.
    ScaleBarWidth = AdjustWidth,
    DivisionCount = AdjustNumberOfDivisions,
    ScaleDifference = AdjustDivision
  }

  /// <summary>Values of the ScaleBarFrequency member of the CIM schema.</summary>
  public enum ScaleBarFrequency
  {
    Division = 0,
    Division2 = 1,
    DivisionAndFirstMidpoint = 2,
    DivisionAndFirstSubdivision = 3,
    DivisionAndFirstSubdivisionAndMidpoint = 4,
    DivisionAndSubdivisions = 5,
    Divisions = 6,
    DivisionsAndFirstMidPoint = 7,
    DivisionsAndFirstMidpoint = 8,
    DivisionsAndFirstSubdivisions = 9,
    DivisionsAndSubdivisions = 10,
    DivisionsFirstSubAndFirstMidpoint = 11,
    DivisionsMidpoints = 12,
    DivisionsSubdivisions = 13,
    DivisionsSubdivisionsMidpoints = 14,
    EndsAndFirstDivision = 15,
    EndsOnly = 16,
    Hide = 17,
    MajorDivisions = 18,
    NoLabels = 19,
    Single = 20,
    SingleLabel = 21,
    SubdivisionsOnly = 22,
    XXInvalidXX = 23
  }

  /// <summary>Values of the ScaleBarLabelPosition member of the CIM schema.</summary>
  public enum ScaleBarLabelPosition
  {
    Above = 0,
    AboveBothEnds = 1,
    AboveCenter = 2,
    AboveDivisions = 3,
    AboveLeft = 4,
    AboveLeftDivision = 5,
    AboveRight = 6,
    AboveRightDivision = 7,
    AfterBar = 8,
    AfterLabels = 9,
    BeforeAndAfterBar = 10,
    BeforeAndAfterLabels = 11,
    BeforeBar = 12,
    BeforeLabels = 13,
    BelowBothEnds = 14,
    BelowCenter = 15,
    BelowDivisions = 16,
    BelowLeft = 17,
    BelowLeftDivision = 18,
    BelowRight = 19,
    BelowRightDivision = 20,
    DivisionsBeforeAfterBar = 21,
    DivisionsBeforeAfterLabels = 22,
    OnBarAfterFirstDivision = 23,
    XXInvalidXX = 24
  }

  /// <summary>Values of the ScaleBarVerticalPosition member of the CIM schema.</summary>
  public enum ScaleBarVerticalPosition
  {
    Above = 0,
    AboveBar = 1,
    AlignToBottomBar = 2,
    AlignToTopBar = 3,
    AlignWithBottomOfBar = 4,
    AlignWithCenterOfBar = 5,
    AlignWithTopOfBar = 6,
    Below = 7,
    BelowBar = 8,
    CenterBar = 9,
    End = 10,
    Hide = 11,
    Left = 12,
    LeftOnBar = 13,
    Right = 14,
    RightOnBar = 15,
    Start = 16,
    XXInvalidXX = 17
  }

  /// <summary>Values of the ScaleDisplayFormat member of the CIM schema.</summary>
  public enum ScaleDisplayFormat
  {
  }

  /// <summary>Values of the ScaleFormatType member of the CIM schema.</summary>
  public enum ScaleFormatType
  {
  }

  /// <summary>Values of the SceneDrawingMode member of the CIM schema.</summary>
  public enum SceneDrawingMode
  {
  }

  /// <summary>Values of the ValueType member of the CIM schema (the type of a parameter's value).</summary>
  public enum ValueType
  {
    Double = 0,
    Short = 1,
    Long = 2,
    Float = 3,
    Date = 4,
    String = 5,
    Boolean = 6
  }

  /// <summary>Values of the SceneServiceLayerType member of the CIM schema.</summary>
  public enum SceneServiceLayerType
  {
    Point = 0
  }

  /// <summary>Values of the SchematicAttributeEvaluationMode member of the CIM schema.</summary>
  public enum SchematicAttributeEvaluationMode
  {
    LoadEvaluation = 0
  }

  /// <summary>Values of the SchematicAttributeStorage member of the CIM schema.</summary>
  public enum SchematicAttributeStorage
  {
    FieldStorage = 0
  }

  /// <summary>Values of the SchematicElementType member of the CIM schema.</summary>
  public enum SchematicElementType
  {
  }

  /// <summary>Values of the SchematicExternalQueryEvaluationMode member of the CIM schema.</summary>
  public enum SchematicExternalQueryEvaluationMode
  {
  }

  /// <summary>Values of the ServerType member of the CIM schema.</summary>
  public enum ServerType
  {
    AGS = 0,
    ArcGIS = 1,
    ArcGISServer = 2,
    OGCAPI = 3,
    OGCWebCoverageService = 4,
    OGCWebFeatureService = 5,
    OGCWebMapService = 6,
    OGCWebMapTileService = 7
  }

  /// <summary>Values of the Simple3DLineAnchor member of the CIM schema.</summary>
  public enum Simple3DLineAnchor
  {
  }

  /// <summary>Values of the Simple3DLineStyle member of the CIM schema.</summary>
  public enum Simple3DLineStyle
  {
    Solid = 0,
    Strip = 1,
    Tube = 2
  }

  /// <summary>Values of the SimplePlacementEndings member of the CIM schema.</summary>
  public enum SimplePlacementEndings
  {
    Marker = 0,
    Unconstrained = 1
  }

  /// <summary>Values of the SizeVariationMethod member of the CIM schema.</summary>
  public enum SizeVariationMethod
  {
    IncreasingThenDecreasing = 0,
    Random = 1
  }

  /// <summary>Values of the SizeVisualVariableAxis member of the CIM schema.</summary>
  public enum SizeVisualVariableAxis
  {
    XAxis = 0
  }

  /// <summary>Values of the SizeVisualVariableType member of the CIM schema.</summary>
  public enum SizeVisualVariableType
  {
    Random = 0,
    Range = 1,
    Value = 2
  }

  /// <summary>Values of the SliderExtentType member of the CIM schema.</summary>
  public enum SliderExtentType
  {
  }

  /// <summary>Values of the SliderInteractionMode member of the CIM schema.</summary>
  public enum SliderInteractionMode
  {
  }

  /// <summary>Values of the SliderStepType member of the CIM schema.</summary>
  public enum SliderStepType
  {
  }

  /// <summary>Values of the SnapXYToleranceUnit member of the CIM schema.</summary>
  public enum SnapXYToleranceUnit
  {
    Pixel = 0
  }

  /// <summary>Values of the SpectralProfileHorizontalUnit member of the CIM schema.</summary>
  public enum SpectralProfileHorizontalUnit
  {
    Wavelengths = 0
  }

  /// <summary>Values of the SpeedUnitType member of the CIM schema.</summary>
  public enum SpeedUnitType
  {
  }

  /// <summary>Values of the StandardDeviationMultiplier member of the CIM schema.</summary>
  public enum StandardDeviationMultiplier
  {
    One = 0,
    OneHalf = 1,
    Three = 2,
    ThreeQuarter = 3,
    Two = 4,
    TwoThird = 5
  }

  /// <summary>Values of the StandardFeatureWeight member of the CIM schema.</summary>
  public enum StandardFeatureWeight
  {
  }

  /// <summary>Values of the StandardLabelRotationType member of the CIM schema.</summary>
  public enum StandardLabelRotationType
  {
    Arithmetic = 0
  }

  /// <summary>Values of the StandardLabelWeight member of the CIM schema.</summary>
  public enum StandardLabelWeight
  {
    High = 0
  }

  /// <summary>Values of the StandardNumLabelsOption member of the CIM schema.</summary>
  public enum StandardNumLabelsOption
  {
    OneLabelPerName = 0
  }

  /// <summary>Values of the StandardPointPlacementMethod member of the CIM schema.</summary>
  public enum StandardPointPlacementMethod
  {
  }

  /// <summary>Values of the StandardPolygonPlacementMethod member of the CIM schema.</summary>
  public enum StandardPolygonPlacementMethod
  {
  }

  /// <summary>Values of the StereoModelDisplayMode member of the CIM schema.</summary>
  public enum StereoModelDisplayMode
  {
  }

  /// <summary>Values of the StereoOrientation member of the CIM schema.</summary>
  public enum StereoOrientation
  {
  }

  /// <summary>Values of the StereoSourceType member of the CIM schema.</summary>
  public enum StereoSourceType
  {
  }

  /// <summary>Values of the StreetIndexDelimiter member of the CIM schema.</summary>
  public enum StreetIndexDelimiter
  {
  }

  /// <summary>Values of the StreetIndexWrapMethod member of the CIM schema.</summary>
  public enum StreetIndexWrapMethod
  {
    Auto = 0
  }

  /// <summary>Values of the SublayerVisibilityMode member of the CIM schema.</summary>
  public enum SublayerVisibilityMode
  {
    Exclusive = 0
  }

  /// <summary>Values of the SurfaceTINShadingMode member of the CIM schema.</summary>
  public enum SurfaceTINShadingMode
  {
    Flat = 0,
    Smooth = 1
  }

  /// <summary>Values of the SymbolRotationType member of the CIM schema.</summary>
  public enum SymbolRotationType
  {
    Arithmetic = 0,
    Geographic = 1
  }

  /// <summary>Values of the SymbolShapes member of the CIM schema.</summary>
  public enum SymbolShapes
  {
    Circle = 0,
    Square = 1,
    Unspecified = 2
  }

  /// <summary>Values of the SymbolSubstitutionType member of the CIM schema.</summary>
  public enum SymbolSubstitutionType
  {
  }

  /// <summary>Values of the SymbolTileUnitType member of the CIM schema.</summary>
  public enum SymbolTileUnitType
  {
    Pixels = 0
  }

  /// <summary>Values of the SymbolUnits member of the CIM schema.</summary>
  public enum SymbolUnits
  {
    Relative = 0
  }

  /// <summary>Values of the SymbolizationType member of the CIM schema.</summary>
  public enum SymbolizationType
  {
    AngleDirection = 0,
    SingleArrow = 1
  }

  /// <summary>Values of the TableFrameFillingStrategy member of the CIM schema.</summary>
  public enum TableFrameFillingStrategy
  {
    DynamicMapFrameExtent = 0,
    DynamicMapSeriesShape = 1,
    NoVisibleFilter = 2,
    SelectedRecordsQuery = 3
  }

  /// <summary>Values of the TableFrameFittingStrategy member of the CIM schema.</summary>
  public enum TableFrameFittingStrategy
  {
    AdjustColumns = 0,
    AdjustColumnsAndFont = 1,
    AdjustColumnsAndSize = 2,
    AdjustFontSize = 3,
    AdjustFrame = 4,
    AdjustFrameSize = 5,
    OverridePartialFields = 6
  }

  /// <summary>Values of the TableRowHeightType member of the CIM schema.</summary>
  public enum TableRowHeightType
  {
    Automatic = 0,
    DoubleLine = 1,
    SingleLine = 2,
    TripleLine = 3
  }

  /// <summary>Values of the TargetColorSurfaceType member of the CIM schema.</summary>
  public enum TargetColorSurfaceType
  {
  }

  /// <summary>Values of the TemperatureUnit member of the CIM schema.</summary>
  public enum TemperatureUnit
  {
  }

  /// <summary>Values of the TemporalFeatureClassCachingMode member of the CIM schema.</summary>
  public enum TemporalFeatureClassCachingMode
  {
  }

  /// <summary>Values of the TemporalFeatureClassPurgeRule member of the CIM schema.</summary>
  public enum TemporalFeatureClassPurgeRule
  {
    PurgeOldest = 0
  }

  /// <summary>Values of the TerrainDrawCursorType member of the CIM schema.</summary>
  public enum TerrainDrawCursorType
  {
    Aspect = 0,
    Dirty = 1,
    EditSurface = 2,
    Elevation = 3,
    Height = 4,
    PickGround = 5,
    Slope = 6
  }

  /// <summary>Values of the TextCase member of the CIM schema.</summary>
  public enum TextCase
  {
    Allcaps = 0
  }

  /// <summary>Values of the TextReadingDirection member of the CIM schema.</summary>
  public enum TextReadingDirection
  {
  }

  /// <summary>Values of the TextureFilter member of the CIM schema.</summary>
  public enum TextureFilter
  {
    Draft = 0,
    Picture = 1,
    Text = 2
  }

  /// <summary>Values of the Tiles3DLayerType member of the CIM schema.</summary>
  public enum Tiles3DLayerType
  {
    ElevationTiles = 0,
    IntegratedMesh = 1,
    Textured = 2,
    Tiles3D = 3
  }

  /// <summary>Values of the TimeIndicatorSize member of the CIM schema.</summary>
  public enum TimeIndicatorSize
  {
    Medium = 0
  }

  /// <summary>Values of the TimeOffsetDirection member of the CIM schema.</summary>
  public enum TimeOffsetDirection
  {
    Forward = 0,
    ForwardBackward = 1
  }

  /// <summary>Values of the TimeSnapMode member of the CIM schema.</summary>
  public enum TimeSnapMode
  {
    Single = 0
  }

  /// <summary>Values of the TimeSpanSymbolBoundary member of the CIM schema.</summary>
  public enum TimeSpanSymbolBoundary
  {
    BeginningOnly = 0,
    Both = 1,
    BothBeginningAndEnd = 2,
    EndOnly = 3
  }

  /// <summary>Values of the TimelineLaneViewType member of the CIM schema.</summary>
  public enum TimelineLaneViewType
  {
    Cascade = 0,
    CascadeLanes = 1,
    Overlap = 2
  }

  /// <summary>Values of the TimelineLayerType member of the CIM schema.</summary>
  public enum TimelineLayerType
  {
    CategoryValue = 0,
    FilterLayer = 1,
    Layer = 2,
    Leftover = 3,
    LeftoverLane = 4,
    Wildcard = 5
  }

  /// <summary>Values of the TimelineSymbolStyleType member of the CIM schema.</summary>
  public enum TimelineSymbolStyleType
  {
    ColorRamp = 0,
    Single = 1
  }

  /// <summary>Values of the TimelineTheme member of the CIM schema.</summary>
  public enum TimelineTheme
  {
    Dark = 0
  }

  /// <summary>Values of the TimelineViewType member of the CIM schema.</summary>
  public enum TimelineViewType
  {
    BarChart = 0,
    Slider = 1,
    Swimlane = 2,
    Timeline = 3
  }

  /// <summary>Values of the TrajectorySubLayerType member of the CIM schema.</summary>
  public enum TrajectorySubLayerType
  {
    Footprint = 0,
    Point = 1
  }

  /// <summary>Values of the TraversableDirections member of the CIM schema.</summary>
  public enum TraversableDirections
  {
    OneWay = 0,
    OneWayIndirectionDirection = 1
  }

  /// <summary>Values of the ValueRepresentations member of the CIM schema.</summary>
  public enum ValueRepresentations
  {
    Area = 0,
    Distance = 1,
    Radius = 2,
    Width = 3
  }

  /// <summary>Values of the VerticalAlignment member of the CIM schema.</summary>
  public enum VerticalAlignment
  {
    Baseline = 0,
    Bottom = 1,
    Center = 2,
    Middle = 3,
    Stretch = 4,
    Top = 5
  }

  /// <summary>Values of the VerticalGlyphOrientation member of the CIM schema.</summary>
  public enum VerticalGlyphOrientation
  {
    Left = 0
  }

  /// <summary>Values of the VisualVariableInfoType member of the CIM schema.</summary>
  public enum VisualVariableInfoType
  {
    Expression = 0,
    None = 1,
    Random = 2
  }

  /// <summary>Values of the VoxelAlignment member of the CIM schema.</summary>
  public enum VoxelAlignment
  {
    Center = 0
  }

  /// <summary>Values of the VoxelInterpolationMode member of the CIM schema.</summary>
  public enum VoxelInterpolationMode
  {
  }

  /// <summary>Values of the VoxelScalarFormat member of the CIM schema.</summary>
  public enum VoxelScalarFormat
  {
    F8 = 0
  }

  /// <summary>Values of the VoxelStatisticsStatus member of the CIM schema.</summary>
  public enum VoxelStatisticsStatus
  {
    NotSet = 0
  }

  /// <summary>Values of the VoxelVisualization member of the CIM schema.</summary>
  public enum VoxelVisualization
  {
  }

  /// <summary>Values of the WaterbodySize member of the CIM schema.</summary>
  public enum WaterbodySize
  {
    Large = 0,
    Medium = 1
  }

  /// <summary>Values of the WaveStrength member of the CIM schema.</summary>
  public enum WaveStrength
  {
    Rippled = 0
  }

  /// <summary>Values of the WorkspaceFactory member of the CIM schema.</summary>
  public enum WorkspaceFactory
  {
    ArcInfo = 0,
    BigDataConnection = 1,
    Cad = 2,
    Excel = 3,
    FeatureService = 4,
    File = 5,
    FileGDB = 6,
    FileSystem = 7,
    GeoJSON = 8,
    InMemory = 9,
    Instance = 10,
    LocalDatabase = 11,
    MosaicDataset = 12,
    NetcdfFactory = 13,
    None = 14,
    OGC = 15,
    OLEDB = 16,
    Parquet = 17,
    Raster = 18,
    RasterService = 19,
    SDE = 20,
    SQLite = 21,
    Service = 22,
    Shapefile = 23,
    Sql = 24,
    Sqlite = 25,
    StreamService = 26,
    Table = 27,
    Text = 28,
    Unknown = 29,
    WFS = 30,
    // A knowledge graph's connection through the pipeline (the sharing menu keeps such layers out of its save entry).
    ArcGISPipeline = 31
  }

  /// <summary>Values of the esriAnimationTransitionMode member of the CIM schema.</summary>
  public enum esriAnimationTransitionMode
  {
    FixedArrivalTime = 0,
    Fly = 1
  }

  /// <summary>Values of the esriBGLAntialiasingMode member of the CIM schema.</summary>
  public enum esriBGLAntialiasingMode
  {
  }

  /// <summary>Values of the esriBGLTextAAlias member of the CIM schema.</summary>
  public enum esriBGLTextAAlias
  {
    esriBGLTextAAliasForce = 0
  }

  /// <summary>Values of the esriDataStatType member of the CIM schema.</summary>
  public enum esriDataStatType
  {
    esriDataStatCount = 0,
    esriDataStatMax = 1,
    esriDataStatMean = 2,
    esriDataStatMin = 3,
    esriDataStatMode = 4,
    esriDataStatStddev = 5,
    esriDataStatSum = 6,
    esriDataStatVariance = 7,
    esriStatTypeCount = 8
  }

  /// <summary>Values of the esriDatasetType member of the CIM schema.</summary>
  public enum esriDatasetType
  {
    esriDTAny = 0,
    esriDTContainer = 1,
    esriDTGeo = 2,
    esriDTFeatureDataset = 3,
    esriDTFeatureClass = 4,
    esriDTPlanarGraph = 5,
    esriDTGeometricNetwork = 6,
    esriDTText = 7,
    esriDTTable = 8,
    esriDTRelationshipClass = 9,
    esriDTRasterDataset = 10,
    esriDTRasterBand = 11,
    esriDTTin = 12,
    esriDTCadDrawing = 13,
    esriDTRasterCatalog = 14,
    esriDTTopology = 15,
    esriDTToolbox = 16,
    esriDTTool = 17,
    esriDTNetworkDataset = 18,
    esriDTTerrain = 19,
    esriDTRepresentationClass = 20,
    esriDTCadastralFabric = 21,
    esriDTSchematicDataset = 22,
    esriDTLocator = 23,
    esriDTMap = 24,
    esriDTLayer = 25,
    esriDTStyle = 26,
    esriDTMosaicDataset = 27,
    esriDTLasDataset = 28,
    esriDTLayout = 29,
    esriDTStandaloneTable = 30,
    esriDTUtilityNetwork = 31,
    esriDTDiagramDataset = 32,
    esriDTDiagramFolder = 33,
    esriDTNetworkDiagram = 34,
    esriDTParcelDataset = 35,
    esriDTStandaloneVideo = 36,
    esriDTReport = 37,
    esriDTBIMFile = 38,
    esriDTTraceNetwork = 39,
    esriDTKnowledgeGraph = 40,
    esriDTInvestigation = 41,
    esriDTLocationReferencingDataset = 42,
    esriDTAddressLocator = 43,
    esriDTBimFile = 44,
    esriDTTimeline = 45,
    esriDTFacilityNetwork = 46,
    esriDTFeatureClassRepresentation = 47,
    esriDTPresentation = 48,
    esriDTLinkChart = 49,
    esriDTSchema = 50,
    esriDTVoxelLayer = 51
  }

  /// <summary>Values of the esriDiagramDatasetFeatureClass member of the CIM schema.</summary>
  public enum esriDiagramDatasetFeatureClass
  {
  }

  /// <summary>Values of the esriDirectionsOutputType member of the CIM schema.</summary>
  public enum esriDirectionsOutputType
  {
    esriDOTStandard = 0
  }

  /// <summary>Values of the esriFeatureType member of the CIM schema.</summary>
  public enum esriFeatureType
  {
  }

  /// <summary>
  /// Values of the esriFieldType member of the CIM schema, numbered as the engine and
  /// ArcGIS.Core.Data.FieldType number them; the short names stand for the same values.
  /// </summary>
  public enum esriFieldType
  {
    esriFieldTypeSmallInteger = 0,
    esriFieldTypeInteger = 1,
    esriFieldTypeSingle = 2,
    esriFieldTypeDouble = 3,
    esriFieldTypeString = 4,
    esriFieldTypeDate = 5,
    esriFieldTypeOID = 6,
    esriFieldTypeGeometry = 7,
    esriFieldTypeBlob = 8,
    esriFieldTypeRaster = 9,
    esriFieldTypeGUID = 10,
    esriFieldTypeGlobalID = 11,
    esriFieldTypeXML = 12,
    esriFieldTypeBigInteger = 13,
    esriFieldTypeDateOnly = 14,
    esriFieldTypeTimeOnly = 15,
    esriFieldTypeTimestampOffset = 16,
    esriFieldTypeNone = 17,
    SmallInteger = esriFieldTypeSmallInteger,
    Integer = esriFieldTypeInteger,
    Single = esriFieldTypeSingle,
    Double = esriFieldTypeDouble,
    String = esriFieldTypeString,
    Date = esriFieldTypeDate,
    OID = esriFieldTypeOID,
    Geometry = esriFieldTypeGeometry,
    Blob = esriFieldTypeBlob,
    Raster = esriFieldTypeRaster,
    GUID = esriFieldTypeGUID,
    GlobalID = esriFieldTypeGlobalID,
    XML = esriFieldTypeXML,
    BigInteger = esriFieldTypeBigInteger,
    DateOnly = esriFieldTypeDateOnly,
    TimeOnly = esriFieldTypeTimeOnly,
    TimestampOffset = esriFieldTypeTimestampOffset,
    DateOnlyyMD = 18,
    TimestampOffsetyMD = 19
  }


  /// <summary>Values of the esriImageFormat member of the CIM schema.</summary>
  public enum esriImageFormat
  {
    esriImagePNG = 0
  }

  /// <summary>Values of the esriJoinType member of the CIM schema.</summary>
  public enum esriJoinType
  {
    InnerJoin = 0,
    LeftOuterJoin = 1
  }

  /// <summary>Values of the esriNACollectionMode member of the CIM schema.</summary>
  public enum esriNACollectionMode
  {
  }

  /// <summary>Values of the esriNADateTimeSynchronizeUsage member of the CIM schema.</summary>
  public enum esriNADateTimeSynchronizeUsage
  {
  }

  /// <summary>Values of the SwipeDirection member of the CIM schema.</summary>
  public enum SwipeDirection
  {
    None = 0,
    Right = 1,
    Left = 2,
    Top = 3,
    Bottom = 4,
    Up = 5,
    Unknown = 6,
    FromOutOfFrameToRight = 7,
    FromOutOfFrameToLeft = 8,
    FromOutOfFrameToTop = 9,
    FromOutOfFrameToBottom = 10
  }

  /// <summary>Values of the SnapRequestType member of the CIM schema.</summary>
  public enum SnapRequestType
  {
    SnapRequestType_GeometricAndVisualSnapping = 0
  }

  /// <summary>Values of the VisualVariableType member of the CIM schema.</summary>
  public enum VisualVariableType
  {
    Color = 0
  }

  /// <summary>Values of the EmptyChartDisplay member of the CIM schema.</summary>
  public enum EmptyChartDisplay
  {
  }

  /// <summary>Values of the ChartGeometryType member of the CIM schema.</summary>
  public enum ChartGeometryType
  {
  }

  /// <summary>Values of the CentralityScoresNormalization member of the CIM schema.</summary>
  public enum CentralityScoresNormalization
  {
    None = 0,
    Global = 1,
    ByComponent = 2
  }

  /// <summary>Values of the CentralityRelationshipInterpretation member of the CIM schema.</summary>
  public enum CentralityRelationshipInterpretation
  {
    Undirected = 0,
    Directed = 1,
    Reversed = 2
  }

  /// <summary>Values of the BAVariableListValueType member of the CIM schema.</summary>
  public enum BAVariableListValueType
  {
    // The forms of a variable's values that the business analyst's variable lists keep (its
    // presentation types); no file gives the schema's numbers, these are made.
    Default = 3240,
    Percent = 3241,
    Average = 3242,
    Index = 3243,
    MarginOfError = 3244,
    Reliability = 3245,
    CoefficientOfVariation = 3246
  }
}
