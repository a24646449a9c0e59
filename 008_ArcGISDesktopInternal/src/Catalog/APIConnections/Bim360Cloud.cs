using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog.BimCloudConnections;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums;
using ArcGIS.Desktop.Internal.ForgeConnectionServiceContract;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    /// <summary>
    /// The BIM 360 cloud: signs in through the cloud's sign-in page (the code that its callback
    /// carries is traded for a token by the connection service, which keeps the refresh token for the
    /// next session) and reads hubs, folders, items and thumbnails through the connection service.
    /// </summary>
    public class Bim360Cloud : BimCloud
    {
        /// <summary>The address the sign-in page sends its code to; the sign-in view watches for it.</summary>
        internal const string CallbackUrl = "http://localhost:3000/api/forge/callback/oauth";

        private const string AuthorizeUrl = "https://developer.api.autodesk.com/authentication/v2/authorize";

        private static Bim360Cloud _instance;
        private readonly ConcurrentDictionary<string, B360Region> _hubRegions = new ConcurrentDictionary<string, B360Region>();
        private bool _isSignedIn;

        private Bim360Cloud()
        {
        }

        internal static Bim360Cloud Instance => _instance ??= new Bim360Cloud();

        private static IForgeConnectionService Service => BimConnectionModule.ForgeConnectionService;

        /// <summary>The sign-in page: a code is asked for, to be sent to the callback address, for reading and writing data.</summary>
        internal static string SignInAddress =>
            $"{AuthorizeUrl}?response_type=code&redirect_uri={Uri.EscapeDataString(CallbackUrl)}&scope={Uri.EscapeDataString("data:read data:write data:create")}";

        public override bool IsSignedIn => _isSignedIn;

        /// <summary>
        /// Signed in already, or with the refresh token kept from an earlier session, or else through
        /// the sign-in page. False when the user closes the page or the service refuses.
        /// </summary>
        public override async Task<bool> SignInAsync()
        {
            if (_isSignedIn)
                return true;
            if (Service == null)
                return false;
            if (await Task.Run(RefreshStoredToken))
                return true;
            bool? result = null;
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var viewModel = new Bim360OAuthViewModel(this, SignInAddress);
                var view = new Bim360OAuthView { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow };
                // The page closes once the code of its callback was traded (or refused).
                viewModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Bim360OAuthViewModel.DialogResult) && view.IsVisible)
                        view.DialogResult = viewModel.DialogResult;
                };
                view.ShowDialog();
                result = viewModel.DialogResult;
            });
            return result == true && _isSignedIn;
        }

        /// <summary>The cloud signs in through its own page only; the name and password are not used.</summary>
        public override Task<bool> SignInAsync(string userName, string password) => SignInAsync();

        /// <summary>The hubs the signed-in user reaches; none when not signed in.</summary>
        public override IEnumerable<Item> GetItems()
        {
            if (!_isSignedIn || Service == null)
                yield break;
            var paramInfo = new HttpParamInfo();
            Service.GetHubList(ref paramInfo, out string json, out int statusCode, out _);
            if (statusCode != 200 || string.IsNullOrWhiteSpace(json))
                yield break;
            var hubs = AutodeskHubsListResponse.FromJson(json);
            foreach (var datum in hubs?.Data ?? Array.Empty<Datum>())
            {
                RecordRegion(datum);
                var hub = Bim360ItemFactory.CreateModel(Bim360ItemType.Hub, datum, string.Empty, this);
                if (hub != null)
                    yield return hub;
            }
        }

        public override void SignOut()
        {
            _isSignedIn = false;
            Service?.SetToken(string.Empty);
            Service?.ClearCredentials();
        }

        /// <summary>Trades the sign-in page's code for a token; the refresh token is kept with the code.</summary>
        internal Task<bool> SetAuthCodeAsync(string authCode)
        {
            return Task.Run(() =>
            {
                if (Service == null || string.IsNullOrEmpty(authCode))
                    return false;
                var paramInfo = new HttpParamInfo();
                string payload = $"grant_type=authorization_code&code={Uri.EscapeDataString(authCode)}&redirect_uri={Uri.EscapeDataString(CallbackUrl)}";
                Service.GetToken(ref paramInfo, payload, out string response, out int statusCode, out _);
                return statusCode == 200 && TakeToken(response, authCode);
            });
        }

        /// <summary>The top folders of a project of a hub; null when the service answers with an error.</summary>
        internal Task<Bim360FolderListResponse> GetTopFolders(string hubId, string projectId)
        {
            return Task.Run(() =>
            {
                var paramInfo = new HttpParamInfo();
                Service.GetTopFolders(ref paramInfo, hubId, projectId, out string json, out int statusCode, out _);
                return statusCode == 200 && !string.IsNullOrWhiteSpace(json) ? Bim360FolderListResponse.FromJson(json) : null;
            });
        }

        /// <summary>Every entry of a folder, page after page; null when the first page can't be read.</summary>
        internal Task<List<Datum>> GetFolderContents(string projectId, string folderId)
        {
            return Task.Run(() =>
            {
                var httpInfo = new HttpParamInfo();
                var paramInfo = httpInfo;
                Service.GetFolderContents(ref paramInfo, projectId, folderId, out string json, out int statusCode, out _);
                if (statusCode != 200 || string.IsNullOrWhiteSpace(json))
                    return null;
                var contents = new List<Datum>();
                while (statusCode == 200 && !string.IsNullOrWhiteSpace(json))
                {
                    var page = Bim360FolderContentListResponse.FromJson(json);
                    if (page?.Data != null)
                        contents.AddRange(page.Data);
                    string nextLink = page?.GetNextLink();
                    if (string.IsNullOrWhiteSpace(nextLink))
                        break;
                    paramInfo = httpInfo;
                    Service.FetchNextGroup(ref paramInfo, nextLink, out json, out statusCode, out _);
                }
                return contents;
            });
        }

        /// <summary>An item's metadata (its versions, storage and thumbnail); null when the service answers with an error.</summary>
        internal Task<Bim360ItemMetadataResponse> GetItemMetadata(string projectId, string itemId)
        {
            return Task.Run(() =>
            {
                if (Service == null)
                    return null;
                var paramInfo = new HttpParamInfo();
                Service.GetItemMetadata(ref paramInfo, projectId, itemId, out string json, out int statusCode, out _);
                return statusCode == 200 && !string.IsNullOrWhiteSpace(json)
                    ? Newtonsoft.Json.JsonConvert.DeserializeObject<Bim360ItemMetadataResponse>(json, ForgeJsonConverter.Settings)
                    : null;
            });
        }

        /// <summary>The thumbnail at the address, as the service gives it (base64 text); empty when it can't be had.</summary>
        internal Task<string> DownloadThumbnail(string thumbnailUrl)
        {
            return Task.Run(() =>
            {
                if (Service == null || string.IsNullOrEmpty(thumbnailUrl))
                    return string.Empty;
                var paramInfo = new HttpParamInfo();
                Service.GetThumbnail(ref paramInfo, thumbnailUrl, out string response, out int statusCode, out _);
                return statusCode == 200 ? response ?? string.Empty : string.Empty;
            });
        }

        /// <summary>The region a hub keeps its data in, as the hub list told it; the US when the hub is not known.</summary>
        internal B360Region GetRegion(string hubId) =>
            hubId != null && _hubRegions.TryGetValue(hubId, out var region) ? region : B360Region.US;

        private void RecordRegion(Datum hub)
        {
            if (hub?.Id != null && Enum.TryParse(hub.Attributes?.Region, true, out B360Region region))
                _hubRegions[hub.Id] = region;
        }

        /// <summary>Signs in again with the refresh token of an earlier session, if one is kept.</summary>
        private bool RefreshStoredToken()
        {
            Service.RetrieveCredentials(out string authCode, out string refreshToken);
            if (string.IsNullOrEmpty(refreshToken))
                return false;
            var paramInfo = new HttpParamInfo();
            Service.RefreshToken(ref paramInfo, $"grant_type=refresh_token&refresh_token={Uri.EscapeDataString(refreshToken)}", out string response, out int statusCode, out _);
            return statusCode == 200 && TakeToken(response, authCode);
        }

        /// <summary>Hands the token of the service's answer on to the service and keeps its refresh token.</summary>
        private bool TakeToken(string response, string authCode)
        {
            if (string.IsNullOrWhiteSpace(response))
                return false;
            var answer = JObject.Parse(response);
            string accessToken = (string)answer["access_token"];
            if (string.IsNullOrEmpty(accessToken))
                return false;
            Service.SetToken(accessToken);
            Service.PersistCredentials(authCode ?? string.Empty, (string)answer["refresh_token"] ?? string.Empty);
            _isSignedIn = true;
            return true;
        }
    }
}
