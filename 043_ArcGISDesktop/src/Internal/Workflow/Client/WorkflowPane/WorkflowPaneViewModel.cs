/*
 * Runs the workflow dock pane: it connects to the workflow service for the open project, loads job
 * templates, saved searches, job counts and pages of job cards, and switches the pane among
 * loading, configure, error, normal, create, job-properties and help-link modes. Startup
 * subscribes to connection, portal and sign-on events, then LoadPaneData loads templates, saved
 * searches (which rebuild the tabs and select the first) and counts plus the first page of jobs
 * for that tab. The selected tab's saved search, SearchFilter and the sort menu together shape
 * every query, and changing any of them re-runs the search on a background task. Job cards sit in
 * one lock-guarded collection that background searches fill and the view reads. The ServerError
 * and PortalError setters decide the pane mode, so most failure paths only set error text.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.HelpLinkPanel;
using ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using SearchPanelType = ArcGIS.Desktop.Workflow.Client.WorkflowPane.SearchPanelType;
using SearchResultsFilter = ArcGIS.Desktop.Workflow.Client.WorkflowPane.SearchResultsFilter;
using StepExecutionMode = ArcGIS.Desktop.Workflow.Client.WorkflowPane.StepExecutionMode;
using JobTemplateViewModel = ArcGIS.Desktop.Workflow.Client.WorkflowPane.JobTemplateViewModel;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using static ArcGIS.Desktop.Workflow.Client.Utilities.DateExtensions;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// Dock pane view model behind the workflow pane. GetList and GetFilteredList serve its saved
    /// searches to the picker control, and JobTemplateViewModel instances receive this object when
    /// the templates view is built.
    /// </summary>
    internal class WorkflowPaneViewModel : DockPane, IExtendedUserControlHelper
    {
        #region Private Variables

        private const string _jobCreateIcon = "JobCreate32";

        /// <summary>
        /// Lock shared by every writer of JobCardsRW and registered with WPF binding, so the view
        /// can read the collection while RetrieveJobs, DismissCard and the paging command change it
        /// from other threads.
        /// </summary>
        private readonly object _jobCardsLock = new object();
        /// <summary>
        /// RunQuery skips retrieval while this is true; it is cleared as the constructor's final
        /// step.
        /// </summary>
        private bool _constructing = true;
        /// <summary>
        /// Holds whether the last search reported a further page (NextStart other than -1);
        /// FetchMoreJobsCommand requests nothing when it is false.
        /// </summary>
        private bool _moreJobs;
        /// <summary>
        /// The two directional sort entries (ascending and descending) are created once by
        /// ResetSortFieldNames and then reused; later calls only change their labels, and
        /// SetSortOptions appends the same two objects to each new sort menu.
        /// </summary>
        private SortField _ascSortField;
        private SortField _descSortField;
        private bool _reconnecting;
        private PaneMode _workflowPaneMode;
        private bool _canCreateJobs;
        private bool _canViewCreatePanel;
        private ObservableCollection<WorkflowPanePanel> _tabs;
        private WorkflowPanePanel _selectedTab;
        private ObservableCollection<SavedSearch> _savedSearches;
        private SavedSearch _selectedSavedSearch;
        private ObservableCollection<SortField> _sortFieldOptions;
        private bool _isDescendingSortOrder;
        private string _jobSearchText;
        private string _jobTemplateSearchText;

        private long _totalJobs;
        private long _highPriorityJobs;
        private long _overdueJobs;
        private long _newJobs;
        private string _totalJobsMessage;
        private string _highPriorityJobsMessage;
        private string _overdueJobsMessage;
        private string _newJobsMessage;
        private SearchResultsFilter _filter;
        private string _serverError;
        private string _portalError;
        private bool _retryAvailable;
        /// <summary>
        /// One-element collection holding the card shown in job-properties mode; the back command
        /// reads its IsJobDetailsPaneJob flag.
        /// </summary>
        private ObservableCollection<JobCardViewModel> _specificJobCard;

        /// <summary>
        /// Builds a card from one search-result row (field name to value), the query's Q clause and
        /// the current user. The internal setter lets callers replace how cards are built;
        /// RetrieveJobs calls it once per returned row.
        /// </summary>
        internal Func<Dictionary<string, dynamic>, string, User, JobCardViewModel> CardFactory { get; set; } = (x, q, u) => new JobCardViewModel(x, q, u);

        /// <summary>
        /// Writable backing list for JobCards; every shown change to it is made while holding
        /// _jobCardsLock.
        /// </summary>
        private ObservableCollection<JobCardViewModel> JobCardsRW { get; } = new ObservableCollection<JobCardViewModel>();

        public bool Reconnecting
        {
            get
            {
                return _reconnecting;
            }
            set
            {
                SetProperty(ref _reconnecting, value, () => Reconnecting);
            }
        }

        /// <summary>
        /// Shows the warning and error notifications; the field is internal, so another
        /// IProjectHelper can be assigned.
        /// </summary>
        internal IProjectHelper projectHelper = new ProjectHelper();

        /// <summary>
        /// Completed by LoadPaneData through TrySetResult, so the first full load completes
        /// InitializationComplete and later loads do nothing to it. If no load ever runs, the task
        /// stays pending.
        /// </summary>
        private TaskCompletionSource _initializedTCS = new TaskCompletionSource();

        public Task InitializationComplete { get { return _initializedTCS.Task; } }

        #endregion Private Variables

        #region Constructors

        public WorkflowPaneViewModel()
        {
            ItemSelectVM = new WorkflowItemSelectViewModel();

            JobCards = new ReadOnlyObservableCollection<JobCardViewModel>(JobCardsRW);
            // Lets WPF read JobCards and take its change notifications from non-UI threads,
            // provided each writer holds _jobCardsLock, which RetrieveJobs and DismissCard do.
            BindingOperations.EnableCollectionSynchronization(JobCards, _jobCardsLock);

            WorkflowPaneMode = PaneMode.Normal;
            // Starts with a view over an empty list so bindings and FilterJobTemplates have a
            // non-null view before RetrieveJobTemplates replaces it.
            JobTemplatesView = CollectionViewSource.GetDefaultView(new List<JobTemplateViewModel>());
            Tabs = new ObservableCollection<WorkflowPanePanel>();
            SavedSearches = new ObservableCollection<SavedSearch>();
            // The parameter is one entry of SortFieldOptions: either a field entry or one of the
            // two directional entries. Whichever is picked is filled in with the other half taken
            // from the currently checked entry of the opposite group, so it carries both a field
            // name and an order before it is saved as the tab's only sort field.
            SortCommand = new RelayCommand((object parameter) =>
            {
                var sortField = (SortField) parameter;

                if (sortField.IsDirectionalOption)
                {
                    // A direction was picked, so take the field of the checked field entry, or an
                    // empty name when none is checked. This overwrites the FieldName of the shared
                    // directional entry, which was created holding the text of its sort order.
                    var fieldName = _sortFieldOptions.Where(x => x != null && x.IsChecked && !x.IsDirectionalOption)
                        .FirstOrDefault()?.FieldName;
                    sortField.FieldName = fieldName ?? string.Empty;

                    IsDescendingSortOrder = sortField.SortOrder == SortOrder.Desc;
                }
                else
                {
                    // A field was picked, so take the order of the checked direction entry,
                    // defaulting to ascending when neither is checked.
                    var sortOrder = _sortFieldOptions.Where(x => x != null && x.IsChecked && x.IsDirectionalOption)
                        .FirstOrDefault()?.SortOrder;
                    sortField.SortOrder = sortOrder ?? SortOrder.Asc;

                    // Relabels the direction entries for the new field, for example dueDate gives
                    // the Soonest and Latest labels.
                    ResetSortFieldNames(sortField.FieldName);
                }

                // A fresh SortField copies only the name and order, so later changes to the menu
                // entry do not alter the saved search's sort list.
                SelectedTab.SavedSearch.SortFields = new List<SortField>()
                {
                    new SortField() {FieldName = sortField.FieldName, SortOrder = sortField.SortOrder}
                };
                // Radio behaviour per group: the picked entry is checked and other entries of the
                // same group are unchecked, while the other group and the null separator are left
                // alone.
                foreach (var opt in SortFieldOptions)
                {
                    if (opt != null && opt == sortField)
                    {
                        opt.IsChecked = true;

                    }
                    else if (opt != null && opt != sortField && opt.IsDirectionalOption == sortField.IsDirectionalOption)
                    {
                        opt.IsChecked = false;
                    }
                }

                // Not awaited, so the command returns while counts and jobs reload on a background
                // task.
                RetrieveInformation();
            }, () => true);

            RetryCommand = new RelayCommand(RetryConnection, () => true);
            // IsQueryLoading is cleared in finally, so the loading indicator goes off even when
            // the query throws.
            RefreshQueryCommand = new RelayCommand(async () =>
            {
                try
                {
                    IsQueryLoading = true;
                    await RunQuery();
                }
                finally
                {
                    IsQueryLoading = false;
                }
            }, () => true);

            // Paging: JobCards.Count is the start offset, so with 25 cards shown the next request
            // starts at 25, and RetrieveJobs appends rather than replaces because start is not
            // zero.
            FetchMoreJobsCommand = new RelayCommand(async () =>
            {
                await WorkflowBackgroundTask.Run(() =>
                {
                    try
                    {
                        var user = WorkflowClientModule.ConfigurationManager.GetCurrentUser();

                        // Without a signed-in user there is nothing to page.
                        if (user == null)
                        {
                            return;
                        }

                        if (_moreJobs )
                        {
                            RetrieveJobs(user, JobCards.Count);
                        }
                    }
                    catch (SchemaUpgradeRequiredException ex)
                    {
                        Logger.Log(() => $"Workflow Item upgrade required for item {WorkflowClientModule.ItemId}: {ex.ToString()}", TraceMessageKind.Error);

                        HandleUpgradeError();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(() => "Error initializing pane: " + ex.ToString(), TraceMessageKind.Information);

                        HandleServerError();
                    }
                });
            }, () => true);
            // Only executable when CanCreateJobs is true, which RetrieveInformation sets from the
            // user's jobCreate privilege. The mode switches first so the create panel shows while
            // templates load from the cache (no forced reload).
            CreateJobsCommand = new RelayCommand(async () =>
            {
                WorkflowPaneMode = PaneMode.Create;

                await RetrieveJobTemplates();
            }, () => CanCreateJobs);
            // From job properties it offers to keep unsaved comments or notes: Yes submits the
            // comment and saves the notes, No drops them, and either way the pane returns to
            // Normal. From help-link mode it goes back to job properties when the shown card is
            // still flagged as the details job, and to Normal otherwise.
            CreateJobsBackCommand = new RelayCommand(() =>
            {
                if (WorkflowPaneMode == PaneMode.JobProperties)
                {
                    if (jobDetailsPanel.JobCommentsTabViewModel?.IsCommentTabDirty == true ||
                        jobDetailsPanel.JobNotesTabViewModel?.IsNotesTabDirty == true)
                    {
                        MessageBoxResult dialogResult = MessageBox.Show(
                                    Resources.UnsavedChangesWarning,
                                    Resources.UnsavedChanges,
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Warning);

                        if (dialogResult == MessageBoxResult.Yes)
                        {
                            if (jobDetailsPanel.JobCommentsTabViewModel?.IsCommentTabDirty == true)
                            {
                                this.JobDetailsPanel.JobCommentsTabViewModel.SubmitNewComment();
                            }

                            if (jobDetailsPanel.JobNotesTabViewModel?.IsNotesTabDirty == true)
                            {
                                this.JobDetailsPanel.JobNotesTabViewModel.SaveNotes();
                            }
                        }
                    }

                    // Clearing the flag means a later help link opened after this will return to
                    // Normal instead of the closed properties view.
                    SpecificJobCard.ForEach(c => c.IsJobDetailsPaneJob = false);
                }
                else if (WorkflowPaneMode == PaneMode.HelpLink && SpecificJobCard != null)
                {
                   // OpenJobProperties sets this flag and only this command clears it, so it tells
                   // whether the properties view was still open under the help link.
                   if(SpecificJobCard.Any(c => c.IsJobDetailsPaneJob))
                    {
                        WorkflowPaneMode = PaneMode.JobProperties; return;                     
                    }
                   
                }
                WorkflowPaneMode = PaneMode.Normal;
            }, () => true);
            // Forces a server reload of templates, unlike the create command.
            RefreshJobTemplatesCommand = new RelayCommand(async () => await RetrieveJobTemplates(true), () => true);
            // Errors from opening the portal picker are logged and shown in a dialog; server
            // exceptions supply their localized message, other exceptions their plain message.
            PortalSelectCommand = new RelayCommand(async () =>
            {
                try
                {
                    await ItemSelectVM.InitializePortalSelect();
                }
                catch (WorkflowManagerServerException ex)
                {
                    Logger.Log(() => "Failed to intialize Item Select Pane: " + ex.ToString(), TraceMessageKind.Error);
                    DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.LocalizedMessage);
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to intialize Item Select Pane: " + ex.ToString(), TraceMessageKind.Error);
                    DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.Message);
                }
            }, () => true);

            // Cleared last, so any RunQuery started during construction would not have retrieved
            // data.
            _constructing = false;
        }



        /// <summary>
        /// A reconnect is attempted only when ServerError holds text; with only a portal error the
        /// task is already true and the pane data reloads at once. If the reconnect returns false
        /// nothing reloads and the current errors stay shown.
        /// </summary>
        internal async Task RetryConnection()
        {
            var reconnectTask = Task.FromResult(true);
            if (!string.IsNullOrEmpty(ServerError))
            {
                // TryReconnect gives back a task itself, so Unwrap turns the nested task into the
                // Task<bool> awaited below.
                reconnectTask = WorkflowBackgroundTask.Run(() => WorkflowClientModule.TryReconnect()).Unwrap();
            }

            // The notification is shown before awaiting, so the user sees it while the reconnect
            // runs.
            projectHelper.ShowNotification(Resources.Retry, Resources.RetryConnectingMessage, "GenericWarning32");

            if (await reconnectTask)
            {
                await LoadPaneData();
            }
        }

        /// <summary>
        /// Item Select view that is always visible
        /// </summary>
        public IWorkflowItemSelectViewModel ItemSelectVM
        {
            get; set;
        }

        /// <summary>
        /// The view switches panels on this value; the error setters, the commands, connection
        /// events and ItemSelectVM's PaneModeChanged all write it.
        /// </summary>
        public PaneMode WorkflowPaneMode
        {
            get { return _workflowPaneMode; }
            set
            {
                SetProperty(ref _workflowPaneMode, value, () => WorkflowPaneMode);
            }
        }

        /// <summary>
        /// Also the can-execute condition of CreateJobsCommand.
        /// </summary>
        public bool CanCreateJobs
        {
            get { return _canCreateJobs; }
            set
            {
                SetProperty(ref _canCreateJobs, value, () => CanCreateJobs);
            }
        }

        public bool CanViewCreatePanel
        {
            get { return _canViewCreatePanel; }
            set
            {
                SetProperty(ref _canViewCreatePanel, value, () => CanViewCreatePanel);
            }
        }

        public ObservableCollection<WorkflowPanePanel> Tabs
        {
            get
            {
                return _tabs;
            }

            set
            {
                SetProperty(ref _tabs, value, () => Tabs);
            }
        }

        /// <summary>
        /// Changing tabs rebuilds the sort menu from the new tab's columns and resets the filter to
        /// all jobs. The SearchFilter setter always starts a query, even when the filter was
        /// already AllJobs, so every tab change runs a search.
        /// </summary>
        public WorkflowPanePanel SelectedTab
        {
            get
            {
                return _selectedTab;
            }
            set
            {
                SetProperty(ref _selectedTab, value, () => SelectedTab);
                // A null tab keeps the previous sort menu, but the filter reset below still runs a
                // query.
                if (_selectedTab != null)
                {
                    SortFieldOptions = SetSortOptions(_selectedTab.SavedSearch.DisplayNames,
                        _selectedTab.SavedSearch.Fields);
                }

                SearchFilter = SearchResultsFilter.AllJobs;
            }
        }

        public ObservableCollection<SavedSearch> SavedSearches
        {
            get
            {
                return _savedSearches;
            }
            set
            {
                SetProperty(ref _savedSearches, value, () => SavedSearches);
            }
        }

        /// <summary>
        /// Only the Shared tab follows this choice: the picked search becomes that tab's search,
        /// its sort menu is rebuilt and the filter reset re-runs the query. On other tab types the
        /// value is only stored.
        /// </summary>
        public SavedSearch SelectedSavedSearch
        {
            get
            {
                return _selectedSavedSearch;
            }
            set
            {
                SetProperty(ref _selectedSavedSearch, value, () => SelectedSavedSearch);
                // Assumes a tab is selected when a saved search is picked.
                if (SelectedTab.PanelType == SearchPanelType.Shared)
                {
                    SelectedTab.SavedSearch = _selectedSavedSearch;
                    if (SelectedTab != null)
                    {
                        SortFieldOptions = SetSortOptions(SelectedTab.SavedSearch.DisplayNames,
                            SelectedTab.SavedSearch.Fields);
                    }

                    SearchFilter = SearchResultsFilter.AllJobs;
                }
            }
        }

        public ObservableCollection<SortField> SortFieldOptions
        {
            get
            {
                return _sortFieldOptions;
            }
            set
            {
                SetProperty(ref _sortFieldOptions, value, () => SortFieldOptions);
            }
        }

        public bool IsDescendingSortOrder
        {
            get
            {
                return _isDescendingSortOrder;
            }
            set
            {
                SetProperty(ref _isDescendingSortOrder, value, () => IsDescendingSortOrder);
            }
        }

        public string JobSearchText
        {
            get
            {
                return _jobSearchText;
            }
            set
            {
                SetProperty(ref _jobSearchText, value, () => JobSearchText);
            }
        }

        public string JobTemplateSearchText
        {
            get
            {
                return _jobTemplateSearchText;
            }

            set
            {
                SetProperty(ref _jobTemplateSearchText, value, () => JobTemplateSearchText);
            }
        }

        /// <summary>
        /// Total number of jobs within selected layer filter
        /// </summary>
        public long TotalJobs
        {
            get { return _totalJobs; }

            set { SetProperty(ref _totalJobs, value, () => TotalJobs); }
        }

        /// <summary>
        /// Number of high priority jobs within selected layer filter
        /// </summary>
        public long HighPriorityJobs
        {
            get { return _highPriorityJobs; }

            set { SetProperty(ref _highPriorityJobs, value, () => HighPriorityJobs); }
        }

        /// <summary>
        /// Number of overdue jobs within selected layer filter
        /// </summary>
        public long OverdueJobs
        {
            get { return _overdueJobs; }

            set { SetProperty(ref _overdueJobs, value, () => OverdueJobs); }
        }

        /// <summary>
        /// Number of new jobs within selected layer filter
        /// </summary>
        public long NewJobs
        {
            get { return _newJobs; }

            set { SetProperty(ref _newJobs, value, () => NewJobs); }
        }

        /// <summary>
        /// Displays the number of total jobs for this project
        /// </summary>
        public string TotalJobsMessage
        {
            get { return _totalJobsMessage; }

            set { SetProperty(ref _totalJobsMessage, value, () => TotalJobsMessage); }
        }

        /// <summary>
        /// Displays the number of high priority jobs for this project
        /// </summary>
        public string HighPriorityJobsMessage
        {
            get { return _highPriorityJobsMessage; }

            set { SetProperty(ref _highPriorityJobsMessage, value, () => HighPriorityJobsMessage); }
        }

        /// <summary>
        /// Displays the number of overdue jobs for this project
        /// </summary>
        public string OverdueJobsMessage
        {
            get { return _overdueJobsMessage; }

            set { SetProperty(ref _overdueJobsMessage, value, () => OverdueJobsMessage); }
        }
        /// <summary>
        /// Displays the number of new jobs for this project
        /// </summary>
        public string NewJobsMessage
        {
            get { return _newJobsMessage; }

            set { SetProperty(ref _newJobsMessage, value, () => NewJobsMessage); }
        }

        /// <summary>
        /// Sets the filter clause for the current search
        /// </summary>
        public SearchResultsFilter SearchFilter
        {
            // Each assignment starts RunQuery without awaiting it, whether or not the value
            // changed, so the setter returns before the search finishes. SelectTabWithoutQuery
            // writes the backing field directly to avoid this.
            get { return _filter; }

            set
            {
                SetProperty(ref _filter, value, () => SearchFilter);
                RunQuery();
            }
        }

        /// <summary>
        /// Error message shown when unable to initialize the workflow service
        /// </summary>
        public string ServerError
        {
            get
            {
                return _serverError;
            }

            // The mode is derived from both errors: any error text gives Error, otherwise Normal
            // when ItemSelectVM is connected and Configure when it is not. For example, clearing
            // ServerError while PortalError still holds text keeps the pane in Error. Error is
            // re-notified because it depends on both properties.
            set
            {
                SetProperty(ref _serverError, value, () => ServerError);
                bool hasError = !string.IsNullOrEmpty(ServerError) || !string.IsNullOrEmpty(PortalError);
                WorkflowPaneMode = hasError ? PaneMode.Error : ItemSelectVM.IsConnected ? PaneMode.Normal : PaneMode.Configure;
                ItemSelectVM.HasError = hasError;
                NotifyPropertyChanged(() => Error);
            }
        }

        /// <summary>
        /// Error message shown when unable to initialize the portal
        /// </summary>
        public string PortalError
        {
            get
            {
                return _portalError;
            }

            // Uses the same derivation as ServerError, so either setter leaves the pane in Error
            // while the other error still holds text.
            set
            {
                SetProperty(ref _portalError, value, () => PortalError);
                bool hasError = !string.IsNullOrEmpty(ServerError) || !string.IsNullOrEmpty(PortalError);
                WorkflowPaneMode = hasError ? PaneMode.Error : ItemSelectVM.IsConnected ? PaneMode.Normal : PaneMode.Configure;
                ItemSelectVM.HasError = hasError;
                NotifyPropertyChanged(() => Error);
            }
        }

        /// <summary>
        /// Get returns the current Error - either the PortalError or ServerError
        /// </summary>
        public string Error
        {
            get
            {
                // A portal error takes precedence; ServerError shows only when PortalError is null
                // or empty.
                return !string.IsNullOrEmpty(PortalError) ? PortalError : ServerError;
            }
        }

        /// <summary>
        /// Enables the Retry button on the Error mode to be clicked
        /// </summary>
        public bool RetryAvailable
        {
            get
            {
                return _retryAvailable;
            }

            set
            {
                SetProperty(ref _retryAvailable, value, () => RetryAvailable);
            }
        }

        /// <summary>
        /// The jobs returned after running a job search query
        /// </summary>
        public ReadOnlyObservableCollection<JobCardViewModel> JobCards
        {
            get; private set;
        }

        public ObservableCollection<JobCardViewModel> SpecificJobCard
        {
            get
            {
                return _specificJobCard;
            }
            set
            {
                SetProperty(ref _specificJobCard, value, () => SpecificJobCard);
            }
        }

        /// <summary>
        /// Whether the job templates are currently being updated
        /// </summary>
        internal bool IsUpdatingTemplates
        {
            // CreateJob returns null while this is true; it is set around rebuilding and filtering
            // the templates view.
            private get; set;
        }

        private int _selectedJobTemplateIndex;

        /// <summary>
        /// Index of the selected job template
        /// </summary>
        public int SelectedJobTemplateIndex
        {
            get
            {
                return _selectedJobTemplateIndex;
            }
            set
            {
                // -1 means no template is selected; each rebuild or filter of the templates view
                // resets it to -1.
                SetProperty(ref _selectedJobTemplateIndex, value, () => SelectedJobTemplateIndex);
            }
        }

        private ICollectionView _jobTemplatesView;

        /// <summary>
        /// The filtered collection of template views
        /// </summary>
        public ICollectionView JobTemplatesView
        {
            get
            {
                return _jobTemplatesView;
            }

            set
            {
                SetProperty(ref _jobTemplatesView, value, () => JobTemplatesView);
            }
        }

        private JobDetailsPanelViewModel jobDetailsPanel;

        public JobDetailsPanelViewModel JobDetailsPanel
        {
            get
            {
                return jobDetailsPanel;
            }

            set
            {
                SetProperty(ref jobDetailsPanel, value, () => this.JobDetailsPanel);
            }
        }

        private bool _isQueryLoading;
        public bool IsQueryLoading
        {
            get
            {
                return _isQueryLoading;
            }

            set
            {
                SetProperty(ref _isQueryLoading, value, () => IsQueryLoading);
            }
        }

        #endregion Constructors

        #region Commands

        /// <summary>
        /// Sorts the jobs based on the passed in sort field
        /// </summary>
        public RelayCommand SortCommand { get; set; }

        /// <summary>
        /// Retries connecting to the Workflow Manager server if having trouble
        /// </summary>
        public RelayCommand RetryCommand { get; set; }

        /// <summary>
        /// Fetches more jobs when user clicks on item change
        /// </summary>
        public RelayCommand FetchMoreJobsCommand { get; set; }

        /// <summary>
        /// On click button for opening the job creation view
        /// </summary>
        public RelayCommand CreateJobsCommand { get; set; }

        /// <summary>
        /// On click back button for the job creation view
        /// </summary>
        public RelayCommand CreateJobsBackCommand { get; set; }

        /// <summary>
        /// Refreshes the list of available job templates
        /// </summary>
        public RelayCommand RefreshJobTemplatesCommand { get; set; }

        public RelayCommand DismissCommand { get; set; }

        public RelayCommand PortalSelectCommand { get; set; }

        public RelayCommand RefreshQueryCommand { get; set; }

        #endregion Commands

        #region Initialization

        /// <summary>
        /// The pane shows Loading until connection and data work finish. With no open project it
        /// waits for the project-opened event instead; in test mode it subscribes to nothing.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            WorkflowPaneMode = PaneMode.Loading;

            if (Project.Current != null)
            {
                await InitializeAsyncInternal();
            }
            else if (!FrameworkApplication.TestMode)
            {
                ProjectOpenedAsyncEvent.Subscribe(OnProjectOpenedAsync, false);
            }
        }

        /// <summary>
        /// Connects without awaiting the data load. The handler unsubscribes in finally, so it runs
        /// for one project opening whether or not the connection succeeds, and failures are only
        /// logged.
        /// </summary>
        private async Task OnProjectOpenedAsync(ProjectEventArgs arg)
        {
            try
            {
                await InitializeAsyncInternal(true);
            }
            catch
            {
                Logger.Log(() => "Failed to initialize connection on project opening", TraceMessageKind.Error);
            }
            finally
            {
                ProjectOpenedAsyncEvent.Unsubscribe(OnProjectOpenedAsync);
            }
        }

        /// <summary>
        /// Detaches each handler that InitializeAsyncInternal attaches, matching its subscriptions
        /// one for one.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            WorkflowConnectionChangedEvent.Unsubscribe(WorkflowModule_ConnectionChanged);
            JobStateMessageEvent.Unsubscribe(OnJobStateMessage);
            WorkflowClientModule.PortalAvailabilityChanged -= WorkflowModule_PortalAvailabilityChanged;
            ItemSelectVM.PaneModeChanged -= ItemSelectVM_PaneModeChanged;
            PortalAvailableStateEvent.Unsubscribe(OnPortalStateChange);
            AGOLSignOnEvent.Unsubscribe(OnAGOLSignOn);

            return base.UninitializeAsync();
        }

        #endregion Initialization

        #region Event Handlers

        /// <summary>
        /// On sign-in the pane loads its data, then picks Error when an error was recorded,
        /// Configure when the current user differs from the last signed-in user, and Normal
        /// otherwise. On sign-out the PortalError setter moves the pane into Error mode.
        /// </summary>
        private async Task WorkflowModule_ConnectionChanged(WorkflowConnectionChangedEventArgs e)
        {
            if (e.IsSignedIn)
            {
                WorkflowPaneMode = PaneMode.Loading;
                ItemSelectVM.IsConnected = true;

                await LoadPaneData();

                WorkflowPaneMode = !string.IsNullOrEmpty(Error) ? PaneMode.Error : HasUserChangedFromLastSignIn() ? PaneMode.Configure : PaneMode.Normal;
            }
            else
            {
                PortalError = Resources.PortalNotAvailable;
                ItemSelectVM.IsConnected = false;
            }
        }

        private void OnJobStateMessage(System.EventArgs obj)
        {

        }

        /// <summary>
        /// A selected portal URL without a trailing slash gets one appended before comparing, so it
        /// can equal the event's portal URL. Sign-on events for other portals are ignored; a
        /// sign-on for this portal clears PortalError and reinitializes when a project is open, and
        /// a sign-off sets PortalError.
        /// </summary>
        private async void OnAGOLSignOn(AGOLSignOnEventArgs obj)
        {
            var portalUrl = ItemSelectVM?.SelectedPortal;
            if (portalUrl != null && !portalUrl.EndsWith("/"))
            {
                portalUrl += '/';
            }

            if (obj != null && obj.PortalURL == portalUrl)
            {
                if (obj.IsSignedOn)
                {
                    PortalError = null;

                    if (Project.Current != null)
                    {
                        await InitializeAsyncInternal();
                    }
                }
                else
                {
                    PortalError = Resources.PortalNotAvailable;
                }
            }
        }

        /// <summary>
        /// Hands the framework's portal availability to the workflow module.
        /// </summary>
        private void OnPortalStateChange(PortalAvailableStateEventArgs obj)
        {
            WorkflowClientModule.SetPortalAvailability(obj.Available);
        }

        /// <summary>
        /// When the portal returns and a portal error is recorded, the field is cleared directly
        /// (no mode change yet) and data reloads without being awaited; RetrieveInformation later
        /// clears PortalError through its setter. When the portal goes away, Retry is disabled and
        /// re-enabled one minute later by a continuation off the UI thread.
        /// </summary>
        private void WorkflowModule_PortalAvailabilityChanged(object sender, PortalAvailabilityChangedEventArgs e)
        {
            if (e.IsAvailable && !string.IsNullOrEmpty(_portalError))
            {
                _portalError = null;
                LoadPaneData();
            }
            else if (!e.IsAvailable)
            {
                RetryAvailable = false;
                Task.Delay(TimeSpan.FromMinutes(1)).ContinueWith((t) => RetryAvailable = true);

                PortalError = Resources.PortalNotAvailable;
            }
        }

        #endregion Event Handlers

        #region Helper Methods

        /// <summary>
        /// The details panel is fully initialized before the mode switches, so the view never shows
        /// an uninitialized panel. The card's flag tells CreateJobsBackCommand to return here from
        /// a help link.
        /// </summary>
        public async Task OpenJobProperties(JobCardViewModel selectedJobForPropertiesView)
        {
            SpecificJobCard = new ObservableCollection<JobCardViewModel> { selectedJobForPropertiesView };
            this.JobDetailsPanel = new JobDetailsPanelViewModel(selectedJobForPropertiesView);
            await this.JobDetailsPanel.InitializeAsync();
            WorkflowPaneMode = PaneMode.JobProperties;
            selectedJobForPropertiesView.IsJobDetailsPaneJob = true;
        }

        private HelpLinkPanelViewModel helpLinkPanel;
        public HelpLinkPanelViewModel HelpLinkPanel
        {
            get
            {
                return helpLinkPanel;
            }

            set
            {
                SetProperty(ref helpLinkPanel, value, () => this.HelpLinkPanel);
            }
        }

        /// <summary>
        /// The job must be among the currently loaded cards, and the link must parse as an absolute
        /// URI; a relative link such as "docs/step" fails the check and shows the invalid-URL
        /// warning without changing mode.
        /// </summary>
        public void OpenHelpLinkPaneMode(string jobId, string helpLink)
        {
            JobCardViewModel job = JobCards.FirstOrDefault(card => card.Id == jobId);
            if (job != null)
            {
                var isLinkValid = Uri.TryCreate(helpLink, UriKind.Absolute, out var uriResult);
                if (isLinkValid)
                {
                    this.HelpLinkPanel = new HelpLinkPanelViewModel(job.Name, helpLink);
                    WorkflowPaneMode = PaneMode.HelpLink;
                }
                else
                {
                    projectHelper.ShowNotification(Resources.Warning, Resources.InvalidUrlForStepLink, "GenericWarning32");
                }
            }
            else
            {
                projectHelper.ShowNotification(Resources.Warning, Resources.UnableToOpenStepHelpLink, "GenericWarning32");
            }
        }

        /// <summary>
        /// True only when a current user is known and their name differs from the last signed-on
        /// name; a missing user or any exception gives false.
        /// </summary>
        private bool HasUserChangedFromLastSignIn()
        {
            try
            {
                var currentJobUsername = WorkflowClientModule.ConfigurationManager.GetCurrentUser()?.Username;
                var lastUsername = WorkflowClientModule.GetLastUserSignedOnUsername();

                return currentJobUsername != null && currentJobUsername != lastUsername;
            }
            catch ( Exception ) { }

            return false;
        }

        /// <summary>
        /// Each Handle method sets error text through the setter, which switches the pane to Error
        /// mode, and sets whether Retry is enabled; the upgrade error is the one that disables
        /// retry.
        /// </summary>
        public void HandleMissingPermissionsError()
        {
            this.ServerError = Resources.UnableToAccessLayers;
            this.RetryAvailable = true;
        }

        public void HandleServerError(bool enableRetry = true)
        {
            this.ServerError = Resources.PortalNotAvailable;
            this.RetryAvailable = enableRetry;
        }
        public void HandleUpgradeError()
        {
            this.ServerError = Resources.WorkflowItemUpgradeMessage;
            this.RetryAvailable = false;
        }

        public void HandlePortalError()
        {
            this.PortalError = Resources.PortalNotAvailable;
            this.RetryAvailable = true;
        }

        public void HandleStepExecutionMode(string id)
        {
           _ = (this.JobCards.Where(x => x.Id == id).FirstOrDefault()).SelectedStep.ExecutionMode = StepExecutionMode.None;
        }


        /// <summary>
        /// The search box shows the tab's query only for a valid custom search; in every other case
        /// it is cleared. Retrieval is skipped while the constructor is still running.
        /// </summary>
        internal async Task RunQuery(bool autoExecuteOnStart = false, string autoExecutedJobId = "", string autoExectuedStepId = null)
        {
            if (SelectedTab != null && SelectedTab.IsValidSavedSearch() && SelectedTab.IsCustomSearch)
            {
                JobSearchText = SelectedTab.GetQuery;
            }
            else
            {
                JobSearchText = null;
            }
    
            if (!_constructing)
            {             
                await RetrieveInformation(autoExecuteOnStart, autoExecutedJobId, autoExectuedStepId);
            }
        }

        /// <summary>
        /// Puts the query into the Custom tab with due date, template and current step columns,
        /// then selects that tab through SelectTabWithoutQuery so the setter does not start a
        /// second search. If no Custom tab exists, the selected tab becomes null, counts drop to
        /// zero and the job list is cleared.
        /// </summary>
        internal async Task RunQuery(string query, bool autoExecuteOnStart = false, string autoExecutedJobId = "", string autoExecutedStepId = null)
        {
            var customSearchTab = Tabs.Where(x => x.PanelType == SearchPanelType.Custom).FirstOrDefault();
            if (customSearchTab != null)
            {            
                customSearchTab.SavedSearch = new SavedSearch(Resources.Custom, query, SavedSearchItemType.Search)
                {
                    Fields = new List<string>() { "dueDate", "jobTemplateName", "currentStep" },
                    DisplayNames = new List<string>() { Resources.DueLabel, Resources.TypeLabel, Resources.StepLabel }
                };
            }
            else
            {
                Logger.Log(() => { return "Unable to find Custom search tab"; }, TraceMessageKind.Information);
            }

            IsQueryLoading = true;
         
            // Call property setter without query search, since after selection a query should already be running with the SearchFilter
            SelectTabWithoutQuery(customSearchTab);

            try
            {
                await RunQuery(autoExecuteOnStart, autoExecutedJobId, autoExecutedStepId);
            }
            finally
            {
                IsQueryLoading = false;
            }
        }

        /// <summary>
        /// The query is started but not awaited, so the returned mode is the one in effect before
        /// the query finishes.
        /// </summary>
        internal PaneMode RefreshPaneAfterPortalConnection()
        {
            RunQuery();
            return WorkflowPaneMode;
        }

        /// <summary>
        /// The job id must belong to a loaded card; First throws otherwise. The card is disposed
        /// before removal, and a pane in job-properties mode returns to Normal.
        /// </summary>
        internal void DismissCard(string jobId)
        {
            lock (_jobCardsLock)
            {
                var vm = JobCardsRW.First(x => x.Id == jobId);
                vm.Dispose();

                JobCardsRW.Remove(vm);
                if (WorkflowPaneMode == PaneMode.JobProperties)
                {
                    WorkflowPaneMode = PaneMode.Normal;
                }
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls (project opening, portal
        /// sign-on) leave one subscription per event. When called for project opening, the
        /// connection runs unawaited with exceptions ignored and no pane data is loaded here.
        /// </summary>
        internal async Task InitializeAsyncInternal(bool isProjectConnect = false)
        {
            WorkflowConnectionChangedEvent.Unsubscribe(WorkflowModule_ConnectionChanged);
            WorkflowConnectionChangedEvent.Subscribe(WorkflowModule_ConnectionChanged, false);
            WorkflowClientModule.PortalAvailabilityChanged -= WorkflowModule_PortalAvailabilityChanged;
            WorkflowClientModule.PortalAvailabilityChanged += WorkflowModule_PortalAvailabilityChanged;

            await WorkflowBackgroundTask.Run(() =>
            {
                JobStateMessageEvent.Unsubscribe(OnJobStateMessage);
                return JobStateMessageEvent.Subscribe(OnJobStateMessage, false);
            });

            ItemSelectVM.PaneModeChanged -= ItemSelectVM_PaneModeChanged;
            ItemSelectVM.PaneModeChanged += ItemSelectVM_PaneModeChanged;

            if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
            {
                PortalAvailableStateEvent.Unsubscribe(OnPortalStateChange);
                PortalAvailableStateEvent.Subscribe(OnPortalStateChange, false);
                AGOLSignOnEvent.Unsubscribe(OnAGOLSignOn);
                AGOLSignOnEvent.Subscribe(OnAGOLSignOn, false);
            }

            if (!isProjectConnect)
            {
                // Data loads only after a successful connection; on failure ConnectAsync has
                // already recorded the error.
                if (await ConnectAsync())
                {
                    Logger.Log(() => "Connected, so initializing pane", TraceMessageKind.Information);
                    await LoadPaneData();
                }

                Logger.Log(() => "Done initialization", TraceMessageKind.Information);
            }
            else
            {
                // fire and forget
                ConnectAsync().IgnoreExceptionsAsync();
            }
        }

        private void ItemSelectVM_PaneModeChanged(object sender, PaneModeChangedEventArgs e)
        {
            WorkflowPaneMode = e.PaneMode;
        }

        /// <summary>
        /// Returns true when already connected or when the project's stored connection activates.
        /// With no stored connection info it returns false after preparing the portal picker,
        /// leaving the pane for the user to choose a connection. Each failure type is turned into
        /// its own error text and false.
        /// </summary>
        private async Task<bool> ConnectAsync()
        {
            // Captured before activation so an upgrade failure raised by ActivateConnection can
            // still be logged with the item id.
            string itemId = null;
            try
            {
                if (WorkflowClientModule.IsConnected)
                {
                    WorkflowPaneMode = PaneMode.Normal;
                    ItemSelectVM.IsConnected = true;
                    return true;
                }

                var connInfo = await WorkflowClientModule.GetProjectConnectionInfo();

                // The second argument is true only when the project already holds connection info.
                await ItemSelectVM.InitializePortalSelect(connInfo, connInfo != null);

                if (connInfo != null)
                {
                    itemId = connInfo.ItemId;

                    await WorkflowClientModule.ActivateConnection(connInfo, false);

                    WorkflowPaneMode = PaneMode.Normal;
                    ItemSelectVM.IsConnected = true;
                    return true;
                }
                return false;
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);
                HandleServerError();
                return false;
            }
            catch (WorkflowLayerAccessException)
            {
                HandleMissingPermissionsError();
                return false;
            }
            catch (SchemaUpgradeRequiredException ex)
            {
                if (itemId != null)
                {
                    Logger.Log(() => $"Workflow Item upgrade required for item {itemId}: {ex.ToString()}", TraceMessageKind.Error);
                }
                else
                {
                    Logger.Log(() => $"Workflow Item upgrade required: {ex.ToString()}", TraceMessageKind.Error);
                }

                HandleUpgradeError();
                return false;
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);
                ServerError = Resources.ErrorConnecting + ex.Message;

                return false;
            }
        }

        /// <summary>
        /// Calls internal functions to retrieve available tabs, counts, and the jobs
        /// </summary>
        private Task RetrieveInformation(bool autoExecuteOnStart = false, string autoExecutedJobId = null, string autoExectuedStepId = null) => WorkflowBackgroundTask.Run(() =>
        {
            try
            {
                var user = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
                // Both privileges are set before the null check, so a missing user leaves both
                // false.
                CanCreateJobs = user?.HasPrivilege("jobCreate") ?? false;
                CanViewCreatePanel = user?.HasPrivilege("viewCreatePanel") ?? false;

                if (user == null)
                {
                    return;
                }

                // Both errors are cleared first, so the pane leaves Error mode before the counts
                // and jobs are fetched, and a failure in RetrieveCounts or RetrieveJobs sets a
                // fresh error.
                PortalError = null;
                ServerError = null;

                // Counts run before jobs, both synchronously inside this background task, and both
                // read the same selected tab.
                RetrieveCounts(user);

                RetrieveJobs(user, autoExecuteOnStart: autoExecuteOnStart, autoExecutedJobId: autoExecutedJobId, autoExecutedStepId: autoExectuedStepId);
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);

                HandleServerError();
            }
            catch (SchemaUpgradeRequiredException ex)
            {
                Logger.Log(() => $"Workflow Item upgrade required for item {WorkflowClientModule.ItemId}: {ex.ToString()}", TraceMessageKind.Error);

                HandleUpgradeError();
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error initializing pane: " + ex.ToString(), TraceMessageKind.Information);

                ServerError = ex.Message;
            }
        });

        /// <summary>
        /// Replaces the saved-search collection and rebuilds the tabs from it; failures become pane
        /// errors rather than exceptions.
        /// </summary>
        private async Task RetrieveSavedSearches()
        {
            try
            {
                var searches = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.JobsManagerInternal.GetSavedSearches());

                SavedSearches = new ObservableCollection<SavedSearch>(searches);

                ResetTabs();
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);

                HandleServerError();
            }
            catch (SchemaUpgradeRequiredException ex)
            {
                Logger.Log(() => $"Workflow Item upgrade required for item {WorkflowClientModule.ItemId}: {ex.ToString()}", TraceMessageKind.Error);

                HandleUpgradeError();
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error initializing pane: " + ex.ToString(), TraceMessageKind.Information);

                ServerError = ex.Message;
            }
        }

        /// <summary>
        /// Order matters: saved searches must be loaded so ResetTabs can choose a tab before
        /// RetrieveInformation queries it. Each step handles its own errors, so initialization is
        /// signalled even when a step recorded an error.
        /// </summary>
        private async Task LoadPaneData()
        {
            await RetrieveJobTemplates(true);
            await RetrieveSavedSearches();
            await RetrieveInformation();
            _initializedTCS.TrySetResult();
        }

        /// <summary>
        /// Instantiates the available saved search tabs
        /// </summary>
        private void ResetTabs()
        {
            // Tab layout by number of saved searches: 0 gives only Custom; 1 gives that search
            // plus Custom; 2 gives both plus Custom; 3 or more give the first two, a Shared tab
            // (chosen through SelectedSavedSearch) and Custom. For example, five searches produce
            // four tabs. Custom is added in each case, so Tabs[0] exists when the first tab is
            // selected.
            ThreadUtilities.ExecuteOnUI(() =>
             {
                 Tabs.Clear();

                 switch (SavedSearches.Count)
                 {
                     case 1:
                         Tabs.Add(new WorkflowPanePanel(SavedSearches[0], SearchPanelType.Selected));
                         break;
                     case 2:
                         Tabs.Add(new WorkflowPanePanel(SavedSearches[0], SearchPanelType.Selected));
                         Tabs.Add(new WorkflowPanePanel(SavedSearches[1], SearchPanelType.Selected));
                         break;
                     case 0:
                         break;
                     default:
                         Tabs.Add(new WorkflowPanePanel(SavedSearches[0], SearchPanelType.Selected));
                         Tabs.Add(new WorkflowPanePanel(SavedSearches[1], SearchPanelType.Selected));

                         var sharedSearch = new WorkflowPanePanel(new SavedSearch(Resources.Shared, null, SavedSearchItemType.Search),
                             SearchPanelType.Shared);
                         Tabs.Add(sharedSearch);
                         break;
                 }

                 var customSearch = new WorkflowPanePanel(new SavedSearch(Resources.Custom, null, SavedSearchItemType.Search),
                   SearchPanelType.Custom);
                 Tabs.Add(customSearch);

                 // Call property setter without query search, since after selection a query should already be running with the SearchFilter
                 SelectTabWithoutQuery(Tabs[0]);
             });
        }

        /// <summary>
        /// Calls the selected tab setter, but passes in false for query search, since the query is about to be called manually.
        /// </summary>
        /// <param name="newSelectedTab"></param>
        private void SelectTabWithoutQuery(WorkflowPanePanel newSelectedTab)
        {
            // The backing fields are written directly because the SelectedTab and SearchFilter
            // setters would start a query. _selectedTab is assigned first because SetSortOptions
            // reads SelectedTab; the notifications afterwards update the view.
            _selectedTab = newSelectedTab;
            if (_selectedTab != null)
            {
                _sortFieldOptions = SetSortOptions(_selectedTab.SavedSearch.DisplayNames,
                    _selectedTab.SavedSearch.Fields);
            }

            _filter = SearchResultsFilter.AllJobs;

            NotifyPropertyChanged(() => SelectedTab);
            NotifyPropertyChanged(() => SortFieldOptions);
            NotifyPropertyChanged(() => SearchFilter);
        }

        /// <summary>
        /// Performs the query to retrieve the filtered list of jobs
        /// </summary>
        private void RetrieveJobs(User user, int start = 0, bool autoExecuteOnStart = false,
            string autoExecutedJobId = null, string autoExecutedStepId = null)
        {
            // Clear the last message of each job card
            JobCards.ForEach(x => x.LastMessage = null);

            // With no usable tab the list is emptied: notifications are unsubscribed and old cards
            // disposed under the lock.
            if (SelectedTab == null || !SelectedTab.IsValidSavedSearch())
            {
                lock (_jobCardsLock)
                {
                    WorkflowClientModule.NotificationManagerInternal.UnsubscribeFromAllJobs();
                    JobCards.ForEach(x => x.Dispose());
                    JobCardsRW.Clear();
                }
                return;
            }

            string customSearchQuery = null;
            string searchQuery = null;
            var currentQuery = SelectedTab.GetQuery;

            // A structured query goes into Q, where GetFilterClause can join the filter clause to
            // it; plain text goes into Search, and then the filter clause alone becomes Q.
            if (SearchQuery.IsQuerySearch(currentQuery))
            {
                customSearchQuery = currentQuery;
            }
            else
            {
                searchQuery = currentQuery;
            }

            // Construct the query
            var query = new SearchQuery
            {
                Q = GetFilterClause(customSearchQuery),
                Search = searchQuery,
                Fields = new List<string>(new[] { "jobId", "jobName", "priority", "assignedTo", "assignedType", "dueDate", "currentStep", "currentStepId" }),
                SortFields = SelectedTab.SavedSearch.SortFields,
                // show 25 jobs
                Num = 25,
                Start = start
            };

            SearchResult searchResult = null;

            try
            {
                // Connection and upgrade failures record pane errors; other failures are only
                // logged. In each failure case searchResult stays null and the placeholder below
                // is used.
                searchResult = WorkflowClientModule.JobsManagerInternal.SearchJobs(query);
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);
                HandleServerError();
            }
            catch (SchemaUpgradeRequiredException ex)
            {
                Logger.Log(() => $"Workflow Item upgrade required for item {WorkflowClientModule.ItemId}: {ex.ToString()}", TraceMessageKind.Error);

                HandleUpgradeError();
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to generate correct Search Results: " + ex.ToString(), TraceMessageKind.Warning);

            }

            if (searchResult == null)
            {
                // An empty placeholder with NextStart -1 stops paging, and when start is 0 the old
                // cards are still cleared below.
                searchResult = new SearchResult
                {
                    Q = query.Q,
                    Fields = query.Fields.Select(f => new SearchResultField() { Name = f }).ToList(),
                    Results = null,
                    Start = query.Start,
                    Num = query.Num,
                    NextStart = -1
                };
            }
            _moreJobs = searchResult.NextStart != -1;

            // Construct models for each returned job
            User currentUser = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
            lock (_jobCardsLock)
            {
                // A start of 0 replaces the list, disposing old cards and dropping their
                // notification subscriptions; any other start appends a page.
                if (start == 0)
                {
                    WorkflowClientModule.NotificationManagerInternal.UnsubscribeFromAllJobs();
                    JobCards.ForEach(x => x.Dispose());
                    JobCardsRW.Clear();
                }

                searchResult.Results?.ForEach(r =>
                {
                    var card = CardFactory(r, query.Q, currentUser);
                    // Auto-execution is marked only on the card whose id matches the created job,
                    // even when other jobs share its name.
                    if (autoExecuteOnStart && autoExecutedJobId != null && card.Id == autoExecutedJobId)
                    {
                        card.AutoExecuteOnStart = autoExecuteOnStart;
                        card.AutoExecuteStepId = autoExecutedStepId;
                    }
                    JobCardsRW.Add(card);
                });
                // Tile fields are rebuilt for every card, earlier pages included, and the
                // subscription covers every displayed job id, not only the new page.
                SetJobTileDisplayFields();
                var jobIds = JobCards.Select(vm => vm.Id);
                WorkflowClientModule.NotificationManagerInternal.SubscribeToJobs(jobIds.ToList());
            }
        }

        /// <summary>
        /// Sets the fields that are shown on the job tile based on the saved search
        ///
        /// jobId, jobName, jobTemplateName, jobTemplateTabState, tabState, assignedTo, assignedType, createdDate, dueDate, completedDate, geometry, currentStep, currentStepId
        /// </summary>
        public void SetJobTileDisplayFields()
        {
            foreach (var job in JobCards)
            {
                var jobTileFields = new ObservableCollection<JobTileField>();

                for (int i = 0; i < _selectedTab.SavedSearch.Fields.Count; i++)
                {
                    if (jobTileFields.Count == 3)
                    {
                        break;
                    }

                    var displayName = _selectedTab.SavedSearch.DisplayNames.Count > i
                        ? _selectedTab.SavedSearch.DisplayNames[i] : null;
                    var fieldName = _selectedTab.SavedSearch.Fields[i];

                    switch (fieldName)
                    {
                        case "assignedTo":
                            continue;
                        case "jobId":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Job Id",
                                FieldName = "jobId",
                                Value = job.Id
                            });
                            break;
                        case "priority":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Priority",
                                FieldName = "priority",
                                Value = job.Priority
                            });
                            break;
                        case "dueDate":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Due",
                                FieldName = "dueDate",
                                Value = job.DueDate?.ToLocalTime().ToString("d") ?? string.Empty
                            });
                            break;
                        case "assignedType":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Assigned Type",
                                FieldName = "assignedType",
                                Value = job.SelectedStep.AssignedType.ToString()
                            });
                            break;
                        case "jobStatus":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Status",
                                FieldName = "jobStatus",
                                Value = job.JobStatus ?? String.Empty
                            });
                            break;
                        case "jobTemplateName":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Type",
                                FieldName = "jobTemplateName",
                                Value = job.JobTemplateName ?? String.Empty
                            });
                            break;
                        case "currentStepId":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Current Id",
                                FieldName = "currentStepId",
                                Value = job.SelectedStep.StepId
                            });
                            break;
                        case "currentStep":
                            jobTileFields.Add(new JobTileField()
                            {
                                DisplayName = displayName ?? "Current",
                                FieldName = "currentStep",
                                IsCurrentStep = true
                            });
                            break;
                    }
                }

                job.JobTileFields = jobTileFields;
            }
        }

        /// <summary>
        /// Gets the query clause for the high priority jobs filter
        /// </summary>
        /// <returns>Query string clause</returns>
        private string GetHighPriorityClause()
        {
            return "priority='High'";
        }

        /// <summary>
        /// Gets the query clause for the overdue jobs filter
        /// </summary>
        /// <returns>Query string clause</returns>
        internal string GetOverdueClause(DateTime now)
        {
            // Matches jobs due on or before the given instant, written in UTC as an RFC 3339
            // string inside single quotes.
            return "dueDate<='" + now.ToUniversalTime().ToRfc3339String() + "'";
        }

        /// <summary>
        /// Gets the query clause for the new jobs filter
        /// </summary>
        /// <returns>Query string clause</returns>
        internal string GetNewClause(DateTime now)
        {
            // Matches jobs created in the 24 hours before the given instant, with the cutoff
            // converted to UTC.
            var yesterday = now.AddDays(-1);
            return "createdDate>='" + yesterday.ToUniversalTime().ToRfc3339String() + "'";
        }

        private string GetCreatedJobClause(string jobName)
        {
            // Single quotes in the name are doubled so the value stays one quoted literal, for
            // example Road's edit becomes jobName='Road''s edit'.
            return $"jobName='{jobName?.Replace("'", "''")}'";
        }

        /// <summary>
        /// Calls the individual retrieve counts
        /// </summary>
        private void RetrieveCounts(User user)
        {
            // Counts ignore SearchFilter: the total uses the tab's query as is, and the other
            // three join it to their own clause, all with the same Search text. One shared
            // timestamp keeps the overdue and new cutoffs consistent. Any failure zeroes all four
            // counts, including those already fetched.
            string customSearchQuery = null;
            string searchQuery = null;

            DateTime now = DateTime.Now;

            if (SelectedTab != null && SelectedTab.IsValidSavedSearch())
            {
                var currentQuery = SelectedTab.GetQuery;
                if (SearchQuery.IsQuerySearch(currentQuery))
                {
                    customSearchQuery = currentQuery;
                }
                else
                {
                    searchQuery = currentQuery;
                }

                var combinedQueryHighPriority = SearchQuery.CreateFilteredQuery(customSearchQuery, GetHighPriorityClause());
                var combinedQueryOverdue = SearchQuery.CreateFilteredQuery(customSearchQuery, GetOverdueClause(now));
                var combinedQueryNew = SearchQuery.CreateFilteredQuery(customSearchQuery, GetNewClause(now));

                try
                {
                    // Check the total number of jobs
                    TotalJobs = WorkflowClientModule.JobsManagerInternal.CalculateJobStatistics(new JobStatisticsQuery()
                    {
                        Q = customSearchQuery,
                        Search = searchQuery
                    }).Total;

                    // Check the number of high priority jobs
                    HighPriorityJobs = WorkflowClientModule.JobsManagerInternal.CalculateJobStatistics(
                        new JobStatisticsQuery()
                        {
                            Q = combinedQueryHighPriority,
                            Search = searchQuery
                        }).Total;

                    // Check the number of overdue jobs
                    OverdueJobs = WorkflowClientModule.JobsManagerInternal.CalculateJobStatistics(new JobStatisticsQuery()
                    {
                        Q = combinedQueryOverdue,
                        Search = searchQuery
                    }).Total;

                    // Check the number of new jobs
                    NewJobs = WorkflowClientModule.JobsManagerInternal.CalculateJobStatistics(new JobStatisticsQuery()
                    {
                        Q = combinedQueryNew,
                        Search = searchQuery
                    }).Total;
                }
                catch (WorkflowManagerConnectionException ex)
                {
                    Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);

                    HandleServerError();
                    SetCountsToZero();
                }
                catch (SchemaUpgradeRequiredException ex)
                {
                    Logger.Log(() => $"Workflow Item upgrade required for item {WorkflowClientModule.ItemId}: {ex.ToString()}", TraceMessageKind.Error);

                    HandleUpgradeError();
                    SetCountsToZero();
                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Failed to generate correct Statistics: " + ex.ToString(), TraceMessageKind.Warning);
                    SetCountsToZero();
                }
            }
            else
            {
                SetCountsToZero();
            }


            // Messages are formatted after the counts, so they show zero after a failure or when
            // no tab is usable.
            TotalJobsMessage = string.Format(Resources.AllJobsMessage, TotalJobs);
            HighPriorityJobsMessage = string.Format(Resources.HighPriorityJobsMessage, HighPriorityJobs);
            OverdueJobsMessage = string.Format(Resources.OverdueJobsMessage, OverdueJobs);
            NewJobsMessage = string.Format(Resources.NewJobsMessage, NewJobs);
        }

        private void SetCountsToZero()
        {
            TotalJobs = 0;
            HighPriorityJobs = 0;
            OverdueJobs = 0;
            NewJobs = 0;
        }


        /// <summary>
        /// Generates the filter clause based off the checked filter options
        /// </summary>
        /// <returns>Clause to be passed to the server</returns>
        private string GetFilterClause(string query)
        {
            // AllJobs returns the query unchanged, which may be null for a plain-text search;
            // other filters join their clause to it.
            DateTime now = DateTime.Now;

            var filterText = string.Empty;

            switch (SearchFilter)
            {
                case SearchResultsFilter.HighPriorityJobs:
                    filterText = GetHighPriorityClause();
                    break;
                case SearchResultsFilter.OverdueJobs:
                    filterText = GetOverdueClause(now);
                    break;
                case SearchResultsFilter.NewJobs:
                    filterText = GetNewClause(now);
                    break;
                case SearchResultsFilter.AllJobs:
                default:
                    return query;
            }

            return SearchQuery.CreateFilteredQuery(query, filterText);
        }

        /// <summary>
        /// Prepares the collection to be used by the sort options menu
        /// </summary>
        /// <param name="displayNames"></param>
        /// <param name="fields"></param>
        private ObservableCollection<SortField> SetSortOptions(List<string> displayNames, List<string> fields)
        {
            ObservableCollection<SortField> dataView = new ObservableCollection<SortField>();

            for (int i = 0; i < displayNames.Count; ++i)
            {
                if (fields[i] != "currentStep")
                {
                    dataView.Add(new SortField()
                    {
                        DisplayName = displayNames[i],
                        FieldName = fields[i],
                        IsDirectionalOption = false
                    });
                }
            }

            if (!dataView.Any(f => f.FieldName == "jobName"))
            {
                dataView.Add(new SortField()
                {
                    DisplayName = Resources.JobName,
                    FieldName = "jobName",
                    IsDirectionalOption = false
                });
            }

            if (!dataView.Any(f => f.FieldName == "priority"))
            {
                dataView.Add(new SortField()
                {
                    DisplayName = Resources.Priority,
                    FieldName = "priority",
                    IsDirectionalOption = false
                });
            }

            if (!dataView.Any(f => f.FieldName == "dueDate"))
            {
                dataView.Add(new SortField()
                {
                    DisplayName = Resources.DueDate,
                    FieldName = "dueDate",
                    IsDirectionalOption = false
                });
            }

            if (!dataView.Any(f => f.FieldName == "assignedTo"))
            {
                dataView.Add(new SortField()
                {
                    DisplayName = Resources.AssignedTo,
                    FieldName = "assignedTo",
                    IsDirectionalOption = false
                });
            }

            dataView = new ObservableCollection<SortField>(dataView.OrderBy(x => x.DisplayName));

            var currentSort = string.Empty;
            // Only the first saved sort field is reflected; with none saved, no field entry is
            // checked and the direction labels default to low-to-high and high-to-low.
            if (SelectedTab.SavedSearch.SortFields.Count > 0)
            {
                currentSort = SelectedTab.SavedSearch.SortFields[0].FieldName;

                foreach (var item in dataView)
                {
                    if (item != null && !item.IsDirectionalOption)
                    {
                        item.IsChecked = item.FieldName == currentSort;
                    }
                }
            }

            ResetSortFieldNames(currentSort);
            // The null entry separates field entries from directional ones; SortCommand and the
            // checking loops skip nulls.
            dataView.Add(null);

            dataView.Add(_ascSortField);
            dataView.Add(_descSortField);

            // Ascending is assumed when the tab has no saved sort order.
            var isDescending = SelectedTab.SavedSearch.SortFields.Count > 0
                ? SelectedTab.SavedSearch.SortFields[0].SortOrder == SortOrder.Desc
                : false;
            IsDescendingSortOrder = isDescending;
            _descSortField.IsChecked = isDescending;
            _ascSortField.IsChecked = !isDescending;

            return dataView;
        }

        /// <summary>
        /// Labels depend on the field: assignedTo and jobName use alphabetical wording, dueDate
        /// uses soonest and latest, and all other fields, an empty name included, use low-to-high
        /// wording. The change notification makes the open menu show the new labels.
        /// </summary>
        private void ResetSortFieldNames(string fieldname)
        {
            var ascSortFieldName = string.Empty;
            var descSortFieldName = string.Empty;
            if (fieldname == "assignedTo" || fieldname == "jobName")
            {
                ascSortFieldName = Resources.Alphabetical;
                descSortFieldName = Resources.ReverseAlphabetical;
            }
            else if (fieldname == "dueDate")
            {
                ascSortFieldName = Resources.Soonest;
                descSortFieldName = Resources.Latest;
            }
            else
            {
                ascSortFieldName = Resources.LowToHigh;
                descSortFieldName = Resources.HighToLow;
            }

            if (_ascSortField == null)
            {
                _ascSortField = new SortField()
                {
                    DisplayName = ascSortFieldName,
                    FieldName = SortOrder.Asc.ToString(),
                    SortOrder = SortOrder.Asc,
                    IsDirectionalOption = true
                };
            }
            else
            {
                _ascSortField.DisplayName = ascSortFieldName;
            }

            if (_descSortField == null)
            {
                _descSortField = new SortField()
                {
                    DisplayName = descSortFieldName,
                    FieldName = SortOrder.Desc.ToString(),
                    SortOrder = SortOrder.Desc,
                    IsDirectionalOption = true
                };
            }
            else
            {
                _descSortField.DisplayName = descSortFieldName;
            }

            NotifyPropertyChanged(() => SortFieldOptions);
        }

        /// <summary>
        /// Raises only the SelectedTab change notification; no query is started here.
        /// </summary>
        public void NotifySelectedTabAndRunQuery()
        {
            NotifyPropertyChanged(() => SelectedTab);
        }

        /// <summary>
        /// Gets a list of job templates that can be created and filtered by the search box
        /// </summary>
        internal async Task RetrieveJobTemplates(bool forceReload = false)
        {
            // Only active templates are shown, ordered by name. A failed load is logged and gives
            // an empty list. The new view replaces the old one, so any earlier filter is dropped
            // and the search box text is cleared to match.
            JobTemplateSearchText = null;

            IEnumerable<JobTemplateDescription> templates;
            try
            {
                templates = await WorkflowBackgroundTask.Run(() => WorkflowClientModule.ConfigurationManager.GetJobTemplates(forceReload)?.Values ?? new List<JobTemplateDescription>());
            }
            catch
            {
                Logger.Log(() => { return "Unable to retrieve job templates"; }, TraceMessageKind.Error);
                templates = new List<JobTemplateDescription>();
            }

            var orderedTemplates = templates.Where(t => t.State == JobTemplateState.Active)
                .OrderBy(t => t.JobTemplateName);

            IsUpdatingTemplates = true;
            JobTemplatesView = CollectionViewSource.GetDefaultView(
                orderedTemplates.Select(template => new JobTemplateViewModel(template, this)));
            SelectedJobTemplateIndex = -1;
            IsUpdatingTemplates = false;
        }

        /// <summary>
        /// Case-insensitive substring match on the template name or, when present, its description;
        /// for example "road" matches "Road Edits". Blank or whitespace text removes the filter.
        /// </summary>
        internal void FilterJobTemplates(string text)
        {
            IsUpdatingTemplates = true;
            if (!string.IsNullOrWhiteSpace(text))
            {
                JobTemplatesView.Filter = (item) =>
                {
                    var viewModel = item as JobTemplateViewModel;
                    return viewModel.JobTemplateName.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        (viewModel.Description != null && viewModel.Description.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
                };
            }
            else
            {
                JobTemplatesView.Filter = null;
            }
            SelectedJobTemplateIndex = -1;
            IsUpdatingTemplates = false;
        }

        /// <summary>
        /// Creates one job from the template, fetches it, then runs a query by the job's name so
        /// the new job is shown, passing the auto-execute flag and job id so only its card is
        /// marked. A notification is shown whenever no job comes back.
        /// </summary>
        internal async Task<Job> CreateJob(object obj)
        {
            if (IsUpdatingTemplates)
            {
                return null;
            }

            if (!(obj is JobTemplateDescription jobTemplate))
            {
                Logger.Log(() => $"Unable to create job, invalid job template : {obj}", TraceMessageKind.Warning);

                projectHelper.ShowNotification(Resources.CreateJob, Resources.FailedToCreateJobInvalidTemplate, "GenericErrorStop32");
                return null;
            }

            WorkflowPaneMode = PaneMode.Loading;

            Job job = null;
            
            try
            {
                await WorkflowBackgroundTask.Run(async () =>
                  {
                      var jobResponse = WorkflowClientModule.JobsManagerInternal.CreateJobs(jobTemplate.JobTemplateId, null);

                      // Only the first returned job id is used.
                      var jobId = jobResponse.JobIds.FirstOrDefault();
                      if (!string.IsNullOrEmpty(jobId))
                      {
                          
                          try
                          {
                              job = WorkflowClientModule.JobsManagerInternal.GetJob(jobId, false, false);

                              if (job != null)
                              {
                                  WorkflowPaneMode = PaneMode.Normal;

                                  var searchClause = GetCreatedJobClause(job.JobName);
                                 // The name clause can match other jobs with the same name; the id
                                 // passed alongside picks the card to auto-execute.
                                 await RunQuery(searchClause, jobResponse.AutoExecutedOnStart, jobId);
                              }
                          }
                          catch (WorkflowManagerConnectionException ex)
                          {
                              Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);

                              HandleServerError();
                          }
                      }
                  }).Unwrap();
            }
            catch (WorkflowManagerConnectionException ex)
            {
                Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), TraceMessageKind.Error);

                HandleServerError();
            }
            catch (SchemaUpgradeRequiredException ex)
            {
                Logger.Log(() => $"Workflow Item upgrade required for item {WorkflowClientModule.ItemId}: {ex.ToString()}", TraceMessageKind.Error);

                HandleUpgradeError();
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Unable to create job for job template {jobTemplate.JobTemplateName}: {ex.Message}", TraceMessageKind.Warning);
                WorkflowPaneMode = PaneMode.Normal;
            }

            if (job == null)
            {
                projectHelper.ShowNotification(Resources.CreateJob, string.Format(Resources.FailedToCreateJob, jobTemplate?.JobTemplateName), "GenericErrorStop32");
            }

            return job;
        }

        /// <summary>
        /// Case-insensitive substring match on saved search names, returned as a new list; GetList
        /// returns the live collection itself.
        /// </summary>
        public IEnumerable GetFilteredList(string filterText)
        {
            return SavedSearches.Where(s => s.Name.IndexOf(filterText, StringComparison.InvariantCultureIgnoreCase) != -1).ToList();
        }

        public IEnumerable GetList()
        {
            return SavedSearches;
        }
        #endregion Helper Methods
    }
}
