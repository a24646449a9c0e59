using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  internal static class StepArgumentBuilder
  {
    /// <summary>
    /// Converts the OpenProProjectItemsStepInfoRequiredMessage to the ProMappingStepArgs Args.
    /// </summary>
    /// <param name="msg">The Client message</param>
    /// <returns></returns>
    public static ProMappingStepArgs ToArgs(this OpenProProjectItemsStepInfoRequiredMessage msg)
    {
      // Copies the message fields one to one; only CloseProProject is changed, with a null value
      // becoming false.
      return new ProMappingStepArgs
      {
        JobId = msg.JobId,
        StepId = msg.StepId,
        ProjectInfo = msg.ProjectInfo,
        OpenProItems = msg.OpenProItems,
        ImportPortalItems = msg.ImportPortalItems,
        ProCommands = msg.ProCommands,
        ActiveVersions = msg.ActiveVersions,
        ZoomToLocation = msg.ZoomToLocation,
        ErrorInspector = msg.ErrorInspector,
        CloseProProject = msg.CloseProProject ?? false,
        RestrictEdits = msg.RestrictEdits,
        SynchronizeReplica = msg.SynchronizeReplica
      };
    }

    /// <summary>
    /// Converts the DefineLocationStepInfoRequiredMessage to the DefineLocationStepArgs.
    /// </summary>
    /// <param name="msg">The Client message</param>
    /// <returns></returns>
    public static DefineLocationStepArgs ToArgs(this DefineLocationStepInfoRequiredMessage msg)
    {
      // Carries only the job, step, location map and geometry type a location step needs.
      return new DefineLocationStepArgs
      {
        JobId = msg.JobId,
        StepId = msg.StepId,
        LocationMap = msg.LocationMap,
        GeometryType = msg.GeometryType
      };
    }

    /// <summary>
    /// Converts the OpenAppStepInfoRequiredMessage to the OpenAppStepArgs Args.
    /// </summary>
    /// <param name="msg">The Client message</param>
    /// <returns></returns>
    public static OpenAppStepArgs ToArgs(this OpenAppStepInfoRequiredMessage msg)
    {
      // The message's AppUrl becomes Url on the args.
      return new OpenAppStepArgs
      {
        JobId = msg.JobId,
        StepId = msg.StepId,
        Url = msg.AppUrl
      };
    }

    /// <summary>
    /// Converts the ProGPStepInfoRequiredMessage to the ProGPStepArgs Args.
    /// </summary>
    /// <param name="msg">The Client message</param>
    /// <returns></returns>
    public static ProGPStepArgs ToArgs(this ProGPStepInfoRequiredMessage msg)
    {
      // Parameters and GP log settings are passed unchanged for the tool run.
      return new ProGPStepArgs
      {
        JobId = msg.JobId,
        StepId = msg.StepId,
        ToolboxType = msg.ToolboxType,
        Toolbox = msg.Toolbox,
        ToolName = msg.ToolName,
        Visible = msg.Visible,
        IsGPLogAttached = msg.IsGPLogAttached,
        GPLogAttachmentFolder = msg.GPLogAttachmentFolder,
        Parameters = msg.Parameters
      };
    }
  }
}
