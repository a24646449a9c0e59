/*
 * Holds one job record exchanged with the workflow REST service, mapping each property to a JSON
 * field name through DataMember attributes so Newtonsoft.Json can read and write it. The public
 * constructor copies its arguments into the properties and throws InvalidDataException when any of
 * the eight fields it treats as required is null. The protected parameterless constructor, marked
 * as the JSON constructor, lets deserialization build an instance without those checks. Equals
 * compares every property, lists element by element in order, and GetHashCode folds the same
 * properties in the same order so that equal jobs hash alike. ToString gives one line per
 * property, ToJson gives indented JSON, and Validate reports nothing.
 */
using System.Linq;
using OpenAPIDateConverter = ArcGIS.Desktop.Workflow.Client.Swagger.Client.OpenAPIDateConverter;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Model
{
    /// <summary>
    /// EsriWorkflowModelsRestJob
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Runtime.Serialization.DataContract]
    internal class EsriWorkflowModelsRestJob : System.IEquatable<EsriWorkflowModelsRestJob>, System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestJob" /> class.
        /// </summary>
        [Newtonsoft.Json.JsonConstructorAttribute]
        protected EsriWorkflowModelsRestJob() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsriWorkflowModelsRestJob" /> class.
        /// </summary>
        /// <param name="jobId">Job unique ID.</param>
        /// <param name="jobName">Job Name.</param>
        /// <param name="ownedBy">Job owner.</param>
        /// <param name="createdBy">Job creator.</param>
        /// <param name="notes">Job notes.</param>
        /// <param name="description">Job description.</param>
        /// <param name="createdDate">Job creation date.</param>
        /// <param name="startDate">Date job was started first.</param>
        /// <param name="startedDate">startedDate.</param>
        /// <param name="dueDate">Job due date.</param>
        /// <param name="endDate">Job closed date.  Not set if job is not closed.</param>
        /// <param name="parentJob">Parent job unique ID.</param>
        /// <param name="percentComplete">Percentage of the job complete.</param>
        /// <param name="priority">Job priority.</param>
        /// <param name="diagramId">Diagram ID.</param>
        /// <param name="diagramVersion">Diagram version.</param>
        /// <param name="diagramName">Diagram name.</param>
        /// <param name="currentSteps">Current steps in progress.</param>
        /// <param name="jobStatus">Job status.</param>
        /// <param name="jobTemplateId">jobTemplateId.</param>
        /// <param name="jobTemplateName">jobTemplateName.</param>
        /// <param name="extendedProperties">extendedProperties.</param>
        /// <param name="relatedProperties">relatedProperties.</param>
        /// <param name="holds">holds.</param>
        /// <param name="activeVersions">activeVersions.</param>
        /// <param name="hasLocation">hasLocation.</param>
        /// <param name="parentJobRefId">parentJobRefId.</param>
        /// <param name="closed">closed.</param>
        /// <param name="closedBy">closedBy.</param>
        /// <param name="archived">archived.</param>
        public EsriWorkflowModelsRestJob(string jobId = default(string), string jobName = default(string), string ownedBy = default(string), string createdBy = default(string), string notes = default(string), string description = default(string), System.DateTime? createdDate = default(System.DateTime?), System.DateTime? startDate = default(System.DateTime?), System.DateTime? startedDate = default(System.DateTime?), System.DateTime? dueDate = default(System.DateTime?), System.DateTime? endDate = default(System.DateTime?), string parentJob = default(string), double percentComplete = default(double), string priority = default(string), string diagramId = default(string), int diagramVersion = default(int), string diagramName = default(string), System.Collections.Generic.List<EsriWorkflowModelsRestCurrentStep> currentSteps = default(System.Collections.Generic.List<EsriWorkflowModelsRestCurrentStep>), string jobStatus = default(string), string jobTemplateId = default(string), string jobTemplateName = default(string), System.Collections.Generic.List<EsriWorkflowModelsRestJobExtendedPropertyTable> extendedProperties = default(System.Collections.Generic.List<EsriWorkflowModelsRestJobExtendedPropertyTable>), System.Collections.Generic.List<EsriWorkflowModelsRestJobRelatedPropertyTable> relatedProperties = default(System.Collections.Generic.List<EsriWorkflowModelsRestJobRelatedPropertyTable>), System.Collections.Generic.List<EsriWorkflowModelsRestHold> holds = default(System.Collections.Generic.List<EsriWorkflowModelsRestHold>), System.Collections.Generic.List<EsriWorkflowModelsRestActiveVersion> activeVersions = default(System.Collections.Generic.List<EsriWorkflowModelsRestActiveVersion>), int? hasLocation = default(int?), string parentJobRefId = default(string), bool closed = default(bool), string closedBy = default(string), bool? archived = default(bool?))
        {
            // Optional fields are copied exactly as given, so null strings and null dates stay
            // null. These assignments run before any required-field check; if a later check
            // throws, the half-filled instance is never returned to the caller.
            this.JobId = jobId;
            this.JobName = jobName;
            this.OwnedBy = ownedBy;
            this.CreatedBy = createdBy;
            this.Notes = notes;
            this.Description = description;
            this.CreatedDate = createdDate;
            this.StartDate = startDate;
            this.StartedDate = startedDate;
            this.DueDate = dueDate;
            this.EndDate = endDate;
            this.ParentJob = parentJob;
            // PercentComplete is a plain double with no range check here, so a value such as 150
            // or -5 is stored unchanged.
            this.PercentComplete = percentComplete;
            // to ensure "priority" is required (not null)
            if (priority == null)
            {
                // Required checks run in a fixed order: priority, diagramId, diagramName,
                // currentSteps, jobStatus, jobTemplateId, jobTemplateName, activeVersions. Only
                // the first null one is named in the exception, and a call that omits all of them
                // fails here on priority. Only null is rejected, so an empty string passes.
                throw new System.IO.InvalidDataException("priority is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.Priority = priority;
            }
            // to ensure "diagramId" is required (not null)
            if (diagramId == null)
            {
                // This check is reached only when priority was non-null, so a caller fixing one
                // reported field may then hit the next one in the sequence.
                throw new System.IO.InvalidDataException("diagramId is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.DiagramId = diagramId;
            }
            // DiagramVersion is a non-nullable int, so leaving it out stores 0 rather than marking
            // the value as missing.
            this.DiagramVersion = diagramVersion;
            // to ensure "diagramName" is required (not null)
            if (diagramName == null)
            {
                throw new System.IO.InvalidDataException("diagramName is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.DiagramName = diagramName;
            }
            // to ensure "currentSteps" is required (not null)
            if (currentSteps == null)
            {
                // An empty list satisfies this check; only a null reference is rejected.
                throw new System.IO.InvalidDataException("currentSteps is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.CurrentSteps = currentSteps;
            }
            // to ensure "jobStatus" is required (not null)
            if (jobStatus == null)
            {
                // Any non-null string is accepted as the status; no set of allowed values is
                // enforced here.
                throw new System.IO.InvalidDataException("jobStatus is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.JobStatus = jobStatus;
            }
            // to ensure "jobTemplateId" is required (not null)
            if (jobTemplateId == null)
            {
                throw new System.IO.InvalidDataException("jobTemplateId is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.JobTemplateId = jobTemplateId;
            }
            // to ensure "jobTemplateName" is required (not null)
            if (jobTemplateName == null)
            {
                throw new System.IO.InvalidDataException("jobTemplateName is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.JobTemplateName = jobTemplateName;
            }
            // ExtendedProperties, RelatedProperties and Holds may be null; Equals and GetHashCode
            // both accept a null list for these.
            this.ExtendedProperties = extendedProperties;
            this.RelatedProperties = relatedProperties;
            this.Holds = holds;
            // to ensure "activeVersions" is required (not null)
            if (activeVersions == null)
            {
                // This is the last required check, so once it passes every remaining field is
                // assigned without validation.
                throw new System.IO.InvalidDataException("activeVersions is a required property for EsriWorkflowModelsRestJob and cannot be null");
            }
            else
            {
                this.ActiveVersions = activeVersions;
            }
            // HasLocation and Archived are nullable, so null stays distinct from 0 or false in
            // Equals and GetHashCode.
            this.HasLocation = hasLocation;
            this.ParentJobRefId = parentJobRefId;
            // Closed is a plain bool, so leaving it out yields false.
            this.Closed = closed;
            this.ClosedBy = closedBy;
            this.Archived = archived;
            this.JobId = jobId;
            this.JobName = jobName;
            this.OwnedBy = ownedBy;
            this.CreatedBy = createdBy;
            this.Notes = notes;
            this.Description = description;
            this.CreatedDate = createdDate;
            this.StartDate = startDate;
            this.StartedDate = startedDate;
            this.DueDate = dueDate;
            this.EndDate = endDate;
            this.ParentJob = parentJob;
            this.ExtendedProperties = extendedProperties;
            this.RelatedProperties = relatedProperties;
            this.Holds = holds;
            this.HasLocation = hasLocation;
            this.ParentJobRefId = parentJobRefId;
            this.ClosedBy = closedBy;
            this.Archived = archived;
        }

        /// <summary>
        /// Job unique ID
        /// </summary>
        /// <value>Job unique ID</value>
        [System.Runtime.Serialization.DataMember(Name = "jobId", EmitDefaultValue = true)]
        public string JobId { get; set; }

        /// <summary>
        /// Job Name
        /// </summary>
        /// <value>Job Name</value>
        [System.Runtime.Serialization.DataMember(Name = "jobName", EmitDefaultValue = true)]
        public string JobName { get; set; }

        /// <summary>
        /// Job owner
        /// </summary>
        /// <value>Job owner</value>
        [System.Runtime.Serialization.DataMember(Name = "ownedBy", EmitDefaultValue = true)]
        public string OwnedBy { get; set; }

        /// <summary>
        /// Job creator
        /// </summary>
        /// <value>Job creator</value>
        [System.Runtime.Serialization.DataMember(Name = "createdBy", EmitDefaultValue = true)]
        public string CreatedBy { get; set; }

        /// <summary>
        /// Job notes
        /// </summary>
        /// <value>Job notes</value>
        [System.Runtime.Serialization.DataMember(Name = "notes", EmitDefaultValue = true)]
        public string Notes { get; set; }

        /// <summary>
        /// Job description
        /// </summary>
        /// <value>Job description</value>
        [System.Runtime.Serialization.DataMember(Name = "description", EmitDefaultValue = true)]
        public string Description { get; set; }

        /// <summary>
        /// Job creation date
        /// </summary>
        /// <value>Job creation date</value>
        [System.Runtime.Serialization.DataMember(Name = "createdDate", EmitDefaultValue = true)]
        public System.DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Date job was started first
        /// </summary>
        /// <value>Date job was started first</value>
        [System.Runtime.Serialization.DataMember(Name = "startDate", EmitDefaultValue = true)]
        public System.DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or Sets StartedDate
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "startedDate", EmitDefaultValue = true)]
        public System.DateTime? StartedDate { get; set; }

        /// <summary>
        /// Job due date
        /// </summary>
        /// <value>Job due date</value>
        [System.Runtime.Serialization.DataMember(Name = "dueDate", EmitDefaultValue = true)]
        public System.DateTime? DueDate { get; set; }

        /// <summary>
        /// Job closed date.  Not set if job is not closed
        /// </summary>
        /// <value>Job closed date.  Not set if job is not closed</value>
        [System.Runtime.Serialization.DataMember(Name = "endDate", EmitDefaultValue = true)]
        public System.DateTime? EndDate { get; set; }

        /// <summary>
        /// Parent job unique ID
        /// </summary>
        /// <value>Parent job unique ID</value>
        [System.Runtime.Serialization.DataMember(Name = "parentJob", EmitDefaultValue = true)]
        public string ParentJob { get; set; }

        /// <summary>
        /// Percentage of the job complete
        /// </summary>
        /// <value>Percentage of the job complete</value>
        [System.Runtime.Serialization.DataMember(Name = "percentComplete", EmitDefaultValue = true)]
        public double PercentComplete { get; set; }

        /// <summary>
        /// Job priority
        /// </summary>
        /// <value>Job priority</value>
        [System.Runtime.Serialization.DataMember(Name = "priority", EmitDefaultValue = true)]
        public string Priority { get; set; }

        /// <summary>
        /// Diagram ID
        /// </summary>
        /// <value>Diagram ID</value>
        [System.Runtime.Serialization.DataMember(Name = "diagramId", EmitDefaultValue = true)]
        public string DiagramId { get; set; }

        /// <summary>
        /// Diagram version
        /// </summary>
        /// <value>Diagram version</value>
        [System.Runtime.Serialization.DataMember(Name = "diagramVersion", EmitDefaultValue = true)]
        public int DiagramVersion { get; set; }

        /// <summary>
        /// Diagram name
        /// </summary>
        /// <value>Diagram name</value>
        [System.Runtime.Serialization.DataMember(Name = "diagramName", EmitDefaultValue = true)]
        public string DiagramName { get; set; }

        /// <summary>
        /// Current steps in progress
        /// </summary>
        /// <value>Current steps in progress</value>
        [System.Runtime.Serialization.DataMember(Name = "currentSteps", EmitDefaultValue = true)]
        public System.Collections.Generic.List<EsriWorkflowModelsRestCurrentStep> CurrentSteps { get; set; }

        /// <summary>
        /// Job status
        /// </summary>
        /// <value>Job status</value>
        [System.Runtime.Serialization.DataMember(Name = "jobStatus", EmitDefaultValue = true)]
        public string JobStatus { get; set; }

        /// <summary>
        /// Gets or Sets JobTemplateId
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "jobTemplateId", EmitDefaultValue = true)]
        public string JobTemplateId { get; set; }

        /// <summary>
        /// Gets or Sets JobTemplateName
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "jobTemplateName", EmitDefaultValue = true)]
        public string JobTemplateName { get; set; }

        /// <summary>
        /// Gets or Sets ExtendedProperties
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "extendedProperties", EmitDefaultValue = true)]
        public System.Collections.Generic.List<EsriWorkflowModelsRestJobExtendedPropertyTable> ExtendedProperties { get; set; }

        /// <summary>
        /// Gets or Sets RelatedProperties
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "relatedProperties", EmitDefaultValue = true)]
        public System.Collections.Generic.List<EsriWorkflowModelsRestJobRelatedPropertyTable> RelatedProperties { get; set; }

        /// <summary>
        /// Gets or Sets Holds
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "holds", EmitDefaultValue = true)]
        public System.Collections.Generic.List<EsriWorkflowModelsRestHold> Holds { get; set; }

        /// <summary>
        /// Gets or Sets ActiveVersions
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "activeVersions", EmitDefaultValue = true)]
        public System.Collections.Generic.List<EsriWorkflowModelsRestActiveVersion> ActiveVersions { get; set; }

        /// <summary>
        /// Gets or Sets HasLocation
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "hasLocation", EmitDefaultValue = true)]
        public int? HasLocation { get; set; }

        /// <summary>
        /// Gets or Sets ParentJobRefId
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "parentJobRefId", EmitDefaultValue = true)]
        public string ParentJobRefId { get; set; }

        /// <summary>
        /// Gets or Sets Closed
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "closed", EmitDefaultValue = true)]
        public bool Closed { get; set; }

        /// <summary>
        /// Gets or Sets ClosedBy
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "closedBy", EmitDefaultValue = true)]
        public string ClosedBy { get; set; }

        /// <summary>
        /// Gets or Sets Archived
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "archived", EmitDefaultValue = true)]
        public bool? Archived { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each property becomes one indented "Name: value" line. A null string or an empty
            // nullable appends nothing, which leaves the label followed by an empty value, for
            // example "  Notes: ".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("class EsriWorkflowModelsRestJob {\n");
            sb.Append("  JobId: ").Append(JobId).Append("\n");
            sb.Append("  JobName: ").Append(JobName).Append("\n");
            sb.Append("  OwnedBy: ").Append(OwnedBy).Append("\n");
            sb.Append("  CreatedBy: ").Append(CreatedBy).Append("\n");
            sb.Append("  Notes: ").Append(Notes).Append("\n");
            sb.Append("  Description: ").Append(Description).Append("\n");
            // Dates are formatted through DateTime.ToString, so the text follows the current
            // culture.
            sb.Append("  CreatedDate: ").Append(CreatedDate).Append("\n");
            sb.Append("  StartDate: ").Append(StartDate).Append("\n");
            sb.Append("  StartedDate: ").Append(StartedDate).Append("\n");
            sb.Append("  DueDate: ").Append(DueDate).Append("\n");
            sb.Append("  EndDate: ").Append(EndDate).Append("\n");
            sb.Append("  ParentJob: ").Append(ParentJob).Append("\n");
            // The double is formatted with the current culture, so 12.5 may appear as 12,5 on some
            // systems.
            sb.Append("  PercentComplete: ").Append(PercentComplete).Append("\n");
            sb.Append("  Priority: ").Append(Priority).Append("\n");
            sb.Append("  DiagramId: ").Append(DiagramId).Append("\n");
            sb.Append("  DiagramVersion: ").Append(DiagramVersion).Append("\n");
            sb.Append("  DiagramName: ").Append(DiagramName).Append("\n");
            // Lists are appended through their own ToString, which for List gives the type name
            // rather than the elements.
            sb.Append("  CurrentSteps: ").Append(CurrentSteps).Append("\n");
            sb.Append("  JobStatus: ").Append(JobStatus).Append("\n");
            sb.Append("  JobTemplateId: ").Append(JobTemplateId).Append("\n");
            sb.Append("  JobTemplateName: ").Append(JobTemplateName).Append("\n");
            sb.Append("  ExtendedProperties: ").Append(ExtendedProperties).Append("\n");
            sb.Append("  RelatedProperties: ").Append(RelatedProperties).Append("\n");
            sb.Append("  Holds: ").Append(Holds).Append("\n");
            sb.Append("  ActiveVersions: ").Append(ActiveVersions).Append("\n");
            sb.Append("  HasLocation: ").Append(HasLocation).Append("\n");
            sb.Append("  ParentJobRefId: ").Append(ParentJobRefId).Append("\n");
            // Booleans print as True or False through bool.ToString.
            sb.Append("  Closed: ").Append(Closed).Append("\n");
            sb.Append("  ClosedBy: ").Append(ClosedBy).Append("\n");
            sb.Append("  Archived: ").Append(Archived).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft.Json honours the DataContract and DataMember attributes, so the JSON keys
            // are the DataMember names such as jobId rather than the C# property names.
            // EmitDefaultValue = true keeps nulls and default values such as false and 0 in the
            // output. Reading the JSON back goes through the protected constructor, so it skips
            // the required-field checks.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast turns null or an object of another type into null, and the typed
            // overload answers that with false.
            return Equals(input as EsriWorkflowModelsRestJob);
        }

        /// <summary>
        /// Returns true if EsriWorkflowModelsRestJob instances are equal
        /// </summary>
        /// <param name="input">Instance of EsriWorkflowModelsRestJob to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EsriWorkflowModelsRestJob input)
        {
            // A null argument is never equal to an existing instance.
            if (input == null)
            {
                return false;
            }
            // Properties are compared in declaration order, and the chain stops at the first
            // mismatch. Null matches only null. Strings compare ordinally, so "Open" and "open"
            // differ, and dates compare by ticks, ignoring DateTimeKind. For PercentComplete the
            // Equals branch makes NaN equal NaN, although NaN == NaN is false. Lists match when
            // they are the same instance, or when both are non-null with the same elements in the
            // same order by element Equals. So [a, b] differs from [b, a], and a null list differs
            // from an empty one.
            return
                (
                    this.JobId == input.JobId ||
                    (this.JobId != null &&
                    this.JobId.Equals(input.JobId))
                ) &&
                (
                    this.JobName == input.JobName ||
                    (this.JobName != null &&
                    this.JobName.Equals(input.JobName))
                ) &&
                (
                    this.OwnedBy == input.OwnedBy ||
                    (this.OwnedBy != null &&
                    this.OwnedBy.Equals(input.OwnedBy))
                ) &&
                (
                    this.CreatedBy == input.CreatedBy ||
                    (this.CreatedBy != null &&
                    this.CreatedBy.Equals(input.CreatedBy))
                ) &&
                (
                    this.Notes == input.Notes ||
                    (this.Notes != null &&
                    this.Notes.Equals(input.Notes))
                ) &&
                (
                    this.Description == input.Description ||
                    (this.Description != null &&
                    this.Description.Equals(input.Description))
                ) &&
                (
                    this.CreatedDate == input.CreatedDate ||
                    (this.CreatedDate != null &&
                    this.CreatedDate.Equals(input.CreatedDate))
                ) &&
                (
                    this.StartDate == input.StartDate ||
                    (this.StartDate != null &&
                    this.StartDate.Equals(input.StartDate))
                ) &&
                (
                    this.StartedDate == input.StartedDate ||
                    (this.StartedDate != null &&
                    this.StartedDate.Equals(input.StartedDate))
                ) &&
                (
                    this.DueDate == input.DueDate ||
                    (this.DueDate != null &&
                    this.DueDate.Equals(input.DueDate))
                ) &&
                (
                    this.EndDate == input.EndDate ||
                    (this.EndDate != null &&
                    this.EndDate.Equals(input.EndDate))
                ) &&
                (
                    this.ParentJob == input.ParentJob ||
                    (this.ParentJob != null &&
                    this.ParentJob.Equals(input.ParentJob))
                ) &&
                (
                    this.PercentComplete == input.PercentComplete ||
                    this.PercentComplete.Equals(input.PercentComplete)
                ) &&
                (
                    this.Priority == input.Priority ||
                    (this.Priority != null &&
                    this.Priority.Equals(input.Priority))
                ) &&
                (
                    this.DiagramId == input.DiagramId ||
                    (this.DiagramId != null &&
                    this.DiagramId.Equals(input.DiagramId))
                ) &&
                (
                    this.DiagramVersion == input.DiagramVersion ||
                    this.DiagramVersion.Equals(input.DiagramVersion)
                ) &&
                (
                    this.DiagramName == input.DiagramName ||
                    (this.DiagramName != null &&
                    this.DiagramName.Equals(input.DiagramName))
                ) &&
                (
                    this.CurrentSteps == input.CurrentSteps ||
                    this.CurrentSteps != null &&
                    input.CurrentSteps != null &&
                    this.CurrentSteps.SequenceEqual(input.CurrentSteps)
                ) &&
                (
                    this.JobStatus == input.JobStatus ||
                    (this.JobStatus != null &&
                    this.JobStatus.Equals(input.JobStatus))
                ) &&
                (
                    this.JobTemplateId == input.JobTemplateId ||
                    (this.JobTemplateId != null &&
                    this.JobTemplateId.Equals(input.JobTemplateId))
                ) &&
                (
                    this.JobTemplateName == input.JobTemplateName ||
                    (this.JobTemplateName != null &&
                    this.JobTemplateName.Equals(input.JobTemplateName))
                ) &&
                (
                    this.ExtendedProperties == input.ExtendedProperties ||
                    this.ExtendedProperties != null &&
                    input.ExtendedProperties != null &&
                    this.ExtendedProperties.SequenceEqual(input.ExtendedProperties)
                ) &&
                (
                    this.RelatedProperties == input.RelatedProperties ||
                    this.RelatedProperties != null &&
                    input.RelatedProperties != null &&
                    this.RelatedProperties.SequenceEqual(input.RelatedProperties)
                ) &&
                (
                    this.Holds == input.Holds ||
                    this.Holds != null &&
                    input.Holds != null &&
                    this.Holds.SequenceEqual(input.Holds)
                ) &&
                (
                    this.ActiveVersions == input.ActiveVersions ||
                    this.ActiveVersions != null &&
                    input.ActiveVersions != null &&
                    this.ActiveVersions.SequenceEqual(input.ActiveVersions)
                ) &&
                (
                    this.HasLocation == input.HasLocation ||
                    (this.HasLocation != null &&
                    this.HasLocation.Equals(input.HasLocation))
                ) &&
                (
                    this.ParentJobRefId == input.ParentJobRefId ||
                    (this.ParentJobRefId != null &&
                    this.ParentJobRefId.Equals(input.ParentJobRefId))
                ) &&
                (
                    this.Closed == input.Closed ||
                    this.Closed.Equals(input.Closed)
                ) &&
                (
                    this.ClosedBy == input.ClosedBy ||
                    (this.ClosedBy != null &&
                    this.ClosedBy.Equals(input.ClosedBy))
                ) &&
                (
                    this.Archived == input.Archived ||
                    (this.Archived != null &&
                    this.Archived.Equals(input.Archived))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Repeated multiplication by 59 quickly exceeds the int range; unchecked makes it wrap
            // instead of throwing, even in a checked build.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each included value computes hash * 59 + valueHash.
                // Take a job whose reference fields are all null and whose PercentComplete is 0.0,
                // DiagramVersion 0 and Closed false. Only those three fold in, each adding 0:
                // 41*59 = 2419, then 2419*59 = 142721, then 142721*59 = 8420539.
                int hashCode = 41;
                // A null field is skipped rather than folded in as zero, so it does not advance
                // the multiplier. Equal objects still hash alike, because Equals also treats null
                // as matching only null.
                if (this.JobId != null)
                {
                    hashCode = (hashCode * 59) + this.JobId.GetHashCode();
                }
                if (this.JobName != null)
                {
                    hashCode = (hashCode * 59) + this.JobName.GetHashCode();
                }
                if (this.OwnedBy != null)
                {
                    hashCode = (hashCode * 59) + this.OwnedBy.GetHashCode();
                }
                if (this.CreatedBy != null)
                {
                    hashCode = (hashCode * 59) + this.CreatedBy.GetHashCode();
                }
                if (this.Notes != null)
                {
                    hashCode = (hashCode * 59) + this.Notes.GetHashCode();
                }
                if (this.Description != null)
                {
                    hashCode = (hashCode * 59) + this.Description.GetHashCode();
                }
                if (this.CreatedDate != null)
                {
                    hashCode = (hashCode * 59) + this.CreatedDate.GetHashCode();
                }
                if (this.StartDate != null)
                {
                    hashCode = (hashCode * 59) + this.StartDate.GetHashCode();
                }
                if (this.StartedDate != null)
                {
                    hashCode = (hashCode * 59) + this.StartedDate.GetHashCode();
                }
                if (this.DueDate != null)
                {
                    hashCode = (hashCode * 59) + this.DueDate.GetHashCode();
                }
                if (this.EndDate != null)
                {
                    hashCode = (hashCode * 59) + this.EndDate.GetHashCode();
                }
                if (this.ParentJob != null)
                {
                    hashCode = (hashCode * 59) + this.ParentJob.GetHashCode();
                }
                // Value-type fields are always folded in, even at their default value.
                hashCode = (hashCode * 59) + this.PercentComplete.GetHashCode();
                if (this.Priority != null)
                {
                    hashCode = (hashCode * 59) + this.Priority.GetHashCode();
                }
                if (this.DiagramId != null)
                {
                    hashCode = (hashCode * 59) + this.DiagramId.GetHashCode();
                }
                // An int hashes to its own value, so diagram version 3 adds 3 at this step.
                hashCode = (hashCode * 59) + this.DiagramVersion.GetHashCode();
                if (this.DiagramName != null)
                {
                    hashCode = (hashCode * 59) + this.DiagramName.GetHashCode();
                }
                // List elements are folded one by one in order, with null elements counting as 0,
                // which matches the order-sensitive comparison in Equals. A null list and an empty
                // list both leave the hash unchanged.
                if (this.CurrentSteps != null)
                {
                    foreach (var step in this.CurrentSteps)
                        hashCode = (hashCode * 59) + (step == null ? 0 : step.GetHashCode());
                }
                if (this.JobStatus != null)
                {
                    hashCode = (hashCode * 59) + this.JobStatus.GetHashCode();
                }
                if (this.JobTemplateId != null)
                {
                    hashCode = (hashCode * 59) + this.JobTemplateId.GetHashCode();
                }
                if (this.JobTemplateName != null)
                {
                    hashCode = (hashCode * 59) + this.JobTemplateName.GetHashCode();
                }
                // The same element-wise folding applies to the extended, related, hold and active
                // version lists, so each element type's own GetHashCode decides how an entry
                // contributes.
                if (this.ExtendedProperties != null)
                {
                    foreach (var table in this.ExtendedProperties)
                        hashCode = (hashCode * 59) + (table == null ? 0 : table.GetHashCode());
                }
                if (this.RelatedProperties != null)
                {
                    foreach (var table in this.RelatedProperties)
                        hashCode = (hashCode * 59) + (table == null ? 0 : table.GetHashCode());
                }
                if (this.Holds != null)
                {
                    foreach (var hold in this.Holds)
                        hashCode = (hashCode * 59) + (hold == null ? 0 : hold.GetHashCode());
                }
                if (this.ActiveVersions != null)
                {
                    foreach (var version in this.ActiveVersions)
                        hashCode = (hashCode * 59) + (version == null ? 0 : version.GetHashCode());
                }
                if (this.HasLocation != null)
                {
                    hashCode = (hashCode * 59) + this.HasLocation.GetHashCode();
                }
                if (this.ParentJobRefId != null)
                {
                    hashCode = (hashCode * 59) + this.ParentJobRefId.GetHashCode();
                }
                // Closed is a plain bool, contributing 1 for true and 0 for false.
                hashCode = (hashCode * 59) + this.Closed.GetHashCode();
                if (this.ClosedBy != null)
                {
                    hashCode = (hashCode * 59) + this.ClosedBy.GetHashCode();
                }
                // Archived is tested for null first, so null leaves the hash as it was, while
                // false multiplies it by 59 and adds 0.
                if (this.Archived != null)
                {
                    hashCode = (hashCode * 59) + this.Archived.GetHashCode();
                }
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No property rules are checked here; the null checks exist only in the public
            // constructor. An instance built through the JSON constructor, or changed later
            // through its setters, is never reported invalid by this method.
            yield break;
        }
    }

}
