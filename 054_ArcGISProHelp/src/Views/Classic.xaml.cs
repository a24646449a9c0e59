/*
 * Builds two help views and the helpers they share. Classic shows a tree of contents beside the
 * content area. On load it restores the tree column's width and visibility from the shared
 * RootViewModel, and a button toggles the column. It also holds the tree's horizontal scroll
 * steady when items are brought into view and centres the selected topic during navigation. Metro
 * shows tiles in a list box under a breadcrumb, keeps the two selections in step with a guard
 * flag, and switches between the tile list and the web control by item kind. ConvertItemHelper
 * turns view models into breadcrumb paths and trails, while the converters, template selector and
 * list view subclass size, colour, template and select the tiles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Pro.Help.Views
{
    /// <summary>
    /// Interaction logic for Classic.xaml
    /// </summary>
    internal partial class Classic : UserControl
    {
        /// <summary>
        /// True while the TOC column is hidden; ToggleTOC flips it together with the width,
        /// visibility, tooltip and icon, so these always change as a set.
        /// </summary>
        bool _isCollapsed = false;
        /// <summary>
        /// Width the TOC column had before it was hidden, put back when it is shown; on load it is
        /// seeded from a saved width of 50 pixels or more.
        /// </summary>
        GridLength _lastWidth;
        /// <summary>
        /// Taken from DataContext on Loaded and used afterwards to read and store TOC width, TOC
        /// visibility, selection and navigation state.
        /// </summary>
        RootViewModel _rootVM;
        /// <summary>
        /// Recorded at each bring-into-view, so the restore returns to the offset held just
        /// before it.
        /// </summary>
        double _treeViewHorizScrollPos = 0.0;
        /// <summary>
        /// Set by each bring-into-view and cleared by the next ScrollChanged, so only the scroll
        /// change that follows a bring-into-view restores the offset.
        /// </summary>
        bool _treeViewResetHorizScroll = false;
        /// <summary>
        /// Found once, on the first bring-into-view, so ScrollChanged is subscribed only once.
        /// </summary>
        ScrollViewer _treeViewScrollViewer = null;

        public Classic()
        {
            InitializeComponent();

            // Loaded restores the TOC layout from the view model and Unloaded saves it back, so a
            // later Classic on the same model reopens with the same layout.
            this.Loaded += Classic_Loaded;
            this.Unloaded += Classic_Unloaded;
        }

        void Classic_Unloaded(object sender, RoutedEventArgs e)
        {
            // If the column is collapsed this stores 0, which Classic_Loaded ignores because it
            // only restores widths of 50 or more.
            _rootVM.TOCWidth = this.Part_TOC_Column.ActualWidth;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return base.MeasureOverride(constraint);
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
        {
            // Focusing the tree item under the pointer makes it WPF's selected item before the
            // context menu opens, so MainTOC_ContextMenuOpening reads the item that was
            // right-clicked; marking the event handled stops further processing of the press.
            TreeViewItem treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
            if (treeViewItem != null)
            {
                treeViewItem.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks visual parents from the clicked element, often a text block or border inside the
        /// item template, up to the nearest TreeViewItem; returns null if none is found or if
        /// source is null.
        /// </summary>
        static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            return source as TreeViewItem;
        }

        void Classic_Loaded(object sender, RoutedEventArgs e)
        {
            // Precondition: DataContext is a RootViewModel by the time Loaded fires, because the
            // lines below use it without a null check.
            _rootVM = this.DataContext as RootViewModel;

            if (_rootVM.SelectedItem != null && !_rootVM.SelectedItem.IsSelected)
            {
                // Needed for Backwards and Forwards to work in history when app is VERY first loaded.
                _rootVM.SelectedItem.IsSelected = true;
            }

            // IsTOCVisible is nullable: null means no saved state, so the width restore below
            // runs; only an explicit false hides the column.
            if (_rootVM.IsTOCVisible != null)
            {
                if (_rootVM.IsTOCVisible == false)
                {
                    // Forcing the flag to false makes ToggleTOC take its hide branch, which
                    // records the current column width as _lastWidth; the return then skips
                    // applying the saved TOCWidth.
                    _isCollapsed = false;
                    ToggleTOC();
                    return;
                }
            }

            // Widths under 50 pixels, including 0 from a collapsed column, leave the XAML width in
            // place; for example, a saved 240 gives a 240-pixel column with a 50-pixel minimum.
            if (_rootVM.TOCWidth >= 50.0)
            {
                _lastWidth = new GridLength(_rootVM.TOCWidth, GridUnitType.Pixel);
                this.Part_TOC_Column.Width = _lastWidth;
                this.Part_TOC_Column.MinWidth = 50;
            }
        }

        private void btnShrink_Click(object sender, RoutedEventArgs e)
        {
            ToggleTOC();
        }

        /// <summary>
        /// Hiding stores the width and zeroes both Width and MinWidth, since a nonzero MinWidth
        /// would keep the column open. It then collapses the tree and swaps the button's tooltip
        /// and arrow brush. Showing reverses each step with MinWidth back at 50. Both branches
        /// write IsTOCVisible so the state carries into the next load.
        /// </summary>
        void ToggleTOC()
        {
            if (!_isCollapsed)
            {
                // Width rather than ActualWidth is kept, so the column returns with its original
                // GridLength unit.
                _lastWidth = this.Part_TOC_Column.Width;
                this.Part_TOC_Column.Width = new GridLength(0);
                this.Part_TOC_Column.MinWidth = 0.0;
                _isCollapsed = true;
                this.TOC.Visibility = Visibility.Collapsed;
                this.HideTOC.ToolTip = Properties.Resources.ShowTOC;
                var v = this.HideTOC.Resources["forwardBrush"] as VisualBrush;
                this.Rect.Fill = v;

                _rootVM.IsTOCVisible = false;
            }
            else
            {
                this.Part_TOC_Column.Width = _lastWidth;
                this.Part_TOC_Column.MinWidth = 50.0;
                this.TOC.Visibility = Visibility.Visible;
                _isCollapsed = false;
                this.HideTOC.ToolTip = Properties.Resources.HideTOC;
                var v = this.HideTOC.Resources["backBrush"] as VisualBrush;
                this.Rect.Fill = v;

               _rootVM.IsTOCVisible = true;
            }
        }

        // Restore the horizontal scroll of the TreeView each time an item is brought into view
        // to work around a known WPF bug that shifts the TreeView content off to the left.
        // Reference: http://support.microsoft.com/en-us/default.aspx/kb/922820
        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (_treeViewScrollViewer == null)
            {
                // Looks up the ScrollViewer named in the TreeView's template; if there is none, no
                // offset is recorded, but the reset flag below is still set.
                _treeViewScrollViewer = this.MainTOC.Template.FindName("scrollViewer", this.MainTOC) as ScrollViewer;
                if (_treeViewScrollViewer != null)
                {
                    _treeViewScrollViewer.ScrollChanged += TreeViewScrollViewerScrollChanged;
                }
            }

            // Captures the horizontal offset before WPF scrolls the item into view, so it can be
            // put back afterwards.
            if (_treeViewScrollViewer != null)
                _treeViewHorizScrollPos = _treeViewScrollViewer.HorizontalOffset;

            _treeViewResetHorizScroll = true;
        }

        // Restore the horizontal scroll offset when the ScrollChanged event is raised
        // with an ExtentWidthChange as this signals the end of the expand/collapse.
        private void TreeViewScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the horizontal offset is restored, so the vertical scrolling done by
            // bring-into-view is kept.
            if (_treeViewResetHorizScroll)
            {
                _treeViewScrollViewer.ScrollToHorizontalOffset(_treeViewHorizScrollPos);
            }

            // Cleared whether or not it was set, so each bring-into-view triggers at most one
            // restore.
            _treeViewResetHorizScroll = false;
        }

        void CopyTextCmd(object sender, RoutedEventArgs e)
        {
        }

        private void MainTOC_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Acts only for topics whose container is realized. IsNavigating limits centring to
            // selections made by navigation, and it is cleared after each topic handled here so
            // later clicks in the tree do not re-centre.
            if (_rootVM != null)
            {
                if (_rootVM.SelectedItem != null)
                {
                    // Searches nested generators because ContainerFromItem on the tree's own
                    // generator only finds top-level items.
                    TreeViewItem tvi = this.ContainerFromItemRecursive(this.MainTOC.ItemContainerGenerator, _rootVM.SelectedItem);
                    if (tvi != null && _rootVM.SelectedItem is TopicViewModel)
                    {
                        if (_rootVM.IsNavigating)
                        {
                            tvi.BringIntoView();
                            this.TryScrollToCenterOfView(this.MainTOC, tvi);
                        }

                        _rootVM.IsNavigating = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clamps the offset that puts center in the viewport's middle to the range 0 to extent
        /// minus viewport; for example, with viewport 200 and extent 1000, center 500 gives 400,
        /// center 50 gives 0 and center 980 gives 800.
        /// </summary>
        static double CenteringOffset(double center, double viewport, double extent)
        {
            return Math.Min(extent - viewport, Math.Max(0, center - viewport / 2));
        }

        /// <summary>
        /// Scrolls the tree so that the item stands in the middle of its view (the tree's
        /// template holds its scroll viewer inside its border).
        /// </summary>
        void TryScrollToCenterOfView(TreeView treeView, TreeViewItem item)
        {
            // If the chain of first children does not end in a ScrollViewer, or the item is not
            // inside it, nothing scrolls.
            var scrollViewer = FirstVisualChild(FirstVisualChild(treeView) as Visual) as ScrollViewer;
            if (scrollViewer == null || !item.IsDescendantOf(scrollViewer))
                return;
            // The item's top relative to the viewer plus the current offset gives its position in
            // the whole content; for example, offset 300, top 40 and height 20 give a centre of
            // 350.
            Point position = item.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            double center = scrollViewer.VerticalOffset + position.Y + item.ActualHeight / 2;
            scrollViewer.ScrollToVerticalOffset(CenteringOffset(center, scrollViewer.ViewportHeight, scrollViewer.ExtentHeight));
        }

        /// <summary>
        /// Returns null for a null visual or one without children, so the chained call in
        /// TryScrollToCenterOfView needs no checks between steps.
        /// </summary>
        static DependencyObject FirstVisualChild(Visual visual)
        {
            if (visual == null) return null;
            if (VisualTreeHelper.GetChildrenCount(visual) == 0) return null;
            return VisualTreeHelper.GetChild(visual, 0);
        }

        /// <summary>
        /// Depth-first search that tries this generator first, then recurses into each child
        /// container's generator; only realized containers are found, so items under collapsed or
        /// virtualized branches give null.
        /// </summary>
        public TreeViewItem ContainerFromItemRecursive(ItemContainerGenerator root, object item)
        {
            TreeViewItem itm = root.ContainerFromItem(item) as TreeViewItem;
            if (itm != null)
                return itm;

            foreach (var child in root.Items)
            {
                itm = root.ContainerFromItem(child) as TreeViewItem;
                if (itm != null)
                {
                    var search = ContainerFromItemRecursive(itm.ItemContainerGenerator, item);
                    if (search != null)
                        return search;
                }
            }

            return null;
        }

        private void MainTOC_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Precondition: the tree has a selected TreeViewItemViewModel and the event source has
            // a context menu whose first entry is a MenuItem; that entry's caption becomes
            // Collapse All for an expanded item and Expand All otherwise.
            var selectedItem = (sender as TreeView).SelectedItem as TreeViewItemViewModel;
            var element = (e.Source as FrameworkElement);
            var dynMenu = element.ContextMenu;
            var item = dynMenu.Items[0] as MenuItem;

            if (selectedItem.IsExpanded)
                item.Header = Properties.Resources.CollapseAll;
            else
                item.Header = Properties.Resources.ExpandAll;
        }
    }

    /// <summary>
    /// Interaction logic for Metro.xaml
    /// </summary>
    internal partial class Metro : UserControl, ITileView
    {
        private static Metro _this;
        /// <summary>
        /// Set while one selection handler copies its choice into the other control, so the change
        /// it causes does not bounce back.
        /// </summary>
        bool synchronizingSelection = false;
        /// <summary>
        /// True between left-button down and up on the list box; list selection changes made
        /// without a mouse press, such as from the breadcrumb handler, are ignored.
        /// </summary>
        bool _mouseDown = false;

        public Metro()
        {
            // Registers as the current view, and once the DataContext is a RootViewModel, as that
            // model's TileView, so the model can call ShowTiles and HideTiles.
            InitializeComponent();
            _this = this;
            MainWindow.CurrentView = this;

            DataContextChanged += Metro_DataContextChanged;
        }

        void Metro_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is RootViewModel)
            {
                (e.NewValue as RootViewModel).TileView = this;
            }
        }

        void breadcrumb_SelectedItemChanged(object sender, QuaneniaSoftware.Windows.ObjectPropertyChangedRoutedEventArgs e)
        {
            // Restarts the tile colour cycle so the newly shown level begins at the first brush;
            // this runs before the guard check, so it happens on every breadcrumb change.
            ColorConverter.Reset();
            
            if (synchronizingSelection) return;

            synchronizingSelection = true;

            try
            {
                object item = this.breadcrumb.SelectedItem;
                this.listBox.SelectedItem = item;
                var vm = this.DataContext as RootViewModel;

                // A tree item becomes the model's selection and picks the view by its kind; the
                // root clears the selection, returns the model to its root and shows the tiles.
                if (this.breadcrumb.SelectedItem is TreeViewItemViewModel)
                {
                    vm.SelectedItem = (TreeViewItemViewModel)item;
                    ToggleVisibility(item as TreeViewItemViewModel);
                }
                else if (this.breadcrumb.SelectedItem is RootViewModel)
                {
                    vm.SelectedItem = null;
                    vm.GoRoot();
                    webControl.Visibility = Visibility.Collapsed;
                    listBox.Visibility = Visibility.Visible;
                }

            }
            finally
            {
                synchronizingSelection = false;
            }
        }

        void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_mouseDown)
                return;

            if (synchronizingSelection)
                return;

            synchronizingSelection = true;
            try
            {
                // If the breadcrumb raises its change handler during this assignment, that handler
                // stops at the guard after resetting colours.
                this.breadcrumb.SelectedItem = this.listBox.SelectedItem;
                var vm = this.DataContext as RootViewModel;
                if (this.breadcrumb.SelectedItem is TreeViewItemViewModel)
                    vm.SelectedItem = (TreeViewItemViewModel)this.breadcrumb.SelectedItem;
            }
            finally
            {
                synchronizingSelection = false;
                // Runs in finally, so the view still switches by the list item's kind if the
                // assignments above throw.
                ToggleVisibility(this.listBox.SelectedItem as TreeViewItemViewModel);
            }
        }

        /// <summary>
        /// Books show the tile list and topics show the web control; any other value, including
        /// null, leaves visibility unchanged.
        /// </summary>
        void ToggleVisibility(TreeViewItemViewModel itemVM)
        {
            if (itemVM is BookViewModel)
            {
                webControl.Visibility = Visibility.Collapsed;
                listBox.Visibility = Visibility.Visible;
            }
            else if (itemVM is TopicViewModel)
            {
                webControl.Visibility = Visibility.Visible;
                listBox.Visibility = Visibility.Collapsed;
            }
        }

        void breadcrumb_ConvertItem(object sender, QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemEventArgs e)
        {
            ConvertItemHelper.HandleConvertItem(sender, e);
        }

        /// <summary>
        /// Does the same switches as ToggleVisibility, but callable through ITileView without an
        /// item.
        /// </summary>
        public void ShowTiles()
        {
            webControl.Visibility = Visibility.Collapsed;
            listBox.Visibility = Visibility.Visible;
        }

        public void HideTiles()
        {
            webControl.Visibility = Visibility.Visible;
            listBox.Visibility = Visibility.Collapsed;
        }

        private void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mouseDown = true;
        }

        private void listBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _mouseDown = false;
        }
    }

    /// <summary>
    /// Converts between view models and the breadcrumb's text path and its list of items.
    /// </summary>
    static class ConvertItemHelper
    {
        static void ReportError(string text)
        {
            MessageBox.Show(text, "Help", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// The root gives "Home", a book gives "Home\" plus its title, and a topic gives its bare
        /// title; anything else, including null, gives an empty string.
        /// </summary>
        public static string GetPath(object item)
        {
            if (item is RootViewModel)
            {
                return "Home";
            }
            else if (item is TopicViewModel)
            {
                return (item as TopicViewModel).Title;
            }
            else if (item is BookViewModel)
            {
                BookViewModel book = (item as BookViewModel);
                return "Home" + @"\" + book.Title;
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds the item and then each ancestor through Parent, in child-to-root order; null adds
        /// nothing.
        /// </summary>
        static void AddBook(System.Collections.IList list, TreeViewItemViewModel treeVM)
        {
            if (treeVM == null) return;

            list.Add(treeVM);

            if (treeVM.Parent != null)
                AddBook(list, treeVM.Parent);
        }

        /// <summary>
        /// Example: for topic T in book B, AddBook gives [T, B], the root is appended and the
        /// reverse gives [root, B, T]; an item that is not a TreeViewItemViewModel yields just
        /// [root].
        /// </summary>
        public static System.Collections.IList GetTrail(object rootItem, object item)
        {
            List<object> trail = new List<object>();
            RootViewModel root = rootItem as RootViewModel;
            TreeViewItemViewModel treeVM = item as TreeViewItemViewModel;

            AddBook(trail, treeVM);
            trail.Add(root);
            trail.Reverse();
            return trail;
            
        }

        public static void HandleConvertItem(object sender, QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemEventArgs e)
        {
            if (e.TargetType == QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemTargetType.Path)
            {
                object bcItem = e.Item;
				
                // With no item given for a Path request, the last entry of the trail, the deepest
                // item, supplies the path.
                if (bcItem == null && e.Trail != null && e.Trail.Count != 0) bcItem = e.Trail[e.Trail.Count - 1];
                
                e.Path = GetPath(bcItem);
            }
            else if (QuaneniaSoftware.Windows.Controls.Navigation.BreadcrumbConvertItemTargetType.Trail == e.TargetType)
            {
                System.Collections.IList trail = null;
                
				trail = GetTrail(e.RootItem, e.Item);
				
				if (trail == null)
				{
					ReportError("The specified path could not be found.");
					return;
				}
				
                e.Trail = trail;
            }
            else
            {
                // Target types other than Path and Trail throw.
                throw new NotImplementedException("Unsupported Breadcrumb target type");
            }
        }
    }

    /// <summary>
    /// Books with more than four children get 249, smaller books 120 and everything else 248;
    /// ConvertBack always gives 248.
    /// </summary>
    class WidthConverter : System.Windows.Data.IValueConverter
    {

        // Converts from Bound source to element target.
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if(value is BookViewModel)
            {
                if ((value as BookViewModel).Children.Count > 4)
                    return 249;
                else
                    return 120;
            }
            else
                return 248;
        }

        // Converts from element target to bound source.
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return 248;
        }
    }

    class ColorConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Shared by every instance and call. Each Convert advances it, so consecutive tiles take
        /// the nine brushes in turn. After the ninth it is set to zero so the cycle repeats, and
        /// Reset lets the breadcrumb handler restart it at the first brush.
        /// </summary>
        static int _count = 0;

        // Converts from Bound source to element target.
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            ++_count;

            switch (_count)
            {
                case 1:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#393144"));
                case 2:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#91AB31"));
                case 3:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#2D6292"));
                case 4:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#E68700"));
                case 5:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#C23A00"));
                case 6:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#7E5CA9"));
                case 7:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#536EB2"));
                case 8:
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#6A0040"));
                case 9:
                    _count = 0;
                    return (SolidColorBrush)(new BrushConverter().ConvertFrom("#704A28"));
                default:
                    return Brushes.BlueViolet;
            }
        }

        // Converts from element target to bound source.
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return Brushes.SkyBlue;
        }

        internal static void Reset()
        {
            _count = 0;
        }
    }

    /// <summary>
    /// Chooses the large template for non-book items. A book uses the small template if its parent
    /// has more than 12 children. Otherwise it gets the large template only when it contains at
    /// least one sub-book and more than four children, and the small template in every other case.
    /// </summary>
    class TileTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LargeTemplate
        {
            get;
            set;
        }

        public DataTemplate SmallTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is BookViewModel)
            {
                BookViewModel book = item as BookViewModel;

                if(book.Parent != null && book.Parent.Children.Count > 12)
                    return SmallTemplate;

                bool hasBooks = false;

                foreach(TreeViewItemViewModel tvi in book.Children)
                {
                    if ((tvi as BookViewModel) != null)
                        hasBooks = true;
                }

                        if (!hasBooks)
                            return SmallTemplate;
                        else if (book.Children.Count > 4)
                            return LargeTemplate;
                        else
                            return SmallTemplate;
                    
            }
            else
                return LargeTemplate;
        }
    }

    class MyListView : ListView
    {
        /// <summary>
        /// Supplies MyListViewItem containers so that hovering over a tile does not select it.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MyListViewItem();
        }
    }

    class MyListViewItem : ListViewItem
    {
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Skip selecting on mouseEnter to deactivate rollover select!
        }
    }
}
