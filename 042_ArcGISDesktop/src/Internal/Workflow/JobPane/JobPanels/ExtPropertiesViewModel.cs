/*
 * Presents a job's extended properties as a job-pane panel and tracks edits to them so they can be
 * saved or reverted. InitializeAsync loads the tab title and whether the job has extended
 * properties at all, decides visibility from that and a UI-element permission, and builds save and
 * revert commands whose CanExecute reads IsSavable and IsRevertable. SetJobAsync reads the job's
 * property rows into the inherited binding while isInitializingProperties is set, so change events
 * raised during loading are not counted as edits, and then narrows editability by the job's
 * closed, offline and hold state. User edits pass through ci_PropertyChanged, which marks the
 * panel dirty, and lostfocus_PropertyChanged, which recomputes IsSavable and IsRevertable from the
 * inherited change and error sets. SaveAsync and Revert each clear all three flags after they
 * finish.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	internal class ExtPropertiesViewModel : Dialogs.ExtPropCommonViewModel, IJobPanelViewModel, ISaveJobPaneViewModel
	{
		/// <summary>
		/// The job being shown; null until SetJobAsync runs, and while it is null edits never mark
		/// the panel dirty and ReadJobExtPropAsync does nothing.
		/// </summary>
		private Job job = null;
		/// <summary>
		/// Filled by LoadTabBasicInfoAsync; while false the panel stays hidden whatever the user's
		/// UI permissions are.
		/// </summary>
		private bool hasExtProp = false;
		/// <summary>
		/// The last sender seen by ci_PropertyChanged, replayed by SaveAsync through
		/// lostfocus_PropertyChanged so an edit that has not yet passed the lost-focus check is
		/// validated before saving.
		/// </summary>
		private object lastSender;

		#region Properties
		/// <summary>
		/// True from construction until SetJobAsync finishes reading; while true,
		/// ci_PropertyChanged ignores changes and lostfocus_PropertyChanged never turns IsSavable
		/// on.
		/// </summary>
		private bool isInitializingProperties = true;
		/// <summary>
		/// Name of the panel
		/// </summary>
		public string Name
		{
			get
			{
				return tabName;
			}
			set
			{
				SetProperty(ref tabName, value, () => Name);
			}
		}
		private string tabName = Resources.ExtendedProperties;

		/// <summary>
		/// Gets is changes has been made to the current job ext properties.
		/// </summary>
		private bool isDirty = false;
		public bool IsDirty
		{
			get
			{
				return isDirty;
			}
			private set
			{
				SetProperty(ref isDirty, value, () => IsDirty);
			}
		}

		/// <summary>
		/// Turned off by Revert while it writes old values back, so lostfocus_PropertyChanged only
		/// re-runs the error check instead of recording the restored values as new changes.
		/// </summary>
		private bool isTrackingChanges = true;
		public bool isSavable = false;
		public bool IsSavable
		{
			get
			{
				return isSavable;
			}
			private set
			{
				// SetProperty returns false when the value did not change, so the command refresh
				// is skipped; otherwise Dispatcher.Invoke re-queries CanExecute on the UI thread
				// whichever thread set the flag.
				if (!SetProperty(ref isSavable, value, () => IsSavable))
				{
					return;
				}

				Application.Current.Dispatcher.Invoke(() =>
				{
					// The command exists only after InitializeAsync, so flag changes before that
					// refresh nothing.
					if (SaveExtPropCommand != null)
					{
						SaveExtPropCommand.RaiseCanExecuteChanged();
					}
				});
			}
		}
		private bool isRevertable = false;
		public bool IsRevertable
		{
			get
			{
				return isRevertable;
			}
			private set
			{
				// Same pattern as IsSavable, refreshing the revert command instead.
				if (!SetProperty(ref isRevertable, value, () => IsRevertable))
				{
					return;
				}

				Application.Current.Dispatcher.Invoke(() =>
				{
					if (RevertExtPropCommand != null)
					{
						RevertExtPropCommand.RaiseCanExecuteChanged();
					}
				});
			}
		}

		/// <summary>
		/// Gets or sets for IsVisible property.
		/// </summary>
		private bool isVisible = false;
		public bool IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				SetProperty(ref isVisible, value, () => IsVisible);
			}
		}

		private IJobViewModel parentVM = null;
		public IJobViewModel ParentVM
		{
			get { return parentVM; }
			set
			{
				SetProperty(ref parentVM, value, () => ParentVM);
			}
		}

		/// <summary>
		/// Gets or sets for save command.
		/// </summary>
		private RelayCommand saveExtPropCommand;
		public RelayCommand SaveExtPropCommand
		{
			get
			{
				return saveExtPropCommand;
			}
			set
			{
				SetProperty(ref saveExtPropCommand, value, () => SaveExtPropCommand);
			}
		}

		/// <summary>
		/// Gets or sets for revert Ext Prop command.
		/// </summary>
		private RelayCommand revertExtPropCommand;
		public RelayCommand RevertExtPropCommand
		{
			get
			{
				return revertExtPropCommand;
			}
			set
			{
				SetProperty(ref revertExtPropCommand, value, () => RevertExtPropCommand);
			}
		}
		#endregion Properties

		#region IJobPanelViewModel implementation
		public Task WorkflowUpdatedAsync()
		{
			return Task.CompletedTask;
		}
		public Task JobExecutionStatusUpdatedAsync()
		{
			return Task.CompletedTask;
		}

		public Task ActivateAsync()
		{
			return Task.FromResult(0);
		}

		public async Task SetJobAsync(Job inJob, bool bForceRefresh)
		{
			// Passing the same job again does nothing unless bForceRefresh asks for a reload.
			if (job == inJob && !bForceRefresh)
			{
				return;
			}

			// All three flags are cleared after the read because the freshly loaded values become
			// the baseline that later edits are compared against.
			job = inJob;
			isInitializingProperties = true;
			await ReadJobExtPropAsync();
			IsDirty = false;
			IsSavable = false;
			IsRevertable = false;
			isInitializingProperties = false;


			bool bIsOffline = (parentVM as JobViewModel).IsOffline;

			var currentUser = WorkflowModule.GetUser(parentVM.Path); 
			// For example, a job with one active hold and a user without CanUpdatePropsForHeldJobs
			// becomes read-only; with that privilege, edits stay allowed as long as the job is
			// open and not offline.
			bool hasAJobOnHold = job.ActiveHolds.Any();
			bool canUpdatePropsForHeldJobs = currentUser != null && currentUser.HasPrivilege("CanUpdatePropsForHeldJobs");
			// BindExtProp, run by ReadJobExtPropAsync above, has just reset the flag from the
			// user's privileges, so the AND only narrows that for this job's state.
			CanUpdateExtendedProperties = CanUpdateExtendedProperties && (!job.IsJobClosed() && !bIsOffline && (!hasAJobOnHold || canUpdatePropsForHeldJobs));
		}

		public async Task InitializeAsync(IJobViewModel parent)
		{
			ParentVM = parent;

			// Lets WPF bindings use extPropSets while it changes off the UI thread, locking on
			// extPropSetLock.
			BindingOperations.EnableCollectionSynchronization(extPropSets, extPropSetLock);

			//Get the tab name.
			if (parent.Job != null && parent.Job.ID != null)
			{
				// A failure here is logged and shown, but initialization continues with hasExtProp
				// still false, which hides the panel.
				try
				{
					await LoadTabBasicInfoAsync(parent.Job.ID);
				}
				catch (Exception ex)
				{
					Logger.Log(() => $"Failed to load basic ext properties info: {ex.Message}", Logger.Level.Severe);
					DialogHelper.ShowDialog(Resources.Error, Resources.ErrorLoadingBasicExtPropertyInfo, Internal.Framework.Controls.MessageType.OK);

				}
			}

			//Find out if this tab is visible or not.
			ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(parent.Path);
			// The && short-circuits, so the permission lookup is awaited only when the job has
			// extended properties.
			bool canUserViewUIElement = this.hasExtProp &&
					await configManager.CanUserViewUIElementAsync(WorkflowModule.GetUser(parent.Path), "17ae8fc9-7401-3e99-8c88-6c655b185c7c");

			this.IsVisible = canUserViewUIElement;

			// Save errors are logged and shown in a dialog instead of propagating out of the
			// command; both catch blocks report the exception message the same way.
			SaveExtPropCommand = new RelayCommand(
				async () =>
				{
					try
					{
						await SaveAsync();
					}
					catch (ExtPropNotFoundException notFoundEx)
					{
						Logger.Log(() => $"Failed to save ext properties: {notFoundEx.Message}", Logger.Level.Severe);
						DialogHelper.ShowDialog(Resources.Error, notFoundEx.Message, Internal.Framework.Controls.MessageType.OK);
					}
					catch (Exception ex)
					{
						Logger.Log(() => $"Failed to save ext properties: {ex.Message}", Logger.Level.Severe);
						DialogHelper.ShowDialog(Resources.Error, ex.Message, Internal.Framework.Controls.MessageType.OK);
					}
				},
				() =>
				{
					// Re-queried whenever the IsSavable setter raises CanExecuteChanged.
					return IsSavable;
				}, false, true);

			RevertExtPropCommand = new RelayCommand(
				async () =>
				{
					try
					{
						await Revert();
					}
					catch (Exception ex)
					{
						Logger.Log(() => $"Failed to revert ext properties: {ex.Message}", Logger.Level.Severe);
						DialogHelper.ShowDialog(Resources.Error, ex.Message, Internal.Framework.Controls.MessageType.OK);
					}
				},
				() =>
				{
					return IsRevertable;
				}, false, true);
		}
		#endregion IJobPanelViewModel implementation

		#region ISaveJobPaneViewModel implementation
		public async Task SaveAsync()
		{
			// Order matters: nothing to save if not dirty; if dirty but not yet savable, the last
			// edit is checked again, and if it still has errors or there are no changes the call
			// returns without saving.
			if (!IsDirty)
			{
				return;
			}

			if (!IsSavable)
			{
				lostfocus_PropertyChanged(lastSender);
				if (!IsSavable)
				{
					return;
				}
			}

			if (job != null && !job.IsJobClosed())
			{
				// WriteOutExtProp's three lists are passed positionally to SaveExtPropAsync; if
				// that call throws, cleanup and the flag resets below are skipped, so the edits
				// stay pending and Save stays enabled for a retry.
				Tuple<List<string>, List<string>, List<string>> extPropToSave = WriteOutExtProp();
				await job.SaveExtPropAsync(extPropToSave.Item1, extPropToSave.Item2, extPropToSave.Item3);
				CleanUpChangeSet();

				IsDirty = false;
				IsSavable = false;
				IsRevertable = false;
			}
			else
			{
				// Without an open job nothing is written and the flags keep their values.
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, Internal.Framework.Controls.MessageType.OK);
			}
		}
		#endregion ISaveJobPaneViewModel implementation

		private async Task Revert()
		{
			if (!IsRevertable)
			{
				return;
			}

			if (job != null && !job.IsJobClosed())
			{
				// Each changed index gets its field's value back from curPropSets; list fields
				// also run their own Revert, and the error check is re-run so error marks from the
				// discarded edit are recomputed.
				foreach (int auxChangedIdx in changedPropSets)
				{
					var aux = recFieldValueMap[auxChangedIdx];

					isTrackingChanges = false;
					try
					{
						aux.PropValue = curPropSets[auxChangedIdx];

						if (aux is AuxRecordFieldValueList)
						{
							await ((AuxRecordFieldValueList) aux).Revert();
						}
						errorCheck_PropertyChanged(auxChangedIdx);
					}
					finally
					{
						// Restored in finally so an exception while restoring one field does not
						// leave change tracking switched off; the exception still stops the loop
						// and leaves the flags set.
						isTrackingChanges = true;
					}
				}
				// Replaced only after the loop, since the loop is enumerating this set.
				changedPropSets = new HashSet<int>();
				IsRevertable = false;
				IsDirty = false;
				IsSavable = false;
			}
			else
			{
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, Internal.Framework.Controls.MessageType.OK);
			}
		}

		/// <summary>
		/// Bind all fields of the auxiliary record.
		/// </summary>
		private async Task ReadJobExtPropAsync()
		{
			if (job == null)
			{
				return;
			}

			try
			{
				var rows = await job.GetJobExtPropertiesAsync();
				// Exceptions are shown and swallowed, so SetJobAsync still goes on to clear the
				// flags when reading fails.
				BindExtProp(ParentVM.Path, rows, true, false);
			}
			catch (Exception ex)
			{
				DialogHelper.ShowDialog(Resources.Error, ex.Message, Internal.Framework.Controls.MessageType.OK);
			}
		}

		/// <summary>
		/// Load the tab name.
		/// </summary>
		private async Task LoadTabBasicInfoAsync(string jobID)
		{
			var jobExtPropTabAttributes = await WorkflowModule.GetManager<JobsManager>(parentVM.Path).GetJobExtPropertiesTabNameAsync(jobID);
			// Item1 is the tab title and Item2 tells whether the job has extended properties.
			this.Name = jobExtPropTabAttributes.Item1;
			this.hasExtProp = jobExtPropTabAttributes.Item2;
		}

		protected override void ci_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only marks the panel dirty; whether it can be saved is decided on lost focus.
			if (!isInitializingProperties && job != null)
			{
				IsDirty = true;
				lastSender = sender;
			}
		}
		protected override void lostfocus_PropertyChanged(object sender)
		{
			// During Revert, only the error state is refreshed so restored values are not recorded
			// as changes.
			if (!isTrackingChanges)
			{
				errorCheck_PropertyChanged(sender);
				return;
			}

			base.lostfocus_PropertyChanged(sender);
			// No recorded changes means nothing to save or revert, e.g. after the user types a
			// value and then restores the original.
			if (changedPropSets.Count == 0)
			{
				if (IsSavable)
				{
					IsSavable = false;
				}

				if (IsRevertable)
				{
					IsRevertable = false;
				}

				return;
			}

			// Example: one changed field with an error gives IsSavable false but IsRevertable
			// true; once the error clears, the next lost focus sets both true.
			if (lstFieldsHasErrors.Count > 0 && IsSavable)
			{
				IsSavable = false;
			}
			else if (lstFieldsHasErrors.Count == 0 && !IsSavable && !isInitializingProperties && job != null)
			{
				IsSavable = true;
				IsRevertable = true;
			}

			// Any remaining change keeps the panel revertable even when errors block saving.
			if (!IsRevertable)
			{
				IsRevertable = true;
			}
		}
	}
}
