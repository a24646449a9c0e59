/*
 * Code-behind for a dockable pane that shows project content in a main tree, a favorites tree, a
 * portal list and search results, and forwards most decisions to the ProjectDockPaneVM taken from
 * the DataContext. Mouse, keyboard and text-input handlers pass selection changes to the view
 * model, start a delayed slow-click rename, run type-ahead search and open context menus. Tree
 * selection and search both end in GetTreeViewItem, which realizes virtualized containers along
 * the item's parent path, and then in ScrollToSelectedTreeviewItem, which scrolls the tree the
 * mouse last selected in. The view model must be set before any handler that reads _paneVM runs,
 * because only the first DataContext is ever captured.
 */
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Behaviors;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Button = System.Windows.Controls.Button;
using TreeView = System.Windows.Controls.TreeView;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
  internal partial class ProjectDockPane : UserControl, ICatalogPane
  {
    [DllImport("user32.dll")]
    private static extern int GetDoubleClickTime();
    /// <summary>
    /// Created on the first click that could start a rename, with an interval of 1.2 times the
    /// system double-click time, and set to null on a double-click so that a double-click never
    /// turns into a rename.
    /// </summary>
    private DispatcherTimer _mouseClickTimer;
    private ProjectDockPaneVM _paneVM;
    private ScrollViewer _listBoxScrollViewer;
    private ScrollViewer _treeViewScrollViewer;
    private ScrollViewer _favoritesTreeViewScrollViewer;
    /// <summary>
    /// Shared by two paths: the item a pending slow-click rename is waiting on, and the item a
    /// deferred ScrollIntoView retries once the scroll viewer reports a scroll change.
    /// </summary>
    private ItemBaseVM _currentItemVM;
    /// <summary>
    /// Type-ahead buffer, kept in lower case, that grows with each keystroke and is emptied after
    /// each delayed search.
    /// </summary>
    private string _searchTerm = "";
    private Point _startPoint;
    private bool _dragging;
    /// <summary>
    /// Last selection passed to the view model, so a repeated notification with the same items in
    /// the same order can be ignored.
    /// </summary>
    private IList<ItemBaseVM> _oldSelection;
    private bool contextMenuForNavHeadersInitialized = false;
    private DispatcherTimer _delayedTextChangedTimer;
    /// <summary>
    /// Reflection handle on ItemsControl's non-public ItemsHost panel, used to reach the
    /// virtualizing panel when an item container has not been generated yet.
    /// </summary>
    private static readonly PropertyInfo ItemsHostPropertyInfo = typeof(ItemsControl).
        GetProperty("ItemsHost", BindingFlags.Instance | BindingFlags.NonPublic);

    // Record which treeview has mouse over
    private TreeView _activeTreeView;
    /// <summary>
    /// Scroll viewer of whichever tree raised the last selection change, used by the scrolling code
    /// instead of always using the main tree.
    /// </summary>
    private ScrollViewer _activeScrollViewer;
    /// <summary>
    /// Text box of the item currently being renamed, kept so its focus hook can be removed and
    /// focus restored.
    /// </summary>
    private TextBox _currentTextbox;

    #region Constructor

    public ProjectDockPane()
    {
      InitializeComponent();

      Loaded += ProjectDockPane_Loaded;
      DataContextChanged += ProjectDockPane_DataContextChanged;

      //Once the side menu item generation has finished and if we have existing side menu data
      //this handler will set up all the side menu icons context menus
      primaryNavigator.ItemContainerGenerator.StatusChanged += delegate
     {
       // The status can change several times as containers are regenerated, so the flag ensures
       // the header menus are bound only once, after the first full generation.
       if (primaryNavigator.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
       {
         if (contextMenuForNavHeadersInitialized == false)
         {
           BindContextMenusToNavHeaders();
           //Set this flag true so we don't end up running this code more than necessary
           contextMenuForNavHeadersInitialized = true;
         }
       }
     };
    }

    private void ProjectDockPane_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The view model registers this view once, then the handler removes itself so later
      // DataContext changes are ignored.
      _paneVM = DataContext as ProjectDockPaneVM;

      _paneVM.RegisterView(this);

      //Don't want to be triggered again
      DataContextChanged -= ProjectDockPane_DataContextChanged;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // Backspace navigates back only when no child control has already marked the key handled and
      // the back command can run.
      if (!e.Handled)
      {
        if (e.Key == Key.Back && _paneVM.MoveBackCmd.CanExecute(null))
        {
          _paneVM.MoveBackCmd.Execute(null);
          e.Handled = true;
        }
      }
    }

    public void FocusSearch()
    {
      Keyboard.Focus(SearchBox);
    }

    public void FocusContent()
    {
      // Focus goes to the first visible view in this fixed order: main tree, portal list,
      // favorites tree, then search results.
      if (MainTreeView.IsVisible)
        Keyboard.Focus(MainTreeView);
      else if (PortalListBox.IsVisible)
        Keyboard.Focus(PortalListBox);
      else if (FavoritesMainTreeView.IsVisible)
        Keyboard.Focus(FavoritesMainTreeView);
      else if (SearchResults.IsVisible)
        Keyboard.Focus(SearchResults);
    }
    private void ProjectDockPane_Loaded(object sender, RoutedEventArgs e)
    {
      // Runs once; the tree's scroll viewers are looked up only after the tree itself has loaded,
      // because they live in its template.
      Loaded -= ProjectDockPane_Loaded;

      _listBoxScrollViewer = UIHelper.FindChild<ScrollViewer>(PortalListBox, "", true);
      MainTreeView.Loaded += MainTreeView_Loaded;
      SizeChanged += ProjectDockPane_SizeChanged;
    }

    private void MainTreeView_Loaded(object sender, RoutedEventArgs e)
    {
      RegisterTreeView();
    }

    private void RegisterTreeView()
    {
      if (_treeViewScrollViewer == null)
      {
        // Both trees' templates are expected to contain a part named "scrollViewer"; if a template
        // is not applied yet the lookup gives null and is retried from
        // ScrollToSelectedTreeviewItem.
        _treeViewScrollViewer = MainTreeView.Template.FindName("scrollViewer", MainTreeView) as ScrollViewer;
      }
      // Bring-into-view requests from the trees' scroll viewers are swallowed so WPF does not
      // scroll on its own when an item gets focus; scrolling is done by
      // ScrollToSelectedTreeviewItem instead.
      if (_treeViewScrollViewer != null)
        _treeViewScrollViewer.RequestBringIntoView += RequestBringIntoView;

      if (_favoritesTreeViewScrollViewer == null)
      {
        _favoritesTreeViewScrollViewer =
          FavoritesMainTreeView.Template.FindName("scrollViewer", FavoritesMainTreeView) as ScrollViewer;
      }
      if (_favoritesTreeViewScrollViewer != null)
        _favoritesTreeViewScrollViewer.RequestBringIntoView += RequestBringIntoView;
    }

    private void ProjectDockPane_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      FilterTagControlPortal.CalculateSize();
      FilterTagControlLocal.CalculateSize();
    }

    private void RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      e.Handled = true;
    }

    #endregion Constructor

    #region Tree View

    private void TreeView_SelectedItemsChanged(object sender, RoutedEventArgs e)
    {
      // Records the tree that raised the change; a sender that is not a TreeView falls back to the
      // main tree's scroll viewer.
      _activeTreeView = sender as TreeView;

      if (_activeTreeView == null || _activeTreeView == MainTreeView)
        _activeScrollViewer = _treeViewScrollViewer;
      else if (_activeTreeView == FavoritesMainTreeView)
        _activeScrollViewer = _favoritesTreeViewScrollViewer;

      //Take a copy, VM might modify the collection.
      IList<ItemBaseVM> _selectedItems = _paneVM.ItemSelection.SelectedItems.OfType<ItemBaseVM>().ToArray();

      // A selection set by the view model itself is always forwarded and the flag is cleared;
      // otherwise a notification with an unchanged selection returns here without telling the view
      // model or the module again.
      if (_paneVM.SelectionModifiedFromWithin)
      {
        _paneVM.SelectionModifiedFromWithin = false;
      }
      else if (_oldSelection != null && _oldSelection.SequenceEqual(_selectedItems))
        return;
      _oldSelection = _selectedItems;

      _paneVM.AddMultiSelectItems(_selectedItems);

      CoreModule.Current.NotifySelectionChanged((IProjectWindow)DataContext, false);

      // Only a single selection is scrolled to; with several items selected the view stays where
      // it is.
      if (_selectedItems != null && _selectedItems.Count == 1)
      {
        var selected = _selectedItems[0];

        var selectedItem = GetTreeViewItem(selected);

        if (selectedItem != null)
          ScrollToSelectedTreeviewItem(selectedItem);
      }
    }

    private void ScrollToSelectedTreeviewItem(TreeViewItem element)
    {
      try
      {
        if (_treeViewScrollViewer == null || _favoritesTreeViewScrollViewer == null)
          RegisterTreeView();

        if (_activeScrollViewer == null || _activeTreeView == null)
          return;

        // The item's bounds are taken relative to the tree, so Top is its distance from the top of
        // the visible area.
        var itemBounds = element.TransformToAncestor(_activeTreeView).TransformBounds(
          new Rect(0, 0, element.RenderSize.Width, element.RenderSize.Height));
        // Scrolls down when the item's top plus 24 reaches the viewport bottom, e.g. a viewport of
        // 300 and a top of 290 gives a diff of 14 and the offset grows by 14.
        if (itemBounds.Top + 24 >= _activeScrollViewer.ViewportHeight)
        {
          var diff = itemBounds.Top + 24 - _activeScrollViewer.ViewportHeight;
          _activeScrollViewer.ScrollToVerticalOffset(_activeScrollViewer.VerticalOffset + diff);
        }
        else if (itemBounds.Top < 0)
        {
          // An item above the view is scrolled back by its overhang plus 2, e.g. a top of -30
          // lowers the offset by 32; a top of exactly 0 lowers it by 2.
          _activeScrollViewer.ScrollToVerticalOffset(_activeScrollViewer.VerticalOffset - 2 + itemBounds.Top);
        }
        else if (itemBounds.Top == 0)
        {
          _activeScrollViewer.ScrollToVerticalOffset(_activeScrollViewer.VerticalOffset - 2);
        }
      }
      catch
      {
        // A failed transform, such as an element not under the active tree, leaves the scroll
        // position unchanged.
        return;
      }
    }

    private void EditableText_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Runs each time an item's edit box is shown: it unhooks the previous edit box, fills in the
      // starting text, widens the box, selects the text and takes focus.
      if (Convert.ToBoolean(e.NewValue))
      {
        if (_currentTextbox != null)
        {
          _currentTextbox.PreviewLostKeyboardFocus -= Tb_PreviewLostKeyboardFocus;
          _currentTextbox = null;
        }
        // Select all text when the txtb is visible and because txtb is initially invisible
        // it needs to wait until the text box is visible before setting focus.
        var tb = sender as TextBox;
        if (tb != null)
        {
          var target = (tb as FrameworkElement)?.DataContext as ItemBaseVM;
          if (target != null)
          {
            // For item with Alias: when user start rename, we set the text to Alias.
            if (target.IsEditingAlias)
            {
              // Alias editing starts from the alias, or from the display name when there is no
              // alias; a normal rename starts from the item's name.
              tb.Text = string.IsNullOrEmpty(target.Alias) ? target.DisplayName : target.Alias;
            }
            else
            {
              tb.Text = target.Name;
            }
          }

          // Should nudge the textbox forward to keep them on the left edge.
          var ancestorScrollViewer = UIHelper.FindAncestor<ScrollViewer>(tb);
          if (ancestorScrollViewer != null)
          {
            tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            var relativePos = tb.TransformToAncestor(ancestorScrollViewer).Transform(new Point(0, 0));
            // Stretches the box to the right edge of the viewport, e.g. a viewport width of 250
            // and a box 60 units in gives a width of 190.
            tb.Width = ancestorScrollViewer.ViewportWidth - relativePos.X;
          }

          ContentUIHelper.SelectTextExcludingExtension(tb, target);

          _currentTextbox = tb;

          // Keyboard.Focus returns the element that holds focus after the call; if that is the
          // hosting window, focus is pushed back into the edit box once that window loses focus.
          var w = Keyboard.Focus(tb);

          if (w is MetroWindow)
          {
            (w as MetroWindow).LostKeyboardFocus += Window_LostKeyboardFocus;
          }

          tb.PreviewLostKeyboardFocus += Tb_PreviewLostKeyboardFocus;
        }
      }
    }

    private void Window_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (_currentTextbox != null)
      {
        Keyboard.Focus(_currentTextbox);
      }

      // The window hook is removed after one use so focus is restored only once per edit.
      var mWindow = sender as MetroWindow;

      if (mWindow != null)
        mWindow.LostKeyboardFocus -= Window_LostKeyboardFocus;
    }

    private void Tb_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // When focus moves between two elements bound to the same item that is still being edited,
      // the focus change is cancelled so the edit box keeps focus.
      var oldFocus = e.NewFocus as FrameworkElement;
      var newFocus = e.OldFocus as FrameworkElement;
      if (newFocus != null && oldFocus != null)
      {
        if (newFocus.DataContext == oldFocus.DataContext)
        {
          if ((oldFocus.DataContext as ItemBaseVM).InEditMode)
          {
            e.Handled = true;
            return;
          }
        }
      }
    }

    private void EditableText_KeyDown(object sender, KeyEventArgs e)
    {
      TextBox tb = (TextBox)sender;
      var target = (tb as FrameworkElement)?.DataContext as ItemBaseVM;
      if (target == null)
        return;

      // Escape leaves edit mode, restores the alias or name, and clears any validation error left
      // on the text binding.
      if (e.Key == Key.Escape)
      {
        target.InEditMode = false;

        if (target.IsEditingAlias && !string.IsNullOrEmpty(target.Alias))
        {
          tb.Text = target.Alias;
        }
        else
        {
          tb.Text = target.Name;
        }

        Validation.ClearInvalid(tb.GetBindingExpression(TextBox.TextProperty));
        e.Handled = true;
      }
      else if (e.Key == Key.Tab || e.Key == Key.Enter)
      {
        // Tab and Enter commit, through the alias path or the name path according to what is being
        // edited.
        if (target.IsEditingAlias)
        {
          CommitAliasRename(tb, target);
        }
        else
        {
          CommitRename(tb, target);
        }
        e.Handled = true;
      }
      // Handle dashes and pluses because the wpf controls do not allow them in
      // item names
      else if (tb != null)
      {
        var vm = tb.DataContext as ItemBaseVM;
        if (vm?.InEditMode == true)
        {
          // Keypad minus and plus are inserted by hand, replacing any selection; e.g. text "abcd"
          // with the caret at 2 and no selection becomes "ab-cd" with the caret at 3.
          if (e.Key == Key.Subtract)
          {
            int posn = tb.SelectionStart;
            string newstring = (tb.SelectionLength > 0) ? tb.Text.Remove(tb.SelectionStart, tb.SelectionLength) : tb.Text;
            tb.Text = newstring.Insert(tb.CaretIndex, "-");
            tb.SelectionStart = posn + 1;
            e.Handled = true;
          }
          else if (e.Key == Key.Add)
          {
            int posn = tb.SelectionStart;
            string newstring = (tb.SelectionLength > 0) ? tb.Text.Remove(tb.SelectionStart, tb.SelectionLength) : tb.Text;
            tb.Text = newstring.Insert(tb.CaretIndex, "+");
            tb.SelectionStart = posn + 1;
            e.Handled = true;
          }
        }
      }
    }

    /// <summary>
    /// Returns false when there is no box or item, or when pushing the text through the binding
    /// leaves a validation error; callers use false to swallow the click that triggered the commit.
    /// </summary>
    private static bool CommitRename(TextBox tBox, ItemBaseVM vm)
    {
      if (tBox == null || vm == null)
        return false;

      // Graph items whose type ID does not contain "egdb" are renamed through the Text binding;
      // the others, and items with no graph item, are assigned directly.
      if ((vm.GraphItem != null) &&
          (!(vm.GraphItem.CacheItem.TypeID.Contains("egdb"))))
      {
        var dp = TextBox.TextProperty;
        var be = BindingOperations.GetBindingExpression(tBox, dp);
        if (be != null)
        {
          be.UpdateSource();

          if (be.HasError)
            return false;
        }
      }
      else
      {
        vm.Name = tBox.Text;
        // Reading the name back shows the value the view model actually kept.
        tBox.Text = vm.Name;
      }
      return true;
    }

    /// <summary>
    /// Same as CommitRename but writes the alias, and uses the binding for every item that has a
    /// graph item.
    /// </summary>
    private static bool CommitAliasRename(TextBox tBox, ItemBaseVM vm)
    {
      if (tBox == null || vm == null)
        return false;

      if (vm.GraphItem != null)
      {
        var dp = TextBox.TextProperty;
        var be = BindingOperations.GetBindingExpression(tBox, dp);
        if (be != null)
        {
          be.UpdateSource();

          if (be.HasError)
            return false;
        }
      }
      else
      {
        vm.Alias = tBox.Text;
      }
      return true;
    }

    private void MakeEditable(TreeViewItemViewModel nodeType)
    {
      // A null node or one already in edit mode is left alone; otherwise the item enters edit mode
      // and is scrolled into view.
      if (nodeType == null) return;
      if (nodeType.InEditMode) return;

      nodeType.InEditMode = true;

      ScrollIntoView(nodeType as ItemBaseVM);

    }

    private void CancelEditable()
    {
      // Only the item behind the last edit box shown leaves edit mode; its text is not committed.
      if (_currentTextbox != null)
      {
        var vm = (_currentTextbox as FrameworkElement).DataContext as ItemBaseVM;
        if (vm != null)
          vm.InEditMode = false;
      }
    }

    private void MainTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {           
      // A click on a scroll bar, found by walking up the visual tree from an element with no item
      // as its DataContext, ends any edit without committing it and does nothing else.
      if (e.OriginalSource is FrameworkElement fe && !(fe.DataContext is ItemBaseVM))
      {
        DependencyObject depObj = (DependencyObject)((MouseEventArgs)e).OriginalSource;
        while (depObj != null && !(depObj is ScrollBar))
        {
          depObj = VisualTreeHelper.GetParent(depObj);
        }
        if (depObj is ScrollBar)
        {
          CancelEditable();
          return;
        }
      }

      // Start point is in window coordinates, since no element is given.
      _startPoint = ((MouseEventArgs)e).GetPosition(null);

      var treeView = sender as TreeView;
      if (treeView == null)
        return;

      // Get the data context object
      var element = ((UIElement)sender).InputHitTest(e.GetPosition((UIElement)sender)) as FrameworkElement;
      // Clicks on an expander toggle, or where nothing is hit, neither select nor rename.
      if (element == null || ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindAncestor<ToggleButton>(element) != null) //toggle button click == expander
        return; //no data in the treeviewitem; not a rename click

      var itemVM = element.DataContext as ItemBaseVM;

      //If we are in edit mode and click on another item exiting edit mode on the current edit box
      var focused = Keyboard.FocusedElement as TextBox;
      // Clicking another item while an edit box has changed text commits that rename first; a
      // failed commit swallows the click, and in either case no rename timer is started.
      if (focused != null && focused.DataContext != itemVM)
      {
        ItemBaseVM focusedVM = focused.DataContext as ItemBaseVM;
        if (focusedVM != null)
        {
          if (string.Compare(focusedVM.DisplayName, focused.Text, false) != 0)
          {
            //Attempt to commit rename and then if we have an error swallow the click event
            if (!CommitRename(focused, focusedVM))
            {
              e.Handled = true;
            }

            //if not, event will flow on and click will be processed normally
            return;
          }
        }
      }

      //non-null itemVM == the tree view item itself was clicked, the area of the active tree view has
      //been clicked after scrolling down
      if (itemVM != null)
      {
        // Cannot rename item while it has user defined Alias.
        // It should do "user define alias rename".
        if (!string.IsNullOrEmpty(itemVM.Alias))
        {
          return;
        }

        var cacheItem = itemVM?.GraphItem?.CacheItem;

        if (cacheItem is IProjectItemRename projectItemRename)
        {
          if (!projectItemRename.CanRename || cacheItem.IsDefault)//Cant rename default db otherwise we blow with no connection to it
          {
            return;
          }
        }
        else if (cacheItem != null && !ProjectOperationRegistry.CanRename(cacheItem))
        {
          return;
        }
      }
      // Set time when clicking on empty space in treeview
      // If you click on an item, click the same item, and click again, you won't enter edit mode as
      // you've just double clicked.
      if (_mouseClickTimer == null)
      {
        _mouseClickTimer = new DispatcherTimer();
        // Example: a 500 ms double-click time gives a 600 ms interval, so a second click inside
        // that time is treated as a double-click.
        var seconds = (int)(GetDoubleClickTime() * 1.2);
        _mouseClickTimer.Interval = new TimeSpan(0, 0, 0, 0, seconds);
      }

      // A click on empty tree space clears the selection, unless it landed on a button named
      // "stop_btn".
      if (itemVM == null)
      {
        // Clicked on an item, possibly the expander button of the tree, bail out if this is the case
        if (UIHelper.FindAncestorByName<Button>(element, "stop_btn") != null)
          return;

        _paneVM.ClearSelection();
        CommitRename(focused, itemVM);
        return;
      }

      // If a textbox is in edit mode, exit out of it
      if (itemVM.InEditMode && ArcGIS.Desktop.Internal.Framework.FrameworkApplication.FindAncestor<TextBox>(element) == null)
      {
        CommitRename(focused, itemVM);
        e.Handled = true;
        return;
      }

      EventHandler tick = null;
      // When the timer fires, the item enters edit mode only if no drag started, the left button
      // is up and the same item is still pending; the timer is then stopped and this handler
      // detached.
      tick = (tickSender, tickEventArgs) =>
      {

        //if DragMove() returns, we are not dragging anymore and can reset state
        if (!_paneVM.ProjectPaneDropHandler.IsDragging && Mouse.LeftButton != MouseButtonState.Pressed &&
            itemVM == _currentItemVM)
        {
          MakeEditable(itemVM);
        }

        _currentItemVM = null;
        _paneVM.ProjectPaneDropHandler.IsDragging = false;
        _mouseClickTimer.Stop();
        _mouseClickTimer.Tick -= tick;
      };

      // A rename is queued only for a second, unmodified click on an item that is already
      // selected, renameable and not being edited.
      if (itemVM.IsSelected &&
          itemVM.CanRename &&
          !itemVM.InEditMode &&
          Keyboard.Modifiers == ModifierKeys.None)
      {
        //clicking on only the item + some optional other items that are (start) selected by name only
        ICollection<TreeViewItemViewModel> shadowSelected = itemVM.QueryDependentSelection();
        int shadowCount = shadowSelected != null ? shadowSelected.Count : 0;
        // The selection must be exactly this item plus the items it reports as dependently
        // selected, e.g. two dependents require a selection count of 3.
        if ((treeView.DataContext as ProjectDockPaneVM).ItemSelection.SelectedItems.Count == shadowCount + 1)
        {
          _currentItemVM = itemVM;
          _mouseClickTimer.Tick += tick;
          _mouseClickTimer.Start();
        }
      }
    }

    private void MainTreeView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
      // A drag stops the pending rename timer.
      if (_mouseClickTimer != null)
        _mouseClickTimer.Stop();
    }
    /// <summary>
    /// Check if there is a textbox that has keyboard focus, and update
    /// the source binding if necessary
    /// </summary>
    private static void UpdateTextbox()
    {
      // A focused text box with no binding on Text is left as it is.
      var textBox = Keyboard.FocusedElement as TextBox;
      if (textBox != null)
      {
        DependencyProperty dp = TextBox.TextProperty;
        BindingExpression be = BindingOperations.GetBindingExpression(textBox, dp);
        if (be != null)
          be.UpdateSource();
      }
    }

    private void MainTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (e.ChangedButton != MouseButton.Left)
        return;

      // A left double-click stops the rename timer and drops it, so the next single click creates
      // a new one.
      if (_mouseClickTimer != null)
      {
        _mouseClickTimer.Stop();
        _mouseClickTimer = null;
      }
    }

    internal void ScrollToTop()
    {
      if (_listBoxScrollViewer != null)
      {
        // Queued on the dispatcher so the scroll happens after the work already queued, rather
        // than immediately.
        _listBoxScrollViewer.Dispatcher.BeginInvoke(
          new Action(() => _listBoxScrollViewer.ScrollToTop()));
      }
    }
    private void PortalListBox_ScrollChanged(object sender, RoutedEventArgs e)
    {
      // The list's scroll viewer may not exist at Loaded, so it is looked up again on the first
      // scroll.
      if (_listBoxScrollViewer == null)
      {
        _listBoxScrollViewer = UIHelper.FindChild<ScrollViewer>(PortalListBox, "", true);
      }
    }

    // when clickin the close button of tree view item. This method ensure to stop the IOperation attached to GraphItem
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      ItemBaseVM vm = (sender as FrameworkElement).DataContext
        as ItemBaseVM;

      if (vm != null)
      {
        // The item collapses after its tasks are cancelled.
        vm.GraphItem.CancelTasks();
        vm.IsExpanded = false;
      }
    }

    private void Item_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      ContextMenu contextMenu = null;
      ProjectDockPaneVM vm = DataContext as ProjectDockPaneVM;
      var origSource = e.OriginalSource as FrameworkElement;


      // With several items selected, the favorites menu is tried first when both the current root
      // and the selected item's parent are favorites, then the general multi-select menu; an empty
      // menu is not shown.
      if (vm.AreMultipleItemsSelected)
      {
        e.Handled = true;
        if (vm.CurrentRoot is FavoritesVM && vm.SelectedItem.Parent is FavoritesVM)
        {
          contextMenu = vm.CreateMultiSelectContextMenuInFavorites();
        }

        if (contextMenu == null)
          contextMenu = vm.CreateMultiSelectContextMenu();

        if (contextMenu == null || contextMenu.Items.Count == 0) return;

        contextMenu.DataContext = origSource.DataContext;
        contextMenu.IsOpen = true;

        return;
      }

      var target = origSource.DataContext as ItemBaseVM;

      // Right-clicking an item that is being edited leaves the event unhandled so the edit box's
      // own menu can open.
      if (target != null && target.InEditMode)
        return;

      e.Handled = true;

      var contextMenuResID = string.Empty;
      if (target != null)
      {
        // An item view model may supply a menu object; if it does not, only its context menu ID is
        // read and the default menu is used below.
        contextMenu = target.GetMenu();//..class based gallery
        if (contextMenu != null)
        {
          contextMenu.DataContext = target;
        }
        else //..xml based gallery
        {
          contextMenuResID = target.GraphItem?.CacheItem?.ContextMenuID;
        }
      }
      else
      {
        // Plain items, not view models, get a menu built from their own context menu ID.
        var item = origSource.DataContext as Item;
        if (item != null)
        {
          contextMenuResID = item.ContextMenuID;
          contextMenu = FrameworkApplication.CreateContextMenu(item.ContextMenuID);
          if (contextMenu != null)
            contextMenu.DataContext = item;
        }
      }

      if (contextMenu == null)
      {
        // The ID "esri_core_noContextMenu" suppresses any menu; every other missing menu falls
        // back to the pane's default menu.
        if (!string.IsNullOrEmpty(contextMenuResID) && contextMenuResID.Equals("esri_core_noContextMenu", StringComparison.CurrentCultureIgnoreCase))
          return;
        contextMenu = vm.DefaultMenu;
      }

      origSource.ContextMenu = contextMenu;

      if (contextMenu != null)
      {
        contextMenu.Placement = PlacementMode.MousePoint;
        contextMenu.IsOpen = true;
      }
    }

    private void MainTreeView_Drop(object sender, DragEventArgs e)
    {
      var dataObject = e.Data as DataObject;

      // Only data carrying a List<ClipboardItem> is pasted, and the paste runs without being
      // awaited.
      var pasteItems = dataObject.GetData(typeof(List<ClipboardItem>)) as List<ClipboardItem>;

      if (pasteItems == null) return;
      Util.NonAwaitCall(() => _paneVM.PasteAsync(pasteItems));
    }

    private void MainTreeView_DragOver(object sender, DragEventArgs e)
    {
      if (_dragging)
      {
        // While the flag is set, a drop over the tree is allowed only as a copy with Ctrl held.
        if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
        {
          e.Effects = DragDropEffects.Copy;
        }
        else
        {
          //block on a normal paste.
          e.Effects = DragDropEffects.None;
        }
      }
    }

    private void MainTreeView_DragEnter(object sender, DragEventArgs e)
    {
      var dataObject = e.Data as DataObject;
      var clipboardItems = dataObject.GetData(typeof(List<ClipboardItem>)) as List<ClipboardItem>;
      // A drag the view model cannot paste shows the no-drop cursor.
      if (!_paneVM.CanPasteFromDrag(clipboardItems, null))
      {
        e.Effects = DragDropEffects.None;
      }
    }

    private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      PortalListBox.UnselectAll();
      SearchListBox.UnselectAll();

      // Clearing the remembered selection lets the next tree notification through even if it has
      // the same items.
      _oldSelection = null;
    }

    private void PopupOpening(object sender, RoutedEventArgs e)
    {
      // Popups are suppressed by marking the event handled when the module turns them off; the
      // popup content is still assigned either way.
      if (!CoreModule.Current.ShowItemPopups)
      {
        e.Handled = true;
      }

      var popupBehavior = e.OriginalSource as RecyclingPopupBehavior;
      if (popupBehavior != null)
      {
        var popupTemplate = new ProjectItemPopupView();
        popupBehavior.PopupContent = popupTemplate;
      }
    }

    # endregion

    #region Search

    /// <summary>
    /// Depth-first search of the children, descending only into expanded nodes; returns true as
    /// soon as one node matches and has been selected.
    /// </summary>
    private bool SearchChildren(TreeView treeView, TreeViewItemViewModel selectedItem)
    {
      foreach (TreeViewItemViewModel itemVm in selectedItem.Children)
      {
        if (SearchCompareTerm(treeView, itemVm as ItemBaseVM))
          return true;

        if (itemVm.IsExpanded)
          if (SearchChildren(treeView, itemVm))
            return true;
      }
      return false;
    }

    private bool SearchParent(TreeView treeView, TreeViewItemViewModel ParentItem, TreeViewItemViewModel selectedItem)
    {
      // Only children after the given one are searched; if it is not found, IndexOf gives -1 and
      // every child is searched.
      int index = ParentItem.Children.IndexOf(selectedItem);

      int i = 0;
      foreach (TreeViewItemViewModel itemVm in ParentItem.Children)
      {
        if (i > index)
        {
          if (SearchCompareTerm(treeView, itemVm as ItemBaseVM))
            return true;

          if (itemVm.IsExpanded)
            if (SearchChildren(treeView, itemVm))
              return true;
        }
        i++;
      }
      return false;
    }

    /// <summary>
    /// Type-ahead search: the selected item's expanded subtree first, then each ancestor's later
    /// children going up, and finally, if the topmost ancestor is a content root, its whole tree
    /// from the start.
    /// </summary>
    private void Search(TreeView treeView)
    {
      TreeViewItemViewModel selectedItem = treeView.SelectedItem as TreeViewItemViewModel;
      if (selectedItem == null)
        return;

      if (selectedItem.IsExpanded)
      {
        if (SearchChildren(treeView, selectedItem))
          return;
      }

      TreeViewItemViewModel ParentItem;

      for (ParentItem = selectedItem.Parent; ParentItem != null; ParentItem = ParentItem.Parent)
      {
        if (SearchParent(treeView, ParentItem, selectedItem))
          return;
        else
          selectedItem = ParentItem;
      }

      if (selectedItem is ContentRootVM)
      {
        SearchChildren(treeView, selectedItem);
      }
    }

    private void MainTreeView_TextInput(object sender, TextCompositionEventArgs e)
    {
      var treeView = sender as TreeView;
      if (treeView == null)
        return;

      // Each keystroke restarts a 400 ms timer; the search runs once typing pauses and then
      // empties the buffer, e.g. typing "g" and "d" quickly searches for "gd".
      EventHandler tick = null;
      tick = (tickSender, tickEventArgs) =>
      {
        _delayedTextChangedTimer.Stop();
        _delayedTextChangedTimer.Tick -= tick;
        _delayedTextChangedTimer = null;

        Search(treeView);
        _searchTerm = "";
      };

      // A running timer keeps its first handler, so the search uses the tree from the first
      // keystroke of the burst.
      if (_delayedTextChangedTimer != null)
      {
        _delayedTextChangedTimer.Stop();
        _delayedTextChangedTimer.Start();
      }
      else
      {
        _delayedTextChangedTimer = new DispatcherTimer();
        _delayedTextChangedTimer.Tick += tick;
        _delayedTextChangedTimer.Interval = new TimeSpan(0, 0, 0, 0, 400);
        _delayedTextChangedTimer.Start();
      }

      _searchTerm += e.Text;
      _searchTerm = _searchTerm.ToLower();
    }

    private bool SearchCompareTerm(TreeView treeView, ItemBaseVM node)
    {
      if (node == null)
        return false;

      // Selected nodes are skipped so the current selection does not match itself.
      if (node.IsSelected)
        return false;

      if (node.DisplayName.ToLower().StartsWith(_searchTerm))
      {
        // A match replaces the whole selection, goes through the normal selection handler with
        // null event args, and is scrolled into view.
        _paneVM.ClearSelection();
        _paneVM.ItemSelection.SelectItem(node, true);
        TreeView_SelectedItemsChanged(treeView, null);
        ScrollIntoView(node as ItemBaseVM);
        return true;
      }

      return false;
    }

    private Panel GetItemsHost(ItemsControl itemsControl)
    {
      return (Panel)ItemsHostPropertyInfo.GetValue(itemsControl, null);
    }

    private TreeViewItem GetTreeViewItem(ItemBaseVM targetItemBaseVM)
    {
      if (targetItemBaseVM == null)
        return null;

      // Builds the path from the item up to, but not including, the first ProjectVM ancestor, top
      // ancestor first.
      var stack = new List<ItemBaseVM> { targetItemBaseVM };

      for (var parent = targetItemBaseVM.Parent as ItemBaseVM; parent != null; parent = parent.Parent as ItemBaseVM)
      {
        if (parent is ProjectVM)
          break;

        stack.Insert(0, parent);
      }


      var treeView = _activeTreeView ?? MainTreeView;
      var itemsControl = (ItemsControl)treeView;

      if (itemsControl == null)
        return null;

      foreach (var contributor in stack)
      {
        // Walks the path one level at a time; a container not yet generated because of
        // virtualization is forced by applying templates and bringing its index into view on the
        // items host panel.
        var treeViewItem = itemsControl.ItemContainerGenerator.ContainerFromItem(contributor) as TreeViewItem;
        if (treeViewItem == null)
        {
          itemsControl.ApplyTemplate();
          var itemsPresenter = (ItemsPresenter)itemsControl.Template.FindName("ItemsHost", itemsControl);
          if (itemsPresenter != null)
          {
            itemsPresenter.ApplyTemplate();
          }
          else
          {
            itemsControl.UpdateLayout();
          }

          var itemsHostPanel = GetItemsHost(itemsControl) as VirtualizingPanel;

          var index = itemsControl.Items?.IndexOf(contributor);

          // A path step not in this level's items is skipped and the next step is looked up in the
          // same control.
          if (!index.HasValue)
            continue;

          if (index < 0)
            continue;
          try
          {
            itemsHostPanel?.BringIndexIntoViewPublic(index.Value);
          }
          catch
          {
          }

          treeViewItem = itemsControl.ItemContainerGenerator.ContainerFromIndex(index.Value) as TreeViewItem;
        }

        if (treeViewItem != null)
        {
          // Returns the target's container; null means it could not be realized.
          if (contributor == targetItemBaseVM)
            return treeViewItem;

          itemsControl = treeViewItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Needed for ScrollIntoView
    /// </summary>
    private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      e.Handled = true;
    }

    public void ScrollIntoView(ItemBaseVM currentItem)
    {
      if (currentItem == null)
        return;

      var treeViewItem = GetTreeViewItem(currentItem);

      // We want to scroll this one into view
      if (treeViewItem == null)
      {
        // With no container yet, the item is remembered and the lookup is retried on the next
        // scroll change of the active viewer.
        _currentItemVM = currentItem;

        if (_activeScrollViewer != null)
          _activeScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
      }

      if (treeViewItem != null)
        ScrollToSelectedTreeviewItem(treeViewItem);
    }

    private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      // The retry runs once, then the handler detaches itself.
      ScrollIntoView(_currentItemVM);

      if (_activeScrollViewer != null)
        _activeScrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
    }

    private void ContextMenu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      _paneVM.Notify();
    }

    private void MenuItem_MouseEnter(object sender, MouseEventArgs e)
    {
      _paneVM.Notify();
    }

    private void Repair_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Project project = Project.Current;
      if (project == null)
        return;

      var button = sender as Button;
      if (button != null)
      {
        // The repair runs without being awaited, and the click is marked handled so it goes no
        // further.
        var itemVM = button.DataContext as ItemBaseVM;
        //Update the UI/repair the item (whichever is needed) and then hide the error button again
        Util.NonAwaitCall(() => project.RepairProjectItem(itemVM));
      }

      e.Handled = true;
    }

    private void Content_Selected(object sender, RoutedEventArgs e)
    {
      if (_paneVM != null)
      {
        _paneVM.UseGroups = false;
      }
    }
    private void Hyperlink_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // When focus leaves the hyperlink for the main window, it is sent to the search box instead.
      if (e.NewFocus is FrameworkWindow)
      {
        e.Handled = true;
        SearchBox.Focus();
      }
    }
    /// <summary>
    /// Binds the context menus of the first two navigator entries to the pane view model's
    /// DefaultMenu, so they follow changes to that property.
    /// </summary>
    private void BindContextMenusToNavHeaders()
    {
      var pdvm = DataContext as ProjectDockPaneVM;

      var catalogHeader = primaryNavigator.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
      if (catalogHeader != null)
      {
        var binding = new System.Windows.Data.Binding("DefaultMenu");
        binding.Source = pdvm;
        catalogHeader.SetBinding(ContextMenuProperty, binding);
      }

      var portalHeader = primaryNavigator.ItemContainerGenerator.ContainerFromIndex(1) as ListBoxItem;
      if (portalHeader != null)
      {
        var binding = new System.Windows.Data.Binding("DefaultMenu");
        binding.Source = pdvm;
        portalHeader.SetBinding(ContextMenuProperty, binding);
      }
    }

    private void Groups_Selected(object sender, RoutedEventArgs e)
    {
      if (_paneVM != null)
      {
        _paneVM.UseGroups = true;
      }
    }

    public void ShowSortMenu()
    {
      // Opens the menu the same way a click would, through the button's automation invoke pattern,
      // only when the button is enabled and visible.
      if (SortBtn.IsEnabled && SortBtn.IsVisible)
      {
        var peer = new ButtonAutomationPeer(SortBtn);
        (peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider).Invoke();
      }
    }

    public void ShowFilterMenu()
    {
      // Unlike the sort menu, only IsEnabled is checked here.
      if (FilterBtn.IsEnabled)
      {
        var peer = new ButtonAutomationPeer(FilterBtn);
        (peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider).Invoke();
      }
    }

    private void MainTreeView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Check if a shift button is pressed
      if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
      {
        if (_treeViewScrollViewer == null)
          _treeViewScrollViewer = UIHelper.FindChild<ScrollViewer>(MainTreeView, true);

        if (_treeViewScrollViewer != null && ScrollHorizontally(_treeViewScrollViewer, e.Delta))
        {
          e.Handled = true;
          return;
        }
      }

      base.OnMouseWheel(e);
    }

    public void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta)
    {
      // Walks up from the element under the mouse, through logical then visual parents, and
      // scrolls the first scroll viewer found.
      var element = Mouse.DirectlyOver as DependencyObject;
      if (element == null)
        return;
      var DO = element as DependencyObject;
      while (DO != null)
      {
        var s = DO as ScrollViewer;
        if (s != null)
        {
          // The horizontal wheel delta is negated before being subtracted, so a delta of 120 moves
          // the offset right by 120.
          int delta = wheelDelta * (-1);
          ScrollHorizontally(s, delta);
          return;
        }
        DO = LogicalTreeHelper.GetParent(DO) ?? VisualTreeHelper.GetParent(DO);
      }
    }

    /// <summary>
    /// Subtracts the delta from the horizontal offset, e.g. a wheel delta of 120 with Shift moves
    /// 120 units left; returns false only for a null viewer.
    /// </summary>
    internal bool ScrollHorizontally(ScrollViewer scrollViewer, int wheelDelta)
    {
      if (scrollViewer != null)
      {
        scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - wheelDelta);
        return true;
      }
      return false;
    }

    private void FavoritesMainTreeView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Check if a shift button is pressed
      if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
      {
        if (_favoritesTreeViewScrollViewer == null)
          _favoritesTreeViewScrollViewer = UIHelper.FindChild<ScrollViewer>(FavoritesMainTreeView, true);

        if (_favoritesTreeViewScrollViewer != null && ScrollHorizontally(_favoritesTreeViewScrollViewer, e.Delta))
        {
          e.Handled = true;
          return;
        }
      }

      base.OnMouseWheel(e);
    }

    private void PortalListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Check if a shift button is pressed
      if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
      {
        if (_listBoxScrollViewer == null)
          _listBoxScrollViewer = UIHelper.FindChild<ScrollViewer>(PortalListBox, true);

        if (_listBoxScrollViewer != null && ScrollHorizontally(_listBoxScrollViewer, e.Delta))
        {
          e.Handled = true;
          return;
        }
      }

      base.OnMouseWheel(e);
    }

    private void MainTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      base.OnPreviewKeyDown(e);

      if (e.Handled)
        return;

      var tree = sender as TreeView;
      ItemBaseVM selectedVM;
      if (tree == null || (selectedVM = tree.SelectedItem as ItemBaseVM) == null)
        return;

      if (selectedVM.InEditMode)
        return;

      // From .NET: When the TreeViewItem has focus, use the UP ARROW key to move focus to the parent
      //            item, use the DOWN ARROW key to move focus to the next TreeViewItem, and use the
      //            LEFT and RIGHT ARROW keys to expand and collapse the tree.
      if (e.Key == Key.Left) // ArrowKeys.
      {
        if (selectedVM.IsExpanded)
          selectedVM.IsExpanded = false;
        else if (selectedVM.Parent != null)
          (_paneVM.ItemSelection).SelectItem(selectedVM.Parent, true);

        e.Handled = true;
      }
      else if (e.Key == Key.Right) // ArrowKeys.
      {

        var selectedGraphItem = selectedVM?.GraphItem;
        if (!(selectedGraphItem?.CacheItem?.IsContainer ?? false))
          return;

        if (!selectedVM.IsExpanded)
        {
          selectedVM.IsExpanded = true;
          e.Handled = true;
        }
        else if (selectedVM.Children?.Count > 0)
        {
          var firstChild = selectedVM.Children[0] as ItemBaseVM;
          if (firstChild != null)
          {
            (_paneVM.ItemSelection).SelectItem(firstChild, true);
            e.Handled = true;
          }
        }
      }
    }

    private void FilterBtn_PopupOpening(object sender, CancelRoutedEventArgs e)
    {
      // Reupdate map extents in case there are new TOC map views
      if (_paneVM.IsOnlineItem)
      {
        _paneVM.OnlineSearchHelper.FillMapExtents();
      }
      else
      {
        _paneVM.SearchHelperLocal.FillMapExtents();
      }

      var tags = TAGS;

      // Tags are reloaded only while the tags section is expanded.
      if (tags.IsExpanded)
        tags.GetTags(null);
    }

    #endregion Search

    private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Wheel handling for this scroll viewer is handed to ProjectPane.PreviewScrollWheel.
      ProjectPane.PreviewScrollWheel(sender, e);
    }
  }
}
