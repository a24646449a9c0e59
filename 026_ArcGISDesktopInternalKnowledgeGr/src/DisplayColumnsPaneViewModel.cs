/*
 * Maintains an editable working copy of a knowledge graph view's display columns and lets the user
 * pick, per column, which properties of each entity and relationship type feed it. When a
 * knowledge graph view becomes active, its entity and relationship type-to-property lists and
 * cloned display columns are loaded; a single selected column rebuilds the two type trees, with
 * search, sort and expansion applied through collection views and per-item filters. Edits only
 * mark columns and set HasChanges; ApplyChanges pushes clones of the surviving columns back to the
 * view's query results manager, while Cancel reloads from it. Pane switches, hiding and project
 * open/close either prompt for, apply or discard pending edits, and visibility changes flow both
 * ways through the manager's column-changed event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core.Events;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using System.Collections;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class DisplayColumnsPaneViewModel : DockPane
  {
    #region private fields
    /// <summary>
    /// Resource text used alone as the caption when no knowledge graph view is attached, or
    /// followed by " - " and the view's caption when one is.
    /// </summary>
    private string _paneCaptionPrefix;
    /// <summary>
    /// True until a knowledge graph view is attached; set back to true whenever the active pane is
    /// not such a view.
    /// </summary>
    private bool _isOffline = true;
    /// <summary>
    /// Backing field read directly by the pane-change and hide handlers and by
    /// CanApplyCommand/CanCancelCommand to decide whether edits are pending.
    /// </summary>
    private bool _hasChanges;
    private bool _hasQueryItems;
    private bool _useTypeSearch;
    private bool _useTypeSortDescending;
    private bool _usePropertySortAscending;
    private bool _usePropertySortDescending;
    private IKnowledgeGraphViewVM _parentKnowledgeGraphView;
    private ObservableCollection<QueryResultDataColumn> _displayColumns = new ObservableCollection<QueryResultDataColumn>();
    private ObservableCollection<QueryResultDataColumn> _selectedDisplayColumns = new ObservableCollection<QueryResultDataColumn>();
    private RelayCommand _deleteQueryItemPropertiesCommand;
    private RelayCommand _deleteUnderlyingQueryItemPropertyCommand;
    private RelayCommand _addDisplayColumnCommand;
    private RelayCommand _deleteDisplayColumnsCommand;
    private RelayCommand _deleteUnderlyingDisplayColumnCommand;
    private RelayCommand _renameDisplayColumnCommand;
    private RelayCommand _renameUnderlyingDisplayColumnCommand;
    private RelayCommand _moveUpDisplayColumnCommand;
    private RelayCommand _moveDownDisplayColumnCommand;
    private RelayCommand _setPropertyExpansionCommand;
    private RelayCommand _unselectAllPropertiesCommand;
    private RelayCommand _setSearchTypeCommand;
    private RelayCommand _setTypeSortCommand;
    private RelayCommand _setPropertySortCommand;
    /// <summary>
    /// Lock taken around ApplyParentKnowledgeGraphInfo by both activation paths.
    /// </summary>
    private object _refreshQueryItemsSync = new object();
    /// <summary>
    /// Type name to property names as returned by the query results manager; replaced wholesale on
    /// each load and read by CreateQueryItems.
    /// </summary>
    private Dictionary<string, List<string>> _availableEntityQueryItems = new Dictionary<string, List<string>>();
    private Dictionary<string, List<string>> _availableRelationShipQueryItems = new Dictionary<string, List<string>>();
    private ObservableCollection<QueryItemModel> _entityQueryItems = new ObservableCollection<QueryItemModel>();
    private ObservableCollection<QueryItemModel> _relationShipQueryItems = new ObservableCollection<QueryItemModel>();
    private ObservableCollection<QueryItemPropertyModel> _configuredQueryItemProperties = new ObservableCollection<QueryItemPropertyModel>();
    private ObservableCollection<QueryItemPropertyModel> _selectedQueryItemProperties = new ObservableCollection<QueryItemPropertyModel>();
    private ICollectionView _configuredPropertiesCollectionView;
    private ICollectionView _entityQueryItemsCollectionView;
    private ICollectionView _relationShipQueryItemsCollectionView;
    /// <summary>
    /// The only column whose properties the type trees show and edit; null unless exactly one
    /// column is selected.
    /// </summary>
    private QueryResultDataColumn _currentDisplayColumn;
    private ObservableCollection<string> _configurations = new ObservableCollection<string>();
    private DisplayColumnDropHandler _displayColumnDropHandler;
    /// <summary>
    /// Tri-state summary for the header checkbox: true when all columns are visible, false when
    /// none are, null when mixed.
    /// </summary>
    private bool? _allDisplayColumnsAreVisible;
    /// <summary>
    /// Raised while visibility is changed in bulk or from the manager so
    /// DisplayColumn_PropertyChanged neither re-evaluates nor echoes each change back to the
    /// manager.
    /// </summary>
    private bool _ignoreVisibilityPropertyChanged;
    private QueryResultDataColumn _displayColumnInEditMode;
    /// <summary>
    /// Inverted on every Apply and Cancel, so its value alternates rather than recording a state.
    /// </summary>
    private bool _toggleDisplayColumnsActivity = false;
    /// <summary>
    /// Set when the project starts closing and cleared when a project opens; while set, activation
    /// and hiding neither load data nor prompt.
    /// </summary>
    private bool _isProjectClosing;
    private string _currentConfiguration;
    /// <summary>
    /// Cleared whenever the parent view is detached, which forces the next activation to reload
    /// even for the same view.
    /// </summary>
    private bool _isDataModelInitialized;
    private string _searchText = string.Empty;
    private bool _usePropertySearch = true;
    private bool _useTypeSortAscending = true;
    private bool _usePropertySortFromModel = true;
    #endregion

    #region constructor
    /// <summary>
    /// Sets up sorted default views over the three bound collections, subscribes to pane and
    /// project events and the two selection collections, and selects the single default
    /// configuration.
    /// </summary>
    public DisplayColumnsPaneViewModel()
    {
      // The default view is the one WPF bindings to this collection share, so the sort and filter
      // set here and in PerformSearch/PerformTypeSort apply to the bound lists.
      _configuredPropertiesCollectionView = CollectionViewSource.GetDefaultView(_configuredQueryItemProperties);
      SortDescription configuredPropertiesNameAscending = new SortDescription("ParentEntityTypeName", ListSortDirection.Ascending);
      _configuredPropertiesCollectionView.SortDescriptions.Add(configuredPropertiesNameAscending);
      _entityQueryItemsCollectionView = CollectionViewSource.GetDefaultView(_entityQueryItems);
      _relationShipQueryItemsCollectionView = CollectionViewSource.GetDefaultView(_relationShipQueryItems);
      SortDescription queryItemsNameAscending = new SortDescription("Name", ListSortDirection.Ascending);
      _entityQueryItemsCollectionView.SortDescriptions.Add(queryItemsNameAscending);
      _relationShipQueryItemsCollectionView.SortDescriptions.Add(queryItemsNameAscending);
      ActivePaneChangedEvent.Subscribe(ActivePaneChanged);
      _displayColumnDropHandler = new DisplayColumnDropHandler(this);
      // Selection changes drive CurrentDisplayColumn, which rebuilds the type trees.
      _selectedDisplayColumns.CollectionChanged += SelectedDisplayColumnsCollectionChanged;
      _selectedQueryItemProperties.CollectionChanged += SelectedQueryItemPropertiesCollectionChanged;
      _paneCaptionPrefix = Resources.Dcp_Caption;
      ProjectOpenedEvent.Subscribe(OnProjectOpened);
      ProjectClosingEvent.Subscribe(OnProjectClosing);
      _configurations.Add(Resources.Dcp_DefaultConfiguration);
      // Only one configuration entry exists at construction, so this always selects the default
      // one.
      CurrentConfiguration = _configurations[0];
    }
    #endregion

    #region private methods
    /// <summary>
    /// Runs when another pane becomes active: pending edits are resolved first, so they are applied
    /// or discarded before the attached view can change.
    /// </summary>
    private void ActivePaneChanged(PaneEventArgs args)
    {
      if (!_isProjectClosing)
      {
        if (_hasChanges)
          HandlePendingChanges();
        // Any pane other than a knowledge graph view detaches the pane and puts it offline, which
        // also clears the column list through the ParentKnowledgeGraphView setter.
        KnowledgeGraphViewVM knowledgeGraphViewVM = args.IncomingPane as KnowledgeGraphViewVM;
        if (knowledgeGraphViewVM != null)
        {
          lock(_refreshQueryItemsSync)
          {
            ApplyParentKnowledgeGraphInfo(knowledgeGraphViewVM);
          }
        }
        else
        {
          IsOffline = true;
          Caption = _paneCaptionPrefix;
          ParentKnowledgeGraphView = null;
        }
      }
    }

    /// <summary>
    /// Mirrors ActivePaneChanged for when this dock pane itself is activated, reading the currently
    /// active pane instead of an event argument; it does not check pending changes.
    /// </summary>
    protected override void OnActivate(bool isActive)
    {
      base.OnActivate(isActive);
      if (!_isProjectClosing)
      {
        KnowledgeGraphViewVM knowledgeGraphViewVM = FrameworkApplication.Panes.ActivePane as KnowledgeGraphViewVM;
        if (knowledgeGraphViewVM != null)
        {
          lock(_refreshQueryItemsSync)
          {
            ApplyParentKnowledgeGraphInfo(knowledgeGraphViewVM);
          }
        }
        else
        {
          IsOffline = true;
          Caption = _paneCaptionPrefix;
          ParentKnowledgeGraphView = null;
        }
      }
    }

    /// <summary>
    /// Resets to an empty, detached state for the new project and clears the closing flag so
    /// activation works again.
    /// </summary>
    private void OnProjectOpened(ProjectEventArgs arg)
    {
      _isProjectClosing = false;
      ParentKnowledgeGraphView = null;
      HasChanges = false;
      _displayColumns.Clear();
      SearchText = string.Empty;
    }

    /// <summary>
    /// Only raises the closing flag; returning a completed task lets the close proceed without
    /// delay.
    /// </summary>
    private Task OnProjectClosing(ProjectClosingEventArgs arg)
    {
      _isProjectClosing = true;
      return Task.CompletedTask;
    }

    /// <summary>
    /// Hiding the pane with pending edits prompts for them, unless the project is closing.
    /// </summary>
    protected override void OnHidden()
    {
      base.OnHidden();
      if (!_isProjectClosing && _hasChanges)
        HandlePendingChanges();
    }

    /// <summary>
    /// Loads data only when no view is attached, a different view arrives, or the previous load did
    /// not finish; re-activating the same initialised view only refreshes the caption. As an async
    /// void method, the callers' lock covers only the part before the first await.
    /// </summary>
    private async void ApplyParentKnowledgeGraphInfo(KnowledgeGraphViewVM parentKnowledgeGraphView)
    {
      IsOffline = false;
      if (_parentKnowledgeGraphView == null || (_parentKnowledgeGraphView != parentKnowledgeGraphView || !_isDataModelInitialized))
      {
        ParentKnowledgeGraphView = parentKnowledgeGraphView;
        if (_parentKnowledgeGraphView != null && _parentKnowledgeGraphView.QueryResultsManager != null)
        {
          // Captures the view being loaded so results that arrive after another view was attached
          // are dropped instead of overwriting the newer view's state.
          IKnowledgeGraphViewVM loadingView = _parentKnowledgeGraphView;
          try
          {
            var entityQueryItems = await loadingView.QueryResultsManager.GetEntityQueryItemsAsync();
            var relationShipQueryItems = await loadingView.QueryResultsManager.GetRelationShipQueryItemsAsync();
            // Returning here also skips the caption update, leaving the caption the newer load
            // sets.
            if (_parentKnowledgeGraphView != loadingView)
              return;
            _availableEntityQueryItems = entityQueryItems;
            _availableRelationShipQueryItems = relationShipQueryItems;
            // Reloads the local column clones and selects the first one, which in turn builds the
            // type trees from the dictionaries just stored.
            RefreshDisplayColumns();
            // Set only after a full load, so a failed or abandoned load is retried on the next
            // activation.
            _isDataModelInitialized = true;
          }
          catch (Exception e)
          {
            Trace.WriteLine(e.Message);
            // A failed load empties the columns only if the failing view is still attached; the
            // initialised flag stays false so activation retries.
            if (_parentKnowledgeGraphView == loadingView)
            {
              _selectedDisplayColumns.Clear();
              _displayColumns.Clear();
            }
          }
        }
      }
      string knowledgeGraphName = _parentKnowledgeGraphView != null ? _parentKnowledgeGraphView.Caption : string.Empty;
      Caption = _paneCaptionPrefix + " - " + knowledgeGraphName;
    }
    #endregion

    #region public methods
    /// <summary>
    /// Adds a new column with the first free name of the form displayColumnN, selects it so it
    /// becomes the current column, and then opens its header for editing.
    /// </summary>
    public async Task AddDisplayColumn()
    {
      // Lazy query, re-evaluated on each Contains call, so the loop sees the current headers; with
      // displayColumn1 and displayColumn3 present, suffix 1 is taken and the name becomes
      // displayColumn2.
      IEnumerable<string> existingHeaders = _displayColumns.Select(bc => bc.Header);
      int nameSuffix = 1;
      string newDisplayColumnName = $"displayColumn{nameSuffix}";
      while (existingHeaders.Contains(newDisplayColumnName))
      {
        nameSuffix += 1;
        newDisplayColumnName = $"displayColumn{nameSuffix}";
      }
      QueryResultDataColumn newDisplayColumn = new QueryResultDataColumn
      {
        Id = Guid.NewGuid(),
        ConfigurationId = "Default",
        Header = newDisplayColumnName,
        IsNew = true,
        DataField = "Values[0].DisplayColumnValues",
        UseIndexer = true
      };
      // The handler is attached before the column joins the list so its HasChanges, IsVisible and
      // IsEditing changes reach the pane.
      newDisplayColumn.PropertyChanged += DisplayColumn_PropertyChanged;
      _displayColumns.Add(newDisplayColumn);
      // Clearing and adding raises two selection changes; after the Add exactly one column is
      // selected, so it becomes CurrentDisplayColumn.
      SelectedDisplayColumns.Clear();
      SelectedDisplayColumns.Add(newDisplayColumn);
      DisplayColumnInEditMode = newDisplayColumn;
      //Task delay needed to avoid a race condition between the renaming and the adding DataGrid Rows operations.
      await Task.Delay(100);
      newDisplayColumn.IsEditing = true;
      HasChanges = true;
      // The new column's visibility may change the tri-state, so it is recomputed after adding.
      EvaluateDisplayColumnsVisibility();
    }

    /// <summary>
    /// Finds the local column with the same Id, so the argument may be a different object
    /// representing the same column; an unknown Id does nothing.
    /// </summary>
    public async Task RenameDisplayColumn(QueryResultDataColumn displayColumn)
    {
      QueryResultDataColumn targetColumn = _displayColumns.FirstOrDefault(bc => bc.Id == displayColumn.Id);
      if (targetColumn != null)
      {
        DisplayColumnInEditMode = targetColumn;
        //Task delay needed to avoid a race condition between the renaming and the adding DataGrid Rows operations.
        await Task.Delay(100);
        targetColumn.IsEditing = true;
      }
    }
    #endregion
    #region public properties

    /// <summary>
    /// Setting the text reapplies the filters at once, using whichever of type or property search
    /// is enabled.
    /// </summary>
    public string SearchText
    {
      get
      {
        return _searchText;
      }
      set
      {
        _searchText = value;
        PerformSearch();
        NotifyPropertyChanged(nameof(SearchText));
      }
    }
    public bool IsOffline
    {
      get
      {
        return _isOffline;
      }
      set
      {
        _isOffline = value;
        NotifyPropertyChanged(nameof(IsOffline));
      }
    }

    public bool HasChanges
    {
      get
      {
        return _hasChanges;
      }
      set
      {
        _hasChanges = value;
        NotifyPropertyChanged(nameof(HasChanges));
      }
    }

    public bool HasQueryItems
    {
      get
      {
        return _hasQueryItems;
      }
      set
      {
        _hasQueryItems = value;
        NotifyPropertyChanged(nameof(HasQueryItems));
      }
    }

    /// <summary>
    /// True or false pushes that visibility to every column and raises one manager event per
    /// column; null only records the mixed state and leaves the columns alone.
    /// </summary>
    public bool? AllDisplayColumnsAreVisible
    {
      get
      {
        return _allDisplayColumnsAreVisible;
      }
      set
      {
        _allDisplayColumnsAreVisible = value;
        NotifyPropertyChanged(nameof(AllDisplayColumnsAreVisible));
        if (_allDisplayColumnsAreVisible.HasValue)
        {
          // Suppression keeps each column's IsVisible change from re-running the tri-state
          // evaluation and from raising a second manager event for the same column.
          _ignoreVisibilityPropertyChanged = true;
          foreach (QueryResultDataColumn displayColumn in _displayColumns)
          {
            displayColumn.IsVisible = _allDisplayColumnsAreVisible.Value;
            _parentKnowledgeGraphView?.QueryResultsManager?.RaiseQueryResultDataColumnChangedEvent(DisplayColumnUpdateDirection.FromConfiguration, displayColumn);
          }
          _ignoreVisibilityPropertyChanged = false;
        }
      }
    }

    public ObservableCollection<QueryResultDataColumn> DisplayColumns
    {
      get
      {
        return _displayColumns;
      }
      set
      {
        _displayColumns = value;
        NotifyPropertyChanged(nameof(DisplayColumns));
      }
    }

    public ObservableCollection<QueryResultDataColumn> SelectedDisplayColumns
    {
      get
      {
        return _selectedDisplayColumns;
      }
      set
      {
        _selectedDisplayColumns = value;
        NotifyPropertyChanged(nameof(SelectedDisplayColumns));
      }
    }

    /// <summary>
    /// Setting a column rebuilds both type trees from the stored dictionaries and reapplies any
    /// active search; setting null empties them. HasQueryItems is recomputed either way.
    /// </summary>
    public QueryResultDataColumn CurrentDisplayColumn
    {
      get
      {
        return _currentDisplayColumn;
      }
      set
      {
        _currentDisplayColumn = value;
        NotifyPropertyChanged(nameof(CurrentDisplayColumn));
        if (_currentDisplayColumn != null)
        {
          CreateQueryItems();
          if (!string.IsNullOrEmpty(_searchText))
            PerformSearch();
        }
        else
        {
          _entityQueryItems.Clear();
          _relationShipQueryItems.Clear();
          _configuredQueryItemProperties.Clear();
        }
        HasQueryItems = _entityQueryItems.Count > 0 || _relationShipQueryItems.Count > 0;
      }
    }

    public QueryResultDataColumn DisplayColumnInEditMode
    {
      get
      {
        return _displayColumnInEditMode;
      }
      set
      {
        _displayColumnInEditMode = value;
        NotifyPropertyChanged(nameof(DisplayColumnInEditMode));
      }
    }

    public ObservableCollection<string> Configurations
    {
      get
      {
        return _configurations;
      }
      set
      {
        _configurations = value;
        NotifyPropertyChanged(nameof(Configurations));
      }
    }

    public string CurrentConfiguration
    {
      get
      {
        return _currentConfiguration;
      }
      set
      {
        _currentConfiguration = value;
        NotifyPropertyChanged(nameof(CurrentConfiguration));
      }
    }

    public ObservableCollection<QueryItemModel> EntityQueryItems
    {
      get
      {
        return _entityQueryItems;
      }
      set
      {
        _entityQueryItems = value;
        NotifyPropertyChanged(nameof(EntityQueryItems));
      }
    }

    public ObservableCollection<QueryItemModel> RelationShipQueryItems
    {
      get
      {
        return _relationShipQueryItems;
      }
      set
      {
        _relationShipQueryItems = value;
        NotifyPropertyChanged(nameof(RelationShipQueryItems));
      }
    }

    public ObservableCollection<QueryItemPropertyModel> ConfiguredQueryItemProperties
    {
      get
      {
        return _configuredQueryItemProperties;
      }
      set
      {
        _configuredQueryItemProperties = value;
        NotifyPropertyChanged(nameof(ConfiguredQueryItemProperties));
      }
    }

    public ObservableCollection<QueryItemPropertyModel> SelectedQueryItemProperties
    {
      get
      {
        return _selectedQueryItemProperties;
      }
      set
      {
        _selectedQueryItemProperties = value;
        NotifyPropertyChanged(nameof(SelectedQueryItemProperties));
      }
    }

    /// <summary>
    /// Moves the column-changed subscription from the old view's manager to the new one; when the
    /// new value is null or has no manager, the columns and search are also cleared and the next
    /// activation reloads.
    /// </summary>
    public IKnowledgeGraphViewVM ParentKnowledgeGraphView
    {
      get
      {
        return _parentKnowledgeGraphView;
      }
      set
      {
        if (_parentKnowledgeGraphView != null && _parentKnowledgeGraphView.QueryResultsManager != null)
          _parentKnowledgeGraphView.QueryResultsManager.QueryResultDataColumnChanged -= QueryResultsManager_QueryResultDataColumnChanged;
        _parentKnowledgeGraphView = value;
        if (_parentKnowledgeGraphView != null && _parentKnowledgeGraphView.QueryResultsManager != null)
          _parentKnowledgeGraphView.QueryResultsManager.QueryResultDataColumnChanged += QueryResultsManager_QueryResultDataColumnChanged;
        else
        {
          _displayColumns.Clear();
          // Clearing the search through the property also resets any active filters.
          SearchText = String.Empty;
          _isDataModelInitialized = false;
        }
        NotifyPropertyChanged(nameof(ParentKnowledgeGraphView));
      }
    }

    public bool UseTypeSearch
    {
      get
      {
        return _useTypeSearch;
      }
      set
      {
        _useTypeSearch = value;
        NotifyPropertyChanged(nameof(UseTypeSearch));
      }
    }

    public bool UsePropertySearch
    {
      get
      {
        return _usePropertySearch;
      }
      set
      {
        _usePropertySearch = value;
        NotifyPropertyChanged(nameof(UsePropertySearch));
      }
    }

    public bool UseTypeSortAscending
    {
      get
      {
        return _useTypeSortAscending;
      }
      set
      {
        _useTypeSortAscending = value;
        NotifyPropertyChanged(nameof(UseTypeSortAscending));
      }
    }

    public bool UseTypeSortDescending
    {
      get
      {
        return _useTypeSortDescending;
      }
      set
      {
        _useTypeSortDescending = value;
        NotifyPropertyChanged(nameof(UseTypeSortDescending));
      }
    }

    public bool UsePropertySortFromModel
    {
      get
      {
        return _usePropertySortFromModel;
      }
      set
      {
        _usePropertySortFromModel = value;
        NotifyPropertyChanged(nameof(UsePropertySortFromModel));
      }
    }

    public bool UsePropertySortAscending
    {
      get
      {
        return _usePropertySortAscending;
      }
      set
      {
        _usePropertySortAscending = value;
        NotifyPropertyChanged(nameof(UsePropertySortAscending));
      }
    }

    public bool UsePropertySortDescending
    {
      get
      {
        return _usePropertySortDescending;
      }
      set
      {
        _usePropertySortDescending = value;
        NotifyPropertyChanged(nameof(UsePropertySortDescending));
      }
    }

    public DisplayColumnDropHandler DropHandler
    {
      get { return _displayColumnDropHandler; }
    }

    public bool ToggleDisplayColumnsActivity
    {
      get
      {
        return _toggleDisplayColumnsActivity;
      }
      set
      {
        _toggleDisplayColumnsActivity = value;
        NotifyPropertyChanged(nameof(ToggleDisplayColumnsActivity));
      }
    }

    /// <summary>
    /// Commands below are created on first access and cached in their fields, so every binding
    /// shares one instance.
    /// </summary>
    public ICommand DeleteQueryItemPropertiesCommand
    {
      get
      {
        return _deleteQueryItemPropertiesCommand ?? (_deleteQueryItemPropertiesCommand = new RelayCommand(() => {
          // Works on a copy because the loop removes from the list it reads; clearing IsUsed also
          // removes each property from the configured list through
          // QueryItemProperty_PropertyChanged.
          List<QueryItemPropertyModel> copyOfSelectedQueryItemProperties = _selectedQueryItemProperties.ToList();
          foreach (QueryItemPropertyModel qip in copyOfSelectedQueryItemProperties)
          {
            _selectedQueryItemProperties.Remove(qip);
            qip.IsUsed = false;
          }
        }, () => {
          return _selectedQueryItemProperties.Count > 0;
        }, true));
      }
    }

    /// <summary>
    /// Command parameter is the property to remove; a non-property parameter does nothing.
    /// </summary>
    public ICommand DeleteUnderlyingQueryItemPropertyCommand
    {
      get
      {
        return _deleteUnderlyingQueryItemPropertyCommand ?? (_deleteUnderlyingQueryItemPropertyCommand = new RelayCommand((e) => {
          QueryItemPropertyModel qip = e as QueryItemPropertyModel;
          if (qip != null)
          {
            if (_selectedQueryItemProperties.Contains(qip))
              _selectedQueryItemProperties.Remove(qip);
            qip.IsUsed = false;
          }
        }, () => {
          return true;
        }, true));
      }
    }
    
    public ICommand AddDisplayColumnCommand
    {
      get
      {
        return _addDisplayColumnCommand ?? (_addDisplayColumnCommand = new RelayCommand(async () => {
          await AddDisplayColumn();
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// Only marks the selected columns; they stay in the list until ApplyChanges removes them, and
    /// Cancel brings them back by reloading.
    /// </summary>
    public ICommand DeleteDisplayColumnsCommand
    {
      get
      {
        return _deleteDisplayColumnsCommand ?? (_deleteDisplayColumnsCommand = new RelayCommand(() => {
          List<QueryResultDataColumn> copyOfSelectedDisplayColumns = _selectedDisplayColumns.ToList();
          foreach (QueryResultDataColumn displayColumn in copyOfSelectedDisplayColumns)
          {
            displayColumn.IsDeleted = true;
          }
          HasChanges = true;
        }, () => {
          return _selectedDisplayColumns.Count > 0;
        }, true));
      }
    }

    public ICommand DeleteUnderlyingDisplayColumnCommand
    {
      get
      {
        return _deleteUnderlyingDisplayColumnCommand ?? (_deleteUnderlyingDisplayColumnCommand = new RelayCommand((e) => {
          QueryResultDataColumn displayColumn = e as QueryResultDataColumn;
          if (displayColumn != null)
          {
            displayColumn.IsDeleted = true;
            HasChanges = true;
          }
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// Ends any edit in progress first, which triggers validation of that header, so at most one
    /// header is edited at a time; the CanExecute check guarantees the index 0 access has exactly
    /// one selected column.
    /// </summary>
    public ICommand RenameDisplayColumnCommand
    {
      get
      {
        return _renameDisplayColumnCommand ?? (_renameDisplayColumnCommand = new RelayCommand(() => {
          QueryResultDataColumn targetColumn = _displayColumns.FirstOrDefault(bc => bc.IsEditing);
          if (targetColumn != null)
            targetColumn.IsEditing = false;
          _selectedDisplayColumns[0].IsEditing = true;
        }, () => {
          return _selectedDisplayColumns.Count == 1;
        }, true));
      }
    }

    /// <summary>
    /// Same as the command above, but for the column passed as the parameter instead of the
    /// selection.
    /// </summary>
    public ICommand RenameUnderlyingDisplayColumnCommand
    {
      get
      {
        return _renameUnderlyingDisplayColumnCommand ?? (_renameUnderlyingDisplayColumnCommand = new RelayCommand((e) => {
          QueryResultDataColumn displayColumn = e as QueryResultDataColumn;
          if (displayColumn != null)
          {
            QueryResultDataColumn targetColumn = _displayColumns.FirstOrDefault(bc => bc.IsEditing);
            if (targetColumn != null)
              targetColumn.IsEditing = false;
            displayColumn.IsEditing = true;
          }
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// Moves each selected column up one place, processing them in list order so a moved column
    /// never jumps over another selected one; selected columns at indices 2 and 3 end at 1 and 2 in
    /// the same order.
    /// </summary>
    public ICommand MoveUpDisplayColumnCommand
    {
      get
      {
        return _moveUpDisplayColumnCommand ?? (_moveUpDisplayColumnCommand = new RelayCommand(() => {
          List<QueryResultDataColumn> orderedDisplayColumns = _selectedDisplayColumns.OrderBy(sbc => _displayColumns.IndexOf(sbc)).ToList();
          foreach (QueryResultDataColumn displayColumn in orderedDisplayColumns)
          {
            int sourceIndex = _displayColumns.IndexOf(displayColumn);
            if (sourceIndex > 0)
              _displayColumns.Move(sourceIndex, sourceIndex - 1);
            // Marking the column also sets the pane's HasChanges through
            // DisplayColumn_PropertyChanged.
            displayColumn.HasChanges = true;
          }
        }, () => {
          bool result = _selectedDisplayColumns.Count > 0;
          if (result)
          {
            // The command is enabled only if no selected column is already first.
            int lowBoundIndex = _selectedDisplayColumns.Min(sbc => _displayColumns.IndexOf(sbc));
            result &= (lowBoundIndex > 0);
          }
          return result;
        }, true));
      }
    }

    /// <summary>
    /// Mirror of MoveUp: iterating from the last selected column backwards keeps the selection's
    /// order; indices 2 and 3 end at 3 and 4.
    /// </summary>
    public ICommand MoveDownDisplayColumnCommand
    {
      get
      {
        return _moveDownDisplayColumnCommand ?? (_moveDownDisplayColumnCommand = new RelayCommand(() => {
          List<QueryResultDataColumn> orderedDisplayColumns = _selectedDisplayColumns.OrderBy(sbc => _displayColumns.IndexOf(sbc)).ToList();
          for (int i = orderedDisplayColumns.Count - 1; i >= 0; i--)
          {
            QueryResultDataColumn displayColumn = orderedDisplayColumns[i];
            int sourceIndex = _displayColumns.IndexOf(displayColumn);
            if (sourceIndex < _displayColumns.Count - 1)
              _displayColumns.Move(sourceIndex, sourceIndex + 1);
            displayColumn.HasChanges = true;
          }
        }, () => {
          bool result = _selectedDisplayColumns.Count > 0;
          if (result)
          {
            // The command is enabled only if no selected column is already last.
            int highBoundIndex = _selectedDisplayColumns.Max(sbc => _displayColumns.IndexOf(sbc));
            result &= (highBoundIndex < _displayColumns.Count - 1);
          }
          return result;
        }, true));
      }
    }

    /// <summary>
    /// Parameter must be a bool; it expands or collapses every type item in both trees and ignores
    /// other parameter types.
    /// </summary>
    public ICommand SetPropertyExpansionCommand
    {
      get
      {
        return _setPropertyExpansionCommand ?? (_setPropertyExpansionCommand = new RelayCommand((e) => {
          if (e is bool expanded)
          {
            foreach (QueryItemModel entityQueryItem in _entityQueryItems)
              entityQueryItem.IsExpanded = expanded;
            foreach (QueryItemModel relationShipQueryItem in _relationShipQueryItems)
              relationShipQueryItem.IsExpanded = expanded;
          }
        }, () => {
          return true;
        }, true));
      }
    }
    
    /// <summary>
    /// "Type" filters type items by name, "Property" filters the properties within each type; any
    /// other string keeps the current mode but still re-runs the search.
    /// </summary>
    public ICommand SetSearchTypeCommand
    {
      get
      {
        return _setSearchTypeCommand ?? (_setSearchTypeCommand = new RelayCommand((e) => {
          if (e is string searchType)
          {
            switch (searchType)
            {
              case "Type":
                UseTypeSearch = true;
                UsePropertySearch = false;
                break;
              case "Property":
                UseTypeSearch = false;
                UsePropertySearch = true;
                break;
            }
            PerformSearch();
          }
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// "Ascending" or "Descending" sets the type order; other strings leave the flags unchanged and
    /// re-sort with the current ones.
    /// </summary>
    public ICommand SetTypeSortCommand
    {
      get
      {
        return _setTypeSortCommand ?? (_setTypeSortCommand = new RelayCommand((e) => {
          if (e is string sortDirection)
          {
            switch (sortDirection)
            {
              case "Ascending":
                UseTypeSortAscending = true;
                UseTypeSortDescending = false;
                break;
              case "Descending":
                UseTypeSortAscending = false;
                UseTypeSortDescending = true;
                break;
            }
            PerformTypeSort();
          }
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// "Model" keeps the order from the data model, "Ascending" and "Descending" sort the
    /// properties inside each type; other strings only re-apply the current mode.
    /// </summary>
    public ICommand SetPropertySortCommand
    {
      get
      {
        return _setPropertySortCommand ?? (_setPropertySortCommand = new RelayCommand((e) => {
          if (e is string sortDirection)
          {
            switch (sortDirection)
            {
              case "Model":
                UsePropertySortFromModel = true;
                UsePropertySortAscending = false;
                UsePropertySortDescending = false;
                break;
              case "Ascending":
                UsePropertySortFromModel = false;
                UsePropertySortAscending = true;
                UsePropertySortDescending = false;
                break;
              case "Descending":
                UsePropertySortFromModel = false;
                UsePropertySortAscending = false;
                UsePropertySortDescending = true;
                break;
            }
            PerformPropertySort();
          }
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// Clearing IsUsed on each configured property removes it through
    /// QueryItemProperty_PropertyChanged, so the copy keeps the loop from iterating a shrinking
    /// list.
    /// </summary>
    public ICommand UnselectAllPropertiesCommand
    {
      get
      {
        return _unselectAllPropertiesCommand ?? (_unselectAllPropertiesCommand = new RelayCommand(() => {
          List<QueryItemPropertyModel> copyOfConfiguredQueryItemProperties = _configuredQueryItemProperties.ToList();
          foreach (QueryItemPropertyModel qip in copyOfConfiguredQueryItemProperties)
          {
            qip.IsUsed = false;
          }
        }, () => {
          return true;
        }, true));
      }
    }

    /// <summary>
    /// Applies without a context change, so HasChanges stays true if any column still has an error.
    /// </summary>
    public void ApplyCommand()
    {
      ApplyChanges(false);
      ToggleDisplayColumnsActivity = !_toggleDisplayColumnsActivity;
    }

    public bool CanApplyCommand()
    {
      return _hasChanges;
    }

    /// <summary>
    /// Discards local edits by reloading fresh clones from the manager, including columns marked
    /// deleted.
    /// </summary>
    public void CancelCommand()
    {
      RefreshDisplayColumns();
      HasChanges = false;
      ToggleDisplayColumnsActivity = !_toggleDisplayColumnsActivity;
    }

    public bool CanCancelCommand()
    {
      return _hasChanges;
    }

    #endregion
    #region private methods
    /// <summary>
    /// Rebuilds both trees from scratch; the configured list is refilled by
    /// PublishQueryItemCollection with the properties the current column already uses.
    /// </summary>
    private void CreateQueryItems()
    {
      _entityQueryItems.Clear();
      _relationShipQueryItems.Clear();
      _configuredQueryItemProperties.Clear();
      PublishQueryItemCollection(_availableEntityQueryItems, _entityQueryItems);
      PublishQueryItemCollection(_availableRelationShipQueryItems, _relationShipQueryItems);
    }

    /// <summary>
    /// Builds one item per type name with one property per listed name; requires a non-null current
    /// column, whose ConfiguredProperties decides each property's initial IsUsed.
    /// </summary>
    private void PublishQueryItemCollection(Dictionary<string, List<string>> availableQueryItems, ObservableCollection<QueryItemModel> queryItems)
    {
      foreach (string queryItemName in availableQueryItems.Keys)
      {
        QueryItemModel queryItem = new QueryItemModel { Name = queryItemName };
        foreach (string propertyName in availableQueryItems[queryItemName])
        {
          QueryItemPropertyModel property = new QueryItemPropertyModel { ParentModel = queryItem, ParentEntityTypeName = queryItemName, Name = propertyName };
          queryItem.Properties.Add(property);
          // IsUsed is set before the change handler is attached, so loading the saved state does
          // not mark the column or pane as changed.
          property.IsUsed = _currentDisplayColumn.ConfiguredProperties.ContainsKey(queryItemName) && _currentDisplayColumn.ConfiguredProperties[queryItemName].Contains(propertyName);
          if (property.IsUsed)
            _configuredQueryItemProperties.Add(property);
          property.PropertyChanged += QueryItemProperty_PropertyChanged;
        }
        // Starts every item with an empty filter; PerformSearch applies the real text afterwards
        // when one is set.
        queryItem.RefreshFilter(string.Empty);
        queryItems.Add(queryItem);
      }
    }

    /// <summary>
    /// Keeps the configured list and the current column's ConfiguredProperties in step with each
    /// IsUsed toggle and marks both the column and the pane as changed.
    /// </summary>
    private void QueryItemProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsUsed")
      {
        QueryItemPropertyModel qip = sender as QueryItemPropertyModel;
        if (qip != null)
        {
          if (qip.IsUsed)
            _configuredQueryItemProperties.Add(qip);
          else
            _configuredQueryItemProperties.Remove(qip);
          _currentDisplayColumn.HasChanges = true;
          HasChanges = true;
          ApplyConfiguredProperties();
        }
      }
    }

    /// <summary>
    /// Rebuilds ConfiguredProperties as type name to distinct property names; configured
    /// Person.name, Person.age and Place.name give Person with [name, age] and Place with [name].
    /// </summary>
    private void ApplyConfiguredProperties()
    {
      Dictionary<string, List<string>> selectedProperties = new Dictionary<string, List<string>>();
      foreach (QueryItemPropertyModel property in _configuredQueryItemProperties)
      {
        if (!selectedProperties.ContainsKey(property.ParentEntityTypeName))
          selectedProperties.Add(property.ParentEntityTypeName, new List<string>());
        if (!selectedProperties[property.ParentEntityTypeName].Contains(property.Name))
          selectedProperties[property.ParentEntityTypeName].Add(property.Name);
      }
      _currentDisplayColumn.ConfiguredProperties = selectedProperties;
    }

    /// <summary>
    /// Replaces the local columns with fresh clones of the manager's columns so edits stay local
    /// until applied, then selects the first one.
    /// </summary>
    private void RefreshDisplayColumns()
    {
      foreach (QueryResultDataColumn displayColumn in _displayColumns)
      {
        // Handlers are detached before clearing so discarded columns no longer raise changes into
        // this pane.
        displayColumn.PropertyChanged -= DisplayColumn_PropertyChanged;
      }
      _displayColumns.Clear();
      if (_parentKnowledgeGraphView != null && _parentKnowledgeGraphView.QueryResultsManager != null)
      {
        foreach (QueryResultDataColumn displayColumn in _parentKnowledgeGraphView.QueryResultsManager.DisplayColumns)
        {
          // Each clone is edited locally; ApplyChanges later sends clones back rather than these
          // objects.
          QueryResultDataColumn displayColumnCopy = displayColumn.Clone();
          displayColumnCopy.PropertyChanged += DisplayColumn_PropertyChanged;
          _displayColumns.Add(displayColumnCopy);
        }
      }
      // With no columns the previous selection is kept; otherwise Clear then Add leaves exactly
      // the first column selected, making it CurrentDisplayColumn.
      if (_displayColumns.Count > 0)
      {
        _selectedDisplayColumns.Clear();
        _selectedDisplayColumns.Add(_displayColumns[0]);
      }
    }

    /// <summary>
    /// Type search and property search are applied independently: each mode either filters by the
    /// current text or clears its own filter.
    /// </summary>
    private void PerformSearch()
    {
      if (_useTypeSearch)
      {
        // Keeps a type item when its name contains the search text, ignoring case under the
        // current culture; an empty text keeps every item.
        _entityQueryItemsCollectionView.Filter = item =>
        {
          QueryItemModel qim = item as QueryItemModel;
          return ((qim != null) && (qim.Name.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0));
        };

        _relationShipQueryItemsCollectionView.Filter = item =>
        {
          QueryItemModel qim = item as QueryItemModel;
          return ((qim != null) && (qim.Name.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0));
        };
      }
      else
      {
        _entityQueryItemsCollectionView.Filter = null;
        _relationShipQueryItemsCollectionView.Filter = null;
      }

      // Property search is delegated to each type item's RefreshFilter; turning it off passes an
      // empty text to every item.
      if (_usePropertySearch)
      {
        foreach (QueryItemModel queryItem in _entityQueryItems)
        {
          queryItem.RefreshFilter(_searchText);
        }

        foreach (QueryItemModel queryItem in _relationShipQueryItems)
        {
          queryItem.RefreshFilter(_searchText);
        }
      }
      else
      {
        foreach (QueryItemModel queryItem in _entityQueryItems)
        {
          queryItem.RefreshFilter(string.Empty);
        }

        foreach (QueryItemModel queryItem in _relationShipQueryItems)
        {
          queryItem.RefreshFilter(string.Empty);
        }
      }
    }

    /// <summary>
    /// Replaces the name sort on both type views in one step; the same descending or ascending name
    /// order is used for entities and relationships.
    /// </summary>
    private void PerformTypeSort()
    {
      _entityQueryItemsCollectionView.SortDescriptions.Clear();
      _relationShipQueryItemsCollectionView.SortDescriptions.Clear();
      ListSortDirection sortDirection = _useTypeSortAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
      SortDescription queryItemsNameAscending = new SortDescription("Name", sortDirection);
      _entityQueryItemsCollectionView.SortDescriptions.Add(queryItemsNameAscending);
      _relationShipQueryItemsCollectionView.SortDescriptions.Add(queryItemsNameAscending);
    }

    /// <summary>
    /// Descending is passed whenever Ascending is not set, including Model mode, where applySorting
    /// is false.
    /// </summary>
    private void PerformPropertySort()
    {
      ListSortDirection sortDirection = _usePropertySortAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
      bool applySorting = !_usePropertySortFromModel;
      foreach (QueryItemModel queryItem in _entityQueryItems)
      {
        queryItem.RefreshSorting(applySorting, sortDirection);
      }

      foreach (QueryItemModel queryItem in _relationShipQueryItems)
      {
        queryItem.RefreshSorting(applySorting, sortDirection);
      }
    }

    /// <summary>
    /// Yes applies the edits to the current parent view; No, and test mode without asking, discard
    /// them by clearing and detaching, which forces a reload on the next activation.
    /// </summary>
    private void HandlePendingChanges()
    {
      if (!FrameworkApplication.TestMode)
      {
        MessageBoxResult result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.Dcp_ApplyPendingChangesMessage, Resources.Dcp_PendingChanges, MessageBoxButton.YesNo, MessageBoxImage.Question);
        if (result == MessageBoxResult.Yes)
          ApplyChanges(true);
        else
        {
          _displayColumns.Clear();
          ParentKnowledgeGraphView = null;
          HasChanges = false;
        }
      }
      else
      {
        _displayColumns.Clear();
        ParentKnowledgeGraphView = null;
        HasChanges = false;
      }
    }

    /// <summary>
    /// Sends clones of every column that is neither deleted nor in error to the parent's manager,
    /// then drops deleted columns locally and clears the new and changed flags on columns without
    /// errors.
    /// </summary>
    private void ApplyChanges(bool isContextChanged)
    {
      List<QueryResultDataColumn> copyOfDisplayColumns = new List<QueryResultDataColumn>();
      foreach (QueryResultDataColumn displayColumn in _displayColumns.Where(bc => !bc.IsDeleted && !bc.HasError))
      {
        copyOfDisplayColumns.Add(displayColumn.Clone());
      }
      if (_parentKnowledgeGraphView != null && _parentKnowledgeGraphView.QueryResultsManager != null)
      {
        // Columns in error are left out of the manager but stay in the local list for correction.
        _parentKnowledgeGraphView.QueryResultsManager.DisplayColumns = copyOfDisplayColumns;
        _parentKnowledgeGraphView.RefreshListView();
      }
      // ToList takes a snapshot because the loop removes from the collection it filters.
      foreach (QueryResultDataColumn markedForDeletionColumn in _displayColumns.Where(bc => bc.IsDeleted).ToList())
      {
        markedForDeletionColumn.PropertyChanged -= DisplayColumn_PropertyChanged;
        _displayColumns.Remove(markedForDeletionColumn);
      }
      foreach (QueryResultDataColumn sourceColumn in _displayColumns)
      {
        if (!sourceColumn.HasError)
        {
          sourceColumn.IsNew = false;
          sourceColumn.HasChanges = false;
        }
      }
      // A context change always clears HasChanges, so erroneous columns are dropped when switching
      // away; a plain Apply keeps it set while any column has an error.
      if (isContextChanged || (!isContextChanged && _displayColumns.All(dc => !dc.HasError)))
        HasChanges = false;
    }

    /// <summary>
    /// Routes column changes: a column becoming changed marks the pane, a visibility change updates
    /// the tri-state and the manager, and leaving edit mode sanitises and de-duplicates the header.
    /// </summary>
    private void DisplayColumn_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "HasChanges":
          QueryResultDataColumn initiator1 = sender as QueryResultDataColumn;
          // Only a change to true is forwarded, so clearing a column's flag in ApplyChanges does
          // not set the pane's flag again.
          if ((initiator1 != null) && (initiator1.HasChanges))
            HasChanges = true;
          break;
        case "IsVisible":
          QueryResultDataColumn initiator2 = sender as QueryResultDataColumn;
          if ((initiator2 != null) && (!_ignoreVisibilityPropertyChanged))
          {
            EvaluateDisplayColumnsVisibility();
            // FromConfiguration tells the manager the change came from this pane; changes arriving
            // from the manager are handled in QueryResultsManager_QueryResultDataColumnChanged.
            _parentKnowledgeGraphView?.QueryResultsManager?.RaiseQueryResultDataColumnChangedEvent(DisplayColumnUpdateDirection.FromConfiguration, initiator2);
          }
          break;
        case "IsEditing":
          QueryResultDataColumn initiator3 = sender as QueryResultDataColumn;
          if ((initiator3 != null) && (!initiator3.IsEditing))
          {
            // Sanitising runs first so the duplicate check compares the header as it will be kept.
            PerformValidation(initiator3);
            EvaluateDuplicateDisplayColumnHeaders(initiator3);
          }
          break;
      }
    }

    /// <summary>
    /// Only a single selected column has its properties shown; selecting none or several empties
    /// the trees.
    /// </summary>
    private void SelectedDisplayColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (_selectedDisplayColumns.Count == 1)
      {
        CurrentDisplayColumn = _selectedDisplayColumns[0];
      }
      else
      {
        CurrentDisplayColumn = null;
      }
    }

    /// <summary>
    /// Mirrors membership in the selected-properties list onto the ShowSelected flags of each
    /// property and its parent type for Add and Remove actions.
    /// </summary>
    private void SelectedQueryItemPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        foreach (QueryItemPropertyModel qip in e.OldItems)
        {
          qip.ParentModel.ShowSelected = false;
          qip.ShowSelected = false;
        }
      }
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (QueryItemPropertyModel qip in e.NewItems)
        {
          qip.ParentModel.ShowSelected = true;
          qip.ShowSelected = true;
        }
      }
    }

    /// <summary>
    /// Takes visibility changes that come from the manager, and only those with the ToConfiguration
    /// direction, into the matching local column by Id.
    /// </summary>
    private void QueryResultsManager_QueryResultDataColumnChanged(DisplayColumnUpdateDirection updateDirection, QueryResultDataColumn queryResultDataColumn)
    {
      if (updateDirection == DisplayColumnUpdateDirection.ToConfiguration)
      {
        QueryResultDataColumn matchingBindingColumn = _displayColumns.FirstOrDefault(bc => bc.Id == queryResultDataColumn.Id);
        if (matchingBindingColumn != null)
        {
          // Suppression stops the local IsVisible change from being raised back to the manager as
          // a FromConfiguration event.
          _ignoreVisibilityPropertyChanged = true;
          matchingBindingColumn.IsVisible = queryResultDataColumn.IsVisible;
          EvaluateDisplayColumnsVisibility();
          _ignoreVisibilityPropertyChanged = false;
        }
      }
    }

    /// <summary>
    /// Writes the field rather than the property, because the property setter would push a true or
    /// false value to every column.
    /// </summary>
    private void EvaluateDisplayColumnsVisibility()
    {
      int displayedColumns = _displayColumns.Count(bc => bc.IsVisible);
      // With three columns and two visible the result is null; an empty list counts as none
      // visible and gives false.
      if (displayedColumns == 0)
        _allDisplayColumnsAreVisible = false;
      else if (displayedColumns == _displayColumns.Count)
        _allDisplayColumnsAreVisible = true;
      else
        _allDisplayColumnsAreVisible = null;
      NotifyPropertyChanged(nameof(AllDisplayColumnsAreVisible));
    }

    /// <summary>
    /// Rewrites the header in place: a leading underscore, digit or space is dropped, later
    /// characters are kept only if they are letters, digits or underscores, and at most the first
    /// 31 characters are examined. "my col-2" becomes "mycol2".
    /// </summary>
    private void PerformValidation(QueryResultDataColumn targetColumn)
    {
      string sanitizedHeaderName = string.Empty;
      for (int index = 0; index < targetColumn.Header.Length; index++)
      {
        if (index >= 31)
          break;
        char headerChar = targetColumn.Header[index];
        if (index == 0)
        {
          if (headerChar == '_' || char.IsNumber(headerChar) || headerChar == ' ')
            continue;
          else
            sanitizedHeaderName += headerChar;
        }
        else
        {
          if (char.IsDigit(headerChar) || char.IsLetter(headerChar) || headerChar == '_')
            sanitizedHeaderName += headerChar;
        }
      }
      // The header is written only when it differs, which avoids a redundant change notification.
      if (sanitizedHeaderName != targetColumn.Header)
        targetColumn.Header = sanitizedHeaderName;
    }

    /// <summary>
    /// Appends a numeric suffix to the original header until it is unique among the other columns;
    /// with "name" and "name1" already used, "name" becomes "name2". Empty headers are left as they
    /// are.
    /// </summary>
    private void EvaluateDuplicateDisplayColumnHeaders(QueryResultDataColumn targetColumn)
    {
      if (!string.IsNullOrEmpty(targetColumn.Header))
      {
        IEnumerable<string> existingHeaders = _displayColumns.Where(bc => bc != targetColumn).Select(bc => bc.Header);
        int nameSuffix = 1;
        string newDisplayColumnName = targetColumn.Header;
        // The lazy header query is re-evaluated on each Contains call, and each attempt appends
        // the suffix to the original header rather than to the previous attempt.
        while (existingHeaders.Contains(newDisplayColumnName))
        {
          newDisplayColumnName = $"{targetColumn.Header}{nameSuffix}";
          nameSuffix += 1;
        }
        if (newDisplayColumnName != targetColumn.Header)
          targetColumn.Header = newDisplayColumnName;
      }
    }
    #endregion
  }
}
