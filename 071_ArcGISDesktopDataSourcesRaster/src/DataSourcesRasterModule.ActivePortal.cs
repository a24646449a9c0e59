using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The active portal's information the raster pages read (ActivePortal). It is read from the portal
  /// on first use and again on each portal change; until then it answers as a portal that grants nothing.
  /// When it is read, ActivePortalInfoChangedEvent tells the pages.
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    private static IActivePortalInfo _activePortal;

    internal static IActivePortalInfo ActivePortal
    {
      get
      {
        if (_activePortal == null)
        {
          _activePortal = new ActivePortalInfo(GetActivePortalURL(), null, null);
          _ = RefreshActivePortalAsync();
        }
        return _activePortal;
      }
    }

    private static string GetActivePortalURL() => ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString();

    /// <summary>Reads the active portal's and its user's records and tells the pages.</summary>
    internal static async Task RefreshActivePortalAsync()
    {
      string portalURL = GetActivePortalURL();
      var portalSelf = await PortalUtils.GetPortalSelfAsync(portalURL, "portals/self");
      var userSelf = await PortalUtils.GetPortalSelfAsync(portalURL, "community/self");
      _activePortal = new ActivePortalInfo(portalURL, portalSelf, userSelf);
      ActivePortalInfoChangedEvent.Publish(new ActivePortalInfoChangedEventArgs(_activePortal));
    }
  }
}
