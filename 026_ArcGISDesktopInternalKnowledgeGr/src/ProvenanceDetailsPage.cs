using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Mapping.Events;
using esriDataSourcesGDB;
using quaraRel;
using mitaDor;
using braroZo;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using esriFieldType = quaraRel.esriFieldType;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Serves as the data context of the provenance grid, and as the column helper for the
  /// configure-columns dialog through ConfigureColumnsManager and the ColumnsChanged event. Fields
  /// below are read and written from the UI thread, from QueuedTask work and from query callbacks,
  /// which is why most collection access goes through one of the lock objects.
  /// </summary>
  public class ProvenanceDetailsPage : DetailsViewPageBase, ICustomColumnHelper
  {
    /// <summary>
    /// Occurs when columns are changed.
    /// </summary>
    public event EventHandler ColumnsChanged;

    #region private property
    /// <summary>
    /// Total provenance count reported by the count queries; OnQueryDone compares it with
    /// BackStageOptions.AggregationLimit to decide between showing the limit banner and loading the
    /// rows. UpdateProvenanceDataGrid resets it to 0 before each load, and it is a double because
    /// the callback parses it with double.TryParse.
    /// </summary>
    double _totalAggregationProvenanceCount = 0;
    /// <summary>
    /// Set when more than one id is selected and the load is not a cache reload; while set,
    /// OnQueryCallback does not apply the per-row QueryLimit, because aggregation needs every row
    /// of every instance to find the common ones.
    /// </summary>
    bool _isAaggregationResult = false;
    /// <summary>
    /// Remembers the includeCache argument of the last UpdateProvenanceDataGrid call so
    /// YesCommandAction can repeat the deferred provenance query with the same flag after the
    /// aggregation banner.
    /// </summary>
    bool _includeCache = false;

    private ConfigureColumnsManagerViewModel _configureColumnsManager;

    /// <summary>
    /// Helper that's required in order to confgure columns
    /// </summary>
    public ConfigureColumnsManagerViewModel ConfigureColumnsManager
    {
      get
      {
        return _configureColumnsManager;
      }
      set
      {
        SetProperty(ref _configureColumnsManager, value, () => ConfigureColumnsManager);
      }
    }

    /// <summary>
    /// Stores the new sort before reloading, because every later query reads its sort order from
    /// previousSortDescription through GetSortInfoAndDomainsInfo.
    /// </summary>
    internal override void UpdateSorting()
    {
      base.UpdateSorting();
      previousSortDescription = SortInformation;
      UpdateProvenanceDataGrid();
    }
    /// <summary>
    /// Null, or a description without a direction, means no sort is sent with the query
    /// (GetProvenanceSortInformation returns null).
    /// </summary>
    SortInformation previousSortDescription = null;

    /// <summary>
    /// Collection of provenances for showing in the UI grid
    /// </summary>
    public BulkObservableCollection<InstanceProvenance> InstanceProvenances
    {
      get
      {
        // Registers the collection with its lock on every read, so code that changes it from
        // another thread is expected to hold _instanceProvenancesLock, as the methods of this
        // class do.
        _instanceProvenancesbindingHelper.EnableCollectionSynchronization(_instanceProvenances, _instanceProvenancesLock);
        return _instanceProvenances;
      }
      set
      {
        SetProperty(ref _instanceProvenances, value, () => InstanceProvenances);
      }
    }
    /// <summary>
    /// Created in the constructor before EventSubscription runs, because subscribing hooks this
    /// collection's CollectionChanged event.
    /// </summary>
    BulkObservableCollection<InstanceProvenance> _instanceProvenances = null;
    /// <summary>
    /// Maps a document entity ID to its named object; filled by GetDocumentEntities callbacks and
    /// read when a row's Source value must be shown as a document name and icon. Replaced with an
    /// empty map at the start of every load.
    /// </summary>
    private Dictionary<object, DetailsViewNamedObject> _documentID_DisplayName = new Dictionary<object, DetailsViewNamedObject>();
    private object _instanceProvenancesLock = new object();
    /// <summary>
    /// Staging list of rows that OnQueryDone copies into InstanceProvenances; replaced at the start
    /// of each load, and in the single-instance case it becomes the very list stored in
    /// TempProvenanceMap.
    /// </summary>
    private List<InstanceProvenance> _listToShow = new List<InstanceProvenance>();
    private CollectionBindingHelper _instanceProvenancesbindingHelper = new CollectionBindingHelper();

    /// <summary>
    /// Collection of selected instance provenances
    /// </summary>
    public BulkObservableCollection<InstanceProvenance> SelectedProvenances { get; internal set; } = new BulkObservableCollection<InstanceProvenance>();
    /// <summary>
    /// Source values of rows whose source type is Document, gathered during provenance callbacks
    /// and sent as one GetDocumentEntities query when the provenance query completes; a HashSet so
    /// each document is requested once.
    /// </summary>
    private HashSet<string> _documentIDs = new HashSet<string>();
    /// <summary>
    /// Guards the two property-value dictionaries below, which query callbacks fill and
    /// GetInstancePropertyValue reads.
    /// </summary>
    private object _getPropertyValuesForInstanceIDsValuesLock = new object();
    /// <summary>
    /// Keyed by instance id; each tuple holds a property name, its value, its graph data type and
    /// its field type, for entity instances referenced by provenance rows.
    /// </summary>
    private Dictionary<object, List<Tuple<string, object, esriGraphDataValueType, esriFieldType>>> _getPropertyValuesForInstanceIDsValues_entities = new Dictionary<object, List<Tuple<string, object, esriGraphDataValueType, esriFieldType>>>();
    /// <summary>
    /// Same layout as the entity dictionary, for relationship instances; GetInstancePropertyValue
    /// looks here only when the id is not in the entity dictionary.
    /// </summary>
    private Dictionary<object, List<Tuple<string, object, esriGraphDataValueType, esriFieldType>>> _getPropertyValuesForInstanceIDsValues_relationships = new Dictionary<object, List<Tuple<string, object, esriGraphDataValueType, esriFieldType>>>();
    /// <summary>
    /// Holds the per-instance row map, the index rows chosen for aggregation and the comparison
    /// results; it calls GetComparisonGrid to compare the index rows against each other instance.
    /// </summary>
    internal AggregationHelper _provenanceAggregationHelper;
    /// <summary>
    /// Properties common to all selected instances, offered as choices for a row's
    /// SelectedProperty; null when no common properties could be extracted, which disables
    /// AddNewProvenanceCommand.
    /// </summary>
    private BulkObservableCollection<InstancePropertyForProvenance> _currentInstanceProperties = null;
    private BulkObservableCollection<InstancePropertyForProvenance> CurrentInstanceProperties
    {
      get
      {
        return _currentInstanceProperties;
      }
      set
      {
        SetProperty(ref _currentInstanceProperties, value, () => CurrentInstanceProperties);
      }
    }

    /// <summary>
    /// Token from the SecurityOptionsChangedEvent subscription, kept so EventSubscription(false)
    /// can unsubscribe.
    /// </summary>
    SubscriptionToken _tableOptionsToken = null;
    /// <summary>
    /// Makes EventSubscription idempotent in both directions, so repeated subscribe or unsubscribe
    /// calls do not add or remove handlers twice.
    /// </summary>
    private bool _hookedEvents = false;

    private ICommand _addNewProvenanceCommand;
    private ICommand _deleteProvenanceCommand;
    private ICommand _selectPropertyCommand;
    private ICommand _selectProvenanceSourceCommand;
    private ICommand _applyEditsCommand;
    private ICommand _configureColumnsCommand;
    private ICommand _clearSelectionCommand;
    private ProvenanceDocumentType _selectedProvenanceDocumentType;
    private bool _singleDocumentEntitySelected = false;

    /// <summary>
    /// Currently selected type of provenance document for selected document
    /// </summary>
    public ProvenanceDocumentType SelectedProvenanceDocumentType
    {
      get
      {
        return _selectedProvenanceDocumentType;
      }
      set
      {
        // Reloads only when the value really changes; the reload runs on a QueuedTask that is not
        // awaited, so the setter returns before the query starts.
        if (SetProperty(ref _selectedProvenanceDocumentType, value, () => SelectedProvenanceDocumentType))
          QueuedTask.Run(() =>
          {
            SelectedProvenances.Clear();
            IsLoading = true;
            ResetQueryLimits();
            UpdateProvenanceDataGrid();
          });
      }
    }

    /// <summary>
    /// Bool value indicating if exactly one document entity is selected
    /// </summary>
    public bool SingleDocumentEntitySelected
    {
      get
      {
        return _singleDocumentEntitySelected;
      }
      set
      {
        SetProperty(ref _singleDocumentEntitySelected, value, () => SingleDocumentEntitySelected);
      }
    }
    /// <summary>
    /// Provenance requested from elsewhere to be selected after the next load; written under
    /// SetSelectedProvenanceFromSourcelock and consumed, then cleared, when a
    /// GetSelectedIdProvenance query completes.
    /// </summary>
    private QueryResultValue_NamedObject SelectedProvenanceFromSource;
    /// <summary>
    /// Sort information used instead of the grid's sort when FrameworkApplication.TestMode is on.
    /// </summary>
    internal ProvenanceSortInformation mvvmTestHelper;
    object SetSelectedProvenanceFromSourcelock = new object();
    ArcGIS.Desktop.Internal.KnowledgeGraph.Search.EntitySearchManager _searchManager;

    /// <summary>
    /// Guards newProvenanceCache.
    /// </summary>
    private object newProvenanceCacheLock = new object();
    /// <summary>
    /// New rows made by AddNewProvenanceFromProperty; they are re-added to the grid after the
    /// reload that follows, and cleared when edits are applied.
    /// </summary>
    private List<InstanceProvenance> newProvenanceCache = new List<InstanceProvenance>();
    #endregion

    #region Constructor
    /// <summary>
    /// The page cannot load rows until InitAsync has built the column collection and a selection
    /// has been received through the selection handler.
    /// </summary>
    public ProvenanceDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection)
      : base(parent, dataConnection)
    {
      // Field initializers run before this body, so the sentinel _ignoreValueAggregation already
      // holds its value when it is handed to the helper, which marks non-matching comparisons with
      // it.
      _provenanceAggregationHelper = new AggregationHelper(
        _ignoreValueAggregation, GetComparisonGrid, true);
      _instanceProvenances = new BulkObservableCollection<InstanceProvenance>();
      EventSubscription(true);

      // The search manager backs the expression editor; when the user picks an entity there,
      // SearchManager_SelectedEntityChanged writes it into the row's Source fields.
      _searchManager = new EntitySearchManager(parent.KnowledgeGraphViewVM.DataConnection, null);
      _searchManager.SelectedEntityChanged += SearchManager_SelectedEntityChanged;

      // Yes reissues the provenance query without a row limit, No marks the load as cancelled; the
      // manager calls one of them from the aggregation-limit banner.
      _aggregationLimitMgr = new AggregationLimitManager(
        () => YesCommandAction(),
        () => NoCommandAction());
    }
    #endregion

    /// <summary>
    /// Builds the columns from the data model; when the parent reports provenance as unsupported it
    /// returns after the base initialization and leaves the columns unset.
    /// </summary>
    public override async Task InitAsync()
    {
      await base.InitAsync();
      if (!Parent.IsProvenanceSupported)
        return;

      DocumentEntityTypeName = await DataModelHelper.GetDocumentTypeNameAsync(_dataConnection);
      string objectIdPropertyName = await DataModelHelper.GetObjectIdPropertyNameAsync(_dataConnection);

      string idPropertyName = await DataModelHelper.GetIdPropertyNameAsync(_dataConnection);
      // propInfo is null when no property infos are stored for the provenance type; the column
      // helper receives it as is.
      var propInfo = Parent.KnowledgeGraphViewVM.PropertyInfos.TryGetValue(Parent.DataModelProvenanceTypeName, out List<CIMKnowledgeGraphTypePropertyInfo> pi) ? pi : null;
      var provenanceProperties =  await DataModelHelper.GetProvenancePropertiesNameAndTypeAsync(_dataConnection);

      // Refreshes CurrentInstanceProperties and rebinds the SelectedProperty of existing rows
      // before the columns are rebuilt.
      await GetCurrentInstancePropertiesAsync();
      var alwaysVisibleProperties = Utilities.ProvenanceHelper.GetAlwaysVisibleProperties(Parent);

      var defaultTimestampOffsetValues = new Dictionary<string, object>();
      // Default values for timestamp-offset properties are fetched only when at least one
      // provenance property has that type; otherwise an empty dictionary is passed.
      if (provenanceProperties.Any(x => x.Type == esriFieldType.esriFieldTypeTimestampOffset))
        defaultTimestampOffsetValues = await DataModelHelper.GetProvenancePropertiesTimestampDefaultValuesAsync(provenanceProperties);

      (
        ConfigureColumnsManager,
        ProvenanceColumnsCollection
        ) = Utilities.ProvenanceHelper.Init_ConfigureColumnsManager_ProvenanceColumnsCollection(
          new List<string>() { objectIdPropertyName, idPropertyName },
          propInfo, provenanceProperties,
          alwaysVisibleProperties,
          defaultTimestampOffsetValues);

      // The banner flag depends on the ConfigureColumnsManager assigned just above, so this must
      // run after the column initialization.
      UpdatePropertyVisiblityBanner();
      // Listeners rebuild their grid columns from ProvenanceColumnsCollection when this fires.
      ColumnsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// async void, so callers do not wait: the base stores the new connection first, then the
    /// columns are rebuilt for it, and only then is the search manager pointed at it.
    /// </summary>
    internal override async void UpdateDataConnection(CIMWorkspaceConnection cimwsc)
    {
      base.UpdateDataConnection(cimwsc);

      await InitAsync();
      _searchManager.UpdateDataConnectionAndRelatedProperties(cimwsc);
    }

    #region IDataGridContextMenu
    /// <summary>
    /// Runs once thanks to _disposed; event handlers are removed only on an explicit Dispose, not
    /// from the finalizer, which passes false.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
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
    #endregion

    #region private method
    /// <summary>
    /// Subscribes or unsubscribes the collection-changed handler and the security-options event;
    /// the _hookedEvents flag turns repeated calls in the same direction into no-ops.
    /// </summary>
    private void EventSubscription(bool subscribe)
    {
      if (subscribe)
      {
        if (_hookedEvents)
          return;

        InstanceProvenances.CollectionChanged += InstanceProvenances_CollectionChanged;
        _tableOptionsToken = SecurityOptionsChangedEvent.Subscribe(OnSecurityOptionsChanged, false);

        _hookedEvents = true;
      }
      else
      {
        if (!_hookedEvents)
          return;

        InstanceProvenances.CollectionChanged -= InstanceProvenances_CollectionChanged;
        if (_tableOptionsToken != null)
          SecurityOptionsChangedEvent.Unsubscribe(_tableOptionsToken);
        _tableOptionsToken = null;

        _hookedEvents = false;
      }
    }

    /// <summary>
    /// The page reacts only to back-stage changes whose flags include bit value 2; other option
    /// changes leave it untouched.
    /// </summary>
    internal override bool ShouldPageReactToBackStageOption(BackStageEventArgs args)
    {
      return ((args.Flags & 2) != 0);
    }

    internal override void ReactToBackStageOptionChange(BackStageEventArgs args)
    {
      base.ReactToBackStageOptionChange(args);
      // Reruns the selection handler with the stored selection, which reloads the grid under the
      // new options.
      SelectedItemsInViewChangedEventHandler(Parent, _selectedItemsInView);
    }

    /// <summary>
    /// Each row recomputes its hyperlink under the row lock, since the handler can run while
    /// another thread changes the collection.
    /// </summary>
    private void OnSecurityOptionsChanged(SecurityOptionsChangedEventArgs obj)
    {
      lock (_instanceProvenancesLock)
      {
        foreach (var ip in InstanceProvenances)
        {
          ip.UpdateHyperlink();
        }
      }
    }

    /// <summary>
    /// Recomputes the common properties of the current selection and then rebinds every ordinary
    /// row (not the aggregate "different" row) to the matching new property object, matched by the
    /// name stored in its PropertyName value.
    /// </summary>
    private async Task GetCurrentInstancePropertiesAsync()
    {
      CurrentInstanceProperties = GetInstancePropertyForProvenance(
        await Utilities.ExtractCommonProperties(_selectedItemsInView, _dataConnection));
      lock (_instanceProvenancesLock)
      {
        foreach(var provenance in InstanceProvenances)
        {
          if (!provenance.IsDifferentProvenanceRow)
          {
            provenance.CurrentInstanceProperties = CurrentInstanceProperties;
            // FindIndex returns -1 when the row has no PropertyName value, in which case the row
            // keeps its old SelectedProperty.
            var index = provenance.Values.FindIndex(p =>
              p.Name?.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)) ?? false);
            if (index != -1)
            {
              var temp = provenance.Values[index].Value?.ToString();
              // CanBulkUpdate is switched off around the programmatic assignment and on again
              // afterward, the same pattern used wherever this class sets row values itself; when
              // no common property has that name, SelectedProperty becomes null.
              provenance.CanBulkUpdate = false;
              provenance.SelectedProperty = CurrentInstanceProperties.Where(p => p.Name.Equals(temp)).FirstOrDefault();
              provenance.CanBulkUpdate = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null for null input, which leaves CurrentInstanceProperties null and disables adding
    /// provenance; each property becomes a choice with an empty value string.
    /// </summary>
    private BulkObservableCollection<InstancePropertyForProvenance> GetInstancePropertyForProvenance(IEnumerable<IGraphProperty> properties)
    {
      if (properties == null)
        return null;

      BulkObservableCollection<InstancePropertyForProvenance> instanceProperties = new BulkObservableCollection<InstancePropertyForProvenance>();

      foreach (var property in Utilities.Safe(properties))
      {
        instanceProperties.Add(new InstancePropertyForProvenance()
        {
          Name = property.Name,
          SelectedDataType = GetSelectedDataTypeFromEsriFieldType(property.Type),
          ValueString = "",
        });
      }
      return instanceProperties;
    }
    /// <summary>
    /// Maps a field type to the first matching valid data type, falling back to the string data
    /// type; First throws if ValidDataTypes holds no string type.
    /// </summary>
    private DataType GetSelectedDataTypeFromEsriFieldType(esriFieldType eft)
    {
      DataType selectedDataType = KnowledgeGraphModule.ValidDataTypes.FirstOrDefault(v => v.FieldType == eft);
      if (selectedDataType == null)
        selectedDataType = KnowledgeGraphModule.ValidDataTypes.First(p => p.FieldType == esriFieldType.esriFieldTypeString);
      return selectedDataType;
    }

    #endregion

    #region Base method implementation

    /// <summary>
    /// Columns are announced again when the collection goes from empty to one row through an Add,
    /// so the grid can lay out its columns once it has content.
    /// </summary>
    private void InstanceProvenances_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (InstanceProvenances.Count == 1 && e.Action == NotifyCollectionChangedAction.Add)
      {
        ColumnsChanged?.Invoke(this, EventArgs.Empty);
      }
    }
    /// <summary>
    /// Reacts when the update has no connection or one with the same connection string as this
    /// view; during DoApplyEdits the prompt is skipped because that method raises DataUpdated
    /// itself.
    /// </summary>
    internal override async void KnowledgeGraphModule_DataUpdate(object sender, DataUpdateEventArgs e)
    {
      if (e.DataConnection == null || (e.DataConnection.WorkspaceConnectionString.Equals(_parent.KnowledgeGraphViewVM.DataConnection.WorkspaceConnectionString)))
      {
        if(!(await KnowledgeGraphModule.GetSupportsProvenanceAsync_IgnoreExceptions(
          XmlUtil.ToXml(_parent.KnowledgeGraphViewVM.DataConnection))))
          return;

        if(!_isApplyInProgress)
          await PendingEditsPrompt();
      }
    }

    /// <summary>
    /// Rebuilds the column collection after a data model change: only columns marked visible in the
    /// configure-columns manager are kept, and a column without a type becomes a string column.
    /// </summary>
    internal override async void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection cimwsc)
    {
      if (cimwsc.WorkspaceConnectionString != _parent.KnowledgeGraphViewVM.DataConnection.WorkspaceConnectionString)
        return;
      if (!(await KnowledgeGraphModule.GetSupportsProvenanceAsync_IgnoreExceptions(
        XmlUtil.ToXml(_parent.KnowledgeGraphViewVM.DataConnection))))
        return;

      if (ConfigureColumnsManager != null)
        await ConfigureColumnsManager.RefreshItems(cimwsc);
      await GetCurrentInstancePropertiesAsync();
      ProvenanceColumnsCollection = new ProvenanceColumnCollection() { Columns = new BulkObservableCollection<ProvenanceColumn>() };
      // With no configure-columns manager the loop runs over an empty array, leaving an empty
      // column collection.
      foreach (var currentProp in ConfigureColumnsManager?.Items.Where(p=>p.IsVisible) ?? Array.Empty<ICustomColumn>() )
      {
        ProvenanceColumnsCollection.Columns.Add(new ProvenanceColumn()
        {
          Header = currentProp.Name,
          ProvenancePropertyName = currentProp.Name,
          IsValueColumn = currentProp.IsValueColumn,
          IsReadOnly = currentProp.IsReadOnly,
          IsNullAllowed = currentProp.IsNullAllowed,
          Type = currentProp.Type ?? esriFieldType.esriFieldTypeString,
          DefaultValue = currentProp.DefaultValue
        });
      }
      ColumnsChanged?.Invoke(this, EventArgs.Empty);
      if (!_isApplyInProgress)
        await PendingEditsPrompt();
    }

    /// <summary>
    /// Whatever the user answers, the query limits are reset and the grid reloaded; when the view
    /// or page is hidden UpdateProvenanceDataGrid returns at once, so _refreshOnVisible defers the
    /// reload until it becomes visible.
    /// </summary>
    internal async override Task<bool> PendingEditsPrompt_Handler(bool forcedRefresh = false)
    {
      var retValue =  await _parent.DetailsPagePrompt(this,
        Properties.Resources.PendingChanges_Provenance, Properties.Resources.Provenance,
        responseWhenConceptMismatch: false);

      ResetQueryLimits();
      UpdateProvenanceDataGrid();
      if (!(Parent.KnowledgeGraphViewVM.IsVisible && IsVisible))
        _refreshOnVisible = true;
      return retValue;
    }

    /// <summary>
    /// A change in how domains are shown is handled as a forced pending-edits prompt, which reloads
    /// the grid.
    /// </summary>
    internal override async Task InvestigationEventAction_ShowDomainsUpdatedAsync(ShowDomainsUpdatedEventValueDataHolder sduevdh)
    {
      await PendingEditsPrompt(true);
    }

    /// <summary>
    /// Expects a two-item tuple of type name and property-info list; other payloads are ignored
    /// before the base handler runs.
    /// </summary>
    internal override async void InvestigationEventAction_PropertyInfosUpdated(InvestigationEventArgs args)
    {
      if (!(args.EventValue is ITuple valueHolder && valueHolder.Length == 2
        && valueHolder[0] is string dataModelTypeName
        && valueHolder[1] is List<CIMKnowledgeGraphTypePropertyInfo> list))
        return;

      // For the provenance type itself only the columns change; for any other type the rows are
      // reloaded on the UI thread, because rows can show values of properties of that type.
      if (string.Equals(dataModelTypeName, Parent.DataModelProvenanceTypeName))
      {
        var alwaysVisibleProperties = Utilities.ProvenanceHelper.GetAlwaysVisibleProperties(Parent);
        ProvenanceColumnsCollection = await Utilities.ProvenanceHelper.UpdateProvenanceColumnsCollectionAndConfigureColumnsManager(list, _dataConnection, ProvenanceColumnsCollection, alwaysVisibleProperties, ConfigureColumnsManager);
        UpdatePropertyVisiblityBanner();
        ColumnsChanged?.Invoke(this, EventArgs.Empty);
      }
      else
      {
        await Application.Current.Dispatcher.InvokeAsync(() =>
        {
          if (!(Parent.KnowledgeGraphViewVM.IsVisible && IsVisible))
            _refreshOnVisible = true;
          UpdateProvenanceDataGrid();
        });
      }
      base.InvestigationEventAction_PropertyInfosUpdated(args);
    }
    #endregion

    #region Finalizer
    /// <summary>
    /// Finalizer path: Dispose(false) skips unsubscribing events.
    /// </summary>
    ~ProvenanceDetailsPage()
    {
      Dispose(false);
    }
    #endregion
    #region Query Base methods
    /// <summary>
    /// Compares every index row with every row of the instance keyed by compareUniqueID and returns
    /// a flat matrix with k = i * C + j, where C is that instance's row count. Example: two index
    /// rows and three current rows give six entries, and index row 1 against current row 2 lands at
    /// 1 * 3 + 2 = 5. A pair matches only when label, property name, source, source name and source
    /// type are all equal; a match stores the current row in the helper's temporary aggregate array
    /// and gets diff flags, every other pair gets the _ignoreValueAggregation sentinel.
    /// </summary>
    internal override List<int> GetComparisonGrid(object compareUniqueID)
    {
      List<InstanceProvenance> tempInstanceProvenance_CurrentKey = _provenanceAggregationHelper.TempProvenanceMap[compareUniqueID];
      List<int> m_propDiffResult = new List<int>(new int[_provenanceAggregationHelper.IndexProvenances.Count * tempInstanceProvenance_CurrentKey.Count]);
      // These properties are left out of the per-column comparison below; they are covered by the
      // field checks above or are not meant to mark a column as differing.
      List<string> ignoreProperties = new List<string>()
      {
        Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source),
        Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceName),
        Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType),
        Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName),
        Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Comment),
        Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName)
      }; ;
      int i = 0;
      foreach (var indexProvRow in _provenanceAggregationHelper.IndexProvenances)
      {
        int j = 0;
        foreach (var currProvRow in tempInstanceProvenance_CurrentKey)
        {
          int k = i * tempInstanceProvenance_CurrentKey.Count + j;
          int flag = 0;
          var indexQrValue = indexProvRow.NamedObject.QrValue as QueryResultValue_EntityProvenance;
          var currQrValue = currProvRow.NamedObject.QrValue as QueryResultValue_EntityProvenance;
          // Each differing field sets its own bit: source 4, source name 2, source type 1, so a
          // pair differing only in source name scores 2.
          flag |= string.Equals(indexQrValue.Source, currQrValue.Source) ? 0b000 : 0b100;
          flag |= string.Equals(indexQrValue.SourceName, currQrValue.SourceName) ? 0b000 : 0b010;
          flag |= !string.Equals(indexQrValue.SourceType, currQrValue.SourceType) ? 0b001 : 0b000;
          // A different label or property name overrides the bits with 7, so such a pair never
          // counts as the same provenance.
          flag = (!string.Equals(indexQrValue.Label, currQrValue.Label) || !string.Equals(indexQrValue.PropertyName, currQrValue.PropertyName)) ? 0b111 : flag;
          // Every slot first gets an empty placeholder, so non-matching pairs still have an entry
          // in the temporary aggregate array.
          _provenanceAggregationHelper._tempAggregatedProvenanceInstances[k] = new InstanceProvenance();

          switch (flag)
          {
            case 0b000:
              m_propDiffResult[k] = (int)diffFlag.None;
              _provenanceAggregationHelper._tempAggregatedProvenanceInstances[k] = currProvRow;
              break;
            case 0b001: m_propDiffResult[k] = _ignoreValueAggregation; break;
            case 0b010: m_propDiffResult[k] = _ignoreValueAggregation; break;
            case 0b011: m_propDiffResult[k] = _ignoreValueAggregation; break;
            case 0b100: m_propDiffResult[k] = _ignoreValueAggregation; break;
            case 0b101: m_propDiffResult[k] = _ignoreValueAggregation; break;
            case 0b110: m_propDiffResult[k] = _ignoreValueAggregation; break;
            case 0b111: m_propDiffResult[k] = _ignoreValueAggregation; break;
          }

          // Only matched pairs reach this block: extra diff bits for property name and comment are
          // ORed in, and value columns are compared.
          if (m_propDiffResult[k] == (int)diffFlag.None)
          {
            if (!string.Equals(indexQrValue.PropertyName, currQrValue.PropertyName))
              m_propDiffResult[k] |= (int)diffFlag.Property;
            if (!string.Equals(indexQrValue.Comment, currQrValue.Comment))
              m_propDiffResult[k] |= (int)diffFlag.Comment;

            // Marks a column of the index row as differing when either side lacks the value or the
            // value strings differ; once marked, the column is skipped in later comparisons, so
            // the mark stays for the row.
            for (int l = 0; l < indexProvRow.Values.Count; l++)
            {
              if (ignoreProperties.Contains(indexProvRow.Values[l].Name) || indexProvRow.Values[l].IsDifferentAggregatedValue)
                continue;

              IDataHelper vIndex;
              IDataHelper vCurrent;
              if (!indexQrValue.Values.TryGetValue(indexProvRow.Values[l].Name, out vIndex) ||
                !currQrValue.Values.TryGetValue(indexProvRow.Values[l].Name, out vCurrent) ||
                !string.Equals(vIndex.ValueString, vCurrent.ValueString))
              {
                if (l < indexProvRow.Values.Count)
                  indexProvRow.Values[l].IsDifferentAggregatedValue = true;
              }
            } // End of Loop for checking values
          } // End of Aggregation and set DiffFlags result
          j++;
        }
        i++;
      }
      return m_propDiffResult;
    }

    /// <summary>
    /// Commits any row still in edit mode, under the row lock.
    /// </summary>
    internal void FinishEdits()
    {
      lock (_instanceProvenancesLock)
      {
        foreach (var p in InstanceProvenances.Where(p => p.IsEditing))
        {
          p.EndEdit();
        }
      }
    }

    /// <summary>
    /// result holds one entry per index row; a sentinel entry means that row had no match in some
    /// other instance, so it is dropped and a single "different" row is added instead. Other
    /// entries become HasDifferent... flags on the surviving rows.
    /// </summary>
    private void MatchTheResults(List<InstanceProvenance> indexProvenances, List<int> result, bool hasDifferentProvenanceCounts)
    {
      // Works on a copy so that dropping rows (setting them to null) leaves the caller's
      // IndexProvenances list intact.
      List<InstanceProvenance> m_provToRessult = new List<InstanceProvenance>(indexProvenances);

      for (int i = 0; i < indexProvenances.Count; i++)
      {
        // Every index row keeps the rows it matched in the other instances; delete and update
        // later act on those rows too.
        m_provToRessult[i].AggregatedProvenanceInstance = _provenanceAggregationHelper._aggregatedProvenanceInstance[i];
        if (result[i] == _ignoreValueAggregation)
        {
          m_provToRessult[i] = null;
          if (!hasDifferentProvenanceCounts)
            hasDifferentProvenanceCounts = true;
          continue;
        }

        // A surviving row stands for one provenance per selected instance, so it is always marked
        // as having different instance IDs.
        m_provToRessult[i].HasDifferentInstanceID = true;
        if ((result[i] & (int)diffFlag.Property) != 0)
          m_provToRessult[i].HasDifferentProperty = true;
        if ((result[i] & (int)diffFlag.Editor) != 0)
          m_provToRessult[i].HasDifferentEditor = true;
        if ((result[i] & (int)diffFlag.Creator) != 0)
          m_provToRessult[i].HasDifferentCreator = true;
        if ((result[i] & (int)diffFlag.EditDate) != 0)
          m_provToRessult[i].HasDifferentEditDate = true;
        if ((result[i] & (int)diffFlag.CreationDate) != 0)
          m_provToRessult[i].HasDifferentCreationDate = true;
        if ((result[i] & (int)diffFlag.Comment) != 0)
          m_provToRessult[i].HasDifferentComment = true;
      }

      // Dropped rows are null in the copy and removed here.
      _listToShow = m_provToRessult.FindAll(o => o != null);

      // The "different" row is built from the first index row's values, with the property name
      // column located by name.
      if (hasDifferentProvenanceCounts)
      {
        int indexForProperty = _provenanceAggregationHelper.IndexProvenances[0].Values
          .FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)));
        InstanceProvenance differentProvenanceRow = _provenanceAggregationHelper.AddDifferentProvenanceRow(
          this,
          CurrentInstanceProperties,
          _provenanceAggregationHelper.IndexProvenances[0].Values.ToList(),
          indexForProperty);
        differentProvenanceRow.Parent = this;
        _listToShow.Add(differentProvenanceRow);
      }
    }

    /// <summary>
    /// Called once per result row of any query this page started; the query reference list holds
    /// the query type at index 0 and, for property-value queries, the request holders and an entity
    /// flag at indexes 1 and 2. Null rows, unknown references and cancelled queries are ignored.
    /// </summary>
    public override void OnQueryCallback(int queryID, IGraphRow pGraphRow)
    {

      if (pGraphRow == null)
        return;

      var queryRefObj = _queryHelper.GetQueryRefObj(queryID) as List<object>;
      if (queryRefObj == null || queryRefObj.Count < 1)
        return;

      if (_queryHelper.IsQueryCancelled(queryID))
        return;

      QueryHelper.QueryType queryType = queryRefObj[0] is QueryHelper.QueryType ? (QueryHelper.QueryType)queryRefObj[0] : QueryHelper.QueryType.Unknown;

      switch (queryType)
      {
        // Both count queries store the count in the same field; a value that does not parse as a
        // number leaves it at 0, its value from the start of the load.
        case QueryHelper.QueryType.GetSelectedIdProvenanceCount:
        case QueryHelper.QueryType.GetDocumentReferencedByProvenanceCount:
          double totalCount = default;
          if (double.TryParse(pGraphRow[0].ToString(), out totalCount))
          {
            _totalAggregationProvenanceCount = totalCount;
          }
          break;

        case QueryHelper.QueryType.GetSelectedIdProvenance:
        case QueryHelper.QueryType.GetDocumentReferencedByProvenance:

          // Only entity values are handled; anything else returned by the provenance queries is
          // skipped.
          var graphObjectValue = (object)pGraphRow[0] as IGraphObjectValue;
          if(graphObjectValue is IGraphEntityValue geValueForProvenance)
          {
            var qrProvenance = QueryResultValue_EntityProvenance.GetOrCreateInstance(geValueForProvenance, null, _parent._qrm);

            // Domain information lets the provenance value show coded values as code or
            // description, depending on the view setting.
            var provDomainDict = _parent._qrm.DomainHelper.GetDomainInformation(_parent.DataModelProvenanceTypeName);
            qrProvenance.UpdateProvenanceProperties(geValueForProvenance, provDomainDict,
            _parent.KnowledgeGraphViewVM.ShowDomainCodeDescription);

            // The row limit counts rows of every instance already in the map; QueryLimit below 0
            // disables the limit, and aggregated loads and overridden limits are never cut.
            lock (_provenanceAggregationHelper.TempTripletMapLock)
            {
              int count = 0;
              _provenanceAggregationHelper.TempProvenanceMap.ForEach(x => count += x.Value.Count);

              // this is the query limit feature
              // only limit if override is off
              // only limit if this query is not an aggregation
              if ((!(OverrideQueryLimits)) &&
                (!(_isAaggregationResult)) &&
                (QueryLimit >= 0) && (count >= QueryLimit))
              {
                // If we aready have to much data: stop!
                QueryHasBeenLimited = true;
                // The row is discarded and QueryHasBeenLimited is set; later rows of the same
                // query hit this check again and are discarded as well.
                return;
              }

              // The instance id is the map key that groups rows by the instance they describe;
              // source type and source decide document handling below.
              var instanceId = graphObjectValue.QueryValue(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId));
              var sourceType = graphObjectValue.QueryValue(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType));
              var source = graphObjectValue.QueryValue(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source));
              var propertyName = graphObjectValue.QueryValue(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName));

              // A placeholder choice with only a name, not one of CurrentInstanceProperties, so
              // the row shows its stored property name.
              var selectProp = new InstancePropertyForProvenance() { Name = propertyName };

              graphObjectValue.GetAllWithDataType(out var propertyNames, out var propertyValues, out var dataTypes);
              // Rows read from the graph start clean and not new, which keeps them out of
              // HasDataEdits until the user edits them.
              InstanceProvenance instanceProvenance = new InstanceProvenance(this, CurrentInstanceProperties)
              {
                IsNewInstance = false,
                IsDirty = false,
                SelectedProperty = selectProp,
                CanBulkUpdate = true,
                NamedObject = new DetailsViewNamedObject(qrProvenance),
                Values = new List<ProvenanceProperty>()
              };

              if (_parent.GetProvenanceSourceTypeValue(sourceType) == ProvenanceSourceType.Document)
              {
                instanceProvenance.SelectedSourceType = ProvenanceSourceType.Document;
                // Document sources are collected so one GetDocumentEntities query can resolve
                // their names when the provenance query finishes.
                _documentIDs.Add(source);
              }

              List<ProvenanceProperty> temp = new List<ProvenanceProperty>();

              // Property names and types of the provenance type, passed to the value conversion
              // below; it is fetched again for every row.
              var ipgEntityPropNameType = DataModelHelper.GetProvenancePropertiesNameAndType(Parent.KnowledgeGraphViewVM.DataConnection);
              var provDomainInfo = _parent.KnowledgeGraphViewVM.QueryResultsManager.DomainHelper.GetDomainInformation(_parent.DataModelProvenanceTypeName);

              // First pass: every returned property that has a non-value column becomes a
              // ProvenanceProperty carrying that column's flags and default value; properties
              // without a column are dropped.
              for (int i = 0; i < propertyNames.Length; i++)
              {
                string name = propertyNames.GetValue(i).ToString();

                var col = Parent?.ProvenanceColumnsCollection?.Columns?.Where(p => !p.IsValueColumn && p.ProvenancePropertyName.Equals(name)).FirstOrDefault();
                if (col != null)
                {
                  DomainDataHolder mydh = provDomainInfo.TryGetValue(name, out DomainDataHolder pdh) ? pdh : null;

                  ProvenanceProperty provProp = new ProvenanceProperty()
                  {
                    Name = name,
                    Type = col.Type,
                    IsNullAllowed = col.IsNullAllowed,
                    IsReadOnly = col.IsReadOnly,
                    IsRequired = col.IsRequired,
                    IsSystemMaintained = col.IsSystemMaintained,
                    Parent = instanceProvenance,
                    BulkUpdateHelper = instanceProvenance,
                    DefaultValue = col.DefaultValue
                  };
                  if (provProp.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)))
                  {
                    var valStr = propertyValues.GetValue(i).ToString();
                    // The source type value is applied only when the behaviour lookup knows the
                    // string; otherwise the property keeps no value and SelectedSourceType is not
                    // set from it.
                    if (_parent.DataModelProvenanceSourceTypeValueBehaviourLookup?.Count > 0 &&
                          _parent.DataModelProvenanceSourceTypeValueBehaviourLookup.ContainsKey(valStr))
                    {
                      provProp.SilentUpdateValue(valStr);
                      instanceProvenance.SelectedSourceType =
                        _parent.DataModelProvenanceSourceTypeValueBehaviourLookup[valStr];
                    }
                  }
                  else if (provProp.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)))
                  {
                    // The source is always kept as a string, whatever column type was configured.
                    var valStr = propertyValues.GetValue(i).ToString();
                    provProp.SilentUpdateValue(valStr);
                    provProp.Type = esriFieldType.esriFieldTypeString;
                  }
                  else
                  {
                    var val = propertyValues.GetValue(i);
                    var gType = (esriGraphDataValueType)(dataTypes.GetValue(i));
                    // The conversion returns both value and field type; a null field type means
                    // the value is not applied and the property stays empty with the column type.
                    esriFieldType? dataTypeForValue = esriFieldType.esriFieldTypeString;
                    (val, dataTypeForValue) = Utilities.Get_Value_FieldType_FromValue(name, propertyValues.GetValue(i), gType, ipgEntityPropNameType);
                    if (dataTypeForValue != null)
                    {
                      provProp.SilentUpdateValue(val);
                      provProp.Type = dataTypeForValue.Value;
                    }
                  }
                  // Domain information is attached in every branch, so coded values display
                  // consistently.
                  provProp.DomainDataHolder = mydh;
                  provProp.ShowDomainCodeDescription = Parent.KnowledgeGraphViewVM.ShowDomainCodeDescription;

                  temp.Add(provProp);
                }
              }

              // Second pass: values are added in column order, so a row's Values line up with the
              // non-value columns; a column the query did not return gets its value and type from
              // the provenance result, or a null value and the column type.
              for (int i = 0; i < Parent.ProvenanceColumnsCollection.Columns.Count; i++)
              {
                if (!Parent.ProvenanceColumnsCollection.Columns[i].IsValueColumn)
                {
                  var index = temp.FindIndex(p => p.Name.Equals(Parent.ProvenanceColumnsCollection.Columns[i].ProvenancePropertyName));
                  if (index != -1)
                  {
                    instanceProvenance.Values.Add(temp[index]);
                  }
                  else
                  {
                    IDataHelper v = null;
                    if (qrProvenance.Values.ContainsKey(Parent.ProvenanceColumnsCollection.Columns[i].ProvenancePropertyName))
                      v = qrProvenance.Values[Parent.ProvenanceColumnsCollection.Columns[i].ProvenancePropertyName];

                    DomainDataHolder mydh = provDomainInfo.TryGetValue(Parent.ProvenanceColumnsCollection.Columns[i].ProvenancePropertyName, out DomainDataHolder pdh) ? pdh : null;


                    ProvenanceProperty p = new ProvenanceProperty() { Name = Parent.ProvenanceColumnsCollection.Columns[i].ProvenancePropertyName };
                    p.Type = v != null ? v.Type : Parent.ProvenanceColumnsCollection.Columns[i].Type;
                    p.IsNullAllowed = Parent.ProvenanceColumnsCollection.Columns[i].IsNullAllowed;
                    p.IsReadOnly = Parent.ProvenanceColumnsCollection.Columns[i].IsReadOnly;
                    p.IsRequired = Parent.ProvenanceColumnsCollection.Columns[i].IsRequired;
                    p.IsSystemMaintained = Parent.ProvenanceColumnsCollection.Columns[i].IsSystemMaintained;
                    p.Parent = instanceProvenance;
                    p.Value = v != null ? v.Value : null;
                    p.BulkUpdateHelper = instanceProvenance;
                    p.DomainDataHolder = mydh;
                    p.ShowDomainCodeDescription = Parent.KnowledgeGraphViewVM.ShowDomainCodeDescription;
                    p.DefaultValue = Parent.ProvenanceColumnsCollection.Columns[i].DefaultValue;
                    instanceProvenance.Values.Add(p);
                  }
                }
              }

              // Groups the row under its instance id; aggregation later compares these groups.
              if (_provenanceAggregationHelper.TempProvenanceMap.ContainsKey(instanceId))
              {
                _provenanceAggregationHelper.TempProvenanceMap[instanceId].Add(instanceProvenance);
              }
              else
              {
                _provenanceAggregationHelper.TempProvenanceMap[instanceId] = new List<InstanceProvenance>() { instanceProvenance };
              }
            }
          }
          break;
        case QueryHelper.QueryType.GetDocumentEntities:
          // Document entities are stored by ID so rows whose Source holds that ID can show the
          // document's display expression and icon.
          IGraphEntityValue entityValueForDocument = (object)pGraphRow[0] as IGraphEntityValue;
          if (entityValueForDocument != null)
          {
            QueryResultValue_EntityDocument qrDocument = QueryResultValue_EntityDocument.GetOrCreateInstance(entityValueForDocument, null, _parent._qrm);
            qrDocument.UpdateDocumentProperties(entityValueForDocument);
            _documentID_DisplayName[entityValueForDocument.ID] = new DetailsViewNamedObject(qrDocument);
          }
          break;
        case QueryHelper.QueryType.GetPropertyValuesForInstanceIDs:
          // A request without its holder list and entity flag is traced and ignored.
          if (!(queryRefObj.Count >= 3 && queryRefObj[1] is List<GetInstancePropertyValueDataHolder> getInstancePropertyValueDataHolder && queryRefObj[2] is bool isEntity))
          {
            Trace.TraceError("ProvenanceDetailsPage.OnQueryCallback: GetPropertyValuesForInstanceIDs: Invalid parameters.");
            return;
          }

          lock (_getPropertyValuesForInstanceIDsValuesLock)
          {
            // Storing is done by the helper under the dictionary lock, since OnQueryDone reads the
            // same dictionaries.
            Utilities.UpdateGetPropertyValuesForInstanceIDsValues(pGraphRow, getInstancePropertyValueDataHolder, isEntity, _dataConnection, _getPropertyValuesForInstanceIDsValues_entities, _getPropertyValuesForInstanceIDsValues_relationships);
          }
          break;
      }
    }

    /// <summary>
    /// Runs when the aggregation banner is accepted, or directly when the count is under the limit;
    /// it repeats the provenance query with a limit of -1 so every row is returned.
    /// </summary>
    private void YesCommandAction()
    {
      AggregationLimitMgr.ShowAggregationLimitBanner = false;
      // A single selected document viewed as ReferencedBy needs the referenced-by query; otherwise
      // the selected-id query runs, and only when ids exist.
      bool flg = SingleDocumentEntitySelected && SelectedProvenanceDocumentType == ProvenanceDocumentType.ReferencedBy;
      List<object> ids = GetSelectedIDs();
      List<string> visibleProps = TryGetVisiblePropertyList();
      if (flg)
      {
        GetSortInfoAndDomainsInfo(out ProvenanceSortInformation psi, out DomainDataHolder propDomain);
        _queryHelper.GetDocumentReferencedByProvenance(ids, -1, psi, propDomain);
      }
      else if (ids.Count != 0)
      {
        GetSortInfoAndDomainsInfo(out ProvenanceSortInformation psi, out DomainDataHolder propDomain);
        _queryHelper.GetSelectedIdProvenance(ids, _includeCache,
          -1, psi, visibleProps, propDomain);
      }
    }

    /// <summary>
    /// Returns the visible property names only when exactly one type is selected; any other case
    /// returns null and the query gets no visible-property list.
    /// </summary>
    private List<string> TryGetVisiblePropertyList()
    {
      var types = GetSelectedTypes();
      List<string> visibleProps = null;
      if (types?.Count == 1)
      {
        var p_type = _parent.KnowledgeGraphViewVM.PropertyInfos.TryGetValue(types.First(), out List<CIMKnowledgeGraphTypePropertyInfo> typPropInfo) ? typPropInfo : null;
        if (p_type != null)
        {
          visibleProps = p_type.Where(p => p.IsVisible).Select(p => p.PropertyName).ToList();
        }
      }

      return visibleProps;
    }

    /// <summary>
    /// Declining the banner ends the load without rows; Loaded is set so becoming visible does not
    /// start the same load again, and WasCancelled lets a later cache reload show only cached rows.
    /// </summary>
    private void NoCommandAction()
    {
      IsLoading = false;
      WasQueryCancelled = true;
      AggregationLimitMgr.ShowAggregationLimitBanner = false;
      AggregationLimitMgr.WasCancelled = true;
      Loaded = true;
    }

    /// <summary>
    /// Completes a query: cancelled or unknown queries only stop the busy state, others are popped
    /// from the helper and processed by type, and the busy and loaded flags are recomputed at the
    /// end.
    /// </summary>
    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
      if (_queryHelper.IsQueryCancelled(queryID))
      {
        IsLoading = false;
        return;
      }
      var queryRefObj = _queryHelper.GetQueryRefObj(queryID) as List<object>;
      if (queryRefObj == null || queryRefObj.Count < 1)
      {
        IsLoading = false;
        return;
      }
      // Popped only after its reference list was read, because the list carries the query type and
      // parameters used below.
      _queryHelper.PopQuery(queryID);

      var queryType = queryRefObj[0] is QueryHelper.QueryType ? (QueryHelper.QueryType)queryRefObj[0] : QueryHelper.QueryType.Unknown;
      switch (queryType)
      {
        // Query to complete:
        // Update the instance properties for the new instance view panel
        case QueryHelper.QueryType.GetPropertyValuesForInstanceIDs:
          // The same parameter check as in the callback; failure returns without updating
          // IsLoading.
          if (!(queryRefObj.Count >= 3 && queryRefObj[1] is List<GetInstancePropertyValueDataHolder> && queryRefObj[2] is bool requestForEntities))
          {
            Trace.TraceError("ProvenanceDetailsPage.OnQueryCallback: GetPropertyValuesForInstanceIDs: Invalid parameters.");
            return;
          }
          // Collects, under the map lock, each ordinary row's instance id, property name and the
          // instance ids of the rows it aggregates, so values can be compared without holding the
          // row lock.
          List<Tuple<string, string, List<string>>> idAndPropertyNameListAndRelatedIdListList = new List<Tuple<string, string, List<string>>>();
          lock (_provenanceAggregationHelper.TempTripletMapLock)
          {
            foreach (InstanceProvenance ip in InstanceProvenances.Where(p => !p.IsDifferentProvenanceRow))
            {
              var qrProv = ip?.NamedObject?.QrValue as QueryResultValue_EntityProvenance;
              if (qrProv != null)
              {
                List<string> aggregatedInstanceIDs = new List<string>();
                if (ip.AggregatedProvenanceInstance.Any())
                {
                  foreach (InstanceProvenance aip in ip.AggregatedProvenanceInstance)
                  {
                    if (aip.NamedObject.QrValue is QueryResultValue_EntityProvenance qrAgg)
                      aggregatedInstanceIDs.Add(qrAgg.InstanceId);
                  }
                }
                idAndPropertyNameListAndRelatedIdListList.Add(new Tuple<string, string, List<string>>(qrProv.InstanceId, qrProv.PropertyName, aggregatedInstanceIDs));
              }
            }
          }

          lock (_getPropertyValuesForInstanceIDsValuesLock)
          {
            foreach (var (id, propertyName, aggIdList) in idAndPropertyNameListAndRelatedIdListList)
            {
              // The row's value comes from its own instance; if any aggregated instance has
              // another value the row shows DifferentValues. Example: values A, A and B for three
              // instances give DifferentValues, while A, A and A give A.
              GetInstancePropertyValue(id, propertyName, out DataType ipSelectedDataType, out string ipValue);
  
              if (aggIdList.Any())
              {
                foreach (var aggID in aggIdList)
                {
                  GetInstancePropertyValue(aggID, propertyName, out var aggSelectedDataType, out var aggValue);
                  if (!string.Equals(ipValue, aggValue))
                  {
                    ipValue = Properties.Resources.DifferentValues;
                    break;
                  }
                }
              }

              lock (_provenanceAggregationHelper.TempTripletMapLock)
              {
                // Every ordinary row with the same instance id and property name gets the value
                // and its data type.
                foreach (InstanceProvenance ip in Utilities.Safe(InstanceProvenances.Where(i => { if (!(i.IsDifferentProvenanceRow) && i.NamedObject?.QrValue is QueryResultValue_EntityProvenance qrprov) { return string.Equals(qrprov.InstanceId, id) && string.Equals(qrprov.PropertyName, propertyName); } return false; })))
                {
                  if (ip != null)
                  {
                    ip.Value = ipValue;
                    ip.SelectedDataType = ipSelectedDataType;
                  }
                }
              }
            }
          }
          break;
        // When the count exceeds the aggregation limit the banner lets the user decide (not in
        // test mode); otherwise the full query starts at once through YesCommandAction.
        case QueryHelper.QueryType.GetSelectedIdProvenanceCount:
        case QueryHelper.QueryType.GetDocumentReferencedByProvenanceCount:
          if (_totalAggregationProvenanceCount > BackStageOptions.AggregationLimit &&
            !FrameworkApplication.TestMode)
          {
            AggregationLimitMgr.ShowAggregationBanner(
              ShowAggregationBannerType.Provenance, _totalAggregationProvenanceCount);
          }
          else
          {
            YesCommandAction();
          }
          break;
        // Referenced-by results are not aggregated: all rows of all instances are appended in map
        // order.
        case QueryHelper.QueryType.GetDocumentReferencedByProvenance:
          lock (_provenanceAggregationHelper.TempTripletMapLock)
          {
            foreach (var oneEntity in _provenanceAggregationHelper.TempProvenanceMap)
            {
              _listToShow.AddRange(oneEntity.Value);
            }
          }
          lock (_instanceProvenancesLock)
          {
            InstanceProvenances.Clear();
            // Clearing and then adding with a reset notification refreshes the grid once instead
            // of per row.
            InstanceProvenances.AddRange_FireReset(_listToShow, true);
          }
          NotifyPropertyChanged(() => TotalRowsCount);

          List<GetInstancePropertyValueDataHolder> getInstancePropertyValueDataHolderEntities = new List<GetInstancePropertyValueDataHolder>();
          List<GetInstancePropertyValueDataHolder> getInstancePropertyValueDataHolderRelationship = new List<GetInstancePropertyValueDataHolder>();
          // Type names of the data model decide whether a referenced instance is requested through
          // the entity or the relationship value query.
          List<string> dataModelEntityTypeNames = DataModelHelper.GetDataModelEntityTypeNames(Parent.KnowledgeGraphViewVM.DataConnection)?.ToList() ?? new List<string>();
          List<string> dataModelRelationshipTypeNames = DataModelHelper.GetDataModelRelationshipTypeNames(Parent.KnowledgeGraphViewVM.DataConnection)?.ToList() ?? new List<string>();

          // Only rows with a Document source type pass this filter, so in this branch both the
          // document display and the value requests cover those rows only.
          foreach (InstanceProvenance ip in InstanceProvenances.Where(p => p.SelectedSourceType.HasValue && p.SelectedSourceType.Value == ProvenanceSourceType.Document))
          {
            if (ip.SelectedSourceType.HasValue && ip.SelectedSourceType.Value == ProvenanceSourceType.Document &&
              _documentID_DisplayName.ContainsKey(ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value))
            {
              ip.SourceDisplayExpression = _documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value].DisplayExpressionValue;
              ip.SourceDisplayIcon = (_documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value].QrValue as QueryResultValue_EntityDocument)?.DisplayIcon;
              ip.DocumentNamedObject = _documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value];
            }

            var qrValProvenance = (ip.NamedObject.QrValue as QueryResultValue_EntityProvenance);
            string type = qrValProvenance.Label;
            string instanceID = qrValProvenance.InstanceId;
            string propertyName = qrValProvenance.PropertyName;
            if (dataModelEntityTypeNames.Contains(type))
            {
              // One request holder per type; the HashSets keep each id and property name once
              // within a type.
              if (!getInstancePropertyValueDataHolderEntities.Any(x => string.Equals(type, x.TypeName)))
                getInstancePropertyValueDataHolderEntities.Add(new GetInstancePropertyValueDataHolder() { TypeName = type, Ids = new HashSet<object>(), Properties = new HashSet<string>() });
              getInstancePropertyValueDataHolderEntities.First(x => string.Equals(type, x.TypeName)).Ids.Add(instanceID);
              getInstancePropertyValueDataHolderEntities.First(x => string.Equals(type, x.TypeName)).Properties.Add(propertyName);
            }
            else if (dataModelRelationshipTypeNames.Contains(type))
            {
              if (!getInstancePropertyValueDataHolderRelationship.Any(x => string.Equals(type, x.TypeName)))
                getInstancePropertyValueDataHolderRelationship.Add(new GetInstancePropertyValueDataHolder() { TypeName = type, Ids = new HashSet<object>(), Properties = new HashSet<string>() });
              getInstancePropertyValueDataHolderRelationship.First(x => string.Equals(type, x.TypeName)).Ids.Add(instanceID);
              getInstancePropertyValueDataHolderRelationship.First(x => string.Equals(type, x.TypeName)).Properties.Add(propertyName);
            }
          }

          // Values for entities and relationships are requested separately, with the flag telling
          // the callback which dictionary to fill.
          if (getInstancePropertyValueDataHolderEntities.Count != 0)
            _queryHelper.GetPropertyValuesForInstanceIDs(getInstancePropertyValueDataHolderEntities, true);

          if (getInstancePropertyValueDataHolderRelationship.Count != 0)
            _queryHelper.GetPropertyValuesForInstanceIDs(getInstancePropertyValueDataHolderRelationship, false);

          if (_documentIDs != null && _documentIDs.Any())
          {
            List<object> ids = new List<object>(_documentIDs);
            _queryHelper.GetDocumentEntities(ids, -1);
          }
          break;
        case QueryHelper.QueryType.GetSelectedIdProvenance:
          // The fourth entry of the reference list tells whether the query was started as a cache
          // reload.
          bool isCacheUsed = (queryRefObj.Count >= 4) && (queryType == QueryHelper.QueryType.GetSelectedIdProvenance) && (bool)(queryRefObj[3]);
          int count = GetSelectedCount();
          // When the map holds fewer instances than are selected, some instance has no provenance,
          // so no row is common to all; if any rows exist at all, only one "different" row is
          // shown. Example: three instances selected, rows found for two, map count 2 against 3.
          if (_provenanceAggregationHelper.TempProvenanceMap.Count != count)
          {
            if (_provenanceAggregationHelper.TempProvenanceMap.Values.Where(p => p.Count > 0).Any())
            {
              // Before any aggregation has run there are no index rows, so the "different" row is
              // built from the first instance that has a row with a property name value.
              if (_provenanceAggregationHelper.IndexProvenances == null)
              {
                foreach (var provRows in _provenanceAggregationHelper.TempProvenanceMap)
                {
                  if (provRows.Value.Any())
                  {
                    // find the first one with same txtProperty, if there is one
                    InstanceProvenance firstUniqueProvenanceRow =
                      provRows.Value.FirstOrDefault(ip => ip.Values.FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName))) != -1);
                    if (firstUniqueProvenanceRow != null)
                    {
                      int indexForProperty = firstUniqueProvenanceRow.Values.FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)));
                      InstanceProvenance differentProvenanceRow = _provenanceAggregationHelper.AddDifferentProvenanceRow(
                        this,
                        CurrentInstanceProperties,
                        firstUniqueProvenanceRow.Values.ToList(),
                        indexForProperty);
                      differentProvenanceRow.Parent = this;
                      _listToShow.Add(differentProvenanceRow);
                      break;
                    }
                  }
                }
              }
              else
              {
                int indexForProperty = _provenanceAggregationHelper.IndexProvenances[0].Values
                  .FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)));
                InstanceProvenance differentProvenanceRow = _provenanceAggregationHelper.AddDifferentProvenanceRow(
                  this,
                  CurrentInstanceProperties,
                  _provenanceAggregationHelper.IndexProvenances[0].Values.ToList(),
                  indexForProperty);
                differentProvenanceRow.Parent = this;
                _listToShow.Add(differentProvenanceRow);
              }
            }
          }
          else if (_provenanceAggregationHelper.TempProvenanceMap.Count == 1)
          {
            object key = _provenanceAggregationHelper.TempProvenanceMap.Keys.First();
            _listToShow = _provenanceAggregationHelper.TempProvenanceMap[key]; // since it's a reference
          }
          else if (_provenanceAggregationHelper.TempProvenanceMap.Count > 1)
          {
            // With several instances the one with the fewest rows becomes the index, because a row
            // common to all instances must appear in it; it is removed from the map so Aggregate
            // compares it only against the others. Example: instances with 4, 2 and 3 rows use the
            // 2-row instance as index.
            int minCount = int.MaxValue;
            object minKey = null;
            foreach (KeyValuePair<object, List<InstanceProvenance>> kvp in _provenanceAggregationHelper.TempProvenanceMap)
            {
              if (kvp.Value.Count < minCount)
              {
                minCount = kvp.Value.Count;
                minKey = kvp.Key;
              }
            }
            {
              var indexKey = minKey;
              _provenanceAggregationHelper.IndexProvenances = _provenanceAggregationHelper.TempProvenanceMap[indexKey];
              _provenanceAggregationHelper.TempProvenanceMap.Remove(indexKey);

              // about time we do some calculation
              {
                List<int> result = null;
                bool hasDiffProvCounts = _provenanceAggregationHelper.Aggregate(ref result);
                MatchTheResults(_provenanceAggregationHelper.IndexProvenances, result, hasDiffProvCounts);
              }
            }
          }
          List<GetInstancePropertyValueDataHolder> getInstancePropertyValueDataHolderEntities2 = new List<GetInstancePropertyValueDataHolder>();
          List<GetInstancePropertyValueDataHolder> getInstancePropertyValueDataHolderRelationship2 = new List<GetInstancePropertyValueDataHolder>();
          List<string> dataModelEntityTypeNames2 = DataModelHelper.GetDataModelEntityTypeNames(Parent.KnowledgeGraphViewVM.DataConnection)?.ToList() ?? new List<string>();
          List<string> dataModelRelationshipTypeNames2 = DataModelHelper.GetDataModelRelationshipTypeNames(Parent.KnowledgeGraphViewVM.DataConnection)?.ToList() ?? new List<string>();

          lock (_instanceProvenancesLock)
          {
            lock (_provenanceAggregationHelper.TempTripletMapLock)
            {
              InstanceProvenances.Clear();
              // AppliedQueryLimits of -1 shows every row; any other value keeps only that many,
              // and a longer staged list marks the query as limited.
              InstanceProvenances.AddRange_FireReset(
                AppliedQueryLimits == -1 ? _listToShow : _listToShow.Take(AppliedQueryLimits), true);
              if (_listToShow.Count > InstanceProvenances.Count)
                QueryHasBeenLimited = true;

              // A provenance requested from elsewhere is selected if it is among the loaded rows,
              // matched by ID text; otherwise a warning toast is shown. The request is cleared
              // either way.
              lock (SetSelectedProvenanceFromSourcelock)
              {
                if (SelectedProvenanceFromSource != null)
                {
                  InstanceProvenance selectedInstanceProvenance = InstanceProvenances.FirstOrDefault(x => x.NamedObject.ID.ToString().Equals(SelectedProvenanceFromSource.ID.ToString()));
                  if (selectedInstanceProvenance != null)
                  {
                    Parent.PaneMessageControlMgr.ClearPaneMessage();
                    UpdateSelection(new List<object>() { selectedInstanceProvenance }, SelectionOperation.NewSelection);
                  }
                  else
                  {
                    DetailsViewPageBase.ShowToastNotification(new ArcGIS.Desktop.Framework.Notification()
                    {
                      Title = Properties.Resources.ProvenanceRecordHiddenToastHeader,
                      Message = Properties.Resources.ProvenanceRecordMaybeHiddenMessage,
                      ImageSource = Utilities.GetImage("GenericWarning16"),
                      Severity = ArcGIS.Desktop.Framework.Notification.SeverityLevel.Warning,
                      HelpText = null,
                    });
                  }
                }
                SelectedProvenanceFromSource = null;
              }
            }

            // Per row: document display, value requests and placeholder text; an exception is
            // traced and only that row is skipped.
            foreach (InstanceProvenance ip in InstanceProvenances)
            {
              try
              {
                if (ip.SelectedSourceType.HasValue && ip.SelectedSourceType.Value == ProvenanceSourceType.Document &&
                  _documentID_DisplayName.ContainsKey(ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value))
                {
                  ip.SourceDisplayExpression = _documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value].DisplayExpressionValue;
                  ip.SourceDisplayIcon = (_documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value].QrValue as QueryResultValue_EntityDocument)?.DisplayIcon;
                  ip.DocumentNamedObject = _documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value];
                }

                // Value requests are made only for saved, ordinary rows without differing property
                // names; an aggregate row also requests the instance ids of the rows it stands
                // for, so the Value cell can be compared across them.
                if ((!ip.HasDifferentProperty) && (!ip.IsDifferentProvenanceRow) &&
                  (!ip.IsNewInstance) && (ip.NamedObject.QrValue is QueryResultValue_EntityProvenance qrValProvenance))
                {
                  string type = qrValProvenance.Label;
                  string instanceID = qrValProvenance.InstanceId;
                  string propertyName = qrValProvenance.PropertyName;
                  if (dataModelEntityTypeNames2.Contains(type))
                  {
                    if (!getInstancePropertyValueDataHolderEntities2.Any(x => string.Equals(type, x.TypeName)))
                      getInstancePropertyValueDataHolderEntities2.Add(new GetInstancePropertyValueDataHolder() { TypeName = type, Ids = new HashSet<object>(), Properties = new HashSet<string>() });
                    getInstancePropertyValueDataHolderEntities2.First(x => string.Equals(type, x.TypeName)).Ids.Add(instanceID);
                    getInstancePropertyValueDataHolderEntities2.First(x => string.Equals(type, x.TypeName)).Properties.Add(propertyName);
                    if (ip.AggregatedProvenanceInstance?.Any() == true)
                    {
                      foreach (var aggIp in ip.AggregatedProvenanceInstance)
                      {
                        if (aggIp.NamedObject.QrValue is QueryResultValue_EntityProvenance aggqrValProvenance)
                          getInstancePropertyValueDataHolderEntities2.First(x => string.Equals(type, x.TypeName)).Ids.Add(aggqrValProvenance.InstanceId);
                      }
                    }
                  }
                  else if (dataModelRelationshipTypeNames2.Contains(type))
                  {
                    if (!getInstancePropertyValueDataHolderRelationship2.Any(x => string.Equals(type, x.TypeName)))
                      getInstancePropertyValueDataHolderRelationship2.Add(new GetInstancePropertyValueDataHolder() { TypeName = type, Ids = new HashSet<object>(), Properties = new HashSet<string>() });
                    getInstancePropertyValueDataHolderRelationship2.First(x => string.Equals(type, x.TypeName)).Ids.Add(instanceID);
                    getInstancePropertyValueDataHolderRelationship2.First(x => string.Equals(type, x.TypeName)).Properties.Add(propertyName);
                    if (ip.AggregatedProvenanceInstance?.Any() == true)
                    {
                      foreach (var aggIp in ip.AggregatedProvenanceInstance)
                      {
                        if (aggIp.NamedObject.QrValue is QueryResultValue_EntityProvenance aggqrValProvenance)
                          getInstancePropertyValueDataHolderRelationship2.First(x => string.Equals(type, x.TypeName)).Ids.Add(aggqrValProvenance.InstanceId);
                      }
                    }
                  }
                }

                // A new row still showing the enter-value placeholder shows DifferentValues
                // instead.
                if (ip.IsNewInstance && string.Equals(ip.Value, Properties.Resources.PlaceholderText_EnterNewValue))
                  ip.Value = Properties.Resources.DifferentValues;
              }
              catch (Exception e)
              {
                Trace.WriteLine(e.Message);
              }
            }
          }

          // After a cache reload the cached new rows are added again, skipping any already
          // present, and the last one becomes NewItem.
          if (isCacheUsed) // only refresh on addnew cache logic
          {
            InstanceProvenance focusedProvenance = null;
            if (newProvenanceCache.Any())
            {
              lock (_instanceProvenancesLock)
              {
                focusedProvenance = newProvenanceCache.Last();
                foreach (var ip in newProvenanceCache)
                {
                  if (!InstanceProvenances.Contains(ip))
                    InstanceProvenances.Add(ip);
                }
              }
              if (focusedProvenance != null)
                NewItem = focusedProvenance;
            }
          }

          NotifyPropertyChanged(() => TotalRowsCount);

          // Now we get to query the missing source & provenance values
          if (_documentIDs != null && _documentIDs.Any())
          {
            List<object> ids = new List<object>(_documentIDs);
            _queryHelper.GetDocumentEntities(ids, -1);
          }
          // Now query the related instances to the provenance
          if (getInstancePropertyValueDataHolderEntities2.Count != 0)
            _queryHelper.GetPropertyValuesForInstanceIDs(getInstancePropertyValueDataHolderEntities2, true);

          if (getInstancePropertyValueDataHolderRelationship2.Count != 0)
            _queryHelper.GetPropertyValuesForInstanceIDs(getInstancePropertyValueDataHolderRelationship2, false);
          break;
        // Fills the document display of rows whose raw source type resolves to Document and whose
        // Source is a loaded document ID; any exception is traced and the rest of the rows stay
        // unchanged.
        case QueryHelper.QueryType.GetDocumentEntities:
          try
          {
            lock (_instanceProvenancesLock)
            {
              var provenancePropertyName_SourceType = Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType);
              foreach (InstanceProvenance ip in
                InstanceProvenances.Where(p => !p.IsDifferentProvenanceRow))
              {
                var sourceTypeValueRaw = ip.Values.Find(x => string.Equals(x.Name, provenancePropertyName_SourceType)).Value as string;
                if (!string.IsNullOrEmpty(sourceTypeValueRaw) && ip != null)
                {
                  var sourceTypeValue = ip.Parent?.Parent?.GetProvenanceSourceTypeValue(sourceTypeValueRaw);
                  if (sourceTypeValue == ProvenanceSourceType.Document
                    && _documentID_DisplayName.ContainsKey(ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value))
                  {
                    ip.DocumentNamedObject = _documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value];
                    ip.SourceDisplayExpression = _documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value].DisplayExpressionValue;
                    ip.SourceDisplayIcon = (_documentID_DisplayName[ip.Values.Find(x => x.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source))).Value].QrValue as QueryResultValue_EntityDocument)?.DisplayIcon;
                  }
                }
              }
            }
          }
          catch (Exception e)
          {
            Trace.WriteLine(e.Message);
          }
          break;
      }

      // IsLoading stays true while other queries of this page are still running; Loaded becomes
      // true only when nothing is pending and the aggregation banner is not waiting for an answer.
      IsLoading = _queryHelper.IsBusy();
      if (!IsLoading)
        Loaded = !AggregationLimitMgr.ShowAggregationLimitBanner;
    }

    /// <summary>
    /// The body is empty, so query errors change no page state here.
    /// </summary>
    public override void OnQueryError(int queryID, long errorCode, string errorMessage) { }

    #endregion Query Base methods

    #region ICommands
    /// <summary>
    /// Commands are created on first access and reused; each pairs an action with a CanExecute
    /// check below.
    /// </summary>
    public ICommand AddNewProvenanceCommand
    {
      get
      {
        if (_addNewProvenanceCommand == null)
        {
          _addNewProvenanceCommand = new RelayCommand(() =>
          {
            DoAddNewProvenanceCommand();
          }, CanDoAddNewProvenanceCommand);
        }

        return _addNewProvenanceCommand;
      }
    }

    /// <summary>
    /// Adding needs edit rights and at least one common property, because a new row must pick the
    /// property it describes.
    /// </summary>
    private bool CanDoAddNewProvenanceCommand()
    {
      return UserCanEdit &&
        (CurrentInstanceProperties != null && CurrentInstanceProperties.Any());
    }

    /// <summary>
    /// Open edits are committed first, then a new row is built from the columns, validated and
    /// added; NewItem is set through the dispatcher at Background priority, after higher-priority
    /// work such as layout of the added row.
    /// </summary>
    private void DoAddNewProvenanceCommand()
    {
      lock (_instanceProvenancesLock)
      {
        foreach (var p in InstanceProvenances.Where(p => p.IsEditing))
        {
          p.EndEdit();
        }
      }
      var tuple = CreateNewInstanceProvenanceAndValues();
      InstanceProvenance instanceProvenance = tuple.Item2;
      instanceProvenance.ValidateValues();
      instanceProvenance.CanBulkUpdate = true; // set as true so triggering INotifyDataErrorInfo error icons appears on the new instance row issues
      lock (_instanceProvenancesLock)
      {
        InstanceProvenances.Add(instanceProvenance);
      }
      NotifyPropertyChanged(() => TotalRowsCount);
      Application.Current.Dispatcher.Invoke(() => NewItem = instanceProvenance, System.Windows.Threading.DispatcherPriority.Background);
    }

    public ICommand DeleteProvenanceCommand
    {
      get
      {
        if (_deleteProvenanceCommand == null)
        {
          _deleteProvenanceCommand = new RelayCommand(async () =>
          {
            await DoDeleteProvenanceCommand();
          }, CanDoDeleteProvenanceCommand);
        }

        return _deleteProvenanceCommand;
      }
    }

    /// <summary>
    /// Deleting is refused when the selection includes the aggregate "different" row, which has no
    /// stored entity.
    /// </summary>
    private bool CanDoDeleteProvenanceCommand()
    {
      if (UserCanEdit && (SelectedProvenances != null && SelectedProvenances.Any()))
        return !(SelectedProvenances.Any(p => p.IsDifferentProvenanceRow));
      else
        return false;
    }

    /// <summary>
    /// Saved rows are deleted by object ID together with the rows they aggregate; new rows are only
    /// removed from the grid. Outside test mode the user confirms first, and any failure is traced
    /// and shown in a message box.
    /// </summary>
    private async Task DoDeleteProvenanceCommand()
    {
      if (SelectedProvenances.Any())
      {
        if (!FrameworkApplication.TestMode)
        {
          var res = ConfirmWithSaveEditsViewModel.ShowDialogWithoutSave(
            SelectedProvenances.Count == 1 ? Properties.Resources.DeleteProvenance : Properties.Resources.DeleteProvenances,
            SelectedProvenances.Count == 1 ? Properties.Resources.ProvenanceDeletePrompt : Properties.Resources.ProvenancesDeletePrompt,
            Properties.Resources.Delete, "");
          if (!res)
            return;
        }
        IsLoading = true;
        using (ProgressDialog progDlg = new ProgressDialog(Properties.Resources.Deleting, true))
        {
          try
          {
            // Checked again because the selection can change while the confirmation is open;
            // returning here still disposes the dialog and resets IsLoading in the finally block.
            if (!SelectedProvenances.Any())
              return;
            if (!FrameworkApplication.TestMode)
              progDlg.Show();

            List<long> ids = new List<long>();
            List<object> IDsToBeDeleted = new List<object>();
            bool dataRefreshRequired = false;
            foreach (InstanceProvenance provenance in SelectedProvenances.Where(p => !p.IsNewInstance))
            {
              long id = provenance.NamedObject.ObjectID;
              ids.Add(id);
              IDsToBeDeleted.Add(provenance.NamedObject.ID);
              if (provenance.AggregatedProvenanceInstance?.Any() == true)
              {
                foreach (var aggItem in provenance.AggregatedProvenanceInstance)
                {
                  ids.Add(aggItem.NamedObject.ObjectID);
                  IDsToBeDeleted.Add(aggItem.NamedObject.ID);
                }
              }
              dataRefreshRequired = true;
            }

            if (dataRefreshRequired)
            {
              TypedOIDs[] typedOIDs = new TypedOIDs[] {
                new TypedOIDs()
                {
                  typeName = _parent.DataModelProvenanceTypeName,
                  OIDs = ids.ToArray()
                }
              };
              IKnowledgeGraphEditingService kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
              // The deletion runs inside IgnoreDataUpdatedScope, and DataUpdated is raised
              // explicitly below with the deleted IDs.
              using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
              {
                await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => kgedit.DeleteTypedOIDs(
                Project.Current.ID,
                XmlUtil.ToXml(_dataConnection),
                Properties.Resources.Delete, typedOIDs, typedOIDs.Length));
              }
            }

            if (dataRefreshRequired)
            {
              // Invoking DataUpdated is needed (EVEN IF MERGED REFRESH IS DONE), because Deleting is causing a ghost INSERT above the InstanceProvenances grid above
              await KnowledgeGraphModule.DataUpdated(
                _dataConnection,
                null,
                null,
                new ERMTypedIDs(null, null, new Dictionary<string, List<object>> { { _parent.DataModelProvenanceTypeName, IDsToBeDeleted } }),
                null, null);
            }

            lock (_instanceProvenancesLock)
            {
              foreach (InstanceProvenance provenance in SelectedProvenances.Where(p => p.IsNewInstance))
              {
                if (provenance.IsNewInstance)
                {
                  InstanceProvenances.Remove(provenance);
                }
              }

              // Focus moves to the first cell, or is cleared when no rows remain.
              if (InstanceProvenances.Any())
                UpdateFocus(0, 0);
              else
                UpdateFocus(null, null);
              ClearSelection();
            }
            NotifyPropertyChanged(() => TotalRowsCount);
          }
          catch (Exception e)
          {
            Trace.WriteLine("DoDeleteProvenanceCommand failed - " + e.Message);
            if (!FrameworkApplication.TestMode)
              MessageBox.Show(Properties.Resources.EditFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message), Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          finally
          {
            IsLoading = false;
          }
        }
      }
    }

    public ICommand SelectPropertyCommand
    {
      get
      {
        if (_selectPropertyCommand == null)
        {
          _selectPropertyCommand = new RelayCommand(() =>
          {
            DoSelectPropertyCommand();
          }, CanDoSelectPropertyCommand);
        }

        return _selectPropertyCommand;
      }
    }
    /// <summary>
    /// Same rule as delete: choosing a property is not offered for the aggregate "different" row.
    /// </summary>
    private bool CanDoSelectPropertyCommand()
    {
      if (SelectedProvenances != null && SelectedProvenances.Any())
        return !(SelectedProvenances.Any(p => p.IsDifferentProvenanceRow));
      else
        return false;
    }

    private void DoSelectPropertyCommand()
    {
      KnowledgeGraphModule.SelectProperty(this);
    }

    public ICommand SelectProvenanceSourceCommand
    {
      get
      {
        if (_selectProvenanceSourceCommand == null)
        {
          _selectProvenanceSourceCommand = new RelayCommand(async () =>
          {
            await DoSelectProvenanceSourceCommand();
          }, CanDoSelectProvenanceSourceCommand);
        }

        return _selectProvenanceSourceCommand;
      }
    }

    private bool CanDoSelectProvenanceSourceCommand()
    {
      if (SelectedProvenances != null && SelectedProvenances.Any())
        return !(SelectedProvenances.Any(p => p.IsDifferentProvenanceRow));
      else
        return false;
    }

    /// <summary>
    /// The module receives a copy of the selection, so later selection changes do not alter its
    /// list.
    /// </summary>
    private Task DoSelectProvenanceSourceCommand()
    {
      return KnowledgeGraphModule.SelectProvenanceSource(_dataConnection, SelectedProvenances.ToList(), this);
    }

    internal override bool CanDoCancelEdits()
    {
      return HasEdits;
    }

    /// <summary>
    /// ForceCancel is set only around CancelEdit for rows that are editing or dirty; new rows are
    /// then removed with notifications suspended, remaining rows are reset, and focus is cleared
    /// when it points past the last row. Example: five rows, two new ones removed, final count 3;
    /// focus on row 4 is past index 2 and is cleared.
    /// </summary>
    internal override Task DoCancelEdits()
    {
      ClearSelection();
      foreach (InstanceProvenance provenance in InstanceProvenances)
      {
        if (provenance.IsEditing || provenance.IsDirty)
        {
          provenance.ForceCancel = true;
          provenance.CancelEdit();
          provenance.ForceCancel = false;
        }
      }

      List<InstanceProvenance> temp = new List<InstanceProvenance>();
      foreach (InstanceProvenance ip in InstanceProvenances)
      {
        if (ip.IsNewInstance)
        {
          temp.Add(ip);
        }
      }

      int finalCount = 0;
      // Notifications are suspended only around the removals, so the grid is not notified per
      // removed row; counts are announced right after.
      InstanceProvenances.IsNotificationSuspended = true;
      lock (_instanceProvenancesLock)
      {
        foreach (InstanceProvenance ip in temp)
        {
          InstanceProvenances.Remove(ip);
        }

        finalCount = InstanceProvenances.Count;
      }
      InstanceProvenances.IsNotificationSuspended = false;

      NotifyPropertyChanged("SelectedItemCount");
      NotifyPropertyChanged("TotalRowsCount");

      lock (_instanceProvenancesLock)
      {
        foreach (InstanceProvenance ip in InstanceProvenances)
        {
          ip.Reset();
        }
      }

      if (CurrentFocusIndex.Item1 > finalCount - 1)
        UpdateFocus(null, null);
      return Task.CompletedTask;
    }

    public ICommand ApplyEditsCommand
    {
      get
      {
        if (_applyEditsCommand == null)
        {
          _applyEditsCommand = new RelayCommand(async () =>
          {
            await DoApplyEdits();
          }, CanDoApplyEdits);
        }

        return _applyEditsCommand;
      }

    }

    /// <summary>
    /// Writes all edits in two phases, creation then updates, and returns an empty string on
    /// success or the exception message on failure. _isApplyInProgress keeps the data-update
    /// handlers from prompting about pending edits while this runs; every failure path clears it
    /// and IsLoading before returning.
    /// </summary>
    internal async override Task<string> DoApplyEdits()
    {
      _isApplyInProgress = true;
      IsLoading = true;
      lock (newProvenanceCacheLock)
      {
        newProvenanceCache.Clear();
      }

      using (ProgressDialog progDlg = new ProgressDialog(Properties.Resources.ApplyingChanges, true))
      {
        if (!FrameworkApplication.TestMode)
          progDlg.Show();

        // New provenance is created once per selected instance, grouped by type name.
        Dictionary<string, List<object>> oIDsToUpdate = GetSelectedIDsWIthTypeName();

        IKnowledgeGraphEditingService kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;
        List<InstanceProvenance> temp = new List<InstanceProvenance>();
        lock (_instanceProvenancesLock)
        {
          temp = InstanceProvenances.ToList();
        }

        bool doUpdate = false;
        // First send new Provenances to DB
        Dictionary<string, List<object>> typedIDs_newProvenance = new Dictionary<string, List<object>>();
        Dictionary<string, List<object>> typedIDs_updatedProvenance = new Dictionary<string, List<object>>();
        typedIDs_newProvenance[_parent.DataModelProvenanceTypeName] = new List<object>();
        typedIDs_updatedProvenance[_parent.DataModelProvenanceTypeName] = new List<object>();

        // Example: two selected instances and three new rows give six new entities in one
        // CreateNewEntities call.
        List<InstanceProvenance> newInstanceProvs_ToBeCreated = temp.Where(p => p.IsNewInstance).ToList();
        if (!newInstanceProvs_ToBeCreated.IsEmpty())
        {
          // propList is one flat list of property values for all entities, and
          // propCountPerEntityList holds how many of them belong to each entity in order.
          List<PropValue> propList = new List<PropValue>();
          List<int> propCountPerEntityList = new List<int>();
          doUpdate = true;

          try
          {
            foreach (KeyValuePair<string, List<object>> pair in oIDsToUpdate)
            {
              foreach (object item in pair.Value)
              {
                foreach (InstanceProvenance ip in newInstanceProvs_ToBeCreated)
                {
                  int count = propList.Count;
                  // The instance id and type name are always written: added here when the row has
                  // no such value, or taken over below when it has one.
                  if (ip.Values.FirstOrDefault(x => x.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId))) == null)
                  {
                    propList.Add(new PropValue()
                    {
                      propName = _parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId),
                      propValues = new object[] { item }
                    });
                  }
                  if (ip.Values.FirstOrDefault(x => x.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName))) == null)
                  {
                    propList.Add(new PropValue()
                    {
                      propName = _parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName),
                      propValues = new object[] { pair.Key }
                    });
                  }
                  // The row's own instance id and type name are replaced by the current instance
                  // and its type; the source type is sent as text; other editable properties send
                  // their value when dirty and their default otherwise; read-only properties are
                  // not sent.
                  foreach (ProvenanceProperty property in ip.Values)
                  {
                    if (property.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId)))
                    {
                      propList.Add(new PropValue()
                      {
                        propName = _parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId),
                        propValues = new object[] { item }
                      });
                    }
                    else if (property.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName)))
                    {
                      propList.Add(new PropValue()
                      {
                        propName = _parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName),
                        propValues = new object[] { pair.Key }
                      });
                    }
                    else if (property.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)))
                    {
                      propList.Add(new PropValue()
                      {
                        propName = property.Name,
                        propValues = new object[] { property.Value.ToString() }
                      });
                    }
                    else if (!property.IsReadOnly)
                    {
                      propList.Add(new PropValue()
                      {
                        propName = property.Name,
                        propValues = new object[] { property.IsDirty ? property.Value : property.DefaultValue }
                      });
                    }
                  }
                  // Number of values added for this entity, found as the growth of propList since
                  // the entity started.
                  propCountPerEntityList.Add(propList.Count - count);
                }
              }
            }
          }
          catch (Exception e)
          {
            if (!FrameworkApplication.TestMode)
              MessageBox.Show(Properties.Resources.EditFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message), Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);

            IsLoading = false;
            _isApplyInProgress = false;
            return e.Message;
          }

          try
          {
            // Timestamp-offset values are replaced on the QueuedTask before the call; the flag
            // tells the helper whether any value is a DateTimeOffset.
            object[] createdEnties = await QueuedTask.Run(() =>
            {
              PropValue[] propArray = propList.ToArray();
              var someValueIsAOffsetTimestamp = propArray.Any(
                p => p.propValues.Any(i => i is DateTimeOffset));
              Utilities.ReplaceTimestampOffsetValueWithComObject(propArray, someValueIsAOffsetTimestamp);
              kgedit.CreateNewEntities(
                Project.Current.ID,
                XmlUtil.ToXml(_dataConnection),
                Properties.Resources.EditOp_AddProvenance,
                _parent.DataModelProvenanceTypeName,
                propArray,
                propCountPerEntityList.ToArray(),
                out var ids);
              return ids;
            }
            );
            // The created IDs go into the new-provenance list passed to DataUpdated.
            typedIDs_newProvenance[_parent.DataModelProvenanceTypeName].AddRange(createdEnties);
          }
          catch (Exception e)
          {
            if (!FrameworkApplication.TestMode)
              MessageBox.Show(Properties.Resources.EditFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message), Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);

            IsLoading = false;
            _isApplyInProgress = false;
            return e.Message;
          }
        }

        // after that send any updates
        if (temp.Any(p => p.IsDirty && !p.IsNewInstance))
        {
          // there are Provenance updates to be sent.
          doUpdate = true;
          // Each dirty saved row is updated with one call covering its own entity and the entities
          // it aggregates, sending only the properties FindDifference reports.
          foreach (InstanceProvenance ip in temp.Where(p => p.IsDirty && !p.IsNewInstance && !p.IsDifferentProvenanceRow))
          {
            List<TypedOIDs> oIDsList = new List<TypedOIDs>();
            int count = 0;
            bool hasTimestampOffsetChange = false;
            List<long> provenanceOIDs = new List<long>() { ip.NamedObject.ObjectID };
            List<object> ids = new List<object>() { ip.NamedObject.ID };

            if (ip.AggregatedProvenanceInstance != null)
            {
              foreach (var aggIp in ip.AggregatedProvenanceInstance)
              {
                provenanceOIDs.Add(aggIp.NamedObject.ObjectID);
                ids.Add(aggIp.NamedObject.ID);
              }
            }

            oIDsList.Add(new TypedOIDs()
            {
              typeName = _parent.DataModelProvenanceTypeName,
              OIDs = provenanceOIDs.ToArray()
            });

            var differences = ip.FindDifference();
            if (differences.Any())
            {
              PropValue[] propertyValues = new PropValue[differences.Count];
              count = 0;
              foreach (ProvenanceProperty property in differences)
              {
                propertyValues[count].propName = property.Name;
                hasTimestampOffsetChange = hasTimestampOffsetChange || property.Type == esriFieldType.esriFieldTypeTimestampOffset;
                // The source type is sent as its value string, not as its value object.
                if (property.Name.Equals(_parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)))
                {
                  // Make an exception for this value - always set with ValueString
                  propertyValues[count].propValues = new object[] { property.ValueString };
                }
                else
                {
                  propertyValues[count].propValues = new object[] { property.Value };
                }
                count++;
              }
              try
              {
                using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
                {
                  TypedOIDs[] oIDsArray = oIDsList.ToArray();
                  await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                  {
                    Utilities.ReplaceTimestampOffsetValueWithComObject(propertyValues, hasTimestampOffsetChange);
                    kgedit.SetPropertyValues(
                        Project.Current.ID,
                        XmlUtil.ToXml(_dataConnection),
                        Properties.Resources.EditOp_UpdatePropValues,
                        oIDsArray,
                        oIDsArray.Length,
                        propertyValues,
                        propertyValues.Length);
                  });
                  // IDs of updated entities are collected for DataUpdated, and the loop moves to
                  // the next row.
                  typedIDs_updatedProvenance[_parent.DataModelProvenanceTypeName].AddRange(ids);
                  continue;
                }
              }
              catch (Exception e)
              {
                if (!FrameworkApplication.TestMode)
                  MessageBox.Show(Properties.Resources.EditFailed + (string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message), Properties.Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);

                IsLoading = false;
                _isApplyInProgress = false;
                return e.Message;
              }
            }
          }
        }

        // Invoke DataUpdated or Edit will not refresh/update the Table
        if (doUpdate)
        {
          var cimwsc = _dataConnection;
          await KnowledgeGraphModule.DataUpdated(
            cimwsc,
            new ERMTypedIDs(null, null, typedIDs_newProvenance.Any(x => x.Value.Any()) ? typedIDs_newProvenance : null),
            new ERMTypedIDs(null, null, typedIDs_updatedProvenance.Any(x => x.Value.Any()) ? typedIDs_updatedProvenance : null),
            null,
            null,
            null);
        }

        // Every row is reset after the write, and the apply flag is cleared under the row lock.
        lock (_instanceProvenancesLock)
        {
          foreach (InstanceProvenance ip in InstanceProvenances)
          {
            ip.Reset();
          }

          _isApplyInProgress = false;
        }
      }
      return string.Empty;
    }

    internal override bool CanDoApplyEdits()
    {
      // Applying needs edits, no validation errors on any row, and no visible save-edits control
      // in the view.
      return HasEdits && !HasError && !_parent.KnowledgeGraphViewVM.SaveEditsControlMgr.Visible;
    }

    /// <summary>
    /// Command invoked when desiring to configure columns.
    /// </summary>
    public ICommand ConfigureColumnsCommand
    {
      get
      {
        if (_configureColumnsCommand == null)
        {
          _configureColumnsCommand = new RelayCommand(DoConfigureColumnsCommand, CanDoConfigureColumnsCommand);
        }

        return _configureColumnsCommand;
      }
    }
    internal bool CanDoConfigureColumnsCommand()
    {
      return true;
    }

    /// <summary>
    /// Only a reported update raises ColumnsChanged; the hidden-properties banner is recomputed
    /// either way.
    /// </summary>
    internal async void DoConfigureColumnsCommand(object mvvmTestHelper)
    {
      var updated = await Utilities.TryUpdateProvenanceColumnsCollectionAndSavePropertyInfos(
        ConfigureColumnsManager,
        ProvenanceColumnsCollection,
        Parent.KnowledgeGraphViewVM,
        Parent.DataModelProvenanceTypeName, mvvmTestHelper);
      if (updated)
      {
        ColumnsChanged?.Invoke(this, EventArgs.Empty);
      }
      UpdatePropertyVisiblityBanner();
    }

    public ICommand ClearSelectionCommand
    {
      get
      {
        if (_clearSelectionCommand == null)
        {
          _clearSelectionCommand = new RelayCommand(() =>
          {
            DoClearSelectionCommand();
          }, CanDoClearSelection);
        }

        return _clearSelectionCommand;
      }
    }

    private bool CanDoClearSelection()
    {
      return SelectedProvenances != null && SelectedProvenances.Any();
    }

    private void DoClearSelectionCommand()
    {
      if (SelectedProvenances.Any())
        ClearSelection();
    }

    #endregion
    #region Commands logic

    /// <summary>
    /// Unless silent, unsaved edits or open edit mode lead to a yes/no prompt and No keeps
    /// everything; otherwise the selection is cleared and the grid reloads with reset limits, and
    /// any exception is only traced.
    /// </summary>
    internal override async Task Refresh(bool silent = false)
    {
      MessageBoxResult result;
      if (!silent)
        if (HasEdits || IsEditing)
        {
          result = MessageBox.Show(Properties.Resources.UnsavedChangesPrompt, Properties.Resources.Refresh, MessageBoxButton.YesNo, MessageBoxImage.Warning);
          if (result == MessageBoxResult.No)
            return;
        }
      try
      {
        SelectedProvenances.Clear();
        await QueuedTask.Run(() =>
        {
          ResetQueryLimits();
          UpdateProvenanceDataGrid();
        });
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
      }
    }
    #endregion Commands logic
    #region DetailsViewPage
    /// <summary>
    /// Exposes the parent's column lock, the lock CreateNewInstanceProvenanceAndValues takes while
    /// reading the columns.
    /// </summary>
    public object collectionLock
    {
      get { return Parent.columnsCollectionLock; }
    }

    /// <summary>
    /// Columns to show in the UI grid
    /// </summary>
    public ProvenanceColumnCollection ProvenanceColumnsCollection { get; set; }

    /// <summary>
    /// After the base handles the view-all request, the grid reloads on a QueuedTask.
    /// </summary>
    internal override async void DoViewAllResultsCmd()
    {
      base.DoViewAllResultsCmd();
      await QueuedTask.Run(() =>
      {
        UpdateProvenanceDataGrid();
      });
    }
    #endregion

    #region Misc

    public override bool IsEditing
    {
      get
      {
        bool hasIsEditing = false;
        lock (_instanceProvenancesLock)
        {
          // Pending edits count as editing even when no row is in edit mode.
          hasIsEditing = HasEdits ? true : InstanceProvenances?.Any (p => p.IsEditing) == true;
        }
        return hasIsEditing;
      }
    }

    /// <summary>
    /// Flag marking if DataGrid has provenance with IsDirty marked
    /// </summary>
    public override bool HasDataEdits
    {
      get
      {
        bool hasEdits = false;
        lock (_instanceProvenancesLock)
        {
          // A row counts as an edit when it is dirty or not yet saved.
          hasEdits = InstanceProvenances != null ? InstanceProvenances.Any(p => p.IsDirty || p.IsNewInstance) : false;
        }
        return hasEdits;
      }
    }

    /// <summary>
    /// Flag to mark if any of the Provenances has Raised Exception for Input Errors
    /// </summary>
    public bool HasError
    {
      get
      {
        bool errorFlag = false;
        lock (_instanceProvenancesLock)
        {
          errorFlag = InstanceProvenances != null ? InstanceProvenances.Any(p => p.HasErrors) : false;
        }
        return errorFlag;
      }
    }

    #endregion Misc

    #region Selection Related
    /// <summary>
    /// Once called all provenances in InstanceProvenances are selected. 
    /// All that are not while the process are considered selected
    /// </summary>
    public override void SelectAll()
    {
      // Runs on a QueuedTask that is not awaited, so the selection and count change after
      // SelectAll returns.
      QueuedTask.Run(() =>
      {
        lock (_instanceProvenancesLock)
        {
          foreach (InstanceProvenance instanceProvenance in InstanceProvenances)
          {
            instanceProvenance.IsSelected = true;

            if (!SelectedProvenances.Contains(instanceProvenance))
              SelectedProvenances.Add(instanceProvenance);
          }
          UpdateSelectionRelatedStates();
        }
        NotifyPropertyChanged("SelectedItemCount");
      }).ConfigureAwait(false);
    }

    /// <summary>
    /// This function is called at the end of the Selection events to update the states of applicable provenance commands
    /// </summary>
    private void UpdateSelectionRelatedStates()
    {
      // Sets pane states for the provenance commands; when the selection holds the aggregate row
      // nothing is changed. Opening the source is disabled for a single document viewed as
      // ReferencedBy, for multiple rows, and for a string source without a hyperlink.
      if (SelectedProvenances.Any())
      {
        if (!SelectedProvenances.Any(p => p.IsDifferentProvenanceRow))
        {
          if ((SingleDocumentEntitySelected && SelectedProvenanceDocumentType == ProvenanceDocumentType.ReferencedBy)
            || SelectedProvenances.Count > 1 || (SelectedProvenances.First().SelectedSourceType == ProvenanceSourceType.String
            && !SelectedProvenances.First().HasHyperlink))
            FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(KnowledgeGraphConstants.CanOpenProvenanceSource);
          else
            FrameworkApplication.Panes?.ActivePane?.State?.Activate(KnowledgeGraphConstants.CanOpenProvenanceSource);

          FrameworkApplication.Panes?.ActivePane?.State?.Activate(KnowledgeGraphConstants.CanSelectProvenanceProperty);
          FrameworkApplication.Panes?.ActivePane?.State?.Activate(KnowledgeGraphConstants.CanSelectProvenanceSource);
        }
      }
      else
      {
        FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(KnowledgeGraphConstants.CanOpenProvenanceSource);
        FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(KnowledgeGraphConstants.CanSelectProvenanceProperty);
        FrameworkApplication.Panes?.ActivePane?.State?.Deactivate(KnowledgeGraphConstants.CanSelectProvenanceSource);
      }
    }

    /// <summary>
    /// Once called all provenances in InstanceProvenances are unselected. 
    /// </summary>
    public override void ClearSelection()
    {
      // Clears every row's selected flag and the selection list under the row lock, then updates
      // the pane states, on an unawaited QueuedTask.
      QueuedTask.Run(() =>
      {
        lock (_instanceProvenancesLock)
        {
          foreach (InstanceProvenance instanceProvenance in InstanceProvenances)
          {
            instanceProvenance.IsSelected = false;
          }
          SelectedProvenances.Clear();
          UpdateSelectionRelatedStates();
        }
        NotifyPropertyChanged("SelectedItemCount");
      }).ConfigureAwait(false);
    }

    /// <summary>
    /// Once called given provenances are selected based on the operation type. 
    /// </summary>
    public override void UpdateSelection(List<object> selection, SelectionOperation selectionOperation)
    {
      // NewSelection first clears all selected flags under the row lock; adding then skips rows
      // already selected, and RemoveSelection takes the given rows out.
      QueuedTask.Run(() =>
      {
        lock (_instanceProvenancesLock)
        {
          if (selectionOperation == SelectionOperation.NewSelection)
          {
            foreach (InstanceProvenance instanceProvenance in InstanceProvenances)
            {
              instanceProvenance.IsSelected = false;
            }
            SelectedProvenances.Clear();
          }
        }

        foreach (var p in selection.OfType<InstanceProvenance>())
        {
          p.IsSelected = (selectionOperation != SelectionOperation.RemoveSelection);

          if (selectionOperation != SelectionOperation.RemoveSelection)
          {
            if (!SelectedProvenances.Contains(p))
              SelectedProvenances.Add(p);
          }
          else
          {
            SelectedProvenances.Remove(p);
          }
        }

        UpdateSelectionRelatedStates();
        NotifyPropertyChanged("SelectedItemCount");
      }).ConfigureAwait(false);
    }

    /// <summary>
    /// Only stores the request; it takes effect when the next GetSelectedIdProvenance query
    /// completes.
    /// </summary>
    internal void SetSelectedProvenanceFromSource(QueryResultValue_NamedObject provenaceToSelect)
    {
      lock (SetSelectedProvenanceFromSourcelock)
      {
        SelectedProvenanceFromSource = provenaceToSelect;
      }
    }
    #endregion

    #region cell navigation

    /// <summary>
    /// Method to set the focus when the user presses the shift + tab keys
    /// </summary>
    public override void MoveBackward(ArcGIS.Desktop.Internal.Framework.Controls.EditSafeDataGrid dataGrid, ref int newRow, ref int newColumn, int lastColumn, ref bool changeCursor, int currentCursorColumn, int currentCursorRow)
    {
      // Shift+Tab: nothing moves from the top-left cell; otherwise the target is the previous
      // editable column of this row, or of the row above when the cursor is in column 0.
      if (currentCursorRow == 0 && currentCursorColumn == 0)
        return;

      if (currentCursorRow == 0 && currentCursorColumn != 0)
      {
        if (dataGrid.DataContext is ProvenanceDetailsPage provenanceDetailsPage)
        {
          newRow = currentCursorRow;
          (newRow, newColumn) = PreviousEditableColumn(dataGrid, newRow, lastColumn, currentCursorColumn, currentCursorColumn == 0);
          changeCursor = true;
          return;
        }
        if (dataGrid.Items[currentCursorRow] is INewInstanceHelper item)
        {
          {
            if (item.IsNewInstance)
            {
              newRow = currentCursorRow;
              newColumn = currentCursorColumn - 1;
              changeCursor = true;
              return;
            }
          }
        }
      }
      else
      {
        if (currentCursorColumn == 0)
        {
          newRow = currentCursorRow - 1;
          (newRow, newColumn) = PreviousEditableColumn(dataGrid, newRow, lastColumn, currentCursorColumn, currentCursorColumn == 0);
          changeCursor = true;
          return;
        }
        else
        {
          if (dataGrid.DataContext is ProvenanceDetailsPage provenanceDetailsPage)
          {
            newRow = currentCursorRow;
            (newRow, newColumn) = PreviousEditableColumn(dataGrid, newRow, lastColumn, currentCursorColumn, currentCursorColumn == 0);
            changeCursor = true;
            return;
          }
          else if (dataGrid.Items[currentCursorRow] is INewInstanceHelper item && item.IsNewInstance)
          {
            newRow = currentCursorRow;
            (newRow, newColumn) = PreviousEditableColumn(dataGrid, newRow, lastColumn, currentCursorColumn, currentCursorColumn == 0);
            changeCursor = true;
            return;
          }
          else
          {
            newRow = currentCursorRow - 1;
            newColumn = lastColumn;
            changeCursor = true;
          }
        }
      }
    }

    /// <summary>
    /// Scans leftward for a column that is not read-only, starting at lastColumn when isFirstColumn
    /// is set; if this row has none, it moves up one row and scans from lastColumn, falling back to
    /// column 0. noneditableColumn holds the index found, or -1. Example: columns read-only,
    /// editable, read-only, read-only and the cursor in column 3 scan 2 and then 1, giving column
    /// 1.
    /// </summary>
    private static (int newRow, int newColumn) PreviousEditableColumn(EditSafeDataGrid dataGrid, int newRow, int lastColumn, int currentCursorColumn, bool isFirstColumn)
    {
      int newColumn = 0;
      if (dataGrid.DataContext is ProvenanceDetailsPage provenanceDetailsPage)
      {
        int noneditableColumn = -1;
        // find next / previous editable column
        for (int i = isFirstColumn ? lastColumn : currentCursorColumn - 1; i >= 0; i--)
        {
          if (!((dataGrid.Columns[i] as DataGridTemplateColumn).IsReadOnly))
          {
            noneditableColumn = i;
            break;
          }
        }

        if (noneditableColumn != -1)
        {
          newColumn = noneditableColumn;
        }
        else
        {
          // When no row is above, newRow comes back as -1 with column 0.
          newRow = newRow - 1;
          if (newRow >= 0)
          {
            for (int i = lastColumn; i >= 0; i--)
            {
              if (!((dataGrid.Columns[i] as DataGridTemplateColumn).IsReadOnly))
              {
                noneditableColumn = i;
                break;
              }
            }
            if (noneditableColumn != -1)
            {
              newColumn = noneditableColumn;
            }
            else
            {
              newColumn = 0;
            }
          }
        }
      }
      else
      {
        // Without this page as the grid's data context, the previous column is taken as is, with
        // no read-only check.
        newColumn = isFirstColumn ? lastColumn : currentCursorColumn - 1;
      }

      return (newRow, newColumn);
    }

    /// <summary>
    ///  Method to set the focus when the user presses the tab key
    /// </summary>
    public override void MoveToNextEditableColumn(
      EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn,
      int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
    {
      // Tab: from the last column it goes to the first editable column of the next row; otherwise
      // to the next editable column to the right, then the first editable column of the next row.
      // Example: from column 1 with column 2 read-only and column 3 editable, the target is column
      // 3 of the same row.
      if (currentCursorColumn == lastColumn)
      {
        newRow = currentCursorRow + 1;
        changeCursor = true;
        // find next editable column
        int noneditableColumn = -1;
        for (int i = 0; i < dataGrid.Columns.Count; i++)
        {
          if (!((dataGrid.Columns[i] as DataGridTemplateColumn).IsReadOnly))
          {
            noneditableColumn = i;
            break;
          }
        }

        if (noneditableColumn != -1)
        {
          newColumn = noneditableColumn;
          return;
        }
        else
        {
          newColumn = 0;
          return;
        }
      }
      else
      {
        newRow = currentCursorRow;
        changeCursor = true;
        // find next editable column
        int noneditableColumn = -1;
        for (int i = currentCursorColumn + 1; i < dataGrid.Columns.Count; i++)
        {
          if (!((dataGrid.Columns[i] as DataGridTemplateColumn).IsReadOnly))
          {
            noneditableColumn = i;
            break;
          }
        }

        if (noneditableColumn != -1)
        {
          newColumn = noneditableColumn;
          return;
        }
        else
        {
          newRow = currentCursorRow + 1;
          noneditableColumn = -1;
          for (int i = 0; i < dataGrid.Columns.Count; i++)
          {
            if (!((dataGrid.Columns[i] as DataGridTemplateColumn).IsReadOnly))
            {
              noneditableColumn = i;
              break;
            }
          }
          if (noneditableColumn != -1)
          {
            newColumn = noneditableColumn;
            return;
          }
        }
      }
      newColumn = -1; // will invoke for loop over the next rows until an editable column is found
    }

    /// <summary>
    /// Method to set the focus to the next editable column in the last row
    /// </summary>
    public override void MoveToNextEditableColumnInLastRow(
      EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn,
      int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
    {
      // In the last row the cursor never leaves the row: with no editable column to the right it
      // goes to lastColumn.
      newRow = currentCursorRow;
      // find next editable column
      int noneditableColumn = -1;
      for (int i = currentCursorColumn + 1; i < dataGrid.Columns.Count; i++)
      {
        if (!((dataGrid.Columns[i] as DataGridTemplateColumn).IsReadOnly))
        {
          noneditableColumn = i;
          break;
        }
      }

      if (noneditableColumn != -1)
      {
        newColumn = noneditableColumn;
        changeCursor = true;
        return;
      }
      else
      {
        newColumn = lastColumn;
        changeCursor = true;
      }
    }
    #endregion

    public override int SelectedItemCount
    {
      get
      {
        // Counts the selected rows, 0 when no selection list exists.
        return SelectedProvenances?.Count ?? 0;
      }
    }

    public override int TotalRowsCount
    {
      get
      {
        return GetInstanceProvenancesCount();
      }
    }

    private int GetInstanceProvenancesCount()
    {
      int count = 0;
      lock (_instanceProvenancesLock)
      {
        count = InstanceProvenances.Count;
      }
      return count;
    }

    /// <summary>
    /// Hitting the selection limit reloads the grid just like a normal selection change.
    /// </summary>
    protected override void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      SelectedItemsInViewChangedEventHandler(sender, selectedItemsInView);
    }

    /// <summary>
    /// Handles Selection Change event 
    ///   and refreshes the provenance grid for the new selection
    /// </summary>
    protected async override void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      // Selections flagged as provenance source type selections do not reload this page.
      if (selectedItemsInView == null || selectedItemsInView.IsProvenanceSourceTypeSelected)
        return;
      await Prep(selectedItemsInView);
      return;
    }

    /// <summary>
    /// Stores the selection, resets focus and selection indexes, recomputes the common properties
    /// and the single-document flag, then reloads on a QueuedTask with reset limits.
    /// </summary>
    private async Task Prep(SelectionChangedInViewEventArgs selectedItemsInView)
    {
      CurrentSelectionIndex = (null, null);
      CurrentFocusIndex = (null, null);
      _selectedItemsInView = selectedItemsInView;

      SingleDocumentEntitySelected = false;
      IsLoading = true;
      CurrentInstanceProperties = GetInstancePropertyForProvenance(
        await Utilities.ExtractCommonProperties(_selectedItemsInView, _dataConnection));

      // SingleDocumentEntitySelected becomes true only when there are no relationships and no
      // provenance source types, exactly one entity type equal to the document type, and exactly
      // one ID of it.
      if (selectedItemsInView != null && !selectedItemsInView.RelationshipsSelected.Any() &&
        !selectedItemsInView.ProvenanceSourceTypeSelected.Any())
      {
        if (selectedItemsInView?.EntitiesSelected?.Count == 1)
          if (selectedItemsInView.EntitiesSelected.First().Key.Equals(_parent.DataModelDocumentTypeName))
            if (selectedItemsInView.EntitiesSelected.First().Value.Count == 1)
              SingleDocumentEntitySelected = true;
      }

      SelectedProvenances.Clear();

      // Loaded stays false until the reload completes, so a view that becomes visible before then
      // starts the load again.
      Loaded = false;

      await QueuedTask.Run(() =>
      {
        ResetQueryLimits();
        UpdateProvenanceDataGrid();
      });
    }

    internal override void VisibilityChanged()
    {
      if (IsVisible)
      {
        // A page becoming visible reloads when it never loaded or a refresh was deferred while
        // hidden.
        if (!Loaded || _refreshOnVisible)
        {
          _refreshOnVisible = false;
          UpdateProvenanceDataGrid();
        }
      }
    }

    internal override void KnowledgeGraphViewVM_IsVisibleChanged(object sender, IsVisibleChangedArgs e)
    {
      // Only this view's own visibility events count, and only when it becomes visible.
      if (e.InstanceID != _parent.KnowledgeGraphViewVM.InstanceID || !e.IsVisible)
        return;

      if (!Loaded || _refreshOnVisible)
      {
        // The deferred-refresh flag is cleared only when the page is visible too, because the
        // reload returns early otherwise.
        if (IsVisible)
          _refreshOnVisible = false;
        UpdateProvenanceDataGrid();
      }
    }

    /// <summary>
    /// Updates instanceProvenances collection
    ///   then updates the UI
    ///   then queries for more information with the query API
    /// </summary>
    private async void UpdateProvenanceDataGrid(bool includeCache = false, bool isMaximumInstanceMultiSelectionHit = false)
    {
      if (!(Parent.KnowledgeGraphViewVM.IsVisible && IsVisible && Parent.IsProvenanceSupported))
      {
        if (IsLoading)
          IsLoading = false;
        return;
      }
      IsLoading = true;
      _listToShow = new List<InstanceProvenance>();
      _documentIDs = new HashSet<string>();
      _documentID_DisplayName = new Dictionary<object, DetailsViewNamedObject>();
      _queryHelper.CancelAllQueries();
      Parent.PaneMessageControlMgr.ClearPaneMessage();
      var propertyInfoList = Parent.KnowledgeGraphViewVM.PropertyInfos.TryGetValue(Parent.DataModelProvenanceTypeName, out List<CIMKnowledgeGraphTypePropertyInfo> pi) ? pi : null;
      var alwaysVisibleProperties = Utilities.ProvenanceHelper.GetAlwaysVisibleProperties(Parent);

      var itemsResult = await Utilities.ProvenanceHelper.UpdateProvenanceColumnsCollectionAndConfigureColumnsManager(
        propertyInfoList, _dataConnection, ProvenanceColumnsCollection, alwaysVisibleProperties, ConfigureColumnsManager);
      ProvenanceColumnsCollection = itemsResult;
      // Column listeners are notified on the UI thread, since this method may run on a QueuedTask.
      await Utilities.ThreadHelper.RunOnUIThread(() => ColumnsChanged?.Invoke(this, EventArgs.Empty));
      ClearSelection();

      lock (_instanceProvenancesLock)
      {
        InstanceProvenances.Clear();
      }
      NotifyPropertyChanged(() => TotalRowsCount);

      // Without a stored selection the grid stays empty.
      if (_selectedItemsInView == null)
      {
        IsLoading = false;
        return;
      }

      _documentIDs.Clear();
      _totalAggregationProvenanceCount = 0;
      AggregationLimitMgr.ShowAggregationLimitBanner = false;
      WasQueryCancelled = false;
      _isAaggregationResult = false;
      _includeCache = includeCache;

      // A fresh map per load, created under the map lock, so rows from earlier loads cannot mix
      // into the aggregation.
      lock (_provenanceAggregationHelper.TempTripletMapLock)
      {
        _provenanceAggregationHelper.TempProvenanceMap = new Dictionary<object, List<InstanceProvenance>>();
      }

      bool flg = SingleDocumentEntitySelected && SelectedProvenanceDocumentType == ProvenanceDocumentType.ReferencedBy;
      List<object> ids = GetSelectedIDs();
      List<string> visibleProps = TryGetVisiblePropertyList();

      // A cache reload after the aggregation banner was declined shows only the cached new rows,
      // focusing the last one, and marks the load as done.
      if (includeCache && AggregationLimitMgr.WasCancelled)
      {
        WasQueryCancelled = true;
        InstanceProvenance focusedProvenance = null;
        if (newProvenanceCache.Any())
        {
          lock (_instanceProvenancesLock)
          {
            focusedProvenance = newProvenanceCache.Last();
            foreach (var ip in newProvenanceCache)
            {
              if (!InstanceProvenances.Contains(ip))
                InstanceProvenances.Add(ip);
            }
          }
          if (focusedProvenance != null)
            Application.Current.Dispatcher.Invoke(() => NewItem = focusedProvenance, DispatcherPriority.Background);
        }
        NotifyPropertyChanged(() => TotalRowsCount);

        IsLoading = false;
        Loaded = true;
      }

      // Several ids first run a count query, whose completion applies the aggregation limit; cache
      // reloads skip the count and go straight to the provenance query.
      if (ids?.Count > 1 && !includeCache)
      {
        _isAaggregationResult = true;
        if (flg)
        {
          _queryHelper.GetDocumentReferencedByProvenanceCount(ids);
        }
        else
        {
          _queryHelper.GetSelectedIdProvenanceCount(ids, visibleProps);
        }
      }
      else if (SingleDocumentEntitySelected && SelectedProvenanceDocumentType == ProvenanceDocumentType.ReferencedBy)
      {
        GetSortInfoAndDomainsInfo(out ProvenanceSortInformation psi, out DomainDataHolder propDomain);
        _queryHelper.GetDocumentReferencedByProvenance(ids, AppliedQueryLimits, psi, propDomain);
      }
      else if (ids.Any())
      {
        GetSortInfoAndDomainsInfo(out ProvenanceSortInformation psi, out DomainDataHolder propDomain);
        _queryHelper.GetSelectedIdProvenance(ids, includeCache,
          AppliedQueryLimits, psi, visibleProps, propDomain);
      }
    }

    /// <summary>
    /// Test mode uses the stored test sort; the domain of the sort property is looked up in the
    /// provenance domains and is null when there is no sort or no domain.
    /// </summary>
    private void GetSortInfoAndDomainsInfo(out ProvenanceSortInformation psi, out DomainDataHolder propDomain)
    {
      psi = FrameworkApplication.TestMode ? mvvmTestHelper : GetProvenanceSortInformation(previousSortDescription);

      var myDic = _parent.KnowledgeGraphViewVM.QueryResultsManager.DomainHelper.GetDomainInformation(_parent.DataModelProvenanceTypeName);
      propDomain = psi == null ? null : myDic.TryGetValue(psi.SortPropertyName, out DomainDataHolder vDict) ? vDict : null;
    }

    /// <summary>
    /// Converts the grid sort to the query's form, returning null when no column is sorted.
    /// </summary>
    private ProvenanceSortInformation GetProvenanceSortInformation(SortInformation sortDescription)
    {
      if (sortDescription == null || sortDescription.SortDirection == null)
        return null;

      return new ProvenanceSortInformation()
      {
        SortDirection = sortDescription.SortDirection.Value,
        SortPropertyName = sortDescription.SortColumnName
      };
    }

    #region Bulk Updae and Add Prov from Property
    /// <summary>
    /// Selects the rows whose chosen property name is among the given properties, after clearing
    /// the current selection.
    /// </summary>
    internal void SelectProvenanceOfProperties(BulkObservableCollection<InstanceProperty> p, List<ProvenanceProperty> val)
    {
      ClearSelection();
      var names = p.Select(x => x.Name);
      var itemsToSelect = InstanceProvenances.Where(q => names.Contains(q.SelectedProperty?.Name));
      UpdateSelection(itemsToSelect.ToList<object>(), SelectionOperation.AddSelection);
    }

    /// <summary>
    /// Builds one new row per given property: the property name is set, the given provenance values
    /// are copied except property name and type name, a source name becomes the display expression
    /// and a source type sets the row's source type. The rows replace the cache, and a reload with
    /// includeCache re-adds them once it completes.
    /// </summary>
    internal Task AddNewProvenanceFromProperty(BulkObservableCollection<InstanceProperty> p, List<ProvenanceProperty> val)
    {
      var provenancePropertyName = Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName);
      var provenanceTypeName = Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName);
      var newItems = new List<InstanceProvenance>();
      // add a new provenance row 
      if (p is not null)
      {
        foreach (var item in p)
        {
          InstancePropertyForProvenance ipp = new InstancePropertyForProvenance()
          {
            Name = item.Name,
            ValueString = item.ValueString,
            SelectedDataType = item.SelectedDataType,
          };

          var tuple = CreateNewInstanceProvenanceAndValues(ipp);
          InstanceProvenance instanceProvenance = tuple.Item2;
          int index = instanceProvenance.Values.FindIndex(a => a.Name.Equals(provenancePropertyName));
          if (index >= 0)
            instanceProvenance.Values[index].SilentUpdateValue(item.Name);

          if (val != null)
          {
            foreach (ProvenanceProperty prop in val)
            {
              if (!prop.Name.Equals(provenancePropertyName) && !prop.Name.Equals(provenanceTypeName))
              {
                if (string.Equals(prop.Name,
                  Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceName)))
                {
                  instanceProvenance.SourceDisplayExpression = prop?.Value?.ToString() ?? Properties.Resources.Null;
                }
                else if (string.Equals(prop.Name,
                  Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)))
                {
                  instanceProvenance.SelectedSourceType = Parent.GetProvenanceSourceTypeValue(prop.Value.ToString());
                }
                index = instanceProvenance.Values.FindIndex(q => q.Name.Equals(prop.Name));
                // Null values are not copied, so the column default stays.
                if (index >= 0 && prop.Value != null)
                {
                  instanceProvenance.Values[index].SilentUpdateValue(prop.Value);
                }
              }
            }
          }
          // Bulk updates are enabled only after the copied values are in place.
          instanceProvenance.CanBulkUpdate = true;
          instanceProvenance.ValidateValues();
          newItems.Add(instanceProvenance);
        }
      }

      lock (newProvenanceCacheLock)
      {
        newProvenanceCache.Clear();
        newProvenanceCache.AddRange(newItems);
      }
      ResetQueryLimits();
      UpdateProvenanceDataGrid(true);
      return Task.CompletedTask;
    }

    /// <summary>
    /// Creates a new, dirty row with one value per column, in column order, while holding the
    /// parent's column lock. The value column holds the property's value text and is read-only; the
    /// property name column is always editable; a column without a default starts as DBNull.
    /// </summary>
    private (List<ProvenanceProperty>, InstanceProvenance) CreateNewInstanceProvenanceAndValues(InstancePropertyForProvenance prop = null)
    {
      List<object> ids = GetSelectedIDs();
      List<string> types = GetSelectedTypes();

      // create a new instanceProvenance object
      List<ProvenanceProperty> temp = new List<ProvenanceProperty>();
      InstanceProvenance instanceProvenance = new InstanceProvenance(this, CurrentInstanceProperties)
      {
        IsNewInstance = true,
        IsDirty = true,
        SelectedProperty = prop,
        CanBulkUpdate = false,
      };

      Dictionary<string, DomainDataHolder> provDomainDict = Parent.KnowledgeGraphViewVM.QueryResultsManager.DomainHelper.GetDomainInformation(Parent.DataModelProvenanceTypeName);
      lock (Parent.columnsCollectionLock)
      {
        foreach (ProvenanceColumn pc in Parent.ProvenanceColumnsCollection.Columns)
        {
          if (pc.IsValueColumn)
          {
            var p = new ProvenanceProperty()
            {
              Name = Properties.Resources.Value_HeaderString,
              Type = esriFieldType.esriFieldTypeString,
              IsReadOnly = true,
              IsSystemMaintained = false,
              IsNullAllowed = true,
              Parent = instanceProvenance,
              BulkUpdateHelper = instanceProvenance,
              Value = prop?.ValueString
            };
            temp.Add(p);
          }
          else
          {
            DomainDataHolder provDomain = provDomainDict?.TryGetValue(pc.ProvenancePropertyName, out DomainDataHolder x) == true ? x : null;
            var p = new ProvenanceProperty()
            {
              Name = pc.ProvenancePropertyName,
              Type = pc.Type,
              IsReadOnly = (pc.ProvenancePropertyName.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName))) ? false : pc.IsReadOnly,
              IsSystemMaintained = pc.IsSystemMaintained,
              IsNullAllowed = pc.IsNullAllowed,
              Parent = instanceProvenance,
              BulkUpdateHelper = instanceProvenance,
              Value = pc.DefaultValue == null ? DBNull.Value : pc.DefaultValue,
              DomainDataHolder = provDomain,
              ShowDomainCodeDescription = Parent.KnowledgeGraphViewVM.ShowDomainCodeDescription,
              DefaultValue = pc.DefaultValue
            };

            if (pc.ProvenancePropertyName.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId)))
            {
              if (ids?.Count == 1)
              {
                // A single selected id is written upper-cased in braces, for example abc becomes
                // {ABC}; several ids show DifferentValues, and no id leaves the default.
                p.SilentUpdateValue($"{{{ids.First().ToString().ToUpper()}}}");
              }
              else if (ids?.Count > 1)
              {
                p.SilentUpdateValue(Properties.Resources.DifferentValues);
              }
            }
            else if (pc.ProvenancePropertyName.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName)))
            {
              // The type name is the single selected type, or DifferentValues for zero or several
              // types.
              p.SilentUpdateValue(types?.Count == 1 ? types.First() : Properties.Resources.DifferentValues);
            }
            else if (string.Equals(pc.ProvenancePropertyName, Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)))
            {
              // The row's source type follows the source type column's default value.
              instanceProvenance.SelectedSourceType = Parent.GetProvenanceSourceTypeValue(p.Value?.ToString());
            }
            temp.Add(p);
          }
        }
      }
      instanceProvenance.Values = temp;
      return (temp, instanceProvenance);
    }

    /// <summary>
    /// Copies a value edited on one selected row to every other selected row that has the same
    /// property; with zero or one selected row nothing happens.
    /// </summary>
    internal void BulkProvenancePropertyUpdate(InstanceProvenance instanceProvenance, ProvenanceProperty property)
    {
      if (!SelectedProvenances.Any() || SelectedProvenances.Count == 1)
        return;

      foreach (InstanceProvenance ip in SelectedProvenances)
      {
        if (ip != instanceProvenance)
        {
          var bulkPropertyIndex = ip.Values?.FindIndex(p => p.Name.Equals(property.Name)) ?? -1;
          if (bulkPropertyIndex != -1)
          {
            // A property name change reaches only new rows, which take over the edited row's
            // selected property.
            if (property.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)))
            {
              if (ip.IsNewInstance)
              {
                ip.SelectedProperty = instanceProvenance.SelectedProperty;
                ip.CanBulkUpdate = false;
                ip.BeginEdit();
                ip.Values[bulkPropertyIndex].Value = property.Value;
                ip.Values[bulkPropertyIndex].IsDirty = true;
                ip.CanBulkUpdate = true;
              }
            }
            else
            {
              ip.CanBulkUpdate = false;
              ip.BeginEdit();
              // For date types except timestamp offset the Date parts are compared, otherwise the
              // values; the row is marked dirty when the old value differs from the new one.
              ip.IsDirty = Utilities.IsDateTimeRelatedTypeExceptTimestampOffset(ip.Values[bulkPropertyIndex].Type) ?
                !Utilities.CompareValues(ip.Values[bulkPropertyIndex].Date, property.Date, ip.Values[bulkPropertyIndex].Type) :
                !Utilities.CompareValues(ip.Values[bulkPropertyIndex].Value, property.Value, ip.Values[bulkPropertyIndex].Type);
              ip.Values[bulkPropertyIndex].Value = property.Value;
              ip.Values[bulkPropertyIndex].IsDirty = ip.IsDirty;

              if (ip.Values[bulkPropertyIndex].DomainDataHolder != null && ip.Values[bulkPropertyIndex].DomainDataHolder.HasCodedValueDomain)
              {
                ip.Values[bulkPropertyIndex].CurrentCodedValue = property.CurrentCodedValue;
              }

              // A source type change sets the row's source type from the behaviour lookup and
              // clears its source; the old source is backed up only once, so repeated changes keep
              // the first value.
              if (property.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType)))
              {
                string valueString = ip.Values[bulkPropertyIndex].CurrentCodedValue.Value.ToString();
                ip.SelectedSourceType = _parent.DataModelProvenanceSourceTypeValueBehaviourLookup[valueString];
                int sourceIndex = ip.Values.FindIndex(
                  p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)));
                if (sourceIndex != -1)
                {
                  if (!ip.HasSourceBackUpValue)
                  {
                    ip.HasSourceBackUpValue = true;
                    ip.SourceBackupValue = ip.Values[sourceIndex].Value;
                  }
                  ip.Values[sourceIndex].Value = null;
                  ip.SourceDisplayExpression = null;
                  ip.RefreshSourceExpressionRelatedValues();
                }
              }
              else if (property.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)))
              {
                // A source change marks the source value dirty and refreshes the source display.
                int sourceIndex = ip.Values.FindIndex(
                  p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)));
                ip.Values[sourceIndex].IsDirty = true;
                ip.RefreshSourceExpressionRelatedValues();
              }
              ip.CanBulkUpdate = true;
            }
          }
        }
      }
    }
    #endregion
    #region expression editor
    public EntitySearchManager SearchManager
    {
      get { return _searchManager; }
    }

    /// <summary>
    /// When the expression editor picks a document, the row enters edit mode, the source name takes
    /// the caption (after clearing any coded value), the source takes the document ID and icon, and
    /// the edit ends.
    /// </summary>
    private void SearchManager_SelectedEntityChanged(object arg1, EntitySearchResultItem arg2)
    {
      if (arg1 is InstanceProvenance c)
      {
        if (!c.IsEditing)
        {
          c.BeginEdit();
        }
      }
      if (arg1 is IProvenancePropertyValues vp)
      {
        if (arg2.Entity is QueryResultValue_EntityDocument qrd)
        {
          int indexOfSourceName = vp.Values.FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceName)));
          if (indexOfSourceName != -1)
          {
            vp.Values[indexOfSourceName].SetCurrentCodedValueSilent(null);
            vp.Values[indexOfSourceName].Value = arg2.Caption;
          }
          int indexOfSourceValue = vp.Values.FindIndex(p => p.Name.Equals(Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)));
          if (indexOfSourceValue != -1)
          {
            vp.Values[indexOfSourceValue].Value = qrd.ID;
            vp.SourceDisplayExpression = qrd.DisplayExpressionValue;
            vp.SourceDisplayIcon = qrd.DisplayIcon;
            if (arg1 is InstanceProvenance instprov)
            {
              instprov.EndEdit();
            }
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Sentinel in comparison results: MatchTheResults drops an index row whose result equals it,
    /// so a real combination of diff flags must never produce this value.
    /// </summary>
    private int _ignoreValueAggregation = 66;
    #region Provenance DataGrid Context Menu

    public override ContextMenu GetCellContextMenu()
    {
      // A cell menu is offered only when the context item is a provenance row.
      if (!(ContextMenuItem is InstanceProvenance contextMenuInstanceProvenance))
        return null;
      return FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.Details_ProvenanceRowMenuID, () => this);
    }

    /// <summary>
    /// Right-clicking an unselected row makes it the only selection, unless Ctrl is held.
    /// </summary>
    public override void UpdateSelection()
    {
      if (ContextMenuItem is InstanceProvenance ip)
      {
        if (Keyboard.Modifiers == ModifierKeys.Control)
          return;

        if (!ip.IsSelected)
        {
          // Apply Override to Selection Logic, this will reset and replace with new selection
          UpdateSelection(new List<object>() { ip }, SelectionOperation.NewSelection);
        }
      }
    }

    public override ContextMenu GetRowContextMenu()
    {
      return FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.Details_ProvenanceRowMenuID, () => this);
    }

    #endregion Provenance DataGrid Context Menu

    internal override void UpdatePropertyVisiblityBanner()
    {
      // True when any configured column is hidden; ConfigureColumnsManager must already exist, as
      // after InitAsync.
      ShowPropertyHiddenInformation = ConfigureColumnsManager.Items.Any(i => !i.IsVisible);
    }

    #region helper
    /// <summary>
    /// Reads a stored property value for an instance id, from the entity dictionary first and the
    /// relationship dictionary otherwise; data type defaults to string and the value to empty text.
    /// Geometries become a geometry description, timestamp offsets become DateTimeOffset text,
    /// temporal types use their own formatting, and anything else uses ToString.
    /// </summary>
    private void GetInstancePropertyValue(string id, string propertyName, out DataType ipSelectedDataType, out string ipValue)
    {
      ipSelectedDataType = KnowledgeGraphModule.ValidDataTypes.First(p => p.FieldType == esriFieldType.esriFieldTypeString);
      ipValue = string.Empty;
      object ipValueNullable = null;
      var ipFieldType = esriFieldType.esriFieldTypeString;

      if (_getPropertyValuesForInstanceIDsValues_entities.ContainsKey(id))
      {
        (_, ipValueNullable, _, ipFieldType) = _getPropertyValuesForInstanceIDsValues_entities[id].FirstOrDefault(x => string.Equals(x.Item1, propertyName));
      }
      else if (_getPropertyValuesForInstanceIDsValues_relationships.ContainsKey(id))
      {
        (_, ipValueNullable, _, ipFieldType) = _getPropertyValuesForInstanceIDsValues_relationships[id].FirstOrDefault(x => string.Equals(x.Item1, propertyName));
      }

      // A field type with no matching valid data type falls back to string.
      ipSelectedDataType =
          KnowledgeGraphModule.ValidDataTypes.FirstOrDefault(v => v.FieldType == ipFieldType) ??
          KnowledgeGraphModule.ValidDataTypes.First(p => p.FieldType == esriFieldType.esriFieldTypeString);

      if (ipSelectedDataType.FieldType == esriFieldType.esriFieldTypeGeometry)
      {
        if (ipValueNullable is quaraRel.IGraphProperty graphProp)
        {
          ipValue = Utilities.GetGeometryString(graphProp).ToString();
        }
        else if (ipValueNullable is mitaDor.IGeometry geo)
        {
          ipValue = Utilities.GetGeometryString(geo.GeometryType).ToString();
        }
        else if (ipValueNullable is string valueString)
        {
          ipValue = valueString;
        }
        else
        {
          ipValue = string.Empty;
        }
      }
      else if (ipSelectedDataType.FieldType == esriFieldType.esriFieldTypeTimestampOffset)
      {
        // The stored offset in minutes becomes the DateTimeOffset offset, for example 120 minutes
        // gives +02:00; a value of another type leaves the text empty.
        if (ipValueNullable is braroZo.ITimestampOffset timestampOffset)
        {
          // Create Timeoffset object.
          var offsetTimeStamp = new DateTimeOffset(
                    DateTime.FromOADate(timestampOffset.TimeStamp),
                    TimeSpan.FromMinutes((double)timestampOffset.GetOffsetInMinutes()));
          ipValue = offsetTimeStamp.ToString();
        }
      }
      else if (Utilities.GetValueStringIfValueIsTemporalType(ipValueNullable, ipSelectedDataType.FieldType, out string valuestring))
      {
        ipValue = valuestring;
      }
      else
      {
        ipValue = ipValueNullable?.ToString();
      }
    }
    #endregion
  }

}
