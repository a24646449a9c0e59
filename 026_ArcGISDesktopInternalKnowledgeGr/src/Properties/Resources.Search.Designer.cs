namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties {
    public partial class Resources {
        
        public static string PropertyNames {
            get {
                return ResourceManager.GetString("PropertyNames", resourceCulture);
            }
        }
        
        public static string PropertySheet_Url {
            get {
                return ResourceManager.GetString("PropertySheet_Url", resourceCulture);
            }
        }
        
        public static string PropertyType {
            get {
                return ResourceManager.GetString("PropertyType", resourceCulture);
            }
        }
        
        public static string PropertyValueLabel {
            get {
                return ResourceManager.GetString("PropertyValueLabel", resourceCulture);
            }
        }
        
        public static string PropertyValues {
            get {
                return ResourceManager.GetString("PropertyValues", resourceCulture);
            }
        }
        
        public static string PropertyVisibilityInformation {
            get {
                return ResourceManager.GetString("PropertyVisibilityInformation", resourceCulture);
            }
        }
        
        public static string Provenance {
            get {
                return ResourceManager.GetString("Provenance", resourceCulture);
            }
        }
        
        public static string Provenance_Classification {
            get {
                return ResourceManager.GetString("Provenance_Classification", resourceCulture);
            }
        }
        
        public static string Provenance_Comment {
            get {
                return ResourceManager.GetString("Provenance_Comment", resourceCulture);
            }
        }
        
        public static string Provenance_Confidence {
            get {
                return ResourceManager.GetString("Provenance_Confidence", resourceCulture);
            }
        }
        
        public static string Provenance_CreationDate {
            get {
                return ResourceManager.GetString("Provenance_CreationDate", resourceCulture);
            }
        }
        
        public static string Provenance_Creator {
            get {
                return ResourceManager.GetString("Provenance_Creator", resourceCulture);
            }
        }
        
        public static string Provenance_EditDate {
            get {
                return ResourceManager.GetString("Provenance_EditDate", resourceCulture);
            }
        }
        
        public static string Provenance_Editor {
            get {
                return ResourceManager.GetString("Provenance_Editor", resourceCulture);
            }
        }
        
        public static string Provenance_Source {
            get {
                return ResourceManager.GetString("Provenance_Source", resourceCulture);
            }
        }
        
        public static string Provenance_SourceName {
            get {
                return ResourceManager.GetString("Provenance_SourceName", resourceCulture);
            }
        }
        
        public static string Provenance_SourceType {
            get {
                return ResourceManager.GetString("Provenance_SourceType", resourceCulture);
            }
        }
        
        public static string ProvenanceColumnHiddenInfo {
            get {
                return ResourceManager.GetString("ProvenanceColumnHiddenInfo", resourceCulture);
            }
        }
        
        public static string ProvenanceDeletePrompt {
            get {
                return ResourceManager.GetString("ProvenanceDeletePrompt", resourceCulture);
            }
        }
        
        public static string ProvenanceEntityNameTitle {
            get {
                return ResourceManager.GetString("ProvenanceEntityNameTitle", resourceCulture);
            }
        }
        
        public static string ProvenanceGroupingPrefix {
            get {
                return ResourceManager.GetString("ProvenanceGroupingPrefix", resourceCulture);
            }
        }
        
        public static string ProvenancePropertyValidation_NullValue {
            get {
                return ResourceManager.GetString("ProvenancePropertyValidation_NullValue", resourceCulture);
            }
        }
        
        public static string ProvenancePropertyValueError {
            get {
                return ResourceManager.GetString("ProvenancePropertyValueError", resourceCulture);
            }
        }
        
        public static string ProvenanceRecordHiddenToastHeader {
            get {
                return ResourceManager.GetString("ProvenanceRecordHiddenToastHeader", resourceCulture);
            }
        }
        
        public static string ProvenanceRecordMaybeHiddenMessage {
            get {
                return ResourceManager.GetString("ProvenanceRecordMaybeHiddenMessage", resourceCulture);
            }
        }
        
        public static string ProvenancesDeletePrompt {
            get {
                return ResourceManager.GetString("ProvenancesDeletePrompt", resourceCulture);
            }
        }
        
        public static string ProvenanceSource {
            get {
                return ResourceManager.GetString("ProvenanceSource", resourceCulture);
            }
        }
        
        public static string ProvenanceSourceType_Document {
            get {
                return ResourceManager.GetString("ProvenanceSourceType_Document", resourceCulture);
            }
        }
        
        public static string ProvenanceSourceType_String {
            get {
                return ResourceManager.GetString("ProvenanceSourceType_String", resourceCulture);
            }
        }
        
        public static string ProvenanceSourceType_URL {
            get {
                return ResourceManager.GetString("ProvenanceSourceType_URL", resourceCulture);
            }
        }
        
        public static string PublicDataCollectionNotEnabled {
            get {
                return ResourceManager.GetString("PublicDataCollectionNotEnabled", resourceCulture);
            }
        }
        
        public static string Qrl_AddNewDisplayColumn {
            get {
                return ResourceManager.GetString("Qrl_AddNewDisplayColumn", resourceCulture);
            }
        }
        
        public static string Qrl_ClearSort {
            get {
                return ResourceManager.GetString("Qrl_ClearSort", resourceCulture);
            }
        }
        
        public static string Qrl_ColumnHeaderMenu {
            get {
                return ResourceManager.GetString("Qrl_ColumnHeaderMenu", resourceCulture);
            }
        }
        
        public static string Qrl_Configuration {
            get {
                return ResourceManager.GetString("Qrl_Configuration", resourceCulture);
            }
        }
        
        public static string Qrl_CopyToConfiguration {
            get {
                return ResourceManager.GetString("Qrl_CopyToConfiguration", resourceCulture);
            }
        }
        
        public static string Qrl_CustomSort {
            get {
                return ResourceManager.GetString("Qrl_CustomSort", resourceCulture);
            }
        }
        
        public static string Qrl_FreezeUnfreezeColumn {
            get {
                return ResourceManager.GetString("Qrl_FreezeUnfreezeColumn", resourceCulture);
            }
        }
        
        public static string Qrl_HideDisplayColumn {
            get {
                return ResourceManager.GetString("Qrl_HideDisplayColumn", resourceCulture);
            }
        }
        
        public static string Qrl_MoveToConfiguration {
            get {
                return ResourceManager.GetString("Qrl_MoveToConfiguration", resourceCulture);
            }
        }
        
        public static string Qrl_OpenDisplayColumnsConfiguration {
            get {
                return ResourceManager.GetString("Qrl_OpenDisplayColumnsConfiguration", resourceCulture);
            }
        }
        
        public static string Qrl_QueryResultView {
            get {
                return ResourceManager.GetString("Qrl_QueryResultView", resourceCulture);
            }
        }
        
        public static string Qrl_RenameDisplayColumn {
            get {
                return ResourceManager.GetString("Qrl_RenameDisplayColumn", resourceCulture);
            }
        }
        
        public static string Qrl_SortAscending {
            get {
                return ResourceManager.GetString("Qrl_SortAscending", resourceCulture);
            }
        }
        
        public static string Qrl_SortDescending {
            get {
                return ResourceManager.GetString("Qrl_SortDescending", resourceCulture);
            }
        }
        
        public static string Qrl_Summarize {
            get {
                return ResourceManager.GetString("Qrl_Summarize", resourceCulture);
            }
        }
        
        public static string Queries {
            get {
                return ResourceManager.GetString("Queries", resourceCulture);
            }
        }
        
        public static string QueriesFolder {
            get {
                return ResourceManager.GetString("QueriesFolder", resourceCulture);
            }
        }
        
        public static string Query {
            get {
                return ResourceManager.GetString("Query", resourceCulture);
            }
        }
        
        public static string QueryInProgress {
            get {
                return ResourceManager.GetString("QueryInProgress", resourceCulture);
            }
        }
        
        public static string QueryLabel {
            get {
                return ResourceManager.GetString("QueryLabel", resourceCulture);
            }
        }
        
        public static string QueryLabelTooltip {
            get {
                return ResourceManager.GetString("QueryLabelTooltip", resourceCulture);
            }
        }
        
        public static string QueryResult {
            get {
                return ResourceManager.GetString("QueryResult", resourceCulture);
            }
        }
        
        public static string ReadOnlyService {
            get {
                return ResourceManager.GetString("ReadOnlyService", resourceCulture);
            }
        }
        
        public static string ReferencedBy {
            get {
                return ResourceManager.GetString("ReferencedBy", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshAll {
            get {
                return ResourceManager.GetString("RefreshAll", resourceCulture);
            }
        }
        
        public static string RefreshDataModel {
            get {
                return ResourceManager.GetString("RefreshDataModel", resourceCulture);
            }
        }
        
        public static string RefreshDataModel_menu {
            get {
                return ResourceManager.GetString("RefreshDataModel_menu", resourceCulture);
            }
        }
        
        public static string RefreshFailed {
            get {
                return ResourceManager.GetString("RefreshFailed", resourceCulture);
            }
        }

        public static string RefreshDataModel_SchemaReceived {
            get {
                return ResourceManager.GetString("RefreshDataModel_SchemaReceived", resourceCulture);
            }
        }

        public static string RefreshDataModel_Succeeded {
            get {
                return ResourceManager.GetString("RefreshDataModel_Succeeded", resourceCulture);
            }
        }
        
        public static string RefreshingDataStoreItems {
            get {
                return ResourceManager.GetString("RefreshingDataStoreItems", resourceCulture);
            }
        }
        
        public static string Relationship {
            get {
                return ResourceManager.GetString("Relationship", resourceCulture);
            }
        }
        
        public static string RelationshipCreationFailed {
            get {
                return ResourceManager.GetString("RelationshipCreationFailed", resourceCulture);
            }
        }
        
        public static string RelationshipDeletePrompt {
            get {
                return ResourceManager.GetString("RelationshipDeletePrompt", resourceCulture);
            }
        }
        
        public static string RelationshipRow {
            get {
                return ResourceManager.GetString("RelationshipRow", resourceCulture);
            }
        }
        
        public static string Relationships {
            get {
                return ResourceManager.GetString("Relationships", resourceCulture);
            }
        }
        
        public static string RelationshipsDeletePrompt {
            get {
                return ResourceManager.GetString("RelationshipsDeletePrompt", resourceCulture);
            }
        }
        
        public static string RelationshipsTypesFilter {
            get {
                return ResourceManager.GetString("RelationshipsTypesFilter", resourceCulture);
            }
        }
        
        public static string RelationshipsTypesFilterTooltip {
            get {
                return ResourceManager.GetString("RelationshipsTypesFilterTooltip", resourceCulture);
            }
        }
        
        public static string RelationshipTypeCreationFailed {
            get {
                return ResourceManager.GetString("RelationshipTypeCreationFailed", resourceCulture);
            }
        }
        
        public static string RelationshipTypeEmptyError {
            get {
                return ResourceManager.GetString("RelationshipTypeEmptyError", resourceCulture);
            }
        }
        
        public static string RelationshipTypeError {
            get {
                return ResourceManager.GetString("RelationshipTypeError", resourceCulture);
            }
        }
        
        public static string RelationshipTypeExistsError {
            get {
                return ResourceManager.GetString("RelationshipTypeExistsError", resourceCulture);
            }
        }
        
        public static string RelationshipTypes {
            get {
                return ResourceManager.GetString("RelationshipTypes", resourceCulture);
            }
        }
        
        public static string RelationshipTypeSelector {
            get {
                return ResourceManager.GetString("RelationshipTypeSelector", resourceCulture);
            }
        }
        
        public static string RepulsionRadius {
            get {
                return ResourceManager.GetString("RepulsionRadius", resourceCulture);
            }
        }
        
        public static string ResultsList {
            get {
                return ResourceManager.GetString("ResultsList", resourceCulture);
            }
        }
        
        public static string SAFP_AdjustBarBaseline {
            get {
                return ResourceManager.GetString("SAFP_AdjustBarBaseline", resourceCulture);
            }
        }
        
        public static string SAFP_AdjustBarBaseline_Selected {
            get {
                return ResourceManager.GetString("SAFP_AdjustBarBaseline_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_AlphaAsc {
            get {
                return ResourceManager.GetString("SAFP_AlphaAsc", resourceCulture);
            }
        }
        
        public static string SAFP_AlphaAsc_Selected {
            get {
                return ResourceManager.GetString("SAFP_AlphaAsc_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_AlphaDesc {
            get {
                return ResourceManager.GetString("SAFP_AlphaDesc", resourceCulture);
            }
        }
        
        public static string SAFP_AlphaDesc_Selected {
            get {
                return ResourceManager.GetString("SAFP_AlphaDesc_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_BarsFollowLabels {
            get {
                return ResourceManager.GetString("SAFP_BarsFollowLabels", resourceCulture);
            }
        }
        
        public static string SAFP_BarsFollowLabels_Selected {
            get {
                return ResourceManager.GetString("SAFP_BarsFollowLabels_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_CancelTip {
            get {
                return ResourceManager.GetString("SAFP_CancelTip", resourceCulture);
            }
        }
        
        public static string SAFP_ClearResults {
            get {
                return ResourceManager.GetString("SAFP_ClearResults", resourceCulture);
            }
        }
        
        public static string SAFP_CollapseAll {
            get {
                return ResourceManager.GetString("SAFP_CollapseAll", resourceCulture);
            }
        }
        
        public static string SAFP_CountAsc {
            get {
                return ResourceManager.GetString("SAFP_CountAsc", resourceCulture);
            }
        }
        
        public static string SAFP_CountAsc_Selected {
            get {
                return ResourceManager.GetString("SAFP_CountAsc_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_CountDesc {
            get {
                return ResourceManager.GetString("SAFP_CountDesc", resourceCulture);
            }
        }
        
        public static string SAFP_CountDesc_Selected {
            get {
                return ResourceManager.GetString("SAFP_CountDesc_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_CreateResults {
            get {
                return ResourceManager.GetString("SAFP_CreateResults", resourceCulture);
            }
        }
        
        public static string SAFP_DatasetUpdatingMessage {
            get {
                return ResourceManager.GetString("SAFP_DatasetUpdatingMessage", resourceCulture);
            }
        }
        
        public static string SAFP_EmptyMessage {
            get {
                return ResourceManager.GetString("SAFP_EmptyMessage", resourceCulture);
            }
        }
        
        public static string SAFP_ExpandAll {
            get {
                return ResourceManager.GetString("SAFP_ExpandAll", resourceCulture);
            }
        }
        
        public static string SAFP_Filter {
            get {
                return ResourceManager.GetString("SAFP_Filter", resourceCulture);
            }
        }
        
        public static string SAFP_FilterTip {
            get {
                return ResourceManager.GetString("SAFP_FilterTip", resourceCulture);
            }
        }
        
        public static string SAFP_HighlightedTip {
            get {
                return ResourceManager.GetString("SAFP_HighlightedTip", resourceCulture);
            }
        }
        
        public static string SAFP_Histogram {
            get {
                return ResourceManager.GetString("SAFP_Histogram", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramDataMessage {
            get {
                return ResourceManager.GetString("SAFP_HistogramDataMessage", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramQuery {
            get {
                return ResourceManager.GetString("SAFP_HistogramQuery", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesInsideBottom {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesInsideBottom", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesInsideBottom_Selected {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesInsideBottom_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesInsideTop {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesInsideTop", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesInsideTop_Selected {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesInsideTop_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesOutsideBottom {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesOutsideBottom", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesOutsideBottom_Selected {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesOutsideBottom_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesOutsideTop {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesOutsideTop", resourceCulture);
            }
        }
        
        public static string SAFP_HistogramValuesOutsideTop_Selected {
            get {
                return ResourceManager.GetString("SAFP_HistogramValuesOutsideTop_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_InvalidDataConnection {
            get {
                return ResourceManager.GetString("SAFP_InvalidDataConnection", resourceCulture);
            }
        }
        
        public static string SAFP_KnowledgeGraph {
            get {
                return ResourceManager.GetString("SAFP_KnowledgeGraph", resourceCulture);
            }
        }
        
        public static string SAFP_LabelsNearBars {
            get {
                return ResourceManager.GetString("SAFP_LabelsNearBars", resourceCulture);
            }
        }
        
        public static string SAFP_LabelsNearBars_Selected {
            get {
                return ResourceManager.GetString("SAFP_LabelsNearBars_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_NoDatasetSelectedMessage {
            get {
                return ResourceManager.GetString("SAFP_NoDatasetSelectedMessage", resourceCulture);
            }
        }
        
        public static string SAFP_NoQueryResultsMessage {
            get {
                return ResourceManager.GetString("SAFP_NoQueryResultsMessage", resourceCulture);
            }
        }
        
        public static string SAFP_NotLoaded {
            get {
                return ResourceManager.GetString("SAFP_NotLoaded", resourceCulture);
            }
        }
        
        public static string SAFP_QueryMessage {
            get {
                return ResourceManager.GetString("SAFP_QueryMessage", resourceCulture);
            }
        }
        
        public static string SAFP_RefreshTip {
            get {
                return ResourceManager.GetString("SAFP_RefreshTip", resourceCulture);
            }
        }
        
        public static string SAFP_ResultsDoNotMatchHistogram {
            get {
                return ResourceManager.GetString("SAFP_ResultsDoNotMatchHistogram", resourceCulture);
            }
        }
        
        public static string SAFP_SelectedTip {
            get {
                return ResourceManager.GetString("SAFP_SelectedTip", resourceCulture);
            }
        }
        
        public static string SAFP_SendQueryTextToQueryTab {
            get {
                return ResourceManager.GetString("SAFP_SendQueryTextToQueryTab", resourceCulture);
            }
        }
        
        public static string SAFP_SendQueryTextToQueryTabTip {
            get {
                return ResourceManager.GetString("SAFP_SendQueryTextToQueryTabTip", resourceCulture);
            }
        }
        
        public static string SAFP_ShowTotals {
            get {
                return ResourceManager.GetString("SAFP_ShowTotals", resourceCulture);
            }
        }
        
        public static string SAFP_ShowTotals_Selected {
            get {
                return ResourceManager.GetString("SAFP_ShowTotals_Selected", resourceCulture);
            }
        }
        
        public static string SAFP_Source {
            get {
                return ResourceManager.GetString("SAFP_Source", resourceCulture);
            }
        }
        
        public static string SAFP_ValueTip {
            get {
                return ResourceManager.GetString("SAFP_ValueTip", resourceCulture);
            }
        }
        
        public static string SampleString {
            get {
                return ResourceManager.GetString("SampleString", resourceCulture);
            }
        }
        
        public static string SaveDefaultLayerProps {
            get {
                return ResourceManager.GetString("SaveDefaultLayerProps", resourceCulture);
            }
        }
        
        public static string SaveDefaultLayerPropsPrompt {
            get {
                return ResourceManager.GetString("SaveDefaultLayerPropsPrompt", resourceCulture);
            }
        }
        
        public static string SaveDefaultLayerPropsSucceeded {
            get {
                return ResourceManager.GetString("SaveDefaultLayerPropsSucceeded", resourceCulture);
            }
        }
        
        public static string SaveDefaultProps {
            get {
                return ResourceManager.GetString("SaveDefaultProps", resourceCulture);
            }
        }
        
        public static string SaveDefaultPropsSucceeded {
            get {
                return ResourceManager.GetString("SaveDefaultPropsSucceeded", resourceCulture);
            }
        }
        
        public static string SavedQuery {
            get {
                return ResourceManager.GetString("SavedQuery", resourceCulture);
            }
        }
        
        public static string SavedQueryConflictMessage {
            get {
                return ResourceManager.GetString("SavedQueryConflictMessage", resourceCulture);
            }
        }
        
        public static string SavedQueryConflictQuestion {
            get {
                return ResourceManager.GetString("SavedQueryConflictQuestion", resourceCulture);
            }
        }
        
        public static string SaveEdits {
            get {
                return ResourceManager.GetString("SaveEdits", resourceCulture);
            }
        }
        
        public static string SaveEditsExplanatoryMessage {
            get {
                return ResourceManager.GetString("SaveEditsExplanatoryMessage", resourceCulture);
            }
        }
        
        public static string SaveOrDiscardEdits {
            get {
                return ResourceManager.GetString("SaveOrDiscardEdits", resourceCulture);
            }
        }
        
        public static string SaveOrDiscardPendingEditsToRefreshDMAndExectuteCommandMessage {
            get {
                return ResourceManager.GetString("SaveOrDiscardPendingEditsToRefreshDMAndExectuteCommandMessage", resourceCulture);
            }
        }
        
        public static string SaveOrDiscardPendingEditsToRefreshDMMessage {
            get {
                return ResourceManager.GetString("SaveOrDiscardPendingEditsToRefreshDMMessage", resourceCulture);
            }
        }
        
        public static string SaveQuery {
            get {
                return ResourceManager.GetString("SaveQuery", resourceCulture);
            }
        }
        
        public static string SaveQueryAs {
            get {
                return ResourceManager.GetString("SaveQueryAs", resourceCulture);
            }
        }
        
        public static string SaveQueryAsAutomationName {
            get {
                return ResourceManager.GetString("SaveQueryAsAutomationName", resourceCulture);
            }
        }
        
        public static string SaveQueryAsCaption {
            get {
                return ResourceManager.GetString("SaveQueryAsCaption", resourceCulture);
            }
        }
        
        public static string SaveQueryAsTooltip {
            get {
                return ResourceManager.GetString("SaveQueryAsTooltip", resourceCulture);
            }
        }
        
        public static string SaveQueryAutomationName {
            get {
                return ResourceManager.GetString("SaveQueryAutomationName", resourceCulture);
            }
        }
        
        public static string SaveQueryConflictBannerAutomationName {
            get {
                return ResourceManager.GetString("SaveQueryConflictBannerAutomationName", resourceCulture);
            }
        }
        
        public static string SaveQueryRenameBlocked {
            get {
                return ResourceManager.GetString("SaveQueryRenameBlocked", resourceCulture);
            }
        }
        
        public static string SaveQuerySelectorAutomationName {
            get {
                return ResourceManager.GetString("SaveQuerySelectorAutomationName", resourceCulture);
            }
        }
        
        public static string SaveQueryTooltip {
            get {
                return ResourceManager.GetString("SaveQueryTooltip", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string Searches {
            get {
                return ResourceManager.GetString("Searches", resourceCulture);
            }
        }
        
        public static string SearchesFolder {
            get {
                return ResourceManager.GetString("SearchesFolder", resourceCulture);
            }
        }
        
        public static string SearchPanel_AdvancedSearch {
            get {
                return ResourceManager.GetString("SearchPanel_AdvancedSearch", resourceCulture);
            }
        }
        
        public static string SearchPanel_Apply {
            get {
                return ResourceManager.GetString("SearchPanel_Apply", resourceCulture);
            }
        }
        
        public static string SearchPanel_BusyMessage {
            get {
                return ResourceManager.GetString("SearchPanel_BusyMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_Clear {
            get {
                return ResourceManager.GetString("SearchPanel_Clear", resourceCulture);
            }
        }
        
        public static string SearchPanel_ClearHistory {
            get {
                return ResourceManager.GetString("SearchPanel_ClearHistory", resourceCulture);
            }
        }
        
        public static string SearchPanel_ClearQuery {
            get {
                return ResourceManager.GetString("SearchPanel_ClearQuery", resourceCulture);
            }
        }
        
        public static string SearchPanel_ClearSearch {
            get {
                return ResourceManager.GetString("SearchPanel_ClearSearch", resourceCulture);
            }
        }
        
        public static string SearchPanel_CollapseQueryWindow {
            get {
                return ResourceManager.GetString("SearchPanel_CollapseQueryWindow", resourceCulture);
            }
        }
        
        public static string SearchPanel_ExpandCollapseQueryWindowAreaCaption {
            get {
                return ResourceManager.GetString("SearchPanel_ExpandCollapseQueryWindowAreaCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_ExpandQueryWindow {
            get {
                return ResourceManager.GetString("SearchPanel_ExpandQueryWindow", resourceCulture);
            }
        }
        
        public static string SearchPanel_NoResultMessage {
            get {
                return ResourceManager.GetString("SearchPanel_NoResultMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_PropertyNotInDataModelMessage {
            get {
                return ResourceManager.GetString("SearchPanel_PropertyNotInDataModelMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_QueryCaption {
            get {
                return ResourceManager.GetString("SearchPanel_QueryCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_QueryShortcutCaption {
            get {
                return ResourceManager.GetString("SearchPanel_QueryShortcutCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_QueryWatermark {
            get {
                return ResourceManager.GetString("SearchPanel_QueryWatermark", resourceCulture);
            }
        }
        
        public static string SearchPanel_RemoveSearchItem {
            get {
                return ResourceManager.GetString("SearchPanel_RemoveSearchItem", resourceCulture);
            }
        }
        
        public static string SearchPanel_ResetSearch {
            get {
                return ResourceManager.GetString("SearchPanel_ResetSearch", resourceCulture);
            }
        }
        
        public static string SearchPanel_RunGraphQuery {
            get {
                return ResourceManager.GetString("SearchPanel_RunGraphQuery", resourceCulture);
            }
        }
        
        public static string SearchPanel_RunGraphQueryMessage {
            get {
                return ResourceManager.GetString("SearchPanel_RunGraphQueryMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_RunQuery {
            get {
                return ResourceManager.GetString("SearchPanel_RunQuery", resourceCulture);
            }
        }
        
        public static string SearchPanel_SearchCaption {
            get {
                return ResourceManager.GetString("SearchPanel_SearchCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_SearchKnowledgeGraph {
            get {
                return ResourceManager.GetString("SearchPanel_SearchKnowledgeGraph", resourceCulture);
            }
        }
        
        public static string SearchPanel_SearchNotSupportedWarningMessage {
            get {
                return ResourceManager.GetString("SearchPanel_SearchNotSupportedWarningMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_SearchShortcutCaption {
            get {
                return ResourceManager.GetString("SearchPanel_SearchShortcutCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_ShowAdvancedSearchOptions {
            get {
                return ResourceManager.GetString("SearchPanel_ShowAdvancedSearchOptions", resourceCulture);
            }
        }
        
        public static string SearchPanel_ShowHideAdvancedSearchOptions {
            get {
                return ResourceManager.GetString("SearchPanel_ShowHideAdvancedSearchOptions", resourceCulture);
            }
        }
        
        public static string SearchPanel_StartQuery {
            get {
                return ResourceManager.GetString("SearchPanel_StartQuery", resourceCulture);
            }
        }
        
        public static string SearchPanel_StartSearch {
            get {
                return ResourceManager.GetString("SearchPanel_StartSearch", resourceCulture);
            }
        }
        
        public static string SearchPanel_SwitchQueryHint {
            get {
                return ResourceManager.GetString("SearchPanel_SwitchQueryHint", resourceCulture);
            }
        }
        
        public static string SearchPanel_SwitchToQueryModeCaption {
            get {
                return ResourceManager.GetString("SearchPanel_SwitchToQueryModeCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_SwitchToSearchModeCaption {
            get {
                return ResourceManager.GetString("SearchPanel_SwitchToSearchModeCaption", resourceCulture);
            }
        }
        
        public static string SearchPanel_TypeToSearchMessage {
            get {
                return ResourceManager.GetString("SearchPanel_TypeToSearchMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_UsingExpandedQueryWindowMessage {
            get {
                return ResourceManager.GetString("SearchPanel_UsingExpandedQueryWindowMessage", resourceCulture);
            }
        }
        
        public static string SearchPanel_Watermark {
            get {
                return ResourceManager.GetString("SearchPanel_Watermark", resourceCulture);
            }
        }
        
        public static string SelectFolderWatermarkText {
            get {
                return ResourceManager.GetString("SelectFolderWatermarkText", resourceCulture);
            }
        }
        
        public static string SelectInvestigation {
            get {
                return ResourceManager.GetString("SelectInvestigation", resourceCulture);
            }
        }
        
        public static string SelectProperty {
            get {
                return ResourceManager.GetString("SelectProperty", resourceCulture);
            }
        }
        
        public static string SelectProvenanceSource {
            get {
                return ResourceManager.GetString("SelectProvenanceSource", resourceCulture);
            }
        }
        
        public static string SelectRelatedData {
            get {
                return ResourceManager.GetString("SelectRelatedData", resourceCulture);
            }
        }
        
        public static string SelectUnselectAllProperties {
            get {
                return ResourceManager.GetString("SelectUnselectAllProperties", resourceCulture);
            }
        }
        
        public static string ServerIncompatible {
            get {
                return ResourceManager.GetString("ServerIncompatible", resourceCulture);
            }
        }
        
        public static string ServiceBroken {
            get {
                return ResourceManager.GetString("ServiceBroken", resourceCulture);
            }
        }
        
        public static string ServiceFolder {
            get {
                return ResourceManager.GetString("ServiceFolder", resourceCulture);
            }
        }
        
        public static string ServiceNameEmpty {
            get {
                return ResourceManager.GetString("ServiceNameEmpty", resourceCulture);
            }
        }
        
        public static string ServiceNameInvalidPrefix {
            get {
                return ResourceManager.GetString("ServiceNameInvalidPrefix", resourceCulture);
            }
        }
        
        public static string ServiceNameNotUnique {
            get {
                return ResourceManager.GetString("ServiceNameNotUnique", resourceCulture);
            }
        }
        
        public static string SetDataSource {
            get {
                return ResourceManager.GetString("SetDataSource", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SetToNull {
            get {
                return ResourceManager.GetString("SetToNull", resourceCulture);
            }
        }
        
        public static string ShowLess {
            get {
                return ResourceManager.GetString("ShowLess", resourceCulture);
            }
        }
        
        public static string ShowLessEntities {
            get {
                return ResourceManager.GetString("ShowLessEntities", resourceCulture);
            }
        }
        
        public static string ShowLessErrors {
            get {
                return ResourceManager.GetString("ShowLessErrors", resourceCulture);
            }
        }
        
        public static string ShowLessProperties {
            get {
                return ResourceManager.GetString("ShowLessProperties", resourceCulture);
            }
        }
        
        public static string ShowLessRelationships {
            get {
                return ResourceManager.GetString("ShowLessRelationships", resourceCulture);
            }
        }
        
        public static string ShowMore {
            get {
                return ResourceManager.GetString("ShowMore", resourceCulture);
            }
        }
        
        public static string ShowMoreEntities {
            get {
                return ResourceManager.GetString("ShowMoreEntities", resourceCulture);
            }
        }
    }
}
