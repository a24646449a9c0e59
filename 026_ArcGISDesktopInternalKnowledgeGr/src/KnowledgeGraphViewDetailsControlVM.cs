using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The details panel of an investigation view: its pages (properties, provenance, provenance sources and
  /// the provenance grouped by property, text), the data model's provenance and document names that the
  /// pages read, the selection of the view handed to the pages (limited by the multi-selection option),
  /// the navigation from item to item, and the pending edits prompts.
  /// </summary>
  public partial class KnowledgeGraphViewDetailsControlVM : PropertyChangedBase, IProvenancePropertyNameHelper
  {
    internal QueryResultsManager _qrm;
    internal Dictionary<ProvenancePropertyNameEnum, string> _provenancePropertyNameDictionary = new Dictionary<ProvenancePropertyNameEnum, string>();
    internal readonly object columnsCollectionLock = new object();
    /// <summary>The key provenance columns, shown first in their order: source, source type, property name.</summary>
    internal List<string> firstProvenanceColumns = new List<string>();

    private readonly List<DetailsViewPageBase> _pages = new List<DetailsViewPageBase>();
    private readonly List<(DetailsViewNamedObject Node, bool ConnectWithRelationship)> _navigationNodes = new List<(DetailsViewNamedObject, bool)>();
    private SubscriptionToken _selectionChangedToken;
    private SelectionChangedInViewEventArgs _selectedItemsInView = new SelectionChangedInViewEventArgs();
    private int _selectedPanelHeaderIndex;
    private string _detailsViewName;
    private bool _isLoading;

    public KnowledgeGraphViewDetailsControlVM(KnowledgeGraphViewVM parent)
    {
      KnowledgeGraphViewVM = parent;
      _qrm = parent.QueryResultsManager;
    }

    public event EventHandler<SelectionChangedInViewEventArgs> SelectedItemsInViewChanged;

    /// <summary>The selection went over the multi-selection limit: the pages show it as several items.</summary>
    public event EventHandler<SelectionChangedInViewEventArgs> MaxSelectionLimitHit;

    public KnowledgeGraphViewVM KnowledgeGraphViewVM { get; }

    public PaneMessageControlManager PaneMessageControlMgr { get; } = new PaneMessageControlManager();

    public PropertiesDetailsPage PropertiesDetailsPage { get; private set; }
    public ProvenanceDetailsPage ProvenanceDetailsPage { get; private set; }
    public ProvenanceSourceDetailsPage ProvenanceSourceDetailsPage { get; private set; }
    public ProvenanceGroupedPropertiesDetailsPage ProvenanceGroupedPropertiesDetailsPage { get; private set; }
    public TextDetailsPage TextDetailsPage { get; private set; }

    public string DataModelProvenanceTypeName { get; private set; }
    public string DataModelDocumentTypeName { get; private set; }
    public string DataModelHasDocumentTypeName { get; private set; }
    public bool IsProvenanceSupported { get; private set; }
    public bool IsDocumentSupported => !string.IsNullOrEmpty(DataModelDocumentTypeName) && !string.IsNullOrEmpty(DataModelHasDocumentTypeName);

    /// <summary>A provenance source type value of the data model and the behaviour it stands for.</summary>
    public Dictionary<string, ProvenanceSourceType> DataModelProvenanceSourceTypeValueBehaviourLookup { get; private set; } = new Dictionary<string, ProvenanceSourceType>();

    /// <summary>The provenance columns (the provenance page's).</summary>
    public ProvenanceColumnCollection ProvenanceColumnsCollection => ProvenanceDetailsPage?.ProvenanceColumnsCollection;

    public int SelectedPanelHeaderIndex
    {
      get => _selectedPanelHeaderIndex;
      set => SetProperty(ref _selectedPanelHeaderIndex, value);
    }

    /// <summary>The name of the item the details show.</summary>
    public string DetailsViewName
    {
      get => _detailsViewName;
      set => SetProperty(ref _detailsViewName, value);
    }

    public bool IsLoading
    {
      get => _isLoading;
      private set => SetProperty(ref _isLoading, value);
    }

    /// <summary>Reads the data model's names and makes the pages.</summary>
    public async Task InitAsync()
    {
      await ReadDataModelAsync();
      var dataConnection = KnowledgeGraphViewVM.DataConnection;
      PropertiesDetailsPage = new PropertiesDetailsPage(this, dataConnection);
      ProvenanceDetailsPage = new ProvenanceDetailsPage(this, dataConnection);
      ProvenanceSourceDetailsPage = new ProvenanceSourceDetailsPage(this, dataConnection);
      ProvenanceGroupedPropertiesDetailsPage = new ProvenanceGroupedPropertiesDetailsPage(this, dataConnection, ProvenanceSourceDetailsPage);
      TextDetailsPage = new TextDetailsPage(this, dataConnection);
      _pages.AddRange(new DetailsViewPageBase[] { PropertiesDetailsPage, ProvenanceDetailsPage, ProvenanceSourceDetailsPage, ProvenanceGroupedPropertiesDetailsPage, TextDetailsPage });
      foreach (var page in _pages)
        await page.InitAsync();
      _selectionChangedToken = InvestigationSelectionChangedEvent.Subscribe(OnInvestigationSelectionChanged);
      NotifyPropertyChanged(string.Empty);
    }

    private async Task ReadDataModelAsync()
    {
      var dataConnection = KnowledgeGraphViewVM.DataConnection;
      DataModelDocumentTypeName = await DataModelHelper.GetDocumentTypeNameAsync(dataConnection);
      DataModelHasDocumentTypeName = await DataModelHelper.GetHasDocumentTypeNameAsync(dataConnection);
      IsProvenanceSupported = await KnowledgeGraphModule.GetSupportsProvenanceAsync_IgnoreExceptions(XmlUtil.ToXml(dataConnection));
      if (!IsProvenanceSupported)
        return;
      DataModelProvenanceTypeName = await DataModelHelper.GetProvenanceTypeNameAsync(dataConnection);
      var names = new Dictionary<ProvenancePropertyNameEnum, string>();
      foreach (ProvenancePropertyNameEnum name in Enum.GetValues(typeof(ProvenancePropertyNameEnum)))
        names[name] = await DataModelHelper.GetProvenancePropertyNameAsync(dataConnection, name);
      _provenancePropertyNameDictionary = names;
      firstProvenanceColumns = new List<string>
      {
        GetProvenancePropertyName(ProvenancePropertyNameEnum.Source),
        GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType),
        GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName)
      };
      var lookup = new Dictionary<string, ProvenanceSourceType>();
      foreach (var (value, behaviour) in await DataModelHelper.GetProvenanceSourceTypeValueBehaviourPairsAsync(dataConnection) ?? new List<Tuple<string, string>>())
      {
        if (Enum.TryParse(behaviour, true, out ProvenanceSourceType sourceType))
          lookup[value] = sourceType;
      }
      DataModelProvenanceSourceTypeValueBehaviourLookup = lookup;
    }

    /// <summary>The data model's name of a provenance property; empty when it has none.</summary>
    public string GetProvenancePropertyName(ProvenancePropertyNameEnum propertyName)
    {
      return _provenancePropertyNameDictionary.TryGetValue(propertyName, out var name) ? name ?? string.Empty : string.Empty;
    }

    /// <summary>What a provenance source type value stands for; none for a value the data model lacks.</summary>
    public ProvenanceSourceType? GetProvenanceSourceTypeValue(string sourceTypeValue)
    {
      return sourceTypeValue != null && DataModelProvenanceSourceTypeValueBehaviourLookup.TryGetValue(sourceTypeValue, out var sourceType) ? sourceType : null;
    }

    internal ProvenanceColumnCollection GetProvenanceColumns()
    {
      lock (columnsCollectionLock)
        return ProvenanceColumnsCollection;
    }

    public Dictionary<string, List<QueryResultValue_NamedObject>> GetEntitiesSelected() => _selectedItemsInView.EntitiesSelected;

    public Dictionary<string, List<QueryResultValue_NamedObject>> GetRelationshipsSelected() => _selectedItemsInView.RelationshipsSelected;

    /// <summary>
    /// The view's selection, grouped by type into entities and relationships (provenance sources by source
    /// type), goes to the pages; over the multi-selection limit they are told so instead.
    /// </summary>
    private void OnInvestigationSelectionChanged(InvestigationChangedEventArgs args)
    {
      if (args.Investigation != KnowledgeGraphViewVM)
        return;
      var selection = new SelectionChangedInViewEventArgs();
      var selectedItems = KnowledgeGraphViewVM.SelectedItemsInView ?? new List<QueryResultValue_SelectableObject>();
      foreach (var item in selectedItems)
      {
        if (item is QueryResultValue_SelectableProvenanceSource source)
        {
          var key = source.SourceTypeValue ?? string.Empty;
          if (!selection.ProvenanceSourceTypeSelected.ContainsKey(key))
            selection.ProvenanceSourceTypeSelected[key] = new List<QueryResultValue_NamedObject>();
        }
        else if (item is QueryResultValue_NamedObject namedObject)
        {
          var byType = namedObject.Dataset == KnowledgeGraphItemType.Relationship ? selection.RelationshipsSelected : selection.EntitiesSelected;
          if (!byType.TryGetValue(namedObject.Type, out var list))
            byType[namedObject.Type] = list = new List<QueryResultValue_NamedObject>();
          list.Add(namedObject);
        }
      }
      _selectedItemsInView = selection;
      if (selectedItems.Count > Settings.Default.BackStageOptionsMultiSelectionLimit)
        MaxSelectionLimitHit?.Invoke(this, selection);
      else
        SelectedItemsInViewChanged?.Invoke(this, selection);
    }

    /// <summary>
    /// The details go to another item (followed from the current one, through a relationship when
    /// connectWithRelationship): it becomes the selection the pages show, unless skipInitialize.
    /// </summary>
    internal void AddNewNavigationNode(DetailsViewNamedObject node, bool skipInitialize, bool connectWithRelationship)
    {
      _navigationNodes.Add((node, connectWithRelationship));
      DetailsViewName = node.DisplayExpressionValue;
      if (skipInitialize || node.QrValue == null)
        return;
      var selection = new SelectionChangedInViewEventArgs();
      var byType = node.QrValue.Dataset == KnowledgeGraphItemType.Relationship ? selection.RelationshipsSelected : selection.EntitiesSelected;
      byType[node.QrValue.Type] = new List<QueryResultValue_NamedObject> { node.QrValue };
      _selectedItemsInView = selection;
      SelectedItemsInViewChanged?.Invoke(this, selection);
    }

    /// <summary>The panel is loading while any of its pages is.</summary>
    public void UpdateIsLoading()
    {
      IsLoading = _pages.Any(page => page.IsLoading);
    }

    /// <summary>
    /// Asks what to do with a page's pending edits before it reloads: Yes applies them, No drops them. A page
    /// without edits is not asked about and gets responseWhenConceptMismatch back.
    /// </summary>
    internal async Task<bool> DetailsPagePrompt(DetailsViewPageBase page, string message, string caption, bool responseWhenConceptMismatch)
    {
      if (page == null || !page.HasEdits)
        return responseWhenConceptMismatch;
      var answer = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
      if (answer == MessageBoxResult.Yes)
        await page.DoApplyEdits();
      else
        await page.DoCancelEdits();
      return true;
    }

    /// <summary>
    /// Asks about every page with pending edits; on closing the answer may be Cancel, which returns true
    /// (the close is cancelled) and leaves the rest unasked.
    /// </summary>
    public async Task<bool> PendingChangesPrompt(bool isClosing)
    {
      foreach (var page in _pages.Where(page => page.HasEdits).ToList())
      {
        var answer = MessageBox.Show(Resources.PendingChanges_Text, KnowledgeGraphViewVM.Caption,
          isClosing ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, MessageBoxImage.Question);
        if (answer == MessageBoxResult.Cancel)
          return true;
        if (answer == MessageBoxResult.Yes)
          await page.DoApplyEdits();
        else
          await page.DoCancelEdits();
      }
      return false;
    }

    /// <summary>The data model's document type changed: the names are read again and the pages reload.</summary>
    public async Task RefreshDocumentProperties()
    {
      DataModelDocumentTypeName = await DataModelHelper.GetDocumentTypeNameAsync(KnowledgeGraphViewVM.DataConnection);
      DataModelHasDocumentTypeName = await DataModelHelper.GetHasDocumentTypeNameAsync(KnowledgeGraphViewVM.DataConnection);
      NotifyPropertyChanged(nameof(IsDocumentSupported));
      SelectedItemsInViewChanged?.Invoke(this, _selectedItemsInView);
    }

    /// <summary>The data model's provenance changed: its names are read again and the provenance pages set up anew.</summary>
    public async Task RefreshProvenanceProperties()
    {
      await ReadDataModelAsync();
      foreach (var page in new DetailsViewPageBase[] { ProvenanceDetailsPage, ProvenanceSourceDetailsPage, ProvenanceGroupedPropertiesDetailsPage }.Where(page => page != null))
        await page.InitAsync();
      NotifyPropertyChanged(nameof(IsProvenanceSupported));
      SelectedItemsInViewChanged?.Invoke(this, _selectedItemsInView);
    }

    public void Closing()
    {
      foreach (var page in _pages)
        page.Closing();
    }

    public void Closed()
    {
      if (_selectionChangedToken != null)
        InvestigationSelectionChangedEvent.Unsubscribe(OnInvestigationSelectionChanged);
      _selectionChangedToken = null;
      foreach (var page in _pages)
        page.Closed();
    }
  }
}
