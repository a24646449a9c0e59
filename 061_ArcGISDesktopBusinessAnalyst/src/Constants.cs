/*
 * String constants: module and dock pane IDs at the top, then nested static classes grouping
 * benchmark report and suitability IDs, geoprocessing tool paths and event names, report player
 * IDs and portal queries, summary text markers, and web app site query, table, field and JSON
 * names. Each is a const literal fixed at compile time, reached as Constants.Group.Name.
 */
namespace ArcGIS.Desktop.BusinessAnalyst
{
  internal static class Constants
  {
    /// <summary>
    /// This module's ID; the next four name the core module and the core project, project history
    /// and mapping symbology panes.
    /// </summary>
    public const string BusinessAnalystModuleID = "esri_businessAnalyst_Module";
    public const string CoreModuleID = "esri_core_module";
    public const string CoreProjectDockPaneID = "esri_core_projectDockPane";
    public const string CoreProjectHistoryDockPaneID = "esri_core_projectHistoryDockPane";
    public const string MappingSymbologyDockPaneID = "esri_mapping_symbologyDockPane";

    /// <summary>
    /// Benchmark comparisons IDs: one for a layer-selected state and one for a layer template.
    /// </summary>
    internal static class BenchmarkReport
    {
      public const string LayerSelectedStateId = "esri_businessAnalyst_benchmarkReportLayerSelectedState";
      public const string LayerTemplateId = "BenchmarkComparisonsLayer";
    }

    // GP tools
    internal static class GPToolPaths
    {
      /// <summary>
      /// Each tool path is a toolbox alias, a dot, then the tool name; most entries use the ba
      /// alias.
      /// </summary>
      public const string AddFieldBasedSuitabilityCriteria = "ba.AddFieldBasedSuitabilityCriteria";
      public const string AddPointLayerBasedSuitabilityCriteria = "ba.AddPointLayerBasedSuitabilityCriteria";
      public const string AddVariableBasedSuitabilityCriteria = "ba.AddVariableBasedSuitabilityCriteria";
      public const string CalculateSuitabilityScore = "ba.CalculateSuitabilityScore";
      /// <summary>
      /// The only entry under the td alias.
      /// </summary>
      public const string CreateTerritorySolution = "td.CreateTerritorySolution";
      public const string MakeSuitabilityAnalysisLayer = "ba.MakeSuitabilityAnalysisLayer";
      public const string SetTargetSite = "ba.SetTargetSite";
      public const string ColorCodedLayer = "ba.ColorCodedLayer";
      public const string GeneratePointsFromBusinessListings = "ba.GeneratePointsFromBusinessListings";
      public const string GenerateDriveTimeTradeArea = "ba.GenerateDriveTimeTradeArea";
      public const string SummaryReports = "ba.SummaryReports";
      public const string GenerateCustomerProfile = "ba.GenerateCustomerProfile";
      /// <summary>
      /// The constant name includes Segmentation but its value, ba.GenerateMarketAreaProfile, does
      /// not; callers get the value.
      /// </summary>
      public const string GenerateMarketAreaSegmentationProfile = "ba.GenerateMarketAreaProfile";
      public const string GenerateTradeAreaRings = "ba.GenerateTradeAreaRings";
      public const string EnrichLayer = "ba.EnrichLayer";

      public const string HuffModel = "ba.HuffModel";
      public const string GenerateTargetLayer = "ba.GenerateTargetLayer";
      public const string GenerateTargetPenetrationLayer = "ba.GenerateTargetPenetrationLayer";
      public const string GenerateTargetGroupLayer = "ba.GenerateTargetGroupLayer";
      public const string AnalyzeMarketAreaGap = "ba.AnalyzeMarketAreaGap";
      public const string AnalyzeMarketPotential = "ba.AnalyzeMarketPotential";
    
      // Huff model calibration
      public const string HuffModelCalibration = "ba.HuffModelCalibration";

      // Segmentation tools
      public const string GenerateSDCXIndex = "ba.GenerateSDCXIndex";
      public const string GenerateSegmentationProfileReport = "ba.GenerateSegmentationProfileReport";
      public const string GenerateSurveyReportForTargets = "ba.GenerateSurveyReportForTargets";

      // generate geographies
      public const string GenerateStandardGeographyTradeAreas = "ba.StandardGeographyTA";
      public const string GenerateGeographiesFromOverlay = "ba.GenerateGeographiesFromOverlay";
      public const string GenerateGridsAndHexagons = "ba.GenerateGridsAndHexagons";

      // core management & analysis tools
      public const string PairwiseDissolve = "analysis.PairwiseDissolve";
      /// <summary>
      /// Like PairwiseDissolve above, a core tool outside the ba toolbox, here under the management
      /// alias.
      /// </summary>
      public const string Delete = "management.Delete";
    }

    /// <summary>
    /// Tool event names covering validation, messages, progress text and position, and execution
    /// start and end.
    /// </summary>
    internal static class GPToolEvent
    {
      public const string OnValidate = "OnValidate";
      public const string OnMessage = "OnMessage";
      public const string OnProgressMessage = "OnProgressMessage";
      public const string OnProgressPos = "OnProgressPos";
      public const string OnBeginExecute = "OnBeginExecute";
      public const string OnEndExecute = "OnEndExecute";
    }

    /// <summary>
    /// Report player tool and pane IDs, a cursor path, a template ID and portal queries.
    /// </summary>
    internal static class ReportPlayer
    {
      public const string ReportPlayerMapToolID = "esri_businessAnalyst_reportPlayer_tool_ReportPlayerMapTool";
      public const string DockPaneID = "esriBusinessAnalyst_ReportPlayer_ReportPlayerDockPane";
      /// <summary>
      /// WPF resource path form: assembly name, then ;component, then the file path inside that
      /// assembly.
      /// </summary>
      public const string InfographicCursorPath = "/ArcGIS.Desktop.Resources;component/Cursors/Infographic.cur";
      public const string GenericTemplateId = "generic-template-id";
      /// <summary>
      /// Portal search syntax: typekeywords:(x) matches items carrying type keyword x, and type:(x)
      /// matches items of item type x.
      /// </summary>
      public const string QueryStringForSharedReportTemplates = "typekeywords:(esriWebInfographicReport)";
      public const string LegacyQueryStringForCommonReportTemplates = "typekeywords:(esriReportPlayerStandardInfographic)";
      public const string QueryStringForCommonReportTemplates = "typekeywords:(esriWebStandardInfographicReport)";
      public const string QueryStringForFavoriteReportTemplates = "type:(Web Mapping Application) typekeywords:(esriFavoriteReportTemplates)";
    }

    /// <summary>
    /// Site suitability IDs: two states, two dock panes and three layer templates.
    /// </summary>
    internal static class Suitability
    {
      public const string SuitabilityLayerSelectedStateId = "esri_businessAnalyst_suitabilityLayerSelectedState";
      public const string SuitabilityDockPaneStateId = "esri_businessAnalyst_suitabilityDockPaneState";
      public const string LayerTemplateId = "SiteSuitabilityLayer";
      public const string SubLayerTemplateId = "SuitabilityAnalysisSubLayer";
      public const string TargetSiteSubLayerTemplateId = "SuitabilityAnalysisTargetSiteSubLayer";
      public const string DockPaneId = "esri_businessAnalyst_siteSuitability_SiteSuitabilityDockPane";
      public const string SuitabilityAnalysisDockPaneId = "esri_businessAnalyst_siteSuitability_SuitabilityAnalysisDockPane";
    }

    /// <summary>
    /// Marker strings for target marketing summary text; each value includes its angle brackets.
    /// </summary>
    internal static class TargetMarketingSummary
    {
      public const string NewLine = "<NewLine>";
      public const string Bold = "<Bold>";
      public const string Expander = "<Expander>";
      /// <summary>
      /// Because each marker keeps its closing bracket, the Expander marker is not a substring of
      /// the ExpanderNewLine marker, so a substring search tells them apart.
      /// </summary>
      public const string ExpanderNewLine = "<ExpanderNewLine>";
      public const string Space = "<Space>";
    }

    /// <summary>
    /// Portal queries, a REST search path and format, a tag, table and field names, and JSON keys.
    /// </summary>
    internal static class WebAppSites
    {
      public const string QueryStringForBAProjectsPreferences = "typekeywords:BAProjectsPreferences";
      public const string QueryStringForBAStoragePreferences = "typekeywords:BAStoragePreferences";
      /// <summary>
      /// No leading slash and one trailing slash, so a base address without a trailing slash would
      /// run into it.
      /// </summary>
      public const string QuerySearchPath = "sharing/rest/search/";
      /// <summary>
      /// Starts with an ampersand, so it extends a query that already has a parameter; it asks for
      /// JSON sorted by the created field.
      /// </summary>
      public const string QuerySearchFormat = "&f=json&sortField=created";
      public const string BAProjectTag = "BAProject";
      public const string SymbolFieldName = "Symbol";
      /// <summary>
      /// The literal word Null in angle brackets, a non-empty string and not a null reference.
      /// </summary>
      public const string NullSymbolValue = "<Null>";
      public const string AttachmentsTableName = "Attachments";
      public const string NotesTableName = "Notes";
      public const string FeatureStorageKeyword = "FeatureStorage";
      public const string ObjectIdFieldName = "OBJECTID";
      public const string FeaturesSection = "features";
      public const string AttributesSection = "attributes";
    }
  } // internal static class Constants
} // namespace ArcGIS.Desktop.BusinessAnalyst
