/*
 * A symbolizer update item that adds a point cloud renderer type; its base is constructed with
 * null.
 */
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  internal class PointCloudLayerSymbolizerUpdateItem : SymbolizerUpdateItem
  {
    public PointCloudRendererType RendererType { get; set; }

    public PointCloudLayerSymbolizerUpdateItem()
      : base(null)
    {
    }
  }
}
