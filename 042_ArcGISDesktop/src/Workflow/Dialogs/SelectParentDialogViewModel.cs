/*
 * Backs the dialog that picks a parent job for a given job in one of three ways: by typed job ID,
 * by a row from a query of all other jobs, or by clearing the parent. InitializeAsync must run
 * first, because it records the job, builds and runs the query, and then creates the commands. The
 * OK command sets ParentJob before it sets DialogResult to true. Dispose disconnects the commands
 * and makes later initialization throw.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.Queries;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Framework;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
	internal class SelectParentDialogViewModel : ViewModelBase, IDisposable
	{
		private bool disposed;

		/// <summary>
		/// ID of the job whose parent is being chosen. The query leaves this ID out, and OK rejects
		/// it when it is typed.
		/// </summary>
		private string JobID { get; set; }

		private Query Query { get; set; }

		private QueryResult QueryResult { get; set; }

		private ReadOnlyObservableCollection<JobQueryRow> queryRows;

        /// <summary>
        /// Only the first row in this collection is read by the OK command.
        /// </summary>
        ObservableCollection<JobQueryRow> selectedRows = new ObservableCollection<JobQueryRow>();

		private JobSelectionType selectedType = JobSelectionType.ByJobID;

		private bool? dialogResult;

		private string jobIDEntered;

		public string Title { get; set; }

        public ReadOnlyObservableCollection<JobQueryRow> QueryRows
        {
            get
            {
                return queryRows;
            }

            internal set
            {
                this.SetProperty(ref queryRows, value, () => QueryRows);
            }
        }

        public ObservableCollection<JobQueryRow> SelectedItems
        {
            get
            {
                return this.selectedRows;
            }

            private set
            {
                this.SetProperty(ref this.selectedRows, value, () => this.SelectedItems);
            }
        }

		public bool? DialogResult
		{
			get { return dialogResult; }
			set
			{
				SetProperty(ref dialogResult, value, () => this.DialogResult);
			}
		}

		public string JobIDEntered
		{
			get { return jobIDEntered; }
			set { SetProperty(ref jobIDEntered, value, () => this.JobIDEntered); }
		}

		public JobSelectionType JobSelectionType
		{
			get
			{
				return selectedType;
			}

			set
			{
				// The new mode is stored and raised first, so the steps below act on it.
				SetProperty(ref selectedType, value, () => JobSelectionType);

				// A typed ID is discarded when the dialog switches to clearing or to list
				// selection.
				if (selectedType == JobSelectionType.ClearJob || selectedType == JobSelectionType.ByJobList)
				{
					JobIDEntered = null;
				}

                if (selectedType == JobSelectionType.ByJobList && QueryResult != null && QueryResult.Rows != null)
                {
                    // Rows are handed to the list only the first time list mode is chosen with
                    // results present, and later switches keep that collection.
                    if (QueryRows == null)
                    {
                        QueryRows = QueryResult.Rows;
                    }
                }
			}
		}

		public Tuple<string, string> ParentJob { get; private set; }

		public RelayCommand CancelCommand { get; set; }

		public RelayCommand OKCommand { get; set; }

		public SelectParentDialogViewModel()
		{
			this.Title = Resources.SelectParentJob;
		}

		public async Task InitializeAsync(string jobID)
		{
			if (disposed)
				throw new ObjectDisposedException("SelectParentDialogViewModel");

			try
			{
				Logger.Log(() => "Initializing select parent dialog", 5, "InitializeAsync");

				// This must be set before CreateQuery runs, because its WHERE clause excludes this
				// ID.
				JobID = jobID;

				Query = CreateQuery();

				await ExecuteQueryAsync();
			}
			catch (ConnectionException e)
			{
                DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Error);
			}

			InitializeCommands();
		}

		protected void InitializeCommands()
		{
			CancelCommand = new RelayCommand(() =>
			{
				DialogResult = false;
			}, () => true, false, false);

			OKCommand = new RelayCommand(async () =>
			{
				if (JobSelectionType == JobSelectionType.ByJobID)
				{
					try
					{
						var jobID = this.JobIDEntered;
						// The typed ID is compared as an exact string with the dialog's own job,
						// so a job cannot be made its own parent.
						if (JobID == jobID)
						{
                            DialogHelper.ShowDialog(Resources.Error, Resources.JobCannotBeItsParent, MessageType.Error);
                            return;
						}

						var job = await WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path).GetJobAsync(jobID);
						if (job == null)
						{
                            DialogHelper.ShowDialog(Resources.Error, Resources.ErrorInvalidJobID, MessageType.Error);
							return;
						}

						this.ParentJob = new Tuple<string, string>(job.ID, job.Name);
						DialogResult = true;
					}
					catch (Exception e)
					{
						// Any lookup failure is logged and shown to the user as an invalid ID.
						Logger.Log(() => $"Error selecting parent job: {e.Message}", 5, "InitializeCommands");
                        DialogHelper.ShowDialog(Resources.Error, Resources.ErrorInvalidJobID, MessageType.Error);
					}
				}
				else if (JobSelectionType == JobSelectionType.ByJobList)
				{
					var item = SelectedItems.FirstOrDefault();
					if (item == null)
					{
                        DialogHelper.ShowDialog(Resources.SelectVersion, Resources.SelectJobFromList, MessageType.Warning);
						return;
					}

					// Column 3 matches JOB_NAME in the query field list, so a change to the
					// field order must change this index.
					this.ParentJob = new Tuple<string, string>(item.JobID, item.Values[3].ToString());
					DialogResult = true;
				}
				else if (JobSelectionType == Desktop.Workflow.Dialogs.JobSelectionType.ClearJob)
				{
					// A pair of nulls tells the caller to remove the parent.
					this.ParentJob = new Tuple<string, string>(null, null);
					DialogResult = true;
				}
			}, () => true, true, false);
		}

		internal Query CreateQuery()
		{
			var query = new Query();
			query.Tables = "JTX_JOBS, JTX_JOB_TYPES";
			query.FieldNames = "JOB_ID, JOB_ID, JOB_TYPE_NAME, JOB_NAME, ASSIGNED_TO";
			query.FieldDescriptions = Resources.FieldDescriptions;
			// The clause joins each job to its type and drops the current job.
			query.WhereClause = "JTX_JOBS.JOB_TYPE_ID=JTX_JOB_TYPES.JOB_TYPE_ID AND JOB_ID != " + ToSqlJobID(JobID);
			return query;
		}

		private static string ToSqlJobID(string jobID)
		{
			// Only a value that parses as a 64-bit integer reaches the SQL text, rewritten in
			// invariant form, so " 42" becomes "42". Anything else, including null, becomes -1.
			long id;
			if (long.TryParse(jobID, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
				return id.ToString(CultureInfo.InvariantCulture);

			return "-1";
		}

		internal async Task ExecuteQueryAsync()
		{
			var manager = WorkflowModule.GetManager<JobsManager>(WorkflowModule.Path);
			try
			{
                // On failure the message is shown and QueryResult stays null, so list mode then
                // shows no rows.
                QueryResult = await manager.ExecuteQueryAsync(Query);
			}
			catch (Exception e)
			{
                DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Error);
			}
		}

		public void Dispose()
		{
			if (this.CancelCommand != null)
			{
				this.CancelCommand.Disconnect();
				this.CancelCommand = null;
			}

			if (this.OKCommand != null)
			{
				this.OKCommand.Disconnect();
				this.OKCommand = null;
			}

			// InitializeAsync checks this flag and throws once it is set.
			disposed = true;
		}
	}
}
