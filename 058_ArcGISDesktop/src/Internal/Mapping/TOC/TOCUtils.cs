using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>What the contents tree's nodes share: the node made for each kind of map member, and their automation ids.</summary>
  internal static partial class TOCUtils
  {
    /// <summary>The automation id of a node: its kind and its name.</summary>
    internal static string FormatAutomationID(string typeName, string name)
    {
      return string.Format("{0}_{1}", typeName, name);
    }

    /// <summary>
    /// Whether the layer draws at the scale (its denominator): within its minimum and maximum
    /// scale, a limit of 0 being none.
    /// </summary>
    internal static bool IsInScaleRange(Layer layer, double scale)
    {
      if (layer == null)
        return false;
      if (layer.MinScale > 0 && scale > layer.MinScale)
        return false;
      if (layer.MaxScale > 0 && scale < layer.MaxScale)
        return false;
      return true;
    }

    /// <summary>
    /// The node whose search and filter must run again when a member's definition query changes:
    /// the member's own node.
    /// </summary>
    internal static TOCItemViewModel FindTargetVMForRefreshFilter(TOCMapMemberViewModel mapMemberViewModel)
    {
      return mapMemberViewModel;
    }

    /// <summary>
    /// The node of a map member, of the member's kind (a catalog layer's footprints and layers
    /// in view, service sublayers, subtype group layers,
    /// raster layers, tables, ... have nodes of their own): a composite layer's node holds its
    /// sublayers, a layer's node the layer; any other member gets a plain member node.
    /// </summary>
    internal static TOCMapMemberViewModel CreateViewModel(MapMember mapMember, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
    {
      switch (mapMember)
      {
        case CompositeLayerWithTables layersInView when layersInView.Parent is CatalogLayer:
          return new TOCCatalogLayer_LayersInViewViewModel(layersInView, control, root, parent);
        case Layer footprint when footprint.Parent is CatalogLayer:
          return new TOCCatalogLayer_FootprintViewModel(footprint, control, root, parent);
        case ServiceSubLayer serviceSubLayer:
          return new TOCServiceSubLayerViewModel(serviceSubLayer, control, root, parent);
        case WMSSubLayer wmsSubLayer:
          return new TOCServiceSubLayerViewModel(wmsSubLayer, control, root, parent);
        case ServiceCompositeSubLayer serviceCompositeSubLayer:
          return new TOCServiceCompositeSubLayerViewModel(serviceCompositeSubLayer, control, root, parent);
        case SubtypeGroupLayer subtypeGroupLayer:
          return new TOCSubtypeGroupLayerViewModel(subtypeGroupLayer, control, root, parent);
        case VoxelLayer voxelLayer:
          return new ArcGIS.Desktop.Internal.Mapping.Voxel.TOC.TOCVoxelLayerViewModel(voxelLayer, control, root, parent);
        case NitfScreenOverlaySubLayer nitfScreenOverlaySubLayer:
          return new TOCNitfScreenOverlaySubLayerViewModel(nitfScreenOverlaySubLayer, control, root, parent);
        case ImageServiceLayer imageServiceLayer:
          return new TOCImageServiceLayerViewModel(imageServiceLayer, control, root, parent);
        case BasicRasterLayer rasterLayer:
          return new TOCRasterLayerViewModel(rasterLayer, control, root, parent);
        case ServiceSubTable serviceSubTable:
          return new TOCServiceSubTableViewModel(serviceSubTable, control, root, parent);
        case StandaloneTable nitfTable when nitfTable.Container is NitfGroupSubLayer:
          return new TOCNitfTableViewModel(nitfTable, control, root, parent);
        case StandaloneTable standaloneTable:
          return new TOCStandaloneTableViewModel(standaloneTable, control, root, parent);
        case NitfGroupSubLayer nitfGroupSubLayer:
          return new TOCNitfGroupSubLayerViewModel(nitfGroupSubLayer, control, root, parent);
        case CompositeLayerWithTables compositeLayerWithTables:
          return new TOCLayerContainerWithTablesViewModel(compositeLayerWithTables, control, root, parent);
        case CompositeLayer compositeLayer:
          return new TOCLayerContainerViewModel(compositeLayer, control, root, parent);
        case Layer layer:
          return new TOCLayerViewModel(layer, control, root, parent);
        default:
          return new TOCMapMemberViewModel(mapMember, control, root, parent);
      }
    }
  }
}
