/*
 * Converts the REST job template model into the internal JobTemplate. ToJobTemplate first maps the
 * three enum fields through private helpers, then copies every other field straight across into a
 * new object. Unknown states become Draft, unknown assignment types become Unassigned, and a
 * missing or unknown start date type becomes null.
 */
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  internal static class JobTemplateTranslator
  {
    internal static JobTemplate ToJobTemplate(this Swagger.Model.EsriWorkflowModelsRestJobTemplate jobTemplate)
    {
      // A null template returns null rather than throwing.
      if (jobTemplate == null)
        return null;

      var templateState = GetJobTemplateState(jobTemplate.State);
      var assignedType = GetAssignedType(jobTemplate.DefaultAssignedType);
      var jobStartDateType = GetJobStartDateType(jobTemplate.JobStartDateType);

      // Extended property table definitions go through ToExtendedPropertyTables, while the
      // nullable duration and dates are copied as they are.
      return new JobTemplate()
      {
        JobTemplateId = jobTemplate.JobTemplateId,
        JobTemplateName = jobTemplate.JobTemplateName,
        Description = jobTemplate.Description,
        Category = jobTemplate.Category,
        DiagramName = jobTemplate.DiagramName,
        DiagramId = jobTemplate.DiagramId,
        State = templateState,
        DefaultDescription = jobTemplate.DefaultDescription,
        DefaultAssignedTo = jobTemplate.DefaultAssignedTo,
        DefaultAssignedType = assignedType,
        DefaultJobDuration = jobTemplate.DefaultJobDuration,
        DefaultDueDate = jobTemplate.DefaultDueDate,
        DefaultStartDate = jobTemplate.DefaultStartDate,
        DefaultPriorityName = jobTemplate.DefaultPriorityName,
        DefaultJobName = jobTemplate.DefaultJobName,
        JobStartDateType = jobStartDateType,
        ExtendedPropertyTableDefinitions = jobTemplate.ExtendedPropertyTableDefinitions.ToExtendedPropertyTables()
      };
    }

    /// <summary>
    /// Active and Retired map one to one, and every other state becomes Draft, the same rule
    /// JobTemplateDescriptionTranslator applies.
    /// </summary>
    private static JobTemplateState GetJobTemplateState(EsriWorkflowModelsRestJobTemplate.StateEnum state)
    {
      JobTemplateState templateState;
      switch (state)
      {
        case EsriWorkflowModelsRestJobTemplate.StateEnum.Active:
          templateState = JobTemplateState.Active;
          break;
        case EsriWorkflowModelsRestJobTemplate.StateEnum.Retired:
          templateState = JobTemplateState.Retired;
          break;
        default:
          templateState = JobTemplateState.Draft;
          break;
      }
      return templateState;
    }

    private static AssignedType GetAssignedType(EsriWorkflowModelsRestAssignedType assignedType)
    {
      // Unassigned is the fallback, so only User and Group change the result and any other value
      // yields Unassigned.
      AssignedType type = AssignedType.Unassigned;
      if (assignedType == EsriWorkflowModelsRestAssignedType.User)
        type = AssignedType.User;
      else if (assignedType == EsriWorkflowModelsRestAssignedType.Group)
        type = AssignedType.Group;

      return type;
    }

    private static JobStartDateType? GetJobStartDateType(EsriWorkflowModelsRestJobTemplate.JobStartDateTypeEnum? dateType)
    {
      JobStartDateType? type = null;

      // A null input matches no case, so null and any value besides CreationDate and SpecificDate
      // leave the result null.
      switch (dateType)
      {
        case EsriWorkflowModelsRestJobTemplate.JobStartDateTypeEnum.CreationDate:
          type = JobStartDateType.CreationDate;
          break;
        case EsriWorkflowModelsRestJobTemplate.JobStartDateTypeEnum.SpecificDate:
          type = JobStartDateType.SpecificDate;
          break;
      }

      return type;
    }
  }
}
