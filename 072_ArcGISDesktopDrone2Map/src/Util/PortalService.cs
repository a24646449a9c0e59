using System.Collections.Generic;
using ArcGIS.Desktop.Core;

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
    }
}
