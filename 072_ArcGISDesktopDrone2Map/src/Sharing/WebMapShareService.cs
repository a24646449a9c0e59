/*
 * Publishes a web map as a portal text item. The layers of each service already published for it
 * are loaded in turn and put into a JSON definition. That definition is added as an item together
 * with its title, description, summary, tags and folder. The item type, failure message, service
 * list and definition are virtual, so a subclass can publish another item kind through the same
 * flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Sharing
{
    /// <summary>
    /// Publishes a web map item whose operational layers are the layers of the services its
    /// children published; nothing is uploaded, the map's definition is the item's text.
    /// </summary>
    internal class WebMapShareService : ShareServiceBase
    {
        private static readonly Lazy<WebMapShareService> _instance = new Lazy<WebMapShareService>(() => new WebMapShareService());

        public static WebMapShareService Instance => _instance.Value;

        /// <summary>
        /// The constructor is protected rather than private, so subclasses can derive from this
        /// service.
        /// </summary>
        protected WebMapShareService()
        {
        }

        /// <summary>
        /// The portal item type that is added.
        /// </summary>
        protected virtual string ItemTypeName => "Web Map";

        protected virtual string CouldNotCreateItemMessage => Properties.Sharing.CouldNotCreateWebMap;

        /// <summary>
        /// The services published for the item's layers.
        /// </summary>
        protected virtual IEnumerable<WebMapServiceItem> GetOperationalServiceItems(IShareItemParameters parameters)
        {
            // Parameters of another type, or null, give no service items, and the item is then
            // added with no layers.
            return (parameters as WebMapShareItemParameters)?.OperationalServiceItems ?? Enumerable.Empty<WebMapServiceItem>();
        }

        /// <summary>
        /// The item's definition: its operational layers in the order given, an empty basemap, in
        /// Web Mercator.
        /// </summary>
        internal virtual JObject CreateItemDefinition(IList<WebLayerStub> operationalLayers, IShareItemParameters parameters)
        {
            // Both ids denote Web Mercator: 102100 is the older id and 3857 its latest.
            return new JObject
            {
                ["operationalLayers"] = JArray.FromObject(operationalLayers),
                ["baseMap"] = new JObject
                {
                    ["baseMapLayers"] = new JArray(),
                    ["title"] = "Basemap"
                },
                ["spatialReference"] = new JObject { ["wkid"] = 102100, ["latestWkid"] = 3857 },
                ["version"] = "2.0"
            };
        }

        public override async Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            var response = new PublishServiceResult { IsError = true, ShareItem = shareItem };
            // Null parameters are treated the same as a portal that cannot be found.
            var portal = shareItemParameters == null ? null : ArcGISPortalManager.Current.GetPortal(shareItemParameters.PortalUri);
            if (portal == null)
            {
                response.Message = Properties.Sharing.NoActiveSharingPortal;
                return response;
            }

            try
            {
                var operationalLayers = new List<WebLayerStub>();
                // Loads run one at a time in list order. One service may add several layers, and
                // all are kept in that order.
                foreach (var serviceItem in GetOperationalServiceItems(shareItemParameters))
                {
                    operationalLayers.AddRange(await LoadWebLayersFromItemIdAsync(serviceItem.ShareItemParameters, serviceItem.ItemId));
                }
                // Cancellation is checked once, after all layers are loaded; nothing has been
                // added to the portal yet.
                if (token.IsCancellationRequested)
                {
                    response.WasCancelled = true;
                    response.Message = Properties.Sharing.JobWasCancelled;
                    return response;
                }

                // A null part prints as empty and Trim drops the spare space: Title Survey with an
                // empty Label gives Survey.
                var title = $"{shareItemParameters.Title} {shareItemParameters.Label}".Trim();
                await OnBeforePublishAsync(title);
                // An empty description or summary falls back to the title. Tags are joined by
                // commas, so drone and ortho give drone,ortho.
                var itemDetails = new D2MSharingInfo
                {
                    ItemType = shareItemParameters.UploadType,
                    FolderId = shareItemParameters.Folder?.ID ?? string.Empty,
                    Description = string.IsNullOrWhiteSpace(shareItemParameters.Description) ? title : shareItemParameters.Description,
                    Summary = string.IsNullOrWhiteSpace(shareItemParameters.Summary) ? title : shareItemParameters.Summary,
                    Tags = string.Join(",", shareItemParameters.Tags),
                    Title = title
                };
                // Formatting.None writes the definition as compact JSON text.
                string text = CreateItemDefinition(operationalLayers, shareItemParameters).ToString(Formatting.None);
                var addItemResponse = await ServerRequestIO.Instance.AddPortalTextItemAsync(portal, itemDetails, ItemTypeName, text);
                // Runs whether or not the item was added, though an exception thrown before it
                // skips it.
                await OnAfterPublishAsync();
                if (!string.IsNullOrWhiteSpace(addItemResponse?.ItemId))
                {
                    response.IsError = false;
                    response.Message = Properties.Sharing.SharingComplete;
                    response.ItemId = addItemResponse.ItemId;
                    // The portal URI and the item page path are joined with no separator added.
                    response.ItemUrl = $"{portal.PortalUri}home/item.html?id={addItemResponse.ItemId}";
                    response.PortalItemName = title;
                    return response;
                }
                // Only a missing item id leads here. Its errors are logged and the general failure
                // message follows.
                LogErrorMessages(addItemResponse?.Error);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }

            // Reached after a failed add or any exception.
            response.Message = CouldNotCreateItemMessage;
            return response;
        }
    }
}
