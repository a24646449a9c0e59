/*
 * Converts a REST job template description into the internal JobTemplateDescription as an
 * extension method. The text fields are copied straight across, and the REST state enum is mapped
 * onto JobTemplateState.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
  internal static class JobTemplateDescriptionTranslator
  {
    internal static JobTemplateDescription ToJobTemplateDescription(this Swagger.Model.EsriWorkflowModelsRestJobTemplateDescription jobTemplateDesc)
    {
      // A null description returns null rather than throwing.
      if (jobTemplateDesc == null)
        return null;

      JobTemplateState templateState;
      switch (jobTemplateDesc.State)
      {
        case Swagger.Model.EsriWorkflowModelsRestJobTemplateDescription.StateEnum.Active:
          templateState = JobTemplateState.Active;
          break;
        case Swagger.Model.EsriWorkflowModelsRestJobTemplateDescription.StateEnum.Retired:
          templateState = JobTemplateState.Retired;
          break;
        // Active and Retired map one to one, and any other REST state becomes Draft.
        default:
          templateState = JobTemplateState.Draft;
          break;
      }

      return new JobTemplateDescription()
      {
        JobTemplateId = jobTemplateDesc.JobTemplateId,
        JobTemplateName = jobTemplateDesc.JobTemplateName,
        Description = jobTemplateDesc.Description,
        Category = jobTemplateDesc.Category,
        DiagramName = jobTemplateDesc.DiagramName,
        State = templateState
      };
    }
  }
}
