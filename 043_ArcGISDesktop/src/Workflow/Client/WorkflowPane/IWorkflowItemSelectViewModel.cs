/*
 * Declares the view model for choosing a portal and a workflow item on it. It covers
 * initialization from optional connection info, the portal list and the selected portal, the item
 * list and the selected item, and flags for items present, connection and error. An event signals
 * when the pane's mode changes.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    internal interface IWorkflowItemSelectViewModel
    {
        /// <summary>
        /// Both arguments are optional: connInfo defaults to null and connected to false.
        /// </summary>
        Task InitializePortalSelect(WorkflowConnectionInfo connInfo = null, bool connected = false);

        string SelectedPortal { get; set; }

        PortalWorkflowItem SelectedWorkflowItem { get; set; }

        /// <summary>
        /// The list is read-only to its users, but the property itself can be replaced.
        /// </summary>
        IReadOnlyList<PortalWorkflowItem> WorkflowItems { get; set; }

        List<String> Portals { get; set; }

        bool HasWorkflowItems { get; set; }

        bool IsConnected { get; set; }

        bool HasError { get; set; }

        /// <summary>
        /// Indicates that the pane has toggled from loading to ready, making the tabs visible
        /// </summary>
        event EventHandler<PaneModeChangedEventArgs> PaneModeChanged;
    }
}
