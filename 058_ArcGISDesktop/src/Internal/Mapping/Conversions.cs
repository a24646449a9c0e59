namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Values are explicit and not contiguous, so each member's number is fixed by its initializer
	/// rather than its position. Numbers that are not listed have no name, though a cast from int
	/// still yields them.
	/// </summary>
	public enum SketchProperty
    {
        esriSketchPropertyRadius = 0,
        esriSketchPropertyPixTolerance = 1,
        esriSketchPropertySelectionToggle = 2,
        esriSketchPropertySelectionVisual = 3,
        esriSketchPropertyVertexSelectionGeometry = 6,
        esriSketchPropertyActiveGraphic = 8,
        esriSketchPropertyFixedShapeAspectRatio = 15,
        esriSketchPropertyFinishOnDoubleClick = 19,
        esriSketchPropertyMoveX = 23,
        esriSketchPropertyMoveY = 24,
        esriSketchPropertyMoveZ = 25,
        esriSketchPropertyScaleX = 26,
        esriSketchPropertyScaleY = 27,
        esriSketchPropertyScaleZ = 28,
        esriSketchPropertyRotationX = 29,
        esriSketchPropertyRotationY = 30,
        esriSketchPropertyRotationZ = 31,
        TagTextUnderline = 37,
        TagTextAllcaps = 38,
        TagTextSmallcaps = 39,
        TagTextSuperscript = 40,
        TagTextSubscript = 41,
        TagTextFontName = 42,
        TagTextFontSize = 43,
        TagTextCharacterSpacing = 44,
        TagTextCharacterWidth = 45,
        TagTextWordSpacing = 46,
        TagTextCIMColor = 47,
        TextSelectAllOnLoad = 48,
        TextOverwrite = 49,
        SurfaceID = 50,
        AllowSingleSelection = 51,
        TagTextLineLeading = 52,
        TagTextFontStyle = 53,
        TagTextIncreaseFontSize = 54,
        esriSketchPropertyExploratoryAnalysisType = 61,    
        /// <summary>
        /// Declared before ForceDraped (65) but numbered 67, so declaration order is not numeric
        /// order. Don't sort or compare members by position.
        /// </summary>
        esriSketchPropertyEnableFollowFeature = 67,
        esriSketchPropertyForceDraped = 65,
        esriSketchPropertyHideFeedback = 68,
        esriSketchPropertyInteractiveFinish = 69,
        esriSketchPropertyScaleAnchorZs = 70,
        EnableSpellChecking = 71,
        esriSketchPropertyFollowFeaturePlacementMode = 83,
        esriSketchPropertyFollowFeatureCreateFlipped = 84,
        esriSketchPropertyFixedSegmentTangent = 87,
        esriSketchPropertyFixedSegmentCtrlLength = 88,
        esriSketchPropertyFollowFeatureMakeMode = 89,
        esriSketchPropertyDontFinishVertexOnHit = 90,
        esriSketchPropertyTrackAsLineText = 91,
        esriSketchPropertyElementSelection = 92,
        esriSketchPropertyElementSelectionLayer = 93,
        esriSketchPropertyVertexHitTestDelay = 94,
        esriSketchPropertyMoveZsOverride = 95,
        esriSketchPropertyForceNeverFinish = 96,
        esriSketchPropertyMeasureFeedback = 97,
        esriSketchPropertyNullModification = 98,
        esriSketchPropertyDashCIMColor1 = 99,
        esriSketchPropertyDashCIMColor2 = 100,
        esriSketchPropertyDashWidth = 101,
        esriSketchPropertyDashGapLength = 102,
        esriSketchPropertyDashGapRatio = 103,
        esriSketchPropertyFixedSketchFromPoint = 104,
        esriSketchPropertyFixedSketchToPoint = 105,
        TagTextFontVariationSettings = 106,
        esriSketchPropertyRegularPolySegments = 107,
        esriSketchPropertyFinishWithMaxVertices = 108,
        esriSketchPropertyStartWithLastVertex = 109,
        esriSketchPropertyRightAngle = 110,
        esriSketchPropertySynchronizeFeedback = 111,
        esriSketchPropertyShowRepControlPoints = 112,
        esriSketchPropertyInlineTextEditActive = 113,
        TagTextLink = 114,
        TagTextLinkURL = 115,
        MoveToCursorZ = 116,
        MoveCursorToZ = 117,
        InvertSnappingOverride = 118,
        FullSymbolCurrentSegment = 119,
        FullSymbolSketch = 120,
        // Whether the sketch snaps (the georeferencing tools turn it on for their sketch; numbered after the last).
        Snapping = 121,
        // The text and radius properties under the names the layout's element code gives them.
        RADIUS = esriSketchPropertyRadius,
        Underline = TagTextUnderline,
        AllCaps = TagTextAllcaps,
        SmallCaps = TagTextSmallcaps,
        Superscript = TagTextSuperscript,
        Subscript = TagTextSubscript,
        FontFamilyName = TagTextFontName,
        FontSize = TagTextFontSize,
        Color = TagTextCIMColor,
        FontStyleName = TagTextFontStyle,
        FontVariationSettings = TagTextFontVariationSettings,
        // The text edited in place grows (1) or shrinks (-1) a font size step: the font size buttons' increase and decrease.
        AutoSizeMode = TagTextIncreaseFontSize,
        // Appended (no file gives its number): the bold and italic commands held off while the text edited in place takes inserted tags.
        TextSetBoldItalicDisabled = 110,
        // Appended (no file gives its number): the segment kind the sketch's next segments take (the arc tools' tangent arcs).
        SnapSettingsArc = 122
    };

    /// <summary>
    /// Members take implicit values from zero in declaration order, so inserting or reordering one
    /// renumbers every later member. Append new members at the end.
    /// </summary>
    public enum TimelineProperty
    {
        /// <summary>
        /// As 0, Any is also the default value of an unset TimelineProperty field.
        /// </summary>
        Any,
        Units,
        StartTime,
        EndTime,
        ShowSwimlanes,
        ShowSwimlaneLabels,
        HonorTimeSlider,
        Swimlanes,
        HonorSelection,
        HonorExtent,
        HonorRange,
        ViewType,
        BinningTimespan,
        SelectionSetURI,
        InvalidateTemporalItemCache
        /// <summary>The timeline's current time data, which a refresh clears (no CIM member holds it).</summary>
        , CurrentTimeData = 604,
        // The summary chart's names of another version (TimelineSummaryViewModel's switches); no file numbers them.
        None = 3000,
        FilteredBy = 3001,
        MapMembers = 3002,
        MapMemberIds = 3003,
        IsolateFeatures = 3004,
        ShowCumulativeValuesOnCharts = 3005,
        IsContinuous = 3006,
        IsAutoPlayable = 3007,
        TimePosition = 3008,
        TimeInterval = 3009,
        TimeIntervalUnit = 3010,
        AutoPlaySecondsPerStep = 3011,
        TemporalItemsType = 3012,
        ChartType = 3013
    }

    
    /// <summary>
    /// Values run contiguously from 0 to 30 with explicit numbers. Give new hints numbers past the
    /// last one so existing numbers stay put.
    /// </summary>
    public enum eLayerUpdateHint
	{
		/// <summary>
		/// As 0, Other is also default(eLayerUpdateHint), the value an unset field holds.
		/// </summary>
		LayerUpdateHintOther = 0,
		LayerUpdateHintVisibility = 1,
		LayerUpdateHintTransparency = 2,
		LayerUpdateHintColor = 3,
		LayerUpdateHintVisibilityRange = 4,
		LayerUpdateHintSupportsMultiThreadedDraw = 5,
		LayerUpdateHintBeginEditSession = 6,
		LayerUpdateHintEndEditSession = 7, 
		LayerUpdateHintInvalidate = 8,
		LayerUpdateHintSelectable = 9,
		LayerUpdateHintName = 10,
		LayerUpdateHintSnappable = 11,
		LayerUpdateHintDepthPriority = 12,
		LayerUpdateHintSelectionColor = 13,
		LayerUpdateHintDoubleSidedLighting = 14,
		LayerUpdateHintInvalidateSelectionArea = 15,
		LayerUpdateHintLabels = 16,
		LayerUpdateHintVisualStyle = 17,
		LayerUpdateHintEDLParams = 18,
		LayerUpdateHintLighting = 19,
		LayerUpdateHintSnapTypeOverrides = 20,
		LayerUpdateHintIntegratedMeshModification = 21,
		LayerUpdateHintLasProperties = 22,
		LayerUpdateHintAddEmptyIntegratedMeshModification = 23,
		LayerUpdateHintRemoveIntegratedMeshModification = 24,
		LayerUpdateHintDrapeOnIntegratedMesh = 25,
		LayerUpdateHintSelectionSettings = 26,
		LayerUpdateHintElevationSurfaceOther = 27,
		LayerUpdateHintDefinitionQueryChange = 28, 
		LayerUpdateHintSimulationProperties = 29, 
		// The network topology of a utility or trace network layer was validated.
		NetworkTopology = 31,
		LayerUpdateHintEffects = 30
		,
		/// <summary>No particular hint (the surface symbology's name of Other): the whole layer is updated.</summary>
		None = LayerUpdateHintOther
	};
}
