using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>The preview of one layer of the symbol: the symbol drawn with that layer alone, in a patch of the size given.</summary>
    public static IPreviewBufferInterop GenerateLayerPreviewBuffer(CIMMultiLayerSymbol symbol, CIMSymbolLayer symbolLayer, int width, int height, double transparency)
    {
      int index = Array.IndexOf(symbol?.SymbolLayers ?? new CIMSymbolLayer[0], symbolLayer);
      if (index < 0)
        return null;
      var layerSymbol = symbol.Clone();
      layerSymbol.SymbolLayers = new[] { layerSymbol.SymbolLayers[index] };
      var xml = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(new CIMSymbolReference { Symbol = layerSymbol });
      return GenerateStyleItemPreviewBuffer(xml, new PatchShapeArgs { patchWidth = width, patchHeight = height }, null, false, transparency);
    }

    /// <summary>The kind of the symbol layer, as its preview's tooltip tells it; none for a kind without a name.</summary>
    public static string GetSymbolLayerPreviewImageToolTip(CIMSymbolLayer symbolLayer) => symbolLayer switch
    {
      CIMSolidFill => SymbolRes.LayerType_Fill_Solid,
      CIMHatchFill => SymbolRes.LayerType_Fill_Hatch,
      CIMGradientFill => SymbolRes.LayerType_Fill_Gradient,
      CIMPictureFill => SymbolRes.LayerType_Fill_Tiled,
      CIMWaterFill => SymbolRes.LayerType_Fill_Animated,
      CIMSolidStroke => SymbolRes.LayerType_Stroke_Solid,
      CIMGradientStroke => SymbolRes.LayerType_Stroke_Gradient,
      CIMPictureStroke => SymbolRes.LayerType_Stroke_Picture,
      CIMVectorMarker => SymbolRes.LayerType_Marker_Vector,
      CIMPictureMarker => SymbolRes.LayerType_Marker_Picture,
      CIMglTFMarker3D => SymbolRes.LayerType_Marker_Model3D,
      CIMSolidMeshEdge => SymbolRes.LayerType_MeshEdge_Solid,
      CIMMaterialSymbolLayer => SymbolRes.LayerType_Mesh_Material,
      CIMProceduralSymbolLayer => SymbolRes.LayerType_Procedural,
      _ => null,
    };
  }
}
