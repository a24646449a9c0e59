namespace ArcGIS.Desktop.Internal.Reports.LocalResources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReportRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Layouts.Reports.LocalResources.ReportRes", typeof(ReportRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo resourceCulture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceText = ResourceManager.GetString(key, resourceCulture);
            for (int index = 0; index < tokens.Length; index += 2)
            {
                resourceText = resourceText.Replace(tokens[index], tokens[index + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resourceText = System.Text.RegularExpressions.Regex.Replace(
                        resourceText, @"\bArcGIS Pro\b",
                        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }

            return resourceText;
        }
        
        public static string AlternateBackgroundColorCheckBoxLabel {
            get {
                return GetResourceString("AlternateBackgroundColorCheckBoxLabel");
            }
        }
        
        public static string BackgroundColorLabel {
            get {
                return GetResourceString("BackgroundColorLabel");
            }
        }
        
        public static string BackgroundTransparencyTooltipHeader {
            get {
                return GetResourceString("BackgroundTransparencyTooltipHeader");
            }
        }
        
        public static string BackgroundTransparencyTooltip {
            get {
                return GetResourceString("BackgroundTransparencyTooltip");
            }
        }
        
        public static string CategoryDetails {
            get {
                return GetResourceString("CategoryDetails");
            }
        }
        
        public static string CategoryGroupFooter {
            get {
                return GetResourceString("CategoryGroupFooter");
            }
        }
        
        public static string CategoryGroupHeader {
            get {
                return GetResourceString("CategoryGroupHeader");
            }
        }
        
        public static string CategoryPageFooter {
            get {
                return GetResourceString("CategoryPageFooter");
            }
        }
        
        public static string CategoryPageHeader {
            get {
                return GetResourceString("CategoryPageHeader");
            }
        }
        
        public static string CategoryReport {
            get {
                return GetResourceString("CategoryReport");
            }
        }
        
        public static string CategoryReportFooter {
            get {
                return GetResourceString("CategoryReportFooter");
            }
        }
        
        public static string CategoryReportHeader {
            get {
                return GetResourceString("CategoryReportHeader");
            }
        }
        
        public static string CopyingReport {
            get {
                return GetResourceString("CopyingReport");
            }
        }
        
        public static string CopyingReportErrorFMT {
            get {
                return GetResourceString("CopyingReportErrorFMT");
            }
        }
        
        public static string CreatingReport {
            get {
                return GetResourceString("CreatingReport");
            }
        }
        
        public static string DataGridDisplayColumn {
            get {
                return GetResourceString("DataGridDisplayColumn");
            }
        }
        
        public static string DataGridFieldColumn {
            get {
                return GetResourceString("DataGridFieldColumn");
            }
        }
        
        public static string DataReports {
            get {
                return GetResourceString("DataReports");
            }
        }
        
        public static string ExcludeFooterLabel {
            get {
                return GetResourceString("ExcludeFooterLabel");
            }
        }
        
        public static string ExcludeHeaderLabel {
            get {
                return GetResourceString("ExcludeHeaderLabel");
            }
        }
        
        public static string ExcludePageNumberLabel {
            get {
                return GetResourceString("ExcludePageNumberLabel");
            }
        }
        
        public static string ExportProgressAddingFmt {
            get {
                return GetResourceString("ExportProgressAddingFmt");
            }
        }
        
        public static string ExportProgressDeletingFmt {
            get {
                return GetResourceString("ExportProgressDeletingFmt");
            }
        }
        
        public static string ExportProgressExportingFmt {
            get {
                return GetResourceString("ExportProgressExportingFmt");
            }
        }
        
        public static string ExportProgressFmt {
            get {
                return GetResourceString("ExportProgressFmt");
            }
        }
        
        public static string FormatNameFmt {
            get {
                return GetResourceString("FormatNameFmt");
            }
        }
        
        public static string GeneralNewPage {
            get {
                return GetResourceString("GeneralNewPage");
            }
        }
        
        public static string GeneralRepeatPage {
            get {
                return GetResourceString("GeneralRepeatPage");
            }
        }
        
        public static string HeightTooltip {
            get {
                return GetResourceString("HeightTooltip");
            }
        }
        
        public static string HeightTooltipHeader {
            get {
                return GetResourceString("HeightTooltipHeader");
            }
        }
        
        public static string InvalidHeight {
            get {
                return GetResourceString("InvalidHeight");
            }
        }
        
        public static string LockUnLockHeight {
            get {
                return GetResourceString("LockUnLockHeight");
            }
        }
        
        public static string MapMemberReportNameFMT {
            get {
                return GetResourceString("MapMemberReportNameFMT");
            }
        }
        
        public static string NoElementSelected {
            get {
                return GetResourceString("NoElementSelected");
            }
        }
        
        public static string OperationRenameReport {
            get {
                return GetResourceString("OperationRenameReport");
            }
        }
        
        public static string OperationsCategoryReport {
            get {
                return GetResourceString("OperationsCategoryReport");
            }
        }
        
        public static string OperationSetElementBackgroundColor {
            get {
                return GetResourceString("OperationSetElementBackgroundColor");
            }
        }
        
        public static string PrintError {
            get {
                return GetResourceString("PrintError");
            }
        }
        
        public static string PrintProgress {
            get {
                return GetResourceString("PrintProgress");
            }
        }
        
        public static string PrintCancel {
            get {
                return GetResourceString("PrintCancel");
            }
        }
        
        public static string ExportProgress {
            get {
                return GetResourceString("ExportProgress");
            }
        }
        
        public static string ExportCancel {
            get {
                return GetResourceString("ExportCancel");
            }
        }
        
        public static string RemoveReportErrorFMT {
            get {
                return GetResourceString("RemoveReportErrorFMT");
            }
        }
        
        public static string RemovingReport {
            get {
                return GetResourceString("RemovingReport");
            }
        }
        
        public static string RenameErrorDuplicateName {
            get {
                return GetResourceString("RenameErrorDuplicateName");
            }
        }
        
        public static string RenameReportErrorFMT {
            get {
                return GetResourceString("RenameReportErrorFMT");
            }
        }
        
        public static string RenamingReport {
            get {
                return GetResourceString("RenamingReport");
            }
        }
        
        public static string Report {
            get {
                return GetResourceString("Report");
            }
        }
        
        public static string ReportDataAllRows {
            get {
                return GetResourceString("ReportDataAllRows");
            }
        }
        
        public static string ReportDataQueryRows {
            get {
                return GetResourceString("ReportDataQueryRows");
            }
        }
        
        public static string ReportDetails {
            get {
                return GetResourceString("ReportDetails");
            }
        }
        
        public static string ReportFooter {
            get {
                return GetResourceString("ReportFooter");
            }
        }
        
        public static string ReportGroupFooter {
            get {
                return GetResourceString("ReportGroupFooter");
            }
        }
        
        public static string ReportGroupHeader {
            get {
                return GetResourceString("ReportGroupHeader");
            }
        }
        
        public static string ReportHeader {
            get {
                return GetResourceString("ReportHeader");
            }
        }
        
        public static string ReportPageFooter {
            get {
                return GetResourceString("ReportPageFooter");
            }
        }
        
        public static string ReportPageHeader {
            get {
                return GetResourceString("ReportPageHeader");
            }
        }
        
        public static string ReportSection {
            get {
                return GetResourceString("ReportSection");
            }
        }
        
        public static string SizeHeightLabel {
            get {
                return GetResourceString("SizeHeightLabel");
            }
        }
        
        public static string SizeShowSectionLabel {
            get {
                return GetResourceString("SizeShowSectionLabel");
            }
        }
        
        public static string OperationSetGeneralGroupHeader {
            get {
                return GetResourceString("OperationSetGeneralGroupHeader");
            }
        }
        
        public static string OperationUpdateExcludedPages {
            get {
                return GetResourceString("OperationUpdateExcludedPages");
            }
        }
        
        public static string OperationHideElement {
            get {
                return GetResourceString("OperationHideElement");
            }
        }
        
        public static string OperationShowElement {
            get {
                return GetResourceString("OperationShowElement");
            }
        }
        
        public static string OperationChangeHeight {
            get {
                return GetResourceString("OperationChangeHeight");
            }
        }
        
        public static string BackgroundColorTooltip {
            get {
                return GetResourceString("BackgroundColorTooltip");
            }
        }
        
        public static string BackgroundColorTooltipHeader {
            get {
                return GetResourceString("BackgroundColorTooltipHeader");
            }
        }
        
        public static string ExcludePageNumbersTooltip {
            get {
                return GetResourceString("ExcludePageNumbersTooltip");
            }
        }
        
        public static string ExcludePageNumbersTooltipHeader {
            get {
                return GetResourceString("ExcludePageNumbersTooltipHeader");
            }
        }
        
        public static string ExcludeSectionPagesTooltip {
            get {
                return GetResourceString("ExcludeSectionPagesTooltip");
            }
        }
        
        public static string ExcludeSectionPagesTooltipHeader {
            get {
                return GetResourceString("ExcludeSectionPagesTooltipHeader");
            }
        }
        
        public static string NewPageTooltip {
            get {
                return GetResourceString("NewPageTooltip");
            }
        }
        
        public static string NewPageTooltipHeader {
            get {
                return GetResourceString("NewPageTooltipHeader");
            }
        }
        
        public static string RepeatPageTooltip {
            get {
                return GetResourceString("RepeatPageTooltip");
            }
        }
        
        public static string RepeatPageTooltipHeader {
            get {
                return GetResourceString("RepeatPageTooltipHeader");
            }
        }
        
        public static string ShowSectionTooltip {
            get {
                return GetResourceString("ShowSectionTooltip");
            }
        }
        
        public static string ShowSectionTooltipHeader {
            get {
                return GetResourceString("ShowSectionTooltipHeader");
            }
        }
        
        public static string ReportTextDialogCreateStatisticCaption {
            get {
                return GetResourceString("ReportTextDialogCreateStatisticCaption");
            }
        }
        
        public static string ReportTextDialogCreateStatisticTitle {
            get {
                return GetResourceString("ReportTextDialogCreateStatisticTitle");
            }
        }
        
        public static string ReportTextDialogCreateValueCaption {
            get {
                return GetResourceString("ReportTextDialogCreateValueCaption");
            }
        }
        
        public static string ReportTextDialogCreateValueTitle {
            get {
                return GetResourceString("ReportTextDialogCreateValueTitle");
            }
        }
        
        public static string ReportTextDialogUpdateStatisticCaption {
            get {
                return GetResourceString("ReportTextDialogUpdateStatisticCaption");
            }
        }
        
        public static string ReportTextDialogUpdateStatisticTitle {
            get {
                return GetResourceString("ReportTextDialogUpdateStatisticTitle");
            }
        }
        
        public static string ReportTextDialogUpdateValueCaption {
            get {
                return GetResourceString("ReportTextDialogUpdateValueCaption");
            }
        }
        
        public static string ReportTextDialogUpdateValueTitle {
            get {
                return GetResourceString("ReportTextDialogUpdateValueTitle");
            }
        }
        
        public static string ReportTextNumberFormat {
            get {
                return GetResourceString("ReportTextNumberFormat");
            }
        }
        
        public static string ReportTextNumberFormatPreview {
            get {
                return GetResourceString("ReportTextNumberFormatPreview");
            }
        }
        
        public static string ReportTextCurrentPageTypeCaption {
            get {
                return GetResourceString("ReportTextCurrentPageTypeCaption");
            }
        }
        
        public static string ReportTextCurrentPageTypeTip {
            get {
                return GetResourceString("ReportTextCurrentPageTypeTip");
            }
        }
        
        public static string ReportTextDialogCreatePageCaption {
            get {
                return GetResourceString("ReportTextDialogCreatePageCaption");
            }
        }
        
        public static string ReportTextDialogCreatePageTitle {
            get {
                return GetResourceString("ReportTextDialogCreatePageTitle");
            }
        }
        
        public static string ReportTextDialogUpdatePageCaption {
            get {
                return GetResourceString("ReportTextDialogUpdatePageCaption");
            }
        }
        
        public static string ReportTextDialogUpdatePageTitle {
            get {
                return GetResourceString("ReportTextDialogUpdatePageTitle");
            }
        }
        
        public static string ReportTextPageTypesTip {
            get {
                return GetResourceString("ReportTextPageTypesTip");
            }
        }
        
        public static string ReportTextTotalPagesTypeCaption {
            get {
                return GetResourceString("ReportTextTotalPagesTypeCaption");
            }
        }
        
        public static string ReportTextTotalPagesTypeTip {
            get {
                return GetResourceString("ReportTextTotalPagesTypeTip");
            }
        }
        
        public static string WizardDataSourceLabel {
            get {
                return GetResourceString("WizardDataSourceLabel");
            }
        }
        
        public static string WizardReportCaseSensitive {
            get {
                return GetResourceString("WizardReportCaseSensitive");
            }
        }
        
        public static string WizardReportClearButton {
            get {
                return GetResourceString("WizardReportClearButton");
            }
        }
        
        public static string WizardReportExpressionLabel {
            get {
                return GetResourceString("WizardReportExpressionLabel");
            }
        }
        
        public static string WizardReportFieldColumnHeader {
            get {
                return GetResourceString("WizardReportFieldColumnHeader");
            }
        }
        
        public static string WizardReportFieldsLabel {
            get {
                return GetResourceString("WizardReportFieldsLabel");
            }
        }
        
        public static string WizardReportGroupingColumnHeader {
            get {
                return GetResourceString("WizardReportGroupingColumnHeader");
            }
        }
        
        public static string WizardReportNameLabel {
            get {
                return GetResourceString("WizardReportNameLabel");
            }
        }
        
        public static string WizardReportRowsLabel {
            get {
                return GetResourceString("WizardReportRowsLabel");
            }
        }
        
        public static string WizardReportSortAscending {
            get {
                return GetResourceString("WizardReportSortAscending");
            }
        }
        
        public static string WizardReportSortColumnHeader {
            get {
                return GetResourceString("WizardReportSortColumnHeader");
            }
        }
        
        public static string WizardReportSortDescending {
            get {
                return GetResourceString("WizardReportSortDescending");
            }
        }
        
        public static string WizardReportSortingColumnHeader {
            get {
                return GetResourceString("WizardReportSortingColumnHeader");
            }
        }
        
        public static string WizardReportAddItem {
            get {
                return GetResourceString("WizardReportAddItem");
            }
        }
        
        public static string WizardReportStatsExpander {
            get {
                return GetResourceString("WizardReportStatsExpander");
            }
        }
        
        public static string WizardReportDisplayLabel {
            get {
                return GetResourceString("WizardReportDisplayLabel");
            }
        }
        
        public static string WizardReportPageSetupLabel {
            get {
                return GetResourceString("WizardReportPageSetupLabel");
            }
        }
        
        public static string WizardReportStyleLabel {
            get {
                return GetResourceString("WizardReportStyleLabel");
            }
        }
        
        public static string WizardReportTemplateLabel {
            get {
                return GetResourceString("WizardReportTemplateLabel");
            }
        }
        
        public static string WizardReportDataPageDescription {
            get {
                return GetResourceString("WizardReportDataPageDescription");
            }
        }
        
        public static string WizardReportDataPageTitle {
            get {
                return GetResourceString("WizardReportDataPageTitle");
            }
        }
        
        public static string WizardReportDesignPageDescription {
            get {
                return GetResourceString("WizardReportDesignPageDescription");
            }
        }
        
        public static string WizardReportDesignPageTitle {
            get {
                return GetResourceString("WizardReportDesignPageTitle");
            }
        }
        
        public static string WizardReportOrganizePageDescription {
            get {
                return GetResourceString("WizardReportOrganizePageDescription");
            }
        }
        
        public static string WizardReportOrganizePageTitle {
            get {
                return GetResourceString("WizardReportOrganizePageTitle");
            }
        }
        
        public static string WizardReportSupplementalPageDescription {
            get {
                return GetResourceString("WizardReportSupplementalPageDescription");
            }
        }
        
        public static string WizardReportSupplementalPageTitle {
            get {
                return GetResourceString("WizardReportSupplementalPageTitle");
            }
        }
        
        public static string WizardReportDuplicateFieldErrorFmt {
            get {
                return GetResourceString("WizardReportDuplicateFieldErrorFmt");
            }
        }
        
        public static string WizardReportStatColumnHeader {
            get {
                return GetResourceString("WizardReportStatColumnHeader");
            }
        }
        
        public static string ReportGroupFieldDialogCaption {
            get {
                return GetResourceString("ReportGroupFieldDialogCaption");
            }
        }
        
        public static string ReportGroupFieldDialogNoFieldsCaption {
            get {
                return GetResourceString("ReportGroupFieldDialogNoFieldsCaption");
            }
        }
        
        public static string ReportGroupFieldDialogTitle {
            get {
                return GetResourceString("ReportGroupFieldDialogTitle");
            }
        }
        
        public static string ReportGroupFieldDialogSortLabel {
            get {
                return GetResourceString("ReportGroupFieldDialogSortLabel");
            }
        }
        
        public static string AddGroupError {
            get {
                return GetResourceString("AddGroupError");
            }
        }
        
        public static string AddGroupReportOperationNameFmt {
            get {
                return GetResourceString("AddGroupReportOperationNameFmt");
            }
        }
        
        public static string RemoveGroupError {
            get {
                return GetResourceString("RemoveGroupError");
            }
        }
        
        public static string RemoveGroupReportOperationNameFmt {
            get {
                return GetResourceString("RemoveGroupReportOperationNameFmt");
            }
        }
        
        public static string ReportRemoveGroupOperationNameFmt {
            get {
                return GetResourceString("ReportRemoveGroupOperationNameFmt");
            }
        }
        
        public static string CurrentOfTotalFmt {
            get {
                return GetResourceString("CurrentOfTotalFmt");
            }
        }
        
        public static string CurrentOfTotalLabel {
            get {
                return GetResourceString("CurrentOfTotalLabel");
            }
        }
        
        public static string CurrentOfTotalTooltip {
            get {
                return GetResourceString("CurrentOfTotalTooltip");
            }
        }
        
        public static string CurrentPageLabel {
            get {
                return GetResourceString("CurrentPageLabel");
            }
        }
        
        public static string CurrentPageTooltip {
            get {
                return GetResourceString("CurrentPageTooltip");
            }
        }
        
        public static string DateExportedTooltip {
            get {
                return GetResourceString("DateExportedTooltip");
            }
        }
        
        public static string DatePrintedTooltip {
            get {
                return GetResourceString("DatePrintedTooltip");
            }
        }
        
        public static string PageNumberGroup {
            get {
                return GetResourceString("PageNumberGroup");
            }
        }
        
        public static string PageLabel {
            get {
                return GetResourceString("PageLabel");
            }
        }
        
        public static string ReportMetadata {
            get {
                return GetResourceString("ReportMetadata");
            }
        }
        
        public static string ReportMetadataTooltip {
            get {
                return GetResourceString("ReportMetadataTooltip");
            }
        }
        
        public static string ReportNameTooltip {
            get {
                return GetResourceString("ReportNameTooltip");
            }
        }
        
        public static string TotalPagesLabel {
            get {
                return GetResourceString("TotalPagesLabel");
            }
        }
        
        public static string TotalPagesTooltip {
            get {
                return GetResourceString("TotalPagesTooltip");
            }
        }
        
        public static string CurrentPageSampleFmt {
            get {
                return GetResourceString("CurrentPageSampleFmt");
            }
        }
        
        public static string WizardReportSelectAll {
            get {
                return GetResourceString("WizardReportSelectAll");
            }
        }
        
        public static string WizardReportRemoveItem {
            get {
                return GetResourceString("WizardReportRemoveItem");
            }
        }
        
        public static string WizardReportGroupingSortingExpander {
            get {
                return GetResourceString("WizardReportGroupingSortingExpander");
            }
        }
        
        public static string WizardReportSortAscendingCase {
            get {
                return GetResourceString("WizardReportSortAscendingCase");
            }
        }
        
        public static string WizardReportSortDescendingCase {
            get {
                return GetResourceString("WizardReportSortDescendingCase");
            }
        }
        
        public static string WizardReportDataPageHelp {
            get {
                return GetResourceString("WizardReportDataPageHelp");
            }
        }
        
        public static string WizardReportDesignPageHelp {
            get {
                return GetResourceString("WizardReportDesignPageHelp");
            }
        }
        
        public static string WizardReportHomePageHelp {
            get {
                return GetResourceString("WizardReportHomePageHelp");
            }
        }
        
        public static string WizardReportOrganizePageHelp {
            get {
                return GetResourceString("WizardReportOrganizePageHelp");
            }
        }
        
        public static string WizardReportHomePageDescription {
            get {
                return GetResourceString("WizardReportHomePageDescription");
            }
        }
        
        public static string WizardReportHomePageTitle {
            get {
                return GetResourceString("WizardReportHomePageTitle");
            }
        }
        
        public static string OperationChangeDefQuery {
            get {
                return GetResourceString("OperationChangeDefQuery");
            }
        }
        
        public static string OperationChangeReportFields {
            get {
                return GetResourceString("OperationChangeReportFields");
            }
        }
        
        public static string OperationChangeReportPageSize {
            get {
                return GetResourceString("OperationChangeReportPageSize");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string Ok {
            get {
                return GetResourceString("Ok");
            }
        }
        
        public static string ExportOptionsWindowTitle {
            get {
                return GetResourceString("ExportOptionsWindowTitle");
            }
        }
        
        public static string EnterValidNumber {
            get {
                return GetResourceString("EnterValidNumber");
            }
        }
        
        public static string EnterValuesTextbox {
            get {
                return GetResourceString("EnterValuesTextbox");
            }
        }
        
        public static string ExportAllPages {
            get {
                return GetResourceString("ExportAllPages");
            }
        }
        
        public static string ExportByPageRange {
            get {
                return GetResourceString("ExportByPageRange");
            }
        }
        
        public static string ExportEvenPagesOnly {
            get {
                return GetResourceString("ExportEvenPagesOnly");
            }
        }
        
        public static string ExportLastPage {
            get {
                return GetResourceString("ExportLastPage");
            }
        }
        
        public static string ExportLayerOptionsLayersAndFeatureAttributes {
            get {
                return GetResourceString("ExportLayerOptionsLayersAndFeatureAttributes");
            }
        }
        
        public static string ExportLayerOptionsLayersOnly {
            get {
                return GetResourceString("ExportLayerOptionsLayersOnly");
            }
        }
        
        public static string ExportLayerOptionsNone {
            get {
                return GetResourceString("ExportLayerOptionsNone");
            }
        }
        
        public static string ExportOddPagesOnly {
            get {
                return GetResourceString("ExportOddPagesOnly");
            }
        }
        
        public static string ImageCompressionAdaptive {
            get {
                return GetResourceString("ImageCompressionAdaptive");
            }
        }
        
        public static string ImageCompressionDeflate {
            get {
                return GetResourceString("ImageCompressionDeflate");
            }
        }
        
        public static string ImageCompressionJPEG {
            get {
                return GetResourceString("ImageCompressionJPEG");
            }
        }
        
        public static string ImageCompressionJPEG2000 {
            get {
                return GetResourceString("ImageCompressionJPEG2000");
            }
        }
        
        public static string ImageCompressionLZW {
            get {
                return GetResourceString("ImageCompressionLZW");
            }
        }
        
        public static string ImageCompressionNone {
            get {
                return GetResourceString("ImageCompressionNone");
            }
        }
        
        public static string ImageCompressionPackBits {
            get {
                return GetResourceString("ImageCompressionPackBits");
            }
        }
        
        public static string ImageCompressionRLE {
            get {
                return GetResourceString("ImageCompressionRLE");
            }
        }
        
        public static string InvalidPageNumber {
            get {
                return GetResourceString("InvalidPageNumber");
            }
        }
        
        public static string NumericPageRange {
            get {
                return GetResourceString("NumericPageRange");
            }
        }
        
        public static string Page {
            get {
                return GetResourceString("Page");
            }
        }
        
        public static string PageRange {
            get {
                return GetResourceString("PageRange");
            }
        }
        
        public static string Pages {
            get {
                return GetResourceString("Pages");
            }
        }
        
        public static string StartingPageNumber {
            get {
                return GetResourceString("StartingPageNumber");
            }
        }
        
        public static string TotalPageNumberOverride {
            get {
                return GetResourceString("TotalPageNumberOverride");
            }
        }
        
        public static string CopyingReports {
            get {
                return GetResourceString("CopyingReports");
            }
        }
        
        public static string CopyingReportsErrorFmt {
            get {
                return GetResourceString("CopyingReportsErrorFmt");
            }
        }
        
        public static string CopyingReportStatusFmt {
            get {
                return GetResourceString("CopyingReportStatusFmt");
            }
        }
        
        public static string CustomPageNumberingCheck {
            get {
                return GetResourceString("CustomPageNumberingCheck");
            }
        }
        
        public static string ReportHeaderCoverPage {
            get {
                return GetResourceString("ReportHeaderCoverPage");
            }
        }
        
        public static string ReportHeaderCoverPageTip {
            get {
                return GetResourceString("ReportHeaderCoverPageTip");
            }
        }
        
        public static string ReportHeaderCoverPageTipHeader {
            get {
                return GetResourceString("ReportHeaderCoverPageTipHeader");
            }
        }
        
        public static string EmbedFontsCheckLabel {
            get {
                return GetResourceString("EmbedFontsCheckLabel");
            }
        }
        
        public static string ExportOptionsButtonLabel {
            get {
                return GetResourceString("ExportOptionsButtonLabel");
            }
        }
        
        public static string ImageQualityText {
            get {
                return GetResourceString("ImageQualityText");
            }
        }
        
        public static string FirstPageFmt {
            get {
                return GetResourceString("FirstPageFmt");
            }
        }
        
        public static string AlternateBackgroundColorCheckBoxTooltip {
            get {
                return GetResourceString("AlternateBackgroundColorCheckBoxTooltip");
            }
        }
        
        public static string AlternateBackgroundColorTooltip {
            get {
                return GetResourceString("AlternateBackgroundColorTooltip");
            }
        }
        
        public static string AlternateBackgroundColorTooltipHeader {
            get {
                return GetResourceString("AlternateBackgroundColorTooltipHeader");
            }
        }
        
        public static string NewPageTooltipDetails {
            get {
                return GetResourceString("NewPageTooltipDetails");
            }
        }
        
        public static string NewPageTooltipHeaderDetails {
            get {
                return GetResourceString("NewPageTooltipHeaderDetails");
            }
        }
        
        public static string ReportStylingBlackAndWhite {
            get {
                return GetResourceString("ReportStylingBlackAndWhite");
            }
        }
        
        public static string ReportStylingCoolTones {
            get {
                return GetResourceString("ReportStylingCoolTones");
            }
        }
        
        public static string ReportStylingNoStyling {
            get {
                return GetResourceString("ReportStylingNoStyling");
            }
        }
        
        public static string ReportStylingWarmTones {
            get {
                return GetResourceString("ReportStylingWarmTones");
            }
        }
        
        public static string ReportStylingBlackAndWhiteTooltip {
            get {
                return GetResourceString("ReportStylingBlackAndWhiteTooltip");
            }
        }
        
        public static string ReportStylingCoolTonesTooltip {
            get {
                return GetResourceString("ReportStylingCoolTonesTooltip");
            }
        }
        
        public static string ReportStylingNoStylingTooltip {
            get {
                return GetResourceString("ReportStylingNoStylingTooltip");
            }
        }
        
        public static string ReportStylingWarmTonesTooltip {
            get {
                return GetResourceString("ReportStylingWarmTonesTooltip");
            }
        }
        
        public static string ReportTemplateAttributeListDescription {
            get {
                return GetResourceString("ReportTemplateAttributeListDescription");
            }
        }
        
        public static string ReportTemplateAttributeListGroupingDescription {
            get {
                return GetResourceString("ReportTemplateAttributeListGroupingDescription");
            }
        }
        
        public static string ReportTemplateBasicSummaryDescription {
            get {
                return GetResourceString("ReportTemplateBasicSummaryDescription");
            }
        }
        
        public static string ReportTemplateBasicSummaryGroupingDescription {
            get {
                return GetResourceString("ReportTemplateBasicSummaryGroupingDescription");
            }
        }
        
        public static string ReportTemplatePagePerFeatureDescription {
            get {
                return GetResourceString("ReportTemplatePagePerFeatureDescription");
            }
        }
        
        public static string NewPageTooltipFooter {
            get {
                return GetResourceString("NewPageTooltipFooter");
            }
        }
        
        public static string NewPageTooltipHeaderFooter {
            get {
                return GetResourceString("NewPageTooltipHeaderFooter");
            }
        }
        
        public static string WizardReportStylingTooltip {
            get {
                return GetResourceString("WizardReportStylingTooltip");
            }
        }
        
        public static string WizardReportTemplateTooltip {
            get {
                return GetResourceString("WizardReportTemplateTooltip");
            }
        }
        
        public static string DataSourceChange {
            get {
                return GetResourceString("DataSourceChange");
            }
        }
        
        public static string DataSourceChangeItemNotSupported {
            get {
                return GetResourceString("DataSourceChangeItemNotSupported");
            }
        }
        
        public static string OperationChangeDataSource {
            get {
                return GetResourceString("OperationChangeDataSource");
            }
        }
        
        public static string ReportDataSelectedRows {
            get {
                return GetResourceString("ReportDataSelectedRows");
            }
        }
        
        public static string Best {
            get {
                return GetResourceString("Best");
            }
        }
        
        public static string Better {
            get {
                return GetResourceString("Better");
            }
        }
        
        public static string Faster {
            get {
                return GetResourceString("Faster");
            }
        }
        
        public static string Fastest {
            get {
                return GetResourceString("Fastest");
            }
        }
        
        public static string Normal {
            get {
                return GetResourceString("Normal");
            }
        }
        
        public static string OperationSetReport {
            get {
                return GetResourceString("OperationSetReport");
            }
        }
        
        public static string ExportProgressPrepareNonOIDData {
            get {
                return GetResourceString("ExportProgressPrepareNonOIDData");
            }
        }
        
        public static string ReportProjectItemDisplayType {
            get {
                return GetResourceString("ReportProjectItemDisplayType");
            }
        }
        
        public static string ReportGroupFieldDialogNoAvailableGroupFieldsCaption {
            get {
                return GetResourceString("ReportGroupFieldDialogNoAvailableGroupFieldsCaption");
            }
        }
        
        public static string ReportTOCDatasourceBrokenTooltip {
            get {
                return GetResourceString("ReportTOCDatasourceBrokenTooltip");
            }
        }
        
        public static string ReportDatasourceBrokenTooltip {
            get {
                return GetResourceString("ReportDatasourceBrokenTooltip");
            }
        }
        
        public static string WizardReportDataPageInvalidTooltip {
            get {
                return GetResourceString("WizardReportDataPageInvalidTooltip");
            }
        }
        
        public static string WizardReportDesignPageInvalidTooltip {
            get {
                return GetResourceString("WizardReportDesignPageInvalidTooltip");
            }
        }
        
        public static string WizardReportHomePageInvalidTooltip {
            get {
                return GetResourceString("WizardReportHomePageInvalidTooltip");
            }
        }
        
        public static string WizardReportOrganizePageInvalidTooltip {
            get {
                return GetResourceString("WizardReportOrganizePageInvalidTooltip");
            }
        }
        
        public static string WizardReportInvalidPage {
            get {
                return GetResourceString("WizardReportInvalidPage");
            }
        }
        
        public static string OperationReportSetMetadata {
            get {
                return GetResourceString("OperationReportSetMetadata");
            }
        }
        
        public static string ChartsMissing {
            get {
                return GetResourceString("ChartsMissing");
            }
        }
        
        public static string WizardRelatedReportDataPageDescription {
            get {
                return GetResourceString("WizardRelatedReportDataPageDescription");
            }
        }
        
        public static string WizardRelatedReportDataPageInvalidTooltip {
            get {
                return GetResourceString("WizardRelatedReportDataPageInvalidTooltip");
            }
        }
        
        public static string WizardRelatedReportDesignPageDescription {
            get {
                return GetResourceString("WizardRelatedReportDesignPageDescription");
            }
        }
        
        public static string WizardRelatedReportDesignPageHelp {
            get {
                return GetResourceString("WizardRelatedReportDesignPageHelp");
            }
        }
        
        public static string WizardRelatedReportDesignPageTitle {
            get {
                return GetResourceString("WizardRelatedReportDesignPageTitle");
            }
        }
        
        public static string WizardRelatedReportHomePageDescription {
            get {
                return GetResourceString("WizardRelatedReportHomePageDescription");
            }
        }
        
        public static string WizardRelatedReportHomePageHelp {
            get {
                return GetResourceString("WizardRelatedReportHomePageHelp");
            }
        }
        
        public static string WizardRelatedReportOrganizePageDescription {
            get {
                return GetResourceString("WizardRelatedReportOrganizePageDescription");
            }
        }
        
        public static string WizardRelatedReportOrganizePageHelp {
            get {
                return GetResourceString("WizardRelatedReportOrganizePageHelp");
            }
        }
        
        public static string WizardRelatedReportStylingTooltip {
            get {
                return GetResourceString("WizardRelatedReportStylingTooltip");
            }
        }
        
        public static string WizardRelationshipLabel {
            get {
                return GetResourceString("WizardRelationshipLabel");
            }
        }
        
        public static string ReportRelateSection {
            get {
                return GetResourceString("ReportRelateSection");
            }
        }
        
        public static string OperationAddRelatedReport {
            get {
                return GetResourceString("OperationAddRelatedReport");
            }
        }
        
        public static string RemoveRelatedReportOperationNameFmt {
            get {
                return GetResourceString("RemoveRelatedReportOperationNameFmt");
            }
        }
        
        public static string WizardNewRelatedReportCaption {
            get {
                return GetResourceString("WizardNewRelatedReportCaption");
            }
        }
        
        public static string WizardNewReportCaption {
            get {
                return GetResourceString("WizardNewReportCaption");
            }
        }
        
        public static string WizardRelatedReportNameLabel {
            get {
                return GetResourceString("WizardRelatedReportNameLabel");
            }
        }
        
        public static string ExportDockPaneReportCaption {
            get {
                return GetResourceString("ExportDockPaneReportCaption");
            }
        }
        
        public static string PageRangeOptions {
            get {
                return GetResourceString("PageRangeOptions");
            }
        }
        
        public static string ExportError {
            get {
                return GetResourceString("ExportError");
            }
        }
        
        public static string ExportErrorFmt {
            get {
                return GetResourceString("ExportErrorFmt");
            }
        }
        
        public static string ReportTextDialogCreateDynamicPictureCaption {
            get {
                return GetResourceString("ReportTextDialogCreateDynamicPictureCaption");
            }
        }
        
        public static string ReportTextDialogCreateDynamicPictureTitle {
            get {
                return GetResourceString("ReportTextDialogCreateDynamicPictureTitle");
            }
        }
        
        public static string ReportTextDialogUpdateDynamicPictureCaption {
            get {
                return GetResourceString("ReportTextDialogUpdateDynamicPictureCaption");
            }
        }
        
        public static string ReportTextDialogUpdateDynamicPictureTitle {
            get {
                return GetResourceString("ReportTextDialogUpdateDynamicPictureTitle");
            }
        }
        
        public static string CancelPasteReport {
            get {
                return GetResourceString("CancelPasteReport");
            }
        }
        
        public static string PasteReport {
            get {
                return GetResourceString("PasteReport");
            }
        }
        
        public static string CancelCopyReport {
            get {
                return GetResourceString("CancelCopyReport");
            }
        }
        
        public static string NoAttachmentsMsg {
            get {
                return GetResourceString("NoAttachmentsMsg");
            }
        }
        
        public static string CategoryLayoutPage {
            get {
                return GetResourceString("CategoryLayoutPage");
            }
        }
        
        public static string OperationAddLayoutPage {
            get {
                return GetResourceString("OperationAddLayoutPage");
            }
        }
        
        public static string ReportLayoutPage {
            get {
                return GetResourceString("ReportLayoutPage");
            }
        }
        
        public static string RemoveSupplementalPageOperationNameFmt {
            get {
                return GetResourceString("RemoveSupplementalPageOperationNameFmt");
            }
        }
        
        public static string OperationReplaceLayoutPage {
            get {
                return GetResourceString("OperationReplaceLayoutPage");
            }
        }
        
        public static string LayoutMapSeriesNotSupported {
            get {
                return GetResourceString("LayoutMapSeriesNotSupported");
            }
        }
        
        public static string SupplementalPage {
            get {
                return GetResourceString("SupplementalPage");
            }
        }
        
        public static string LayoutDifferentSize {
            get {
                return GetResourceString("LayoutDifferentSize");
            }
        }
        
        public static string ReportViewAddPageAboveCommand {
            get {
                return GetResourceString("ReportViewAddPageAboveCommand");
            }
        }
        
        public static string ReportViewAddPageBelowCommand {
            get {
                return GetResourceString("ReportViewAddPageBelowCommand");
            }
        }
        
        public static string ReportViewPageSizeLabel {
            get {
                return GetResourceString("ReportViewPageSizeLabel");
            }
        }
        
        public static string ReportViewLayoutPageSectionInfoLabel {
            get {
                return GetResourceString("ReportViewLayoutPageSectionInfoLabel");
            }
        }
        
        public static string ReportViewMoveDownCommand {
            get {
                return GetResourceString("ReportViewMoveDownCommand");
            }
        }
        
        public static string ReportViewMoveUpCommand {
            get {
                return GetResourceString("ReportViewMoveUpCommand");
            }
        }
        
        public static string ReportViewRemoveSectionCommand {
            get {
                return GetResourceString("ReportViewRemoveSectionCommand");
            }
        }
        
        public static string ReportViewSourceLabel {
            get {
                return GetResourceString("ReportViewSourceLabel");
            }
        }
        
        public static string ReportViewReportSectionInfoLabel {
            get {
                return GetResourceString("ReportViewReportSectionInfoLabel");
            }
        }
        
        public static string ReportViewViewSectionCommand {
            get {
                return GetResourceString("ReportViewViewSectionCommand");
            }
        }
        
        public static string SupplementalPageDefaultName {
            get {
                return GetResourceString("SupplementalPageDefaultName");
            }
        }
        
        public static string ReportViewEditLayoutCommand {
            get {
                return GetResourceString("ReportViewEditLayoutCommand");
            }
        }
        
        public static string ReportLayoutPageSubFilterName {
            get {
                return GetResourceString("ReportLayoutPageSubFilterName");
            }
        }
        
        public static string ReportSupplementalPageFilterName {
            get {
                return GetResourceString("ReportSupplementalPageFilterName");
            }
        }
        
        public static string ReportViewAddPageAboveCommandTooltip {
            get {
                return GetResourceString("ReportViewAddPageAboveCommandTooltip");
            }
        }
        
        public static string ReportViewAddPageBelowCommandTooltip {
            get {
                return GetResourceString("ReportViewAddPageBelowCommandTooltip");
            }
        }
        
        public static string ReportViewEditLayoutCommandTooltip {
            get {
                return GetResourceString("ReportViewEditLayoutCommandTooltip");
            }
        }
        
        public static string ReportViewMoveDownCommandTooltip {
            get {
                return GetResourceString("ReportViewMoveDownCommandTooltip");
            }
        }
        
        public static string ReportViewMoveUpCommandTooltip {
            get {
                return GetResourceString("ReportViewMoveUpCommandTooltip");
            }
        }
        
        public static string ReportViewRemoveSectionCommandTooltip {
            get {
                return GetResourceString("ReportViewRemoveSectionCommandTooltip");
            }
        }
        
        public static string ReportViewViewSectionCommandTooltip {
            get {
                return GetResourceString("ReportViewViewSectionCommandTooltip");
            }
        }
        
        public static string ReportViewAddPageAboveCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddPageAboveCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddPageBelowCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddPageBelowCommandTooltipHeader");
            }
        }
        
        public static string ReportViewRemoveSectionCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewRemoveSectionCommandTooltipHeader");
            }
        }
        
        public static string ReportViewEditLayoutCommandDisabledTooltip {
            get {
                return GetResourceString("ReportViewEditLayoutCommandDisabledTooltip");
            }
        }
        
        public static string ReportViewReplacePageCommand {
            get {
                return GetResourceString("ReportViewReplacePageCommand");
            }
        }
        
        public static string ReportViewReplacePageCommandTooltip {
            get {
                return GetResourceString("ReportViewReplacePageCommandTooltip");
            }
        }
        
        public static string ReportViewReplacePageCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewReplacePageCommandTooltipHeader");
            }
        }
        
        public static string WizardReportNoSourceWarning {
            get {
                return GetResourceString("WizardReportNoSourceWarning");
            }
        }
        
        public static string ReportViewSaveAsLayoutFileCommand {
            get {
                return GetResourceString("ReportViewSaveAsLayoutFileCommand");
            }
        }
        
        public static string ReportViewSaveAsLayoutFileCommandTooltip {
            get {
                return GetResourceString("ReportViewSaveAsLayoutFileCommandTooltip");
            }
        }
        
        public static string ReportViewSaveAsLayoutFileCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewSaveAsLayoutFileCommandTooltipHeader");
            }
        }
        
        public static string OperationUpdateIncludePageNumbers {
            get {
                return GetResourceString("OperationUpdateIncludePageNumbers");
            }
        }
        
        public static string ReportViewIncludePageNumbersCommand {
            get {
                return GetResourceString("ReportViewIncludePageNumbersCommand");
            }
        }
        
        public static string ReportViewIncludePageNumbersCommandTooltip {
            get {
                return GetResourceString("ReportViewIncludePageNumbersCommandTooltip");
            }
        }
        
        public static string ReportViewPageNumbersLabel {
            get {
                return GetResourceString("ReportViewPageNumbersLabel");
            }
        }
        
        public static string WizardReportFieldsUpdatedCancelText {
            get {
                return GetResourceString("WizardReportFieldsUpdatedCancelText");
            }
        }
        
        public static string WizardReportFieldsUpdatedMessage {
            get {
                return GetResourceString("WizardReportFieldsUpdatedMessage");
            }
        }
        
        public static string WizardReportFieldsUpdatedOkayText {
            get {
                return GetResourceString("WizardReportFieldsUpdatedOkayText");
            }
        }
        
        public static string OperationAddSubReport {
            get {
                return GetResourceString("OperationAddSubReport");
            }
        }
        
        public static string RemoveSectionElementOperationNameFmt {
            get {
                return GetResourceString("RemoveSectionElementOperationNameFmt");
            }
        }
        
        public static string ReportDifferentSize {
            get {
                return GetResourceString("ReportDifferentSize");
            }
        }
        
        public static string ReportSourcesFilterName {
            get {
                return GetResourceString("ReportSourcesFilterName");
            }
        }
        
        public static string ReportSubReportTitle {
            get {
                return GetResourceString("ReportSubReportTitle");
            }
        }
        
        public static string ReportViewAddSubReportAboveCommand {
            get {
                return GetResourceString("ReportViewAddSubReportAboveCommand");
            }
        }
        
        public static string ReportViewAddSubReportAboveCommandTooltip {
            get {
                return GetResourceString("ReportViewAddSubReportAboveCommandTooltip");
            }
        }
        
        public static string ReportViewAddSubReportAboveCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddSubReportAboveCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddSubReportBelowCommand {
            get {
                return GetResourceString("ReportViewAddSubReportBelowCommand");
            }
        }
        
        public static string ReportViewAddSubReportBelowCommandTooltip {
            get {
                return GetResourceString("ReportViewAddSubReportBelowCommandTooltip");
            }
        }
        
        public static string ReportViewAddSubReportBelowCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddSubReportBelowCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddAboveMenuItem {
            get {
                return GetResourceString("ReportViewAddAboveMenuItem");
            }
        }
        
        public static string ReportViewAddBelowMenuItem {
            get {
                return GetResourceString("ReportViewAddBelowMenuItem");
            }
        }
        
        public static string ReportViewAddNewReportAboveCommand {
            get {
                return GetResourceString("ReportViewAddNewReportAboveCommand");
            }
        }
        
        public static string ReportViewAddNewReportAboveCommandTooltip {
            get {
                return GetResourceString("ReportViewAddNewReportAboveCommandTooltip");
            }
        }
        
        public static string ReportViewAddNewReportAboveCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddNewReportAboveCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddNewReportBelowCommand {
            get {
                return GetResourceString("ReportViewAddNewReportBelowCommand");
            }
        }
        
        public static string ReportViewAddNewReportBelowCommandTooltip {
            get {
                return GetResourceString("ReportViewAddNewReportBelowCommandTooltip");
            }
        }
        
        public static string ReportViewAddNewReportBelowCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddNewReportBelowCommandTooltipHeader");
            }
        }
        
        public static string ReportViewNoVisibleSections {
            get {
                return GetResourceString("ReportViewNoVisibleSections");
            }
        }
        
        public static string ReportMapFrameDisplayOptions {
            get {
                return GetResourceString("ReportMapFrameDisplayOptions");
            }
        }
        
        public static string BackToReport {
            get {
                return GetResourceString("BackToReport");
            }
        }
        
        public static string LearnMoreAboutReportDataSources {
            get {
                return GetResourceString("LearnMoreAboutReportDataSources");
            }
        }
        
        public static string RelateDataSourceChange {
            get {
                return GetResourceString("RelateDataSourceChange");
            }
        }
        
        public static string ReportUpdateRelateDataSourceCaption {
            get {
                return GetResourceString("ReportUpdateRelateDataSourceCaption");
            }
        }
        
        public static string ReportUpdateRelateDataSourceTitle {
            get {
                return GetResourceString("ReportUpdateRelateDataSourceTitle");
            }
        }
        
        public static string ReportExportDataSourceMissingError {
            get {
                return GetResourceString("ReportExportDataSourceMissingError");
            }
        }
        
        public static string WizardReportBrowseTooltip {
            get {
                return GetResourceString("WizardReportBrowseTooltip");
            }
        }
        
        public static string ReportBackstageHeading {
            get {
                return GetResourceString("ReportBackstageHeading");
            }
        }
        
        public static string ReportTemplatePath {
            get {
                return GetResourceString("ReportTemplatePath");
            }
        }
        
        public static string ReportTemplatePathTip {
            get {
                return GetResourceString("ReportTemplatePathTip");
            }
        }
        
        public static string ReportTemplatePathTitle {
            get {
                return GetResourceString("ReportTemplatePathTitle");
            }
        }
        
        public static string ReportTemplatesMissing {
            get {
                return GetResourceString("ReportTemplatesMissing");
            }
        }
        
        public static string ReportHyperlinkBackstage {
            get {
                return GetResourceString("ReportHyperlinkBackstage");
            }
        }
        
        public static string WizardBrowseCustomTooltip {
            get {
                return GetResourceString("WizardBrowseCustomTooltip");
            }
        }
        
        public static string WizardReportCustomDynamicPageDescription {
            get {
                return GetResourceString("WizardReportCustomDynamicPageDescription");
            }
        }
        
        public static string WizardReportCustomDynamicPageHelp {
            get {
                return GetResourceString("WizardReportCustomDynamicPageHelp");
            }
        }
        
        public static string WizardReportCustomDynamicPageTitle {
            get {
                return GetResourceString("WizardReportCustomDynamicPageTitle");
            }
        }
        
        public static string WizardReportCustomSourcePageDescription {
            get {
                return GetResourceString("WizardReportCustomSourcePageDescription");
            }
        }
        
        public static string WizardReportCustomSourcePageTitle {
            get {
                return GetResourceString("WizardReportCustomSourcePageTitle");
            }
        }
        
        public static string WizardReportCustomSupplementalPageDescription {
            get {
                return GetResourceString("WizardReportCustomSupplementalPageDescription");
            }
        }
        
        public static string WizardReportCustomSupplementalPageHelp {
            get {
                return GetResourceString("WizardReportCustomSupplementalPageHelp");
            }
        }
        
        public static string WizardReportCustomSupplementalPageTitle {
            get {
                return GetResourceString("WizardReportCustomSupplementalPageTitle");
            }
        }
        
        public static string WizardReportSourcePageDescription {
            get {
                return GetResourceString("WizardReportSourcePageDescription");
            }
        }
        
        public static string WizardReportSourcePageHelp {
            get {
                return GetResourceString("WizardReportSourcePageHelp");
            }
        }
        
        public static string WizardReportSourcePageInvalidTooltip {
            get {
                return GetResourceString("WizardReportSourcePageInvalidTooltip");
            }
        }
        
        public static string WizardReportSourcePageTitle {
            get {
                return GetResourceString("WizardReportSourcePageTitle");
            }
        }
        
        public static string WizardUseCustomTemplates {
            get {
                return GetResourceString("WizardUseCustomTemplates");
            }
        }
        
        public static string WizardUseCustomTemplatesTip {
            get {
                return GetResourceString("WizardUseCustomTemplatesTip");
            }
        }
        
        public static string WizardUseSystemTemplates {
            get {
                return GetResourceString("WizardUseSystemTemplates");
            }
        }
        
        public static string WizardUseSystemTemplatesTip {
            get {
                return GetResourceString("WizardUseSystemTemplatesTip");
            }
        }
        
        public static string WizardReportCustomSourcePageHelp {
            get {
                return GetResourceString("WizardReportCustomSourcePageHelp");
            }
        }
        
        public static string WizardRelatedReportOrganizeNoGroupingPageDescription {
            get {
                return GetResourceString("WizardRelatedReportOrganizeNoGroupingPageDescription");
            }
        }
        
        public static string WizardReportOrganizeNoGroupingPageDescription {
            get {
                return GetResourceString("WizardReportOrganizeNoGroupingPageDescription");
            }
        }
        
        public static string WizardReportSortingExpander {
            get {
                return GetResourceString("WizardReportSortingExpander");
            }
        }
        
        public static string WizardRelatedReportSourcePageDescription {
            get {
                return GetResourceString("WizardRelatedReportSourcePageDescription");
            }
        }
        
        public static string WizardRelatedReportSourcePageHelp {
            get {
                return GetResourceString("WizardRelatedReportSourcePageHelp");
            }
        }
        
        public static string WizardRelatedReportSourcePageInvalidTooltip {
            get {
                return GetResourceString("WizardRelatedReportSourcePageInvalidTooltip");
            }
        }
        
        public static string WizardRelatedReportSourcePageTitle {
            get {
                return GetResourceString("WizardRelatedReportSourcePageTitle");
            }
        }
        
        public static string WizardReportAdditionalFieldsLabel {
            get {
                return GetResourceString("WizardReportAdditionalFieldsLabel");
            }
        }
        
        public static string WizardReportGroupFieldsLabel {
            get {
                return GetResourceString("WizardReportGroupFieldsLabel");
            }
        }
        
        public static string WizardReportNoChartsMsg {
            get {
                return GetResourceString("WizardReportNoChartsMsg");
            }
        }
        
        public static string WizardReportFieldMapSourceHeader {
            get {
                return GetResourceString("WizardReportFieldMapSourceHeader");
            }
        }
        
        public static string WizardReportFieldMapTemplateHeader {
            get {
                return GetResourceString("WizardReportFieldMapTemplateHeader");
            }
        }
        
        public static string ReportCustomTemplateLoadBrowseName {
            get {
                return GetResourceString("ReportCustomTemplateLoadBrowseName");
            }
        }
        
        public static string ReportCustomTemplateFilterName {
            get {
                return GetResourceString("ReportCustomTemplateFilterName");
            }
        }
        
        public static string WizardReportNoMapsMsg {
            get {
                return GetResourceString("WizardReportNoMapsMsg");
            }
        }
        
        public static string WizardReportNoLayoutsMsg {
            get {
                return GetResourceString("WizardReportNoLayoutsMsg");
            }
        }
        
        public static string WizardReportTableSourceMsg {
            get {
                return GetResourceString("WizardReportTableSourceMsg");
            }
        }
        
        public static string CustomTemplateTokenFieldName {
            get {
                return GetResourceString("CustomTemplateTokenFieldName");
            }
        }
        
        public static string CustomTemplateTokenFieldValue {
            get {
                return GetResourceString("CustomTemplateTokenFieldValue");
            }
        }
        
        public static string CustomTemplateTokenGroupFieldValue {
            get {
                return GetResourceString("CustomTemplateTokenGroupFieldValue");
            }
        }
        
        public static string CustomTemplateTokenStatFieldValue {
            get {
                return GetResourceString("CustomTemplateTokenStatFieldValue");
            }
        }

        public static string SubreportNameLabel {
            get {
                return GetResourceString("SubreportNameLabel");
            }
        }
        
        public static string SubreportNameTooltip {
            get {
                return GetResourceString("SubreportNameTooltip");
            }
        }
        
        public static string RelatedReportNameLabel {
            get {
                return GetResourceString("RelatedReportNameLabel");
            }
        }
        
        public static string RelatedReportNameTooltip {
            get {
                return GetResourceString("RelatedReportNameTooltip");
            }
        }
        
        public static string ReportCustomTemplateSaveBrowseName {
            get {
                return GetResourceString("ReportCustomTemplateSaveBrowseName");
            }
        }
        
        public static string ReportTemplateCreating {
            get {
                return GetResourceString("ReportTemplateCreating");
            }
        }
        
        public static string ReportTemplateOpening {
            get {
                return GetResourceString("ReportTemplateOpening");
            }
        }
        
        public static string ReportTemplateSaveMessage {
            get {
                return GetResourceString("ReportTemplateSaveMessage");
            }
        }
        
        public static string ReportTemplateSaveTitle {
            get {
                return GetResourceString("ReportTemplateSaveTitle");
            }
        }
        
        public static string ReportTemplateSaving {
            get {
                return GetResourceString("ReportTemplateSaving");
            }
        }
        
        public static string OperationAddTemplateSubReport {
            get {
                return GetResourceString("OperationAddTemplateSubReport");
            }
        }
        
        public static string ReportViewAddExistingTemplateSubReportAboveCommand {
            get {
                return GetResourceString("ReportViewAddExistingTemplateSubReportAboveCommand");
            }
        }
        
        public static string ReportViewAddExistingTemplateSubReportAboveCommandTooltip {
            get {
                return GetResourceString("ReportViewAddExistingTemplateSubReportAboveCommandTooltip");
            }
        }
        
        public static string ReportViewAddExistingTemplateSubReportAboveCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddExistingTemplateSubReportAboveCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddExistingTemplateSubReportBelowCommand {
            get {
                return GetResourceString("ReportViewAddExistingTemplateSubReportBelowCommand");
            }
        }
        
        public static string ReportViewAddExistingTemplateSubReportBelowCommandTooltip {
            get {
                return GetResourceString("ReportViewAddExistingTemplateSubReportBelowCommandTooltip");
            }
        }
        
        public static string ReportViewAddExistingTemplateSubReportBelowCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddExistingTemplateSubReportBelowCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddNewTemplateSubReportAboveCommand {
            get {
                return GetResourceString("ReportViewAddNewTemplateSubReportAboveCommand");
            }
        }
        
        public static string ReportViewAddNewTemplateSubReportAboveCommandTooltip {
            get {
                return GetResourceString("ReportViewAddNewTemplateSubReportAboveCommandTooltip");
            }
        }
        
        public static string ReportViewAddNewTemplateSubReportAboveCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddNewTemplateSubReportAboveCommandTooltipHeader");
            }
        }
        
        public static string ReportViewAddNewTemplateSubReportBelowCommand {
            get {
                return GetResourceString("ReportViewAddNewTemplateSubReportBelowCommand");
            }
        }
        
        public static string ReportViewAddNewTemplateSubReportBelowCommandTooltip {
            get {
                return GetResourceString("ReportViewAddNewTemplateSubReportBelowCommandTooltip");
            }
        }
        
        public static string ReportViewAddNewTemplateSubReportBelowCommandTooltipHeader {
            get {
                return GetResourceString("ReportViewAddNewTemplateSubReportBelowCommandTooltipHeader");
            }
        }
        
        public static string FieldDrawOrderRadio {
            get {
                return GetResourceString("FieldDrawOrderRadio");
            }
        }
        
        public static string FieldDrawOrderTip {
            get {
                return GetResourceString("FieldDrawOrderTip");
            }
        }
        
        public static string FieldIndex {
            get {
                return GetResourceString("FieldIndex");
            }
        }
        
        public static string FieldIndexRadio {
            get {
                return GetResourceString("FieldIndexRadio");
            }
        }
        
        public static string FieldIndexTip {
            get {
                return GetResourceString("FieldIndexTip");
            }
        }
        
        public static string FieldNameRadio {
            get {
                return GetResourceString("FieldNameRadio");
            }
        }
        
        public static string FieldNameTip {
            get {
                return GetResourceString("FieldNameTip");
            }
        }
        
        public static string FieldFilter {
            get {
                return GetResourceString("FieldFilter");
            }
        }
        
        public static string ReportTextDialogCreateGroupCaption {
            get {
                return GetResourceString("ReportTextDialogCreateGroupCaption");
            }
        }
        
        public static string ReportTextDialogCreateGroupTitle {
            get {
                return GetResourceString("ReportTextDialogCreateGroupTitle");
            }
        }
        
        public static string ReportTextDialogUpdateGroupCaption {
            get {
                return GetResourceString("ReportTextDialogUpdateGroupCaption");
            }
        }
        
        public static string ReportTextDialogUpdateGroupTitle {
            get {
                return GetResourceString("ReportTextDialogUpdateGroupTitle");
            }
        }
        
        public static string TemplateAddFieldLabelToHeader {
            get {
                return GetResourceString("TemplateAddFieldLabelToHeader");
            }
        }
        
        public static string TemplateAddFieldLabelToStat {
            get {
                return GetResourceString("TemplateAddFieldLabelToStat");
            }
        }
        
        public static string TemplateFieldFilterDate {
            get {
                return GetResourceString("TemplateFieldFilterDate");
            }
        }
        
        public static string TemplateFieldFilterText {
            get {
                return GetResourceString("TemplateFieldFilterText");
            }
        }
        
        public static string TemplateFieldFilterAny {
            get {
                return GetResourceString("TemplateFieldFilterAny");
            }
        }
        
        public static string TemplateFieldFilterNumeric {
            get {
                return GetResourceString("TemplateFieldFilterNumeric");
            }
        }
        
        public static string ReportTextDialogCreateTemplateDynamicPictureCaption {
            get {
                return GetResourceString("ReportTextDialogCreateTemplateDynamicPictureCaption");
            }
        }
        
        public static string DynamicPictureTextTip {
            get {
                return GetResourceString("DynamicPictureTextTip");
            }
        }
        
        public static string DynamicPictureUpdateTip {
            get {
                return GetResourceString("DynamicPictureUpdateTip");
            }
        }
        
        public static string DynamicPictureTextHeader {
            get {
                return GetResourceString("DynamicPictureTextHeader");
            }
        }
        
        public static string DynamicPictureUpdateHeader {
            get {
                return GetResourceString("DynamicPictureUpdateHeader");
            }
        }
        
        public static string ReportTextDialogCreateSortCaption {
            get {
                return GetResourceString("ReportTextDialogCreateSortCaption");
            }
        }
        
        public static string ReportTextDialogCreateSortTitle {
            get {
                return GetResourceString("ReportTextDialogCreateSortTitle");
            }
        }
        
        public static string AddGroupButton {
            get {
                return GetResourceString("AddGroupButton");
            }
        }
        
        public static string AddGroupButtonTooltip {
            get {
                return GetResourceString("AddGroupButtonTooltip");
            }
        }
        
        public static string AddSortButton {
            get {
                return GetResourceString("AddSortButton");
            }
        }
        
        public static string AddSortButtonTooltip {
            get {
                return GetResourceString("AddSortButtonTooltip");
            }
        }
        
        public static string WizardReportRemoveSection {
            get {
                return GetResourceString("WizardReportRemoveSection");
            }
        }
        
        public static string ReportTemplateAutoFillAddLabelsLabel {
            get {
                return GetResourceString("ReportTemplateAutoFillAddLabelsLabel");
            }
        }
        
        public static string ReportTemplateAutoFillDialogCaption {
            get {
                return GetResourceString("ReportTemplateAutoFillDialogCaption");
            }
        }
        
        public static string ReportTemplateAutoFillDialogTitle {
            get {
                return GetResourceString("ReportTemplateAutoFillDialogTitle");
            }
        }
        
        public static string ReportTemplateAutoFillFieldsHorizontal {
            get {
                return GetResourceString("ReportTemplateAutoFillFieldsHorizontal");
            }
        }
        
        public static string ReportTemplateAutoFillFieldsLabel {
            get {
                return GetResourceString("ReportTemplateAutoFillFieldsLabel");
            }
        }
        
        public static string ReportTemplateAutoFillFieldsVertical {
            get {
                return GetResourceString("ReportTemplateAutoFillFieldsVertical");
            }
        }
        
        public static string ReportTemplateAutoFillOrientationLabel {
            get {
                return GetResourceString("ReportTemplateAutoFillOrientationLabel");
            }
        }
        
        public static string WizardReportFieldMapDisplayElementNameLabel {
            get {
                return GetResourceString("WizardReportFieldMapDisplayElementNameLabel");
            }
        }
        
        public static string WizardReportFieldMapDisplayElementNameTooltip {
            get {
                return GetResourceString("WizardReportFieldMapDisplayElementNameTooltip");
            }
        }
        
        public static string WizardReportNamedFieldMissingWarning {
            get {
                return GetResourceString("WizardReportNamedFieldMissingWarning");
            }
        }
        
        public static string ReportTextDialogUpdateNameCaption {
            get {
                return GetResourceString("ReportTextDialogUpdateNameCaption");
            }
        }
        
        public static string ReportTextDialogUpdateNameTitle {
            get {
                return GetResourceString("ReportTextDialogUpdateNameTitle");
            }
        }
        
        public static string TemplateFieldLabelText {
            get {
                return GetResourceString("TemplateFieldLabelText");
            }
        }
        
        public static string ReportViewStartNewPageCommand {
            get {
                return GetResourceString("ReportViewStartNewPageCommand");
            }
        }
        
        public static string ReportViewStartNewPageCommandTooltip {
            get {
                return GetResourceString("ReportViewStartNewPageCommandTooltip");
            }
        }
        
        public static string ReportViewStartNewPageLabel {
            get {
                return GetResourceString("ReportViewStartNewPageLabel");
            }
        }
        
        public static string GeneralAutoGrowTextElements {
            get {
                return GetResourceString("GeneralAutoGrowTextElements");
            }
        }
        
        public static string GeneralAutoGrowTextElementsTipDescription {
            get {
                return GetResourceString("GeneralAutoGrowTextElementsTipDescription");
            }
        }
        
        public static string GeneralAutoGrowTextElementsTipHeader {
            get {
                return GetResourceString("GeneralAutoGrowTextElementsTipHeader");
            }
        }
        
        public static string TemplateRemoveGroupSortButtonTooltip {
            get {
                return GetResourceString("TemplateRemoveGroupSortButtonTooltip");
            }
        }
        
        public static string WizardReportGroupSortMissingFieldTooltip {
            get {
                return GetResourceString("WizardReportGroupSortMissingFieldTooltip");
            }
        }
        
        public static string WizardReportGroupSortMissingFieldHeader {
            get {
                return GetResourceString("WizardReportGroupSortMissingFieldHeader");
            }
        }
        
        public static string GroupFieldTooltip {
            get {
                return GetResourceString("GroupFieldTooltip");
            }
        }
        
        public static string GroupFieldTooltipHeader {
            get {
                return GetResourceString("GroupFieldTooltipHeader");
            }
        }
        
        public static string GroupTemplateFieldButtonHeader {
            get {
                return GetResourceString("GroupTemplateFieldButtonHeader");
            }
        }
        
        public static string GroupTemplateFieldButtonTooltip {
            get {
                return GetResourceString("GroupTemplateFieldButtonTooltip");
            }
        }
        
        public static string ReportFormatGroupFieldLabel {
            get {
                return GetResourceString("ReportFormatGroupFieldLabel");
            }
        }
        
        public static string SortTooltip {
            get {
                return GetResourceString("SortTooltip");
            }
        }
        
        public static string SortTooltipHeader {
            get {
                return GetResourceString("SortTooltipHeader");
            }
        }
        
        public static string ReportPreviewExportButtonHeader {
            get {
                return GetResourceString("ReportPreviewExportButtonHeader");
            }
        }
        
        public static string ReportPreviewExportButtonTooltip {
            get {
                return GetResourceString("ReportPreviewExportButtonTooltip");
            }
        }
        
        public static string ReportPreviewFirstPageTooltip {
            get {
                return GetResourceString("ReportPreviewFirstPageTooltip");
            }
        }
        
        public static string ReportPreviewLastPageTooltip {
            get {
                return GetResourceString("ReportPreviewLastPageTooltip");
            }
        }
        
        public static string ReportPreviewNextPageTooltip {
            get {
                return GetResourceString("ReportPreviewNextPageTooltip");
            }
        }
        
        public static string ReportPreviewNoPagesMessage {
            get {
                return GetResourceString("ReportPreviewNoPagesMessage");
            }
        }
        
        public static string ReportPreviewOptionsButtonHeader {
            get {
                return GetResourceString("ReportPreviewOptionsButtonHeader");
            }
        }
        
        public static string ReportPreviewOptionsButtonTooltip {
            get {
                return GetResourceString("ReportPreviewOptionsButtonTooltip");
            }
        }
        
        public static string ReportPreviewPageNumberTooltip {
            get {
                return GetResourceString("ReportPreviewPageNumberTooltip");
            }
        }
        
        public static string ReportPreviewPrevPageTooltip {
            get {
                return GetResourceString("ReportPreviewPrevPageTooltip");
            }
        }
        
        public static string ReportPreviewRefreshButtonHeader {
            get {
                return GetResourceString("ReportPreviewRefreshButtonHeader");
            }
        }
        
        public static string ReportPreviewRefreshButtonTooltip {
            get {
                return GetResourceString("ReportPreviewRefreshButtonTooltip");
            }
        }
        
        public static string ReportPreviewZoomInButtonHeader {
            get {
                return GetResourceString("ReportPreviewZoomInButtonHeader");
            }
        }
        
        public static string ReportPreviewZoomInButtonTooltip {
            get {
                return GetResourceString("ReportPreviewZoomInButtonTooltip");
            }
        }
        
        public static string ReportPreviewZoomOutButtonHeader {
            get {
                return GetResourceString("ReportPreviewZoomOutButtonHeader");
            }
        }
        
        public static string ReportPreviewZoomOutButtonTooltip {
            get {
                return GetResourceString("ReportPreviewZoomOutButtonTooltip");
            }
        }
        
        public static string ReportPreviewZoomWholePageButtonHeader {
            get {
                return GetResourceString("ReportPreviewZoomWholePageButtonHeader");
            }
        }
        
        public static string ReportPreviewZoomWholePageButtonTooltip {
            get {
                return GetResourceString("ReportPreviewZoomWholePageButtonTooltip");
            }
        }
        
        public static string ReportPreviewOptionAllPages {
            get {
                return GetResourceString("ReportPreviewOptionAllPages");
            }
        }
        
        public static string ReportPreviewOptionNumPages {
            get {
                return GetResourceString("ReportPreviewOptionNumPages");
            }
        }
        
        public static string ReportPreviewWindowTitle {
            get {
                return GetResourceString("ReportPreviewWindowTitle");
            }
        }
        
        public static string ReportPreviewFirstPageHeader {
            get {
                return GetResourceString("ReportPreviewFirstPageHeader");
            }
        }
        
        public static string ReportPreviewLastPageHeader {
            get {
                return GetResourceString("ReportPreviewLastPageHeader");
            }
        }
        
        public static string ReportPreviewNextPageHeader {
            get {
                return GetResourceString("ReportPreviewNextPageHeader");
            }
        }
        
        public static string ReportPreviewPageNumberHeader {
            get {
                return GetResourceString("ReportPreviewPageNumberHeader");
            }
        }
        
        public static string ReportPreviewPrevPageHeader {
            get {
                return GetResourceString("ReportPreviewPrevPageHeader");
            }
        }
        
        public static string ReportPreviewCancelMsg {
            get {
                return GetResourceString("ReportPreviewCancelMsg");
            }
        }
        
        public static string ReportPreviewGeneratingMsg {
            get {
                return GetResourceString("ReportPreviewGeneratingMsg");
            }
        }
        
        public static string ReportPreviewMsg {
            get {
                return GetResourceString("ReportPreviewMsg");
            }
        }
        
        public static string OperationSetReportExpressions {
            get {
                return GetResourceString("OperationSetReportExpressions");
            }
        }
        
        public static string ReportExpressionPageAddNew {
            get {
                return GetResourceString("ReportExpressionPageAddNew");
            }
        }
        
        public static string ReportExpressionPageNameDuplicateError {
            get {
                return GetResourceString("ReportExpressionPageNameDuplicateError");
            }
        }
        
        public static string ReportExpressionPageNameEmptyError {
            get {
                return GetResourceString("ReportExpressionPageNameEmptyError");
            }
        }
        
        public static string ReportExpressionPageNameInvalidCharsError {
            get {
                return GetResourceString("ReportExpressionPageNameInvalidCharsError");
            }
        }
        
        public static string ReportExpressionPageNamePrefix {
            get {
                return GetResourceString("ReportExpressionPageNamePrefix");
            }
        }
        
        public static string ReportExpressionPageNoExpressionsMsg {
            get {
                return GetResourceString("ReportExpressionPageNoExpressionsMsg");
            }
        }
        
        public static string ReportExpressionPageAddButtonTooltip {
            get {
                return GetResourceString("ReportExpressionPageAddButtonTooltip");
            }
        }
        
        public static string ReportExpressionPageEditButtonTooltip {
            get {
                return GetResourceString("ReportExpressionPageEditButtonTooltip");
            }
        }
        
        public static string ReportExpressionPageEditButtonTooltipHeader {
            get {
                return GetResourceString("ReportExpressionPageEditButtonTooltipHeader");
            }
        }
        
        public static string ReportExpressionPageRemoveButtonTooltip {
            get {
                return GetResourceString("ReportExpressionPageRemoveButtonTooltip");
            }
        }
        
        public static string ReportExpressionPageRemoveButtonTooltipHeader {
            get {
                return GetResourceString("ReportExpressionPageRemoveButtonTooltipHeader");
            }
        }
        
        public static string ClipTaldaFenIndexFeatures {
            get {
                return GetResourceString("ClipTaldaFenIndexFeatures");
            }
        }
        
        public static string LearnMoreAboutReportExpressions {
            get {
                return GetResourceString("LearnMoreAboutReportExpressions");
            }
        }
        
        public static string LearnMoreAboutReportSorting {
            get {
                return GetResourceString("LearnMoreAboutReportSorting");
            }
        }
        
        public static string WizardReportInvalidQuery {
            get {
                return GetResourceString("WizardReportInvalidQuery");
            }
        }
        
        public static string ApplyFeatureFilter {
            get {
                return GetResourceString("ApplyFeatureFilter");
            }
        }
        
        public static string FeatureFilter {
            get {
                return GetResourceString("FeatureFilter");
            }
        }
        
        public static string FeatureFilterNoPageQueryDataConnectionMessage {
            get {
                return GetResourceString("FeatureFilterNoPageQueryDataConnectionMessage");
            }
        }
        
        public static string FeatureFilterNoPageQueryMapMemberMessage {
            get {
                return GetResourceString("FeatureFilterNoPageQueryMapMemberMessage");
            }
        }
        
        public static string FeatureFilterTip {
            get {
                return GetResourceString("FeatureFilterTip");
            }
        }
        
        public static string NumPageQueryLayersMessage {
            get {
                return GetResourceString("NumPageQueryLayersMessage");
            }
        }
        
        public static string FeatureFilterTipHeader {
            get {
                return GetResourceString("FeatureFilterTipHeader");
            }
        }
        
        public static string DataSourceWarningMessageHeader {
            get {
                return GetResourceString("DataSourceWarningMessageHeader");
            }
        }
        
        public static string FeatureFilterDisabledTip {
            get {
                return GetResourceString("FeatureFilterDisabledTip");
            }
        }
        
        public static string CenterHeight {
            get {
                return GetResourceString("CenterHeight");
            }
        }
        
        public static string CenterHeightTip {
            get {
                return GetResourceString("CenterHeightTip");
            }
        }
        
        public static string CurrentHeightTip {
            get {
                return GetResourceString("CurrentHeightTip");
            }
        }
        
        public static string DataDriven {
            get {
                return GetResourceString("DataDriven");
            }
        }
        
        public static string DataDrivenTip {
            get {
                return GetResourceString("DataDrivenTip");
            }
        }
        
        public static string HeightField {
            get {
                return GetResourceString("HeightField");
            }
        }
        
        public static string HeightFieldTip {
            get {
                return GetResourceString("HeightFieldTip");
            }
        }
        
        public static string OperationUpdateColumnSettings {
            get {
                return GetResourceString("OperationUpdateColumnSettings");
            }
        }
        
        public static string ColumnSpaceLabel {
            get {
                return GetResourceString("ColumnSpaceLabel");
            }
        }
        
        public static string ColumnSpaceTooltipHeader {
            get {
                return GetResourceString("ColumnSpaceTooltipHeader");
            }
        }
        
        public static string ColumnSpaceTooltip {
            get {
                return GetResourceString("ColumnSpaceTooltip");
            }
        }
        
        public static string ColumnDirectionAcrossItemCaption {
            get {
                return GetResourceString("ColumnDirectionAcrossItemCaption");
            }
        }
        
        public static string ColumnDirectionDownItemCaption {
            get {
                return GetResourceString("ColumnDirectionDownItemCaption");
            }
        }
        
        public static string ColumnDirectionAcrossItemTooltip {
            get {
                return GetResourceString("ColumnDirectionAcrossItemTooltip");
            }
        }
        
        public static string ColumnDirectionDownItemTooltip {
            get {
                return GetResourceString("ColumnDirectionDownItemTooltip");
            }
        }
        
        public static string InvalidColumnSpace {
            get {
                return GetResourceString("InvalidColumnSpace");
            }
        }
        
        public static string ColumnSettingsTitle {
            get {
                return GetResourceString("ColumnSettingsTitle");
            }
        }
        
        public static string ColumnSettingsWarningMessage {
            get {
                return GetResourceString("ColumnSettingsWarningMessage");
            }
        }
        
        public static string WizardReportLabelSourcePageDescription => GetResourceString("WizardReportLabelSourcePageDescription");
        public static string WizardReportLabelOrganizePageDescription => GetResourceString("WizardReportLabelOrganizePageDescription");
        public static string ReportTemplateLabel3490Description => GetResourceString("ReportTemplateLabel3490Description");
        public static string ReportTemplateLabel5160Description => GetResourceString("ReportTemplateLabel5160Description");
        public static string ReportTemplateLabel94229Description => GetResourceString("ReportTemplateLabel94229Description");
        public static string ReportTemplateLabelThermalRollDescription => GetResourceString("ReportTemplateLabelThermalRollDescription");
        public static string HighlightFeatures => GetResourceString("HighlightFeatures");
        public static string HighlightFeaturesCheckbox => GetResourceString("HighlightFeaturesCheckbox");
        public static string HighlightFeaturesTip => GetResourceString("HighlightFeaturesTip");
    }
}
