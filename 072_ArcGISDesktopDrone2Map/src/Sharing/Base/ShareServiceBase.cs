/*
 * Provides shared plumbing for services that publish drone products to an ArcGIS portal. It covers
 * pre-flight checks (signed-in user role, per-job portal state, free service names, publish
 * arguments) and portal REST and search calls (moving items, probing read-only state, finding
 * items by service URL, loading web layers). It also wraps the staging and upload geoprocessing
 * tools, polls server jobs until they reach a terminal state, uploads files as items, and shares
 * published items with groups. Derived classes supply PublishAsync, can run these protected
 * helpers, and can override HandlePublishResponseAsync and its OnItemPublished hook. Project
 * logging and geoprocessing both go through the current project cast to LoggingAndGpSupport, so
 * with no such project, log calls do nothing and GP helpers return null or false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Json;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Drone2Map.Server.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using GISClient;
using MimeTypes;
using Newtonsoft.Json;
using ServiceContracts;
using ShareOnline;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// Implements IShareService; the only abstract member is PublishAsync, and every other member
    /// is either concrete or virtual with a default.
    /// </summary>
    internal abstract class ShareServiceBase : IShareService
    {
        /// <summary>
        /// Wait time between pinging server to see if the service can be published
        /// </summary>
        private const int _servicePublishWaitSleep = 10000;

        /// <summary>
        /// Roles that can publish hosted services
        /// </summary>
        private readonly IList<string> RolesThatCanPublish = new List<string>(2)
        {
            "org_publisher",
            "org_admin"
        };

        #region Abstract Methods

        /// <summary>
        /// Publish item as a service
        /// </summary>
        /// <param name="shareItem">the item to publish</param>
        /// <param name="shareItemParameters">the item's contents</param>
        /// <param name="token">cancellation token</param>
        /// <returns></returns>
        public abstract Task<PublishServiceResult> PublishAsync(IShareItem shareItem, IShareItemParameters shareItemParameters, CancellationToken token);

        #endregion

        /// <summary>
        /// Probes the signed-in user's content endpoint and returns true only when the JSON error
        /// carries message code "GWM_0021". A null portal, a null response, any other code or any
        /// exception all yield false, so a failed probe never blocks sharing on its own.
        /// CanShareServicesAsync maps true to the EnterpriseIsReadOnly message.
        /// </summary>
        private async Task<bool> IsPortalReadOnlyAsync(ArcGISPortal portal)
        {
            if (portal == null)
            {
                return false;
            }

            try
            {
                // PortalUri is joined directly to "sharing/rest/...", so this form needs PortalUri
                // to end in '/'. The result is then
                // <PortalUri>sharing/rest/content/users/<username>.
                string url = $"{portal.PortalUri}sharing/rest/content/users/{portal.GetSignOnUsername()}";

                var parameters = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("f", "json")
                };
                // Token handling is left to PortalService before the form content is built,
                // because FormUrlEncodedContent encodes the list when it is constructed, and later
                // additions would not be sent.
                PortalService.Instance.TryAddToken(parameters, portal);
                var content = new FormUrlEncodedContent(parameters);
                var clientParams = new D2MHttpClientParams(portal);
                // The using declaration disposes the client when the method exits, after the
                // awaited post has finished.
                using var client = D2MHttpClient.Create(clientParams);
                var response = await client.PostAsync<GenericJsonResponse>(url, content);
                // Null-conditional access keeps a missing response or missing error object on the
                // false path instead of throwing.
                if (response?.Error?.MessageCode == "GWM_0021")
                {
                    return true;
                }
            }
            catch
            {
                // ignore
            }

            return false;
        }


        /// <summary>
        /// Logs error message/details as ArcGIS Messages
        /// </summary>
        /// <param name="errorResponse"></param>
        protected void LogErrorMessages(ErrorResponse errorResponse)
        {
            // A null response logs nothing. The top-level message is logged only when it is not
            // blank, but every detail string is logged as its own Error entry, blank or not.
            if (errorResponse != null)
            {
                if (!string.IsNullOrWhiteSpace(errorResponse.Message))
                {
                    LogToProject(errorResponse.Message, MessageType.Error);
                }
                if (errorResponse.Details != null)
                {
                    foreach (string err in errorResponse.Details)
                    {
                        LogToProject(err, MessageType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the response received from hosting a service for server side errors
        /// </summary>
        /// <param name="response"></param>
        protected Task<bool> CheckPublishServiceResponseForErrorAsync(PublishServiceServerResponse response)
        {
            // A true result means "has an error". A null response counts as an error without
            // logging anything, while a response with Error set logs its messages first. The work
            // is synchronous and only wrapped in a completed task.
            if (response == null)
                return Task.FromResult(true);
            if (response.Error != null)
            {
                LogErrorMessages(response.Error);
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }



        /// <summary>
        /// Posts to the item's move endpoint with the target folder id. It returns true only when a
        /// non-null response has a blank error MessageCode. A null portal returns false without
        /// logging, blank ids are logged, and exceptions or a null response also end in false.
        /// </summary>
        protected async Task<bool> MovePortalItemAsync(ArcGISPortal portal, string itemId, string folderId)
        {
            string error = string.Empty;
            if (portal == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(itemId) || string.IsNullOrWhiteSpace(folderId))
            {
                // itemId is checked first, so when both ids are blank only the item message is
                // reported.
                error = string.IsNullOrWhiteSpace(itemId)
                    ? "Cannot share item. Item id is null."
                    : "Cannot share item. Folder id is null.";
                LogToProject(error, MessageType.Error);
                Drone2MapLogger.Error(error);
                return false;
            }

            try
            {
                string url = $"{portal.PortalUri}sharing/rest/content/users/{portal.GetSignOnUsername()}/items/{itemId}/move";

                var parameters = new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("f", "json"),
                    new KeyValuePair<string, string>("folder", folderId)
                };
                PortalService.Instance.TryAddToken(parameters, portal);
                var content = new FormUrlEncodedContent(parameters);
                var clientParams = new D2MHttpClientParams(portal);
                using var client = D2MHttpClient.Create(clientParams);
                var moveItemResponse = await client.PostAsync<GenericJsonResponse>(url, content);
                if (moveItemResponse != null)
                {
                    // Only a non-blank MessageCode marks the move as failed; the error text is
                    // used just for the log line.
                    if (!string.IsNullOrWhiteSpace(moveItemResponse.Error?.MessageCode))
                    {
                        error = !string.IsNullOrWhiteSpace(moveItemResponse.Error.Message)
                            ? moveItemResponse.Error.Message
                            : "Could not move item.";
                        // The project log always gets the generic text, while the server's own
                        // message, when present, goes only to Drone2MapLogger.
                        LogToProject("Could not move item.", MessageType.Error);
                        Drone2MapLogger.Error(error);
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex);
            }

            return false;
        }


        /// <summary>
        /// Pages through the signed-in user's items of one type and returns the first whose Url
        /// ends with "&lt;serviceName&gt;/&lt;ServerType&gt;". It returns null for a null portal, a
        /// blank name or no match after the last page.
        /// </summary>
        protected async Task<PortalItem> FindPortalItemFromServiceUrlAsync(ArcGISPortal portal, string serviceName, PortalItemType type)
        {
            if (portal == null || string.IsNullOrWhiteSpace(serviceName))
            {
                return null;
            }

            string urlMatch = string.Empty;
            var queryParams = PortalQueryParameters.CreateForItemsOfTypes(new List<PortalItemType> { type },
                portal.GetSignOnUsername(), "", "");

            //Need the map server url ending for searching
            string urlEnding = "MapServer";
            // Any type other than ImageService or FeatureService falls back to "MapServer".
            if (type == PortalItemType.ImageService)
            {
                urlEnding = "ImageServer";
            }
            else if (type == PortalItemType.FeatureService)
            {
                urlEnding = "FeatureServer";
            }

            // For example, serviceName "Ortho" with PortalItemType.ImageService produces the
            // suffix "Ortho/ImageServer".
            urlEnding = serviceName + "/" + urlEnding;

            //Look through items until we find our matching item
            while (queryParams != null)
            {
                // Each page is awaited in turn, and the loop ends when the portal reports no
                // NextQueryParameters.
                var content = await portal.SearchForContentAsync(queryParams);

                // EndsWith(string) is case-sensitive, so the service name must match the casing in
                // the item URL. Within a page, the first match in result order wins.
                var portalItem =
                    content.Results.FirstOrDefault(x =>
                        x.Url.EndsWith(urlEnding));

                if (portalItem != null)
                {
                    return portalItem;
                }

                queryParams = content.NextQueryParameters;
            }

            return null;
        }

        /// <summary>
        /// Statuses treated as terminal. Because "esriJobCancelling" is included, a job that is
        /// still cancelling counts as finished.
        /// </summary>
        private static IReadOnlyList<string> JobNoLongerExecutingStates = new List<string>()
        {
            "esriJobSucceeded",
            "esriJobFailed",
            "esriJobTimedOut",
            "esriJobCancelling",
            "esriJobCancelled"
        };

        /// <summary>
        /// A null status or a blank JobStatus is treated as not executing, so the poller returns
        /// that status at once instead of waiting. Any status text not in the terminal list counts
        /// as still running.
        /// </summary>
        private bool IsJobStillExecuting(SubmitJobStatus status)
        {
            if (string.IsNullOrWhiteSpace(status?.JobStatus))
            {
                return false;
            }

            return !JobNoLongerExecutingStates.Contains(status.JobStatus);
        }

        /// <summary>
        /// Uploads a GISClient service
        /// </summary>
        protected async Task<UploadServiceResponse> UploadServiceAsync(string serviceDefPath, string serverUrl)
        {
            // A missing definition file returns null, not an UploadServiceResponse, so callers
            // must check for null.
            if (!File.Exists(serviceDefPath))
            {
                return null;
            }
            // Positional arguments for server.UploadServiceDefinition. The "#" entries leave those
            // tool parameters at their defaults, and the keyword values are passed through as
            // given.
            var gpParams = Geoprocessing.MakeValueArray(serviceDefPath, serverUrl, "#", "#",
                "FROM_SERVICE_DEFINITION", "#", "STARTED", "USE_DEFINITION");

            const GPExecuteToolFlags gpExecuteFlags = GPExecuteToolFlags.RefreshProjectItems;
            var tool = new GPToolInfo(Properties.GeoprocessingLabels.UploadingServiceDefinition, "server.UploadServiceDefinition",
                ProjectWorkflowCategory.Sharing, gpParams, gpExecuteFlags);
            var result = await ExecuteGpAsync(tool);
            // The GP result is wrapped even when ExecuteGpAsync returned null because no project
            // is open.
            return new UploadServiceResponse(result);
        }


        /// <summary>
        /// Polls a server job URL until it reaches a terminal state. Returns null when the portal
        /// or URL is missing, on cancellation, or after maxTries polls.
        /// </summary>
        protected async Task<SubmitJobStatus> WaitForJobCompletion(ArcGISPortal portal,
            string jobUrl, CancellationToken token, int maxTries = 5000, string waitMessage = "")
        {
            // This info line is logged before the argument checks, so it appears even when the
            // method returns null immediately.
            LogToProject(Properties.Sharing.WaitingForRasterItemIdOnServer, MessageType.Info);
            if (portal == null || string.IsNullOrWhiteSpace(jobUrl))
            {
                return null;
            }

            bool stillWaiting = true;
            int tries = 0;
            // Each pass either returns a terminal status or counts one try, then sleeps 5 s. With
            // the default maxTries of 5000, polling can last about 5000 × 5 s = 25,000 s, roughly
            // 6.9 hours, plus request time.
            while (stillWaiting && !token.IsCancellationRequested && tries < maxTries)
            {
                try
                {
                    var statusUrl = jobUrl + "?f=json";
                    // The token goes into the query string only when IsXEsriAuthorizationVersion
                    // is false; otherwise the status URL carries no token.
                    if (!PortalService.Instance.IsXEsriAuthorizationVersion())
                    {
                        statusUrl += "&token=" + portal.GetToken();
                    }

                    D2MHttpClientParams clientParams = new D2MHttpClientParams(portal);
                    var status = await ServerRequestIO.Instance.GetAsync<SubmitJobStatus>(statusUrl, token, clientParams);
                    // A null status, for example from an empty reply, also ends polling here and
                    // is returned to the caller.
                    if (!IsJobStillExecuting(status))
                    {
                        return status;
                    }
                    // Polls that throw are counted in the catch block, so repeated exceptions
                    // also end the loop after maxTries.
                    tries++;

                    if (!string.IsNullOrWhiteSpace(waitMessage))
                    {
                        // The optional wait message is republished after every non-terminal poll,
                        // not just once.
                        DroneProjectMessagingEvent.Info(waitMessage, MessagingIconTypeEnum.Publishing, ProjectWorkflowCategory.Sharing);
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex);
                    tries++;
                }

                // Thread.Sleep blocks the current thread and does not watch the token, so a
                // cancellation is noticed only at the next loop check, up to 5 s later.
                Thread.Sleep(5000);
            }
            // Reached on cancellation or when maxTries is used up; callers cannot tell these two
            // cases apart from the null.
            return null;
        }


        protected async Task<bool> StageServiceAsync(string manifestPath, string serverTypes, string outputPath)
        {
            // Only the manifest's existence is checked, and outputPath is passed to
            // server.StageService unchanged.
            if (!File.Exists(manifestPath))
            {
                return false;
            }
            var gpParams = Geoprocessing.MakeValueArray(manifestPath, outputPath);

            const GPExecuteToolFlags gpExecuteFlags = GPExecuteToolFlags.RefreshProjectItems;
            var tool = new GPToolInfo(Properties.GeoprocessingLabels.StagingService, "server.StageService",
                ProjectWorkflowCategory.Sharing, gpParams, gpExecuteFlags);
            var result = await ExecuteGpAsync(tool);
            // A null GP result, which happens when no project is open, maps to false, the same as
            // a failed tool.
            return result?.Success ?? false;
        }


        /// <summary>
        /// Handle publishing response
        /// </summary>
        /// <param name="shareItem"></param>
        /// <param name="parameters"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        protected virtual async Task<PublishServiceResult> HandlePublishResponseAsync(IShareItem shareItem, IShareItemParameters parameters, PublishServiceServerResponse response)
        {
            // The result starts as an error, so only a response with at least one service switches
            // it to success.
            var result = new PublishServiceResult
            {
                IsError = true
            };

            // Only the first service in the response is used. Any further services are ignored.
            var publishedService = response?.Services?.FirstOrDefault();
            if (publishedService != null)
            {
                Drone2MapLogger.Info("Published service");
                result.ShareItem = shareItem;
                result.Message = Properties.Sharing.ServiceSuccessfullyPublished;
                result.IsError = false;
                result.ItemId = publishedService.ServiceItemId;
                result.ItemUrl = response.ServiceItemUrl;
                // Builds the same "{Title} {Label}" text that CreateItemFromFilePathAsync uses as
                // the uploaded item's title.
                result.PortalItemName = $"{parameters.Title} {parameters.Label}";
                // The hook is awaited before the result is returned, so an exception thrown there
                // propagates to the caller instead of producing a result.
                await OnItemPublished(shareItem, parameters, publishedService.ServiceItemId);
            }
            else
            {
                Drone2MapLogger.Debug("There was an error creating service from item");
                // On failure, ShareItem, ItemId and ItemUrl stay unset, and only Message and
                // IsError are meaningful.
                result.Message = Properties.Sharing.ThereWasAnErrorPublishingTheService;
            }

            return result;
        }

        /// <summary>
        /// Called only after a successful publish, with the new service item id. The default does
        /// nothing.
        /// </summary>
        protected virtual Task OnItemPublished(IShareItem shareItem, IShareItemParameters parameters, string itemId)
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Share item with specific sharing groups
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Task<bool> ShareItemAsync(string itemId, IShareItemParameters parameters)
        {
            string error = string.Empty;

            // A blank item id fails before any portal lookup. The project log gets the short text
            // and the logger the detailed one.
            if (string.IsNullOrWhiteSpace(itemId))
            {
                error = "Cannot share item.";
                LogToProject(error, MessageType.Error);
                Drone2MapLogger.Error($"{error} Item id is null.");
                return Task.FromResult(false);
            }

            // Sharing happens when any group is listed or the organization or everyone flag is
            // set. Otherwise the method logs a skip and returns false, so false does not tell
            // "nothing to share" apart from a failure.
            if ((parameters.ShareGroups != null && parameters.ShareGroups.Any()) ||
                (parameters.IsShareWithOrgMode || parameters.IsShareEveryoneMode)
            )
            {
                DroneProjectMessagingEvent.Info(Properties.Sharing.SharingService, MessagingIconTypeEnum.Group, ProjectWorkflowCategory.Sharing);
                // The portal is resolved from the parameters' PortalUri, not from the active
                // portal, and a null result means it is unknown or not signed in.
                var portal = ArcGISPortalManager.Current.GetPortal(parameters.PortalUri);
                if (portal == null)
                {
                    error = "Cannot share item. Portal is no longer accessible or is not signed in.";
                    LogToProject(error, MessageType.Error);
                    Drone2MapLogger.Error(error);
                    return Task.FromResult(false);
                }

                error = "Setting up service";
                LogToProject(error);
                Drone2MapLogger.Info(error);

                try
                {
                    // Groups are joined with commas, for example ["a","b"] gives "a,b". Null
                    // groups give an empty string.
                    var groupsString = string.Join(",", parameters.ShareGroups?.ToList() ?? Enumerable.Empty<string>());

                    Drone2MapLogger.Debug($"Share with everyone: {parameters.IsShareEveryoneMode}");
                    Drone2MapLogger.Debug($"Share with organization: {parameters.IsShareWithOrgMode}");
                    Drone2MapLogger.Debug($"Share groups: {groupsString}");

                    // The native call is synchronous, and the method reports true as soon as it
                    // returns without throwing.
                    Drone2MapModule.Instance.D2MService.Drone2MapNativeService.ShareServiceItem(parameters.IsShareWithOrgMode,
                        parameters.IsShareEveryoneMode, groupsString, itemId, parameters.PortalUri.ToString(), portal.GetSignOnUsername());
                    return Task.FromResult(true);
                }
                catch (Exception ex)
                {
                    error = "An error occurred when trying to share the service.";
                    // The project log records this at Info level, while the error and the
                    // exception go to Drone2MapLogger.
                    LogToProject(error, MessageType.Info);
                    Drone2MapLogger.Error(error);
                    Drone2MapLogger.Error(ex);
                }
            }
            else
            {
                error = "No sharing... skipping.";
                Drone2MapLogger.Info(error);
            }

            return Task.FromResult(false);
        }


        /// <summary>
        /// Gets the service name for the item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string GetServiceName(IShareItem item, IShareItemParameters parameters)
        {
            // Null parameters or a null Title fall back to "Share", and a null item or Label falls
            // back to "Product". Here the label comes from the item, not from parameters.Label.
            string title = parameters?.Title ?? "Share";
            string label = item?.Label ?? "Product";
            string name = title + "_" + label;

            // For example, Title "Site A" and Label "Ortho" give "Site A_Ortho" before
            // ValidateServiceName adjusts it. CanShareServicesAsync treats a blank result as an
            // error.
            return SharingUtils.Instance.ValidateServiceName(name, true);
        }


        /// <summary>
        /// Runs one tool through the current project. Its execute flags come from the GPToolInfo. A
        /// null tool or the lack of a LoggingAndGpSupport project returns null.
        /// </summary>
        protected async Task<GeoprocessingResponse> ExecuteGpAsync(GPToolInfo tool)
        {
            if (tool == null) return null;


            var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject as LoggingAndGpSupport;
            if (project != null)
            {
                var response = await project.ExecuteGPToolAsync(tool);
                return response;
            }

            Drone2MapLogger.Error("No project to run geoprocessing against");
            return null;
        }

        /// <summary>
        /// Runs the batch with RefreshProjectItems and returns the project's combined outcome. A
        /// null or empty list reaches the same "No project" log line and returns false.
        /// </summary>
        protected async Task<bool> ExecuteGpAsync(IList<GPToolInfo> tools)
        {
            if (tools != null && tools.Any())
            {
                var project = Drone2MapModule.Instance.D2MService.CurrentD2MProject as LoggingAndGpSupport;
                if (project != null)
                {
                    const GPExecuteToolFlags gpExecuteFlags = GPExecuteToolFlags.RefreshProjectItems;
                    var response = await project.ExecuteGPToolsAsync(tools, gpExecuteFlags);
                    return response;
                }
            }

            Drone2MapLogger.Error("No project to run geoprocessing against");
            return false;
        }


        /// <summary>
        /// JSON shape for a service entry. The serialized names differ in casing ("serviceurl"
        /// versus "encodedServiceURL"), so the attributes, not the field names, decide the mapping.
        /// </summary>
        internal class ServiceStub
        {
            [JsonProperty(PropertyName = "type")]
            public string Type;

            [JsonProperty(PropertyName = "serviceurl")]
            public string ServiceUrl;

            [JsonProperty(PropertyName = "serviceItemId")]
            public string ServiceItemId;

            [JsonProperty(PropertyName = "encodedServiceURL")]
            public string EncodedServiceUrl;

        }


        /// <summary>
        /// Returns the ItemUri text of the item with the given id. Missing inputs or a signed-out
        /// portal return an empty string, but a search with no hit returns null, so callers should
        /// check for both.
        /// </summary>
        public async Task<string> LoadServiceUrlFromPortalItemAsync(ArcGISPortal portal, string itemId)
        {
            if (portal == null || string.IsNullOrWhiteSpace(itemId))
            {
                return string.Empty;
            }

            bool isSignedOn = false;
            // IsSignedOn runs inside QueuedTask.Run, and its value is copied to a captured local
            // that is read after the await.
            await QueuedTask.Run(() =>
            {
                isSignedOn = portal.IsSignedOn();
            });

            if (!isSignedOn)
            {
                return string.Empty;
            }

            //Find item url
            var queryParams = PortalQueryParameters.CreateForItemsWithId(itemId);
            var featureContent = await portal.SearchForContentAsync(queryParams);
            return featureContent?.Results?.FirstOrDefault()?.ItemUri?.ToString();
        }


        /// <summary>
        /// Checks each job in order and stops at the first failure, returning false with a
        /// user-facing message. The log entries carry more detail. Success needs every job to pass
        /// the portal, sign-in, read-only and service-name checks.
        /// </summary>
        public virtual async Task<Tuple<bool, string>> CanShareServicesAsync(IList<SharingJob> sharingJobs)
        {
            string error = string.Empty;

            // A null or empty job list is rejected with the generic Unknown message.
            if (sharingJobs == null || !sharingJobs.Any())
            {
                error = "There are no sharing jobs";
                LogToProject(error, MessageType.Error);
                Drone2MapLogger.Error(error);
                return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Strings.Unknown);
            }

            foreach (var job in sharingJobs)
            {
                if (job?.ShareItemParameters == null)
                {
                    return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.AnUnknownSharingErrorOccurred);
                }
                ArcGISPortal portal = ArcGISPortalManager.Current.GetPortal(job.ShareItemParameters.PortalUri);
                if (portal?.PortalUri == null)
                {
                    error = "Portal is inaccessible";
                    Drone2MapLogger.Error(error);
                    LogToProject(error, MessageType.Error);
                    return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.NoActiveSharingPortal);
                }

                string signOnUser = portal.GetSignOnUsername();
                if (string.IsNullOrWhiteSpace(signOnUser))
                {
                    error = "Not signed into portal";
                    LogToProject(error, MessageType.Error);
                    Drone2MapLogger.Error(error);
                    return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.NotSignedIntoSharingPortal);
                }

                var info = await portal.GetPortalInfoAsync();
                // The read-only probe runs only when the portal info reports IsPortal. Otherwise
                // the probe is skipped.
                if (info != null && info.IsPortal)
                {
                    bool readOnly = await IsPortalReadOnlyAsync(portal);
                    if (readOnly)
                    {
                        return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.EnterpriseIsReadOnly);
                    }
                }

                string serviceName = string.Empty;
                if (job != null)
                {
                    serviceName = GetServiceName(job.ShareItem, job.ShareItemParameters);
                }
                if (string.IsNullOrWhiteSpace(serviceName))
                {
                    error = "Service name is empty";
                    LogToProject(error, MessageType.Error);
                    Drone2MapLogger.Error(error);
                    return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Strings.Unknown);
                }

                // The portal root URI is passed as the sharing server URL for the availability
                // check, along with the job's service type.
                string serviceUrl = portal.PortalUri.ToString();
                var serviceInfo = new ServiceAvailableInfo()
                {
                    ServiceName = serviceName,
                    SharingServerURL = serviceUrl,
                    UserName = portal.GetSignOnUsername(),
                    ServerType = job.ShareItemParameters.ServiceType
                };

                try
                {
                    // The native availability check can throw. That case is logged and reported as
                    // an unknown sharing error, not as a name clash.
                    if (!Drone2MapModule.Instance.D2MService.Drone2MapNativeService.IsServiceNameAvailable(serviceInfo))
                    {
                        error = "Service name:" + serviceName + " already exists";
                        LogToProject(error, MessageType.Error);
                        Drone2MapLogger.Error(error + " on portal: " + serviceUrl);
                        return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.ServiceNameExistsChooseAnotherName);
                    }
                }
                catch (Exception e)
                {
                    Drone2MapLogger.Error("An error occurred checking for service name availability");
                    Drone2MapLogger.Error(e);
                    return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.AnUnknownSharingErrorOccurred);
                }
            }

            return new Tuple<bool, string>(true, string.Empty);
        }



        /// <summary>
        /// Create IItem for filepath
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="parameters"></param>
        /// <param name="client"></param>
        /// <param name="token">cancellation token</param>
        /// <returns></returns>
        protected async Task<AddItemResponse> CreateItemFromFilePathAsync(
            string filePath,
            IShareItemParameters parameters,
            CancellationToken token,
            D2MHttpClient client = null)
        {
            // Null parameters return an empty AddItemResponse rather than null, and no progress or
            // messaging event is raised.
            if (parameters == null)
            {
                return new AddItemResponse();
            }

            DroneProjectMessagingEvent.Info(
                $"{Properties.Sharing.UploadingProduct} {parameters.Label}",
                MessagingIconTypeEnum.Uploading,
                ProjectWorkflowCategory.Sharing);

            Drone2MapLogger.Info($"Creating share item");

            try
            {
                var portal = ArcGISPortalManager.Current.GetPortal(parameters.PortalUri);
                if (portal != null)
                {
                    // Metadata rules: a blank Description or Summary falls back to Label, tags are
                    // comma-joined, a missing folder id becomes "", and Title is "{Title}
                    // {Label}", for example "Site A Ortho".
                    var itemDetails = new D2MSharingInfo()
                    {
                        ItemPath = filePath,
                        ItemType = parameters.UploadType,
                        FolderId = string.IsNullOrWhiteSpace(parameters.Folder?.ID)
                            ? string.Empty
                            : parameters.Folder.ID,
                        Description =
                            string.IsNullOrWhiteSpace(parameters.Description) ? parameters.Label : parameters.Description,
                        Summary = string.IsNullOrWhiteSpace(parameters.Summary)
                            ? parameters.Label
                            : parameters.Summary,
                        Tags = parameters.Tags != null && parameters.Tags.Any()
                            ? string.Join(",", parameters.Tags)
                            : "",
                        Title = $"{parameters.Title} {parameters.Label}"
                    };

                    // Created per upload and tied to the file path; it receives progress from
                    // AddPortalItemAsync.
                    var uploaderStatusHandler = new UploaderStatusHandler(filePath);
                    // The upload is awaited, so exceptions raised during the upload are caught
                    // here, and the finally block resets progress after the upload finishes.
                    return await ServerRequestIO.Instance.AddPortalItemAsync(portal, itemDetails, token, uploaderStatusHandler);
                }
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error($"Item could not be published {e}");
            }
            finally
            {
                // Progress is reset to 0 on every exit path, including a null portal and a failed
                // upload.
                DroneProcessingProgressChangedEvent.Publish(0);
            }

            // Reached when the portal cannot be resolved or the upload threw; callers get an empty
            // response, not null.
            return new AddItemResponse();
        }




        /// <summary>
        /// Logs the start and raises the publishing message for the UI. It does no asynchronous
        /// work and returns an already completed task.
        /// </summary>
        protected Task OnBeforePublishAsync(string publishName)
        {
            LogToProject("Starting publishing");
            DroneProjectMessagingEvent.Info($"{Properties.Sharing.PublishingService} {publishName}", MessagingIconTypeEnum.Publishing,
                ProjectWorkflowCategory.Sharing);

            return Task.CompletedTask;
        }

        protected Task OnAfterPublishAsync()
        {
            LogToProject("Publish complete");
            // Clearing the messaging event removes the publishing message raised by
            // OnBeforePublishAsync.
            DroneProjectMessagingEvent.Clear();

            return Task.CompletedTask;
        }


        /// <summary>
        /// The checks do not stop at the first failure: each failing check logs its own message,
        /// and the returned error keeps only the last one. For example, a blank itemId together
        /// with a signed-out portal returns the portal message.
        /// </summary>
        protected Task<Tuple<bool, string>> ValidatePublish(string itemId, string name, ArcGISPortal portal)
        {
            Drone2MapLogger.Debug("Validating publish parameters");

            bool canPublish = true;
            string error = string.Empty;
            if (string.IsNullOrWhiteSpace(itemId) || string.IsNullOrWhiteSpace(name))
            {
                error =
                    $"Cannot publish hosted scene layer with itemId {itemId} and service name {name}";
                LogToProject("Cannot publish hosted scene layer", MessageType.Error);
                Drone2MapLogger.Error(error);
                canPublish = false;
            }

            // IsSignedOn is called directly here, unlike other members that run it inside
            // QueuedTask.Run.
            if (portal?.PortalUri == null || !portal.IsSignedOn())
            {
                error = "Cannot publish hosted scene layer. Portal is undefined or not signed in.";
                LogToProject(error, MessageType.Error);
                Drone2MapLogger.Error(error);
                canPublish = false;
            }
            else
            {
                string serverUrl = portal.PortalUri?.ToString();
                if (string.IsNullOrWhiteSpace(portal.GetSignOnUsername()) || string.IsNullOrWhiteSpace(serverUrl))
                {
                    error =
                        $"Cannot publish hosted scene layer with user {portal.GetSignOnUsername()} to portal {serverUrl}";
                    LogToProject(error, MessageType.Error);
                    Drone2MapLogger.Error(error);
                    canPublish = false;
                }
            }

            return Task.FromResult(new Tuple<bool, string>(canPublish, error));
        }


        /// <summary>
        /// Resolved on every access, so log calls follow the project that is current at call time;
        /// with no such project LogToProject does nothing.
        /// </summary>
        private LoggingAndGpSupport Logger =>
                    Drone2MapModule.Instance.D2MService.CurrentD2MProject as LoggingAndGpSupport;

        public void LogToProject(string message, MessageType messageType = MessageType.Info,
            ProjectLogLevel grouping = ProjectLogLevel.Basic)
        {
            // Every entry is tagged with the Sharing workflow category. The level and grouping
            // come from the caller.
            Logger?.Log(message, ProjectWorkflowCategory.Sharing, grouping, messageType);
        }

        /// <summary>
        /// Serializes the manifest and writes the XML as raw text. It returns false for a null path
        /// or any exception, which is logged.
        /// </summary>
        protected bool SaveManifest(SVCManifest manifest, string filePath)
        {
            if (filePath == null)
            {
                return false;
            }

            try
            {
                var serializer = new ManifestXsdSerializer();
                string xml = serializer.SerializeObject(manifest);
                // The pattern is a plain literal, so only the exact text "<ItemInfo>" matches; a
                // tag that already has attributes is left alone.
                var regex = new System.Text.RegularExpressions.Regex("<ItemInfo>");

                // Every bare ItemInfo start tag is given an xsi:type attribute of typens:ItemInfo.
                string itemInfoString = regex.Replace(xml, "<ItemInfo xsi:type='typens:ItemInfo'>");
                var xmlSaver = new XmlTextWriter(filePath, System.Text.Encoding.UTF8);

                // WriteRaw copies the string unchanged, so the file contains exactly the
                // serialized and edited XML, encoded as UTF-8.
                xmlSaver.WriteRaw(itemInfoString);
                xmlSaver.Close();

                return true;
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
            }

            return false;
        }


        public virtual async Task<Tuple<bool, string>> CanUserShareAsync()
        {
            // Progress bars get involved if we're not on the main module thread
            Drone2MapModule.EnsureWorkerThread();

            // Uses the active portal, unlike the per-job checks that resolve the portal from each
            // job's PortalUri.
            ArcGISPortal portal = ArcGISPortalManager.Current.GetActivePortal();
            if (portal == null)
            {
                return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.NoActiveSharingPortal);
            }

            bool isSignedOn = false;
            // Runs inside QueuedTask.Run, and if the user is not signed on, tries SignIn and then
            // checks again; a declined or failed sign-in leaves isSignedOn false.
            await QueuedTask.Run(() =>
            {
                isSignedOn = portal.IsSignedOn();
                if (!isSignedOn)
                {
                    portal.SignIn();
                    isSignedOn = portal.IsSignedOn();
                }
            });

            if (!isSignedOn)
            {
                return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Messages.NotLoggedIntoSharingPortal);
            }

            try
            {
                //User must be publisher or admin role to share
                var info = await portal.GetPortalInfoAsync();
                // The role is read from the portal info's raw JSON and lowercased. A missing user
                // or role gives null, which fails the role check, and an exception during
                // deserialization lands in the catch and is reported as an unknown sharing error.
                string userRole = JsonConvert.DeserializeObject<PortalInfo>(info?.RawJson)?.User?.Role?.ToLower();
                if (!RolesThatCanPublish.Contains(userRole))
                {
                    return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.CannotShareNotPublisherRole);
                }
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
                return new Tuple<bool, string>(false, ArcGIS.Desktop.Drone2Map.Properties.Sharing.AnUnknownSharingErrorOccurred);
            }

            return new Tuple<bool, string>(true, string.Empty);
        }


        /// <summary>
        /// Load studio web layers from portal item GUID
        /// </summary>
        /// <param name="itemId">Portal item GUID</param>
        /// <param name="parameters"></param>
        /// <returns>Web layer list</returns>
        public async Task<IList<WebLayerStub>> LoadWebLayersFromItemIdAsync(IShareItemParameters parameters, string itemId)
        {
            // Progress bars get involved if we're not on the main module thread
            Drone2MapModule.EnsureWorkerThread();

            // Every early exit returns this list empty, never null.
            var webLayers = new List<WebLayerStub>();

            // The portal comes from the parameters' PortalUri, and the same QueuedTask sign-in
            // attempt as in CanUserShareAsync follows.
            var portal = ArcGISPortalManager.Current.GetPortal(parameters.PortalUri);
            if (portal == null)
            { 
                return webLayers;
            }

            bool isSignedOn = false;
            await QueuedTask.Run(() =>
            {
                isSignedOn = portal.IsSignedOn();
                if (!isSignedOn)
                {
                    portal.SignIn();
                    isSignedOn = portal.IsSignedOn();
                }
            });

            if (!isSignedOn)
            {
                return webLayers;
            }

            // The item id is checked only after sign-in, so a blank id can still trigger a sign-in
            // attempt.
            if (string.IsNullOrWhiteSpace(itemId))
            {
                return webLayers;
            }

            //Query for portal item from studio feature service GUID
            var queryParams = PortalQueryParameters.CreateForItemsWithId(itemId);
            PortalQueryResultSet<PortalItem> featureContent = await portal.SearchForContentAsync(queryParams);
            var portalItem = featureContent?.Results?.FirstOrDefault();
            if (portalItem == null)
            {
                return webLayers;
            }

            // Feature services produce one stub per feature class definition. Other item types
            // produce at most one stub built from the item itself.
            if (portalItem.PortalItemType == PortalItemType.FeatureService)
            {
                //Feature services can have more than one featureclass/table
                // enumerate the feature classes here for the popup options

                var geodatabase = new Geodatabase(new ServiceConnectionProperties(portalItem.ItemUri));
                try
                {
                    // Only FeatureClassDefinition entries are listed, so tables in the service
                    // produce no stubs.
                    IReadOnlyList<FeatureClassDefinition> definitions = geodatabase.GetDefinitions<FeatureClassDefinition>();
                    if (definitions != null)
                    {
                        int index = 0;
                        foreach (var featureClass in definitions)
                        {
                            string title = featureClass.GetAliasName();
                            string lyrName = featureClass.GetName();
                            string url = portalItem.ItemUri.ToString();
                            if (!url.EndsWith("/"))
                            {
                                url += "/";
                            }

                            // The index counts definitions in the order returned, so the N-th
                            // class gets the URL <ItemUri>/N. The Id is the alphanumeric class
                            // name plus the running count, for example "Parcels_0".
                            var layer = new WebLayerStub
                            {
                                Title = title,
                                Url = $"{url}{index}",
                                LayerType = "ArcGISFeatureLayer",
                                Visibility = true,
                                Opacity = 1,
                                Id = $"{StringUtils.Instance.AlphaNumericOnly(lyrName)}_{webLayers.Count}",
                                ItemId = itemId
                            };
                            webLayers.Add(layer);
                            index++;

                            // Each definition is disposed once its stub is built, and the
                            // geodatabase is disposed in the finally block even if enumeration
                            // throws.
                            featureClass.Dispose();
                        }
                    }
                }
                finally
                {
                    geodatabase?.Dispose();
                }
            }
            else
            {
                // Handle sceneview web layer types where we can just use the portalItem

                var layer = new WebLayerStub
                {
                    Title = parameters.Label,
                    Url = $"{portalItem.ItemUri}",
                    Visibility = true,
                    Opacity = 1,
                    LayerType = "ArcGISFeatureLayer"
                };
                // Ids use the running list count, which is 0 on this path because nothing has been
                // added yet.
                layer.Id = $"{StringUtils.Instance.AlphaNumericOnly(layer.Title)}_{webLayers.Count}";
                layer.ItemId = itemId;
                // The parameter type is tested before the portal item type. Tile, Gaussian splat
                // and scene layers switch to the item's service Url, and scene layers choose
                // between mesh and point cloud by the share item type.
                if (parameters is TileLayerShareItemParameters)
                {
                    layer.LayerType = "ArcGISTiledMapServiceLayer";
                    layer.Url = portalItem.Url;
                }
                else if (parameters is GaussianSplatsShareItemParameters)
                {
                    layer.LayerType = "GaussianSplatLayer";
                    layer.Url = portalItem.Url;
                }
                else if (parameters is SceneLayerShareItemParameters)
                {
                    layer.LayerType = parameters.ShareItem is SceneLayerMeshShareItem
                        ? "IntegratedMeshLayer"
                        : "PointCloudLayer";
                    layer.Url = portalItem.Url;
                }
                else if (portalItem?.PortalItemType == PortalItemType.ImageService)
                {
                    //For imagery layers Url is the same as ItemUri
                    layer.Type = "ArcGISImageServiceLayer";
                }

                //Imagery layer uses wmts urls for stuff, doesn't need ItemId
                if (!string.IsNullOrWhiteSpace(layer.Type) ||
                    !string.IsNullOrWhiteSpace(layer.LayerType))
                {
                    webLayers.Add(layer);
                }
            }

            return webLayers;
        }
    }
}
