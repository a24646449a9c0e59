using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.RelationalQueries;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Export;
using ArcGIS.Desktop.Internal.Catalog.Export.PythonWizard;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Commands;
using ArcGIS.Desktop.Internal.Mapping.EditShapes;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Identify;
using Microsoft.Web.WebView2.Core;
using TreeView = System.Windows.Controls.TreeView;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>
  /// Base class for infowindow for standard Popup (maptip) and DockPane Popup 
  /// </summary>
  public partial class InfoWindowControlBase : System.Windows.Controls.UserControl, INotifyPropertyChanged
  {
    /// <summary> 
    /// Flag to prevent reentrancy with the TreeView's SelectedItemChanged event.
    /// This is needed because the TreeViewItemUserControl calls HandleTreeNodeClicked when focus is set on the control
    /// and that can repeatedly reset the TreeView selection causing unexpected flipping of GetSelection display 
    /// </summary>
    bool _isHandlingTreeNodeClicked;

    // NOTE: This is not the recommended MVVM approach, but allows the ControlBase to be used by multiple clients; both standard maptip and DockPane popup.
    // Could use a parameter in DP to pass in the specific control & VM, but since all are the same for the DockPane and not great for maptip which created 
    // a new window... we'll allow the DataContext to check. This is done rather than DependencyProperty approach because the VM we want to check for is 
    // readonly for the DP, but we need to track the instance for PropertyChanged events.
    public event PropertyChangedEventHandler PropertyChanged;
    protected void NotifyPropertyChanged(string propName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
    }

    /// <summary>
    /// Two separate invokers, so coordinate-box re-layout and split-ratio saving are each scheduled
    /// on their own delay.
    /// </summary>
    private DelayedInvoker _invokerSizeChanged = new DelayedInvoker(100);
    private DelayedInvoker _invokerStoreSplitRatio = new DelayedInvoker(200);

    /// <summary>
    /// Constructor
    /// </summary>
    public InfoWindowControlBase()
    {
      InitializeComponent();

      FlowDirection = FrameworkApplication.FlowDirection;

      // This goes through the private setter so the row and column stars are applied, not just the
      // flag. SplitVertically is virtual, so a derived control's settings are already used here.
      // This call also saves settings.
      SplitVertical = this.SplitVertically;

      this.DataContextChanged += InfoWindowControlBase_DataContextChanged;
    }

    private void InfoWindowControlBase_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Unsubscribe from the old view model so a replaced view model stops raising CanSplit
      // notifications on this control.
      var oldVM = e.OldValue as InfoWindowViewModel;
      if (oldVM != null)
      {
        ((INotifyPropertyChanged)oldVM).PropertyChanged -= InfoWindowVM_PropertyChanged;
      }

      if (e.NewValue is InfoWindowViewModel newVM)
      {
        ((INotifyPropertyChanged)newVM).PropertyChanged += InfoWindowVM_PropertyChanged;
      }
    }

    private void InfoWindowVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!(sender is InfoWindowViewModel)) return;

      // CanSplitHorizontal and CanSplitVertical read IsGridSplitterEnabled, and the splitter
      // bindings target this control rather than the view model, so the change is re-raised here.
      if (e.PropertyName == "IsGridSplitterEnabled")
      {
        this.NotifyPropertyChanged("CanSplitHorizontal");
        this.NotifyPropertyChanged("CanSplitVertical");
      }
    }

    /// <summary>
    /// This is null when the DataContext is not an InfoWindowViewModel, and the CanSplit properties
    /// then treat splitting as enabled.
    /// </summary>
    private InfoWindowViewModel InfoWindowVM => DataContext as InfoWindowViewModel;

    // NOTE: This is not the recommended MVVM approach, but allows the ControlBase to be used by multiple clients; both standard maptip and DockPane popup.
    protected virtual double SplitVerticalRatio
    {
      get { return Properties.Settings.Default.PopupAltSplitVerticalRatio; }
      set { Properties.Settings.Default.PopupAltSplitVerticalRatio = value; }
    }

    protected virtual double SplitHorizontalRatio
    {
      get { return Properties.Settings.Default.PopupAltSplitHorizontalRatio; }
      set { Properties.Settings.Default.PopupAltSplitHorizontalRatio = value; }
    }

    protected virtual bool SplitVertically
    {
      get { return Properties.Settings.Default.PopupAltSplitVertically; }
      set { Properties.Settings.Default.PopupAltSplitVertically = value; }
    }

    internal static readonly DependencyProperty SplitVerticalProperty = DependencyProperty.Register(@"SplitVertical", typeof(bool), typeof(InfoWindowControlBase), new PropertyMetadata(true));
    internal bool SplitVertical
    {
      get { return (bool)GetValue(SplitVerticalProperty); }
      private set
      {
        // even though this appears to be a dependency properly... it is actually used as a normal property so
        // this is the approach used to set the PropertyMetadata.DefaultValue
        if (value)
        {
          // Example: a ratio of 0.3 gives rows of 0.3* and 0.7*, so the tree takes 30% of the
          // height. The ratio must stay within 0..1, because a negative length makes GridLength
          // throw.
          SplitGrid.RowDefinitions[0].Height = new GridLength(this.SplitVerticalRatio, GridUnitType.Star);
          SplitGrid.RowDefinitions[2].Height = new GridLength(1 - this.SplitVerticalRatio, GridUnitType.Star);

          SplitGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
          // The column is zeroed because the DataTrigger moves the details pane to row 2, column 0
          // while SplitVertical is true.
          SplitGrid.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
        }
        else
        {
          SplitGrid.ColumnDefinitions[0].Width = new GridLength(this.SplitHorizontalRatio, GridUnitType.Star);
          SplitGrid.ColumnDefinitions[2].Width = new GridLength(1 - this.SplitHorizontalRatio, GridUnitType.Star);

          SplitGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
          SplitGrid.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);
        }

        // This value drives the XAML DataTrigger that places the details pane beside the tree
        // (false) or below it (true).
        SetValue(SplitVerticalProperty, value);
        this.SplitVertically = value;
        Properties.Settings.Default.Save();

        // These are computed properties with no backing change of their own, so bindings must be
        // told explicitly.
        NotifyPropertyChanged("CanSplitHorizontal");
        NotifyPropertyChanged("CanSplitVertical");
      }
    }

    public bool CanSplitVertical
    {
      // The column splitter and its buttons show only in the side-by-side layout.
      get { return !SplitVertical && (InfoWindowVM == null || InfoWindowVM.IsGridSplitterEnabled); }
    }

    public bool CanSplitHorizontal
    {
      // The row splitter and its buttons show only in the stacked layout.
      get { return SplitVertical && (InfoWindowVM == null || InfoWindowVM.IsGridSplitterEnabled); }
    }

    internal static readonly DependencyProperty MoveCoordinateProperty = DependencyProperty.Register(@"MoveCoordinate", typeof(bool), typeof(InfoWindowControlBase), new PropertyMetadata(false));
    internal bool MoveCoordinate
    {
      get { return (bool)GetValue(MoveCoordinateProperty); }
      set { SetValue(MoveCoordinateProperty, value); }
    }

    /// <summary>
    /// Used to indicate when to display an alternative Thumbnail after Freezing the Browser 
    /// </summary>
    public bool IsFrozen { get; protected set; }

    #region size & sizer events
    /// <summary>
    /// Allow for resize of coordinate area and sizing when user Rotates Splitter
    /// </summary>
    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      _invokerSizeChanged.Invoke(() =>
      {
        // Skip this before layout, while the sizes are still zero and the width comparison means
        // nothing.
        if (this.ActualHeight > 0 && this.ActualWidth > 0)
        {
          this.MoveCoordinate = CoordinateBox.ActualWidth > CoordinateColumn.ActualWidth;
        }
      });
    }

    /// <summary>
    /// Select full coordinate text - user Clicks within box 
    /// </summary>
    private void CoordinateBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      (sender as TextBox)?.SelectAll();
    }
    
    /// <summary>
    /// When context menu dismissed return text box to its initial state 
    /// </summary>
    private void CoordinateBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // The selection is kept while focus moves to the text box's context menu, so a menu copy
      // still takes the full text.
      if (Keyboard.FocusedElement is ContextMenu) return;
      // Don't raise an exception
      (sender as TextBox)?.Select(0, 0);
    }
    #endregion

    /// <summary>
    /// This is a depth-first search through generated containers, matched with == on the item's
    /// DataContext. Items with no realized container, such as children of collapsed nodes, are not
    /// visited, so treeViewItem may stay null.
    /// </summary>
    private void FindTreeViewItem(object treeObject, InfoWindowTreeViewItemViewModel dataItem, ref TreeViewItem treeViewItem)
    {
      var tvi = treeObject as TreeViewItem;
      var ic = treeObject as ItemsControl;
      var icg = treeObject as ItemContainerGenerator;
      if (ic != null)
      {
        icg = ic.ItemContainerGenerator;
      }
      if (tvi != null)
      {
        if ((tvi.DataContext as InfoWindowTreeViewItemViewModel) == dataItem)
        {
          treeViewItem = tvi;
          return;
        }
      }
      if (icg != null)
      {
        for (int i = 0; i < icg.Items.Count; ++i)
        {
          var container = icg.ContainerFromIndex(i) as TreeViewItem;

          if (container != null)
          {
            FindTreeViewItem(container, dataItem, ref treeViewItem);
            if (treeViewItem != null)
              return;
          }
        }
      }
    }

    /// <summary>
    /// Allow context menu to reflect only the actions available for the feature type
    /// </summary>
    private void FeatureTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      var infoWindowVM = this.DataContext as InfoWindowViewModel;
      var dataItem = e.NewValue as InfoWindowTreeViewItemViewModel;
      var tree = sender as TreeView;
      if (tree == null || infoWindowVM == null || dataItem == null)
        return;

      var isLayer = (dataItem as InfoWindowLayerViewModel);
      var isFeatureItem = (dataItem as InfoWindowItemViewModel);
      var isRelateItem = (dataItem as InfoWindowRelateViewModelBase);
      var isLinkChartItem = (dataItem as InfoWindowLinkChartItemViewModel);

      TreeViewItem treeViewItem = null;
      FindTreeViewItem(tree, dataItem, ref treeViewItem);
      if (treeViewItem == null)
        return; //should not happen - but if it does it means handling new feature type

      // A context menu is assigned only once per container; later selections of the same item
      // return here.
      if (treeViewItem.ContextMenu != null || ((isLayer == null) && (isFeatureItem == null) && (isRelateItem == null)))
        return; //already handled or not recognized

      //link to the owning VM so context menu events can fire using VM when no TreeItemControl is created
      treeViewItem.Tag = infoWindowVM;

      ContextMenu ctxMenu = null;
      // The link chart check comes before the feature check, so an item that matches both gets the
      // link chart menu.
      if (isLayer != null)
        ctxMenu = this.FindResource("layerMenu") as ContextMenu;
      else if (isLinkChartItem != null)
        ctxMenu = this.FindResource("linkChartFeatureMenu") as ContextMenu;
      else if (isFeatureItem != null)
        ctxMenu = this.FindResource("featureMenu") as ContextMenu;
      else if (isRelateItem != null)
        ctxMenu = this.FindResource("relateMenu") as ContextMenu;

      if (ctxMenu != null)
      {
        ctxMenu.Loaded += ContexMenu_Loaded; //context menu does not have a DataContext at this time to have fired yet, so its handled here

        treeViewItem.ContextMenu = ctxMenu;
      }
    }

    private void ContexMenu_Loaded(object sender, RoutedEventArgs e)
    {
      (DataContext as InfoWindowViewModel)?.OnUpdateContextMenu();
    }

    /// <summary>
    /// If mouse is within this control allow the data context VM to toggle selection.
    /// *Alternate approach to handling this in the SelectableTreeViewItemControl to allow control to sit idle until it is interrogated by its events.
    /// *Use preview events to allow handled stopping and ctrl/shift multiselect 
    /// </summary>
    private void HandleTreeNodeClicked(object sender, InputEventArgs e)
    {
      // This guard stops selection changes made by the view model from re-entering through focus
      // events.
      if (_isHandlingTreeNodeClicked)
        return;

      var realSource = (e.OriginalSource as FrameworkElement)?.DataContext as InfoWindowTreeViewItemViewModel;
      var source = (sender as FrameworkElement)?.DataContext as InfoWindowTreeViewItemViewModel;
      // Preview events tunnel through every ancestor TreeViewItem. Only the item whose own
      // DataContext is under the mouse or focus acts on it.
      if (realSource != source)
        return;

      // A right-click on a node that is already selected keeps the current selection, so the
      // context menu applies to it.
      if (e is MouseButtonEventArgs args && args.RightButton == MouseButtonState.Pressed && source.IsSelected)
        return;

      try
      {
        _isHandlingTreeNodeClicked = true;

        if (source == null) return;

        var vm = source.InfoWindowVM;
        if (vm == null) return;

        // do not preserve multiselect state
        vm.OnSelectedTreeNodeChanged(source);
      }
      finally
      {
        // The flag is reset even if the view model throws.
        _isHandlingTreeNodeClicked = false;
      }
    }

    private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      HandleTreeNodeClicked(sender, e);
    }

    private void TreeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      HandleTreeNodeClicked(sender, e);
    }

    private void TreeViewItem_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // Only focus moved by the Up or Down arrow selects the node; focus from the mouse is handled
      // by the button handlers.
      if (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
        HandleTreeNodeClicked(sender, e);
    }

    private void FeatureTree_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      _invokerStoreSplitRatio.Invoke(() =>
      {
        // When both panes are zero, such as before layout, dividing would give NaN, so nothing is
        // stored.
        if (SplitGrid.RowDefinitions[0].ActualHeight + SplitGrid.RowDefinitions[2].ActualHeight == 0 || SplitGrid.ColumnDefinitions[0].ActualWidth + SplitGrid.ColumnDefinitions[2].ActualWidth == 0) return;

        // user drags / clicks the grid splitters
        if (SplitVertical)
          SplitVerticalRatio = SplitGrid.RowDefinitions[0].ActualHeight / (SplitGrid.RowDefinitions[0].ActualHeight + SplitGrid.RowDefinitions[2].ActualHeight);
        else
          SplitHorizontalRatio = SplitGrid.ColumnDefinitions[0].ActualWidth / (SplitGrid.ColumnDefinitions[0].ActualWidth + SplitGrid.ColumnDefinitions[2].ActualWidth);

        Properties.Settings.Default.Save();
      });
    }

    private void TreeView_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Delete)
        return;

      var infoWindowVM = DataContext as InfoWindowViewModel;
      var itemVM = (e.OriginalSource as FrameworkElement)?.DataContext as InfoWindowTreeViewItemViewModel;
      var featureVM = itemVM as InfoWindowItemViewModel;
      var tableVM = itemVM as InfoWindowLayerViewModel;
      // Delete removes only feature or layer nodes, and only when RemoveCmd allows it.
      if (infoWindowVM == null || (featureVM == null && tableVM == null) || !infoWindowVM.RemoveCmd.CanExecute(null))
        return;

      infoWindowVM.RemoveCmd.Execute(null);
      e.Handled = true;
    }

    private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      var infoWindowVM = DataContext as InfoWindowViewModel;
      var itemVM = (e.OriginalSource as FrameworkElement)?.DataContext as InfoWindowTreeViewItemViewModel;
      if (infoWindowVM == null || itemVM == null)
        return;

      // Ctrl+C copies records whatever node type is focused. Ctrl+A on a layer or relate node
      // selects its children. On a child node it selects that node and then its siblings.
      if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
      {
        if (e.Key == Key.C)
        {
          infoWindowVM.CopyRecordsCmd.Execute(null);
          e.Handled = true;
        }
        else if (e.Key == Key.A)
        {
          if (itemVM is InfoWindowLayerViewModel layerVM)
          {
            foreach (var child in layerVM.Children)
              infoWindowVM.OnSelectedTreeNodeChanged(child);

            infoWindowVM.SelectCmd.Execute(null);
            e.Handled = true;
          }
          else if (itemVM is InfoWindowRelateViewModel relateVM)
          {
            foreach (var child in relateVM.Children)
              infoWindowVM.OnSelectedTreeNodeChanged(child);

            infoWindowVM.SelectCmd.Execute(null);
            e.Handled = true;
          }
          else if (itemVM.Parent is InfoWindowLayerViewModel layerParentVM)
          {
            infoWindowVM.OnSelectedTreeNodeChanged(itemVM);
            foreach (var child in layerParentVM.Children)
              infoWindowVM.OnSelectedTreeNodeChanged(child);

            infoWindowVM.SelectCmd.Execute(null);
            e.Handled = true;
          }
          else if (itemVM.Parent is InfoWindowRelateViewModel relateParentVM)
          {
            infoWindowVM.OnSelectedTreeNodeChanged(itemVM);
            foreach (var child in relateParentVM.Children)
              infoWindowVM.OnSelectedTreeNodeChanged(child);

            infoWindowVM.SelectCmd.Execute(null);
            e.Handled = true;
          }
        }
      }
      else
      {
        if (e.Key == Key.Right)
        {
          // This stops the TreeView's default of moving into the first child when Right is pressed
          // on a leaf or an already expanded node.
          if (itemVM.Children.Count == 0 || itemVM.IsExpanded)
            e.Handled = true;
        }
        else if (e.Key == Key.Left)
        {
          // On a leaf or a collapsed node, Left selects the parent through the view model so that
          // its selection follows.
          if (itemVM.Children.Count == 0 || !itemVM.IsExpanded)
          {
            if (itemVM.Parent is InfoWindowTreeViewItemViewModel parent)
            {
              infoWindowVM.OnSelectedTreeNodeChanged(parent);
              e.Handled = true;
            }
          }
        }
      }

      // This runs after the checks above, so Enter on a load-all node is handled even when Ctrl is
      // held.
      if (itemVM is LoadAllButtonViewModel buttonVM)
      {
        if (e.Key == Key.Enter)
        {
          buttonVM.LoadAllRecordsCmd.Execute(null);
          e.Handled = true;
        }
      }
    }
    #region footer commands and control

    private ICommand _topLeftCmd;
    public ICommand TopLeftCmd => _topLeftCmd ?? (_topLeftCmd = new RelayCommand(TopLeft, () => true));

    /// <summary>
    /// Collapse the Main TreeView
    /// </summary>
    public void TopLeft()
    {
      // Star 0 against 1 collapses the tree pane. The resulting tree resize reaches
      // FeatureTree_SizeChanged, which stores the new split.
      if (this.SplitVertical)
      {
        SplitGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Star);
        SplitGrid.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
      }
      else
      {
        SplitGrid.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
        SplitGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
      }
    }

    private ICommand _bottomRightCmd;
    public ICommand BottomRightCmd => _bottomRightCmd ?? (_bottomRightCmd = new RelayCommand(BottomRight, () => true));

    /// <summary>
    /// Fill pane control to maximize usage of tree view
    /// </summary>
    public void BottomRight()
    {
      if (this.SplitVertical)
      {
        SplitGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
        SplitGrid.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);
      }
      else
      {
        SplitGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
        SplitGrid.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
      }
    }

    private ICommand _rotateSplitterCmd;
    public ICommand RotateSplitterCmd => _rotateSplitterCmd ?? (_rotateSplitterCmd = new RelayCommand(RotateSplitter, () => true));

    /// <summary>
    /// Split display between Main TreeView and Details either side (vertical) or top/bottom (horizontal)
    /// </summary>
    public void RotateSplitter()
    {
      // The setter re-lays out the grid and saves the orientation.
      this.SplitVertical = !this.SplitVertical;
    }

    /// <summary>
    /// Renders the browser control to a memory stream and creates a bitmap image using the memory stream
    /// </summary>
    public async System.Threading.Tasks.Task FreezeBrowser()
    {
      var currentControl = _browserCtrl._browserCtrl;
      // Nothing can be captured before WebView2 has created its core.
      if (currentControl?.CoreWebView2 == null || !currentControl.IsInitialized)
        return;

      bool freezeCreated = false;
      try
      {
        // This is set before the await, so an UnfreezeBrowser call during capture clears it and
        // the capture result is dropped.
        IsFrozen = true;

        var ms = new MemoryStream();
        await currentControl.CoreWebView2.CapturePreviewAsync(CoreWebView2CapturePreviewImageFormat.Jpeg, ms);
        if (!IsFrozen)
          return;

        ms.Position = 0;
        BitmapImage bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.StreamSource = ms;
        bitmap.EndInit();
        bitmap.Freeze();
        _browserThumbnail.Source = bitmap;

        freezeCreated = true;
      }
      catch (Exception)
      {
        //squelch
      }

      // The browser is swapped for the image only after a successful capture. On failure,
      // including swallowed exceptions, the live browser stays visible.
      if (!IsFrozen || !freezeCreated)
        return;

      // SUCCESS -- this ensures thumbnail created before hiding html control and not showing thumbnail as white
      _browserThumbnail.Visibility = System.Windows.Visibility.Visible;
      // Hidden rather than Collapsed keeps the browser's layout size while the image fills the
      // same cell.
      currentControl.Visibility = System.Windows.Visibility.Hidden; // hide detail view and show thumbnail
    }

    public void UnfreezeBrowser()
    {
      IsFrozen = false;
      _browserThumbnail.Visibility = System.Windows.Visibility.Collapsed;
      // Browser control
      _browserCtrl._browserCtrl.Visibility = System.Windows.Visibility.Visible;
      // Drop the image so the captured bitmap is not kept after unfreezing.
      _browserThumbnail.Source = null;
    }

    #endregion

  }
}
