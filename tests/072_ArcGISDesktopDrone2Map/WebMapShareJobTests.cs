/*
 * Checks that a web map share cancelled partway through ends as an error result in the cancelled
 * state. LayerJob is the map's only sub-job, and its RunAsync cancels the token source that the
 * test also passes to the outer WebMapShareJob. The cancellation therefore arrives while the outer
 * job is still running that sub-job.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class WebMapShareJobTests
    {
        private class LayerJob : SharingJob
        {
            private readonly CancellationTokenSource _cancel;

            public LayerJob(CancellationTokenSource cancel)
                : base(new WebMapShareItem(), new WebMapShareItemParameters(new WebMapShareItem(), new Uri("https://portal.example.com/portal")))
            {
                _cancel = cancel;
            }

            // The user cancels the share while this layer is publishing.
            public override Task<ISchedulerResult> RunAsync(CancellationToken token)
            {
                // Cancelling from inside this run puts the cancellation during the share's last
                // sub-job, which is the case this test covers.
                _cancel.Cancel();
                return Task.FromResult<ISchedulerResult>(null);
            }
        }

        // A web map share cancelled while its last layer publishes ends as cancelled, not as a
        // share that went through.
        [Fact]
        public async Task WebMapCancelledDuringItsLastLayerEndsCancelled()
        {
            using var cancel = new CancellationTokenSource();
            var map = new WebMapShareItem();
            var job = new WebMapShareJob(map, new WebMapShareItemParameters(map, new Uri("https://portal.example.com/portal")));
            job.AddSubJob(new LayerJob(cancel));

            // The cast throws if the job returns a different result type, so the test also fixes
            // the result type.
            var result = (PublishServiceResult)await job.RunAsync(cancel.Token);

            Assert.True(result.IsError);
            Assert.Equal(JobState.Cancelled, job.JobStatus);
        }
    }
}
