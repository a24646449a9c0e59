/*
 * Clones the job shown in the tracked job pane, then opens the new job's view with that pane's
 * path and portal path. Any exception from cloning or opening is logged as a warning with full
 * details and shown in an error dialog carrying only its message.
 */
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using System;

namespace ArcGIS.Desktop.Workflow.JobPane.Ribbon
{
    /// <summary>
    /// Adds the ability to clone a job to the job pane
    /// </summary>
    internal class CloneJobButton : JobPaneButton
    {
        protected override async void OnClick()
        {
            try
            {
                var clonedJobID = await jobView?.Job?.CloneJob();
                WorkflowModule.Current.OpenJobView(clonedJobID, jobView.Path, jobView.PortalPath);
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Failed to clone job: {ex.ToString()}", LOGTYPE.LOGTYPE_WARNING);
                Internal.Workflow.Dialogs.DialogHelper.ShowDialog(Resources.Error, ex.Message, Internal.Framework.Controls.MessageType.OK);
            }
        }
    }
}
