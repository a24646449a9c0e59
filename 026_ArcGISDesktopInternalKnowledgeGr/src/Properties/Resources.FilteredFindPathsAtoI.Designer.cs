namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties {
    public partial class Resources {
        
        public static string EditOp_AddProvenance {
            get {
                return ResourceManager.GetString("EditOp_AddProvenance", resourceCulture);
            }
        }
        
        public static string EditOp_UpdatePropValues {
            get {
                return ResourceManager.GetString("EditOp_UpdatePropValues", resourceCulture);
            }
        }

        public static string EditsOccurredRefreshResults {
            get {
                return ResourceManager.GetString("EditsOccurredRefreshResults", resourceCulture);
            }
        }

        public static string EmptyQueryError {
            get {
                return ResourceManager.GetString("EmptyQueryError", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string EnableEditing {
            get {
                return ResourceManager.GetString("EnableEditing", resourceCulture);
            }
        }
        
        public static string EnableEditing_Add {
            get {
                return ResourceManager.GetString("EnableEditing_Add", resourceCulture);
            }
        }

        public static string EnableEditing_Delete {
            get {
                return ResourceManager.GetString("EnableEditing_Delete", resourceCulture);
            }
        }
        
        public static string EnableEditing_Update {
            get {
                return ResourceManager.GetString("EnableEditing_Update", resourceCulture);
            }
        }
        
        public static string EnableEditing_Update_PropertiesGeometry {
            get {
                return ResourceManager.GetString("EnableEditing_Update_PropertiesGeometry", resourceCulture);
            }
        }
        
        public static string EnableEditing_Update_PropertiesOnly {
            get {
                return ResourceManager.GetString("EnableEditing_Update_PropertiesOnly", resourceCulture);
            }
        }
        
        public static string EnableProvenance {
            get {
                return ResourceManager.GetString("EnableProvenance", resourceCulture);
            }
        }
        
        public static string EnforceProvenance {
            get {
                return ResourceManager.GetString("EnforceProvenance", resourceCulture);
            }
        }
        
        public static string Entities {
            get {
                return ResourceManager.GetString("Entities", resourceCulture);
            }
        }
        
        public static string Entity {
            get {
                return ResourceManager.GetString("Entity", resourceCulture);
            }
        }
        
        public static string EntityAndRelationshipTypes {
            get {
                return ResourceManager.GetString("EntityAndRelationshipTypes", resourceCulture);
            }
        }

        public static string EntityCreationFailed {
            get {
                return ResourceManager.GetString("EntityCreationFailed", resourceCulture);
            }
        }

        public static string EntitySearch_AddToEntityFilters {
            get {
                return ResourceManager.GetString("EntitySearch_AddToEntityFilters", resourceCulture);
            }
        }

        public static string EntitySearch_BusyMessage {
            get {
                return ResourceManager.GetString("EntitySearch_BusyMessage", resourceCulture);
            }
        }

        public static string EntitySearch_ClearFilters {
            get {
                return ResourceManager.GetString("EntitySearch_ClearFilters", resourceCulture);
            }
        }
        
        public static string EntitySearch_CreateNewEntityInstance {
            get {
                return ResourceManager.GetString("EntitySearch_CreateNewEntityInstance", resourceCulture);
            }
        }

        public static string EntitySearch_Entities {
            get {
                return ResourceManager.GetString("EntitySearch_Entities", resourceCulture);
            }
        }
        
        public static string EntitySearch_EntityTypes {
            get {
                return ResourceManager.GetString("EntitySearch_EntityTypes", resourceCulture);
            }
        }

        public static string EntitySearch_FindByNumericPropertyValueCaption {
            get {
                return ResourceManager.GetString("EntitySearch_FindByNumericPropertyValueCaption", resourceCulture);
            }
        }
        
        public static string EntitySearch_FindByNumericPropertyValueClickHint {
            get {
                return ResourceManager.GetString("EntitySearch_FindByNumericPropertyValueClickHint", resourceCulture);
            }
        }
        
        public static string EntitySearch_NoResultMessage {
            get {
                return ResourceManager.GetString("EntitySearch_NoResultMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_PropertyName {
            get {
                return ResourceManager.GetString("EntitySearch_PropertyName", resourceCulture);
            }
        }
        
        public static string EntitySearch_PropertyNotInDataModelMessage {
            get {
                return ResourceManager.GetString("EntitySearch_PropertyNotInDataModelMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_PropertyValue {
            get {
                return ResourceManager.GetString("EntitySearch_PropertyValue", resourceCulture);
            }
        }
        
        public static string EntitySearch_ResetSearch {
            get {
                return ResourceManager.GetString("EntitySearch_ResetSearch", resourceCulture);
            }
        }
        
        public static string EntitySearch_SearchEntitiesByNumericMessage {
            get {
                return ResourceManager.GetString("EntitySearch_SearchEntitiesByNumericMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_SearchEntityOrEntityTypeMessage {
            get {
                return ResourceManager.GetString("EntitySearch_SearchEntityOrEntityTypeMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_SearchManagerError {
            get {
                return ResourceManager.GetString("EntitySearch_SearchManagerError", resourceCulture);
            }
        }
        
        public static string EntitySearch_SearchNotSupportedWarningMessage {
            get {
                return ResourceManager.GetString("EntitySearch_SearchNotSupportedWarningMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_SearchResultCaption {
            get {
                return ResourceManager.GetString("EntitySearch_SearchResultCaption", resourceCulture);
            }
        }
        
        public static string EntitySearch_SelectEntityTypeMessage {
            get {
                return ResourceManager.GetString("EntitySearch_SelectEntityTypeMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_SetDestinationEntityCaption {
            get {
                return ResourceManager.GetString("EntitySearch_SetDestinationEntityCaption", resourceCulture);
            }
        }
        
        public static string EntitySearch_TypeToSearchGeneralMessage {
            get {
                return ResourceManager.GetString("EntitySearch_TypeToSearchGeneralMessage", resourceCulture);
            }
        }
        
        public static string EntitySearch_TypeToSearchMessage {
            get {
                return ResourceManager.GetString("EntitySearch_TypeToSearchMessage", resourceCulture);
            }
        }

        public static string EntityTypeCreationFailed {
            get {
                return ResourceManager.GetString("EntityTypeCreationFailed", resourceCulture);
            }
        }
        
        public static string EntityTypeEmptyError {
            get {
                return ResourceManager.GetString("EntityTypeEmptyError", resourceCulture);
            }
        }

        public static string EntityTypeError {
            get {
                return ResourceManager.GetString("EntityTypeError", resourceCulture);
            }
        }

        public static string EntityTypeExistsError {
            get {
                return ResourceManager.GetString("EntityTypeExistsError", resourceCulture);
            }
        }

        public static string EntityTypeName {
            get {
                return ResourceManager.GetString("EntityTypeName", resourceCulture);
            }
        }

        public static string EntityTypeNotSelected {
            get {
                return ResourceManager.GetString("EntityTypeNotSelected", resourceCulture);
            }
        }
        
        public static string EntityTypes {
            get {
                return ResourceManager.GetString("EntityTypes", resourceCulture);
            }
        }
        
        public static string EntityTypeSelector {
            get {
                return ResourceManager.GetString("EntityTypeSelector", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string Error_BadName {
            get {
                return ResourceManager.GetString("Error_BadName", resourceCulture);
            }
        }
        
        public static string Error_DataModel {
            get {
                return ResourceManager.GetString("Error_DataModel", resourceCulture);
            }
        }
        
        public static string Error_ExistingEdits {
            get {
                return ResourceManager.GetString("Error_ExistingEdits", resourceCulture);
            }
        }
        
        public static string Error_Unexpected {
            get {
                return ResourceManager.GetString("Error_Unexpected", resourceCulture);
            }
        }
        
        public static string ErrorMessage_ServiceUnreachable {
            get {
                return ResourceManager.GetString("ErrorMessage_ServiceUnreachable", resourceCulture);
            }
        }

        public static string EveryoneTooltip {
            get {
                return ResourceManager.GetString("EveryoneTooltip", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportDataModelDesign {
            get {
                return ResourceManager.GetString("ExportDataModelDesign", resourceCulture);
            }
        }
        
        public static string ExportFfpFile {
            get {
                return ResourceManager.GetString("ExportFfpFile", resourceCulture);
            }
        }
        
        public static string Extract_Text {
            get {
                return ResourceManager.GetString("Extract Text", resourceCulture);
            }
        }
        
        public static string ExtractingText {
            get {
                return ResourceManager.GetString("ExtractingText", resourceCulture);
            }
        }
        
        public static string ExtractingTextPrompt {
            get {
                return ResourceManager.GetString("ExtractingTextPrompt", resourceCulture);
            }
        }
        
        public static string ExtractText {
            get {
                return ResourceManager.GetString("ExtractText", resourceCulture);
            }
        }
        
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }

        public static string FailedKGOpen {
            get {
                return ResourceManager.GetString("FailedKGOpen", resourceCulture);
            }
        }
        
        public static string Ffp_ActivateDeactivateMaxPathLengthSettingCaption {
            get {
                return ResourceManager.GetString("Ffp_ActivateDeactivateMaxPathLengthSettingCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ActivateSelectionCaption {
            get {
                return ResourceManager.GetString("Ffp_ActivateSelectionCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddNewFilterCaption {
            get {
                return ResourceManager.GetString("Ffp_AddNewFilterCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddNewItemCaption {
            get {
                return ResourceManager.GetString("Ffp_AddNewItemCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddPathsToCaption {
            get {
                return ResourceManager.GetString("Ffp_AddPathsToCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddPropertyFilterCaption {
            get {
                return ResourceManager.GetString("Ffp_AddPropertyFilterCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddQueriedEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_AddQueriedEntitiesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddSelectedEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_AddSelectedEntitiesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddSelectedEntitiesToPathFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_AddSelectedEntitiesToPathFiltersCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddSelectedItemsToPathFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_AddSelectedItemsToPathFiltersCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddSelectedRelationshipsToPathFiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_AddSelectedRelationshipsToPathFiltersCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AddToCaption {
            get {
                return ResourceManager.GetString("Ffp_AddToCaption", resourceCulture);
            }
        }

        public static string Ffp_AllEntities {
            get {
                return ResourceManager.GetString("Ffp_AllEntities", resourceCulture);
            }
        }

        public static string Ffp_AllEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_AllEntitiesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AllInstancesCaption {
            get {
                return ResourceManager.GetString("Ffp_AllInstancesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AllOriginsAllDestinations {
            get {
                return ResourceManager.GetString("Ffp_AllOriginsAllDestinations", resourceCulture);
            }
        }
        
        public static string Ffp_AllOriginsAnyDestination {
            get {
                return ResourceManager.GetString("Ffp_AllOriginsAnyDestination", resourceCulture);
            }
        }

        public static string Ffp_AllowClosedPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_AllowClosedPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AllPathModeCaption {
            get {
                return ResourceManager.GetString("Ffp_AllPathModeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AllPathModeDescription {
            get {
                return ResourceManager.GetString("Ffp_AllPathModeDescription", resourceCulture);
            }
        }

        public static string Ffp_AllRelationshipsCaption {
            get {
                return ResourceManager.GetString("Ffp_AllRelationshipsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AnyEntityCaption {
            get {
                return ResourceManager.GetString("Ffp_AnyEntityCaption", resourceCulture);
            }
        }
        
        public static string Ffp_AnyOriginAllDestinations {
            get {
                return ResourceManager.GetString("Ffp_AnyOriginAllDestinations", resourceCulture);
            }
        }
        
        public static string Ffp_AnyOriginAnyDestination {
            get {
                return ResourceManager.GetString("Ffp_AnyOriginAnyDestination", resourceCulture);
            }
        }
        
        public static string Ffp_ApplyToCaption {
            get {
                return ResourceManager.GetString("Ffp_ApplyToCaption", resourceCulture);
            }
        }
        
        public static string Ffp_BackToEntitiesModeCaption {
            get {
                return ResourceManager.GetString("Ffp_BackToEntitiesModeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CalculatingResultsMessage {
            get {
                return ResourceManager.GetString("Ffp_CalculatingResultsMessage", resourceCulture);
            }
        }
        
        public static string Ffp_CancellingPreparePreview {
            get {
                return ResourceManager.GetString("Ffp_CancellingPreparePreview", resourceCulture);
            }
        }
        
        public static string Ffp_ChooseOtherRunOptionsMessage {
            get {
                return ResourceManager.GetString("Ffp_ChooseOtherRunOptionsMessage", resourceCulture);
            }
        }

        public static string Ffp_ClearCaption {
            get {
                return ResourceManager.GetString("Ffp_ClearCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ClearMaxDateCaption {
            get {
                return ResourceManager.GetString("Ffp_ClearMaxDateCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ClearMinDateCaption {
            get {
                return ResourceManager.GetString("Ffp_ClearMinDateCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ClearPreviewSelectionCaption {
            get {
                return ResourceManager.GetString("Ffp_ClearPreviewSelectionCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ClearSelectionCaption {
            get {
                return ResourceManager.GetString("Ffp_ClearSelectionCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CollapseAllPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_CollapseAllPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareContainsCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareContainsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareEndsWithCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareEndsWithCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareEqualCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareEqualCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareGreaterCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareGreaterCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareGreaterOrEqualCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareGreaterOrEqualCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareIsNotNullCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareIsNotNullCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareIsNullCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareIsNullCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareLessCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareLessCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareLessOrEqualCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareLessOrEqualCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareNotContainsCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareNotContainsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareNotEndsWithCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareNotEndsWithCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareNotEqualCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareNotEqualCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareNotStartsWithCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareNotStartsWithCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CompareStartsWithCaption {
            get {
                return ResourceManager.GetString("Ffp_CompareStartsWithCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ConditionAndCaption {
            get {
                return ResourceManager.GetString("Ffp_ConditionAndCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ConditionCaption {
            get {
                return ResourceManager.GetString("Ffp_ConditionCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ConditionOrCaption {
            get {
                return ResourceManager.GetString("Ffp_ConditionOrCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationContainsErrorsMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationContainsErrorsMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationContainsWarningsMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationContainsWarningsMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationCreatedFromNewerVersionMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationCreatedFromNewerVersionMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationHasChangesMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationHasChangesMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationNameCaption {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationNameCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationNameEmptyMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationNameEmptyMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationNameExistsMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationNameExistsMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationNameInvalidMessage {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationNameInvalidMessage", resourceCulture);
            }
        }
        
        public static string Ffp_ConfigurationsCaption {
            get {
                return ResourceManager.GetString("Ffp_ConfigurationsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ConvertedNegativeRelationshipCostsLong {
            get {
                return ResourceManager.GetString("Ffp_ConvertedNegativeRelationshipCostsLong", resourceCulture);
            }
        }
        
        public static string Ffp_ConvertedNegativeRelationshipCostsShort {
            get {
                return ResourceManager.GetString("Ffp_ConvertedNegativeRelationshipCostsShort", resourceCulture);
            }
        }

        public static string Ffp_CostDescription {
            get {
                return ResourceManager.GetString("Ffp_CostDescription", resourceCulture);
            }
        }
        
        public static string Ffp_CreateNewLinkChartWithTemplate {
            get {
                return ResourceManager.GetString("Ffp_CreateNewLinkChartWithTemplate", resourceCulture);
            }
        }

        public static string Ffp_CurrentLinkChartCaption {
            get {
                return ResourceManager.GetString("Ffp_CurrentLinkChartCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CyclesCaption {
            get {
                return ResourceManager.GetString("Ffp_CyclesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_CyclesDescription {
            get {
                return ResourceManager.GetString("Ffp_CyclesDescription", resourceCulture);
            }
        }
        
        public static string Ffp_DaysCaption {
            get {
                return ResourceManager.GetString("Ffp_DaysCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DefaultCostCaption {
            get {
                return ResourceManager.GetString("Ffp_DefaultCostCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DefaultFilteredFindPathsConfigurationName {
            get {
                return ResourceManager.GetString("Ffp_DefaultFilteredFindPathsConfigurationName", resourceCulture);
            }
        }
        
        public static string Ffp_DefaultLayoutOptionDescription {
            get {
                return ResourceManager.GetString("Ffp_DefaultLayoutOptionDescription", resourceCulture);
            }
        }
        
        public static string Ffp_DefaultTemplate {
            get {
                return ResourceManager.GetString("Ffp_DefaultTemplate", resourceCulture);
            }
        }
        
        public static string Ffp_DeleteConfigurationMessage {
            get {
                return ResourceManager.GetString("Ffp_DeleteConfigurationMessage", resourceCulture);
            }
        }
        
        public static string Ffp_DestinationEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_DestinationEntitiesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DestinationEntitiesDisabledWarning {
            get {
                return ResourceManager.GetString("Ffp_DestinationEntitiesDisabledWarning", resourceCulture);
            }
        }
        
        public static string Ffp_DestinationEntityTypeCaption {
            get {
                return ResourceManager.GetString("Ffp_DestinationEntityTypeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DirectionCaption {
            get {
                return ResourceManager.GetString("Ffp_DirectionCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DiscardCaption {
            get {
                return ResourceManager.GetString("Ffp_DiscardCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayNameCaption {
            get {
                return ResourceManager.GetString("Ffp_DisplayNameCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptionDisplayAndTypeName {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptionDisplayAndTypeName", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptionDisplayName {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptionDisplayName", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptions {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptions", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptionShowPropertyPopup {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptionShowPropertyPopup", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptionSortPathLengthAsc {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptionSortPathLengthAsc", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptionSortPathLengthDesc {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptionSortPathLengthDesc", resourceCulture);
            }
        }
        
        public static string Ffp_DisplayOptionTypeName {
            get {
                return ResourceManager.GetString("Ffp_DisplayOptionTypeName", resourceCulture);
            }
        }
        
        public static string Ffp_DurativeCaption {
            get {
                return ResourceManager.GetString("Ffp_DurativeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_DurativeEventDurationCaption {
            get {
                return ResourceManager.GetString("Ffp_DurativeEventDurationCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EnableEventTimeFilterCaption {
            get {
                return ResourceManager.GetString("Ffp_EnableEventTimeFilterCaption", resourceCulture);
            }
        }

        public static string Ffp_EnforceClosedPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_EnforceClosedPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_EntitiesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EntitiesContainErrorsMessage {
            get {
                return ResourceManager.GetString("Ffp_EntitiesContainErrorsMessage", resourceCulture);
            }
        }
        
        public static string Ffp_EntitiesRelationshipsCaption {
            get {
                return ResourceManager.GetString("Ffp_EntitiesRelationshipsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EntityCaption {
            get {
                return ResourceManager.GetString("Ffp_EntityCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EntityTypeCaption {
            get {
                return ResourceManager.GetString("Ffp_EntityTypeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EntityTypesCaption {
            get {
                return ResourceManager.GetString("Ffp_EntityTypesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EntityUsageCaption {
            get {
                return ResourceManager.GetString("Ffp_EntityUsageCaption", resourceCulture);
            }
        }

        public static string Ffp_EventTimeFilterCaption {
            get {
                return ResourceManager.GetString("Ffp_EventTimeFilterCaption", resourceCulture);
            }
        }
        
        public static string Ffp_EventTimeWindowCaption {
            get {
                return ResourceManager.GetString("Ffp_EventTimeWindowCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ExcludeCaption {
            get {
                return ResourceManager.GetString("Ffp_ExcludeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ExcludeFilterSectionDescription {
            get {
                return ResourceManager.GetString("Ffp_ExcludeFilterSectionDescription", resourceCulture);
            }
        }
        
        public static string Ffp_ExistingLinkChartsCaption {
            get {
                return ResourceManager.GetString("Ffp_ExistingLinkChartsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ExpandAllPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_ExpandAllPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FFPConvertedNegativeRelationshipCostsLong {
            get {
                return ResourceManager.GetString("Ffp_FFPConvertedNegativeRelationshipCostsLong", resourceCulture);
            }
        }
        
        public static string Ffp_FilterCaption {
            get {
                return ResourceManager.GetString("Ffp_FilterCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FilteredEntitiesCaption {
            get {
                return ResourceManager.GetString("Ffp_FilteredEntitiesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FilteredFindPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_FilteredFindPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FilteredFindPathsErrorMessage {
            get {
                return ResourceManager.GetString("Ffp_FilteredFindPathsErrorMessage", resourceCulture);
            }
        }
        
        public static string Ffp_FilteredRelationshipsCaption {
            get {
                return ResourceManager.GetString("Ffp_FilteredRelationshipsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FilterPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_FilterPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FiltersCaption {
            get {
                return ResourceManager.GetString("Ffp_FiltersCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FilterTypesCaption {
            get {
                return ResourceManager.GetString("Ffp_FilterTypesCaption", resourceCulture);
            }
        }
        
        public static string Ffp_FindPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_FindPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_ForbidClosedPathsCaption {
            get {
                return ResourceManager.GetString("Ffp_ForbidClosedPathsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_GapCaption {
            get {
                return ResourceManager.GetString("Ffp_GapCaption", resourceCulture);
            }
        }
        
        public static string Ffp_GeneralSettingsCaption {
            get {
                return ResourceManager.GetString("Ffp_GeneralSettingsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_HierarchicalLayoutOptionDescription {
            get {
                return ResourceManager.GetString("Ffp_HierarchicalLayoutOptionDescription", resourceCulture);
            }
        }
        
        public static string Ffp_HoursCaption {
            get {
                return ResourceManager.GetString("Ffp_HoursCaption", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeAllCaption {
            get {
                return ResourceManager.GetString("Ffp_IncludeAllCaption", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeAllTypesInSearchHint {
            get {
                return ResourceManager.GetString("Ffp_IncludeAllTypesInSearchHint", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeCaption {
            get {
                return ResourceManager.GetString("Ffp_IncludeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeOnlyCaption {
            get {
                return ResourceManager.GetString("Ffp_IncludeOnlyCaption", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeOnlyFilterSectionDescription {
            get {
                return ResourceManager.GetString("Ffp_IncludeOnlyFilterSectionDescription", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeOnlyWithInstancesErrorMessage {
            get {
                return ResourceManager.GetString("Ffp_IncludeOnlyWithInstancesErrorMessage", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeTypeCaption {
            get {
                return ResourceManager.GetString("Ffp_IncludeTypeCaption", resourceCulture);
            }
        }
        
        public static string Ffp_IncludeTypeInSearchHint {
            get {
                return ResourceManager.GetString("Ffp_IncludeTypeInSearchHint", resourceCulture);
            }
        }
        
        public static string Ffp_InitializeFromCaption {
            get {
                return ResourceManager.GetString("Ffp_InitializeFromCaption", resourceCulture);
            }
        }
        
        public static string Ffp_InitializeTimeEventsCaption {
            get {
                return ResourceManager.GetString("Ffp_InitializeTimeEventsCaption", resourceCulture);
            }
        }
        
        public static string Ffp_InitializeTimeEventsMessage {
            get {
                return ResourceManager.GetString("Ffp_InitializeTimeEventsMessage", resourceCulture);
            }
        }
    }
}
