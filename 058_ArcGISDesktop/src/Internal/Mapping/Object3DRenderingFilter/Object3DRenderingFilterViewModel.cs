/*
 * Lets the user edit a layer's 3D object rendering filter as a list of filter blocks, and writes
 * every change back to the layer. InitializeViewModel must run first. It fills the field-to-values
 * map and the sorted manager filter type list from the summary statistics, builds the blocks, and
 * then sets ViewModelInitialized, which gates every later apply. Changes reach ApplyAsync from
 * three places: block PropertyChanged events, manager filter type IsChecked changes, and debounced
 * collection changes. ApplyAsync rebuilds a whole CIM filter with the same ID and sends it to the
 * layer on the QueuedTask. For building scene layers, filter-changed events re-read the matching
 * filter on the UI thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
  /// <summary>
  /// A view model for Object3DRenderingFilterDockPane
  /// </summary>
  public class Object3DRenderingFilterViewModel : ViewModelBase, IDisposable
  {
    #region Fields

    /// <summary>
    /// ID of the filter being edited. ApplyAsync writes it back unchanged, and RefreshFilter
    /// ignores events for filters with any other ID.
    /// </summary>
    private string _filterID;
    private Layer _layer;

    private string _description;
    private string _name;
    private Object3DRenderingFilterDockPanePage _selectedPage;
    private ObservableCollection<Object3DRenderingFilterBlockViewModel> _filterBlocks = new ObservableCollection<Object3DRenderingFilterBlockViewModel>();
    private bool _viewModelInitialized = false;
    private bool _disposed = false;
    /// <summary>
    /// Only entries whose name matches a common field, ignoring case, become filter types.
    /// </summary>
    private ISummaryStatisticsInterop[] _summaryStatistics;
    private Fields _commonFields;
    private bool _canDrag = true;
    /// <summary>
    /// Maps a field name to its most frequent values, with case-insensitive keys. The same instance
    /// is handed to every block through FilterParameters and is cleared and refilled by
    /// InitializeViewModel.
    /// </summary>
    private Dictionary<string, List<string>> _fieldTypeToValues = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Name of the field whose statistics report the model name demolishedPhase; stays null if none
    /// matches.
    /// </summary>
    private string _demolishedPhaseFieldType;
    /// <summary>
    /// Name of the field whose statistics report the model name createdPhase; AddFilterBlock
    /// pre-fills all of its frequent values.
    /// </summary>
    private string _createdPhaseFieldType;
    private List<ManagerFilterTypeViewModel> _managerFilterTypes = new List<ManagerFilterTypeViewModel>();
    /// <summary>
    /// Debounces collection changes so a burst of adds, moves or removes produces one apply.
    /// </summary>
    private DispatcherTimer _filterBlocksChangedTimer;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Stores the inputs and wires commands only; no blocks or filter types exist until
    /// InitializeViewModel is called.
    /// </summary>
    public Object3DRenderingFilterViewModel(Layer layer, ISummaryStatisticsInterop[] summaryStatistics, Fields commonFields)
    {
      _layer = layer;
      _summaryStatistics = summaryStatistics;
      _commonFields = commonFields;

      // CanDrag is false for the duration of a splitter drag.
      GridSplitterDragStartedCmd = new RelayCommand(() =>
      {
        CanDrag = false;
      }, true);

      GridSplitterDragCompletedCmd = new RelayCommand(() =>
      {
        CanDrag = true;
      }, true);

      AddFilterBlockCmd = new RelayCommand(AddFilterBlock, () => CanAddFilterBlock, true, true);
      MoveFilterBlockUpCmd = new RelayCommand(x => MoveFilterBlockUp(x as Object3DRenderingFilterBlockViewModel), x => CanMoveFilterBlockUp(x), true, true);
      MoveFilterBlockDownCmd = new RelayCommand(x => MoveFilterBlockDown(x as Object3DRenderingFilterBlockViewModel), x => CanMoveFilterBlockDown(x), true, true);
      DeleteFilterBlockCmd = new RelayCommand(x => DeleteFilterBlock(x as Object3DRenderingFilterBlockViewModel), () => true, true, true);
      FilterTypesSearchCmd = new RelayCommand(FilterTypesSearch, () => true, true, true);

      // 500 ms of quiet after the last collection change is needed before the timer ticks.
      _filterBlocksChangedTimer = new DispatcherTimer()
      {
        Interval = TimeSpan.FromMilliseconds(500)
      };
      _filterBlocksChangedTimer.Tick += _filterBlocksChangedTimer_Tick;

      // Only building scene layers subscribe; Dispose repeats the same type test to unsubscribe.
      if (layer is BuildingSceneLayer)
        BuildingSceneLayerFilterChangedEvent.Subscribe(OnFilterChanged, false);
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Guarded by _disposed, so repeated calls do nothing.
    /// </summary>
    public void Dispose()
    {
      if (!_disposed)
      {
        if (GridSplitterDragStartedCmd != null)
        {
          GridSplitterDragStartedCmd.Disconnect();
        }

        if (GridSplitterDragCompletedCmd != null)
        {
          GridSplitterDragCompletedCmd.Disconnect();
        }

        if (AddFilterBlockCmd != null)
        {
          AddFilterBlockCmd.Disconnect();
        }

        if (MoveFilterBlockUpCmd != null)
        {
          MoveFilterBlockUpCmd.Disconnect();
        }

        if (MoveFilterBlockDownCmd != null)
        {
          MoveFilterBlockDownCmd.Disconnect();
        }

        if (DeleteFilterBlockCmd != null)
        {
          DeleteFilterBlockCmd.Disconnect();
        }

        if (FilterTypesSearchCmd != null)
        {
          FilterTypesSearchCmd.Disconnect();
        }

        _filterBlocksChangedTimer.Tick -= _filterBlocksChangedTimer_Tick;

        if (_layer is BuildingSceneLayer)
          BuildingSceneLayerFilterChangedEvent.Unsubscribe(OnFilterChanged);

        if (ManagerFilterTypes != null)
          ManagerFilterTypes.ForEach(x => x.PropertyChanged -= managerFilterType_PropertyChanged);

        _disposed = true;
      }
    }

    /// <summary>
    /// Initialize the view model from a rendering filter
    /// </summary>
    /// <param name="filter"></param>
    public void InitializeViewModel(CIMObject3DRenderingFilter filter)
    {
      // Any exception is traced and swallowed, leaving ViewModelInitialized false, so later edits
      // are not applied.
      try
      {
        // Clearing the flag first keeps the Name and Description setters below from triggering
        // ApplyAsync.
        ViewModelInitialized = false;

        if (_layer == null || filter == null)
          return;

        // Detaches the old blocks before they are replaced, so they can no longer trigger applies.
        if (FilterBlocks != null)
        {
          foreach (var item in FilterBlocks)
          {
            item.PropertyChanged -= fbvm_PropertyChanged;
          }
        }

        _filterID = filter.ID;
        Name = filter.Name;
        Description = filter.Description;

        _fieldTypeToValues.Clear();
        foreach (var summaryStatisticsInterop in _summaryStatistics)
        {
          string fieldName = summaryStatisticsInterop.GetName();

          // A statistic whose name repeats overwrites its map entry but adds another manager
          // filter type.
          if (_commonFields.FieldArray.Any(x => x.Name.ToLower() == fieldName.ToLower()))
          {
            ManagerFilterTypeViewModel mftvm = new ManagerFilterTypeViewModel(fieldName);
            ManagerFilterTypes.Add(mftvm);

            _fieldTypeToValues[fieldName] = summaryStatisticsInterop.GetMostFrequentValues().ToList();

            string modelName = summaryStatisticsInterop.GetModelName();
            // The model name, not the field name, identifies the phase fields.
            if (modelName == "demolishedPhase")
              _demolishedPhaseFieldType = fieldName;
            else if (modelName == "createdPhase")
              _createdPhaseFieldType = fieldName;
          }
        }

        // Orders the manager list by name using culture-sensitive string comparison.
        ManagerFilterTypes.Sort((x, y) => x.Name.CompareTo(y.Name));

        // Blocks must exist before InitManagerFilterTypeList, which derives checked and disabled
        // states from them.
        InitializeFilterBlocks(filter);
        
        InitManagerFilterTypeList();

        ViewModelInitialized = true;
      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Object3DRenderingFilterViewModel : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Object3DRenderingFilterViewModel : end ---");
      }
    }

    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// Filters with a null payload are ignored; the ID check happens in RefreshFilter.
    /// </summary>
    private void OnFilterChanged(BuildingSceneLayerFilterChangedEventArgs args)
    {
      if (args?.Filter == null)
        return;

      RefreshFilter(args.Filter);
    }

    private void RefreshFilter(CIMObject3DRenderingFilter filter)
    {
      // The event may arrive off the UI thread. The method re-enters itself on the UI thread
      // because it replaces collections bound to the view.
      if (!Utilities.IsOnUIThread)
      {
        Utilities.RunOnUIThread(() =>
        {
          RefreshFilter(filter);
        });
        return;
      }

      // Ignores events before initialization and events for other filters, so an edit here is not
      // re-read while loading.
      if (!ViewModelInitialized || _layer == null || _filterID != filter.ID)
        return;

      // With the flag cleared, the setters and collection changes below do not send the
      // just-received filter back to the layer.
      ViewModelInitialized = false;
      if (FilterBlocks != null)
      {
        foreach (var item in FilterBlocks)
        {
          item.PropertyChanged -= fbvm_PropertyChanged;
        }
      }

      Name = filter.Name;
      Description = filter.Description;

      InitializeFilterBlocks(filter);

      InitManagerFilterTypeList();

      ViewModelInitialized = true;
    }

    /// <summary>
    /// Assigning through the property moves the CollectionChanged handler to the new collection.
    /// Because ViewModelInitialized is false here, the adds only update available modes and never
    /// start the timer.
    /// </summary>
    private void InitializeFilterBlocks(CIMObject3DRenderingFilter filter)
    {
      FilterBlocks = new ObservableCollection<Object3DRenderingFilterBlockViewModel>();

      if (filter.FilterBlocks != null)
      {
        for (int i = 0; i < filter.FilterBlocks.Length; i++)
        {
          var filterBlock = filter.FilterBlocks[i];
          // AuthoringInfo.FilterBlocks is indexed in step with FilterBlocks, so both arrays must
          // have the same length and order.
          var filterBlockAuthoringInfo = filter.AuthoringInfo.FilterBlocks[i];
          var visibleFilterTypes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

          if (filterBlockAuthoringInfo.FilterStates != null)
          {
            foreach (var filterState in filterBlockAuthoringInfo.FilterStates)
            {
              // A null selection becomes an empty list; values are sorted, so ["b","a"] becomes
              // ["a","b"].
              var values = filterState.SelectedValues?.ToList() ?? new List<string>();
              values.Sort();
              visibleFilterTypes[filterState.FilterType] = values;
            }
          }

          FilterBlocks.Add(CreateFilterBlock(visibleFilterTypes, filterBlock.Mode, filterBlock.Title));
        }
      }
    }

    /// <summary>
    /// The block gets the shared value map and the current free modes.
    /// IncludeNullDemolishedFeatures is true only for a BuildingLayer. This view model listens to
    /// the block's PropertyChanged until a reload detaches it.
    /// </summary>
    private Object3DRenderingFilterBlockViewModel CreateFilterBlock(Dictionary<string, List<string>> visibleFilterTypes, Object3DRenderingMode object3DRenderingMode, string title)
    {
      FilterParameters filterBlockParameters = new FilterParameters()
      {
        FieldTypeToValues = _fieldTypeToValues,
        VisibleFilterTypes = visibleFilterTypes,
        Object3DRenderingMode = object3DRenderingMode,
        AvailableObject3DRenderingModes = AvailableObject3DRenderingModes,
        Fields = _commonFields,
        DemolishedPhaseFieldType = _demolishedPhaseFieldType,
        CreatedPhaseFieldType = _createdPhaseFieldType,
        Title = title,
        IncludeNullDemolishedFeatures = _layer is BuildingLayer
      };

      var fbvm = new Object3DRenderingFilterBlockViewModel(this, filterBlockParameters);
      fbvm.PropertyChanged += fbvm_PropertyChanged;
      return fbvm;
    }

    /// <summary>
    /// A manager type is checked if any block shows it, and disabled if any block has a checked
    /// value for it. For example, if one block shows Category with one value checked and another
    /// block hides it, Category is both checked and disabled.
    /// </summary>
    private void InitManagerFilterTypeList()
    {
      List<string> normallyVisibleTypes = new List<string>();
      List<string> disabledTypes = new List<string>();

      foreach (var item in FilterBlocks)
      {
        normallyVisibleTypes.AddRange(item.FilterTypes.Where(p => p.IsVisible).Select(p => p.Name));
        disabledTypes.AddRange(item.FilterTypes.Where(p => p.Values != null && p.Values.Any(a => a.IsChecked)).Select(p => p.Name));
      }

      ManagerFilterTypes.ForEach(x =>
      {
        {
          // turn on filter blocks
          x.PropertyChanged -= managerFilterType_PropertyChanged;
          // The handler is detached during this sync so that setting IsChecked does not apply the
          // filter.
          x.IsChecked = normallyVisibleTypes.Contains(x.Name);
          x.IsDisabled = disabledTypes.Contains(x.Name);
          x.PropertyChanged += managerFilterType_PropertyChanged;
        }
      });

      // Pushes the merged checked state back into every block, so all blocks show the same set of
      // types.
      UpdateFilterBlockStates();
    }

    /// <summary>
    /// Recomputes only the disabled flags, for example after a block is deleted, so types no longer
    /// holding checked values become enabled again.
    /// </summary>
    internal void UpdateManagerFilterTypeEnabledStates()
    {
      List<string> typesWithCheckedValues = new List<string>();

      foreach (var item in FilterBlocks)
      {
        // get the filter types that come back with checked items from filter blocks
        typesWithCheckedValues.AddRange(item.FilterTypes.Where(x => x.Values.Any(a => a.IsChecked)).Select(x => x.Name));
      }
      // if a filter type is using a block with checked values make sure the corresponding filter type is disabled
      ManagerFilterTypes.ForEach(x => x.IsDisabled = typesWithCheckedValues.Contains(x.Name));
    }

    private void fbvm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Selection and expansion are view-only and cause no apply.
      if (e.PropertyName == nameof(Object3DRenderingFilterBlockViewModel.SelectedFilterType)
      || e.PropertyName == nameof(Object3DRenderingFilterBlockViewModel.IsExpanded))
        return;

      // A title change is applied without refreshing the view; any other property refreshes it.
      bool needsToRefreshView = e.PropertyName != nameof(Object3DRenderingFilterBlockViewModel.Title);

      // A mode may be used by only one block, so changing one block's mode changes the choices
      // offered to every block.
      if (e.PropertyName == nameof(Object3DRenderingFilterBlockViewModel.SelectedObject3DRenderingMode))
      {
        foreach (var filterBlock in FilterBlocks)
        {
          filterBlock.UpdateAvailableObject3DRenderingModes(AvailableObject3DRenderingModes);
        }
      }

      // Fire-and-forget; the caller does not wait for the layer update.
      Util.NonAwaitCall(() => ApplyAsync(needsToRefreshView));
    }

    private void managerFilterType_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(ManagerFilterTypeViewModel.IsChecked))
        return;

      ManagerFilterTypeViewModel managerFilterTypeSender = sender as ManagerFilterTypeViewModel;
      if (managerFilterTypeSender == null)
        return;

      // Keyboard.Modifiers always returns None in test mode, so ctrl handling is skipped there
      if (!FrameworkApplication.TestMode && System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
      {
        // With Ctrl held, the sender's checked state is copied to every enabled type whose
        // IsSelected matches the sender's. Handlers are detached so each copied change does not
        // re-enter this method.
        try
        {
          ManagerFilterTypes.ForEach(item => item.PropertyChanged -= managerFilterType_PropertyChanged);

          foreach (var item in ManagerFilterTypes.Where(x => !x.IsDisabled && x.IsSelected == managerFilterTypeSender.IsSelected))
          {
            item.IsChecked = managerFilterTypeSender.IsChecked;
          }
        }
        finally
        {
          // process this in a finally block to always put the bindings back in place
          ManagerFilterTypes.ForEach(item => item.PropertyChanged += managerFilterType_PropertyChanged);
        }
      }

      // Makes block visibility follow the manager list, then applies without refreshing the view.
      UpdateFilterBlockStates();
      // prompt for a refresh
      Util.NonAwaitCall(() => ApplyAsync(false));
    }

    /// <summary>
    /// Clears each block's selected type and sets each type's IsVisible from the manager list. Type
    /// names must be unique within a block, and every manager type name must exist in every block,
    /// or the dictionary build or lookup throws.
    /// </summary>
    private void UpdateFilterBlockStates()
    {
      foreach (var item in FilterBlocks)
      {
        item.SelectedFilterType = null;
        var fbDict = item.FilterTypes.ToDictionary(p => p.Name, p => p);
        foreach (var s in ManagerFilterTypes)
        {
          fbDict[s.Name].IsVisible = s.IsChecked;
        }
      }
    }

    /// <summary>
    /// Builds the whole filter from the current state rather than a diff. Each visible type yields
    /// a state, but selected values are recorded only when its expression is non-empty. Non-empty
    /// expressions are parenthesized and joined with AND. For example, "A = 1" and "B IN (2)"
    /// become "( A = 1 ) AND ( B IN (2) )"; with no non-empty expressions the block's expression is
    /// empty.
    /// </summary>
    internal Task ApplyAsync(bool needsToRefreshView)
    {
      List<CIMObject3DRenderingFilterBlock> renderedFilterBlocks = new List<CIMObject3DRenderingFilterBlock>();
      List<CIMObject3DRenderingFilterBlockAuthoringInfo> renderedFilterBlocksAuthoringInfo = new List<CIMObject3DRenderingFilterBlockAuthoringInfo>();
      foreach (var item in FilterBlocks)
      {
        var visibleFilterTypes = item.FilterTypes.Where(x => x.IsVisible);
        List<CIMObject3DRenderingFilterState> states = new List<CIMObject3DRenderingFilterState>();

        StringBuilder expressionBuilder = new StringBuilder();
        foreach (var filterType in visibleFilterTypes)
        {
          var filterSQL = filterType.ToExpression();
          CIMObject3DRenderingFilterState state = new CIMObject3DRenderingFilterState();
          state.FilterType = filterType.Name;

          if (!string.IsNullOrEmpty(filterSQL))
          {
            state.SelectedValues = filterType.Values.Where(p => p.IsChecked).Select(p => p.Name).ToArray();
          }
          states.Add(state);

          if (!string.IsNullOrEmpty(filterSQL))
          {
            filterSQL = string.Format("( {0} )", filterSQL);

            if (expressionBuilder.Length != 0)
            {
              expressionBuilder.Append(" AND ");
            }
            expressionBuilder.Append(filterSQL);
          }

        }

        var filterBlock = new CIMObject3DRenderingFilterBlock();
        filterBlock.Title = item.Title;
        filterBlock.Expression = expressionBuilder.ToString();
        filterBlock.Mode = item.SelectedObject3DRenderingMode.Object3DRenderingMode;
        renderedFilterBlocks.Add(filterBlock);

        renderedFilterBlocksAuthoringInfo.Add(new CIMObject3DRenderingFilterBlockAuthoringInfo()
        {
          FilterStates = states.ToArray()
        });
      }

      // Keeping the ID makes the layer update the existing filter. The authoring info is always
      // marked visible and keeps block order in step with FilterBlocks.
      CIMObject3DRenderingFilter updatedFilter = new CIMObject3DRenderingFilter()
      {
        ID = _filterID,
        Name = _name,
        Description = _description,
        FilterBlocks = renderedFilterBlocks.ToArray(),
        AuthoringInfo = new CIMObject3DRenderingFilterAuthoringInfo()
        {
          IsVisible = true,
          FilterBlocks = renderedFilterBlocksAuthoringInfo.ToArray()
        }
      };

      // The CIM objects are fully built on the calling thread, so the queued work only hands them
      // to the layer.
      return QueuedTask.Run(() =>
      {
        InternalObject3DRenderingFilter.UpdateFilter(updatedFilter, needsToRefreshView, true);
      });
    }

    #region Left Panel

    /// <summary>
    /// Any add, move or remove recomputes each block's free modes. After initialization it restarts
    /// the timer, so only the last change in a burst leads to an apply.
    /// </summary>
    private void _filterBlocks_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      foreach (var item in FilterBlocks)
      {
        item.UpdateAvailableObject3DRenderingModes(AvailableObject3DRenderingModes);
      }

      if (!ViewModelInitialized)
        return;

      _filterBlocksChangedTimer.Stop();
      _filterBlocksChangedTimer.Start();
    }

    private void _filterBlocksChangedTimer_Tick(object sender, EventArgs e)
    {
      // Stopping makes each tick one-shot. The apply refreshes the view because block count or
      // order changed.
      _filterBlocksChangedTimer.Stop();
      Util.NonAwaitCall(() => ApplyAsync(true));
    }

    #endregion Left Panel

    #region Middle Panel

    /// <summary>
    /// Only Hidden and Model are offered, minus modes already used by any block. For example, one
    /// block in Hidden leaves only Model. Except is lazy, so the result reflects the blocks at the
    /// time it is enumerated.
    /// </summary>
    private IEnumerable<Object3DRenderingMode> AvailableObject3DRenderingModes
    {
      get
      {
        List<Object3DRenderingMode> modes = new List<Object3DRenderingMode> { Object3DRenderingMode.Hidden, Object3DRenderingMode.Model };
        if (FilterBlocks == null)
          return modes;

        return modes.Except(FilterBlocks.Select(p => p.SelectedObject3DRenderingMode.Object3DRenderingMode));
      }
    }

    public bool CanAddFilterBlock
    {
      get
      {
        // Becomes false once both modes are taken, which caps additions at two blocks.
        return AvailableObject3DRenderingModes.Count() > 0;
      }
    }

    /// <summary>
    /// The new block shows the types currently checked in the manager list, matched by lower-cased
    /// name. The created-phase type starts with all its frequent values and other types start
    /// empty. The block takes the first free mode, and adding it schedules a debounced apply.
    /// </summary>
    internal void AddFilterBlock()
    {
      if (!CanAddFilterBlock)
        return;

      Dictionary<string, List<string>> visibleFilterTypes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
      var validNames = ManagerFilterTypes.Where(x => x.IsChecked).Select(x => x.Name.ToLower()).ToList();
      foreach (var summaryStatisticsInterop in _summaryStatistics)
      {
        string fieldName = summaryStatisticsInterop.GetName();

        if (validNames.Contains(fieldName.ToLower()))
        {
          if (fieldName == _createdPhaseFieldType)
            visibleFilterTypes[_createdPhaseFieldType] = summaryStatisticsInterop.GetMostFrequentValues().ToList();
          else
            visibleFilterTypes.Add(fieldName, new List<string>());
        }
      }

      var newFilterBlock = CreateFilterBlock(visibleFilterTypes, AvailableObject3DRenderingModes.First(), LocalResources.Object3DRenderingFilterRes.FilterBlock);
      FilterBlocks.Add(newFilterBlock);
    }

    #endregion Middle Panel

    #region Right Panel

    public bool CanMoveFilterBlockDown(object filterBlock)
    {
      // True unless the block is already last.
      return (FilterBlocks.IndexOf(filterBlock as Object3DRenderingFilterBlockViewModel) < FilterBlocks.Count - 1);
    }

    internal void MoveFilterBlockDown(Object3DRenderingFilterBlockViewModel filterBlock)
    {
      if (!CanMoveFilterBlockDown(filterBlock))
        return;

      var index = FilterBlocks.IndexOf(filterBlock);
      // Prefix increment gives Move(index, index + 1); for example, index 0 becomes Move(0, 1).
      FilterBlocks.Move(index, ++index);
    }

    public bool CanMoveFilterBlockUp(object filterBlock)
    {
      // True unless the block is first or not found.
      return (FilterBlocks.IndexOf(filterBlock as Object3DRenderingFilterBlockViewModel) > 0);
    }

    internal void MoveFilterBlockUp(Object3DRenderingFilterBlockViewModel filterBlock)
    {
      if (!CanMoveFilterBlockUp(filterBlock))
        return;

      var index = FilterBlocks.IndexOf(filterBlock);
      // Prefix decrement gives Move(index, index - 1); for example, index 2 becomes Move(2, 1).
      FilterBlocks.Move(index, --index);
    }

    internal void DeleteFilterBlock(Object3DRenderingFilterBlockViewModel filterBlock)
    {
      // Removal fires CollectionChanged, which frees the block's mode and schedules an apply.
      // Recomputing disabled states then re-enables types whose checked values lived only in this
      // block.
      FilterBlocks.Remove(filterBlock);
      UpdateManagerFilterTypeEnabledStates();
    }

    internal void FilterTypesSearch(object param)
    {
      // The match is a case-insensitive substring test. A null, empty or whitespace-only search
      // matches every type; for example, "wal" matches "Walls".
      string string2compare = (param as string)?.ToLower().Trim();

      foreach (var item in ManagerFilterTypes)
      {
        item.MatchesSearch = string.IsNullOrEmpty(string2compare) || item.Name.ToLower().Trim().Contains(string2compare) ? true : false;
      }
    }

    #endregion Right Panel

    #endregion Private Methods

    #region Properties

    public List<ManagerFilterTypeViewModel> ManagerFilterTypes
    {
      get
      {
        return _managerFilterTypes;
      }
      set
      {
        SetProperty(ref _managerFilterTypes, value, () => ManagerFilterTypes);
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        // After initialization, a changed description is applied without refreshing the view;
        // equal values change nothing.
        if (SetProperty(ref _description, value, () => Description))
        {
          if (ViewModelInitialized)
            Util.NonAwaitCall(() => ApplyAsync(false));
        }
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // After initialization, a changed name is applied without refreshing the view; equal
        // values change nothing.
        if (SetProperty(ref _name, value, () => Name))
        {
          if (ViewModelInitialized)
            Util.NonAwaitCall(() => ApplyAsync(false));
        }
      }
    }

    public Object3DRenderingFilterDockPanePage SelectedPage
    {
      get
      {
        return _selectedPage;
      }
      set
      {
        SetProperty(ref _selectedPage, value, () => SelectedPage);
      }
    }

    public bool ViewModelInitialized
    {
      get
      {
        return _viewModelInitialized;
      }
      // Only this class sets the flag; it gates RefreshFilter, the Name and Description applies,
      // and the collection-change timer.
      private set
      {
        SetProperty(ref _viewModelInitialized, value, () => ViewModelInitialized);
      }
    }

    private IInternalObject3DRenderingFilter InternalObject3DRenderingFilter
    {
      get
      {
        // The layer itself receives filter updates; the property is null when the layer does not
        // implement this interface.
        return _layer as IInternalObject3DRenderingFilter;
      }
    }

    public ObservableCollection<Object3DRenderingFilterBlockViewModel> FilterBlocks
    {
      get
      {
        return _filterBlocks;
      }
      set
      {
        // The field's initial collection never passed through this setter, so its changes are not
        // observed; InitializeFilterBlocks always replaces it.
        if (_filterBlocks != null)
          _filterBlocks.CollectionChanged -= _filterBlocks_CollectionChanged;

        SetProperty(ref _filterBlocks, value, () => FilterBlocks);

        if (_filterBlocks != null)
          _filterBlocks.CollectionChanged += _filterBlocks_CollectionChanged;
      }
    }

    public RelayCommand GridSplitterDragStartedCmd { get; private set; }

    public RelayCommand GridSplitterDragCompletedCmd { get; private set; }

    public RelayCommand AddFilterBlockCmd { get; private set; }

    public RelayCommand MoveFilterBlockUpCmd { get; private set; }

    public RelayCommand MoveFilterBlockDownCmd { get; private set; }

    public RelayCommand DeleteFilterBlockCmd { get; private set; }

    public RelayCommand FilterTypesSearchCmd { get; private set; }

    /// <summary>
    /// Bound to the view; false only between splitter drag start and completion.
    /// </summary>
    public bool CanDrag
    {
      get
      {
        return _canDrag;
      }
      set
      {
        SetProperty(ref _canDrag, value, () => CanDrag);
      }
    }

    #endregion Properties
  }
}
