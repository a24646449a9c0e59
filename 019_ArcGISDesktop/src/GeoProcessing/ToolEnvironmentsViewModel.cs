/*
 * Property page for choosing which geoprocessing environments a tool uses, splitting every
 * environment control between a left list (_items, in use) and a right list (_rm_items, not in
 * use). InitializeAsync creates all controls, orders them by category and places each one
 * according to the tool's current environment set. Static commands bound to ListBoxes or to the
 * view model move filteredItem wrappers between the lists and set IsModified. Each item's score is
 * the sort key: updateScore derives it from category order or a text filter, and toggleGroups
 * switches each view between live grouping by category and live sorting by score. CommitAsync
 * turns the left list back into a name set on the tool.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.GeoProcessing;

internal class ToolEnvironmentsViewModel : PropertyPageBase
{
    /// <summary>
    /// Every environment control created in InitializeAsync; Uninitialize unbinds, closes and
    /// disposes each one.
    /// </summary>
    List<IValueControl> _all;
    /// <summary>
    /// Each control starts in either _items or _rm_items, and the commands move its wrapper between
    /// the two.
    /// </summary>
    ObservableCollection<EnvironmentsViewModel.filteredItem> _rm_items = new ObservableCollection<EnvironmentsViewModel.filteredItem>();
    ObservableCollection<EnvironmentsViewModel.filteredItem> _items = new ObservableCollection<EnvironmentsViewModel.filteredItem>();
    /// <summary>
    /// Starts true so the edit commands stay disabled until InitializeAsync decides whether the
    /// tool can be changed.
    /// </summary>
    bool _isReadOnly = true;
    bool _isPopup;
    bool _showGroups;
    bool _showGroupsRight;
    bool _expandGroups = true;
    /// <summary>
    /// The caches remember a grouping choice while a non-empty filter has turned grouping off, and
    /// restore it when the filter is cleared.
    /// </summary>
    bool _group_cache = false;
    bool _group_right_cache = false;
    string _filter = string.Empty;
    string _filterRight = string.Empty;
    #region ICommand

    /// <summary>
    /// Copies the left grouping flag to the right side and to both caches, so both lists group the
    /// same way, then rebuilds both views.
    /// </summary>
    public static ICommand OnShowGroups { get; } =
        new RelayCommand(o =>
        {
            if (o is ToolEnvironmentsViewModel vm)
            {
                vm._group_cache = vm._showGroups;
                vm.ShowGroupsRight = vm._group_right_cache = vm._showGroups;
                vm.RefreshCollection();
            }
        }, _ => true, canUseDuringExecution: false);

    /// <summary>
    /// The selection is copied with ToList because removing items from _items changes SelectedItems
    /// during the loop. Each moved item gets its category-order score so it sorts by category on
    /// the right; an unknown category keeps its old score.
    /// </summary>
    static void delete_selected(object ctrl)
    {
        if (ctrl is ListBox list && list.DataContext is ToolEnvironmentsViewModel ctx)
        {
            foreach (EnvironmentsViewModel.filteredItem it in list.SelectedItems.Cast<EnvironmentsViewModel.filteredItem>().ToList())
            {
                if (Internal.GeoProcessing.Environments.category_order.TryGetValue((it.ctrl as ValueControlBase).Category, out int n))
                {
                    it.score = n;
                }

                ctx._items.Remove(it);
                ctx._rm_items.Add(it);
            }
            ctx.IsModified = true;
        }
    }
    
    /// <summary>
    /// A read-only page disables removal; otherwise only a non-empty selection is needed.
    /// </summary>
    static bool can_delete_selected(object ctrl)
    {
        if (ctrl is ListBox list)
        {
            if (list.DataContext is ToolEnvironmentsViewModel ctx && ctx._isReadOnly)
                return false;

            return list.SelectedItems.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// Needs a ListBox whose DataContext is this view model, an editable page and a selection; any
    /// other parameter disables the command.
    /// </summary>
    public static ICommand OnAdd { get; } =
        new RelayCommand(add_items, (o) => {
            if (o is ListBox list)
            {
                if (list.DataContext is ToolEnvironmentsViewModel ctx)
                {
                    return !ctx._isReadOnly && list?.SelectedItems.Count > 0;
                }
            }
            return false;
        });

    /// <summary>
    /// Unlike OnAdd and OnRemove, these commands take the view model itself as the parameter, not a
    /// ListBox.
    /// </summary>
    public static ICommand OnAddAll { get; } =
        new RelayCommand(o=> {
            if (o is ToolEnvironmentsViewModel ctx)
                ctx.add_all();
        }, o => {
            if (o is ToolEnvironmentsViewModel ctx)
            {
                return !ctx._isReadOnly && ctx._rm_items.Count > 0;
            }
            return false;
        });

    public static ICommand OnRemove { get; } =
        new RelayCommand(delete_selected, can_delete_selected);

    public static ICommand OnRemoveAll { get; } =
        new RelayCommand(o=> { 
            if (o is ToolEnvironmentsViewModel ctx)
                ctx.delete_all();
        }, o => {
            if (o is ToolEnvironmentsViewModel ctx)
            {
                return !ctx._isReadOnly && ctx._items.Count > 0;
            }
            return false;
        });

    /// <summary>
    /// Same condition as OnAddAll; reset_all differs by keeping scores and not refreshing the left
    /// view.
    /// </summary>
    public static ICommand OnResetAll { get; } =
        new RelayCommand(o => {
            if (o is ToolEnvironmentsViewModel ctx)
                ctx.reset_all();
        }, o => {
            if (o is ToolEnvironmentsViewModel ctx)
            {
                return !ctx._isReadOnly && ctx._rm_items.Count > 0;
            }
            return false;
        });

    public static ICommand OnPopupCancel { get; } =
        new RelayCommand(o => {
            if (o is ToolEnvironmentsViewModel ctx)
            {
                ctx.IsPopup = false;
            }
        },(_) => true);

    public static ICommand OnCheckAll { get; } =
        new RelayCommand(checkall_items, can_checkall_items);

    /// <summary>
    /// Tri-state value: true when every item is selected, false when none is, null when only some
    /// are.
    /// </summary>
    System.Nullable<bool> _isCheckedAll = false;
    public System.Nullable<bool> IsCheckedAll
    {
        get => _isCheckedAll;
        private set => SetProperty(ref _isCheckedAll, value);
    }
    /// <summary>
    /// Selects all items if any is unselected, otherwise clears the selection.
    /// </summary>
    static void checkall_items(object ctrl)
    {
        if (ctrl is ListBox list)
        {
            if (list.DataContext is ToolEnvironmentsViewModel ctx)
            {
                if (list.SelectedItems.Count < list.Items.Count)
                {
                    list.SelectAll();
                    ctx.IsCheckedAll = true;
                }
                else
                {
                    list.UnselectAll();
                    ctx.IsCheckedAll = false;
                }
            }
        }
    }

    /// <summary>
    /// Serves as CanExecute only to sync IsCheckedAll with the current selection each time it is
    /// evaluated; it never disables the command. Example: 2 of 5 selected with IsCheckedAll true
    /// sets it to null.
    /// </summary>
    static bool can_checkall_items(object ctrl)
    {
        if (ctrl is ListBox list)
        {
            if (list.DataContext is ToolEnvironmentsViewModel ctx)
            {
                if (list.SelectedItems.Count == 0 && ctx.IsCheckedAll != false)
                {
                    ctx.IsCheckedAll = false;
                }
                else if (list.SelectedItems.Count == list.Items.Count && !ctx.IsCheckedAll.GetValueOrDefault())
                {
                    ctx.IsCheckedAll = true;
                }
                else if (list.SelectedItems.Count > 0 && list.SelectedItems.Count < list.Items.Count && ctx.IsCheckedAll.HasValue)
                {
                    ctx.IsCheckedAll = null;
                }
            }
        }
        return true; // always allow interation
    }

    #endregion

    /// <summary>
    /// The page stays disabled until InitializeAsync has filled both lists.
    /// </summary>
    public ToolEnvironmentsViewModel()
    {
        IsEnabled = false;
    }

    /// <summary>
    /// Sets data_changed on the shared property_data, then maps the left list to the tool: all
    /// environments on the left becomes null, none becomes an empty set, otherwise the set of their
    /// paramName values. Example: 40 controls with 40 on the left passes null; with 3 on the left
    /// it passes those 3 names.
    /// </summary>
    protected override Task CommitAsync()
    {
        if (((object[])Data)[0] is ToolGeneralViewModel.property_data data)
        {
            data.data_changed = true;
        }
        if (_toolProperties != null && _all.Count > 0)
        {
            if (_items.Count == _all.Count)
            {//default all
                _toolProperties.SetEnviroments(null);
            }
            else if (_items.Count == 0) 
            {//default none
                _toolProperties.SetEnviroments(new HashSet<string>());
            }
            else
            {
                _toolProperties.SetEnviroments(_items.Select(it => it.ctrl.paramName).ToHashSet<string>());
            }
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Both lists are cleared before the controls are unbound and disposed; the base call then
    /// clears _toolProperties.
    /// </summary>
    protected override void Uninitialize()
    {
        _items.Clear();
        _rm_items.Clear();
        if (_all != null)
        {
            foreach (var item in _all)
            {
                (item as ValueControlBase).bind(null);
                item.OnClose();
                if (item is IDisposable diposable)
                    diposable.Dispose();
            }
            _all.Clear();
        }
        base.Uninitialize();
    }

    protected override async Task InitializeAsync()
    {
        await base.InitializeAsync();
        if (_toolProperties == null || _toolProperties.IsFailed) 
        {
            IsValid = false;
            return;
        }
        // The environment definitions must be loaded from the geoprocessing service before
        // controls are created from them.
        var envs = new Internal.GeoProcessing.Environments(GeoprocessingModule.getIGPService());
        await envs.InitializeAsync();
        // Controls are ordered by their category's position in category_order; an unknown category
        // counts as 99 and sorts last.
        _all = Internal.GeoProcessing.Environments.CreateControls(envs).OrderBy(it =>Internal.GeoProcessing.Environments.category_order.TryGetValue((it as ValueControlBase).Category, out int n) ? n : 99).ToList();
        var set_env = await _toolProperties?.QueryEnviromentsAsync();
        foreach (var p in _all)
        {
            // A null set from the tool means every environment is in use, matching how CommitAsync
            // writes null for all.
            if (set_env == null || set_env.Contains(p.paramName))
            {
                _items.Add(new EnvironmentsViewModel.filteredItem(p));
            }
            else 
            {
                _rm_items.Add(new EnvironmentsViewModel.filteredItem(p));
            }
        }
        // The page is editable only when the tool allows changes and its toolbox path ends in
        // .atbx; no path or any other toolbox leaves it read-only.
        _isReadOnly = !_toolProperties.CanAlter;
        if (!_isReadOnly)
        {
            _isReadOnly = string.IsNullOrEmpty(_toolProperties.ToolboxPath) || !_toolProperties.ToolboxPath.EndsWith(".atbx");//toolbox only
        }
        // Scores are set before RefreshCollection installs the score sort on the views.
        updateScore(_items, _filter);
        updateScore(_rm_items, _filterRight);
        RefreshCollection();
        IsEnabled = true;
        // IsReadOnly has no setter, so its change is announced explicitly.
        NotifyPropertyChanged("IsReadOnly");
    }

    /// <summary>
    /// With no filter each score is the category order, or int.MaxValue for an unknown category,
    /// and the method returns without renumbering. A one-character filter puts names that start
    /// with that character first, alphabetical within each half. Longer filters rank by cmp, then
    /// replace each score with cmp2 and sort again, so cmp2 decides and cmp order breaks ties.
    /// </summary>
    void updateScore(IEnumerable<EnvironmentsViewModel.filteredItem> lst, string filter)
    {
        IEnumerable<EnvironmentsViewModel.filteredItem> t;
        if (string.IsNullOrEmpty(filter))
        {
            // ToList forces the lambda to run so the scores are written; the sorted list itself is
            // not used.
            t = lst.OrderBy(it =>
            {
                if (Internal.GeoProcessing.Environments.category_order.TryGetValue((it.ctrl as ValueControlBase).Category, out int n))
                {
                    return it.score = n;
                }
                it.score = int.MaxValue;
                return it.score;
            }).ToList();
            return;
        }
        else if (filter.Length == 1)
        {
            var key = filter.ToLower()[0];
            // The second OrderBy is the primary key and, being stable, keeps the alphabetical
            // order within each score. Example: with filter "c", a _name_search starting with "c"
            // scores 0 and any other scores 1.
            t = lst.OrderBy(it => it._name_search).OrderBy(it => it.score = (it._name_search[0] == key) ? 0 : 1);
        }
        else
        {
            string search_txt = filter.ToLower();
            t = lst.OrderBy(it => it.score = cmp(it, search_txt))
                    .GroupBy(it => it.score)
                    .Select(g => g.Select(it => { it.score = cmp2(it, search_txt); return it; }))
                    .SelectMany(it => it)
                    .OrderBy(it => it.score);
        }
        // Renumbering gives distinct consecutive scores so the live sort keeps exactly the
        // computed order.
        int n2 = 0;
        foreach (var it in t)
        {
            it.score = n2++;
        }
    }
    /// <summary>
    /// An exact match ranks 0. A name that starts with the key and has a positive
    /// StringDistance.words result ranks 0 for keys of three or more characters and 1 for shorter
    /// ones; otherwise the words result is the rank.
    /// </summary>
    static int cmp(EnvironmentsViewModel.filteredItem it, string key)
    {
        string name = it._name_search;
        if (name == key) return 0;
        int n = StringDistance.words(key, name);
        if (n > 0 && name.StartsWith(key))
        {
            return key.Length < 3 ? 1 : 0;
        }
        return n;
    }
    /// <summary>
    /// Keeps a cmp rank of 0. Otherwise the rank is the smallest length difference between the key
    /// and any space-separated word that starts with it, or 100 if none does. Example: key "ext"
    /// against "output extent" gives |3 - 6| = 3.
    /// </summary>
    static int cmp2(EnvironmentsViewModel.filteredItem it, string key)
    {
        var names = it._name_search.Split(' ');
        if (it.score == 0) return it.score;
        return names.Min(name => name.StartsWith(key) ? Math.Abs(key.Length - name.Length) : 100);
    }
    public ObservableCollection<EnvironmentsViewModel.filteredItem> Items => _items;
    public ObservableCollection<EnvironmentsViewModel.filteredItem> RightItems => _rm_items;
    public bool IsReadOnly => _isReadOnly;

    public bool IsPopup
    {
        get => _isPopup;
        set => SetProperty(ref _isPopup, value);
    }
    public bool ShowGroups
    {
        get => _showGroups;
        set => SetProperty(ref _showGroups, value);
    }
    public bool ShowGroupsRight
    {
        get => _showGroupsRight;
        set => SetProperty(ref _showGroupsRight, value);
    }
    public bool ExpandGroups
    {
        get => _expandGroups;
        set => SetProperty(ref _expandGroups, value);
    }
    /// <summary>
    /// A changed filter rescores the left list. Grouping has to be switched off before the refresh,
    /// because toggleGroups clears the filter whenever grouping is on; clearing the filter restores
    /// the cached grouping.
    /// </summary>
    public string Filter
    {
        get => _filter;
        set
        {
            if (SetProperty(ref _filter, value, () => Filter))
            {
                updateScore(_items, _filter);
            }
            if (!string.IsNullOrEmpty(value) && ShowGroups)
            {
                _group_cache = ShowGroups;
                ShowGroups = false;
            }
            else if (string.IsNullOrEmpty(value))
            {
                ShowGroups = _group_cache;
            }
            RefreshCollection("left");
        }
    }
    /// <summary>
    /// Same as Filter, for the right list and its own cache.
    /// </summary>
    public string FilterRight
    {
        get => _filterRight;
        set
        {
            if (SetProperty(ref _filterRight, value, () => FilterRight))
            {
                updateScore(_rm_items, _filterRight);
            }
            if (!string.IsNullOrEmpty(value) && ShowGroupsRight)
            {
                _group_right_cache = ShowGroupsRight;
                ShowGroupsRight = false;
            }
            else if (string.IsNullOrEmpty(value))
            {
                ShowGroupsRight = _group_right_cache;
            }
            RefreshCollection("right");
        }
    }
    /// <summary>
    /// A null side refreshes both views.
    /// </summary>
    private void RefreshCollection(string side = null)
    {
        switch (side)
        {
            case "left":
                toggleGroups(true); break;
            case "right":
                toggleGroups(false); break;
            default:
                toggleGroups(true);
                toggleGroups(false); break;
        }
    }
    /// <summary>
    /// Grouped mode clears that side's filter, restores category scores, drops sorting and groups
    /// by ctrl.Category with live grouping. Ungrouped mode drops the groups and sorts live by
    /// ascending score, so later score changes reorder the list without another refresh.
    /// </summary>
    private void toggleGroups(bool left)
    {
        ICollectionViewLiveShaping liveView = null;
        bool IsGroup = false;
        if (left)
        {
            liveView = CollectionViewSource.GetDefaultView(Items) as ICollectionViewLiveShaping;
            IsGroup = ShowGroups;
            if (ShowGroups)
            {
                // The backing field is set directly so the Filter setter's grouping logic does not
                // run again; the change is still announced.
                _filter = string.Empty;
                NotifyPropertyChanged("Filter");
                updateScore(_items, Filter);
                (liveView as ICollectionView).SortDescriptions.Clear();
                (liveView as ICollectionView).GroupDescriptions.Clear();
                (liveView as ICollectionView).GroupDescriptions.Add(new PropertyGroupDescription("ctrl.Category"));
            }
            else
            {
                (liveView as ICollectionView).GroupDescriptions.Clear();
                liveView.LiveSortingProperties.Add("score");
                (liveView as ICollectionView).SortDescriptions.Add(new SortDescription("score", ListSortDirection.Ascending));
            }
        }
        else
        {
            liveView = CollectionViewSource.GetDefaultView(RightItems) as ICollectionViewLiveShaping;
            IsGroup = ShowGroupsRight;
            if (ShowGroupsRight)
            {
                _filterRight = string.Empty;
                NotifyPropertyChanged("FilterRight");
                updateScore(_rm_items, FilterRight);
                (liveView as ICollectionView).SortDescriptions.Clear();
                (liveView as ICollectionView).GroupDescriptions.Clear();
                (liveView as ICollectionView).GroupDescriptions.Add(new PropertyGroupDescription("ctrl.Category"));
            }
            else
            {
                (liveView as ICollectionView).GroupDescriptions.Clear();
                liveView.LiveSortingProperties.Add("score");
                (liveView as ICollectionView).SortDescriptions.Add(new SortDescription("score", ListSortDirection.Ascending));
            }
        }
        liveView.IsLiveSorting = !IsGroup;
        liveView.IsLiveGrouping = IsGroup;
    }

    /// <summary>
    /// Moves every left item to the right, keeping its current score, then reapplies the right
    /// view's grouping or sorting.
    /// </summary>
    private void delete_all()
    {
        while (_items.Count != 0)
        {
            _rm_items.Add(_items[0]);
            _items.RemoveAt(0);
        }
        RefreshCollection("right");
        IsModified = true;
    }

    private void reset_all()
    {
        while (_rm_items.Count != 0)
        {
            // Scores are kept and no view is refreshed, so the left list is ordered by its
            // existing live sort or grouping.
            _items.Add(_rm_items[0]);///sorted with score
            _rm_items.RemoveAt(0);
        }
        IsModified = true;
    }

    void onadd() { }
    private void add_all()
    {
        while (_rm_items.Count != 0)
        {
            var it = _rm_items[0];
            // int.MaxValue places each added item after the existing left items under the score
            // sort until the next updateScore replaces it.
            it.score = int.MaxValue;
            _items.Add(it);///sorted with score
            _rm_items.RemoveAt(0);
        }
        RefreshCollection("left");
        IsModified = true;
    }

    /// <summary>
    /// Moves the selected right-list items to the left with category-order scores, marks the page
    /// modified and sets IsPopup to false.
    /// </summary>
    private static void add_items(object ctrl)
    {
        if (ctrl is ListBox list)
        {
            if (list.DataContext is ToolEnvironmentsViewModel ctx)
            {
                foreach (EnvironmentsViewModel.filteredItem it in list.SelectedItems.Cast<EnvironmentsViewModel.filteredItem>().ToList())
                {
                    if (Internal.GeoProcessing.Environments.category_order.TryGetValue((it.ctrl as ValueControlBase).Category, out int n))
                    {
                        it.score = n;
                    }

                    ctx._items.Add(it);///sorted with score
                    ctx._rm_items.Remove(it);
                }
                ctx.IsModified = true;
                ctx.IsPopup = false;
            }
        }
    }
    /// <summary>
    /// Checks only for a selection, without the read-only check that OnAdd's condition applies.
    /// </summary>
    private static bool can_add_items(object ctrl)
    {
        if (ctrl is ListBox list)
        {
            return list.SelectedItems.Count > 0;
        }
        return false;
    }
}
