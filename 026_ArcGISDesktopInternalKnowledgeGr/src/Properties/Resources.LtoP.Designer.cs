namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties {
    public partial class Resources {
        
        public static string Ltp_SpatialRelationshipWithinDistanceGeodesic {
            get {
                return ResourceManager.GetString("Ltp_SpatialRelationshipWithinDistanceGeodesic", resourceCulture);
            }
        }
        
        public static string Ltp_SpecifyGeometryTypeForSpatialPropertyMessage {
            get {
                return ResourceManager.GetString("Ltp_SpecifyGeometryTypeForSpatialPropertyMessage", resourceCulture);
            }
        }
        
        public static string Ltp_Started {
            get {
                return ResourceManager.GetString("Ltp_Started", resourceCulture);
            }
        }
        
        public static string Ltp_StartEntity {
            get {
                return ResourceManager.GetString("Ltp_StartEntity", resourceCulture);
            }
        }
        
        public static string Ltp_StartTime {
            get {
                return ResourceManager.GetString("Ltp_StartTime", resourceCulture);
            }
        }
        
        public static string Ltp_StatusCaption {
            get {
                return ResourceManager.GetString("Ltp_StatusCaption", resourceCulture);
            }
        }
        
        public static string Ltp_SummaryCaption {
            get {
                return ResourceManager.GetString("Ltp_SummaryCaption", resourceCulture);
            }
        }
        
        public static string Ltp_SummaryWarningMessage {
            get {
                return ResourceManager.GetString("Ltp_SummaryWarningMessage", resourceCulture);
            }
        }
        
        public static string Ltp_SwitchToMergePropertiesMessage {
            get {
                return ResourceManager.GetString("Ltp_SwitchToMergePropertiesMessage", resourceCulture);
            }
        }
        
        public static string Ltp_SwitchToProvenancePropertiesMessage {
            get {
                return ResourceManager.GetString("Ltp_SwitchToProvenancePropertiesMessage", resourceCulture);
            }
        }
        
        public static string Ltp_TargetKnowledgeGraph {
            get {
                return ResourceManager.GetString("Ltp_TargetKnowledgeGraph", resourceCulture);
            }
        }
        
        public static string Ltp_TargetSpatialColumns {
            get {
                return ResourceManager.GetString("Ltp_TargetSpatialColumns", resourceCulture);
            }
        }
        
        public static string Ltp_ToggleUseForMergeForAllProperties {
            get {
                return ResourceManager.GetString("Ltp_ToggleUseForMergeForAllProperties", resourceCulture);
            }
        }
        
        public static string Ltp_ToolCannotRunUnresolvedIssuesWarning {
            get {
                return ResourceManager.GetString("Ltp_ToolCannotRunUnresolvedIssuesWarning", resourceCulture);
            }
        }
        
        public static string Ltp_ToolCanRunUnexpectedResultsWarning {
            get {
                return ResourceManager.GetString("Ltp_ToolCanRunUnexpectedResultsWarning", resourceCulture);
            }
        }
        
        public static string Ltp_TypeLookupDefaultTypeDescription {
            get {
                return ResourceManager.GetString("Ltp_TypeLookupDefaultTypeDescription", resourceCulture);
            }
        }
        
        public static string Ltp_TypeNameColumnMissingWarning {
            get {
                return ResourceManager.GetString("Ltp_TypeNameColumnMissingWarning", resourceCulture);
            }
        }
        
        public static string Ltp_TypeNameKeywordWarning {
            get {
                return ResourceManager.GetString("Ltp_TypeNameKeywordWarning", resourceCulture);
            }
        }
        
        public static string Ltp_TypeNameNotValidMessage {
            get {
                return ResourceManager.GetString("Ltp_TypeNameNotValidMessage", resourceCulture);
            }
        }
        
        public static string Ltp_TypePropertiesHaveErrorsMessage {
            get {
                return ResourceManager.GetString("Ltp_TypePropertiesHaveErrorsMessage", resourceCulture);
            }
        }
        
        public static string Ltp_TypeSelectionColumns {
            get {
                return ResourceManager.GetString("Ltp_TypeSelectionColumns", resourceCulture);
            }
        }
        
        public static string Ltp_TypeSelectionEntities {
            get {
                return ResourceManager.GetString("Ltp_TypeSelectionEntities", resourceCulture);
            }
        }
        
        public static string Ltp_TypeSelectionExistingData {
            get {
                return ResourceManager.GetString("Ltp_TypeSelectionExistingData", resourceCulture);
            }
        }
        
        public static string Ltp_TypeSelectionTypes {
            get {
                return ResourceManager.GetString("Ltp_TypeSelectionTypes", resourceCulture);
            }
        }
        
        public static string Ltp_TypeSelectionValues {
            get {
                return ResourceManager.GetString("Ltp_TypeSelectionValues", resourceCulture);
            }
        }
        
        public static string Ltp_TypeSelectionWarningMessage {
            get {
                return ResourceManager.GetString("Ltp_TypeSelectionWarningMessage", resourceCulture);
            }
        }
        
        public static string Ltp_UnexpectedErrorDuringImport {
            get {
                return ResourceManager.GetString("Ltp_UnexpectedErrorDuringImport", resourceCulture);
            }
        }
        
        public static string Ltp_UnitCentimeters {
            get {
                return ResourceManager.GetString("Ltp_UnitCentimeters", resourceCulture);
            }
        }
        
        public static string Ltp_UnitDecimalDegrees {
            get {
                return ResourceManager.GetString("Ltp_UnitDecimalDegrees", resourceCulture);
            }
        }
        
        public static string Ltp_UnitDecimeters {
            get {
                return ResourceManager.GetString("Ltp_UnitDecimeters", resourceCulture);
            }
        }
        
        public static string Ltp_UnitInternationalFeet {
            get {
                return ResourceManager.GetString("Ltp_UnitInternationalFeet", resourceCulture);
            }
        }
        
        public static string Ltp_UnitInternationalInches {
            get {
                return ResourceManager.GetString("Ltp_UnitInternationalInches", resourceCulture);
            }
        }
        
        public static string Ltp_UnitInternationalNauticalMiles {
            get {
                return ResourceManager.GetString("Ltp_UnitInternationalNauticalMiles", resourceCulture);
            }
        }
        
        public static string Ltp_UnitInternationalYards {
            get {
                return ResourceManager.GetString("Ltp_UnitInternationalYards", resourceCulture);
            }
        }
        
        public static string Ltp_UnitKilometers {
            get {
                return ResourceManager.GetString("Ltp_UnitKilometers", resourceCulture);
            }
        }
        
        public static string Ltp_UnitMeters {
            get {
                return ResourceManager.GetString("Ltp_UnitMeters", resourceCulture);
            }
        }
        
        public static string Ltp_UnitMillimeters {
            get {
                return ResourceManager.GetString("Ltp_UnitMillimeters", resourceCulture);
            }
        }
        
        public static string Ltp_UnitPoints {
            get {
                return ResourceManager.GetString("Ltp_UnitPoints", resourceCulture);
            }
        }
        
        public static string Ltp_UnitsCaption {
            get {
                return ResourceManager.GetString("Ltp_UnitsCaption", resourceCulture);
            }
        }
        
        public static string Ltp_UnitStatuteMiles {
            get {
                return ResourceManager.GetString("Ltp_UnitStatuteMiles", resourceCulture);
            }
        }
        
        public static string Ltp_UnitUnknown {
            get {
                return ResourceManager.GetString("Ltp_UnitUnknown", resourceCulture);
            }
        }
        
        public static string Ltp_UnitUsSurveyFeet {
            get {
                return ResourceManager.GetString("Ltp_UnitUsSurveyFeet", resourceCulture);
            }
        }
        
        public static string Ltp_UnitUsSurveyInches {
            get {
                return ResourceManager.GetString("Ltp_UnitUsSurveyInches", resourceCulture);
            }
        }
        
        public static string Ltp_UnitUsSurveyMiles {
            get {
                return ResourceManager.GetString("Ltp_UnitUsSurveyMiles", resourceCulture);
            }
        }
        
        public static string Ltp_UnitUsSurveyNauticalMiles {
            get {
                return ResourceManager.GetString("Ltp_UnitUsSurveyNauticalMiles", resourceCulture);
            }
        }
        
        public static string Ltp_UnitUsSurveyYards {
            get {
                return ResourceManager.GetString("Ltp_UnitUsSurveyYards", resourceCulture);
            }
        }
        
        public static string Ltp_UnmappedColumnsCaption {
            get {
                return ResourceManager.GetString("Ltp_UnmappedColumnsCaption", resourceCulture);
            }
        }
        
        public static string Ltp_UnselectEntityCreationWarning {
            get {
                return ResourceManager.GetString("Ltp_UnselectEntityCreationWarning", resourceCulture);
            }
        }
        
        public static string Ltp_UnusedColumn {
            get {
                return ResourceManager.GetString("Ltp_UnusedColumn", resourceCulture);
            }
        }
        
        public static string Ltp_UnusedColumns {
            get {
                return ResourceManager.GetString("Ltp_UnusedColumns", resourceCulture);
            }
        }
        
        public static string Ltp_UsedColumn {
            get {
                return ResourceManager.GetString("Ltp_UsedColumn", resourceCulture);
            }
        }
        
        public static string Ltp_UseDefaultTypeCaption {
            get {
                return ResourceManager.GetString("Ltp_UseDefaultTypeCaption", resourceCulture);
            }
        }
        
        public static string Ltp_UseForMerge {
            get {
                return ResourceManager.GetString("Ltp_UseForMerge", resourceCulture);
            }
        }
        
        public static string Ltp_UserMessageReviewRunPage {
            get {
                return ResourceManager.GetString("Ltp_UserMessageReviewRunPage", resourceCulture);
            }
        }
        
        public static string Ltp_UserMessageWelcomePage {
            get {
                return ResourceManager.GetString("Ltp_UserMessageWelcomePage", resourceCulture);
            }
        }
        
        public static string Ltp_ViewCaption {
            get {
                return ResourceManager.GetString("Ltp_ViewCaption", resourceCulture);
            }
        }
        
        public static string Ltp_ViewDetails {
            get {
                return ResourceManager.GetString("Ltp_ViewDetails", resourceCulture);
            }
        }
        
        public static string Ltp_WelcomePageCaption {
            get {
                return ResourceManager.GetString("Ltp_WelcomePageCaption", resourceCulture);
            }
        }
        
        public static string Ltp_WelcomePageId {
            get {
                return ResourceManager.GetString("Ltp_WelcomePageId", resourceCulture);
            }
        }
        
        public static string Ltp_ZMValueLossWarning {
            get {
                return ResourceManager.GetString("Ltp_ZMValueLossWarning", resourceCulture);
            }
        }
        
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        public static string Menu_Add {
            get {
                return ResourceManager.GetString("Menu_Add", resourceCulture);
            }
        }
        
        public static string Menu_AddFromUrl {
            get {
                return ResourceManager.GetString("Menu_AddFromUrl", resourceCulture);
            }
        }
        
        public static string Merge_AddNewProperty {
            get {
                return ResourceManager.GetString("Merge_AddNewProperty", resourceCulture);
            }
        }
        
        public static string Merge_ChangeSelection {
            get {
                return ResourceManager.GetString("Merge_ChangeSelection", resourceCulture);
            }
        }
        
        public static string Merge_DataType {
            get {
                return ResourceManager.GetString("Merge_DataType", resourceCulture);
            }
        }
        
        public static string Merge_Direction {
            get {
                return ResourceManager.GetString("Merge_Direction", resourceCulture);
            }
        }
        
        public static string Merge_DisplayName {
            get {
                return ResourceManager.GetString("Merge_DisplayName", resourceCulture);
            }
        }
        
        public static string Merge_EndEntity {
            get {
                return ResourceManager.GetString("Merge_EndEntity", resourceCulture);
            }
        }
        
        public static string Merge_Entities {
            get {
                return ResourceManager.GetString("Merge_Entities", resourceCulture);
            }
        }
        
        public static string Merge_ImportedPropertyMessage {
            get {
                return ResourceManager.GetString("Merge_ImportedPropertyMessage", resourceCulture);
            }
        }
        
        public static string Merge_ImportedPropertyValueMessage {
            get {
                return ResourceManager.GetString("Merge_ImportedPropertyValueMessage", resourceCulture);
            }
        }
        
        public static string Merge_InvalidPropertyValueMessage {
            get {
                return ResourceManager.GetString("Merge_InvalidPropertyValueMessage", resourceCulture);
            }
        }
        
        public static string Merge_LoseChanges {
            get {
                return ResourceManager.GetString("Merge_LoseChanges", resourceCulture);
            }
        }
        
        public static string Merge_ManualPropertyValueMessage {
            get {
                return ResourceManager.GetString("Merge_ManualPropertyValueMessage", resourceCulture);
            }
        }
        
        public static string Merge_MergeCaption {
            get {
                return ResourceManager.GetString("Merge_MergeCaption", resourceCulture);
            }
        }
        
        public static string Merge_MergeChanges {
            get {
                return ResourceManager.GetString("Merge_MergeChanges", resourceCulture);
            }
        }
        
        public static string Merge_MergeEntitiesRelationshipsOperationId {
            get {
                return ResourceManager.GetString("Merge_MergeEntitiesRelationshipsOperationId", resourceCulture);
            }
        }
        
        public static string Merge_MergeFailed {
            get {
                return ResourceManager.GetString("Merge_MergeFailed", resourceCulture);
            }
        }
        
        public static string Merge_MergeSucceeded {
            get {
                return ResourceManager.GetString("Merge_MergeSucceeded", resourceCulture);
            }
        }
        
        public static string Merge_MinimumSelectionMessage {
            get {
                return ResourceManager.GetString("Merge_MinimumSelectionMessage", resourceCulture);
            }
        }
        
        public static string Merge_MixedSelectionMessage {
            get {
                return ResourceManager.GetString("Merge_MixedSelectionMessage", resourceCulture);
            }
        }
        
        public static string Merge_NoActiveViews {
            get {
                return ResourceManager.GetString("Merge_NoActiveViews", resourceCulture);
            }
        }
        
        public static string Merge_NonPreservedEntityDeleteWarning {
            get {
                return ResourceManager.GetString("Merge_NonPreservedEntityDeleteWarning", resourceCulture);
            }
        }
        
        public static string Merge_NonPreservedRelationshipDeleteWarning {
            get {
                return ResourceManager.GetString("Merge_NonPreservedRelationshipDeleteWarning", resourceCulture);
            }
        }
        
        public static string Merge_NoSelectedKnowledgeGraphItems {
            get {
                return ResourceManager.GetString("Merge_NoSelectedKnowledgeGraphItems", resourceCulture);
            }
        }
        
        public static string Merge_NullValueText {
            get {
                return ResourceManager.GetString("Merge_NullValueText", resourceCulture);
            }
        }
        
        public static string Merge_PaneCaption {
            get {
                return ResourceManager.GetString("Merge_PaneCaption", resourceCulture);
            }
        }
        
        public static string Merge_PerformingMerge {
            get {
                return ResourceManager.GetString("Merge_PerformingMerge", resourceCulture);
            }
        }
        
        public static string Merge_Preserve {
            get {
                return ResourceManager.GetString("Merge_Preserve", resourceCulture);
            }
        }
        
        public static string Merge_Properties {
            get {
                return ResourceManager.GetString("Merge_Properties", resourceCulture);
            }
        }
        
        public static string Merge_PropertiesLockedMessage {
            get {
                return ResourceManager.GetString("Merge_PropertiesLockedMessage", resourceCulture);
            }
        }
        
        public static string Merge_PropertyName {
            get {
                return ResourceManager.GetString("Merge_PropertyName", resourceCulture);
            }
        }
        
        public static string Merge_PropertyValue {
            get {
                return ResourceManager.GetString("Merge_PropertyValue", resourceCulture);
            }
        }
        
        public static string Merge_Relationships {
            get {
                return ResourceManager.GetString("Merge_Relationships", resourceCulture);
            }
        }
        
        public static string Merge_RelationshipSelectionMessage {
            get {
                return ResourceManager.GetString("Merge_RelationshipSelectionMessage", resourceCulture);
            }
        }
        
        public static string Merge_RemovePreserve {
            get {
                return ResourceManager.GetString("Merge_RemovePreserve", resourceCulture);
            }
        }
        
        public static string Merge_RemovePreserved {
            get {
                return ResourceManager.GetString("Merge_RemovePreserved", resourceCulture);
            }
        }
        
        public static string Merge_ReplacedWithPreservedEntityWarning {
            get {
                return ResourceManager.GetString("Merge_ReplacedWithPreservedEntityWarning", resourceCulture);
            }
        }
        
        public static string Merge_ResultCaption {
            get {
                return ResourceManager.GetString("Merge_ResultCaption", resourceCulture);
            }
        }
        
        public static string Merge_SaveChangesMessage {
            get {
                return ResourceManager.GetString("Merge_SaveChangesMessage", resourceCulture);
            }
        }
        
        public static string Merge_SelectedCaption {
            get {
                return ResourceManager.GetString("Merge_SelectedCaption", resourceCulture);
            }
        }
        
        public static string Merge_StartEntity {
            get {
                return ResourceManager.GetString("Merge_StartEntity", resourceCulture);
            }
        }
        
        public static string Merge_ToggleGlobalRelationshipPreservationState {
            get {
                return ResourceManager.GetString("Merge_ToggleGlobalRelationshipPreservationState", resourceCulture);
            }
        }
        
        public static string Merge_Type {
            get {
                return ResourceManager.GetString("Merge_Type", resourceCulture);
            }
        }
        
        public static string Merge_UpdateNullValues {
            get {
                return ResourceManager.GetString("Merge_UpdateNullValues", resourceCulture);
            }
        }
        
        public static string MetaTypes {
            get {
                return ResourceManager.GetString("MetaTypes", resourceCulture);
            }
        }
        
        public static string ModifyAggregationLimit {
            get {
                return ResourceManager.GetString("ModifyAggregationLimit", resourceCulture);
            }
        }
        
        public static string ModifyEntityType {
            get {
                return ResourceManager.GetString("ModifyEntityType", resourceCulture);
            }
        }
        
        public static string ModifyRelationshipType {
            get {
                return ResourceManager.GetString("ModifyRelationshipType", resourceCulture);
            }
        }
        
        public static string Move_Bottom {
            get {
                return ResourceManager.GetString("Move_Bottom", resourceCulture);
            }
        }
        
        public static string Move_Down {
            get {
                return ResourceManager.GetString("Move_Down", resourceCulture);
            }
        }
        
        public static string Move_Top {
            get {
                return ResourceManager.GetString("Move_Top", resourceCulture);
            }
        }
        
        public static string Move_Up {
            get {
                return ResourceManager.GetString("Move_Up", resourceCulture);
            }
        }
        
        public static string MultipleDocuments_Overview {
            get {
                return ResourceManager.GetString("MultipleDocuments_Overview", resourceCulture);
            }
        }
        
        public static string MultipleDocuments_Preview {
            get {
                return ResourceManager.GetString("MultipleDocuments_Preview", resourceCulture);
            }
        }
        
        public static string MultipleDocuments_Text {
            get {
                return ResourceManager.GetString("MultipleDocuments_Text", resourceCulture);
            }
        }
        
        public static string MultipleItemsSelectedIncludingQuery {
            get {
                return ResourceManager.GetString("MultipleItemsSelectedIncludingQuery", resourceCulture);
            }
        }
        
        public static string MultipleProvenanceSourceSelected {
            get {
                return ResourceManager.GetString("MultipleProvenanceSourceSelected", resourceCulture);
            }
        }
        
        public static string Multipoint {
            get {
                return ResourceManager.GetString("Multipoint", resourceCulture);
            }
        }
        
        public static string MultiSelectionLimitBannerTextFormat {
            get {
                return ResourceManager.GetString("MultiSelectionLimitBannerTextFormat", resourceCulture);
            }
        }
        
        public static string MultiSelectionLimitWarning {
            get {
                return ResourceManager.GetString("MultiSelectionLimitWarning", resourceCulture);
            }
        }
        
        public static string MyOrganizationTooltip {
            get {
                return ResourceManager.GetString("MyOrganizationTooltip", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NavigateTo {
            get {
                return ResourceManager.GetString("NavigateTo", resourceCulture);
            }
        }
        
        public static string NewEntity {
            get {
                return ResourceManager.GetString("NewEntity", resourceCulture);
            }
        }
        
        public static string NewEntityPlaceHolder {
            get {
                return ResourceManager.GetString("NewEntityPlaceHolder", resourceCulture);
            }
        }
        
        public static string NewEntityType {
            get {
                return ResourceManager.GetString("NewEntityType", resourceCulture);
            }
        }
        
        public static string NewFileKnowledgeGraphName {
            get {
                return ResourceManager.GetString("NewFileKnowledgeGraphName", resourceCulture);
            }
        }
        
        public static string NewPropertyName {
            get {
                return ResourceManager.GetString("NewPropertyName", resourceCulture);
            }
        }
        
        public static string NewQuery {
            get {
                return ResourceManager.GetString("NewQuery", resourceCulture);
            }
        }
        
        public static string NewRelationship {
            get {
                return ResourceManager.GetString("NewRelationship", resourceCulture);
            }
        }
        
        public static string NewRelationshipType {
            get {
                return ResourceManager.GetString("NewRelationshipType", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string Nonspatial {
            get {
                return ResourceManager.GetString("Nonspatial", resourceCulture);
            }
        }
        
        public static string NonspatialHeader {
            get {
                return ResourceManager.GetString("NonspatialHeader", resourceCulture);
            }
        }
        
        public static string NonspatialInfo {
            get {
                return ResourceManager.GetString("NonspatialInfo", resourceCulture);
            }
        }
        
        public static string NonspatialTip {
            get {
                return ResourceManager.GetString("NonspatialTip", resourceCulture);
            }
        }
        
        public static string NoQueryFound {
            get {
                return ResourceManager.GetString("NoQueryFound", resourceCulture);
            }
        }
        
        public static string NoShareToGroupPrivilegeTooltip {
            get {
                return ResourceManager.GetString("NoShareToGroupPrivilegeTooltip", resourceCulture);
            }
        }
        
        public static string NoShareToOrgPrivilegeTooltip {
            get {
                return ResourceManager.GetString("NoShareToOrgPrivilegeTooltip", resourceCulture);
            }
        }
        
        public static string NoShareToPublicPrivilegeTooltip {
            get {
                return ResourceManager.GetString("NoShareToPublicPrivilegeTooltip", resourceCulture);
            }
        }
        
        public static string Null {
            get {
                return ResourceManager.GetString("Null", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenDocument {
            get {
                return ResourceManager.GetString("OpenDocument", resourceCulture);
            }
        }
        
        public static string OpeningDocument {
            get {
                return ResourceManager.GetString("OpeningDocument", resourceCulture);
            }
        }
        
        public static string OpeningDocumentFailed {
            get {
                return ResourceManager.GetString("OpeningDocumentFailed", resourceCulture);
            }
        }
        
        public static string OpeningKnowledgeGraphProgressor {
            get {
                return ResourceManager.GetString("OpeningKnowledgeGraphProgressor", resourceCulture);
            }
        }
        
        public static string OpenTextEditor {
            get {
                return ResourceManager.GetString("OpenTextEditor", resourceCulture);
            }
        }
        
        public static string Operations {
            get {
                return ResourceManager.GetString("Operations", resourceCulture);
            }
        }
        
        public static string OptionsPageLoadFileDialogCaption {
            get {
                return ResourceManager.GetString("OptionsPageLoadFileDialogCaption", resourceCulture);
            }
        }
        
        public static string OptionsPageLoadFileExtensionsError {
            get {
                return ResourceManager.GetString("OptionsPageLoadFileExtensionsError", resourceCulture);
            }
        }
        
        public static string OptionsPageLoadFileExtensionsNoneError {
            get {
                return ResourceManager.GetString("OptionsPageLoadFileExtensionsNoneError", resourceCulture);
            }
        }
        
        public static string OptionsPageSaveFileDialogCaption {
            get {
                return ResourceManager.GetString("OptionsPageSaveFileDialogCaption", resourceCulture);
            }
        }
        
        public static string OptionsPageSaveFileExtensionsError {
            get {
                return ResourceManager.GetString("OptionsPageSaveFileExtensionsError", resourceCulture);
            }
        }
        
        public static string Origin {
            get {
                return ResourceManager.GetString("Origin", resourceCulture);
            }
        }
        
        public static string OriginToDestination {
            get {
                return ResourceManager.GetString("OriginToDestination", resourceCulture);
            }
        }
        
        public static string OutOfSync {
            get {
                return ResourceManager.GetString("OutOfSync", resourceCulture);
            }
        }
        
        public static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }
        
        public static string PartialPropertiesWarning {
            get {
                return ResourceManager.GetString("PartialPropertiesWarning", resourceCulture);
            }
        }
        
        public static string PartialProvenanceWarning {
            get {
                return ResourceManager.GetString("PartialProvenanceWarning", resourceCulture);
            }
        }
        
        public static string PartialRelationshipWarning {
            get {
                return ResourceManager.GetString("PartialRelationshipWarning", resourceCulture);
            }
        }
        
        public static string PartialTextWarning {
            get {
                return ResourceManager.GetString("PartialTextWarning", resourceCulture);
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string Pattern {
            get {
                return ResourceManager.GetString("Pattern", resourceCulture);
            }
        }
        
        public static string PendingChanges {
            get {
                return ResourceManager.GetString("PendingChanges", resourceCulture);
            }
        }
        
        public static string PendingChanges_Provenance {
            get {
                return ResourceManager.GetString("PendingChanges_Provenance", resourceCulture);
            }
        }
        
        public static string PendingChanges_Relationships {
            get {
                return ResourceManager.GetString("PendingChanges_Relationships", resourceCulture);
            }
        }
        
        public static string PendingChanges_SavedQueries {
            get {
                return ResourceManager.GetString("PendingChanges_SavedQueries", resourceCulture);
            }
        }
        
        public static string PendingChanges_Text {
            get {
                return ResourceManager.GetString("PendingChanges_Text", resourceCulture);
            }
        }
        
        public static string PendingChangesTitle {
            get {
                return ResourceManager.GetString("PendingChangesTitle", resourceCulture);
            }
        }
        
        public static string PlaceholderText_EnterNewValue {
            get {
                return ResourceManager.GetString("PlaceholderText_EnterNewValue", resourceCulture);
            }
        }
        
        public static string PlaceholderText_NotEditable {
            get {
                return ResourceManager.GetString("PlaceholderText_NotEditable", resourceCulture);
            }
        }
        
        public static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
        
        public static string Polygon {
            get {
                return ResourceManager.GetString("Polygon", resourceCulture);
            }
        }
        
        public static string Polyline {
            get {
                return ResourceManager.GetString("Polyline", resourceCulture);
            }
        }
        
        public static string PortalFolderRoot {
            get {
                return ResourceManager.GetString("PortalFolderRoot", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string Progressor_CreatingInvestigation {
            get {
                return ResourceManager.GetString("Progressor_CreatingInvestigation", resourceCulture);
            }
        }
        
        public static string Progressor_SelectingData {
            get {
                return ResourceManager.GetString("Progressor_SelectingData", resourceCulture);
            }
        }
        
        public static string Progressor_UpdatingDisplay {
            get {
                return ResourceManager.GetString("Progressor_UpdatingDisplay", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_DataModelVisualizationConfiguration {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_DataModelVisualizationConfiguration", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_DataModelVisualizationConfigurations {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_DataModelVisualizationConfigurations", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_Entity {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_Entity", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_FilteredFindPathsConfiguration {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_FilteredFindPathsConfiguration", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_FilteredFindPathsConfigurations {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_FilteredFindPathsConfigurations", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_Investigation {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_Investigation", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_InvestigationFolder {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_InvestigationFolder", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_KnowledgeGraph {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_KnowledgeGraph", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_KnowledgeGraphFolder {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_KnowledgeGraphFolder", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_LoadDataConfiguration {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_LoadDataConfiguration", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_LoadDataConfigurations {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_LoadDataConfigurations", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_MetaType {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_MetaType", resourceCulture);
            }
        }
        
        public static string ProjectItem_DisplayType_Relationship {
            get {
                return ResourceManager.GetString("ProjectItem_DisplayType_Relationship", resourceCulture);
            }
        }
        
        public static string ProjectItemAddToX {
            get {
                return ResourceManager.GetString("ProjectItemAddToX", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string PropertiesDeletePrompt {
            get {
                return ResourceManager.GetString("PropertiesDeletePrompt", resourceCulture);
            }
        }
        
        public static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        public static string Property_Designer {
            get {
                return ResourceManager.GetString("Property_Designer", resourceCulture);
            }
        }
        
        public static string Property_Designer_Tooltip {
            get {
                return ResourceManager.GetString("Property_Designer_Tooltip", resourceCulture);
            }
        }
        
        public static string Property_OutOfSync_Description {
            get {
                return ResourceManager.GetString("Property_OutOfSync_Description", resourceCulture);
            }
        }
        
        public static string PropertyDeletePrompt {
            get {
                return ResourceManager.GetString("PropertyDeletePrompt", resourceCulture);
            }
        }
        
        public static string PropertyHiddenInfo {
            get {
                return ResourceManager.GetString("PropertyHiddenInfo", resourceCulture);
            }
        }
        
        public static string PropertyHiddenToastHeader {
            get {
                return ResourceManager.GetString("PropertyHiddenToastHeader", resourceCulture);
            }
        }
        
        public static string PropertyMaybeHiddenMessage {
            get {
                return ResourceManager.GetString("PropertyMaybeHiddenMessage", resourceCulture);
            }
        }
        
        public static string PropertyName {
            get {
                return ResourceManager.GetString("PropertyName", resourceCulture);
            }
        }
        
        public static string PropertyNameLabel {
            get {
                return ResourceManager.GetString("PropertyNameLabel", resourceCulture);
            }
        }
    }
}
