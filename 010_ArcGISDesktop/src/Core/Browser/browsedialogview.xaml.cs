/*
 * Code-behind for the catalog browse dialog window. It builds a BrowseDialogVM, hosts a
 * CatalogListView in the content control, and links the breadcrumb, the suggestions popup, the
 * tree view and the list to the VM's CatalogVM, which calls back through IProjectViewDetails. The
 * constructor subscribes to DataContextChanged before it assigns DataContext, so the catalog view
 * is created exactly once. Loaded finds the scroll viewers, applies the saved details-pane state
 * and installs a window message hook that forwards horizontal wheel messages to the list or the
 * tree. The _ismousedown flag, set on tree mouse-down and cleared on mouse-up, decides whether a
 * tree selection change re-roots the catalog. Closing saves the pane widths and the browse
 * history, then uninitializes the VM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Navigation;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Desktop.Framework;
using static ArcGIS.Desktop.Framework.FrameworkDockSite;
using ArcGIS.Desktop.Framework.Wrappers;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using Button = System.Windows.Controls.Button;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DragEventArgs = System.Windows.DragEventArgs;
using ListView = System.Windows.Controls.ListView;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using PopupButton = QuaneniaSoftware.Windows.Controls.PopupButton;
using Settings = ArcGIS.Desktop.Internal.Core.Properties.Settings;
using TextBox = System.Windows.Controls.TextBox;
using TreeView = System.Windows.Controls.TreeView;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core.Browser
{
    /// <summary>
    /// Interaction logic for BrowseDialogView.xaml
    /// </summary>
    internal partial class BrowseDialogView : MetroWindow, IProjectViewDetails
    {
        /// <summary>
        /// Static, so the widths carry over between dialog instances in the same process. They
        /// start from saved settings, are replaced in GridSplitter_DragCompleted and are written
        /// back in Window_Closing. Star units make them proportions, not pixels.
        /// </summary>
        private static GridLength _lastDetailsWidth = new GridLength(Settings.Default.DetailsWidthInDialog, GridUnitType.Star);
        private static GridLength _lastListViewWidth = new GridLength(Settings.Default.ListViewWidthInDialog, GridUnitType.Star);
        /// <summary>
        /// A zero star width collapses the details column but keeps the arithmetic in
        /// ToggleDetailsView in star units.
        /// </summary>
        private GridLength _zeroColumnWidth = new GridLength(0, GridUnitType.Star);

        /// <summary>
        /// Taken from the environment at construction. When true, Window_Closing asks the VM to
        /// save the current location.
        /// </summary>
        private bool _saveLocation;

        private BrowseDialogVM _vm;
        /// <summary>
        /// Set in Window_Closing so the open-button handler does not call Close on a window that is
        /// already closing.
        /// </summary>
        private bool _isClosing = false;
        /// <summary>
        /// Found on Loaded. Until then ScrollToTop does nothing because of its null-conditional
        /// call.
        /// </summary>
        private ScrollViewer _listBoxScrollViewer;
        private BrowseEnvironment _browseEnvironment;
        private CatalogListView _catalogView;
        /// <summary>
        /// Filled from the tree template on Loaded, or lazily by ScrollTreeHorizontally.
        /// ScrollToSelectedTreeviewItem returns early while it is null.
        /// </summary>
        private ScrollViewer _treeViewScrollViewer;
        /// <summary>
        /// The last text seen in the breadcrumb edit box. Suggestions are refiltered only when the
        /// text changes, so key-ups that edit nothing, such as arrow keys, do not refilter.
        /// </summary>
        private string _breadcrumbText;

        // horizontal mouse wheel message
        private const int WM_MOUSEWHEEL = 0x020E;

        /// <summary>
        /// Set by any key press in the name box and cleared by ClearTypeInNameBox. While it is set,
        /// FocusNameEditBox focuses the box without selecting all, so the next keystroke does not
        /// replace what the user typed.
        /// </summary>
        private bool _hasUserTypedInNameBox = false;
        /// <summary>
        /// Used once: MainTreeView_PreviewMouseLeftButtonUp resets it and skips its re-rooting
        /// logic for that mouse-up when it is true.
        /// </summary>
        private bool _leftButtonDownHandled = false;
        /// <summary>
        /// True between a left mouse-down and mouse-up on the tree. TreeView_SelectedItemChanged
        /// pushes the selection to the catalog only while it is set, so keyboard or programmatic
        /// selection changes only scroll the item into view.
        /// </summary>
        private bool _ismousedown = false;

        /// <summary>
        /// Order matters. InitializeComponent runs before the VM is built because the VM receives
        /// this view and the named elements must exist. _vm is assigned before DataContext so the
        /// DataContextChanged handler can use it. InitializeViewAsync is not awaited, so the
        /// constructor returns before VM initialization and name-box focusing finish.
        /// </summary>
        public BrowseDialogView(BrowseEnvironment browseEnvironment)
        {
            _browseEnvironment = browseEnvironment;
            DataContextChanged += BrowseDialogView_DataContextChanged;

            InitializeComponent();

            _vm = new BrowseDialogVM(browseEnvironment, this);
            _saveLocation = browseEnvironment.SaveLocation;

            DataContext = _vm;

            Loaded += BrowseDialogView_Loaded;

            // Making the main window the owner keeps the dialog above it, the standard WPF
            // behaviour for owned windows.
            BrowseDialogWindow.Owner = Application.Current.MainWindow;

            nameEditBox.LostFocus += OnLostFocus_SelectedText;

            InitializeViewAsync();
        }

        /// <summary>
        /// Runs once, because it unsubscribes itself at the end. It creates the catalog list view
        /// from CatalogVM, subscribes to narrator messages, and registers this view so CatalogVM
        /// can call the IProjectViewDetails members. _vm is non-null here because the constructor
        /// assigns it before DataContext.
        /// </summary>
        private void BrowseDialogView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _catalogView = new CatalogListView(_vm.CatalogVM);

            //hook up to CatalogVM
            _vm.CatalogVM.InvokeNarratorEvent += InvokeNarratorEventHandler;
            _vm.CatalogVM.RegisterView(this);
            _vm.CatalogVM.IsLoaded = true;

            myContentControl.Content = _catalogView;

            DataContextChanged -= BrowseDialogView_DataContextChanged;
        }

        /// <summary>
        /// Shift plus the vertical wheel scrolls the tree sideways. The event is marked handled
        /// only when a scroll viewer was found, so otherwise normal vertical scrolling still
        /// happens.
        /// </summary>
        private void BDTreeView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (ScrollTreeHorizontally(e.Delta))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Returns false when the tree has no scroll viewer, so callers leave the event unhandled.
        /// The delta is subtracted: a delta of 120 moves the offset 120 units left, and
        /// ScrollViewer clamps the offset to its valid range.
        /// </summary>
        private bool ScrollTreeHorizontally(int wheelDelta)
        {
            if (_treeViewScrollViewer == null)
            {
                _treeViewScrollViewer = BDTreeView.FindChild<ScrollViewer>(true);
            }

            if (_treeViewScrollViewer == null)
            {
                return false;
            }

            _treeViewScrollViewer.ScrollToHorizontalOffset(_treeViewScrollViewer.HorizontalOffset - wheelDelta);

            return true;
        }

        /// <summary>
        /// Only the delta is used. Position and key state are ignored, and scrolling is delegated
        /// to the catalog list view.
        /// </summary>
        public void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta)
        {
            _catalogView.ScrollHorizontally(wheelDelta);
        }


        private void SearchTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // typed directly into textbox so set it quickly as looking at the LostFocus event is too late
            if (_vm != null)
            {
                _vm.CatalogVM.SearchText = searchBox.Text;
            }
        }

        /// <summary>
        /// The text is changed only when an automation peer exists. Raising LiveRegionChanged makes
        /// screen readers announce the new text of screenReaderText.
        /// </summary>
        private void InvokeNarratorEventHandler(object sender, string message)
        {
            var screenReaderPeer = UIElementAutomationPeer.FromElement(screenReaderText);
            if (screenReaderPeer != null)
            {
                screenReaderText.Text = message;
                screenReaderPeer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            }
        }

        #region breadcrumb
        /// <summary>
        /// Focus is deferred at Background priority so it runs after the popup closes and the
        /// breadcrumb has processed the new path. Focusing at once could be taken back by that
        /// processing.
        /// </summary>
        private void suggestionsPopup_PathUpdated(object sender, string e)
        {
            _breadCrumb.SelectedPath = e;

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                Keyboard.Focus(_breadCrumb);
            }));
        }

        /// <summary>
        /// Escape with the popup open closes only the popup and keeps the breadcrumb editing.
        /// Escape is never passed to the suggestions. Other keys refresh folder-only suggestions,
        /// and only when they come from a TextBox whose text changed.
        /// </summary>
        private void breadCrumb_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                if (suggestionsPopup.IsOpen)
                {
                    suggestionsPopup.IsOpen = false;
                    _breadCrumb.IsEditing = true;
                    e.Handled = true;
                }

                return;
            }

            var tb = e.OriginalSource as TextBox;
            if (tb != null)
            {
                if (_breadcrumbText != tb.Text)
                {
                    _breadcrumbText = tb.Text;

                    suggestionsPopup.TextChanged(tb.Text, ArcGIS.Desktop.Internal.Framework.Controls.FileSuggestions.FilterResults.FilterForFolders);
                }
            }
        }

        /// <summary>
        /// Fills a breadcrumb drop-down on demand. An uninitialized item shows a placeholder
        /// Loading entry while InitializeAsync is awaited. Root content items get no menu.
        /// </summary>
        private async void OnBreadcrumbItemNavigateButtonClick(object sender, QuaneniaSoftware.Windows.Controls.ContextMenuItemRoutedEventArgs e)
        {
            var currentBreadcrumbItem = e.OriginalSource as BreadcrumbItem;
            var selectedItem = currentBreadcrumbItem.DataContext as ItemBaseVM;
            if (selectedItem is ContentRootVM)
                return;

            bool initialized = selectedItem.IsInitialized;

            MenuItem mi = null;
            if (!initialized)
            {
                // show loading....
                mi = new MenuItem();
                mi.Header = ArcGIS.Desktop.Internal.Core.Properties.Resources.Loading;
                e.Item.Items.Add(mi);

                await selectedItem.InitializeAsync();
            }

            // Removes the placeholder and any entries from an earlier opening, so repeated clicks
            // do not duplicate children.
            e.Item.Items.Clear();

            // Only ItemBaseVM children become entries. Each entry targets the clicked breadcrumb
            // item and carries the child as the SelectItem parameter.
            foreach (var breadCrumbItem in selectedItem.GetBreadCrumbItems(true))
            {
                var item = breadCrumbItem as ItemBaseVM;
                if (item == null)
                    continue;

                mi = CreateMenuItem(item, currentBreadcrumbItem, false, currentBreadcrumbItem, item);
                e.Item.Items.Add(mi);
            }

            // Makes WPF re-query CanExecute for the newly created SelectItem commands so the
            // entries enable correctly.
            CommandManager.InvalidateRequerySuggested();
        }


        /// <summary>
        /// Builds a menu item the way the breadcrumb styles its own items, since these items are
        /// created outside it. Choosing the item runs Breadcrumb.SelectItem on commandTarget with
        /// commandParameter.
        /// </summary>
        private MenuItem CreateMenuItem(object data, QuaneniaSoftware.Windows.Controls.Navigation.Primitives.IBreadcrumbCommon breadcrumbCommon, bool isExpanded, IInputElement commandTarget, object commandParameter)
        {
            MenuItem objAsMenuItem = new MenuItem();

            objAsMenuItem.DataContext = data;

            if (!(data is BreadcrumbItem))
            {
                // If the data isn't already a BreadcrumbItem, make sure there's a default header.
                objAsMenuItem.Header = data;
            }

            // Hook up the command target and parameter
            objAsMenuItem.Command = Breadcrumb.SelectItem;
            objAsMenuItem.CommandTarget = commandTarget;
            objAsMenuItem.CommandParameter = commandParameter;

            // BreadcrumbItem instances only get their styles, templates and selectors applied if they are owned
            // by the Breadcrumb.

            if (breadcrumbCommon != null)
            {
                // Apply the styles in order of precedence: expanded-specific first, then generic.
                Style itemStyle = null;

                // Precedence: expanded style, then expanded selector, then generic style, then
                // generic selector. The first non-null result wins. If all are null the item keeps
                // its default style.
                if (isExpanded)
                {
                    itemStyle = breadcrumbCommon.MenuItemContainerExpandedStyle;
                    if (itemStyle == null && breadcrumbCommon.MenuItemContainerExpandedStyleSelector != null)
                    {
                        itemStyle = breadcrumbCommon.MenuItemContainerExpandedStyleSelector.SelectStyle(data, objAsMenuItem);
                    }
                }

                if (itemStyle == null)
                {
                    // Generic next.
                    itemStyle = breadcrumbCommon.MenuItemContainerStyle;
                    if (itemStyle == null && breadcrumbCommon.MenuItemContainerStyleSelector != null)
                    {
                        itemStyle = breadcrumbCommon.MenuItemContainerStyleSelector.SelectStyle(data, objAsMenuItem);
                    }
                }

                if (itemStyle != null)
                {
                    objAsMenuItem.Style = itemStyle;
                }

                // Do the same for templates.
                DataTemplate itemTemplate = null;
                DataTemplateSelector itemTemplateSelector = null;

                if (isExpanded)
                {
                    itemTemplate = breadcrumbCommon.MenuItemExpandedTemplate;
                    itemTemplateSelector = breadcrumbCommon.MenuItemExpandedTemplateSelector;
                }

                // Template and selector are taken as a pair. The expanded pair is used if either
                // part is set; otherwise the generic pair is assigned, even when both parts are
                // null.
                if (itemTemplate == null && itemTemplateSelector == null)
                {
                    itemTemplate = breadcrumbCommon.MenuItemTemplate;
                    itemTemplateSelector = breadcrumbCommon.MenuItemTemplateSelector;
                }

                objAsMenuItem.HeaderTemplate = itemTemplate;
                objAsMenuItem.HeaderTemplateSelector = itemTemplateSelector;
            }

            return (objAsMenuItem);
        }

        #endregion


        /// <summary>
        /// Focus waits for VM initialization, so the name box is focused only after the VM is
        /// ready.
        /// </summary>
        public async Task InitializeViewAsync()
        {
            await _vm.InitializeAsync();
            FocusNameEditBox();   // put focus into the name-edit box
        }

        #region handle screen resize

        /// <summary>
        /// Template parts exist only after load, so the scroll viewers are found here. This is the
        /// first ToggleDetailsView call that has an effect, because earlier calls return while
        /// IsLoaded is false.
        /// </summary>
        private void BrowseDialogView_Loaded(object sender, RoutedEventArgs e)
        {
            _listBoxScrollViewer = myContentControl.FindChild<ScrollViewer>("", true);
            _treeViewScrollViewer = BDTreeView.Template.FindName("scrollViewer", BDTreeView) as ScrollViewer;

            if (_vm.ShowMetadata == false)
            {
                ToggleDetailsView(false);
            }
            else
            {
                ToggleDetailsView(true);
            }

            HwndSource source = (HwndSource)PresentationSource.FromVisual(this);

            // The hook stays installed for the window's lifetime; Window_Closing does not remove
            // it.
            source.AddHook(HwndHook);
        }

        /// <summary>
        /// Horizontal wheel messages are not raised as WPF routed events, so they are caught in the
        /// window procedure. handled is never set and the result is always zero, so every message
        /// also continues with default processing.
        /// </summary>
        private IntPtr HwndHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_MOUSEWHEEL:
                    // If the mouse wheel event is happening inside the UI, start forwarding
                    {
                        var uiObject = System.Windows.Input.Mouse.DirectlyOver as UIElement;
                        if (uiObject != null)
                        {
                            // Assumption: here the OriginalSource is DependencyObject (even if it's not the same as DirectlyOver)
                            // Walk the visual tree, starting at the original source, to see if we find a ListView or TreeView
                            var visual = VisualTreeHelper.GetParent(uiObject);

                            while (visual != null)
                            {
                                if (visual is ListView || visual is TreeView)
                                {
                                    // If we found a listview or treeview, dispatch a real horizontal mouse wheel event
                                    short tUserInput = (short)Util.LOWORD((int)wParam);
                                    // wParam carries key state in its low word and the wheel delta
                                    // in its high word; lParam carries x and y. Casting to short
                                    // keeps the sign, so a high word of 65416 becomes -120.
                                    short iDelta = (short)Util.HIWORD((int)wParam);

                                    short xPos = (short)Util.LOWORD((int)lParam);
                                    short yPos = (short)Util.HIWORD((int)lParam);
                                    // Negated to match ScrollTreeHorizontally, which subtracts the
                                    // delta. A raw delta of 120 becomes -120, and offset minus
                                    // -120 moves the view 120 units right.
                                    iDelta = (short)(-iDelta);

                                    if (visual is System.Windows.Controls.ListView)
                                    {
                                        OnMouseHWheel(xPos, yPos, tUserInput, iDelta);
                                    }
                                    else if (visual == BDTreeView)
                                    {
                                        ScrollTreeHorizontally(iDelta);
                                    }

                                    break;
                                }
                                visual = VisualTreeHelper.GetParent(visual);
                            }
                        }
                    }
                    break;
            }
            return IntPtr.Zero;
        }

        #endregion

        /// <summary>
        /// Deferred at Input priority so it runs after pending work already queued on the
        /// dispatcher. Select-all happens only while the user has not typed in the box.
        /// </summary>
        internal void FocusNameEditBox()
        {
            if (nameEditBox == null)
                return;

            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                if (!_hasUserTypedInNameBox)
                    nameEditBox.SelectAll();
                Keyboard.Focus(nameEditBox);
            }));
        }
        internal void ScrollToTop()
        {
            // Does nothing before Loaded has found the viewer. The scroll itself is queued on the
            // viewer's dispatcher.
            _listBoxScrollViewer?.Dispatcher.BeginInvoke((Action)delegate
            {
                _listBoxScrollViewer.ScrollToTop();
            });
        }
        /// <summary>
        /// Takes focus only when no element has keyboard focus, so it never steals focus from
        /// another control.
        /// </summary>
        internal void FocusListBox()
        {
            if (myContentControl == null)
                return;
            if (Keyboard.FocusedElement != null)
                return;
            myContentControl.Focus();
        }

        private void OnLostFocus_SelectedText(object sender, RoutedEventArgs e)
        {
            // ignore if focus has moved to a ribbon gallery item. Ribbon gallery 
            // item has moved focus away but will regain it & select the item later.
            if (Keyboard.FocusedElement is GalleryItem)
                return;

            TextBox tb = sender as TextBox;
            var vm = this.DataContext as BrowseDialogVM;

            if (vm == null || tb == null)
                return;
        }

        #region details pane show/hide

        /// <summary>
        /// A checked button means the details are hidden. GridSplitter_DragCompleted also sets
        /// IsChecked when the column is dragged narrow, keeping the button in step with the layout.
        /// </summary>
        private void ToggleButton_16_Checked(object sender, RoutedEventArgs e)
        {
            ToggleDetailsView(false);
        }

        private void ToggleButton_16_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleDetailsView(true);
        }

        /// <summary>
        /// Does nothing before load. Hiding gives the list the combined width and records
        /// HideMetadataInDialog as true. Showing restores the remembered proportions, or splits the
        /// width evenly when none are usable, and records it as false.
        /// </summary>
        private void ToggleDetailsView(bool show)
        {
            if (!IsLoaded)
                return;

            if (show)
            {
                // the user has seen the sidebar and resized it to something decent
                if (_lastDetailsWidth.Value > 10)
                {
                    DetailsColumn.Width = new GridLength(_lastDetailsWidth.Value, GridUnitType.Star);
                    ListViewColumn.Width = new GridLength(_lastListViewWidth.Value, GridUnitType.Star);
                }
                else
                {
                    // Example: a hidden pane with details 0* and list 3* gives a total of 3, so
                    // each column gets 1.5*.
                    var totalWidth = DetailsColumn.Width.Value + ListViewColumn.Width.Value;
                    DetailsColumn.Width = new GridLength(totalWidth / 2, GridUnitType.Star);
                    ListViewColumn.Width = new GridLength(totalWidth / 2, GridUnitType.Star);
                }

                Settings.Default.HideMetadataInDialog = false;
            }
            else
            {
                // The total is kept so the list takes all of the space the two columns shared.
                var totalWidth = DetailsColumn.Width.Value + ListViewColumn.Width.Value;
                DetailsColumn.Width = _zeroColumnWidth;
                ListViewColumn.Width = new GridLength(totalWidth, GridUnitType.Star);

                Settings.Default.HideMetadataInDialog = true;
            }
            // Kept in step with the column widths so ToggleDetails reads the right state.
            _vm.CatalogVM.IsDetailsOpen = show;
        }
        #endregion

        /// <summary>
        /// Shortcut Menu button click to show the context menu if it exists
        /// </summary>
        private void ButtonMenu_Click(object sender, RoutedEventArgs e)
        {
            //Our buttons and drop down menu items are setup in the xaml.
            //Right clicking the item will show the associated contextmenu.

            //Show the context menu if it exists by setting the PlacementTarget
            //of the contextmenu to the current object, and IsOpen to true
            e.Handled = false;

            // Opens the button's context menu below it on a normal click. e.Handled stays false so
            // the click keeps routing.
            Button b = sender as Button;
            if (b != null)
            {
                if (b.ContextMenu != null) // show the context menu
                {
                    ((sender as Button).ContextMenu).IsEnabled = true;
                    (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
                    (sender as Button).ContextMenu.Placement = PlacementMode.Bottom;
                    (sender as Button).ContextMenu.IsOpen = true;
                }
            }
        }

        #region LibraryView events

        /// <summary>
        /// A left double-click on scrollbar chrome is marked handled so it does not act on the
        /// content. Other double-clicks pass through untouched.
        /// </summary>
        private void contentsListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;

            if (e.OriginalSource is QuaneniaSoftware.Windows.Controls.Primitives.ScrollChrome)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Converts between a breadcrumb item and a typed path. A typed non-empty path first
        /// cancels pending VM tasks. When the item is already the selected one, trail and path come
        /// straight from it. Otherwise the VM converts while the current root shows a loading
        /// state.
        /// </summary>
        private async void OnBreadcrumbConvertItem(object sender, BreadcrumbConvertItemEventArgs e)
        {
            if (suggestionsPopup.IsOpen)
                suggestionsPopup.IsOpen = false;

            if ((e.TargetType == BreadcrumbConvertItemTargetType.Path) && (!String.IsNullOrEmpty(e.Path)))
            {
                _vm.CancelTasks(false);
            }

            // When a breadcrumb item is selected, there's no need to convert.
            //   but, if the user is typing into the text-box then we do need to convert.
            var breadCrumb = sender as Breadcrumb;
            if (breadCrumb != null && breadCrumb.SelectedItem == e.Item)
            {
                var item = e.Item as ItemBaseVM;
                var trail = ConvertItemHelper.GetTrail(item);

                e.Trail = trail;
                e.Path = item.BreadcrumbPath;

                return;
            }

            var vm = this.DataContext as BrowseDialogVM;

            // The root is captured before the await, so the same root has its loading flag cleared
            // afterwards even if CurrentRoot changes meanwhile.
            var currentItemRoot = vm.CatalogVM.CurrentRoot;
            if (currentItemRoot != null)
                currentItemRoot.IsLoading = true;

            // There's something about the breadcrumb that apparently likes to latch onto the
            // last editing state.
            _breadCrumb.IsEditing = false;

            await vm.HandleConvertItem(sender, e);

            if (currentItemRoot != null)
                currentItemRoot.IsLoading = false;
        }

        #endregion

        /// <summary>
        /// Saves the static widths, which are the last dragged sizes or the startup values, and
        /// unsubscribes handlers. It optionally saves the location and saves breadcrumb history.
        /// Uninitialize runs last because the earlier steps still use the VM.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _isClosing = true;

            Settings.Default.DetailsWidthInDialog = _lastDetailsWidth.Value;
            Settings.Default.ListViewWidthInDialog = _lastListViewWidth.Value;

            Loaded -= BrowseDialogView_Loaded;
            nameEditBox.LostFocus -= OnLostFocus_SelectedText;

            if (_saveLocation)
                _vm.SaveLocation();

            _vm.CatalogVM.SaveBreadcrumbHistory();
            _vm.Uninitialize();
        }

        internal void ClearTypeInNameBox()
        {
            _hasUserTypedInNameBox = false;
        }


        /// <summary>
        /// Any key marks the name as user-typed. Enter pushes the binding at once, so the VM sees
        /// the typed name without waiting for focus to leave the box.
        /// </summary>
        private void nameEditBox_KeyDown(object sender, KeyEventArgs e)
        {
            _hasUserTypedInNameBox = true;
            if (e.Key == Key.Enter)
            {
                // Manually update the source (same as `LostFocus`):
                var tb = sender as TextBox;
                if (tb != null)
                {
                    var expression = tb.GetBindingExpression(TextBox.TextProperty);
                    if (expression != null)
                        expression.UpdateSource();

                }
            }
        }

        /// <summary>
        /// Every drag is shown as a copy and accepted. Drop then uses only file-drop data.
        /// </summary>
        private void nameEditBox_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        /// <summary>
        /// Only the first dropped path is used. Non-file drops yield null and leave the text
        /// unchanged.
        /// </summary>
        private void nameEditBox_Drop(object sender, DragEventArgs e)
        {
            var paths = (string[])e?.Data?.GetData(DataFormats.FileDrop, false);
            if (paths != null)
            {
                if (paths.Count() >= 1)
                {
                    if (!string.IsNullOrEmpty(paths[0]))
                        nameEditBox.Text = paths[0];
                }
            }
        }

        /// <summary>
        /// Depth-first search: it tries this level's generator, then recurses into each realized
        /// child container. Containers that are not generated, such as virtualized or collapsed
        /// ones, are null and skipped, so the result is null when the item has no generated
        /// container.
        /// </summary>
        private TreeViewItem GetTreeViewItemFromObject(ItemContainerGenerator container, object tvio)
        {
            TreeViewItem tvi = container.ContainerFromItem(tvio) as TreeViewItem;

            if (tvi != null)
            {
                return tvi;
            }
            else
            {
                for (int i = 0; i < container.Items.Count; i++)
                {
                    var tmpTvi = (TreeViewItem)container.ContainerFromIndex(i);
                    if (tmpTvi != null)
                    {
                        tvi = GetTreeViewItemFromObject(tmpTvi.ItemContainerGenerator, tvio);
                        if (tvi != null)
                            return tvi;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 24 is treated as one row's height. Example: an item top of 400 in a 410-high viewport
        /// gives 424 - 410 = 14, so the view scrolls down 14. Items above the top scroll up by
        /// their distance plus 2. Any exception, for instance from the transform, is swallowed so
        /// selection handling continues.
        /// </summary>
        private void ScrollToSelectedTreeviewItem(TreeViewItem element)
        {
            var height = 24.0;
            try
            {
                if (_treeViewScrollViewer == null)
                    return;
                
                // Get the bounds of the item (within our TreeView)
                var itemBounds = element.TransformToAncestor(BDTreeView).TransformBounds(new Rect(0.0, 0.0, element.RenderSize.Width, element.RenderSize.Height));

                if ((itemBounds.Top + height) >= _treeViewScrollViewer.ViewportHeight)
                {
                    var offset = (itemBounds.Top + height) - _treeViewScrollViewer.ViewportHeight;
                    _treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset + offset);
                }
                else if (itemBounds.Top < 0)
                {
                    _treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset - 2.0 + itemBounds.Top);
                }
                else if (itemBounds.Top == 0)
                {
                    // keep some space for the banner
                    _treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset - 2.0);
                }
            }
            catch
            {
            }            
        }

        #region Button Events

        /// <summary>
        /// OnOK decides VMDialogResult. The window closes only when the result is true and closing
        /// has not already started.
        /// </summary>
        private async void BrowseDialog_OpenButton_Click(object sender, RoutedEventArgs e)
        {
            await _vm.OnOK();
            if (_vm.VMDialogResult == true)
            {
                if (_isClosing)
                    return;

                this.Close();
            }
        }

        #endregion
        /// <summary>
        /// Without a generated container, only the action button text is refreshed. Otherwise the
        /// item is scrolled into view, and the catalog is updated only for mouse-driven changes.
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var newValue = e.NewValue as ItemBaseVM;

            TreeViewItem selectedTreeViewItem = GetTreeViewItemFromObject(BDTreeView.ItemContainerGenerator, newValue);
            if (selectedTreeViewItem == null)
            {
                _vm.UpdateActionButtonText();
                return;
            }

            ScrollToSelectedTreeviewItem(selectedTreeViewItem);

            if (!_ismousedown)
            {
                return;
            }

            var vmdialog = this.DataContext as BrowseDialogVM;

            if (vmdialog == null || vmdialog.CatalogVM.SkipTOCUpdate)
                return;

            // SkipTOCUpdate stays true while the command runs, so a selection change caused by the
            // command returns early instead of re-entering. It is reset afterwards.
            vmdialog.CatalogVM.SkipTOCUpdate = true;

            if (vmdialog.CatalogVM.TOCSelectedItemChangedCmd != null)
                vmdialog.CatalogVM.TOCSelectedItemChangedCmd.Execute(newValue);

            vmdialog.UpdateIsSelectable();
            vmdialog.CatalogVM.SkipTOCUpdate = false;

            vmdialog.CatalogVM.UpdateShowFindMore(newValue, -1);
        }

        /// <summary>
        /// Clears the mouse-down flag first, so it is reset even when the handler returns early.
        /// The catalog is re-rooted only when the selected tree item is selected in the TOC,
        /// differs from the current root, and no item is being renamed in place. The async call is
        /// not awaited.
        /// </summary>
        private void MainTreeView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _ismousedown = false;

            if (_leftButtonDownHandled == true)
            {
                _leftButtonDownHandled = false;
                return;
            }

            // don't do it when you're in edit mode on the item..
            var focusedElement = System.Windows.Input.Keyboard.FocusedElement;
            var textbox = (focusedElement as TextBox);
            if (textbox != null)
            {
                var item = textbox.DataContext as ItemBaseVM;
                if (item != null)
                {
                    if (item.InEditMode == true)
                        return;
                }
            }

            var vm = this.DataContext as BrowseDialogVM;
            if (vm != null)
            {
                var treeview = sender as TreeView;
                if (treeview != null)
                {
                    var selectedItem = treeview.SelectedItem as ItemBaseVM;
                    if (selectedItem != null)
                    {
                        // remind the VM that a mouse-up occurred. It needs to know to handle
                        // changing the active node to the selected one
                        if (selectedItem.IsSelectedInTOC && vm.CatalogVM.CurrentRoot != selectedItem)
                            vm.SetCurrentRootAsync(selectedItem, false);
                    }
                }
            }
        }

        /// <summary>
        /// Any left mouse-down in the window cancels pending file checks.
        /// </summary>
        private void BrowseDialogWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CancellableFileChecker.Cancel();
        }

        /// <summary>
        /// Finds the tree item that contains the source element and runs the TOC selection command
        /// with its data, then refreshes selectability. The handler returns when the source is not
        /// inside a tree item.
        /// </summary>
        private void ExecuteSelectedItem(object sender, object source)
        {
            var treeViewItem = UIHelper.FindAncestor<TreeViewItem>(source as DependencyObject);
            if (treeViewItem == null)
                return;
            var vm = (sender as FrameworkElement).DataContext as BrowseDialogVM;
            if (vm != null)
            { 
                if (vm.CatalogVM.TOCSelectedItemChangedCmd != null)
                    vm.CatalogVM.TOCSelectedItemChangedCmd.Execute(treeViewItem.DataContext);
            
                vm.UpdateIsSelectable();
            }
        }

        /// <summary>
        /// Restores keyboard focus to the element that had it when the window was last active.
        /// Failures are ignored.
        /// </summary>
        private void BrowseDialogWindow_Activated(object sender, EventArgs e)
        {
            var element = System.Windows.Input.FocusManager.GetFocusedElement(this);
            if (element != null)
            {
                try
                {
                    //Sometimes if a detached tabgroup is closed we will fail here...

                    // restores the input focus for the focused element in this field of view scope when the Microsoft .NET framework app (WPF) is reactivated.
                    System.Windows.Input.Keyboard.Focus(element);
                }
                catch { }
            }
        }

        /// <summary>
        /// Stores pixel widths in the static fields that ToggleDetailsView reuses. The toggle is
        /// checked, meaning hidden, when the details column is under 10 pixels. The current star
        /// values are saved to settings immediately.
        /// </summary>
        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            _lastDetailsWidth = new GridLength(DetailsColumn.ActualWidth);
            _lastListViewWidth = new GridLength(ListViewColumn.ActualWidth);

            _detailsToggleButton.IsChecked = (DetailsColumn.ActualWidth < 10.0);

            Settings.Default.DetailsWidthInDialog = DetailsColumn.Width.Value;
            Settings.Default.ListViewWidthInDialog = ListViewColumn.Width.Value;
            Settings.Default.Save();
        }

        #region implement IProjectViewDetails

        public void ClearSelection()
        {

        }

        public bool IsTilesMode()
        {
            return false;
        }

        public void ShowColumns()
        {

        }

        public void ShowTiles()
        {

        }

        public void ShowDetails()
        {

        }

        public void HideDetails()
        {

        }

        /// <summary>
        /// Selection is read from the catalog list view, the only view that holds items here.
        /// </summary>
        public IList SelectedItems()
        {
            return _catalogView.SelectedItems;
        }

        #endregion

        #region pop menu generator

        /// <summary>
        /// The menu is rebuilt on every opening from its command-based definition, after the VM
        /// selection is cleared.
        /// </summary>
        private void popupButtonMenuRuntime_PopupOpening(object sender, CancelRoutedEventArgs e)
        {
            _vm.ClearSelection();

            ContextMenu menu = null;
            menu = FrameworkApplication.CreateContextMenu("FolderConnectionProjectNewItemMenu2");
            (sender as PopupButton).PopupMenu = menu;
            menu.PlacementTarget = sender as UIElement;
        }

        /// <summary>
        /// The menu is rebuilt on every opening. Rename is always added. The Alias submenu appears
        /// only for a container item whose container type is named FolderConnectionContainer.
        /// Entries from CreateMenuItem are added only when their command exists.
        /// </summary>
        private void organize_PopupOpening(object sender, CancelRoutedEventArgs e)
        {
            var vm = this.DataContext as BrowseDialogVM;
            var menu = new ContextMenu();
            var mi = new MenuItem();

            // add rename
            mi.Command = _vm.CatalogVM.RenameCmd;
            mi.Header = ArcGIS.Desktop.Internal.Core.Properties.Resources.Rename;
            ScreenTipService.SetScreenTipHeader(mi, ArcGIS.Desktop.Internal.Core.Properties.Resources.Rename);
            ScreenTipService.SetScreenTipDescription(mi, ArcGIS.Desktop.Internal.Core.Properties.Resources.RenameItem);
            var icon16 = FindResource("Rename16");
            Image icon = new Image();
            icon.Source = icon16 as ImageSource;
            mi.Icon = icon;
            menu.Items.Add(mi);

            // add alias children if alias exists for the selected item.
            if (vm.CurrentItem != null && vm.CurrentItem.IsContainer == true)
            {
                if (vm.CurrentItem?.Container?.GetType().Name == "FolderConnectionContainer")
                {
                    MenuItem aliasMI = new MenuItem();
                    aliasMI.Header = ArcGIS.Desktop.Internal.Core.Properties.Resources.Alias;
                    menu.Items.Add(aliasMI);

                    // rename alias
                    MenuItem renameMI = CreateMenuItem("esri_core_rename_alias");
                    if (renameMI != null)
                        aliasMI.Items.Add(renameMI);

                    // remove alias
                    MenuItem removeMI = CreateMenuItem("esri_core_remove_alias");
                    if (removeMI != null)
                        aliasMI.Items.Add(removeMI);
                }
            }

            // Copy Path
            var copyPathMI = CreateMenuItem("esri_core_editCopyPaths");
            if(copyPathMI != null)
                menu.Items.Add(copyPathMI);

            (sender as PopupButton).PopupMenu = menu;
        }
        #endregion

        /// <summary>
        /// Returns null when no command wrapper exists for the id, and callers then leave the entry
        /// out. The caption serves as both the header and the screen-tip header.
        /// </summary>
        private MenuItem CreateMenuItem(string damlCommandId)
        {
            var wrapper = FrameworkApplication.GetCommandWrapper(damlCommandId, true, false, false, true, false);
            if (wrapper == null)
                return null;

            var mi = new MenuItem { Command = wrapper };
            mi.Header = wrapper.Caption;
            ScreenTipService.SetScreenTipHeader(mi, wrapper.Caption);
            ScreenTipService.SetScreenTipDescription(mi, wrapper.Tooltip);
            Image icon = new Image();
            icon.Source = wrapper.SmallImage as ImageSource;
            mi.Icon = icon;

            return mi;
        }

        /// <summary>
        /// Backspace navigates back only if no child already handled the key, so Backspace still
        /// deletes text inside an edit box.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled)
                return;

            if (e.Key == Key.Back)
            {
                MoveBack();
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Enter in the tree acts on the focused item, like choosing it with the mouse.
        /// </summary>
        private void TreeView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ExecuteSelectedItem(sender, e.OriginalSource);
            }
        }

        /// <summary>
        /// Switches portal browsing to content instead of groups and rebuilds the columns to match.
        /// </summary>
        private void Content_Selected(object sender, RoutedEventArgs e)
        {
            var vm = (sender as FrameworkElement).DataContext as BrowseDialogVM;
            if (vm != null)
            {
                vm.CatalogVM.PortalHelperVM.UseGroups = false;
                vm.CatalogVM.UpdateColumns();
            }
        }

        /// <summary>
        /// The counterpart of Content_Selected: it switches to groups and rebuilds the columns.
        /// </summary>
        private void Groups_Selected(object sender, RoutedEventArgs e)
        {
            var vm = (sender as FrameworkElement).DataContext as BrowseDialogVM;
            if (vm != null)
            {
                vm.CatalogVM.PortalHelperVM.UseGroups = true;
                vm.CatalogVM.UpdateColumns();
            }
        }

        private void TreeView_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _ismousedown = true;
        }

        /// <summary>
        /// The mouse back button moves back only when back navigation is possible, and the event is
        /// marked handled only then. The base handler always runs.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs args)
        {
            if (args.ChangedButton.Equals(MouseButton.XButton1))
            {
                // check the VM for the existence of an XButton1 (back) command.
                var vm = this.DataContext as BrowseDialogVM;
                if (vm != null)
                {
                    if (vm.CatalogVM?.CanMoveBack == true && vm.CatalogVM.MoveBackCmd.CanExecute(null))
                    {
                        vm.CatalogVM.MoveBackCmd.Execute(null);
                        args.Handled = true;
                    }
                }
            }

            // let the base do Any additional standard wpf event handling.
            base.OnPreviewMouseDown(args);
        }

        #region IProjectViewDetails implementation

        /// <summary>
        /// Reads IsDetailsOpen, which ToggleDetailsView keeps in step with the columns, and
        /// switches to the other state.
        /// </summary>
        public void ToggleDetails()
        {
            if (_vm.CatalogVM.IsDetailsOpen)
            {
                ToggleDetailsView(false);
            }
            else
            {
                ToggleDetailsView(true);
            }
        }

        public void FocusSearch()
        {
            Keyboard.Focus(searchBox);
        }

        public void FocusContent()
        {
            Keyboard.Focus(myContentControl);
        }

        public void FocusTOC()
        {

        }

        public void FocusBreadcrumb()
        {
            Keyboard.Focus(_breadCrumb);
        }

        /// <summary>
        /// Goes through CanExecute so Backspace does nothing when there is no history.
        /// </summary>
        public void MoveBack()
        {
            if (_vm.CatalogVM.MoveBackCmd.CanExecute(null))
                _vm.CatalogVM.MoveBackCmd.Execute(null);
        }

        public void MoveForward()
        {

        }

        public void MoveUp()
        {

        }
        public void ShowSortMenu()
        {

        }

        public void ShowFilterMenu()
        {

        }
        #endregion

        /// <summary>
        /// Map extents are refreshed before the filter popup shows. Tags are reloaded only when
        /// that section is expanded.
        /// </summary>
        private void FilterBtn_PopupOpening(object sender, CancelRoutedEventArgs e)
        {
            // populate our combobox based on the current extent.
            var dataContext = (sender as FrameworkElement).DataContext as BrowseDialogVM;
            if (dataContext != null)
                dataContext.CatalogVM.UpdateMapExtents();

            var tg = this.TAGS;
            if (tg.IsExpanded)
                tg.GetTags(null);
        }

        /// <summary>
        /// The binding is set in code once the breadcrumb has loaded. TwoWay with a PropertyChanged
        /// trigger means choosing a breadcrumb item sets CatalogVM.CurrentRoot at once, and root
        /// changes update the breadcrumb.
        /// </summary>
        private void _breadCrumb_Loaded(object sender, RoutedEventArgs e)
        {
            Binding binding = new Binding();
            binding.Source = _vm.CatalogVM;
            binding.Path = new PropertyPath("CurrentRoot");
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(_breadCrumb, Breadcrumb.SelectedItemProperty, binding);
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel handling is delegated to ProjectPane's shared helper.
            ProjectPane.PreviewScrollWheel(sender, e);
        }
    }
}
