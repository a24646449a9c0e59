/*
 * Top-level view model of the help viewer. It wraps the HelpModel's root topics as book and topic
 * nodes, tracks selection and the current topic, and drives the shared browser view model.
 * Requests arrive in three forms: context IDs or links through ShowHelpTopic, URIs from the
 * browser or search through InternalNavigateUri, and tree selections through Navigate. Each one
 * resolves to a TopicViewModel. InternalNavigate then sets the browser address, the note and the
 * usage log, and InternalSyncNode selects and expands the matching tree node without navigating
 * again. The most recently constructed instance is kept in a static field that the static members
 * and other view models reach through Current, so an instance must exist before any of them run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows.Input;

using ArcGIS.Pro.Help.Properties;


namespace ArcGIS.Pro.Help
{
    internal class RootViewModel : PropertyChangedBase, IHelp, INavigate
    {
        private readonly ObservableCollection<TreeViewItemViewModel> _children = new ObservableCollection<TreeViewItemViewModel>();

        private TreeViewItemViewModel _currentTopic;
        private HelpModel _helpModel;
        private ObservableCollection<TreeViewItemViewModel> _currentNodes;
        private IHelp _activeView;
        private ViewType _viewType;
        private double _tocWidth;
        private TreeViewItemViewModel _selectedItem;
        /// <summary>
        /// Set by the constructor; Root, Current, CurrentTopic and every static method read it.
        /// </summary>
        private static RootViewModel _this;

        internal RootViewModel(HelpModel helpModel)
        {
            _helpModel = helpModel;

            _this = this;

            foreach (var topic in _helpModel.RootTopics)
            {
                // Book topics become book nodes and any other non-null topic becomes a topic node;
                // null entries are skipped. Each topic node registers itself with TopicViewModel,
                // and later lookups depend on that registration.
                if (topic is Book)
                {
                    var bookVM = new BookViewModel(topic as Book, null);
                    this.Children.Add(bookVM);
                }
                else
                {
                    if (topic != null)
                    {
                        var topicVM = new TopicViewModel(topic, null);
                        this.Children.Add(topicVM);
                    }
                }
            }

            // The tile view starts at the root level, so CurrentChildren and Children are the same
            // collection until a book is opened.
            this._currentNodes = this.Children;
        }

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get
            {
                return this._children;
            }
        }

        /// <summary>
        /// Same collection as Children, so a reorder done through UpdateSourceIndex shows in both.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> RootNodes
        {
            get
            {
                return this._children;
            }
        }

        public ObservableCollection<TreeViewItemViewModel> CurrentChildren
        {
            get
            {
                return _currentNodes;
            }
            set
            {
                // Raises a change notification so bindings pick up the new level.
                SetProperty(ref this._currentNodes, value, () => this.CurrentChildren);
            }
        }

        public RootViewModel Root
        {
            get
            {
                return _this;
            }
        }

        public TreeViewItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Assigning null stores a fresh RootBookViewModel instead. After any assignment
                // the selection is therefore non-null; it is null only before the first
                // assignment.
                if (value != null)
                {
                    _selectedItem = value;
                    return;
                }

                _selectedItem = new RootBookViewModel();
            }
        }

        internal Views.ITileView TileView { get; set; }

        public string Title
        {
            get
            {
                return "Home";
            }
        }

        private Tuple<string, string> GetLink(string helpContextID)
        {
            // Splits at '#': "guide/topic.htm#steps" gives ("guide/topic.htm", "#steps"). Only the
            // text between the first '#' and a possible second '#' is kept. IDs without '#' give
            // null.
            if (!string.IsNullOrEmpty(helpContextID) && helpContextID.Contains("#"))
            {
                // need to split internal bookmarks
                string fragment;
                var parts = helpContextID.Split('#');
                var location = parts[0];
                fragment = "#" + parts[1];
                return new Tuple<string, string>(location, fragment);
            }
            return null;
        }

        public void ShowHelpTopic(string helpContextID)
        {
            // The fragment is kept apart so it survives the topic lookup and is put back on the
            // final URI.
            var link = GetLink(helpContextID);
            string fragment = string.Empty;
            if (link != null)
            {
                helpContextID = link.Item1;
                fragment = link.Item2;
            }

            TopicViewModel topicVM = null;
            // The ID is resolved one of three ways. "home" loads the fixed start page, anything
            // containing ".htm" is looked up as a location, and everything else is treated as a
            // context ID. Both location lookups fall back to the first topic in the tree.
            if (helpContextID == "home")
            {
                // Default start page
                var topic = _helpModel.GetTopicFromLocation("0359/035900000003000000.htm", false);
                if (topic != null)
                {
                    topicVM = TopicViewModel.GetTopicViewModel(topic);
                }
                else
                {
                    // Start page not found, just go to the first topic instead
                    topicVM = FindFirstTopic(_children);
                }
            }
            else if (helpContextID.Contains(".htm"))
            {
                // Looks like a link
                var topic = _helpModel.GetTopicFromLocation(helpContextID, false);
                if (topic != null)
                {
                    topicVM = TopicViewModel.GetTopicViewModel(topic);
                }
                else
                {
                    topicVM = FindFirstTopic(_children);
                }
            }
            else
            {
                // FindTopic may update the fragment through ref. An unknown ID restarts the whole
                // lookup as "home" instead of giving up.
                var topic = _helpModel.FindTopic(helpContextID, ref fragment);
                if (topic != null)
                {
                    topicVM = TopicViewModel.GetTopicViewModel(topic);
                }
                else
                {
                    ShowHelpTopic("home");
                    return;
                }
            }

            // We couldn't find the requested topic, so stop
            if (topicVM == null)
            {
                return;
            }
            // Nothing happens when there is no current browser or when the topic has no location.
            if (topicVM != null && BrowserViewModel.Current != null)
            {
                // Perform the navigation
                var location = topicVM.Location;
                if (string.IsNullOrEmpty(location))
                {
                    return;
                }
                var builder = new UriBuilder(location);
                builder.Fragment = fragment;

                // Navigation comes before syncing, so selecting the tree node with ShouldNavigate
                // off does not start a second load.
                InternalNavigate(topicVM, builder.Uri);
                InternalSyncNode(topicVM);
            }
        }

        /// <summary>
        /// Searches depth-first and returns the first topic node it meets. The first book node it
        /// meets is searched and its result returned even when that result is null, so later
        /// siblings are not tried. Nodes of any other kind are skipped.
        /// </summary>
        private TopicViewModel FindFirstTopic(IList<TreeViewItemViewModel> nodes)
        {
            TopicViewModel topic = null;
            foreach (var node in nodes)
            {
                if (node is TopicViewModel)
                {
                    topic = node as TopicViewModel;
                    break;
                }
                else if (node is BookViewModel)
                {
                    topic = FindFirstTopic(node.Children);
                    break;
                }
            }
            return topic;
        }

        public void GoBack()
        {
            BrowserViewModel.Current.GoBack();
        }

        public bool CanGoBack
        {
            get
            {
                return BrowserViewModel.Current.CanGoBack();
            }
        }

        public void GoForward()
        {
            BrowserViewModel.Current.GoForward();
        }

        public bool CanGoForward
        {
            get
            {
                return BrowserViewModel.Current.CanGoForward();
            }
        }

        public void GoHome()
        {
            // Without a tile view, home means the start page; with one, it means returning to the
            // root tile level.
            if (TileView == null)
            {
                ShowHelpTopic("home");
            }
            else
            {
                GoRoot();
            }
        }

        public void Print()
        {
            // A selected book prints every topic inside it; any other selection prints the current
            // page.
            if (this.SelectedItem is BookViewModel)
            {
                PrintAll();
                return;
            }
            MainWindow.Print();
        }

        public System.Windows.Input.ICommand ExpandAllCmd
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    this.InvokeExpandAll();
                }, param => this.CanExpand());
            }
        }

        public bool CanExpand()
        {
            if (SelectedItem != null && SelectedItem.Children != null && SelectedItem.Children.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool CanPrint()
        {
            if (this.SelectedItem is TopicViewModel || this.SelectedItem is BookViewModel)
            {
                return true;
            }
            return false;
        }

        public ICommand PrintCmd
        {
            get
            {
                return new RelayCommand((param) =>
                {
                    this.Print();
                }, param => this.CanPrint());
            }
        }
        /// <summary>
        /// Appends the Location of every topic under the book, recursing into sub-books, so pages
        /// come out in tree order. For example, book [A, [B, C], D] gives A, B, C, D.
        /// </summary>
        private void AddPagesToPrint(List<string> pages, BookViewModel bookVM)
        {
            foreach (var child in bookVM.Children)
            {
                if (child is TopicViewModel)
                {
                    var vm = child as TopicViewModel;
                    pages.Add(vm.Location);
                }
                else if (child is BookViewModel)
                {
                    this.AddPagesToPrint(pages, child as BookViewModel);
                }
            }
        }

        private void PrintAll()
        {
            List<string> pages = new List<string>();
            if (this.SelectedItem is BookViewModel)
            {
                var bookVM = this.SelectedItem as BookViewModel;
                this.AddPagesToPrint(pages, bookVM);
            }
            MainWindow.PrintAll(pages);
        }

        public String ExpandAllHeader
        {
            get
            {
                return Properties.Resources.ExpandAll;
            }
        }

        private void InvokeExpandAll()
        {
            // Toggles from the selected node's own state. A collapsed node is expanded together
            // with its direct children, and an expanded node is collapsed with them; grandchildren
            // keep their state.
            bool expand = !SelectedItem.IsExpanded;
            foreach (var child in SelectedItem.Children)
            {
                child.IsExpanded = expand;
            }
            SelectedItem.IsExpanded = expand;
        }

        internal void GoRoot()
        {
            // Restores the root level in the tile view.
            CurrentChildren = Children;
        }

        internal bool? IsTOCVisible { get; set; }

        internal double TOCWidth
        {
            get { return _tocWidth; }
            set { _tocWidth = value; }
        }

        internal ViewType ViewType
        {
            get { return _viewType; }
            set { _viewType = value; }
        }

        internal static RootViewModel Current
        {
            get
            {
                return _this;
            }
        }

        internal static TreeViewItemViewModel CurrentTopic
        {
            get
            {
                return _this._currentTopic;
            }
        }

        internal bool IsNavigating { get; set; }

        /// <summary>
        /// Navigates without moving the tree selection unless sync is true, in which case the node
        /// is also selected and expanded.
        /// </summary>
        internal void Navigate(TreeViewItemViewModel treeViewItem, bool sync = false)
        {
            InternalNavigate(treeViewItem);
            if (sync)
            {
                InternalSyncNode(treeViewItem);
            }
        }

        internal HelpModel HelpModel
        {
            get { return _helpModel; }
        }

        /// <summary>
        /// Static entry point for browser and search callers; it forwards to the current instance.
        /// </summary>
        internal static void NavigateUri(System.Uri uri, bool isFromSearch = false, string title = "")
        {
            _this.InternalNavigateUri(uri, isFromSearch, title);
        }

        internal void InternalNavigateUri(System.Uri uri, bool isFromSearch = false, string title = "")
        {
            // A URI whose local path matches the browser's current one, ignoring case, is ignored.
            // The fragment is not part of LocalPath, so jumps within the shown page do not reload
            // the topic.
            System.Uri current = new System.Uri(BrowserViewModel.Current.CurrentAddress);
            if (string.Compare(uri.LocalPath, current.LocalPath, true) != 0)
            {
                // Look through each of the known help locations
                string localFile = uri.AbsolutePath.ToLower();
                // The lower-cased path is cut back to a help-relative path. The code tries, in
                // order, an extensions folder, the app configuration's folder, the help path
                // prefix, then the default pro-app folder. A URI matching the chosen rule's marker
                // is used; otherwise it is ignored.
                string marker = "extensions/";
                string relativePath;
                string prefix = App.Local.HelpPath + "/";

                if (string.IsNullOrEmpty(App.Local.HelpPath))
                {
                    prefix = "pro-app/";
                }

                if (localFile.Contains(marker))
                {
                    // For example, "/docs/extensions/myext/page.htm" gives
                    // "extensions/myext/page.htm".
                    relativePath = localFile.Substring(localFile.IndexOf(marker)); // Help for an extension that's registered
                }
                else if (RootViewModel.Current.HelpModel.IsConfiguration)
                {
                    // Focus just on paths in the current app configuration
                    marker = "pro-" + RootViewModel.Current.HelpModel.ShortConfigName;
                    // In a configuration, a non-extension URI must contain that configuration's
                    // folder name, or it is ignored.
                    if (!localFile.Contains(marker))
                    {
                        return;
                    }
                    relativePath = localFile.Substring(localFile.IndexOf(marker));
                }
                else if (!string.IsNullOrEmpty(prefix) && localFile.Contains(prefix))
                {
                    marker = prefix;
                    // Cuts at the last occurrence of the prefix. With HelpPath "help",
                    // "/a/help/b/help/x.htm" gives "help/x.htm".
                    relativePath = localFile.Substring(localFile.LastIndexOf(marker));
                }
                else
                {
                    marker = "pro-app";
                    if (!localFile.Contains(marker))
                    {
                        return;
                    }
                    relativePath = localFile.Substring(localFile.IndexOf(marker));
                }

                var topic = _helpModel.GetTopicFromLocation(relativePath, true);

                // We couldn't find the requested topic, so stop
                if (topic == null)
                {
                    return;
                }

                var topicVM = TopicViewModel.GetTopicViewModel(topic, true); // Create a new topic if it's from a search result

                // Navigate to the page
                if (isFromSearch)
                {
                    // Search hits load the topic's own location instead of the hit's URI.
                    uri = null;
                }
                InternalNavigate(topicVM, uri);

                // Select the topic
                InternalSyncNode(topicVM);

                // If the topic doesn't exist in the tree, find the nearest topic that does exist and select its book instead
                if (topic is DisconnectedTopic)
                {
                    // Search callers pass the page title here; other callers leave it empty.
                    topic.Title = title;
                    var closestTopic = _helpModel.FindClosestTopic(topic);
                    if (closestTopic != null)
                    {
                        // With create true, a closest topic that has no node gets a new parentless
                        // one. Its Parent is then not a book, so nothing is selected.
                        topicVM = TopicViewModel.GetTopicViewModel(closestTopic, true);
                        if (topicVM.Parent is BookViewModel)
                        {
                            var parentBookVM = topicVM.Parent as BookViewModel;
                            parentBookVM.IsSelected = true;
                            parentBookVM.IsExpanded = true;
                        }
                    }
                }
            }
        }

        internal static void SaveFoldersOrder()
        {
            // Rewrites the saved root order from scratch. It stores the titles of the root book
            // and topic nodes in their current order; for example, after moving C to the front the
            // list is [C, A, B]. Other node kinds are skipped. The collection is created on first
            // use and the settings are saved immediately.
            if (Properties.Settings.Default.RootFolderOrderCol == null)
            {
                Properties.Settings.Default.RootFolderOrderCol = new System.Collections.Specialized.StringCollection();
            }
            Properties.Settings.Default.RootFolderOrderCol.Clear();

            foreach (var child in _this.RootNodes)
            {
                string title = "";
                if (child is BookViewModel)
                {
                    title = (child as BookViewModel).Title;
                }
                else if (child is TopicViewModel)
                {
                    title = (child as TopicViewModel).Title;
                }
                else
                {
                    continue;
                }
                Properties.Settings.Default.RootFolderOrderCol.Add(title);
            }

            Properties.Settings.Default.Save();
        }

        internal void UpdateSourceIndex(int oldIndex, int newIndex)
        {
            // newIndex is the position after removal, so moving 0 to 2 in [A, B, C] gives [B, C,
            // A]. Indexes outside the list throw from the collection.
            if (oldIndex == newIndex)
            {
                return;
            }
            var oldNode = _this.Children[oldIndex];
            _this.Children.RemoveAt(oldIndex);
            _this.Children.Insert(newIndex, oldNode);
        }


        internal static void SetActiveView(IHelp view)
        {
            _this._activeView = view;
        }

        private void InternalNavigate(TreeViewItemViewModel treeViewItem, System.Uri uri = null)
        {
            // The selection is updated before the early return, so reselecting the page already
            // shown still changes SelectedItem.
            SelectedItem = treeViewItem;

            var topicVM = treeViewItem as TopicViewModel;

            // Compares against the topic's Location, not the passed URI, so a fragment-only change
            // to the current page does not navigate.
            if (BrowserViewModel.Current.CurrentAddress == topicVM.Location)
            {
                return;
            }

            // remove the last topic's note if empty
            if (_currentTopic != null)
            {
                if (_currentTopic is TopicViewModel)
                {
                    TopicViewModel lastTopicVM = _currentTopic as TopicViewModel;
                    if (string.IsNullOrEmpty(lastTopicVM.Note))
                    {
                        RootViewModel.Current.HelpModel.DeleteNote(lastTopicVM.Topic);
                    }
                }
            }


            // A passed URI, for example one carrying a fragment, takes priority over the topic's
            // plain Location.
            if (uri != null)
            {
                BrowserViewModel.Current.SetCurrentAddress(uri);
            }
            else
            {
                BrowserViewModel.Current.SetCurrentAddress(new System.Uri(topicVM.Location));
            }
            _currentTopic = topicVM;
            // The browser shows the new topic's note. This topic is now the one whose empty note
            // gets deleted on the next navigation.
            BrowserViewModel.Current.CurrentNote = topicVM.Note;

            // Log page view
            string helpFile = System.IO.Path.GetFileName(topicVM.Location);
            if (!string.IsNullOrEmpty(helpFile))
            {
                ArcGIS.Desktop.Internal.Framework.UserExperienceImprovementLog.Log(ArcGIS.Desktop.Internal.Framework.UserExperienceEventType.HelpViewed, helpFile);
            }

            // Makes WPF re-evaluate command CanExecute states after the selection and page change.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        private void InternalSyncNode(TreeViewItemViewModel treeViewItem)
        {
            var topicVM = treeViewItem as TopicViewModel;
            if (topicVM != null)
            {
                this.IsNavigating = true;

                // Select the TOC topic without navigating again
                topicVM.ShouldNavigate = false;
                topicVM.IsSelected = true;
                topicVM.ShouldNavigate = true;

                // Expanding also expands every ancestor, so the selected node is revealed in the
                // tree.
                topicVM.IsExpanded = true;
            }
        }
    }
}
