/*
 * Runs a docked pane that lists Workflow jobs for the open project: it connects to the server,
 * loads job templates and saved searches, turns the searches into tabs, and fills job counts and
 * pages of job cards for the selected tab. Startup goes from InitializeAsync through
 * InitializeAsyncInternal and ConnectAsync to LoadPaneData, which calls RetrieveJobTemplates,
 * RetrieveSavedSearches and then RetrieveInformation; RetrieveInformation runs RetrieveCounts and
 * RetrieveJobs on a background task. Setting SelectedTab, SelectedSavedSearch or SearchFilter
 * starts RunQuery, so changing any of them reloads the data. The card list is shared between
 * background fetches and the UI under jobCardsLock. ServerError and PortalError together decide
 * the pane mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.JobDetailsPanel;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using Newtonsoft.Json;
using Internal = ArcGIS.Desktop.Internal.Workflow.Client;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// Dock pane whose properties and commands are bound by the pane view. Several server calls run
    /// inside WorkflowBackgroundTask.Run, and bound properties are set from that thread as well.
    /// </summary>
    internal class WorkflowPaneViewModel : DockPane
    {
        /// <summary>
        /// Pack URIs for the icons passed to projectHelper.ShowNotification for retry warnings and
        /// job-creation failures.
        /// </summary>
        private const string JOB_CREATE_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/JobCreate32.png";
        private const string GENERIC_ERROR_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericErrorStop32.png";
        private const string GENERIC_WARNING_ICON = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericWarning32.png";

        /// <summary>
        /// Set by each RetrieveJobs call from the result's NextStart, where -1 means there are no
        /// further pages; FetchMoreJobsCommand asks for another page only while this is true.
        /// </summary>
        private bool moreJobs;
        /// <summary>
        /// Created once by ResetSortFieldNames and reused after that, so every tab's sort option
        /// list ends with the same two directional instances, and their checked state and labels
        /// carry over between tabs.
        /// </summary>
        private SortField ascSortField;
        private SortField descSortField;
        private bool reconnecting = false;
        public bool Reconnecting 
        {
            get
            {
                return reconnecting;
            }
            set
            {
                SetProperty(ref reconnecting, value, () => reconnecting);
            }
        }

        /// <summary>
        /// Guards every add, remove and clear on JobCardsRW. The constructor also registers it with
        /// WPF collection synchronization, so bindings take the same lock when they read cards that
        /// background fetches change.
        /// </summary>
        private readonly object jobCardsLock = new object();
        /// <summary>
        /// Stays true until the constructor finishes; RunQuery checks it and skips the server fetch
        /// while it is set.
        /// </summary>
        private bool constructing = true;
        /// <summary>
        /// Used to show the retry notice and the job-creation notifications.
        /// </summary>
        internal IProjectHelper projectHelper = new ProjectHelper();

        #region Building Blocks
        /// <summary>
        /// Builds one card from a single search result entry and the Q predicate of the search that
        /// returned it; RetrieveJobs calls it for every result row.
        /// </summary>
        internal Func<Dictionary<string, object>, string, JobCardViewModel> CardFactory { get; set; } = (x, q) => new JobCardViewModel(x, q);
        /// <summary>
        /// Writable backing list for cards; the view sees it only through the read-only JobCards
        /// wrapper.
        /// </summary>
        private ObservableCollection<JobCardViewModel> JobCardsRW { get; } = new ObservableCollection<JobCardViewModel>();
        #endregion

        public WorkflowPaneViewModel()
        {
            // Properties
            ItemSelectVM = new WorkflowItemSelectViewModel();
            JobCards = new ReadOnlyObservableCollection<JobCardViewModel>(JobCardsRW);
            // RetrieveJobs and DismissCard change the collection from a non-UI thread; registering
            // the lock lets WPF marshal those change notifications safely.
            BindingOperations.EnableCollectionSynchronization(JobCards, jobCardsLock);
            WorkflowPaneMode = PaneMode.Normal;
            // Starts with an empty view, so the template list has something to bind to before any
            // templates load.
            JobTemplatesView = CollectionViewSource.GetDefaultView(new List<JobTemplateViewModel>());
            Tabs = new ObservableCollection<WorkflowPanePanel>();
            SavedSearches = new ObservableCollection<SavedSearch>();

            // Commands
            SortCommand = new RelayCommand(
                (parameter) =>
                {
                    // The parameter is the clicked SortField. Both field options and the two
                    // directional options (ascending and descending) come through this command.
                    SortField field = (SortField)parameter;
                    // When a direction is clicked, the name of the currently checked field is
                    // copied onto the direction option, so the saved sort entry holds both parts.
                    // For example, with "dueDate" checked, clicking descending gives a sort of
                    // {dueDate, Desc}.
                    if (field.IsDirectionalOption)
                    {
                        var checkedField = sortFieldOptions.Where(x => x != null && x.IsChecked && !x.IsDirectionalOption).FirstOrDefault();
                        field.FieldName = (checkedField != null) ? checkedField.FieldName : string.Empty;
                        IsDescendingSortOrder = field.SortOrder == SortOrder.Desc;
                    }
                    else
                    {
                        // When a field is clicked, the order comes from whichever direction is
                        // checked, or None if neither is. The direction labels are then renamed to
                        // suit the new field.
                        var checkedField = sortFieldOptions.Where(x => x != null && x.IsChecked && x.IsDirectionalOption).FirstOrDefault();
                        field.SortOrder = (checkedField != null) ? checkedField.SortOrder : SortOrder.None;
                        ResetSortFieldNames(field.FieldName);
                    }

                    // Replaces the tab's sort with a single entry; RetrieveJobs reads this list
                    // when it builds the search. A selected tab must exist at this point.
                    SelectedTab.SavedSearch.SortFields = new List<SearchSortField>() { new SearchSortField() { FieldName = field.FieldName, SortOrder = field.SortOrder } };

                    // Checks the clicked option and unchecks the others of the same kind, so at
                    // most one field and one direction stay checked. The null separator entry is
                    // skipped.
                    foreach (var sortField in SortFieldOptions)
                    {
                        if (sortField != null && sortField == field)
                        {
                            sortField.IsChecked = true;
                        }
                        else if (sortField != null && sortField != field && sortField.IsDirectionalOption == field.IsDirectionalOption)
                        {
                            sortField.IsChecked = false;
                        }
                    }

                    // Reloads the counts and the first page with the new sort; the returned task
                    // is not awaited.
                    RetrieveInformation();
                },
                () => true,
                addToQAT: true,
                showInQAT: true);

            RetryCommand = new RelayCommand(
                RetryConnection,
                () => true,
                addToQAT: true,
                showInQAT: true);

            // Appends the next page after the cards already shown. It runs in the background and
            // converts any failure into the pane's server error state.
            FetchMoreJobsCommand = new RelayCommand(async () =>
            {
                await WorkflowBackgroundTask.Run(() =>
                {
                    try
                    {
                        // When not signed in, it records the portal error and stops, except in
                        // test mode, where it carries on.
                        if (!(FrameworkApplication.State?.Contains("esri_core_isSignedIn") ?? false))
                        {
                            PortalError = Internal.Properties.Resources.PortalNotAvailable;
                            if (!FrameworkApplication.TestMode) return;
                        }

                        var user = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
                        if (user == null) return;

                        // Passing the current card count as the start keeps the existing cards,
                        // because RetrieveJobs clears only when the start is 0.
                        if (moreJobs)
                            RetrieveJobs(user, JobCards.Count);
                    }
                    catch (Exception error)
                    {
                        Logger.Log(() => $"Error initializing pane: " + error.ToString());
                        HandleServerError();
                    }
                });
            },
                () => true,
                addToQAT: true,
                showInQAT: true);

            // Shows the create panel using cached templates (no forced reload); it is enabled only
            // while the user has the job-create privilege.
            CreateJobsCommand = new RelayCommand(
                () =>
                {
                    WorkflowPaneMode = PaneMode.Create;
                    RetrieveJobTemplates();
                },
                () => CanCreateJobs,
                addToQAT: true,
                showInQAT: true);

            CreateJobsBackCommand = new RelayCommand(
                () =>
                {
                    WorkflowPaneMode = PaneMode.Normal;
                },
                () => true,
                addToQAT: true,
                showInQAT: true);

            // Forces the template list to be reloaded from the server rather than the cache.
            RefreshJobTemplatesCommand = new RelayCommand(
                () =>
                {
                    RetrieveJobTemplates(true);
                },
                () => true,
                addToQAT: true,
                showInQAT: true);

            // A failure here is reported in a dialog and logged; it does not put the pane into its
            // error state.
            PortalSelectCommand = new RelayCommand(
                () =>
                {
                    try
                    {
                        ItemSelectVM.InitializePortalSelect(null, true);
                    }
                    catch (Exception error)
                    {
                        Logger.Log(() => $"Failed to intialize Item Select Pane: " + error.ToString(), LogCategory.Error);
                        DialogHelper.ShowDialog(Internal.Properties.Resources.Error, $"{Internal.Properties.Resources.ErrorConnecting}{error.Message}", MessageType.OK);
                    }
                },
                () => true,
                addToQAT: true,
                showInQAT: true);

            // From here on, RunQuery is allowed to reach the server.
            constructing = false;
        }

        /// <summary>
        /// Tries to reconnect only when a server error is set; otherwise the connect task is
        /// already completed with true, so the data reloads at once. Unwrap flattens the nested
        /// task returned by the background run. The notification is shown before waiting, and
        /// nothing reloads if the reconnect returns false.
        /// </summary>
        internal async Task RetryConnection()
        {
            var connectTask = Task.FromResult(true);
            if (!string.IsNullOrEmpty(ServerError))
                connectTask = WorkflowBackgroundTask.Run(() => WorkflowClientModule.TryReconnect()).Unwrap();

            projectHelper.ShowNotification(Internal.Properties.Resources.Retry, Internal.Properties.Resources.RetryConnectingMessage, GENERIC_WARNING_ICON);

            if (await connectTask)
            {
                await LoadPaneData();
            }            
        }

        #region Properties
        public IWorkflowItemSelectViewModel ItemSelectVM { get; set; }

        private PaneMode workflowPaneMode;
        public PaneMode WorkflowPaneMode
        {
            get => workflowPaneMode;
            set => SetProperty(ref workflowPaneMode, value, () => WorkflowPaneMode);
        }

        /// <summary>
        /// Set from the user's "jobCreate" privilege on every RetrieveInformation; it also serves
        /// as the can-execute of CreateJobsCommand.
        /// </summary>
        private bool canCreateJobs;
        public bool CanCreateJobs
        {
            get => canCreateJobs;
            set => SetProperty(ref canCreateJobs, value, () => CanCreateJobs);
        }

        /// <summary>
        /// Set from the user's "viewCreatePanel" privilege on every RetrieveInformation, and false
        /// when there is no current user.
        /// </summary>
        private bool canViewCreatePanel;
        public bool CanViewCreatePanel
        {
            get => canViewCreatePanel;
            set =>SetProperty(ref canViewCreatePanel, value, () => CanViewCreatePanel);
        }

        private ObservableCollection<WorkflowPanePanel> tabs;
        /// <summary>
        /// Rebuilt by ResetTabs on the UI thread; a Custom tab is always present as the last entry.
        /// </summary>
        public ObservableCollection<WorkflowPanePanel> Tabs
        {
            get => tabs;
            set => SetProperty(ref tabs, value, () => Tabs);
        }

        private WorkflowPanePanel selectedTab;
        public WorkflowPanePanel SelectedTab
        {
            get => selectedTab;
            set
            {
                // The field is assigned before SetSortOptions runs, because SetSortOptions reads
                // SelectedTab.SavedSearch.SortFields.
                SetProperty(ref selectedTab, value, () => SelectedTab);

                if (selectedTab != null)
                {
                    SortFieldOptions = SetSortOptions(
                        selectedTab.SavedSearch.DisplayNames, 
                        selectedTab.SavedSearch.Fields); 
                }               
                
                // Assigning the filter always runs RunQuery, so every tab change, including a
                // change to null, resets the filter to all jobs and reloads.
                SearchFilter = SearchResultsFilter.AllJobs;
            }
        }

        private ObservableCollection<SavedSearch> savedSearches;
        public ObservableCollection<SavedSearch> SavedSearches
        {
            get => savedSearches;
            set => SetProperty(ref savedSearches, value, () => SavedSearches);
        }

        private SavedSearch selectedSavedSearch;
        /// <summary>
        /// Applies only while the Shared tab is selected: that tab takes the chosen search, its
        /// sort options are rebuilt, and resetting the filter reloads the jobs. On any other tab,
        /// only the property changes.
        /// </summary>
        public SavedSearch SelectedSavedSearch
        {
            get => selectedSavedSearch;
            set
            {
                SetProperty(ref selectedSavedSearch, value, () => SelectedSavedSearch);

                if (SelectedTab != null && SelectedTab.PanelType == SearchPanelType.Shared)
                {
                    SelectedTab.SavedSearch = selectedSavedSearch;

                    if (SelectedTab != null)
                    {
                        SortFieldOptions = SetSortOptions(
                            SelectedTab.SavedSearch.DisplayNames, 
                            SelectedTab.SavedSearch.Fields); 
                    }

                    SearchFilter = SearchResultsFilter.AllJobs;
                }
            }
        }

        private ObservableCollection<SortField> sortFieldOptions;
        public ObservableCollection<SortField> SortFieldOptions
        {
            get => sortFieldOptions;
            set => SetProperty(ref sortFieldOptions, value, () => SortFieldOptions);
        }

        private bool isDescendingSortOrder;
        public bool IsDescendingSortOrder
        {
            get => isDescendingSortOrder;
            set => SetProperty(ref isDescendingSortOrder, value, () => IsDescendingSortOrder);
        }

        private string jobSearchText;
        public string JobSearchText
        {
            get => jobSearchText;
            set => SetProperty(ref jobSearchText, value, () => JobSearchText);
        }

        private string jobTemplateSearchText;
        public string JobTemplateSearchText
        {
            get => jobTemplateSearchText;
            set => SetProperty(ref jobTemplateSearchText, value, () => JobTemplateSearchText);
        }

        /// <summary>
        /// Counts for the four summary filters; RetrieveCounts fills them and sets all four to 0 on
        /// failure or when no valid search is selected.
        /// </summary>
        private long totalJobs;
        public long TotalJobs
        {
            get => totalJobs;
            set => SetProperty(ref totalJobs, value, () => TotalJobs);
        }

        private long highPriorityJobs;
        public long HighPriorityJobs
        {
            get => highPriorityJobs;
            set => SetProperty(ref highPriorityJobs, value, () => HighPriorityJobs);
        }

        private long overdueJobs;
        public long OverdueJobs
        {
            get => overdueJobs;
            set => SetProperty(ref overdueJobs, value, () => OverdueJobs);
        }

        private long newJobs;
        public long NewJobs
        {
            get => newJobs;
            set => SetProperty(ref newJobs, value, () => NewJobs);
        }

        /// <summary>
        /// Built by RetrieveCounts from resource format strings and the matching count after each
        /// refresh, including when the counts are zero.
        /// </summary>
        private string totalJobsMessage;
        public string TotalJobsMessage
        {
            get => totalJobsMessage;
            set => SetProperty(ref totalJobsMessage, value, () => TotalJobsMessage);
        }

        private string highPriorityJobsMessage;
        public string HighPriorityJobsMessage
        {
            get => highPriorityJobsMessage;
            set => SetProperty(ref highPriorityJobsMessage, value, () => HighPriorityJobsMessage);
        }

        private string overdueJobsMessage;
        public string OverdueJobsMessage
        {
            get => overdueJobsMessage;
            set => SetProperty(ref overdueJobsMessage, value, () => OverdueJobsMessage);
        }

        private string newJobsMessage;
        public string NewJobsMessage
        {
            get => newJobsMessage;
            set => SetProperty(ref newJobsMessage, value, () => NewJobsMessage);
        }

        private SearchResultsFilter filter;
        /// <summary>
        /// The setter calls RunQuery even when the value does not change, so assigning the same
        /// filter again still refetches.
        /// </summary>
        public SearchResultsFilter SearchFilter
        {
            get => filter;
            set
            {
                SetProperty(ref filter, value, () => SearchFilter);
                RunQuery();
            }
        }

        private string serverError;
        public string ServerError
        {
            get => serverError;
            set
            {
                // Either error, when non-empty, puts the pane in Error mode. With no errors, the
                // pane shows Normal if the item selector is connected and PortalSelect if not.
                // Error is derived from both, so its change is raised here too.
                SetProperty(ref serverError, value, () => ServerError);

                var hasError = !(string.IsNullOrEmpty(ServerError) && string.IsNullOrEmpty(PortalError));
                WorkflowPaneMode = hasError ? PaneMode.Error : ItemSelectVM.IsConnected ? PaneMode.Normal : PaneMode.PortalSelect;
                ItemSelectVM.HasError = hasError;

                NotifyPropertyChanged(() => Error);
            }
        }

        private string portalError;
        public string PortalError
        {
            get => portalError;
            set
            {
                SetProperty(ref portalError, value, () => PortalError);

                // Same mode rule as ServerError. For example, clearing PortalError while
                // ServerError still has text keeps the pane in Error mode.
                var hasError = !(string.IsNullOrEmpty(ServerError) && string.IsNullOrEmpty(PortalError));
                WorkflowPaneMode = hasError ? PaneMode.Error : ItemSelectVM.IsConnected ? PaneMode.Normal : PaneMode.PortalSelect;
                ItemSelectVM.HasError = hasError;
                NotifyPropertyChanged(() => Error);
            }
        }

        /// <summary>
        /// The portal error takes precedence; the server error shows only when there is no portal
        /// error.
        /// </summary>
        public string Error
        {
            get
            {
                if (!string.IsNullOrEmpty(PortalError))
                    return PortalError;
                return ServerError;
            }
        }

        private bool retryAvailable;
        /// <summary>
        /// Set false for one minute when the portal becomes unavailable, and set true again by
        /// HandleServerError and HandlePortalError.
        /// </summary>
        public bool RetryAvailable
        {
            get => retryAvailable;
            set => SetProperty(ref retryAvailable, value, () => RetryAvailable);
        }

        public ReadOnlyObservableCollection<JobCardViewModel> JobCards { get; private set; }

        #region Job Templates
        /// <summary>
        /// True while the template view is being rebuilt or refiltered; CreateJob returns null
        /// without doing anything during that window.
        /// </summary>
        internal bool IsUpdatingTemplates { private get; set; }

        private int selectedJobTemplateIndex;
        /// <summary>
        /// Reset to -1 after each reload or filter change, so no template stays selected.
        /// </summary>
        public int SelectedJobTemplateIndex
        {
            get => selectedJobTemplateIndex;
            set => SetProperty(ref selectedJobTemplateIndex, value, () => SelectedJobTemplateIndex);
        }

        private ICollectionView jobTemplatesView;
        public ICollectionView JobTemplatesView
        {
            get => jobTemplatesView;
            set => SetProperty(ref jobTemplatesView, value, () => JobTemplatesView);
        }
        #endregion

        private JobDetailsPanelViewModel jobDetailsPanel;
        /// <summary>
        /// Replaced with a new panel model on every OpenJobProperties call.
        /// </summary>
        public JobDetailsPanelViewModel JobDetailsPanel
        {
            get => jobDetailsPanel;
            set => SetProperty(ref this.jobDetailsPanel, value, () => this.JobDetailsPanel);
        }
        #endregion

        #region Commands
        public RelayCommand SortCommand { get; set; }
        public RelayCommand RetryCommand { get; set; }
        public RelayCommand FetchMoreJobsCommand { get; set; }
        public RelayCommand CreateJobsCommand { get; set; }
        public RelayCommand CreateJobsBackCommand { get; set; }
        public RelayCommand RefreshJobTemplatesCommand { get; set; }
        public RelayCommand DismissCommand { get; set; }
        public RelayCommand PortalSelectCommand { get; set; }
        #endregion

        #region Queries and UI Updates
        /// <summary>
        /// Puts the pane in Loading mode. If a project is already open it initializes immediately;
        /// otherwise it waits for the next project-opened event, except in test mode, where it
        /// stops here.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            WorkflowPaneMode = PaneMode.Loading;

            if (Project.Current != null)
            {
                await InitializeAsyncInternal();
                return;
            }

            if (FrameworkApplication.TestMode)
            {
                return;
            }

            ProjectOpenedAsyncEvent.Subscribe(OnProjectOpenedAsync);
            
        }
        #endregion

        /// <summary>
        /// One-shot handler: the finally block unsubscribes it whether initialization succeeds or
        /// fails. It passes isProjectConnect, so the connection is started without waiting and no
        /// pane data is loaded here.
        /// </summary>
        private async Task OnProjectOpenedAsync(ProjectEventArgs arg)
        {
            try
            {
                await InitializeAsyncInternal(true);
                return;
            }
            catch
            {
                Logger.Log(() => $"Failed to initialize connection on project opening", LogCategory.Error, nameof(OnProjectOpenedAsync));
                return;
            }
            finally
            {
                ProjectOpenedAsyncEvent.Unsubscribe(OnProjectOpenedAsync);
            }
        }

        /// <summary>
        /// Detaches the handlers that InitializeAsyncInternal attached. The Pro events are detached
        /// only outside test mode, matching how they were subscribed.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            WorkflowClientModule.ConnectionChanged -= WorkflowModule_ConnectionChanged;
            WorkflowClientModule.PortalAvailabilityChanged -= WorkflowModule_PortalAvailabilityChanged;
            JobStateMessageEvent.Unsubscribe(OnJobStateMessage);
            ItemSelectVM.PaneModeChanged -= ItemSelectVM_PaneModeChanged;

            if (!FrameworkApplication.TestMode)
            {
                PortalAvailableStateEvent.Unsubscribe(OnPortalStateChange);
                AGOLSignOnEvent.Unsubscribe(OnAGOLSignOn);
            }

            return base.UninitializeAsync();
        }

        /// <summary>
        /// When signed in, it leaves the error state and loads the data; otherwise it sets the
        /// portal error, which moves the pane to Error mode.
        /// </summary>
        private async void WorkflowModule_ConnectionChanged(object sender, ConnectionChangedEventArgs e)
        {
            if (e.IsSignedIn)
            {
                WorkflowPaneMode = PaneMode.Normal;
                ItemSelectVM.IsConnected = true;
                await LoadPaneData();
            }
            else
            {
                // Probably logged off of the portal
                PortalError = Internal.Properties.Resources.PortalNotAvailable;
                ItemSelectVM.IsConnected = false;
            }
        }

        private void OnJobStateMessage(EventArgs obj)
        {
        }

        /// <summary>
        /// Reacts only to sign-on changes for the portal chosen in the item selector. Clearing
        /// PortalError through its setter recomputes the pane mode before re-initializing.
        /// </summary>
        private async void OnAGOLSignOn(AGOLSignOnEventArgs obj)
        {
            string seletedPortal = ItemSelectVM.SelectedPortal;

            if (obj.PortalURL == seletedPortal)
            {
                if (obj.IsSignedOn)
                {
                    PortalError = null;
                    if (Project.Current != null)
                        await InitializeAsyncInternal();
                }
                else
                    PortalError = Internal.Properties.Resources.PortalNotAvailable;
            }
        }

        private void OnPortalStateChange(PortalAvailableStateEventArgs obj)
        {
            WorkflowClientModule.SetPortalAvailability(obj.Available);
        }

        /// <summary>
        /// When the portal comes back after an error, the backing field is cleared directly, so the
        /// mode is not recomputed at that point; LoadPaneData then clears PortalError through its
        /// setter inside RetrieveInformation. When the portal goes away, retry is disabled and
        /// re-enabled one minute later by a continuation on the thread pool.
        /// </summary>
        private void WorkflowModule_PortalAvailabilityChanged(object sender, PortalAvailabilityChangedEventArgs e)
        {
            if (e.IsAvailable && !string.IsNullOrEmpty(portalError))
            {
                portalError = null;
                LoadPaneData();
                return;
            }

            if (!e.IsAvailable)
            {
                RetryAvailable = false;
                Task.Delay(TimeSpan.FromMinutes(1)).ContinueWith((t) => RetryAvailable = true);
                PortalError = Internal.Properties.Resources.PortalNotAvailable;
            }
        }

        /// <summary>
        /// Creates a fresh details model for the given card and switches the pane to its properties
        /// view.
        /// </summary>
        public void OpenJobProperties(JobCardViewModel selectedJobForPropertiesView)
        {
            JobDetailsPanel = new JobDetailsPanelViewModel(selectedJobForPropertiesView);
            WorkflowPaneMode = PaneMode.JobProperties;
        }

        /// <summary>
        /// Uses the generic portal-unavailable text rather than the exception message; the
        /// ServerError setter moves the pane to Error mode.
        /// </summary>
        public void HandleServerError()
        {
            ServerError = Internal.Properties.Resources.PortalNotAvailable;
            RetryAvailable = true;
        }

        public void HandlePortalError()
        {
            PortalError = Internal.Properties.Resources.PortalNotAvailable;
            RetryAvailable = true;
        }

        /// <summary>
        /// Finds the card by id and sets its current step's execution mode to None.
        /// </summary>
        public void HandleStepExecutionMode(string id)
        {
            var job = JobCards.Where(x => x.Id == id).FirstOrDefault();
            job.SelectedStep.ExecutionMode = StepExecutionMode.None;
        }

        /// <summary>
        /// A valid Custom tab shows its query in the search box; any other tab clears the box. The
        /// fetch is started but not awaited.
        /// </summary>
        internal void RunQuery(bool autoExecuteOnStart = false, string autoExecutedJobId = "")
        {
            if (SelectedTab != null && SelectedTab.IsValidSavedSearch() && SelectedTab.IsCustomSearch)
                JobSearchText = SelectedTab.GetQuery;
            else
                JobSearchText = null;

            if (!constructing)
                RetrieveInformation(autoExecuteOnStart, autoExecutedJobId);
        }

        /// <summary>
        /// Returns the mode as it stands right after starting the query; the background fetch may
        /// change it afterwards.
        /// </summary>
        internal PaneMode RefreshPaneAfterPortalConnection()
        {
            RunQuery();
            return WorkflowPaneMode;
        }

        /// <summary>
        /// First throws when no card has the id. The card is disposed before it is removed, all
        /// under the card lock.
        /// </summary>
        internal void DismissCard(string jobId)
        {
            lock (jobCardsLock)
            {
                var card = JobCardsRW.First(vm => vm.Id == jobId);
                card.Dispose();
                JobCardsRW.Remove(card);
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls (project open, sign-on)
        /// never attach a handler twice. On a project-open connect, ConnectAsync runs without
        /// waiting, its exceptions are ignored, and no data is loaded here; otherwise the data
        /// loads only when the connect succeeds.
        /// </summary>
        internal async Task InitializeAsyncInternal(bool isProjectConnect = false)
        {
            //Subscribe to workflow client module events
            WorkflowClientModule.ConnectionChanged -= WorkflowModule_ConnectionChanged;
            WorkflowClientModule.ConnectionChanged += WorkflowModule_ConnectionChanged;
            WorkflowClientModule.PortalAvailabilityChanged -= WorkflowModule_PortalAvailabilityChanged;
            WorkflowClientModule.PortalAvailabilityChanged += WorkflowModule_PortalAvailabilityChanged;

            JobStateMessageEvent.Unsubscribe(OnJobStateMessage);
            JobStateMessageEvent.Subscribe(OnJobStateMessage);
            ItemSelectVM.PaneModeChanged -= ItemSelectVM_PaneModeChanged;
            ItemSelectVM.PaneModeChanged += ItemSelectVM_PaneModeChanged;

            //Subscribe to pro events
            if (!FrameworkApplication.TestMode)
            {
                PortalAvailableStateEvent.Unsubscribe(OnPortalStateChange);
                PortalAvailableStateEvent.Subscribe(OnPortalStateChange);
                AGOLSignOnEvent.Unsubscribe(OnAGOLSignOn);
                AGOLSignOnEvent.Subscribe(OnAGOLSignOn);
            }

            if (!isProjectConnect)
            {
                if (await ConnectAsync())
                {
                    Logger.Log(() => "Connected, so initializing pane");
                    await LoadPaneData();
                }
                Logger.Log(() => "Done initialization");
            }
            else
                ConnectAsync().IgnoreExceptionsAsync();
            
        }

        /// <summary>
        /// Copies the item selector's mode changes straight into the pane mode.
        /// </summary>
        private void ItemSelectVM_PaneModeChanged(object sender, PaneModeChangedEventArgs e)
        {
            WorkflowPaneMode = e.PaneMode;
        }

        /// <summary>
        /// Reads the project's stored connection and prepares the item selector in either case. It
        /// returns true only when a connection exists and is activated. With none, it returns false
        /// and leaves the pane mode unchanged. Connection exceptions show the generic unavailable
        /// text; other exceptions show their message after the connecting-error prefix.
        /// </summary>
        private async Task<bool> ConnectAsync()
        {
            try
            {
                var connInfo = await WorkflowClientModule.GetProjectConnectionInfo();
                await ItemSelectVM.InitializePortalSelect(connInfo, connInfo != null);

                if (connInfo != null)
                {
                    await WorkflowClientModule.ActivateConnection(connInfo, false);
                    WorkflowPaneMode = PaneMode.Normal;
                    ItemSelectVM.IsConnected = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (WorkflowManagerConnectionException error)
            {
                Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                HandleServerError();
                return false;
            }
            catch (Exception error)
            {
                Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                ServerError = $"{Internal.Properties.Resources.ErrorConnecting}{error.Message}";
                return false;
            }
        }

        /// <summary>
        /// The privilege flags are computed before the user check, so both become false when there
        /// is no current user. Counts are fetched before jobs; any failure ends up in ServerError.
        /// </summary>
        private Task RetrieveInformation(bool autoExecuteOnStart = false, string autoExecutedJobId = null)
        {
            return WorkflowBackgroundTask.Run(() =>
            {
                try
                {
                    var user = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
                    CanCreateJobs = user?.HasPrivilege("jobCreate") ?? false;
                    CanViewCreatePanel = user?.HasPrivilege("viewCreatePanel") ?? false;

                    if (user == null) return;

                    // Errors are cleared before the counts and jobs are loaded, so a failure in
                    // either can set a new error.
                    PortalError = null;
                    ServerError = null;

                    RetrieveCounts(user);

                    RetrieveJobs(user, 0, autoExecuteOnStart, autoExecutedJobId);
                }
                catch (WorkflowManagerConnectionException error)
                {
                    Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                    HandleServerError();
                }
                catch (Exception error)
                {
                    Logger.Log(() => $"Error initializing pane: " + error.ToString());
                    ServerError = error.Message;
                }
            });
        }

        /// <summary>
        /// Runs on the caller's thread; ResetTabs moves the tab rebuild onto the UI thread.
        /// </summary>
        private void RetrieveSavedSearches()
        {
            try
            {
                // Replacing the whole collection raises a SavedSearches change for the bound
                // search picker, and ResetTabs then rebuilds the tabs from the new list.
                SavedSearches = new ObservableCollection<SavedSearch>(WorkflowClientModule.JobsManager.GetSavedSearches());
                ResetTabs();
            }
            catch (WorkflowManagerConnectionException error)
            {
                Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                HandleServerError();
            }
            catch (Exception error)
            {
                Logger.Log(() => $"Error initializing pane: " + error.ToString());
                ServerError = error.Message;
            }
        }

        /// <summary>
        /// Order matters: templates are reloaded first, then the saved searches and tabs. Setting
        /// SelectedTab in ResetTabs also starts a fetch through the SearchFilter setter, and this
        /// method then starts and awaits one more.
        /// </summary>
        private async Task LoadPaneData()
        {
            RetrieveJobTemplates(true);
            RetrieveSavedSearches();
            await RetrieveInformation();
        }

        /// <summary>
        /// Tab layout by saved-search count: 0 gives only Custom; 1 or 2 give those searches plus
        /// Custom; 3 or more give the first two, a Shared tab with no search of its own, and
        /// Custom. For example, five saved searches give four tabs. Tabs[0] always exists because
        /// Custom is always added.
        /// </summary>
        private void ResetTabs()
        {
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
                    case 3:
                    default:
                        Tabs.Add(new WorkflowPanePanel(SavedSearches[0], SearchPanelType.Selected));
                        Tabs.Add(new WorkflowPanePanel(SavedSearches[1], SearchPanelType.Selected));
                        // The Shared tab starts with no query; SelectedSavedSearch later supplies
                        // its search.
                        Tabs.Add(new WorkflowPanePanel(new SavedSearch(Internal.Properties.Resources.Shared, null, SavedSearchItemType.Search), SearchPanelType.Shared));
                        break;
                }

                Tabs.Add(new WorkflowPanePanel(new SavedSearch(Internal.Properties.Resources.Custom, null, SavedSearchItemType.Search), SearchPanelType.Custom));

                SelectedTab = Tabs[0];
            });
        }

        /// <summary>
        /// Fetches one page of 25 jobs for the selected tab, starting at the given index. Without a
        /// valid search it unsubscribes and clears every card instead. With start 0 the existing
        /// cards are replaced; otherwise the new ones are appended.
        /// </summary>
        private void RetrieveJobs(User user, int start = 0, bool autoExecuteOnStart = false, string autoExecutedJobId = null)
        {
            if (SelectedTab == null || !SelectedTab.IsValidSavedSearch())
            {
                lock (jobCardsLock)
                {
                    WorkflowClientModule.JobsManager.UnsubscribeFromAllJobs();
                    JobCards.ForEach(x => x.Dispose());
                    JobCardsRW.Clear();
                }
                return;
            }

            // If the source query string is a valid search expression, use it in the Q predicate while
            // preserving the Custom filters
            string q = null;
            string search = null;

            var sourceQuery = SelectedTab.GetQuery;

            // A tab query that parses as a search expression becomes the Q predicate, so the
            // filter clause can be combined with it; anything else goes in as free-text Search,
            // and Q then carries only the filter clause.
            if (SearchQuery.IsQuerySearch(sourceQuery))
                q = sourceQuery;
            else
                search = sourceQuery;

            // The Q filter follows SearchFilter; with AllJobs it is the tab's query unchanged.
            // Sorting comes from the tab's saved sort fields.
            var query = new SearchQuery
            {
                Q = GetFilterClause(q),
                Search = search,
                Fields = new List<string>
                 {
                     "jobId",
                     "jobName",
                     "priority",
                     "assignedTo",
                     "assignedType", 
                     "dueDate",
                     "currentStep",
                     "currentStepId"
                 },
                SortFields = SelectedTab.SavedSearch.SortFields,
                Num = 25,
                Start = start
            };

            SearchResult searchResult = null;

            try
            {
                searchResult = WorkflowClientModule.JobsManager.ExecuteSearch(query);
            }
            catch (WorkflowManagerConnectionException error)
            {
                Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                HandleServerError();
            }
            catch (Exception error)
            {
                // Other failures are only logged; the empty fallback below then clears the list on
                // a first page.
                Logger.Log(() => $"Failed to generate correct Search Results: " + error.ToString(), LogCategory.Warning);
            }

            // Null result set should not happen - always return a result
            if (searchResult == null)
            {
                // The fallback has NextStart -1, so paging stops.
                searchResult = new SearchResult()
                {
                    Q = query.Q,
                    Fields = query.Fields.Select(f => new SearchResultField() { Name = f }).ToList(),
                    Results = null,
                    Start = query.Start,
                    Num = query.Num,
                    NextStart = -1 // Indicates NO more jobs
                };
            }

            moreJobs = (searchResult.NextStart == -1) ? false : true;

            //Map to JobCard
            lock (jobCardsLock)
            {
                // Previous subscriptions and cards are dropped only on a first page, so fetching
                // more pages keeps the earlier cards.
                if (start == 0)
                {
                    WorkflowClientModule.JobsManager.UnsubscribeFromAllJobs();
                    JobCards.ForEach(x => x.Dispose());
                    JobCardsRW.Clear();
                }

                searchResult.Results?.ForEach(r =>
                {
                    JobCardsRW.Add(CardFactory(r, query.Q));
                });

                // Tile fields are recomputed for every card, not only the new ones, using the
                // selected tab's field list.
                SetJobTileDisplayFields();

                // The subscription covers all card ids, including those from earlier pages.
                var jobCardIds = JobCards.Select(vm => vm.Id);
                WorkflowClientModule.JobsManager.SubscribeToJobs(jobCardIds.ToList());

                // Marks only the newly created job's card, when it appears in this page, to run
                // automatically on start.
                if (autoExecuteOnStart && autoExecutedJobId != null)
                {
                    var vm = JobCards.Where(x => x.Id == autoExecutedJobId).FirstOrDefault();
                    if (vm != null)
                        vm.AutoExecuteOnStart = autoExecuteOnStart;
                }
            }            
        }

        /// <summary>
        /// Builds up to three tile fields per card, following the tab's field order. jobName and
        /// assignedTo are skipped and unknown names add nothing, so none of them count toward the
        /// three. For example, fields [jobName, dueDate, priority, jobId, jobStatus] give dueDate,
        /// priority, jobId. DisplayNames and Fields are read at the same index, so they must be the
        /// same length.
        /// </summary>
        public void SetJobTileDisplayFields()
        {
            foreach (var job in JobCards)
            {
                ObservableCollection<JobTileField> jobTileFields = new ObservableCollection<JobTileField>();
                for (int i = 0; i < selectedTab.SavedSearch.DisplayNames.Count; i++)
                {
                    if (jobTileFields.Count == 3) break;

                    var displayName = selectedTab.SavedSearch.DisplayNames[i];
                    var fieldName = selectedTab.SavedSearch.Fields[i];

                    switch (fieldName)
                    {
                        case "jobName":
                            continue;
                        case "assignedTo":
                            continue;
                        case "jobId":
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "jobId", Value = job.Id });
                            continue;
                        case "priority":
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "priority", Value = job.Priority });
                            continue;
                        case "dueDate":
                            // Due dates are converted to local time and shown in short date form;
                            // a missing date shows as empty.
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "dueDate", Value = job.DueDate?.ToLocalTime().ToString("d") ?? string.Empty });
                            continue;
                        case "assignedType":
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "assignedType", Value = job.SelectedStep.AssignedType.ToString() });
                            continue;
                        case "jobStatus":
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "jobStatus", Value = job.JobStatus ?? string.Empty });
                            continue;
                        case "jobTemplateName":
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "jobTemplateName", Value = job.JobTemplateName ?? string.Empty });
                            continue;
                        case "currentStepId":
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "currentStepId", Value = job.SelectedStep.StepId });
                            continue;
                        case "currentStep":
                            // The current step tile carries no value; only IsCurrentStep is set.
                            jobTileFields.Add(new JobTileField { DisplayName = displayName, FieldName = "currentStep", IsCurrentStep = true });
                            continue;
                        default:
                            continue;
                    }
                }
                job.JobTileFields = jobTileFields;
            }
        }

        private string GetHighPriorityClause()
        {
            return "priority='High'";
        }

        private string GetOverdueClause(DateTime now)
        {
            // Matches jobs due at or before the given moment, with the time written in RFC 3339
            // form.
            return $"dueDate<='{now.ToRfc3339String()}'";
        }

        private string GetNewClause(DateTime now)
        {
            // Matches jobs created since one day before the given moment.
            var since24Hours = now.AddDays(-1);
            return $"createdDate>='{since24Hours.ToRfc3339String()}'";
        }

        private string GetCreatedJobClause(string jobName)
        {
            // Single quotes in the name are doubled so the literal stays intact, e.g. Roads 'A'
            // becomes 'Roads ''A'''.
            return $"jobName='{jobName?.Replace("'", "''")}'";
        }

        /// <summary>
        /// Makes four statistics calls that share the tab's query and free-text search, each adding
        /// one filter clause. Overdue and new use the same timestamp. Any failure sets all four
        /// counts to zero, and the messages are formatted either way.
        /// </summary>
        private void RetrieveCounts(User user)
        {
            string q = null;
            string search = null;
            var now = DateTime.Now;

            if (SelectedTab != null && SelectedTab.IsValidSavedSearch())
            {
                var sourceQuery = SelectedTab.GetQuery;

                if (SearchQuery.IsQuerySearch(sourceQuery))
                    q = sourceQuery;
                else
                    search = sourceQuery;

                var highPriorityQuery = SearchQuery.CreateFilteredQuery(q, GetHighPriorityClause());
                var overdueQuery = SearchQuery.CreateFilteredQuery(q, GetOverdueClause(now));
                var newQuery = SearchQuery.CreateFilteredQuery(q, GetNewClause(now));

                try
                {
                    TotalJobs = WorkflowClientModule.JobsManager.JobStatistics(q, search).Total;
                    HighPriorityJobs = WorkflowClientModule.JobsManager.JobStatistics(highPriorityQuery, search).Total;
                    OverdueJobs = WorkflowClientModule.JobsManager.JobStatistics(overdueQuery, search).Total;
                    NewJobs = WorkflowClientModule.JobsManager.JobStatistics(newQuery, search).Total;
                }
                catch (WorkflowManagerConnectionException error)
                {
                    Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                    HandleServerError();
                    SetCountsToZero();
                }
                catch (Exception error)
                {
                    Logger.Log(() => $"Failed to generate correct Statistics: " + error.ToString(), LogCategory.Warning);
                    SetCountsToZero();
                }

            }
            else
            {
                SetCountsToZero();
            }

            TotalJobsMessage = string.Format(Internal.Properties.Resources.AllJobsMessage, TotalJobs);
            HighPriorityJobsMessage = string.Format(Internal.Properties.Resources.HighPriorityJobsMessage, HighPriorityJobs);
            OverdueJobsMessage = string.Format(Internal.Properties.Resources.OverdueJobsMessage, OverdueJobs);
            NewJobsMessage = string.Format(Internal.Properties.Resources.NewJobsMessage, NewJobs);
        }

        private void SetCountsToZero()
        {
            TotalJobs = HighPriorityJobs = OverdueJobs = NewJobs = 0L;
        }

        /// <summary>
        /// AllJobs returns the query untouched; the other filters are combined with it through
        /// CreateFilteredQuery. It takes its own timestamp, separate from the one used by
        /// RetrieveCounts.
        /// </summary>
        private string GetFilterClause(string query)
        {
            var now = DateTime.Now;
            string filterClause = string.Empty;
            switch (SearchFilter)
            {
                case SearchResultsFilter.HighPriorityJobs:
                    filterClause = GetHighPriorityClause();
                    break;
                case SearchResultsFilter.OverdueJobs:
                    filterClause = GetOverdueClause(now);
                    break;
                case SearchResultsFilter.NewJobs:
                    filterClause = GetNewClause(now);
                    break;
                case SearchResultsFilter.AllJobs:
                default:
                    return query;
            }

            return SearchQuery.CreateFilteredQuery(query, filterClause);
        }

        /// <summary>
        /// Gets from the selected tab <see cref="SortField"/>
        /// </summary>
        /// <param name="displayNames">Provides a collection of values to be displayed in the combobox.</param>
        /// <param name="fields">Provides the sortfield names to be used when passing fields as the optional orderByFields parameter in JobsManager.ExecuteSearch().</param>
        /// <returns>Returns the ObservableCollection of <see cref="SortField"/> as sort options.</returns>
        private ObservableCollection<SortField> SetSortOptions(List<string> displayNames, List<string> fields)
        {
            // Builds the field options from the tab's parallel lists, skipping currentStep. It
            // adds jobName, priority, dueDate and assignedTo when they are missing, and orders the
            // options by display name. It then appends a null separator and the two shared
            // direction options. For example, [dueDate, currentStep, jobStatus] gives five field
            // options plus the separator and the two directions.
            var sortOptions = new ObservableCollection<SortField>();

            for (int i = 0; i < displayNames.Count; i++)
            {
                if (fields[i] == "currentStep")
                    continue;

                sortOptions.Add(new SortField() { DisplayName = displayNames[i], FieldName = fields[i], IsDirectionalOption = false });
            }
            //check for job name, priority, due date & assigned to
            if (!sortOptions.Any(f => f.FieldName == "jobName"))
                sortOptions.Add(new SortField() { DisplayName = Internal.Properties.Resources.JobName, FieldName = "jobName", IsDirectionalOption = false });
            if (!sortOptions.Any(f => f.FieldName == "priority"))
                sortOptions.Add(new SortField() { DisplayName = Internal.Properties.Resources.Priority, FieldName = "priority", IsDirectionalOption = false });
            if (!sortOptions.Any(f => f.FieldName == "dueDate"))
                sortOptions.Add(new SortField() { DisplayName = Internal.Properties.Resources.DueDate, FieldName = "dueDate", IsDirectionalOption = false });
            if (!sortOptions.Any(f => f.FieldName == "assignedTo"))
                sortOptions.Add(new SortField() { DisplayName = Internal.Properties.Resources.AssignedTo, FieldName = "assignedTo", IsDirectionalOption = false });

            // Sorting happens before the separator and directions are added, so those three always
            // stay at the end.
            sortOptions = new ObservableCollection<SortField>(sortOptions.OrderBy(x => x.DisplayName));

            var fieldname = string.Empty;
            // Checks the option that matches the tab's first saved sort field. With no saved sort,
            // no field option is checked and the direction labels fall back to low-to-high.
            if (SelectedTab.SavedSearch.SortFields.Count > 0)
            {
                fieldname = SelectedTab.SavedSearch.SortFields[0].FieldName;
                foreach (var option in sortOptions)
                {
                    if (option != null && !option.IsDirectionalOption)
                        option.IsChecked = option.FieldName == fieldname;
                }
            }

            ResetSortFieldNames(fieldname);

            sortOptions.Add(null);   // separator
            sortOptions.Add(ascSortField);
            sortOptions.Add(descSortField);

            // With no saved sort the order defaults to ascending; exactly one direction option
            // ends up checked.
            var isDescending = (SelectedTab.SavedSearch.SortFields.Count > 0) ? SelectedTab.SavedSearch.SortFields[0].SortOrder == SortOrder.Desc : false;
            IsDescendingSortOrder = isDescending;
            descSortField.IsChecked = isDescending;
            ascSortField.IsChecked = !isDescending;

            return sortOptions;
        }

        /// <summary>
        /// Chooses direction labels by field kind: jobName and assignedTo get alphabetical labels,
        /// dueDate gets soonest and latest, and all other fields, including an empty name, get
        /// low-to-high. The shared direction fields are created on first use and relabelled after
        /// that.
        /// </summary>
        private void ResetSortFieldNames(string fieldname)
        {
            string asc = string.Empty;
            string desc = string.Empty;

            if (fieldname == "assignedTo" || fieldname == "jobName")
            {
                asc = Internal.Properties.Resources.Alphabetical;
                desc = Internal.Properties.Resources.ReverseAlphabetical;
            }
            else if (fieldname == "dueDate")
            {
                asc = Internal.Properties.Resources.Soonest;
                desc = Internal.Properties.Resources.Latest;
            }
            else
            {
                asc = Internal.Properties.Resources.LowToHigh;
                desc = Internal.Properties.Resources.HighToLow;
            }

            if (ascSortField == null)
                ascSortField = new SortField() { DisplayName = asc, FieldName = SortOrder.Asc.ToString(), SortOrder = SortOrder.Asc, IsDirectionalOption = true };
            else
                ascSortField.DisplayName = asc;

            if (descSortField == null)
                descSortField = new SortField() { DisplayName = desc, FieldName = SortOrder.Desc.ToString(), SortOrder = SortOrder.Desc, IsDirectionalOption = true };
            else
                descSortField.DisplayName = desc;

            // Raises the list change so the view re-reads the direction labels.
            NotifyPropertyChanged(() => SortFieldOptions);
        }

        /// <summary>
        /// Only raises the SelectedTab change; the setter does not run, so the sort options and
        /// filter stay as they are and no query starts.
        /// </summary>
        public void NotifySelectedTabAndRunQuery()
        {
            NotifyPropertyChanged(() => SelectedTab);
        }

        #region Job Templates
        /// <summary>
        /// Clears the template search text, falls back to an empty list on any failure, keeps only
        /// active templates ordered by name, and builds a new view. A filter on the old view does
        /// not carry over to the new one.
        /// </summary>
        internal void RetrieveJobTemplates(bool forceReload = false)
        {
            JobTemplateSearchText = null;
            IEnumerable<JobTemplateDescription> jobTemplates = null;
            try
            {
                IDictionary<string, JobTemplateDescription> jobTemplateMapping = WorkflowClientModule.ConfigurationManager.GetJobTemplates(forceReload);
                jobTemplates = jobTemplateMapping?.Values ?? new List<JobTemplateDescription>();
            }
            catch
            {
                Logger.Log(() => $"Unable to retrieve job templates", LogCategory.Error);
                jobTemplates = new List<JobTemplateDescription>();
            }

            var activeTemplates = jobTemplates.Where(t => t.State == JobTemplateState.Active).OrderBy(t => t.JobTemplateName);

            IsUpdatingTemplates = true;
            JobTemplatesView = CollectionViewSource.GetDefaultView(activeTemplates.Select(template => new JobTemplateViewModel(template, this)));
            SelectedJobTemplateIndex = -1;
            IsUpdatingTemplates = false;
        }

        /// <summary>
        /// Case-insensitive substring match on the template name or description; blank text removes
        /// the filter. For example, "road" matches "Road Edits".
        /// </summary>
        internal void FilterJobTemplates(string text)
        {
            IsUpdatingTemplates = true;
            if (!string.IsNullOrWhiteSpace(text))
            {
                JobTemplatesView.Filter = (item) =>
                {
                    var template = item as JobTemplateViewModel;
                    return template.JobTemplateName.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0 || (template.Description != null && template.Description.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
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
        /// Expects a JobTemplateDescription. It creates one job from the template, reads the first
        /// returned id, and loads that job. On success, the Custom tab is pointed at that job and
        /// queried. A failure notice is shown whenever no job results, including after exceptions.
        /// </summary>
        internal Job CreateJob(object obj)
        {            
            if (IsUpdatingTemplates) return null;

            var jobTemplate = obj as JobTemplateDescription;
            if (jobTemplate == null)
            {
                Logger.Log(() => $"Unable to create job, invalid job template : {obj}", LogCategory.Warning);
                projectHelper.ShowNotification(Internal.Properties.Resources.CreateJob, Internal.Properties.Resources.FailedToCreateJobInvalidTemplate, GENERIC_ERROR_ICON);
                return null;
            }

            Job newJob = null;
            try
            {
                var response = WorkflowClientModule.JobsManager.CreateJobs(jobTemplate.JobTemplateId);
                string id = response.JobIds.FirstOrDefault();
                if (!string.IsNullOrEmpty(id))
                {
                    newJob = WorkflowClientModule.JobsManager.GetJob(id);
                    if (newJob != null)
                    {
                        WorkflowPaneMode = PaneMode.Normal;

                        var searchClause = GetCreatedJobClause(newJob.JobName);
                        // The Custom tab is always added by ResetTabs; its search matches the new
                        // job's name and shows due date, template and step on the tiles.
                        var customTab = Tabs.Where(x => x.PanelType == SearchPanelType.Custom).FirstOrDefault();
                        customTab.SavedSearch = new SavedSearch(Internal.Properties.Resources.Custom, searchClause, SavedSearchItemType.Search)
                        {
                            Fields = new List<string>
                            {
                                "dueDate",
                                "jobTemplateName",
                                "currentStep"
                            },
                            DisplayNames = new List<string>
                            {
                                Internal.Properties.Resources.DueLabel,
                                Internal.Properties.Resources.TypeLabel,
                                Internal.Properties.Resources.StepLabel
                            }
                        };
                        // The backing fields are set directly so the setters' side effects do not
                        // run (rebuilding sort options, and the RunQuery triggered by
                        // SearchFilter). The single RunQuery below then carries the auto-execute
                        // arguments for the new job.
                        selectedTab = customTab;
                        filter = SearchResultsFilter.AllJobs;
                        NotifyPropertyChanged(() => SelectedTab);
                        NotifyPropertyChanged(() => SearchFilter);
                        JobSearchText = searchClause;
                        RunQuery(response.AutoExecutedOnStart, id);
                    }                    
                }
            }
            catch (WorkflowManagerConnectionException error)
            {
                Logger.Log(() => $"Failed to make connection to Workflow Server: " + error.ToString(), LogCategory.Error);
                HandleServerError();
            }
            catch (Exception error)
            {
                Logger.Log(() => $"Unable to create job for job template {jobTemplate.JobTemplateName}: {error.Message}", LogCategory.Warning);
            }

            if (newJob == null)
            {
                projectHelper.ShowNotification(Internal.Properties.Resources.CreateJob, string.Format(Internal.Properties.Resources.FailedToCreateJob, jobTemplate?.JobTemplateName), GENERIC_ERROR_ICON);
            }

            return newJob;
        }
        #endregion
    }
}
