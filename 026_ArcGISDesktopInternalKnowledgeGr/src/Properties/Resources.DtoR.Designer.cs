namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties {
    public partial class Resources {
        
        public static string DataModelOutOfSync_CannotRefresh_PendingEdits {
            get {
                return ResourceManager.GetString("DataModelOutOfSync_CannotRefresh_PendingEdits", resourceCulture);
            }
        }
        
        public static string DataModelOutOfSync_CannotRefresh_UnexpectedError {
            get {
                return ResourceManager.GetString("DataModelOutOfSync_CannotRefresh_UnexpectedError", resourceCulture);
            }
        }
        
        public static string DataModelPageWizard_ToolTip {
            get {
                return ResourceManager.GetString("DataModelPageWizard_ToolTip", resourceCulture);
            }
        }
        
        public static string DataModelSyncProgress {
            get {
                return ResourceManager.GetString("DataModelSyncProgress", resourceCulture);
            }
        }
        
        public static string DataModel_UpdateRelationshipType {
            get {
                return ResourceManager.GetString("DataModel_UpdateRelationshipType", resourceCulture);
            }
        }
        
        public static string DataModel_UpdatedPropertiesErrorMessage {
            get {
                return ResourceManager.GetString("DataModel_UpdatedPropertiesErrorMessage", resourceCulture);
            }
        }
        
        public static string DataModel_UpdatedPropertiesMessage {
            get {
                return ResourceManager.GetString("DataModel_UpdatedPropertiesMessage", resourceCulture);
            }
        }
        
        public static string DataType_BigInteger {
            get {
                return ResourceManager.GetString("DataType_BigInteger", resourceCulture);
            }
        }
        
        public static string DataType_Date {
            get {
                return ResourceManager.GetString("DataType_Date", resourceCulture);
            }
        }
        
        public static string DataType_DateOnly {
            get {
                return ResourceManager.GetString("DataType_DateOnly", resourceCulture);
            }
        }
        
        public static string DataType_Double {
            get {
                return ResourceManager.GetString("DataType_Double", resourceCulture);
            }
        }
        
        public static string DataType_GUID {
            get {
                return ResourceManager.GetString("DataType_GUID", resourceCulture);
            }
        }
        
        public static string DataType_Geometry {
            get {
                return ResourceManager.GetString("DataType_Geometry", resourceCulture);
            }
        }
        
        public static string DataType_GlobalID {
            get {
                return ResourceManager.GetString("DataType_GlobalID", resourceCulture);
            }
        }
        
        public static string DataType_Integer {
            get {
                return ResourceManager.GetString("DataType_Integer", resourceCulture);
            }
        }
        
        public static string DataType_OID {
            get {
                return ResourceManager.GetString("DataType_OID", resourceCulture);
            }
        }
        
        public static string DataType_Short {
            get {
                return ResourceManager.GetString("DataType_Short", resourceCulture);
            }
        }
        
        public static string DataType_Single {
            get {
                return ResourceManager.GetString("DataType_Single", resourceCulture);
            }
        }
        
        public static string DataType_Text {
            get {
                return ResourceManager.GetString("DataType_Text", resourceCulture);
            }
        }
        
        public static string DataType_TimeOnly {
            get {
                return ResourceManager.GetString("DataType_TimeOnly", resourceCulture);
            }
        }
        
        public static string DataType_TimestampOffset {
            get {
                return ResourceManager.GetString("DataType_TimestampOffset", resourceCulture);
            }
        }
        
        public static string Dc_EmptyHeaderErrorMessage {
            get {
                return ResourceManager.GetString("Dc_EmptyHeaderErrorMessage", resourceCulture);
            }
        }
        
        public static string Dcp_ApplyPendingChangesMessage {
            get {
                return ResourceManager.GetString("Dcp_ApplyPendingChangesMessage", resourceCulture);
            }
        }
        
        public static string Dcp_Caption {
            get {
                return ResourceManager.GetString("Dcp_Caption", resourceCulture);
            }
        }
        
        public static string Dcp_DefaultConfiguration {
            get {
                return ResourceManager.GetString("Dcp_DefaultConfiguration", resourceCulture);
            }
        }
        
        public static string Dcp_ExportConfiguration {
            get {
                return ResourceManager.GetString("Dcp_ExportConfiguration", resourceCulture);
            }
        }
        
        public static string Dcp_PendingChanges {
            get {
                return ResourceManager.GetString("Dcp_PendingChanges", resourceCulture);
            }
        }
        
        public static string DefaultEntityName {
            get {
                return ResourceManager.GetString("DefaultEntityName", resourceCulture);
            }
        }
        
        public static string DefaultName {
            get {
                return ResourceManager.GetString("DefaultName", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteDefaultLayerProps {
            get {
                return ResourceManager.GetString("DeleteDefaultLayerProps", resourceCulture);
            }
        }
        
        public static string DeleteFailed {
            get {
                return ResourceManager.GetString("DeleteFailed", resourceCulture);
            }
        }
        
        public static string DeleteItemPrompt {
            get {
                return ResourceManager.GetString("DeleteItemPrompt", resourceCulture);
            }
        }
        
        public static string DeleteItemsPrompt {
            get {
                return ResourceManager.GetString("DeleteItemsPrompt", resourceCulture);
            }
        }
        
        public static string DeleteProperties {
            get {
                return ResourceManager.GetString("DeleteProperties", resourceCulture);
            }
        }
        
        public static string DeleteProperty {
            get {
                return ResourceManager.GetString("DeleteProperty", resourceCulture);
            }
        }
        
        public static string DeleteProvenance {
            get {
                return ResourceManager.GetString("DeleteProvenance", resourceCulture);
            }
        }
        
        public static string DeleteProvenances {
            get {
                return ResourceManager.GetString("DeleteProvenances", resourceCulture);
            }
        }
        
        public static string DeleteType {
            get {
                return ResourceManager.GetString("DeleteType", resourceCulture);
            }
        }
        
        public static string DeleteTypes {
            get {
                return ResourceManager.GetString("DeleteTypes", resourceCulture);
            }
        }
        
        public static string Deleting {
            get {
                return ResourceManager.GetString("Deleting", resourceCulture);
            }
        }
        
        public static string DestinationToOrigin {
            get {
                return ResourceManager.GetString("DestinationToOrigin", resourceCulture);
            }
        }
        
        public static string DifferentDocuments {
            get {
                return ResourceManager.GetString("DifferentDocuments", resourceCulture);
            }
        }
        
        public static string DifferentProvenances {
            get {
                return ResourceManager.GetString("DifferentProvenances", resourceCulture);
            }
        }
        
        public static string DifferentRelationshipDirection {
            get {
                return ResourceManager.GetString("DifferentRelationshipDirection", resourceCulture);
            }
        }
        
        public static string DifferentRelationships {
            get {
                return ResourceManager.GetString("DifferentRelationships", resourceCulture);
            }
        }
        
        public static string DifferentTypes {
            get {
                return ResourceManager.GetString("DifferentTypes", resourceCulture);
            }
        }
        
        public static string DifferentValues {
            get {
                return ResourceManager.GetString("DifferentValues", resourceCulture);
            }
        }
        
        public static string DifferentValuesOf {
            get {
                return ResourceManager.GetString("DifferentValuesOf", resourceCulture);
            }
        }
        
        public static string DiscardQuery {
            get {
                return ResourceManager.GetString("DiscardQuery", resourceCulture);
            }
        }
        
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        public static string EditFailed {
            get {
                return ResourceManager.GetString("EditFailed", resourceCulture);
            }
        }
        
        public static string EditOp_AddNewEntity {
            get {
                return ResourceManager.GetString("EditOp_AddNewEntity", resourceCulture);
            }
        }
        
        public static string Ffp_TimeEventPropertiesNotSetWarning {
            get {
                return ResourceManager.GetString("Ffp_TimeEventPropertiesNotSetWarning", resourceCulture);
            }
        }
        
        public static string Ffp_TooFewEntitiesMessage {
            get {
                return ResourceManager.GetString("Ffp_TooFewEntitiesMessage", resourceCulture);
            }
        }
        
        public static string Ffp_TypeIsUsedInMultipleDestinationsWarning {
            get {
                return ResourceManager.GetString("Ffp_TypeIsUsedInMultipleDestinationsWarning", resourceCulture);
            }
        }
        
        public static string Ffp_TypeIsUsedInMultipleExclusionsWarning {
            get {
                return ResourceManager.GetString("Ffp_TypeIsUsedInMultipleExclusionsWarning", resourceCulture);
            }
        }
        
        public static string Ffp_TypeIsUsedInMultipleInclusionsWarning {
            get {
                return ResourceManager.GetString("Ffp_TypeIsUsedInMultipleInclusionsWarning", resourceCulture);
            }
        }
        
        public static string Ffp_TypeIsUsedInMultipleOptionalWaypointsWarning {
            get {
                return ResourceManager.GetString("Ffp_TypeIsUsedInMultipleOptionalWaypointsWarning", resourceCulture);
            }
        }
        
        public static string Ffp_TypeIsUsedInMultipleOriginsWarning {
            get {
                return ResourceManager.GetString("Ffp_TypeIsUsedInMultipleOriginsWarning", resourceCulture);
            }
        }
        
        public static string Ffp_TypeNotValidMessage {
            get {
                return ResourceManager.GetString("Ffp_TypeNotValidMessage", resourceCulture);
            }
        }
        
        public static string FilteredFindPathsConfigurations {
            get {
                return ResourceManager.GetString("FilteredFindPathsConfigurations", resourceCulture);
            }
        }
        
        public static string FullTimeEventDataErrorMessage {
            get {
                return ResourceManager.GetString("FullTimeEventDataErrorMessage", resourceCulture);
            }
        }
        
        public static string GeometryTypeMultiPoint {
            get {
                return ResourceManager.GetString("GeometryTypeMultiPoint", resourceCulture);
            }
        }
        
        public static string GeometryTypePoint {
            get {
                return ResourceManager.GetString("GeometryTypePoint", resourceCulture);
            }
        }
        
        public static string GeometryTypePolygon {
            get {
                return ResourceManager.GetString("GeometryTypePolygon", resourceCulture);
            }
        }
        
        public static string GeometryTypePolyline {
            get {
                return ResourceManager.GetString("GeometryTypePolyline", resourceCulture);
            }
        }
        
        public static string GeometryTypeUnknown {
            get {
                return ResourceManager.GetString("GeometryTypeUnknown", resourceCulture);
            }
        }
        
        public static string ImportDataModelDesign {
            get {
                return ResourceManager.GetString("ImportDataModelDesign", resourceCulture);
            }
        }
        
        public static string ImportFfpFile {
            get {
                return ResourceManager.GetString("ImportFfpFile", resourceCulture);
            }
        }
        
        public static string ImportLoadDataConfiguration {
            get {
                return ResourceManager.GetString("ImportLoadDataConfiguration", resourceCulture);
            }
        }
        
        public static string InvalidUrl {
            get {
                return ResourceManager.GetString("InvalidUrl", resourceCulture);
            }
        }
        
        public static string Investigation {
            get {
                return ResourceManager.GetString("Investigation", resourceCulture);
            }
        }
        
        public static string InvestigationLowerCase {
            get {
                return ResourceManager.GetString("InvestigationLowerCase", resourceCulture);
            }
        }
        
        public static string InvestigationNameEmpty {
            get {
                return ResourceManager.GetString("InvestigationNameEmpty", resourceCulture);
            }
        }
        
        public static string InvestigationPageWizard_ToolTip {
            get {
                return ResourceManager.GetString("InvestigationPageWizard_ToolTip", resourceCulture);
            }
        }
        
        public static string InvestigationPageWizard_UILockWarning {
            get {
                return ResourceManager.GetString("InvestigationPageWizard_UILockWarning", resourceCulture);
            }
        }
        
        public static string InvestigationPage_InvestigationNameEmptyErrorMessage {
            get {
                return ResourceManager.GetString("InvestigationPage_InvestigationNameEmptyErrorMessage", resourceCulture);
            }
        }
        
        public static string InvestigationPage_InvestigationNameNotUniqueErrorMessage {
            get {
                return ResourceManager.GetString("InvestigationPage_InvestigationNameNotUniqueErrorMessage", resourceCulture);
            }
        }
        
        public static string InvestigationView {
            get {
                return ResourceManager.GetString("InvestigationView", resourceCulture);
            }
        }
        
        public static string KGSB_SelectableObjectFormat {
            get {
                return ResourceManager.GetString("KGSB_SelectableObjectFormat", resourceCulture);
            }
        }
        
        public static string KGSB_StatusFormat {
            get {
                return ResourceManager.GetString("KGSB_StatusFormat", resourceCulture);
            }
        }
        
        public static string Kgv_IsSearching {
            get {
                return ResourceManager.GetString("Kgv_IsSearching", resourceCulture);
            }
        }
        
        public static string Kgv_SearchReturnedNoResultsMessage {
            get {
                return ResourceManager.GetString("Kgv_SearchReturnedNoResultsMessage", resourceCulture);
            }
        }
        
        public static string KnowledgeGraph {
            get {
                return ResourceManager.GetString("KnowledgeGraph", resourceCulture);
            }
        }
        
        public static string KnowledgeGraphPageWizard_SelectExistingKnowledgeGraphCaption {
            get {
                return ResourceManager.GetString("KnowledgeGraphPageWizard_SelectExistingKnowledgeGraphCaption", resourceCulture);
            }
        }
        
        public static string OpenConfigurationDialogTitle {
            get {
                return ResourceManager.GetString("OpenConfigurationDialogTitle", resourceCulture);
            }
        }
        
        public static string RefreshError_Unexpected {
            get {
                return ResourceManager.GetString("RefreshError_Unexpected", resourceCulture);
            }
        }
    }
}
