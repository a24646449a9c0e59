/*
 * Gives an ImageServiceLayer its own table-of-contents tree node type, handing every constructor
 * argument unchanged to the raster layer node.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCImageServiceLayerViewModel : TOCRasterLayerViewModel
  {
    public TOCImageServiceLayerViewModel(ImageServiceLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
          : base(layer, control, root, parent)
    {
    }
  }
}
