using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Draws symbol previews for a map: the engine renders the symbol into a patch whose handle it
  /// keeps (the caller makes a bitmap of it), with the color management it is given.
  /// </summary>
  public sealed class MapSymbolizer
  {
    private readonly Map _map;

    internal MapSymbolizer(Map map)
    {
      _map = map;
    }

    /// <summary>
    /// The handle of the engine's patch of the symbol at the size, drawn with the color settings
    /// (the map's own when none are given) and the rotation in degrees.
    /// </summary>
    public Task<int> GenerateSymbolPreviewAsync(string symbolXml, int height, int width, ColorManagementSettings colorSettings = null, double rotation = 0, Progressor progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        var service = MappingModule.Current.MapAuthoringService;
        if (rotation != 0)
          symbolXml = MappingModule.Current.StyleService.ApplySymbolRotation(symbolXml, rotation);
        var colorArgs = colorSettings != null
          ? service.GetColorMgmtArgsInterop(colorSettings.ColorModel, colorSettings.RGBColorProfile, colorSettings.CMYKColorProfile)
          : service.GetColorMgmtArgsInterop(_map.ColorModel, _map.RGBColorProfile, _map.CMYKColorProfile);
        return MappingModule.Current.StyleService.GenerateSymbolPreview(symbolXml, height, width, colorArgs, 0);
      }, progressor ?? Progressor.None);
    }
  }
}
