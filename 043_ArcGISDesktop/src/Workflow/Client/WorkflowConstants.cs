/*
 * Compile-time constants shared across the workflow client: a registry key path, timing and
 * result-count settings, module and pane identifiers, JSON field and request parameter names,
 * lookup type keys, geodatabase type ids, icon resource names and two origin URLs. Because every
 * member is const, each value is copied into the code that uses it when that code is compiled, so
 * changing a value takes effect only after the dependent code is rebuilt.
 */
namespace ArcGIS.Desktop.Workflow.Client
{
	internal class WorkflowConstants
	{
		internal const string ProductName = "ElraVo";

		/// <summary>
		/// Private, so other code reaches it only through WORKFLOW_REG_KEY; the escaped backslashes
		/// here and the verbatim string there both give single separators, producing
		/// Software\ESRI\ElraVo\WorkflowManager.
		/// </summary>
		private const string REG_KEY = "Software\\ESRI\\ElraVo";

		/// <summary>
		/// Concatenating two constants is still a constant, so this path is fixed at compile time
		/// and follows any edit to REG_KEY.
		/// </summary>
		internal const string WORKFLOW_REG_KEY = REG_KEY + @"\WorkflowManager";

		internal const int SERVER_TIMEOUT = 120000;
		internal const string MODULE_ID = "workflow_client_module";
		internal const string WORKFLOW_PANE_ID = "esri_workflow_client_workflowPane";
		internal const string OPEN_APP_PANE_ID = "esri_workflow_client_openAppPane";
		internal const int MAX_RESULTS = 25;
		internal const int DELAY = 30000;
		internal const int DELAY_VARIABLITY = 10000;
		/// <summary>
		/// The FIELD_NAME values are matched as exact, case-sensitive property names, so their
		/// casing must be kept as written.
		/// </summary>
		internal const string FIELD_NAME_JOBID = "jobId";
		internal const string FIELD_NAME_STEP_ID = "stepId";
		internal const string FIELD_NAME_JOBNAME = "jobName";
		internal const string FIELD_NAME_DUEDATE = "dueDate";
		internal const string FIELD_NAME_STARTDATE = "startDate";
		internal const string FIELD_NAME_CREATEDDATE = "createdDate";
		internal const string FIELD_NAME_CURRENT_STEPID = "currentStepId";
		internal const string FIELD_NAME_CURRENT_STEPNAME = "currentStep";
		internal const string FIELD_NAME_PRIORITY = "priority";
		internal const string FIELD_NAME_PRIORITYRANK = "priorityRank";
		internal const string FIELD_NAME_ASSIGNED_TO = "assignedTo";
		internal const string FIELD_NAME_ASSIGNED_TYPE = "assignedType";
		internal const string FIELD_NAME_JOB_STATUS = "jobStatus";
		internal const string FIELD_NAME_JOB_TEMPLATE_NAME = "jobTemplateName";
		internal const string FIELD_NAME_CLOSED = "closed";
		/// <summary>
		/// Unlike the camel-case names around it, this value uses an underscore and must be copied
		/// exactly as it stands.
		/// </summary>
		internal const string FIELD_NAME_CLOSEDBY = "closed_by";
		internal const string FIELD_NAME_OWNEDBY = "ownedBy";
		internal const string FIELD_NAME_DESCRIPTION = "description";
		internal const string FIELD_NAME_PARENTJOB = "parentJob";
		internal const string FIELD_NAME_DIAGRAMVERSION = "diagramVersion";
		internal const string FIELD_NAME_NOTES = "notes";
		internal const string FIELD_NAME_EXTENDEDPROPERTIES = "extendedProperties";


		/// <summary>
		/// Parameter names for request and response bodies; several, such as adds, updates and
		/// deletes, form a set used together.
		/// </summary>
		internal const string FIELD_PARAMETER_NAME_IDENTIFIER = "identifier";
		internal const string FIELD_PARAMETER_NAME_VALUE = "value";
		internal const string FIELD_PARAMETER_TABLENAME = "tableName";
		internal const string FIELD_PARAMETER_RELATEDPROPERTIES = "relatedProperties";
		internal const string FIELD_PARAMETER_IDS = "ids";
		internal const string FIELD_PARAMETER_ID = "id";
		internal const string FIELD_PARAMETER_ENTRIES = "entries";
		internal const string FIELD_PARAMETER_PROPERTIES = "properties";
		internal const string FIELD_PARAMETER_PROPERTYNAME = "propertyName";
		internal const string FIELD_PARAMETER_DELETES = "deletes";
		internal const string FIELD_PARAMETER_UPDATES = "updates";
		internal const string FIELD_PARAMETER_ADDS = "adds";

		/// <summary>
		/// These keys carry a "jobs." table prefix, unlike the bare FIELD_NAME values.
		/// </summary>
		internal const string JOB_BASIC_PROPERTY_OWNED_BY = "jobs.owned_by";
		internal const string LOOKUPTYPE_PRIORITY = "jobs.priority_rank";
		internal const string LOOKUPTYPE_STATUS = "jobs.job_status";

		/// <summary>
		/// Short names that pair with the prefixed LOOKUPTYPE keys above: priority with
		/// jobs.priority_rank and status with jobs.job_status.
		/// </summary>
		internal const string LOOKUPTYPE_NAME_PRIORITY = "priority";
		internal const string LOOKUPTYPE_NAME_STATUS = "status";

		internal const string PROPERTYNAME_GLOBALID = "globalid";

		/// <summary>
		/// Attachment type values are capitalised, unlike the other field values in this class.
		/// </summary>
		internal const string LINKED_ATTACHMENT_TYPE_URL = "Url";
		internal const string LINKED_ATTACHMENT_TYPE_FILE = "File";

		internal const string WORKFLOW_SERVER_FUNCTION = "WorkflowManager";

		internal const string ESRI_CORE_SIGNED_IN_STATE = "esri_core_isSignedIn";

		internal const string DEFINE_LOCATION_STATE_ID = "esri_workflow_defineLocationState";
		internal const string DEFINE_LOCATION_TAB_ID = "esri_workflow_defineLocationTab";

		internal const string FGDB_FC_TYPE = "File Geodatabase Feature Class";
		internal const string FGDB_FC_POLY_TYPE_ID = "fgdb_fc_polygon";
		internal const string FGDB_FC_MULTIPOINT_TYPE_ID = "fgdb_fc_multipoint";
		internal const string FGDB_FC_POLYLINE_TYPE_ID = "fgdb_fc_polyline";

        /// <summary>
        /// Icon names are plain strings, so a misspelt name is not caught by the compiler.
        /// </summary>
        internal const string GENERIC_CHECK_ICON = "GenericCheckMark32";
        internal const string GENERIC_ERROR_ICON = "GenericErrorStop32";
        internal const string GENERIC_WARNING_ICON = "GenericWarning32";
        internal const string EXECUTE_ICON = "GenericRun32";
		internal const string STOP_ICON = "GenericStop32";

        internal const string GENERAL_FOLDER = "General";

		/// <summary>
		/// Both origin URLs are written without a trailing slash.
		/// </summary>
		internal const string ESRI_ORIGIN_URL = "https://www.esri.com";

		internal const string ARCGIS_ORIGIN_URL = "https://www.arcgis.com";
	}
}
