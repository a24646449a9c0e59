using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

// Stand-in: the portal connections of the native engine, which is not part of this build. The start
// registers it (ServiceManager) when the engine offers no portal service. It keeps the list of
// portal connections of this session and the active one; it reaches no portal, so no address is
// known to be a portal and no portal offers security, publishing or scene services.
namespace ArcGIS.Desktop.Internal.Framework
{
  internal sealed class NoEnginePortalManagerService : IPortalManagerService
  {
    private readonly List<string> _portals = new List<string>();
    private string _activePortal = string.Empty;

    public string[] GetPortalList()
    {
      lock (_portals) return _portals.ToArray();
    }

    public string GetActivePortal() => _activePortal;

    public bool SetActivePortal(string portalURL)
    {
      lock (_portals)
      {
        if (!_portals.Any(p => Same(p, portalURL)))
          return false;
        _activePortal = _portals.First(p => Same(p, portalURL));
        return true;
      }
    }

    public bool Add(string portalURL)
    {
      if (!Uri.TryCreate(portalURL, UriKind.Absolute, out _))
        return false;
      lock (_portals)
      {
        if (_portals.Any(p => Same(p, portalURL)))
          return false;
        _portals.Add(portalURL);
        return true;
      }
    }

    public bool Remove(string portalURL)
    {
      lock (_portals)
      {
        int removed = _portals.RemoveAll(p => Same(p, portalURL));
        if (removed > 0 && Same(_activePortal, portalURL))
          _activePortal = string.Empty;
        return removed > 0;
      }
    }

    public bool Edit(string oldPortalURL, string newPortalURL)
    {
      if (!Uri.TryCreate(newPortalURL, UriKind.Absolute, out _))
        return false;
      lock (_portals)
      {
        int index = _portals.FindIndex(p => Same(p, oldPortalURL));
        if (index < 0)
          return false;
        _portals[index] = newPortalURL;
        if (Same(_activePortal, oldPortalURL))
          _activePortal = newPortalURL;
        return true;
      }
    }

    public bool IsPortal(string portalURL) => false;
    public bool IsSSLEnabled(string portalURL) => Uri.TryCreate(portalURL, UriKind.Absolute, out Uri uri) && uri.Scheme == Uri.UriSchemeHttps;
    public string GetPortalVersion(string portalURL) => "0.0";
    public bool IsPortalPKIEnabled(string portalURL) => false;
    public bool IsPortalPKIorIWAorHttpBasicEnabled(string portalURL) => false;
    public bool IsReverseProxyPKIEnabled(string portalURL) => false;
    public bool IsPortalPublishSupported(string portalURL) => false;
    public bool IsPortalSceneServiceSupported(string portalURL) => false;
    public PortalSecurityConfigType GetPortalSecurityConfigType(string portalURL) => default(PortalSecurityConfigType);

    private static bool Same(string a, string b) =>
      string.Equals((a ?? string.Empty).TrimEnd('/'), (b ?? string.Empty).TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
  }
}
