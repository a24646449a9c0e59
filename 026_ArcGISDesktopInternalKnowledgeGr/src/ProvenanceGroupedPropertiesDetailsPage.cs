/*
 * Shows the properties of the provenance records selected on a companion source page as one
 * merged, editable grid. Each change of that selection rebuilds the grid: the records' IDs go into
 * a GetProvenanceFromIds query, OnQueryCallback stores each returned record's properties in a
 * shared dictionary on a worker thread, and OnQueryDone merges them, appends a read-only summary
 * row, orders them by the stored property infos and replaces the bound collection. Grid edits
 * reach the editing service through DoApplyEdits or DoDeletePropertyCommand, and DoCancelEdits
 * rolls them back locally. One lock guards the bound rows and another guards the per-record
 * dictionary, because query callbacks, queued tasks and the UI thread all touch them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using quaraRel;
using esriFieldType = quaraRel.esriFieldType;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Details page for the provenance records chosen on a ProvenanceSourceDetailsPage. Every
    /// InstanceProperty row is created with this page as its first constructor argument, so the
    /// page also acts as the rows' property parent helper.
    /// </summary>
    public class ProvenanceGroupedPropertiesDetailsPage : DetailsViewPageBase, IPropertyParentHelper, ISupportAdvancedDataGridFocus
    {

        #region Constructors

        public ProvenanceGroupedPropertiesDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection, ProvenanceSourceDetailsPage provenanceSourceDetailsPage)
            : base(parent, dataConnection)
        {
            // Subscribes to security option changes, which refresh row hyperlinks. The
            // _hookedEvents guard makes a repeated call a no-op, and Dispose(true) undoes it.
            EventSubscription(true);

            ProvenanceSourceDetailsPage = provenanceSourceDetailsPage;
            // Every selection change on the source page clears focus and re-queries the records,
            // so this page's contents always follow that page's selection.
            ProvenanceSourceDetailsPage.SelectedProvenanceSourcesCollectionChanged += SelectedProvenanceSources_CollectionChanged;

            // The search manager is bound to the same connection. Its SelectedEntityChanged event
            // writes a picked document into the source property row.
            _searchManager = new EntitySearchManager(dataConnection, null);
            _searchManager.SelectedEntityChanged += SearchManager_SelectedEntityChanged;
        }

        internal override void UpdateSorting()
        {
            base.UpdateSorting();
            // Copies the sort information that the base class stored onto the view. The old
            // descriptions are cleared first, so a null direction leaves the rows in the order
            // produced by OrderListofPropertiesBasedonPropertyInfos.
            AggregatedProvenancePropertiesView.SortDescriptions.Clear();
            // Needs AggregatedProvenancePropertiesView to exist already, which requires that the
            // view was read once on the dispatcher thread.
            if (SortInformation?.SortDirection != null)
                AggregatedProvenancePropertiesView.SortDescriptions.Add(new SortDescription(SortInformation.SortPath, SortInformation.SortDirection.Value));
        }

        /// <summary>
        /// Row and column indexes point into the old row list, so focus and selection are reset
        /// before the rebuild.
        /// </summary>
        private void SelectedProvenanceSources_CollectionChanged(object sender, EventArgs e)
        {
            //Clear CurrentFocusIndex/CurrentSelectionIndex
            CurrentSelectionIndex = (null, null);
            CurrentFocusIndex = (null, null);
            //Clear list before creating the properties list to show from ProvenanceSourceDetailsPage
            _originalSingleTypeListToShow = null;
            // Nulling the saved list first matters: if a property-info update arrives before the
            // new query finishes, it reorders an empty list instead of the previous records' rows.
            UpdateProvenanceGroupedPropertiesDataGrid();
        }

        /// <summary>
        /// Runs as async void, so the caller neither waits for it nor sees its exceptions.
        /// InitAsync re-reads the data model names for the new connection before the search manager
        /// is repointed.
        /// </summary>
        internal override async void UpdateDataConnection(CIMWorkspaceConnection cimwsc)
        {
            base.UpdateDataConnection(cimwsc);

            await InitAsync();

            _searchManager.UpdateDataConnectionAndRelatedProperties(cimwsc);


        }

        #endregion

        #region Properties
        /// <summary>
        /// Rows currently selected in the grid. SelectAll, ClearSelection and UpdateSelection
        /// maintain it. The delete and clear commands use it both to decide whether they are
        /// enabled and as the set of rows they act on.
        /// </summary>
        public BulkObservableCollection<InstanceProperty> SelectedProvenanceProperties { get; internal set; } = new BulkObservableCollection<InstanceProperty>();

        #region Provenance properties management
        private EntitySearchManager _searchManager;
        /// <summary>
        /// Guards _aggregatedProvenanceProperties. The same object is handed to collection
        /// synchronization in the AggregatedProvenanceProperties getter, so WPF takes it while
        /// reading the collection.
        /// </summary>
        private object _aggregatedProvenancePropertiesLock = new object();


        /// <summary>
        /// Created lazily, and only on the dispatcher thread, by the
        /// AggregatedProvenancePropertiesView getter.
        /// </summary>
        private ListCollectionView _aggregatedProvenancePropertiesView;

        private CollectionBindingHelper _aggregatedProvenancePropertiesBindingHelper = new CollectionBindingHelper();
        private BulkObservableCollection<InstanceProperty> _aggregatedProvenanceProperties = new BulkObservableCollection<InstanceProperty>();
        /// <summary>
        /// Unordered copy of the rows built by the last completed query.
        /// InvestigationEventAction_PropertyInfosUpdated reorders it without querying again. It is
        /// null after a selection change until the next query finishes.
        /// </summary>
        private List<InstanceProperty> _originalSingleTypeListToShow;


        /// <summary>
        /// Token returned by SecurityOptionsChangedEvent.Subscribe. EventSubscription(false) needs
        /// it to unsubscribe.
        /// </summary>
        private SubscriptionToken _tableOptionsToken;
        private bool _hookedEvents = false;

        private object _selectedItemsWithPropertiesLock = new object();
        /// <summary>
        /// Maps each returned provenance record to its own property rows. OnQueryCallback fills it
        /// on a worker thread; OnQueryDone and DoAddNewPropertyCommand read it.
        /// UpdateProvenanceGroupedPropertiesDataGrid clears it before each new query, so it only
        /// ever describes the current selection.
        /// </summary>
        private Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>> _selectedItemsWithProperties = new Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>>();
        private object _stopAggregationLock = new object();
        public override async Task InitAsync()
        {
            // Loads the data model names used elsewhere: the document type name, and the name of
            // the property that holds the source type.
            DocumentEntityTypeName = await DataModelHelper.GetDocumentTypeNameAsync(_dataConnection);
            ProvenancePropertyName_SourceType = await DataModelHelper.GetProvenancePropertyNameAsync(_dataConnection, ProvenancePropertyNameEnum.SourceType);

            var pairs = await DataModelHelper.GetProvenanceSourceTypeValueBehaviourPairsAsync(_dataConnection);
            // Keeps the first item of each pair as the list of source type values. A null pair
            // list makes pairs?.Count null, and null > 0 is false, so SourceTypeValues becomes an
            // empty collection rather than null.
            SourceTypeValues = pairs?.Count > 0 ? new ObservableCollection<string>(pairs.Select(x => x.Item1)) : new ObservableCollection<string>();

            await base.InitAsync();
        }


        private void AggregatedProvenanceProperties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Shows the save-edits control while at least one row is a new property that has not
            // been applied yet. Removing the last new row hides it again on the next collection
            // change.
            Parent.KnowledgeGraphViewVM.SaveEditsControlMgr.VisibleIfNecessary = AggregatedProvenanceProperties.Any(p => p.IsNewInstance);

        }

        /// <summary>
        /// Computed from the rows, so every method that empties or refills the collection raises
        /// PropertyChanged for this name itself.
        /// </summary>
        public bool CanShowAggregatedProvenancePropertiesGrid => AggregatedProvenanceProperties.Any();

        public ProvenanceSourceDetailsPage ProvenanceSourceDetailsPage { get; private set; }


        public override async Task<bool> IsReservedPropertyName(string typeName)
        {
            // Reads the reserved names on the worker queue and compares case-insensitively, so a
            // name that differs from a reserved name only in letter case still counts as reserved.
            return (await QueuedTask.Run(() => DataModelHelper.GetReservedPropertyNames(_dataConnection), TaskCreationOptions.None)).Contains(typeName, StringComparer.InvariantCultureIgnoreCase);
        }
        internal override void InvestigationEventAction_PropertyInfosUpdated(InvestigationEventArgs args)
        {
            string typeName;
            List<CIMKnowledgeGraphTypePropertyInfo> propInfos;
            // Accepts only a two-item tuple of a type name and a property-info list, and only when
            // the name is the provenance type. Events for other types, and malformed payloads, are
            // ignored.
            if (args.EventValue is not ITuple t || t.Length != 2 || (typeName = t[0] as string) == null || (propInfos = t[1] as List<CIMKnowledgeGraphTypePropertyInfo>) == null || !string.Equals(typeName, Parent.DataModelProvenanceTypeName))
            {
                return;
            }

            lock (_aggregatedProvenancePropertiesLock) //Need to use a lock since _aggregatedEntityPropertiesView gets updated through the service event
            {
                try
                {
                    // Works on a copy, so ordering never changes the saved query result that later
                    // updates reorder again.
                    List<InstanceProperty> list = _originalSingleTypeListToShow?.ToList() ?? new List<InstanceProperty>();
                    list = Utilities.OrderListofPropertiesBasedonPropertyInfos(propInfos, list);

                    AggregatedProvenanceProperties.Clear();
                    // Replaces the grid contents with the reordered rows in one bulk add, inside
                    // the lock the bound view shares.
                    AggregatedProvenanceProperties.AddRange_FireReset(list);

                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("InvestigationEventAction_PropertyInfosUpdated raised - " + e.Message);
                }
            }
            // Runs after the lock is released, because the banner depends on the source page's
            // column settings and not on these rows.
            UpdatePropertyVisiblityBanner();
        }

        internal override void UpdatePropertyVisiblityBanner()
        {
            // The hidden-properties notice appears on the source page when any column configured
            // there is hidden.
            ProvenanceSourceDetailsPage.ShowPropertyHiddenInformation = ProvenanceSourceDetailsPage.ConfigureColumnsManager.Items.Any(i => !i.IsVisible);
        }

        public bool CanShowProvenance => false;

        public bool IsTextWrapChecked { get; set; } = false;

        public CIMWorkspaceConnection DataConnection => _dataConnection;

        public string InvestigationCimPath
        {
            get
            {
                return Parent.KnowledgeGraphViewVM.InvestigationCimPath;
            }
        }

        public EntitySearchManager SearchManager
        {
            get
            {
                return _searchManager;
            }
        }


        /// <summary>
        /// arg1 is the source property row the search was started from, and arg2 is the chosen
        /// result. Only a document result changes anything. The source-name property's name is
        /// fetched on the worker queue before entering the lock, because C# does not allow await
        /// inside a lock block.
        /// </summary>
        private async void SearchManager_SelectedEntityChanged(object arg1, EntitySearchResultItem arg2)
        {
            var ip_Source = arg1 as InstanceProperty;
            if (ip_Source != null)
            {
                var doc = arg2.Entity as QueryResultValue_EntityDocument;
                if (doc != null)
                {
                    var provenanceProperyName_SourceName = await QueuedTask.Run(() =>
                    {
                        return DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceName);
                    }, TaskCreationOptions.None);

                    // Lock aggregated properites so Apply Edit does not reset the value before column can be committed in datagrid
                    lock (_aggregatedProvenancePropertiesLock)
                    {
                        // The grid cell may already be editing the row; BeginEdit is called only
                        // when it is not, and EndEdit then commits the document ID and its
                        // reference.
                        if (!ip_Source.IsEditing)
                            ip_Source.BeginEdit();
                        ip_Source.Value = doc.ID;
                        ip_Source.documentRef = new DetailsViewNamedObject(doc);
                        ip_Source.EndEdit();

                        //Also set the entity nanme
                        var ip_Name = AggregatedProvenanceProperties.FirstOrDefault(p => String.Equals(p.Name, provenanceProperyName_SourceName));
                        // The source-name row receives the document's display value. When the grid
                        // has no such row, only the source row is updated.
                        if (ip_Name != null)
                        {
                            ip_Name.BeginEdit();
                            ip_Name.Value = doc.DisplayExpressionValue;
                            ip_Name.EndEdit();
                        }
                    }
                }
            }
        }

        public bool IsProvenanceInstanceSelected => true;

        public List<QueryResultValue_NamedObject> DistinctNamedObjectList()
        {
            // Returns the provenance objects of the selected sources in selection order. When the
            // source page or its selection is null, it returns an empty list.
            return ProvenanceSourceDetailsPage?.SelectedProvenanceSources?.Select(x => x.Provenance)?.ToList<QueryResultValue_NamedObject>() ?? new List<QueryResultValue_NamedObject>();
        }
        public string GetDataModelProvenanceTypeName()
        {
            return Parent.DataModelProvenanceTypeName;
        }
        public List<InstanceProperty> GetInstanceProperties()
        {
            lock (_aggregatedProvenancePropertiesLock)
            {
                // Returns a copy taken under the lock, so callers can enumerate it while worker
                // threads replace the grid rows.
                return AggregatedProvenanceProperties.ToList();
            }
        }

        public ProvenanceSourceType? GetProvenanceSourceType()
        {
            lock (_aggregatedProvenancePropertiesLock)
            {
                // Finds the row whose name matches the source-type property name loaded in
                // InitAsync. When that row is missing the method returns null; a null value is
                // passed to Parent as a null string.
                var provenancePropertyValue = AggregatedProvenanceProperties.FirstOrDefault(p => String.Equals(p.Name, ProvenancePropertyName_SourceType));
                if (provenancePropertyValue != null)
                {
                    return Parent.GetProvenanceSourceTypeValue(provenancePropertyValue.Value?.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// Empties the source property: the value becomes DBNull and the document reference is
        /// dropped. The property name is fetched before the lock, as in
        /// SearchManager_SelectedEntityChanged.
        /// </summary>
        public async void ResetSourceValue()
        {
            var provenanceProperyName_Source = await QueuedTask.Run(() =>
            {
                return DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source);
            }, TaskCreationOptions.None);
            lock (_aggregatedProvenancePropertiesLock)
            {
                var instancePropertySource = AggregatedProvenanceProperties.FirstOrDefault(p => String.Equals(p.Name, provenanceProperyName_Source));
                if (instancePropertySource != null)
                {
                    instancePropertySource.BeginEdit();
                    instancePropertySource.Value = DBNull.Value;
                    instancePropertySource.documentRef = null;
                    instancePropertySource.EndEdit();
                }
            }
        }

        #endregion
         #region Query Callbacks (From ISingleTypeDetailsBase)

        public override void OnQueryCallback(int queryID, IGraphRow pGraphRow)
        {
            // Called once per returned row on the worker thread. Null rows, rows from cancelled
            // queries and queries without a recognized query type are dropped before anything is
            // stored.
            Utilities.ThreadHelper.EnsureWorkerThread();

            if (pGraphRow == null)
                return;

            // check for the potential in-flightness of a cancelled query 
            if (_queryHelper.IsQueryCancelled(queryID))
                return;

            var refObj = _queryHelper.GetQueryRefObj(queryID) as List<object>;

            // determine queryType (this stuff will be used by OnQueryDone as well)
            var queryType = QueryHelper.QueryType.Unknown;
            // A query's reference object is a list whose item 0 is the QueryType and whose item 1
            // is the payload, so at least two items are required.
            if (refObj != null && refObj.Count > 1 && refObj[0] is QueryHelper.QueryType)
                queryType = (QueryHelper.QueryType)refObj[0];
            else
                return; // huh? we don't know -- all queries should provide us with the queryType


            if (queryType == QueryHelper.QueryType.GetProvenanceFromIds)
            {
                try
                {
                    if (refObj is null || refObj.Count < 2)
                        return;
                    IGraphObjectValue graphObject = pGraphRow[0];// First variable is always the entity or relationship

                    List<InstanceProperty> properties = new List<InstanceProperty>();

                    var label = string.Empty;

                    // Only entity values produce rows. Any other graph object leaves
                    // _selectedItemsWithProperties unchanged for this row.
                    IGraphEntityValue entityValue = graphObject as IGraphEntityValue;
                    if (entityValue != null)
                    {
                        Utilities.TEMP_GET_ID((IGraphEntityValue)entityValue);

                        var qrve_entity = QueryResultValue_EntityProvenance.GetOrCreateInstance(entityValue, null, _parent._qrm); // The or create does not update the properties. Calling the below function call in case provenance is not from top entity's relationships.

                        // Domain information for the provenance type, together with the current
                        // code-description setting, refreshes the cached result object's
                        // provenance properties.
                        var domainInformation = _parent._qrm.DomainHelper.GetDomainInformation(_parent.DataModelProvenanceTypeName);
                        qrve_entity.UpdateProvenanceProperties(entityValue, domainInformation, _parent.KnowledgeGraphViewVM.ShowDomainCodeDescription);
                        label = entityValue.Label;

                        // The three arrays are parallel, so index ndx refers to the same property
                        // in each. If propNames is null, ndx < propNames?.Length compares against
                        // null, which is false, and the loop runs zero times.
                        entityValue.GetAllWithDataType(out Array propNames, out Array propValues, out Array propTypes);
                        var allProperties = DataModelHelper.GetProvenancePropertiesNameAndType(DataConnection);
                        for (int ndx = 0; ndx < propNames?.Length; ndx++)
                        {
                            string propName = propNames.GetValue(ndx)?.ToString();
                            object propValue = propValues.GetValue(ndx);
                            esriGraphDataValueType propType = (esriGraphDataValueType)propTypes.GetValue(ndx);

                            //will require to fully implement the same code used in the SingleTypeSearchPage  if we are trying to display more or less properties
                            esriFieldType? propFType = esriFieldType.esriFieldTypeString;
                            (propValue, propFType) = Utilities.Get_Value_FieldType_FromValue(propName, propValues.GetValue(ndx), propType, allProperties);

                            #region Add to Collection
                            // Get_Value_FieldType_FromValue replaces both the value and the
                            // default string field type using the data model's property list. A
                            // property whose returned field type is null gets no row.
                            if (propFType.HasValue) {properties.Add(new InstanceProperty(this, propName, propValue, Utilities.Convert_esriGraphDataValueType_to_esriGraphDataValueTypeMap(propType), Utilities.Convert_esriFieldType_to_esriFieldTypeMap(propFType.Value)));}
                            #endregion
                        }

                        lock (_selectedItemsWithPropertiesLock)
                        {
                            // Assigning through the indexer means a record returned twice replaces
                            // its earlier rows; Add would have thrown on the duplicate key.
                            _selectedItemsWithProperties[qrve_entity] = properties;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Error in queryCallback for GetProvenanceFromIds - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Query errors are not handled on this page, so IsLoading is only recomputed in
        /// OnQueryDone.
        /// </summary>
        public override void OnQueryError(int queryID, long errorCode, string errorMessage) { }

        public override void OnQueryDone(int queryID, bool wasCancelled)
        {
            // Runs once per query after all callbacks. The finally block recomputes IsLoading and
            // the banner even when the try returns early, for example on an unknown query type.
            Utilities.ThreadHelper.EnsureWorkerThread();

            try
            {
                if (_queryHelper.IsQueryCancelled(queryID))
                {
                    return;
                }

                var refObj = _queryHelper.GetQueryRefObj(queryID) as List<object>;

                // determine queryType (this stuff will be used by OnQueryDone as well)
                var queryType = QueryHelper.QueryType.Unknown;
                if (refObj != null && refObj.Count > 1 && refObj[0] is QueryHelper.QueryType)
                {
                    queryType = (QueryHelper.QueryType)refObj[0];
                }
                else
                {
                    return; // huh? we don't know -- all queries should provide us with the queryType
                }

                // The query is popped only after the cancellation and type checks, so a cancelled
                // query returns before this point.
                _queryHelper.PopQuery(queryID);

      

                if (queryType == QueryHelper.QueryType.GetProvenanceFromIds)
                {
                    // A GetProvenanceFromIds query must carry exactly the query type and one
                    // payload.
                    if (refObj.Count != 2)
                        return;
                    List<InstanceProperty> listToShow = new List<InstanceProperty>(500);

                    Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>> selectedItemsWithProperties = new Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>>();
                    // The dictionary is copied under its lock, so the aggregation below runs
                    // without holding it. An empty dictionary leaves the fresh empty one in place.
                    lock (_selectedItemsWithPropertiesLock)
                    {
                        if (_selectedItemsWithProperties.Any())
                            selectedItemsWithProperties = new Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>>(_selectedItemsWithProperties);
                    }
                
                    // Builds the combined property list for all selected records from the
                    // snapshot.
                    var allLatestProvenaceProperties = Utilities.GetSelectedItemsPropertyList(this, selectedItemsWithProperties, _dataConnection);

                    foreach (var property in allLatestProvenaceProperties)
                    {
                        // The property-name, instance-id and type-name properties identify the
                        // provenance record, so their rows are read-only. These are the same three
                        // names CanEditProvenanceProperty rejects.
                        if (String.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName), property.Name) ||
                            String.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId), property.Name) ||
                            String.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName), property.Name))
                        {
                            property.IsEditable = false;
                        }
                    }

                    // Merges the combined list with each record's own rows into the list the grid
                    // shows.
                    listToShow = Utilities.AggregateProperties(allLatestProvenaceProperties, selectedItemsWithProperties);

                    // The first row flagged as the provenance source property gets a document
                    // reference, which the source page looks up from the row's value.
                    var id = listToShow.Find(p => p.IsProvenanceSourceProperty);
                    if (id != null)
                    {
                        id.documentRef = this.ProvenanceSourceDetailsPage.GetDocumentNamedObject(id.Value);
                    }

                    // The summary row and domain setup are added only when sources are selected.
                    // An empty selection leaves just the merged rows.
                    if (ProvenanceSourceDetailsPage?.SelectedProvenanceSources?.Count > 0)
                    {
                        var source = "";
                        DataType DTType = null;

                        //sourceType => have the same value for all selected entities and will show this value even if numTypes > 1, when detial display mode = Type
                        bool isFirst = true;
                        // Example: three selected sources of one field type with values A, A and B
                        // give A, then A, then DifferentValues. A source whose field type differs
                        // from the first one sets hasDifferentDataTypes and DifferentValues.
                        // DTType always stays the first source's data type.
                        bool hasDifferentDataTypes = false;
                        foreach (var row in this.ProvenanceSourceDetailsPage?.SelectedProvenanceSources)
                        {
                            if (isFirst)
                            {
                                isFirst = false;
                                source = row.Value;
                                DTType = row.SelectedDataType;
                                continue;
                            }

                            if (row.SelectedDataType.FieldType == DTType.FieldType)
                            {
                                source = (string.Equals(source, row.Value) ? source : Resources.DifferentValues);
                                continue;
                            }

                            hasDifferentDataTypes = true;
                            source = Resources.DifferentValues;
                        }

                        // Each row gets the domain registered under its own name, or null. When no
                        // domain information exists for the type, ?. yields null, == true is
                        // false, and the domain is null.
                        var domainInformation = Parent.KnowledgeGraphViewVM.QueryResultsManager.DomainHelper.GetDomainInformation(Parent.DataModelProvenanceTypeName);
                        foreach (var prop in listToShow)
                        {
                            DomainDataHolder domainDataHolder;
                            prop.InitializeDomain(domainInformation?.TryGetValue(prop.Name, out domainDataHolder) == true ? domainDataHolder : null);
                            prop.ShowDomainCodeDescription = Parent.KnowledgeGraphViewVM.ShowDomainCodeDescription; //Also update the value
                        }

                        // Appended summary row showing the combined source value. It cannot be
                        // edited, and its flags report mixed values or mixed data types across the
                        // selection.
                        listToShow.Add(new InstanceProperty(this, Resources.Value_HeaderString, source, DTType)
                        {
                            IsEditable = false,
                            IsDifferentValue = string.Equals(source, Resources.DifferentValues),
                            IsDifferentTypes = hasDifferentDataTypes,
                            IsValuePlusProperty = true,
                            InDataModel = true// Do not want to clear this value
                        });
                    }

                    //sorting and setting position
                    List<CIMKnowledgeGraphTypePropertyInfo> propInfos = Parent.KnowledgeGraphViewVM.PropertyInfos.TryGetValue(Parent.DataModelProvenanceTypeName, out var v) ? v : null;
                    // The unordered list is saved before ordering, so later property-info updates
                    // can reorder it. propInfos is null when PropertyInfos has no entry for the
                    // provenance type, and is passed on as is.
                    _originalSingleTypeListToShow = listToShow.ToList();
                    listToShow = Utilities.OrderListofPropertiesBasedonPropertyInfos(propInfos, listToShow);

                    // Clear and refill happen under one lock, so a UI read through the
                    // synchronized view never sees a half-built list.
                    lock (_aggregatedProvenancePropertiesLock)
                    {
                        AggregatedProvenanceProperties.Clear();
                        AggregatedProvenanceProperties.AddRange_FireReset(listToShow);
                    }
                    // Raised outside the lock because the property is computed from the row count.
                    NotifyPropertyChanged("CanShowAggregatedProvenancePropertiesGrid");
                }
                return;
            } 
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return;
            }
            finally
            {
                IsLoading = _queryHelper.IsBusy();
                UpdatePropertyVisiblityBanner();
            }
        }
        #endregion
        #region ISingleTypeInstancePage Implementation

        /// <summary>
        /// Tab navigation for both the middle rows and the last row is handled by the shared
        /// property-grid utilities.
        /// </summary>
        public override void MoveToNextEditableColumn(EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn,
            int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
        {
            Utilities.PropertiesGrid_MoveToNextEditableColumn(dataGrid, lastColumn, currentCursorColumn, currentCursorRow, out newRow, out newColumn, out changeCursor);
        }

        public override void MoveToNextEditableColumnInLastRow(EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn,
            int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
        {
            Utilities.PropertiesGrid_MoveToNextEditableColumnInLastRow(dataGrid, lastColumn, currentCursorColumn, currentCursorRow, out newRow, out newColumn, out changeCursor);
        }

        public ListCollectionView AggregatedProvenancePropertiesView
        {
            get
            {
                // The default view can only be obtained on the dispatcher thread. A first read
                // from any other thread returns null and leaves the field empty, so the next read
                // tries again.
                if (_aggregatedProvenancePropertiesView == null)
                {
                    //If QTask is not recalled from this call, then cell editing templates will not be created in the datagrid.
                    //for example, in the TypeDialog.xaml, editing template for double cannot be created
                    if (Application.Current?.Dispatcher?.Thread == System.Threading.Thread.CurrentThread)
                    {
                        _aggregatedProvenancePropertiesView = CollectionViewSource.GetDefaultView(AggregatedProvenanceProperties) as ListCollectionView;
                    }
                }
                return _aggregatedProvenancePropertiesView;
            }
        }



        public BulkObservableCollection<InstanceProperty> AggregatedProvenanceProperties
        {
            get
            {
                // Collection synchronization is registered on every read, so the current
                // collection is always paired with _aggregatedProvenancePropertiesLock before
                // anyone binds to it.
                _aggregatedProvenancePropertiesBindingHelper.EnableCollectionSynchronization(_aggregatedProvenanceProperties, _aggregatedProvenancePropertiesLock);
                return _aggregatedProvenanceProperties;
            }
            set => SetProperty(ref _aggregatedProvenanceProperties, value);
        }
        #endregion
        #region ICustomEvents Implementation

        private void EventSubscription(bool subscribe)
        {
            // Makes subscribing and unsubscribing each happen at most once, using _hookedEvents.
            // After unsubscribing, the token is nulled.
            if (subscribe)
            {
                if (_hookedEvents)
                    return;

                _tableOptionsToken = SecurityOptionsChangedEvent.Subscribe(OnSecurityOptionsChanged, false);
                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents)
                    return;

                if (_tableOptionsToken != null)
                    SecurityOptionsChangedEvent.Unsubscribe(_tableOptionsToken);
                _tableOptionsToken = null;

                _hookedEvents = false;
            }
        }

        private void OnSecurityOptionsChanged(SecurityOptionsChangedEventArgs obj)
        {
            // Each row recomputes its hyperlink. The lock keeps the loop from racing a grid
            // rebuild on a worker thread.
            lock (_aggregatedProvenancePropertiesLock)
            {
                //Trigger update for hyperlinks
                foreach (var p in AggregatedProvenanceProperties)
                    p.UpdateHyperlink();
            }
        }

        #endregion
        #region Commands
        private ICommand _addNewPropertyCommand;
        public ICommand AddNewPropertyCommand
        {
            get
            {
                // The command is created on first read and reused afterwards.
                // CanDoAddNewPropertyCommand decides whether it is enabled.
                if (_addNewPropertyCommand == null)
                {
                    _addNewPropertyCommand = new RelayCommand(async () => await DoAddNewPropertyCommand(), CanDoAddNewPropertyCommand, true, true);
                }
                return _addNewPropertyCommand;
            }
        }
        private bool CanDoAddNewPropertyCommand()
        {
            // Adding is allowed only when the page is not read-only and the user has edit rights.
            // IsReadOnly is true while an apply is running.
            return !IsReadOnly && UserCanEdit;
        }

        internal async Task DoAddNewPropertyCommand()
        {
            //If other properties are editing, end edit here as well so that value is not erased from the UI.
            //EndEdit is still executed in EditSafeDataGrid for other types of controls that require EndEdit to be executed
            foreach (var p in AggregatedProvenanceProperties.Where(p => p.IsEditing))
                p.EndEdit();

            //Get selected entity type names
            var selectedEntityNamedObjectList = new List<QueryResultValue_NamedObject>(); // start of a list to show across all the QueryResultValues
            lock (_selectedItemsWithPropertiesLock)
            {
                // Keeps the first returned record of each distinct type among the records that
                // last returned properties.
                selectedEntityNamedObjectList = _selectedItemsWithProperties.Keys.DistinctBy(p => p.Type).ToList();
            }

            var name = await GetUniqueProvenancePropertyNameAsync(_dataConnection, Resources.NewPropertyName);
            // The new property starts as a string with a null value and is marked new, dirty and
            // editable. Marking it new makes DoApplyEdits add it to the schema and makes
            // DoCancelEdits remove it.
            var item = new InstanceProperty(this, name, null, Utilities.Convert_esriGraphDataValueType_to_esriGraphDataValueTypeMap(esriGraphDataValueType.esriGraphDataValueTypeString), Utilities.Convert_esriFieldType_to_esriFieldTypeMap(esriFieldType.esriFieldTypeString))
            {
                IsDirty = true,
                IsNewInstance = true,
                IsEditable = true,
                InDataModel = true
            };
            lock (_aggregatedProvenancePropertiesLock)
            {
                // Adding it raises CollectionChanged, which shows the save-edits control because
                // this row is new.
                AggregatedProvenanceProperties.Add(item);
            }
            //Need to set the focus index to select the new one. Setting NewItem in DataGrid level has problems in this case.
            Application.Current.Dispatcher.Invoke(new Action(() => NewItem = item), System.Windows.Threading.DispatcherPriority.Background);

        }

        private async Task<string> GetUniqueProvenancePropertyNameAsync(CIMWorkspaceConnection dataConnection, string sourceName)
        {
            // Existing names come from the provenance data model and from the rows in the grid,
            // which include unsaved new properties.
            var allPropertiesNameAndType = await QueuedTask.Run(() => DataModelHelper.GetProvenancePropertiesNameAndType(dataConnection), TaskCreationOptions.None);

            HashSet<string> existingNames = new HashSet<string>();
            foreach (var p in allPropertiesNameAndType)
            {
                existingNames.Add(p.Name);
            }
            foreach (InstanceProperty p in AggregatedProvenanceProperties)
            {
                existingNames.Add(p.Name);
            }

            // HashSet<string> uses the default ordinal comparer, so uniqueness here is
            // case-sensitive.
            if (!existingNames.Contains(sourceName))
                return sourceName;

            int tries = 0;
            // Starts equal to sourceName, which is known to be taken, so the loop runs at least
            // once. Example: if X and X1 both exist, the loop tries X1 and then returns X2.
            var name = $"{sourceName}";
            while (existingNames.Contains(name))
            {
                name = $"{sourceName}{++tries}";
            }

            return name;
        }

        private ICommand _deletePropertyCommand;
        public ICommand DeletePropertyCommand
        {
            get
            {
                if (_deletePropertyCommand == null)
                {
                    _deletePropertyCommand = new RelayCommand(async () => await DoDeletePropertyCommand(), CanDoDeletePropertyCommand, true, true);
                }
                return _deletePropertyCommand;
            }
        }
        private bool CanDoDeletePropertyCommand()
        {
            // Delete is disabled without edit rights, without a selection, in read-only mode, or
            // when any selected row is system-maintained, required or geometry.
            if (!UserCanEdit)
                return false;

            if (SelectedProvenanceProperties.Any() == false)
                return false;

            if (IsReadOnly == true)
                return false;

            if (SelectedProvenanceProperties.Any(p => p.IsSystemMaintained == true || p.IsRequired || p.SelectedDataType?.FieldType == esriFieldType.esriFieldTypeGeometry ))
                return false;

            return true;
        }
        internal async Task DoDeletePropertyCommand()
        {
            // Outside test mode, the user must confirm first; declining returns with nothing
            // changed. Singular and plural texts are chosen from the selection count.
            if (SelectedProvenanceProperties.Any())
            {

                if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                {
                    //Confirm deletion
                    if (!ConfirmWithSaveEditsViewModel.ShowDialog(SelectedProvenanceProperties.Count == 1 ? Resources.DeleteProperty : Resources.DeleteProperties,
                        SelectedProvenanceProperties.Count == 1 ? Resources.PropertyDeletePrompt : Resources.PropertiesDeletePrompt,
                        Resources.Delete, ""))
                    {
                        return;
                    }
                }

                // The progress dialog is disposed when the using block ends, including after a
                // service failure, because that failure is caught inside the block.
                using (var progDlg = new ProgressDialog(Resources.Deleting, true))
                {
                    if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                    {
                        progDlg.Show();
                    }
                 
                    GetSelectedProvenanceInstances(out var types, out var list, out var idList); // In the new design, only delete on one selected provenance instance even if multiple records are selected

                    var newProps = new List<string>();

                    //Update Items on task thread, then notify changes on UI thread separately.
                    lock (_aggregatedProvenancePropertiesLock)
                    {
                        // Unsaved new rows are removed from the grid directly. Existing properties
                        // are collected by name for deletion on the service.
                        foreach (var p in SelectedProvenanceProperties.ToList())
                        {
                            if (p.IsNewInstance)
                            {
                                AggregatedProvenanceProperties.Remove(p);
                            }
                            else
                            {
                                newProps.Add(p.Name);
                            }
                        }

                        // Focus moves to the first cell when rows remain, and is cleared when the
                        // grid is empty.
                        if (AggregatedProvenanceProperties.Any())
                        {
                            UpdateFocus(0, 0);
                        }
                        else
                        {
                            UpdateFocus(null, null);
                        }
                    }

                    //Delete on the service
                    try
                    {
                        // The service call happens only when at least one existing property was
                        // selected. It deletes those names from the single provenance type
                        // returned in types.
                        if (newProps.Count > 0)
                        {
                            var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
                            if (kgedit != null)
                            {
                                await QueuedTask.Run(() =>
                                {
                                    return kgedit.DeleteProperties(Project.Current.ID, XmlUtil.ToXml(_dataConnection), types.ToArray(), newProps.ToArray());
                                }, TaskCreationOptions.None);
                            }
                        }
                    }
                    catch (Exception e)
                    {

                        // A failure is reported to the user outside test mode, with the exception
                        // message on a new line when there is one. The selection is cleared either
                        // way.
                        if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                        {
                            MessageBox.Show(Resources.DeleteFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message), Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    SelectedProvenanceProperties.Clear();

     
                }

            }
        }

        private ICommand _applyEditsCommand;
        public ICommand ApplyEditsCommand
        {
            get
            {
                if (_applyEditsCommand == null)
                {
                    _applyEditsCommand = new RelayCommand(async () => await DoApplyEdits(), CanDoApplyEdits, true, true);
                }
                return _applyEditsCommand;
            }
        }


        internal override bool CanDoApplyEdits()
        {
            // Apply requires edit rights, pending edits, no row errors, and the save-edits control
            // not being visible.
            return (UserCanEdit && HasEdits && !HasError && !_parent.KnowledgeGraphViewVM.SaveEditsControlMgr.Visible);
        }
        internal override async Task<string> DoApplyEdits()
        {
            // The page is forced read-only for the length of the apply. The previous value is kept
            // in _oldReadonly and restored when the apply ends.
            _isApplyInProgress = true;
            // Every success and failure path below restores _isApplyInProgress and IsReadOnly
            // before leaving.
            _oldReadonly = IsReadOnly;
            IsReadOnly = true;
            using (var progDlg = new ProgressDialog(Resources.ApplyingChanges, true))
            {
                if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                    progDlg.Show();


                // One TypedOIDs entry holds the object IDs of all selected records, and idList
                // their record IDs for the change notification.
                GetSelectedProvenanceInstances(out var types, out var list, out var idList);

                var kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;


                List<InstanceProperty> _list = new List<InstanceProperty>();

                // Works on a snapshot, so the service calls run without holding the lock the grid
                // reads with.
                lock (_aggregatedProvenancePropertiesLock)
                {
                    _list = AggregatedProvenanceProperties.ToList();
                }
                // One NewProp per new row, filled in the order of the snapshot, with each row's
                // chosen field type.
                NewProp[] newProps = new NewProp[_list.Where(p => p.IsNewInstance).Count()];
                uint ndx = 0;
                foreach (var prop in _list.Where(p => p.IsNewInstance))
                {
                    newProps[ndx].propName = prop.Name;
                    newProps[ndx].propType = prop.SelectedDataType.FieldType;
                    ndx++;
                }

                // New properties are added to the schema before any values are written. New rows
                // are also dirty, so their values are part of the write below and need the
                // properties to exist.
                if (kgedit != null && newProps.Any())
                {
                    try
                    {
                        var b = await QueuedTask.Run(() => { return kgedit.AddNewProperties(Project.Current.ID, XmlUtil.ToXml(_dataConnection), types.ToArray(), newProps, newProps.Length); }, TaskCreationOptions.None);
                    }
                    catch (Exception ex)
                    {

                        if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                        {
                            MessageBox.Show(Resources.EditFailed + (string.IsNullOrWhiteSpace(ex.Message) ? "" : "\n" + ex.Message), Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        _isApplyInProgress = false;
                        IsReadOnly = _oldReadonly;
                        return ex.Message;
                    }
                }
                ndx = 0;
                var hasTimestampOffsetChange = false;
                // One PropValue per dirty row, each holding a single value applied to every
                // selected record. A cleared row sends DBNull. Example: two dirty rows, one of
                // them cleared, produce two entries, and the cleared one holds DBNull.
                var propValues = new PropValue[_list.Where(p=> p.IsDirty).Count()];
                foreach (var prop in _list.Where(p => p.IsDirty))
                {
                    propValues[ndx].propName = prop.Name; 
                    // Becomes true if any dirty row is timestamp-offset typed. In that case the
                    // values are converted to COM objects on the worker queue just before they are
                    // sent.
                    hasTimestampOffsetChange = hasTimestampOffsetChange || prop.SelectedDataType.FieldType == esriFieldType.esriFieldTypeTimestampOffset;
                    propValues[ndx].propValues = new object[] { prop.IsDeleted ? DBNull.Value : prop.Value};
                    ndx++;
                }

                if (kgedit != null && propValues.Any())
                {
                    try
                    {
                        // The scope covers only the write. A single DataUpdated is raised
                        // afterwards with the IDs of all selected records, keyed by the provenance
                        // type name.
                        using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
                        {
                            TypedOIDs[] ids = list.ToArray();
                            await QueuedTask.Run(() => { 
                                Utilities.ReplaceTimestampOffsetValueWithComObject(propValues, hasTimestampOffsetChange);
                                kgedit.SetPropertyValues(Project.Current.ID, XmlUtil.ToXml(_dataConnection), Resources.EditOp_UpdatePropValues, ids, ids.Length, propValues, propValues.Length); 
                            }, TaskCreationOptions.None);                            
                        }
                        await KnowledgeGraphModule.DataUpdated(_dataConnection, null, new ERMTypedIDs(null, null, new Dictionary<String, List<object>> { { Parent.DataModelProvenanceTypeName, idList } }), null, null, null);// Think this is alreayd covered by the OnSelectionChanged        
                    }
                    catch (Exception ex)
                    {

                        if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                        {
                            MessageBox.Show(Resources.EditFailed + (string.IsNullOrWhiteSpace(ex.Message) ? "" : "\n" + ex.Message), Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        _isApplyInProgress = false;
                        IsReadOnly = _oldReadonly;
                        return ex.Message;
                    }
                }

                // Reached only after both service steps succeed. Each row drops its edit state,
                // and read-only mode is restored under the same lock.
                lock (_aggregatedProvenancePropertiesLock)
                {
                    foreach (var prop in AggregatedProvenanceProperties)
                        prop.Reset();

                    _isApplyInProgress = false;
                    IsReadOnly = _oldReadonly;
                }
                // ClearSelection is queued and not awaited, so the selection may still be clearing
                // when the empty string is returned.
                ClearSelection();
            }
            return string.Empty;
        }

        internal override bool CanDoCancelEdits()
        {
            // Cancel is enabled while there are pending edits or an open cell edit.
            return IsEditing;
        }

        internal override Task DoCancelEdits()
        {
            List<InstanceProperty> removeList = new List<InstanceProperty>();
            int count = 0;
            lock (_aggregatedProvenancePropertiesLock)
            {
                // First pass, under the lock: clears deleted marks, force-cancels open or dirty
                // edits, and collects new rows. ForceCancel is true only around CancelEdit.
                foreach (var p in AggregatedProvenanceProperties)
                {
                    if (p.IsDeleted)
                    {
                        p.IsDeleted = false;
                    }

                    if (p.IsEditing || p.IsDirty)
                    {
                        p.ForceCancel = true;
                        p.CancelEdit();

                        p.ForceCancel = false;
                    }

                    if (p.IsNewInstance)
                    {
                        removeList.Add(p);
                    }
                }
            }

            try
            {
                // New rows are removed with notifications suspended. The finally block turns
                // notifications back on even if a removal throws.
                AggregatedProvenanceProperties.IsNotificationSuspended = true;
                lock (_aggregatedProvenancePropertiesLock)
                {
                    foreach (var p in removeList)
                        AggregatedProvenanceProperties.Remove(p);
                    if (removeList.Count > 0)
                        NotifyPropertyChanged("CanShowAggregatedProvenancePropertiesGrid");

                    count = AggregatedProvenanceProperties.Count();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("DoCancelEdits raised - " + ex.Message);

            }
            finally
            {
                AggregatedProvenanceProperties.IsNotificationSuspended = false;
            }


            // Clears focus only when the focused row no longer exists. Example: with five rows,
            // two of them new, count becomes 3, so focus on row 4 is cleared. A null row index
            // compares false and keeps focus.
            if (CurrentFocusIndex.Item1 > count - 1)
            {
                UpdateFocus(null, null);
            }
            return System.Threading.Tasks.Task.CompletedTask;

        }

        internal override async Task Refresh(bool silent = false)
        {
            // A non-silent refresh with pending edits asks the user first. Answering No leaves the
            // page unchanged.
            if (!silent)
            {
                if (HasEdits || IsEditing)
                {
                    if (MessageBox.Show(Resources.UnsavedChangesPrompt, Resources.Refresh, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        return;
                }
            }

            try
            {
                // Query limits and the selection are reset, then the records are queried again on
                // the worker queue; results arrive through the query callbacks.
                ResetQueryLimits();

          
                SelectedProvenanceProperties.Clear();
            
                await QueuedTask.Run(() => UpdateProvenanceGroupedPropertiesDataGrid(), TaskCreationOptions.None);               

            }
            catch (Exception ex) 
            { 
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private ICommand _clearPropertyCommand;
        public ICommand ClearPropertyCommand
        {
            get
            {
                if (_clearPropertyCommand == null)
                {
                    _clearPropertyCommand = new RelayCommand(DoClearPropertyCommand, CanDoClearPropertyCommand, true, true);
                }
                return _clearPropertyCommand;
            }
        }

        private bool CanDoClearPropertyCommand()
        {
            // Clearing requires edit rights and a selection. It is refused when any selected row
            // is system-maintained, non-nullable or geometry, or is one of the three identifying
            // properties.
            if (!UserCanEdit)
                return false;

            if (SelectedProvenanceProperties.Any() == false)
                return false;

            if (SelectedProvenanceProperties.Any(p => p.IsSystemMaintained == true || p.IsNullAllowed == false || p.SelectedDataType?.FieldType == esriFieldType.esriFieldTypeGeometry))
                return false;

            if (SelectedProvenanceProperties.All(p => CanEditProvenanceProperty(p.Name)) == false)
                return false;

            return true;
        }
        internal bool CanEditProvenanceProperty(string propertyName)
        {
            // Returns false for the property-name, instance-id and type-name properties, and true
            // for every other name.
            if (String.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName), propertyName) ||
                   String.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId), propertyName) ||
                   String.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName), propertyName))
                return false;
            else
                return true;
        }
        internal void DoClearPropertyCommand()
        {
            // Cleared rows keep their values but are marked deleted and dirty, so DoApplyEdits
            // sends DBNull for them and DoCancelEdits can undo the mark.
            foreach (var p in SelectedProvenanceProperties)
            {
                p.EndEdit();
                p.IsDifferentValue = false;
                p.IsDeleted = true;
                p.IsDirty = true;
            }
        }


        public override bool HasDataEdits
        {
            get
            {
                bool hasEdits = false;
                lock (_aggregatedProvenancePropertiesLock)
                {
                    // Data edits are dirty or cleared rows; HasDataModelEdits below counts only
                    // new properties.
                    hasEdits = AggregatedProvenanceProperties != null && AggregatedProvenanceProperties.Any(p => p.IsDirty || p.IsDeleted);
                }
                return hasEdits;
            }
        }

        public override bool HasDataModelEdits
        {
            get
            {
                bool hasEdits = false;
                lock (_aggregatedProvenancePropertiesLock)
                {
                    hasEdits = AggregatedProvenanceProperties != null && AggregatedProvenanceProperties.Any(p => p.IsNewInstance);
                }
                return hasEdits;
            }
        }

        public override bool IsEditing
        {
            get
            {
                bool isEditing = false;
                lock (_aggregatedProvenancePropertiesLock)
                {
                    // HasEdits from the base class, or any row still in an open cell edit.
                    isEditing = HasEdits || AggregatedProvenanceProperties?.Any(p => p.IsEditing) == true;
                }
                return isEditing;
            }
        }


        public bool HasError
        {
            get
            {
                bool hasErrors = false;
                lock (_aggregatedProvenancePropertiesLock)
                {
                    // Any row with validation errors disables Apply through CanDoApplyEdits.
                    hasErrors = AggregatedProvenanceProperties != null && AggregatedProvenanceProperties.Any(p => p.HasErrors);
                }
                return hasErrors;
            }
        }

        private bool _isReadOnly = false;
        /// <summary>
        /// Raises PropertyChanged through SetProperty. DoApplyEdits forces it to true while
        /// applying.
        /// </summary>
        public bool IsReadOnly { get => _isReadOnly; set => SetProperty(ref _isReadOnly, value); }

        internal void UpdateIsReadOnly()
        {
            // A strict data model makes the page read-only, which disables adding, deleting and
            // clearing properties.
            IsReadOnly = DataModelHelper.IsDataModelStrict(_dataConnection);
        }

        /// <summary>
        /// The IsReadOnly value saved when DoApplyEdits starts, and restored when it ends.
        /// </summary>
        private bool _oldReadonly = false;

        #endregion

        public override void SelectAll()
        {
            // Queued and not awaited. Every row is marked selected and added to
            // SelectedProvenanceProperties only if not already there, so no row appears twice.
            QueuedTask.Run(() =>
            {
                lock (_aggregatedProvenancePropertiesLock)
                {
                    foreach (var p in AggregatedProvenanceProperties)
                    {
                        p.IsSelected = true;
                        if (!SelectedProvenanceProperties.Contains(p))
                            SelectedProvenanceProperties.Add(p);
                    }
                }
                NotifyPropertyChanged("SelectedItemCount");
            });
        }

        public override void ClearSelection()
        {
            // Queued and not awaited. Every row is deselected under the lock, then the selected
            // list is emptied.
            QueuedTask.Run(() =>
            {
                lock (_aggregatedProvenancePropertiesLock)
                {
                    foreach (var p in AggregatedProvenanceProperties)
                        p.IsSelected = false;
                }

                SelectedProvenanceProperties.Clear();
                NotifyPropertyChanged("SelectedItemCount");
            });
        }

        public override async void UpdateSelection(List<object> selection, SelectionOperation selectionOperation)
        {
            // Only selections whose first item is an InstanceProperty are handled; anything else
            // is ignored.
            if (selection?.FirstOrDefault() is InstanceProperty)
            {
                await QueuedTask.Run(() =>
                {
                    lock (_aggregatedProvenancePropertiesLock)
                    {
                        // Replace first deselects every row. Example: replacing a selection of c
                        // with a and b leaves a and b selected and c deselected.
                        if (selectionOperation == SelectionOperation.Replace)
                        {
                            foreach (var p in AggregatedProvenanceProperties)
                                p.IsSelected = false;
                            SelectedProvenanceProperties.Clear();
                        }
                    }

                    foreach (var item in selection.OfType<InstanceProperty>())
                    {
                        // RemoveSelection deselects the given rows and removes them from the list.
                        // Every other operation selects them and adds any that are missing.
                        item.IsSelected = selectionOperation != SelectionOperation.RemoveSelection;
                        if (selectionOperation != SelectionOperation.RemoveSelection)
                        {
                            if (!SelectedProvenanceProperties.Contains(item))
                                SelectedProvenanceProperties.Add(item);
                        }
                        else
                            SelectedProvenanceProperties.Remove(item);
                    }
                    NotifyPropertyChanged("SelectedItemCount");
                }, TaskCreationOptions.None).ConfigureAwait(false);
            }
        }

        #endregion
        #region Custom Events (From Query Results Manager)

        /// <summary>
        /// Selection in the view does not change anything on this page.
        /// </summary>
        protected override void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
        {
        }

        protected override void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
        {
        }
        #endregion

        #region Utility Functions
        private void UpdateProvenanceGroupedPropertiesDataGrid()
        {
            //How should refresh work. Normally, will want to do nothing (as data grid is updated as soon as the object is selected) 
            //hoever if we have ValuePlusGroup, an entity, and updated eitity data externally, we want to the refresh to reflect the update.
         
            if (!Parent.KnowledgeGraphViewVM.IsVisible)
                return;

            List<object> idsList = new List<object>(); // start of list of Ids


            ClearAggregatedProvenanceProperties();

            if (ProvenanceSourceDetailsPage?.SelectedProvenanceSources?.Any() == true)
            {
     
                // Null rows are skipped. The record ID of every other selected source becomes a
                // query ID.
                foreach (var row in this.ProvenanceSourceDetailsPage?.SelectedProvenanceSources)
                {
                    if (row != null)
                    {
                        idsList.Add(row.Provenance.ID);
                    }
                }

                // Removing before adding keeps exactly one subscription, however often the grid is
                // rebuilt.
                AggregatedProvenanceProperties.CollectionChanged -= AggregatedProvenanceProperties_CollectionChanged; //remove the item first
                AggregatedProvenanceProperties.CollectionChanged += AggregatedProvenanceProperties_CollectionChanged;


                if (idsList.Count != 0)
                {
                
                    lock (_selectedItemsWithPropertiesLock)
                    {
                        // Stale per-record rows are dropped before the new query, so OnQueryDone
                        // aggregates only the records queried now.
                        _selectedItemsWithProperties.Clear();
                    }
                    SelectedProvenanceProperties.Clear();
                    //Run in worker thread to get all properties
                    _queryHelper.SetQueryBatchProcessingPending(true);
                    // The query runs asynchronously; OnQueryCallback and OnQueryDone deliver its
                    // rows later.
                    _queryHelper.GetProvenanceFromIds(idsList);
                    _queryHelper.SetQueryBatchProcessingPending(false);

                }
            }

        }

        internal void ClearAggregatedProvenanceProperties()
        {
            lock (_aggregatedProvenancePropertiesLock)
            {
                AggregatedProvenanceProperties.Clear();
                // Raised inside the lock, right after the collection is emptied.
                NotifyPropertyChanged("CanShowAggregatedProvenancePropertiesGrid");
            }
        }

        /// <summary>
        /// Get all the unique classes from the selected Provenance instances, along with the OIDS grouped by class to execute the update property command
        /// </summary>
        private void GetSelectedProvenanceInstances(out List<string> types, out List<TypedOIDs> list, out List<object>IDlist)
        {
            // Whatever the number of selected records, this returns one type name and one
            // TypedOIDs entry holding all their object IDs. IDlist holds their record IDs in the
            // same order.
            list = new List<TypedOIDs>();
            types = new List<string>();
            IDlist = new List<object>();

            types.Add(Parent.DataModelProvenanceTypeName);
            var objIds = new List<long>();
            foreach (var row in this.ProvenanceSourceDetailsPage?.SelectedProvenanceSources)
            {
                objIds.Add(row.Provenance.ObjectID);
                IDlist.Add(row.Provenance.ID);
            }
            // Its fields are assigned without calling new, which C# allows only for a struct, so
            // TypedOIDs is a value type.
            TypedOIDs provOIDs;
            provOIDs.typeName = Parent.DataModelProvenanceTypeName;
            provOIDs.OIDs = objIds.ToArray(); // grab the object ids from the selected row instances
            list.Add(provOIDs);

        }

        #endregion

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated calls a no-op. Event unsubscription happens only
            // on the disposing path, not from the finalizer.
            if (!_disposed)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    EventSubscription(false);
                }

                _disposed = true;
            }
        }

        ~ProvenanceGroupedPropertiesDetailsPage()
        {
            // The finalizer path passes false, so it does not touch managed event subscriptions.
            Dispose(false);
        }
        #endregion
    }
}
