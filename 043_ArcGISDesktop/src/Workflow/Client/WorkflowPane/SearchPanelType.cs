/*
 * Names the three kinds of search panel: selected, shared and custom; Selected, being 0, is the
 * default value.
 */
using ArcGIS.Desktop.Workflow.Client.Enums;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System.Windows;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    internal enum SearchPanelType { Selected, Shared, Custom }
}
