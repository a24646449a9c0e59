using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The open dialog whose item's color settings the color queries answer with (see GetColorManagementSettingsFromActiveView).</summary>
    private static IColorManagementSettingsProvider _colorManagementSettingsProvider;

    /// <summary>Color queries answer with the provider's settings (while it has some) until it is unregistered.</summary>
    public static void RegisterColorManagementSettingsProvider(IColorManagementSettingsProvider provider) => _colorManagementSettingsProvider = provider;

    public static void UnregisterColorManagementSettingsProvider() => _colorManagementSettingsProvider = null;

    /// <summary>
    /// The color model and profiles of the style file, read from its metadata through the style service as the style's
    /// view reads them: CMYK only when the style says so, else RGB.
    /// </summary>
    public static ColorManagementSettings GetColorManagementSettingsFromStylePath(string stylePath)
    {
      var service = ServiceManager.Find<IStyleService>();
      var colorModel = string.Compare(service?.GetMetaData(stylePath, nameof(ColorModel)), "CMYK", StringComparison.InvariantCulture) == 0 ? ColorModel.CMYK : ColorModel.RGB;
      return new ColorManagementSettings(colorModel, service?.GetMetaData(stylePath, "RGBColorProfile"), service?.GetMetaData(stylePath, "CMYKColorProfile"));
    }
  }
}
