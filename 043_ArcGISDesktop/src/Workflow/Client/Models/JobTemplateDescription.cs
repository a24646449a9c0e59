/*
 * Holds the summary fields of a job template. JobTemplateDescriptionTranslator builds it, and
 * JobTemplate extends it with default values.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
  internal class JobTemplateDescription
  {
    public string JobTemplateId { get; internal set; }

    public string JobTemplateName { get; internal set; }

    public string Description { get; internal set; }

    public string Category { get; internal set; }

    public string DiagramName { get; internal set; }

    public JobTemplateState State { get; internal set; }
  }
}
