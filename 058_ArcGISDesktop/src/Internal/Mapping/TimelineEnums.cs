namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Any = 0 matches every property of a lane data source.
  /// </summary>
  public enum TimelineLaneDataSourceProperty
  {
    /// <summary>The other version's name of <see cref="MapMemberURI"/>.</summary>
    MapMemberUri = MapMemberURI,
    /// <summary>The type of the display field's values.</summary>
    DisplayFieldType = 320,
    /// <summary>Whether the lane shows its time stops.</summary>
    ShowTimeStops = 321,
    /// <summary>Whether the lane reads its events from an offline copy.</summary>
    OfflineMode = 322,
    /// <summary>The statistics of the offline copy's features.</summary>
    OfflineFeaturesStatistics = 323,
    Any = 0,
    Id = 1,
    DataSourceType = 2,
    MapMemberURI = 3,
    DisplayField = 4,
    CategoryField = 5,
    CategoryValueType = 6,
    CategoryValue = 7,
    // The lane view models' names of another version (TimelineLayerViewModel's switch); no file numbers them.
    Swimlane = 3433,
    TimelineLayer = 3434,
    WeakReferenceMap = 3435,
    ExcludedCategoryValues = 3436,
    IsIncludeOthersData = 3437,
    TemporalSelectableFields = 3438,
    StartDateTimeField = 3439,
    EndDateTimeField = 3440
  }

  /// <summary>
  /// From 4 onward the numbers differ from TimelineSwimlaneProperty for same-named members, for
  /// example DrawingInfo_ViewType is 8 here and 9 there. Never cast between the two enums.
  /// </summary>
  public enum TimelineLayerProperty
  {
    Any = 0,
    Id = 1,
    Name = 2,
    Visibility = 3,
    InvalidateSymbologyCache = 4,
    InvalidateTemporalItemCache = 5,
    LayerType = 6,
    DataSources = 7,
    DrawingInfo_ViewType = 8,
    DrawingInfo_MaxNumberOfCascadeRows = 9,
    DrawingInfo_TimespanSymbology_Type = 10,
    DrawingInfo_TimespanSymbology_Boundaries = 11,
    DrawingInfo_TimespanSymbology_Thickness = 12,
    DrawingInfo_TimespanSymbology_SingleColor = 13,
    DrawingInfo_TimespanSymbology_ColorRamp = 14,
    DrawingInfo_TimespanSymbology_Transparency = 15,
    DrawingInfo_TimespanSymbology_TimespanSymbol = 16,
    /// <summary>The other version's name of <see cref="DrawingInfo_ViewType"/>.</summary>
    View = DrawingInfo_ViewType,
    // The summary chart's names of another version (TimelineSummaryViewModel's switches); no file numbers them.
    None = 3000,
    FilteredBy = 3001,
    Color = 3002,
    SymbolColorMode = 3003,
    NumberOfFeatures = 3004,
    LastTimeAndCountFeature = 3005,
    TotalTimeSpanString = 3006,
    TotalTimeInMs = 3007,
    TotalMaxTotalCount = 3008,
    StartTime = 3009,
    EndTime = 3010,
    MinTotalCount = 3011,
    AverageTotalCount = 3012,
    ItemFieldMappingType = 3013,
    ItemFieldMapping = 3014,
    MaxTemporalItemCount = 3015,
    // The lane view models' names of another version (TimelineLayerViewModel's switch); no file numbers them.
    Timeline = 3400,
    TimelineCombination = 3401,
    IsVisible = 3402,
    MinVisibleScale = 3403,
    MaxVisibleScale = 3404,
    TimelineLaneViewType = 3405,
    QueryBasedSymbologyString = 3406,
    QueryBasedSymbologyType = 3407,
    QueryBasedSymbologyQueries = 3408,
    QueryBasedSymbologyColorRamp = 3409,
    QueryBasedSymbologyColors = 3410,
    QueryBasedSymbologyTransparency = 3411,
    QueryBasedSymbologyAuto = 3412,
    Caption = 3413,
    Visible = 3414
  }

  /// <summary>
  /// Swimlane numbering has Expanded, SwimlaneExpanded and Layers, which shifts every shared
  /// DrawingInfo member up by one compared with TimelineLayerProperty.
  /// </summary>
  public enum TimelineSwimlaneProperty
  {
    Any = 0,
    Id = 1,
    Name = 2,
    Visibility = 3,
    Expanded = 4,
    SwimlaneExpanded = 5,
    Layers = 6,
    InvalidateSymbologyCache = 7,
    InvalidateTemporalItemCache = 8,
    DrawingInfo_ViewType = 9,
    DrawingInfo_MaxNumberOfCascadeRows = 10,
    DrawingInfo_TimespanSymbology_Type = 11,
    DrawingInfo_TimespanSymbology_Boundaries = 12,
    DrawingInfo_TimespanSymbology_Thickness = 13,
    DrawingInfo_TimespanSymbology_SingleColor = 14,
    DrawingInfo_TimespanSymbology_ColorRamp = 15,
    DrawingInfo_TimespanSymbology_Transparency = 16,
    DrawingInfo_TimespanSymbology_TimespanSymbol = 17
    /// <summary>The key of the swimlane's cached stops; a new value makes the cache rebuild (the timeline module sets it when a member's renderer, theme or time changes).</summary>
    , CacheKey = 522,
    /// <summary>The other version's name of <see cref="DrawingInfo_ViewType"/>.</summary>
    View = DrawingInfo_ViewType,
    // The summary chart's names of another version (TimelineSummaryViewModel's switches); no file numbers them.
    None = 3000,
    SymbolColorMode = 3001,
    MapMemberId = 3002,
    MapMemberName = 3003,
    MapMemberFieldName = 3004,
    NumberOfFeatures = 3005,
    MinTotalCount = 3006,
    LastTimeAndCountFeature = 3007,
    TotalTimeSpanString = 3008,
    TotalTimeInMs = 3009,
    TotalMaxTotalCount = 3010,
    StartTime = 3011,
    EndTime = 3012,
    AverageTotalCount = 3013,
    MinimumValue = 3014,
    MaximumValue = 3015,
    IsProportionallyCalculated = 3016,
    IsSelected = 3017,
    // The lane view models' names of another version (TimelineSwimlaneViewModel's switch); no file numbers them.
    Level = 3415,
    Height = 3416,
    Gap = 3417,
    DataSource = 3418,
    Alias = 3419,
    IsVisible = 3420,
    IsExpanded = 3421,
    IsSwimlaneExpanded = 3422,
    Styling = 3423,
    Color = 3424,
    Outline = 3425,
    Opacity = 3426,
    Edges = 3427,
    TimelineSwimlaneStylingField = 3428,
    ColorizeTemporalItemsBy = 3429,
    MaxHeightCascadeCollapsed = 3430,
    MaxHeightCascadeExpanded = 3431,
    TimelineLayers = 3432
  }
}
