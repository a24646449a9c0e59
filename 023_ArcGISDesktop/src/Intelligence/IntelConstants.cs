/*
 * Holds the string identifiers the Intelligence code passes to the ArcGIS Pro framework: DAML ids
 * of panes, tools, ribbon buttons, states and modules, plus keys for view properties and settings,
 * registry path parts, dictionary renderer names, fonts, link chart layout, effect and placement
 * names, and one timeline count limit. Nested static classes group the values by feature, so
 * callers write paths such as IntelConstants.LinkChart.States.IsLocked. FlagConstants sits beside
 * it and holds three flag strings. The values are compared against ids declared elsewhere, so
 * changing any string changes which pane, tool or state is found.
 */
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence
{
    /// <summary>
    /// Only constants and nested static classes are declared here, so the class is never meant to
    /// be instantiated for its state; every member is read through the type name.
    /// </summary>
    internal class IntelConstants
    {
        #region DockPanes
        /// <summary>
        /// A dock pane id of the kind passed to CoreService.GetDockPaneByDamlId or
        /// ActivateDockPaneByDamlId, which look the pane up through the DockPaneManager.
        /// </summary>
        public const string AlertingDockPaneID = "esri_icap_AlertingDockPane";

        #endregion DockPanes

        /// <summary>
        /// View ids for the link chart map pane and its properties view; they have to match the ids
        /// the panes are declared with for a lookup to succeed.
        /// </summary>
        public const string ICAPTools_LinkChartMapPaneViewID = "ICAPTools_LinkChartMapPane";
        public const string ICAPTools_LinkChartPropertiesViewID = "ICAPTools_LinkChartPropertiesView";
        /// <summary>
        /// These keys name entries in a view or CIM property bag; reading and writing code must use
        /// the same key, so renaming one orphans any stored value written under the old key.
        /// </summary>
        public const string LinkChartCimViewPropertyKey = "LinkChartProperties";
        public const string LinkChartCimViewUriKey = "LinkChartUriKey";
        /// <summary>
        /// Mapper keys: each string names one mapper entry, with separate keys for partial and
        /// moved nodes and edges so the two kinds are stored apart.
        /// </summary>
        public const string LinkChartNodeMapperKey = "LinkChartNodeMapperKey";
        public const string PartialNodesMapperKey = "PartialNodesMapperKey";
        public const string PartialEdgesMapperKey = "PartialEdgesMapperKey";
        public const string MovedNodesMapperKey = "MovedNodesMapperKey";
        public const string MovedEdgesMapperKey = "MovedEdgesMapperKey";
        public const string yFilesGetLinkChartNodesDelegateMapperKey = "GetLinkChartNodes";
        /// <summary>
        /// Key under which a map URI is stored among a CIM view's view properties.
        /// </summary>
        public const string CimViewViewPropertiesMapUriKey = "MAPURI";
        #region Spatial Reference

        /// <summary>
        /// A spatial reference string: a WKT definition of GCS_WGS_1984 followed by further
        /// semicolon-separated values that end with IsHighPrecision, kept as one literal so it can
        /// be passed whole wherever a spatial reference string is read.
        /// </summary>
        public const string SpatialReferenceGCSWGS1984 =
            "GEOGCS['GCS_WGS_1984',DATUM['D_WGS_1984',SPHEROID['WGS_1984',6378137.0,298.257223563]],PRIMEM['Greenwich',0.0],UNIT['Degree',0.0174532925199433]];-400 -400 11258999068426.2;-100000 10000;-100000 10000;8.98315284119521E-09;0.001;0.001;IsHighPrecision";
        #endregion

        #region REGISTRY_KEYS

        /// <summary>
        /// Registry paths under HKEY-style SOFTWARE roots; they begin with a backslash, so code
        /// joining them to a hive name must not add another separator.
        /// </summary>
        internal const string REGISTRY_LOCATION_ARCGIS = "\\SOFTWARE\\ESRI\\ElraVo";
        internal const string REGISTRY_LOCATION_INTEL = "\\SOFTWARE\\ESRI\\ElraVoIntelligence";
        /// <summary>
        /// Value name read under the registry locations above; SUPPORT_FILES_DIRECTORY is a folder
        /// name, not a registry value, and is meant to be combined with a directory path.
        /// </summary>
        internal const string REGISTRY_KEY_INSTALLATION_DIRECTORY = "InstallDir";
        internal const string SUPPORT_FILES_DIRECTORY = "supportfiles";


        /// <summary>
        /// Keys for project settings entries, not registry values, despite sitting in the registry
        /// region.
        /// </summary>
        internal const string SettingsKeyICAPProjectSettings = "ICAPProjectSettings";
        internal const string SettingsKeyIntelLinkCharts = "IntelLinkCharts";

        /// <summary>
        /// Further registry value names plus two folder names for custom project templates and
        /// background images, again meant to be joined to a base directory.
        /// </summary>
        internal const string REGISTRY_KEY_PRODUCT_NAME = "ProductName";
        internal const string REGISTRY_KEY_INSTALL_CONTEXT = "INSTALLCONTEXT";
        internal const string CUSTOM_PROJECT_TEMPLATES_DIRECTORY = "projecttemplates";
        internal const string CUSTOM_BACKGROUND_IMAGE_DIRECTORY = "backgroundimage";
        #endregion

        /// <summary>
        /// The framework's own map pane DAML id, as opposed to the esri_intel ids declared in this
        /// class.
        /// </summary>
        public const string DAMLID_MapPane = @"esri_mapping_mapPane";

        public const string IntelTasksLoadedState = "esri_intel_tasksLoadedState";

        #region DictionaryRenderer
        /// <summary>
        /// Dictionary renderer names compared by CoreService.GetDictionaryName; note Mil2525bc2 and
        /// Mil2525cb2 differ only in letter order and an underscore, and that method maps the
        /// second to the first or to Mil2525c.
        /// </summary>
        internal static class DictionaryRendererNames
        {
            internal const string Mil2525bc2 = "mil2525bc2";
            internal const string Mil2525cb2 = "mil2525c_b2";
            internal const string Mil2525c = "mil2525c";
            /// <summary>
            /// Used as a field map key, not a dictionary name: GetDictionaryName looks for a field
            /// map entry with this key to decide between mil2525c and mil2525bc2.
            /// </summary>
            internal const string LegacyStandard = "legacy_standard";
        }
        #endregion DictionaryRenderer

        #region Fonts

        /// <summary>
        /// Font family names; Arial is the fallback family NodeLabelSettings passes when building
        /// its label typeface.
        /// </summary>
        internal static class Fonts
        {
            //Fonts
            internal const string Arial = "Arial";
            internal const string SegoeUi = "Segoe UI";
        }

        #endregion

        /// <summary>
        /// Filter values for alerts and conditions; All is the catch-all choice compared as a
        /// string.
        /// </summary>
        internal static class AlertsAndConditions
        {
            internal static class FilterValues
            {
                internal const string All = "All";
            }
        }

        /// <summary>
        /// Link chart constants grouped by use: delimiters, DAML ids, layout names, link effects,
        /// label placement, states and tool names.
        /// </summary>
        internal static class LinkChart
        {
            /// <summary>
            /// The pipe separates analysis results and the comma separates copied results, so a
            /// value containing either character would be split when parsed back.
            /// </summary>
            internal const string AnalysisResultsDelimiter = "|";
            internal const string CopyResultsDelimiter = ",";
            /// <summary>
            /// Prefix ending in CIMPATH=graphml; Pro.CIMPathEquals holds the bare CIMPATH= part of
            /// it.
            /// </summary>
            internal const string GraphMLPathPrefix = @"CIMPATH=graphml";
            /// <summary>
            /// DAML ids of link chart ribbon controls, the kind of value passed to
            /// ExecuteCommandByDamlId or UnCheckToolWithDamlId.
            /// </summary>
            internal static class DamlIds
            {
                internal const string LinkChartDrawLinksToolButtonId = @"esri_intel_controls_linkChartDrawLinksTool";
                internal const string LinkChartSelectToolButtonId = @"esri_intel_controls_linkChartSelectTool";
                internal const string LinkChartZoomToolButtonId = @"esri_intel_controls_linkChartRectangleZoomButton";
                internal const string LinkChartLockNavigateToolButtonId = @"esri_intel_controls_linkChartLockNavigationButton";
                internal const string LinkChartNavigateToolButtonId = @"esri_intel_controls_linkChartNavigationButton";
                internal const string LinkChartAnalysisToolButtonId = @"esri_intel_linkChartAnalysisToolButton";
            }

            /// <summary>
            /// Layout names stored as strings; the Hierarchy entries differ only in direction.
            /// </summary>
            internal static class Layouts
            {
                internal const string Clustered = "Clustered";
                internal const string Hierarchy_TopToBottom = "Hierarchy_TopToBottom";
                internal const string Hierarchy_BottomToTop = "Hierarchy_BottomToTop";
                internal const string Hierarchy_LeftToRight = "Hierarchy_LeftToRight";
                internal const string Hierarchy_RightToLeft = "Hierarchy_RightToLeft";
                internal const string Organic = "Organic";
            }
            /// <summary>
            /// Dash style names that match the member names of the dash style GetLinkLineStyle
            /// switches on: Solid, DashDot, Dash, DashDotDot and Dot.
            /// </summary>
            internal static class LinkEffects
            {
                internal const string Dash = "Dash";
                internal const string Dot = "Dot";
                internal const string DashDot = "DashDot";
                internal const string Solid = "Solid";
                internal const string DashDotDot = "DashDotDot";
            }
            /// <summary>
            /// Label placement texts containing spaces; Parallel is the default EdgeLabelSettings
            /// assigns, so placement is compared against these exact strings.
            /// </summary>
            internal static class LinkPlacement
            {
                internal const string Parallel = "Parallel to Link";
                internal const string Perpendicular = "Perpendicular to Link";
            }
            /// <summary>
            /// Framework state ids for the link chart; conditions in DAML refer to the same
            /// strings, so they must match exactly, including case.
            /// </summary>
            internal static class States
            {
                public const string PaneState = @"esri_intel_linkChart_paneState";

                public const string IsLocked = @"esri_intel_linkchart_is_locked_state";

                public const string IsPaused = @"esri_intel_linkchart_is_paused_state";

                public const string HasSelection = @"esri_intel_linkchart_has_selection_state";

                public const string HasNodeSelection = @"esri_intel_linkchart_has_node_selection_state";

                public const string HasLinkSets = @"esri_intel_linkchart_has_link_sets_state";

                public const string HasAtLeastOneEntityTypeStateID = @"esri_intel_linkchart_hasAtLeastOneEntityTypeState";

                /// <summary>
                /// Contents-pane states use the esri_mapping prefix rather than esri_intel, unlike
                /// the other states in this group.
                /// </summary>
                internal static class TOC
                {
                    internal const string LinkChartSelectedStateID = @"esri_mapping_LinkChartSelectedState";
                    internal const string LinkChartEntitySelectedStateID = @"esri_mapping_LinkChartEntitySelectedState";
                    internal const string LinkChartRelationshipSelectedStateID = @"esri_mapping_LinkChartRelationshipSelectedState";
                }
            }

            /// <summary>
            /// Short tool names rather than DAML ids; Pan, Zoom and Select have the same values as
            /// Timeline.Tools, so a string alone does not tell which view it came from.
            /// </summary>
            internal static class Tools
            {
                internal const string Select = @"Select";
                internal const string Pan = @"Pan";
                internal const string Viewer = @"Viewer";
                internal const string DrawLink = @"DrawLink";
                internal const string Zoom = @"Zoom";
                internal const string AnalysisTool = @"AnalysisTool";
            }
        }

        /// <summary>
        /// Timeline constants; the count threshold is a plain number, the rest are ids and keys.
        /// </summary>
        internal static class Timeline
        {

            //Threshold at which the Timeline Histogram stops drawing if a record count is higher
            public const int TimelineFeatureCountThreshold = 3000;
            internal static class DamlIds
            {
                /// <summary>
                /// View id of the timeline map pane view, grouped with the ribbon button ids below.
                /// </summary>
                internal const string Viewer = @"ICAPTools_TimelineMapPaneView";
                /// <summary>
                /// Ribbon button ids; LaneLabels is the one id without the esri_intel_timeline
                /// prefix.
                /// </summary>
                internal static class RibbonButtons
                {
                    internal const string Select = @"esri_intel_timeline_selectToolButton";
                    internal const string ClearSelection = @"esri_intel_timeline_clearSelectionButton";
                    internal const string FullExtent = @"esri_intel_timeline_fullExtentButton";
                    internal const string Pan = @"esri_intel_timeline_panButton";
                    internal const string Zoom = @"esri_intel_timeline_zoomToolButton";
                    internal const string Lanes = @"esri_intel_timeline_enableLanesButton";
                    internal const string LaneLabels = @"esri_intel_labelLanesButton";
                    internal const string NextFeature = @"esri_intel_timeline_nextFeatureButton";
                    internal const string PreviousFeature = @"esri_intel_timeline_previousFeatureButton";
                    internal const string Export = @"esri_intel_timeline_exportTimelineButton";
                    internal const string AddLayer = @"esri_intel_timeline_addLayerButton";
                }
            }

            /// <summary>
            /// Pane state id for the timeline, parallel to LinkChart.States.PaneState.
            /// </summary>
            internal static class States
            {
                public const string PaneState = @"esri_intel_timeline_paneState";
            }
            internal static class Tools
            {
                internal const string Pan = @"Pan";
                internal const string Zoom = @"Zoom";
                internal const string Select = @"Select";
            }
            /// <summary>
            /// Keys stored on the timeline view: Uri is current, TimelineProperties is kept only
            /// for reading the older form of stored properties.
            /// </summary>
            internal static class ViewState
            {
                public const string Uri = @"TimelineUriKey";

                [System.Obsolete("As of 2.7 this is used to convert from legacy implementation to CIM.")]
                internal const string TimelineProperties = @"TimelineProperties";
            }
        }

        /// <summary>
        /// States about map contents, such as having at least one feature layer or standalone
        /// table.
        /// </summary>
        internal static class States
        {
            internal const string HasAtLeastOneFeatureLayerStateID = @"esri_intel_mapping_hasAtLeastOneFeatureLayerState";
            internal const string HasAtLeastOneStandaloneTableStateID = @"esri_intel_mapping_hasAtLeastOneStandaloneTableState";
            internal static class TOC
            {
                internal const string SingleTOCItemSelectedStateID = @"esri_mapping_singleTOCItemSelectedState";
            }
        }

        /// <summary>
        /// Module ids, with the Obsolete group holding the older ICAP module names.
        /// </summary>
        internal static class ModuleIds
        {
            internal static class Intelligence
            {
                internal const string Configuration = "esri_intel_configuration_module";
                internal const string LinkChart = "esri_intel_module";
                internal const string Timeline = "esri_intel_timeline_module";
                internal const string AlertsAndConditions = "esri_intel_alertsAndConditions_module";
                internal static class Obsolete
                {
                    internal const string ICAPConfiguration = "ICAPConfiguration_Module";
                    internal const string ICAPTools = "ICAPTools_Module";
                }
            }
        }
        /// <summary>
        /// CIMPATH= prefix on its own, for building or matching CIM path strings.
        /// </summary>
        internal static class Pro
        {
            internal const string CIMPathEquals = "CIMPATH=";
        }
    }

    /// <summary>
    /// Flag strings that mark a link as created by the link chart or mark a delete as coming from a
    /// map member or from the link chart.
    /// </summary>
    internal class FlagConstants
    {
        public const string FlagIsLinkChartCreatedLink = "IS_LINK_CHART_CREATED_LINK";
        public const string FlagIsMapMemberDeleteSource = "IS_MAP_MEMBER_DELETE_SOURCE";
        public const string FlagIsLinkChartDeleteSource = "IS_LINK_CHART_DELETE_SOURCE";
    }
}
