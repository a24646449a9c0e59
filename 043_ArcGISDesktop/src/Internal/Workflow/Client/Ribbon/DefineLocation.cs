/*
 * Ribbon buttons and dialog callbacks for a job step where the user defines a location on a map.
 * LocationButton finds the active map view through a lazily created project helper and asks the
 * module's map locker for the lock descriptor of that map's URI; it throws JobExecutionException
 * when there is no active view or no descriptor. The Cancel and Finish buttons use the
 * descriptor's job and step ids to stop or finish the step, log and notify on any failure, and
 * activate the workflow pane only on success. The Clear button runs the helper's ClearLocation on
 * a queued task with a progressor. DefineLocationDialogs supplies confirmation dialogs for
 * mismatched geometry selections and for closing a location map.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using System;
using System.Linq;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Ribbon
{
	internal class LocationButton : Button
	{
		private IProjectHelper projectHelper;
		/// <summary>
		/// Created on first read; assigning another IProjectHelper replaces it, and the getter then
		/// returns that instance instead of creating one.
		/// </summary>
		internal IProjectHelper ProjectHelper
		{
			get
			{
				if (projectHelper == null) projectHelper = new ProjectHelper();
				return projectHelper;
			}
			set
			{
				projectHelper = value;
			}
		}

		/// <summary>
		/// Both failure cases throw rather than return null, so callers must catch; the Cancel and
		/// Finish buttons turn the exception into a notification.
		/// </summary>
		internal MapLockDescriptor GetDescriptor()
		{
			IMapLocker mapLocker = WorkflowClientModule.MapLocker;
			string mapUri = null;
			MapViewInternal activeMapView = this.ProjectHelper.GetActiveMapView();
			if (activeMapView == null)
			{
				throw new JobExecutionException("Unable to get Active Map View");
			}
			else
			{
				mapUri = activeMapView.Map.URI;
			}

			// The lookup is keyed by the map's URI, so only a map registered with the map locker
			// yields a job and step.
			MapLockDescriptor descriptor = mapLocker.GetMapLockDescriptor(mapUri);
			if (descriptor == null)
			{
				throw new JobExecutionException("Unable to determine what job is associated with map " + mapUri);
			}
			return descriptor;
		}
	}

	internal class ClearLocationButton : LocationButton
	{
		protected async override void OnClick()
		{
			// The progressor source is disposed only after the queued task has finished, because
			// the await sits inside the using block.
			using (var progSource = new ProgressorSource(Properties.Resources.ClearLocation))
			{
				await WorkflowQueuedTask.Run(async () =>
				{
					// Builds its own ProjectHelper here rather than reading the ProjectHelper
					// property, so a replaced helper is not used for clearing.
					return await new ProjectHelper().ClearLocation();
				}, progSource.Progressor);
			}
		}
	}

	internal class LocationCancelButton : LocationButton
	{
		protected async override void OnClick()
		{
			bool success = false;
			try
			{
				MapLockDescriptor descriptor = GetDescriptor();
				// If GetDescriptor or StopStep throws, success stays false and the pane is not
				// activated.
				success = await WorkflowClientModule.StepExecutor.StopStep(descriptor.JobId, descriptor.StepId, "");
				
			}
			catch (JobExecutionCancelledException)
			{
				// do not log
			}
			catch (Exception e)
			{
				Logger.Log(() => "Failed to save location: " + e.ToString(), Logger.LogLevel.Debug, nameof(OnClick));
				ProjectHelper.ShowNotification(Properties.Resources.UnableToSaveLocation);
			}
			if (success) WorkflowClientModule.WorkflowPane?.Activate();
		}
	}

	internal class LocationFinishButton : LocationButton
	{
		protected async override void OnClick()
		{
			bool success = false;
			try
			{
				MapLockDescriptor descriptor = GetDescriptor();
				success = await WorkflowClientModule.StepExecutor.FinishStep(descriptor.JobId, descriptor.StepId, "");
				// Matches the job card by id; the null-conditional operators give null when the
				// pane has no card list or no matching card, and then no mode is set.
				var selectedJobCard = WorkflowClientModule.WorkflowPane.JobCards?.Where(i => string.Equals(i?.Id, descriptor.JobId))?.FirstOrDefault();
				if (selectedJobCard?.SelectedStep != null)
				{
					// An empty or null ServerError selects Next; any text, for example a failed
					// finish reported by the server, selects Retry.
					selectedJobCard.SelectedStep.ExecutionMode =
						string.IsNullOrEmpty(WorkflowClientModule.WorkflowPane.ServerError)
						? WorkflowPane.StepExecutionMode.Next
						: WorkflowPane.StepExecutionMode.Retry;
				}
			}
			catch (JobExecutionCancelledException)
			{
				// do not log
			}
			catch (Exception e)
			{
				Logger.Log(() => "Failed to save location: " + e.ToString(), Logger.LogLevel.Debug, nameof(OnClick));
				ProjectHelper.ShowNotification(Properties.Resources.UnableToSaveLocation);
			}
			if (success) WorkflowClientModule.WorkflowPane?.Activate();
		}
	}

	// These methods are used to display dialogs when certain user actions (e.g. the user tries to select an unrelated editable geometry
	// or closes a map that belongs to a job) are detected.
	internal static class DefineLocationDialogs
	{
		/// <summary>
		/// Envelope and every type other than point, polyline or polygon are shown as Unknown. The
		/// OK action does nothing, and the dialog's result is returned to the caller.
		/// </summary>
		public static bool SelectionCallback(GeometryType geomType)
		{
			// The perhaps surprising reason for this confirmation dialog is the geometry type of the selected editable geometry
			// doesn't match the geometry type of the job.
			Logger.Log(() => "Other types of geometry selected. Prompting user to ignore other types", Logger.LogLevel.Debug, nameof(SelectionCallback));
			string typeName;
			switch (geomType)
			{
				case GeometryType.Point: { typeName = Properties.Resources.Point; break; }
				case GeometryType.Polyline: { typeName = Properties.Resources.Line; break; }
				case GeometryType.Polygon: { typeName = Properties.Resources.Polygon; break; }
				case GeometryType.Envelope:
				default: { typeName = Properties.Resources.Unknown; break; }
			}

			return Dialogs.DialogHelper.ShowConfirmationDialog(Properties.Resources.Warning, string.Format(Properties.Resources.InvalidLocationSelection, typeName),
				Properties.Resources.OK, () => { return; }, null, null,
				Dialogs.ConfirmationIconType.None, "");
		}

		internal static bool CloseItemCallback(string mapUri, MapLockDescriptor mapLock)

		{
			// Uses a newly created ProjectHelper for the failure notification.
			return CloseItemCallback(mapUri, mapLock, new ProjectHelper());
		}

		internal static bool CloseItemCallback(string mapUri, MapLockDescriptor mapLock, IProjectHelper projectHelper)

		{
			// The user is required to decide whether or not to save.
			// Continue closing the map, or finish it but cancel the close process
			if (!(mapLock is LocationMapLockDescriptor mapLockDescriptor))
			{
				// only care about the location map
				return true;
			}
			// The ids are copied to locals so the Finish action captures plain strings rather than
			// the descriptor.
			var jobId = mapLock.JobId;
			var stepId = mapLock.StepId;
			return Dialogs.DialogHelper.ShowConfirmationDialog(Properties.Resources.DefineLocation, Properties.Resources.ClosingItemInUse,
				Properties.Resources.Finish,

				async () =>
				{
					try
					{
						Logger.Log(() => "Finishing job " + jobId + " step " + stepId, Logger.LogLevel.Debug, nameof(CloseItemCallback));
						// A cancelled finish is swallowed silently, while any other failure is
						// logged and shown as a notification through the given helper.
						await StepHelper.FinishStep(jobId, stepId, "");
					}
					catch (JobExecutionCancelledException)
					{
						// do not log
					}
					catch (Exception e)
					{
						Logger.Log(() => "Failed to save location: " + e.ToString(), Logger.LogLevel.Debug, nameof(CloseItemCallback));
						projectHelper.ShowNotification(Properties.Resources.UnableToSaveLocation);
					}
				
				},
				null, null, Dialogs.ConfirmationIconType.None, "");
		}
	}
}
