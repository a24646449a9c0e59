using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Server
{
    /// <summary>
    /// The requests the sharing code sends to the signed-in user's portal content (REST, form posts, JSON replies).
    /// Call it off the UI thread: the portal's user name and token are read here.
    /// </summary>
    internal partial class ServerRequestIO
    {
        private static readonly HttpClient _client = new HttpClient();

        public static ServerRequestIO Instance { get; } = new ServerRequestIO();

        /// <summary>
        /// Creates a folder with the given title in the signed-in user's content.
        /// </summary>
        public async Task<CreateFolderResponse> CreateFolder(ArcGISPortal portal, string title)
        {
            var url = $"{portal.PortalUri}sharing/rest/content/users/{portal.GetSignOnUsername()}/createFolder";
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("title", title)
            };
            var token = portal.GetToken();
            if (!string.IsNullOrEmpty(token))
                parameters.Add(new KeyValuePair<string, string>("token", token));
            using var response = await _client.PostAsync(url, new FormUrlEncodedContent(parameters));
            return JsonConvert.DeserializeObject<CreateFolderResponse>(await response.Content.ReadAsStringAsync());
        }
    }
}
