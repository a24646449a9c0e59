using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Globalization;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Utilities;
using System.Security.Cryptography;
using ArcGIS.Desktop.Internal.Framework;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Interaction logic for PresentationContentsView.xaml
  /// </summary>
  internal partial class PresentationContentsView : UserControl
  {
    [DllImport("user32.dll")]
    static extern int GetDoubleClickTime();

    public PresentationContentsView()
    {
      InitializeComponent();

      _mouseClickTimer = new DispatcherTimer();
      int msdelay = (int)(GetDoubleClickTime() * 1.2);
      _mouseClickTimer.Interval = new TimeSpan(0, 0, 0, 0, msdelay);

      // when we are using a right to left language, the images are hard coded as the "forward" Icon Graphic with a translation style.
      // that means that we need a right to left support to account for our rtl locales
      if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
      {
        _firstImage.RenderTransformOrigin = new Point(0.5, 0.5);
        _firstImage.RenderTransform = new ScaleTransform() { ScaleX = -1 };

        _lastImage.RenderTransformOrigin = new Point(0.5, 0.5);
        _lastImage.RenderTransform = new ScaleTransform() { ScaleX = -1 };

        _nextImage.RenderTransformOrigin = new Point(0.5, 0.5);
        _nextImage.RenderTransform = new ScaleTransform() { ScaleX = -1 };

        _prevImage.RenderTransformOrigin = new Point(0.5, 0.5);
        _prevImage.RenderTransform = new ScaleTransform() { ScaleX = -1 };
      }
    }

    private DispatcherTimer _mouseClickTimer;
    // Delayed rename fields
    private MouseButtonEventArgs MouseDownArgs { get; set; }

    /// <summary>
    /// Finds the title source of the item whose <see cref="TreeViewItem"/> generates the visual node containing <paramref name="source"/>
    /// </summary>
    /// <param name="source">A visual produced by the DataTemplate for a <see cref="TreeViewItem"/> whose item title source is looked up</param>
    /// <param name="startEdit">True - the item must be selected to return its title source</param>
    private ITitleSource FindTitleSource(object source, bool startEdit)
    {
      // Identify the ITitleSource implementation viewmodel.
      TitleBlock titleBlock = source as TitleBlock;
      if (titleBlock == null)
        return null;

      // Identify underlying ITitleSource instance
      ITitleSource titleSource = titleBlock.DataContext as ITitleSource;
      if (titleSource == null || (titleSource.IsEditingTitle))
        return null;

      // Identify TreeViewItem for data instance
      TreeViewItem viewItem = (source as UIElement).FindVisualParent<TreeViewItem>();
      if (viewItem == null)
        return null;

      // Do not edit if the item isn't selected
      if (startEdit && !viewItem.IsSelected)
        return null;

      // Identify TitleEditBox within TreeViewItem
      TitleEditBox titleEditBox = viewItem.FindVisualChild<TitleEditBox>();
      if (titleEditBox == null)
        return null;

      return titleSource;
    }

    /// <summary>
    /// Starts or cancels title editing for the item whose <see cref="TreeViewItem"/> generates the visual node containing <paramref name="source"/>
    /// </summary>
    /// <param name="source">A visual produced by the DataTemplate for a <see cref="TreeViewItem"/> for whose item title editing is to be started/cancelled, or ancestor of such a visual</param>
    /// <param name="start">True - start title editing.  False - cancel title editing</param>
    private void ToggleStartEditingTitle(object source, bool start)
    {
      ITitleSource titleSource = FindTitleSource(source, start);

      if (start)
      {
        if (titleSource != null) titleSource.StartEditing();
      }
      else
      {
        if (titleSource != null) titleSource.CancelEditing();
      }
    }

    private void TOC_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      SetContextualItem(sender, e);

      var vm = this.DataContext as PresentationTOCViewModel;
      if (vm != null)
        vm.TOCDropHandler.IsDragging = false;

      if (ElementOrderTOCTree == null || PageOrderTOCTree == null || sender == null || e == null)
        return;

      // figure out the treeview that contains the click point
      var tree = vm.IsPageOrderView ? PageOrderTOCTree : ElementOrderTOCTree;
      FrameworkElement hitControl = tree?.InputHitTest(e.GetPosition(sender as UIElement)) as FrameworkElement;

      // if click was on empty space, clear any editmodes
      if (hitControl != null)
      {
        if (hitControl.GetTreeViewItemViewModel() == null)
        {
          if (vm.ItemSelection?.SelectedItems != null)
          {
            foreach (TreeViewItemViewModel vmItem in vm.ItemSelection.SelectedItems)
            {
              vmItem.InEditMode = false;
            }
            vm.IsEditingTitle = false;
            vm.InEditMode = false;
            return;
          }
        }
      }


      MouseDownArgs = null;
      var titleSource = FindTitleSource(e.OriginalSource, startEdit: true);
      if (titleSource == null)
      {
        return;
      }

      titleSource.IsEditable = true;
      MouseDownArgs = e;

      EventHandler handler = null;
      handler = (tickSender, tickEventArgs) =>
      {
        _mouseClickTimer.Stop();
        _mouseClickTimer.Tick -= handler;
        if (MouseDownArgs != e)
        {
          return;
        }

        if (titleSource.IsEditingTitle)
        {
          return;
        }

        ToggleStartEditingTitle(e.OriginalSource, true);
        _mouseClickTimer.Stop();
        _mouseClickTimer.Tick -= handler;
      };


      if (vm.ItemSelection.SelectedItems.Count == 1)
      {
        _mouseClickTimer.Tick += handler;
        _mouseClickTimer.Start();
      }

    }

    /// <summary>
    /// Blocks the generic context menu where needed, otherwise sets the contextual item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TOC_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (BlockContextMenu(sender, e))
      {
        return;
      }

      SetContextualItem(sender, e);
    }

    /// <summary>
    /// Block selected elements from encountering the generic TOC Context menu and instead use something that is internally handled.  Sender must
    /// be a treeviewitem
    /// </summary>
    /// <param name="sender">Should always be a <see cref="TreeViewItem"/> if this processes it.  Its data context must be <see cref="TreeViewItemViewModel"/> type otherwise it is blocked (e.Handled = true)</param>
    /// <param name="e"><see cref="MouseButtonEventArgs"/>.  This is a preview event, if you block it, all data context objects will be impacted so use it sparingly.  There are examples
    /// where it makes sense to block a generic context menu</param>
    /// <returns></returns>
    private bool BlockContextMenu(object sender, MouseButtonEventArgs e)
    {
      var clickedObj = e.OriginalSource as UIElement;
      if (clickedObj == null)
        return false;

      TreeViewItem viewItem = clickedObj is TreeViewItem ? clickedObj as TreeViewItem : clickedObj.FindVisualParent<TreeViewItem>();
      var viewItemModel = viewItem?.DataContext as TreeViewItemViewModel;

      // if viewitem is null, this should get inner items that need blocked handled unless this is the "page design" header
      if (viewItemModel == null)
      {
        e.Handled = true; // block everything then
        return false;
      }

      if (viewItemModel is PresentationTOCItemViewModel) return false;

      // return false for map and its pages - these should have contextmenu event
      if (viewItemModel is TOCMapViewModel) return false;

      // return false for element and its pages - these should have contextmenu event
      if (viewItemModel is TOCElementViewModel) return false;

      e.Handled = true;

      viewItem.ContextMenuOpening -= BlockedItem_ContextMenuOpening;
      viewItem.ContextMenuOpening += BlockedItem_ContextMenuOpening;

      return true;
    }

    /// <summary>
    /// Context menu for blocked items
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BlockedItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      if (!(sender is TreeViewItem viewItem))
        return;

      viewItem.ContextMenu = null;

      e.Handled = true;
    }

    /// <summary>
    /// Sets the hit test selection
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SetContextualItem(object sender, MouseButtonEventArgs e)
    {
      var clickedObj = e.OriginalSource as UIElement;
      if (clickedObj == null)
        return;

      // make sure this is not the presenting yet
      var vm = this.DataContext as PresentationTOCViewModel;
      if (vm?.ViewModel == null || (vm.ViewModel.ViewController?.IsPresenting ?? false))
        return;

      // identify the treeviewitem model
      TreeViewItem viewItem = clickedObj is TreeViewItem ? clickedObj as TreeViewItem : clickedObj.FindVisualParent<TreeViewItem>();
      if (viewItem?.DataContext == null)
        return;

      // create contextual item
      vm.ContextualItem = viewItem.DataContext as TreeViewItemViewModel;
    }

    /// <summary>
    /// Properties menu handling
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TOC_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // left button only
      if (e?.ChangedButton != MouseButton.Left) return;

      _mouseClickTimer?.Stop();
      e.Handled = true;  // expander will disable user from using this, but in case it happens--handle it
      MouseDownArgs = null;

      var vm = this.DataContext as PresentationTOCViewModel;

      // map
      var mapModel = (e.OriginalSource as FrameworkElement)?.DataContext as TOCMapViewModel;
      if (mapModel != null)
      {
        if (mapModel.Map != null)
          ArcGIS.Desktop.Presentations.PresentationsModule.Mapping.ShowMapProperties(new List<Map> { mapModel.Map });
        return;
      }

      // not while a title is being edited
      if ((vm == null) || vm.IsEditingTitle)
        return;

      // figure out the treeview that contains the click point
      var tree = vm.IsPageOrderView ? PageOrderTOCTree : ElementOrderTOCTree;
      FrameworkElement hitControl = tree?.InputHitTest(e.GetPosition(sender as UIElement)) as FrameworkElement;
      if (hitControl == null)
        return;

      if (hitControl.GetTreeViewItemViewModel() != null)
      {
        // opens properties for options - regardless of the XAML bindings because we want only one properties window at any time open
        // multi selections are ignored here.
        vm.OpenPropertiesDialog();
      }
    }


    /// <summary>
    /// Moves up the visual tree looking for TreeViewItem
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    private TreeViewItem VisualUpwardSearch(DependencyObject source)
    {
      while (source != null && !(source is TreeViewItem)) source = VisualTreeHelper.GetParent(source);
      return source as TreeViewItem;
    }

    /// <summary>
    /// Event handler for XAML DropdownToggle control.  Sets start visibility values of root
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void Toggle_Click(object sender, RoutedEventArgs e)
    {
      var item = VisualUpwardSearch(sender as DependencyObject);
      if (item == null)
        return;

      PresentationTOCElementViewModel elementVM = item.Header as PresentationTOCElementViewModel;
      PresentationTOCPageViewModel _ = item.Header as PresentationTOCPageViewModel;
      PresentationTOCItemViewModel vm = item.Header as PresentationTOCItemViewModel;
      if (elementVM is not null || _ is not null)
      {
        ServiceContracts.ElementFlagTypes flagToSet = ServiceContracts.ElementFlagTypes.VisibilityFlag;
        if ((sender as FrameworkElement).Name == "LockedToggle")
        {
          flagToSet = ServiceContracts.ElementFlagTypes.LockedFlag;
        }
        var turnOn = (sender as ToggleButton).IsChecked.Value;

        // default params
        bool checkAll = false;
        bool handleNeighbors = false;

        // ctrl key is held down
        if (((int)Keyboard.Modifiers & (int)ModifierKeys.Control) > 0)
        {
          checkAll = ((int)Keyboard.Modifiers & (int)ModifierKeys.Shift) > 0;
          handleNeighbors = true;
          await vm.SetSiblingsFlagAsync(flagToSet, turnOn, turnOn, handleNeighbors, checkAll);
        }
        // alt key is held down
        else if ((int)Keyboard.Modifiers > 0 && ((int)Keyboard.Modifiers & (int)ModifierKeys.Alt) > 0)
        {
          handleNeighbors = true;
          await vm.SetSiblingsFlagAsync(flagToSet, turnOn: true, turnOff: false, handleNeighbors, checkAll);
        }
        else
        {
          await vm.SetSiblingsFlagAsync(flagToSet, turnOn, turnOn, handleNeighbors, checkAll);
        }

        if (elementVM?.ViewModel?.MapView is not null)
        {
          await QueuedTask.Run(() =>
          {
            ((MapViewInternal)elementVM.ViewModel.MapView).Redraw(false);
          });
        }
      }
    }

    /// <summary>
    /// PresentationTOC custom keyevent handling
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TOC_OnKeyUp(object sender, KeyEventArgs e)
    {
      var vm = this.DataContext as PresentationTOCViewModel;

      if (vm?.ViewModel == null || (vm.ViewModel.ViewController?.IsPresenting ?? false))
        return;

      var selItems = vm.ItemSelection.SelectedItems;
      var titleSource = selItems.FirstOrDefault() as PresentationTOCItemViewModel as ITitleSource;

      // rename: F2
      if (selItems.Count == 1 && e.Key == Key.F2 && titleSource != null && !titleSource.IsEditingTitle)
      {
        e.Handled = true;
        var sourceItem = e.OriginalSource as UIElement;
        if (sourceItem?.FindVisualParent<TreeViewItem>()?.DataContext == titleSource)
        {
          titleSource.IsEditable = true;
          titleSource.StartEditing();
        }
      }

      if (titleSource != null && titleSource.IsEditingTitle)
      {
        e.Handled = true;
        return;
      }

    }


    /// <summary>
    /// Any right click inside this pane sets the item the context clicked on 
    /// as the contextual item.
    /// </summary>
    public void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      var clickedObj = e.OriginalSource as UIElement;
      if (clickedObj == null)
        return;

      // make sure this is not the presenting yet
      var vm = this.DataContext as PresentationTOCViewModel;
      if (vm?.ViewModel == null || (vm.ViewModel.ViewController?.IsPresenting ?? false))
        return;

      TreeViewItem viewItem = clickedObj is TreeViewItem ? clickedObj as TreeViewItem : clickedObj.FindVisualParent<TreeViewItem>();

      vm.ContextualItem = viewItem?.DataContext as TreeViewItemViewModel;
    }

    /// <summary>
    /// Prevents expanding and collapsing when the contents are read only
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Expander_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // get the TreeViewItem and data context
      var treeItem = VisualUpwardSearch(sender as DependencyObject);
      if (treeItem == null)
        return;

      var item = treeItem.Header as TOCItemViewModel;
      if (item == null)
        return;

      if (item.TOCControlViewModel.ReadOnly)
      {
        // preventing interaction when the contents are read only
        e.Handled = true;
        return;
      }
    }

    /// <summary>
    /// Handles for the collapse and expand expander button in the XAML
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Expander_Click(object sender, RoutedEventArgs e)
    {
      var treeItem = VisualUpwardSearch(sender as DependencyObject);
      if (treeItem == null || !(treeItem.Header is TreeViewItemViewModel))
        return;

      var item = treeItem.Header as TreeViewItemViewModel;

      var expand = (sender as ToggleButton).IsChecked.Value;

      // ctrl key
      if (((int)Keyboard.Modifiers & (int)ModifierKeys.Control) > 0)
      {
        item.ExpandThisItemAndNeighborsAsync(expand);
        return;
      }

      // normal
      item.ExpandAsync(state: expand);
    }



    /// <summary>
    /// Keydown processing for key inserts
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void InsertButton_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter || e.Key == Key.Space)
      {
        e.Handled = true;
        ShowInsertNewPageDialog(sender as FrameworkElement);
      }
    }

    /// <summary>
    /// Click handler for insert new page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void InsertButton_Click(object sender, RoutedEventArgs e)
    {
      e.Handled = true;
      ShowInsertNewPageDialog(sender as FrameworkElement);
    }

    /// <summary>
    /// Shows the insert dialog because of a click or key on the insert button
    /// </summary>
    /// <param name="button"></param>
    private void ShowInsertNewPageDialog(FrameworkElement button)
    {
      if (button == null) return;
      ArcGIS.Desktop.Presentations.PresentationsModule.Current.InsertNewPage();
    }

    #region context menu handling stuff
    /// <summary>
    /// Notifies the view model that the tree node of the treeviewitem has been loaded
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TOCTreeViewItem_Loaded(object sender, RoutedEventArgs e)
    {
      var treeViewItem = sender as TreeViewItem;
      if (treeViewItem == null)
        return;

      var item = treeViewItem.DataContext as TreeViewItemViewModel;
      if (item == null)
        return;

      // make sure this is not the presenting yet
      var vm = this.DataContext as PresentationTOCViewModel;
      if (vm?.ViewModel == null || (vm.ViewModel.ViewController?.IsPresenting ?? false))
        return;

      vm.OnTreeNodeLoaded(item);
    }
    #endregion

    private void TransitionBtn_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var ctxMenu = (sender as System.Windows.Controls.Button).ContextMenu;
      if (ctxMenu == null)
        return;

      ctxMenu.PlacementTarget = (sender as System.Windows.Controls.Button);
      ctxMenu.IsOpen = true;
      e.Handled = true;
    }
  }
}
