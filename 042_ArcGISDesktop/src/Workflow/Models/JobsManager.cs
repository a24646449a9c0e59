/*
 * Acts as the job-side gateway of the workflow module. It looks up an IJobService for its Path on
 * first use and sends to it queries, job edits, holds, attachments, location work and offline
 * transfers. It reshapes the raw object arrays the service returns into job, hold, dependency,
 * extended-property and linked-record models. Most operations come in pairs: the synchronous form
 * checks that it runs on the queued worker thread, and the asynchronous form either wraps it in
 * QueuedTask.Run or returns the service task directly. After a change, OnJobUpdated re-reads the
 * job and raises JobUpdated. The class also implements IJobSync, so the service can call back into
 * it to build the query tree and to prompt the user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Exceptions;
using Interop = ArcGIS.Core.Internal.Interop;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using Layer = ArcGIS.Desktop.Mapping.Layer;
using MapLockDescriptor = ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.MapLockDescriptor;
using ActivityRecord = ArcGIS.Desktop.Workflow.Models.JobModels.ActivityRecord;
using AuxRecord = ArcGIS.Desktop.Workflow.Models.JobModels.AuxRecord;
using AuxRecordFieldMLT = ArcGIS.Desktop.Workflow.Models.JobModels.AuxRecordFieldMLT;
using AuxRecordFieldValueList = ArcGIS.Desktop.Workflow.Models.JobModels.AuxRecordFieldValueList;
using AuxRecordFieldValueText = ArcGIS.Desktop.Workflow.Models.JobModels.AuxRecordFieldValueText;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;
using DependencyItemViewModel = ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels.DependencyItemViewModel;
using DependencyType = ArcGIS.Desktop.Workflow.Models.JobModels.DependencyType;
using ExecutionStatus = ArcGIS.Desktop.Workflow.Models.JobModels.ExecutionStatus;
using ExtendedPropertiesDisplayType = ArcGIS.Desktop.Workflow.Models.JobModels.ExtendedPropertiesDisplayType;
using FieldType = ArcGIS.Core.Data.FieldType;
using HoldDependencyViewModel = ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels.HoldDependencyViewModel;
using HoldItemViewModel = ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels.HoldItemViewModel;
using IJobService = ServiceContracts.IJobService;
using IJobSync = ServiceContracts.IJobSync;
using JobAttachment = ArcGIS.Desktop.Workflow.Models.JobModels.JobAttachment;
using JobAttachmentType = ArcGIS.Desktop.Workflow.Models.JobModels.JobAttachmentType;
using JobIdentifier = ArcGIS.Desktop.Workflow.Models.JobModels.JobIdentifier;
using JobStage = ArcGIS.Desktop.Workflow.Models.JobModels.JobStage;
using JobSummaryModel = ArcGIS.Desktop.Workflow.Models.JobModels.JobSummary;
using JobWorkflow = ArcGIS.Desktop.Workflow.Models.JobModels.JobWorkflow;
using LinkedRecordFieldMLT = ArcGIS.Desktop.Workflow.Models.JobModels.LinkedRecordFieldMLT;
using LinkedRecordFieldValueList = ArcGIS.Desktop.Workflow.Models.JobModels.LinkedRecordFieldValueList;
using LinkedRecordFieldValueText = ArcGIS.Desktop.Workflow.Models.JobModels.LinkedRecordFieldValueText;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using LinkedTables = ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels.LinkedTable;
using MLTLoader = ArcGIS.Desktop.Workflow.Models.JobModels.MLTLoader;
using MLTModel = ArcGIS.Desktop.Internal.Workflow.Dialogs.MLTFieldViewModel;
using StatusHelpers = ArcGIS.Desktop.Workflow.Models.JobModels.StatusHelpers;
using Table = ArcGIS.Core.Data.Table;
using WorkflowPath = ArcGIS.Desktop.Workflow.Models.JobModels.WorkflowPath;
using WorkflowStepDetails = ArcGIS.Desktop.Workflow.Models.JobModels.WorkflowStepDetails;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
// ReSharper disable RedundantNameQualifier

namespace ArcGIS.Desktop.Workflow.Models
{
	/// <summary>
	/// Implements IJobSync so the service it advises can call back into it. Query-tree building,
	/// credential prompts and login errors all arrive through those callbacks rather than through
	/// return values.
	/// </summary>
	public sealed class JobsManager : IInternalWorkflowManager, IDisposable, IJobSync
	{
		/// <summary>
		/// Number of columns in one hold row, read as indexes 0 to 8 by CreateHoldItem. The row
		/// count is the total element count of the two-dimensional hold array divided by this. For
		/// example, 27 elements give 3 holds.
		/// </summary>
		const int HOLD_RECORD_SIZE = 9;

		/// <summary>
		/// Set by Dispose. From then on the JobService getter throws instead of looking up a new
		/// service.
		/// </summary>
		bool disposed;
		/// <summary>
		/// Filled lazily by the JobService getter and cleared again on dispose. Other members
		/// should reach the service through the getter, not through this field.
		/// </summary>
		IJobService jobService;

		#region IJobsManager
		/// <summary>
		/// Top-level query containers only. Nested containers and queries hang off these through
		/// the query tree builder, and the collection is refilled each time GetQueriesAsync runs.
		/// </summary>
		ObservableCollection<Queries.QueryContainer> qcRoots;
		/// <summary>
		/// Read-only wrapper over qcRoots. Observers see additions and clears as they happen but
		/// cannot change the collection themselves.
		/// </summary>
		ReadOnlyObservableCollection<Queries.QueryContainer> roQCRoots;

		/// <summary>
		/// Key used to find the job service, the connection manager, the configuration manager and
		/// the current user. It must be set before the first service access.
		/// </summary>
		string IInternalWorkflowManager.Path { get; set; }
		/// <summary>
		/// Shorthand so that members of the class can read the explicitly implemented interface
		/// property without casting each time.
		/// </summary>
		string Path => (this as IInternalWorkflowManager).Path;


		/// <summary>
		/// Invoked by IJobSync.OnPromptUser to answer prompts raised by the service. It has to be
		/// assigned before the service may prompt, because it is called without a null check.
		/// </summary>
		internal Func<string, string, MessageBoxButton, MessageBoxResult> PromptCallback { get; set; }

		/// <summary>
		/// Holds the container and query lookup that the IJobSync callbacks build while a query
		/// load is running. It is reset at the end of each load.
		/// </summary>
		Queries.QueryTreeBuilder queryTreeBuilder = new Queries.QueryTreeBuilder();

		/// <summary>
		/// Only creates the query collections. The job service is not resolved here but on the
		/// first JobService access.
		/// </summary>
		internal JobsManager()
		{
			qcRoots = new ObservableCollection<Queries.QueryContainer>();
			roQCRoots = new ReadOnlyObservableCollection<Queries.QueryContainer>(qcRoots);
		}

		/// <summary>
		/// Finalizer path. It runs the same cleanup as Dispose when the object was never disposed
		/// explicitly.
		/// </summary>
		~JobsManager()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			// The cleanup has already run, so the finalizer is not needed any more.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposing flag is not consulted, so explicit disposal and finalization do exactly
		/// the same work.
		/// </summary>
		void Dispose(bool disposing)
		{
			// Removes this instance from the service's callback list and drops the reference. Any
			// exception is caught and ignored, so neither Dispose nor the finalizer can throw from
			// here.
			try
			{
				(jobService as IDesktopServiceRegisterSync)?.Unadvise();
				jobService = null;
				disposed = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Resolves the service lazily and advises it with this instance so that IJobSync callbacks
		/// arrive here. If the lookup returns null, the next access simply tries again.
		/// </summary>
		internal IJobService JobService
		{
			get
			{
				// Once disposed, every member that goes through this getter fails with
				// ObjectDisposedException, including all query, job and hold operations.
				if (disposed)
					throw new ObjectDisposedException(nameof(JobService));
				if (jobService == null)
				{
					// The lookup is keyed by Path. Registration for callbacks happens only when a
					// new service is obtained, so each service instance is advised once.
					jobService = ServiceRegistry.Find<IJobService>(Path);
					(jobService as IDesktopServiceRegisterSync)?.Advise(this);
				}
				return jobService;
			}
		}

		/// <summary>
		/// Exposed so views can bind to the root containers that GetQueriesAsync fills.
		/// </summary>
		internal ReadOnlyObservableCollection<Queries.QueryContainer> QueryContainers => roQCRoots;

		/// <summary>
		/// Starts with an empty delegate, so raising the event never needs a null check even with
		/// no subscribers.
		/// </summary>
		EventHandler<JobUpdatedEventArgs> _jobUpdated = delegate { };

		internal event EventHandler<JobUpdatedEventArgs> JobUpdated
		{
			add => _jobUpdated += value;
			remove => _jobUpdated -= value;
		}

		/// <summary>
		/// Fire-and-forget refresh used after most writes. It re-reads the job from the service and
		/// raises JobUpdated with the fresh model. A missing job or any exception is only logged,
		/// so callers that do not await it are never disturbed.
		/// </summary>
		internal async void OnJobUpdated(object sender, string jobID)
		{
			try
			{
				JobModels.Job job = await GetJobAsync(jobID);
				if (job != null)
				{
					// Handlers receive the newly fetched job, not the object the caller changed,
					// so they see values as the service stored them.
					_jobUpdated(sender, new JobUpdatedEventArgs(jobID, job));
				}
				else
				{
					Logger.Log(() => $"Job ${jobID} cannot be found. The job has likely been deleted", LogMessageType.Debug, nameof(OnJobUpdated));
				}
			}
			catch (Exception e)
			{
				Logger.Log(() => $"Unable to refresh job {jobID} : {e.Message}", LogMessageType.Debug, nameof(OnJobUpdated));
			}
		}

		/// <summary>
		/// Variant used when the ID passed in is an ID2 value or when the workflow must be
		/// refreshed as well. The event is raised with the fetched job's own ID. A job that cannot
		/// be found ends up in the catch and is only logged.
		/// </summary>
		internal async void OnJobUpdated(object sender, string jobID2, bool bChainWorkflowUpdated, bool bForceRefresh = false)
		{
			try
			{
				JobModels.Job job = await GetJobAsync(jobID2);
				_jobUpdated(sender, new JobUpdatedEventArgs(job.ID, job, bForceRefresh));
				// A forced refresh suppresses the chained WorkflowUpdated event even when
				// bChainWorkflowUpdated is true.
				if (bChainWorkflowUpdated && !bForceRefresh)
					OnWorkflowUpdated(sender, job);
			}
			catch (Exception e)
			{
				Logger.Log(() => $"Unable to refresh job {jobID2} : {e.Message}", LogMessageType.Debug, nameof(OnJobUpdated));
			}
		}

		/// <summary>
		/// Empty default delegate, as for JobUpdated, so OnWorkflowUpdated can invoke it directly.
		/// </summary>
		EventHandler<JobModels.Job> workflowUpdated = delegate { };

		internal event EventHandler<JobModels.Job> WorkflowUpdated
		{
			add => workflowUpdated += value;
			remove => workflowUpdated -= value;
		}

		/// <summary>
		/// Raises WorkflowUpdated synchronously on the caller's thread. An exception from any
		/// handler stops the remaining handlers and is logged instead of propagating.
		/// </summary>
		internal void OnWorkflowUpdated(object sender, JobModels.Job job)
		{
			try
			{
				workflowUpdated(sender, job);
			}
			catch (Exception e)
			{
				Logger.Log(() => $"Unable to refresh workflow for job {job.ID} : {e.Message}", LogMessageType.Debug, nameof(OnWorkflowUpdated));
			}
		}

		/// <summary>
		/// Field-like event with an empty default. It is exposed to subscribers through the
		/// explicit accessor pair below.
		/// </summary>
		event EventHandler<JobExecutionStatusChangedEventArgs> jobExecutionStatusChanged = delegate { };

		internal event EventHandler<JobExecutionStatusChangedEventArgs> JobExecutionStatusChanged
		{
			add => jobExecutionStatusChanged += value;
			remove => jobExecutionStatusChanged -= value;
		}

		/// <summary>
		/// Raised synchronously with no exception guard. A handler that throws propagates to
		/// whoever reports the status change.
		/// </summary>
		internal void OnJobExecutionStatusChanged(object sender, string jobID, string stepID, ExecutionStatus status, bool proceedToNext)
		{
			jobExecutionStatusChanged(sender, new JobExecutionStatusChangedEventArgs(jobID, stepID, status, proceedToNext));
		}

		/// <summary>
		/// Runs the synchronous version on the queued worker thread so its thread check passes.
		/// </summary>
		internal Task<string> ExecuteQueryXMLAsync(string queryName)
		{
			return QueuedTask.Run(() => ExecuteQueryXML(queryName));
		}

		/// <summary>
		/// Must be called on the queued worker thread. The service's invalid-query error code
		/// becomes InvalidQueryException, and every other COM error is rethrown unchanged.
		/// </summary>
		public string ExecuteQueryXML(string queryName)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				return JobService.ExecuteJobQuery(queryName);
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				throw;
			}
		}

		/// <summary>
		/// Unlike the name-based overload, this one hands back the service's own task without a
		/// QueuedTask wrapper.
		/// </summary>
		internal Task<string> ExecuteQueryXMLAsync(int queryID)
		{
			return JobService.ExecuteJobQueryByID(queryID);
		}

		/// <summary>
		/// Blocks the queued worker thread until the ID-based service task completes.
		/// </summary>
		public string ExecuteQueryXML(int queryID)
		{
			Interop.ThrowOnWrongThread();
			return TaskHelper.GetResult(ExecuteQueryXMLAsync(queryID));
		}


		/// <summary>
		/// Query lookup by name and parsing both run on the worker thread. The result is parsed
		/// from the XML the service returns.
		/// </summary>
		internal Task<Queries.QueryResult> ExecuteQueryAsync(string queryName)
		{
			return QueuedTask.Run(() => Queries.QueryResult.Parse(ExecuteQueryXML(queryName)));
		}

		public Queries.QueryResult ExecuteQuery(string queryName)
		{
			return Queries.QueryResult.Parse(ExecuteQueryXML(queryName));
		}

		/// <summary>
		/// Awaits the service task and then parses its XML into a QueryResult.
		/// </summary>
		internal async Task<Queries.QueryResult> ExecuteQueryAsync(int queryID)
		{
			return Queries.QueryResult.Parse(await ExecuteQueryXMLAsync(queryID));
		}

		public Queries.QueryResult ExecuteQuery(int queryID)
		{
			return Queries.QueryResult.Parse(ExecuteQueryXML(queryID));
		}

		internal Task<Queries.QueryResult> ExecuteQueryAsync(Queries.Query query)
		{
			return QueuedTask.Run(() => ExecuteQuery(query));
		}

		/// <summary>
		/// Copies the query definition into the service's struct and passes it by reference, as the
		/// service call requires. Invalid-query errors are mapped the same way as in the named and
		/// ID-based forms.
		/// </summary>
		internal Queries.QueryResult ExecuteQuery(Queries.Query query)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				ServiceContracts.JobQueryStruct qdef = new ServiceContracts.JobQueryStruct
				{
					fieldDescriptions = query.FieldDescriptions,
					fieldNames = query.FieldNames,
					orderBy = query.OrderBy,
					tables = query.Tables,
					whereClause = query.WhereClause
				};
				return Queries.QueryResult.Parse(JobService.ExecuteJobQueryByQueryDef(ref qdef));
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				throw;
			}
		}

		/// <summary>
		/// Passes paging straight through: start is the first result position and num the page
		/// size. Sort fields are pairs of strings as the service expects them.
		/// </summary>
		public async Task<Queries.QueryResult> ExecuteJobSearchAsync(string q, List<string> fields, List<Tuple<string, string>> sortFields, int start, int num)
		{
			return await JobService.ExecuteJobSearch(q, fields, sortFields, start, num);
		}


		/// <summary>
		/// The order matters. The roots are cleared first. The service call then fires
		/// OnAddQueryContainer and OnAddQuery once per item, which refills qcRoots through the
		/// builder. Only after that are the containers sorted and the builder reset, so the next
		/// load starts from an empty tree.
		/// </summary>
		internal async Task GetQueriesAsync()
		{
			qcRoots.Clear();
			await JobService.GetJobQueries();
			foreach (Queries.QueryContainer qCont in qcRoots)
				qCont.Sort();
			queryTreeBuilder.Reset();
		}

		/// <summary>
		/// Service callback for one container. A parentID of 0 marks a top-level container, which
		/// is the only kind added directly to qcRoots; others attach to their parent inside the
		/// builder.
		/// </summary>
		void IJobSync.OnAddQueryContainer(bool isUserQueryContainer, int parentID, int containerID, string containerName)
		{
			Queries.QueryContainer qc = queryTreeBuilder.AddContainer(parentID, containerID, containerName, isUserQueryContainer);
			if (parentID == 0)
				qcRoots.Add(qc);
		}

		/// <summary>
		/// Service callback for one query. The builder attaches it to the container with the given
		/// parentID.
		/// </summary>
		void IJobSync.OnAddQuery(bool isUserQuery, int parentID, int queryID, string queryName)
		{
			queryTreeBuilder.AddQuery(parentID, queryID, queryName, isUserQuery);
		}

		/// <summary>
		/// Runs the lookup on the worker thread and returns the full saved definition of one query.
		/// </summary>
		internal Task<Queries.QueryDetails> GetJobQueryAsync(int queryID)
		{
			return QueuedTask.Run(() => JobService.GetJobQuery(queryID));
		}

		internal Task<int> CreateJobQueryAsync(int queryContainerID, Queries.QueryDetails query)
		{
			return QueuedTask.Run(() => CreateJobQuery(queryContainerID, query));
		}

		/// <summary>
		/// Returns the ID the service assigns to the new query. A name clash reported by the
		/// service becomes DuplicateQueryException, and an invalid definition becomes
		/// InvalidQueryException.
		/// </summary>
		internal int CreateJobQuery(int queryContainerID, Queries.QueryDetails query)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				ServiceContracts.JobQueryDetailsStruct qdef = new ServiceContracts.JobQueryDetailsStruct
				{
					queryName = query.QueryName,
					fieldDescriptions = query.FieldDescriptions,
					fieldNames = query.FieldNames,
					orderBy = query.OrderBy,
					tables = query.Tables,
					whereClause = query.WhereClause,
					sysWhereClause = query.SysWhereClause,
					editMode = (int)query.EditMode
				};
				return JobService.CreateJobQuery(queryContainerID, ref qdef);
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				if (comException.ErrorCode == WorkflowErrorCodes.E_JTXCORE_ERR_OTHER_NAME)
					throw new DuplicateQueryException(comException.Message, comException);
				throw;
			}
		}

		internal Task UpdateJobQueryAsync(int queryContainerID, Queries.QueryDetails query)
		{
			return QueuedTask.Run(() => UpdateJobQuery(queryContainerID, query));
		}

		/// <summary>
		/// Same mapping as CreateJobQuery, but it also sends the existing QueryID so that the
		/// service updates the query in place.
		/// </summary>
		internal void UpdateJobQuery(int queryContainerID, Queries.QueryDetails query)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				ServiceContracts.JobQueryDetailsStruct qdef = new ServiceContracts.JobQueryDetailsStruct
				{
					queryID = query.QueryID,
					queryName = query.QueryName,
					fieldDescriptions = query.FieldDescriptions,
					fieldNames = query.FieldNames,
					orderBy = query.OrderBy,
					tables = query.Tables,
					whereClause = query.WhereClause,
					sysWhereClause = query.SysWhereClause,
					editMode = (int)query.EditMode
				};
				JobService.UpdateJobQuery(queryContainerID, ref qdef);
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				if (comException.ErrorCode == WorkflowErrorCodes.E_JTXCORE_ERR_OTHER_NAME)
					throw new DuplicateQueryException(comException.Message, comException);
				throw;
			}
		}

		internal Task DeleteJobQueryAsync(int queryID, int queryContainerID)
		{
			return QueuedTask.Run(() => DeleteJobQuery(queryID, queryContainerID));
		}

		/// <summary>
		/// Removes the query from the given container. Only the invalid-query error code is
		/// translated here.
		/// </summary>
		internal void DeleteJobQuery(int queryID, int queryContainerID)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				JobService.DeleteJobQuery(queryID, queryContainerID);
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				throw;
			}
		}
		#endregion
		#region jobs

		/// <summary>
		/// Returns the values held in one field of the jobs table, computed on the worker thread.
		/// </summary>
		internal Task<string[]> GetJobsTableValuesAsync(string fieldName)
		{
			return QueuedTask.Run(() => JobService.GetJobsTableValues(fieldName));
		}


		internal Task<string> ConstructDefQueryByJobQueryIDAsync(int queryID)
		{
			return QueuedTask.Run(() => ConstructDefQueryByJobQueryID(queryID));
		}

		internal Task<string> ConstructCompleteDefQueryAsync(int queryID)
		{
			return QueuedTask.Run(() => ConstructCompleteDefQuery(queryID));
		}

		/// <summary>
		/// Asks the service to build a definition query from a saved job query. An invalid query ID
		/// or definition surfaces as InvalidQueryException.
		/// </summary>
		internal string ConstructDefQueryByJobQueryID(int queryID)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				return JobService.ConstructDefQueryByJobQueryID(queryID);
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				throw;
			}
		}

		/// <summary>
		/// Counterpart of ConstructDefQueryByJobQueryID that calls the service's complete variant,
		/// with the same error mapping.
		/// </summary>
		internal string ConstructCompleteDefQuery(int queryID)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				return JobService.ConstructCompleteDefQuery(queryID);
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
					throw new InvalidQueryException(comException.Message, comException);
				throw;
			}
		}

		/// <summary>
		/// Rejects a null or empty job type before contacting the service and returns the new job's
		/// ID.
		/// </summary>
		internal Task<string> CreateJobAsync(string jobTypeID)
		{
			if (string.IsNullOrEmpty(jobTypeID))
				throw new InvalidJobTypeException();
			return JobService.CreateJob(jobTypeID);
		}

		/// <summary>
		/// Creates one job per location of the given project map, or a single job when merge is
		/// set. The locations are buffered by bufferDistance in bufferUnits; the default is 0
		/// metres, which means no buffer.
		/// </summary>
		internal Task<string[]> CreateJobsWithLOIAsync(string jobTypeID, int projectID, int mapID, bool merge, double bufferDistance = 0d, esriUnits bufferUnits = esriUnits.esriMeters)
		{
			if (string.IsNullOrEmpty(jobTypeID))
				throw new InvalidJobTypeException();
			return JobService.CreateJobsWithLOI(jobTypeID, projectID, mapID, merge, bufferDistance, bufferUnits);
		}

		/// <summary>
		/// Blocks until the service returns the new job's ID. Unlike CreateJobAsync, it passes the
		/// job type straight to the service without checking it.
		/// </summary>
		public string CreateNewJob(string jobTypeID)
		{
			Interop.ThrowOnWrongThread();
			return TaskHelper.GetResult(JobService.CreateJob(jobTypeID));
		}

		/// <summary>
		/// Splits the IDs into closable and not closable by fetching each job in turn. A job that
		/// is missing, already closed or unavailable is not closable. The rest are closed in one
		/// service call and then refreshed. For example, with jobs 1, 2 and 3 where 2 is already
		/// closed, 1 and 3 are closed and the result is just 2.
		/// </summary>
		internal async Task<string[]> CloseJobsAsync(string[] jobIDs)
		{
			try
			{
				List<string> jobIDsCloseList = new List<string>();
				List<string> jobIDsCanNotCloseList = new List<string>();
				for (int i = 0; i < jobIDs.Count(); i++)
				{
					JobModels.Job job = await GetJobAsync(jobIDs[i]);
					if (job == null || job.Stage == JobStage.Closed || job.IsUnavailable)
					{
						jobIDsCanNotCloseList.Add(jobIDs[i]);
					}
					else
					{
						jobIDsCloseList.Add(jobIDs[i]);
					}
				}
				string[] jobIDsToClose = jobIDsCloseList.ToArray();
				string[] jobIDsCanNotClose = jobIDsCanNotCloseList.ToArray();
				// Called even when no job qualified, in which case an empty array is sent.
				await JobService.CloseJobs(jobIDsToClose);
				foreach (string jobID in jobIDsToClose)
				{
					// Fire-and-forget refresh for each closed job. The method returns before these
					// refreshes finish.
					OnJobUpdated(this, jobID);
				}
				return jobIDsCanNotClose;
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
					throw new NotConnectedException(comException.Message, comException);
				throw new Exception(comException.Message);
			}
		}

		/// <summary>
		/// Mirror of CloseJobsAsync. Only jobs that exist, are available and are currently in the
		/// Closed stage are reopened; the IDs that were skipped are returned.
		/// </summary>
		internal async Task<string[]> ReopenJobsAsync(string[] jobIDs)
		{
			try
			{
				List<string> jobIDsReopenList = new List<string>();
				List<string> jobIDsCanNotReopenList = new List<string>();
				for (int i = 0; i < jobIDs.Count(); i++)
				{
					JobModels.Job job = await GetJobAsync(jobIDs[i]);
					if (job == null || job.Stage != JobStage.Closed || job.IsUnavailable)
					{
						jobIDsCanNotReopenList.Add(jobIDs[i]);
					}
					else
					{
						jobIDsReopenList.Add(jobIDs[i]);
					}
				}
				string[] jobIDsToReopen = jobIDsReopenList.ToArray();
				string[] jobIDsCanNotReopen = jobIDsCanNotReopenList.ToArray();
				await JobService.ReopenJobs(jobIDsToReopen);
				foreach (string jobID in jobIDsToReopen)
				{
					OnJobUpdated(this, jobID);
				}
				return jobIDsCanNotReopen;
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
					throw new NotConnectedException(comException.Message, comException);
				throw new Exception(comException.Message);
			}
		}

		/// <summary>
		/// Synchronous form that checks the calling thread and then blocks until the asynchronous
		/// close finishes. The returned list holds the IDs that could not be closed.
		/// </summary>
		public IReadOnlyList<string> CloseJobs(IReadOnlyList<string> jobIDs)
		{
			TaskHelper.ThrowOnWrongThread();
			return TaskHelper.GetResult(CloseJobsAsync(jobIDs.ToArray()));
		}

		/// <summary>
		/// Synchronous form of ReopenJobsAsync. The returned list holds the IDs that could not be
		/// reopened.
		/// </summary>
		public IReadOnlyList<string> ReopenJobs(IReadOnlyList<string> jobIDs)
		{
			TaskHelper.ThrowOnWrongThread();
			return TaskHelper.GetResult(ReopenJobsAsync(jobIDs.ToArray()));
		}

		/// <summary>
		/// Shows a progressor while version deletion runs on the worker thread. The progressor
		/// source is disposed once the call completes.
		/// </summary>
		internal async Task<string[]> DeleteVersionsAsync(string[] jobIDs)
		{
			using (ProgressorSource progSource = new ProgressorSource(Resources.DeletingVersions))
			{
				return await QueuedTask.Run<string[]>(() => DeleteVersions(jobIDs), progSource.Progressor);
			}
		}

		/// <summary>
		/// Of the two flags passed to DeleteJobData, this call sets the first and clears the
		/// second. DeleteMaps does the reverse, and DeleteJobs passes its deleteVersion argument
		/// and true. The IDs the service returns are passed straight back.
		/// </summary>
		public string[] DeleteVersions(string[] jobIDs)
		{
			return JobService.DeleteJobData(jobIDs, true, false);
		}

		internal async Task<string[]> DeleteMapsAsync(string[] jobIDs)
		{
			using (ProgressorSource progSource = new ProgressorSource(Resources.DeletingMaps, true))
			{
				return await QueuedTask.Run<string[]>(() => DeleteMaps(jobIDs), progSource.Progressor);
			}
		}

		public string[] DeleteMaps(string[] jobIDs)
		{
			return JobService.DeleteJobData(jobIDs, false, true);
		}

		internal async Task<string[]> DeleteJobsAsync(string[] jobIDs, bool deleteVersion, bool deleteHistory)
		{
			using (ProgressorSource progSource = new ProgressorSource(Resources.DeletingJobs))
			{
				return await QueuedTask.Run<string[]>(() => DeleteJobs(jobIDs, deleteVersion, deleteHistory), progSource.Progressor);
			}
		}

		/// <summary>
		/// Two steps. Job data is removed first, and only the IDs returned by that step are then
		/// deleted, together with their history when deleteHistory is set. A job whose data step is
		/// not reported back is therefore left in place.
		/// </summary>
		public string[] DeleteJobs(string[] jobIDs, bool deleteVersion, bool deleteHistory)
		{
			string[] jobIDsToDelete = JobService.DeleteJobData(jobIDs, deleteVersion, true);
			JobService.DeleteJobs(jobIDsToDelete, deleteHistory);
			return jobIDsToDelete;
		}

		/// <summary>
		/// Resolves to null when the service cannot find the job. OnJobUpdated relies on this to
		/// detect deleted jobs.
		/// </summary>
		internal Task<JobModels.Job> GetJobAsync(string jobID)
		{
			return JobService.GetJob(jobID);
		}

		/// <summary>
		/// Loads the jobs one at a time on the worker thread. Each input ID produces exactly one
		/// tuple, in input order. A lookup that throws yields a null job instead of failing the
		/// whole batch.
		/// </summary>
		internal Task<List<Tuple<string, JobModels.Job>>> GetJobsAsync(IEnumerable<string> jobIDs)
		{
			return QueuedTask.Run(() =>
				{
					List<Tuple<string, JobModels.Job>> jobTuples = new List<Tuple<string, JobModels.Job>>();
					foreach (var jobID in jobIDs)
					{
						try
						{
							var job = GetJob(jobID);
							jobTuples.Add(new Tuple<string, JobModels.Job>(jobID, job));
						}
						catch (Exception)
						{
							jobTuples.Add(new Tuple<string, JobModels.Job>(jobID, null));
						}
					}

					return jobTuples;
				}
				);
		}


		public JobModels.Job GetJob(string jobID)
		{
			Interop.ThrowOnWrongThread();
			return TaskHelper.GetResult(GetJobAsync(jobID));
		}

		/// <summary>
		/// Finds the job through the map-lock descriptor registered for the map's URI. A map that
		/// is not locked to any job returns null.
		/// </summary>
		public JobModels.Job GetJob(Map map)
		{
			if (map == null)
				throw new ArgumentNullException(nameof(map));
			Interop.ThrowOnWrongThread();
			MapLockDescriptor mld = WorkflowModule.Current.MapLocker.GetMapLockDescriptor(map.URI);
			if (mld != null)
			{
				string jobID = mld.JobID;
				return TaskHelper.GetResult(GetJobAsync(jobID));
			}
			return null;
		}

		/// <summary>
		/// Passes the progressor through, so the service can report progress while it builds the
		/// summaries.
		/// </summary>
		internal Task<IReadOnlyDictionary<string, JobSummaryModel>> GetJobSummariesAsync(IEnumerable<string> jobIDs, Progressor progressor)
		{

			return JobService.GetJobSummaries(jobIDs, progressor);

		}

		/// <summary>
		/// Counter of jobs currently running. It is changed only through the increment and
		/// decrement methods below, and nothing here keeps it from going below zero.
		/// </summary>
		int numJobsExecuting;

		internal int JobsExecuting => numJobsExecuting;

		internal void IncrementJobExecutionCount()
		{
			numJobsExecuting++;
		}

		internal void DecrementJobExecutionCount()
		{
			numJobsExecuting--;
		}

		/// <summary>
		/// Refreshes the job identifiers. Identifiers of jobs that no longer exist are kept when offline;
		/// otherwise the user is notified that those jobs no longer exist.
		/// </summary>
		/// <param name="jobIdentifiers"></param>
		/// <returns></returns>
		internal async Task<ICollection<JobIdentifier>> RefreshJobIdentifiersAsync(IEnumerable<JobIdentifier> jobIdentifiers)
		{
			// A null input gives null, and an empty input gives an empty list without contacting
			// the service.
			if (jobIdentifiers == null) return null;

			var first = jobIdentifiers.FirstOrDefault();

			if (first == null)
				return new List<JobIdentifier>();
			// Item1 holds the identifiers the service still knows, and Item2 the ones it no longer
			// finds.
			var t = await JobService.GetJobIdentifiers(jobIdentifiers);

			var result = t.Item1;
			var missing = t.Item2;

			if (missing != null && missing.Count > 0)
			{
				// Offline, the missing jobs are kept, with UnavailableBy cleared, because the
				// server cannot be asked. Online, they are dropped and a single warning lists
				// their ID2 values joined by commas, for example "J12,J15".
				if (WorkflowModule.IsOffline)
				{
					foreach (var jobIdentifier in missing)
					{
						jobIdentifier.UnavailableBy = null;
						result.Add(jobIdentifier);
					}
				}
				else
				{
					var remove = missing.Select(x => x.ID2).ToArray();

					var message = string.Format(Resources.JobsNoLongerExist, string.Join(",", remove));
					NotificationManager.AddNotification(new NotificationItem(Guid.NewGuid().ToString(), false, message, NotificationType.Warning));
				}
			}

			return result;
		}

		/// <summary>
		/// Blocking form for callers already on the worker thread. It returns whatever the
		/// asynchronous version returns, including null for null input.
		/// </summary>
		internal ICollection<JobIdentifier> RefreshJobIdentifiers(IEnumerable<JobIdentifier> jobIdentifiers)
		{
			Interop.ThrowOnWrongThread();
			var res = TaskHelper.GetResult(RefreshJobIdentifiersAsync(jobIdentifiers));
			return res;
		}

		/// <summary>
		/// Rejects a null or empty job ID before asking the service whether the job's data
		/// workspace may change.
		/// </summary>
		internal Task<bool> CanDataWorkspaceChangeAsync(string jobID)
		{
			if (string.IsNullOrEmpty(jobID))
				throw new ArgumentException(Resources.ErrorInvalidJobID);
			return QueuedTask.Run<bool>(() => { return JobService.CanDataWorkspaceChange(jobID); });
		}

		/// <summary>
		/// The service returns three strings. The first is parsed as a flag, and any text that does
		/// not parse, such as an empty string, counts as false. The second and third are passed
		/// through unchanged.
		/// </summary>
		internal Task<Tuple<bool, string, string>> GetVersionInfoAsync(string jobID, string dataWorkspaceID)
		{
			if (jobID == null)
				throw new ArgumentException(Resources.ErrorInvalidJobID);

			if (string.IsNullOrWhiteSpace(dataWorkspaceID))
				throw new ArgumentNullException(nameof(dataWorkspaceID));

			return QueuedTask.Run(() =>
			{
				var ret = JobService.GetVersionInfo(jobID, dataWorkspaceID);
				bool b;
				return bool.TryParse(ret[0], out b)
					? new Tuple<bool, string, string>(b, ret[1], ret[2])
					: new Tuple<bool, string, string>(false, ret[1], ret[2]);
			});
		}

		/// <summary>
		/// The first two entries of the service result become the tuple. Only the job ID is checked
		/// here; the workspace and version names go to the service as given.
		/// </summary>
		internal Task<Tuple<string, string>> CreateVersionAsync(string jobID, string dataWorkspaceID, string versionName)
		{
			if (jobID == null)
				throw new ArgumentException(Resources.ErrorInvalidJobID);
			return QueuedTask.Run(() =>
			{
				string[] ret = JobService.CreateVersion(jobID, dataWorkspaceID, versionName);
				return new Tuple<string, string>(ret[0], ret[1]);
			});
		}

		/// <summary>
		/// Assigns every listed job in one service call and then refreshes each of them. COM errors
		/// are mapped the same way as for closing jobs.
		/// </summary>
		internal Task AssignJobsAsync(string[] jobIDs, int assignedType, string assignedTo)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					JobService.AssignJobs(jobIDs, assignedType, assignedTo);
					foreach (string jobID in jobIDs)
					{
						OnJobUpdated(this, jobID);
					}
				}
				catch (COMException comException)
				{
					if (comException.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
						throw new NotConnectedException(comException.Message, comException);
					throw new Exception(comException.Message);
				}
			});
		}

		/// <summary>
		/// Writes the job and then raises a refresh, so subscribers receive the stored version
		/// rather than the object passed in.
		/// </summary>
		internal async Task UpdateJobAsync(JobModels.Job jobToUpdate)
		{
			await JobService.UpdateJob(jobToUpdate);
			OnJobUpdated(this, jobToUpdate.ID);
		}

		/// <summary>
		/// Waits through TaskHelper.WaitH with the value 10000, as the other blocking update
		/// wrappers in this class do.
		/// </summary>
		internal void UpdateJob(JobModels.Job jobToUpdate)
		{
			Interop.ThrowOnWrongThread();
			TaskHelper.WaitH(UpdateJobAsync(jobToUpdate), 10000);
		}

		/// <summary>
		/// Updates the jobs one after another. A job whose update throws is skipped silently, so
		/// the returned IDs are exactly the jobs that succeeded.
		/// </summary>
		internal async Task<string[]> UpdateJobsAsync(IEnumerable<JobModels.Job> jobsToUpdate)
		{
			if (jobsToUpdate == null)
				throw new ArgumentNullException(nameof(jobsToUpdate));

			List<string> updatedJobs = new List<string>();
			foreach (var job in jobsToUpdate)
			{
				try
				{
					await UpdateJobAsync(job);
					updatedJobs.Add(job.ID);
				}
				catch (Exception)
				{
				}
			}

			return updatedJobs.ToArray();
		}

		/// <summary>
		/// Saves the notes and refreshes the job.
		/// </summary>
		internal async Task UpdateNotesAsync(string jobID, string notes)
		{
			await JobService.UpdateNotes(jobID, notes);
			OnJobUpdated(this, jobID);
		}

		internal void UpdateNotes(string jobID, string notes)
		{
			Interop.ThrowOnWrongThread();
			TaskHelper.WaitH(UpdateNotesAsync(jobID, notes), 10000);
		}

		/// <summary>
		/// Sets the same percentage on every listed step of the job and then refreshes the job
		/// once.
		/// </summary>
		internal async Task UpdateStepPercentCompleteAsync(string jobID, string[] stepIds, double percent)
		{
			await JobService.UpdateStepPercentComplete(jobID, stepIds, percent);

			OnJobUpdated(this, jobID);
		}

		internal void UpdateStepPercentComplete(string jobID, string[] stepIds, double percent)
		{
			Interop.ThrowOnWrongThread();
			TaskHelper.WaitH(UpdateStepPercentCompleteAsync(jobID, stepIds, percent), 10000);
		}

		internal Task<IEnumerable<ActivityRecord>> GetJobHistoryAsync(string jobID)
		{
			return JobService.GetJobHistory(jobID);
		}

		/// <summary>
		/// Records an activity of the given type with comments in the job's history, on the worker
		/// thread.
		/// </summary>
		internal Task LogJobActionAsync(string jobID, int activityTypeID, string comments)
		{
			return QueuedTask.Run(() => JobService.LogJobAction(jobID, activityTypeID, comments));
		}

		/// <summary>
		/// Builds the attachment model locally from the ID the service returns. A URL keeps the
		/// whole string as its name and has no path. A linked file at C:\docs\plan.pdf gets the
		/// name plan.pdf and the path C:\docs. Any other file type keeps only the file name.
		/// </summary>
		internal async Task<JobAttachment> AddJobAttachmentAsync(string jobID, string path, JobAttachmentType attachmentType, bool notify = true)
		{
			JobAttachment attachment = new JobAttachment();
			attachment.ID = await JobService.AddJobAttachment(jobID, path, attachmentType, notify);
			if (attachmentType == JobAttachmentType.Url)
			{
				attachment.Name = path;
				attachment.Path = null;
			}
			else
			{
				attachment.Name = System.IO.Path.GetFileName(path);
				attachment.Path = (attachmentType == JobAttachmentType.Link) ? System.IO.Path.GetDirectoryName(path) : null;
			}
			attachment.StorageType = attachmentType;
			// With notify set to false no refresh is raised, which lets callers add several
			// attachments and refresh once.
			if (notify)
				OnJobUpdated(this, jobID);
			return attachment;
		}

		internal JobAttachment AddJobAttachment(string jobID, string path, JobAttachmentType attachmentType, bool notify = true)
		{
			Interop.ThrowOnWrongThread();
			return TaskHelper.GetResult(AddJobAttachmentAsync(jobID, path, attachmentType, notify));
		}

		/// <summary>
		/// Blocking form that waits through TaskHelper.WaitH with 10000, as the other blocking
		/// wrappers do.
		/// </summary>
		internal void DeleteJobAttachment(string jobID, long attID, string filename, bool notify = true)
		{
			Interop.ThrowOnWrongThread();
			TaskHelper.WaitH(DeleteJobAttachmentAsync(jobID, attID, filename, notify), 10000);
		}

		/// <summary>
		/// The file name is passed along with the attachment ID. The notify flag controls both the
		/// service call and the refresh event.
		/// </summary>
		internal async Task DeleteJobAttachmentAsync(string jobID, long attID, string filename, bool notify = true)
		{
			await JobService.DeleteJobAttachment(jobID, attID, filename, notify);
			if (notify)
				OnJobUpdated(this, jobID);
		}

		/// <summary>
		/// Copies the stored attachment to strDest. The result is the service's success flag.
		/// </summary>
		internal Task<bool> ExtractJobAttachmentAsync(string jobID, long attID, string strDest)
		{
			return JobService.ExtractJobAttachment(jobID, attID, strDest);
		}

		/// <summary>
		/// Sets the job's active database on the worker thread.
		/// </summary>
		internal Task SetActiveDatabaseAsync(string jobID, string databaseID)
		{
			return QueuedTask.Run(() => JobService.SetActiveDatabase(jobID, databaseID));
		}

		#region ext prop
		#region auxrecord

		/// <summary>
		/// Get Extended Property
		/// </summary>
		/// <param name="jobID"></param>
		/// <returns>IEnumerable AuxRecord</returns>
		internal Task<IEnumerable<AuxRecord>> GetJobExtPropertiesAsync(string jobID)
		{
			return QueuedTask.Run(() =>
			{
				// Conversion stays on the worker thread because it opens the geodatabase and reads
				// domain and table data.
				object[,,] jobExtPropArr = JobService.GetExtProperties(jobID);
				return GetAuxRecsFromResults(jobExtPropArr);
			});
		}

		/// <summary>
		/// Retrieve the current job's tab name, which will be displayed on the page
		/// </summary>
		/// <param name="jobID"></param>
		/// <returns>Tuple with the job's extended properties tab name and a boolean signifying
		/// if the job had extended properties</returns>
		internal Task<Tuple<string, bool>> GetJobExtPropertiesTabNameAsync(string jobID)
		{
			return QueuedTask.Run(() =>
			{
				bool bHasExtProp;
				// The tab name comes back as the return value and the presence flag as an out
				// parameter, which are packed into one tuple.
				return new Tuple<string, bool>(JobService.GetExtPropertiesBasicInfo(jobID, out bHasExtProp), bHasExtProp);
			});
		}

		/// <summary>
		/// Retrieve the current job's tab name, which will be displayed on the page
		/// </summary>
		/// <param name="jobID"></param>
		/// <returns>Tuple with the job's linked properties tab name and a boolean signifying
		/// if the job had linked properties</returns>
		internal Task<Tuple<string, bool>> GetJobLinkedPropertiesTabNameAsync(string jobID)
		{
			return QueuedTask.Run(() =>
			{
				bool bHasLinkedProp;
				string sTabName;
				// Here both the flag and the tab name come back as out parameters, unlike the
				// extended-property call.
				JobService.GetLinkedPropertiesBasicInfo(jobID, out bHasLinkedProp, out sTabName);
				return new Tuple<string, bool>(sTabName, bHasLinkedProp);
			});
		}

		/// <summary>
		/// Convert the extended properties query results to AuxRecord objects
		/// </summary>
		/// <param name="vals"></param>
		/// <returns></returns>
		internal IEnumerable<AuxRecord> GetAuxRecsFromResults(object[,,] vals)
		{
			// The array is indexed as [table, row, column]. Row 0 of each table is a header
			// holding container name, display name and field count. Rows 1 to n describe fields in
			// columns 0 to 13: name, display name, order, required, editable, field type, display
			// type, value, filter, length, domain name, list table, display field and store field.
			if (vals == null)
				return new List<AuxRecord>();

			int nTables = vals.GetLength(0);
			// Runs across all tables and is never reset, so every field in the result gets a
			// distinct ID. For example, three fields in the first table get 0 to 2 and the next
			// table's fields start at 3.
			int nAuxRecID = 0;
			var auxTblList = new List<AuxRecord>();

			// A single geodatabase connection serves the whole conversion and is disposed once
			// every table has been built.
			using (Geodatabase enterpriseGDB = WorkflowModule.GetManager<WorkflowConnectionManager>(Path).GetGeodatabase())
			{
				enterpriseGDB.GetGeodatabaseType();
				for (var curTbl = 0; curTbl < nTables; curTbl++)
				{
					AuxRecord oneAuxTbl = new AuxRecord();
					oneAuxTbl.RecordContainer = (string)vals[curTbl, 0, 0];
					oneAuxTbl.TableDisplayName = (string)vals[curTbl, 0, 1];

					int nFields = (int)vals[curTbl, 0, 2];

					TableDefinition tblDef = null;
					// Caches list tables by name for this record container, so several fields that
					// share a list table open it only once.
					Dictionary<string, Table> tableListDic = new Dictionary<string, Table>();

					try
					{
						IReadOnlyList<Field> tableFields = null;
						List<AuxRecordFieldValueText> sortList = new List<AuxRecordFieldValueText>();
						// Starts at row 1 because row 0 is the header. A field count of 3 reads
						// rows 1, 2 and 3.
						for (var curField = 1; curField < nFields + 1; curField++)
						{
							AuxRecordFieldValueText oneAuxField = null;

							ExtendedPropertiesDisplayType valType = (ExtendedPropertiesDisplayType)vals[curTbl, curField, 6];
							// A field is handled as a domain either when its display type says
							// Domain or when a domain name is present in column 10, whatever its
							// display type.
							bool isDomainVal = (valType == ExtendedPropertiesDisplayType.Domain) ||
												(!string.IsNullOrEmpty((string) vals[curTbl, curField, 10]) && enterpriseGDB != null);
							bool isTableVal = (valType == ExtendedPropertiesDisplayType.TableList) && (enterpriseGDB != null);
							bool isMLTVal = (valType == ExtendedPropertiesDisplayType.MultiLevelTableList) && (enterpriseGDB != null);

							// The kind of field object decides what the later branches can set:
							// domain and table-list fields get a value-list field, MLT fields get
							// an MLT field, and everything else stays plain text.
							if (isDomainVal || isTableVal)
							{
								oneAuxField = new AuxRecordFieldValueList();
							}
							else if (isMLTVal)
							{
								oneAuxField = new AuxRecordFieldMLT();
							}
							else
							{
								oneAuxField = new AuxRecordFieldValueText();
							}

							oneAuxField.FieldName = (string)vals[curTbl, curField, 0];
							oneAuxField.DisplayName = (string)vals[curTbl, curField, 1];
							oneAuxField.DisplayOrder = (int)vals[curTbl, curField, 2];
							oneAuxField.IsRequired = (bool)vals[curTbl, curField, 3];
							oneAuxField.IsEditable = (bool)vals[curTbl, curField, 4];
							oneAuxField.DataType = (FieldType)vals[curTbl, curField, 5];
							oneAuxField.DisplayType = valType;
							string propVal = vals[curTbl, curField, 7].ToString();
							oneAuxField.PropValue = propVal;
							oneAuxField.Filter = vals[curTbl, curField, 8].ToString();
							oneAuxField.FieldLength = (int)vals[curTbl, curField, 9];
							// Lengths over 100 get a taller box that accepts line breaks and shows
							// a scroll bar. A length of 255 gives a height of 50, and a length of
							// 50 gives 20 on a single line.
							oneAuxField.TextHeight = oneAuxField.FieldLength > 100 ? 50 : 20;
							oneAuxField.IsReturnAcceptable = oneAuxField.FieldLength > 100;
							oneAuxField.VerticalBarVisiblity = oneAuxField.FieldLength > 100;
							oneAuxField.ParentContainer = oneAuxTbl.RecordContainer;
							oneAuxField.auxRecId = nAuxRecID++;

							if (isDomainVal || isTableVal || isMLTVal)
							{
								(oneAuxField as AuxRecordFieldValueList).DomainName = (string)vals[curTbl, curField, 10];
								(oneAuxField as AuxRecordFieldValueList).TableListName = (string)vals[curTbl, curField, 11];
								(oneAuxField as AuxRecordFieldValueList).DisplayField = (string)vals[curTbl, curField, 12];
								(oneAuxField as AuxRecordFieldValueList).StoreField = (string)vals[curTbl, curField, 13];
							}

							// The field is added before its list lookup runs. A field that later
							// hits a warning and continue still appears, showing the warning text.
							sortList.Add(oneAuxField);

							if (isDomainVal)
							{
								// The record container's table definition is read once, on the
								// first domain field, and is reused for the remaining fields of
								// the same table.
								if (tblDef == null)
									tblDef = enterpriseGDB.GetDefinition<TableDefinition>(oneAuxTbl.RecordContainer);

								int fieldIndex = -1;
								if (tblDef != null)
								{
									if (tableFields == null)
									{
										tableFields = tblDef.GetFields();
									}

									fieldIndex = tblDef.FindField(oneAuxField.FieldName);
								}
								else
								{
									Logger.Log(() => $"Could not find table definition for {oneAuxTbl.RecordContainer}",
										LogMessageType.Error, nameof(GetAuxRecsFromResults));
								}

								// The index stays -1 when the definition or the field is missing.
								// In that case an error is logged and the field keeps its raw
								// value with no domain list.
								if (fieldIndex >= 0)
								{
									// Only coded-value domains are supported. A range domain or a
									// missing domain turns the field into a read-only warning.
									using (Domain dom = tableFields[fieldIndex].GetDomain())
									{
										var domVal = dom as CodedValueDomain;
										if (domVal == null)
										{
											Logger.Log(() =>
													$"Domain not found on field {oneAuxField.FieldName} in table {oneAuxTbl.RecordContainer}. Try reconfiguring the extended property.",
												LogMessageType.Error, nameof(GetAuxRecsFromResults));
											SetWarningOnField(oneAuxField);
											continue;
										}
										// The coded pairs become the choice list. The stored value
										// is converted to the field's type before matching, so the
										// text "2" on an integer field matches code 2 rather than
										// a string. With no match, DisplayValue receives the
										// default pair.
										SortedList<object, string> vals2 = domVal.GetCodedValuePairs();
										(oneAuxField as AuxRecordFieldValueList).DomainValues = vals2.ToList();
										if (!string.IsNullOrEmpty(propVal))
										{
											if (vals2 != null)
											{
												object spv = EsriFieldTypeConverter.StringToObject(propVal, oneAuxField.DataType);
												var spvp = (oneAuxField as AuxRecordFieldValueList).DomainValues.Find(x => x.Key.Equals(spv));
												(oneAuxField as AuxRecordFieldValueList).DisplayValue = spvp;
											}
										}
									}
								}
								else
								{
									Logger.Log(() => $"Could not find field {oneAuxField.FieldName} on {oneAuxTbl.RecordContainer}",
										LogMessageType.Error, nameof(GetAuxRecsFromResults));
								}
							}
							else if (isTableVal)
							{
								// Opens the list table through the per-table cache. A table that
								// cannot be opened turns the field into a read-only warning.
								Table activeTable = GetTable(enterpriseGDB, tableListDic, (oneAuxField as AuxRecordFieldValueList).TableListName);
								if (activeTable == null)
								{
									SetWarningOnField(oneAuxField);
									continue;
								}

								// The definition is used only to find the store and display
								// columns and is disposed right away.
								TableDefinition listTblDef = activeTable.GetDefinition();
								int displayIndex = listTblDef.FindField((oneAuxField as AuxRecordFieldValueList).DisplayField);
								int storeIndex = listTblDef.FindField((oneAuxField as AuxRecordFieldValueList).StoreField);
								listTblDef.Dispose();

								if (displayIndex >= 0 && storeIndex >= 0)
								{
									List<KeyValuePair<object, string>> storeDisplayLst = new List<KeyValuePair<object, string>>();
									// Reads every row of the list table. The stored value is kept
									// as read, and the display text falls back to an empty string
									// when the value is null.
									using (RowCursor rc = activeTable.Search())
									{
										while (rc.MoveNext())
										{
											using (Row cur_row = rc.Current)
											{
												object storeVal = cur_row.GetOriginalValue(storeIndex);
												string tbl_disp = cur_row.GetOriginalValue(displayIndex)?.ToString() ?? "";

												storeDisplayLst.Add(new KeyValuePair<object, string>(storeVal, tbl_disp));
											}
										}
									}

									if (storeDisplayLst.Count > 0)
									{
										// The pairs are sorted with TableListCompare before they
										// are exposed. The current value is then matched on its
										// converted key, treating a null key as matching a null
										// value.
										storeDisplayLst.Sort(new TableListCompare());
										(oneAuxField as AuxRecordFieldValueList).DomainValues = storeDisplayLst;

										// Check if any value is selected. Typically no value will be
										// selected when saving the job first and later job record gets
										// created with no record attached.
										object spv = EsriFieldTypeConverter.StringToObject(propVal, oneAuxField.DataType);
										var currVal = storeDisplayLst.Find(x => (spv != null && x.Key != null && x.Key.Equals(spv)) || (spv == null && x.Key == null));
										// A missed match returns a default pair whose key is null,
										// which leaves no selection. A row stored with a null key
										// also ends here with no selection.
										if (currVal.Key != null)
										{
											(oneAuxField as AuxRecordFieldValueList).DisplayValue = currVal;
										}
										else
										{
											(oneAuxField as AuxRecordFieldValueList).DisplayValue = null;
										}
									}
									else
									{
										// An empty list table has nothing to choose from, so the
										// field is shown as a read-only warning.
										Logger.Log(() => $"Table list empty on field {oneAuxField.FieldName} in table {oneAuxTbl.RecordContainer}. Try reconfiguring the extended property.",
											LogMessageType.Error, nameof(GetAuxRecsFromResults));
										SetWarningOnField(oneAuxField);
									}
								}
								else
								{
									Logger.Log(() => $"Could not find field {(oneAuxField as AuxRecordFieldValueList).StoreField} or field {(oneAuxField as AuxRecordFieldValueList).DisplayField} on {(oneAuxField as AuxRecordFieldValueList).TableListName}",
											LogMessageType.Error, nameof(GetAuxRecsFromResults));
								}
							}
							else if (isMLTVal)
							{
								// The display field setting is a comma-separated list, for example
								// "Region,District", giving one level per name.
								string[] displayFields = ((oneAuxField as AuxRecordFieldValueList).DisplayField).Split(',');
								string propStoreField = (oneAuxField as AuxRecordFieldValueList).StoreField;
								if (displayFields.Length == 0)
									continue;

								AuxRecordFieldMLT mltVal = oneAuxField as AuxRecordFieldMLT;
								mltVal.SetFields(displayFields);
								mltVal.StoreField = propStoreField;
								Table activeTable = GetTable(enterpriseGDB, tableListDic, mltVal.TableListName);
								if (activeTable == null)
								{
									SetWarningOnField(oneAuxField);
									continue;
								}
								// The loader is given the list table, the display fields and the
								// store field. Only the first level is filled now, by asking for
								// items with an empty list of parent selections; deeper levels
								// come from the loader later.
								mltVal.Loader = new MLTLoader(activeTable, new List<string>(displayFields), propStoreField);
								MLTModel mlvm = mltVal.DisplayFields[0];
								mlvm.ClearFieldItems();
								try
								{
									List<KeyValuePair<object, string>> lstItems = mltVal.Loader.GetItems(new List<string>());
									mlvm.AddFieldItems(lstItems);

									// Check if any value is selected. Typically no value will be
									// selected when saving the job first and later job record gets
									// created with no record attached.
									if (string.IsNullOrEmpty(propVal))
									{
										mltVal.DisplayValue = null;
									}
									else
									{
										// A saved value asks the MLT field to restore its
										// selection. Without one the field starts unselected.
										mltVal.SelectExisting(propVal);
									}
								}
								catch (Exception)
								{
									SetWarningOnField(oneAuxField);
								}
							}
						}
						// Fields are ordered by DisplayOrder only after every field has been
						// processed. List.Sort gives no fixed order to fields with equal
						// DisplayOrder.
						sortList.Sort((x, y) => { return x.DisplayOrder.CompareTo(y.DisplayOrder); });
						foreach (var item in sortList)
						{
							oneAuxTbl.RecValue.Add(item);
						}
						auxTblList.Add(oneAuxTbl);
					}
					finally
					{
						// Runs even when building the table throws, so the definition opened for
						// domain lookups is released.
						tblDef?.Dispose();
					}
				}

			}
			return auxTblList;
		}

		/// <summary>
		/// Returns the cached table or opens it. A table that fails to open returns null and is not
		/// cached, so a later field naming the same table tries again.
		/// </summary>
		private Table GetTable(Geodatabase geodatabase, Dictionary<string, Table> tableListDic, string tableName)
		{
			if (!tableListDic.TryGetValue(tableName, out var activeTable))
			{
				try
				{
					activeTable = geodatabase.OpenDataset<Table>(tableName);
				}
				catch
				{
					return null;
				}

				tableListDic.Add(tableName, activeTable);
			}

			return activeTable;
		}

		/// <summary>
		/// Reached only from the domain, table-list and MLT branches. It shows the field as
		/// read-only text carrying the "unable to display" message, with no domain.
		/// </summary>
		private void SetWarningOnField(AuxRecordFieldValueText auxField)
		{
			auxField.DisplayType = ExtendedPropertiesDisplayType.Text;
			(auxField as AuxRecordFieldValueList).DomainName = null;
			auxField.PropValue = Resources.ExtPropUnableToDisplay;
			auxField.IsEditable = false;
		}
		#endregion

		#region linkedrecord

		/// <summary>
		/// Get Linked Properties
		/// </summary>
		/// <param name="jobID"></param>
		/// <returns>IEnumerable LinkedTables</returns>
		internal Task<IEnumerable<LinkedTables>> GetJobLinkedPropertiesAsync(string jobID)
		{
			return QueuedTask.Run(() =>
			{
				// Same reason as for extended properties: the conversion reads geodatabase tables,
				// so it stays on the worker thread.
				object[,,,] jobLinkedPropArr = JobService.GetLinkedProperties(jobID);
				return GetLinkedTablesFromResults(jobLinkedPropArr);
			});
		}

		/// <summary>
		/// Convert the linked properties query results to LinkedTable objects
		/// </summary>
		/// <param name="vals"></param>
		/// <returns></returns>
		internal IEnumerable<LinkedTables> GetLinkedTablesFromResults(object[,,,] vals)
		{
			// The array is indexed as [table, record, field, column]. Entry [t,0,0,*] holds
			// container, alias, record count and field count. Records start at index 1, and each
			// record's [r,0,0] entry is its ID. Field rows use the same 14 columns as extended
			// properties.
			if (vals == null)
			{
				return new List<LinkedTables>();
			}

			int nTables = vals.GetLength(0);
			var linkedTblList = new List<LinkedTables>();
			using (Geodatabase enterpriseGDB = WorkflowModule.GetManager<WorkflowConnectionManager>(Path).GetGeodatabase())
			{
				for (var curTbl = 0; curTbl < nTables; curTbl++)
				{
					var linkedTable = new LinkedTables();
					linkedTable.RecordContainer = (string)vals[curTbl, 0, 0, 0];
					linkedTable.TableAlias = (string)vals[curTbl, 0, 0, 1];

					int recordsToRetrieve = (int)vals[curTbl, 0, 0, 2];
					int nFields = (int)vals[curTbl, 0, 0, 3];

					var records = new List<AuxRecord>();
					// Reads one more record than the count in the header, because the set also
					// carries the empty template record. With a count of 2, record indexes 1, 2
					// and 3 are read.
					for (var curRec = 0; curRec < recordsToRetrieve + 1; curRec++)
					{
						int secondIndex = curRec + 1;
						var oneAuxTbl = new AuxRecord();
						oneAuxTbl.RecordContainer = linkedTable.RecordContainer;
						oneAuxTbl.TableDisplayName = linkedTable.TableAlias;

						TableDefinition tblDef = null;
						// The list-table cache is created for each record, so every record opens
						// its list tables again.
						Dictionary<string, Table> tableListDic = new Dictionary<string, Table>();

						try
						{
							IReadOnlyList<Field> tableFields = null;

							// Counts fields within one record and serves as auxRecId. It starts at
							// 0 for every record, unlike the running counter used for extended
							// properties.
							var emptyRecordFields = 0;
							oneAuxTbl.ID = (int)vals[curTbl, secondIndex, 0, 0];

							var sortList = new List<AuxRecordFieldValueText>();
							for (var curField = 1; curField < nFields + 1; curField++)
							{
								AuxRecordFieldValueText oneAuxField = null;

								ExtendedPropertiesDisplayType valType = (ExtendedPropertiesDisplayType)vals[curTbl, secondIndex, curField, 6];
								bool isDomainVal = (valType == ExtendedPropertiesDisplayType.Domain) ||
													(!string.IsNullOrEmpty((string)vals[curTbl, secondIndex, curField, 10]) && enterpriseGDB != null);
								bool isTableVal = (valType == ExtendedPropertiesDisplayType.TableList) && (enterpriseGDB != null);
								bool isMLTVal = (valType == ExtendedPropertiesDisplayType.MultiLevelTableList) && (enterpriseGDB != null);

								if (isDomainVal || isTableVal)
								{
									oneAuxField = new LinkedRecordFieldValueList();
								}
								else if (isMLTVal)
								{
									oneAuxField = new LinkedRecordFieldMLT();
								}
								else
								{
									oneAuxField = new LinkedRecordFieldValueText();
								}

								oneAuxField.FieldName = (string)vals[curTbl, secondIndex, curField, 0];
								oneAuxField.DisplayName = (string)vals[curTbl, secondIndex, curField, 1];
								oneAuxField.DisplayOrder = (int)vals[curTbl, secondIndex, curField, 2];
								oneAuxField.IsRequired = (bool)vals[curTbl, secondIndex, curField, 3];
								oneAuxField.IsEditable = (bool)vals[curTbl, secondIndex, curField, 4];
								oneAuxField.DataType = (FieldType)vals[curTbl, secondIndex, curField, 5];
								oneAuxField.DisplayType = valType;
								// Null-tolerant here, so an empty linked value gives a null
								// PropValue. The later conversion then receives null.
								string propVal = vals[curTbl, secondIndex, curField, 7]?.ToString();
								oneAuxField.PropValue = propVal;
								oneAuxField.Filter = vals[curTbl, secondIndex, curField, 8].ToString();
								oneAuxField.FieldLength = (int)vals[curTbl, secondIndex, curField, 9];
								oneAuxField.TextHeight = oneAuxField.FieldLength > 100 ? 50 : 20;
								oneAuxField.IsReturnAcceptable = oneAuxField.FieldLength > 100;
								oneAuxField.VerticalBarVisiblity = oneAuxField.FieldLength > 100;
								oneAuxField.ParentContainer = oneAuxTbl.RecordContainer;
								oneAuxField.auxRecId = emptyRecordFields;

								if (isDomainVal || isTableVal || isMLTVal)
								{
									(oneAuxField as AuxRecordFieldValueList).DomainName = (string)vals[curTbl, secondIndex, curField, 10];
									(oneAuxField as AuxRecordFieldValueList).TableListName = (string)vals[curTbl, secondIndex, curField, 11];
									(oneAuxField as AuxRecordFieldValueList).DisplayField = (string)vals[curTbl, secondIndex, curField, 12];
									(oneAuxField as AuxRecordFieldValueList).StoreField = (string)vals[curTbl, secondIndex, curField, 13];
								}

								sortList.Add(oneAuxField);
								emptyRecordFields++;

								if (isDomainVal)
								{
									if (tblDef == null)
										tblDef = enterpriseGDB?.GetDefinition<TableDefinition>(oneAuxTbl.RecordContainer);

									int fieldIndex = -1;
									if (tblDef != null)
									{
										if (tableFields == null)
										{
											tableFields = tblDef.GetFields();
										}

										fieldIndex = tblDef.FindField(oneAuxField.FieldName);
									}
									else
									{
										Logger.Log(() => $"Could not find table definition for {oneAuxTbl.RecordContainer}",
											LogMessageType.Error, nameof(GetLinkedTablesFromResults));
									}
									if (fieldIndex >= 0)
									{
										using (Domain dom = tableFields[fieldIndex].GetDomain())
										{
											var domVal = dom as CodedValueDomain;
											if (domVal == null)
											{
												Logger.Log(() =>
														$"Domain not found on field {oneAuxField.FieldName} in table {oneAuxTbl.RecordContainer}. Try reconfiguring the extended property.",
													LogMessageType.Error, nameof(GetLinkedTablesFromResults));
												SetWarningOnField(oneAuxField);
												continue;
											}
											SortedList<object, string> vals2 = domVal.GetCodedValuePairs();
											(oneAuxField as AuxRecordFieldValueList).DomainValues = vals2.ToList();
											if (!string.IsNullOrEmpty(propVal))
											{
												if (vals2 != null)
												{
													object spv = EsriFieldTypeConverter.StringToObject(propVal, oneAuxField.DataType);
													var spvp = (oneAuxField as AuxRecordFieldValueList).DomainValues.Find(x => x.Key.Equals(spv));
													(oneAuxField as AuxRecordFieldValueList).DisplayValue = spvp;
												}
											}
										}
									}
									else
									{
										Logger.Log(() => $"Could not find field {oneAuxField.FieldName} on {oneAuxTbl.RecordContainer}",
											LogMessageType.Error, nameof(GetLinkedTablesFromResults));
									}
								}

								else if (isTableVal)
								{
									Table activeTable = GetTable(enterpriseGDB, tableListDic, (oneAuxField as AuxRecordFieldValueList).TableListName);
									if (activeTable == null)
									{
										SetWarningOnField(oneAuxField);
										continue;
									}

									TableDefinition listTblDef = activeTable.GetDefinition();
									int displayIndex = listTblDef.FindField((oneAuxField as AuxRecordFieldValueList).DisplayField);
									int storeIndex = listTblDef.FindField((oneAuxField as AuxRecordFieldValueList).StoreField);
									listTblDef.Dispose();

									if (displayIndex >= 0 && storeIndex >= 0)
									{
										List<KeyValuePair<object, string>> storeDisplayLst = new List<KeyValuePair<object, string>>();
										using (RowCursor rc = activeTable.Search())
										{
											while (rc.MoveNext())
											{
												using (Row cur_row = rc.Current)
												{
													object storeVal = cur_row.GetOriginalValue(storeIndex);
													string tbl_disp = cur_row.GetOriginalValue(displayIndex)?.ToString() ?? "";

													storeDisplayLst.Add(new KeyValuePair<object, string>(storeVal, tbl_disp));
												}
											}
										}

										if (storeDisplayLst.Count > 0)
										{
											storeDisplayLst.Sort(new TableListCompare());
											(oneAuxField as AuxRecordFieldValueList).DomainValues = storeDisplayLst;
											object spv = EsriFieldTypeConverter.StringToObject(propVal, oneAuxField.DataType);
											var currVal = storeDisplayLst.Find(x => (spv != null && x.Key != null && x.Key.Equals(spv)) || (spv == null && x.Key == null));
											if (currVal.Key != null)
											{
												(oneAuxField as AuxRecordFieldValueList).DisplayValue = currVal;
											}
											else
											{
												(oneAuxField as AuxRecordFieldValueList).DisplayValue = null;
											}
										}
										else
										{
											Logger.Log(() => $"Table list empty on field {oneAuxField.FieldName} in table {oneAuxTbl.RecordContainer}. Try reconfiguring the extended property.",
												LogMessageType.Error, nameof(GetLinkedTablesFromResults));
											SetWarningOnField(oneAuxField);
										}
									}
									else
									{
										Logger.Log(() => $"Could not find field {(oneAuxField as AuxRecordFieldValueList).StoreField} or field {(oneAuxField as AuxRecordFieldValueList).DisplayField} on {(oneAuxField as AuxRecordFieldValueList).TableListName}",
											LogMessageType.Error, nameof(GetLinkedTablesFromResults));
									}
								}

								else if (isMLTVal)
								{
									string[] displayFields = ((oneAuxField as AuxRecordFieldValueList).DisplayField).Split(',');
									string propStoreField = (oneAuxField as AuxRecordFieldValueList).StoreField;
									if (displayFields.Length == 0)
										continue;

									AuxRecordFieldMLT mltVal = oneAuxField as AuxRecordFieldMLT;
									mltVal.SetFields(displayFields);
									mltVal.StoreField = propStoreField;
									Table activeTable = GetTable(enterpriseGDB, tableListDic, mltVal.TableListName);
									if (activeTable == null)
									{
										SetWarningOnField(oneAuxField);
										continue;
									}
									mltVal.Loader = new MLTLoader(activeTable, new List<string>(displayFields), propStoreField);
									MLTModel mlvm = mltVal.DisplayFields[0];
									mlvm.ClearFieldItems();
									try
									{
										List<KeyValuePair<object, string>> lstItems = mltVal.Loader.GetItems(new List<string>());
										mlvm.AddFieldItems(lstItems);

										if (string.IsNullOrEmpty(propVal))
										{
											mltVal.DisplayValue = null;
										}
										else
										{
											mltVal.SelectExisting(propVal);
										}
									}
									catch (Exception)
									{
										SetWarningOnField(oneAuxField);
									}
								}
							}
							sortList.Sort((x, y) => { return x.DisplayOrder.CompareTo(y.DisplayOrder); });
							foreach (var item in sortList)
							{
								oneAuxTbl.RecValue.Add(item);
							}

							// Make sure to create columns from the first empty linked record.
							if (oneAuxTbl.ID == -1)
							{
								linkedTable.FieldDefs = linkedTable.CreateColumns(oneAuxTbl);
								linkedTable.EmptyRecord = oneAuxTbl;
							}
							else
							{
								records.Add(oneAuxTbl);
							}
						}
						finally
						{
							tblDef?.Dispose();
						}
					}

					// Real records are listed in ascending ID order, whatever order the service
					// sent them in.
					linkedTable.Records = new ObservableCollection<AuxRecord>(records.OrderBy(item => item.ID));
					linkedTblList.Add(linkedTable);
				}

			}

			return linkedTblList;
		}
		#endregion

		/// <summary>
		/// The three lists run in parallel, so index i describes one table, field and value. The
		/// service fails if their lengths differ. After saving, the job is refreshed.
		/// </summary>
		internal Task UpdateExtPropAsync(string jobID, List<string> lstTable, List<string> lstField, List<string> lstValue)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var aTables = lstTable.ToArray();
					var aFields = lstField.ToArray();
					var aValues = lstValue.ToArray();

					JobService.UpdateExtProp(jobID, aTables, aFields, aValues);
					OnJobUpdated(this, jobID);
				}
				catch (COMException comException)
				{
					if (comException.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
						throw new NotConnectedException(comException.Message, comException);
					// A missing extended-property record becomes ExtPropNotFoundException, a lost
					// connection becomes NotConnectedException, and any other COM error becomes a
					// plain Exception carrying only the message.
					if (comException.ErrorCode == WorkflowErrorCodes.E_EXT_PROP_NOT_FOUND)
						throw new ExtPropNotFoundException(comException.Message, comException);
					else
						throw new Exception(comException.Message);
				}
			});
		}

		/// <summary>
		/// Same parallel-list rule as UpdateExtPropAsync, applied to the linked record recordID,
		/// with progress shown through p.
		/// </summary>
		internal Task UpdateLinkedPropAsync(Progressor p, string jobID, int recordID, List<string> lstTable, List<string> lstField, List<string> lstValue)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var aTables = lstTable.ToArray();
					var aFields = lstField.ToArray();
					var aValues = lstValue.ToArray();

					JobService.UpdateLinkedProp(jobID, recordID, aTables, aFields, aValues);
					OnJobUpdated(this, jobID);
				}
				catch (COMException comException)
				{
					if (comException.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
						throw new NotConnectedException(comException.Message, comException);
					if (comException.ErrorCode == WorkflowErrorCodes.E_EXT_PROP_NOT_FOUND)
						throw new ExtPropNotFoundException(comException.Message, comException);
					throw new Exception(comException.Message);
				}
			}, p);
		}

		/// <summary>
		/// When the service reports false, a notification is shown and no refresh is raised. The
		/// flag is returned in both cases.
		/// </summary>
		internal Task<bool> DeleteLinkedPropAsync(Progressor p, string jobID, int recordID, string containerName)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var b = JobService.DeleteLinkedProp(jobID, recordID, containerName);
					if (b)
					{
						OnJobUpdated(this, jobID);
					}
					else
					{
						WorkflowModule.Current.ShowNotification(Resources.ErrorDelete, Resources.UnableDeleteRecord, "GenericErrorStop32");
					}
					return b;
				}
				catch (COMException comException)
				{
					if (comException.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
						throw new NotConnectedException(comException.Message, comException);
					if (comException.ErrorCode == WorkflowErrorCodes.E_EXT_PROP_NOT_FOUND)
						throw new ExtPropNotFoundException(comException.Message, comException);
					throw new Exception(comException.Message);
				}
			}, p);
		}
		#endregion

		#region workflow
		/// <summary>
		/// Returns the service task for the job's workflow without a QueuedTask wrapper.
		/// </summary>
		internal Task<JobWorkflow> GetWorkflowAsync(string jobID)
		{
			return JobService.GetWorkflow(jobID);
		}

		internal Task<IReadOnlyDictionary<string, WorkflowStepDetails>> GetWorkflowStepMetadataAsync(string jobID)
		{
			return JobService.GetWorkflowStepMetadata(jobID);
		}

		internal Task<IReadOnlyDictionary<string, WorkflowPath>> GetWorkflowPathMetadataAsync(string jobID)
		{
			return JobService.GetWorkflowPathMetadata(jobID);
		}
		#endregion

		#region online/offline
		/// <summary>
		/// Null or empty job lists and paths are both rejected with ArgumentNullException. The work
		/// runs on the worker thread behind a progressor.
		/// </summary>
		internal async Task<string[]> TakeJobsOfflineAsync(IEnumerable<string> jobIDs, string path)
		{
			if (jobIDs == null || jobIDs.Count() < 1)
				throw new ArgumentNullException(nameof(jobIDs));
			if (string.IsNullOrEmpty(path))
				throw new ArgumentNullException(nameof(path));

			using (ProgressorSource progSource = new ProgressorSource(Resources.TakingJobsOffline, true))
			{
				return await QueuedTask.Run<string[]>(async () =>
				{
					// Makes sure the offline repository exists before the transfer. An existing
					// path is reused as it is.
					await this.CreateFileGDBAsync(path);

					try
					{
						// Only the IDs the service reports as taken offline are refreshed and
						// returned.
						string[] jobIDsTakenOffline = JobService.TakeJobsOffline(jobIDs.ToArray(), path);
						if (jobIDsTakenOffline != null && jobIDsTakenOffline.Count() > 0)
						{
							foreach (string jobID in jobIDsTakenOffline)
							{
								OnJobUpdated(this, jobID);
							}
						}
						return jobIDsTakenOffline;
					}
					catch (COMException ce)
					{
						Logger.Log(() => $"Unable to take jobs offline : {ce.Message}", LogMessageType.Warning, nameof(TakeJobsOfflineAsync));
						// A repository the service rejects becomes
						// InvalidOfflineRepositoryException; other COM errors are logged and
						// rethrown as they are.
						if (ce.ErrorCode == WorkflowErrorCodes.E_INVALID_OFFLINE_REPOSITORY)
							throw new InvalidOfflineRepositoryException(ce.Message, ce);
						throw;
					}
				}, progSource.Progressor);
			}
		}

		/// <summary>
		/// Works in three steps. It maps the job IDs to their ID2 values, brings those online, then
		/// maps back to the job IDs whose ID2 succeeded. For example, jobs 5 and 6 with ID2 values
		/// J5 and J6, where only J5 comes back, return just 5.
		/// </summary>
		internal async Task<IList<string>> BringJobsOnlineAsync(IEnumerable<string> jobIDs, string path)
		{
			var identifiers = await JobService.GetJobIdentifiers(from id in jobIDs select new JobIdentifier {ID = id});
			// Stops early when no identifier resolves, so the ID2 method below never receives an
			// empty list, which it would reject.
			if (identifiers.Item1.Count == 0)
				return new List<string>();
			// Distinct keeps duplicate ID2 values from being sent twice.
			var jobID2sBroughtOnline = new HashSet<string>(await BringJobsOnlineByJobID2Async((from ident in identifiers.Item1 select ident.ID2).Distinct(),path));
			return (from x in identifiers.Item1 where jobID2sBroughtOnline.Contains(x.ID2) select x.ID).ToList();
		}

		/// <summary>
		/// Bring jobs online asynchronously
		/// </summary>
		/// <param name="jobID2s">jobID2s to take online</param>
		/// <param name="path"> path to offline file gdb repository </param>
		/// <returns>List of job IDs brought online</returns>
		internal async Task<IList<string>> BringJobsOnlineByJobID2Async(IEnumerable<string> jobID2s, string path)
		{
			if (jobID2s == null || jobID2s.Count() < 1)
				throw new ArgumentNullException(nameof(jobID2s));

			if (string.IsNullOrEmpty(path))
				throw new ArgumentNullException(nameof(path));

			using (ProgressorSource progSource = new ProgressorSource(Resources.BringingJobsOnline))
			{
				return await QueuedTask.Run<IList<string>>(() =>
				{
					try
					{
						// Reads the current user's OfflineJobOverride privilege and passes it to
						// the service with the job list.
						bool useOverride = WorkflowModule.GetUser((this as IInternalWorkflowManager).Path).HasPrivilege("OfflineJobOverride");
						string[] jobID2sBroughtOnline = JobService.BringJobsOnline(jobID2s.ToArray(), path, useOverride);
						IList<string> lstJobIDsExported = new List<string>();
						if (jobID2sBroughtOnline != null && jobID2sBroughtOnline.Count() > 0)
						{
							foreach (string jobID in jobID2sBroughtOnline)
							{
								// The service returns ID2 values, so the overload that resolves
								// the job before raising its event is used. Passing true also
								// raises WorkflowUpdated for each job.
								OnJobUpdated(this, jobID, true);
							}
							lstJobIDsExported = jobID2sBroughtOnline.ToList();
						}
						return lstJobIDsExported;
					}
					catch (COMException ce)
					{
						Logger.Log(() => $"Unable to bring jobs online : {ce.Message}", LogMessageType.Warning, nameof(BringJobsOnlineByJobID2Async));
						if (ce.ErrorCode == WorkflowErrorCodes.E_INVALID_OFFLINE_REPOSITORY)
							throw new InvalidOfflineRepositoryException(ce.Message, ce);
						throw;
					}
				}, progSource.Progressor);
			}
		}

		/// <summary>
		/// The path must end in ".gdb", compared case-sensitively, so "Jobs.GDB" is rejected. An
		/// existing file or folder at the path is accepted as it is and the tool is not run.
		/// </summary>
		internal async Task CreateFileGDBAsync(string fgdbPath)
		{
			if (string.IsNullOrEmpty(fgdbPath))
				throw new ArgumentNullException(nameof(fgdbPath));
			if (string.Compare(System.IO.Path.GetExtension(fgdbPath), ".gdb") != 0)
				throw new ArgumentException(Resources.ErrorInvalidFileGDBExt, nameof(fgdbPath));

			if (Directory.Exists(fgdbPath) || File.Exists(fgdbPath))
			{
				Logger.Log(() => "Existing offline file gdb already exists : " + fgdbPath, LogMessageType.Debug, nameof(CreateFileGDBAsync));
				return;
			}

			try
			{
				Logger.Log(() => "Creating new offline file gdb : " + fgdbPath, LogMessageType.Debug, nameof(CreateFileGDBAsync));
				// Determine where to create the output and create it
				string workspacePath = System.IO.Path.GetDirectoryName(fgdbPath);
				string fgdbFileName = System.IO.Path.GetFileName(fgdbPath);
				using (GeodatabaseTask gdbTask = new GeodatabaseTask(fgdbFileName, "CreateFileGDB_management"))
				{
					await
						Geoprocessing.ExecuteToolAsync(gdbTask.GPTool, new[] {workspacePath, fgdbFileName},
							environments: null, cancelToken: gdbTask.CancelToken,
							callback: gdbTask.ToolExecuteEventHandler,
							flags: GPExecuteToolFlags.GPThread | GPExecuteToolFlags.RefreshProjectItems);

					// A tool run that completes but reports failure is turned into an exception,
					// using the tool's message log when there is one.
					if (gdbTask.OperationFailed)
						throw new InvalidOfflineRepositoryException(gdbTask.MessageLog == null
							? Resources.ErrorCreatingOfflineRepository
							: gdbTask.MessageLog);
				}

			}
			catch (Exception ex)
			{
				Logger.Log(() => $"Unable to create offline file gdb : {ex.Message}", LogMessageType.Warning, nameof(CreateFileGDBAsync));

				// Exceptions that are already InvalidOfflineRepositoryException pass through
				// unchanged; anything else is wrapped in one.
				if (ex is InvalidOfflineRepositoryException)
					throw;

				throw new InvalidOfflineRepositoryException(ex.Message, ex);
			}
		}
		#endregion

		/// <summary>
		/// Rebuilds the workflows of the listed jobs and refreshes each job the service reports.
		/// The returned array is the service's list of rebuilt jobs.
		/// </summary>
		internal async Task<string[]> RecreateWorkflowAsync(IEnumerable<string> jobIDs)
		{
			if (jobIDs == null || jobIDs.Count() < 1)
				throw new ArgumentNullException(nameof(jobIDs));

			Func<string[]> action = () =>
			{
				try
				{
					string[] jobIDsRecreatedWF = JobService.RecreateWorkflow(jobIDs.ToArray());
					if (jobIDsRecreatedWF != null && jobIDsRecreatedWF.Count() > 0)
					{
						foreach (string jobID in jobIDsRecreatedWF)
						{
							OnJobUpdated(this, jobID);
						}
					}
					return jobIDsRecreatedWF;
				}
				catch (COMException ce)
				{
					Logger.Log(() => $"Unable to recreate workflows for jobs : {ce.Message}", LogMessageType.Warning, nameof(RecreateWorkflowAsync));
					throw;
				}
			};

			// In test mode the work runs directly on the calling thread, without the worker thread
			// or the progressor.
			if (FrameworkApplication.TestMode)
				return action();

			using (ProgressorSource progSource = new ProgressorSource(Resources.RecreatingWorkflows, true))
			{
				return await QueuedTask.Run(async () => action(), progSource.Progressor);
			}
		}

		#region Job LOI

		/// <summary>
		/// The service hands back a native geometry handle, which is wrapped as a Geometry. A zero
		/// handle means the job has no location and gives null. A missing job becomes
		/// WorkflowExecutionJobNotFoundException.
		/// </summary>
		internal Geometry GetJobLOI(string jobID, double buffer = 0, esriUnits units = esriUnits.esriMeters)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				IntPtr ptrGeom = JobService.GetJobLOI(jobID, buffer, units);
				if (IntPtr.Zero != ptrGeom)
					return Interop.CreateGeometryWrapperOnHandle(ptrGeom);
				else
					return null;
			}
			catch (COMException comException)
			{
				if (comException.ErrorCode == WorkflowErrorCodes.E_JTXCORE_ERR_JOB_NOT_FOUND)
					throw new WorkflowExecutionJobNotFoundException(Resources.JobNotFound, comException);
				throw;
			}
		}

		internal Task<Geometry> GetJobLOIAsync(string jobID, double buffer = 0, esriUnits units = esriUnits.esriMeters)
		{
			return QueuedTask.Run(() => GetJobLOI(jobID, buffer, units));
		}

		/// <summary>
		/// Both arguments are checked before queuing. The call returns whatever the service returns
		/// for the temporary feature class it creates in fgdbPath.
		/// </summary>
		internal Task<string> CreateTemporaryLOIInGDBAsync(string jobID, string fgdbPath)
		{
			if (string.IsNullOrEmpty(jobID))
				throw new ArgumentException(Resources.ErrorInvalidJobID);
			if (string.IsNullOrEmpty(fgdbPath))
				throw new ArgumentNullException(nameof(fgdbPath));

			return QueuedTask.Run(() =>
			{
				try
				{
					return JobService.CreateTemporaryLOIInGDB(jobID, fgdbPath);
				}
				catch (COMException ce)
				{
					Logger.Log(() => $"Error creating temporary LOI feature class ({ce.ErrorCode}): {ce.Message}", LogMessageType.Debug, nameof(CreateTemporaryLOIInGDBAsync));
					throw;
				}
			});
		}

		/// <summary>
		/// Sends the current project ID, the map's internal ID and both layer IDs to the service
		/// and casts its integer result to SaveLOIResult. An overlap error becomes
		/// AOIOverlapException. Any other failure is logged and becomes AOISaveException wrapping
		/// the original.
		/// </summary>
		internal Task<SaveLOIResult> SaveJobLOIAsync(Progressor p, string jobID, Map aoiMap, int aoiLayerID, int poiLayerID, double bufferDistance, esriUnits bufferUnits = esriUnits.esriMeters)
		{
			if (string.IsNullOrEmpty(jobID))
				throw new ArgumentException(Resources.ErrorInvalidJobID);

			return QueuedTask.Run(() =>
			{
				SaveLOIResult saveLOIResult = SaveLOIResult.NoLOI;

				try
				{
					int projectID = Project.Current.GetID();
					saveLOIResult = (SaveLOIResult)JobService.SaveJobLOI(jobID, projectID, 
						((IInternalMap)aoiMap).ID, aoiLayerID, poiLayerID, bufferDistance, bufferUnits);
				}
				catch (Exception e)
				{
					if (e is COMException && ((COMException)e).ErrorCode == WorkflowErrorCodes.E_LOI_OVERLAP)
					{
						throw new AOIOverlapException(e.Message, e);
					}

					Logger.Log(() => $"Error saving LOI feature class: {e}", LogMessageType.Debug, nameof(SaveJobLOIAsync));
					throw new AOISaveException(Resources.FailedToSaveLOI, e);
				}

				return saveLOIResult;

			}, p);
		}

		/// <summary>
		/// Plural counterpart of CreateTemporaryLOIInGDBAsync, returning what the service reports
		/// for the feature classes it creates.
		/// </summary>
		internal Task<string[]> CreateTemporaryLOIsInGDBAsync(string jobID, string fgdbPath)
		{
			if (string.IsNullOrEmpty(jobID))
				throw new ArgumentException(Resources.ErrorInvalidJobID);
			if (string.IsNullOrEmpty(fgdbPath))
				throw new ArgumentNullException(nameof(fgdbPath));

			return QueuedTask.Run(() =>
			{
				try
				{
					return JobService.CreateTemporaryLOIsInGDB(jobID, fgdbPath);
				}
				catch (COMException ce)
				{
					Logger.Log(() => $"Error creating temporary LOI feature classes ({ce.ErrorCode}): {ce.Message}", LogMessageType.Debug, nameof(CreateTemporaryLOIsInGDBAsync));
					throw;
				}
			});
		}

		/// <summary>
		/// Works in two phases. The object IDs are read on the worker thread, where an empty result
		/// becomes null. The features are then deleted from the layer through one edit operation.
		/// No IDs, or no layer with that ID, means nothing is deleted.
		/// </summary>
		internal async Task DeleteScratchLOIsAsync(Map loiMap, int layerID)
		{
			long[] oids = await QueuedTask.Run(() =>
			{
				try
				{
					int projectID = Project.Current.GetID();
					long[] localOIDs = JobService.GetOIDs(projectID, layerID);
					if (localOIDs == null || localOIDs.Length == 0)
						return null;

					return localOIDs;
				}
				catch (Exception e)
				{
					Logger.Log(() => $"Error getting LOI features to delete: {e}", LogMessageType.Debug, nameof(DeleteScratchLOIsAsync));
					throw;
				}
			});

			try
			{
				if (oids == null)
					return;

				Layer l = WorkflowModule.MappingInternal.GetLayer(layerID);
				if (l != null)
				{
					// An EditOperation is used instead of deleting rows directly, so the delete
					// runs as a single edit operation that ExecuteAsync carries out.
					EditOperation deleteOp = new EditOperation();
					deleteOp.Delete(l, oids);
					await deleteOp.ExecuteAsync();
				}
			}
			catch (Exception e)
			{
				Logger.Log(() => $"Error clearing AOI feature class: {e}", LogMessageType.Debug, nameof(DeleteScratchLOIsAsync));
				throw;
			}
		}

		/// <summary>
		/// aoiFactor is passed to the service unchanged along with the job ID.
		/// </summary>
		internal Task<string> GetLOIBookmarkAsync(string jobID, double aoiFactor)
		{
			return QueuedTask.Run(() => JobService.GetLOIBookmark(jobID, aoiFactor));
		}

		/// <summary>
		/// The temporary features are identified by job, current project and layer.
		/// </summary>
		internal Task DeleteTemporaryLOIAsync(string jobID, int layerID)
		{
			return QueuedTask.Run(() =>
			{
				int projectID = Project.Current.GetID();
				JobService.DeleteTemporaryLOI(jobID, projectID, layerID);
			});
		}
		#endregion

		#region attachments

		internal Task<IReadOnlyList<JobAttachment>> GetAttachmentsAsync(string jobID)
		{
			return JobService.GetJobAttachments(jobID);
		}

		/// <summary>
		/// Blocking form for callers already on the worker thread.
		/// </summary>
		internal IReadOnlyList<JobAttachment> GetAttachments(string jobID)
		{
			Interop.ThrowOnWrongThread();
			return TaskHelper.GetResult(GetAttachmentsAsync(jobID));
		}

		#endregion


		/// <summary>
		/// Reacts only when the job was assigned to the current workflow user, comparing names
		/// without regard to case, then shows a dialog and refreshes the job.
		/// </summary>
		internal void OnJobAssigned(string jobId, string user)
		{
			if (user.Equals(WorkflowModule.GetWorkflowUsername(Path), StringComparison.CurrentCultureIgnoreCase))
			{
				DialogHelper.ShowDialog("Job assigned", "Job " + jobId + " was assigned to you.", MessageType.Information);

				OnJobUpdated(this, jobId, false);
			}
		}

		internal Task<string> CloneJobAsync(string jobId)
		{
			return JobService.CloneJob(jobId);
		}

		/// <summary>
		/// Each hold row is turned into a view model. A hold type the first lookup did not find is
		/// fetched asynchronously. Dependencies are then appended to the same list, so holds come
		/// first.
		/// </summary>
		internal Task<List<HoldDependencyViewModel>> GetJobHoldsAsync(string jobID)
		{
			return QueuedTask.Run(async () =>
			{
				ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(Path);

				object[,] jobHoldsArr = JobService.GetJobHolds(jobID);
				// The element count divided by the row width gives the row count, as described at
				// HOLD_RECORD_SIZE.
				int holdNumResults = jobHoldsArr.Length / HOLD_RECORD_SIZE;
				List<HoldDependencyViewModel> jobHolds = new List<HoldDependencyViewModel>();

				for (int i = 0; i < holdNumResults; i++)
				{
					HoldItemViewModel jobHold = CreateHoldItem(jobHoldsArr, i);
					if (jobHold.HoldType == null)
						jobHold.HoldType = await configManager.GetJobHoldTypeAsync(jobHold.TypeID);
					jobHolds.Add(jobHold);
				}

				jobHolds = GetJobDependencies(jobHolds, jobID);
				return jobHolds;
			});
		}

		/// <summary>
		/// Synchronous twin of GetJobHoldsAsync. It uses the blocking hold-type lookup and must run
		/// on the worker thread.
		/// </summary>
		internal List<HoldDependencyViewModel> GetJobHolds(string jobID)
		{
			Interop.ThrowOnWrongThread();
			ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(Path);

			object[,] jobHoldsArr = JobService.GetJobHolds(jobID);
			int holdNumResults = jobHoldsArr.Length / HOLD_RECORD_SIZE;
			List<HoldDependencyViewModel> jobHolds = new List<HoldDependencyViewModel>();

			for (int i = 0; i < holdNumResults; i++)
			{
				HoldItemViewModel jobHold = CreateHoldItem(jobHoldsArr, i);
				if (jobHold.HoldType == null)
					jobHold.HoldType = configManager.GetJobHoldType(jobHold.TypeID);
				jobHolds.Add(jobHold);
			}

			jobHolds = GetJobDependencies(jobHolds, jobID);

			return jobHolds;
		}

		/// <summary>
		/// Column layout: ID, job ID, type ID, held-by, hold comment, hold date, released-by,
		/// release comment, release date. Dates arrive as OLE Automation values and are turned into
		/// local time.
		/// </summary>
		private HoldItemViewModel CreateHoldItem(object[,] jobHoldsArr, int i)
		{
			ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(Path);

			HoldItemViewModel jobHold = new HoldItemViewModel();

			jobHold.ID = (int)jobHoldsArr[i, 0];
			jobHold.JobID = ((int)jobHoldsArr[i, 1]).ToString();
			jobHold.TypeID = (int)jobHoldsArr[i, 2];
			jobHold.HeldBy = (string)jobHoldsArr[i, 3];
			jobHold.InternalHoldComments = (string)jobHoldsArr[i, 4];
			jobHold.HoldDate = DateTime.FromOADate((double)jobHoldsArr[i, 5]).ToLocalTime();
			// The false argument makes this lookup non-blocking. A type it does not return is
			// resolved afterwards by the caller.
			jobHold.HoldType = configManager.GetJobHoldType(jobHold.TypeID, false);

			jobHold.ReleasedBy = (string)jobHoldsArr[i, 6];
			jobHold.InternalReleaseComments = (string)jobHoldsArr[i, 7];
			// An empty released-by value marks the hold as active, and only then is the
			// release-date column ignored.
			if (string.IsNullOrEmpty(jobHold.ReleasedBy))
			{
				jobHold.ReleasedDate = null;
				jobHold.IsActive = true;
			}
			else
			{
				jobHold.ReleasedDate = DateTime.FromOADate((double)jobHoldsArr[i, 8]).ToLocalTime();
				jobHold.IsActive = false;
			}
			return jobHold;
		}

		/// <summary>
		/// Each dependency row has eight columns. Readable captions are added: a step dependency
		/// shows the step name from the related job's workflow metadata, and a status dependency
		/// shows the status caption.
		/// </summary>
		private List<HoldDependencyViewModel> GetJobDependencies(List<HoldDependencyViewModel> jobHolds, string jobID)
		{
			ConfigurationManager configManager = WorkflowModule.GetManager<ConfigurationManager>(Path);

			object[,] depArr = JobService.GetJobDependencies(jobID);
			// The row width of 8 matches the indexes 0 to 7 read below.
			int numberDepResults = depArr.Length / 8;
			for (int i = 0; i < numberDepResults; i++)
			{
				DependencyItemViewModel jobDep = new DependencyItemViewModel();
				jobDep.ID = (int)depArr[i, 0];
				jobDep.JobID = ((int)depArr[i, 1]).ToString();
				jobDep.InternalHeldOnType = (DependencyType)depArr[i, 2];
				jobDep.InternalHeldOnValue = ((int)depArr[i, 3]).ToString();
				jobDep.DependsOn = ((int)depArr[i, 4]).ToString();
				jobDep.InternalDepOnType = (DependencyType)depArr[i, 5];
				jobDep.InternalDepOnValue = ((int)depArr[i, 6]).ToString();
				jobDep.IsActive = (bool)depArr[i, 7];

				// Get human readable view of dependency
				if (jobDep.InternalHeldOnType == DependencyType.DependencyTypeStep)
				{
					// Blocks on the metadata task and looks up the step by the stored value. A
					// step ID that is not in the metadata throws.
					IReadOnlyDictionary<string, WorkflowStepDetails> stepsMetadata = GetWorkflowStepMetadataAsync(jobDep.HeldOn).Result;
					jobDep.HeldStatus = stepsMetadata[jobDep.InternalHeldOnValue].StepName;
				}
				else if (jobDep.InternalHeldOnType == DependencyType.DependencyTypeStatus)
				{
					jobDep.HeldStatus = StatusHelpers.GetCaptionSafe(configManager.GetJobStatus(int.Parse(jobDep.InternalHeldOnValue)));
				}

				if (jobDep.InternalDepOnType == DependencyType.DependencyTypeStep)
				{
					IReadOnlyDictionary<string, WorkflowStepDetails> stepsMetadata = GetWorkflowStepMetadataAsync(jobDep.DependsOn).Result;
					jobDep.DependsStatus = stepsMetadata[jobDep.InternalDepOnValue].StepName;
				}
				else if (jobDep.InternalDepOnType == DependencyType.DependencyTypeStatus)
				{
					jobDep.DependsStatus = StatusHelpers.GetCaptionSafe(configManager.GetJobStatus(int.Parse(jobDep.InternalDepOnValue)));
				}

				jobHolds.Add(jobDep);
			}
			return jobHolds;
		}

		/// <summary>
		/// Runs ReleaseHold on the worker thread so its thread check passes.
		/// </summary>
		internal Task ReleaseHoldAsync(string jobID, int holdID, string releaseComment)
		{
			return QueuedTask.Run(() =>
			{
				ReleaseHold(jobID, holdID, releaseComment);
			});
		}

		/// <summary>
		/// Releases the hold with a comment and then refreshes the job.
		/// </summary>
		internal void ReleaseHold(string jobID, int holdID, string releaseComment)
		{
			Interop.ThrowOnWrongThread();
			JobService.ReleaseHold(jobID, holdID, releaseComment);
			OnJobUpdated(this, jobID);
		}

		internal Task AddHoldAsync(string jobID, int holdTypeID, string holdComment)
		{
			return QueuedTask.Run(() =>
			{
				AddHold(jobID, holdTypeID, holdComment);
			});
		}

		/// <summary>
		/// Adds a hold of an existing type and then refreshes the job.
		/// </summary>
		internal void AddHold(string jobID, int holdTypeID, string holdComment)
		{
			Interop.ThrowOnWrongThread();
			JobService.AddHold(jobID, holdTypeID, holdComment);
			OnJobUpdated(this, jobID);
		}

		internal Task CreateTypeAddHoldAsync(string jobID, string holdTypeName, string holdComment)
		{
			return QueuedTask.Run(() =>
			{
				CreateTypeAddHold(jobID, holdTypeName, holdComment);
			});
		}

		/// <summary>
		/// Creates the hold type by name and adds the hold. Any error is shown in a dialog rather
		/// than thrown, and the job is refreshed in both cases.
		/// </summary>
		internal void CreateTypeAddHold(string jobID, string holdTypeName, string holdComment)
		{
			Interop.ThrowOnWrongThread();
			try
			{
				JobService.CreateTypeAddHold(jobID, holdTypeName, holdComment);
			}
			catch (Exception e)
			{
				DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Stop);
			}
			OnJobUpdated(this, jobID);
		}

		/// <summary>
		/// The held value is the job's first current step, whose ID must parse as an integer in
		/// AddDependency. A job with no current step makes the indexing throw.
		/// </summary>
		internal Task AddDependencyAsync(string jobID, int heldType, string depJobID, int depType, int depValue)
		{
			return QueuedTask.Run(() =>
			{
				IReadOnlyList<string> stepIDList = WorkflowModule.GetManager<JobsManager>(Path).GetJob(jobID).GetCurrentSteps();

				AddDependency(jobID, heldType, stepIDList[0], depJobID, depType, depValue);
			});
		}

		/// <summary>
		/// Parses the held step ID to an integer for the service and refreshes the held job.
		/// </summary>
		internal void AddDependency(string jobID, int heldType, string heldValue, string depJobID, int depType, int depValue)
		{
			Interop.ThrowOnWrongThread();
			JobService.AddDependency(jobID, heldType, int.Parse(heldValue), depJobID, depType, depValue);
			OnJobUpdated(this, jobID);
		}

		internal Task DeleteDependencyAsync(int depID)
		{
			return QueuedTask.Run(() =>
			{
				DeleteDependency(depID);
			});
		}

		/// <summary>
		/// Unlike the add path, no refresh is raised after removing a dependency.
		/// </summary>
		internal void DeleteDependency(int depID)
		{
			Interop.ThrowOnWrongThread();
			JobService.DeleteDependency(depID);
		}

		/// <summary>
		/// Service callback for database credentials. It shows the prompt synchronously on the UI
		/// dispatcher and returns three strings: "true" or "false" for whether the dialog was
		/// accepted, then the user name and the password.
		/// </summary>
		string[] IJobSync.SDEPromptUser(string DBPlatform, string Instance, string Database)
		{
			List<String> ret = new List<String>();
			using (var vm = new UsernamePWDPromptViewModel())
			{
				vm.DatabasePlatform = DBPlatform;
				vm.Instance = Instance;
				vm.Database = Database;

				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					DialogManager.ShowDialog(vm);
				}));

				// A dialog that was closed without a result counts as declined, giving "false".
				if (vm.DialogResult.HasValue && vm.DialogResult.Value)
				{
					ret.Add("true");
				}
				else
				{
					ret.Add("false");
				}
				ret.Add(vm.Username);
				ret.Add(vm.Password);
			}

			return ret.ToArray();
		}

		/// <summary>
		/// Passes the service's prompt to PromptCallback and returns the chosen button.
		/// </summary>
		MessageBoxResult IJobSync.OnPromptUser(string msg, string title, MessageBoxButton buttons)
		{
			return PromptCallback(msg, title, buttons);
		}

		/// <summary>
		/// Shows the login error synchronously on the UI dispatcher, because the callback may
		/// arrive on another thread.
		/// </summary>
		void IJobSync.ShowLoginError()
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				new ErrorMessageDialog(Resources.VersionError, Resources.LoginError, MessageType.Stop).ShowDialog();
			}));
		}
	}
	#endregion
}
