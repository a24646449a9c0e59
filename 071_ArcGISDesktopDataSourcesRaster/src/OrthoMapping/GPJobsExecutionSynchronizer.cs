using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Runs the sessions' processing one at a time: a run waits (queued) until the run before it has
    /// ended. A session's queued runs can be taken off the queue, and its running one canceled.
    /// </summary>
    internal class GPJobsExecutionSynchronizer
    {
        private static readonly Lazy<GPJobsExecutionSynchronizer> _instance = new Lazy<GPJobsExecutionSynchronizer>(() => new GPJobsExecutionSynchronizer());

        private readonly SemaphoreSlim _turn = new SemaphoreSlim(1, 1);
        private readonly List<Tuple<object, GPToolExecuteHandler, CancellationTokenSource>> _jobs = new List<Tuple<object, GPToolExecuteHandler, CancellationTokenSource>>();
        private readonly object _lock = new object();

        internal GPJobsExecutionSynchronizer()
        {
        }

        internal static GPJobsExecutionSynchronizer Instance => _instance.Value;

        /// <summary>Runs the handler's tools when its turn comes; true when the last result is valid. A run taken off the queue returns false.</summary>
        internal Task<bool> ExecuteAsync(object owner, GPToolExecuteHandler handler) =>
            ExecuteAsync(owner, handler, async () => GPToolExecuteHandler.IsResultValid(await handler.ExecuteToolAsync()));

        internal async Task<bool> ExecuteAsync(object owner, GPToolExecuteHandler handler, Func<Task<bool>> run)
        {
            if (handler == null)
                return false;
            var job = Tuple.Create(owner, handler, new CancellationTokenSource());
            lock (_lock)
                _jobs.Add(job);
            handler.IsQueued = true;
            try
            {
                try
                {
                    await _turn.WaitAsync(job.Item3.Token);
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
                try
                {
                    handler.IsQueued = false;
                    return await run();
                }
                finally
                {
                    _turn.Release();
                }
            }
            finally
            {
                handler.IsQueued = false;
                lock (_lock)
                    _jobs.Remove(job);
            }
        }

        /// <summary>Takes the owner's waiting runs off the queue and cancels its running one.</summary>
        internal void CancelAll(object owner)
        {
            List<Tuple<object, GPToolExecuteHandler, CancellationTokenSource>> jobs;
            lock (_lock)
                jobs = _jobs.Where(j => Equals(j.Item1, owner)).ToList();
            foreach (var job in jobs)
            {
                if (job.Item2.IsQueued)
                    job.Item3.Cancel();
                else
                    job.Item2.Cancel();
            }
        }
    }
}
