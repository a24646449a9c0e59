using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// The one lock on the project that a job's step takes while it works in it.
    /// </summary>
    internal interface IProjectLocker
    {
        Task<string> GetProjectClosingMessage(List<string> jobIds);
        /// <summary>Null when the step held no lock.</summary>
        bool? ReleaseLock(string jobId, string stepId);
        /// <summary>releaseOtherLock is asked to free a lock that another job's step holds.</summary>
        Task<bool> TryAcquireLock(string jobId, string stepId, bool closeOnUnlock, Func<string, string, Task<bool>> releaseOtherLock);
    }
}
