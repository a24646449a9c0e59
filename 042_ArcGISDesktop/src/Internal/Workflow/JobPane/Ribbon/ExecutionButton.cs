/*
 * Base for step-execution ribbon buttons. Subclasses supply OnUpdateInternalAsync, which OnUpdate
 * awaits, and they share fixed enable/tooltip tuples and a helper that finds the step to act on.
 * After the first exception from an update, the button is disabled and that instance runs no
 * further updates.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.Ribbon
{
	internal abstract class ExecutionButton : Button
	{
		#region Fields
		/// <summary>
		/// Each tuple pairs the enabled flag with its tooltip text; being static, the texts are
		/// read from resources once per type.
		/// </summary>
		protected static Tuple<bool, string> EmptyReason = new Tuple<bool, string>(false, Resources.NoCurrentJob);
		protected static Tuple<bool, string> BusyReason = new Tuple<bool, string>(false, Resources.JobAlreadyExecuting);
		protected static Tuple<bool, string> HoldReason = new Tuple<bool, string>(false, Resources.JobHasHolds);
		/// <summary>
		/// Set to true by the first exception from OnUpdateInternalAsync and never reset.
		/// </summary>
		private bool threwException;
		#endregion Fields

		#region Button Overrides

		protected abstract Task OnUpdateInternalAsync();

		protected override async void OnUpdate()
		{
			try
			{
				if (!threwException)
				{
					await OnUpdateInternalAsync();
				}
			}
			catch (Exception)
			{
				Enabled = false;
				threwException = true;
			}
		}
		#endregion Button Overrides

		/// <summary>
		/// A step recorded as executing for the pane's job takes priority. Otherwise the step
		/// selected in the workflow tab is used, and null is returned if neither exists.
		/// </summary>
		protected string GetSelectedStep()
		{
			string stepId = null;
			var job_pane = WorkflowModule.CurrentJobPane;
			if (job_pane != null)
			{
				WorkflowModule.GetExecutingJobs(job_pane.Path).TryGetValue(job_pane.JobID, out stepId);
				if (stepId == null)
				{
					if (job_pane.SelectedTab != null && job_pane.SelectedTab.ViewModel is WorkflowViewModel wvm)
					{
						stepId = wvm.SelectedStep;
					}
				}
			}
			return stepId;
		}
	}
}
