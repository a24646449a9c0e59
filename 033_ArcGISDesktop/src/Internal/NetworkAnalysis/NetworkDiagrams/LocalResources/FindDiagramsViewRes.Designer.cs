namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;
    using System.Resources;
    using System.Text.RegularExpressions;
    
    
    internal class FindDiagramsViewRes {
        
        private static System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.FindDiagramsVie" +
                            "wRes", typeof(FindDiagramsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            string result = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i += 2) result = result.Replace(tokens[i], tokens[i+1]);

if ( FrameworkApplication.AppName != "ArcGIS Pro"){
try{ result = Regex.Replace(result, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
}catch{}}

return result;
        } 
        
        public static string ApplyButton {
            get {
                return GetResourceString("ApplyButton");
            }
        }
        
        public static string BasicTabHeader {
            get {
                return GetResourceString("BasicTabHeader");
            }
        }
        
        public static string CancelButton {
            get {
                return GetResourceString("CancelButton");
            }
        }
        
        public static string ProcessCanceledWarning {
            get {
                return GetResourceString("ProcessCanceledWarning");
            }
        }
        
        public static string ClearAllTooltip {
            get {
                return GetResourceString("ClearAllTooltip");
            }
        }
        
        public static string DataPage {
            get {
                return GetResourceString("DataPage");
            }
        }
        
        public static string DeleteDiagramsHeader {
            get {
                return GetResourceString("DeleteDiagramsHeader");
            }
        }
        
        public static string DeleteDiagramsTooltip {
            get {
                return GetResourceString("DeleteDiagramsTooltip");
            }
        }
        
        public static string DiagramsCount {
            get {
                return GetResourceString("DiagramsCount");
            }
        }
        
        public static string DiagramsFoundInfo {
            get {
                return GetResourceString("DiagramsFoundInfo");
            }
        }
        
        public static string FiltersExpanderTitle {
            get {
                return GetResourceString("FiltersExpanderTitle");
            }
        }

        public static string MapExtentFilterLabel {
            get {
                return GetResourceString("MapExtentFilterLabel");
            }
        }
        
        public static string MapFilterDiagramLabel {
            get {
                return GetResourceString("MapFilterDiagramLabel");
            }
        }
        
        public static string NoDiagramsInDataset {
            get {
                return GetResourceString("NoDiagramsInDataset");
            }
        }
        
        public static string NoDiagramsInfo {
            get {
                return GetResourceString("NoDiagramsInfo");
            }
        }
        
        public static string NoDiagramsSearchCriteria {
            get {
                return GetResourceString("NoDiagramsSearchCriteria");
            }
        }
        
        public static string NoResultsFoundInfo {
            get {
                return GetResourceString("NoResultsFoundInfo");
            }
        }
        
        public static string OneDiagram {
            get {
                return GetResourceString("OneDiagram");
            }
        }
        
        public static string OneDiagramFoundInfo {
            get {
                return GetResourceString("OneDiagramFoundInfo");
            }
        }
        
        public static string OpenDiagramHeader {
            get {
                return GetResourceString("OpenDiagramHeader");
            }
        }
        
        public static string OpenDiagramTooltip {
            get {
                return GetResourceString("OpenDiagramTooltip");
            }
        }
        
        public static string RefineResults {
            get {
                return GetResourceString("RefineResults");
            }
        }
        
        public static string RefreshTooltip {
            get {
                return GetResourceString("RefreshTooltip");
            }
        }
        
        public static string RetrievingDiagrams {
            get {
                return GetResourceString("RetrievingDiagrams");
            }
        }
        
        public static string SelectAllTooltip {
            get {
                return GetResourceString("SelectAllTooltip");
            }
        }
        
        public static string SelectedCount {
            get {
                return GetResourceString("SelectedCount");
            }
        }
        
        public static string SelectedFeaturesFilterLabel {
            get {
                return GetResourceString("SelectedFeaturesFilterLabel");
            }
        }
        
        public static string SQLQueryHelpTopicString {
            get {
                return GetResourceString("SQLQueryHelpTopicString");
            }
        }
        
        public static string SQLTabHeader {
            get {
                return GetResourceString("SQLTabHeader");
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        public static string UpdateDiagramsHeader {
            get {
                return GetResourceString("UpdateDiagramsHeader");
            }
        }
        
        public static string UpdateDiagramsTooltip {
            get {
                return GetResourceString("UpdateDiagramsTooltip");
            }
        }
        
        public static string FirstPage {
            get {
                return GetResourceString("FirstPage");
            }
        }
        
        public static string LastPage {
            get {
                return GetResourceString("LastPage");
            }
        }
        
        public static string NextPage {
            get {
                return GetResourceString("NextPage");
            }
        }
        
        public static string NoActiveNetwork {
            get {
                return GetResourceString("NoActiveNetwork");
            }
        }
        
        public static string PageNumber {
            get {
                return GetResourceString("PageNumber");
            }
        }
        
        public static string PreviousPage {
            get {
                return GetResourceString("PreviousPage");
            }
        }
        
        public static string SearchWatermark {
            get {
                return GetResourceString("SearchWatermark");
            }
        }
        
        public static string AccessRightHeader {
            get {
                return GetResourceString("AccessRightHeader");
            }
        }
        
        public static string ConsistencyHeaderTooltip {
            get {
                return GetResourceString("ConsistencyHeaderTooltip");
            }
        }
        
        public static string CreationDateHeader {
            get {
                return GetResourceString("CreationDateHeader");
            }
        }
        
        public static string CreatorHeader {
            get {
                return GetResourceString("CreatorHeader");
            }
        }
        
        public static string TagsHeader {
            get {
                return GetResourceString("TagsHeader");
            }
        }
        
        public static string LastUpdateDateHeader {
            get {
                return GetResourceString("LastUpdateDateHeader");
            }
        }
        
        public static string NameHeader {
            get {
                return GetResourceString("NameHeader");
            }
        }
        
        public static string SystemHeaderTooltip {
            get {
                return GetResourceString("SystemHeaderTooltip");
            }
        }
        
        public static string TemplateHeader {
            get {
                return GetResourceString("TemplateHeader");
            }
        }
        
        public static string LastUpdatedByHeader {
            get {
                return GetResourceString("LastUpdatedByHeader");
            }
        }
        
        public static string Page {
            get {
                return GetResourceString("Page");
            }
        }
        
        public static string SearchLabel {
            get {
                return GetResourceString("SearchLabel");
            }
        }
        
        public static string NumberOfPages {
            get {
                return GetResourceString("NumberOfPages");
            }
        }
        
        public static string PageWarning {
            get {
                return GetResourceString("PageWarning");
            }
        }
        
        public static string PrivateAccess {
            get {
                return GetResourceString("PrivateAccess");
            }
        }
        
        public static string ProtectedAccess {
            get {
                return GetResourceString("ProtectedAccess");
            }
        }
        
        public static string PublicAccess {
            get {
                return GetResourceString("PublicAccess");
            }
        }
        
        public static string OneSelected {
            get {
                return GetResourceString("OneSelected");
            }
        }
        
        public static string FilteredCount {
            get {
                return GetResourceString("FilteredCount");
            }
        }
        
        public static string ExpandFilterLabel {
            get {
                return GetResourceString("ExpandFilterLabel");
            }
        }
        
        public static string ConsistencyHeader {
            get {
                return GetResourceString("ConsistencyHeader");
            }
        }
        
        public static string DiagramTypeHeader {
            get {
                return GetResourceString("DiagramTypeHeader");
            }
        }
        
        public static string Delete_Confirm_Message {
            get {
                return GetResourceString("Delete_Confirm_Message");
            }
        }
        
        public static string Delete_Confirm_Title {
            get {
                return GetResourceString("Delete_Confirm_Title");
            }
        }
        
        public static string FindDiagramsTitle {
            get {
                return GetResourceString("FindDiagramsTitle");
            }
        }
        
        public static string Multi_Delete_Confirm_Message {
            get {
                return GetResourceString("Multi_Delete_Confirm_Message");
            }
        }

        public static string LayerInvalidSource
        {
            get
            {
                return GetResourceString("LayerInvalidSource");
            }
        }
        
        public static string ExcludeSystemDiagramsLabel {
            get {
                return GetResourceString("ExcludeSystemDiagramsLabel");
            }
        }
        
        public static string ConsistencyStateDiagramHasDirtyFeaturesTooltip {
            get {
                return GetResourceString("ConsistencyStateDiagramHasDirtyFeaturesTooltip");
            }
        }
        
        public static string ConsistencyStateDiagramNotConsistentWithTopologyTooltip {
            get {
                return GetResourceString("ConsistencyStateDiagramNotConsistentWithTopologyTooltip");
            }
        }
        
        public static string IsSystemDiagramTooltip {
            get {
                return GetResourceString("IsSystemDiagramTooltip");
            }
        }
        
        public static string ExportDiagramHeader {
            get {
                return GetResourceString("ExportDiagramHeader");
            }
        }
        
        public static string ExportDiagramTooltip {
            get {
                return GetResourceString("ExportDiagramTooltip");
            }
        }

        public static string SelectionDisableTooltip {
            get {
                return GetResourceString("SelectionDisableTooltip");
            }
        }
        
        public static string CannotDeleteProtectedDiagram {
            get {
                return GetResourceString("CannotDeleteProtectedDiagram");
            }
        }
        
        public static string CannotDeleteSystemDiagram {
            get {
                return GetResourceString("CannotDeleteSystemDiagram");
            }
        }
        
        public static string CannotUpdateProtectedDiagram {
            get {
                return GetResourceString("CannotUpdateProtectedDiagram");
            }
        }
        
        public static string CannotUpdateSystemDiagram {
            get {
                return GetResourceString("CannotUpdateSystemDiagram");
            }
        }
        
        public static string OperationNotSupportedInClientServerMode {
            get {
                return GetResourceString("OperationNotSupportedInClientServerMode");
            }
        }
        
        public static string NoSelectedDiagramDisableTooltip {
            get {
                return GetResourceString("NoSelectedDiagramDisableTooltip");
            }
        }
        
        public static string OperationNotSupportedInHistoricalVersion {
            get {
                return GetResourceString("OperationNotSupportedInHistoricalVersion");
            }
        }
        
        public static string OperationNotSupportedInFeatureServiceMode {
            get {
                return GetResourceString("OperationNotSupportedInFeatureServiceMode");
            }
        }

        public static string ChangeOwnerHeader {
            get {
                return GetResourceString("ChangeOwnerHeader");
            }
        }
        
        public static string ChangeOwnerTooltip {
            get {
                return GetResourceString("ChangeOwnerTooltip");
            }
        }

        public static string OperationNotSupportedInEditSession {
            get {
                return GetResourceString("OperationNotSupportedInEditSession");
            }
        }
    }
}
