using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    // Job Search panel filters
    internal enum SearchResultsFilter { AllJobs = 0, HighPriorityJobs = 1, OverdueJobs = 2, NewJobs = 3 }
}
