using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Core
{
  public sealed partial class CoreModule
  {
    /// <summary>Reads the living atlas's description, categories and regions in the background (once).</summary>
    internal static Task InitLivingAtlasLightAsync() => Task.Run(() => _livingAtlasManager?.Initialize());

    /// <summary>True when the living atlas names groups its content is shared to.</summary>
    internal static bool PortalHasLivingAtlas() => !string.IsNullOrEmpty(_livingAtlasManager?.PortalSelfInfo?.livingAtlasGroupIDs);

    /// <summary>True when the user signed on to the active portal belongs to an organization.</summary>
    internal static bool OnlineUserHasOrganization()
    {
      string self = AGOBrowseService?.GetPortalsSelf();
      return !string.IsNullOrEmpty(self) && !string.IsNullOrEmpty(JsonConvert.DeserializeObject<OnlinePortalResponse>(self)?.User?.OrgID);
    }
  }
}
