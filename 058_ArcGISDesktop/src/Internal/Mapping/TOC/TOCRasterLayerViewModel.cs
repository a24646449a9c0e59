using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>The node of a raster layer (a raster, image service or mosaic layer's image) in a map's contents.</summary>
  public class TOCRasterLayerViewModel : TOCLayerViewModel
  {
    public TOCRasterLayerViewModel(BasicRasterLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(layer, control, root, parent)
    {
      _contextMenuID = "esri_mapping_rasterLayerContextMenu";
    }
  }
}
