/*
 * Ribbon button that opens the workflow pane, first activating the project's stored workflow
 * connection when the project has one. Connection errors are logged as warnings and shown in an
 * error dialog; a server exception shows its localized message, and any other exception shows its
 * plain message.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Ribbon
{
	internal sealed class OpenWorkflowPaneButton : Button
	{
		protected override void OnClick()
		{
			// The task is not awaited here; OnClickInternal catches its own exceptions and returns
			// a Task that other callers can await.
			OnClickInternal();
		}

		internal async Task OnClickInternal()
		{
			try
			{
				WorkflowConnectionInfo connectionInfo = null;

				connectionInfo = await WorkflowClientModule.GetProjectConnectionInfo();

				if (connectionInfo != null)
				{
					// With no stored connection the activation is skipped, but the pane is still
					// activated.
					await WorkflowClientModule.ActivateConnection(connectionInfo, true);
				}
				WorkflowClientModule.WorkflowPane?.Activate();
			}
			catch (WorkflowManagerServerException e)
			{
				Logger.Log(() => "Failed to make connection to Workflow Server: " + e.ToString(), Logger.LogLevel.Warning, nameof(OnClickInternal));
				DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.ErrorConnecting + e.LocalizedMessage, Framework.Controls.MessageType.Error);
			}
			catch (Exception e)
			{
				Logger.Log(() => "Failed to make connection to Workflow Server: " + e.ToString(), Logger.LogLevel.Warning, nameof(OnClickInternal));
				DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.ErrorConnecting + e.Message, Framework.Controls.MessageType.Error);
			}
		}
	}
}
