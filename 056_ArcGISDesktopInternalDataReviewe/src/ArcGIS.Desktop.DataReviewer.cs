/*
 * Declares shared contracts for an internal Data Reviewer layer. These are constants for
 * obsolete-API diagnostics, enums for rule, field, workspace, navigation and error kinds, and
 * interfaces for paging, selecting and expanding rows of a reviewer table. Two managed interfaces
 * page rows: IItemManager hands out typed IListItem objects, while IDatasourceManager returns raw
 * two-dimensional object arrays plus counts, IDs and indices. The ServiceContracts namespace holds
 * COM-imported interfaces whose method order fixes their native vtable layout. Many of their
 * string parameters carry connection XML or paths marshaled as BSTR.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.DataReviewer
{
    #region Enums

    /// <summary>
    /// Holds compile-time constants whose names match ObsoleteAttribute's message, UrlFormat and
    /// DiagnosticId arguments; being const, their values are copied into each call site at compile
    /// time, so changing them needs a rebuild of every assembly that uses them.
    /// </summary>
    internal static class Obsoletions
    {
        public const string ObsoleteElraVo40 = "Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/products/data-reviewer/data-management/migrating-to-attributes-rules-using-data-reviewer/";
        /// <summary>
        /// The format string has no placeholder, so every diagnostic that uses it resolves to the
        /// same address whatever its ID.
        /// </summary>
        public const string ObsoleteElraVo40UrlFormat = "https://blog.example/products/data-reviewer/data-management/migrating-to-attributes-rules-using-data-reviewer/";
        /// <summary>
        /// A diagnostic ID lets callers suppress this one warning by ID without silencing other
        /// obsolete-member warnings.
        /// </summary>
        public const string ObsoleteElraVo40DiagnosticId = "ELRAVO40";
    }

    /// <summary>
    /// Unknown is -1, so a default-initialized value of this type is FileGDB (0), not Unknown; code
    /// that needs "not yet known" must assign Unknown explicitly.
    /// </summary>
    internal enum reviewerResultsWorkspaceType
    {
        Unknown = -1,
        FileGDB = 0,
        SDE = 1
    }

    #endregion
}

namespace ArcGIS.Desktop.Internal.DataReviewer.Converters
{
    /// <summary>
    /// Members take implicit values 0 through 6 in declaration order, so NONE is 0 and is also the
    /// default; inserting a member before LE renumbers everything after it, which matters wherever
    /// the numeric value is stored.
    /// </summary>
    internal enum StringLengthCompare
    {
        NONE,
        EQ,
        NE,
        GT,
        GE,
        LT,
        LE
    }
}

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    #region Interfaces

    /// <summary>
    /// Exposes only read-only lists with no setters, so consumers can inspect the secondary map
    /// members and the bool list but cannot replace them through this interface.
    /// </summary>
    internal interface IReviewerDependentCheckViewModel
    {
        IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; }

        IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers { get; }
    }

    /// <summary>
    /// Implement to restrict map layer types that can be added in a Data Reviewer batch job rule.
    /// </summary>    
    internal interface IReviewerRuleResourceFilter
    {
        /// <summary>
        /// Add filter
        /// </summary>
        void AddRuleResourceFilter(IReviewerRuleResourceFilter reviewerRuleResourceFilter);

        /// <summary>
        /// Allow or restrict any layer types. For example, restrict non-spatial tables. 
        /// </summary>
        System.Threading.Tasks.Task<bool> CanAdd(object objResource);
    }

    #endregion

    #region Enums

    /// <summary>
    /// None is declared last and so has value 3; default(LayerAwareType) is ZAwareOnly (0), so an
    /// unassigned field reads as ZAwareOnly rather than None.
    /// </summary>
    internal enum LayerAwareType
    {
        ZAwareOnly,
        MAwareOnly,
        ZMAware,
        None
    }

    /// <summary>
    /// Every member has an explicit value, so declaration order does not matter: FindOrphansRule
    /// (27), EvaluateIntersectionCountRule (28) and PolygonGapIsSliverRule (29) appear in reverse
    /// numeric order yet keep their numbers. Values 40 to 98 are unassigned, so keeping
    /// UnknownCheck at 99 the highest, as its comment requires, means a new rule takes an unused
    /// number below 99.
    /// </summary>
    public enum RevRuleType
    {
        CutbacksCheck = 0,
        DuplicateFeatureCheck = 1,
        QueryAttributesCheck = 2,
        FeatureOnFeatureCheck = 3,
        InvalidEventsCheck = 4,
        MonotonicityCheck = 5,
        InvalidGeometryCheck = 6,
        EventOnEventCheck = 7,
        DuplicateVertexRule = 8,
        RegulartExepressionRule = 9,
        TableToTableRule = 10,
        UniqueIDRule = 11,
        EvaluatePartCountRule = 12,
        EvaluatePolygonPerimeterAreaRule = 13,
        EvaluateVertexCountRule = 14,
        EvaluatePolylineLengthRule = 15,
        PolylineOrPathClosesOnSelfRule = 16,
        NonLinearSegmentRule = 17,
        UnnecessaryPolygonBoundariesRule = 18,
        UnnecessaryNodesRule = 19,
        DomainCheck = 20,
        SubtypeCheck = 21,
        EvaluateZValuesRule = 22,
        UnclosedPolygonRule = 23,
        PolygonSliverRule = 24,
        PolygonOverlapIsSliver = 25,
        FindDanglesRule = 26,
        PolygonGapIsSliverRule = 29,
        EvaluateIntersectionCountRule = 28,
        FindOrphansRule = 27,
        AdjacentVertexElevationChangeRule = 30,
        RelationshipRule = 31,
        FindOrphanEventsRule = 32,
        FindEventGapsRule = 33,
        FindEventOverlapsRule = 34,
        FindInvalidEventMeasuresRule = 35,

        DifferentZIntersectionRule = 36,
        FindPolygonWithHolesRule = 37,
        BrowseFeaturesRule = 38,
        FlagMissingFeaturesRule = 39,

        // Must remain the last entry
        UnknownCheck = 99
    }

    /// <summary>
    /// Values are explicit and contiguous from 0 to 14, so casting an int in that range yields a
    /// named member, while any other int yields an unnamed value rather than an error.
    /// </summary>
    public enum ReviewerFieldType
    {
        esriFieldTypeSmallInteger = 0,
        esriFieldTypeInteger = 1,
        esriFieldTypeSingle = 2,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeDate = 5,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7, // Shape not Geometry
        esriFieldTypeBlob = 8,
        esriFieldTypeRaster = 9,
        esriFieldTypeGUID = 10,
        esriFieldTypeGlobalID = 11,
        esriFieldTypeXML = 12,
        esriFieldTypeDomian = 13, // virtual
        esriFieldTypeSubtype = 14, // virtual
    };

    /// <summary>
    /// Local is 0, so a default-initialized RuleSource is Local.
    /// </summary>
    public enum RuleSource
    {
        Local = 0,
        Online = 1
    }

    /// <summary>
    /// Members take implicit values, primary = 0 and secondary = 1, so primary is the default.
    /// </summary>
    internal enum reviewerLayerResourceType
    {
        primary,
        secondary
    }

    #endregion
}

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    #region Interfaces

    /// <summary>
    /// Range reads come in both an asynchronous and a synchronous form (GetItemsAsync and
    /// GetItems), while every other operation is asynchronous only. IDs and indices convert in both
    /// directions through GetItemIdsAsync and GetItemIndicesAsync, and ItemIDProperty and
    /// ItemIndexProperty expose the properties describing them.
    /// </summary>
    internal interface IDatasourceManager
    {
        Task<DatasourceInfo> OpenAsync();
        Task CloseAsync();

        Task<object[,]> GetItemsAsync(int iStartIndex, int iEndIndex, string returnProperties);
        object[,] GetItems(int iStartIndex, int iEndIndex, string returnProperties);

        Task<object[,]> GetItemsByIndexAsync(int[] Indices, string returnProperties);
        Task<object[,]> GetItemsByIdAsync(int[] itemIDs, string returnProperties);
        Task<int[]> GetItemIdsAsync(int[] itemIndices);
        Task<int[]> GetItemIndicesAsync(int[] itemIDs);

        Task<int> GetCountAsync();

        /// <summary>
        /// Grouping takes the fields to group on as an object array and returns its summary as a
        /// two-dimensional array; sorting likewise takes its sort field items as a two-dimensional
        /// array.
        /// </summary>
        Task<object[,]> GroupBySummaryAsync(object[] oGroupFields);
        Task SortAsync(object[,] oSortFieldItems);
        Task SetFilterAsync(string filter);

        /// <summary>
        /// Takes item IDs, property names and values as three separate arrays rather than one
        /// record per item.
        /// </summary>
        Task UpdateItemsAsync(int[] itemIDs, string[] properties, object[] values);

        Task RefreshAsync();

        DatasourceProperty ItemIDProperty { get; }
        DatasourceProperty ItemIndexProperty { get; }
    }

    /// <summary>
    /// Offers expand and collapse at three scopes: one item, the current selection, and every item.
    /// </summary>
    internal interface IItemDetailsManager
    {
        void ExpandItem(IListItem item);
        void CollapseItem(IListItem item);
        void ExpandSelectedItems();
        void CollapseSelectedItems();
        void ExpandAll();
        void CollapseAll();
    }

    /// <summary>
    /// Extends IDisposable, so whoever creates an implementation owns it and must dispose it.
    /// LoadItemsAsync is overloaded on IList&lt;int&gt; for indices and int[] for IDs, so the
    /// argument's static type picks the lookup: an int[] binds to the ID overload, because an exact
    /// type match beats conversion to IList&lt;int&gt;, even if it holds indices.
    /// </summary>
    internal interface IItemManager : IDisposable
    {
        Task<IList<T>> LoadItemsAsync<T>(int StartIndex, int EndIndex) where T : IListItem;
        IList<T> LoadItems<T>(int StartIndex, int EndIndex) where T : IListItem;
        Task<IList<T>> LoadItemsAsync<T>(IList<int> listIndices) where T : IListItem;
        Task<IList<T>> LoadItemsAsync<T>(int[] itemIDs) where T : IListItem;

        Task UpdateItemsAsync<T>(IEnumerable<T> items) where T : IListItem;

        Task<int> GetCountAsync();
        Task<int[]> GetItemIdsAsync(IList<int> listIndices);
        /// <summary>
        /// Converts IDs to indices, the reverse of GetItemIdsAsync, taking the IDs as an
        /// IList&lt;int&gt;.
        /// </summary>
        Task<int[]> GetIndicesAsync(IList<int> uniqueIDs);

        Task SortAsync(object[,] sortItems);

        /// <summary>
        /// The parameterless form and the form supplying ID, index, data array and property
        /// collection mirror IListItem's two Initialize overloads.
        /// </summary>
        IListItem NewItem();
        IListItem NewItem(int itemId, int itemIndex, object[] itemData, IReadOnlyListItemPropertyCollection itemProperties);

        Task<IReadOnlyListItemPropertyCollection> GetItemPropertiesAsync();
        Task SetItemPropertiesAsync(IList<string> propertyNames);

        Task SetFilterAsync(string filter);
        Task RefreshAsync();

        bool Initialized { get; }
    }

    /// <summary>
    /// Combines value equality, ordering and change notification, so items can be compared, sorted
    /// and bound to a view that listens for PropertyChanged. Values are read by name or by position
    /// through the two indexers, and IndexOfProperty turns a name into an int position.
    /// </summary>
    internal interface IListItem : IEquatable<IListItem>, INotifyPropertyChanged, IComparable<IListItem>
    {
        int ID { get; }
        int Index { get; }
        bool InUse { get; }
        /// <summary>
        /// IsDirty, Selected and Expanded have setters, while ID, Index and InUse are read-only.
        /// </summary>
        bool IsDirty { get; set; }
        bool Selected { get; set; }
        bool Expanded { get; set; }

        object this[string Name] { get; set; }
        object this[int index] { get; set; }

        int[] ModifiedProperties { get; }

        int IndexOfProperty(string properyName);
        /// <summary>
        /// Reads a value by name with a typed result, as an alternative to casting the object
        /// returned by the string indexer.
        /// </summary>
        T GetValue<T>(string Name);

        void Copy(IListItem sourceItem);
        void Initialize(IReadOnlyListItemPropertyCollection itemProperties);
        void Initialize(int itemId, int itemIndex, object[] data, IReadOnlyListItemPropertyCollection itemProperties);
    }

    /// <summary>
    /// Inherits lookup by property name from IReadOnlyDictionary and adds PropertyOfIndex for
    /// lookup by position, so the same collection can be addressed both ways.
    /// </summary>
    internal interface IReadOnlyListItemPropertyCollection : IReadOnlyDictionary<string, ListItemProperty>
    {
        ListItemProperty PropertyOfIndex(int index);
    }

    /// <summary>
    /// Adds named relationships on top of IDatasourceManager: AddRelationshipAsync takes a target
    /// datasource with source, target and return property arrays, RemoveRelationshipAsync finds a
    /// relationship by name alone, and Relationships exposes the current set read-only.
    /// </summary>
    internal interface IRelatedFeatureDatasourceManager : IDatasourceManager
    {
        Task AddRelationshipAsync(string name, string targetDatasource, string[] sourceProperties, string[] targetProperties, string[] returnProperties);

        Task RemoveRelationshipAsync(string name);

        IReadOnlyList<DatasourceRelationship> Relationships { get; }

        /// <summary>
        /// Takes item IDs as a two-dimensional object array and returns the extent as a string.
        /// </summary>
        Task<string> GetRelatedFeaturesExtentAsync(object[,] itemIds);
    }

    /// <summary>
    /// HasRelatedFeature and RelationshipName are read-only, so an item cannot change its own
    /// relationship through this interface.
    /// </summary>
    internal interface IRelatedFeatureItem : IListItem
    {   
        bool HasRelatedFeature { get; }
        string RelationshipName { get; }
    }

    /// <summary>
    /// Adds a relationship from a DatasourceRelationship object but removes it by name; the extent
    /// query is overloaded for one item or a sequence, both returning a string.
    /// </summary>
    internal interface IRelatedFeatureItemManager
    {
        Task AddRelationshipAsync(DatasourceRelationship relationship);

        Task RemoveRelationshipAsync(string name);

        Task<string> GetRelatedFeatureExtentAsync(IRelatedFeatureItem item);

        Task<string> GetRelatedFeatureExtentAsync(IEnumerable<IRelatedFeatureItem> items);
    }

    /// <summary>
    /// Select is asynchronous and takes the WPF ModifierKeys pressed along with the item, while
    /// ClearSelection and SelectAll are synchronous. The selection can be read as IDs, as items or
    /// as a count, and SelectionChanged notifies listeners.
    /// </summary>
    internal interface ISelectionManager
    {
        void ClearSelection();
        void SelectAll();

        bool IsSelected(IListItem item);
        Task Select(IListItem item, ModifierKeys keys);

        IReadOnlyCollection<int> SelectedIDs { get; }
        SelectedItems<IListItem> SelectedItems { get; }
        int SelectionCount { get; }

        event EventHandler SelectionChanged;
    }

    /// <summary>
    /// Extends a list item with an identifier, a source name and an ItemValidatedType.
    /// </summary>
    internal interface IValidatedItem : IListItem
    {
        int Identifier { get; }
        string SourceName { get; }
        ItemValidatedType TypeOfItemValidated { get; }
    }
    #endregion

    #region Enums
    /// <summary>
    /// Values are explicit and skip 3 and 5 through 7, so only 0, 1, 2, 4, 8 and 9 cast back to a
    /// named member.
    /// </summary>
    internal enum ItemValidatedType
    {
        Row = 0,
        Feature = 1,
        Topology = 2,
        Location = 4,
        Sampling = 8,
        Metadata = 9,
    }
    #endregion

    #region Delegates

    /// <summary>
    /// Handlers receive the sender and a PagedListExceptionArgs, in the standard event-handler
    /// shape.
    /// </summary>
    internal delegate void PagedListExceptionHandler(object sender, PagedListExceptionArgs args);

    #endregion

    #region Enums

    /// <summary>
    /// Public, with implicit values Summary = 0, Detail = 1 and Expander = 2, so Summary is the
    /// default.
    /// </summary>
    public enum ViewColumnType
    {
        Summary,
        Detail,
        Expander
    }

    #endregion
}

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    #region Enums
    /// <summary>
    /// Point is 0 and therefore the default geometry type.
    /// </summary>
    internal enum MapCoortinateToolGeometryType
    {
        Point,
        Line,
        Polygon
    }

    /// <summary>
    /// Only FirstFeature is set explicitly; the rest follow as 1 to 6, so NextPart is 5 and
    /// PreviousPart is 6.
    /// </summary>
    internal enum NavigationType
    {
        FirstFeature = 0,
        LastFeature,
        NextFeature,
        PreviousFeature,
        CurrentFeature,
        NextPart,
        PreviousPart
    }
    /// <summary>
    /// Values are explicit from 0 to 7; AddSketchErrorLayersToMap takes an int errorType, so any
    /// value of this enum passed there needs a cast.
    /// </summary>
    internal enum esriVisualReviewErrorType
    {
        esriMissingFeature = 0,
        esriAddFeature = 1,
        esriChangeSubType = 2,
        esriDeleteFeature = 3,
        esriMoveFeature = 4,
        esriReshapeArea = 5,
        esriReshapeLine = 6,
        esriCustomError = 7
    };
    #endregion
}

namespace ServiceContracts
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown maps each method, in declaration order, to a vtable slot
    /// after IUnknown's three; adding, removing or reordering methods shifts later slots and calls
    /// the wrong native function. The GUID is the interface ID the runtime uses when querying a COM
    /// object for this interface.
    /// </summary>
    [Guid("7951F96E-7999-43D7-A700-A7C0F9A13E83")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IMapMemberDataSourceService
    {
        /// <summary>
        /// BStr on the return and the parameter marshals the strings as BSTR, which the runtime
        /// allocates and frees across the boundary.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWorkspaceConnection([MarshalAs(UnmanagedType.BStr)] string datasetConnectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryWorkspaceFromWorkspaceConnection([MarshalAs(UnmanagedType.BStr)] string connectionXML);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDataConnectionFromWorkspaceByName([MarshalAs(UnmanagedType.BStr)] string workspaceConnectionXML, [MarshalAs(UnmanagedType.BStr)] string name);
        void UpdateDisplayTextInCursor(string displayText, int viewerID);
        void RemoveDisplayTextInCursor();
        /// <summary>
        /// Returns a raw IntPtr, which the runtime neither tracks nor releases.
        /// </summary>
        IntPtr GetTableHandle([MarshalAs(UnmanagedType.BStr)] string connectionXML);
        void AddSketchErrorLayersToMap(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapURI, int errorType);
        /// <summary>
        /// VariantBool marshals the result as a two-byte VARIANT_BOOL, where true is -1 and false
        /// is 0.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsRegexValid([MarshalAs(UnmanagedType.BStr)] string regex);
        /// <summary>
        /// LRSRouteTableInfo is passed by ref, so the native side can write into the caller's
        /// struct; GetReviewerLRSEventTableInfo below passes LRSEventTableInfo the same way.
        /// </summary>
        void GetReviewerLRSRouteTableInfo([MarshalAs(UnmanagedType.BStr)] string routeTableConnectionXML, ref LRSRouteTableInfo oLRSRouteTableInfo);
        /// <summary>
        /// Returns an INativePropertySet interface pointer, which the runtime wraps as a managed
        /// object.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryRelationshipClassPropertyCollectionFromTable(string connectionXml);
        void GetReviewerLRSEventTableInfo([MarshalAs(UnmanagedType.BStr)] string eventTableConnectionXML, ref LRSEventTableInfo oLRSEventTableInfo);
        string[] GetRouteNamesByEventConnection([In][MarshalAs(UnmanagedType.BStr)] string eventTableConnectionXML);
    }

    /// <summary>
    /// Each call names its target table by an Int32 ID, in the same way as
    /// IReviewerTableQueryService.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("77DD30B3-A167-4414-BD5C-6B0CA41E49D3")]
    internal interface IRelatedFeatureQueryService
    {
        void AddRelationship(Int32 iTableID, string name, string targetTable, string[] sourceProperties, string[] targetProperties, string[] returnProperties);
        void RemoveRelationship(Int32 iTableID, string name);
        string GetRelatedFeaturesExtent(Int32 iTableID, Object[,] itemIds);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("FBDE5DA9-0C8E-4AE7-809A-42436E9BFCFB")]
    internal interface IReviewerBatchJobService
    {

        /// <summary>
        /// Splits the input paths between two out arrays, supported and invalid, and returns a
        /// VARIANT_BOOL result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSupportedBatchJobs(string[] inputBatchJobPath, out string[] supportedBatchJobPaths, out string[] invalidBatchJobPaths);
        string GetMetadata([In][MarshalAs(UnmanagedType.BStr)] string bstrBatchJobFile);
        void LoadRevBatchJobFile(
          [MarshalAs(UnmanagedType.BStr)] string filePath,
          [MarshalAs(UnmanagedType.BStr)] string outLocation,
          [MarshalAs(UnmanagedType.BStr)] string destinationWorkspace);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("36785994-CD1A-4D6E-B659-A9E294406860")]
    internal interface IReviewerResultsSymbolizationService
    {
        /// <summary>
        /// Both methods take SymbolizationLayersURIInfo by ref, so layer URIs can come back through
        /// the struct; sessionID is a long while repositoryID is an int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CreateJoins(int repositoryID, long sessionID, string optionalQuery, ref SymbolizationLayersURIInfo layersURIInfo);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool UpdateSymbolizationDefinitionQuery(int repositoryID, string newQuery, string sourceMapURI, ref SymbolizationLayersURIInfo layersURIInfo);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("CDF64B16-1C3D-4E37-9F71-389A9D450053")]
    internal interface IReviewerRunDataCheckAttributeRuleService
    {
        /// <summary>
        /// Takes layer URIs, per-layer ints and check parameters as SAFEARRAYs of BSTR or I4, plus
        /// progress and execution callback interfaces, and returns a raw IntPtr.
        /// </summary>
        IntPtr RunDataCheck(
            int repositoryID,
            string executionID,
            string extentXML,
            string name,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] salayerURIs,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] saUseQDefLayer,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] saCheckParameters,
            [MarshalAs(UnmanagedType.BStr)] string errorMessage,
            [MarshalAs(UnmanagedType.I4)] int errorNumber,
            [In, MarshalAs(UnmanagedType.Interface)] IRulesProgressCallback progressCallback,
            [In, MarshalAs(UnmanagedType.Interface)] IRulesExecutionCallback executionCallback);

        /// <summary>
        /// Takes an IntPtr, the same type RunDataCheck returns, while CancelAll takes no handle.
        /// </summary>
        bool Cancel(IntPtr handle);

        void CancelAll();

        void AddErrorLayersToMap(
            int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapURI,
            [MarshalAs(UnmanagedType.BStr)] string executionID);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("93441182-762A-43C1-9E44-D9A69E05A773")]
    internal interface IReviewerTableQueryService
    {
        /// <summary>
        /// OpenTable is the only method taking no table ID; its RevTableInfo struct is marshaled
        /// both in and out, while every later call names its table by iTableID.
        /// </summary>
        void OpenTable(string strConnectionFile, string strTableName, string strVersion, [In, Out, MarshalAs(UnmanagedType.Struct)] ref RevTableInfo oTableInfo);
        void CloseTable(int iTableID);
        object[,] LoadRows(int iTableID, int iStartIndex, int iEndIndex, string strFields);
        object[,] LoadRangeOfRows(int iTableID, int[] Indices, string strFields);
        object[,] LoadRowsFromIDs(int iTableID, int[] RowIDs, string strFields);
        int[] GetRowIDs(int iTableID, int[] Indices);
        int[] GetRowIndices(int iTableID, int[] RowIDs);
        int GetRowCount(int iTableID);
        object[,] GroupBySummary(int iTableID, object[] oGroupFields);

        void Sort(int iTableID, object[,] oSortFieldItems);

        void SetWhereClause(int iTableID, string strWhereClause);
        void SetDefaultFields(int iTableID, string bstrDefaultFields);

        /// <summary>
        /// Takes row IDs, field names and values as separate arrays, the same shape as
        /// IDatasourceManager.UpdateItemsAsync.
        /// </summary>
        void UpdateRows(int iTableID, int[] RowIDs, string[] fields, object[] values);

        void RefreshTable(int iTableID);
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("985CED47-848A-4EE7-8224-57E07BEDD57D")]
    internal interface IReviewerWorkspaceService
    {
        /// <summary>
        /// ValidateReviewerWorkspace, CommitMissingFeature and SpatialReferenceIsCompatible marshal
        /// their results as VARIANT_BOOL, while ReviewerWorkspaceContains64BitOID returns bool with
        /// default marshaling.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ValidateReviewerWorkspace(string strWorkspaceConnectionFilePath);
        bool ReviewerWorkspaceContains64BitOID(string strWorkspaceConnectionFilePath);
        Object[,] GetSessions(string strConnectionFile, int[] SessionIDs);
        void ClearWorkspaceSchemaLocks(string strConnectionFile);
        /// <summary>
        /// Commits several features by an int array of OIDs and returns nothing, while
        /// CommitMissingFeature passes one geometry as a string and returns a bool.
        /// </summary>
        void CommitFeatures(int repositoryId, string layerPath, string reviewerPath, int sessionId, int[] OIDs, string description, string notes, int severity);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CommitMissingFeature(int repositoryId, string layerPath, string reviewerPath, int sessionId, string subtype, string description, string notes, string geometry, int severity);
        string[] GetAdminDescriptions(string strConnectionFile, reviewerDescriptionType descType);

        /// <summary>
        /// Table names come back through an out string array for the revTableType values passed in.
        /// </summary>
        void GetReviewerTableNames(string bstrWorkspaceConnectionFilePath, bool includeReviewerDatasetName, revTableType[] tableEnumerations, out string[] tableQualifiedNames);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SpatialReferenceIsCompatible(int repositoryId, string reviewerPath, string geometry);

        object[,] GetVersionInfos(string bstrWorkspaceConnectionFilePath);

        /// <summary>
        /// VersionInfo is marshaled both ways by ref, so the call fills the caller's struct.
        /// </summary>
        void GetCurrentVersionInfo(string bstrWorkspaceConnectionFilePath, [In, Out, MarshalAs(UnmanagedType.Struct)] ref VersionInfo versionInfo);
    }
}
