/*
 * Backs a dock pane that holds a collection of tabs. Each tab is a Pagelet that swaps its one
 * active page among a function list, a tool dialog, a search view and an empty placeholder. Tabs
 * live in an observable collection registered for collection synchronization under a lock object.
 * ActiveTab is the hub: setting it relinks every tab to the pane id, moves the IsActive flag,
 * restores that tab's search text and refreshes the tool-count indicator. While the pane id is
 * zero, new tabs get the empty page and tool pages are refused. Tool view models are disposed when
 * their tool is replaced, cleared or its tab removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// A view model to present a tool pane with tabs
    /// </summary>
    internal class DEDockPaneFunctionViewModel : DockPane
    {
        #region Bindings
        /// <summary>
        /// One tab. It holds its own tool, search and empty pages plus a list page that the pane
        /// assigns from its single list instance, and exposes which page is shown along with flags
        /// the toolbar binds to for hiding buttons.
        /// </summary>
        internal class Pagelet : PropertyChangedBase
        {
            /// <summary>
            /// Set only on a linked page change. ActivateMainPage(false) reads it to return to the
            /// search results instead of the list.
            /// </summary>
            internal bool _lastWasSearch = false;
            internal bool _isLinked = false;

            UserControl _active;
            public UserControl ActivePage
            {
                get { return _active; }
                set
                {
                    // Linked tabs track whether the search view was just left, mark the tool
                    // dialog state and take keyboard focus. Unlinked tabs only refresh the hide
                    // flags and are never marked as a tool dialog.
                    if (_isLinked)
                    {
                        // Going from the search view to a tool page sets this true, while going
                        // from the list to the search view sets it false.
                        _lastWasSearch = _active is SearchToolsView && !(value is SearchToolsView);
                        if (SetProperty(ref _active, value, () => ActivePage))
                        {
                            NotifyPropertyChanged(() => HideBackBtn);
                            NotifyPropertyChanged(() => HideSearch);
                            NotifyPropertyChanged(() => HideAdd);
                            // IsToolDialog has an internal setter that raises no notification of
                            // its own, so it is raised by hand right after.
                            IsToolDialog = _active is DEFunction;
                            NotifyPropertyChanged(() => IsToolDialog);
                        }
                        // Focus is moved even when the page did not change, so reselecting the
                        // same page still sends keyboard input into it.
                        _active.Focus();
                        Keyboard.Focus(_active);
                        return;
                    }
                    if (SetProperty(ref _active, value, () => ActivePage))
                    {
                        NotifyPropertyChanged(() => HideBackBtn);
                        NotifyPropertyChanged(() => HideAdd);
                        NotifyPropertyChanged(() => HideSearch);
                        IsToolDialog = false;
                        NotifyPropertyChanged(() => IsToolDialog);
                    }
                }
            }

            public bool IsLinkedWithDEPane
            {
                get { return _isLinked; }
                set { SetProperty(ref _isLinked, value, () => IsLinkedWithDEPane); }
            }

            bool _selected;

            public bool IsActive
            {
                get { return _selected; }
                set { SetProperty(ref _selected, value, () => IsActive); }
            }

            public DEFunctionList main;
            public DEFunction tool;
            public DEEmptyFunction emptyPage;
            public SearchToolsView search;

            public ICommand OnClose { get; internal set; }

            /// <summary>
            /// With no page, or with the empty page, there is nothing to go back from and nothing
            /// to add. Search is hidden on a tool page as well.
            /// </summary>
            public bool HideBackBtn
            {
                get { return _active is DEEmptyFunction || _active == null; }
            }
            public bool HideAdd
            {
                get { return _active is DEEmptyFunction || _active == null; }
            }
            public bool HideSearch
            {
                get { return _active is DEFunction || _active == null || _active is DEEmptyFunction; }
            }
            public ICommand OnClickActivate { get; internal set; }

            public bool IsToolDialog { get; internal set; }
        }
        private static string _paneTypeId = @"esri_geoprocessing_dataEngineeringDockPaneFunction";
        private int _indexToolInQueue = -1;
        /// <summary>
        /// Zero means no linked pane id. NewTab then shows the empty page, and ShowToolPage returns
        /// without doing anything.
        /// </summary>
        private uint _dePaneID;
        #endregion

        #region methods
        /// <summary>
        /// Constructor
        /// </summary>
        internal DEDockPaneFunctionViewModel()
        {
            System.Diagnostics.Trace.WriteLine("Initialized " + _paneTypeId);
            // Lets the bound Tabs collection change off the UI thread, using _locks as the shared
            // lock. _locks is already set here because field initializers run before the
            // constructor body.
            BindingOperations.EnableCollectionSynchronization(_controls2, _locks);
        }

        public int IndexToolInQueue
        {
            get { return _indexToolInQueue; }
            set { SetProperty(ref _indexToolInQueue, value, () => IndexToolInQueue); }
        }
        public uint DePaneID
        {
            get { return _dePaneID; }
            set { SetProperty(ref _dePaneID, value, () => DePaneID); }
        }

        public IEnumerable<Pagelet> Tabs
        {
            get { return _controls2; }
        }
        public bool EnablePopupMenu { get; private set; }

        internal DEFunctionList _single_main;
        private DEEmptyFunction _emptyPanel;
        private Pagelet _cur2;

        public Pagelet ActiveTab
        {
            get { return _cur2; }
            set
            {
                // Every tab's link flag is refreshed from the current pane id first, so the page
                // switches that follow take the linked or unlinked path consistently.
                foreach (var item in _controls2)
                {
                    item.IsLinkedWithDEPane = this._dePaneID != 0;
                }
                foreach (var item in _controls2)
                {
                    item.IsActive = false;
                }
                SetProperty(ref _cur2, value, () => ActiveTab);
                if (_cur2 != null)
                    _cur2.IsActive = true;

                // The pane-level search box mirrors the new tab's own query, or is cleared if that
                // tab never searched. The field is set directly so the SearchText setter does not
                // rerun the search.
                if (_cur2 != null && _cur2.search != null)
                {
                    _searchText = (_cur2.search.DataContext as SearchToolsViewModel).searchText;
                }
                else
                {
                    _searchText = string.Empty;
                }
                NotifyPropertyChanged(() => SearchText);
                update_indicator();

                Activate();
            }
        }
        private void update_indicator()
        {
            // Counts tabs whose page is a tool. For example, two tool tabs give 2, but if the only
            // tool tab is the current one the count becomes 0, so the indicator reflects only
            // other tabs.
            _indicatorToolCount = _controls2.Where(it => it.ActivePage is DEFunction).Count();
            if (_indicatorToolCount == 1 && ActiveTab.IsToolDialog) // don't count themselves
                _indicatorToolCount = 0;

            NotifyPropertyChanged(() => IndicatorToolCount);
        }
        int _indicatorToolCount = 0;
        public int IndicatorToolCount { get { return _indicatorToolCount; } }


        private string _searchText = string.Empty;

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // With no current tab the text is dropped and the getter keeps its old value.
                if (_cur2 == null)
                    return;

                // A changed value reruns the search. An unchanged, non-empty value only brings the
                // search page back to the front.
                if (SetProperty(ref _searchText, value, () => SearchText))
                {
                    if (_cur2.search == null)
                    {
                        // The search view is created the first time this tab receives text.
                        _cur2.search = new SearchToolsView();
                    }

                    if (string.IsNullOrEmpty(_searchText))
                    {
                        // Clearing the text returns to the tool page if one is open, otherwise to
                        // the list, and resets the search view model with an empty query.
                        _cur2.ActivePage = _cur2.tool != null ? _cur2.tool : _cur2.main;
                        (_cur2.search.DataContext as SearchToolsViewModel).newSearch(string.Empty);
                        update_indicator();
                        return;
                    }
                    else
                    {
                        if (_cur2.ActivePage != _cur2.search)
                            _cur2.ActivePage = _cur2.search;

                        (_cur2.search.DataContext as SearchToolsViewModel).newSearch(_searchText);
                        // Scroll to top
                        ResetScrollToTop(_cur2.search);
                    }
                }
                else
                {
                    if (_cur2.ActivePage != _cur2.search && !string.IsNullOrEmpty(_searchText))
                        _cur2.ActivePage = _cur2.search;
                }
                update_indicator();
            }
        }

        private void ResetScrollToTop(SearchToolsView search)
        {
            try
            {
                // Reaches into the list view's visual tree, expecting its first child to be a
                // Decorator wrapping a ScrollViewer. Any mismatch ends in the empty catch and
                // leaves the scroll position as it was.
                if (VisualTreeHelper.GetChildrenCount(_cur2.search.searchListView) > 0)
                {
                    ((VisualTreeHelper.GetChild(_cur2.search.searchListView, 0) as Decorator).Child as ScrollViewer).ScrollToTop();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Static, so every pane instance shares one progress model. try_close_progress clears it
        /// only when no running entry still shows progress.
        /// </summary>
        static ToolProgressViewModel _progress = new ToolProgressViewModel();

        internal void ShowToolPage(bool new_tab, string tool_path, string title,
                                   IEnumerable<string> param_list,
                                   IEnumerable<KeyValuePair<string, string>> envs,
                                   GPToolExecuteEventHandler notifyHandler,
                                   List<string> disabled = null, int indexQueueTool = -1)
        {
            // Returns without a tool path, without a pane id, or if activation leaves no current
            // tab.
            if (tool_path == null)
                return;
            if (_dePaneID == 0)
            {
                return;
            }

            Activate();
            if (_cur2 == null)
            {
                return;
            }

            // The previous tool's view model is disposed before being replaced, so each tab holds
            // one tool at a time.
            if (_cur2.tool != null)
            {
                (_cur2.tool.DataContext as DEFunctionViewModel).Dispose();
            }
            _cur2.tool = DEFunctionViewModel.newInstance(tool_path, param_list,
                envs, false, title, notifyHandler, _dePaneID, disabled, indexQueueTool) as DEFunction;

            // The link flag is set before the page switch so that ActivePage takes the linked path
            // and marks the tab as a tool dialog.
            _cur2.IsLinkedWithDEPane = _dePaneID != 0;
            _cur2.ActivePage = _cur2.tool;

            update_indicator();
        }

        private static bool isBackEnabled(Pagelet cur)
        {
            // Back is possible from any page except the list, including the empty page.
            return cur != null && !(cur.ActivePage is DEFunctionList);
        }

        private static void try_close_progress()
        {
            if (_progress.IsEnabled)
            {
                if (!_progress.running_list.Any(it => it.ProgressOn))
                    _progress.clear();
            }
        }

        internal void ActivateMainPage(bool clean = true)
        {
            // SingleOrDefault expects at most one tab to show the list. NewTab keeps it that way
            // by reusing such a tab instead of adding another.
            Pagelet cand = _controls2.SingleOrDefault(it => it.ActivePage is DEFunctionList);
            if (cand != null)
            {
                if (ActiveTab != cand)
                {
                    // When another tab already shows the list, the current tab is closed and the
                    // list tab becomes active.
                    tabClose(ActiveTab); // remove this last tab
                    ActiveTab = cand;
                }
                return;
            }
            if (_dePaneID != 0)
            {
                if (_cur2 != null)
                {
                    // Back (clean false) after leaving search returns to the search results.
                    // Otherwise the tab shows the list, and the shared list is created when first
                    // needed.
                    if (_cur2._lastWasSearch && !clean)
                    {
                        _cur2.ActivePage = _cur2.search;
                        NotifyPropertyChanged(() => SearchText);
                    }
                    else
                    {
                        if (_cur2.main == null)
                        {
                            _single_main = new DEFunctionList(true);
                            try_close_progress();
                            _cur2.main = _single_main;
                        }

                        _cur2.ActivePage = _cur2.main;
                    }

                    // Leaving for the list ends the tool: its view model is disposed, and the
                    // progress model is cleared if nothing is still running.
                    if (_cur2.tool != null)
                    {
                        (_cur2.tool.DataContext as IDisposable).Dispose();
                        _cur2.tool = null;
                        try_close_progress();
                    }
                    update_indicator();
                    return;
                }
            }
            else
            {
                //Check if Pane has ever been created
                if (_emptyPanel == null)
                {
                    // Without a pane id, the current tab shows one shared empty page instead of
                    // the list.
                    _emptyPanel = new DEEmptyFunction();
                }

                // Set page as empty
                _cur2.emptyPage = _emptyPanel;
                _cur2.ActivePage = _cur2.emptyPage;
            }
        }
        #endregion

        #region Toolbar ICommand methods
        /// <summary>
        /// ICommand for the 'onback' event
        /// </summary>
        public ICommand OnBack
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Back steps through the tool's panels one at a time, so panel 2 goes to 1 and
                    // then 0. Only from panel 0 does it leave the tool.
                    if (_cur2.tool != null && (_cur2.tool.DataContext as DEFunctionViewModel).PanelIndex != 0)
                    {
                        (_cur2.tool.DataContext as DEFunctionViewModel).PanelIndex--;
                        return;
                    }
                    ActivateMainPage(false);
                }, () => isBackEnabled(_cur2));
            }
        }
        /// <summary>
        /// invoked for each tab when it was closed
        /// </summary>
        protected void tabClose(Pagelet tab)
        {
            // The last tab is never removed. Closing it resets it to the list or search page and
            // turns off the popup menu.
            if (_controls2.Count == 1)
            {
                EnablePopupMenu = false; // Disable popup menu
                ActivateMainPage(false);
                //Cannot delete last page
                return;
            }

            // The index is taken before removal so a neighbour can be chosen. With tabs A, B and
            // C, closing C (pos 2) leaves a count of 2, so pos becomes 1 and B is selected.
            // Closing A selects index 0, which is now B.
            int pos = _controls2.IndexOf(tab);
            _controls2.Remove(tab);
            if (tab.tool != null)
            {
                (tab.tool.DataContext as DEFunctionViewModel).OnPaneHide();
                (tab.tool.DataContext as IDisposable).Dispose();
            }
            //remove will change all...
            if (pos == _controls2.Count)
                pos--;
            // Closing a background tab keeps the current tab active, but the setter still runs to
            // refresh links, search text and the indicator.
            ActiveTab = tab == _cur2 ? _controls2[pos] : _cur2;
        }

        protected override Task InitializeAsync()
        {
            // The first tab is created when the pane initializes, before ActiveTab is used by the
            // commands.
            if (_cur2 == null)
                NewTab();
            return base.InitializeAsync();
        }

        /// <summary>
        /// ICommand for the 'new' event
        /// </summary>
        public ICommand OnNewTab
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Enabled only while the current tab shows a tool. NewTab reuses an existing
                    // list tab rather than adding a second one.
                    NewTab();
                }, () => ActiveTab.IsToolDialog);
            }
        }

        public void SetEmptyPane()
        {
            if (_emptyPanel == null)
            {
                _emptyPanel = new DEEmptyFunction();
            }
            // Each empty tab gets its own Pagelet, but all of them share the one empty page
            // control.
            var emp = new Pagelet() { emptyPage = _emptyPanel };
            emp.ActivePage = emp.emptyPage;
            // The commands capture this tab, so its close and activate buttons act on it whichever
            // tab is current.
            emp.OnClose = new RelayCommand(() =>
            {
                tabClose(emp);
            }, () => _controls2.Count > 0, true, true);
            emp.OnClickActivate = new RelayCommand(() =>
            {
                ActiveTab = emp;
            }, () => _controls2.Count > 0, true, true);
            _controls2.Add(emp);
            ActiveTab = emp;
        }
        public void UpdateFunctionList()
        {
            // Creates the shared list on first use; otherwise it clears finished progress before
            // the list reloads its entries.
            if (_single_main == null)
            {
                _single_main = new DEFunctionList(true);
            }
            else
            {
                try_close_progress();
            }
            (_single_main.DataContext as DEFunctionListViewModel).UpdateList();
            if (_controls2 != null)
            {
                // Every tab shares one refreshed function list; the tab already showing it, or
                // else the first tab, is reset to it and becomes active.
                Pagelet listTab = _controls2.FirstOrDefault(it => it.ActivePage is DEFunctionList) ?? _controls2[0];
                for (int i = 0; i < _controls2.Count; i++)
                {
                    _controls2[i].main = _single_main;
                }
                listTab.ActivePage = listTab.main;

                ActiveTab = listTab;
            }
        }
        private void NewTab()
        {
            Pagelet cand = _controls2.SingleOrDefault(it => it.ActivePage is DEFunctionList);
            if (cand != null)
            {
                ActiveTab = cand;
                return;
            }
            var is_dataEngine = _dePaneID != 0;
            // Without a pane id, the new tab is an empty-page tab instead.
            if (_dePaneID == 0)
            {
                SetEmptyPane();
                return;
            }
            // Reuses the shared list if it exists, so every list tab shows the same control.
            if (_single_main == null)
            {
                _single_main = new DEFunctionList(is_dataEngine);
            }
            else
            {
                try_close_progress();
            }
            var page = new Pagelet() { main = _single_main };
            page.ActivePage = page.main;

            page.OnClose = new RelayCommand(() =>
            {
                tabClose(page);
            }, () => _controls2.Count > 0, true, true);
            page.OnClickActivate = new RelayCommand(() =>
            {
                ActiveTab = page;
            }, () => _controls2.Count > 0, true, true);
            _controls2.Add(page);
            ActiveTab = page;
        }

        public async void LocateTool(ToolInfo tool)
        {
            // Switches back to the list only when locate reports success. The call is awaited, so
            // ActivateMainPage runs after it completes.
            if (await (_cur2.main.DataContext as DEFunctionListViewModel).locate(tool))
            {
                ActivateMainPage();
            }
        }
        #endregion
        #region object override
        /// <summary>
        /// Lock object handed to the collection synchronization registered in the constructor.
        /// </summary>
        private object _locks = new object();
        #endregion
        private ObservableCollection<Pagelet> _controls2 = new ObservableCollection<Pagelet>();
    }
}
