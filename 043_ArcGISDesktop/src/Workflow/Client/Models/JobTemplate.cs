/*
 * Holds a job template's default values for new jobs on top of the summary fields it inherits.
 * JobTemplateTranslator fills each property from the REST template model.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  internal class JobTemplate : JobTemplateDescription
  {
    public string DiagramId { get; internal set; }

    public string DefaultDescription { get; internal set; }

    public string DefaultAssignedTo { get; internal set; }

    public AssignedType DefaultAssignedType { get; internal set; }

    /// <summary>
    /// The duration and both dates are nullable and are copied unchanged, so null means the
    /// template sets no default.
    /// </summary>
    public int? DefaultJobDuration { get; internal set; }

    public DateTime? DefaultDueDate { get; internal set; }

    public DateTime? DefaultStartDate { get; internal set; }

    public string DefaultPriorityName { get; internal set; }

    public string DefaultJobName { get; internal set; }

    /// <summary>
    /// Null when the REST start date type is missing or is neither CreationDate nor SpecificDate.
    /// </summary>
    public JobStartDateType? JobStartDateType { get; internal set; }

    public List<ExtendedPropertyTableDefinition> ExtendedPropertyTableDefinitions { get; internal set; }
  }
}
