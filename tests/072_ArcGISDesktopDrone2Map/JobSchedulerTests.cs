using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Scheduling;
using Xunit;

namespace Tests.Drone2Map
{
    public class JobSchedulerTests
    {
        private sealed class RecordingJob : Job
        {
            public readonly string Name;
            public readonly object Source;
            public readonly List<string> Ran;
            public readonly TaskCompletionSource<bool> Gate = new TaskCompletionSource<bool>();
            public bool Throws;

            public RecordingJob(string name, object source, List<string> ran, bool open = true)
            {
                Name = name; Source = source; Ran = ran;
                if (open) Gate.SetResult(true);
            }

            public override async Task<ISchedulerResult> RunAsync(CancellationToken token)
            {
                JobStatus = JobState.Processing;
                await Gate.Task;
                lock (Ran) Ran.Add(Name);
                if (Throws) throw new InvalidOperationException("publish failed");
                return null;
            }

            public override bool HasSameJobSource(Job job) => job is RecordingJob other && other.Source == Source;
        }

        // Jobs (sharing, batch processing) run one after another in the order they were queued; a job of a source still
        // queued is not queued twice, a job that throws fails without stopping the ones after it.
        [Fact]
        public async Task QueuedJobsRunInOrderOnce()
        {
            var scheduler = new JobScheduler();
            var ran = new List<string>();
            var source = new object();
            var first = new RecordingJob("first", new object(), ran, open: false);
            var second = new RecordingJob("second", source, ran) { Throws = true };
            var third = new RecordingJob("third", new object(), ran);

            Assert.True(scheduler.AddJob(first));
            Assert.True(scheduler.AddJob(second));
            Assert.False(scheduler.AddJob(new RecordingJob("again", source, ran)));
            Assert.True(scheduler.AddJob(third));
            Assert.True(scheduler.IsRunning);

            first.Gate.SetResult(true);
            for (int i = 0; i < 200 && scheduler.IsRunning; i++)
                await Task.Delay(25);

            Assert.False(scheduler.IsRunning);
            Assert.Equal(new[] { "first", "second", "third" }, ran);
            Assert.Equal(JobState.Completed, first.JobStatus);
            Assert.Equal(JobState.Failed, second.JobStatus);
            Assert.Equal(JobState.Completed, third.JobStatus);
        }
    }
}
