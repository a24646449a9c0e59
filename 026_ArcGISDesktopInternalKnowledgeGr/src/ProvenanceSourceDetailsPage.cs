using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using esriDataSourcesGDB;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The provenance sources page of the details panel: the provenance records of the source picked in the
  /// view, one row each with its source, the rows the user selects (which the provenance grouped by
  /// property page shows), and the provenance columns it shows, configured as the provenance page's.
  /// </summary>
  public class ProvenanceSourceDetailsPage : DetailsViewPageBase, ICustomColumnHelper
  {
    private ConfigureColumnsManagerViewModel _configureColumnsManager;
    private ProvenanceColumnCollection _provenanceColumnsCollection;

    public ProvenanceSourceDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection)
      : base(parent, dataConnection)
    {
      SelectedProvenanceSources.CollectionChanged += (s, e) => SelectedProvenanceSourcesCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The selected rows changed.</summary>
    public event EventHandler SelectedProvenanceSourcesCollectionChanged;

    /// <summary>The shown columns changed.</summary>
    public event EventHandler ColumnsChanged;

    public BulkObservableCollection<InstanceProvenanceSourceDataRow> ProvenanceSources { get; } = new BulkObservableCollection<InstanceProvenanceSourceDataRow>();

    public ObservableCollection<InstanceProvenanceSourceDataRow> SelectedProvenanceSources { get; } = new ObservableCollection<InstanceProvenanceSourceDataRow>();

    public ConfigureColumnsManagerViewModel ConfigureColumnsManager
    {
      get => _configureColumnsManager;
      set => SetProperty(ref _configureColumnsManager, value);
    }

    public object collectionLock => Parent.columnsCollectionLock;

    public ProvenanceColumnCollection ProvenanceColumnsCollection
    {
      get => _provenanceColumnsCollection;
      set => SetProperty(ref _provenanceColumnsCollection, value);
    }

    /// <summary>The columns are the provenance type's properties, those the data model always shows first.</summary>
    public override async Task InitAsync()
    {
      await base.InitAsync();
      if (!Parent.IsProvenanceSupported)
        return;
      string objectIdPropertyName = await DataModelHelper.GetObjectIdPropertyNameAsync(_dataConnection);
      string idPropertyName = await DataModelHelper.GetIdPropertyNameAsync(_dataConnection);
      var propInfo = Parent.KnowledgeGraphViewVM.PropertyInfos.TryGetValue(Parent.DataModelProvenanceTypeName, out List<CIMKnowledgeGraphTypePropertyInfo> pi) ? pi : null;
      var provenanceProperties = await DataModelHelper.GetProvenancePropertiesNameAndTypeAsync(_dataConnection);
      var defaultTimestampOffsetValues = new Dictionary<string, object>();
      if (provenanceProperties.Any(x => x.Type == esriFieldType.esriFieldTypeTimestampOffset))
        defaultTimestampOffsetValues = await DataModelHelper.GetProvenancePropertiesTimestampDefaultValuesAsync(provenanceProperties);
      (ConfigureColumnsManager, ProvenanceColumnsCollection) = Utilities.ProvenanceHelper.Init_ConfigureColumnsManager_ProvenanceColumnsCollection(
        new List<string>() { objectIdPropertyName, idPropertyName }, propInfo, provenanceProperties,
        Utilities.ProvenanceHelper.GetAlwaysVisibleProperties(Parent), defaultTimestampOffsetValues);
      UpdatePropertyVisiblityBanner();
      ColumnsChanged?.Invoke(this, EventArgs.Empty);
    }

    internal override void UpdatePropertyVisiblityBanner()
    {
      ShowPropertyHiddenInformation = ConfigureColumnsManager?.Items.Any(i => !i.IsVisible) == true;
    }

    /// <summary>
    /// The provenance record picked in the view becomes the page's row, selected; none clears the page.
    /// </summary>
    public void SetSelectedSource(QueryResultValue_NamedObject provenanceRecord)
    {
      SelectedProvenanceSources.Clear();
      ProvenanceSources.Clear();
      if (provenanceRecord == null)
        return;
      var provenance = provenanceRecord as QueryResultValue_EntityProvenance;
      var row = new InstanceProvenanceSourceDataRow
      {
        Instance = provenanceRecord,
        Provenance = provenance,
        Value = provenance?.Source,
        SourceDisplayExpression = provenanceRecord.DisplayExpressionValue,
        IsSelected = true,
      };
      ProvenanceSources.Add(row);
      SelectedProvenanceSources.Add(row);
      Loaded = true;
    }

    /// <summary>The document a provenance source names by its ID, among the named objects the view holds.</summary>
    internal DetailsViewNamedObject GetDocumentNamedObject(object documentId)
    {
      if (documentId == null || documentId is DBNull)
        return null;
      var namedObjects = Parent._qrm?.UniqueNamedObjects;
      var document = namedObjects?.Values.OfType<QueryResultValue_EntityDocument>().FirstOrDefault(doc => string.Equals(doc.ID?.ToString(), documentId.ToString()));
      return document == null ? null : new DetailsViewNamedObject(document);
    }

    /// <summary>A new selection of entities or relationships has no source picked.</summary>
    protected override void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      if (selectedItemsInView != null && !selectedItemsInView.IsProvenanceSourceTypeSelected)
        SetSelectedSource(null);
    }

    protected override void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      SetSelectedSource(null);
    }

    /// <summary>The page reads nothing itself: its rows come from the view's picked source.</summary>
    public override void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
    }

    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
    }

    public override void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
    }
  }
}
