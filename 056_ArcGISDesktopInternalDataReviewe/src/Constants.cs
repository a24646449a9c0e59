/*
 * Collects in one static class the string keys shared across the Data Reviewer code: resource
 * paths, project item type IDs, and module, dock pane, menu, tool and state IDs. It also holds
 * geoprocessing tool names and the names of session tables, fields and relationship classes. Most
 * members are const literals, which the compiler copies into every place that reads them, so a new
 * value takes effect wherever it is used once that code is rebuilt. Three static readonly fields
 * instead take localized text from DataReviewerRes when the class initializes. ResultProperties
 * and RuleExecutionLogFileNamePrefix are plain static fields set at that same moment.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  /// <summary>
  /// Although its members are marked public, the internal class limits their reach to code that can
  /// see this assembly's internal types.
  /// </summary>
  internal static class Constants
  {
    // Data Reviewer Methods 
    internal const string FlagMissingCursor = "/ArcGIS.Desktop.DataReviewer;component/Cursors/FlagMissing.cur";

    // Project template category names
    public const string DataReviewerCategoryKey = "DataReviewerResources";
    /// <summary>
    /// Each project item kind here comes as a set of fixed English literals, a human-readable
    /// display type beside a shorter type ID, none of them localized, unlike the three
    /// DataReviewerRes-backed fields below.
    /// </summary>
    public const string DRSessionResultsProjectItemDisplayType = "Data Reviewer Workspace Connection";
    public const string DRSessionResultsProjectItemTypeID = "SessionResults";
    public const string DRSessionProjectItemDisplayType = "Data Reviewer Session";
    public const string DRSessionProjectItemTypeID = "SessionResources";
    public const string DRVersionNameProjectItemType = "VersionName";
    public const string DRSessionResultsProjectItemGUID = "DRSessionResultsProjectItem";
    /// <summary>
    /// These are static readonly rather than const because their values come from resource
    /// properties at run time. They are read once during type initialization and keep that text
    /// afterwards. If a resource lookup throws, any access to a static field of the class then
    /// throws TypeInitializationException, while the const members, being inlined, still work.
    /// </summary>
    public static readonly string ReviewResultsProjectItemName = DataReviewerRes.SessionResultsProjectItemName;
    public static readonly string DataReviewerContainerName = DataReviewerRes.DataReviewerContainerName;
    public static readonly string DRMessageBoxTitle = DataReviewerRes.DataReviewer;

    //BatchJobs Project Item 
    public const string DataReviewerBatchJobContainerCategoryKey = "DataReviewerBatchJobs";
    /// <summary>
    /// Batch job item keys follow the same GUID, display type and type ID pattern as the session
    /// items above; only the type ID here is lower-case with underscores.
    /// </summary>
    public const string BatchJobProjectItemGUID = "DRBatchJobProjectItem";
    public const string BatchJobProjectItemDisplayType = "Data Reviewer Batch Job";
    public const string BatchJobProjectItemTypeID = "file_datareviewer_batchjob";

    // module name
    public const string DataReviewerModuleName = "esri_dataReviewer_dataReviewerModule";
    /// <summary>
    /// The settings key is the module name with "Settings" appended,
    /// "esri_dataReviewer_dataReviewerModule" followed by "Settings".
    /// </summary>
    public const string DataReviewerModuleSettings = "esri_dataReviewer_dataReviewerModuleSettings";

    // Data Reviewer settings XAML file
    public const string ProjectTemplateFile = "pack://application:,,,/ArcGIS.Desktop.DataReviewer;component/Project/ProjectTemplates.xaml";

    // Reviewer Session name
    public const string ReviewerSessionNameString = "Session";

    // DataReviewer Dock Pane Resouce Map
    public const string DataReviewerResultsDockPaneID = "esri_dataReviewer_reviewerResultsDockPane";
    //DataReviewer Resulst Pane Attribute Update Pane
    public const string DataReviewerUpdateResultsDockPaneID = "esri_dataReviewer_ResultsPaneAttributeEditor";

    // BatchJob Tab Commands 
    public const string BatchJobActiveMapExtentCommandId = "esri_dataReviewer_batchJob_currentMapExtent";

    // Context menu IDs
    public const string ReviewerSessionContextMenuName = "esri_dataReviewer_SessionContextMenu";
    public const string ReviewResultsContextMenuName = "esri_dataReviewer_ReviewResultsContextMenu";
    public const string BatchJobsContextMenuName = "esri_dataReviewer_BatchJobsContextMenu";
    /// <summary>
    /// Unlike its neighbours, this ID names a dock pane and uses the esri_mapping_ prefix rather
    /// than esri_dataReviewer_.
    /// </summary>
    public const string BatchJobToAttributeRulesDockPane = "esri_mapping_exportBatchJobToAttributeRulesDockPane";
    public const string DataReviewerResourcesContainerMenuName = "esri_dataReviewer_DataReviewerResourcesContainerMenu";
    public const string DataReviewerBatchJobContainerMenuName = "esri_dataReviewer_DataReviewerBatchJobContainerMenu";

    // Data Reviewer Project Item Templates
    public const string DataReviewerProjectItemTemplateName = "DataReviewerProjectItemTemplate";
    public const string DataReviewerContainerTemplateName = "DataReviewerContainerTemplate";

    // Add Reviewer Workspace Setting
    public const string AddReviewerWorkspaceSettingState = "esri_datareviewer_addReviewerWorkspaceSettingState";

    // Ribbon Button State
    public const string DataReviewer_State_HasSelectedItems = "esri_dataReviewer_HasSelectedItems";

    // State for selected records only when selecting show features on map from within review results pane
    public const string esri_dataReviewer_SelectedOnlyFeatureItems = "esri_dataReviewer_SelectedOnlyFeatureItems";

    // State for batch job project items (context menu for include/exclude folder connections in contents panel) 
    public const string esri_dataReviewer_batchJobFolderConnectionMenuName = "esri_dataReviewer_batchJobFolderConnectionMenu";

    // Enabled Data Reviewer container
    public const string DataReviewer_ManageQualityState = "esri_datareviewer_ManageQualityState";

    // has active session
    public const string esri_datareviewer_HasActiveReviewerSessionState = "esri_datareviewer_HasActiveReviewerSessionState";

    // Run Checks DockPane ID
    public const string RunDataCheckDockPaneID = "esri_dataReviewer_runDataCheckDockPane";

    // Sesison chip custom properties
    public const string SessionIDPropertyName = "SessionID";
    /// <summary>
    /// The constant name and its stored text differ here and for the user property:
    /// SessionUserPropertyName holds "UserName", so lookups must use the constant, not a name
    /// guessed from it.
    /// </summary>
    public const string SessionNamePropertyName = "SessionName";
    public const string SessionUserPropertyName = "UserName";
    public const string SessionVersionPropertyName = "Version";

    // Manage Quality Session Chip custom properties
    public const string SessionWorkspacePath = "SessionWorkspace";
    /// <summary>
    /// Despite the Path suffix, these two hold short key names, not file system paths.
    /// </summary>
    public const string SessionTablePath = "SessionTable";

    // Context Menu Names
    public const string ResultsPaneBurgerButtonContextMenuID = "esri_dataReviewer_ResultsPaneBurgerButtonContextMenu";
    public const string ResultsPaneItemsContextMenuID = "esri_dataReviewer_SelectedResultsContextMenu";
    public const string ResultsPaneMetadataItemsContextMenuID = "esri_dataReviewer_MetadataResultsContextMenu";
    public const string ResultsPaneCommonContextMenuID = "esri_dataReviewer_CommonContextMenu";
    public const string RulesPaneItemsContextMenuID = "esri_dataReviewer_SelectedRulesContextMenu";
    
    // Recorrd List View Keys
    public const string AllRecordsViewKey = "AllRecordsView";
    /// <summary>
    /// Each view key is the view's name followed by "View", for example "AllErrors" plus "View".
    /// </summary>
    public const string AllErrorsViewKey = "AllErrorsView";
    public const string SamplingViewKey = "SamplingView";
    public const string MetadataViewKey = "MetadataView";



    // Data Reviewer dummy button for udpateing button UI. UI won't update without this button even
    // though all properties (e.g. text, imagee, status) are updated
    public const string esri_dataReviewer_dummyButtonName = "esri_dataReviewer_dummyButton";

    public const string SectionDetailLabelStyle = "SectionDetailLabelStyle";
    public const string SectionDetailValueStyle = "SectionDetailValueStyle";
    public const string SectionDetailHeaderStyle = "SectionDetailHeaderStyle";

    // Execute BatchJob GP tool name
    public const string ExecuteBatchJobGPToolName = "ExecuteReviewerBatchJob_Reviewer";
    /// <summary>
    /// Each geoprocessing tool name has the form ToolName_Reviewer, the tool name joined by an
    /// underscore to the toolbox alias.
    /// </summary>
    public const string EnableDataReviewerGPToolName = "EnableDataReviewer_Reviewer";
    public const string CreateDataReviewerGPToolName = "CreateReviewerSession_Reviewer";
    public const string DeleteDataReviewerGPToolName = "DeleteReviewerSession_Reviewer";

    // Project Item Session ID and Session Name tag
    public const string ProjectSessionItems = "SessionItems";
    /// <summary>
    /// The tag names come in plural and singular forms, the plural for the collection and the
    /// singular for each entry within it.
    /// </summary>
    public const string ProjectSessionItem = "SessionItem";

    public const string ProjectDefaultSession = "DefaultSession";

    // Session Table related
    public const string REVTABLEMAIN = "REVTABLEMAIN";
    /// <summary>
    /// There is one table per geometry kind (point, line, polygon), each with a matching
    /// relationship class below.
    /// </summary>
    public const string REVTABLEPOINT = "REVTABLEPOINT";
    public const string REVTABLELINE = "REVTABLELINE";
    public const string REVTABLEPOLY = "REVTABLEPOLY";

    // Session Table Fields
    public const string REVTABLE_RECORDID = "RECORDID";
    /// <summary>
    /// Several of these field literals also appear inside ResultProperties below rather than being
    /// referenced from there, so a rename must be made in both places.
    /// </summary>
    public const string REVTABLE_REVIEWERCATEGORY = "REVIEWERCATEGORY";
    public const string REVTABLE_GEOMETRYTYPE = "GEOMETRYTYPE";
    public const string REVDATASET_LINKID = "LINKID";
    public const string REVDATASET_SHAPEFIELD = "SHAPE";
    public const string REVTABLE_ORIGINTABLE = "ORIGINTABLE";

    public const string REVTABLE_OBJECTID = "OBJECTID";

    // Relationship Classes
    public const string REVTABLEPOINT_RELATIONSHIP = "REVTABLEPOINT_RELATIONSHIP";
    /// <summary>
    /// Each relationship class name is its table name plus "_RELATIONSHIP", for example
    /// REVTABLELINE becomes REVTABLELINE_RELATIONSHIP; changing a table constant does not update
    /// these.
    /// </summary>
    public const string REVTABLELINE_RELATIONSHIP = "REVTABLELINE_RELATIONSHIP";
    public const string REVTABLEPOLY_RELATIONSHIP = "REVTABLEPOLY_RELATIONSHIP";

    // Session Tables
    public const string REVSESSIONTABLE = "REVSESSIONTABLE";
    public const string REVTABLE_PARAMETERS = "PARAMETERS";
    public const string REVDATASET = "REVDATASET";
    public const string REVTABLE_ID = "ID";
    public const string REVDATASET_LINKGUID = "LINKGUID";

    // For Results Map Tool
    public const string ESRI_CORE_RESOURCESPANE = "esri_core_resourcesPane";

    /// <summary>
    /// Holds 21 field names in a fixed order, from RECORDID to VERIFICATIONDATEUTC. RECORDID,
    /// OBJECTID, REVIEWERCATEGORY, ORIGINTABLE and GEOMETRYTYPE repeat the REVTABLE_ literals above
    /// as text. Unlike the const members, the array is created when the type initializes, and code
    /// reading it gets the same array instance each time.
    /// </summary>
    public static string[] ResultProperties =
    {
      "RECORDID",
      "OBJECTID",
      "LIFECYCLEPHASE",
      "LIFECYCLESTATUS",
      "REVIEWERCATEGORY",
      "ORIGINTABLE",
      "SUBTYPE",
      "CHECKTITLE",
      "GEOMETRYTYPE",
      "REVIEWERCODE",
      "REVIEWSTATUS",
      "SEVERITY",
      "NOTES",
      "CORRECTIONSTATUS",
      "CORRECTIONTECHNICIAN",
      "CORRECTIONDATE",
      "CORRECTIONDATEUTC",
      "VERIFICATIONSTATUS",
      "VERIFICATIONTECHNICIAN",
      "VERIFICATIONDATE",
      "VERIFICATIONDATEUTC"
    };

    public const string SelectByTraceToolID = "esri_mapping_selectByTraceTool";
    public const string SelectByRectangleToolID = "esri_mapping_selectByRectangleTool";
    /// <summary>
    /// The separator is six characters, "@#$" written twice. Any split on it should use the whole
    /// string, since splitting on its single characters would also cut at a lone "@", "#" or "$"
    /// inside a value.
    /// </summary>
    public const string TagSeparator = "@#$@#$";

    public const string BrowsedItem = "BrowsedItem";

    public const string MapTocItem = "MapTocItem";

    // Polygon feature symbols for visual review checks
    public const string PolygonOutlineOnlySymbolName = "Outline";
    /// <summary>
    /// These are the two polygon symbol names, one drawing only the outline and one drawing a fill.
    /// </summary>
    public const string PolygonFillSymbolName = "Fill";

    // Rule execution
    public const string EvaluateFeaturesDockPaneID = "esri_dataReviewer_evaluateFeaturesPane";
    public const string MapCoordinateTool = "esri_dataReviewer_evalfeaturesmapcoord";
    /// <summary>
    /// Both map tool IDs share the esri_dataReviewer_ prefix, whereas the selection tools above and
    /// the default tool below use esri_mapping_.
    /// </summary>
    public const string FlagMissingMapTool = "esri_dataReviewer_FlagMissingMapTool";
    public const string EvaluateFeaturesSelectedItemContextMenuID = "esri_dataReviewer_EvaluateFeaturesContextMenu";

    public const string SegmentSimpleLineSketchContextToolbar = "esri_dataReviewer_SegmentSimpleLineSketchContextToolbar";

    // Create Point Toolbar - to create and add points for point features - exclusive check
    public const string EditingCreatePointsToolbar = "esri_editing_CreatePointsToolbar";
      
    // Rule execution error inspector
    public const string EvaluateFeaturesErrorInspectorPointSketchTemplate = "Browser Feature SketchPointErrors";
    /// <summary>
    /// One sketch template name exists per geometry kind. The names contain spaces, so they must be
    /// matched as whole strings with the spaces intact.
    /// </summary>
    public const string EvaluateFeaturesErrorInspectorLineSketchTemplate = "Browser Feature SketchLineErrors";
    public const string EvaluateFeaturesErrorInspectorPolygonSketchTemplate = "Browser Feature SketchPolygonErrors";

    // Show Features on map
    public const string CustomPropertyIsSketchForVisualReviewEvaluateErrInspector = "IsSketchForVisualReviewEvaluateErrInspector";
 
    // Default Tool
    public const string DefaultTool = "esri_mapping_exploreTool";

    // Default Session Bool
    public const string esri_datareviewer_SessionIsDefault = "esri_datareviewer_SessionIsDefault";

    /// <summary>
    /// The two state IDs differ only by "ErrorInspector" in their text, one for the Flag Missing
    /// feature flow and one for its error inspector.
    /// </summary>
    public const string esri_datareviewer_FlagMissingFeaturesState = "esri_datareviewer_FlagMissingFeaturesState";
    public const string esri_datareviewer_FlagMissingFeaturesErrorInspectorState = "esri_datareviewer_FlagMissingFeaturesErrorInspectorState";

    public const string EvaluateFeaturesErrorInspectorDockPaneID = "esri_dataReviewer_evaluateFeaturesErrorInspectorPane";
    /// <summary>
    /// The Flag Missing error inspector pane ID ends in "FlagMissingFeaturesPane" and has no
    /// "ErrorInspector" in its text, unlike the evaluate features inspector ID above.
    /// </summary>
    public const string FlagMissingFeaturesErrorInspectorDockPaneID = "esri_dataReviewer_FlagMissingFeaturesPane";

    // Log File
    public static string RuleExecutionLogFileNamePrefix = "ReviewerRuleExecutionLog_";

  }
}
