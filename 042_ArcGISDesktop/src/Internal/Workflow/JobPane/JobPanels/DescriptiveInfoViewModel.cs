/*
 * Backs the job pane's descriptive-information panel: it loads one job's fields into bindable
 * properties, tracks user edits with a dirty flag, and writes the edits back to the job on save.
 * InitializeAsync must run first. It loads priorities, users and groups, and data workspaces from
 * configuration, builds the commands, and subscribes to the parent view model. SetJobAsync then
 * copies a job into the properties through ReadJobAsync, with dirty marking suppressed, and clears
 * IsDirty afterwards. Each editable setter calls SetDirty, which enables Save and Revert. The Can*
 * flags are recomputed from the user's job rights, the online state and the parent's IsExecuting
 * value.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.JobPane.JobPanels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	/// <summary>
	/// Acts both as a job panel and as a pane whose edits can be saved through SaveAsync.
	/// </summary>
	internal class DescriptiveInfoViewModel : PropertyChangedBase, IJobPanelViewModel, ISaveJobPaneViewModel
	{

		#region Properties

		/// <summary>
		/// Parent job view model. Its Path resolves the managers, the user and the workflow
		/// configuration, and its IsOffline and IsExecuting values feed the permission flags.
		/// </summary>
		private IJobViewModel parentViewModel;
		private Job _job;
		/// <summary>
		/// Starts true, so SetDirty ignores any setter calls made before SetJobAsync finishes its
		/// first read; SetJobAsync sets it back to true while it reloads.
		/// </summary>
		private bool _isInitializingProperties = true;
		private bool _isDirty;
		/// <summary>
		/// Set to true by the configuration's UsersAndGroupsUpdated event; while true, ReadJobAsync
		/// reloads the user and assignable-item lists before resolving the assignment.
		/// </summary>
		private bool userUpdated = false;

		public string Name => Properties.Resources.DescriptiveInformation;

		private bool isOnline = true;
		public bool IsOnline
		{
			get => isOnline;
			set
			{
				SetProperty(ref isOnline, value, () => IsOnline);
			}
		}

		public bool IsDirty
		{
			get { return _isDirty; }
			private set
			{
				// SetProperty returns false when the value is unchanged, so the commands are
				// refreshed only on a real transition.
				if (!SetProperty(ref _isDirty, value, () => IsDirty))
					return;

				// The CanExecute refresh runs synchronously on the application dispatcher, so this
				// setter can be reached from code that is not on the UI thread.
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					// The commands stay null until InitializeAsync creates them.
					if (SaveJobCommand != null)
					{
						SaveJobCommand.RaiseCanExecuteChanged();
					}
					if (RevertJobCommand != null)
					{
						RevertJobCommand.RaiseCanExecuteChanged();
					}
				});

			}
		}

		/// <summary>
		/// The panel never hides itself.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return true;
			}
		}

		private string _jobName;

		public string JobName
		{
			get { return _jobName; }
			set
			{
				if (SetProperty(ref _jobName, value, () => JobName))
					SetDirty();
			}
		}

		private string _jobDescription;

		public string JobDescription
		{
			get { return _jobDescription; }
			set
			{
				if (SetProperty(ref _jobDescription, value, () => JobDescription))
					SetDirty();
			}
		}

		/// <summary>
		/// _parentJobID is the ID written back to the job on save, while _parentJob is only the
		/// display name shown in ParentJob.
		/// </summary>
		private string _parentJobID;
		private string _parentJob;

		public string ParentJob
		{
			get { return _parentJob; }
			set
			{
				if (SetProperty(ref _parentJob, value, () => ParentJob))
					SetDirty();
			}
		}

		private JobPriority _selectedPriority;

		public JobPriority SelectedPriority
		{
			get { return _selectedPriority; }
			set
			{
				if (SetProperty(ref _selectedPriority, value, () => SelectedPriority))
					SetDirty();
			}
		}

		private IEnumerable<JobPriority> _priorities;

		public IEnumerable<JobPriority> Priorities
		{
			get { return _priorities; }
			set { SetProperty(ref _priorities, value, () => Priorities); }
		}

		private UserInfo _jobOwner;

		public UserInfo JobOwner
		{
			get { return _jobOwner; }
			set
			{
				if (SetProperty(ref _jobOwner, value, () => JobOwner))
					SetDirty();
			}
		}

		private IEnumerable<UserInfo> _users;

		public IEnumerable<UserInfo> Users
		{
			get { return _users; }
			set { SetProperty(ref _users, value, () => Users); }
		}

		/// <summary>
		/// Display text for the current assignment; setting it does not mark the panel dirty, and
		/// SaveAsync reads AssignedItem instead.
		/// </summary>
		private string assignedTo;
		public string AssignedTo
		{
			get { return assignedTo; }
			set { SetProperty(ref assignedTo, value, () => AssignedTo); }
		}


		private AssignmentComboBoxItem assignedItem;
		public AssignmentComboBoxItem AssignedItem
		{
			get { return assignedItem; }
			set
			{
				if (SetProperty(ref assignedItem, value, () => AssignedItem))
					SetDirty();
			}
		}


		private IEnumerable<AssignmentComboBoxItem> _assignableItems;
		public IEnumerable<AssignmentComboBoxItem> AssignableItems
		{
			get { return _assignableItems; }
			set { SetProperty(ref _assignableItems, value, () => AssignableItems); }
		}

		/// <summary>
		/// Indicates whether the job's data workspace can be changed.
		/// </summary>
		public bool CanDataWorkspaceChange { get; private set; }

		private List<DataWorkspaceInfo> _dataWorkspaces;

		public List<DataWorkspaceInfo> DataWorkspaces
		{
			get { return _dataWorkspaces; }
			set { SetProperty(ref _dataWorkspaces, value, () => DataWorkspaces); }
		}

		private DataWorkspaceInfo _selectedDataWorkspace;

		public DataWorkspaceInfo SelectedDataWorkspace
		{
			get { return _selectedDataWorkspace; }
			set
			{
				// SetDirty is called only on a real change, but the version fields are rebuilt and
				// their edit flags recomputed on every assignment, even an unchanged one.
				if (SetProperty(ref _selectedDataWorkspace, value, () => SelectedDataWorkspace))
					SetDirty();

				UpdateVersions();
				RefreshCanUpdateVersions();
			}
		}

		private string _parentVersion;
		private string _version;

		public string ParentVersion
		{
			get { return _parentVersion; }
			set
			{
				if (SetProperty(ref _parentVersion, value, () => ParentVersion))
				{
					SetDirty();
				}
			}
		}

		public string Version
		{
			get { return _version; }
			set
			{
				if (SetProperty(ref _version, value, () => Version))
				{
					SetDirty();
				}
			}
		}



		private DateTime? _scheduledStartDate = null;

		public DateTime? ScheduledStartDate
		{
			get { return _scheduledStartDate; }
			set
			{
				// Keeps the start date no later than the due date. Example: with a due date of day
				// 5, setting the start to day 10 first moves DueDate to day 10. DueDate's own
				// check then compares day 10 with the still-stored start, is not earlier, and
				// stops there. A null on either side skips the check.
				if (value != null)
				{
					if (DueDate != null)
					{
						if (DateTime.Compare((DateTime)value, (DateTime)DueDate) > 0)
						{
							DueDate = value;
						}
					}
				}

				if (SetProperty(ref _scheduledStartDate, value, () => ScheduledStartDate))
					SetDirty();
			}
		}

		private DateTime? _dueDate = null;

		public DateTime? DueDate
		{
			get { return _dueDate; }
			set
			{
				// Mirror of the start-date rule: a due date earlier than the current start pulls
				// ScheduledStartDate back to the same value before the due date is stored.
				if (value != null)
				{
					if (ScheduledStartDate != null)
					{
						if (DateTime.Compare((DateTime)value, (DateTime)ScheduledStartDate) < 0)
						{
							ScheduledStartDate = value;
						}
					}
				}

				if (SetProperty(ref _dueDate, value, () => DueDate))
					SetDirty();
			}
		}

		private string _actualStartDateLabel;

		public string ActualStartDateLabel
		{
			get { return _actualStartDateLabel; }
			set
			{
				if (SetProperty(ref _actualStartDateLabel, value, () => ActualStartDateLabel))
					SetDirty();
			}
		}

		private string _endDateLabel;

		public string EndDateLabel
		{
			get { return _endDateLabel; }
			set
			{
				if (SetProperty(ref _endDateLabel, value, () => EndDateLabel))
					SetDirty();
			}
		}

		private bool _canAssignJob;
		/// <summary>
		/// Indicates whether the current user can assign the job.
		/// </summary>
		public bool CanAssignJob
		{
			get { return _canAssignJob; }
			set
			{
				SetProperty(ref _canAssignJob, value, () => CanAssignJob);
			}
		}

		private bool _canChangeOwner;
		/// <summary>
		/// Indicates whether the current user can change the job's owner.
		/// </summary>
		public bool CanChangeOwner
		{
			get { return _canChangeOwner; }
			set
			{
				SetProperty(ref _canChangeOwner, value, () => CanChangeOwner);
			}
		}

		private bool _canUpdateProperties;
		/// <summary>
		/// Indicates whether the current user can update the job's properties, including name, description, priority,
		/// and scheduling.
		/// </summary>
		public bool CanUpdateProperties
		{
			get => _canUpdateProperties;
			set
			{
				// Whenever this flag is assigned, the data-workspace flag and the version flags
				// are recomputed. CanUpdateVersion depends on this value directly.
				SetProperty(ref _canUpdateProperties, value, () => CanUpdateProperties);
				RefreshCanManageDataWorkspace();
				RefreshCanUpdateVersions();
			}
		}

		private bool _canManageDataWorkspace;
		/// <summary>
		/// Indicates whether the current user can change the job's data workspace.
		/// </summary>
		public bool CanManageDataWorkspace
		{
			get { return _canManageDataWorkspace; }
			set { SetProperty(ref _canManageDataWorkspace, value, () => CanManageDataWorkspace); }
		}

		private bool canUpdateVersion;
		/// <summary>
		/// Indicates whether the user can create a version or select a different parent version for the job. Requires
		/// the CanUpdateProperties privilege and the right to manage the job's versions.
		/// </summary>
		public bool CanUpdateVersion
		{
			get { return canUpdateVersion; }
			set { SetProperty(ref canUpdateVersion, value, () => CanUpdateVersion); }
		}

		private bool canUpdateParentVersion = false;
		/// <summary>
		/// Indicates whether a new parent version can be selected for this job. Requires the data workspace
		/// not to be a feature service and the job to have no version.
		/// </summary>
		public bool CanUpdateParentVersion
		{
			get { return canUpdateParentVersion; }
			set { SetProperty(ref canUpdateParentVersion, value, () => CanUpdateParentVersion); }
		}

		private RelayCommand _selectJobParentCommand;

		public RelayCommand SelectJobParentCommand
		{
			get { return _selectJobParentCommand; }
			set { SetProperty(ref _selectJobParentCommand, value, () => SelectJobParentCommand); }
		}

		private RelayCommand _selectParentVersionCommand;

		public RelayCommand SelectParentVersionCommand
		{
			get { return _selectParentVersionCommand; }
			set { SetProperty(ref _selectParentVersionCommand, value, () => SelectParentVersionCommand); }
		}

		private RelayCommand _selectVersionCommand;

		public RelayCommand SelectVersionCommand
		{
			get { return _selectVersionCommand; }
			set { SetProperty(ref _selectVersionCommand, value, () => SelectVersionCommand); }
		}

		private RelayCommand saveJobCommand;

		public RelayCommand SaveJobCommand
		{
			get { return saveJobCommand; }
			set { SetProperty(ref saveJobCommand, value, () => SaveJobCommand); }
		}

		private RelayCommand revertJobCommand;

		public RelayCommand RevertJobCommand
		{
			get { return revertJobCommand; }
			set { SetProperty(ref revertJobCommand, value, () => RevertJobCommand); }
		}

		#endregion

		#region Interface methods

		/// <summary>
		/// Must complete before SetJobAsync, because ReadJobAsync walks Users, AssignableItems,
		/// Priorities and DataWorkspaces, which are filled here.
		/// </summary>
		public async Task InitializeAsync(IJobViewModel parent)
		{
			parentViewModel = parent;
			// Lets changes to the parent's IsExecuting value refresh the permission flags.
			parentViewModel.PropertyChanged += parentViewModel_PropertyChanged;

			var configManager = WorkflowModule.GetManager<ConfigurationManager>(parentViewModel.Path);

			// Initialize priorities. From Configurations.
			await InitializeJobPrioritiesAsync(configManager);

			// Initialize users. From Configurations.
			await InitializeUsersAndGroupsAsync(configManager);

			// Initialize data workspaces. From Configurations.
			await InitializeDataWorkspacesAsync(configManager);

			SelectJobParentCommand = new RelayCommand(() => OpenSelectParentDialogAsync());

			SelectParentVersionCommand = new RelayCommand(() => OpenSelectVersionDialogAsync(hasCreateVersion: false));

			SelectVersionCommand = new RelayCommand(() => OpenSelectVersionDialogAsync(hasCreateVersion: true));

			// Save is enabled only while the panel is dirty. A failure is logged and reported in
			// an error dialog instead of reaching the command.
			SaveJobCommand = new RelayCommand(async () =>
			{
				try
				{
					await SaveAsync();
				}
				catch (Exception ex)
				{
					Logger.Log(() => $"Failed to save job: {ex.Message}", LogLevel.Error);
					DialogHelper.ShowDialog(Resources.Error, Resources.FailedToSaveJob, Framework.Controls.MessageType.OK);
				}
			}, () => _isDirty);

			// Re-reads the job and then clears the flag. After SetJobAsync, the re-read setters
			// mark the panel dirty again, so the reset must come last.
			RevertJobCommand = new RelayCommand(async () =>
			{
				await ReadJobAsync();
				IsDirty = false;
			}, () => _isDirty);

			// Only records that users or groups changed; the lists are reloaded on the next
			// ReadJobAsync.
			WorkflowModule.GetWorkflowConfiguration(parent.Path).UsersAndGroupsUpdated += (s, e) => userUpdated = true;

		}

		public async Task SetJobAsync(Job job, bool bForceRefresh = false)
		{
			//If the provided job is the same instance as current, nothing to update.
			if (_job == job && !bForceRefresh)
				return;

			// Suppresses SetDirty while ReadJobAsync fills the properties, so loaded values do not
			// count as edits.
			_isInitializingProperties = true;
			_job = job;
			await ReadJobAsync();

			IsDirty = false;
			_isInitializingProperties = false;
		}

		public Task ActivateAsync()
		{
			return Task.FromResult(0);
		}

		public Task WorkflowUpdatedAsync()
		{
			return Task.CompletedTask;
		}

		public Task JobExecutionStatusUpdatedAsync()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Does nothing when nothing was edited. For a null or closed job, nothing is written and
		/// an error dialog is shown instead.
		/// </summary>
		public async Task SaveAsync()
		{
			if (!_isDirty)
				return;

			var user = WorkflowModule.GetUser(parentViewModel.Path);

			if (_job != null && !_job.IsJobClosed())
			{
				bool assignmentChanged = false;
				bool ownerChanged = false;
				_job.ParentJobID = _parentJobID;
				_job.Name = JobName;
				_job.Description = JobDescription;

				// An assignment change is detected when the assignee differs (compared
				// case-insensitively in the current culture) or when the assignment type differs.
				if (AssignedItem != null)
				{
					if (!string.Equals(_job.AssignedTo, AssignedItem.AssignedTo, StringComparison.CurrentCultureIgnoreCase) ||
					_job.AssignedType != AssignedItem.AssignmentType)
					{
						assignmentChanged = true;
						_job.AssignedTo = AssignedItem.AssignedTo;
						_job.AssignedType = AssignedItem.AssignmentType;
					}
				}

				if (JobOwner != null && !_job.OwnedBy.Equals(JobOwner.UserName, StringComparison.CurrentCultureIgnoreCase))
				{
					ownerChanged = true;
					_job.OwnedBy = JobOwner.UserName;
				}

				// Requires a selected priority and data workspace. Choosing the "no data
				// workspace" placeholder writes its empty ID.
				_job.Priority = SelectedPriority.Value;
				_job.StartDate = ScheduledStartDate;
				_job.DueDate = DueDate;
				_job.DataWorkspaceID = SelectedDataWorkspace.ID;
				_job.ParentVersionName = ParentVersion;
				// A blank version or the "no version" display text is stored as a null version
				// name.
				if (string.IsNullOrWhiteSpace(Version) || Version.Equals(Resources.NoVersion, StringComparison.InvariantCultureIgnoreCase))
				{
					_job.VersionName = null;
				}
				else
				{
					_job.VersionName = Version;
				}
				await _job.SaveAsync();

				IsDirty = false;

				// Owner and assignment feed the user's rights on the job, so the permission flags
				// are recomputed only when either changed.
				if (assignmentChanged || ownerChanged)
				{
					SetUserPermissions();
				}
			}
			else
			{
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorSavingJob, Framework.Controls.MessageType.OK);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Runs from a command as async void, so every failure is caught here, logged and shown,
		/// rather than escaping.
		/// </summary>
		private async void OpenSelectParentDialogAsync()
		{
			try
			{
				using (SelectParentDialogViewModel vm = new SelectParentDialogViewModel())
				{
					await vm.InitializeAsync(_job.ID);

					System.Windows.Application.Current.Dispatcher.Invoke(
						() => DialogManager.ShowDialog(vm));

					// Only a confirmed dialog changes anything. The explicit SetDirty covers a
					// parent whose ID differs but whose display name equals the current one, where
					// the ParentJob setter would not mark the panel dirty.
					if (vm.DialogResult.HasValue && vm.DialogResult.Value)
					{
						var item = vm.ParentJob;
						_parentJobID = item.Item1;
						ParentJob = item.Item2;
						SetDirty();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Log(() => $"Error initializing select parent dialog: {ex.Message}", LogLevel.Critical);
				DialogHelper.ShowDialog(Resources.Error, ex.Message, Framework.Controls.MessageType.OK);
			}
		}

		/// <summary>
		/// With hasCreateVersion true the dialog manages the job's own version; otherwise it only
		/// picks a parent version. It returns silently when no workspace is selected.
		/// </summary>
		private async void OpenSelectVersionDialogAsync(bool hasCreateVersion = false)
		{
			if (SelectedDataWorkspace == null)
				return;

			try
			{
				using (ArcGIS.Desktop.Workflow.Dialogs.SelectVersionDialogViewModel vm = new ArcGIS.Desktop.Workflow.Dialogs.SelectVersionDialogViewModel())
				{
					var user = WorkflowModule.GetUser(parentViewModel.Path);
					// Creating a version additionally needs property-update rights and the
					// CreateVersion privilege.
					var canCreateVersion = this.CanUpdateProperties && user.HasPrivilege("CreateVersion");

					var title = hasCreateVersion ?
					Properties.Resources.ManageVersion :
					Properties.Resources.SelectVersion;
					await vm.InitializeAsync(_job, SelectedDataWorkspace.ID, title, hasCreateVersion, canCreateVersion);
					DialogManager.ShowDialog(vm);

					if (vm.DialogResult.HasValue && vm.DialogResult.Value)
					{
						if (hasCreateVersion)
						{
							Version = vm.JobVersion;
							ParentVersion = vm.ParentVersion;
							// Whether a parent version may be chosen depends on Version, so the
							// flag is recomputed once the dialog sets it.
							RefreshCanUpdateVersions();
						}
						else
						{
							// In parent-only mode, the version picked in the dialog becomes the
							// parent version.
							ParentVersion = vm.JobVersion;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Log(() => $"Error initializing select version dialog: {ex.Message}", LogLevel.Critical);
				DialogHelper.ShowDialog(Resources.Error, ex.Message, Framework.Controls.MessageType.OK);
			}
		}

		private void SetDirty()
		{
			// Edits count only after the initial load, and only when a job is present.
			if (_isInitializingProperties || _job == null)
				return;

			IsDirty = true;
		}

		private async Task ReadJobAsync()
		{
			// With no job, only the name shows the invalid-ID message; every other field keeps its
			// previous value.
			if (_job is null)
			{
				JobName = Resources.ErrorInvalidJobID;
				return;
			}

			JobName = _job.Name;
			JobDescription = _job.Description;
			ParentJob = null;
			_parentJobID = _job.ParentJobID;

			// The parent's display name is looked up through ParentJobID2. A missing parent job
			// shows an empty name.
			if (!string.IsNullOrEmpty(_job.ParentJobID2))
			{
				var parentJob = await WorkflowModule.GetManager<JobsManager>(parentViewModel.Path).GetJobAsync(_job.ParentJobID2);
				ParentJob = parentJob != null ? parentJob.Name : "";
			}

			// Users are reloaded before the assignment is resolved, because AssignableItems is
			// rebuilt along with them.
			if (userUpdated)
			{
				var configManager = WorkflowModule.GetManager<ConfigurationManager>(parentViewModel.Path);
				await InitializeUsersAndGroupsAsync(configManager);
			}

			//Handle assigned name lookup.
			string assignedString = _job.AssignedTo;
			//If its unassigned set dynamic default string display.
			if (_job.AssignedType == JobAssignmentType.Unassigned)
			{
				assignedString = Resources.AssignUnassigned;
			}
			//If assigned to a user perform lookup on their full name.
			else if (_job.AssignedType == JobAssignmentType.AssignedToUser)
			{
				// A user with no full name returned is shown as the unknown-user text.
				assignedString = await WorkflowModule.GetWorkflowConfiguration(parentViewModel.Path).GetUserFullNameAsync(_job.AssignedTo);

				if (assignedString is null)
				{
					assignedString = Resources.UnknownUser;
				}
			}
			AssignedTo = assignedString;

			if (_job.AssignedType == JobAssignmentType.Unassigned)
			{
				// AssignableItems is built with the unassigned entry added first.
				AssignedItem = AssignableItems.FirstOrDefault();
			}
			else
			{
				// If no item matches, AssignedItem keeps its previous value. The owner and
				// priority loops below behave the same way, except that they keep the last match
				// rather than the first.
				foreach (var item in AssignableItems)
				{
					if (item.AssignedTo.Equals(_job.AssignedTo, StringComparison.CurrentCultureIgnoreCase))
					{
						AssignedItem = item;
						break;
					}
				}
			}

			foreach (var item in Users)
			{
				if (item.UserName.Equals(_job.OwnedBy, StringComparison.CurrentCultureIgnoreCase))
				{
					JobOwner = item;
				}
			}

			foreach (var item in Priorities)
			{
				if (item.Value == _job.Priority)
				{
					SelectedPriority = item;
				}
			}

			var dataWorkspace = DataWorkspaces.Find(x => x.ID == _job.DataWorkspaceID);
			// Falls back to the first entry, the "no data workspace" placeholder inserted at index
			// 0. Assigning it triggers UpdateVersions, which reads _job.
			SelectedDataWorkspace = dataWorkspace != null ? dataWorkspace : DataWorkspaces.FirstOrDefault();

			// Set without change notification. It is consumed by RefreshCanManageDataWorkspace,
			// which SetUserPermissions runs at the end of this method.
			CanDataWorkspaceChange = await WorkflowModule.GetManager<JobsManager>(parentViewModel.Path).CanDataWorkspaceChangeAsync(_job.ID);

			// A stored start date equal to this fixed DateTime is shown as no date. Any other
			// value is only labelled UTC by SpecifyKind, without being converted.
			if (_job.StartDate == new DateTime(1899, 12, 30, 12, 0, 0))
			{
				ScheduledStartDate = null;
			}
			else
			{
				ScheduledStartDate = _job.StartDate == null ? null : DateTime.SpecifyKind((DateTime)_job.StartDate, DateTimeKind.Utc);
			}

			// Set after the start date, so an earlier due date can still pull the start back
			// through the DueDate setter.
			if (_job.DueDate == new DateTime(1899, 12, 30, 12, 0, 0))
			{
				DueDate = null;
			}
			else
			{
				DueDate = _job.DueDate == null ? null : DateTime.SpecifyKind((DateTime)_job.DueDate, DateTimeKind.Utc);
			}

			// Dates are formatted with the current culture's short pattern, and missing dates are
			// shown as the not-started or not-completed text.
			ActualStartDateLabel = _job.StartedDate == null ? Resources.NotStarted : ((DateTime)_job.StartedDate).ToShortDateString();
			EndDateLabel = _job.EndDate == null ? Resources.NotCompleted : ((DateTime)_job.EndDate).ToShortDateString();

			// Runs last so the flags see the final job, the selected workspace and
			// CanDataWorkspaceChange.
			SetUserPermissions();
		}

		/// <summary>
		/// Update the versuion controls to reflect the value of the current job. Any changes to the
		/// initial version values will cause the panel IsDirty property to become true.
		/// </summary>
		private void UpdateVersions()
		{
			// Both fields are reset first, so a workspace that is neither the job's nor a real one
			// leaves an empty parent version and "no version".
			ParentVersion = "";
			Version = Resources.NoVersion;

			// the data workspace selected is the same as the job's data workspace...
			if (SelectedDataWorkspace.ID == _job.DataWorkspaceID)
			{
				// ...use the job's parent version and version
				ParentVersion = _job.ParentVersionName;
				// The job's version name is shown only when that version exists; otherwise "no
				// version" remains.
				if (_job.VersionExists)
				{
					Version = _job.VersionName;
				}
			}
			else if (SelectedDataWorkspace.Name != Resources.NoDataWorkspaceSelected)
			{
				// ...otherwise use the default version provided with the selected data workspace
				ParentVersion = SelectedDataWorkspace.Version;
			}
		}

		/// <summary>
		/// Sets various privilege-based properties depending on the user.
		/// </summary>
		private void SetUserPermissions()
		{
			var user = WorkflowModule.GetUser(parentViewModel.Path);
			var userName = user.UserName;
			// While offline, the owner, property and assignment flags are all false, because each
			// one is ANDed with IsOnline.
			IsOnline = !parentViewModel.IsOffline;

			CanChangeOwner = _job != null && _job.CanChangeJobOwner(user) && IsOnline;
			CanUpdateProperties = _job != null && _job.CanUpdateJobProperties(user) && IsOnline;
			RefreshCanAssignJob();
		}

		private void RefreshCanAssignJob()
		{
			var user = WorkflowModule.GetUser(parentViewModel.Path);

			// Assignment is blocked while the parent reports that the job is executing.
			CanAssignJob = _job != null && !this.parentViewModel.IsExecuting && _job.CanUserAssignJob(user) && IsOnline;
		}

		private void RefreshCanManageDataWorkspace()
		{
			var user = WorkflowModule.GetUser(parentViewModel.Path);

			CanManageDataWorkspace = _job != null && !this.parentViewModel.IsExecuting && _job.CanManageDataWorkspace(user) && CanDataWorkspaceChange && IsOnline;
		}

		private void RefreshCanUpdateVersions()
		{
			// With no workspace, or with the placeholder (recognised by its name), neither version
			// action is allowed.
			if (SelectedDataWorkspace is null || SelectedDataWorkspace.Name.Equals(Resources.NoDataWorkspaceSelected, StringComparison.InvariantCultureIgnoreCase))
			{
				CanUpdateVersion = false;
				CanUpdateParentVersion = false;
				return;
			}

			var user = WorkflowModule.GetUser(parentViewModel.Path);

			CanUpdateVersion =
				CanUpdateProperties &&
				!this.parentViewModel.IsExecuting &&
				_job != null && _job.CanManageVersions(user);

			// A new parent version can be chosen only when the job has no version yet and the
			// workspace is not a feature service.
			CanUpdateParentVersion = CanUpdateVersion
				&& !SelectedDataWorkspace.IsFeatureService
				&& (Version == null || Version.Equals(Resources.NoVersion, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Updates job prioritiy combo box.
		/// </summary>
		/// <param name="configManager">Config manager for workflow.</param>
		private async Task InitializeJobPrioritiesAsync(ConfigurationManager configManager)
		{
			var list = await configManager.GetJobPrioritiesAsync();
			// Priorities are listed in ascending order of their numeric value.
			Priorities = list.OrderBy(i => i.Value).ToList();
		}

		/// <summary>
		/// Updates users combo box.
		/// </summary>
		/// <param name="configManager">Config manager for workflow.</param>
		private async Task InitializeUsersAndGroupsAsync(ConfigurationManager configManager)
		{
			var users = await configManager.GetAllUsersDictAsync();
			// Users are listed by full name, and the assignable items are rebuilt afterwards.
			Users = users.Values.OrderBy(i => i.FullName).ToList();

			await InitializeAssignableUsersAndGroupsAsync();
		}

		private async Task InitializeAssignableUsersAndGroupsAsync()
		{
			// To preserve thread, this is being placed within a background thread.
			AssignableItems = await Task.Run(() =>
			{
				HashSet<AssignmentComboBoxItem> assignableItems = new HashSet<AssignmentComboBoxItem>();
				assignableItems.Add(new AssignmentComboBoxItem(Resources.AssignUnassigned, JobAssignmentType.Unassigned, ""));

				var assignableUsers = WorkflowModule.GetWorkflowConfiguration(parentViewModel.Path).AssignableUsers;

				foreach (var user in assignableUsers.Values.OrderBy(i => i.FullName))
				{
					assignableItems.Add(new AssignmentComboBoxItem(user.FullName, JobAssignmentType.AssignedToUser, user.UserName));
				}

				var assignableGroups = WorkflowModule.GetWorkflowConfiguration(parentViewModel.Path).AssignableGroups;

				foreach (var group in assignableGroups.Values.OrderBy(i => i.Name))
				{
					assignableItems.Add(new AssignmentComboBoxItem(group.Name, JobAssignmentType.AssignedToGroup, group.Name));
				}
				return assignableItems;
			});
		}

		/// <summary>
		/// Updates data workspaces combo box.
		/// </summary>
		/// <param name="configManager">Config manager for workflow.</param>
		private async Task InitializeDataWorkspacesAsync(ConfigurationManager configManager)
		{
			var dataworkspaces = await configManager.GetDataWorkspacesAsync();
			DataWorkspaces = dataworkspaces.Values.OrderBy(x => x.Name).ToList();
			// The placeholder has an empty ID and sits at index 0. ReadJobAsync falls back to it,
			// and RefreshCanUpdateVersions recognises it by name.
			DataWorkspaces.Insert(0, new DataWorkspaceInfo("", Properties.Resources.NoDataWorkspaceSelected, "", individual: false, isFeatureService: false));
		}

		private void parentViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only IsExecuting changes are handled, and they refresh every flag that depends on
			// it.
			if (e.PropertyName == "IsExecuting")
			{
				RefreshCanAssignJob();
				RefreshCanManageDataWorkspace();
				RefreshCanUpdateVersions();
			}
		}

		#endregion

	}
}
