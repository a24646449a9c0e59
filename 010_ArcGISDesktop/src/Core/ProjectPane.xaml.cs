/*
 * Code-behind for a pane that browses catalog or project items, showing them either as tiles or as
 * a column list in one content control, next to a resizable details column. The view model arrives
 * through the first DataContext change: the pane registers itself, marks the catalog as loaded and
 * picks the starting view from persisted settings. The Loaded handler relies on that view model
 * already being set when it applies the details column state. The rest turns breadcrumb,
 * suggestions popup, keyboard, button and wheel input into view model calls or direct layout
 * changes. Column widths and the chosen view are saved to user settings as they change.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Navigation;
using QuaneniaSoftware.Windows.Controls.Navigation.Primitives;
using System;
using System.Collections;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using Settings = ArcGIS.Desktop.Internal.Core.Properties.Settings;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core.Search;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls.FileSuggestions;

namespace ArcGIS.Desktop.Core
{
    internal partial class ProjectPane : UserControl, IProjectViewDetails
    {
        /// <summary>
        /// When a switch happens while a current root exists, the view being switched away from is
        /// dropped, so usually only one of these two fields is non-null. IsTilesMode, SelectedItems
        /// and ClearSelection decide which view is active by checking the tile view first.
        /// </summary>
        private TileView _tileView;
        private CatalogListView _detailsView;
        private ProjectPaneVM _paneVM;
        private string _breadcrumbText;
        /// <summary>
        /// A star width of zero collapses the details column, and the list column takes all the
        /// space.
        /// </summary>
        private GridLength _zeroColumnWidth = new GridLength(0d, GridUnitType.Star);
        /// <summary>
        /// Static, so every pane instance shares it, and it starts from the saved setting. A
        /// splitter drag overwrites it with pixel widths. These work as star weights because only
        /// their ratio matters: 300 and 600 divide the space like 1* and 2*.
        /// </summary>
        private static GridLength _lastDetailsWidth = new GridLength(Settings.Default.MetadataPaneWidth, GridUnitType.Star);
        private static GridLength _lastListViewWidth = new GridLength(Settings.Default.MetadataListViewWidth, GridUnitType.Star);

        /// <summary>
        /// Both handlers remove themselves after their first run, so view model wiring and the
        /// first layout happen once per instance.
        /// </summary>
        public ProjectPane()
        {
            this.InitializeComponent();
            this.Loaded += ProjectPane_Loaded;
            this.DataContextChanged += ProjectPane_DataContextChanged;
        }
        #region Override
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first, so a Backspace that a child has already handled does
            // not also navigate back.
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                if (e.Key == Key.Back)
                {
                    MoveBack();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Walks up from the element under the mouse. The first ListView ancestor scrolls the
        /// column view by the negated delta: a delta of 120 gives ScrollHorizontally(-120). A
        /// ProjectViewCoreDetailsView ancestor gets the raw delta instead. Nothing happens while no
        /// column view exists.
        /// </summary>
        public void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta)
        {
            if (_detailsView != null)
            {
                UIElement uiElement = Mouse.DirectlyOver as UIElement;
                if (uiElement != null)
                {
                    DependencyObject Parent = VisualTreeHelper.GetParent(uiElement);
                    while (Parent != null)
                    {
                        if (Parent is ListView)
                        {
                            int direction = wheelDelta * -1;
                            _detailsView.ScrollHorizontally(direction);
                            break;
                        }
                        else if (Parent is ProjectViewCoreDetailsView)
                        {
                            ProjectViewCoreDetailsView detailsView = (Parent as ProjectViewCoreDetailsView);
                            detailsView.HScroll(wheelDelta);
                            break;
                        }
                        Parent = VisualTreeHelper.GetParent(Parent);
                    }
                }
            }
        }
        #endregion

        #region IProjectView
        public void ToggleDetails()
        {
            // Flips the details column from its current state in the view model, which
            // ToggleDetailsView keeps in sync.
            if (_paneVM.CatalogVM.IsDetailsOpen)
                ToggleDetailsView(false);
            else
                ToggleDetailsView(true);
        }
        public void FocusContent()
        {
            Keyboard.Focus(myContentControl);
        }

        public void FocusTOC()
        {
            // Nothing happens if no dock pane with this id is found.
            var tocPane = FrameworkApplication.DockPaneManager.Find("esri_core_contentsDockPane");
            if (tocPane != null)
                tocPane.Activate();
        }

        public void FocusSearch()
        {
            Keyboard.Focus(searchBox);
        }

        public void FocusBreadcrumb()
        {
            // Edit mode is switched on before focusing, so typed keys reach the path editor rather
            // than the crumb buttons.
            breadCrumb.IsEditing = true;
            Keyboard.Focus(breadCrumb);
        }

        public void MoveBack()
        {
            if (_paneVM.CatalogVM.MoveBackCmd.CanExecute(null))
                _paneVM.CatalogVM.MoveBackCmd.Execute(null);
        }

        public void MoveUp()
        {
            if (BrowseDialog_Nav_Button_Up.IsEnabled)
            {
                // Invoking the button through its UI Automation peer runs its click behavior as if
                // the user had pressed it. The IsEnabled check keeps a disabled button from being
                // invoked.
                var btnAutomationPeer = new ButtonAutomationPeer(BrowseDialog_Nav_Button_Up);
                var btnInvokeProv = btnAutomationPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                btnInvokeProv.Invoke();
            }
        }

        public void MoveForward()
        {
            if (BrowseDialog_Nav_Button_Forward.IsEnabled)
            {
                var btnAutomationPeer = new ButtonAutomationPeer(BrowseDialog_Nav_Button_Forward);
                var btnInvokeProv = btnAutomationPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                btnInvokeProv.Invoke();
            }
        }

        public void ShowSortMenu()
        {
            if (SortBtn.IsEnabled)
            {
                var btnAutomationPeer = new ButtonAutomationPeer(SortBtn);
                var btnInvokeProv = btnAutomationPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                btnInvokeProv.Invoke();
            }
        }

        public void ShowFilterMenu()
        {
            if (FilterBtn.IsEnabled)
            {
                var btnAutomationPeer = new ButtonAutomationPeer(FilterBtn);
                var btnInvokeProv = btnAutomationPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                btnInvokeProv.Invoke();
            }
        }
        #endregion

        #region Event Handlers
        private void ProjectPane_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not a ProjectPaneVM leaves _paneVM null, and the next line
            // dereferences it. IsLoaded must be set before ShowColumns or ShowTiles runs, because
            // ToggleDetailsView returns early without it.
            _paneVM = this.DataContext as ProjectPaneVM;
            _paneVM.RegisterView(this);
            _paneVM.CatalogVM.IsLoaded = true;
            _paneVM.CatalogVM.InvokeNarratorEvent += InvokeNarratorEventHandler;
            // Unsubscribing means later DataContext changes are not picked up by this pane.
            this.DataContextChanged -= ProjectPane_DataContextChanged;
            if (Settings.Default.IsDetailsView)
                ShowColumns();
            else
                ShowTiles();
        }

        private void InvokeNarratorEventHandler(object sender, string message)
        {
            // Writes the message into a dedicated text element and raises LiveRegionChanged so
            // that screen readers announce it. When no automation peer exists for that element, no
            // announcement is made.
            AutomationPeer peer = UIElementAutomationPeer.FromElement(this.screenReaderText);
            if (peer != null)
            {
                this.screenReaderText.Text = message;
                peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }
        }

        private void ProjectPane_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= ProjectPane_Loaded;
            // SizeChanged is subscribed only after loading, so the filter tag controls are not
            // resized before the first layout.
            this.SizeChanged += ProjectPane_SizeChanged1;
            if (_paneVM.CatalogVM.IsDetailsOpen)
                ToggleDetailsView(true);
            else
                ToggleDetailsView(false);
        }

        private void ProjectPane_SizeChanged1(object sender, SizeChangedEventArgs e)
        {
            FilterTagControlLocal.CalculateSize();
            FilterTagControlPortal.CalculateSize();
        }

        internal TileView CatalogView
        {
            get
            {
                return _tileView;
            }
        }

        private void OnBreadcrumbItemNavigateButtonClick(object sender, ContextMenuItemRoutedEventArgs e)
        {
            // Activates the pane first, so a dropdown opened from an inactive pane also makes it
            // the active one.
            var parentVm = this.DataContext as ProjectPaneVM;
            if (parentVm != null)
            {
                parentVm.Activate();
            }

            var clickedItem = e.OriginalSource as BreadcrumbItem;
            var prjItemVm = clickedItem.DataContext as ItemBaseVM;

            //nothing to do for the breadcrumb root
            if (prjItemVm is ContentRootVM)
                return;

            // The dropdown is rebuilt only when the item reports it has been updated. Items that
            // are invalid or not ItemBaseVM are skipped. Each menu item targets the clicked crumb
            // with its own view model as the command parameter, and UpdateBreadCrumbItems is then
            // called on the item.
            if (prjItemVm.HasUpdated)
            {
                e.Item.Items.Clear();

                MenuItem menuItem = null;
                foreach (var bi in prjItemVm.GetBreadCrumbItems(true))
                {
                    var bm = bi as ItemBaseVM;
                    if (bm != null && !bm.IsInvalid)
                    {
                        menuItem = CreateMenuItem(bm, clickedItem, false, clickedItem, bm);
                        e.Item.Items.Add(menuItem);
                    }
                }

                prjItemVm.UpdateBreadCrumbItems();
            }
        }

        private async void OnBreadcrumbConvertItem(object sender, BreadcrumbConvertItemEventArgs e)
        {
            // Closes the suggestions popup before any path resolution so it cannot stay open over
            // the result.
            if (suggestionsPopup.IsOpen)
            {
                suggestionsPopup.IsOpen = false;
            }

            var breadcrumb = sender as Breadcrumb;
            // When the item is already selected, its trail and path are filled in directly and
            // nothing is loaded.
            if (breadcrumb != null && (breadcrumb.SelectedItem == e.Item))
            {
                var prjItem = e.Item as ItemBaseVM;
                e.Trail = ConvertItemHelper.GetTrail(prjItem);
                e.Path = prjItem.BreadcrumbPath;
                return;
            }
            var vm = this.DataContext as ProjectPaneVM;
            var currentItemRoot = vm?.CatalogVM?.CurrentRoot;
            // The current root shows a loading state only while the asynchronous conversion is
            // awaited, and is cleared once it completes.
            if (currentItemRoot != null)
                currentItemRoot.IsLoading = true;
            this.breadCrumb.IsEditing = false;
            await vm.HandleConvertItem(sender, e);
            if (currentItemRoot != null)
                currentItemRoot.IsLoading = false;
        }

        private void ToggleDetailsView(bool show)
        {
            // Does nothing until the view model has been marked loaded in the DataContext handler.
            if (!_paneVM.CatalogVM.IsLoaded)
                return;

            if (show)
            {
                // Stored widths are reused only when the details width is above 10. Otherwise the
                // two columns split their combined weight one third to two thirds: with 0* and 3*,
                // details becomes 1* and the list 2*.
                if (_lastDetailsWidth.Value > 10)
                {
                    DetailsViewColumn.Width = new GridLength(_lastDetailsWidth.Value, GridUnitType.Star);
                    ListViewColumn.Width = new GridLength(_lastListViewWidth.Value, GridUnitType.Star);
                }
                else
                {
                    var width = DetailsViewColumn.Width.Value + ListViewColumn.Width.Value;
                    DetailsViewColumn.Width = new GridLength(width / 3.0, GridUnitType.Star);
                    ListViewColumn.Width = new GridLength((2.0 * width) / 3.0, GridUnitType.Star);
                }
                Settings.Default.HideMetadata = false;
                Settings.Default.MetadataPaneWidth = DetailsViewColumn.Width.Value;
                Settings.Default.MetadataListViewWidth = ListViewColumn.Width.Value;
            }
            else
            {
                // Hiding moves the details weight into the list column. With 1* and 2*, the list
                // becomes 3* and details 0*.
                var width = DetailsViewColumn.Width.Value + ListViewColumn.Width.Value;
                DetailsViewColumn.Width = _zeroColumnWidth;
                ListViewColumn.Width = new GridLength(width, GridUnitType.Star);
                Settings.Default.HideMetadata = true;
            }
            // Settings are saved on every toggle, including calls made from size changes.
            Settings.Default.Save();
            _paneVM.CatalogVM.IsDetailsOpen = show;
        }

        private void ToggleButton_16_Checked(object sender, RoutedEventArgs e)
        {
            ToggleDetailsView(true);
        }

        private void ToggleButton_16_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleDetailsView(false);
        }

        private void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Saves the pixel widths the user dragged to, for reuse when the column is shown
            // again. If the details column was hidden and is dragged wider than 10 pixels,
            // checking the button raises Checked, and that reapplies these widths. Dragging it
            // narrower unchecks the button and collapses it.
            _lastDetailsWidth = new GridLength(DetailsViewColumn.ActualWidth);
            _lastListViewWidth = new GridLength(ListViewColumn.ActualWidth);
            _toggleDetailsViewButton.IsChecked = DetailsViewColumn.ActualWidth >= 10.0d;
            Settings.Default.MetadataPaneWidth = DetailsViewColumn.Width.Value;
            Settings.Default.MetadataListViewWidth = ListViewColumn.Width.Value;
            Settings.Default.Save();
        }

        private void ProjectPane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Reapplies the current open or closed state so the column weights match it after a
            // resize.
            ToggleDetailsView(_paneVM.CatalogVM.IsDetailsOpen);
        }

        private void BreadCrumb_Loaded(object sender, RoutedEventArgs e)
        {
            // A two-way binding keeps the breadcrumb selection and the catalog's current root in
            // step, whichever side changes. Navigation initialization starts after the binding
            // exists, and it is not awaited.
            Binding b = new Binding() { Source = _paneVM.CatalogVM, Path = new PropertyPath("CurrentRoot"), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            BindingOperations.SetBinding(this.breadCrumb, Breadcrumb.SelectedItemProperty, b);

            _paneVM.InitializeNavigationAsync();
        }

        /// <summary>
        /// The style is looked up in order: expanded style, expanded selector, plain style, plain
        /// selector. The expanded template pair is used if either of its members is set; otherwise
        /// the plain pair is used. The header is the data itself unless the data is a
        /// BreadcrumbItem.
        /// </summary>
        private MenuItem CreateMenuItem(object data, IBreadcrumbCommon breadcrumbCommon, bool isExpanded, IInputElement commandTarget, object commandParameter)
        {
            // Create MenuItem
            var item = new MenuItem();
            item.DataContext = data;
            // A BreadcrumbItem keeps the default header.
            if (!(data is BreadcrumbItem))
                item.Header = data;
            item.Command = Breadcrumb.SelectItem;
            item.CommandTarget = commandTarget;
            item.CommandParameter = commandParameter;

            // Configure style and templates
            if (breadcrumbCommon != null)
            {
                // Style
                Style style = null;
                if (isExpanded)
                {
                    style = breadcrumbCommon.MenuItemContainerExpandedStyle;
                    if (style == null && breadcrumbCommon.MenuItemContainerExpandedStyleSelector != null)
                        style = breadcrumbCommon.MenuItemContainerExpandedStyleSelector.SelectStyle(data, item);
                }
                if (style == null)
                {
                    style = breadcrumbCommon.MenuItemContainerStyle;
                    if (style == null && breadcrumbCommon.MenuItemContainerStyleSelector != null)
                        style = breadcrumbCommon.MenuItemContainerStyleSelector.SelectStyle(data, item);
                }
                if (style != null)
                    item.Style = style;

                // Templates
                DataTemplate template = null;
                DataTemplateSelector templateSelector = null;
                if (isExpanded)
                {
                    template = breadcrumbCommon.MenuItemExpandedTemplate;
                    templateSelector = breadcrumbCommon.MenuItemExpandedTemplateSelector;
                }
                if (template == null && templateSelector == null)
                {
                    template = breadcrumbCommon.MenuItemTemplate;
                    templateSelector = breadcrumbCommon.MenuItemTemplateSelector;
                }
                item.HeaderTemplate = template;
                item.HeaderTemplateSelector = templateSelector;
            }


            return item;
        }

        private void ShowDetailsBtn_Click(object sender, RoutedEventArgs e)
        {
            _paneVM.ShowColumns();
        }

        private void ShowTilesBtn_Click(object sender, RoutedEventArgs e)
        {
            _paneVM.ShowTiles();
        }

        public void ShowColumns()
        {
            // The column view is created on first use and then reused.
            if (_detailsView == null)
                _detailsView = new CatalogListView(_paneVM.CatalogVM);
            if (_paneVM.CurrentRoot != null)
            {
                var selectionMode = _paneVM.CurrentRoot.SelectionMode;
                _detailsView.SelectionMode = selectionMode;
                if (_tileView != null)
                {
                    // Tile selections carry over only in Multiple or Extended mode.
                    if (selectionMode == System.Windows.Controls.SelectionMode.Multiple || selectionMode == System.Windows.Controls.SelectionMode.Extended)
                    {
                        foreach (ItemBaseVM item in _tileView.SelectedItems)
                        {
                            _detailsView.SelectedItems.Add(item);
                        }
                    }
                    // The tile view is dropped only when there is a current root. Without one it
                    // stays non-null, and IsTilesMode keeps reporting true.
                    _tileView = null;
                }
            }
            myContentControl.Content = _detailsView;
            ShowDetailsBtn.IsChecked = true;
            ShowTilesBtn.IsChecked = false;
            // Columns are rebuilt for the current root each time this view is shown.
            _detailsView.UpdateColumns(_paneVM.CurrentRoot);
            PersistSettings(true);
        }

        private void DetailsView_InvokeNarrator(object sender, string message)
        {
            AutomationPeer peer = UIElementAutomationPeer.FromElement(this.screenReaderText);
            if (peer != null)
            {
                this.screenReaderText.Text = message;
                peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }
        }

        public bool IsTilesMode()
        {
            return _tileView != null;
        }

        /// <summary>
        /// Mirrors ShowColumns. The column view's selection is added to the tile view's live
        /// SelectedItems list in Multiple or Extended mode, and the column view is then dropped.
        /// </summary>
        public void ShowTiles()
        {
            if (_tileView == null)
                _tileView = new TileView(_paneVM.CatalogVM);
            if (_detailsView != null && (_paneVM.CurrentRoot != null))
            {
                IList tileViewSelectedItems = _tileView.SelectedItems;
                var selectionMode = _paneVM.CurrentRoot.SelectionMode;
                _tileView.SelectionMode = selectionMode;
                if (selectionMode == System.Windows.Controls.SelectionMode.Multiple || selectionMode == System.Windows.Controls.SelectionMode.Extended)
                {
                    foreach (ItemBaseVM item in _detailsView.SelectedItems)
                    {
                        tileViewSelectedItems.Add(item);
                    }
                }
                _detailsView = null;
            }
            myContentControl.Content = _tileView;
            ShowDetailsBtn.IsChecked = false;
            ShowTilesBtn.IsChecked = true;
            PersistSettings(false);
        }

        public void ShowDetails()
        {
            ToggleDetailsView(true);
        }

        public void HideDetails()
        {
            ToggleDetailsView(false);
        }
        
        /// <summary>
        /// The saved flag decides which view the DataContext handler opens next time.
        /// </summary>
        private void PersistSettings(bool IsDetailsView)
        {
            if (Settings.Default != null)
            {
                Settings.Default.IsDetailsView = IsDetailsView;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The tile view wins when both exist. Returns null when neither view exists.
        /// </summary>
        public IList SelectedItems()
        {
            if (_tileView != null)
            {
                return _tileView.SelectedItems;
            }
            if (_detailsView != null)
                return _detailsView.SelectedItems;
            return null;
        }

        /// <summary>
        /// Clears only one view, the tile view first.
        /// </summary>
        public void ClearSelection()
        {
            if (_tileView != null)
            {
                _tileView.ClearSelection();
                return;
            }
            if (_detailsView != null)
                _detailsView.ClearSelection();
        }

        private void ShowMoreGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _paneVM.ClearSelection();
        }

        private void ShowAllGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _paneVM.ClearSelection();
        }

        private void ContentGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _paneVM.Activate();
        }

        private void TextBlock_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled stops the context menu from opening.
            e.Handled = true;
        }

        /// <summary>
        /// Switches the portal listing between items and groups, then rebuilds the columns for that
        /// mode.
        /// </summary>
        private void Content_Selected(object sender, RoutedEventArgs e)
        {
            if (_paneVM != null)
            {
                _paneVM.CatalogVM.PortalHelperVM.UseGroups = false;
                _paneVM.CatalogVM.UpdateColumns();
            }
        }

        private void Groups_Selected(object sender, RoutedEventArgs e)
        {
            if (_paneVM != null)
            {
                _paneVM.CatalogVM.PortalHelperVM.UseGroups = true;
                _paneVM.CatalogVM.UpdateColumns();
            }
        }

        private void SearchTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The search text is copied to the view model only when focus leaves the box, not on
            // each keystroke.
            if (_paneVM != null)
            {
                _paneVM.CatalogVM.SearchText = searchBox.Text;
            }
        }

        private void ResourceViewUserControl2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press in this area cancels pending file checks.
            CancellableFileChecker.Cancel();
        }

        private void Hyperlink_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When focus would move to the window itself, it is kept in the search box instead.
            if (e.NewFocus is FrameworkWindow)
            {
                e.Handled = true;
                searchBox.Focus();//re-focus the searchBox
            }
        }

        private void FilterBtn_PopupOpening(object sender, CancelRoutedEventArgs e)
        {
            // Map extents are refreshed before the filter popup opens. Tags are fetched only if
            // their section is already expanded.
            _paneVM.CatalogVM.UpdateMapExtents();
            SearchFilterControl tags = TAGS;
            if (tags.IsExpanded)
            {
                tags.GetTags(null);
            }
        }

        private void suggestionsPopup_PathUpdated(object sender, string e)
        {
            // Focus is moved at Background priority, after the breadcrumb has finished handling
            // the new path.
            breadCrumb.SelectedPath = e;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                Keyboard.Focus(breadCrumb);
            }));
        }


        private void breadCrumb_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape closes only the suggestions popup and keeps the breadcrumb in edit mode.
                if (suggestionsPopup.IsOpen)
                {
                    suggestionsPopup.IsOpen = false;
                    breadCrumb.IsEditing = true;
                    e.Handled = true;
                }
            }
            else if (e.OriginalSource is System.Windows.Controls.TextBox tb)
            {
                // Comparing against the last text means keys that do not change the text, such as
                // arrows, do not query suggestions again.
                if (_breadcrumbText != tb.Text)
                {
                    _breadcrumbText = tb.Text;
                    suggestionsPopup.TextChanged(tb.Text, FilterResults.FilterForFolders);
                }
            }
        }
        #endregion

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            PreviewScrollWheel(sender, e);
        }

        /// <summary>
        /// A preview wheel handler for an outer scroll viewer. Unless an inner scroll viewer can
        /// still move in the wheel direction, the outer one scrolls by the delta and the event is
        /// marked handled. A delta of 120 (wheel up) lowers the offset by 120.
        /// </summary>
        internal static void PreviewScrollWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Handled)
                return;

            var outer = (ScrollViewer)sender;
            var scrollEventArgs = e as MouseWheelEventArgs;
            if (scrollEventArgs != null
              && scrollEventArgs.OriginalSource is DependencyObject originalSource
              && IsScrollHandledByInnerScrollViewer(originalSource, outer, scrollEventArgs))
                return;

            outer.ScrollToVerticalOffset(outer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Walks from the source up to, but not including, the outer viewer. An inner viewer counts
        /// only if its vertical bar is visible, it has room to scroll, and it is not at the end
        /// facing the wheel. At offset 0 with a positive delta, it cannot scroll, so the outer
        /// viewer takes the event.
        /// </summary>
        internal static bool IsScrollHandledByInnerScrollViewer(DependencyObject source, ScrollViewer outer, MouseWheelEventArgs e)
        {
            while (source != null && source != outer)
            {
                if (source is ScrollViewer inner)
                {
                    bool innerCanScroll = inner.ComputedVerticalScrollBarVisibility == Visibility.Visible && inner.ScrollableHeight > 0;
                    bool canHandle = (e.Delta > 0 && inner.VerticalOffset > 0) || (e.Delta < 0 && inner.VerticalOffset < inner.ScrollableHeight);
                    if (innerCanScroll && canHandle) return true;
                }

                source = VisualTreeHelper.GetParent(source);
            }

            return false;
        }
    }
}
