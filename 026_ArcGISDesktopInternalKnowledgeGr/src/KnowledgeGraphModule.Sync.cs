using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The state that the module's data model syncs share between their steps: the designer's
    /// push of its schema edits to the server (ServerSyncContext) and the sync of the data model
    /// with its service (SyncDataModel and its error and warning helpers).
    /// </summary>
    public sealed partial class KnowledgeGraphModule
    {
        #region Designer push to the server

        // Set for one run of ServerSyncContext.SynchronizeWithServer: the designer whose edits are
        // pushed, the log shared with the designer, and the system property names that are never
        // sent as new properties.
        private DataModelDesignerViewModel activeDataModelDesigner;
        private List<MessageInfoModel> logs = new List<MessageInfoModel>();
        private List<string> systemGeneratedPropertyNames = new List<string>();

        /// <summary>
        /// Runs one push of the designer's edits for the current project.
        /// </summary>
        private sealed partial class ServerSyncContext
        {
            private readonly KnowledgeGraphModule module;
            private readonly Project currentProject;

            internal ServerSyncContext(KnowledgeGraphModule module, Project currentProject)
            {
                this.module = module;
                this.currentProject = currentProject;
            }
        }

        /// <summary>
        /// Pushes the designer's pending edits for the current project, with the log and the
        /// system property names the caller collected.
        /// </summary>
        internal void SynchronizeWithServer(DataModelDesignerViewModel designer, Project currentProject, List<MessageInfoModel> runLogs, List<string> systemPropertyNames)
        {
            activeDataModelDesigner = designer;
            logs = runLogs;
            systemGeneratedPropertyNames = systemPropertyNames;
            new ServerSyncContext(this, currentProject).SynchronizeWithServer();
        }

        /// <summary>
        /// Warns of a failed step with the exception's message. The push runs on the worker
        /// thread, so the box is raised on the UI thread when onUIThread is set. No box in test mode.
        /// </summary>
        private void MessageBoxDialogWarning(Exception ex, bool onUIThread)
        {
            if (FrameworkApplication.TestMode)
                return;
            void show() => ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
            if (onUIThread)
                Utilities.ThreadHelper.RunOnUIThread(show);
            else
                show();
        }

        #endregion

        #region Data model sync

        // The sync that SyncDataModel() runs: the service, the project and its connection, and
        // the messages gathered for the outcome's notification.
        private string serviceName;
        private Project proj;
        private string dcXML;
        private CIMWorkspaceConnection finalWorkspaceConnection;
        private List<string> errorStringList = new List<string>();

        // The summary that RunSyncDataModel and AddSummarizedErrorsAndWarnings fill: the first
        // lines_of_error messages, whether more exist, and every message.
        private StringBuilder shortErrorString = new StringBuilder();
        private bool showMore;
        private bool failed;
        private int stringsAddedToShortErrorString;
        private int lines_of_error = 2;
        private List<string> errorString = new List<string>();

        /// <summary>
        /// The refresh's outcome as the notification shows it.
        /// </summary>
        private static readonly Dictionary<RefreshResult, string> RefreshResultString = new Dictionary<RefreshResult, string>()
        {
            { RefreshResult.Success, Properties.Resources.RefreshDataModel },
            { RefreshResult.UnexpectedError, Properties.Resources.RefreshError_Unexpected },
            { RefreshResult.UserCanceledSaveDiscardEdits, Properties.Resources.DataModelOutOfSync_CannotRefresh_PendingEdits },
        };

        /// <summary>
        /// The warnings through SyncWarningFormat, each text once in the list.
        /// </summary>
        private static void AddUniqueWarnings(Array warningCodes, Array warningMessages, List<string> stringList)
        {
            var warnings = new List<string>();
            AddSyncWarnings(warningCodes, warningMessages, warnings);
            foreach (string warning in warnings)
            {
                if (!stringList.Contains(warning))
                    stringList.Add(warning);
            }
        }

        /// <summary>
        /// The warnings through SyncWarningFormat, in their order, repeats kept.
        /// </summary>
        private static void ConvertWarnings(Array warningCodes, Array warningMessages, List<string> stringList)
        {
            AddSyncWarnings(warningCodes, warningMessages, stringList);
        }

        /// <summary>
        /// Appends the messages to the sync's outcome, in their order.
        /// </summary>
        private void AddErrorsAndWarnings(List<string> stringList)
        {
            errorStringList.AddRange(stringList);
        }

        #endregion
    }
}
