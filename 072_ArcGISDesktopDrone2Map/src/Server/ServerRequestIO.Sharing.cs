/*
 * Builds portal sharing REST requests: it reads JSON with GET, adds items as uploaded files or as
 * text, and publishes an added item as a service. Each request builds its URL from the portal URI
 * and the signed-on user name, sends "f=json" with its parameters, lets PortalService add a token,
 * then calls a D2MHttpClient created for the portal, which is disposed when the method ends.
 * PublishServiceAsync takes an item id, such as the ItemId of an AddItemResponse.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ShareOnline;

namespace ArcGIS.Desktop.Drone2Map.Server
{
    internal partial class ServerRequestIO
    {
        /// <summary>
        /// Reads a JSON reply of a GET request signed for the portal.
        /// </summary>
        public async Task<T> GetAsync<T>(string url, CancellationToken token, D2MHttpClientParams clientParams) where T : class
        {
            // Cancellation is checked only before the request starts. The token is not passed to
            // the client call, so a request that has started runs to completion.
            token.ThrowIfCancellationRequested();
            using var client = D2MHttpClient.Create(clientParams);
            return await client.GetAsync<T>(url);
        }

        /// <summary>
        /// Adds a file to the signed-in user's content (in the folder given, if any) as an item of the upload type.
        /// </summary>
        public async Task<AddItemResponse> AddPortalItemAsync(ArcGISPortal portal, D2MSharingInfo itemDetails, CancellationToken token, UploaderStatusHandler statusHandler)
        {
            // An empty or whitespace folder id puts the item in the user's root content. Otherwise
            // the id and a slash become a path segment, so "abc" gives
            // ".../users/{user}/abc/addItem".
            var folder = string.IsNullOrWhiteSpace(itemDetails.FolderId) ? string.Empty : itemDetails.FolderId + "/";
            var url = $"{portal.PortalUri}sharing/rest/content/users/{portal.GetSignOnUsername()}/{folder}addItem";
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("type", GetItemTypeName(itemDetails.ItemType)),
                new KeyValuePair<string, string>("title", itemDetails.Title ?? string.Empty),
                new KeyValuePair<string, string>("tags", itemDetails.Tags ?? string.Empty),
                new KeyValuePair<string, string>("snippet", itemDetails.Summary ?? string.Empty),
                new KeyValuePair<string, string>("description", itemDetails.Description ?? string.Empty)
            };
            // The parameter list is turned into form fields only after this call, so anything
            // TryAddToken adds is sent along with the other fields.
            PortalService.Instance.TryAddToken(parameters, portal);

            // Multipart content is used because the request carries the file's bytes next to the
            // string fields.
            using var content = new MultipartFormDataContent();
            foreach (var parameter in parameters)
                content.Add(new StringContent(parameter.Value), parameter.Key);
            // The stream stays open until the method ends, after the post has read it, and it is
            // then disposed.
            using var file = File.OpenRead(itemDetails.ItemPath);
            content.Add(new StreamContent(file), "file", Path.GetFileName(itemDetails.ItemPath));

            token.ThrowIfCancellationRequested();
            using var client = D2MHttpClient.Create(new D2MHttpClientParams(portal));
            var response = await client.PostAsync<AddItemResponse>(url, content);
            // Progress is reported once, after the post, as file length out of file length. A
            // handler sees no partial progress, and a null handler is skipped.
            statusHandler?.OnProgress(file.Length, file.Length);
            return response;
        }

        /// <summary>
        /// Publishes an uploaded item of the given file type as a service.
        /// </summary>
        /// <summary>
        /// Adds an item whose content is the text given (a web map or web scene definition).
        /// </summary>
        public async Task<AddItemResponse> AddPortalTextItemAsync(ArcGISPortal portal, D2MSharingInfo itemDetails, string typeName, string text)
        {
            // Same URL rules as the file upload, but no file is sent, so the fields are posted
            // URL-encoded. A null text is sent as an empty value.
            var folder = string.IsNullOrWhiteSpace(itemDetails.FolderId) ? string.Empty : itemDetails.FolderId + "/";
            var url = $"{portal.PortalUri}sharing/rest/content/users/{portal.GetSignOnUsername()}/{folder}addItem";
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("type", typeName),
                new KeyValuePair<string, string>("title", itemDetails.Title ?? string.Empty),
                new KeyValuePair<string, string>("tags", itemDetails.Tags ?? string.Empty),
                new KeyValuePair<string, string>("snippet", itemDetails.Summary ?? string.Empty),
                new KeyValuePair<string, string>("description", itemDetails.Description ?? string.Empty),
                new KeyValuePair<string, string>("text", text ?? string.Empty)
            };
            PortalService.Instance.TryAddToken(parameters, portal);

            using var client = D2MHttpClient.Create(new D2MHttpClientParams(portal));
            return await client.PostAsync<AddItemResponse>(url, new FormUrlEncodedContent(parameters));
        }

        public async Task<PublishServiceServerResponse> PublishServiceAsync(ArcGISPortal portal, string itemId, string fileType,
            IShareItemParameters shareParams, Dictionary<string, string> publishParams)
        {
            // The publish URL has no folder segment, whatever folder the item was added to.
            var url = $"{portal.PortalUri}sharing/rest/content/users/{portal.GetSignOnUsername()}/publish";
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("f", "json"),
                new KeyValuePair<string, string>("itemID", itemId),
                new KeyValuePair<string, string>("filetype", fileType)
            };
            // Caller parameters follow the three fixed fields. A list allows repeated keys, so a
            // key such as "filetype" given here is sent twice.
            if (publishParams != null)
                parameters.AddRange(publishParams);
            PortalService.Instance.TryAddToken(parameters, portal);

            // The response body is deserialized into PublishServiceServerResponse, whose Services
            // list supplies ServiceItemUrl.
            using var client = D2MHttpClient.Create(new D2MHttpClientParams(portal));
            return await client.PostAsync<PublishServiceServerResponse>(url, new FormUrlEncodedContent(parameters));
        }

        /// <summary>
        /// The portal's item type for an upload type.
        /// </summary>
        private static string GetItemTypeName(D2MUploadItemType itemType) => itemType switch
        {
            D2MUploadItemType.FileGeodatabase => "File Geodatabase",
            D2MUploadItemType.ScenePackage => "Scene Package",
            D2MUploadItemType.TilePackage => "Tile Package",
            D2MUploadItemType.ImageCollection => "Image Collection",
            D2MUploadItemType.CodeSample => "Code Sample",
            D2MUploadItemType.GaussianSplats => "3D Tiles Package",
            _ => string.Empty
        };
    }
}
