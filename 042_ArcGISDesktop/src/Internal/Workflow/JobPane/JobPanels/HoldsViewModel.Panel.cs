/*
 * Backs the job pane's holds panel: it lists a job's hold and dependency rows and lets the user
 * add a hold (using an existing or newly created hold type) or a dependency, release a hold, and
 * delete a dependency. InitializeAsync must run first: it stores the parent view model, reads the
 * user's privileges, loads hold types and statuses, enables cross-thread binding on the rows and
 * builds the commands. SetJobAsync then attaches a job, derives CanAddHold from whether the job is
 * closed or the parent is offline, and reloads the rows. Each command's can-execute check requires
 * a job, CanAddHold and the matching user privilege.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using static ArcGIS.Desktop.Internal.Workflow.Properties.Resources;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	class HoldsViewModel : PropertyChangedBase, IJobPanelViewModel
	{
		#region IJobPanelViewModel implementation

		public string Name
		{
			get { return Properties.Resources.Holds; }
		}

		private IJobViewModel parentViewModel;
		private Job _job;
		private bool isOffline;
		/// <summary>
		/// Set when a new hold type is created or a forced refresh is asked for;
		/// UpdateJobHoldsAsync reloads HoldTypes while it is true and then clears it.
		/// </summary>
		private bool _updateHoldTypes;
		private bool isVisible;
		private bool _isJobClosed;
		/// <summary>
		/// False when the job is closed or the parent is offline, which disables all three commands
		/// through CanManageHold and CanManageDependencies.
		/// </summary>
		private bool canAddHold;

		public bool IsDirty
		{
			get { return false; /* this view-model is always saved to the db, it cannot be "dirty" */}
		}

		public bool IsVisible
		{
			get { return isVisible; }
			set { SetProperty(ref isVisible, value, () => IsVisible); } 
		}

		public bool IsJobClosed
		{
			get { return _isJobClosed; }
			set { SetProperty(ref _isJobClosed, value, () => IsJobClosed); }
		}

		public bool CanAddHold
		{
			get { return canAddHold; }
			set { SetProperty(ref canAddHold, value, () => CanAddHold); } 
		}

		/// <summary>
		/// Lock handed to WPF through EnableCollectionSynchronization, so rows can be cleared and
		/// refilled under it in UpdateJobHoldsAsync without breaking the bound view.
		/// </summary>
		private object holdsRowCollectionLock = new object();
		private ObservableCollection<HoldDependencyViewModel> rows = new ObservableCollection<HoldDependencyViewModel>();
		public ObservableCollection<HoldDependencyViewModel> JobHoldsRows
		{
			get { return rows; }
			set 
			{ 
				SetProperty(ref rows, value, () => JobHoldsRows); 
			} 
		}

		private ObservableCollection<JobHoldType> holdTypes;
		public ObservableCollection<JobHoldType> HoldTypes
		{
			get { return holdTypes; }
			set { SetProperty(ref holdTypes, value, () => HoldTypes); } 
		}

		private ObservableCollection<JobStatus> statuses;
		public ObservableCollection<JobStatus> Statuses
		{
			get { return statuses; }
			set { SetProperty(ref statuses, value, () => Statuses); }
		}

		private string selectedJobID;
		public string SelectedJobID
		{
			get { return selectedJobID; }
			set { SetProperty(ref selectedJobID, value, () => SelectedJobID); }
		}

		/// <summary>
		/// Chooses the add mode: true adds a hold, false adds a dependency; the panel starts in
		/// hold mode.
		/// </summary>
		private bool addHold = true;
		public bool AddHold
		{
			get { return addHold; }
			set { SetProperty(ref addHold, value, () => AddHold); }
		}

		private bool addDependency;
		public bool AddDependency
		{
			get { return addDependency; }
			set { SetProperty(ref addDependency, value, () => AddDependency); }
		}

		private bool manageDependency;
		public bool ManageDependency
		{
			get { return manageDependency; }
			set { SetProperty(ref manageDependency, value, () => ManageDependency); }
		}
		
		private bool manageHold;
		public bool ManageHold
		{
			get { return manageHold; }
			set { SetProperty(ref manageHold, value, () => ManageHold); }
		}


		private JobHoldType selectedHoldType;
		public JobHoldType SelectedHoldType
		{
			get { return selectedHoldType; }
			set { SetProperty(ref selectedHoldType, value, () => SelectedHoldType); }
		}

		private JobStatus selectedStatus;
		public JobStatus SelectedStatus
		{
			get { return selectedStatus; }
			set { SetProperty(ref selectedStatus, value, () => SelectedStatus); }
		}

		private string holdTypeName;
		public string HoldTypeName
		{
			get { return holdTypeName; }
			set { SetProperty(ref holdTypeName, value, () => HoldTypeName); }
		}

		private string holdComment;
		public string HoldComment
		{
			get { return holdComment; }
			set { SetProperty(ref holdComment, value, () => HoldComment); }
		}

		private RelayCommand _releaseHoldCommand;
		public RelayCommand ReleaseHoldCommand
		{
			get { return _releaseHoldCommand; }
			set { SetProperty(ref _releaseHoldCommand, value, () => ReleaseHoldCommand); }
		}

		private RelayCommand _addCommand;
		public RelayCommand AddCommand
		{
			get { return _addCommand; }
			set { SetProperty(ref _addCommand, value, () => AddCommand); }
		}

		private RelayCommand _deleteCommand;
		public RelayCommand DeleteCommand
		{
			get { return _deleteCommand; }
			set { SetProperty(ref _deleteCommand, value, () => DeleteCommand); }
		}

		/// <summary>
		/// When no user is found, both privileges stay false, and IsVisible is false because the
		/// &amp;&amp; short-circuits before the UI element check runs.
		/// </summary>
		public async Task InitializeAsync(IJobViewModel parent)
		{
			parentViewModel = parent;
			var user = WorkflowModule.GetUser(parent.Path);
			if (user != null)
			{
				ManageDependency = user.HasPrivilege("ManageDependencies");
				ManageHold = user.HasPrivilege("ManageHolds");
			}

			var cfg = WorkflowModule.GetManager<ConfigurationManager>(parent.Path);
			WorkflowModule.GetManager<JobsManager>(parent.Path);

			IsVisible = user != null && await cfg.CanUserViewUIElementAsync(user, "7e97d5a3-498a-38c8-896b-e68d1f0975d7");

			var holdTypes = await cfg.GetJobHoldTypesAsync(true);
			HoldTypes = new ObservableCollection<JobHoldType>(holdTypes);

			var status = await cfg.GetJobStatusesAsync(true);
			Statuses = new ObservableCollection<JobStatus>(status);

			BindingOperations.EnableCollectionSynchronization(rows, holdsRowCollectionLock);

			InitializeCommands();
		}


		private void InitializeCommands()
		{
			ReleaseHoldCommand =
				new RelayCommand(async values =>
				{
					// The binding must pass a two-element array holding the hold ID at index 0 and
					// the release comment at index 1.
					object[] o = values as object[];

					int holdID = (int)o[0];
					string releaseComment = (string)o[1];
					try
					{
						await _job.ReleaseHoldAsync(holdID, releaseComment);
					}
					catch (Exception ex)
					{
						DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
					}

				}, () => CanManageHold(), true, false);


			AddCommand = new RelayCommand(async () =>
			{
				try
				{
					if (AddHold)
					{
						// A null comment is replaced with empty text before it is sent with the
						// hold.
						if (HoldComment == null)
						{
							HoldComment = "";
						}

						// A null SelectedHoldType means the user typed a new type name; creating
						// that type requires AdministratorAccess, and the flag makes the next
						// UpdateJobHoldsAsync reload HoldTypes.
						if (SelectedHoldType == null && !HoldTypeName.Equals(parentViewModel.Path))
						{
							if (WorkflowModule.GetUser(parentViewModel.Path).HasPrivilege("AdministratorAccess"))
							{
								_updateHoldTypes = true;

								await _job.CreateTypeAddHoldAsync(HoldTypeName, HoldComment);
							}
							else
							{
								DialogHelper.ShowDialog(Properties.Resources.Error, Properties.Resources.AddHoldTypeNoAdmin, MessageType.Error);
							}
						}
						else
						{
							await _job.AddHoldAsync(SelectedHoldType.ID, HoldComment);
						}

						// The input fields are cleared after either hold branch, including after
						// the non-admin error dialog; an exception skips this reset and keeps the
						// entered values.
						HoldComment = "";
						HoldTypeName = null;
						SelectedHoldType = null;
					}
					else
					{
						// Dependency mode sends the chosen job ID and status, and clears both only
						// when the call succeeds.
						await _job.AddDependencyAsync(SelectedJobID, 3, SelectedStatus.ID);
						SelectedJobID = null;
						SelectedStatus = null;
					}
				}
				catch (Exception ex)
				{
					DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
				}

			},
			() => CanAdd(), true, true);

			DeleteCommand =
				new RelayCommand(async value =>
				{
					// The parameter is the dependency row ID; IDs of zero or below are ignored.
					int depID = (int)value;
					if (depID <= 0)
						return;
					try
					{
						var manager = WorkflowModule.GetManager<JobsManager>(parentViewModel.Path);
						await manager.DeleteDependencyAsync(depID);

						// After the delete succeeds, only the first row with a matching ID is
						// removed locally; the break right after Remove stops the foreach from
						// continuing over a changed collection.
						foreach (var row in rows)
						{
							if (row.ID == depID)
							{
								rows.Remove(row);
								break;
							}
						}
					}
					catch (Exception ex)
					{
						DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
					}

				}, () => CanManageDependencies(), true, true);
		}

		/// <summary>
		/// A NotConnectedException during the user lookup counts as no permission, so the command
		/// disables instead of throwing.
		/// </summary>
		private bool CanManageHold()
		{
			try
			{
				var user = WorkflowModule.GetUser(parentViewModel?.Path);
				bool? canManage = user?.HasPrivilege("ManageHolds");
				return (canManage ?? false) && _job != null && CanAddHold;
			}
			catch (NotConnectedException)
			{
				return false;
			}
		}

		/// <summary>
		/// Same checks as CanManageHold, but against the ManageDependencies privilege.
		/// </summary>
		private bool CanManageDependencies()
		{
			try
			{
				var user = WorkflowModule.GetUser(parentViewModel?.Path);
				bool? canManage = user?.HasPrivilege("ManageDependencies");
				return (canManage ?? false) && _job != null && CanAddHold;
			}
			catch (NotConnectedException)
			{
				return false;
			}
		}

		private bool CanAdd()
		{
			// The Add button needs either an existing type or a non-empty typed name. For a
			// dependency it needs both a status and a non-empty job ID.
			var addHoldType = SelectedHoldType != null || (!string.IsNullOrEmpty(HoldTypeName) && !HoldTypeName.Equals(parentViewModel.Path));
			var addDependency = SelectedStatus != null && !string.IsNullOrEmpty(SelectedJobID);

			// Example: in dependency mode with AddDependency false, the button stays disabled even
			// when a status and a job ID are filled in.
			if (AddHold)
				return CanManageHold() && addHoldType;
			else
				return AddDependency && CanManageDependencies() && addDependency;
		}

		#endregion

		public async Task SetJobAsync(Job job, bool bForceRefresh)
		{
			// A repeat call with the same instance returns early unless bForceRefresh asks for a
			// reload.
			if (ReferenceEquals(_job, job) && !bForceRefresh)
				return; // don't even update if the job hasn't changed.

			_job = job;
			// The |= keeps a reload that an earlier hold-type creation requested, even when this
			// call isn't forced.
			_updateHoldTypes |= bForceRefresh;
			IsJobClosed = job.IsJobClosed();
			// Offline state is read from the parent, used here as a JobViewModel.
			isOffline = (parentViewModel as JobViewModel).IsOffline;
			CanAddHold = !IsJobClosed && !isOffline;

			await UpdateJobHoldsAsync();
		}

		/// <summary>
		/// Nothing happens on activation; SetJobAsync loads the rows.
		/// </summary>
		public Task ActivateAsync()
		{
			return Task.FromResult(0);
		}

		/// <summary>
		/// Workflow updates don't affect this panel.
		/// </summary>
		public Task WorkflowUpdatedAsync()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Execution-status updates don't affect this panel.
		/// </summary>
		public Task JobExecutionStatusUpdatedAsync()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Reloads hold types first when flagged, then replaces all rows with the job's current
		/// holds under the shared lock. If the type reload fails, the flag stays set for the next
		/// call. Any failure shows an error dialog.
		/// </summary>
		private async Task UpdateJobHoldsAsync()
		{
			if (_job == null)
				return;

			try
			{
				if (_updateHoldTypes)
				{
					var cfg = WorkflowModule.GetManager<ConfigurationManager>(parentViewModel.Path);
					var holdTypes = await cfg.GetJobHoldTypesAsync(true);
					HoldTypes = new ObservableCollection<JobHoldType>(holdTypes);
					_updateHoldTypes = false;
				}

				var m = await _job.GetJobHoldsAsync();
				lock (holdsRowCollectionLock)
				{
					rows.Clear();
					foreach (var row in m)
					{
						rows.Add(row);
					}
				}
			}
			catch (Exception e)
			{
				DialogHelper.ShowDialog(Properties.Resources.Error, e.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// Releases a hold without the command's error dialog, so exceptions reach the caller; with
		/// no job attached it does nothing.
		/// </summary>
		public async Task ReleaseHold(int holdID, string releaseComment) 
		{
			if (_job == null)
				return;

			await _job.ReleaseHoldAsync(holdID, releaseComment);
		}
	}
}
