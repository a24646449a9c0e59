using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class PasteSpecialTests
  {
    // Job: the paste special dialog takes the features into one target, a template (its attributes) or a layer:
    // picking one drops the other, and OK needs one of them.
    [Fact]
    public void PickingALayerDropsThePickedTemplate()
    {
      var layer = new FeatureLayer();
      var vm = new PasteSpecialViewModel();
      Assert.False(vm.CanAccept);
      vm.SelectedFeatureType = new EditingFeatureTemplate(layer, new CIMRowTemplate { Name = "Lots" }, "esri_editing_SketchPolygonTool");
      Assert.True(vm.CanAccept);
      vm.SelectedLayer = layer;
      Assert.Null(vm.SelectedFeatureType);
      Assert.Null(vm.Inspector);
      Assert.Same(layer, vm.SelectedLayer);
      Assert.True(vm.CanAccept);
    }
  }
}
