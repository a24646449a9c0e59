namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>The engine's list of portal connections and what it knows of each portal (declarations as the core calls them).</summary>
  public interface IPortalManagerService
  {
    string[] GetPortalList();
    string GetActivePortal();
    bool SetActivePortal(string portalURL);
    bool Add(string portalURL);
    bool Remove(string portalURL);
    bool Edit(string oldPortalURL, string newPortalURL);
    bool IsPortal(string portalURL);
    bool IsSSLEnabled(string portalURL);
    string GetPortalVersion(string portalURL);
    bool IsPortalPKIEnabled(string portalURL);
    bool IsPortalPKIorIWAorHttpBasicEnabled(string portalURL);
    bool IsReverseProxyPKIEnabled(string portalURL);
    bool IsPortalPublishSupported(string portalURL);
    bool IsPortalSceneServiceSupported(string portalURL);
    ArcGIS.Desktop.Internal.Core.PortalSecurityConfigType GetPortalSecurityConfigType(string portalURL);
  }
}
