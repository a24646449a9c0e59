/*
 * Checks the info window's selection. SelectNode with true adds to the selection and makes the
 * last item active. Selecting the layer node and then running the remove command empties the
 * items, the selection and the active item.
 */
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class InfoWindowViewModelTests
  {
    [Fact]
    public void SelectingFeaturesSetsTheActiveOneAndRemovingTheirLayerClearsIt()
    {
      var window = new InfoWindowViewModel();
      var layer = new InfoWindowLayerViewModel(null, null);
      window.AddItem(layer);
      var first = new InfoWindowItemViewModel(layer, new PopupContent("<p>1</p>", "One"));
      var second = new InfoWindowItemViewModel(layer, new PopupContent("<p>2</p>", "Two"));
      Assert.Same(window, second.InfoWindowVM);

      window.SelectNode(first, false);
      window.SelectNode(second, true);
      Assert.Equal(new InfoWindowTreeViewItemViewModel[] { first, second }, window.SelectedNodes);
      Assert.Same(second, window.ActiveItem);

      // Selecting the layer with false replaces the feature selection, so first is no longer
      // selected when the layer is removed.
      window.SelectNode(layer, false);
      Assert.False(first.IsSelected);
      Assert.True(window.RemoveCmd.CanExecute(null));
      window.RemoveCmd.Execute(null);

      Assert.Empty(window.Items);
      Assert.Empty(window.SelectedNodes);
      Assert.Null(window.ActiveItem);
    }
  }
}
