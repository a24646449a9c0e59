/*
 * Ribbon button that activates the project's workflow connection when one is found and then shows
 * the workflow pane, reporting any failure in an error dialog.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Utilities;

using Button = ArcGIS.Desktop.Framework.Contracts.Button;
using JWP = ArcGIS.Desktop.Workflow.Client.WorkflowPane;

using System;
using System.Threading.Tasks;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Client.Dialogs.DialogHelper;
using Logger = ArcGIS.Desktop.Internal.Workflow.Client.Utilities.Logger;
using LogLevel = ArcGIS.Desktop.Internal.Workflow.Client.Utilities.Logger.LogLevel;

namespace ArcGIS.Desktop.Workflow.Client.Ribbon
{
    using Properties = ArcGIS.Desktop.Internal.Workflow.Client.Properties;

    internal sealed class OpenWorkflowPaneButton : Button
    {
        protected override void OnClick()
        {
            // The returned task is not awaited here; exceptions inside OnClickInternal are caught
            // within it, and the internal method returns a Task that can be awaited directly.
            OnClickInternal();
        }

        internal async Task OnClickInternal()
        {
            try
            {
                WorkflowConnectionInfo wci = null;
                wci = await WorkflowClientModule.GetProjectConnectionInfo(null);

                // With no connection info the activation is skipped, but the pane is still
                // activated; a null pane is ignored.
                if(wci != null)
                {
                    await WorkflowClientModule.ActivateConnection(wci);
                }

                WorkflowClientModule.WorkflowPane?.Activate();
            }
            catch (Exception e)
            {
                // A failure in the lookup, the activation or the pane activation is logged as a
                // warning and shown with the exception message appended to the error text.
                Logger.Log(() => "Failed to make connection to Workflow Server: " + e.ToString(), LogLevel.WARN, methodName: nameof(OnClickInternal));
                DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.ErrorConnecting + e.Message, MessageType.Error);
            }

        }
    }
}
