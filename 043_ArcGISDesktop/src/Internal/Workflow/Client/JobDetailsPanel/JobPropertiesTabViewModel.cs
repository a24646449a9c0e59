/*
 * Backs a job properties tab: it loads one job and its template from the workflow server on
 * background tasks, turns basic, extended and related properties into bindable lists, and runs an
 * edit mode whose save path sends only changed values to UpdateJob and then fetches the job again.
 * InitializeAsync fills the user, owner and assignee tables, which SetBasicJobProperties and the
 * assignee lookups read, so it needs to finish before RetrieveJobProperties runs. The job, the
 * lazily cached template and the related entry being edited are shared by the edit, save and
 * message handlers. Job-updated messages patch the displayed rows in place by fixed index, step
 * messages trigger a full refetch, and Dispose removes both subscriptions.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps.UpdateProperties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using JobUpdatedMessageEvent = ArcGIS.Desktop.Internal.Workflow.Client.Events.JobUpdatedMessageEvent;
using Resources = ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Workflow.Client;
using static ArcGIS.Desktop.Workflow.Client.Utilities.DateExtensions;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
	/// <summary>
	/// Rows shown in the Basic and More lists have fixed positions that the message handler writes
	/// to by index, so BuildBasicJobProperties and SetBasicJobProperties must keep their order.
	/// </summary>
	internal class JobPropertiesTabViewModel : ViewModelBase, IDisposable
	{
		#region Members

		private ArcGIS.Desktop.Workflow.Client.Models.User currentUser;
		/// <summary>
		/// Last job fetched by RetrieveJobProperties; its JobId filters incoming update messages,
		/// and its OwnedBy and JobTemplateId feed the privilege and template lookups.
		/// </summary>
		private ArcGIS.Desktop.Workflow.Client.Models.Job job;
		/// <summary>
		/// Fetched only while null and then reused by every edit and update path, so a template
		/// change on the server is not seen by this instance after the first load.
		/// </summary>
		private ArcGIS.Desktop.Workflow.Client.Models.JobTemplate jobTemplate;
		/// <summary>
		/// Priority and status as last fetched; SaveBasicProperties compares them with the
		/// placeholder texts to decide whether to send "priority" and "jobStatus".
		/// </summary>
		private string priorityValue;
		private string statusValue;
		/// <summary>
		/// Description as last fetched, kept apart from the bound Description so a save can tell
		/// whether the user changed it.
		/// </summary>
		private string originalDescription;
		private SubscriptionToken jobMessageEventToken = null;
		private SubscriptionToken jobUpdatedToken = null;
		/// <summary>
		/// Related entry being edited; its Id becomes the "id" of the saved entry, and it is
		/// cleared on cancel and after a related save.
		/// </summary>
		private RelatedPropertiesTableEntryViewModel currentRelatedPropertiesTableEntry;
		/// <summary>
		/// Table name sent as "tableName" by SaveRelatedProperties; set together with the entry
		/// when a related edit or add starts.
		/// </summary>
		private string currentRelatedPropertiesTableName;

		/// <summary>
		/// All users keyed by a string; used to turn owner and closed-by usernames into full names.
		/// </summary>
		private IReadOnlyDictionary<string, UserDescription> allUsers;
		/// <summary>
		/// Users and groups that may be assigned, filled once by InitializeAsync;
		/// BuildBasicJobProperties checks a step's current assignee against these.
		/// </summary>
		private IReadOnlyDictionary<string, UserDescription> assignableUsers;
		private IReadOnlyDictionary<string, Group> assignableGroups;

		#endregion

		public JobPropertiesTabViewModel(JobCardViewModel job, ArcGIS.Desktop.Internal.Workflow.Client.Steps.IProjectHelper helper, ArcGIS.Desktop.Workflow.Client.Models.User currUser)
		{
			// SelectedJob is set before the commands and the subscription so handlers can read its
			// Id as soon as messages arrive.
			SelectedJob = job;
			projectHelper = helper;
			currentUser = currUser;

			// Commands wrap the async methods; each can-execute delegate returns true, so
			// availability depends on the bound privilege flags and modes instead.
			EditBasicPropertiesCommand = new RelayCommand(async () => await EditBasicProperties(), () => true, false, true);
			EditExtendedPropertiesCommand = new RelayCommand(async (object param) => await EditExtendedProperties(param), () => true, false, true);
			EditRelatedPropertiesCommand = new RelayCommand(async (object param) => await EditRelatedProperties(param), () => true, false, true);
			SavePropertiesCommand = new RelayCommand(SaveJobProperties, () => true, false, true);
			// Cancel leaves edit mode without saving; the related entry and table name are cleared
			// so a later related save cannot reuse a stale target, and StatusTable is dropped so
			// the next basic edit rebuilds it.
			CancelSavePropertiesCommand = new RelayCommand(() =>
			{
				this.IsEditMode = false;
				StatusTable = null;
				currentRelatedPropertiesTableEntry = null;
				currentRelatedPropertiesTableName = string.Empty;
			}, () => true, true, true);
			// Assigns the selected current step to the current user as a User assignment, then
			// fetches the job again so the Assignment row and privileges reflect it.
			AssignToSelfCommand = new RelayCommand(async () =>
			{
				try
				{
					await WorkflowBackgroundTask.Run(() =>
					{
						WorkflowClientModule.JobsManagerInternal.AssignStep(this.SelectedJob.Id, this.SelectedCurrentStepProperty.StepId, AssignedType.User, this.currentUser.Username);
					}, BackgroundProgressor.None);
					await this.RetrieveJobProperties();
				}
				catch (WorkflowManagerServerException wsex)
				{
					// Server errors show the server's localized text; any other exception shows
					// its plain message in the same notification.
					this.projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
				}
				catch (Exception ex)
				{
					this.projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + ex.Message, "GenericErrorStop32");
				}
			}, () => true, false, true);

			LoadFeatureLayerPropertiesCommand = new RelayCommand(async (object param) => await LoadFeatureLayerProperties(param), () => true, false, true);
			LoadRelatedFeatureLayerPropertiesCommand = new RelayCommand(async (object param) => await LoadRelatedFeatureLayerProperties(param), () => true, false, true);
			DeleteRelatedPropertiesTableJobEntryCommand = new RelayCommand(async (object param) => await DeleteRelatedPropertiesEntry(param), () => true, false, true);
			AddRelatedPropertiesEntryCommand = new RelayCommand(async (object param) => await AddRelatedPropertiesEntry(param), () => true, false, true);

			LeftArrowCommand = new RelayCommand(async (object param) => await RelatedPropertyArrowAction(param, true), () => true, false, true);
			RightArrowCommand = new RelayCommand(async (object param) => await RelatedPropertyArrowAction(param, false), () => true, false, true);

			// True when the connected schema is not older than Version26R1; the flag is passed to
			// each ClosedBy row built by this class.
			this.isClosedByInTheSchema = !SchemaUtils.IsSchemaOutOfDate(WorkflowClientModule.GetCurrentSchemaVersion(), SchemaUtils.Constants.Version26R1);

			// Subscribes during construction, so the instance receives messages until Dispose is
			// called.
			this.Subscribe();
		}

		/// <summary>
		/// Loads users and groups on a background task and builds the two drop-down lists. For
		/// users b and a and group G the assignee list becomes: General title, Unassigned, Users
		/// title, a, b, Groups title, G.
		/// </summary>
		public async Task InitializeAsync()
		{
			try
			{
				await WorkflowBackgroundTask.Run(() =>
				{

					// Three separate server calls; if one throws, the ones after it and the list
					// building are skipped and the catch blocks report the failure.
					allUsers = WorkflowClientModule.ConfigurationManager.GetUsers();
					assignableUsers = WorkflowClientModule.ConfigurationManager.GetAssignableUsers();
					assignableGroups = WorkflowClientModule.ConfigurationManager.GetAssignableGroups();

					// Owner choices come from all users, not only assignable ones, sorted by the
					// dictionary key.
					this.OwnerTable = new List<AssigneeDescription>(allUsers.OrderBy(x => x.Key).Select((usr) => new AssigneeDescription(usr.Value.Username, usr.Value.FullName, AssignedType.User)));
					// Title rows carry IsTitle so FindAssigneeForStep skips them; the single real
					// Unassigned entry has a null user name and matches any step whose assignment
					// type is Unassigned.
					List<AssigneeDescription> assigneeList = new List<AssigneeDescription>() {
					new AssigneeDescription(null, Resources.General, AssignedType.Unassigned) { IsTitle = true },
					new AssigneeDescription(null, "Unassigned", AssignedType.Unassigned),
					new AssigneeDescription(null, Resources.Users, AssignedType.Unassigned) { IsTitle = true }
					};
					assignableUsers.OrderBy(x => x.Key).ForEach((usr) => assigneeList.Add(new AssigneeDescription(usr.Value.Username, usr.Value.FullName, AssignedType.User)));
					assigneeList.Add(new AssigneeDescription(null, Resources.Groups, AssignedType.Unassigned) { IsTitle = true });
					// Groups are sorted by name but stored with their Id in the user-name slot,
					// which is what AssignStep and FindAssigneeForStep compare against.
					assignableGroups.OrderBy(x => x.Value.Name).ForEach(grp => assigneeList.Add(new AssigneeDescription(grp.Value.Id, grp.Value.Name, AssignedType.Group)));
					// Assigned last, so a failure earlier leaves AssigneeTable null and
					// UpdateBasicJobProperties then skips assignee matching.
					this.AssigneeTable = assigneeList;
				}, BackgroundProgressor.None);
			}
			catch (WorkflowManagerServerException wsex)
			{
				// Failures are both logged and shown to the user; the tables keep whatever was
				// assigned before the exception.
				Logger.Log(() => "Failed to make connection to get users and groups: " + wsex.ToString(), MessageVerbosityLevel.Error, nameof(InitializeAsync));
				this.projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties + ": " + wsex.LocalizedMessage, "GenericErrorStop32");

			}
			catch (Exception ex)
			{
				Logger.Log(() => "Failed to make connection to get users and groups: " + ex.ToString(), MessageVerbosityLevel.Error, nameof(InitializeAsync));
				this.projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties + ": " + ex.Message, "GenericErrorStop32");
			}
		}

		public IProjectHelper projectHelper { get; set; }

		#region Properties - Header

		private JobCardViewModel selectedJob;

		public JobCardViewModel SelectedJob
		{
			get { return selectedJob; }
			set { SetProperty(ref selectedJob, value, () => this.SelectedJob); }
		}

		private string jobName;

		public string JobName
		{
			get { return jobName; }
			set
			{
				SetProperty(ref jobName, value, () => this.JobName);
				// Mirrors the name to the workflow pane's details panel on every set, including
				// sets where the value did not change.
				ArcGIS.Desktop.Workflow.Client.WorkflowClientModule.WorkflowPane.JobDetailsPanel.JobName = this.JobName;
			}
		}

		private string closedBy;

		public string ClosedBy
		{
			get { return closedBy; }
			set { SetProperty(ref closedBy, value, () => this.ClosedBy); }
		}

		private string jobTemplateId;

		public string JobTemplateId
		{
			get { return jobTemplateId; }
			set { SetProperty(ref jobTemplateId, value, () => this.JobTemplateId); }
		}

		private bool isParallelSteps;

		public bool IsParallelSteps
		{
			get { return isParallelSteps; }
			set { SetProperty(ref isParallelSteps, value, () => this.IsParallelSteps); }
		}

		private bool isEditMode;

		public bool IsEditMode
		{
			get { return isEditMode; }
			set { SetProperty(ref isEditMode, value, () => this.IsEditMode); }
		}

		private PropertyEditMode propertyEditMode;

		public PropertyEditMode PropertyEditMode
		{
			get { return propertyEditMode; }
			// IsSaveEnabled uses a different rule per mode, so a mode change must raise its
			// notification too.
			set { SetProperty(ref propertyEditMode, value, () => this.PropertyEditMode); this.NotifyPropertyChanged(() => IsSaveEnabled); }
		}

		private string editPropertiesTitle;

		public string EditPropertiesTitle
		{
			get { return editPropertiesTitle; }
			set { SetProperty(ref editPropertiesTitle, value, () => this.EditPropertiesTitle); }
		}

		private ObservableCollection<UpdatePropertiesStepDetails> propertiesInEditMode;

		public ObservableCollection<UpdatePropertiesStepDetails> PropertiesInEditMode
		{
			get { return propertiesInEditMode; }
			set { SetProperty(ref propertiesInEditMode, value, () => this.PropertiesInEditMode); }
		}
		#endregion Properties - Header

		#region Properties - Steps

		private string propertiesSearchText = string.Empty;
		public string PropertiesSearchText
		{
			get { return propertiesSearchText; }
			// Each keystroke reruns the search over every property list.
			set { SetProperty(ref propertiesSearchText, value, () => this.PropertiesSearchText); this.SearchJobProperties(); }
		}

		private bool noActiveSearch = true;
		public bool NoActiveSearch
		{
			get { return noActiveSearch; }
			set { SetProperty(ref noActiveSearch, value, () => NoActiveSearch); }
		}

		private bool currentStepIsInSearch;

		public bool CurrentStepIsInSearch
		{
			get { return currentStepIsInSearch; }
			set { SetProperty(ref currentStepIsInSearch, value, () => this.CurrentStepIsInSearch); }
		}

		#endregion Properties - Steps

		#region Properties - Basic Job Properties

		// CurrentStep
		private ArcGIS.Desktop.Workflow.Client.Models.CurrentStep selectedCurrentStepProperty;

		public ArcGIS.Desktop.Workflow.Client.Models.CurrentStep SelectedCurrentStepProperty
		{
			get { return selectedCurrentStepProperty; }
			set
			{
				// The follow-up work runs only when SetProperty reports a real change, so setting
				// the same step again does not rebuild the lists.
				if (SetProperty(ref selectedCurrentStepProperty, value, () => this.SelectedCurrentStepProperty))
				{
					// Keeps the job card's selected step in step with this tab; it becomes null
					// when the job card has no current step with that id.
					this.SelectedJob.SelectedStep = this.SelectedJob.CurrentSteps.Where((s) => s.StepId == this.SelectedCurrentStepProperty?.StepId).FirstOrDefault();
					this.SelectedCurrentStepAssignedToFullName = value?.AssignedToFullName;
					// Provisional flag for a step assigned directly to the current user;
					// UpdateBasicJobProperties may overwrite it when the assignee table is loaded.
					this.CanReassignStep = this.SelectedCurrentStepProperty?.AssignedTo == this.currentUser.Username && this.SelectedCurrentStepProperty?.AssignedType == AssignedType.User;
					this.UpdateBasicJobProperties();
				}
			}
		}

		private string selectedCurrentStepAssignedToFullName;

		public string SelectedCurrentStepAssignedToFullName
		{
			get { return selectedCurrentStepAssignedToFullName; }
			set { SetProperty(ref selectedCurrentStepAssignedToFullName, value, () => this.SelectedCurrentStepAssignedToFullName); }
		}

		/// <summary>
		/// Rebuilds the Basic list because its Assignment row depends on the selected step, then
		/// aligns the assignee drop-down with that step.
		/// </summary>
		private void UpdateBasicJobProperties()
		{
			this.BasicJobProperties = BuildBasicJobProperties();
			if (this.SelectedCurrentStepProperty != null && this.AssigneeTable != null)
			{
				var assignee = FindAssigneeForStep(this.SelectedCurrentStepProperty);
				// The drop-down is only moved when nothing is selected or the selection names a
				// different user or group than the step's assignee. An Unassigned step with a null
				// AssignedTo matches the Unassigned entry's null name and keeps it.
				if (this.selectedAssignee == null || this.SelectedCurrentStepProperty.AssignedTo != this.selectedAssignee.UserName)
				{
					this.SelectedAssignee = assignee;
				}
				// Reassigning is allowed with the jobAssignAny privilege, or when the step's
				// current assignee appears in the assignable list.
				this.CanReassignStep = this.currentUser.HasPrivilege("jobAssignAny") || assignee != null;
			}
		}

		// All steps
		private List<ArcGIS.Desktop.Workflow.Client.Models.CurrentStep> currentStepProperties;

		public List<ArcGIS.Desktop.Workflow.Client.Models.CurrentStep> CurrentStepProperties
		{
			get { return currentStepProperties; }
			set { SetProperty(ref currentStepProperties, value, () => CurrentStepProperties); }
		}

		// Basic
		private List<JobPropertyViewModel> basicJobProperties;

		public List<JobPropertyViewModel> BasicJobProperties
		{
			get { return basicJobProperties; }
			set { SetProperty(ref basicJobProperties, value, () => this.BasicJobProperties); }
		}

		private bool isBasicJobPropertiesExpanded;

		public bool IsBasicJobPropertiesExpanded
		{
			get { return isBasicJobPropertiesExpanded; }
			set { SetProperty(ref isBasicJobPropertiesExpanded, value, () => IsBasicJobPropertiesExpanded); }
		}

		private bool isBasicJobPropertiesInSearch = true;

		public bool IsBasicJobPropertiesInSearch
		{
			get { return isBasicJobPropertiesInSearch; }
			set { SetProperty(ref isBasicJobPropertiesInSearch, value, () => IsBasicJobPropertiesInSearch); }
		}

		// More
		private List<JobPropertyViewModel> moreBasicJobProperties;

		public List<JobPropertyViewModel> MoreBasicJobProperties
		{
			get { return moreBasicJobProperties; }
			set { SetProperty(ref moreBasicJobProperties, value, () => this.MoreBasicJobProperties); }
		}

		// Extended
		private List<ExtendedPropertiesTableViewModel> extendedPropertiesTables;

		public List<ExtendedPropertiesTableViewModel> ExtendedPropertiesTables
		{
			get { return extendedPropertiesTables; }
			set { SetProperty(ref extendedPropertiesTables, value, () => ExtendedPropertiesTables); }
		}

		// Related
		private List<RelatedPropertiesTableViewModel> relatedPropertiesTables;

		public List<RelatedPropertiesTableViewModel> RelatedPropertiesTables
		{
			get { return relatedPropertiesTables; }
			set { SetProperty(ref relatedPropertiesTables, value, () => RelatedPropertiesTables); }
		}

		// List of all properties tables (Extended and Related) that are user defined in the template
		private List<PropertiesTableViewModel> propertiesTables = null;

		/// <summary>
		/// Filled by OrganizePropertiesTables in the order of the template's table definitions,
		/// mixing extended and related tables.
		/// </summary>
		public List<PropertiesTableViewModel> PropertiesTables
		{
			get { return propertiesTables; }
			set { SetProperty(ref propertiesTables, value, () => PropertiesTables); }
		}

		#endregion Properties - Basic Job Properties

		#region Properties - Edit Mode

		// Basic
		private string editableJobName;

		public string EditableJobName
		{
			get { return editableJobName; }
			set
			{
				// Name validity and save availability depend on this value, so both are
				// re-announced when it changes.
				if (SetProperty(ref editableJobName, value, () => EditableJobName))
				{
					this.NotifyPropertyChanged(() => IsEditableJobNameInvalid);
					this.NotifyPropertyChanged(() => IsSaveEnabled);
				}
			}
		}

		/// <summary>
		/// Only null or empty counts as invalid; a name made of spaces passes this check.
		/// </summary>
		public bool IsEditableJobNameInvalid => string.IsNullOrEmpty(editableJobName);

		/// <summary>
		/// Each original value is taken at fetch time and compared with its editable twin in
		/// SaveBasicProperties to decide whether the field is sent.
		/// </summary>
		private DateTime? originalDueDate;
		private DateTime? editableDueDate;

		public DateTime? EditableDueDate
		{
			get { return editableDueDate; }
			set { SetProperty(ref editableDueDate, value, () => EditableDueDate); }
		}

		private DateTime? originalStartDate;
		private DateTime? editableStartDate;

		public DateTime? EditableStartDate
		{
			get { return editableStartDate; }
			set { SetProperty(ref editableStartDate, value, () => EditableStartDate); }
		}

		private string description;

		public string Description
		{
			get { return description; }
			set { SetProperty(ref description, value, () => this.Description); }
		}

		private string ownedBy;

		public string OwnedBy
		{
			get { return ownedBy; }
			set { SetProperty(ref ownedBy, value, () => this.OwnedBy); }
		}

		private string originalParentId;
		private string editableParentId;

		public string EditableParentId
		{
			get { return editableParentId; }
			set { SetProperty(ref editableParentId, value, () => this.EditableParentId); }
		}

		// LookUpTable
		private List<LookUpTableEntry> priorityTable;

		public List<LookUpTableEntry> PriorityTable
		{
			get { return priorityTable; }
			set { SetProperty(ref priorityTable, value, () => PriorityTable); }
		}

		private LookUpTableEntry selectedPriority;

		public LookUpTableEntry SelectedPriority
		{
			get { return selectedPriority; }

			set
			{
				SetProperty(ref selectedPriority, value, () => SelectedPriority);
				// The placeholder text follows the selected entry's name and is cleared when the
				// selection is cleared.
				PlaceholderPriority = value?.LookUpName;
			}
		}

		private string placeholderPriority;

		public string PlaceholderPriority
		{
			get { return placeholderPriority; }
			set { SetProperty(ref placeholderPriority, value, () => PlaceholderPriority); }
		}

		private List<LookUpTableEntry> statusTable;

		public List<LookUpTableEntry> StatusTable
		{
			get { return statusTable; }
			set { SetProperty(ref statusTable, value, () => StatusTable); }
		}

		private LookUpTableEntry selectedStatus;

		public LookUpTableEntry SelectedStatus
		{
			get { return selectedStatus; }
			set
			{
				// Entries without a name are ignored and the previous selection stays. The blank
				// entry from GetLookUpTable has an empty, non-null name, so it is accepted, leaves
				// the placeholder empty and disables Save.
				if (value?.LookUpName != null)
				{
					SetProperty(ref selectedStatus, value, () => this.SelectedStatus);
					PlaceholderStatus = value.LookUpName;
				}
			}
		}

		private string placeholderStatus;

		public string PlaceholderStatus
		{
			get { return placeholderStatus; }
			set
			{
				// Status validity and save availability depend on the placeholder, so both are
				// re-announced only when its value actually changes.
				if (SetProperty(ref placeholderStatus, value, () => PlaceholderStatus))
				{
					this.NotifyPropertyChanged(() => IsPlaceholderStatusInvalid);
					this.NotifyPropertyChanged(() => IsSaveEnabled);
				}
			}
		}

		public bool IsPlaceholderStatusInvalid => string.IsNullOrEmpty(placeholderStatus);

		/// <summary>
		/// In extended or related modes Save is blocked while any editable row reports an error; in
		/// basic mode it needs a non-empty status and job name.
		/// </summary>
		public bool IsSaveEnabled
		{
			get
			{
				if (this.PropertyEditMode != PropertyEditMode.Basic)
					return !this.PropertiesInEditMode.Any((x) => x.HasError);
				else
					return !this.IsPlaceholderStatusInvalid && !this.IsEditableJobNameInvalid;
			}
		}

		// Assignee and Owner
		private List<AssigneeDescription> assigneeTable;

		public List<AssigneeDescription> AssigneeTable
		{
			get { return assigneeTable; }
			set { SetProperty(ref assigneeTable, value, () => AssigneeTable); }
		}

		private List<AssigneeDescription> ownerTable;

		public List<AssigneeDescription> OwnerTable
		{
			get { return ownerTable; }
			set { SetProperty(ref ownerTable, value, () => OwnerTable); }
		}

		private AssigneeDescription selectedAssignee;

		public AssigneeDescription SelectedAssignee
		{
			get { return selectedAssignee; }
			set { SetProperty(ref selectedAssignee, value, () => this.SelectedAssignee); }
		}

		private AssigneeDescription selectedOwner;

		public AssigneeDescription SelectedOwner
		{
			get { return selectedOwner; }
			set { SetProperty(ref selectedOwner, value, () => this.SelectedOwner); }
		}

		#endregion

		#region Privileges

		private bool canUpdateAndEdit;

		public bool CanUpdateAndEdit
		{
			get { return canUpdateAndEdit; }
			set { SetProperty(ref canUpdateAndEdit, value, () => this.CanUpdateAndEdit); }
		}

		private bool canReassignStep;

		public bool CanReassignStep
		{
			get { return canReassignStep; }
			set { SetProperty(ref canReassignStep, value, () => this.CanReassignStep); }
		}

		/// <summary>
		/// These flags are plain properties with no change notification; SetEditPrivileges raises
		/// their notifications itself after setting them all.
		/// </summary>
		public bool CanUpdateDescription { get; set; }

		public bool CanUpdateDate { get; set; }

		public bool CanUpdateName { get; set; }

		public bool CanUpdateStatus { get; set; }

		public bool CanUpdatePriority { get; set; }

		public bool CanUpdateParentJob { get; set; }

		public bool CanUpdateOwner { get; set; }

		public bool CanUpdateExtendedProperties { get; set; }

		#endregion Privileges

		#region Commands

		public RelayCommand EditBasicPropertiesCommand { get; set; }

		public RelayCommand EditExtendedPropertiesCommand { get; set; }

		public RelayCommand EditRelatedPropertiesCommand { get; set; }

		public RelayCommand SavePropertiesCommand { get; set; }

		public RelayCommand CancelSavePropertiesCommand { get; set; }

		public RelayCommand AssignToSelfCommand { get; set; }

		public RelayCommand LoadFeatureLayerPropertiesCommand { get; set; }

		public RelayCommand LoadRelatedFeatureLayerPropertiesCommand { get; set; }

		public RelayCommand DeleteRelatedPropertiesTableJobEntryCommand { get; set; }

		public RelayCommand AddRelatedPropertiesEntryCommand { get; set; }

		public RelayCommand LeftArrowCommand { get; set; }

		public RelayCommand RightArrowCommand { get; set; }
		#endregion Commands

		/// <summary>
		/// Replaced in the constructor from the schema version check before any row is built.
		/// </summary>
		private bool isClosedByInTheSchema = true;

		#region  Methods

		/// <summary>
		/// The tokens are kept so Dispose can remove exactly these handlers.
		/// </summary>
		private void Subscribe()
		{
			this.jobMessageEventToken = JobMessageEvent.Subscribe(OnStepMessageReceived, false);
			this.jobUpdatedToken = ArcGIS.Desktop.Internal.Workflow.Client.Events.JobUpdatedMessageEvent.Subscribe(OnJobUpdatedMessageReceived, false);
		}

		/// <summary>
		/// Applies a pushed job update without refetching. Job-level changes overwrite fixed rows:
		/// Basic index 0 priority, 3 status, 4 due date, 5 closed by; More index 0 owner, 1 start
		/// date, 2 parent name, 3 parent id. Otherwise the first extended table in the message is
		/// patched. Being async void, any exception is caught here and only logged as a warning.
		/// </summary>
		internal async void OnJobUpdatedMessageReceived(JobMessageEventArgs<JobUpdatedMessage> msg)
		{
			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					// Updates for other jobs, and empty messages, are dropped; the id is checked
					// against the last fetched job rather than the job card.
					if (msg == null || msg.Message == null || job.JobId != msg.Message.JobId)
						return;

					// When a message carries job-level properties, extended properties in the same
					// message are not applied.
					if (msg.Message.Properties.JobProperties != null)
					{
						foreach (JobProperty prop in msg.Message.Properties.JobProperties)
						{
							switch (prop.PropertyName)
							{
								case "jobName":
									this.JobName = prop.Value;
									break;

								case "startDate":
									// A value that does not parse as a date leaves the current row
									// unchanged.
									if (!DateTime.TryParse(prop.Value, out DateTime startDate))
										break;

									this.MoreBasicJobProperties[1] = new JobPropertyViewModel(Resources.StartDate, Resources.StartDate,
										startDate.Date.ToString("d"));
									break;

								case "dueDate":
									if (!DateTime.TryParse(prop.Value, out DateTime dueDate))
										break;

									// Row 4 of the Basic list is the due date; the value is
									// reformatted as a short date of the parsed day.
									this.BasicJobProperties[4] = new JobPropertyViewModel(Resources.DueDate, Resources.DueDate,
										dueDate.Date.ToString("d"));
									break;

								case "jobStatus":
									this.BasicJobProperties[3] = new JobPropertyViewModel(Resources.Status, Resources.Status, prop.Value);
									break;

								case "priority":
									this.BasicJobProperties[0] = new JobPropertyViewModel(Resources.Priority, Resources.Priority, prop.Value);
									break;

								case "parentJob":
									// The parent id row is set first; the parent name then needs
									// its own server call, and any failure there writes an empty
									// name instead of stopping the loop.
									this.MoreBasicJobProperties[3] = new JobPropertyViewModel(Resources.ParentJobId, Resources.ParentJobId, prop.Value);

									try
									{
										string parentJobName = WorkflowClientModule.JobsManagerInternal.GetParentJobName(prop.Value);
										this.MoreBasicJobProperties[2] = new JobPropertyViewModel(Resources.ParentJobName, Resources.ParentJobName, parentJobName);
									}
									catch
									{
										this.MoreBasicJobProperties[2] = new JobPropertyViewModel(Resources.ParentJobName, Resources.ParentJobName, string.Empty);
									}
									break;

								case "ownedBy":
									// Exact username match; when no user matches, the row falls
									// back to the owner of the last fetched job rather than the
									// message value.
									var ownedByUser = allUsers.Where((x) => x.Value.Username == prop.Value).FirstOrDefault();
									var ownedByFullName = ownedByUser.Value != null ? ownedByUser.Value.FullName : this.job.OwnedBy;

									this.MoreBasicJobProperties[0] = new JobPropertyViewModel(Resources.JobOwner, Resources.JobOwner, ownedByFullName);
									break;

								case "closed":
									// Only the exact text "true" turns the status row into the
									// closed label; any other value leaves the status row as it
									// is.
									if (prop.Value == "true")
										this.BasicJobProperties[3] = new JobPropertyViewModel(Resources.Status, Resources.Status, Resources.Closed); // Closed
									break;

								case "closed_by":
									// An empty value clears the closed-by row; otherwise the
									// username is matched ignoring case and shown as a full name,
									// or as the raw username when no user matches.
									if (String.IsNullOrEmpty(prop.Value))
									{
										this.BasicJobProperties[5] = new JobPropertyViewModel(Resources.ClosedBy, Resources.ClosedBy, string.Empty);
									}
									else
									{
										var closedByUser = allUsers.FirstOrDefault((x) => x.Value.Username.Equals(prop.Value, StringComparison.CurrentCultureIgnoreCase));
										var closedBy = closedByUser.Value != null ? closedByUser.Value.FullName : prop.Value;
										this.BasicJobProperties[5] = new JobPropertyViewModel(Resources.ClosedBy, Resources.ClosedBy, closedBy, true, this.isClosedByInTheSchema);
									}
									break;
							}
						}

						// Index writes do not raise change notifications, so each list is copied
						// into a new instance to make SetProperty see a new reference and refresh
						// the view.
						this.BasicJobProperties = this.BasicJobProperties.Select(jp => jp).ToList();
						this.MoreBasicJobProperties = this.MoreBasicJobProperties.Select(jp => jp).ToList();
					}
					else if (msg.Message.Properties.ExtendedProperties != null && msg.Message.Properties.ExtendedProperties.Count > 0)
					{
						// Only the first table in the message is used, and a table not currently
						// shown is ignored.
						var updatedTable = msg.Message.Properties.ExtendedProperties[0];
						var table = this.ExtendedPropertiesTables.Where((t) => t.TableName == updatedTable.TableName).FirstOrDefault();
						if (table != null)
						{
							if (table.IsFeatureServiceTable)
							{
								// For feature-service tables only the unique id value is kept,
								// taken from the first property; the feature properties themselves
								// are loaded separately.
								table.FeatureServiceUniqueIdValue = updatedTable.Properties[0].Value;
							}
							else
							{
								this.jobTemplate = this.jobTemplate == null ? WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true) : this.jobTemplate;
								ExtendedPropertyTableDefinition tableInTemplate = this.jobTemplate.ExtendedPropertyTableDefinitions.Where(x => string.Compare(x.TableName, table.TableName, StringComparison.OrdinalIgnoreCase) == 0).SingleOrDefault();
								foreach (var prop in updatedTable.Properties)
								{
									// Properties the displayed table does not have are skipped.
									var p = table.Properties.Where((r) => r.PropertyName == prop.PropertyName).FirstOrDefault();
									if (p != null)
									{
										var propInTableDef = tableInTemplate.ExtendedPropertyDefinitions.Where(x => string.Compare(x.PropertyName, prop.PropertyName, StringComparison.OrdinalIgnoreCase) == 0).SingleOrDefault();
										if (propInTableDef != null && propInTableDef.Domain != null)
										{
											// Coded-value domains store codes; the row shows the
											// matching name instead. A code "1" with coded value
											// ("Open", "1") is shown as Open.
											if (propInTableDef.Domain is CodedValueDomain cvd && cvd.CodedValues != null)
												p.Value = cvd.CodedValues.Where(cv => (string)cv.Code == prop.Value).FirstOrDefault().Name;
										}
										else
										{
											// Values without a domain that parse as dates are
											// shown as short dates; everything else is shown as
											// received.
											if (DateTime.TryParse(prop.Value, out DateTime dt))
											{
												p.Value = dt.Date.ToString("d");
											}
											else
											{
												p.Value = prop.Value;
											}
										}
									}
								}

								// Copying the list raises the change notification so the patched
								// rows are redrawn.
								this.ExtendedPropertiesTables = this.ExtendedPropertiesTables.ToList();
							}
						}
					}
				}, BackgroundProgressor.None);
			}
			catch (Exception ex)
			{
				Logger.Log(() => "Error when receiving job updated message: " + ex.ToString(), MessageVerbosityLevel.Warning, nameof(OnJobUpdatedMessageReceived));
			}
		}

		/// <summary>
		/// Only finished or reassigned steps of this job cause a full refetch, since they change
		/// the current steps and assignments; other message types are ignored.
		/// </summary>
		internal async void OnStepMessageReceived(JobMessageEventArgs<JobMessage> msg)
		{
			try
			{
				// Redraw the current tasks panel 
				if (msg == null || msg.Message == null || msg.Message.JobId != this.SelectedJob.Id)
					return;

				switch (msg.MessageType)
				{
					case MessageType.StepFinished:
					case MessageType.StepReassigned:
						await RetrieveJobProperties();
						break;
				}
			}
			catch (Exception ex)
			{
				// Being async void, failures cannot reach a caller, so they are logged here.
				Logger.Log(() => string.Format("Failure during a message being received : error={0}", ex.Message), MessageVerbosityLevel.Error, nameof(OnStepMessageReceived));
			}
		}


		/// <summary>
		/// Filters every displayed property list by the search text. NoActiveSearch and
		/// CurrentStepIsInSearch take three states: empty filter, filter matching the current
		/// step's name, or filter matching nothing there.
		/// </summary>
		private void SearchJobProperties()
		{
			var filter = PropertiesSearchText.Trim().ToLower();

			if (!string.IsNullOrEmpty(filter) &&
				SelectedCurrentStepProperty.StepName.ToLower().IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				this.NoActiveSearch = false;
				this.CurrentStepIsInSearch = true;
			}
			else if (string.IsNullOrEmpty(filter))
			{
				this.NoActiveSearch = true;
				this.CurrentStepIsInSearch = false;
			}
			else
			{
				this.NoActiveSearch = false;
				this.CurrentStepIsInSearch = false;
			}

			// The basic section is forced open on each search so matches in it are visible.
			this.IsBasicJobPropertiesExpanded = true;
			// FilterProperties keeps every row and only flags IsInSearch, so list lengths and the
			// fixed row positions used by the update handler stay intact.
			this.BasicJobProperties = FilterProperties(this.BasicJobProperties, filter);
			this.MoreBasicJobProperties = FilterProperties(this.MoreBasicJobProperties, filter);

			// The basic section stays in the search when any basic or more row matches or the
			// current step name matches.
			this.IsBasicJobPropertiesInSearch = this.BasicJobProperties.Any((p) => p.IsInSearch) ||
			 this.MoreBasicJobProperties.Any((p) => p.IsInSearch) ||
			 this.CurrentStepIsInSearch;

			// A table with no rows counts as in the search, so empty tables are not hidden by a
			// filter.
			if (this.ExtendedPropertiesTables != null)
			{
				// Strip out all the fields that don't match the filter entered
				this.ExtendedPropertiesTables.ForEach((table) => table.Properties = FilterProperties(table.Properties, filter));

				// Hide tables with no active searches to avoid explanding tables just to see an empty table
				this.ExtendedPropertiesTables.ForEach((table) => table.HasPropertiesInSearch = ((table.Properties.Count > 0) ? table.Properties.Any((p) => p.IsInSearch) : true));

				//refresh with collection
				this.ExtendedPropertiesTables = this.ExtendedPropertiesTables.ToList();
			}

			if (this.RelatedPropertiesTables != null)
			{
				foreach (var table in this.RelatedPropertiesTables)
				{
					// Strip out all the fields that don't match the filter entered
					table.SelectedRelatedPropertiesEntry.Properties = FilterProperties(table.SelectedRelatedPropertiesEntry.Properties, filter);

					// Related tables should always remain expanded for edit and the editable functionality
					// Hide tables with no active searches to avoid displaying empty tables completely
					table.HasPropertiesInSearch = (table.SelectedRelatedPropertiesEntry.Properties.Count > 0) ?
						table.SelectedRelatedPropertiesEntry.Properties.Any((p) => p.IsInSearch) : true;
					// A search can collapse a related table with no matches but never expands one.
					table.IsExpanded = table.HasPropertiesInSearch && table.IsExpanded;
				}

				//refresh with collection
				this.RelatedPropertiesTables = this.RelatedPropertiesTables.ToList();
			}
		}

		/// <summary>
		/// Returns a new list with the same row objects in the same order. A row is in the search
		/// when the filter occurs in its alias or value, ignoring case under the current culture.
		/// With filter "due", an alias "Due Date" matches, while alias "Priority" with value "High"
		/// is flagged out but kept.
		/// </summary>
		private List<JobPropertyViewModel> FilterProperties(List<JobPropertyViewModel> original, string filter)
		{
			List<JobPropertyViewModel> filtered = new List<JobPropertyViewModel>();

			// An empty or blank filter marks every row as in the search.
			if (filter == null || string.IsNullOrEmpty(filter.Trim()))
			{
				foreach (var prop in original)
				{
					prop.IsInSearch = true;  // no filter, everything is in the search (except if property list doesn't have any searchable fields and was initialized with "false")
					filtered.Add(prop);
				}
				return filtered;
			}

			foreach (var prop in original)
			{
				if (prop.PropertyAlias != null && prop.PropertyAlias.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					prop.IsInSearch = true;
					filtered.Add(prop);
				}
				else if (prop.Value != null && prop.Value.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					prop.IsInSearch = true;
					filtered.Add(prop);
				}
				else
				{
					prop.IsInSearch = false;
					filtered.Add(prop);
				}
			}

			return filtered;
		}

		/// <summary>
		/// Builds the six Basic rows, whose order is relied on by the update handler. The
		/// Assignment row is editable only for a step not already assigned to the current user and
		/// when the user holds an assign privilege. With jobAssignGroup only and the step assigned
		/// to a group in assignableGroups, canAssign is true; for a group not in that list it stays
		/// false.
		/// </summary>
		private List<JobPropertyViewModel> BuildBasicJobProperties()
		{
			bool canAssign = false;
			// A step already assigned to the current user, compared ignoring case, leaves
			// canAssign false.
			if (this.SelectedCurrentStepProperty != null &&
					!string.Equals(this.SelectedCurrentStepProperty.AssignedTo, currentUser.Username, StringComparison.OrdinalIgnoreCase))
			{
				bool canAssignAny = currentUser.HasPrivilege("jobAssignAny");
				if (canAssignAny || currentUser.HasPrivilege("jobAssignGroup") || currentUser.HasPrivilege("jobAssignIndividual"))
				{
					var assignedTo = this.SelectedCurrentStepProperty.AssignedTo;
					var assignedType = this.SelectedCurrentStepProperty.AssignedType;
					// jobAssignAny, or an unassigned step, allows assignment without checking the
					// assignable lists.
					if (canAssignAny || assignedType == AssignedType.Unassigned)
						canAssign = true;
					else if (assignedType == AssignedType.User)
						canAssign = assignableUsers?.Values.FirstOrDefault((u) => u.Username.Equals(assignedTo, StringComparison.InvariantCultureIgnoreCase)) != null;
					else if (assignedType == AssignedType.Group)
						canAssign = assignableGroups?.Values.FirstOrDefault((g) => g.Id.Equals(assignedTo, StringComparison.InvariantCultureIgnoreCase)) != null;
				}
			}

			// Row order: 0 priority, 1 assignment, 2 template name, 3 status, 4 due date in local
			// time, 5 closed by.
			List<JobPropertyViewModel> props = new List<JobPropertyViewModel>() {
				new JobPropertyViewModel(Resources.Priority, Resources.Priority, this.job.Priority, true, true),
				new JobPropertyViewModel(Resources.Assignment, Resources.Assignment, this.SelectedCurrentStepProperty?.AssignedToFullName, true, true,canAssign),
				new JobPropertyViewModel(Resources.TypeLabel, Resources.TypeLabel, this.job.JobTemplateName, true, true),
				new JobPropertyViewModel(Resources.Status, Resources.Status, this.job.JobStatus, true, true),
				new JobPropertyViewModel(Resources.DueDate, Resources.DueDate, this.job.DueDate?.ToLocalTime().ToString("d"), true, true),
				new JobPropertyViewModel(Resources.ClosedBy, Resources.ClosedBy, this.job.ClosedBy, true, this.isClosedByInTheSchema)

			};

			return props;
		}

		/// <summary>
		/// Rebuilds the Basic rows and the four More rows: 0 owner, 1 start date, 2 parent name, 3
		/// parent id. It reads allUsers, so the user tables must already be loaded.
		/// </summary>
		private void SetBasicJobProperties(ArcGIS.Desktop.Workflow.Client.Models.Job job)
		{
			this.BasicJobProperties = BuildBasicJobProperties();

			var owner = allUsers.Where((x) => x.Value.Username == job.OwnedBy).FirstOrDefault();
			// Shows the owner's full name when the username matches a known user exactly,
			// otherwise the raw username.
			var ownedByFullName = owner.Value != null ? owner.Value.FullName : job.OwnedBy;

			List<JobPropertyViewModel> moreBasicProps = new List<JobPropertyViewModel>()
			{
				new JobPropertyViewModel(Resources.JobOwner, Resources.JobOwner, ownedByFullName),
				new JobPropertyViewModel(Resources.StartDate, Resources.StartDate, job.StartDate?.ToLocalTime().ToString("d")),
				new JobPropertyViewModel(Resources.ParentJobName, Resources.ParentJobName, job.ParentJob),
				new JobPropertyViewModel(Resources.ParentJobId, Resources.ParentJobId, job.ParentJobId)
			};

			this.MoreBasicJobProperties = moreBasicProps;
		}

		/// <summary>
		/// Returns the lookup entries sorted by Value together with the entry to select. A value
		/// found ignoring case selects that entry; an unknown value such as "urgent" returns a copy
		/// with an "urgent" entry appended so it can be shown; an empty value selects a blank entry
		/// that is not in the list. On any failure it logs and returns null.
		/// </summary>
		private Tuple<List<LookUpTableEntry>, LookUpTableEntry> GetLookUpTable(string lookupType, string lookUpValue)
		{
			try
			{
				List<LookUpTableEntry> tabl = WorkflowClientModule.ConfigurationManager.GetLookUpTable(lookupType).OrderBy(lu => lu.Value).ToList();

				LookUpTableEntry selectedEntry = new LookUpTableEntry();
				if (!string.IsNullOrEmpty(lookUpValue))
				{
					int index = tabl.FindIndex(v => v.LookUpName.Equals(lookUpValue, StringComparison.InvariantCultureIgnoreCase));
					if (index != -1)
						return new Tuple<List<LookUpTableEntry>, LookUpTableEntry>(tabl, tabl[index]);

					selectedEntry = new LookUpTableEntry() { LookUpName = lookUpValue };
					// The appended entry goes into a copy, so the list returned by the
					// configuration manager is not changed.
					var selectedTable = tabl.Select((s) => s).ToList();
					selectedTable.Add(selectedEntry);
					return new Tuple<List<LookUpTableEntry>, LookUpTableEntry>(selectedTable, selectedEntry);
				}

				return new Tuple<List<LookUpTableEntry>, LookUpTableEntry>(tabl, new LookUpTableEntry() { LookUpName = "", Value = 0 });
			}
			catch (Exception)
			{
				Logger.Log(() => "Unable to populate lookup table drop down for job properties panel, error retrieving job template", MessageVerbosityLevel.Warning, nameof(GetLookUpTable));
			}

			return null;
		}

		/// <summary>
		/// Retrieve the job details from the server
		/// </summary>
		public async Task RetrieveJobProperties(ArcGIS.Desktop.Workflow.Client.Models.Job updatedJob = null)
		{
			// Fetches the job, or takes the one passed in, and rebuilds all state in a fixed
			// order: editable copies, current steps and selection, Basic and More rows, extended
			// and related tables, table order, then privileges, which read the steps and owner set
			// before them.
			try
			{
				await WorkflowBackgroundTask.Run(() =>
				{
					// A job passed by the caller is used as is and no server call is made.
					this.job = updatedJob == null ? ((IJobsManager)WorkflowClientModule.JobsManagerInternal).GetJob(this.SelectedJob.Id, true, false) : updatedJob;
					// The template is fetched only on the first load and cached in the field.
					jobTemplate = jobTemplate == null ? WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true) : jobTemplate;

					this.JobName = job.JobName;
					this.JobTemplateId = job.JobTemplateId;
					this.OwnedBy = job.OwnedBy;
					// Dates are converted to local time once, so SaveBasicProperties compares
					// original and edited values in the same zone.
					this.originalDueDate = job.DueDate?.ToLocalTime();
					this.originalStartDate = job.StartDate?.ToLocalTime();
					this.EditableDueDate = job.DueDate?.ToLocalTime();
					this.EditableStartDate = job.StartDate?.ToLocalTime();
					this.priorityValue = job.Priority;
					this.statusValue = job.JobStatus;
					this.originalParentId = job.ParentJobId;
					this.EditableParentId = job.ParentJobId;
					this.originalDescription = job.Description;
					this.Description = job.Description;

					// Execution state comes from the job card's active steps; a current step not
					// among them is shown as not yet begun.
					foreach (var cs in job.CurrentSteps)
					{
						var step = this.SelectedJob.ActiveSteps.FirstOrDefault((cstep) => cstep.StepId == cs.StepId);
						cs.ExecutionState = step != null ? step.ExecutionState : StepExecutionState.NotYetBegun;
					}
					this.CurrentStepProperties = job.CurrentSteps;
					this.IsParallelSteps = this.CurrentStepProperties.Count > 1;
					// Keeps the job card's selected step when it is still current; otherwise an
					// empty step object is selected so later code never reads a null step.
					this.SelectedCurrentStepProperty = this.CurrentStepProperties.Where((s) => s.StepId == this.SelectedJob.SelectedStep.StepId).FirstOrDefault() ?? new ArcGIS.Desktop.Workflow.Client.Models.CurrentStep();

					// Basic Job properties
					SetBasicJobProperties(job);

					// Extended Job properties
					var tables = new List<ExtendedPropertiesTableViewModel>();
					if (job.ExtendedProperties != null)
					{
						job.ExtendedProperties.ForEach((ept) => { tables.Add(new ExtendedPropertiesTableViewModel(ept)); });
					}

					// Related Job properties
					var relatedTables = new List<RelatedPropertiesTableViewModel>();
					if (job.RelatedProperties != null)
					{
						job.RelatedProperties.ForEach((rpt) =>
						{
							relatedTables.Add(new RelatedPropertiesTableViewModel(rpt));
						});
					}

					ExtendedPropertiesTables = tables;
					RelatedPropertiesTables = relatedTables;

					// Needs both table lists assigned first, because it looks tables up by name in
					// them.
					this.OrganizePropertiesTables(jobTemplate);

					SetEditPrivileges();
				}, BackgroundProgressor.None);
			}
			catch (WorkflowManagerConnectionException wsex)
			{
				// Failures are only logged, not shown, and the panel keeps the values it already
				// had.
				Logger.Log(() => "Failed to make connection to Workflow Server: " + wsex.ToString(), MessageVerbosityLevel.Error, nameof(RetrieveJobProperties));
			}
			catch (Exception ex)
			{
				Logger.Log(() => "Error initializing pane: " + ex.ToString(), MessageVerbosityLevel.Warning, nameof(RetrieveJobProperties));
			}
		}

		/// <summary>
		/// Each update privilege is granted only when the user also holds the matching privilege
		/// and either owns the job, compared ignoring case, or is directly assigned one of the
		/// current steps as a user. A user with jobUpdateName who is neither owner nor step user
		/// ends with CanUpdateName false; group assignment does not count.
		/// </summary>
		private void SetEditPrivileges()
		{
			this.CanUpdateDescription = this.currentUser.HasPrivilege("jobUpdateDescription");
			this.CanUpdateDate = this.currentUser.HasPrivilege("jobUpdateDate");
			this.CanUpdateName = this.currentUser.HasPrivilege("jobUpdateName");
			this.CanUpdateStatus = this.currentUser.HasPrivilege("jobUpdateStatus");
			this.CanUpdatePriority = this.currentUser.HasPrivilege("jobUpdatePriority");
			this.CanUpdateParentJob = this.currentUser.HasPrivilege("jobUpdateParentJob");
			this.CanUpdateOwner = this.currentUser.HasPrivilege("jobUpdateOwner");
			this.CanUpdateExtendedProperties = this.currentUser.HasPrivilege("jobUpdateExtendedProperties");
			bool canReassignSteps = this.currentUser.HasPrivilege("jobAssignIndividual") || this.currentUser.HasPrivilege("jobAssignGroup") || this.currentUser.HasPrivilege("jobAssignAny");

			bool isStepAssignee = false;
			foreach (var step in this.CurrentStepProperties)
			{
				if (step.AssignedTo == this.currentUser.Username && step.AssignedType == AssignedType.User)
					isStepAssignee = true;
			}

			var canSaveAttributes = isStepAssignee || string.Equals(this.currentUser.Username, job.OwnedBy, StringComparison.InvariantCultureIgnoreCase);
			this.CanUpdateDescription &= canSaveAttributes;
			this.CanUpdateDate &= canSaveAttributes;
			this.CanUpdateName &= canSaveAttributes;
			this.CanUpdateStatus &= canSaveAttributes;
			this.CanUpdatePriority &= canSaveAttributes;
			this.CanUpdateParentJob &= canSaveAttributes;
			this.CanUpdateOwner &= canSaveAttributes;
			this.CanUpdateExtendedProperties &= canSaveAttributes;
			canReassignSteps &= canSaveAttributes;
			// Extended-property rights are not part of this flag, so it reflects only basic
			// editing and step reassignment.
			this.CanUpdateAndEdit = this.CanUpdateDate ||
				this.CanUpdateDescription ||
				this.CanUpdateName ||
				this.CanUpdateStatus ||
				this.CanUpdatePriority ||
				this.CanUpdateParentJob ||
				this.CanUpdateOwner ||
				canReassignSteps;

			// Needed because the flags are plain properties that raise nothing when set.
			this.NotifyPropertyChanged(() => this.CanUpdateDescription);
			this.NotifyPropertyChanged(() => this.CanUpdateDate);
			this.NotifyPropertyChanged(() => this.CanUpdateName);
			this.NotifyPropertyChanged(() => this.CanUpdateStatus);
			this.NotifyPropertyChanged(() => this.CanUpdatePriority);
			this.NotifyPropertyChanged(() => this.CanUpdateParentJob);
			this.NotifyPropertyChanged(() => this.CanUpdateOwner);
			this.NotifyPropertyChanged(() => this.CanUpdateExtendedProperties);
		}

		/// <summary>
		/// Builds the editable rows for one table from the template definition, keyed as
		/// "table.property". With no rows supplied, one-to-many tables get blank rows from the
		/// definition and one-to-one feature-service tables load their properties from the feature
		/// layer. Rows not in the definition are appended after the others.
		/// </summary>
		private async Task SetEditableProperties(string tableName, List<JobPropertyViewModel> properties, bool addNew = false)
		{
			this.jobTemplate = jobTemplate == null ? WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true) : jobTemplate;

			// Check if the table exists in the template, if not, display message and return.
			var tableInTemplate = this.jobTemplate.ExtendedPropertyTableDefinitions.Where(x => string.Compare(x.TableName, tableName, StringComparison.OrdinalIgnoreCase) == 0).SingleOrDefault();
			// A table missing from the template ends edit mode with an error and leaves the edit
			// rows unchanged.
			if (tableInTemplate == null)
			{
				this.IsEditMode = false;
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + string.Format(Resources.UnableToGetTable, tableName), "GenericErrorStop32");
				return;
			}

			if (properties == null || properties.Count == 0)
			{
				if (tableInTemplate.RelationshipType == RelationshipType.OneToMany)
				{
					properties = new List<JobPropertyViewModel>();
					tableInTemplate.ExtendedPropertyDefinitions.ForEach((prop) =>
					{
						properties.Add(new JobPropertyViewModel(prop.PropertyName, prop.PropertyAlias, null)); // The properties may not exist in the job template yet when adding entries, populate the table with placeholder values that come from the table definition.
					});
				}
				else // One to One
				{
					var table = this.ExtendedPropertiesTables.Where(x => string.Compare(x.TableName, tableName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
					// A one-to-one table that is not feature-service based and has no rows returns
					// without building edit rows.
					if (table != null && !table.IsFeatureServiceTable)
						return;

					properties = await LoadFeatureLayerPropertiesInternal(table.FeatureServiceUniqueIdValue, table, jobTemplate);
				}
			}

			//populate list of properties in edit mode
			ObservableCollection<UpdatePropertiesStepDetails> props = new ObservableCollection<UpdatePropertiesStepDetails>();
			var propertiesInTable = new ObservableCollection<UpdatePropertiesStepDetails>();
			foreach (var prop in properties)
			{
				var propInTableDef = tableInTemplate.ExtendedPropertyDefinitions.Where(x => string.Compare(x.PropertyName, prop.PropertyName, StringComparison.OrdinalIgnoreCase) == 0).SingleOrDefault();
				// Properties unknown to the template get a String row with a null value, the
				// property's own order and visibility, and no domain.
				if (propInTableDef == null)
				{
					// If the property does not exist in the table definition, that means the property does not exist in the job template, create a default, editable string value.
					propertiesInTable.Add(new UpdatePropertiesStepDetails(tableName + "." + prop.PropertyName,
						prop.PropertyAlias, false, null, DataType.String, null,
						prop.PropertyOrder, null, false, prop.IsVisible, () =>
						{
							this.NotifyPropertyChanged(() => IsSaveEnabled);
						}));

					continue;
				}

				string value = prop.Value;
				// An empty value, or any value when adding a new entry, is replaced: dates are
				// normalised to UTC and written as RFC 3339, with a date of unspecified kind read
				// as local time; other types take the definition's default or an empty string.
				// Adding with a default of 5 gives "5".
				if (string.IsNullOrEmpty(prop.Value) || addNew)
				{
					if (propInTableDef.DataType == DataType.DateTime && !string.IsNullOrEmpty(prop.Value))
					{
						DateTime date;
						date = DateTime.Parse(prop.Value);
						if (date.Kind == DateTimeKind.Unspecified)
							date = DateTime.SpecifyKind(date, DateTimeKind.Local).ToUniversalTime();
						else if (date.Kind == DateTimeKind.Local)
							date = date.ToUniversalTime();

						value = date.ToRfc3339String();
					}
					else
						value = propInTableDef.DefaultValue == null ? string.Empty : propInTableDef.DefaultValue.ToString();
				}

				// The identifier uses the template's spelling of the property name, and the save
				// paths read this identifier back.
				var step = new UpdatePropertiesStepDetails(tableName + "." + propInTableDef.PropertyName,
						propInTableDef.PropertyAlias, propInTableDef.Required, value, propInTableDef.DataType, null,
						propInTableDef.PropertyOrder, null, propInTableDef.Editable, propInTableDef.Visible, () =>
						{
							this.NotifyPropertyChanged(() => IsSaveEnabled);
						});
				// Any domain marks the row as coded-value, but only a CodedValueDomain supplies
				// choices, as (name, code) pairs. With ("Open","1") and ("Closed","2"), value "2"
				// selects ("Closed","2"), value "9" selects ("9","9"), and an empty value selects
				// ("", value).
				if (propInTableDef.Domain != null)
				{
					step.DomainType = DomainType.CodedValue;
					List<KeyValuePair<string, string>> copyOfDomainValues = new List<KeyValuePair<string, string>>();
					if (propInTableDef.Domain is CodedValueDomain cvd && cvd.CodedValues != null)
					{
						copyOfDomainValues = cvd.CodedValues.Select((cv) => new KeyValuePair<string, string>(cv.Name, cv.Code.ToString())).ToList();
					}

					var domainValue = step.Value;
					KeyValuePair<string, string> domainSelectedValue;

					if (!String.IsNullOrEmpty(domainValue))
					{
						int index = copyOfDomainValues.FindIndex(d => d.Value.Equals(domainValue, StringComparison.InvariantCultureIgnoreCase));
						domainSelectedValue = (index != -1) ? copyOfDomainValues[index] : new KeyValuePair<string, string>(domainValue, domainValue);
					}
					else
					{
						domainSelectedValue = new KeyValuePair<string, string>("", domainValue);
					}

					step.DomainValues = copyOfDomainValues;
					step.SelectedDomainValue = domainSelectedValue;
				}

				props.Add(step);
			}

			//process all properties that did not exist in job or feature layer
			propertiesInTable.ForEach((p) => props.Add(p));

			// Assigned once after all rows are built, so the view receives the complete collection
			// in one notification.
			PropertiesInEditMode = props;
		}

		/// <summary>
		/// Enters basic edit mode, copies the current name and loads the priority and status
		/// lookups on a background task, then picks the owner and assignee drop-down entries once
		/// that task completes.
		/// </summary>
		internal async Task EditBasicProperties()
		{
			// Populate the available values
			try
			{
				await WorkflowBackgroundTask.Run(() =>
				{
					this.IsEditMode = true;
					this.PropertyEditMode = PropertyEditMode.Basic;
					this.EditPropertiesTitle = Resources.EditDetails;
					this.EditableJobName = this.JobName;
					this.jobTemplate = this.jobTemplate == null ? WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true) : this.jobTemplate;
					var retval = GetLookUpTable("priority", this.priorityValue);
					this.PriorityTable = retval?.Item1;
					// When the lookup failed, both table and selection become null through the
					// null-conditional access.
					this.SelectedPriority = retval?.Item2;
					retval = GetLookUpTable("status", this.statusValue);
					this.StatusTable = retval?.Item1;
					this.SelectedStatus = retval?.Item2;
				}, BackgroundProgressor.None);

				// Exact username match; the owner drop-down stays empty when the owner is not a
				// known user.
				this.SelectedOwner = OwnerTable.Where((x) => x.UserName == this.OwnedBy).FirstOrDefault();
				this.SelectedAssignee = this.FindAssigneeForStep(this.SelectedCurrentStepProperty);
				// Either the step must specifically be assignable to the current user, or the user is privileged enough to assign the job to anyone.
				this.CanReassignStep = ((this.SelectedAssignee != null) || currentUser.HasPrivilege("jobAssignAny"));
			}
			catch (WorkflowManagerServerException wsex)
			{
				Logger.Log(() => "Failed to make connection to get users and groups: " + wsex.ToString(), MessageVerbosityLevel.Error, nameof(EditBasicProperties));
				this.projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
			}
			catch (Exception ex)
			{
				Logger.Log(() => "Failed to make connection to get users and groups: " + ex.ToString(), MessageVerbosityLevel.Error, nameof(EditBasicProperties));
				this.projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties + ": " + ex.Message, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Returns the first non-title entry whose assignment type matches the step and, except for
		/// Unassigned, whose name or group id equals the step's assignee. A step of type Group with
		/// AssignedTo "g1" matches the group entry whose id is "g1".
		/// </summary>
		private AssigneeDescription FindAssigneeForStep(ArcGIS.Desktop.Workflow.Client.Models.CurrentStep step)
		{
			return this.AssigneeTable.FirstOrDefault((x) => !x.IsTitle && x.AssignedType == step.AssignedType && (x.AssignedType == AssignedType.Unassigned || x.UserName == step.AssignedTo));
		}

		/// <summary>
		/// Enters edit mode for an extended table passed as the command parameter; a null parameter
		/// leaves edit mode again with an error, and a parameter of another type fails the cast and
		/// ends in the generic notification.
		/// </summary>
		internal async Task EditExtendedProperties(object param)
		{
			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					this.IsEditMode = true;

					ExtendedPropertiesTableViewModel table = (ExtendedPropertiesTableViewModel)param;

					if (table == null)
					{
						this.IsEditMode = false;
						projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + Resources.UnableToRetrieveExtendedProperties, "GenericErrorStop32");
						return;
					}

					this.PropertyEditMode = PropertyEditMode.Extended;
					this.EditPropertiesTitle = table.TableAlias;

					await SetEditableProperties(table.TableName, table.Properties);
				}, BackgroundProgressor.None);
			}
			catch (Exception)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Enters edit mode for one related entry and remembers it and its table name, which
		/// SaveRelatedProperties uses as the save target.
		/// </summary>
		internal async Task EditRelatedProperties(object param)
		{
			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					this.IsEditMode = true;

					RelatedPropertiesTableEntryViewModel table = (RelatedPropertiesTableEntryViewModel)param;

					if (table == null)
					{
						this.IsEditMode = false;
						projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + Resources.UnableToRetrieveRelatedProperties, "GenericErrorStop32");
						return;
					}

					this.PropertyEditMode = PropertyEditMode.Related;
					this.EditPropertiesTitle = table.TableAlias;

					// Store current Related table data
					currentRelatedPropertiesTableEntry = table;
					currentRelatedPropertiesTableName = table.TableName;

					await SetEditableProperties(table.TableName, table.Properties);
				}, BackgroundProgressor.None);
			}
			catch (Exception)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Deletion runs only after the user confirms with Yes; in test mode the dialog is not
		/// shown and the condition is false, so nothing is deleted.
		/// </summary>
		internal async Task DeleteRelatedPropertiesEntry(object param)
		{
			try
			{
				if (!FrameworkApplication.TestMode && MessageBox.Show(Resources.DeleteJobRecordMessage, Resources.DeleteJobRecord, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
				{
					await this.DeleteRelatedPropertyEntryInternal(param);
				}
			}
			catch (WorkflowManagerServerException wsex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
			}
			catch (Exception ex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + ex.Message, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Sends a delete for one related entry, shaped as relatedProperties → deletes →
		/// [{tableName, ids: [entry id]}]. The outcome is the return value of UpdateJob; a null
		/// parameter leaves it false and shows the failure message.
		/// </summary>
		internal async Task DeleteRelatedPropertyEntryInternal(object param)
		{
			bool success = false;

			await WorkflowBackgroundTask.Run(() =>
				{
					RelatedPropertiesTableEntryViewModel table = (RelatedPropertiesTableEntryViewModel)param;

					if (table != null)
					{
						var updateParams = new Dictionary<string, object>{
								{ "tableName", table.TableName },
								{ "ids", new List<string>() { table.Id } }
							};

						var relatedPropertiesParams = new Dictionary<string, List<Dictionary<string, object>>>{
							{ "deletes", new List<Dictionary<string, object>>() { updateParams} }
						};
						var overrides = new Dictionary<string, object> { { "relatedProperties", relatedPropertiesParams } };

						success = WorkflowClientModule.JobsManagerInternal.UpdateJob(SelectedJob.Id, overrides);
					}
				}, BackgroundProgressor.None);
			// Only after a successful delete is the job fetched again so the removed entry
			// disappears.
			if (success)
			{
				await RetrieveJobProperties();
				projectHelper.ShowNotification(Resources.Success, Resources.JobRecordDeletedSuccessfully, "GenericCheckMark32");
			}
			else
			{
				projectHelper.ShowNotification(Resources.Error, Resources.FailedToDeleteJobRecord, "GenericErrorStop32");
			}

		}

		/// <summary>
		/// Opens an add form for a related table. Feature-service tables first load their layer
		/// properties when no selected entry has any, so the form has fields. With no entries, null
		/// rows are passed so SetEditableProperties builds them from the template, and addNew
		/// resets values to defaults.
		/// </summary>
		internal async Task AddRelatedPropertiesEntry(object param)
		{
			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					RelatedPropertiesTableViewModel table = (RelatedPropertiesTableViewModel)param;

					if (table == null)
					{
						this.IsEditMode = false;
						projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + Resources.UnableToRetrieveRelatedProperties, "GenericErrorStop32");
						return;
					}

					if (table.IsFeatureServiceTable)
					{
						// We unfortunately have to load the feature layer properties since they will not have ever been retrieved when first displaying a feature layer based related property
						if (table.SelectedRelatedPropertiesEntry == null || table.SelectedRelatedPropertiesEntry.Properties.Count == 0)
							await LoadRelatedFeatureLayerProperties(table);
					}

					this.IsEditMode = true;
					this.PropertyEditMode = PropertyEditMode.AddNewRelated;
					this.EditPropertiesTitle = table.TableAlias;
					// Store current Related table data
					currentRelatedPropertiesTableEntry = table.SelectedRelatedPropertiesEntry;
					currentRelatedPropertiesTableName = table.TableName;

					await SetEditableProperties(table.TableName, (table.Entries.Count == 0) ? null : table.SelectedRelatedPropertiesEntry.Properties, true);
				}, BackgroundProgressor.None);
			}
			catch (Exception)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UnableToSaveUpdatesToProperties, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Dispatches Save by the current mode: related edits are sent as "updates" and new related
		/// entries as "adds". Being async void, each save method handles its own errors.
		/// </summary>
		internal async void SaveJobProperties()
		{
			switch (this.PropertyEditMode)
			{
				case PropertyEditMode.Basic:
					await SaveBasicProperties();
					break;
				case PropertyEditMode.Extended:
					await SaveExtendedProperties();
					break;
				case PropertyEditMode.Related:
					await SaveRelatedProperties("updates");
					break;
				case PropertyEditMode.AddNewRelated:
					await SaveRelatedProperties("adds");
					break;
			}
		}

		/// <summary>
		/// Validates the edit rows, then sends only rows whose value differs from the original as
		/// {identifier, value} pairs under "extendedProperties", and fetches the job again after a
		/// change. Edit mode ends even when nothing changed; on an exception it stays on so the
		/// user can retry.
		/// </summary>
		internal async Task SaveExtendedProperties()
		{
			var overrides = new Dictionary<string, object> { };

			// Check if all properties are valid, if not return without updating the job
			if (this.PropertiesInEditMode.Any((x) => x.HasError))
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + Resources.ErrorInputValidation, "GenericErrorStop32");
				return;
			}

			try
			{
				// The background lambda is async, so Unwrap makes this await wait for the inner
				// work and rethrow its exceptions into the catch blocks below.
				await WorkflowBackgroundTask.Run(async () =>
				{
					// Check all values to see if any have been updated
					List<Dictionary<string, string>> extended_properties = new List<Dictionary<string, string>>();
					foreach (var prop in PropertiesInEditMode)
					{
						// A domain row whose original value equals the selected entry's display
						// name is treated as unchanged and skipped.
						if (prop.OriginalValue != prop.Value)
						{
							// If the domain exists, don't update value if the selected value has not changed from the original value
							if (prop.DomainType != null && prop.OriginalValue == prop.SelectedDomainValue.Key)
								continue;

							// The identifier keeps its "table.property" form; RestValue supplies
							// the value sent to the server.
							var param = new Dictionary<string, string>{
									{ "identifier", prop.Identifier },
									{ "value", prop.RestValue }
							};
							extended_properties.Add(param);
						}
					}

					// If there are changes, update the ones that have changed
					if (extended_properties.Count > 0)
					{
						overrides.Add("extendedProperties", extended_properties);
						WorkflowClientModule.JobsManagerInternal.UpdateJob(SelectedJob.Id, overrides);
						// re-retrieve the job to refresh the properties panel
						await RetrieveJobProperties();
					}

					this.IsEditMode = false;
				}, BackgroundProgressor.None).Unwrap();
			}
			catch (WorkflowManagerServerException wsex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
			}
			catch (Exception)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Saves the edited related entry as an update or add. Changed rows are sent as
		/// {propertyName, value} inside one entry, shaped as relatedProperties → updates or adds →
		/// [{tableName, entries: [{id, properties}]}], then the job is fetched again.
		/// </summary>
		internal async Task SaveRelatedProperties(string updateTypeConstant)
		{
			var overrides = new Dictionary<string, object>();

			// Check if all properties are valid, if not return without updating the job
			if (this.PropertiesInEditMode.Any((x) => x.HasError))
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + Resources.ErrorInputValidation, "GenericErrorStop32");
				return;
			}

			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					List<Dictionary<string, string>> properties = new List<Dictionary<string, string>>();
					foreach (var prop in PropertiesInEditMode)
					{
						if (prop.OriginalValue != prop.Value)
						{
							// If the domain exists, don't update value if the selected value has not changed from the original value
							if (prop.DomainType != null && prop.OriginalValue == prop.SelectedDomainValue.Key)
								continue;

							// Drops the table prefix from the identifier, so "Inspections.Result"
							// is sent as "Result".
							var propertyName = prop.Identifier.Substring(prop.Identifier.IndexOf('.') + 1);

							var parameters = new Dictionary<string, string>{
									{ "propertyName", propertyName },
									{ "value", prop.RestValue }
							};
							properties.Add(parameters);
						}
					}

					// An add is sent even when no field changed, so a new entry can be created
					// with default values.
					if (properties.Count > 0 || updateTypeConstant == "adds")
					{
						var updateParams = new Dictionary<string, object>{
							{ "tableName", currentRelatedPropertiesTableName },
							{ "entries", new List<Dictionary<string, object>>(){
								{ new Dictionary<string, object>{
									{ "id", currentRelatedPropertiesTableEntry != null ? currentRelatedPropertiesTableEntry.Id : string.Empty },
									{ "properties", properties } } } }
								}
							};
						var relatedPropertiesParams = new Dictionary<string, List<Dictionary<string, object>>>{
							{ updateTypeConstant, new List<Dictionary<string, object>>() { updateParams} }
						};
						overrides.Add("relatedProperties", relatedPropertiesParams);

						WorkflowClientModule.JobsManagerInternal.UpdateJob(SelectedJob.Id, overrides);
						// re-retrieve the job to refresh the properties panel
						await RetrieveJobProperties();
					}

					this.IsEditMode = false;
					// The related target is cleared after every completed save so the next edit
					// must choose its entry again.
					currentRelatedPropertiesTableEntry = null;
					currentRelatedPropertiesTableName = string.Empty;
				}, BackgroundProgressor.None).Unwrap();
			}
			catch (WorkflowManagerServerException wsex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
			}
			catch (Exception ex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + ex.Message, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Compares each editable field with its original and sends only the changed ones in a
		/// single UpdateJob call, then reassigns the step if needed, fetches the job again and
		/// leaves edit mode.
		/// </summary>
		internal async Task SaveBasicProperties()
		{
			var overrides = new Dictionary<string, object>();
			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					// The trimmed name is compared but the untrimmed text is sent: "Main " against
					// "Main" counts as unchanged, while " New" is sent with its leading space.
					if (EditableJobName.Trim() != this.JobName)
						overrides.Add("jobName", EditableJobName);

					// The date part, midnight in local time, is converted to UTC and sent as RFC
					// 3339; clearing a date sends a null value.
					if (this.originalStartDate != this.EditableStartDate)
						overrides.Add("startDate", this.EditableStartDate?.Date.ToUniversalTime().ToRfc3339String());

					if (this.originalDueDate != this.EditableDueDate)
						overrides.Add("dueDate", this.EditableDueDate?.Date.ToUniversalTime().ToRfc3339String());

					// Status is sent as the placeholder text, while priority below is sent as the
					// selected entry's name.
					if (statusValue != this.PlaceholderStatus)
						overrides.Add("jobStatus", PlaceholderStatus);

					if (priorityValue != this.PlaceholderPriority)
						overrides.Add("priority", this.SelectedPriority.LookUpName);

					if (this.originalDescription != this.Description)
						overrides.Add("description", this.Description);

					// The new parent id is checked by fetching that job; if the fetch fails, an
					// error is shown and only the parent change is dropped, the other changes are
					// still saved.
					if (originalParentId != EditableParentId)
					{
						try
						{
							((IJobsManager)WorkflowClientModule.JobsManagerInternal).GetJob(EditableParentId, false, false);
							overrides.Add("parentJob", EditableParentId);
						}
						catch (WorkflowManagerServerException wsex)
						{
							projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
						}
						catch (Exception)
						{
							projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed, "GenericErrorStop32");
						}
					}

					// The owner is sent only when a user is selected and differs from the current
					// owner ignoring case.
					if (this.SelectedOwner?.UserName != null)
						if (string.Compare(this.OwnedBy, SelectedOwner?.UserName, StringComparison.OrdinalIgnoreCase) != 0)
							overrides.Add("ownedBy", SelectedOwner.UserName);

					// No update call is made when nothing changed.
					if (overrides.Count > 0)
						WorkflowClientModule.JobsManagerInternal.UpdateJob(this.SelectedJob.Id, overrides);

					// Reassignment is a separate call made after UpdateJob. Its failure is
					// reported, but the refresh below still runs. With no assignee selected, the
					// step is not reassigned.
					if (this.SelectedAssignee != null && this.SelectedCurrentStepProperty.AssignedTo != this.SelectedAssignee.UserName)
					{
						try
						{
							WorkflowClientModule.JobsManagerInternal.AssignStep(this.SelectedJob.Id, this.SelectedCurrentStepProperty.StepId, SelectedAssignee.AssignedType, SelectedAssignee.UserName);

						}
						catch (WorkflowManagerServerException wsex)
						{
							projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
						}
						catch (Exception ex)
						{
							projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + ex.Message, "GenericErrorStop32");
						}
					}

					// The job is fetched again even if the reassignment failed, so the panel shows
					// the server's actual state.
					await RetrieveJobProperties();
					this.IsEditMode = false;
				}, BackgroundProgressor.None).Unwrap();
			}
			catch (WorkflowManagerServerException wsex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
			}
			catch (Exception ex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.UpdateJobPropertiesFailed + ": " + ex.Message, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Loads a feature-service table's properties from the portal and merges them with the
		/// template. Properties known to the template take its alias, order and visibility and are
		/// sorted by order; unknown ones go last in their original order. Portal order [c, a, x]
		/// with template orders a=1, c=2 gives [a, c, x]. Tables that are not feature-service based
		/// get an empty list.
		/// </summary>
		internal async Task<List<JobPropertyViewModel>> LoadFeatureLayerPropertiesInternal(string fsUniqueValue, PropertiesTableViewModel table, JobTemplate template = null)
		{
			var properties = new List<JobPropertyViewModel>();

			if (table != null && table.IsFeatureServiceTable)
			{
				try
				{
					// Marks the table as attempted and loading before the query so the view can
					// show progress; the finally block always clears the loading flag.
					table.TriedLoadingFeatureLayer = true;
					table.IsLoadingFeatureLayer = true;

					await WorkflowBackgroundTask.Run(async () =>
					{
						var currentTemplate = template != null ? template : WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true);
						var tableInTemplate = currentTemplate.ExtendedPropertyTableDefinitions.Where((t) => t.TableName == table.TableName).FirstOrDefault();

						// The query returns the properties plus a flag describing how the unique
						// id was resolved.
						var results = await WorkflowClientModule.PortalManager.GetFeatureLayerProperties(fsUniqueValue, table.FeatureServiceProperty);

						if (results.Item2 == FeatureLayerPropertyQueryFlag.Unavailable)
						{
							table.IsFeatureLayerUnavailable = true;
							table.FeatureLayerFailedToConnect = true;
							table.IsLoadingFeatureLayer = false;
						}
						else
						{
							// Wrong unique ids are reported to the user, but the returned
							// properties are still used.
							if (results.Item2 == FeatureLayerPropertyQueryFlag.IncorrectSurveyUniqueId)
							{
								this.projectHelper.ShowNotification(Resources.Error, string.Format(Resources.Survey123IncorrectUniqueIdMessage, fsUniqueValue), "GenericErrorStop32");
							}
							else if (results.Item2 == FeatureLayerPropertyQueryFlag.IncorrectUniqueId)
							{
								this.projectHelper.ShowNotification(Resources.Warning, Resources.FeatureLayerIncorrectUniqueIdWarning, "GenericWarning32");
							}

							properties = results.Item1.Select((p) => JobPropertyViewModel.ToViewModel(p)).ToList();
							table.IsFeatureLayerUnavailable = false;
							table.FeatureLayerFailedToConnect = false;

							/*
							 * Need to add the properties from the feature service to the job property list:
							 * 	If the property exists in the template, set the properties label, order, and alias
							 * 	If it doesn't, move it to the end of the list.
							 */
							if (tableInTemplate != null)
							{
								List<JobPropertyViewModel> propsNotInTemplate = new List<JobPropertyViewModel>();
								foreach (var prop in properties)
								{
									var propInTemplate = tableInTemplate.ExtendedPropertyDefinitions.Where((p) => p.PropertyName.ToLower() == prop.PropertyName.ToLower()).FirstOrDefault();
									if (propInTemplate != null)
									{
										prop.PropertyAlias = propInTemplate.PropertyAlias;
										prop.PropertyOrder = propInTemplate.PropertyOrder;
										prop.IsVisibleFromTemplate = propInTemplate.Visible;
										// A property is visible only when it is both in the
										// current search and visible per the template.
										prop.IsVisible = (prop.IsInSearch) && (prop.IsVisibleFromTemplate);
									}
									else
									{
										propsNotInTemplate.Add(prop);
									}
								}

								properties = properties.OrderBy(p => p.PropertyOrder).ToList();

								foreach (var prop in propsNotInTemplate)
								{
									properties.Remove(prop);
									properties.Add(prop);
								}
							}
						}
					}, BackgroundProgressor.None).Unwrap();

					return properties;
				}
				catch (WorkflowManagerServerException)
				{
					// A server error marks the layer unavailable without a notification and the
					// method returns an empty list.
					table.IsFeatureLayerUnavailable = true;
					table.featureLayerFailedToConnect = true;
				}
				catch (Exception ex)
				{
					projectHelper.ShowNotification(Resources.Error, Resources.ErrorLoadingFeatureLayer + ": " + ex.Message, "GenericErrorStop32");
				}
				finally
				{
					table.IsLoadingFeatureLayer = false;
				}
			}
			else if (table == null)
			{
				// A missing table is logged and reported; an empty list is returned.
				Logger.Log(() => "Failed to get feature layer table from the expander command parameter", MessageVerbosityLevel.Error, nameof(LoadFeatureLayerPropertiesInternal));
				projectHelper.ShowNotification(Resources.Error, Resources.ErrorLoadingFeatureLayer, "GenericErrorStop32");
			}

			return properties;
		}

		/// <summary>
		/// Loads feature layer properties for an extended table named by the command parameter,
		/// expands it, copies the list to refresh the grid, then reorders all tables against a
		/// freshly fetched template that is not stored in the field.
		/// </summary>
		internal async Task LoadFeatureLayerProperties(object param)
		{
			string tablename = (string)param;
			var table = this.ExtendedPropertiesTables.Where(x => string.Compare(x.TableName, tablename, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
			if (table != null && !table.IsFeatureServiceTable)
				return;

			var properties = await LoadFeatureLayerPropertiesInternal(table.FeatureServiceUniqueIdValue, table);

			table.Properties = properties;
			table.IsExpanded = true;

			// Refresh extended grid to show new properties
			this.ExtendedPropertiesTables = new List<ExtendedPropertiesTableViewModel>(this.ExtendedPropertiesTables);

			await WorkflowBackgroundTask.Run(async () =>
			{
				var template = WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true);
				this.OrganizePropertiesTables(template);
			}, BackgroundProgressor.None).Unwrap();
		}

		/// <summary>
		/// Loads feature layer properties for the selected entry of a related feature-service table
		/// and expands the table; other tables are ignored.
		/// </summary>
		internal async Task LoadRelatedFeatureLayerProperties(object param)
		{
			RelatedPropertiesTableViewModel table = (RelatedPropertiesTableViewModel)param;

			if (!table.IsFeatureServiceTable)
				return;

			// With no selected entry a null unique id is passed and the loaded properties are not
			// stored.
			var properties = await LoadFeatureLayerPropertiesInternal(table.selectedRelatedPropertiesEntry?.Id, table);  //If we don't have a selected item yet but still want to, we can still query for the feature layer properties

			if (table.SelectedRelatedPropertiesEntry != null)
			{
				table.SelectedRelatedPropertiesEntry.Properties = properties;
			}
			table.IsExpanded = true;

			// Refresh related table grid to show new properties
			this.RelatedPropertiesTables = new List<RelatedPropertiesTableViewModel>(this.RelatedPropertiesTables);

			// Reordering runs against a freshly fetched template, with its failures shown to the
			// user rather than thrown.
			await WorkflowBackgroundTask.Run(async () =>
			{
				try
				{
					var template = WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true);
					this.OrganizePropertiesTables(template);
				}
				catch (WorkflowManagerConnectionException wsex)
				{
					projectHelper.ShowNotification(Resources.Error, Resources.ErrorLoadingFeatureLayer + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
				}
				catch (Exception ex)
				{
					projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveRelatedProperties + ": " + ex.Message, "GenericErrorStop32");
				}
			}, BackgroundProgressor.None).Unwrap();
		}

		/// <summary>
		/// Moves a related table, looked up by the name passed as parameter and ignoring case, to
		/// its previous or next entry, then reloads feature layer properties for feature-service
		/// tables because the new entry has not been loaded.
		/// </summary>
		internal async Task RelatedPropertyArrowAction(object param, bool isLeftArrow)
		{
			try
			{
				await WorkflowBackgroundTask.Run(async () =>
				{
					string tablename = (string)param;

					RelatedPropertiesTableViewModel relatedTable = this.RelatedPropertiesTables.Where(x => string.Compare(x.TableName, tablename, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
					if (relatedTable == null)
					{
						projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveRelatedProperties, "GenericErrorStop32");
						return;
					}

					if (isLeftArrow)
						relatedTable.LeftArrowCommand.Execute(null);
					else
						relatedTable.RightArrowCommand.Execute(null);

					// Load the feature layer since they will not have ever been retrieved when first displaying a feature layer based related property
					if (relatedTable.IsFeatureServiceTable)
						await LoadRelatedFeatureLayerProperties(relatedTable);
				}, BackgroundProgressor.None).Unwrap();
			}
			catch (WorkflowManagerServerException wsex)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.ErrorLoadingFeatureLayer + ": " + wsex.LocalizedMessage, "GenericErrorStop32");
			}
			catch (Exception)
			{
				projectHelper.ShowNotification(Resources.Error, Resources.ErrorLoadingFeatureLayer, "GenericErrorStop32");
			}
		}

		/// <summary>
		/// Orders the shown tables as the template defines them. A template table name is looked up
		/// first among extended tables, then among related ones, ignoring case; names found in
		/// neither are logged and left out. With no template, or no table definitions, the list
		/// stays empty.
		/// </summary>
		private void OrganizePropertiesTables(JobTemplate template)
		{
			this.PropertiesTables = new List<PropertiesTableViewModel>();

			if (template != null && template.ExtendedPropertyTableDefinitions != null)
			{
				foreach (var table in template.ExtendedPropertyTableDefinitions)
				{
					// SingleOrDefault throws when two displayed tables share a name ignoring case,
					// which ends the calling operation with an exception.
					ExtendedPropertiesTableViewModel extendedTable = this.ExtendedPropertiesTables.Where(t => string.Compare(t.TableName, table.TableName, StringComparison.OrdinalIgnoreCase) == 0).SingleOrDefault();
					if (extendedTable != null)
					{
						this.PropertiesTables.Add(extendedTable);
					}
					else
					{
						RelatedPropertiesTableViewModel relatedTable = this.RelatedPropertiesTables.Where(t => string.Compare(t.TableName, table.TableName, StringComparison.OrdinalIgnoreCase) == 0).SingleOrDefault();
						if (relatedTable != null)
						{
							this.PropertiesTables.Add(relatedTable);
						}
						else
						{
							Logger.Log(() => "Could not find the matching table in the job template definition. Table name: " + table.TableName, MessageVerbosityLevel.Error, nameof(OrganizePropertiesTables));
						}
					}
				}
				// Items added after the first assignment raise no notification, so the list is
				// copied to publish the final contents.
				this.PropertiesTables = this.PropertiesTables.ToList();
			}
		}

		/// <summary>
		/// Removes both event subscriptions so the handlers stop running on this instance; tokens
		/// that were never set are skipped.
		/// </summary>
		public void Dispose()
		{
			if (this.jobUpdatedToken != null)
				JobUpdatedMessageEvent.Unsubscribe(this.jobUpdatedToken);

			if (this.jobMessageEventToken != null)
				JobMessageEvent.Unsubscribe(this.jobMessageEventToken);
		}

		#endregion Methods
	}
}
