using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The active portal as the raster pages see it: read from the portal's own record (portals/self)
  /// and the signed-in user's (community/self). A missing record leaves every answer empty or false.
  /// </summary>
  internal class ActivePortalInfo : IActivePortalInfo
  {
    // The user privileges the imagery answers are read from.
    private const string c_privilegeRasterAnalysis = "premium:publisher:rasteranalysis";
    private const string c_privilegePublishTiledImagery = "portal:publisher:publishTiledImagery";
    private const string c_privilegePublishDynamicImagery = "portal:publisher:publishDynamicImagery";

    private readonly HashSet<string> _privileges;

    public ActivePortalInfo(string portalURL, IDictionary<string, object> portalSelf, IDictionary<string, object> userSelf)
    {
      PortalURL = portalURL;
      PortalSelf = portalSelf ?? new Dictionary<string, object>();
      UserSelf = userSelf ?? new Dictionary<string, object>();
      _privileges = new HashSet<string>(UserSelf.TryGetMemberArray("privileges", out string[] privileges) ? privileges : Array.Empty<string>(),
                                        StringComparer.OrdinalIgnoreCase);
    }

    // A portal record names itself a portal (isPortal true) unless it is the online organization.
    public bool? IsAGOL => PortalSelf.TryGetMemberValue("isPortal", out bool isPortal) ? !isPortal : (bool?)null;

    public Version Version => PortalSelf.TryGetMemberValue("currentVersion", out string version) && Version.TryParse(version, out var parsed) ? parsed : null;

    public string OrgName => GetText(PortalSelf, "name");
    public string OrgID => GetText(PortalSelf, "id");
    public string Region => GetText(PortalSelf, "region");
    public string PortalURL { get; }
    public string PortalMode => GetText(PortalSelf, "portalMode");
    public bool IsBetaOrgForImagery => PortalSelf.TryGetMemberValue("isBetaOrgForImagery", out bool beta) && beta;

    public IDictionary<string, object> PortalSelf { get; }
    public IDictionary<string, object> UserSelf { get; }

    public string UserName => GetText(UserSelf, "username");

    public bool UserCanCreateTiledImageryLayer => _privileges.Contains(c_privilegePublishTiledImagery);
    public bool UserCanCreateDynamicImageryLayer => _privileges.Contains(c_privilegePublishDynamicImagery);

    // Hosting imagery is publishing it in either form; analysing it is the raster analysis privilege.
    public bool UserHasImageHostingLic => UserCanCreateTiledImageryLayer || UserCanCreateDynamicImageryLayer;
    public bool UserHasImageAnalysisLic => _privileges.Contains(c_privilegeRasterAnalysis);
    public bool UserCanDoRasterAnalysis => UserHasImageAnalysisLic;

    // Ortho and reality mapping run on the portal as raster analysis of imagery the user hosts there.
    public bool UserCanDoOrthoMapping => UserHasImageAnalysisLic && UserHasImageHostingLic;
    public bool UserCanDoRealityMapping => UserHasImageAnalysisLic && UserHasImageHostingLic;

    // The user may, and the portal's servers take the task type.
    public bool CanDoRemoteOrthomapping() =>
      UserCanDoOrthoMapping && DataSourcesRasterModule.DoesSupportRemoteTaskType(PortalURL, esriRemoteTaskType.OrthoMapping);

    public bool CanDoRemoteRealityMapping() =>
      UserCanDoRealityMapping && DataSourcesRasterModule.DoesSupportRemoteTaskType(PortalURL, esriRemoteTaskType.RealityMapping);

    private static string GetText(IDictionary<string, object> record, string name) =>
      record.TryGetMemberValue(name, out string text) ? text : null;
  }
}
