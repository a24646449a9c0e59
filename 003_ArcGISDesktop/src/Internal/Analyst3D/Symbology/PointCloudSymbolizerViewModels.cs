using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  // The symbology pages of a point cloud layer's renderer, by the kind of renderer (PointCloudLayerUtils picks them by the
  // layer's renderer type): each is a page of the layer's one renderer, with the base page's legend, symbol picking and refresh.

  /// <summary>The page of a point cloud stretch renderer.</summary>
  internal class PointCloudStretchSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudStretchSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }

  /// <summary>The page of a point cloud class breaks renderer.</summary>
  internal class PointCloudClassBreaksSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudClassBreaksSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }

  /// <summary>The page of a point cloud unique value renderer.</summary>
  internal class PointCloudUniqueValueSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudUniqueValueSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }

  /// <summary>The page of a point cloud RGB renderer.</summary>
  internal class PointCloudRGBSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudRGBSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }
}
