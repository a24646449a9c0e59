/*
 * Backs a job details panel for one selected workflow job: it loads the job from the jobs manager,
 * turns it into display properties for the current steps, the basic and extra job fields, and the
 * extended and related property tables, and lets the user filter, edit and save them.
 * RetrieveJobInformation is the central refresh path; the constructor, the refresh and
 * assign-to-self commands, and a successful save all call it. Editing needs EditBasicProperties to
 * run before SaveBasicProperties, because it fills the editable copies, lookup tables and assignee
 * lists that the save compares against the values captured at load time. The current user is read
 * once at construction and drives both the privilege flags and the reassignment rules.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.JobDetailsPanel
{
    internal class JobDetailsPanelViewModel : ViewModelBase
    {
        /// <summary>
        /// Shows the error notifications for every failing command. It is a settable property, so
        /// another IProjectHelper can be supplied in place of the default ProjectHelper.
        /// </summary>
        public IProjectHelper projectHelper { get; set; } = new ProjectHelper();

        /// <summary>
        /// Priority and status as loaded from the server. SaveBasicProperties compares them with
        /// the placeholder text of the current selections to decide whether to send a change.
        /// </summary>
        private string priorityValue;
        private string statusValue;
        /// <summary>
        /// The description as loaded. The editable Description is compared with it on save, so only
        /// a changed description is sent.
        /// </summary>
        private string originalDescription;
        /// <summary>
        /// Read once in the constructor and never refreshed. Privilege checks, assign-to-self and
        /// step ownership tests all use this user's Username.
        /// </summary>
        private User currentUser;

        private const string GENERIC_ERROR_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericErrorStop32.png";

        public JobDetailsPanelViewModel(JobCardViewModel job)
        {
            SelectedJob = job;
            JobPropertyTabs = new System.Collections.ObjectModel.ObservableCollection<JobDetailsPanelTab> { new JobDetailsPanelTab(JobPropertiesTabType.Properties, true) };
            // The current user is fetched before RetrieveJobInformation, because the selected-step
            // setter and SetBasicJobProperties dereference currentUser.Username during the first
            // load.
            currentUser = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
            // Starts on the single Properties tab created just above. Reading index 0 depends on
            // that collection never being empty at this point.
            SelectedJobPropertyTab = JobPropertyTabs[0];
            IsBasicJobPropertiesExpanded = false;
            // Loads the job synchronously during construction. A failure is only logged inside
            // RetrieveJobInformation, so the panel is still built, with its lists left null.
            RetrieveJobInformation();
            RefreshCommand = new RelayCommand(() => RetrieveJobInformation(), () => true);
            EditBasicPropertiesCommand = new RelayCommand(() => EditBasicProperties(), () => true);
            SavePropertiesCommand = new RelayCommand(() => SaveBasicProperties(), () => true);
            CancelSavePropertiesCommand = new RelayCommand(() => IsEditMode = false, () => true, true, true);
            // Assigns the selected current step to the signed-in user as a User assignment, then
            // reloads so the assignment label and edit flags reflect the new owner. A server error
            // becomes a notification and skips the reload.
            AssignToSelfCommand = new RelayCommand(() => 
            {
                try
                {
                    WorkflowClientModule.JobsManager.AssignStep(SelectedJob.Id, SelectedCurrentStepProperty.StepId, AssignedType.User, currentUser.Username);
                    RetrieveJobInformation();
                }
                catch(Exception ex)
                {
                    projectHelper.ShowNotification($"{Internal.Workflow.Client.Properties.Resources.Error}",
                        $"{Internal.Workflow.Client.Properties.Resources.UpdateJobPropertiesFailed}: {ex.Message}", GENERIC_ERROR_ICON);
                }
            }, () => true);

        }

        private string jobName;
        public string JobName
        {
            get 
            {
                return jobName; 
            }
            set 
            { 
                SetProperty(ref jobName, value, () => JobName); 
            }
        }

        private string jobTemplateId;
        public string JobTemplateId
        {
            get
            {
                return jobTemplateId;
            }
            set
            {
                SetProperty(ref jobTemplateId, value, () => JobTemplateId);
            }
        }

        private bool isParallelSteps;
        public bool IsParallelSteps
        {
            get
            {
                return isParallelSteps;
            }
            set
            {
                SetProperty(ref isParallelSteps, value, () => IsParallelSteps);
            }
        }

        private bool isEditMode;
        public bool IsEditMode
        {
            get
            {
                return isEditMode;
            }
            set
            {
                SetProperty(ref isEditMode, value, () => IsEditMode);
            }
        }

        private string propertiesSearchText = string.Empty;
        public string PropertiesSearchText
        {
            get
            {
                return propertiesSearchText;
            }
            set
            {
                SetProperty(ref propertiesSearchText, value, () => PropertiesSearchText);
                // Every keystroke in the search box reruns the filter over all property lists at
                // once, including the step name check.
                SearchJobProperties();
            }
        }


        /// <summary>
        /// Starts true, so no row is treated as filtered until a non-empty search text is entered.
        /// </summary>
        private bool noActiveSearch = true;
        public bool NoActiveSearch
        {
            get
            {
                return noActiveSearch;
            }
            set
            {
                SetProperty(ref noActiveSearch, value, () => NoActiveSearch);
            }
        }

        private bool currentStepIsInSearch = false;
        public bool CurrentStepIsInSearch
        {
            get
            {
                return currentStepIsInSearch;
            }
            set
            {
                SetProperty(ref currentStepIsInSearch, value, () => CurrentStepIsInSearch);
            }
        }

        private JobDetailsPanelTab selectedJobPropertyTab;
        public JobDetailsPanelTab SelectedJobPropertyTab
        {
            get
            {
                return selectedJobPropertyTab;
            }
            set
            {
                SetProperty(ref selectedJobPropertyTab, value, () => SelectedJobPropertyTab);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<JobDetailsPanelTab> jobPropertyTabs;
        public System.Collections.ObjectModel.ObservableCollection<JobDetailsPanelTab> JobPropertyTabs
        {
            get
            {
                return jobPropertyTabs;
            }
            set
            {
                SetProperty(ref jobPropertyTabs, value, () => JobPropertyTabs);
            }
        }

        private Workflow.Client.WorkflowPane.JobCardViewModel selectedJob;
        public Workflow.Client.WorkflowPane.JobCardViewModel SelectedJob
        {
            get
            {
                return selectedJob;
            }
            set
            {
                SetProperty(ref selectedJob, value, () => SelectedJob);
            }
        }

        private CurrentStepProperties selectedCurrentStepProperty;
        public CurrentStepProperties SelectedCurrentStepProperty
        {
            get
            {
                return selectedCurrentStepProperty;
            }
            set
            {
                SetProperty(ref selectedCurrentStepProperty, value, () => SelectedCurrentStepProperty);
                // Changing the selected step fetches the job again, so the Assignment row reflects
                // the newly chosen step. This setter also dereferences SelectedJob and
                // currentUser, so both must be set before any step is selected.
                SetBasicJobProperties(WorkflowClientModule.JobsManager.GetJob(SelectedJob.Id));
                // Keeps the job card's selected step in sync with the panel. It becomes null when
                // no current step on the card has a matching StepId, such as the empty placeholder
                // step.
                SelectedJob.SelectedStep = SelectedJob.CurrentSteps.Where(s => s.StepId == SelectedCurrentStepProperty.StepId).FirstOrDefault();
                // Reassignment is offered only when the step is assigned to the current user as a
                // User. A group assignment that carries the same name gives false.
                CanReassignStep = SelectedCurrentStepProperty.AssignedTo == currentUser.Username && SelectedCurrentStepProperty.AssignedType == AssignedType.User;
            }
        }

        private List<CurrentStepProperties> currentStepProperties;
        public List<CurrentStepProperties> CurrentStepProperties
        {
            get
            {
                return currentStepProperties;
            }
            set
            {
                SetProperty(ref currentStepProperties, value, () => CurrentStepProperties);
            }
        }

        private List<JobProperty> basicJobProperties;
        public List<JobProperty> BasicJobProperties
        {
            get
            {
                return basicJobProperties;
            }
            set
            {
                SetProperty(ref basicJobProperties, value, () => BasicJobProperties);
            }
        }

        private bool isBasicJobPropertiesExpanded;
        public bool IsBasicJobPropertiesExpanded
        {
            get
            {
                return isBasicJobPropertiesExpanded;
            }
            set
            {
                SetProperty(ref isBasicJobPropertiesExpanded, value, () => IsBasicJobPropertiesExpanded);
            }
        }

        private List<JobProperty> moreBasicJobProperties;
        public List<JobProperty> MoreBasicJobProperties
        {
            get
            {
                return moreBasicJobProperties;
            }
            set
            {
                SetProperty(ref moreBasicJobProperties, value, () => MoreBasicJobProperties);
            }
        }

        private List<ExtendedPropertiesTable> extendedPropertiesTables;
        public List<ExtendedPropertiesTable> ExtendedPropertiesTables
        {
            get
            {
                return extendedPropertiesTables;
            }
            set
            {
                SetProperty(ref extendedPropertiesTables, value, () => ExtendedPropertiesTables);
            }
        }

        private List<RelatedProperty> relatedPropertiesTables;
        public List<RelatedProperty> RelatedPropertiesTables
        {
            get
            {
                return relatedPropertiesTables;
            }
            set
            {
                SetProperty(ref relatedPropertiesTables, value, () => RelatedPropertiesTables);
            }
        }

        private string editableJobName;
        public string EditableJobName
        {
            get
            {
                return editableJobName;
            }
            set
            {
                SetProperty(ref editableJobName, value, () => EditableJobName);
            }
        }

        private DateTime? originalDueDate = null;
        /// <summary>
        /// Holds the date being edited in local time. It is compared with originalDueDate on save,
        /// so a date left untouched is never sent.
        /// </summary>
        private DateTime? editableDueDate;
        public DateTime? EditableDueDate
        {
            get
            {
                return editableDueDate;
            }
            set
            {
                SetProperty(ref editableDueDate, value, () => EditableDueDate);
            }
        }

        private DateTime? originalStartDate = null;
        private DateTime? editableStartDate;
        public DateTime? EditableStartDate
        {
            get
            {
                return editableStartDate;
            }
            set
            {
                SetProperty(ref editableStartDate, value, () => EditableStartDate);
            }
        }

        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                SetProperty(ref description, value, () => Description);
            }
        }

        private string ownedBy;
        public string OwnedBy
        {
            get
            {
                return ownedBy;
            }
            set
            {
                SetProperty(ref ownedBy, value, () => OwnedBy);
            }
        }

        private string originalParentId = null;
        private string editableParentId;
        public string EditableParentId
        {
            get
            {
                return editableParentId;
            }
            set
            {
                SetProperty(ref editableParentId, value, () => EditableParentId);
            }
        }

        private List<LookUpTableEntry> priorityTable;
        public List<LookUpTableEntry> PriorityTable
        {
            get
            {
                return priorityTable;
            }
            set
            {
                SetProperty(ref priorityTable, value, () => PriorityTable);
            }
        }

        private LookUpTableEntry selectedPriority;
        public LookUpTableEntry SelectedPriority
        {
            get
            {
                return selectedPriority;
            }
            set
            {
                SetProperty(ref selectedPriority, value, () => SelectedPriority);
                // Mirrors the chosen entry's name into the placeholder text. A null selection
                // leaves the placeholder null, which differs from the status setter below.
                PlaceholderPriority = value?.LookUpName;
            }
        }

        private string placeholderPriority;
        public string PlaceholderPriority
        {
            get
            {
                return placeholderPriority;
            }
            set
            {
                SetProperty(ref placeholderPriority, value, () => PlaceholderPriority);
            }
        }

        private List<LookUpTableEntry> statusTable;
        public List<LookUpTableEntry> StatusTable
        {
            get
            {
                return statusTable;
            }
            set
            {
                SetProperty(ref statusTable, value, () => StatusTable);
            }
        }

        private LookUpTableEntry selectedStatus;
        public LookUpTableEntry SelectedStatus
        {
            get
            {
                return selectedStatus;
            }
            set
            {
                SetProperty(ref selectedStatus, value, () => SelectedStatus);
                // A null selection is stored as an empty string. That is why SaveBasicProperties
                // compares it against statusValue ?? "".
                PlaceholderStatus = value?.LookUpName ?? "";
            }
        }

        private string placeholderStatus;
        public string PlaceholderStatus
        {
            get
            {
                return placeholderStatus;
            }
            set
            {
                SetProperty(ref placeholderStatus, value, () => PlaceholderStatus);
            }
        }

        private List<AssigneeDescription> assigneeTable;
        public List<AssigneeDescription> AssigneeTable
        {
            get
            {
                return assigneeTable;
            }
            set
            {
                SetProperty(ref assigneeTable, value, () => AssigneeTable);
            }
        }

        private List<AssigneeDescription> ownerTable;
        public List<AssigneeDescription> OwnerTable
        {
            get
            {
                return ownerTable;
            }
            set
            {
                SetProperty(ref ownerTable, value, () => OwnerTable);
            }
        }

        private AssigneeDescription selectedAssignee;
        public AssigneeDescription SelectedAssignee
        {
            get
            {
                return selectedAssignee;
            }
            set
            {
                SetProperty(ref selectedAssignee, value, () => SelectedAssignee);
            }
        }

        private AssigneeDescription selectedOwner;
        public AssigneeDescription SelectedOwner
        {
            get
            {
                return selectedOwner;
            }
            set
            {
                SetProperty(ref selectedOwner, value, () => SelectedOwner);
            }
        }

        /// <summary>
        /// Set in SetEditPrivileges before the per-field flags are narrowed by step assignment. It
        /// therefore reflects privileges alone.
        /// </summary>
        private bool canUpdateAndEdit = false;
        public bool CanUpdateAndEdit
        {
            get
            {
                return canUpdateAndEdit;
            }
            set
            {
                SetProperty(ref canUpdateAndEdit, value, () => CanUpdateAndEdit);
            }
        }

        /// <summary>
        /// The per-field flags below are plain auto-properties. SetEditPrivileges raises their
        /// change notifications by hand after it recomputes them.
        /// </summary>
        public bool CanUpdateDescription { get; set; }

        public bool CanUpdateDate { get; set; }

        public bool CanUpdateName { get; set; }

        public bool CanUpdateStatus { get; set; }

        public bool CanUpdatePriority { get; set; }

        public bool CanUpdateParentJob { get; set; }

        public bool CanUpdateOwner { get; set; }

        private bool canReassignStep = false;
        public bool CanReassignStep
        {
            get
            {
                return canReassignStep;
            }
            set
            {
                SetProperty(ref canReassignStep, value, () => CanReassignStep);
            }
        }

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand EditBasicPropertiesCommand { get; set; }

        public RelayCommand SavePropertiesCommand { get; set; }

        public RelayCommand CancelSavePropertiesCommand { get; set; }

        public RelayCommand AssignToSelfCommand { get; set; }

        /// <summary>
        /// Search properties
        /// </summary>
        private void SearchJobProperties()
        {
            // The filter is trimmed and lowercased. Matching below still ignores case using the
            // current culture, so the lowercasing does not change the results.
            string filter = PropertiesSearchText.Trim().ToLower();
            // A non-empty filter found inside the selected step's name marks the step as matched.
            // A null StepName makes the comparison false and falls through to the final branch.
            if (!string.IsNullOrEmpty(filter) && SelectedCurrentStepProperty.StepName?.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                NoActiveSearch = false;
                CurrentStepIsInSearch = true;
            }
            else if (string.IsNullOrEmpty(filter))
            {
                NoActiveSearch = true;
                CurrentStepIsInSearch = false;
            }
            else
            {
                NoActiveSearch = false;
                CurrentStepIsInSearch = false;
            }
            // The basic section is expanded on every search, including one that clears the text,
            // so matching rows in the collapsed part become visible.
            IsBasicJobPropertiesExpanded = true;
            // Each list is rebuilt as a new list that holds the same property objects with their
            // IsInSearch flags updated. The setter then receives a new reference, so bindings
            // refresh.
            BasicJobProperties = FilterProperties(BasicJobProperties, filter);
            MoreBasicJobProperties = FilterProperties(MoreBasicJobProperties, filter);
            if (ExtendedPropertiesTables != null)
            {
                // The tables' own property lists are replaced in place. The outer list is then
                // copied so ExtendedPropertiesTables is assigned a new instance and raises a
                // change.
                ExtendedPropertiesTables.ForEach(table => table.Properties = FilterProperties(table.Properties, filter));
                ExtendedPropertiesTables = ExtendedPropertiesTables.Select(table => table).ToList();
            }
        }

        /// <summary>
        /// Never removes a row. It returns every input property in order with IsInSearch set, so
        /// the view can hide or dim rows without losing them for the next search. A null original
        /// list throws.
        /// </summary>
        private List<JobProperty> FilterProperties(List<JobProperty> original, string filter)
        {
            List<JobProperty> filteredJobPropeties = new List<JobProperty>();

            // An empty or whitespace filter marks every property as matching. This resets the view
            // when the search box is cleared.
            if (filter is null || string.IsNullOrEmpty(filter.Trim()))
            {
                foreach (var jobProperty in original)
                {
                    jobProperty.IsInSearch = true;
                    filteredJobPropeties.Add(jobProperty);
                }
                return filteredJobPropeties;
            }

            foreach (var jobProperty in original)
            {

                // The title is tested first and the value second, and a hit on either stops
                // further checks. For example, the filter "due" matches the title "Due Date",
                // while the filter "high" matches a property only through a value such as "High".
                if (jobProperty.Title != null && jobProperty.Title.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    jobProperty.IsInSearch = true;
                    filteredJobPropeties.Add(jobProperty);
                    continue;
                }
                
                if (jobProperty.Value != null && jobProperty.Value.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    jobProperty.IsInSearch = true;
                    filteredJobPropeties.Add(jobProperty);
                    continue;
                }

                // A property that does not match is still kept in the result, with IsInSearch set
                // to false.
                jobProperty.IsInSearch = false;
                filteredJobPropeties.Add(jobProperty);

            }

            return filteredJobPropeties;
        }

        /// <summary>
        /// Extracts the basic job properties from job
        /// </summary>
        private void SetBasicJobProperties(Job job)
        {
            // Builds the always-visible rows from the job plus the selected step. The Assignment
            // row takes its name from SelectedCurrentStepProperty, not from the job itself.
            List<JobProperty> basic = new List<JobProperty>
            {
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.Priority}", job.Priority, true, true),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.Assignment}", SelectedCurrentStepProperty.AssignedToFullName, true,true, (SelectedCurrentStepProperty.AssignedTo != currentUser.Username && SelectedCurrentStepProperty.AssignedTo != null)),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.TypeLabel}", job.JobTemplateName, true, true),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.Status}", job.JobStatus, true, true),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.DueDate}", job.DueDate?.ToLocalTime().ToString("d"), true, true)
            };

            BasicJobProperties = basic;
            // GetUsers yields key/value pairs. When no user matches, FirstOrDefault returns a
            // default pair whose Value is null, and the next line then falls back to the raw
            // OwnedBy username.
            var user = WorkflowClientModule.ConfigurationManager.GetUsers().Where(x => x.Value.Username == job.OwnedBy).FirstOrDefault();
            string jobOwner = user.Value != null ? user.Value.FullName : job.OwnedBy;
            List<JobProperty> more = new List<JobProperty>
            {
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.JobOwner}", jobOwner, true, true),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.StartDate}", job.StartDate?.ToLocalTime().ToString("d"), true, true),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.ParentJobName}", job.ParentJob, true, true),
                new JobProperty($"{Internal.Workflow.Client.Properties.Resources.ParentJobId}", job.ParentJobId, true, true)
            };

            MoreBasicJobProperties = more;
        }

        /// <summary>
        /// Returns the lookup entries sorted numerically by Value, paired with the entry to
        /// preselect. It returns null when loading or parsing fails, and callers guard against this
        /// with ?. before using the result.
        /// </summary>
        private Tuple<List<LookUpTableEntry>, LookUpTableEntry> GetLookUpTable(string lookupType, string lookUpValue)
        {
            try
            {
                // Sorting by int.Parse means a non-numeric Value throws. That exception lands in
                // the catch below and makes the whole method return null.
                var lookupTable = WorkflowClientModule.ConfigurationManager.GetLookUpTable(lookupType).OrderBy(lu => int.Parse(lu.Value)).ToList();
                if (!string.IsNullOrEmpty(lookUpValue))
                {
                    // The current value is matched by name, ignoring case. For example, a job
                    // priority of "high" selects an entry named "High".
                    var index = lookupTable.FindIndex(v => v.LookUpName.Equals(lookUpValue, StringComparison.InvariantCultureIgnoreCase));
                    if (index != -1)
                        return new Tuple<List<LookUpTableEntry>, LookUpTableEntry>(lookupTable, lookupTable[index]);
                    // When the job's value is not in the table, say "Urgent", a synthetic entry
                    // with that name is added to a copy of the list. The existing value can then
                    // still be shown and selected.
                    var temp = new LookUpTableEntry
                    {
                        LookUpName = lookUpValue
                    };
                    var list = lookupTable.Select(s => s).ToList();
                    list.Add(temp);
                    return new Tuple<List<LookUpTableEntry>, LookUpTableEntry>(list, temp);
                }
                else
                {
                    // An empty current value selects a blank entry with Value "0". That entry is
                    // not added to the list, so it cannot be picked again from the drop-down.
                    return new Tuple<List<LookUpTableEntry>, LookUpTableEntry>(lookupTable, new LookUpTableEntry { LookUpName = "", Value = "0" });
                }
            }
            catch (Exception)
            {
                Logger.Log(() => "Unable to populate lookup table drop down for job properties panel, error retrieving job template", LogLevel.Error);
            }

            return null;

        }

        private void RetrieveJobInformation()
        {
            try
            {
                // The job is fetched fresh on every call. The assignments below are not rolled
                // back when a later step throws, so a failed refresh can leave a mix of new and
                // old values.
                Job job = WorkflowClientModule.JobsManager.GetJob(SelectedJob.Id, true);

                JobName = job.JobName;
                JobTemplateId = job.JobTemplateId;
                OwnedBy = job.OwnedBy;
                // The original dates are stored in local time, the same form as the editable
                // copies. The save-time comparison then uses one time basis.
                originalDueDate = job.DueDate?.ToLocalTime();
                originalStartDate = job.StartDate?.ToLocalTime();

                EditableDueDate = job.DueDate?.ToLocalTime();
                EditableStartDate = job.StartDate?.ToLocalTime();

                priorityValue = job.Priority;
                statusValue = job.JobStatus;

                originalParentId = job.ParentJobId;
                EditableParentId = job.ParentJobId;

                originalDescription = job.Description;
                Description = job.Description;

                // Each current step's execution state is copied from the matching active step on
                // the job card. A step with no match there is shown as Queued.
                foreach (CurrentStepProperties cs in job.CurrentSteps)
                {
                    var activeStep = SelectedJob.ActiveSteps.FirstOrDefault(cstep => cstep.StepId == cs.StepId);

                    cs.ExecutionState = (StepExecutionState)(activeStep is not null ? activeStep.ExecutionState : StepExecutionState.Queued);
                }

                CurrentStepProperties = job.CurrentSteps;

                // The panel treats the job as having parallel steps when more than one step is
                // current at once.
                IsParallelSteps = CurrentStepProperties.Count > 1;

                // The previously selected step is kept across refreshes by matching its StepId.
                // When no match exists, an empty CurrentStepProperties is used, so later code
                // never sees a null selected step.
                var selected = CurrentStepProperties.Where(s => s.StepId == SelectedJob.SelectedStep?.StepId).FirstOrDefault();

                // This assignment runs the selected-step setter, which fetches the job again and
                // rebuilds the basic rows. The next line rebuilds them once more from the job
                // already loaded here.
                SelectedCurrentStepProperty = selected != null ? selected : new CurrentStepProperties();

                SetBasicJobProperties(job);

                ExtendedPropertiesTables = job.ExtendedPropertiesTables;

                RelatedPropertiesTables = job.RelatedPropertiesTables;

                // Privileges are recomputed after CurrentStepProperties is set, because step
                // assignment limits what may be edited.
                SetEditPrivileges();
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), LogLevel.Warning);
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error initializing pane: " + ex.ToString(), LogLevel.Error);
            }

        }

        private void SetEditPrivileges()
        {
            CanUpdateDescription = currentUser.HasPrivilege("jobUpdateDescription");
            CanUpdateDate = currentUser.HasPrivilege("jobUpdateDate");
            CanUpdateName = currentUser.HasPrivilege("jobUpdateName");
            CanUpdateStatus = currentUser.HasPrivilege("jobUpdateStatus");
            CanUpdatePriority = currentUser.HasPrivilege("jobUpdatePriority");
            CanUpdateParentJob = currentUser.HasPrivilege("jobUpdateParentJob");
            CanUpdateOwner = currentUser.HasPrivilege("jobUpdateOwner");

            // Computed before the assignment check below. A user who has only the jobUpdateName
            // privilege but no assigned step gets CanUpdateAndEdit true and CanUpdateName false.
            CanUpdateAndEdit = CanUpdateDate || CanUpdateDescription || CanUpdateName || CanUpdateStatus || CanUpdatePriority || CanUpdateParentJob || CanUpdateOwner;

            bool assignedToUser = false;
            // The current user counts as assigned if any current step, not just the selected one,
            // is assigned to them as a User.
            foreach (var prop in CurrentStepProperties)
            {
                if (prop.AssignedTo == currentUser.Username && prop.AssignedType == AssignedType.User)
                {
                    assignedToUser = true;
                }
            }
            // Each field privilege stays true only when the user also holds an assigned step. For
            // example, true &= false gives false.
            CanUpdateDescription &= assignedToUser;
            CanUpdateDate &= assignedToUser;
            CanUpdateName &= assignedToUser;
            CanUpdateStatus &= assignedToUser;
            CanUpdatePriority &= assignedToUser;
            CanUpdateParentJob &= assignedToUser;
            CanUpdateOwner &= assignedToUser;

            // These flags are auto-properties with no notification of their own, so bindings learn
            // of the new values only through these calls.
            NotifyPropertyChanged(() => CanUpdateDescription);
            NotifyPropertyChanged(() => CanUpdateDate);
            NotifyPropertyChanged(() => CanUpdateName);
            NotifyPropertyChanged(() => CanUpdateStatus);
            NotifyPropertyChanged(() => CanUpdatePriority);
            NotifyPropertyChanged(() => CanUpdateParentJob);
            NotifyPropertyChanged(() => CanUpdateOwner);
        }
        
        /// <summary>
        /// Prepares edit mode by copying the shown values into the editable fields and building the
        /// drop-down sources. SaveBasicProperties relies on the lists and selections made here.
        /// </summary>
        private void EditBasicProperties()
        {
            IsEditMode = true;

            EditableJobName = JobName;
            WorkflowClientModule.ConfigurationManager.GetJobTemplate(JobTemplateId, true);
            // The lookup types "priority" and "status" are preselected with the job's current
            // values. If a lookup fails, the table and selection become null.
            var tuple = GetLookUpTable("priority", priorityValue);
            PriorityTable = tuple?.Item1;
            SelectedPriority = tuple?.Item2;

            tuple = GetLookUpTable("status", statusValue);
            StatusTable = tuple?.Item1;
            SelectedStatus = tuple?.Item2;


            var usersList = WorkflowClientModule.ConfigurationManager.GetUsers().OrderBy(x => x.Key).ToList();
            var groupsList = WorkflowClientModule.ConfigurationManager.GetGroups().OrderBy(x => x.Value.Name).ToList();
            var ownerlist = new List<AssigneeDescription>();
            // The assignee list is built as grouped sections: a General title, an Unassigned
            // entry, a Users title followed by users ordered by key, and a Groups title followed
            // by groups ordered by name. Title rows carry a null username.
            List<AssigneeDescription> assigneeList = new()
            {
                new AssigneeDescription(null, $"{Internal.Workflow.Client.Properties.Resources.General}", AssignedType.Unassigned) { IsTitle = true },
                new AssigneeDescription(null, "Unassigned", AssignedType.Unassigned),
                new AssigneeDescription(null, $"{Internal.Workflow.Client.Properties.Resources.Users}", AssignedType.Unassigned) { IsTitle = true }
            };

            usersList.ForEach(usr => assigneeList.Add(new AssigneeDescription(usr.Value.Username, usr.Value.FullName, AssignedType.User)));
            // The owner list holds users only, in the same order as the Users section of the
            // assignee list.
            usersList.ForEach(usr => ownerlist.Add(new AssigneeDescription(usr.Value.Username, usr.Value.FullName, ArcGIS.Desktop.Workflow.Client.Models.AssignedType.User)));

            assigneeList.Add(new AssigneeDescription(null, $"{Internal.Workflow.Client.Properties.Resources.Groups}", AssignedType.Unassigned) { IsTitle = true });

            groupsList.ForEach(grp => assigneeList.Add(new AssigneeDescription(grp.Value.Id, grp.Value.Name, AssignedType.Group)));

            OwnerTable = ownerlist;
            AssigneeTable = assigneeList;

            // The owner is preselected by matching OwnedBy against usernames in the assignee list.
            // With no match, SelectedOwner is null, and the save then leaves the owner alone.
            SelectedOwner = assigneeList.Where(x => x.UserName == OwnedBy).FirstOrDefault();
            // A new entry is built from the selected step and always typed as User, even for a
            // group or unassigned step. The save compares only usernames against the step.
            SelectedAssignee = new AssigneeDescription(SelectedCurrentStepProperty.AssignedTo, SelectedCurrentStepProperty.AssignedToFullName, AssignedType.User);
            // Recomputed from the username alone, without the assignment-type test that the
            // selected-step setter applies.
            CanReassignStep = SelectedAssignee.UserName == currentUser.Username;
        }

        /// <summary>
        /// Collects only the fields that differ from their loaded values into one update request.
        /// It changes the step assignment separately and first, then sends the job update, reloads,
        /// and leaves edit mode.
        /// </summary>
        private void SaveBasicProperties()
        {
            Dictionary<string, object> props = new Dictionary<string, object>();
            // The trimmed edited name is compared, but the untrimmed text is what gets sent. A
            // null EditableJobName throws here, before anything is saved.
            if (EditableJobName.Trim() != JobName)
            {
                props.Add("jobName", EditableJobName);
            }
            if (originalStartDate != EditableStartDate)
            {

                // Only the calendar date is kept. It is taken at local midnight, converted to UTC
                // and sent as an RFC 3339 string. A date that was cleared sends a null value.
                props.Add("startDate", EditableStartDate?.Date.ToUniversalTime().ToRfc3339String());
            }
            if (originalDueDate != EditableDueDate)
            {
                props.Add("dueDate", EditableDueDate?.Date.ToUniversalTime().ToRfc3339String());
            }
            // The loaded status is turned into "" when null, to match the empty placeholder that a
            // null selection produces. Without this, a job with no status would always send an
            // empty jobStatus.
            if ((statusValue ?? "") != PlaceholderStatus)
            {
                props.Add("jobStatus", PlaceholderStatus);
            }
            if (priorityValue != PlaceholderPriority)
            {
                // The value sent is the selected entry's name. This can be the synthetic entry
                // that GetLookUpTable added for a value missing from the table.
                props.Add("priority", SelectedPriority.LookUpName);
            }
            if (originalDescription != Description)
            {
                props.Add("description", Description);
            }
            if (originalParentId != EditableParentId)
            {
                try
                {
                    // The new parent ID is checked by fetching that job first. If it cannot be
                    // fetched, only the parent change is dropped: a notification is shown and the
                    // other changes are still saved.
                    WorkflowClientModule.JobsManager.GetJob(EditableParentId);
                    props.Add("parentJob", EditableParentId);
                }
                catch (Exception ex)
                {
                    projectHelper.ShowNotification($"{Internal.Workflow.Client.Properties.Resources.Error}",
                        $"{Internal.Workflow.Client.Properties.Resources.UpdateJobPropertiesFailed}: {ex.Message}", GENERIC_ERROR_ICON);
                }
            }
            // The owner is sent whenever a selected owner's username differs from the job's
            // current owner.
            if (SelectedOwner != null && OwnedBy != SelectedOwner.UserName)
            {
                props.Add("ownedBy", SelectedOwner.UserName);
            }

            // Reassignment goes through AssignStep before the job update, so it is applied even
            // when UpdateJob later fails. A failure here is reported, and the save then goes on.
            if (SelectedCurrentStepProperty.AssignedTo != SelectedAssignee.UserName)
            {
                try
                {
                    WorkflowClientModule.JobsManager.AssignStep(SelectedJob.Id, SelectedCurrentStepProperty.StepId, SelectedAssignee.AssignedType, SelectedAssignee.UserName);
                }
                catch (Exception ex)
                {
                    projectHelper.ShowNotification($"{Internal.Workflow.Client.Properties.Resources.Error}",
                        $"{Internal.Workflow.Client.Properties.Resources.UpdateJobPropertiesFailed}: {ex.Message}", GENERIC_ERROR_ICON);
                }
            }

            try
            {
                // The update is sent even when props is empty. Only a successful update reloads
                // the job and leaves edit mode, so a failure keeps the user's edits on screen.
                WorkflowClientModule.JobsManager.UpdateJob(SelectedJob.Id, props);
                RetrieveJobInformation();
                IsEditMode = false;

            }
            catch (Exception ex)
            {
                projectHelper.ShowNotification($"{Internal.Workflow.Client.Properties.Resources.Error}",
                    $"{Internal.Workflow.Client.Properties.Resources.UpdateJobPropertiesFailed}: {ex.Message}", GENERIC_ERROR_ICON);
            }
        }
    }
}
