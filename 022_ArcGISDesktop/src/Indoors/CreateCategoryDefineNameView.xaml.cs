/*
 * Debounces selection in a layer tree and then applies the chosen item to the view model on the
 * QueuedTask thread. A selection change stores the item in HoldSelectedItem and restarts a 500 ms
 * timer, while the item-selected handler records the CategoryLayer that owns a selected child item
 * in ParentLayer. When the timer fires, a held layer or rendering value resets the wizard content
 * and sets layer, geometry type, name, expression and icons. Selections made while layers are
 * reloading are undone and swallowed.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Interaction logic for CreateCategoryDefineNameView.xaml
  /// </summary>
  internal partial class CreateCategoryDefineNameView : UserControl
  {
    /// <summary>
    /// Acts as a one-shot delay: each selection restarts it, so only the last selection within 500
    /// ms is processed.
    /// </summary>
    private readonly DispatcherTimer _selectionChangedTimer;
    public CreateCategoryDefineNameView()
    {
      InitializeComponent();
      _selectionChangedTimer = new DispatcherTimer();
      _selectionChangedTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
    }

    /// <summary>
    /// Tick is attached here and detached on unload, so the timer drives no work while the view is
    /// off screen.
    /// </summary>
    private void DefineNameView_Loaded(object sender, RoutedEventArgs e)
    {
       _selectionChangedTimer.Tick += _selectionChangedTimer_Tick; 

    }

    private void DefineNameView_Unloaded(object sender, RoutedEventArgs e)
    {
      _selectionChangedTimer.Stop();
      _selectionChangedTimer.Tick -= _selectionChangedTimer_Tick;
    }

    /// <summary>
    /// ParentLayer is read before the queued work starts. Nothing is done if the view model is not
    /// initialized when that work runs.
    /// </summary>
    private async void _selectionChangedTimer_Tick(object sender, EventArgs e)
    {
      _selectionChangedTimer.Stop();
      var vm = DataContext as CreateCategoryDefineNameViewModel;
      var parentLayer = ParentLayer;
      if (vm != null && vm.HoldSelectedItem != null)
      {
        await QueuedTask.Run(async () =>
        {
          if (!vm.IsInitialized) return false;
          var test = vm.HoldSelectedItem;
          // A whole layer was picked: shape type, name and default icons come from the layer, and
          // icons are made only when its renderer is a simple renderer.
          if (test is CategoryLayer layer)
          {
            vm.CategoryWizardContent.Reset(false);
            vm.SelectedLayer = layer;
            vm.CategoryWizardContent.GeometryType = layer.Layer.ShapeType;
            var renderer = layer.Layer.GetRenderer() as CIMSimpleRenderer;
            if (renderer != null)
              await vm.CategoryWizardContent.CreateDefaultIcons(layer.Layer.Name, renderer.Symbol);
            vm.CategoryName = layer.Layer.Name;
            await vm.SelectedLayerChanged();
          }
          else
          {
            test = vm.HoldSelectedItem;
            // A rendering value under a layer was picked. The wizard is reset and the layer
            // switched only when that layer differs from SelectedLayer; name, expression and icons
            // then come from the value.
            if (test is RenderingInfo uniqueValueInfo && parentLayer != null)
            {
              if (parentLayer != vm.SelectedLayer)
              {
                vm.CategoryWizardContent.Reset(false);
                vm.SelectedLayer = parentLayer;
                vm.CategoryWizardContent.GeometryType = parentLayer.Layer.ShapeType;
                await vm.SelectedLayerChanged();
              }

              //now reset the visible rendered fields
              vm.CategoryName = uniqueValueInfo.Label;
              vm.CategoryWizardContent.RendererExpression = uniqueValueInfo.Expression;
              await vm.CategoryWizardContent.CreateDefaultIcons(uniqueValueInfo.Label, uniqueValueInfo.Symbol);
            }
          }
          return true;
        });
      }
    }
      

    private void tvLayers_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      var vm = DataContext as CreateCategoryDefineNameViewModel;
      if (vm != null)
      {
        if (sender is TreeView treeView && treeView.SelectedItem != null)
        {
          // During reload the new selection is cleared through the TreeView's non-public
          // SelectedContainer property and the event is marked handled, so nothing is held or
          // timed.
          if (vm.IsReloadingLayers)
          {
            //This just makes debugging this crazy treeview easier to verify and avoids odd behavior for
            // users when we reload model in the most 'stork' cases
            var prop = typeof(TreeView).GetProperty("SelectedContainer", BindingFlags.NonPublic | BindingFlags.Instance);
            var selectedContainer = prop.GetValue(treeView, null) as TreeViewItem;
            selectedContainer.IsSelected = false;
            e.Handled = true;
            return;
          }

          vm.HoldSelectedItem = treeView.SelectedItem;
          _selectionChangedTimer.Stop();
          _selectionChangedTimer.Start();
        }
      }      
    }

    private CategoryLayer ParentLayer
    {
      get;
      set;
    }

    private void tvLayers_ItemSelected(object sender, RoutedEventArgs e)
    {
      var vm = DataContext as CreateCategoryDefineNameViewModel;
      if (vm != null)
      {
        if (e.OriginalSource is TreeViewItem item)
        {
          if (vm.IsReloadingLayers)
          {
            //This just makes debugging this crazy treeview easier to verify and avoids odd behavior for
            // users when we reload model in the most 'stork' cases
            item.IsSelected = false;
            e.Handled = true;
            return;
          }

          // Cleared first so that a top-level layer item, whose parent is the TreeView itself,
          // leaves ParentLayer null.
          ParentLayer = null;
          //This will find the parent layer of the selected unique value renderer value
          var parentItem = GetSelectedTreeViewItemParent(item) as TreeViewItem;
          if (parentItem != null)
          {
            if (parentItem.Header is CategoryLayer caller)
            {
              ParentLayer = caller;
            }
          }
        }
      }
    }

    /// <summary>
    /// Walks up visual parents until the nearest TreeViewItem or TreeView; for a value nested under
    /// a layer item this returns that layer's TreeViewItem.
    /// </summary>
    private ItemsControl GetSelectedTreeViewItemParent(TreeViewItem item)
    {
      var parent = VisualTreeHelper.GetParent(item);
      while (!(parent is TreeViewItem || parent is TreeView))
      {
        parent = VisualTreeHelper.GetParent(parent);
      }

      return parent as ItemsControl;
    }
  }
}
