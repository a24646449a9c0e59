using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  // The symbology pages of a surface layer's renderers, by the kind of renderer that SurfaceLayerUtils picks them
  // for: each is a page of the layer's own (Esri) renderer, with the base page's legend, symbol picking and refresh.

  /// <summary>The page of a single symbol surface renderer (TIN nodes, edges, faces, terrain dirty areas).</summary>
  internal class SurfaceLayerSimpleSymbolizerViewModel<T> : SymbolizerViewModelBase where T : CIMTinRenderer
  {
    public SurfaceLayerSimpleSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }

  /// <summary>The page of a class breaks surface renderer (elevation, slope, aspect, graduated attributes).</summary>
  internal class SurfaceLayerClassBreaksSymbolizerViewModel<T> : SymbolizerViewModelBase where T : CIMTinRenderer
  {
    public SurfaceLayerClassBreaksSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }

  /// <summary>The page of a unique value surface renderer (node and face tags, breaklines, LAS attributes).</summary>
  internal class SurfaceLayerUniqueValueSymbolizerViewModel<T> : SymbolizerViewModelBase where T : CIMTinRenderer
  {
    public SurfaceLayerUniqueValueSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }

  /// <summary>The page of a LAS stretch renderer.</summary>
  internal class LASStretchSymbolizerViewModel : SymbolizerViewModelBase
  {
    public LASStretchSymbolizerViewModel(SurfaceLayer selectedLayer) : base(selectedLayer, RendererTarget.Esri) { }
  }
}
