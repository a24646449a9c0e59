using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Framework
{
  internal static class AGOSignOnServiceExtensions
  {
    /// <summary>Whether the user is signed on to the active portal (false when there is none).</summary>
    internal static bool IsSignedOn(this IAGOSignOnService service)
    {
      var portal = ArcGISPortalManager.Current.GetActivePortal();
      return portal != null && service.IsSignedOn(portal.PortalUri.ToString(), true);
    }
  }
}
