/*
 * View model for the job pane panel that shows and edits one job's holds and dependencies.
 * InitializeAsync must run first: it stores the parent, reads the user's privileges, loads hold
 * types and statuses from the configuration manager, enables cross-thread synchronization on the
 * rows and creates the commands. SetJobAsync then attaches a job, works out from its closed and
 * offline state whether edits are allowed, and refills the rows. The commands call the job or the
 * jobs manager right away and show any exception in an error dialog. Their enable checks combine
 * the user's privileges, an attached job and CanAddHold.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Data;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
	internal class HoldsViewModel : PropertyChangedBase, IJobPanelViewModel
	{
		/// <summary>
		/// This lock is registered with WPF in InitializeAsync. UpdateJobHoldsAsync takes it while
		/// it clears and refills the rows.
		/// </summary>
		private object holdsRowCollectionLock = new object();

		private IJobViewModel parentViewModel;

		private Models.JobModels.Job _job;
		private bool isOffline = false;
		/// <summary>
		/// Set when a new hold type is created. The next UpdateJobHoldsAsync reloads HoldTypes and
		/// then clears the flag.
		/// </summary>
		private bool _updateHoldTypes;

		public string Name => Internal.Workflow.Properties.Resources.Holds;

		/// <summary>
		/// Always false, because the commands send changes to the job at once rather than buffering
		/// them.
		/// </summary>
		public bool IsDirty => false;

		private bool isVisible;

		public bool IsVisible
		{
			get => isVisible;
			set => SetProperty(ref isVisible, value, () => IsVisible);
		}


		private bool _isJobClosed = false;
		public bool IsJobClosed
		{
			get => _isJobClosed;
			set => SetProperty(ref _isJobClosed, value, () => IsJobClosed);
		}

		/// <summary>
		/// Assigned only in SetJobAsync. Both privilege checks require it, so it gates the hold
		/// commands and the dependency commands alike.
		/// </summary>
		private bool canAddHold = false;
		public bool CanAddHold
		{
			get => canAddHold;
			set => SetProperty(ref canAddHold, value, () => CanAddHold);
		}

		/// <summary>
		/// UpdateJobHoldsAsync refills this instance rather than replacing it, so bindings and the
		/// synchronization set up in InitializeAsync stay attached to it.
		/// </summary>
		private ObservableCollection<HoldDependencyViewModel> rows = new ObservableCollection<HoldDependencyViewModel>();
		public ObservableCollection<HoldDependencyViewModel> JobHoldsRows
		{
			get { return rows; }
			set { SetProperty(ref rows, value, () => JobHoldsRows); }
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
		/// True selects hold mode in AddCommand and CanAdd. False selects dependency mode, which
		/// CanAdd also requires AddDependency to allow.
		/// </summary>
		private bool addHold = true;
		public bool AddHold
		{
			get { return addHold; }
			set { SetProperty(ref addHold, value, () => AddHold); }
		}

		private bool addDependency = false;
		public bool AddDependency
		{
			get { return addDependency; }
			set { SetProperty(ref addDependency, value, () => AddDependency); }
		}

		private bool manageDependency = false;
		public bool ManageDependency
		{
			get { return manageDependency; }
			set { SetProperty(ref manageDependency, value, () => ManageDependency); }
		}

		private bool manageHold = false;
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

		/// <summary>
		/// A typed name used when no existing hold type is selected. AddCommand then tries to
		/// create a new type with this name.
		/// </summary>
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

		#region Release Hold Command

		private RelayCommand _releaseHoldCommand;
		public RelayCommand ReleaseHoldCommand
		{
			get { return _releaseHoldCommand; }
			set { SetProperty(ref _releaseHoldCommand, value, () => ReleaseHoldCommand); }
		}

		#endregion ReleaseHold Command

		#region Add Command

		private RelayCommand _addCommand;
		public RelayCommand AddCommand
		{
			get { return _addCommand; }
			set { SetProperty(ref _addCommand, value, () => AddCommand); }
		}

		#endregion

		#region Delete Command

		private RelayCommand _deleteCommand;
		public RelayCommand DeleteCommand
		{
			get { return _deleteCommand; }
			set { SetProperty(ref _deleteCommand, value, () => DeleteCommand); }
		}

		#endregion

		#region IJobPanelViewModel Methods

		/// <summary>
		/// If no user is found, both privileges stay false and the panel stays hidden. The parent
		/// must be stored before the commands exist, because their checks read its Path.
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

			var _ = WorkflowModule.GetManager<Models.JobsManager>(parent.Path);

			IsVisible = user != null ? await cfg.CanUserViewUIElementAsync(user, "7e97d5a3-498a-38c8-896b-e68d1f0975d7") : false;

			// ConfigureAwait(true) resumes on the captured context, so the collection properties
			// raise their change notifications there.
			List<JobHoldType> getHoldTypes = await cfg.GetJobHoldTypesAsync(true).ConfigureAwait(true);
			HoldTypes = new ObservableCollection<JobHoldType>(getHoldTypes);

			List<JobStatus> listStatuses = await cfg.GetJobStatusesAsync(true).ConfigureAwait(true);
			Statuses = new ObservableCollection<JobStatus>(listStatuses);

			// This lets WPF bind to rows while they are modified on another thread, provided that
			// the code holds holdsRowCollectionLock.
			BindingOperations.EnableCollectionSynchronization(rows, holdsRowCollectionLock);
			InitializeCommands();
		}

		private void InitializeCommands()
		{
			// The parameter is an object array with the hold ID at index 0 and the release comment
			// at index 1. The casts run before the try, so only failures of the release call
			// itself reach the error dialog.
			ReleaseHoldCommand = new RelayCommand(async (values) =>
			{
				var parameters = values as object[];
				var ID = (int)parameters[0];
				var releaseComment = (string)parameters[1];

				try
				{
					await _job.ReleaseHoldAsync(ID, releaseComment).ConfigureAwait(true);
				}
				catch (Exception ex)
				{
					DialogHelper.ShowDialog(Internal.Workflow.Properties.Resources.Error, ex.Message, MessageType.OK);
				}
			}, () => { // Only enable if user has ManageHolds Privilege
				return CanManageHold();
			}, true, false);

			AddCommand = new RelayCommand(async () =>
			{
				try
				{
					if (AddHold)
					{
						// A null comment is replaced with an empty string before it is sent.
						if (HoldComment == null)
							HoldComment = "";

						// The create path runs when no type is selected and the typed name differs
						// from the parent's Path. Only users with AdministratorAccess may create
						// the type. Other users get an error and no hold is added. The flag is set
						// before the call so that the next refresh reloads the type list.
						if (SelectedHoldType == null && !HoldTypeName.Equals(parentViewModel.Path))
						{
							var user = WorkflowModule.GetUser(parentViewModel.Path);

							if (user.HasPrivilege("AdministratorAccess"))
							{
								//Add Hold Type to database and update displayed links
								_updateHoldTypes = true;
								await _job.CreateTypeAddHoldAsync(HoldTypeName, HoldComment);
							}
							else
								DialogHelper.ShowDialog(Internal.Workflow.Properties.Resources.Error, Internal.Workflow.Properties.Resources.AddHoldTypeNoAdmin, MessageType.OK);
						}
						else
							await _job.AddHoldAsync(SelectedHoldType.ID, HoldComment).ConfigureAwait(true);

						// The inputs are reset after either hold branch, including after the
						// non-admin error. This disables the command through CanAdd until new
						// input arrives.
						HoldComment = "";
						HoldTypeName = null;
						SelectedHoldType = null;
					}
					else
					{
						// This adds a dependency on the job in SelectedJobID with the selected
						// status's ID. The selection is cleared afterwards.
						await _job.AddDependencyAsync(SelectedJobID, 3, SelectedStatus.ID).ConfigureAwait(true);

						SelectedJobID = null;
						SelectedStatus = null;
					}
				}
				catch (Exception ex)
				{
					DialogHelper.ShowDialog(Internal.Workflow.Properties.Resources.Error, ex.Message, MessageType.OK);
				}
			}, () => { // Only enable if user has ManageHolds Privilege for holds or ManageDependencies for dependencies
				return CanAdd();
			}, true, true);

			// The parameter is the dependency ID as an int. Values of zero or below are ignored.
			// After the server delete succeeds, the first row with that ID is removed. The break
			// is required, because going on with the foreach after Remove would throw on the
			// modified collection.
			DeleteCommand = new RelayCommand(async (value) =>
			{
				int depID = (int)value;

				if (depID <= 0)
					return;
				try
				{
					await WorkflowModule.GetManager<Models.JobsManager>(parentViewModel.Path).DeleteDependencyAsync(depID).ConfigureAwait(true);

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
					DialogHelper.ShowDialog(Internal.Workflow.Properties.Resources.Error, ex.Message, MessageType.OK);
				}
			}, () => { // Only enable if user has ManageDependencies Privilege
				return CanManageDependencies();
			}, true, true);
		}

		/// <summary>
		/// Returns true only when a user is found, the user has ManageHolds, a job is attached and
		/// CanAddHold is set. A NotConnectedException yields false, so the command is disabled
		/// instead of the check throwing.
		/// </summary>
		private bool CanManageHold()
		{
			try
			{
				var user = WorkflowModule.GetUser(parentViewModel?.Path);
				var userHasPriv = user?.HasPrivilege("ManageHolds");
				return userHasPriv.HasValue && userHasPriv.Value && _job != null && CanAddHold;
			}
			catch (NotConnectedException)
			{
				return false;
			}
		}

		/// <summary>
		/// This applies the same rule as CanManageHold but checks the ManageDependencies privilege.
		/// </summary>
		private bool CanManageDependencies()
		{
			try
			{
				var user = WorkflowModule.GetUser(parentViewModel?.Path);
				var userHasPriv = user?.HasPrivilege("ManageDependencies");
				return userHasPriv.HasValue && userHasPriv.Value && _job != null && CanAddHold;
			}
			catch (NotConnectedException)
			{
				return false;
			}
		}

		/// <summary>
		/// A hold needs a selected type or a non-empty typed name; a dependency needs a selected
		/// status and a job ID. Both also need the matching privilege and an open, online job.
		/// </summary>
		private bool CanAdd()
		{
			// For example, with no selected type and HoldTypeName "Review", hasType is true. With
			// an empty or null HoldTypeName it is false.
			bool hasType = (SelectedHoldType != null || (!string.IsNullOrEmpty(HoldTypeName) && !HoldTypeName.Equals(parentViewModel.Path)));
			bool hasStatus = (SelectedStatus != null && !string.IsNullOrEmpty(SelectedJobID));

			if (AddHold) //check Hold requirements
				return CanManageHold() && hasType;//user has permissions and job is open
			else //Check Dependency requirements
				return AddDependency && CanManageDependencies() && hasStatus;
		}

		/// <summary>
		/// Passing the job that is already attached returns without reloading. The parent is cast
		/// to JobViewModel to read its offline state. A closed or offline job sets CanAddHold to
		/// false, which disables every command.
		/// </summary>
		public async Task SetJobAsync(Models.JobModels.Job job, bool bForceRefresh)
		{
			if (_job == job)
				return;

			_job = job;

			IsJobClosed = job.IsJobClosed();

			var jobViewModel = parentViewModel as JobViewModel;
			isOffline = jobViewModel.IsOffline;

			CanAddHold = (!IsJobClosed && !isOffline);
			await UpdateJobHoldsAsync().ConfigureAwait(true);
		}

		/// <summary>
		/// These interface members do nothing in this panel.
		/// </summary>
		public async Task ActivateAsync()
		{
		}

		public async Task WorkflowUpdatedAsync()
		{
		}

		public async Task JobExecutionStatusUpdatedAsync()
		{

		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Nothing happens when no job is attached. The rows are cleared only after the fetch has
		/// succeeded, so a failed fetch leaves the old rows in place and shows the error. The
		/// foreach casts each fetched item to HoldDependencyViewModel.
		/// </summary>
		private async System.Threading.Tasks.Task UpdateJobHoldsAsync()
		{
			if (_job == null)
				return;

			try
			{
				if (_updateHoldTypes)
				{
					List<JobHoldType> getHoldTypes = await WorkflowModule.GetManager<ConfigurationManager>(parentViewModel.Path).GetJobHoldTypesAsync(true).ConfigureAwait(true);
					HoldTypes = new ObservableCollection<JobHoldType>(getHoldTypes);
					_updateHoldTypes = false;
				}

				var jobHolds = await _job.GetJobHoldsAsync().ConfigureAwait(true);

				lock (holdsRowCollectionLock) {
					rows.Clear();
					foreach (HoldDependencyViewModel VM in jobHolds)
					{
						rows.Add(VM);
					}
				}
			}
			catch (Exception ex)
			{
				DialogHelper.ShowDialog(Internal.Workflow.Properties.Resources.Error, ex.Message, MessageType.OK);
			}
		}

		#endregion

		#region Control Events

		/// <summary>
		/// Unlike ReleaseHoldCommand, this has no error dialog, so exceptions from the release
		/// reach the caller. With no job attached it returns at once.
		/// </summary>
		public async System.Threading.Tasks.Task ReleaseHold(int holdID, string releaseComment)
		{
			if (_job == null)
				return;
			await _job.ReleaseHoldAsync(holdID, releaseComment).ConfigureAwait(true);
		}
		#endregion
		#region Constructor
		/// <summary>
		/// All setup happens in InitializeAsync and SetJobAsync, not here.
		/// </summary>
		public HoldsViewModel()
		{
		}		

		
		#endregion
	}
}
