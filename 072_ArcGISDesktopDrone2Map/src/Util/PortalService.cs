using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Sharing.Base.AGS;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// How requests to the portal carry the signed-in user's token.
    /// </summary>
    internal class PortalService
    {
        public static PortalService Instance { get; } = new PortalService();

        /// <summary>
        /// True when requests are signed in the X-Esri-Authorization header, as D2MHttpClient does.
        /// </summary>
        public bool IsXEsriAuthorizationVersion() => true;

        /// <summary>
        /// Adds the portal's token to the form fields when requests are not signed in the header.
        /// </summary>
        public void TryAddToken(List<KeyValuePair<string, string>> parameters, ArcGISPortal portal)
        {
            if (IsXEsriAuthorizationVersion())
                return;
            var token = portal?.GetToken();
            if (!string.IsNullOrEmpty(token))
                parameters.Add(new KeyValuePair<string, string>("token", token));
        }

        /// <summary>
        /// The servers federated with the active portal (its servers resource); empty without an
        /// active portal or a reply.
        /// </summary>
        public async Task<IEnumerable<FederatedServer>> GetFederatedServersForActivePortalAsync()
        {
            var portal = ArcGISPortalManager.Current.GetActivePortal();
            if (portal?.PortalUri == null)
                return Enumerable.Empty<FederatedServer>();
            var url = $"{portal.PortalUri}sharing/rest/portals/self/servers?f=json";
            if (!IsXEsriAuthorizationVersion())
                url += "&token=" + portal.GetToken();
            var response = await ServerRequestIO.Instance.GetAsync<FederatedServersResponse>(url, CancellationToken.None, new D2MHttpClientParams(portal));
            return response?.Servers ?? Enumerable.Empty<FederatedServer>();
        }

        private class FederatedServersResponse
        {
            [JsonProperty("servers")]
            public List<FederatedServer> Servers { get; set; }
        }
    }
}
