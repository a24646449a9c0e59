using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Stores the job's current step.
    /// </summary>
    public class CurrentStep
    {
		/// <summary>
		/// Gets the id of the current step.
		/// </summary>
		public string StepId { get; internal set; }

		/// <summary>
		/// Gets the name of the current step.
		/// </summary>
		public string StepName { get; internal set; }

        /// <summary>
		/// gets the name of the person or group the current step is assigned to.
		/// </summary>
		public string AssignedTo { get; internal set; }

        /// <summary>
        /// Internal display companion to AssignedTo. It is not exposed publicly.
        /// </summary>
        internal string AssignedToFullName { get; set; }

        /// <summary>
		/// Gets the type of assignment of Group or User.
		/// </summary>
		public AssignedType AssignedType { get; internal set; }

        /// <summary>
        /// Whether or not the current step can be skipped
        /// </summary>
		public bool CanSkip { get; internal set; }

		/// <summary>
		/// Whether or not the current step is on manual hold
		/// </summary>
		public bool ManualHold { get; internal set; }

        /// <summary>
        /// Nullable, so "not yet known" stays apart from an explicit false. ManualHold and
        /// IsScheduleHold cover the individual kinds of hold.
        /// </summary>
        internal bool? IsHeld { get; set; }

        /// <summary>
        /// Set alongside HoldScheduledRelease when a hold releases on a schedule rather than
        /// manually.
        /// </summary>
        internal bool IsScheduleHold { get; set; }

        /// <summary>
        /// Time the current step (if on hold) will be scheduled to be released
        /// </summary>
        public DateTime? HoldScheduledRelease { get; internal set; }

		/// <summary>
		/// Whether or not the current step has dependencies in "current" or "active" versions of the diagram. If false then there are
		/// no dependencies in either "current" or "active" versions of the diagram. If true then there may be dependencies in the
		/// client's active version and depending on the version numbering through the hierarchy there may or may not be dependencies
		/// depending on the diagram element (StepTemplateUUID, PathTemplateUUID).
		/// </summary>
		/// <remarks>Available only in WorkFlow Services</remarks>
		public bool Dependencies { get; internal set; }

		/// <summary>
		/// Internal execution state for the workflow pane. It is not exposed publicly.
		/// </summary>
		internal StepExecutionState ExecutionState { get; set; }
    }
}
