/*
 * Declares the COM binding the managed side uses to call a native job service, covering job
 * queries, the job lifecycle, job records and their properties, attachments, holds, dependencies,
 * locations of interest and moving jobs offline and back online. The interface is ComImport and
 * IUnknown-based, so each call goes through a vtable slot fixed by declaration order, and members
 * must not be reordered, inserted or removed. Records cross as the ServiceContracts structs passed
 * by ref, while tabular results come back as multi-dimensional object arrays.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  [ComImport]
  [Guid("242C7A18-F22C-4D84-A43C-408428A5AF3D")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface INativeJobService
  {
    string ExecuteJobQuery(string queryName);
    string ExecuteJobQueryByID(int queryID);
    /// <summary>
    /// The struct is passed by reference to fit the native signature, but [In] limits marshaling to
    /// the inbound direction, so native changes are not copied back.
    /// </summary>
    string ExecuteJobQueryByQueryDef([In] ref JobQueryStruct query);
    void GetJobQueries();
    /// <summary>
    /// [In, Out] copies the caller's struct in and the native result back out, so the caller reads
    /// the query from the same variable afterwards.
    /// </summary>
    void GetJobQuery(int queryID,
        [In, Out] ref JobQueryDetailsStruct query);
    int CreateJobQuery(int queryContainerID,
        [In] ref JobQueryDetailsStruct query);
    void UpdateJobQuery(int queryContainerID,
        [In] ref JobQueryDetailsStruct query);
    void DeleteJobQuery(int queryID, int queryContainerID);

    string[] GetJobsTableValues(string fieldName);
    int CreateJob(int jobTypeID);
    int CloneJob(int jobId);
    int[] CloseJobs(int[] jobIDs);
    int[] ReopenJobs(int[] jobIDs);
    int[] DeleteJobData(int[] jobIDs,
            bool deleteVersion,
            bool deleteMap);
    void DeleteJobs(int[] jobIds,
            bool deleteHistory);
    void GetJobInfo(int jobID, [In, Out] ref JobInfoStruct s);
    void GetJobInfoByJobID2(string jobID2, [In, Out] ref JobInfoStruct s);
    /// <summary>
    /// Two-dimensional object arrays arrive as SAFEARRAYs of VARIANTs, and the native side decides
    /// the cell types, so each element must be cast.
    /// </summary>
    object[,] GetJobSummaries(int[] jobIDs);
    object[,] GetJobIdentifiers(int[] jobIDs);
    object[,] GetJobIdentifiersByJobID2(string[] jobID2s);
    bool CanDataWorkspaceChange(int jobID);
    string[] GetVersionInfo(int jobID, string dataWorkspaceID);
    string[] CreateVersion(int jobID, string dataWorkspaceID, String versionName);
    void AssignJobs(int[] jobIDs, int assignedType, string assignedTo);
    void UpdateJob([In] ref JobUpdateStruct s);
    void UpdateNotes(int jobID, string notes);
    void UpdateStepPercentComplete(int jobID, int[] stepIds, double percent);
    void UpdateExtProp(int jobID, string[] tableCol,
                     string[] fieldCol, string[] valCol);
    int[] GetActiveHoldIDs(int jobID);
    string GetJobHistory(int jobID);
    void LogJobAction(int jobID, int activityTypeID, string comments);
    string GetWorkflow(int jobID, out bool bUse);
    object[,] GetWorkflowStepMetadata(int jobID);
    object[,] GetWorkflowPathMetadata(int jobID);
    object[,,] GetExtProperties(int jobID);
    string GetExtPropertiesBasicInfo(int jobID, out bool hasExtendedProperties);
    void GetLinkedPropertiesBasicInfo(
        int jobId,
        out bool hasLinkedProperties,
        out string name);
    object[,,,] GetLinkedProperties(int jobId);
    void UpdateLinkedProp(int jobID, int recordID,
        string[] tableCol, string[] fieldCol, string[] valCol);
    bool DeleteLinkedProp(int jobID, int recordID,
        string containerName);
    /// <summary>
    /// notify here and in DeleteJobAttachment is forced to a 4-byte Win32 BOOL, while every other
    /// bool in this interface uses the 2-byte VARIANT_BOOL default, so each must match its native
    /// declaration.
    /// </summary>
    int AddJobAttachment(int jobID, string path, int attachmentType,
        [MarshalAs(UnmanagedType.Bool)]
        bool notify);
    void DeleteJobAttachment(int jobID, long lAttID, string name,
        [MarshalAs(UnmanagedType.Bool)]
        bool notify);
    bool ExtractJobAttachment(int jobID, long lAttID, string strDest);

    void SetActiveDatabase(int jobID, string databaseID);

    int[] TakeJobsOffline(int[] jobIDs, string dbPath);

    string[] BringJobsOnline(string[] jobID2s, string dbPath, bool bAllowOverride);

    int[] RecreateWorkflow(int[] jobIDs);

    /// <summary>
    /// The result is an untyped native pointer that the marshaler neither interprets nor releases,
    /// and esriUnits crosses as its underlying integer value.
    /// </summary>
    IntPtr GetJobLOI(int jobID, double buffer, esriUnits units);
    string CreateTemporaryLOIInGDB(int jobID, string fgdbPath);
    string[] CreateTemporaryLOIsInGDB(int jobID, string fgdbPath);

    int SaveJobLOI(int jobID, int projectID, int mapID, int aoiLayerID,
      int poiLayerID, double bufferDistance, esriUnits bufferUnits);
    long[] GetOIDs(int projectID, int layerID);
    string GetLOIBookmark(int jobID, double aoiFactor);
    void DeleteTemporaryLOI(int jobID, int projectID, int layerID);
    object[,] GetJobAttachments(int jobID);

    string ConstructDefQueryByJobQueryID(int queryID);
    string ConstructCompleteDefQuery(int queryID);
    object[,] GetJobHolds(int jobID);
    void ReleaseHold(int jobID, int holdID, string releaseComment);
    void AddHold(int jobID, int holdTypeID, string holdComment);
    void CreateTypeAddHold(int jobID, string holdTypeName, string holdComment);
    object[,] GetJobDependencies(int jobID);
    void AddDependency(int jobID, int heldType, int heldValue, int depJobID,
          int depType, int depValue);
    void DeleteDependency(int depID);
    int[] CreateJobsWithLOI(int jobTypeID, int projectID, int mapID,
      bool merge, double bufferDistance, esriUnits bufferUnits);
    object[,] GetCurrentSteps(int jobID);
  }
}
