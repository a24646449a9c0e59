using System;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Stores the hold information of a job ("Holds" from the server response).
    /// </summary>
    public class JobHold
    {
        /// <summary>
        /// The job who's hold this represents.
        /// </summary>
        public string JobId { get; internal set; }

        /// <summary>
        /// The step of the job that the hold is on.
        /// </summary>
        public string StepId { get; internal set; }

        /// <summary>
        /// The GUID of the hold. This is referenced from the Hold object for hold information.
        /// </summary>
        public string HoldId { get; internal set; }

        /// <summary>
        /// Name of the user who set the hold.
        /// </summary>
        public string SetBy { get; internal set; }

        /// <summary>
        /// Date the hold was set.
        /// </summary>
        public DateTime SetDate { get; internal set; }

        /// <summary>
        /// Date hold is scheduled to be released.
        /// </summary>
        public DateTime? ScheduledRelease { get; internal set; }

        /// <summary>
        /// Name of the user who released the hold.
        /// </summary>
        public string ReleasedBy { get; internal set; }

        /// <summary>
        /// Date of the hold release.
        /// </summary>
        public DateTime? ReleasedDate { get; internal set; }

        /// <summary>
        /// If the hold is a dependency to another job.
        /// </summary>
        public string DependentJobId { get; internal set; }

        /// <summary>
        /// If the hold is a dependency to another job.
        /// </summary>
        public string DependentStepId { get; internal set; }
    }
}
