using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The engine's color management arguments of the active view's color settings, as the contour renderer (021) asks for them
    /// (forMapExport: a map export draws with the view's own settings as well); outside a style search unless asked.</summary>
    public static IColorMgmtArgsInterop CreateColorSettingsArgsFromActiveView(bool forMapExport, bool isStyleSearchContext = false) =>
      CreateColorSettingsArgsFromActiveView(isStyleSearchContext);

    /// <summary>The same arguments under the name that the indoors wizard and the intelligence symbol pickers call.</summary>
    public static IColorMgmtArgsInterop CreateColorSettingsArgFromActiveView(bool isStyleSearchContext) =>
      CreateColorSettingsArgsFromActiveView(isStyleSearchContext);
  }
}
