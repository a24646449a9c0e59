using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
	/// Runtime Job Data. This is the Job that is returned from the server.
	/// </summary>
	/// <remarks>This relates to a REST EsriWorkflowModelsRestRuntimeJobRuntimeJob.</remarks>
    public class Job
    {
        /// <summary>
        /// Gets the Job Identifier
        /// </summary>
        public string JobId { get; internal set; }

		/// <summary>
		/// Job name
		/// </summary>
		public string JobName { get; internal set; }

		/// <summary>
		/// Job description
		/// </summary>
		public string Description { get; internal set; }

		/// <summary>
		/// Owner
		/// </summary>
		public string OwnedBy { get; internal set; }

		/// <summary>
		/// Job priority
		/// </summary>
		public string Priority { get; internal set; }

		/// <summary>
		/// Job Status (Completed, Canceled, Open, Closed)
		/// </summary>
		public string JobStatus { get; internal set; }
		
		/// <summary>
		/// Job parent job id.
		/// </summary>
		public string ParentJobId { get; internal set; }

		/// <summary>
		/// Set only internally, next to the public ParentJobId. Nothing shown says what it holds.
		/// </summary>
		internal string ParentJob { get; set; }

		/// <summary>
		/// A Job's due date
		/// </summary>
		public DateTime? DueDate { get; internal set; }

        /// <summary>
        /// Returns the start date of the job.
        /// </summary>
        public DateTime? StartDate { get; internal set; }

        /// <summary>
        /// Job template Id that the job gets created from
        /// </summary>
        public string JobTemplateId { get; internal set; }

        /// <summary>
        /// Job template name that the job gets created from
        /// </summary>
        public string JobTemplateName { get; internal set; }

		/// <summary>
		/// The current Steps for this Job.
		/// </summary>
		public List<CurrentStep> CurrentSteps { get; internal set; }

		///AttachmentTable
		internal List<Attachment> Attachments { get; set; }

        /// <summary>
        /// The job's extended properties (groups of key value pairs).
        /// </summary>
        public List<ExtendedPropertyTable> ExtendedProperties { get; internal set; }

        /// <summary>
        /// Job's related properties.
        /// </summary>
        public List<RelatedPropertyTable> RelatedProperties { get; internal set; }

        /// <summary>
        /// The places in the workflow (steps) that the job is at and is holding at.
        /// </summary>
        public List<JobHold> Holds { get; internal set; }

		/// <summary>
		/// Notes for this Job.
		/// </summary>
		public string Notes { get; internal set; }

		/// <summary>
		/// VerIds of active levels of the job.
		/// </summary>
		public WorkflowJobVersion[] ActiveVersions { get; internal set; }

		/// <summary>
		/// Name of the user who closed the job.
		/// </summary>
		public string ClosedBy { get; internal set; }
    }
}
