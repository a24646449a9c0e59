using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;

namespace ArcGIS.Desktop.Workflow.Client
{
    /// <summary>
    /// What the managers, the pane and the steps ask of the workflow client module: the active connection, the
    /// server's api factory and message handler, the locks, and the connect, reconnect and subscribe calls.
    /// Tests put their own module in its place (WorkflowClientModule.This).
    /// </summary>
    internal interface IWorkflowClientModule
    {
        IWorkflowPortalHelper PortalHelper { get; }
        ISwaggerApiFactory SwaggerApiFactory { get; }
        IWebSocketHandler MessageHandler { get; }
        IMapLocker MapLocker { get; }
        WorkflowPaneViewModel WorkflowPane { get; }

        bool IsConnectedInternal { get; }
        string ItemIdInternal { get; }
        /// <summary>The server url, ending in a slash.</summary>
        string ServerUrlInternal { get; }
        /// <summary>The portal url, ending in a slash.</summary>
        string PortalUrl { get; }
        string LastOpenedPortal { get; set; }
        string LastUserSignedOnUsername { get; set; }
        int[] CurrentSchemaVersion { get; set; }
        OnlineProjectOpenType? ProjectOpenedFromFlag { get; set; }

        string GetActivePortal();
        string GetToken();
        Task<bool> TryReconnect();
        Task<WorkflowConnectionInfo> GetProjectConnectionInfo(IInternalProject p);
        Task SetProjectConnectionInfo(IInternalProject p, WorkflowConnectionInfo connInfo);
        Task ActivateConnection(WorkflowConnectionInfo connInfo, bool setDirty);
        void MessageSubscribed();
        void MessageUnsubscribed();
        void SetPortalAvailability(bool availability);

        event EventHandler<PortalAvailabilityChangedEventArgs> PortalAvailabilityChanged;
    }
}
