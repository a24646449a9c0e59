/*
 * Gathers string and number constants shared by the Intelligence code, grouped into nested static
 * classes by feature area. They cover framework IDs for panes, tools, buttons, modules and states,
 * view property and mapper keys, registry locations, directory names, and renderer, layout and
 * link style names. As const fields, the values are compiled into each place that uses them.
 * Lookups match the exact text, so changing a value breaks any match with text stored or declared
 * elsewhere.
 */
namespace ArcGIS.Desktop.Intelligence
{
  internal class IntelConstants
  {
    public const string AlertingDockPaneID = "esri_icap_AlertingDockPane";
    public const string ICAPTools_LinkChartMapPaneViewID = "ICAPTools_LinkChartMapPane";
    public const string ICAPTools_LinkChartPropertiesViewID = "ICAPTools_LinkChartPropertiesView";
    /// <summary>
    /// Keys for storing and reading entries by name. A writer and a reader must use the same
    /// constant, because entries saved under an older text cannot be found under a new one.
    /// </summary>
    public const string LinkChartCimViewPropertyKey = "LinkChartProperties";
    public const string LinkChartCimViewUriKey = "LinkChartUriKey";
    public const string LinkChartNodeMapperKey = "LinkChartNodeMapperKey";
    public const string PartialNodesMapperKey = "PartialNodesMapperKey";
    public const string PartialEdgesMapperKey = "PartialEdgesMapperKey";
    public const string MovedNodesMapperKey = "MovedNodesMapperKey";
    public const string MovedEdgesMapperKey = "MovedEdgesMapperKey";
    public const string yFilesGetLinkChartNodesDelegateMapperKey = "GetLinkChartNodes";
    public const string CimViewViewPropertiesMapUriKey = "MAPURI";
    public const string DAMLID_MapPane = "esri_mapping_mapPane";
    public const string IntelTasksLoadedState = "esri_intel_tasksLoadedState";
    /// <summary>
    /// These are regular string literals, so each \\ is one backslash, and both paths begin with a
    /// backslash.
    /// </summary>
    internal const string REGISTRY_LOCATION_ARCGIS = "\\SOFTWARE\\ESRI\\ElraVo";
    internal const string REGISTRY_LOCATION_INTEL = "\\SOFTWARE\\ESRI\\ElraVoIntelligence";
    /// <summary>
    /// Names of registry values, which Windows compares without regard to case.
    /// </summary>
    internal const string REGISTRY_KEY_INSTALLATION_DIRECTORY = "InstallDir";
    /// <summary>
    /// Bare relative directory names with no separator, to be combined with some base directory.
    /// </summary>
    internal const string SUPPORT_FILES_DIRECTORY = "supportfiles";
    internal const string SettingsKeyICAPProjectSettings = "ICAPProjectSettings";
    internal const string SettingsKeyIntelLinkCharts = "IntelLinkCharts";
    internal const string REGISTRY_KEY_PRODUCT_NAME = "ProductName";
    internal const string REGISTRY_KEY_INSTALL_CONTEXT = "INSTALLCONTEXT";
    internal const string CUSTOM_PROJECT_TEMPLATES_DIRECTORY = "projecttemplates";
    internal const string CUSTOM_BACKGROUND_IMAGE_DIRECTORY = "backgroundimage";
    /// <summary>
    /// A well-known-text geographic coordinate system definition followed by semicolon-separated
    /// fields and an IsHighPrecision marker. It must stay as one exact string.
    /// </summary>
    public const string SpatialReferenceGCSWGS1984 =
        "GEOGCS['GCS_WGS_1984',DATUM['D_WGS_1984',SPHEROID['WGS_1984',6378137.0,298.257223563]],PRIMEM['Greenwich',0.0],UNIT['Degree',0.0174532925199433]];-400 -400 11258999068426.2;-100000 10000;-100000 10000;8.98315284119521E-09;0.001;0.001;IsHighPrecision";

    internal static class AlertsAndConditions
    {
      internal static class FilterValues
      {
        /// <summary>
        /// A filter value, compared as the literal text "All".
        /// </summary>
        internal const string All = "All";
      }
    }

    /// <summary>
    /// Renderer names, written as exact lowercase identifiers.
    /// </summary>
    internal static class DictionaryRendererNames
    {
      internal const string Mil2525bc2 = "mil2525bc2";

      internal const string Mil2525cb2 = "mil2525c_b2";

      internal const string Mil2525c = "mil2525c";

      internal const string LegacyStandard = "legacy_standard";
    }

    internal static class Fonts
    {
      internal const string Arial = "Arial";
      internal const string SegoeUi = "Segoe UI";
    }

    internal static class LinkChart
    {
      /// <summary>
      /// Analysis results are delimited with "|" and copied results with ","; a value that itself
      /// contains its delimiter would split in the wrong place.
      /// </summary>
      internal const string AnalysisResultsDelimiter = "|";
      internal const string CopyResultsDelimiter = ",";
      /// <summary>
      /// Shares the "CIMPATH=" form used by Pro.CIMPathEquals and by the "CIMPATH=Timeline" default
      /// in BuildCIMPath.
      /// </summary>
      internal const string GraphMLPathPrefix = "CIMPATH=graphml";

      internal static class DamlIds
      {
        /// <summary>
        /// Control IDs are looked up by exact text, and their naming is not uniform (for example,
        /// the analysis button lacks "_controls_"), so write each one out rather than deriving it
        /// from a pattern.
        /// </summary>
        internal const string LinkChartDrawLinksToolButtonId = "esri_intel_controls_linkChartDrawLinksTool";
        internal const string LinkChartSelectToolButtonId = "esri_intel_controls_linkChartSelectTool";
        internal const string LinkChartZoomToolButtonId = "esri_intel_controls_linkChartRectangleZoomButton";
        internal const string LinkChartLockNavigateToolButtonId = "esri_intel_controls_linkChartLockNavigationButton";
        internal const string LinkChartNavigateToolButtonId = "esri_intel_controls_linkChartNavigationButton";
        internal const string LinkChartAnalysisToolButtonId = "esri_intel_linkChartAnalysisToolButton";
      }

      internal static class Layouts
      {
        internal const string Clustered = "Clustered";
        /// <summary>
        /// The four hierarchy layouts differ only by a direction suffix.
        /// </summary>
        internal const string Hierarchy_TopToBottom = "Hierarchy_TopToBottom";
        internal const string Hierarchy_BottomToTop = "Hierarchy_BottomToTop";
        internal const string Hierarchy_LeftToRight = "Hierarchy_LeftToRight";
        internal const string Hierarchy_RightToLeft = "Hierarchy_RightToLeft";
        internal const string Organic = "Organic";
      }

      internal static class LinkEffects
      {
        internal const string Dash = "Dash";
        internal const string Dot = "Dot";
        internal const string DashDot = "DashDot";
        internal const string Solid = "Solid";
        internal const string DashDotDot = "DashDotDot";
      }

      internal static class LinkPlacement
      {
        /// <summary>
        /// Unlike their neighbours, these values contain spaces and read as display text, yet they
        /// are still compared exactly.
        /// </summary>
        internal const string Parallel = "Parallel to Link";
        internal const string Perpendicular = "Perpendicular to Link";
      }

      internal static class States
      {
        public const string PaneState = "esri_intel_linkChart_paneState";
        public const string IsLocked = "esri_intel_linkchart_is_locked_state";
        public const string IsPaused = "esri_intel_linkchart_is_paused_state";
        public const string HasSelection = "esri_intel_linkchart_has_selection_state";
        public const string HasNodeSelection = "esri_intel_linkchart_has_node_selection_state";
        public const string HasLinkSets = "esri_intel_linkchart_has_link_sets_state";
        /// <summary>
        /// This ID uses camelCase and ends in "State", unlike the snake_case IDs above it.
        /// </summary>
        public const string HasAtLeastOneEntityTypeStateID = "esri_intel_linkchart_hasAtLeastOneEntityTypeState";

        internal static class TOC
        {
          /// <summary>
          /// These state IDs use the esri_mapping_ prefix rather than esri_intel_.
          /// </summary>
          internal const string LinkChartSelectedStateID = "esri_mapping_LinkChartSelectedState";
          internal const string LinkChartEntitySelectedStateID = "esri_mapping_LinkChartEntitySelectedState";
          internal const string LinkChartRelationshipSelectedStateID = "esri_mapping_LinkChartRelationshipSelectedState";
        }
      }

      internal static class Tools
      {
        /// <summary>
        /// LinkChart.Tools and Timeline.Tools share the values "Select", "Pan" and "Zoom", so the
        /// string alone does not tell which pane a tool belongs to.
        /// </summary>
        internal const string Select = "Select";
        internal const string Pan = "Pan";
        internal const string Viewer = "Viewer";
        internal const string DrawLink = "DrawLink";
        internal const string Zoom = "Zoom";
        internal const string AnalysisTool = "AnalysisTool";
      }
    }

    internal static class ModuleIds
    {
      internal static class Intelligence
      {
        /// <summary>
        /// IDs of the current modules. The nested Obsolete class holds the older module IDs.
        /// </summary>
        internal const string Configuration = "esri_intel_configuration_module";
        internal const string LinkChart = "esri_intel_module";
        internal const string Timeline = "esri_intel_timeline_module";
        internal const string AlertsAndConditions = "esri_intel_alertsAndConditions_module";

        internal static class Obsolete
        {
          // ICAP
          internal const string ICAPConfiguration = "ICAPConfiguration_Module";
          internal const string ICAPTools = "ICAPTools_Module";
        }
      }
    }

    internal static class Pro
    {
      /// <summary>
      /// Prefix for CIM path strings, the same text that BuildCIMPath writes out literally.
      /// </summary>
      internal const string CIMPathEquals = "CIMPATH=";
    }

    internal static class States
    {
      internal const string HasAtLeastOneFeatureLayerStateID = "esri_intel_mapping_hasAtLeastOneFeatureLayerState";
      internal const string HasAtLeastOneStandaloneTableStateID = "esri_intel_mapping_hasAtLeastOneStandaloneTableState";

      internal static class TOC
      {
        internal const string SingleTOCItemSelectedStateID = "esri_mapping_singleTOCItemSelectedState";
      }
    }

    internal static class Timeline
    {
      /// <summary>
      /// Because this is a const int, its value is copied into every use when compiled.
      /// </summary>
      public const int TimelineFeatureCountThreshold = 3000;

      internal static class DamlIds
      {
        /// <summary>
        /// The viewer ID uses the ICAPTools_ prefix, unlike the esri_intel_ button IDs.
        /// </summary>
        internal const string Viewer = "ICAPTools_TimelineMapPaneView";

        internal static class RibbonButtons
        {
          internal const string Select = "esri_intel_timeline_selectToolButton";
          internal const string ClearSelection = "esri_intel_timeline_clearSelectionButton";
          internal const string FullExtent = "esri_intel_timeline_fullExtentButton";
          internal const string Pan = "esri_intel_timeline_panButton";
          internal const string Zoom = "esri_intel_timeline_zoomToolButton";
          internal const string Lanes = "esri_intel_timeline_enableLanesButton";
          /// <summary>
          /// This ID has no "_timeline_" segment, unlike its siblings, so button IDs cannot be
          /// built by pattern.
          /// </summary>
          internal const string LaneLabels = "esri_intel_labelLanesButton";
          internal const string NextFeature = "esri_intel_timeline_nextFeatureButton";
          internal const string PreviousFeature = "esri_intel_timeline_previousFeatureButton";
          internal const string Export = "esri_intel_timeline_exportTimelineButton";
          internal const string AddLayer = "esri_intel_timeline_addLayerButton";
        }
      }

      internal static class States
      {
        public const string PaneState = "esri_intel_timeline_paneState";
      }

      internal static class Tools
      {
        internal const string Pan = "Pan";
        internal const string Zoom = "Zoom";
        internal const string Select = "Select";
      }

      internal static class ViewState
      {
        /// <summary>
        /// Key for the timeline URI, parallel to LinkChartCimViewUriKey for link charts.
        /// </summary>
        public const string Uri = "TimelineUriKey";

        /// <summary>
        /// Because of this attribute, every reference to TimelineProperties produces a compiler
        /// warning.
        /// </summary>
        [System.Obsolete("As of 2.7 this is used to convert from legacy implementation to CIM.")]
        internal const string TimelineProperties = "TimelineProperties";
      }
    }
  }
}
