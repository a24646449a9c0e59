/*
 * Backs the job pane's extended-properties panel. SetJobAsync loads the job's auxiliary records
 * and binds them through the base class. As the user edits, ci_PropertyChanged and
 * lostfocus_PropertyChanged keep IsDirty, IsSavable and IsRevertable in step with the base class's
 * change and error sets, and the two relay commands run SaveAsync or Revert. InitializeAsync must
 * run before SetJobAsync, because it sets ParentVM, whose Path and JobViewModel cast SetJobAsync
 * relies on. The isInitializingProperties and isTrackingChanges flags stop values being counted as
 * edits while they are loaded or restored.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
	using Models.JobModels;
	using Models.ConfigItems;
	using Dialogs;
	using System;

	internal class ExtPropertiesViewModel : ExtPropCommonViewModel, IJobPanelViewModel, ISaveJobPaneViewModel
	{
		#region Fields
		private Job job = null;
		/// <summary>
		/// Starts true so that property notifications raised while the first values are bound are
		/// not counted as edits.
		/// </summary>
		private bool isInitializingProperties = true;
		private string tabName = Resources.ExtendedProperties;
		private bool hasExtProp = false;
		/// <summary>
		/// Cleared only during Revert, so restored values get an error check without being recorded
		/// as new changes.
		/// </summary>
		private bool isTrackingChanges = true;
		/// <summary>
		/// Last item reported by ci_PropertyChanged; SaveAsync re-runs the lost-focus check on it
		/// when the pane is dirty but not yet savable.
		/// </summary>
		private object lastSender = null;
		private bool isDirty = false;
		#endregion Fields

		#region IJobPanelViewModel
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

		public bool isSavable = false;
		public bool IsSavable
		{
			get
			{
				return isSavable;
			}
			private set
			{
				if (SetProperty(ref isSavable, value, () => IsSavable))
				{
					// Marshals to the UI dispatcher so the bound button re-queries CanExecute
					// whichever thread changed the flag; the null check covers changes made before
					// InitializeAsync creates the command.
					Application.Current.Dispatcher.Invoke((Action)(() => { if (SaveExtPropCommand != null) SaveExtPropCommand.RaiseCanExecuteChanged(); }));
				}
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
				if (SetProperty(ref isRevertable, value, () => IsRevertable))
				{
					Application.Current.Dispatcher.Invoke((Action)(() => { if(RevertExtPropCommand != null) RevertExtPropCommand.RaiseCanExecuteChanged(); }));
				}
			}
		}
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
			get
			{
				return parentVM;
			}
			set
			{
				SetProperty(ref parentVM, value, () => ParentVM);
			}
		}

		private RelayCommand saveExtPropCommand = null;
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

		private RelayCommand revertExtPropCommand = null;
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
			// Reference comparison; the same job object skips reloading unless a forced refresh
			// is requested.
			if (job == inJob && !bForceRefresh) //No need to reload extended properties as the job object hasn't changed
				return;

			job = inJob;

			// Set while reading so bound values do not mark the pane dirty; the flags are reset
			// afterwards even when loading failed, because ReadJobExtPropAsync reports errors
			// itself instead of throwing.
			isInitializingProperties = true;
			await ReadJobExtPropAsync();
			IsDirty = false;
			IsSavable = false;
			IsRevertable = false;
			isInitializingProperties = false;

			// Assumes ParentVM is a JobViewModel; any other implementation makes this cast yield
			// null.
			bool isOffline = (ParentVM as JobViewModel).IsOffline;
			UserDetails user = WorkflowModule.GetUser(ParentVM.Path);
			bool jobOnHold = job.ActiveHolds.Count > 0;
			bool hasUpdateJobPropHeldPrivilege = user != null && user.HasPrivilege("CanUpdatePropsForHeldJobs");
			// The current value is ANDed in, so this step can only turn updating off: a closed
			// job, offline mode, or an active hold without the CanUpdatePropsForHeldJobs privilege
			// each disable it. For example, one hold and a user lacking that privilege gives
			// false.
			CanUpdateExtendedProperties = CanUpdateExtendedProperties && !job.IsJobClosed() && !isOffline && (!jobOnHold || hasUpdateJobPropHeldPrivilege);
		}

		public async Task InitializeAsync(IJobViewModel parent)
		{
			this.ParentVM = parent;
			BindingOperations.EnableCollectionSynchronization(extPropSets, extPropSetLock); //This is needed to avoid a cross-thread exception after the ExtendedProperities are read from the server
			// The tab name and hasExtProp must be loaded before the visibility check below, which
			// reads hasExtProp; with no job ID it stays false and the tab is hidden.
			if (parent.Job != null && parent.Job.ID != null)
			{
				await LoadTabBasicInfoAsync(parent.Job.ID);
			}

			ConfigurationManager workflowConfigurationManager = WorkflowModule.GetManager<ConfigurationManager>(parent.Path);
			bool isVisible = hasExtProp;
			// The permission lookup is skipped when the job has no extended properties.
			if (isVisible) isVisible = await workflowConfigurationManager.CanUserViewUIElementAsync(WorkflowModule.GetUser(parent.Path), @"17ae8fc9-7401-3e99-8c88-6c655b185c7c");

			IsVisible = isVisible;
			// Failures are logged and shown as a warning rather than propagated; CanExecute
			// follows IsSavable, whose setter re-raises CanExecuteChanged.
			SaveExtPropCommand = new RelayCommand(async () =>
			{
				try
				{
					await SaveAsync();
				}
				catch (ExtPropNotFoundException epex)
				{
					Logger.Log(() => "Failed to save ext properties: " + epex.Message,
							   Log4NetCore.LoggingLevel.Error,
							   "InitializeAsync");
					DialogHelper.ShowDialog(Resources.Error, epex.Message, MessageType.Warning);
				}
				catch (Exception dex)
				{
					Logger.Log(() => "Failed to save ext properties: " + dex.Message,
							   Log4NetCore.LoggingLevel.Error,
							   "InitializeAsync");
					DialogHelper.ShowDialog(Resources.Error, dex.Message, MessageType.Warning);
				}
			}, () => { return IsSavable; }, false, true);

			RevertExtPropCommand = new RelayCommand(async () =>
			{
				try
				{
					await Revert();
				}
				catch (Exception rex)
				{
					Logger.Log(() => "Failed to revert ext properties: " + rex.Message,
							   Log4NetCore.LoggingLevel.Error,
							   "InitializeAsync");
					DialogHelper.ShowDialog(Resources.Error, rex.Message, MessageType.Warning);
				}
			}, () => { return IsRevertable; }, false, true);
		}
		#endregion IJobPanelViewModel

		#region Ext Prop Save
		/// <summary>
		/// Returns without saving when nothing changed. When the edits are not yet savable, the
		/// lost-focus check is first run on the last edited item, and the save goes ahead only if
		/// that makes them savable. An exception from SaveExtPropAsync skips the flag reset and
		/// reaches the command's handlers.
		/// </summary>
		public async Task SaveAsync()
		{
			if (!IsDirty)
				return;

			if (!IsSavable) 
			{
				lostfocus_PropertyChanged(lastSender);
				if (!IsSavable)
					return;
			}

			// A missing or closed job is reported instead of saved, and the dirty flags are left
			// as they are.
			if (job != null && !job.IsJobClosed())
			{
				Tuple<List<string>, List<string>, List<string>> extPropAux = WriteOutExtProp();
				await job.SaveExtPropAsync(extPropAux.Item1, extPropAux.Item2, extPropAux.Item3);
				CleanUpChangeSet();
				IsDirty = false;
				IsSavable = false;
				IsRevertable = false;
			}
			else
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, MessageType.Warning);
		}

		/// <summary>
		/// Each changed index gets back the value held in curPropSets; list-valued fields also
		/// revert their own list.
		/// </summary>
		private async Task Revert()
		{
			if (!IsRevertable)
				return;

			if (job != null && !job.IsJobClosed())
			{
				foreach (var changedIdx in changedPropSets)
				{
					var curSetToRevert = recFieldValueMap[changedIdx];
					// With tracking off, any lost-focus callback raised while restoring only
					// re-runs the error check; the finally block turns tracking back on even if a
					// list revert throws.
					isTrackingChanges = false;
					try
					{
						curSetToRevert.PropValue = curPropSets[changedIdx];
						if(curSetToRevert is AuxRecordFieldValueList curListSetToRevert)
							await curListSetToRevert.Revert();
						errorCheck_PropertyChanged(changedIdx);
					}
					finally
					{
						isTrackingChanges = true;
					}
				}

				// Cleared only after every set is restored, so an exception partway through leaves
				// the change set intact.
				changedPropSets = new HashSet<int>();
				IsRevertable = false;
				IsDirty = false;
				IsSavable = false;
			}
			else
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, MessageType.Warning);
		}

		#endregion Ext Prop Save

		#region ExtProp
		/// <summary>
		/// Errors are shown in a dialog and not rethrown.
		/// </summary>
		private async Task ReadJobExtPropAsync()
		{
			if (job == null)
				return;

			try
			{
				IEnumerable<AuxRecord> propAux = await job.GetJobExtPropertiesAsync();
				BindExtProp(ParentVM.Path, propAux, true, false);
			}
			catch (Exception ex)
			{
				DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Warning);
			}
		}

		private async Task LoadTabBasicInfoAsync(string jobID)
		{
			// Item1 becomes the tab caption and Item2 says whether the job has extended
			// properties.
			Tuple<string, bool> tabResult = await WorkflowModule.GetManager<JobsManager>(parentVM.Path).GetJobExtPropertiesTabNameAsync(jobID);
			Name = tabResult.Item1;
			hasExtProp = tabResult.Item2;
		}
		#endregion ExtProp

		protected override void ci_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Edits count only after loading finishes and while a job is set; the sender is kept
			// for SaveAsync.
			if (!isInitializingProperties && job != null)
			{
				IsDirty = true;
				lastSender = sender;
			}
		}

		/// <summary>
		/// Recomputes IsSavable and IsRevertable from changedPropSets and lstFieldsHasErrors after
		/// the base handler runs.
		/// </summary>
		protected override void lostfocus_PropertyChanged(object sender)
		{
			if (!isTrackingChanges)
			{
				errorCheck_PropertyChanged(sender);
				return;
			}

			base.lostfocus_PropertyChanged(sender);

			// With no changes left, neither save nor revert is offered.
			if (changedPropSets.Count == 0)
			{
				if (IsSavable)
					IsSavable = false;
				if (IsRevertable)
				{
					IsRevertable = false;
					return;
				}
			}
			else
			{
				// When there are changes, any field error blocks saving, while an error-free
				// change set enables saving once loading is over. Revert stays available either
				// way: one changed field with one error gives IsSavable false and IsRevertable
				// true.
				if (lstFieldsHasErrors.Count > 0 && IsSavable)
					IsSavable = false;
				else if (lstFieldsHasErrors.Count == 0 && !IsSavable && !isInitializingProperties && job != null)
				{
					IsSavable = true;
					IsRevertable = true;
				}

				if (!IsRevertable)
					IsRevertable = true;
			}
		}

	}
}
