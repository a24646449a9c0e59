/*
 * Declares the managed side of a COM boundary: value structs and enums whose fields carry explicit
 * marshaling rules, and IUnknown-based interfaces imported by GUID through which managed code
 * calls native services. Service interfaces such as IBusinessListingsService,
 * IBenchmarkComparisonsService and IColorCodedLayerService return result objects, and those
 * results expose collection interfaces that are read with a count followed by index-based getters.
 * Structs and enums cross the boundary by value, so their field order, field types and enum
 * positions form a binary contract with the native code. Nothing here has a body; every call is
 * forwarded to the native object.
 */
namespace ServiceContracts {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Enumeration FilterType
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public enum FilterType {
        
        /// <summary>
        /// Members take default int values by position, so Enum is 0 and Range is 1;
        /// EnumFilter.type sends the value as a 32-bit unsigned integer, so inserting or reordering
        /// members changes the numbers the native side receives.
        /// </summary>
        Enum,
        
        Range,
    }

    /// <summary>
    /// Struct EnumFilter
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct EnumFilter
    {
        /// <summary>
        /// Each BStr field crosses as a length-prefixed COM string, and because a C# struct uses
        /// sequential layout by default, the fields are marshaled in declaration order; reordering
        /// them breaks the match with the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string id;

        [MarshalAs(UnmanagedType.BStr)]
        public string name;

        /// <summary>
        /// U4 sends the enum as a 4-byte unsigned value, which holds FilterType's non-negative
        /// values 0 and 1.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public FilterType type;

        [MarshalAs(UnmanagedType.BStr)]
        public string @alias;

        /// <summary>
        /// The values cross as a SAFEARRAY of BSTR elements; a SAFEARRAY carries its own bounds, so
        /// the struct needs no separate count field.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] enumvalues;

    }

    /// <summary>
    /// Enumeration FieldDomain
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public enum FieldDomain {
        
        /// <summary>
        /// By position Classification is 0, Range is 1 and Other is 2; IBusinessFieldDomain.Type
        /// returns this enum alongside its Classifications and GetRange members.
        /// </summary>
        Classification,
        
        Range,
        
        Other,
    }

    /// <summary>
    /// Enumeration FieldType
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public enum FieldType {
        
        /// <summary>
        /// Positions give Image = 0, Double = 1, Integer = 2, String = 3 and None = 4, so
        /// default(FieldType) is Image rather than None; code that means "no type" has to use
        /// FieldType.None explicitly.
        /// </summary>
        Image,
        
        Double,
        
        Integer,
        
        String,
        
        None,
    }

    /// <summary>
    /// Struct GeographyLevelInfo
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct GeographyLevelInfo
    {
        /// <summary>
        /// All text fields here are BSTRs, and the order ID, Name, IsWholeCountry, AdminLevel,
        /// SingularName, PluralName is the order the marshaler writes them.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;

        [MarshalAs(UnmanagedType.BStr)]
        public string Name;

        /// <summary>
        /// UnmanagedType.Bool marshals the flag as a 4-byte Win32 BOOL, where any nonzero value
        /// reads as true, not as a 1-byte value.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsWholeCountry;

        [MarshalAs(UnmanagedType.BStr)]
        public string AdminLevel;

        [MarshalAs(UnmanagedType.BStr)]
        public string SingularName;

        [MarshalAs(UnmanagedType.BStr)]
        public string PluralName;

    }

    /// <summary>
    /// Struct GeographyLevels
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct GeographyLevels
    {
        /// <summary>
        /// The struct wraps one SAFEARRAY of BSTRs, so an array of any length crosses as a single
        /// field with its bounds included.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] geographyLevels;
    }

    /// <summary>
    /// Struct GeographyUnit
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct GeographyUnit
    {
        /// <summary>
        /// Every field, orderingValue included, is a BSTR, so any managed ordering by orderingValue
        /// compares text unless it is converted first; under ordinal comparison "10" sorts before
        /// "9".
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string id;

        [MarshalAs(UnmanagedType.BStr)]
        public string name;

        [MarshalAs(UnmanagedType.BStr)]
        public string orderingValue;

        [MarshalAs(UnmanagedType.BStr)]
        public string layerId;

        [MarshalAs(UnmanagedType.BStr)]
        public string layerCaption;
    }

    /// <summary>
    /// Enumeration HexagonLabelType
    /// </summary>
    public enum HexagonLabelType {
        
        /// <summary>
        /// CellID is 0, GeoLevel is 1 and Detailed is 2;
        /// IColorCodedLayerInterop.Get/SetHexagonLabelType exchange it as an int-sized value, and
        /// unlike most types here it has no EditorBrowsable attribute, so it shows in IntelliSense.
        /// </summary>
        CellID,
        
        GeoLevel,
        
        Detailed,
    }

    /// <summary>
    /// Struct Hierarchy
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public struct Hierarchy
    {
        /// <summary>
        /// All four fields are BSTRs marshaled in declaration order.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;

        [MarshalAs(UnmanagedType.BStr)]
        public string @alias;

        [MarshalAs(UnmanagedType.BStr)]
        public string shortDescription;

        [MarshalAs(UnmanagedType.BStr)]
        public string longDescription;
    }

    /// <summary>
    /// Enumeration HistogramSelectionType
    /// </summary>
    public enum HistogramSelectionType {
        
        /// <summary>
        /// Bottom is 0, Top is 1, Tail is 2 and Core is 3; both IBenchmarkComparisonsResults and
        /// IColorCodedLayerInterop take this enum in SelectHistogramElements, so changing it
        /// affects both.
        /// </summary>
        Bottom,
        
        Top,
        
        Tail,
        
        Core,
    }

    /// <summary>
    /// Interface IABLFieldsInfo
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("4455061C-908C-4BE4-98C5-182A27DAC0DA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IABLFieldsInfo {
        /// <summary>
        /// With InterfaceIsIUnknown, each member's position is its vtable slot after the three
        /// IUnknown methods, so inserting or reordering members here sends every later call to the
        /// wrong native method; without PreserveSig a failing HRESULT is thrown as an exception and
        /// the declared return value is the native [out, retval] parameter. A C# long is always 64
        /// bits, so the native Count must return a 64-bit integer.
        /// </summary>
        long Count();

        ABLFieldInfo GetFieldInfo(long index);

        /// <summary>
        /// The result has the same long type as GetFieldInfo's index parameter, so it can be passed
        /// straight back; how an unknown name is reported is decided natively.
        /// </summary>
        long FindFieldInfo(String fieldName);
    }

    /// <summary>
    /// Interface IABLInitialSearchResults
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("C580F968-9523-42E0-B879-26250D6D1754")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IABLInitialSearchResults {
        #region Customer Requested APIs

        #region Basic

        /// <summary>
        /// A property getter also takes one vtable slot at its declared position, so Count sits
        /// before GetCategory exactly as a method would.
        /// </summary>
        long Count { get; }

        IBusinessListingsCategory GetCategory(long index);

        long GetBusinessCount();

        long GetAggregatedFeatureCount();

        /// <summary>
        /// Array parameters in COM interface methods marshal as SAFEARRAYs by default, so
        /// selectedOIDs carries its own length, unlike the LPArray filters in ApplyFilters.
        /// </summary>
        void CreatePreviewMap(int graphicViewID, int pointsLimit, int[] selectedOIDs, POISymbologyStyle symbologyStyle, double symbolSize);

        void ClearPreview();

        /// <summary>
        /// LPArray passes each filter array as a bare C-style pointer with no length, so
        /// singleValuesSize and rangeFiltersSize are the native side's only counts and have to
        /// equal the array lengths; for three single-value filters and no range filters pass 3 and
        /// 0.
        /// </summary>
        void ApplyFilters(
            String keywords,
            [MarshalAs(UnmanagedType.LPArray)] BusinessListingsFilter[] singleValues, 
            int singleValuesSize,
            [MarshalAs(UnmanagedType.LPArray)] BusinessListingsFilter[] rangeFilters, 
            int rangeFiltersSize
            );

        /// <summary>
        /// The returned page is read through IABLSetOfRows.Count and GetAt, and each row gives its
        /// values through IABLRowValues.
        /// </summary>
        IABLSetOfRows GetValuesPage(int from, int count);

        IABLFieldsInfo GetValuesPageFields();

        IABLFieldsInfo GetFields();

        void Sort(String fieldName, bool descendingOrder);

        #endregion

        /// <summary>
        /// The parameters struct is passed by value, so changes the caller makes to its copy
        /// afterwards do not reach the native aggregation.
        /// </summary>
        void Aggregate(ABLAggregationParameters parameters);

        void DisableAggregation();
        #endregion Customer Requested APIs

        #region File Output
        /// <summary>
        /// The symbology enum and both strings cross by value; the strings marshal as BSTRs by
        /// default.
        /// </summary>
        void Save(string mapUri, string path, POISymbologyStyle symbology);

        #endregion File Output

        /// <summary>
        /// The three availability checks identify a level in different ways, a standard geography
        /// level ID string, an H3 resolution int and a map layer URI, and all return
        /// LevelOfDetailAvailability.
        /// </summary>
        LevelOfDetailAvailability IsStdGeoLevelAvailableForAggregation(string levelId);

        LevelOfDetailAvailability IsH3ResolutionAvailableForAggregation(int resolution);

        LevelOfDetailAvailability IsMapLayerAvailableForAggregation(string mapLayerUri);
    }

    /// <summary>
    /// Interface IABLRowValues
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("0EC0ACC0-6832-4C98-A601-82EE9840915B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IABLRowValues {
        /// <summary>
        /// This interface and IABLSetOfRows are public, so code outside the assembly can read row
        /// values; Count here is a 32-bit int, unlike the long counts of the field and category
        /// collections.
        /// </summary>
        int Count();

        /// <summary>
        /// An object return marshals as a COM VARIANT converted to a boxed .NET value, so callers
        /// have to check its runtime type before casting.
        /// </summary>
        object GetAt(int fieldIndex);

        /// <summary>
        /// OID returns an int, the same element type CreatePreviewMap takes for selectedOIDs.
        /// </summary>
        int OID();
    }

    /// <summary>
    /// Interface IABLSetOfRows
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("4C89C982-6091-4706-BC6D-85BEAB1A00C3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IABLSetOfRows {
        int Count();

        /// <summary>
        /// Takes an int index, matching the int returned by Count.
        /// </summary>
        IABLRowValues GetAt(int index);
    }

    /// <summary>
    /// Interface IBAReportingService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("487FA4C5-900B-478F-AF73-3E5A228D8BBA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBAReportingService {
        /// <summary>
        /// Unannotated string parameters and returns in these COM interfaces marshal as BSTRs by
        /// default, the same as the struct fields marked BStr explicitly.
        /// </summary>
        void CreateXLSX(string excelDataJson, string outputPath);

        string GetWebRendererJson(string layerCIMDef);
    }

    /// <summary>
    /// Interface IBATDHelperService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("9EC6EF18-BFBA-4294-8D69-4F0AF092404E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBATDHelperService {
        string GetTerritoryDesignReportTemplatesDir(string baDSID);

        string GetStreetNetworkPath(string baDSID);
    }

    /// <summary>
    /// Interface IBDSService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("7E4C5667-DC06-497C-BDBB-778EA21A0831")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBDSService {
        /// <summary>
        /// The sync object crosses as a COM interface pointer, so a managed implementation of
        /// IServiceToolExecuteSync is reached by the native code through a COM-callable wrapper.
        /// </summary>
        void FeatureClassFromBDS(string bdsPath, string outputFeatureClassPath, IServiceToolExecuteSync sync);
    }

    /// <summary>
    /// Interface IBaseTypeCollection
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("DA615FF4-E024-4D6C-B45B-9F23766E7666")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBaseTypeCollection {
        /// <summary>
        /// The collection is read with a method, GetCount, rather than a Count property; its long
        /// result matches GetBaseType's long index.
        /// </summary>
        long GetCount();

        KeyValue GetBaseType(long index);
    }

    /// <summary>
    /// Interface IBaseTypeProviderService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("F340AA4E-1F55-4CFD-A594-4CA685B23A03")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBaseTypeProviderService {
        IBaseTypeCollection GetBaseTypeCollection(string datasetId);

        /// <summary>
        /// Returns the same collection type as GetBaseTypeCollection, so both results are read with
        /// the same loop.
        /// </summary>
        IBaseTypeCollection QueryBaseTypesFromDataConnection(string sdcxPath, string xmlDataConnection);

        string GetFeatureSymbolJson(int projectID, string layerUri, int mapViewId, int featureId);

        string GetCIMSymbolXml(string webSymbol);
    }

    /// <summary>
    /// Interface IBenchmarkComparisonsResults
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("96A325C8-F729-4A6F-8E6A-77EC7A809D43")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBenchmarkComparisonsResults {
        #region Histogram and Scatterplot

        /// <summary>
        /// Takes several JSON strings and returns one JSON string; QueryHistogramChartData then
        /// takes a chart JSON and hands back two strings through out parameters.
        /// </summary>
        string QueryHistogramChart(string histogramTemplateJson, string guideLabelsJson, string meanGuideLineJson, string medianGuideLineJson, string cutoffDevGuideLineJson);

        /// <summary>
        /// Each out string receives a natively allocated BSTR that the marshaler converts to a .NET
        /// string and frees.
        /// </summary>
        void QueryHistogramChartData(string histogramChartJson, out string histogramChartMetadata, out string histogramChartData);

        /// <summary>
        /// Selection is exchanged as a string in both directions, through this setter and
        /// GetHistogramChartSelection.
        /// </summary>
        void OnHistogramChartSelectionChanged(string selection);

        string GetHistogramChartSelection();

        void SelectHistogramElements(HistogramSelectionType selectionType);

        string QueryScatterplotChart(string chartTemplateJson);

        void QueryScatterplotChartData(string chartJson, out string chartMetadata, out string chartData);

        string GetScatterplotChartSelection();

        void OnScatterplotChartSelectionChanged(string selection);

        #endregion Histogram and Scatterplot

        /// <summary>
        /// Both totals come back through out parameters rather than a return value, so one call
        /// yields the full count and the selected count.
        /// </summary>
        void QueryCount(out int count, out int selected);

        /// <summary>
        /// ResultsStatistics is returned by value, so the caller gets a copy that later native
        /// changes do not update.
        /// </summary>
        ResultsStatistics QueryStatistics(string variableName);

        ResultsStatistics QueryStatisticsForSelection(string variableName);

        string QueryBoxPlotChart(string variableName, string chartTemplateJson);

        void QueryBoxPlotChartData(String variableName, string chartJson, out string chartMetadata, out string chartData);

        /// <summary>
        /// The long[] argument and the string[] result both marshal as SAFEARRAYs by default, so
        /// the result length is set by the native side and need not equal oids.Length.
        /// </summary>
        string[] GetSymbolXmlsByOids(string rendererXml, int viewId, long[] oids);
    }

    /// <summary>
    /// Interface IBenchmarkComparisonsService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("3A50FC93-A7DE-4FDB-82E9-C54CAF33A8F1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBenchmarkComparisonsService {
        /// <summary>
        /// projectId is a 64-bit long here, while IBusinessListingsService and
        /// IColorCodedLayerService take an int project ID.
        /// </summary>
        IBenchmarkComparisonsResults Open(long projectId, string mapUri, string layerUri);

        string GetDefaultHighToLowColorScheme();

        string GetValidFieldName(string fieldName, string dataConnectionXML);

        /// <summary>
        /// CalcSource crosses by value; the feature class path and where clause are BSTRs.
        /// </summary>
        bool AreSelectedFeaturesStandard(CalcSource source, string featureClassParh, string whereClause);

        void UpdateStdMetadata(string featureClassPath);

        bool IsUnsupportedOnlineColorCodedLayer(long projectId, string layerUri);
    }

    /// <summary>
    /// Interface IBusinessCategories
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("5E435986-5249-4D7F-A426-99CD7E9AF40D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCategories {
        /// <summary>
        /// Category trees are walked with Count and GetCategory, and each IBusinessCategory returns
        /// another IBusinessCategories from SubCategories, so a full walk recurses until a level
        /// has no entries.
        /// </summary>
        long Count { get; }

        IBusinessCategory GetCategory(long index);
    }

    /// <summary>
    /// Interface IBusinessCategory
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("D2EF669D-8F67-4D7E-9B62-FC4D5F52BD52")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCategory {
        string Name { get; }

        IBusinessCategories SubCategories { get; }

        IBusinessCategoryFields Fields { get; }

        /// <summary>
        /// Similarity is a double returned from a property getter, which takes its own vtable slot
        /// after Fields.
        /// </summary>
        double Similarity { get; }
    }

    /// <summary>
    /// Interface IBusinessCategoryField
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("510E5EE2-628E-4A54-9FD6-097E0D5AD05A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCategoryField {
        string Name { get; }

        /// <summary>
        /// A string[] property result marshals as a SAFEARRAY of BSTRs by default, so the value
        /// count comes with the array.
        /// </summary>
        string[] Values { get; }
    }

    /// <summary>
    /// Interface IBusinessCategoryFields
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("41B4D401-C2EB-4B11-B672-EB858B425D51")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCategoryFields {
        long Count { get; }

        IBusinessCategoryField GetField(long index);
    }

    /// <summary>
    /// Interface IBusinessCategorySystem
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("2E3B0837-63F5-4593-9238-C0617BB7BF24")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCategorySystem {
        string Id { get; }

        string Name { get; }

        string Description { get; }

        /// <summary>
        /// Unannotated bool results in COM interface methods use the default VARIANT_BOOL mapping,
        /// unlike the GeographyLevelInfo field forced to a 4-byte BOOL.
        /// </summary>
        bool IsPrimary { get; }
    }

    /// <summary>
    /// Interface IBusinessCategorySystems
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("6B6E38DB-01A8-4299-A677-AF6AEE3B0CA5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCategorySystems {
        long Count { get; }

        /// <summary>
        /// Systems are read like the other collections: Count gives a long, and each index goes to
        /// GetCategorySystem.
        /// </summary>
        IBusinessCategorySystem GetCategorySystem(long index);
    }

    /// <summary>
    /// Interface IBusinessClassification
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("2B07A810-EA93-4D3B-BF40-D8D0C0330774")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessClassification {
        string Name { get; }

        string Code { get; }
    }

    /// <summary>
    /// Interface IBusinessClassifications
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("12BEA359-E09B-4E16-824F-E6AC11B31131")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessClassifications {
        long Count { get; }

        IBusinessClassification GetClassification(long index);

        /// <summary>
        /// The flag is a separate getter from GetHierarchicalCodesJSON; both sit after
        /// GetClassification in vtable order.
        /// </summary>
        bool IsHierarchical { get; }

        string GetHierarchicalCodesJSON();
    }

    /// <summary>
    /// Interface IBusinessCodeType
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("452BADBC-5492-4F51-B9AC-29BD19AF9839")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCodeType {
        string Type { get; }

        string Alias { get; }
        /// <summary>
        /// Returns the same IBusinessClassifications type as IBusinessFieldDomain.Classifications,
        /// so one reader serves both.
        /// </summary>
        IBusinessClassifications Classifications { get; }
    }

    /// <summary>
    /// Interface IBusinessCodeTypes
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("2E346ABA-A7F8-40C1-A913-F35D0B6568D4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessCodeTypes {
        long Count { get; }

        IBusinessCodeType GetBusinessCodeType(long index);
    }

    /// <summary>
    /// Interface IBusinessDatasets
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("6C202717-299F-493A-88F0-598F7B41EBCE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessDatasets {
        long Count { get; }

        /// <summary>
        /// BusinessDataset is returned by value, so each call yields an independent copy.
        /// </summary>
        BusinessDataset GetBusinessDataset(long index);
    }

    /// <summary>
    /// Interface IBusinessFieldDomain
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("FF407CCA-6356-47E3-AA9F-C7DE8332EB7E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessFieldDomain {
        string Name { get; }

        FieldDomain Type { get; }

        IBusinessClassifications Classifications { get; }

        /// <summary>
        /// Both range bounds come back through out doubles in a single call.
        /// </summary>
        void GetRange(out double minValue, out double maxValue);
    }

    /// <summary>
    /// Interface IBusinessListingsCategory
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("256EFC7A-25CA-4385-9408-C0E7ED2C2E5C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessListingsCategory {
        BusinessFilterType Type { get; }

        String Name { get; }

        String Alias { get; }
        
        string Role { get; }

        /// <summary>
        /// FilterCount is an Int32 while GetFilter takes a long index, so an int loop counter
        /// widens implicitly to the call.
        /// </summary>
        Int32 FilterCount { get; }

        BusinessListingsFilter GetFilter(long index);
    }

    /// <summary>
    /// Interface IBusinessListingsService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("EEBAB534-651D-4A9D-A266-327816A3D844")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessListingsService {
        int GetOnlineSelectionLimit();

        bool IsDatasetInstalledAndLicensed(DataSourceInfo info);

        /// <summary>
        /// The four GetCategoriesBy methods differ only in how the search area is given: a geometry
        /// string, a layer URI, a feature class path, or a standard geography layer with IDs. Each
        /// passes Categories as an LPArray with CatSize as its only count, and each returns
        /// IABLInitialSearchResults.
        /// </summary>
        IABLInitialSearchResults GetCategoriesByGeometry(
            DataSourceInfo info,
            [MarshalAs(UnmanagedType.LPArray)]
            BusinessListingsFilter[] Categories,
            int CatSize,
            ABLInitialSearchParameters parameters,
            int projectID,
            String area,
            IServiceToolExecuteSync syncToken);

        IABLInitialSearchResults GetCategoriesByFeatureLayer(
            DataSourceInfo info,
            [MarshalAs(UnmanagedType.LPArray)]
            BusinessListingsFilter[] Categories,
            int CatSize,
            ABLInitialSearchParameters parameters,
            int projectID,
            String layerUri,
            IServiceToolExecuteSync syncToken);

        IABLInitialSearchResults GetCategoriesByFeatureClass(
            DataSourceInfo info,
            [MarshalAs(UnmanagedType.LPArray)]
            BusinessListingsFilter[] Categories,
            int CatSize,
            ABLInitialSearchParameters parameters,
            int projectID,
            String featureClassPath,
            IServiceToolExecuteSync syncToken);

        /// <summary>
        /// layerId is marked BStr, the same as the default, and geographyIds crosses as a SAFEARRAY
        /// with its own length, so unlike Categories it needs no count argument.
        /// </summary>
        IABLInitialSearchResults GetCategoriesByStdGeo(
            DataSourceInfo info,
            [MarshalAs(UnmanagedType.LPArray)]
            BusinessListingsFilter[] Categories,
            int CatSize,
            ABLInitialSearchParameters parameters,
            int projectID,
            [MarshalAs(UnmanagedType.BStr)]
            string layerId,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string [] geographyIds, 
            IServiceToolExecuteSync syncToken);

        bool IsExtentOfFeatureLayerUsed(int projectID, string saLayerUri);

        IBusinessCategories GetBusinessCategories(DataSourceInfo info, String categorySystemId);

        IBusinessCategorySystems GetBusinessCategorySystems(DataSourceInfo info);

        IBusinessCategories GetRelatedBusinessCategories(DataSourceInfo info, String categorySystemId, String query);

        String GetBusinessCategoriesJson(DataSourceInfo info, String categorySystemId);

        IBusinessCodeTypes GetBusinessCodeTypes(DataSourceInfo info);

        IBusinessDatasets GetBusinessDatasets(DataSourceInfo info);

        /// <summary>
        /// Takes the same two arguments as UpgradeBusinessIndex and only reports a bool.
        /// </summary>
        bool NeedToUpgradeBusinessIndex(string local_dataset_id, string business_dataset);

        void UpgradeBusinessIndex(string local_dataset_id, string business_dataset);

        /// <summary>
        /// Returns the same IABLFieldsInfo type as IABLInitialSearchResults.GetFields, so dataset
        /// fields and result fields are read the same way.
        /// </summary>
        IABLFieldsInfo GetBusinessDatasetFields(DataSourceInfo info);

        IBusinessFieldDomain GetBusinessFieldDomain(DataSourceInfo info, string fieldName);

        /// <summary>
        /// The three capability checks each take only a DataSourceInfo and return a bool.
        /// </summary>
        bool SupportsPlacesSymbology(DataSourceInfo info);

        bool IsAggregationSupported(DataSourceInfo info);

        bool SupportsAdvancedSearch(DataSourceInfo info);
    }

    /// <summary>
    /// Interface ICategories
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("8376F6F4-A2E6-4355-8C5F-2942DFD3811B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICategories {
        long Count { get; }

        /// <summary>
        /// Category is returned by value through a long index that matches Count's type.
        /// </summary>
        Category GetCategory(long index);
    }

    /// <summary>
    /// Interface IColorCodedLayerInterop
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("194029CA-B03E-44E3-BC99-829790E9CFD0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IColorCodedLayerInterop {
        /// <summary>
        /// Renderer settings move as structs by value in Get and Set pairs, so editing a copy from
        /// a getter changes nothing natively until the matching setter is called with it.
        /// </summary>
        CCLBivariateRendererParameters GetBivariateRendererProperties();

        void SetBivariateRenderer(CCLBivariateRendererParameters props);

        CCLGraduatedColorsParameters GetGraduatedColorsRendererProperties();

        void SetGraduatedColorsRenderer(CCLGraduatedColorsParameters props);

        CCLGraduatedSymbolsParameters GetGraduatedSymbolsRendererProperties();

        void SetGraduatedSymbolsRendererProperties(CCLGraduatedSymbolsParameters props);

        String GetUniqueValueRendererColorRamp();
        
        void SetUniqueValueRenderer(String ramp);
        
        void AddVariable(String variable);
        
        /// <summary>
        /// Unlike AddVariable and RemoveVariable, this call also takes a sync token.
        /// </summary>
        void ReplaceVariable(String oldVariable, String newVariable, IServiceToolExecuteSync syncToken);
        
        void RemoveVariable(String variable);
        
        void SwapVariables();
        
        void ChangePresentationType(String oldVariable, String newPresentationType);
        
        CCLProperties GetColorCodedLayerProperties();
        
        int GetAreaOfInterestItemCount();
        
        /// <summary>
        /// The index is an int matching GetAreaOfInterestItemCount; RemoveAreaOfInterestItem later
        /// takes one of these structs back by value.
        /// </summary>
        CCLAreaOfInterestInfo GetAreaOfInterestItem(int index);
        
        void ClearAreaOfInterest(IServiceToolExecuteSync syncToken);
        
        void AddStdGeoToAreaOfInterest(String geoId, String getName, string layerId, IServiceToolExecuteSync syncToken);
        
        void SetLayerAsAreaOfInterest(String uri, IServiceToolExecuteSync syncToken);
        
        void RemoveAreaOfInterestItem(CCLAreaOfInterestInfo aoi, IServiceToolExecuteSync syncToken);
        
        int GetLevelsGroupCount();
        
        /// <summary>
        /// The groups are read by int index up to GetLevelsGroupCount, and the active group is read
        /// and set as a string ID.
        /// </summary>
        CCLLevelsGroupInfo GetLevelsGroupInfo(int index);
        
        String GetActiveLevelsGroup();
        
        void SetActiveLevelsGroup(String groupId);
        
        CCLLevelOfDetailInfo GetLevelOfDetailInfoByID(String levelID);
        
        int GetLevelOfDetailCount();
        
        /// <summary>
        /// Levels of detail can be looked up by ID, by int index up to GetLevelOfDetailCount, or by
        /// map scale through GetLeveOfDetailByScale.
        /// </summary>
        CCLLevelOfDetailInfo GetLeveOfDetailInfo(int index);
        
        String GetActiveLevelOfDetail();
        
        void SetActiveLevelOfDetail(String layerId);
        
        bool IsAreaOfInterestValid();
        
        void Restore(IServiceToolExecuteSync syncToken);
        
        CCLLevelOfDetailInfo GetLeveOfDetailByScale(double scale);
        
        /// <summary>
        /// Most query and selection members from here take a map scale as their first argument, the
        /// same kind of value GetLeveOfDetailByScale accepts.
        /// </summary>
        void QueryCount(double scale , out int count, out int selected);
        
        ResultsStatistics QueryStatistics(double scale, String variableName);
        
        ResultsStatistics QueryStatisticsForSelection(double scale, String variableName);
        
        String QueryTop5ChartData(double scale, string variableName, String chartJson);
        
        String QueryBottom5ChartData(double scale, string variableName, String chartJson);
        
        /// <summary>
        /// The top flag chooses between the top and bottom chart, matching the same flag in
        /// GetTopBottomChartSelection.
        /// </summary>
        void OnTopBottomChartSelectionChanged(double scale, bool top, string variableName, String selection);
        
        void OnHistogramChartSelectionChanged(double scale, String selection);
        
        String GetTopBottomChartSelection (double scale, bool top, string variableName);
        
        String GetHistogramChartSelection(double scale);
        
        /// <summary>
        /// The boundary mode is an ArcGIS.Core.CIM enum passed by value.
        /// </summary>
        void ChangeBoundaryMode(ArcGIS.Core.CIM.BABoundaryMode boundaryMode);
        
        String QueryTopBottomChart(double scale, string variableName, String chartTemplateJson);
        
        String QueryHistogramChart(double scale, String chartTemplateJson, 
            String guideLabelsJson, String meanGuideLineJson, String medianGuideLineJson, String cutoffGuideLineJson);
        
        /// <summary>
        /// Metadata and data come back as two out strings, as in the benchmark results' histogram
        /// data call.
        /// </summary>
        void QueryHistogramChartData(double scale, String chartJson, out string metadataJson, out string dataJson);
        
        void SelectHistogramElements(double scale, HistogramSelectionType selectionType);
        
        void SetMatchLayerSymbology(bool match);
        
        void SetHistogramSubsetSelectionParams(ArcGIS.Core.CIM.BAHistogramSubsetSelectionMethod calculationType, double calculationValue);
        
        /// <summary>
        /// The enumerator crosses as a COM interface pointer that the runtime wraps for managed
        /// use.
        /// </summary>
        IResultsEnumerator GetResultEnumerator(double scale);
        
        String GetHistogramBinSymbol();
        
        void SetHistogramBinSymbol(String symbolJson);
        
        int GetHistogramBinCount();
        
        void SetHistogramBinCount(int count);
        
        /// <summary>
        /// The sort field and order come back through two out parameters and are set back through
        /// SetTableSortSettings with the same pair.
        /// </summary>
        void GetTableSortSettings(out String sortField, out ArcGIS.Core.CIM.SortOrderType orderType);
        
        void SetTableSortSettings(String sortField, ArcGIS.Core.CIM.SortOrderType orderType);
        
        HexagonLabelType GetHexagonLabelType();
        
        void SetHexagonLabelType(HexagonLabelType type);
        
        /// <summary>
        /// The resolution is passed as a string rather than the int used by
        /// IsH3ResolutionAvailableForAggregation.
        /// </summary>
        string[] GetAdminLevelsForHexagonResolution(string res);
        
        string GetHistogramVariableName();
        
        void SetHistogramVariableName(string selectedHistogramVariable);
        
        /// <summary>
        /// Both axis variable names come back through out parameters in one call and are set back
        /// together through SetScatterplotVariables.
        /// </summary>
        void GetScatterplotVariables(out string xAxisVariableName, out string yAxisVariableName);
        
        void SetScatterplotVariables(string xAxisVariableName, string yAxisVariableName);
        
        String QueryScatterplotChart(double scale, String scatterplotTemplateJson);
        
        void QueryScatterplotChartData(double scale, String scatterplotChartJson, out String scatterplotChartMetadata, out String scatterplotChartData);
        
        String GetScatterplotChartSelection(double scale);
        
        void OnScatterplotChartSelectionChanged(double scale, string selection);
        
        /// <summary>
        /// The regression line flag is a plain bool getter and setter pair, marshaled with the
        /// default COM bool mapping.
        /// </summary>
        bool GetScatterplotShowRegressionLine();
        
        void SetScatterplotShowRegressionLine(bool showRegressionLine);
    }

    /// <summary>
    /// Interface IColorCodedLayerService
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport()]
    [Guid("8ED64595-0D94-48BB-A95F-07BA0B87FD4C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IColorCodedLayerService {
        /// <summary>
        /// info is passed by ref, so the struct goes as a pointer and any native changes to it are
        /// copied back into the caller's variable after the call.
        /// </summary>
        IColorCodedLayerInterop OpenColorCodedLayer(ref DataSourceInfo info, int projectId, string mapUri, string cclUri, bool useSegmentNames);

        /// <summary>
        /// DataSourceInfo is returned by value, so the caller gets a copy.
        /// </summary>
        DataSourceInfo GetColorCodedLayerDataSourceInfo(int projectId, string cclUri);
        
        bool IsColorCodedLayerAvailable();
        
        /// <summary>
        /// Returns a string, and GetObjectReference takes a data URI string with the same int
        /// projectId.
        /// </summary>
        string AddObjectReference(int projectId, string cimstr);
        
        string GetObjectReference(int projectId, string dataUri);
        
        string GetDefaultColorRamp();
        
        /// <summary>
        /// The grid size is an ArcGIS.Core.CIM enum passed by value.
        /// </summary>
        string GetDefaultBivariateColorRamp(ArcGIS.Core.CIM.BivariateGridSizeOption gridSize);
    }
}
