using System;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// A toast that tells of a network analysis tool whose parameters failed validation.
  /// </summary>
  internal class ErrorToastMessage : Notification
  {
    public ErrorToastMessage() : base(NotificationLevel.Application, NotificationType.Error)
    {
    }

    /// <summary>
    /// Shows the validation errors collected for the tool as an application notification; the
    /// help context opens the tool's help topic.
    /// </summary>
    public static void Notify(ToolValidationData toolValidationData, string toolPath, string helpContextID)
    {
      var errorMessages = toolValidationData?.ErrorMessages ?? Array.Empty<IGPMessage>();
      var description = string.Format(NASolveRes.GPValidateErrorDescription_Format1ArgToolPath, toolPath);
      FrameworkApplication.AddNotification(new ErrorToastMessage
      {
        Title = NASolveRes.GPValidateErrorTitle,
        Message = string.Join(Environment.NewLine, new[] { description }.Concat(errorMessages.Select(message => message.Text))),
        HelpTopic = helpContextID
      });
    }
  }
}
