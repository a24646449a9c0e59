/*
 * Backs a dialog where the user picks geoprocessing history items and tools or toolboxes from the
 * project to share. The constructor fills a tree from the project's "GP" container and from items
 * browsed earlier in this session, which a static weak-reference list keeps between dialog
 * openings. `Init` fills the history list, newest first. Checkbox setters on the two nested
 * wrapper types add and remove `Item`s in their own selected list and in the combined
 * `SelectedItems`. Changes to `SelectedItems` refresh the count text and the OK state. Browsing
 * adds more tree roots and records them in the static list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Both wrapper types hold this view model only through a `WeakReference`, so a wrapper does not
  /// keep it alive; if it has been collected, checkbox changes update only the wrapper's own flag.
  /// </summary>
  internal class GPServiceHistoryItemViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    /// <summary>
    /// Filled by `Init`, which appends without clearing.
    /// </summary>
    private readonly List<HistoryWrapper> _historyItems = new List<HistoryWrapper>();

    private readonly List<Item> _selectedHistoryItems = new List<Item>();

    private readonly ObservableCollection<NonHistoryWrapper> _nonHistoryItems =
      new ObservableCollection<NonHistoryWrapper>();

    /// <summary>
    /// Paths of every tree root, used to skip duplicates between project items, session items and
    /// browse results.
    /// </summary>
    private readonly HashSet<string> _nonHistoryItemPaths = new HashSet<string>();

    private readonly List<Item> _selectedNonHistoryItems = new List<Item>();

    // Share between the GP history tab and the GP history / services dialog
    private static readonly List<WeakReference<GeoprocessingProjectItem>> _proSessionGPItems =
      new List<WeakReference<GeoprocessingProjectItem>>();

    /// <summary>
    /// Union of the history and non-history selections; the wrappers keep it in step with their own
    /// lists.
    /// </summary>
    private readonly ObservableCollection<Item> _selectedItems = new ObservableCollection<Item>();

    /// <summary>
    /// Registered with WPF below and taken by browse and remove, so the bound collection can be
    /// changed while the view reads it.
    /// </summary>
    private readonly object _lock_nonHistory = new object();

    private bool _service;

    public GPServiceHistoryItemViewModel()
    {
      // Without this registration, changing a bound `ObservableCollection` away from the UI thread
      // raises an exception in WPF.
      BindingOperations.EnableCollectionSynchronization(_nonHistoryItems, _lock_nonHistory);

      // `SelectedCountText` and `OKEnabled` are computed from the count, so every add or remove
      // must notify both.
      _selectedItems.CollectionChanged += (s, e) =>
      {
        NotifyPropertyChanged(nameof(SelectedCountText));
        NotifyPropertyChanged(nameof(OKEnabled));
      };

      var currentProGPItems = new List<GeoprocessingProjectItem>();
      // Project items are gathered first and their paths are recorded, so a session item with the
      // same path is skipped below. Items with no path, or flagged invalid, are left out.
      if (ItemCacheFactory.Current.ExistsProjectItemContainer("GP"))
      {
        foreach (var item in ItemCacheFactory.Current.GetProjectItemContainer("GP"))
        {
          if (item is not GeoprocessingProjectItem gpItem ||
              string.IsNullOrEmpty(gpItem.Path) ||
              gpItem.IsInvalid)
            continue;
          currentProGPItems.Add(gpItem);
          _nonHistoryItemPaths.Add(gpItem.Path);
        }
      }

      // Prunes the session list. Given session entries A (collected), B (path also in the project)
      // and C (valid), only C is shown and kept.
      var remainingProGPItems = new List<WeakReference<GeoprocessingProjectItem>>();
      foreach (var wr in _proSessionGPItems)
      {
        if (wr.TryGetTarget(out var gpItem) &&
            !gpItem.IsInvalid &&
            !_nonHistoryItemPaths.Contains(gpItem.Path))
        {
          currentProGPItems.Add(gpItem);
          _nonHistoryItemPaths.Add(gpItem.Path);
          remainingProGPItems.Add(wr);
        }
      }

      // Refills the list in place, because the static field is readonly.
      _proSessionGPItems.Clear();
      _proSessionGPItems.AddRange(remainingProGPItems);

      // Each wrapper begins loading its children from its constructor.
      foreach (var gpItem in currentProGPItems)
        _nonHistoryItems.Add(new NonHistoryWrapper(gpItem, new WeakReference<GPServiceHistoryItemViewModel>(this)));
    }

    public string Caption => _service
      ? SharingPaneViewRes.GPHistoryItemServiceViewTitle
      : SharingPaneViewRes.GPHistoryItemViewTitle;

    public void Init(bool service = false)
    {
      _service = service;

      foreach (var item in GPSharingHelper.GetValidHistoryItems())
        _historyItems.Add(new HistoryWrapper(item, new WeakReference<GPServiceHistoryItemViewModel>(this)));

      // Sorts descending by `Time`, so the newest history item comes first.
      _historyItems.Sort((x, y) => y.Time.CompareTo(x.Time));
    }

    public void Init(IEnumerable<HistoryItem> addedItems, bool service = false)
    {
      _service = service;

      // Leaves out history items whose ID matches any item in `addedItems`.
      foreach (var item in GPSharingHelper.GetValidHistoryItems())
        if (!addedItems.Any(it => it.ID == (item as IHistoryItem).ID))
          _historyItems.Add(new HistoryWrapper(item, new WeakReference<GPServiceHistoryItemViewModel>(this)));

      _historyItems.Sort((x, y) => y.Time.CompareTo(x.Time));
    }

    public List<HistoryWrapper> HistoryItems => _historyItems;

    public List<Item> SelectedHistoryItems => _selectedHistoryItems;

    public ObservableCollection<NonHistoryWrapper> NonHistoryItems => _nonHistoryItems;

    public List<Item> SelectedNonHistoryItems => _selectedNonHistoryItems;

    public ObservableCollection<Item> SelectedItems => _selectedItems;

    public string SelectedCountText => string.Format(SharingPaneViewRes.SelectedFormat, SelectedItems.Count);

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public bool OKEnabled => _selectedItems.Count > 0;

    public ICommand OnOK => new RelayCommand(() => OnOKInternal(), () => true);

    public ICommand OnCancel => new RelayCommand(() => OnCancelInternal(), () => true);

    /// <summary>
    /// The result is true only when something is selected; otherwise the dialog reports false.
    /// </summary>
    internal void OnOKInternal() => DialogResult = _selectedItems.Count > 0;

    internal void OnCancelInternal() => DialogResult = false;

    public ICommand OnBrowseToolsAndToolboxes => new RelayCommand(() => OnBrowseToolsAndToolboxesInternal(), () => true);

    /// <summary>
    /// Shows the project browse dialog and adds each chosen geoprocessing project item that is not
    /// already listed as a new, pre-checked tree root.
    /// </summary>
    internal async void OnBrowseToolsAndToolboxesInternal()
    {
      // Falls back to an empty location when no project is open.
      string toolsAndToolboxesInitialLocation = "";
      if (Project.Current != null)
        toolsAndToolboxesInitialLocation = Project.Current.HomeFolderPath;

      var toolsAndToolboxesFilter = new BrowseProjectFilter
      {
        Name = SharingPaneViewRes.ToolsAndToolboxes,
        Includes = { "FolderConnection", "GDB", "GP" },
        Excludes = { "esri_browsePlaces_Online" } // do not show Living Atlas toolboxes that cannot be shared
      };
      toolsAndToolboxesFilter.AddCanBeFlag(BrowseProjectFilter.FilterFlag.BrowseDialog);
      toolsAndToolboxesFilter.AddCanBeFlag(BrowseProjectFilter.FilterFlag.FalseName);

      // These type IDs are excluded from what the dialog lists.
      toolsAndToolboxesFilter.AddMustNotBeTypeId("toolset");
      toolsAndToolboxesFilter.AddMustNotBeTypeId("portal_url_webtoolbox");
      toolsAndToolboxesFilter.AddMustNotBeTypeId("portal_subtool");        // Tool can be shared, Subtool cannot
      toolsAndToolboxesFilter.AddMustNotBeTypeId("service_geoprocessing"); // already shared
      toolsAndToolboxesFilter.AddMustNotBeTypeId("service_geoprocessing_task"); // services cannot be shared

      // Simple folders and file geodatabase locations are flagged not to be browsed into. The
      // database and toolbox type IDs below are explicitly allowed to be opened.
      toolsAndToolboxesFilter.AddDontBrowseIntoFlag(BrowseProjectFilter.FilterFlag.LocationSimpleFolder);
      toolsAndToolboxesFilter.AddDontBrowseIntoFlag(BrowseProjectFilter.FilterFlag.LocationFileGDB);
      toolsAndToolboxesFilter.AddDoBrowseIntoTypeId("database_egdb");
      toolsAndToolboxesFilter.AddDoBrowseIntoTypeId("database_fgdb");
      toolsAndToolboxesFilter.AddDoBrowseIntoTypeId("toolbox");
      toolsAndToolboxesFilter.AddDoBrowseIntoTypeId("toolbox_pyt");
      toolsAndToolboxesFilter.AddDoBrowseIntoTypeId("toolbox_fgdb");
      toolsAndToolboxesFilter.AddDoBrowseIntoTypeId("toolbox_egdb");

      var toolsAndToolboxesBrowseEnv = new BrowseEnvironment(toolsAndToolboxesFilter)
      {
        Title = SharingPaneViewRes.ToolsAndToolboxes,
        InitialLocation = toolsAndToolboxesInitialLocation,
        IsMultipleSelect = true
      };

      // A cancelled or closed dialog (false or null) adds nothing.
      if (BrowseDialog.ShowDialog(toolsAndToolboxesBrowseEnv) != true)
        return;

      foreach (var item in toolsAndToolboxesBrowseEnv.SelectedItems)
      {
        // Items with no path, or already in the tree, are skipped. Items that are not
        // `GeoprocessingProjectItem`s are ignored.
        if (string.IsNullOrEmpty(item.Path) || _nonHistoryItemPaths.Contains(item.Path))
          continue;
        if (item is GeoprocessingProjectItem gpProjItem)
        {
          lock (_lock_nonHistory)
          {
            // `defaultSelected` makes every valid leaf under this item check itself once its load
            // finishes.
            _nonHistoryItems.Add(new NonHistoryWrapper(item, new WeakReference<GPServiceHistoryItemViewModel>(this),
              defaultSelected: true));
            _nonHistoryItemPaths.Add(item.Path);
            // Recorded in the static list, so the item reappears the next time the dialog is
            // built.
            _proSessionGPItems.Add(
              new WeakReference<GeoprocessingProjectItem>(gpProjItem)); // from the browse files dialog
          }
        }
      }
    }

    /// <summary>
    /// Removes a root from the tree, from the path set and, when its path was tracked, from the
    /// first session entry with that path. It then clears the checkbox, so its selected leaves
    /// leave the selection lists.
    /// </summary>
    public void RemoveNonHistoryItem(NonHistoryWrapper itemWrapper)
    {
      lock (_lock_nonHistory)
      {
        _nonHistoryItems.Remove(itemWrapper);
        if (_nonHistoryItemPaths.Remove(itemWrapper.Path))
        {
          int index = _proSessionGPItems.FindIndex(wr =>
            wr.TryGetTarget(out var gpItem) && gpItem.Path == itemWrapper.Path);
          if (index >= 0)
            _proSessionGPItems.RemoveAt(index);
        }
      }

      // Done after the lock is released. For a container, false cascades to every child, so each
      // selected leaf is removed from `SelectedNonHistoryItems` and `SelectedItems`.
      itemWrapper.IsSelectedToShare = false;
    }

#region Nested type: HistoryWrapper

    internal class HistoryWrapper : HistoryItem
    {
      private readonly WeakReference<GPServiceHistoryItemViewModel> _weakVM;
      private bool _isSelectedToShare;

      public HistoryWrapper(Item item, WeakReference<GPServiceHistoryItemViewModel> weakVM) : base(item) =>
        _weakVM = weakVM;

      public bool IsSelectedToShare
      {
        get => _isSelectedToShare;
        set
        {
          // Acts only on a real change. The `Contains` check keeps a repeated true from adding the
          // item twice.
          if (_isSelectedToShare != value)
          {
            _isSelectedToShare = value;
            if (_weakVM.TryGetTarget(out var outer))
            {
              if (value)
              {
                if (!outer.SelectedHistoryItems.Contains(Item))
                {
                  outer.SelectedHistoryItems.Add(Item);
                  outer.SelectedItems.Add(Item);
                }
              }
              else
              {
                outer.SelectedHistoryItems.Remove(Item);
                outer.SelectedItems.Remove(Item);
              }
            }
          }
        }
      }
    }

#endregion

#region Nested type: NonHistoryWrapper

    /// <summary>
    /// A node in the non-history tree. Leaves map to selectable `Item`s; containers only aggregate
    /// their children's checkbox state.
    /// </summary>
    internal class NonHistoryWrapper : TreeViewItemViewModel
    {
      private WeakReference<GPServiceHistoryItemViewModel> _weakVM;
      private bool _childrenLoaded;

      public NonHistoryWrapper(Item item, WeakReference<GPServiceHistoryItemViewModel> weakVM,
        TreeViewItemViewModel parent = null, bool defaultSelected = false) : base(null, parent)
      {
        Item = item;
        _weakVM = weakVM;

        // Tree selection is disabled because the checkbox carries the selection.
        CanSelect = false;
        // Fire-and-forget: children and validity arrive after construction.
        _ = LoadAsync(defaultSelected: defaultSelected);
      }

      public Item Item { get; init; }

      public string Name => Item.Name;

      public string Path => Item.Path;

      public string TypeID => Item.TypeID;

      public override bool IsSelectable => false;

      protected override void ItemSelected()
        // the wpf control/binding will end up toggling the selected item...
        // i think this might be because we've programmatically called set IsSelected.
        // whatever it may be, explicitly set it back to false every time it is selected.
        => IsSelected = false;

      #region IsValidToShare

      private bool _isValidToShare = false;

      public bool IsValidToShare
      {
        get => _isValidToShare;
        private set
        {
          if (_isValidToShare != value)
          {
            _isValidToShare = value;
            NotifyPropertyChanged(nameof(IsValidToShare));
            // `Icon` depends on validity, since invalid items show the error image.
            NotifyPropertyChanged(nameof(Icon));
          }
        }
      }

      #endregion

      //The checkbox is tri-state (checked, unchecked and indeterminate). IsSelectedToShare = null indicates indeterminate state
      #region IsSelectedToShare

      private bool? _isSelectedToShare = false;

      /// <summary>
      /// Leaves cannot be indeterminate. An invalid node is forced back to false and notifies, so
      /// the checkbox reverts. A non-null value cascades to the children, and then the parent is
      /// recomputed from its children.
      /// </summary>
      public bool? IsSelectedToShare
      {
        get => _isSelectedToShare;
        set
        {
          if (!Item.IsContainer && !value.HasValue)
            value = false; // This is a leaf item. mark as not checked if indeterminate
          if (_isSelectedToShare != value)
          {
            if (!IsValidToShare)
            {
              _isSelectedToShare = false;
              NotifyPropertyChanged(nameof(IsSelectedToShare));
              return;
            }

            _isSelectedToShare = value;
            NotifyPropertyChanged(nameof(IsSelectedToShare));

            // Only leaves add or remove their `Item`; containers affect the selection only through
            // their children.
            if (!Item.IsContainer)
            {
              // this is a leaf item
              if (_weakVM.TryGetTarget(out var outer))
              {
                if (value.Value)
                {
                  if (!outer.SelectedNonHistoryItems.Contains(Item))
                  {
                    outer.SelectedNonHistoryItems.Add(Item);
                    outer.SelectedItems.Add(Item);
                  }
                }
                else
                {
                  outer.SelectedNonHistoryItems.Remove(Item);
                  outer.SelectedItems.Remove(Item);
                }
              }
            }

            // set children if this IsSelected is not indeterminate
            if (value != null)
            {
              // Each child applies the same rules, so invalid children stay unchecked and leaves
              // update the selection lists.
              foreach (var child in Children?.OfType<NonHistoryWrapper>())
                child.IsSelectedToShare = value;
            }

            // update parent selection.
            if (Parent is NonHistoryWrapper parent && parent._isSelectedToShare != value)
            {
              // Example: a parent with leaves A and B, with A just checked. B is unchecked, so the
              // children are not all true and the parent becomes null. Checking B as well makes
              // all of them true, so the parent becomes true.
              var cv = parent.Children.OfType<NonHistoryWrapper>()
                .All(child => child.IsSelectedToShare == value);
              // Null does not cascade downward, so siblings keep their states. True or false does
              // cascade, but the children already hold that value, so nothing changes. The parent
              // then repeats this check against its own parent.
              parent.IsSelectedToShare = cv ? value : null;
            }
          }
        }
      }

      #endregion

      // this vm is used for gp items already in the project, and the ones added via the "browse" dialog.
      public ImageSource Icon
      {
        get
        {
          // An item with a missing type ID, or one not valid to share, shows the error image.
          if (string.IsNullOrEmpty(TypeID) || !IsValidToShare)
            return SharingUtilities.GetImage("GenericError16");

          string imageName;

          switch (TypeID)
          {
            case "toolbox":
            case "toolbox_fgdb":
            case "toolbox_egdb":
            case "cim_toolbox":
              imageName = "GeoprocessingToolbox16";
              break;
            case "toolbox_pyt":
            case "cim_toolbox_pyt":
              imageName = "GeoprocessingToolboxPython16";
              break;
            case "toolset":
              imageName = "GeoprocessingToolset16";
              break;
            case "tool":
            case "tool_component":
              imageName = "GeoprocessingTool16";
              break;
            case "pythonscript":
            case "tool_script":
              imageName = "GeoprocessingScript16";
              break;
            case "tool_model":
              imageName = "GeoprocessingModel16";
              break;
            case "tool_specialized":
              imageName = "FMEgpTool16";
              break;
            // Any other type ID falls back to a generic image.
            default:
              imageName = "Analyze16";
              break;
          }

          return SharingUtilities.GetImage(imageName);
        }
      }

      /// <summary>
      /// Only roots can be removed, because `RemoveNonHistoryItem` works on the roots list and path
      /// set.
      /// </summary>
      public bool IsRemoveVisible => Parent == null; // only want to be able to remove top level items

      /// <summary>
      /// Loads children once, or again when `refresh` is true. `updateWeakVM` rebinds the node to
      /// another view model.
      /// </summary>
      public async Task LoadAsync(bool refresh = false, bool defaultSelected = false,
        WeakReference<GPServiceHistoryItemViewModel> updateWeakVM = null)
      {
        if (updateWeakVM != null)
          _weakVM = updateWeakVM;

        if (!_childrenLoaded || refresh)
        {
          // Set before the first await, so a second call made during the load does not start
          // another one.
          _childrenLoaded = true;

          // load children
          Children ??= new ObservableCollection<TreeViewItemViewModel>();

          // Needed when refreshing, so earlier child wrappers are not duplicated.
          Children.Clear();

          Item item = Item;
          if (item is GeoprocessingProjectItem gpProjItem)
          {
            if (item is IItemInternal ipItemInternal)
            {
              // When the item's info is missing, children are refreshed on the `QueuedTask` thread
              // first, so that `GPItemInfo` can be read.
              if (gpProjItem.GPItemInfo == null)
                await QueuedTask.Run(() => ipItemInternal.RefreshChildren(null));

              // A node that is not a container, or whose info is still null, is treated as a leaf.
              // It gets a validity check and no children.
              if (gpProjItem.GPItemInfo is not { IsContainer: true })
              {
                IsValidToShare = GPSharingWebToolViewModel.IsValidNonContainerItem(Item);
                NotifyPropertyChanged(nameof(IsValidToShare));

                // Checked only after validity is set, because the setter rejects invalid nodes.
                if (defaultSelected)
                  IsSelectedToShare = true;

                return;
              }


              // find all valid child items
              GPSharingWebToolViewModel
                .FindValidNonContainerItems(Item, null, true)
                .ContinueWith(t =>
                {
                  IsValidToShare = t.Result;
                  NotifyPropertyChanged(nameof(IsValidToShare));
                });


              // Each child shares the weak view-model reference, takes this node as its parent and
              // passes on `defaultSelected`. It then loads itself from its own constructor, which
              // makes the tree load recursively.
              ipItemInternal.Children.ForEachWithIndex((childItem, index) =>
              {
                Children.Add(new NonHistoryWrapper(childItem, _weakVM, this, defaultSelected));
              });
            }
          }
        }
      }
    }

#endregion
  }
}
