using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Views;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Workflow.Client.JobDetailsPanel;
using ArcGIS.Desktop.Workflow.Client.Events;
using Attachment = ArcGIS.Desktop.Workflow.Client.Models.Attachment;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    //
    // Summary:
    //     Workflow pane modes.
    internal enum PaneMode { Normal, Create, Portal, Error, Loading, JobProperties, Configure, HelpLink };
}
