/*
 * When clicked, clones the job shown in the tracked job view and opens the new job in a view with
 * the same path and portal path. Failures are logged with the full exception text and shown in a
 * critical dialog. Pane and job tracking come from JobPaneButton.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal class CloneJobButton : JobPaneButton
	{

		protected override async void OnClick()
		{
			try
			{
				var newId = await jobView?.Job?.CloneJob();
				ArcGIS.Desktop.Workflow.WorkflowModule.Current.OpenJobView(newId, jobView.Path, jobView.PortalPath, null);
			}
			catch (Exception ex)
			{
				Logger.Log(() => "Failed to clone job: " + ex.ToString(), LogLevel.ERROR, nameof(OnClick));
				DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, Framework.Controls.MessageType.Critical);
			}
		}
	}
}
