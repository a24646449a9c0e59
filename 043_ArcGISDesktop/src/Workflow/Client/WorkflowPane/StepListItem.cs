using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Views;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Client.Events;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    // Represents the execution state of a step in the question
    internal enum StepExecutionState
    {
        /// <summary>
        /// Values start at 1, so a default of zero is not a valid state.
        /// </summary>
        Active = 1, Starting, Running, Paused, Error, Stopped, Stopping,
        /// <summary>
        /// Hold and ScheduledHold mark steps blocked by job holds rather than by running.
        /// </summary>
        StepInfoRequired, Hold, ScheduledHold
    }
    // Represents the mode of execution for a step in the question
    internal enum StepExecutionMode { None = 1, Indirect, Direct }
}
