/*
 * Adapts a native job service to the IJobService contract used by the desktop workflow code. Most
 * members convert string job IDs to integers with WrapperHelpers, forward the call to the
 * INativeJobService held by the wrapper, and turn any integer IDs that come back into strings.
 * Members that return a Task run the native call through QueuedTask.Run, and many of them turn
 * COMException error codes into typed workflow exceptions such as NotConnectedException. Private
 * helpers unpack the row arrays that the native service returns into attachments, identifiers,
 * summaries and workflow metadata. Sync registration is passed on to the native service when it
 * supports it, and Dispose unregisters it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ServiceContracts.NativeWrappers
{
    /// <summary>
    /// Members that return plain values call the native service on the caller's thread; only the
    /// members that return a Task move the native call onto QueuedTask.
    /// </summary>
    internal class JobServiceWrapper : IJobService, IDesktopServiceRegisterSync
    {
        /// <summary>
        /// Columns in each job identifier row. GetIdentifiersFromResults divides the array's total
        /// element count by this value to get the row count, so a 3-by-5 result of 15 elements
        /// gives 3 rows.
        /// </summary>
        private const int JOB_IDENTIFIER_FIELDS_PER_RECORD = 5;
        /// <summary>
        /// The constructor sets this instance, and every member delegates to it.
        /// </summary>
        private INativeJobService nativeJobService;
        private string path;
        /// <summary>
        /// Backing field for XMLParser; it stays null until XMLParser is first read or set.
        /// </summary>
        private ArcGIS.Desktop.Workflow.Models.JobModels.IWorkflowXMLParser xmlParser;

        /// <summary>
        /// GetWorkflow uses this parser to turn the native workflow XML into a JobWorkflow. The
        /// getter creates a WorkflowXMLParser on first use, and the setter lets another
        /// implementation be supplied; setting null makes the next read create a default parser
        /// again.
        /// </summary>
        internal ArcGIS.Desktop.Workflow.Models.JobModels.IWorkflowXMLParser XMLParser
        {
            get
            {
                if (this.xmlParser == null)
                    this.xmlParser = new ArcGIS.Desktop.Workflow.Models.JobModels.WorkflowXMLParser();
                return this.xmlParser;
            }
            set
            {
                this.xmlParser = value;
            }
        }

        /// <summary>
        /// Takes the native service that all members forward to and stores it as given.
        /// </summary>
        public JobServiceWrapper(INativeJobService nativeJobService)
        {
            this.nativeJobService = nativeJobService;
        }

        /// <summary>
        /// Both job IDs go through WrapperHelpers.ToInt, while the held and dependency type and
        /// value pairs pass through unchanged.
        /// </summary>
        public void AddDependency(string jobId, int heldType, int heldValue, string depJobID, int depType, int depValue)
        {
            nativeJobService.AddDependency(WrapperHelpers.ToInt(jobId), heldType, heldValue, WrapperHelpers.ToInt(depJobID), depType, depValue);
        }

        public void AddHold(string jobId, int holdTypeID, string holdComment)
        {
            nativeJobService.AddHold(WrapperHelpers.ToInt(jobId), holdTypeID, holdComment);
        }

        /// <summary>
        /// Runs on QueuedTask; the attachment type enum is passed to the native call as its integer
        /// value, and the task's result is the integer the native call returns.
        /// </summary>
        public Task<int> AddJobAttachment(string jobId, string path, JobAttachmentType attachmentType, bool notify)
        {
            return QueuedTask.Run(() =>
            {
                return nativeJobService.AddJobAttachment(WrapperHelpers.ToInt(jobId), path, ((int)attachmentType), notify);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// The whole ID array is converted in one WrapperHelpers.ToInt call inside the queued work,
        /// before the native assignment.
        /// </summary>
        public Task AssignJobs(string[] jobIDs, int assignedType, string assignedTo)
        {
            return QueuedTask.Run(() =>
                {
                    nativeJobService.AssignJobs(WrapperHelpers.ToInt(jobIDs), assignedType, assignedTo);
                }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Unlike most members, this passes the job IDs to the native service as strings without
        /// conversion and returns its result array directly.
        /// </summary>
        public string[] BringJobsOnline(string[] jobID2s, string dbPath, bool bAllowOverride)
        {
            return nativeJobService.BringJobsOnline(jobID2s, dbPath, bAllowOverride);
        }

        public bool CanDataWorkspaceChange(string jobId)
        {
            return nativeJobService.CanDataWorkspaceChange(WrapperHelpers.ToInt(jobId));
        }

        /// <summary>
        /// Clones the job on QueuedTask and returns the new job's integer ID as a string. A
        /// COMException with E_NOT_CONNECTED becomes NotConnectedException; any other COMException
        /// is replaced by a plain Exception that carries only its message.
        /// </summary>
        public Task<string> CloneJob(string jobId)
        {
            using (var progressSource = new ProgressorSource(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.CreatingJob, false))
            {
                return QueuedTask.Run(() =>
                {
                    try
                    {
                        var res = nativeJobService.CloneJob(WrapperHelpers.ToInt(jobId));
                        return res.ToString();
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                            throw new NotConnectedException(e.Message, e);

                        throw new Exception(e.Message);
                    }
                }, TaskCreationOptions.None);
            }
        }

        /// <summary>
        /// The await sits inside the using block, so the cancellable progressor source passed to
        /// QueuedTask.Run is disposed only after the native close finishes. The integer results are
        /// converted back to string IDs.
        /// </summary>
        public async Task<string[]> CloseJobs(string[] jobIDs)
        {
            using (var progressSource = new ProgressorSource(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.CloseJobs, true))
            {
                return await QueuedTask.Run(() =>
                {
                    return WrapperHelpers.ToStrings(nativeJobService.CloseJobs(WrapperHelpers.ToInt(jobIDs)));
                }, progressSource.Progressor, TaskCreationOptions.None);
            }
        }

        /// <summary>
        /// Follows the same pattern as CloseJobs: a cancellable progressor, IDs converted on the
        /// way in and on the way out, and an await inside the using block.
        /// </summary>
        public async Task<string[]> ReopenJobs(string[] jobIDs)
        {
            using (var progressSource = new ProgressorSource(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.ReopenClosedJobs, true))
            {
                return await QueuedTask.Run(() =>
                {
                    return WrapperHelpers.ToStrings(nativeJobService.ReopenJobs(WrapperHelpers.ToInt(jobIDs)));
                }, progressSource.Progressor, TaskCreationOptions.None);
            }
        }

        public string ConstructDefQueryByJobQueryID(int queryID)
        {
            return nativeJobService.ConstructDefQueryByJobQueryID(queryID);
        }

        public string ConstructCompleteDefQuery(int queryID)
        {
            return nativeJobService.ConstructCompleteDefQuery(queryID);
        }

        /// <summary>
        /// Returns the new job's ID as a string. Error codes are checked in order:
        /// E_INVALID_JOBTYPE_ID becomes InvalidJobTypeException, E_NOT_CONNECTED becomes
        /// NotConnectedException, and any other code becomes a plain Exception with only the
        /// message.
        /// </summary>
        public Task<string> CreateJob(string jobTypeID)
        {
            using (var progressSource = new ProgressorSource(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.CreatingJob, false))
            {
                return QueuedTask.Run(() =>
                {
                    try
                    {
                        var res = nativeJobService.CreateJob(WrapperHelpers.ToInt(jobTypeID));
                        return res.ToString();
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == WorkflowErrorCodes.E_INVALID_JOBTYPE_ID)
                            throw new InvalidJobTypeException(e.Message, e);
                        if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                            throw new NotConnectedException(e.Message, e);

                        throw new Exception(e.Message);
                    }
                }, TaskCreationOptions.None);
            }
        }

        /// <summary>
        /// Creates jobs of the given type from a location of interest in the given project and map,
        /// and returns their IDs as strings. The merge flag and the buffer distance and units pass
        /// to the native call unchanged.
        /// </summary>
        public async Task<string[]> CreateJobsWithLOI(string jobTypeID, int projectID, int mapID, bool merge,
            double bufferDistance, esriUnits bufferUnits)
        {
            using (ProgressorSource progressSource = new ProgressorSource(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.CreatingJob, false))
            {
                return await QueuedTask.Run(() =>
                {
                    try
                    {
                        return WrapperHelpers.ToStrings(nativeJobService.CreateJobsWithLOI(WrapperHelpers.ToInt(jobTypeID),
                            projectID, mapID, merge, bufferDistance, bufferUnits));
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == WorkflowErrorCodes.E_INVALID_JOBTYPE_ID)
                            throw new InvalidJobTypeException(e.Message, e);
                        if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                            throw new NotConnectedException(e.Message, e);
                        // A cancelled creation is rethrown as the original COMException, so its
                        // error code stays available to callers, whereas other unmapped codes
                        // become a plain Exception that carries only the message.
                        if (e.ErrorCode == WorkflowErrorCodes.E_CANCELLED_JOB_CREATE)
                            throw e;

                        throw new Exception(e.Message);
                    }
                }, progressSource.Progressor, TaskCreationOptions.None);
            }
        }

        public string CreateTemporaryLOIInGDB(string jobId, string fgdbPath)
        {
            return nativeJobService.CreateTemporaryLOIInGDB(WrapperHelpers.ToInt(jobId), fgdbPath);
        }

        public string[] CreateTemporaryLOIsInGDB(string jobId, string fgdbPath)
        {
            return nativeJobService.CreateTemporaryLOIsInGDB(WrapperHelpers.ToInt(jobId), fgdbPath);
        }

        /// <summary>
        /// Takes the hold type by name, unlike AddHold, which takes a numeric hold type ID.
        /// </summary>
        public void CreateTypeAddHold(string jobId, string holdTypeName, string holdComment)
        {
            nativeJobService.CreateTypeAddHold(WrapperHelpers.ToInt(jobId), holdTypeName, holdComment);
        }

        public string[] GetVersionInfo(string jobId, string dataWorkspaceID)
        {
            return nativeJobService.GetVersionInfo(WrapperHelpers.ToInt(jobId), dataWorkspaceID);
        }

        /// <summary>
        /// The native job service runs saved and defined queries only; it has no free-text job
        /// search, so the search fails with a message that the caller shows.
        /// </summary>
        public Task<ArcGIS.Desktop.Workflow.Models.Queries.QueryResult> ExecuteJobSearch(string q = null, List<string> fields = null, List<Tuple<string, string>> sortFieldsStr = null, int? start = null, int? num = null)
        {
            // The failure is carried in the returned task rather than thrown from this call, so it
            // surfaces only when the caller awaits the task.
            return Task.FromException<ArcGIS.Desktop.Workflow.Models.Queries.QueryResult>(
                new NotSupportedException("The job service of this connection has no job search."));
        }

        public string[] CreateVersion(string jobId, string dataWorkspaceID, string versionName)
        {
            return nativeJobService.CreateVersion(WrapperHelpers.ToInt(jobId), dataWorkspaceID, versionName);
        }

        public void DeleteDependency(int depID)
        {
            nativeJobService.DeleteDependency(depID);
        }

        /// <summary>
        /// Runs on QueuedTask and identifies the attachment by its long ID together with its name.
        /// </summary>
        public Task DeleteJobAttachment(string jobId, long lAttID, string name, bool notify)
        {
            return QueuedTask.Run(() =>
                {
                    nativeJobService.DeleteJobAttachment(WrapperHelpers.ToInt(jobId), lAttID, name, notify);
                }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Converts the IDs to integers, runs on the caller's thread, and converts the native
        /// integer results back to strings.
        /// </summary>
        public string[] DeleteJobData(string[] jobIDs, bool deleteVersion, bool deleteMap)
        {
            return WrapperHelpers.ToStrings(nativeJobService.DeleteJobData(WrapperHelpers.ToInt(jobIDs), deleteVersion, deleteMap));
        }

        public void DeleteJobs(string[] jobIds, bool deleteHistory)
        {
            nativeJobService.DeleteJobs(WrapperHelpers.ToInt(jobIds), deleteHistory);
        }

        public void DeleteTemporaryLOI(string jobId, int projectID, int layerID)
        {
            nativeJobService.DeleteTemporaryLOI(WrapperHelpers.ToInt(jobId), projectID, layerID);
        }

        public string ExecuteJobQuery(string queryName)
        {
            return nativeJobService.ExecuteJobQuery(queryName);
        }

        /// <summary>
        /// The try wraps the await, so a COMException thrown on QueuedTask is caught here.
        /// E_INVALID_QUERY becomes InvalidQueryException; other codes are rethrown with a bare
        /// throw, which keeps the original exception object.
        /// </summary>
        public async Task<string> ExecuteJobQueryByID(int queryID)
        {
            try
            {
                return await QueuedTask.Run<string>(() =>
                {
                    return this.nativeJobService.ExecuteJobQueryByID(queryID);
                }, System.Threading.Tasks.TaskCreationOptions.None);
            }
            catch (global::System.Runtime.InteropServices.COMException comException)
            {
                if (comException.ErrorCode == WorkflowErrorCodes.E_INVALID_QUERY)
                {
                    throw new InvalidQueryException(comException.Message, comException);
                }
                else
                {
                    throw;
                }
            }
        }

        public string ExecuteJobQueryByQueryDef([In] ref JobQueryStruct query)
        {
            return nativeJobService.ExecuteJobQueryByQueryDef(ref query);
        }

        /// <summary>
        /// Runs on QueuedTask, and the task's result is the bool that the native extraction to
        /// strDest returns.
        /// </summary>
        public Task<bool> ExtractJobAttachment(string jobId, long lAttID, string strDest)
        {
            return QueuedTask.Run(() =>
                {
                    return nativeJobService.ExtractJobAttachment(WrapperHelpers.ToInt(jobId), lAttID, strDest);
                }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Returns the native hold ID array unchanged; GetJob calls this to fill ActiveHolds.
        /// </summary>
        public int[] GetActiveHoldIDs(string jobId)
        {
            return nativeJobService.GetActiveHoldIDs(WrapperHelpers.ToInt(jobId));
        }

        public object[,,] GetExtProperties(string jobId)
        {
            return nativeJobService.GetExtProperties(WrapperHelpers.ToInt(jobId));
        }

        public string GetExtPropertiesBasicInfo(string jobId, out bool hasExtendedProperties)
        {
            return nativeJobService.GetExtPropertiesBasicInfo(WrapperHelpers.ToInt(jobId), out hasExtendedProperties);
        }

        public void GetLinkedPropertiesBasicInfo(string jobId, out bool hasLinkedProperties, out string name)
        {
            nativeJobService.GetLinkedPropertiesBasicInfo(WrapperHelpers.ToInt(jobId), out hasLinkedProperties, out name);
        }

        public object[,,,] GetLinkedProperties(string jobId)
        {
            return nativeJobService.GetLinkedProperties(WrapperHelpers.ToInt(jobId));
        }

        /// <summary>
        /// Fetches the attachment rows on QueuedTask and unpacks them after the await. A null
        /// result gives an empty read-only list, not null.
        /// </summary>
        public async Task<IReadOnlyList<JobAttachment>> GetJobAttachments(string jobId)
        {
            object[,] res = await QueuedTask.Run(() =>
                {
                    return nativeJobService.GetJobAttachments(WrapperHelpers.ToInt(jobId));
                }, TaskCreationOptions.None);

            List<JobAttachment> list = new List<JobAttachment>();
            if (res == null)
                return new ReadOnlyCollection<JobAttachment>(list);

            // Each row has four columns (ID, name, path and storage type), so the row count is the
            // total element count divided by four; for example, 12 elements give 3 rows.
            int rowCount = res.Length / 4;

            for (int i = 0; i < rowCount; i++)
            {
                JobAttachment att = new JobAttachment();
                att.ID = (int)res[i, 0];
                att.Name = (string)res[i, 1];
                var path = (string)res[i, 2];
                // An empty path becomes null, and a path that ends in a colon gets a trailing
                // backslash, so D: becomes D:\.
                if (path == "")
                    path = null;
                else if (path != null && path.EndsWith(":"))
                    path += @"\";
                att.Path = path;
                // The cell is cast straight to JobAttachmentType, so it must hold a boxed value of
                // the enum's underlying type, or the cast throws InvalidCastException.
                att.StorageType = (JobAttachmentType)res[i, 3];

                list.Add(att);
            }

            return new ReadOnlyCollection<JobAttachment>(list);
        }

        public object[,] GetJobDependencies(string jobId)
        {
            return nativeJobService.GetJobDependencies(WrapperHelpers.ToInt(jobId));
        }

        /// <summary>
        /// Parses the native history with JobHistoryParser on QueuedTask.
        /// E_JTXCORE_ERR_JOB_NOT_FOUND is replaced by WorkflowExecutionJobNotFoundException with
        /// the JobNotFound resource message; other COM errors are rethrown unchanged.
        /// </summary>
        public Task<IEnumerable<ActivityRecord>> GetJobHistory(string jobId)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var res = nativeJobService.GetJobHistory(WrapperHelpers.ToInt(jobId));
                    return JobHistoryParser.Parse(res);
                }
                catch (COMException e)
                {
                    if (e.ErrorCode == WorkflowErrorCodes.E_JTXCORE_ERR_JOB_NOT_FOUND)
                        throw new WorkflowExecutionJobNotFoundException(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.JobNotFound, e);
                    throw;
                }
            }, TaskCreationOptions.None);
        }

        public object[,] GetJobHolds(string jobId)
        {
            return nativeJobService.GetJobHolds(WrapperHelpers.ToInt(jobId));
        }

        /// <summary>
        /// Looks up a batch of jobs. Item1 holds the identifiers that were found; when the unfound
        /// ones are tracked by ID2, Item2 holds the requested identifiers that did not appear in
        /// the result.
        /// </summary>
        public Task<Tuple<ICollection<JobIdentifier>, ICollection<JobIdentifier>>> GetJobIdentifiers(IEnumerable<JobIdentifier> jobIdentifiers)
        {
            return QueuedTask.Run(() =>
            {
                // If the lookup throws, the catch either translates the error or rethrows it, so
                // GetIdentifiersFromResults runs only after a successful native call.
                object[,] res = null;

                try
                {
                    // The first identifier decides the key for the whole batch. If it has an ID,
                    // every element is looked up by numeric ID; otherwise every element is looked
                    // up by ID2. An empty sequence takes the ID2 branch with an empty array.
                    var firstIdentifier = jobIdentifiers.FirstOrDefault();
                    if (firstIdentifier != null && firstIdentifier.ID != null)
                    {
                        // Distinct removes repeated IDs, so a job requested twice is sent to the
                        // native service once.
                        var distintIDs = jobIdentifiers.Select(ident => WrapperHelpers.ToInt(ident.ID as string))
                            .Distinct().ToArray();
                        res = nativeJobService.GetJobIdentifiers(distintIDs);
                    }
                    else
                    {
                        var distintIDs = jobIdentifiers.Select(ident => ident.ID2)
                            .Distinct().ToArray();
                        res = nativeJobService.GetJobIdentifiersByJobID2(distintIDs);
                    }
                }
                catch (COMException e)
                {
                    if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                        throw new NotConnectedException(e.Message, e);

                    throw;
                }

                // The original identifiers, duplicates included, are passed on so that any missing
                // from the result can be reported.
                return GetIdentifiersFromResults(jobIdentifiers, res);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Builds JobIdentifier objects from the result rows and, when the first requested
        /// identifier has a non-empty ID2, tracks which requested ID2 values never appeared.
        /// Unfound tracking is keyed only by ID2, so for a batch without ID2 values Item2 is null
        /// rather than an empty list.
        /// </summary>
        private static Tuple<ICollection<JobIdentifier>, ICollection<JobIdentifier>> GetIdentifiersFromResults(IEnumerable<JobIdentifier> ids, object[,] vals)
        {
            Dictionary<string, JobIdentifier> unreturnedIDs = null;

            bool useStringIDs = !String.IsNullOrEmpty(ids.FirstOrDefault()?.ID2);
            if (useStringIDs)
            {
                unreturnedIDs = new Dictionary<string, JobIdentifier>();
                foreach (JobIdentifier ID in ids)
                {
                    // Indexer assignment collapses repeated ID2 values into one entry, and the
                    // last one wins.
                    unreturnedIDs[ID.ID2] = ID;
                }
            }

            int nRows = vals.Length / JOB_IDENTIFIER_FIELDS_PER_RECORD;
            List<JobIdentifier> returnedIDs = new List<JobIdentifier>(nRows);
            for (int i = 0; i < nRows; i++)
            {
                JobIdentifier id = new JobIdentifier();
                // Each cell is converted with ToString, so numeric values from the native side
                // arrive as their text form.
                id.ID = vals[i, 0].ToString();
                id.ID2 = vals[i, 1].ToString();
                id.Name = vals[i, 2].ToString();
                id.UnavailableBy = vals[i, 3].ToString();
                var assignedTo = vals[i, 4].ToString();
                // The single assignee is wrapped in a one-element list to fit the list-valued
                // AssignedTo.
                id.AssignedTo = assignedTo == null ? null : new List<string>() { assignedTo };
                returnedIDs.Add(id);

                // Removing by ID2 leaves only the requested identifiers that the result did not
                // contain; removing an ID2 that was never requested changes nothing.
                if (useStringIDs)
                    unreturnedIDs.Remove(id.ID2);
            }

            // Item2 is null when unfound IDs were not tracked.
            return new Tuple<ICollection<JobIdentifier>, ICollection<JobIdentifier>>
                (returnedIDs, unreturnedIDs?.Values.ToList());
        }

        /// <summary>
        /// Accepts either form of job ID: text that parses as Int32 is looked up by numeric ID, and
        /// anything else by ID2. A negative id in the filled struct means no job was found, and the
        /// task's result is then null.
        /// </summary>
        public Task<Job> GetJob(string jobID)
        {
            return QueuedTask.Run(async () =>
                {
                    // A fresh struct is filled by reference by whichever native lookup runs.
                    JobInfoStruct infoStruct = new JobInfoStruct();
                    int nParse;
                    if (Int32.TryParse(jobID, out nParse))
                    {
                        nativeJobService.GetJobInfo(nParse, ref infoStruct);
                        if (infoStruct.id < 0)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        nativeJobService.GetJobInfoByJobID2(jobID, ref infoStruct);
                        if (infoStruct.id < 0)
                        {
                            return null;
                        }
                    }
                    // Current steps are fetched by the resolved numeric id, so this works even
                    // when the job was requested by ID2. GetCurrentSteps starts its own
                    // QueuedTask, which is awaited from inside this one.
                    List<Tuple<string, string, double>> currentSteps = await GetCurrentSteps(infoStruct.id.ToString());
                    Job job = JobInfoConverter.ToJob(infoStruct, currentSteps);
                    //get the job holds
                    List<int> holdTypeIDs = new List<int>(GetActiveHoldIDs(job.ID));
                    job.ActiveHolds = new ReadOnlyCollection<int>(holdTypeIDs);
                    
                    return job;
                }, TaskCreationOptions.None);
        }

        /// <summary>
        /// JobInfoConverter turns the native current-step result into a list of tuples, each
        /// holding two strings and a double.
        /// </summary>
        public Task<List<Tuple<string, string, double>>> GetCurrentSteps(string jobID)
        {
            return QueuedTask.Run(() =>
                {
                    return JobInfoConverter.ToCurrentStepList(nativeJobService.GetCurrentSteps(WrapperHelpers.ToInt(jobID)));
                }, TaskCreationOptions.None);
        }

        public IntPtr GetJobLOI(string jobId, double buffer, esriUnits units)
        {
            return nativeJobService.GetJobLOI(WrapperHelpers.ToInt(jobId), buffer, units);
        }

        /// <summary>
        /// Runs the native query load on QueuedTask and returns a task with no result.
        /// E_NOT_CONNECTED becomes NotConnectedException, FDO_E_SE_NO_PERMISSIONS becomes
        /// NoPermissionsException, and other COM errors are rethrown.
        /// </summary>
        public Task GetJobQueries()
        {
            return QueuedTask.Run(() =>
                {
                    try
                    {
                        nativeJobService.GetJobQueries();
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                            throw new NotConnectedException(e.Message, e);
                        if (e.ErrorCode == WorkflowErrorCodes.FDO_E_SE_NO_PERMISSIONS)
                            throw new NoPermissionsException(e.Message, e);

                        throw;
                    }
                }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Copies the native query struct field by field into a QueryDetails model on QueuedTask,
        /// using the same error mapping as GetJobQueries.
        /// </summary>
        public Task<ArcGIS.Desktop.Workflow.Models.Queries.QueryDetails> GetJobQuery(int queryID)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    JobQueryDetailsStruct queryDetails = new JobQueryDetailsStruct();
                    nativeJobService.GetJobQuery(queryID, ref queryDetails);

                    // An editMode of 2 maps to the SQL edit mode; every other value, including 0
                    // and 1, maps to the standard mode.
                    ArcGIS.Desktop.Workflow.Models.Queries.QueryDetails details = new ArcGIS.Desktop.Workflow.Models.Queries.QueryDetails()
                    {
                        QueryID = queryDetails.queryID,
                        QueryName = queryDetails.queryName,
                        FieldNames = queryDetails.fieldNames,
                        FieldDescriptions = queryDetails.fieldDescriptions,
                        OrderBy = queryDetails.orderBy,
                        Tables = queryDetails.tables,
                        WhereClause = queryDetails.whereClause,
                        SysWhereClause = queryDetails.sysWhereClause,
                        EditMode = queryDetails.editMode == 2 ? ArcGIS.Desktop.Workflow.Models.Queries.JTXQueryEditMode.jtxQueryEditModeSQL : ArcGIS.Desktop.Workflow.Models.Queries.JTXQueryEditMode.jtxQueryEditModeStandard
                    };

                    return details;
                }
                catch (COMException e)
                {
                    if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                        throw new NotConnectedException(e.Message, e);
                    if (e.ErrorCode == WorkflowErrorCodes.FDO_E_SE_NO_PERMISSIONS)
                        throw new NoPermissionsException(e.Message, e);

                    throw;
                }
            }, TaskCreationOptions.None);
        }

        public int CreateJobQuery(int queryContainerID, [In] ref JobQueryDetailsStruct query)
        {
            return nativeJobService.CreateJobQuery(queryContainerID, ref query);
        }

        public void UpdateJobQuery(int queryContainerID, [In] ref JobQueryDetailsStruct query)
        {
            nativeJobService.UpdateJobQuery(queryContainerID, ref query);
        }

        public void DeleteJobQuery(int queryID, int queryContainerID)
        {
            nativeJobService.DeleteJobQuery(queryID, queryContainerID);
        }

        public string[] GetJobsTableValues(string fieldName)
        {
            return nativeJobService.GetJobsTableValues(fieldName);
        }

        /// <summary>
        /// The try wraps the awaited QueuedTask, so COMExceptions from the native call are
        /// translated here. Invalid job type and not-connected codes get typed exceptions, and any
        /// other code becomes a plain Exception that keeps only the message. The caller's
        /// progressor is passed through to QueuedTask.Run.
        /// </summary>
        public async Task<IReadOnlyDictionary<string, JobSummary>> GetJobSummaries(IEnumerable<string> jobIDs,
            ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor)
        {
            try
            {
                return await QueuedTask.Run(() =>
                {
                    // The ID sequence is turned into an array inside the queued work, so a lazy
                    // sequence is enumerated on the worker thread.
                    var arr = jobIDs.ToArray();
                    object[,] res = nativeJobService.GetJobSummaries(WrapperHelpers.ToInt(arr));
                    return GetJobSummariesFromResults(res);
                }, progressor, TaskCreationOptions.None);
            }
            catch (COMException e)
            {
                if (e.ErrorCode == WorkflowErrorCodes.E_INVALID_JOBTYPE_ID)
                    throw new InvalidJobTypeException(e.Message, e);
                if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                    throw new NotConnectedException(e.Message, e);

                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Turns each native row into a JobSummary keyed by its ID. A null result gives an empty
        /// Dictionary that, unlike a non-empty result, is not wrapped in a ReadOnlyDictionary.
        /// </summary>
        private IReadOnlyDictionary<string, JobSummary> GetJobSummariesFromResults(object[,] vals)
        {
            Dictionary<string, JobSummary> res = new Dictionary<string, JobSummary>();

            if (vals == null)
                return res;

            // Rows are counted with GetLength(0) rather than the total length because each row has
            // eight columns.
            var rowLength = vals.GetLength(0);
            for (int i = 0; i < rowLength; i++)
            {
                JobSummary sum = new JobSummary();
                // The ID cell must hold a boxed int; it is unboxed and turned into text, which
                // also serves as the dictionary key.
                sum.ID = ((int)vals[i, 0]).ToString();
                sum.Name = (string)vals[i, 1];
                sum.JobTypeName = (string)vals[i, 2];
                sum.AssignedTo = (string)vals[i, 3];
                sum.CreatedBy = (string)vals[i, 4];
                // The created date arrives as an OLE Automation double and is converted with
                // DateTime.FromOADate.
                sum.CreatedDate = DateTime.FromOADate((double)vals[i, 5]);
                sum.Status = (string)vals[i, 6];
                sum.PercentageComplete = (double)vals[i, 7];
                // Add throws ArgumentException if two rows carry the same ID.
                res.Add(sum.ID, sum);
            }

            return new ReadOnlyDictionary<string, JobSummary>(res);
        }

        public string GetLOIBookmark(string jobId, double aoiFactor)
        {
            return nativeJobService.GetLOIBookmark(WrapperHelpers.ToInt(jobId), aoiFactor);
        }

        public long[] GetOIDs(int projectID, int layerID)
        {
            return nativeJobService.GetOIDs(projectID, layerID);
        }

        /// <summary>
        /// Gets the workflow XML and the adornment flag in one native call and parses the XML with
        /// XMLParser. The flag is copied onto the result only when parsing produced a workflow, and
        /// a null parse result is returned as null.
        /// </summary>
        public Task<ArcGIS.Desktop.Workflow.Models.JobModels.JobWorkflow> GetWorkflow(string jobId)
        {
            return QueuedTask.Run(() =>
            {
                bool useAdornments = false;
                var xml = nativeJobService.GetWorkflow(WrapperHelpers.ToInt(jobId), out useAdornments);
                var wf = XMLParser.ParseWorkflowXML(xml);
                if (wf != null)
                    wf.UseAdornments = useAdornments;
                return wf;
            }, TaskCreationOptions.None);
        }

        public Task<IReadOnlyDictionary<string, WorkflowPath>> GetWorkflowPathMetadata(string jobId)
        {
            return QueuedTask.Run(() =>
            {
                object[,] res = nativeJobService.GetWorkflowPathMetadata(WrapperHelpers.ToInt(jobId));
                return GetWorkflowPathMetadataFromResults(res);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Reads three columns per row: path ID, assignee and assignment type. Because it assigns
        /// through the indexer, a repeated path ID keeps the last row, whereas the step metadata
        /// helper uses Add.
        /// </summary>
        private IReadOnlyDictionary<string, WorkflowPath> GetWorkflowPathMetadataFromResults(object[,] vals)
        {
            Dictionary<string, WorkflowPath> results = new Dictionary<string, WorkflowPath>();
            var rowLength = vals.GetLength(0);
            for (int i = 0; i < rowLength; i++)
            {
                WorkflowPath wp = new WorkflowPath();
                wp.PathID = ((string)vals[i, 0]);
                wp.AssignedTo = (string)vals[i, 1];
                wp.AssignedType = (JobAssignmentType)vals[i, 2];
                results[wp.PathID] = wp;
            }

            return new ReadOnlyDictionary<string, WorkflowPath>(results);
        }

        public Task<IReadOnlyDictionary<string, WorkflowStepDetails>> GetWorkflowStepMetadata(string jobId)
        {
            return QueuedTask.Run(() =>
            {
                object[,] res = nativeJobService.GetWorkflowStepMetadata(WrapperHelpers.ToInt(jobId));
                return GetWorkflowStepMetadataFromResults(res);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Reads ten columns per row into WorkflowStepDetails, keyed by the step ID converted to
        /// text from its boxed int. The enum casts unbox their cells directly, and Add throws on a
        /// repeated step ID.
        /// </summary>
        private IReadOnlyDictionary<string, WorkflowStepDetails> GetWorkflowStepMetadataFromResults(object[,] vals)
        {
            Dictionary<string, WorkflowStepDetails> results = new Dictionary<string, WorkflowStepDetails>();
            var rowLength = vals.GetLength(0);
            for (int i = 0; i < rowLength; i++)
            {
                WorkflowStepDetails wsd = new WorkflowStepDetails();
                wsd.StepID = ((int)vals[i, 0]).ToString();
                wsd.StepName = (string)vals[i, 1];
                wsd.StepDescriptionType = (StepDescriptionType)vals[i, 2];
                wsd.StepDescription = (string)vals[i, 3];
                wsd.AssignedTo = (string)vals[i, 4];
                wsd.AssignedType = (JobAssignmentType)vals[i, 5];
                wsd.ExecutionType = (StepExecutionType)vals[i, 6];
                wsd.ProgID = (string)vals[i, 7];
                wsd.Arguments = (string)vals[i, 8];
                wsd.NotificationType = (string)vals[i, 9];
                results.Add(wsd.StepID, wsd);
            }

            return new ReadOnlyDictionary<string, WorkflowStepDetails>(results);
        }

        public void LogJobAction(string jobId, int activityTypeID, string comments)
        {
            nativeJobService.LogJobAction(WrapperHelpers.ToInt(jobId), activityTypeID, comments);
        }

        public void ReleaseHold(string jobId, int holdID, string releaseComment)
        {
            nativeJobService.ReleaseHold(WrapperHelpers.ToInt(jobId), holdID, releaseComment);
        }

        /// <summary>
        /// Returns the native integer result of saving the job's location of interest from the
        /// given project, map and layer IDs and buffer settings.
        /// </summary>
        public int SaveJobLOI(string jobId, int projectID, int mapID, int aoiLayerID, int poiLayerID, double bufferDistance, esriUnits bufferUnits)
        {
            return nativeJobService.SaveJobLOI(WrapperHelpers.ToInt(jobId), projectID, mapID, aoiLayerID,
                poiLayerID, bufferDistance, bufferUnits);
        }

        public void SetActiveDatabase(string jobId, string databaseID)
        {
            nativeJobService.SetActiveDatabase(WrapperHelpers.ToInt(jobId), databaseID);
        }

        public string[] TakeJobsOffline(string[] jobIDs, string dbPath)
        {
            return WrapperHelpers.ToStrings(nativeJobService.TakeJobsOffline(WrapperHelpers.ToInt(jobIDs), dbPath));
        }

        public string[] RecreateWorkflow(string[] jobIDs)
        {
            return WrapperHelpers.ToStrings(nativeJobService.RecreateWorkflow(WrapperHelpers.ToInt(jobIDs)));
        }

        public void UpdateExtProp(string jobId, string[] tableCol, string[] fieldCol, string[] valCol)
        {
            nativeJobService.UpdateExtProp(WrapperHelpers.ToInt(jobId), tableCol, fieldCol, valCol);
        }

        public void UpdateLinkedProp(string jobId, int recordID, string[] tableCol, string[] fieldCol, string[] valCol)
        {
            nativeJobService.UpdateLinkedProp(WrapperHelpers.ToInt(jobId), recordID, tableCol, fieldCol, valCol);
        }

        public bool DeleteLinkedProp(string jobID, int recordID, string containerName)
        {
            return nativeJobService.DeleteLinkedProp(WrapperHelpers.ToInt(jobID), recordID, containerName);
        }

        /// <summary>
        /// The update struct is built before the move to QueuedTask, so a non-numeric ID or parent
        /// ID throws FormatException from Int32.Parse on the caller's side, and the COMException
        /// catch does not handle it. The struct is passed to the native update by reference.
        /// </summary>
        public async Task UpdateJob(Job jobToUpdate)
        {
            try
            {
                JobUpdateStruct jobStruct = BuildJobUpdateStruct(jobToUpdate);
                await QueuedTask.Run(() =>
                    {
                        nativeJobService.UpdateJob(ref jobStruct);
                    }, TaskCreationOptions.None);
            }
            catch (COMException e)
            {
                if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                    throw new NotConnectedException(e.Message, e);

                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Maps a Job to the native update struct. A null parent ID is sent as -1 and a missing
        /// start or due date as 0; dates that are present are moved to midday by DateUtilities and
        /// then converted to OLE Automation doubles.
        /// </summary>
        private JobUpdateStruct BuildJobUpdateStruct(Job jobToUpdate)
        {
            return new JobUpdateStruct()
            {
                id = Int32.Parse(jobToUpdate.ID),
                id2 = jobToUpdate.ID2,
                parentJobID = jobToUpdate.ParentJobID != null ? Int32.Parse(jobToUpdate.ParentJobID) : -1,
                name = jobToUpdate.Name,
                description = jobToUpdate.Description,
                ownedBy = jobToUpdate.OwnedBy,
                assignedTo = jobToUpdate.AssignedTo,
                assignedType = (int)jobToUpdate.AssignedType,
                priority = jobToUpdate.Priority,
                dataWorkspaceId = jobToUpdate.DataWorkspaceID,
                versionName = jobToUpdate.VersionName,
                parentVersion = jobToUpdate.ParentVersionName,
                startDate = jobToUpdate.StartDate == null ? 0 : DateUtilities.ConvertTimeToMidday(jobToUpdate.StartDate.Value).ToOADate(),
                dueDate = jobToUpdate.DueDate == null ? 0 : DateUtilities.ConvertTimeToMidday(jobToUpdate.DueDate.Value).ToOADate()
            };
        }

        /// <summary>
        /// Uses the same error mapping as UpdateJob: not-connected becomes NotConnectedException,
        /// and any other COM error becomes a plain Exception with only the message.
        /// </summary>
        public async Task UpdateNotes(string jobId, string notes)
        {
            try
            {
                await QueuedTask.Run(() =>
                    {
                        nativeJobService.UpdateNotes(WrapperHelpers.ToInt(jobId), notes);
                    }, TaskCreationOptions.None);
            }
            catch (COMException e)
            {
                if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                    throw new NotConnectedException(e.Message, e);

                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Each step ID string is converted to an int one by one and sent with the job ID. The
        /// error mapping is the same as in UpdateJob.
        /// </summary>
        public async Task UpdateStepPercentComplete(string jobId, string[] stepIds, double percent)
        {
            try
            {
                await QueuedTask.Run(() =>
                    {
                        nativeJobService.UpdateStepPercentComplete(WrapperHelpers.ToInt(jobId), stepIds.Select(s => WrapperHelpers.ToInt(s)).ToArray(), percent);
                    }, TaskCreationOptions.None);
            }
            catch (COMException e)
            {
                if (e.ErrorCode == WorkflowErrorCodes.E_NOT_CONNECTED)
                    throw new NotConnectedException(e.Message, e);

                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Dispose only unregisters sync notifications through Unadvise.
        /// </summary>
        public void Dispose()
        {
            Unadvise();
        }

        /// <summary>
        /// Registration is forwarded only when the native service also implements
        /// IDesktopServiceRegisterSync; otherwise the call does nothing. Unadvise behaves the same
        /// way.
        /// </summary>
        public void Advise(object pSync)
        {
            (this.nativeJobService as IDesktopServiceRegisterSync)?.Advise(pSync);
        }

        public void Unadvise()
        {
            (this.nativeJobService as IDesktopServiceRegisterSync)?.Unadvise();
        }
    }
}
