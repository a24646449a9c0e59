/*
 * Drives a dialog that picks a parent for a job in one of three ways: typing a job ID, choosing a
 * row from a list of other jobs, or choosing none. InitializeAsync stores the child job ID, builds
 * a query over jobs joined to job types that leaves that job out, runs it, and then creates the
 * commands. The list rows are published to QueryRows only when the user first switches to list
 * selection with a result available. OK sets ParentJob and a true DialogResult only for a valid
 * choice. Cancel sets DialogResult to false. Dispose disconnects both commands and makes later
 * initialization throw.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.Queries;
using ArcGIS.Desktop.Workflow.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Resources = ArcGIS.Desktop.Internal.Workflow.Properties.Resources;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class SelectParentDialogViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Creates an instance of the dialog view model
        /// </summary>
        public SelectParentDialogViewModel()
        {
            // Title is a plain auto-property without change notification, so it is set here,
            // before any view binds to it.
            Title = Resources.SelectParentJob;
        }

        /// <summary>
        /// Initializes the dialog view model
        /// </summary>
        /// <param name="jobID">The job whose parent is being selected</param>
        public async Task InitializeAsync(string jobID)
        {
            // Dispose nulls the commands and InitializeAsync would rebuild them, so initialization
            // is refused once disposed.
            if (disposed)
                throw new ObjectDisposedException("SelectParentDialogViewModel");

            try
            {
                Logger.Log(() => "Initializing select parent dialog", LogLevel.Fine);
                // JobID must be stored before CreateQuery, which reads it to exclude this job from
                // the candidate list.
                JobID = jobID;
                Query = CreateQuery();
                await ExecuteQueryAsync();
            }
            catch (ConnectionException e)
            {
                // Only connection failures surface here; other query errors are caught and shown
                // inside ExecuteQueryAsync.
                DialogHelper.ShowDialog(Resources.Error, e.Message);
            }

            // Commands are built even after a failed query, so Cancel and selection by typed ID
            // still work.
            InitializeCommands();
        }

        protected void InitializeCommands()
        {
            CancelCommand = new RelayCommand(() =>
            {
                // ParentJob is left unset on cancel; callers tell the outcome apart by
                // DialogResult.
                DialogResult = false;
            }, () => true, false, false);

            OKCommand = new RelayCommand(async () =>
            {
                if (JobSelectionType == JobSelectionType.ByJobID)
                {
                    try
                    {
                        var jobId = this.JobIDEntered;
                        // A job cannot be its own parent: with JobID "42", entering "42" shows an
                        // error and leaves the dialog open.
                        if (JobID == jobId)
                        {
                            DialogHelper.ShowDialog(Resources.Error, Resources.JobCannotBeItsParent);
                            return;
                        }

                        // verify job id
                        var job = await WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobAsync(jobId);
                        // A null lookup result is treated like a bad ID, and DialogResult stays
                        // unset.
                        if (job == null)
                        {
                            DialogHelper.ShowDialog(Resources.Error, Resources.ErrorInvalidJobID);
                            return;
                        }

                        ParentJob = new Tuple<string, string>(job.ID, job.Name);
                        DialogResult = true;
                    }
                    catch (Exception e)
                    {
                        // Any exception from the lookup is logged at Fine level and reported to
                        // the user as an invalid ID; the dialog stays open.
                        Logger.Log(() => "Error selecting parent job: " + e.Message, LogLevel.Fine);
                        DialogHelper.ShowDialog(Resources.Error, Resources.ErrorInvalidJobID);
                    }
                }
                else if (JobSelectionType == JobSelectionType.ByJobList)
                {
                    // Only the first selected row counts, even when several rows are selected.
                    var row = SelectedItems.FirstOrDefault();
                    if (row == null)
                    {
                        DialogHelper.ShowDialog(Resources.SelectVersion,
                            Resources.SelectJobFromList,
                            MessageType.Information);
                        return;
                    }

                    // Values[3] follows the query's field order, where JOB_ID appears twice, so
                    // index 3 corresponds to JOB_NAME.
                    ParentJob = new Tuple<string, string>(row.JobID, row.Values[3].ToString());
                    DialogResult = true;
                }
                else if (JobSelectionType == JobSelectionType.None)
                {
                    // Choosing none still reports success, with both parts of the pair null, so
                    // callers see a true DialogResult carrying no parent.
                    ParentJob = new Tuple<string, string>(null, null);
                    DialogResult = true;
                }
            }, () => true);
        }

        #region properties

        /// <summary>
        /// Returns the job id
        /// </summary>
        string JobID { get; set; }

        /// <summary>
        /// A query to return the candidate parent jobs.
        /// </summary>
        Query Query { get; set; }

        /// <summary>
        /// Result of running the query.
        /// </summary>
        QueryResult QueryResult { get; set; }

        /// <summary>
        /// Sets the dialog title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Rows to display in the multivalue view
        /// </summary>
        public ReadOnlyObservableCollection<JobQueryRow> QueryRows
        {
            get { return queryRows; }
            internal set { SetProperty(ref queryRows, value, () => QueryRows); }
        }
        private ReadOnlyObservableCollection<JobQueryRow> queryRows;

        /// <summary>
        /// The list of selected items.
        /// </summary>
        public ObservableCollection<JobQueryRow> SelectedItems
        {
            get { return selectedRows; }
            private set { SetProperty(ref selectedRows, value, () => SelectedItems); }
        }
        private ObservableCollection<JobQueryRow> selectedRows = new ObservableCollection<JobQueryRow>();

        /// <summary>
        /// Indicates whether the dialog was closed with OK
        /// </summary>
        public bool? DialogResult
        {
            get { return dialogResult; }
            set { SetProperty(ref dialogResult, value, () => DialogResult); }
        }
        private bool? dialogResult;

        /// <summary>
        /// The job ID entered by the user
        /// </summary>
        public string JobIDEntered
        {
            get { return jobIDEntered; }
            set { SetProperty(ref jobIDEntered, value, () => JobIDEntered); }
        }
        private string jobIDEntered;

        /// <summary>
        /// What option did the user select
        /// </summary>
        public JobSelectionType JobSelectionType
        {
            get
            {
                return selectedType;
            }
            set
            {
                SetProperty(ref selectedType, value, () => JobSelectionType);
                // These side effects run on every assignment, even when SetProperty found the
                // value unchanged.
                if (selectedType == JobSelectionType.None || selectedType == JobSelectionType.ByJobList)
                    JobIDEntered = null;

                if (selectedType == JobSelectionType.ByJobList &&
                    QueryResult != null)
                {
                    // Rows are published once: only while QueryRows is still null and the query
                    // produced rows.
                    if (QueryResult.Rows != null && QueryRows == null)
                        QueryRows = QueryResult.Rows;
                }
            }
        }
        /// <summary>
        /// Typed-ID entry is the initial mode, so the list stays unpublished until the user
        /// switches to it.
        /// </summary>
        JobSelectionType selectedType = JobSelectionType.ByJobID;

        public Tuple<string, string> ParentJob
        {
            get; private set;
        }
        #endregion

        #region commands

        /// <summary>
        /// Cancel button
        /// </summary>
        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// OK button
        /// </summary>
        public RelayCommand OKCommand { get; set; }
        #endregion

        #region private methods

        internal Query CreateQuery()
        {
            long id;
            // Only a numeric JobID adds the exclusion. For example, "42" yields the where clause
            // "JTX_JOBS.JOB_TYPE_ID=JTX_JOB_TYPES.JOB_TYPE_ID AND JOB_ID != 42", while a
            // non-numeric ID keeps only the join condition.
            var excludeJob = long.TryParse(JobID, out id) ? " AND JOB_ID != " + id : string.Empty;
            var query = new Query() { Tables = "JTX_JOBS, JTX_JOB_TYPES",
                FieldNames = "JOB_ID, JOB_ID, JOB_TYPE_NAME, JOB_NAME, ASSIGNED_TO",
                FieldDescriptions = Resources.FieldDescriptions,
                WhereClause = "JTX_JOBS.JOB_TYPE_ID=JTX_JOB_TYPES.JOB_TYPE_ID" + excludeJob };
            return query;
        }

        internal async Task ExecuteQueryAsync()
        {
            var mgr = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path);
            try
            {
                // On failure QueryResult keeps its previous value, which is null on the first run,
                // so switching to list mode then publishes no rows.
                QueryResult = await mgr.ExecuteQueryAsync(Query);
            }
            catch (Exception e)
            {
                DialogHelper.ShowDialog(Resources.Error, e.Message);
            }
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Set by Dispose and checked by InitializeAsync.
        /// </summary>
        private bool disposed = false;
        public void Dispose()
        {
            // The null checks let Dispose run more than once without disconnecting a command
            // twice.
            if (CancelCommand != null)
            {
                CancelCommand.Disconnect();
                CancelCommand = null;
            }

            if (OKCommand != null)
            {
                OKCommand.Disconnect();
                OKCommand = null;
            }

            disposed = true;
        }

        #endregion
    }
}
