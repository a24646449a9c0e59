/*
 * Holds an ordered list of child sharing jobs under one main share item. Callers add sub-jobs with
 * AddSubJob, and derived jobs read them back through the read-only ChildShareJobs view.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    internal abstract class CompositeSharingJob : SharingJob
    {
        public IReadOnlyList<SharingJob> ChildShareJobs => _childShareJobs;

        private readonly List<SharingJob> _childShareJobs = new List<SharingJob>();

        internal CompositeSharingJob(IShareItem mainShareItem, IShareItemParameters shareParameters)
            : base(mainShareItem, shareParameters)
        {
        }

        public void AddSubJob(SharingJob subJob)
        {
            // A null sub-job is dropped without error, so ChildShareJobs never holds null.
            if (subJob != null)
            {
                _childShareJobs.Add(subJob);
            }
        }
    }
}
