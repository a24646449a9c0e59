namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// Format and constant strings
  /// </summary>
  internal static class ReportConstants
  {
    /// <summary>
    /// Ends with a hyphen so that text appended after it stays separate from the prefix itself.
    /// </summary>
    internal const string SectionOverlayElementPrefix = "B87AAA1453E248EDAFE0469C585C76E0-";

    internal const string ModuleID = @"esri_reports_module";

    /// <summary>
    /// Holds the same text as Report, but that one is tied to folder naming while this one is the
    /// type name.
    /// </summary>
    internal const string ReportType = @"Report";
    /// <summary>
    /// Must stay the untranslated English word so code can compare against it regardless of the UI
    /// language.
    /// </summary>
    internal const string Report = "Report"; // in this assembly, the FOLDERS are translated.. 
    // need to have another way to be able to refer back to English non-translated text string as Report
    // (from "Report" above which is translated < FOLDERS_ReportFolderName >)
    // Important: this string is not translated (it is the name as it appears in Package Manager so it cannot be localized)

    // Lots of moving parts are connected back to the string representation "cim_report" - for example the OLE DB naming convention
    internal const string ReportTypeID = @"cim_report";

    // context menu id for the project item container
    internal const string ReportProjectItemContextMenuID = "esri_layouts_report_projectItemMenu"; // right click report on catalog browser > opens design surface + report

    // ids for reporting sytem dockpanes
    internal const string ReportPaneID = "esri_reports_reportPane"; // right click report on catalog browser > opens design surface + report
    internal const string ReportTemplatePaneID = "esri_reportTemplates_reportTemplatePane"; // right menu on "wizard" dock pane - browsing templates
    internal const string ReportTOCViewsCategoryID = "esri_reports_tocViews";
    internal const string ReportContextMenuID = "esri_reports_reportsContextMenu"; // context menu on the reports view
    internal const string ReportWizardDockPane = "esri_reports_reportsWizardDockPane"; // the new wizard based UI

    /// <summary>
    /// Names the tab group that depends on which report section is selected.
    /// </summary>
    internal const string SelectedSectionTabGroup = "esri_reports_selectedSectionTabGroup";

    // (report) state ids
    internal const string ReportSourceConnectedStateId = "esri_report_reportSourceConnectedStateId";   // true when report source is connected (set on mapview - Initialized event)
    /// <summary>
    /// Set alongside one of the section specific keys below; GetActiveSectionStateId picks which
    /// one.
    /// </summary>
    internal const string ReportSectionActiveStateId = "esri_report_reportSectionActiveStateId"; // true when a section of the report is active
    internal const string ActiveSectionReportHeaderStateId = "esri_report_reportHeaderActiveStateId"; // section specific state 
    internal const string ActiveSectionReportFooterStateId = "esri_report_reportFooterActiveStateId"; // section specific state 
    internal const string ActiveSectionPageHeaderStateId = "esri_report_pageHeaderActiveStateId"; // section specific state 
    internal const string ActiveSectionPageFooterStateId = "esri_report_pageFooterActiveStateId"; // section specific state 
    internal const string ActiveSectionGroupHeaderStateId = "esri_report_groupHeaderActiveStateId"; // section specific state 
    internal const string ActiveSectionGroupFooterStateId = "esri_report_groupFooterActiveStateId"; // section specific state 
    internal const string ActiveSectionDetailsStateId = "esri_report_detailsActiveStateId"; // section specific state 
    internal const string ActiveSectionRelatedReportStateId = "esri_report_relatedReportActiveStateId"; // section specific state 
    internal const string ActiveSectionLayoutPageStateId = "esri_report_layoutPageActiveStateId"; // section specific state 
    internal const string MapFrameActivatedStateID = "esri_report_mapFrameActivated"; // true when a map frame is activated
    internal const string MapFrameSupportedStateId = "esri_report_mapFrameSupportedStateId"; // true when tie fields are supplied
    /// <summary>
    /// Property names are matched by string, so renaming the matching member breaks setting section
    /// height.
    /// </summary>
    internal const string HeightProperty = "Height"; // used for setting report section height
    internal const string ColumnSpaceProperty = "ColumnSpace";

    // property sheets ids for reports
    internal const string ReportDocPropertySheetID = "esri_reports_docPropertySheet";      // property sheet for report within Catalog Browser
    internal const string ReportPropertySheetID = "esri_reports_propertySheet";    // property sheet for report (General, Source, Page setup, Group/Sort tabs)
    internal const string ReportGeneralPageID = "esri_reports_reportGeneralPage";
    internal const string ReportSourcePageID = "esri_reports_reportSourcePage";
    internal const string ReportPageSetupPageID = "esri_reports_reportPageSetupPage";
    internal const string ReportGroupSortPageID = "esri_reports_reportGroupSortPage";

    // property sheets ids for report relates
    internal const string ReportRelatePropertySheetID = "esri_reports_relatePropertySheet";

    // Report properties tabs
    internal const string ReportExpressionsPageID = "esri_reports_reportExpressionsPage";

    // tool ids
    internal const string NewRectangleParagraphToolID = "esri_reports_newRectangleParagraphTool";   // text tool
    internal const string NewReportChartFrameToolID = "esri_reports_newReportChartFrameTool";     // chart tool

    // Clipboard
    internal const string ReportElementClipboardFormat = "ArcGIS Report Element";
    /// <summary>
    /// The same value is used whenever a new field or statistic element is created, so it only
    /// stays distinct while no real field shares that name.
    /// </summary>
    internal const string NewFieldOrStatElementTempName = "37A3D19A-276F-4F66-B3EF-68939818EB3D"; // this will be deleted as soon as a new name is selected - non translatable in case it
                                                                                                  // makes it all the way to the user (a very bad outcome!)

    // Context menu IDs - the contextMenu definition is sprinkled throughout the esri_reports.daml file
    internal const string ReportElementContextMenuID = "esri_reports_elementContextMenu"; // block, graphic or table elements
    internal const string ReportTextElementContextMenuID = "esri_reports_textElementContextMenu"; // inline text elements - set text, properties etc.
    internal const string ReportMapFrameStaticContextMenuID = "esri_report_mapFrameStaticContextMenu"; // report map frame
    internal const string ReportMapFrameDynamicContextMenuID = "esri_report_mapFrameDynamicContextMenu"; // report map frame
    internal const string ReportChartFrameContextMenuID = "esri_reports_chartFrameContextMenu"; // report chart frame

    // templates - English / not translated as these are file names and therefore not translatable
    internal const string ReportCustomTemplateFile = "untitled.rptt";
    internal const string ReportCustomTemplateRelatedFile = "related-untitled.rptt";

    // get the constant for the matching section type
    public static string GetActiveSectionStateId(ArcGIS.Desktop.Reports.ReportSectionElement reportSection)
    {
      // Matches the exact runtime type only, so a subclass of any listed section type falls
      // through to the empty result rather than its base type's key.
      var t = reportSection.GetType();
      if (t == typeof(ArcGIS.Desktop.Reports.ReportHeader))
        return ReportConstants.ActiveSectionReportHeaderStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportFooter))
        return ReportConstants.ActiveSectionReportFooterStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportPageHeader))
        return ReportConstants.ActiveSectionPageHeaderStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportPageFooter))
        return ReportConstants.ActiveSectionPageFooterStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportGroupHeader))
        return ReportConstants.ActiveSectionGroupHeaderStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportGroupFooter))
        return ReportConstants.ActiveSectionGroupFooterStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportDetails))
        return ReportConstants.ActiveSectionDetailsStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportRelateSection))
        return ReportConstants.ActiveSectionRelatedReportStateId;
      if (t == typeof(ArcGIS.Desktop.Reports.ReportLayoutPageSection))
        return ReportConstants.ActiveSectionLayoutPageStateId;
      // Unknown section types yield an empty string rather than null, so callers get a non-null
      // value they must check for emptiness before using it as a state key.
      return string.Empty;
    }
  }
}
