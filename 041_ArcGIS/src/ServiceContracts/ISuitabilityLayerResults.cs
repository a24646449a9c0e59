/*
 * Declares COM interop interfaces, plus the marshaled structs and enums they exchange, for
 * suitability results, surveys, target marketing, territory design and travel modes. Each
 * ComImport interface is IUnknown-based, so its members, property getters included, bind to native
 * vtable slots strictly in declaration order. A failing HRESULT surfaces in managed code as a
 * COMException. Chart templates, selections and settings mostly cross the boundary as JSON
 * strings. Struct field order and MarshalAs attributes fix the native record layout.
 * Territory-design solve and validate calls report back through an ITerritoryDesignServiceSync
 * object passed in as the progressor, and every callback carries an operationID.
 */
using ArcGIS.Core.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Member order here is the vtable layout: inserting, removing or reordering any method, even
    /// one inside the commented sections below, shifts every later slot, so calls would land on the
    /// wrong native function.
    /// </summary>
    [ComImport]
    [Guid("3B95C72C-659A-4C17-AC71-B135A7CF5031")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ISuitabilityLayerResults
    {
        /// <summary>
        /// Both totals come back together through out parameters, so one call yields, for example,
        /// count 120 and selected 15 without a second round trip.
        /// </summary>
        void QueryCount(out int count, out int selected);

        ResultsStatistics QueryStatistics();
        
        /// <summary>
        /// Same result type as QueryStatistics, but this call is the selection variant, so callers
        /// can compare the whole layer against the current selection.
        /// </summary>
        ResultsStatistics QueryStatisticsForSelection();

        bool GetMatchLayerSymbology();

        void SetMatchLayerSymbology(bool value);

        // Top\Bottom Chart

        string QueryTopBottomChart(string chartTemplateJson);

        /// <summary>
        /// The top flag picks which of the two charts the data, the selection callback and the
        /// selection getter below refer to; the same bool parameter appears on each of them.
        /// </summary>
        string QueryTopBottomChartData(bool top, string chartJson);

        void OnTopBottomChartSelectionChanged(bool top, string selection);

        string GetTopBottomChartSelection(bool top);

        /// <summary>
        /// The count is a 64-bit long, and GetDisplayFieldCandidate takes a long index to match,
        /// unlike the int count and int index used for histogram distributions.
        /// </summary>
        long GetDisplayFieldCandidatesCount();

        ResultsFieldInfo GetDisplayFieldCandidate(long idx);

        ResultsFieldInfo GetDisplayField();

        /// <summary>
        /// The ResultsFieldInfo passed here uses the same struct as the candidates above, so a
        /// candidate can be handed back unchanged.
        /// </summary>
        void SetDisplayField(ResultsFieldInfo field);

        // Histogram

        string QueryHistogramChart(string histogramTemplateJson, string guideLabelsJson, string meanGuideLineJson, string medianGuideLineJson, string cutoffGuideLineJson);

        /// <summary>
        /// The call returns two separate JSON strings, metadata and data, through out parameters
        /// rather than one combined value.
        /// </summary>
        void QueryHistogramChartData(string histogramChartJson, out string histogramChartMetadata, out string histogramChartData);

        void OnHistogramChartSelectionChanged(string selection);

        /// <summary>
        /// Method and value are set in one call but read back through two separate getters, so
        /// changing only one of them means reading the other first and passing it back unchanged.
        /// </summary>
        void SetHistogramSubsetSelectionParams(BAHistogramSubsetSelectionMethod calculationType, double calculationValue);

        BAHistogramSubsetSelectionMethod GetHistogramSubsetSelectionMethod();

        double GetHistogramSubsetSelectionValue();

        string GetHistogramChartSelection();

        /// <summary>
        /// HistogramSelectionType chooses which elements are selected; the selection can then be
        /// read back as a string through GetHistogramChartSelection.
        /// </summary>
        void SelectHistogramElements(HistogramSelectionType selectionType);

        int GetHistogramDistributionCount();

        /// <summary>
        /// Indexed access paired with GetHistogramDistributionCount; the index is an int here,
        /// while display field candidates use long.
        /// </summary>
        SADistributionInfo GetHistogramDistribution(int idx);

        string GetHistogramDistributionID();

        void SetHistogramDistributionID(string id);

        SACalculationType GetHistogramCalculationType();

        /// <summary>
        /// SACalculationType has two members, RawValues (0) and Scores (1); its integer value is
        /// what crosses the boundary.
        /// </summary>
        void SetHistogramCalculationType(SACalculationType type);

        string GetHistogramBinSymbol();

        /// <summary>
        /// Symbology is exchanged as a JSON string rather than a typed symbol object.
        /// </summary>
        void SetHistogramBinSymbol(string symbolJson);

        int GetHistogramBinCount();

        void SetHistogramBinCount(int count);

        // Scatterplot

        string QueryScatterplotChart(string chartTemplateJson);

        void QueryScatterplotChartData( string chartJson, out string chartMetadata, out string chartData);

        /// <summary>
        /// All three criterion ids come back in one call through out parameters;
        /// SetScatterplotCriteria takes the same three in the same order.
        /// </summary>
        void GetScatterplotCriteria(out string xAxisCriterionId, out string yAxisCriterionId, out string dotSizeCriterionId);
        
        void SetScatterplotCriteria(string xAxisCriterionId, string yAxisCriterionId, string dotSizeCriterionId);

        string GetScatterplotChartSelection();

        void OnScatterplotChartSelectionChanged(string selection);

        BAScatterplotChartType GetScatterplotChartType();

        void SetScatterplotChartType(BAScatterplotChartType chartType);

        bool GetScatterplotChartShowRegressionLine();

        void SetScatterplotChartShowRegressionLine(bool show);

        // Table
        IResultsEnumerator GetResultEnumerator();
        
        /// <summary>
        /// Field name and order type come back together, and SetTableSortSettings takes the same
        /// pair.
        /// </summary>
        void GetTableSortSettings(out string sortField, out SortOrderType orderType);
        
        void SetTableSortSettings(string sortField, SortOrderType orderType);
    }

    /// <summary>
    /// Each property getter occupies one vtable slot in declaration order, so GetProfile sits
    /// between the get_ProfileCount and get_TableName slots.
    /// </summary>
    [ComImport]
    [Guid("BA23B092-318A-4B1D-A3BA-CF79AFD5DF43")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ISurveyCategory
    {
        string SurveyDescription { get; }

        long ProfileCount { get; }

        /// <summary>
        /// The index is a 64-bit long, matching the type of ProfileCount.
        /// </summary>
        ISurveyProfile GetProfile(long index);

        string TableName { get; }

        string Icon { get; }

    }

    [ComImport]
    [Guid("25D83B5E-EBE1-4546-829E-8BF9CB30254A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ISurveyProfile
    {
        /// <summary>
        /// Only getters are declared, so profile fields are read-only through this interface.
        /// </summary>
        string Code { get; }

        string Name { get; }


        string Base { get; }


        string BaseCode { get; }
    }

    [ComImport]
    [Guid("D016BDB9-B8A1-47F5-9BDD-77ED9C26AC41")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ISurveyProfileService
    {
        /// <summary>
        /// The useSegmentNames flag is passed with each call rather than held on the interface.
        /// </summary>
        IDatasetSurveys GetDatasetSurveys(DataSourceInfo info, bool useSegmentNames);

        /// <summary>
        /// The result is a managed string array built from what the native call returns.
        /// </summary>
        string[] GetDevelopingMarketStrategiesMRIGroupNames(DataSourceInfo info);
    }

    [ComImport]
    [Guid("659E4634-423D-49BF-90C9-ABC66A9F9D3E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ITags
    {
        /// <summary>
        /// GetTag is declared before Count, so its vtable slot precedes the get_Count slot;
        /// swapping them would break the binding.
        /// </summary>
        Tag GetTag(/*[in]*/long index);
        long Count { get; }

    }

    [ComImport]
    [Guid("39550774-5645-4106-B41C-3C292DE8E130")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ITargetMarketingService
    {
        string GetTargetRGBColor(int targetIndex);

        /// <summary>
        /// Takes a dataset id string, whereas TemplateAvailable takes a DataSourceInfo.
        /// </summary>
        ClustersSortType GetClustersSortType(string datasetID);

        string[] GetSegmentationBases(string datasetID);

        bool InteractiveTemplatesAvailable(string datasetUD);

        bool GetUseSegmentNames();

        /// <summary>
        /// Paired with GetUseSegmentNames; the flag is read and written through separate methods.
        /// </summary>
        void SetUseSegmentNames(bool useSegmentNames);

        bool TemplateAvailable(DataSourceInfo info, TargetMarketingTemplateType type);

    }

    [ComImport]
    [Guid("19E3FE02-FF1D-4625-8555-212ECCF37693")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ITerritoryDesignService
    {
        /// <summary>
        /// The return is marshaled explicitly as VARIANT_BOOL, a 2-byte value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool UpdateSolutionLayer(int projectID, string mapPath, string layerURI);

        void FeatureServiceToOnlineSolution(string featureServiceURL, string layerToServiceMapJSON);

        void ResetCache(string solutionLocation);

        /// <summary>
        /// Marshaled as a SAFEARRAY of 4-byte integers (VT_I4), so each element maps one-to-one to
        /// a C# int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        int[] GetLevels(string solutionPath);

        string GetLevelName(string solutionPath, int levelID);

        /// <summary>
        /// Level options, distance solver settings and variables are exchanged as JSON strings
        /// keyed by solution path and level id.
        /// </summary>
        string GetLevelBasicOptions(string solutionPath, int levelID);

        void SetLevelBasicOptions(string solutionPath, int levelID, string levelOptionsJSON);

        string GetLevelDistanceSolverSettings(string solutionPath, int levelID);

        void SetLevelDistanceSolverSettings(string solutionPath, int levelID, string optionsJSON);

        string GetLevelVariables(string solutionPath, int levelID);

        void DeleteLevelVariables(string solutionPath, int levelID, string[] variableFieldNames);

        void DeleteLevelClass(string solutionPath, int levelID, ETDTerritoryLayerType classType);

        string GetLevelLayerDatasource(string solutionPath, ETDTerritoryLayerType layerType, int levelID);

        /// <summary>
        /// Returns two field names plus two string arrays through out parameters, so one call
        /// yields both the key and label fields and the name and alias lists.
        /// </summary>
        void GetLevelChartFields(string solutionPath, int levelID,
                                  out string keyField, out string labelField,
                                  out string[] names, out string[] aliases);

        /// <summary>
        /// terrOIDs is optional; callers that omit it pass null, and propsToGet is an int passed
        /// through unchanged.
        /// </summary>
        ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] GetLevelTerritoryProperties(string solutionPath, int levelID, int propsToGet, int[] terrOIDs = null);

        /// <summary>
        /// The array goes as a plain pointer (LPArray), which carries no length, so tiCnt must
        /// equal the number of elements in territoryProperties.
        /// </summary>
        void SetLevelTerritoryProperties(string solutionPath, int levelID, 
            [MarshalAs(UnmanagedType.LPArray)] ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] territoryProperties, int tiCnt, int propsToSet);

        ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] GetAdjacentTerritoryProperties(string solutionPath, int levelID, int[] terrOIDs);

        /// <summary>
        /// Each calc flag pairs with one out array in the same order: current, transfer-in,
        /// transfer-out, assign and unassign. inCnt and outCnt come back as separate out counts.
        /// terrID is an object and so travels as a VARIANT.
        /// </summary>
        void GetTerritoryVariableValues(string solutionPath, object terrID, int terrLevelID, int[] terrOIDs, string[] variableFieldNames,
            bool calcCurrentValues, bool calcTransferIn, bool calcTransferOut, bool calcAssign, bool calcUnassign,
            out double[] currentValues, out double[] transferInValues, out double[] transferOutValues,
            out double[] assignValues, out double[] unassignValues, out int inCnt, out int outCnt);

        /// <summary>
        /// Three LPArray arrays each come with a count that must equal its length and an int passed
        /// alongside it, so base, update and create sets can each be limited separately; the
        /// territory ids to delete go as an object array.
        /// </summary>
        void RestoreLevelSolution(string solutionPath, int baseLevelID, int terrLevelID,
            [MarshalAs(UnmanagedType.LPArray)] ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] baseTerrProps, int baseTPropsCnt, int basePropsToSet,
            [MarshalAs(UnmanagedType.LPArray)] ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] terrPropsToUpdate, int terrPropsToUpdateCnt, int terrPropsToUpdateToUse,
            [MarshalAs(UnmanagedType.LPArray)] ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] terrPropsToCreate, int terrPropsToCreateCnt, int terrPropsToCreateToUse,
            object[] terrIDsToDelete);

        /// <summary>
        /// The new territory's id returns as an object, the same type RenameTerritory and
        /// DeleteTerritories take for territory ids.
        /// </summary>
        object CreateTerritory(string solutionPath, int[] terrOIDs, int terrLevelID, ETDTerritoryLayerType terrLayerType,
            ArcGIS.Desktop.TerritoryDesign.TerritoryProperties properties, int propsToUse);
        /// <summary>
        /// Unlike CreateTerritory, this call returns an int array rather than object ids, and tiCnt
        /// must equal the length of territoryProperties.
        /// </summary>
        int[] CreateTerritories(string solutionPath, int terrLevelID, 
            [MarshalAs(UnmanagedType.LPArray)] ArcGIS.Desktop.TerritoryDesign.TerritoryProperties[] territoryProperties, int tiCnt, int propsToUse);

        void DeleteTerritories(string solutionPath, object[] terrIDs, int terrLevelID);

        void DeleteParentTerritories(string solutionPath, int[] terrOIDs, int terrLevelID, ETDTerritoryLayerType terrLayerType);

        void RenameTerritory(string solutionPath, object terrID, int terrLevelID, string newTerritoryName);

        /// <summary>
        /// Two forms exist: this one addresses territories by object ids, while
        /// SetTerritoryLockedWithOIDs addresses them by int OIDs together with a layer type.
        /// </summary>
        void SetTerritoryLocked(string solutionPath, object[] terrIDs, int terrLevelID, bool applyToCenter, bool locked);
        void SetTerritoryLockedWithOIDs(string solutionPath, int[] terrOIDs, int terrLevelID, ETDTerritoryLayerType terrLayerType,
            bool applyToCenter, bool locked);

        void SetParentTerritoryLocked(string solutionPath, int[] terrOIDs, int terrLevelID, ETDTerritoryLayerType terrLayerType, bool applyToCenter, bool locked);

        void ReassignTerritories(string solutionPath, int[] terrOIDs, int terrLevelID, ETDTerritoryLayerType terrLayerType, object destParentTerrID);

        /// <summary>
        /// The progressor is a caller-supplied ITerritoryDesignServiceSync; its callbacks are how
        /// this call reports messages, progress, state and cancellation, each tagged with an
        /// operationID.
        /// </summary>
        void SolveTerritories(string solutionPath, int terrLevelID, string parametersJSON, ITerritoryDesignServiceSync progressor);

        void ValidateTerritories(string solutionPath, int terrLevelID, string parametersJSON, ITerritoryDesignServiceSync progressor);
    }

    /// <summary>
    /// Callbacks are declared in vtable order. Each carries the operationID, so one implementation
    /// can follow several operations.
    /// </summary>
    [ComImport]
    [Guid("435B2A45-30EE-4C50-9BE7-E0EBE2D55B68")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ITerritoryDesignServiceSync
    {
        /// <summary>
        /// clientFeedbackJSON is an out parameter, so the implementer returns a JSON string to the
        /// caller at the start of the operation.
        /// </summary>
        void OnOperationStarting(string operation, int operationID, string solutionPath, int terrLevelID, 
            string operationJSON, out string clientFeedbackJSON);
        void OnMessageAdded(int operationID, string message, int errCode, int messageType);
        /// <summary>
        /// minPos, maxPos and step set the progress range; OnProgressPos then reports positions
        /// through a separate callback.
        /// </summary>
        void OnProgressSetup(int operationID, int minPos, int maxPos, int step, bool show);
        void OnProgressMessage(int operationID, string message);
        void OnProgressPos(int operationID, int pos);
        void OnStateChanged(int operationID, string stateJSON);
        /// <summary>
        /// Cancellation is returned through an out bool rather than a return value.
        /// </summary>
        void IsCanceled(int operationID, out bool isCanceled);
        void OnOperationFinished(int operationID, bool isSucceeded, bool isCanceled, string resultJSON);
    };

    /// <summary>
    /// Property getters bind in declaration order; GetSearchToleranceUnits is declared as a
    /// property despite its name, so it is read without parentheses.
    /// </summary>
    [ComImport]
    [Guid("32EB03CF-4CCF-4825-902B-1438403687EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ITravelModes
    {
        /// <summary>
        /// Count is a 64-bit long, matching the long index of GetTravelMode.
        /// </summary>
        long Count { get; }

        TravelModeInfo DefaultTravelMode { get; }

        TravelModeInfo GetTravelMode(/*[in]*/long index);

        ITravelUnits TravelUnits { get; }

        INameAliasPairs TravelDirections { get; }

        INameAliasPairs TimeZones { get; }

        ITravelUnits GetSearchToleranceUnits { get; }

        INameAliasPairs PolygonDetailUnits { get; }

    }

    [ComImport]
    [Guid("942EF36D-5E95-43D5-AD8D-B74FB9E13BC2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ITravelUnits
    {
        /// <summary>
        /// Paired with GetTravelUnits, whose index is also a long.
        /// </summary>
        long Count { get; }

        TravelUnit GetTravelUnits(/*[in]*/long index);
    }
    /// <summary>
    /// Both fields marshal as BSTR strings.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct KeyValue
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Key;
        [MarshalAs(UnmanagedType.BStr)]
        public string Value;
    }
    /// <summary>
    /// Members carry implicit values 0 to 2 in declaration order, and those integers are what cross
    /// the boundary, so inserting a member renumbers the ones after it.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum LevelOfDetailAvailability
    {
        Available,
        TooManyFeatures,
        NoFeatures,
    }
    /// <summary>
    /// Its bool fields marshal as 2-byte VARIANT_BOOL, and its two arrays as SAFEARRAYs. Field
    /// order defines the sequential native layout.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct LevelsGroupInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string GroupId;
        [MarshalAs(UnmanagedType.BStr)]
        public string GroupName;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsDefault;
        [MarshalAs(UnmanagedType.SafeArray)]
        public string[] LevelIds;
        [MarshalAs(UnmanagedType.SafeArray)]
        public int[] LevelScales;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsAutoScalingAvailable;
    }

    /// <summary>
    /// Strings marshal as BSTR and flags as VARIANT_BOOL; reordering fields changes the native
    /// layout.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct LocalDataset
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string id;
        [MarshalAs(UnmanagedType.BStr)]
        public string dataCollectionsDir;
        [MarshalAs(UnmanagedType.BStr)]
        public string installDir;
        [MarshalAs(UnmanagedType.BStr)]
        public string networkDatasetPath;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool hasMOE;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool isLicensed;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool isStreetMapLicensed;
        [MarshalAs(UnmanagedType.BStr)]
        public string countryName;
        [MarshalAs(UnmanagedType.BStr)]
        public string countryIso2;
        [MarshalAs(UnmanagedType.BStr)]
        public string countryIso3;
        [MarshalAs(UnmanagedType.BStr)]
        public string defaultInfographic;
    }
    /// <summary>
    /// Values run from All (0) to Custom (5) by declaration order.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum LocalReportsType
    {
        All,
        Standard,
        StandardInfographics,
        StandardModern,
        StandardInfographicPanels,
        Custom,
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum MatchType
    {
        Any,
        Exact,
    }
    /// <summary>
    /// Length units run from Unknown (0) to Decimeters (12); time units start over at 20.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum MeasureUnits
    {
        Unknown,
        Inches,
        Points,
        Feet,
        Yards,
        Miles,
        NauticalMiles,
        Millimeters,
        Centimeters,
        Meters,
        Kilometers,
        DecimalDegrees,
        Decimeters,

        /// <summary>
        /// The explicit 20 restarts numbering, so Minutes is 21, Hours 22 and Days 23, and no
        /// member has a value from 13 to 19.
        /// </summary>
        Seconds = 20,
        Minutes,
        Hours,
        Days
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct NameAliasPair
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Alias;
    }
    /// <summary>
    /// Its bools marshal as I1, single bytes, unlike the 2-byte VARIANT_BOOL used in
    /// LevelsGroupInfo and LocalDataset.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct NetworkDataSourceInfo
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool IsDefault;
        [MarshalAs(UnmanagedType.BStr)]
        public string NetworkDataSourcePath;
        [MarshalAs(UnmanagedType.I1)]
        public bool IsOnline;
        [MarshalAs(UnmanagedType.I1)]
        public bool IsLicensed;
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum OnlineCustomReportsType
    {
        All,
        My,
        Shared,

    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum POISymbologyStyle
    {
        Locations,
        Places,

    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct RangeFilter
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string id;
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        /// <summary>
        /// The enum is forced to a 4-byte unsigned integer.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public FilterType type;
        [MarshalAs(UnmanagedType.BStr)]
        public string alias;
        /// <summary>
        /// rangemax comes before rangemin in the layout; swapping them would exchange their values
        /// across the boundary.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int rangemax;
        [MarshalAs(UnmanagedType.I4)]
        public int rangemin;
    }
    /// <summary>
    /// Dates are carried as strings, and similarity is an 8-byte double placed last.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct ReportTemplate
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Id;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string CreationDate;
        [MarshalAs(UnmanagedType.BStr)]
        public string LastRevisionDate;
        [MarshalAs(UnmanagedType.BStr)]
        public string Title;
        [MarshalAs(UnmanagedType.BStr)]
        public string DataVintage;
        [MarshalAs(UnmanagedType.BStr)]
        public string DataDescription;
        [MarshalAs(UnmanagedType.BStr)]
        public string Dataset;
        [MarshalAs(UnmanagedType.BStr)]
        public string Author;
        [MarshalAs(UnmanagedType.BStr)]
        public string Category;
        [MarshalAs(UnmanagedType.BStr)]
        public string CountryId;
        /// <summary>
        /// Keywords is the only array field here.
        /// </summary>
        public string[] Keywords;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsInfographic;
        [MarshalAs(UnmanagedType.R8)]
        public double similarity;
    }

    /// <summary>
    /// FieldType is an enum without MarshalAs, so it crosses as its underlying integer. The struct
    /// is exchanged by the display field methods of ISuitabilityLayerResults.
    /// </summary>
    [ComVisible(true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct ResultsFieldInfo
    {
        public esriFieldType FieldType;
        [MarshalAs(UnmanagedType.BStr)]
        public string FieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string FieldAlias;
    }

    public enum SACalculationType
    {
        RawValues,
        
        Scores
    }
    /// <summary>
    /// Values are 0, 1 and 2 by declaration order.
    /// </summary>
    public enum SACriterionType
    {
        FieldBasedCriterion,
        
        PointLayerBasedCriterion,
        
        GEVariableBasedCriterion
    }

    /// <summary>
    /// Returned by GetHistogramDistribution. Name and ID both marshal as BSTR.
    /// </summary>
    [ComVisible(true)]
    public struct SADistributionInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;

        [MarshalAs(UnmanagedType.BStr)]
        public string ID;
    }
    /// <summary>
    /// ByFinalScore is 0, ByRank 1 and None 2.
    /// </summary>
    public enum SAFilteringType
    {
        ByFinalScore,
        ByRank,
        None,
    }

    [ComVisible(true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]

    public struct SAPointLayerBasedCriterionParametersInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string SiteLayerIdField;

        [MarshalAs(UnmanagedType.BStr)]
        public string WeightField;

        [MarshalAs(UnmanagedType.BStr)]
        public string TravelModeId;

        [MarshalAs(UnmanagedType.BStr)]
        public string SiteCentersLayerID;

        [MarshalAs(UnmanagedType.BStr)]
        public string PointLayerDataConnectionWorkspace;
        
        [MarshalAs(UnmanagedType.BStr)]
        public string PointLayerDataConnectionDataset;
        
        [MarshalAs(UnmanagedType.BStr)]
        public string SiteCentersLayerDataConnectionWorkspace;
        
        [MarshalAs(UnmanagedType.BStr)]
        public string SiteCentersLayerDataConnectionDataset;
        
        [MarshalAs(UnmanagedType.BStr)]
        public string  PointCriterionType;
        
        [MarshalAs(UnmanagedType.BStr)]
        public string StatisticsType;

        [MarshalAs(UnmanagedType.BStr)]
        public string MeasureUnits;
        
        [MarshalAs(UnmanagedType.R8)]
        public double CutoffDistance;
    }

    [ComVisible(true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    
    public struct SARankFilter
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool top;
        public long count;
    }

    [ComVisible(true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct SARendererProperties
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ColorRampXML;

        public ClassificationMethod Method;

        public int ClassNum;

        public double ClassificationTransparency;
        
        [MarshalAs(UnmanagedType.BStr)]
        public string OutlineColorXML;
        
        public double OutlineWidth;
    }
    [ComVisible(true)]

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct SAScoringProperties
    {
        public BAPresetMethod PresetMethod;

        public BAPreprocessingMethod PreprocessingMethod;
       
        public BACombinationMethod CombinationMethod;
        
        public BAFinalScoreMethod FinalScoreMethod;
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum SearchFields
    {
        /// <summary>
        /// All is 0 and CompanyName is 1.
        /// </summary>
        All,
        CompanyName,
    }
    /// <summary>
    /// All four fields marshal as BSTR strings.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct SegmentationClusterInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Id;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Alias;
        [MarshalAs(UnmanagedType.BStr)]
        public string LongDescription;
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum SemanticSearchTool
    {
        /// <summary>
        /// POISearch is 0 and VariablesDataBrowser is 1.
        /// </summary>
        POISearch,
        VariablesDataBrowser,
    }
    /// <summary>
    /// GeoLevelId is one BSTR, while UnitId is a SAFEARRAY of strings, so one record holds a level
    /// id together with an array of unit ids.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct StandardGeographyId
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string GeoLevelId;
        [MarshalAs(UnmanagedType.SafeArray)]
        public string[] UnitId;
    }
}
