/*
 * Publishes a web scene by first running every child sharing job in turn and collecting, as
 * operational layers, those that published without error; each of these is shared with its own
 * settings right away. A child that fails is skipped and does not fail the scene. After the loop,
 * if the token is still uncancelled, the scene itself is published through the same service the
 * constructor assigns, shared, and its URL, id and portal name are stored on this job.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.WebScene;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    internal class WebSceneShareJob : CompositeSharingJob
    {
        public WebSceneShareJob(IShareItem webSceneShareItem, WebSceneShareItemParameters shareParameters) : base(webSceneShareItem, shareParameters)
        {
            _shareService = WebSceneShareService.Instance;
        }

        public override async Task<ISchedulerResult> RunAsync(CancellationToken token)
        {
            EUEIUtils.Instance.LogSharing(this);

            var res = new PublishServiceResult();
            res.ShareItem = ShareItem;

            var operationalServiceItems = new List<WebSceneServiceItem>();
            JobStatus = JobState.Processing;
            foreach (var subJob in ChildShareJobs)
            {
                // Checked before each child, so a cancel stops before the next child starts; the
                // check after the loop then reports the whole job as Cancelled.
                if (token.IsCancellationRequested)
                {
                    res.IsError = true;
                    res.Message = Properties.Sharing.SharingCancelled;
                    JobStatus = JobState.Cancelled;
                    break;
                }
                // While a child runs, the label reads as the PublishingService text plus the
                // child's label, then reverts to the scene's label after the loop.
                Label = $@"{Properties.Sharing.PublishingService} {subJob.ShareItemParameters.Label}";
                PublishServiceResult result = await subJob.RunAsync(token) as PublishServiceResult;
                // A null result, either from the child or from the as-cast to
                // PublishServiceResult, or an error result, keeps that child out of the scene.
                if (result != null && !result.IsError)
                {
                    operationalServiceItems.Add(new WebSceneServiceItem(result.ItemId, subJob.ShareItem, subJob.ShareItemParameters));
                    await subJob.ShareAsync(result.ItemId);
                }
            }
            Label = ShareItemParameters?.Label ?? string.Empty;
            // After cancellation the scene is not published and the job ends with Cancelled
            // status.
            if (!token.IsCancellationRequested)
            {
                if (ShareItemParameters is WebSceneShareItemParameters shareParameters)
                {
                    // Replacing the list means the scene references only the layers published
                    // during this run.
                    shareParameters.OperationalServiceItems = operationalServiceItems;
                    var webMapResult = await WebSceneShareService.Instance.PublishAsync(ShareItem, shareParameters, token);
                    if (webMapResult != null && !webMapResult.IsError)
                    {
                        await ShareAsync(webMapResult.ItemId);
                        res.IsError = false;
                        JobStatus = JobState.Completed;
                        if (!string.IsNullOrWhiteSpace(webMapResult.ItemUrl))
                        {
                            ShareServiceItemUrl = webMapResult.ItemUrl;
                            ShareServiceItemId = webMapResult.ItemId;
                            PortalItemName = webMapResult.PortalItemName;
                        }
                    }
                    else
                    {
                        res.IsError = true;
                        JobStatus = JobState.Failed;
                    }
                }
                else
                {
                    res.IsError = true;
                    res.Message = Properties.Sharing.AnUnknownSharingErrorOccurred;
                    JobStatus = JobState.Failed;
                }
            }
            else
            {
                res.IsError = true;
                res.Message = Properties.Sharing.SharingCancelled;
                JobStatus = JobState.Cancelled;
            }
            return res;
        }

        /// <summary>
        /// Always false, so no other job is treated as having the same source as a web scene job.
        /// </summary>
        public override bool HasSameJobSource(Job job)
        {
            return false;
        }
    }
}
