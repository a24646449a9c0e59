/*
 * Declares the contracts between the managed workflow code and a COM service layer, plus the
 * SaveLOIResult enum. IConfigurationService, IConfigurationSync and IJobService are plain
 * interfaces that use model types and Tasks. The [ComImport] interfaces fix the COM shape instead:
 * BSTR strings, VARIANT_BOOL flags, SAFEARRAYs and structs. Where a managed and a native member
 * match, as in IConfigurationService and INativeConfigurationService, the results differ in shape,
 * so mapping one onto the other means converting object arrays and UserStruct into managed types.
 * ILogService takes an ILogServiceSync to start logging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Models.Queries;


namespace ServiceContracts
{
	#region Service Contracts

	/// <summary>
	/// Task-based configuration and user administration. GetVisibleJobTypes, GetAllUsers and
	/// GetAllGroups return a bare Task, and GetJobPriorities, GetActivityTypes and
	/// GetDataWorkspaces return void, so none of them can hand items back as a return value.
	/// IConfigurationSync declares an add callback for each of those item kinds.
	/// </summary>
	internal interface IConfigurationService
	{
		Task<UserDetails> GetUserDetails(string username);
		Task CreateUser(UserInfo userInfo);
		Task DeleteUser(string username);
		Task UpdateUserProfiles(UserInfo userInfo);
		Task<List<string>> UpdateUserGroups(string username, string[] addedGroups, string[] removedGroups);
		Task GetVisibleJobTypes();
		void GetJobPriorities();
		void GetActivityTypes();
		Task<int> GetDatabaseConnectionType();
		void GetDataWorkspaces();
		string[] GetDataWorkspaceLogin(string dataWorkspaceID, string username);
		/// <summary>
		/// The password travels as a raw pointer, as it also does in AddDataWorkspaceLogin. The
		/// interface carries only the address, so the caller allocates and frees that memory. The
		/// encrypted flag tells the callee which form the pointed-to value is in.
		/// </summary>
		bool TestDataWorkspaceLogin(string strID, string strUN, IntPtr strPW, bool encrypted);
		void AddDataWorkspaceLogin(string dataWorkspaceID, string jtxUsername, string dbUsername, IntPtr password, bool update);
		Task<IReadOnlyList<JobVersionInfo>> GetDataWorkspaceVersions(string dataWorkspaceID);
		object[,,] GetExtTableProperties();
		Task GetAllUsers();
		Task GetAllGroups();
		Task<List<JobHoldType>> GetHoldTypes();
		Task<List<ArcGIS.Desktop.Workflow.Models.JobModels.JobStatus>> GetJobStatueses();
		bool CanUserViewObject(string username, string objectGUID, string objectType);
		bool CanUserViewUIElement(string username, string objectGUID, string propKeyName);
		Task<Dictionary<string, string>> GetConfigurationProperties();

		#region Task Assistant Related

		bool TaskAssistantWorkflowExists(string alias);

		void AddTaskAssistantWorkflow(string alias, string filePath);

		void ReplaceTaskAssistantWorkflow(string alias, string filePath);

		void StoreMapInDatabase(string alias, string filepath, int projectID, bool overwrite);

		#endregion
	}

	/// <summary>
	/// Managed form of the configuration callbacks. It differs from IConfigurationSyncNative in two
	/// places: OnAddJobType takes its id as a string rather than an int, and OnAddUser takes
	/// UserDetails rather than UserStruct. Bridging the two therefore needs both conversions.
	/// </summary>
	internal interface IConfigurationSync
	{
		void OnAddJobType(string id, string name, string category, string description, bool autoExecuteOnCreate);
		void OnAddJobPriority(int priorityValue, string name, string description);
		void OnAddActivityType(int id, string name, string description, string message);
		void OnAddDataWorkspace(string id, string name, string version, bool individual, bool isFS);
		void OnAddGroup(int id, string name, string description, string[] users);
		void OnAddUser(UserDetails users);
	}

	/// <summary>
	/// The Guid attribute gives this interface's COM IID. Because it is IUnknown-based, its methods
	/// are reached through the vtable in declaration order. Reordering, inserting or removing a
	/// member therefore breaks calls across the COM boundary, and the same rule holds for every
	/// [ComImport] interface here.
	/// </summary>
	[ComImport]
	[Guid("2604E41A-7E71-45C6-BB9B-9E9A4D88F8B1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IConfigurationSyncNative
	{
		/// <summary>
		/// VariantBool sends each flag as a 16-bit COM VARIANT_BOOL, in which true is -1.
		/// </summary>
		void OnAddJobType(int id, [MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr)] string category, [MarshalAs(UnmanagedType.BStr)] string description, [MarshalAs(UnmanagedType.VariantBool)] bool autoExecuteOnCreate);
		void OnAddJobPriority(int priorityValue, [MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr)] string description);
		void OnAddActivityType(int id, [MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr)] string description, [MarshalAs(UnmanagedType.BStr)] string message);
		void OnAddDataWorkspace([MarshalAs(UnmanagedType.BStr)] string id, [MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr)] string version, [MarshalAs(UnmanagedType.VariantBool)] bool individual, [MarshalAs(UnmanagedType.VariantBool)] bool isFS);
		/// <summary>
		/// The users array crosses as a SAFEARRAY of BSTR and is marked [In], so the marshaler does
		/// not copy changes made on the native side back into the managed array.
		/// </summary>
		void OnAddGroup(int id, [MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr)] string description, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] users);
		void OnAddUser(UserStruct users);
	}

	/// <summary>
	/// Job operations: queries, create, clone, close, reopen and delete, as well as holds,
	/// dependencies, attachments, extended and linked properties, offline copies and LOI.
	/// Task-returning and synchronous members are mixed together, and a synchronous member holds
	/// its calling thread until it returns.
	/// </summary>
	internal interface IJobService
	{
		string ExecuteJobQuery(string queryName);
		Task<string> ExecuteJobQueryByID(int queryID);
		/// <summary>
		/// [In] ref passes the query struct by reference but marks it as input only for the
		/// marshaler, so it is not a channel for results.
		/// </summary>
		string ExecuteJobQueryByQueryDef([In] ref JobQueryStruct query);
		Task GetJobQueries();
		Task<QueryDetails> GetJobQuery(int queryID);
		int CreateJobQuery(int queryContainerID, [In] ref JobQueryDetailsStruct query);
		void UpdateJobQuery(int queryContainerID, [In] ref JobQueryDetailsStruct query);
		void DeleteJobQuery(int queryID, int queryContainerID);
		string[] GetJobsTableValues(string fieldName);
		Task<string> CreateJob(string jobTypeID);
		Task<string> CloneJob(string jobId);
		Task<string[]> CloseJobs(string[] jobIDs);
		Task<string[]> ReopenJobs(string[] jobIDs);
		string[] DeleteJobData(string[] jobIDs, bool deleteVersion, bool deleteMap);
		void DeleteJobs(string[] jobIds, bool deleteHistory);
		Task<Job> GetJob(string jobID);
		Task<IReadOnlyDictionary<string, JobSummary>> GetJobSummaries(IEnumerable<string> jobIDs, Progressor progressor);
		Task<Tuple<ICollection<JobIdentifier>, ICollection<JobIdentifier>>> GetJobIdentifiers(IEnumerable<JobIdentifier> jobIdentifiers);
		bool CanDataWorkspaceChange(string jobId);
		string[] GetVersionInfo(string jobId, string dataWorkspaceID);
		string[] CreateVersion(string jobId, string dataWorkspaceID, string versionName);
		Task AssignJobs(string[] jobIDs, int assignedType, string assignedTo);
		Task UpdateJob(Job job);
		Task UpdateNotes(string jobId, string notes);
		Task UpdateStepPercentComplete(string jobID, string[] stepIds, double percent);
		void UpdateExtProp(string jobId, [In] string[] tableCol, [In] string[] fieldCol, [In] string[] valCol);
		int[] GetActiveHoldIDs(string jobId);
		Task<IEnumerable<ActivityRecord>> GetJobHistory(string jobId);
		void LogJobAction(string jobId, int activityTypeID, string comments);
		Task<JobWorkflow> GetWorkflow(string jobId);
		Task<IReadOnlyDictionary<string, WorkflowStepDetails>> GetWorkflowStepMetadata(string jobId);
		Task<IReadOnlyDictionary<string, WorkflowPath>> GetWorkflowPathMetadata(string jobId);
		object[,,] GetExtProperties(string jobId);
		/// <summary>
		/// A C# implementation must assign the out flag before returning normally, so the flag is
		/// always set on a normal return, whatever string comes back; the same holds for both outs
		/// of GetLinkedPropertiesBasicInfo.
		/// </summary>
		string GetExtPropertiesBasicInfo(string jobId, out bool hasExtendedProperties);
		void GetLinkedPropertiesBasicInfo(string jobId, out bool hasLinkedProperties, out string name);
		object[,,,] GetLinkedProperties(string jobId);
		void UpdateLinkedProp(string jobId, int recordID, [In] string[] tableCol, [In] string[] fieldCol, [In] string[] valCol);
		bool DeleteLinkedProp(string jobID, int recordID, string containerName);
		Task<int> AddJobAttachment(string jobId, string path, JobAttachmentType attachmentType, bool notify);
		Task DeleteJobAttachment(string jobId, long lAttID, string name, bool notify);
		Task<bool> ExtractJobAttachment(string jobId, long lAttID, string strDest);
		void SetActiveDatabase(string jobId, string databaseID);

		string[] TakeJobsOffline(string[] jobIDs, string dbPath);
		string[] BringJobsOnline(string[] jobID2s, string dbPath, bool bAllowOverride);
		string[] RecreateWorkflow(string[] jobIDs);

		#region LOI

		IntPtr GetJobLOI(string jobId, double buffer, esriUnits units);
		string CreateTemporaryLOIInGDB(string jobId, string fgdbPath);
		string[] CreateTemporaryLOIsInGDB(string jobId, string fgdbPath);
		int SaveJobLOI(string jobId, int projectID, int mapID, int aoiLayerID, int poiLayerID, double bufferDistance, esriUnits bufferUnits);
		long[] GetOIDs(int projectID, int layerID);
		string GetLOIBookmark(string jobId, double aoiFactor);
		void DeleteTemporaryLOI(string jobId, int projectID, int layerID);

		#endregion

		Task<IReadOnlyList<JobAttachment>> GetJobAttachments(string jobId);
		string ConstructDefQueryByJobQueryID(int queryID);
		string ConstructCompleteDefQuery(int queryID);
		object[,] GetJobHolds(string jobId);
		void ReleaseHold(string jobId, int holdID, string releaseComment);
		void AddHold(string jobId, int holdTypeID, string holdComment);
		void CreateTypeAddHold(string jobId, string holdTypeName, string holdComment);
		object[,] GetJobDependencies(string jobId);
		void AddDependency(string jobId, int heldType, int heldValue, string depJobID, int depType, int depValue);
		void DeleteDependency(int depID);
		Task<string[]> CreateJobsWithLOI(string jobTypeID, int projectID, int mapID, bool merge, double bufferDistance, esriUnits bufferUnits);
		/// <summary>
		/// Every argument defaults to null, so ExecuteJobSearch() with no arguments is a valid call
		/// that passes no query, fields, sort order, start or count. Because start and num are
		/// nullable, a 0 remains distinct from not given.
		/// </summary>
		Task<QueryResult> ExecuteJobSearch(string q = null, List<string> fields = null, List<Tuple<string, string>> sortFieldsStr = null, int? start = null, int? num = null);
	}

	/// <summary>
	/// A COM interface for query-tree items and user prompts. OnPromptUser returns a WPF
	/// MessageBoxResult, which crosses as its underlying integer. SDEPromptUser returns its strings
	/// as a SAFEARRAY of BSTR.
	/// </summary>
	[ComImport]
	[Guid("A8FC76AB-F744-4E98-A307-C0C0FF1045F3")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IJobSync
	{
		void OnAddQuery(bool isUserQuery, int parentID, int queryID, [MarshalAs(UnmanagedType.BStr)] string queryName);
		void OnAddQueryContainer(bool isUserQueryContainer, int parentID, int containerID, [MarshalAs(UnmanagedType.BStr)] string containerName);
		System.Windows.MessageBoxResult OnPromptUser([MarshalAs(UnmanagedType.BStr)] string msg, [MarshalAs(UnmanagedType.BStr)] string title, System.Windows.MessageBoxButton buttons);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] SDEPromptUser([MarshalAs(UnmanagedType.BStr)] string DBPlatform, [MarshalAs(UnmanagedType.BStr)] string Instance, [MarshalAs(UnmanagedType.BStr)] string Database);
		void ShowLoginError();
	}

	/// <summary>
	/// InitLogging receives an ILogServiceSync, which declares AddMessage, together with a level
	/// fixed at 32 bits. ShutdownLogging takes no arguments, so the sink and level given to
	/// InitLogging are the only inputs this interface offers.
	/// </summary>
	[ComImport]
	[Guid("FD8694C8-D0B0-4E63-908F-20B8B40AEE98")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface ILogService
	{
		void InitLogging([MarshalAs(UnmanagedType.Interface)] ILogServiceSync pSync, [MarshalAs(UnmanagedType.I4)] int logLevel);
		void ShutdownLogging();
	}

	[ComImport]
	[Guid("B50D7E15-2720-441B-9EDE-2766CB75DAB6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface ILogServiceSync
	{
		void AddMessage([MarshalAs(UnmanagedType.I4)] int msgType, [MarshalAs(UnmanagedType.I4)] int msgCode, [MarshalAs(UnmanagedType.BStr)] string msg);
	}

	/// <summary>
	/// Native counterpart of IConfigurationService. GetUserDetails fills a caller-supplied
	/// UserStruct through an in/out ref, and hold types, statuses and versions come back as object
	/// arrays. Configuration properties arrive as a two-dimensional string array, where the managed
	/// contract returns lists and a dictionary.
	/// </summary>
	[ComImport]
	[Guid("2787D7CA-3908-4F2A-938E-1A4FBA177D86")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface INativeConfigurationService
	{
		void GetUserDetails([MarshalAs(UnmanagedType.BStr)] string username, [In, Out, MarshalAs(UnmanagedType.Struct)] ref UserStruct s);
		void CreateUser([In, MarshalAs(UnmanagedType.Struct)] UserStruct s);
		void DeleteUser([MarshalAs(UnmanagedType.BStr)] string username);
		void UpdateUserProfile([In, MarshalAs(UnmanagedType.Struct)] UserStruct s);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] UpdateUserGroups([MarshalAs(UnmanagedType.BStr)] string username, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] addedGroups, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] removedGroups);
		void GetVisibleJobTypes();
		void GetJobPriorities();
		void GetActivityTypes();
		int GetDatabaseConnectionType();
		void GetDataWorkspaces();

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetDataWorkspaceLogin([MarshalAs(UnmanagedType.BStr)] string dataWorkspaceID, [MarshalAs(UnmanagedType.BStr)] string username);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool TestDataWorkspaceLogin([MarshalAs(UnmanagedType.BStr)] string strID, [MarshalAs(UnmanagedType.BStr)] string strUN, IntPtr strPW, [MarshalAs(UnmanagedType.VariantBool)] bool encrypted);
		void AddDataWorkspaceLogin([MarshalAs(UnmanagedType.BStr)] string dataWorkspaceID, [MarshalAs(UnmanagedType.BStr)] string jtxUsername, [MarshalAs(UnmanagedType.BStr)] string dbUsername, IntPtr password, [MarshalAs(UnmanagedType.VariantBool)] bool update);

		/// <summary>
		/// With no MarshalAs here, COM interop's defaults apply: the string goes as a BSTR and the
		/// object[,] returns as a SAFEARRAY of VARIANT.
		/// </summary>
		object[,] GetDataWorkspaceVersions(string dataWorkspaceID);
		object[,,] GetExtTableProperties();
		void GetAllUsers();
		void GetAllGroups();
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool CanUserViewObject([MarshalAs(UnmanagedType.BStr)] string username, [MarshalAs(UnmanagedType.BStr)] string objectGUID, [MarshalAs(UnmanagedType.BStr)] string objectType);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool CanUserViewUIElement([MarshalAs(UnmanagedType.BStr)] string username, [MarshalAs(UnmanagedType.BStr)] string objectGUID, [MarshalAs(UnmanagedType.BStr)] string propKeyName);
		string[,] GetConfigurationProperties();
		object[,] GetHoldTypes();
		object[] GetHoldType(int holdTypeID);
		object[,] GetStatuses();
		object[] GetStatus(int statusID);
		object[,,] GetCodedDomains();

		#region Task Assistant Related

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool TaskAssistantWorkflowExists([MarshalAs(UnmanagedType.BStr)] string alias);

		void AddTaskAssistantWorkflow([MarshalAs(UnmanagedType.BStr)] string alias, [MarshalAs(UnmanagedType.BStr)] string filePath);

		void ReplaceTaskAssistantWorkflow([MarshalAs(UnmanagedType.BStr)] string alias, [MarshalAs(UnmanagedType.BStr)] string filePath);

		void StoreMapInDatabase([MarshalAs(UnmanagedType.BStr)] string alias, [MarshalAs(UnmanagedType.BStr)] string filePath, int projectID, [MarshalAs(UnmanagedType.VariantBool)] bool overwrite);

		#endregion
	}
	#endregion
}

namespace ArcGIS.Desktop.Workflow.Models
{
	#region Enums
	/// <summary>
	/// The explicit values pin each member's number, so reordering the members does not change
	/// their integer values.
	/// </summary>
	internal enum SaveLOIResult
	{
		NoLOI = 0,
		HasLOI = 1,
		Cancel = 2
	}
	#endregion
}
