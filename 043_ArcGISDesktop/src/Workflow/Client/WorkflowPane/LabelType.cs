using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    //
    // Summary:
    //     Define the type of label as defined by REST API.
    internal enum LabelType { Success, Warning, Error, Hold, ScheduledHold, Dependency, None }
}
