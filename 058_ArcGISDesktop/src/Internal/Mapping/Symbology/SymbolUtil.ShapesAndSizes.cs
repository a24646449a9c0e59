using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>
    /// The size that SetSize writes: the largest marker of a point symbol, the widest stroke of a
    /// line or polygon symbol, the height of a text symbol; 0 for none.
    /// </summary>
    public static double GetSymbolSize(this CIMSymbol symbol) => symbol switch
    {
      CIMTextSymbol text => text.Height,
      CIMPointSymbol point => point.SymbolLayers?.OfType<CIMMarker>().Select(m => m.Size).DefaultIfEmpty().Max() ?? 0,
      CIMMultiLayerSymbol multiLayer => multiLayer.SymbolLayers?.OfType<CIMStroke>().Select(s => s.Width).DefaultIfEmpty().Max() ?? 0,
      _ => 0
    };

    /// <summary>A solid fill of the color with a black outline.</summary>
    public static CIMPolygonSymbol DefaultPolygonSymbol(CIMColor color) =>
      SymbolFactory.Instance.ConstructPolygonSymbol(color, SimpleFillStyle.Solid, SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.BlackRGB));

    /// <summary>A circle of radius 5 about the origin (the frame of a size 10 marker), in its CIM form.</summary>
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsCircle() =>
      CIMGeomertyHelper.ToCIMGeometry(PolygonBuilder.CreatePolygon(Enumerable.Range(0, 64)
        .Select(i => new Coordinate2D(5 * Math.Cos(i * Math.PI / 32), 5 * Math.Sin(i * Math.PI / 32)))));

    /// <summary>The square from -5 to 5 on both axes, in its CIM form.</summary>
    public static ArcGIS.Core.Internal.CIM.Geometry ShapeAsSquare() =>
      CIMGeomertyHelper.ToCIMGeometry(PolygonBuilder.CreatePolygon(EnvelopeBuilder.CreateEnvelope(-5, -5, 5, 5)));

    /// <summary>Draws each item's symbol in a width by height patch (on the queued thread) as its preview.</summary>
    public static void BuildPreviews(List<StyleItemInternal> items, int width, int height, bool fitSymbol, double transparency)
    {
      foreach (var item in items)
      {
        var symbol = item.GetObject() as CIMSymbol;
        var buffer = GenerateStyleItemPreviewBuffer(new CIMSymbolReference { Symbol = symbol }.ToXml(), new PatchShapeArgs { patchWidth = width, patchHeight = height }, null, fitSymbol, transparency);
        if (buffer == null || buffer.GetSize() == 0)
          continue;
        var image = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
        image?.Freeze();
        item.PreviewImage = image;
      }
    }

    /// <summary>The same previews drawn on the queued thread, opaque and unfitted.</summary>
    public static Task BuildPreviews(List<StyleItemInternal> items, int Width, int Height) =>
      QueuedTask.Run(() => BuildPreviews(items, Width, Height, false, 0));

    /// <summary>
    /// Converts the symbol's sizes (on the queued thread) between points and real-world units when
    /// its setting is not useRealWorldSizes; with setUnits the symbol then takes the setting.
    /// </summary>
    public static void ConvertSizes(CIMSymbolReference symbolRef, bool useRealWorldSizes, bool setUnits)
    {
      if (!(symbolRef?.Symbol is CIMMultiLayerSymbol symbol) || symbol.UseRealWorldSymbolSizes == useRealWorldSizes)
        return;
      var payloads = MappingModule.InternalCoreModule.CIMPayloadUtil;
      var converted = payloads.Deserialize<CIMSymbol>(MappingModule.Current.StyleService.ChangeSymbolUnits(payloads.Serialize(symbol), SymbolizerUtils.GetMapScaleForSymbol()));
      if (converted != null)
        symbolRef.Symbol = converted;
      if (setUnits)
        symbolRef.Symbol.SetRealWorldUnits(useRealWorldSizes);
    }

    /// <summary>The same conversion on the queued thread; with no setting (null) the sizes stay as they are.</summary>
    public static Task ConvertSizesAsync(CIMSymbolReference symbolRef, bool? useRealWorldSizes, bool setUnits) =>
      useRealWorldSizes.HasValue ? QueuedTask.Run(() => ConvertSizes(symbolRef, useRealWorldSizes.Value, setUnits)) : Task.CompletedTask;

    /// <summary>The 3D model marker of the style and size that the style engine makes; null when it makes none.</summary>
    public static Task<CIMObjectMarker3D> CreateMarker3DSymbolLayerAsync(int projectID, ArcGIS.Desktop.Mapping.Simple3DMarkerStyle style, double size) =>
      QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMObjectMarker3D>(
        MappingModule.Current.StyleService.CreateMarker3DSymbolLayer(projectID, style, size)));
  }
}
