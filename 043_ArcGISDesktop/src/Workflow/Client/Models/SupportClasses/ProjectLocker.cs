/*
 * Holds a single project-wide lock owned by at most one job and step pair, and blocks project or
 * application closing while that lock is held. TryAcquireLock grants the lock to its current owner
 * or when it is free. Otherwise it passes the current owner to the caller's releaseOtherLock
 * callback, and on success takes over and clears all map locks in MapLocker. lockObj guards the
 * owner fields and promptingUser, which lets only one takeover attempt run at a time.
 * GetProjectClosingMessage turns job IDs into a message naming the jobs and is also used by
 * MapLocker.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    internal class ProjectLocker : IProjectLocker, IDisposable
    {
        SubscriptionToken projectClosingToken = null;
        SubscriptionToken appClosingToken = null;
        private string lockingJob;
        private string lockingStep;
        private bool closeOnUnlock;
        private bool promptingUser;
        private object lockObj = new object();

        /// <summary>
        /// Subscribes to nothing, so Dispose finds both tokens null and does nothing.
        /// </summary>
        public ProjectLocker()
        {
        }

        public ProjectLocker(Action<string> errorAction)
        {
            projectClosingToken = ProjectClosingEvent.Subscribe(async e => {
                // Project closing is blocked only when ProjectOpenenedFromFlag has no value; the
                // application closing handler below has no such exception.
                if (lockingJob != null && lockingStep != null && !WorkflowClientModule.ProjectOpenenedFromFlag.HasValue)
                {
                    string message = await GetProjectClosingMessage(new List<string> { lockingJob });
                    errorAction.Invoke(message);
                    e.Cancel = true;
                }
            }, false);

            appClosingToken = ApplicationClosingEvent.Subscribe(async e => {
                if (lockingJob != null && lockingStep != null)
                {
                    string message = await GetProjectClosingMessage(new List<string> { lockingJob });
                    errorAction.Invoke(message);
                    e.Cancel = true;
                }
            }, false);
        }

        /// <summary>
        /// Gets the message used when trying to close a project
        /// </summary>
        /// <param name="jobIds">Job ids to search for</param>
        public async Task<string> GetProjectClosingMessage(List<string> jobIds)
        {
            // Null or empty input gives the generic message without any query.
            if (jobIds.IsNullOrEmpty())
                return Resources.StepExecutingNoCloseProject;

            // Single quotes are doubled in the query text, so IDs "a" and "b'c" give job_id in
            // ('a','b''c'), and a null ID becomes ''.
            var quotedIds = jobIds.Select(i => $"'{i?.Replace("'", "''")}'");
            var inClause = $"job_id in ({string.Join(",", quotedIds)})";

            // query for info on the jobs with the good job_ids
            var query = new SearchQuery
            {
                Q = inClause,
                Fields = new List<string> { "jobName" }
            };

            // The search runs on the QueuedTask thread; any exception is logged and replaced by an
            // empty result, which leads to the generic message.
            var jobNames = await QueuedTask.Run(() =>
            {
                try
                {
                    return WorkflowClientModule.JobsManagerInternal.SearchJobs(query);
                }
                catch(Exception ex)
                {
                    Logger.Log(() => $"Unable to get job names for {jobIds}: {ex.ToString()}", LogLevel.Error);
                    return new SearchResult();
                }
            });

            List<string> jobnames = new List<string>();
            if (jobNames != null && jobNames.Results.Count > 0)
            {
                foreach (var result in jobNames.Results)
                {
                    // Only jobName was requested, and every value of every result is added as text
                    // to the comma-separated list.
                    jobnames.AddRange(result.Values.Select(i => i.ToString()));
                }
            }

            if (jobnames.Count > 0)
            {
                return string.Format(Resources.JobsExecutingNoCloseProject, string.Join(", ", jobnames));
            }

            return Resources.StepExecutingNoCloseProject;
        }

        public void Dispose()
        {
            if (projectClosingToken != null)
                ProjectClosingEvent.Unsubscribe(projectClosingToken);

            if (appClosingToken != null)
                ApplicationClosingEvent.Unsubscribe(appClosingToken);
        }

        /// <summary>
        /// Releases the lock
        /// </summary>
        /// <returns>True/false if closeOnUnlock was true/false otherwise null.</returns>
        public bool? ReleaseLock(string jobId, string stepId)
        {
            lock (lockObj)
            {
                // Only the current owner can release; any other pair gets null and the lock stays
                // as it is, while closeOnUnlock keeps its value after release.
                if (lockingJob == jobId && lockingStep == stepId)
                {
                    lockingJob = null;
                    lockingStep = null;
                    return closeOnUnlock;
                }
            }
            return null;
        }

        public async Task<bool> TryAcquireLock(string jobId, string stepId, bool closeOnUnlock, Func<string, string, Task<bool>> releaseOtherLock)
        {
            bool release = false;
            lock (lockObj)
            {
                // Re-acquiring by the current owner succeeds without changing its closeOnUnlock
                // setting.
                if (lockingJob == jobId && lockingStep == stepId)
                {
                    return true;
                }

                if (lockingJob == null)
                {
                    lockingJob = jobId;
                    lockingStep = stepId;
                    this.closeOnUnlock = closeOnUnlock;
                    return true;
                }

                // Only the first caller that finds the lock held starts a takeover; while that
                // attempt runs, other callers get false at once.
                if (!promptingUser)
                {
                    promptingUser = true;
                    release = promptingUser;
                }
                else
                {
                    return false;
                }
            }

            if (release)
            {
                bool oldCloseOnUnlock = this.closeOnUnlock;
                bool release2 = false;
                try
                {
                    // While the callback runs, closeOnUnlock is false, so a ReleaseLock call made
                    // from the callback returns false; the old value is restored if the takeover
                    // fails.
                    this.closeOnUnlock = false;
                    release2 = await releaseOtherLock(lockingJob, lockingStep);
                }
                finally
                {
                    // promptingUser is cleared even if the callback throws, so later callers can
                    // try again.
                    lock (lockObj)
                    {
                        promptingUser = false;
                    }
                }

                lock (lockObj)
                {
                    if (release2)
                    {
                        lockingJob = jobId;
                        lockingStep = stepId;
                        this.closeOnUnlock = closeOnUnlock;
                        // The new owner receives the result of clearing every map lock, so a
                        // failed clear returns false even though the lock has already changed
                        // hands.
                        return WorkflowClientModule.MapLocker.UnlockAllMaps();
                    }
                    else
                    {
                        this.closeOnUnlock = oldCloseOnUnlock;
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
