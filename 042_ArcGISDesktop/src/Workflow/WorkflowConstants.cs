/*
 * Holds the fixed strings and numbers the workflow code shares: a registry path, pane, menu,
 * button and state IDs, geodatabase table, feature class and field names, and privilege names and
 * GUIDs. It also holds configuration property keys with the values named for them, default colors,
 * step identifiers and date formats. Every member is a compile-time const, so a public one is
 * copied into any assembly that reads it, and that assembly sees a new value only after it is
 * rebuilt.
 */
namespace ArcGIS.Desktop.Workflow
{
	#region Constants

	internal static class WorkflowConstants
	{
		internal const string ProductName = "ElraVo";

		/// <summary>
		/// A relative registry path with no hive in it, so the code that opens it chooses the root
		/// key.
		/// </summary>
		internal const string REG_KEY = @"Software\ESRI\ElraVo";

		/// <summary>
		/// Built from REG_KEY, so changing REG_KEY also moves this key. The verbatim strings keep
		/// the single backslash, giving Software\ESRI\ElraVo\WorkflowManager.
		/// </summary>
		internal const string WORKFLOW_REG_KEY = WorkflowConstants.REG_KEY + @"\WorkflowManager";

		internal const int SERVER_TIMEOUT = 10000;

		/// <summary>
		/// The pane, module, menu, button and state IDs are compared as strings, so each one must
		/// stay identical to the declaration it names. A typo or rename shows up only when the
		/// lookup runs, not at compile time.
		/// </summary>
		public const string ContentsPaneID = "esri_core_contentsDockPane";
		public const string ModuleID = "workflow_module";
		public const string WorkflowPaneID = "esri_workflow_workflowPane";
		public const string UserConfigurationDockPaneID = "esri_workflow_userConfigurationDockPane";
		public const string JobPropertiesDockPaneID = "esri_workflow_jobPropertiesDockPane";
		public const string WorkerDockPaneID = "esri_workflow_workerDockPane";
		public const string JobViewPaneID = "esri_workflow_jobView";
		public const string WorkflowConnectionCategoryID = "WorkflowConnection";
		public const string WorkflowConnectionContextMenuID = "esri_workflow_workflowConnectionContextMenu";
		public const string WorkflowConnectionExistsStateID = "esri_workflow_workflowConnectionExistsState";
		public const string WorkflowProAdminInstalled = "esri_workflow_proAdminInstalledState";
		public const string WorkflowExecuteButtonID = "esri_workflow_executionExecute";
		public const string WorkflowDiagramContextMenuID = "esri_workflow_workflowDiagramContextMenu";
		public const string WorkflowFolderContextMenuID = "esri_workflow_workflowFolderContextMenu";
		public const string CreateJobContextMenuID = "esri_workflow_createJobContextMenu";
		public const string CreateJobFavContextMenuID = "esri_workflow_createJobFavContextMenu";
		public const string WorkflowJobTypeID = "workflow_job";
		public const string WorkflowOfflineDB = "WorkflowOffline.gdb";

		#region Internal constants

		internal const string VIEW_PROP_KEY_PATH = "PATH";
		internal const string VIEW_PROP_KEY_JOB = "JOBID2";

		#region State Ids

		internal const string WMXStepStateID = "esri_workflow_wmxStepState";
		internal const string DefineAOIStateID = "esri_workflow_defineAOIState";
		internal const string DefineAOITabID = "esri_workflow_defineAOITab";
		internal const string DefineAOIBufferStateID = "esri_workflow_defineAOIBufferState";
		#endregion

		#region Datasource constants

		internal const string DatabaseConnectionCategoryID = "GDB";

		internal const string FGDB_FC_TYPE = "File Geodatabase Feature Class";

		internal const string FGDB_FC_POLY_TYPE_ID = "fgdb_fc_polygon";
		internal const string FGDB_FC_MULTIPOINT_TYPE_ID = "fgdb_fc_multipoint";

		internal const string SDE_FC_POLY_TYPE = "Enterprise Geodatabase Feature Class";

		internal const string SDE_FC_POLY_TYPE_ID = "egdb_fc_polygon";
		internal const string SDE_FC_MULTIPOINT_TYPE_ID = "egdb_fc_multipoint";

		internal const string AOI_FC_NAME = "JTX_JOBS_AOI";
		internal const string POI_FC_NAME = "JTX_JOBS_POI";
		/// <summary>
		/// This and JOB_ID_FIELD_NAME hold the same text but are separate constants, so changing
		/// one leaves the other as it was.
		/// </summary>
		internal const string LOI_JOBID_FIELDNAME = "JOB_ID";

		#endregion

		#region Job constants

		internal const string JTX_JOBS_TABLE = "JTX_JOBS";
		internal const string JTX_JOB_TYPES_TABLE = "JTX_JOB_TYPES";
		internal const string JTX_USERS_TABLE = "JTX_USERS";

		internal const string JOB_ID_FIELD_NAME = "JOB_ID";
		internal const string ASSIGNED_TO_FIELD_NAME = "ASSIGNED_TO";
		internal const string CREATED_BY_FIELD_NAME = "CREATED_BY";
		internal const string OWNED_BY_FIELD_NAME = "OWNED_BY";

		#endregion

		#region Privileges

		public const string PRIV_ASSIGN_ANY_JOB = "AssignAnyJob";
		public const string PRIV_OFFLINE_JOBS_OVERRIDE = "OfflineJobOverride";
		public const string PRIV_CHANGE_JOB_OWNER = "CanChangeJobOwner";
		public const string PRIV_GROUP_JOB_ASSIGN = "GroupJobAssign";
		public const string PRIV_INDIV_JOB_ASSIGN = "IndividualJobAssign";
		public const string PRIV_CREATE_VERSION = "CreateVersion";
		public const string PRIV_MANAGE_VERSION = "ManageVersion";
		public const string PRIV_TAKE_JOBS_OFFLINE = "CanTakeJobsOffline";
		public const string PRIV_UPDATE_PROPERTIES = "UpdateProperties";
		public const string PRIV_CAN_SET_STEP = "CanSetStep";
		public const string PRIV_MANAGE_DATA_WORKSPACE = "ManageDataWorkspace";
		public const string PRIV_MANAGE_EXT_PROPS = "ManageExtendedProperties";
		public const string PRIV_MANAGE_LINKED_PROPS = "ManageLinkedProperties";
		public const string PRIV_MANAGE_QUERY = "ManageQuery";
		public const string PRIV_UPDATE_PROPS_HELD = "CanUpdatePropsForHeldJobs";
		public const string PRIV_CAN_MANAGE_ATTACHMENTS = "ManageAttachments";
		public const string PRIV_CAN_MANAGE_HOLDS = "ManageHolds";
		public const string PRIV_CAN_MANAGE_DEPENDENCIES = "ManageDependencies";
		public const string PRIV_CAN_ADD_ATTACHES_FOR_HELD_JOBS = "CanAddAttachesForHeldJobs";
		public const string PRIV_CLOSE_JOB = "CloseJob";
		public const string PRIV_CAN_REOPEN_CLOSED_JOBS = "CanReopenClosedJobs";
		public const string PRIV_DELETE_JOBS = "DeleteJobs";
		public const string PRIV_DELETE_MXD = "DeleteMXD";
		public const string PRIV_DELETE_VERSION = "DeleteVersion";
		public const string PRIV_CAN_RECREATE_WORKFLOW = "CanRecreateWorkflow";
		public const string PRIV_ADMIN_ACCESS = "AdministratorAccess";

		/// <summary>
		/// The GUIDs are kept as strings because C# cannot declare a Guid const; use Guid.Parse
		/// where a Guid value is needed. They are lowercase and hyphenated, so an ordinal string
		/// comparison with an uppercase or braced form of the same GUID fails.
		/// </summary>
		internal const string MAP_PRIV_GUID = "67d3b662-9d75-38d9-be72-ea04474dbb57";
		internal const string HISTORY_PRIV_GUID = "8d0d7b33-4e6b-3812-95a0-ba22df89a425";
		internal const string LINKED_PROP_PRIV_GUID = "1c5ae7d7-7dd9-3c85-92b1-82290494b51f";
		internal const string EXT_PROP_PRIV_GUID = "17ae8fc9-7401-3e99-8c88-6c655b185c7c";
		internal const string AOI_PRIV_GUID = "f0079993-c602-3b88-a789-f14829dce140";
		internal const string ATTACH_PRIV_GUID = "d559646b-651a-39c0-9ae8-7e7f712ea90c";
		internal const string HOLD_PRIV_GUID = "7e97d5a3-498a-38c8-896b-e68d1f0975d7";
		internal const string DEPENDENCIES_PRIV_GUID = "5547a44f-ff0f-3212-b168-32da4d36cf78";
		internal const string NOTES_PRIV_GUID = "714bef08-df5a-36db-9375-9c30e2ad7342";
		internal const string STEP_DESC_PRIV_GUID = "0df4cb39-80d7-35e8-b491-6969cb1467bb";

		#endregion

		/// <summary>
		/// A sentinel step ID. Compare against this constant rather than the literal, so the value
		/// stays defined in one place.
		/// </summary>
		internal const int INVALID_STEP_ID = -9999;

		//Common
		public const string JTX_PROPERTY_USER_STORE = "USER_STORE";
		/// <summary>
		/// PORTAL and TRADITIONAL are the two values named for the USER_STORE key above them.
		/// </summary>
		public const string JTX_PROPERTY_USER_STORE_PORTAL = "PORTAL";
		public const string JTX_PROPERTY_USER_STORE_TRADITIONAL = "TRADITIONAL";
		public const string JTX_PROPERTY_SHOW_PENDING_DAYS = "SHOW_PENDING_DAYS";
		public const string JTX_PROPERTY_SELECTED_STEP_OUTLINE_COLOR = "WF_SEL_STEP_OUTLINE_COLOR";
		public const string JTX_PROPERTY_SELECTED_STEP_OUTLINE_WIDTH = "WF_SEL_STEP_OUTLINE_WIDTH";
		public const string JTX_PROPERTY_SELECTED_STEP_FILL_COLOR = "WF_SEL_STEP_FILL_COLOR";
		public const string JTX_PROPERTY_SELECTED_STEP_TEXT_COLOR = "WF_SEL_STEP_TEXT_COLOR";
		public const string JTX_PROPERTY_SHOW_WORKFLOW_STEP_IDS = "SHOW_STEP_IDS";
		/// <summary>
		/// Each RESTRICT_AOI key is followed by the values named after it: the operator key has
		/// four (disjoint, !contains, contains, default) and the option key has three.
		/// </summary>
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPERATOR = "RESTRICT_AOI_OPERATOR";
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPERATOR_DISJOINT = "disjoint";
		/// <summary>
		/// "contains" is a suffix of "!contains", so these values must be matched as whole strings.
		/// An EndsWith or Contains test for "contains" would also accept "!contains".
		/// </summary>
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPERATOR_NOTCONTAINS = "!contains";
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPERATOR_CONTAINS = "contains";
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPERATOR_DEFAULT = "default";
		/// <summary>
		/// The option values are in mixed case (NoSelect, Off, Warn), while the operator values are
		/// all lowercase. Whether a stored value matches therefore depends on the case rule of the
		/// comparison used.
		/// </summary>
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPTION = "RESTRICT_AOI_OPTION";
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPTION_NOSELECT = "NoSelect";
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPTION_OFF = "Off";
		internal const string JTX_PROPERTY_RESTRICT_AOI_OPTION_WARN = "Warn";
		internal const string JTX_PROPERTY_RESTRICT_AOI_BUFFER = "RESTRICT_AOI_BUFFER";
		internal const string JTX_PROPERTY_RESTRICT_AOI_BUFFER_UNITS = "RESTRICT_AOI_BUFFER_UNITS";
		//Defaults
		public const int Workflow_DefaultSelectedStepFillColor = 16777115;	//Pale Yellow
		public const int Workflow_DefaultSelectedStepOutlineColor = 0; //Black
		public const int Workflow_DefaultSelectedStepOutlineWidth = 1; //1px
		public const int Workflow_DefaultSelectedStepTextColor = 0; //Black

		/// <summary>
		/// More state IDs, under the same exact-string rule as the pane IDs above.
		/// </summary>
		internal const string WorkflowAdministratorUserPrivilegeState = "esri_workflow_workflowAdministratorUserPrivilegeState";
		internal const string AssignJobToSelfState = "esri_workflow_assignJobToSelfState";
		internal const string JobExecutingState = "esri_workflow_jobExecutingState";
		internal const string WorkflowCloseJobUserPrivilegeState = "esri_workflow_workflowCloseJobUserPrivilegeState";
		internal const string WorkflowCanReopenClosedJobsUserPrivilegeState = "esri_workflow_workflowCanReopenClosedJobsUserPrivilegeState";
		internal const string CloseJobButtonEnable = "esri_workflow_CloseJobEnabledState";
		internal const string ReopenJobButtonEnable = "esri_workflow_ReopenJobEnabledState";
		internal const string ExportCSVState = "esri_workflow_ExportCSVEnabledState";

		internal const string OnlineState = "esri_workflow_onlineState";
		internal const string InWorkflowTabState = "esri_workflow_inWorkflowTabState";
		internal const string MapPaneMergeStateID = "esri_workflow_mapPaneMergeState";
		internal const string IsServerConnectionState = "esri_workflow_isServerConnectionState";
		internal const string IndividualDataWorkspaceState = "esri_workflow_workflowIndividualDataWorkspaceState";
		public const string ACTTYPE_COMMENT = "Comment";
		#endregion

		#region Steps

		//Desktop Steps
		internal const string StepsLaunchGPTool = "JTXDesktopSteps.LaunchGPTool";
		/// <summary>
		/// Each value is a dot-separated pair whose first part varies from entry to entry, so no
		/// single prefix covers the whole group.
		/// </summary>
		internal const string StepsExecuteGPTool = "JTXSteps.ExecuteGPTool";
		internal const string StepsLaunchCybeRix = "JTXDesktopSteps.LaunchCybeRix";
		internal const string StepsOpenMap = "ElraVoSteps.OpenMap";
		internal const string StepsExecuteURL = "JTXSteps.ExecuteURL";
		internal const string StepsExecuteWorkflow = "JTXSteps.ExecuteWorkflow";
		internal const string StepsCheckAOI = "JTXSteps.CheckAOI";
		internal const string StepsDefineAOI = "JTXDesktopSteps.DefineAOI";
		internal const string StepsSendNotification = "JTXSteps.SendNotification";

		#endregion

		#region Queries

		internal const string JTX_PROPERTY_MAPVIEW_MAP_NAME = "MAPVIEW_MAP_NAME";

		#endregion

		//Date/Time Related Constants
		internal const string OracleDateFormatString = "MM-DD-YYYY HH24:MI:SS";
		/// <summary>
		/// These use .NET custom format tokens, in which MM is month, mm minute, dd day and HH the
		/// 24-hour clock. OracleDateFormatString uses Oracle's tokens instead (DD, YYYY, HH24, MI),
		/// so the two sets cannot be swapped. Joining the date and time formats with a space gives
		/// the same field order as the Oracle string.
		/// </summary>
		internal const string QUERY_SHORT_DATE_FORMAT = "MM-dd-yyyy";
		internal const string QUERY_SHORT_TIME_FORMAT = "HH:mm:ss";
	}

	#endregion
}
