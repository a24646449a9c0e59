namespace ArcGIS.Desktop.Internal.Indoors {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreateCategoryWizardRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Indoors.LocalResources.CreateCategoryWizardRes", typeof(CreateCategoryWizardRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Gets a localized string for a given key, processing any ordered parameters.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            return str;
        }

        public static string AdditionalProperties {
            get {
                return GetResourceString("AdditionalProperties");
            }
        }
        
        public static string AddToTemplate {
            get {
                return GetResourceString("AddToTemplate");
            }
        }
        
        public static string Alias {
            get {
                return GetResourceString("Alias");
            }
        }
        
        public static string AssignedTo {
            get {
                return GetResourceString("AssignedTo");
            }
        }
        
        public static string AutomationId_LayersTreeView {
            get {
                return GetResourceString("AutomationId_LayersTreeView");
            }
        }
        
        public static string AutomationId_SearchFieldsDatagridRow {
            get {
                return GetResourceString("AutomationId_SearchFieldsDatagridRow");
            }
        }
        
        public static string AvailableFields {
            get {
                return GetResourceString("AvailableFields");
            }
        }
        
        public static string CategoryGroup {
            get {
                return GetResourceString("CategoryGroup");
            }
        }
        
        public static string CategoryName {
            get {
                return GetResourceString("CategoryName");
            }
        }
        
        public static string CreatedBy {
            get {
                return GetResourceString("CreatedBy");
            }
        }
        
        public static string CreatedOnDate {
            get {
                return GetResourceString("CreatedOnDate");
            }
        }
        
        public static string DataType {
            get {
                return GetResourceString("DataType");
            }
        }
        
        public static string Display {
            get {
                return GetResourceString("Display");
            }
        }
        
        public static string FacilityID {
            get {
                return GetResourceString("FacilityID");
            }
        }
        
        public static string FacilityName {
            get {
                return GetResourceString("FacilityName");
            }
        }
        
        public static string FacilityProperties {
            get {
                return GetResourceString("FacilityProperties");
            }
        }
        
        public static string FieldName {
            get {
                return GetResourceString("FieldName");
            }
        }
        
        public static string Fields {
            get {
                return GetResourceString("Fields");
            }
        }
        
        public static string Float {
            get {
                return GetResourceString("Float");
            }
        }
        
        public static string HighResolution {
            get {
                return GetResourceString("HighResolution");
            }
        }
        
        public static string HighResolutionDimensions {
            get {
                return GetResourceString("HighResolutionDimensions");
            }
        }
        
        public static string InstructionText_DefineCategory1 {
            get {
                return GetResourceString("InstructionText_DefineCategory1");
            }
        }
        
        public static string InstructionText_DefineCategory2 {
            get {
                return GetResourceString("InstructionText_DefineCategory2");
            }
        }
        
        public static string InstructionText_Display {
            get {
                return GetResourceString("InstructionText_Display");
            }
        }
        
        public static string InstructionText_Expression {
            get {
                return GetResourceString("InstructionText_Expression");
            }
        }
        
        public static string InstructionText_FacilityID {
            get {
                return GetResourceString("InstructionText_FacilityID");
            }
        }
        
        public static string InstructionText_FieldMappingOnFloorAwareMap {
            get {
                return GetResourceString("InstructionText_FieldMappingOnFloorAwareMap");
            }
        }
        
        public static string InstructionText_FieldMappings {
            get {
                return GetResourceString("InstructionText_FieldMappings");
            }
        }
        
        public static string InstructionText_GroupIcons {
            get {
                return GetResourceString("InstructionText_GroupIcons");
            }
        }
        
        public static string InstructionText_Icons {
            get {
                return GetResourceString("InstructionText_Icons");
            }
        }
        
        public static string InstructionText_Icons_LinePolygon {
            get {
                return GetResourceString("InstructionText_Icons_LinePolygon");
            }
        }
        
        public static string InstructionText_LevelID {
            get {
                return GetResourceString("InstructionText_LevelID");
            }
        }
        
        public static string InstructionText_SearchFields {
            get {
                return GetResourceString("InstructionText_SearchFields");
            }
        }
        
        public static string InstructionText_Subtitle {
            get {
                return GetResourceString("InstructionText_Subtitle");
            }
        }
        
        public static string InstructionText_SuggestionsTemplate {
            get {
                return GetResourceString("InstructionText_SuggestionsTemplate");
            }
        }
        
        public static string InstructionText_UniqueID {
            get {
                return GetResourceString("InstructionText_UniqueID");
            }
        }
        
        public static string InstructionText_WorkOrderProperties {
            get {
                return GetResourceString("InstructionText_WorkOrderProperties");
            }
        }
        
        public static string InvalidExpression {
            get {
                return GetResourceString("InvalidExpression");
            }
        }
        
        public static string InvalidFieldParameter {
            get {
                return GetResourceString("InvalidFieldParameter");
            }
        }
        
        public static string InvalidNameLength {
            get {
                return GetResourceString("InvalidNameLength");
            }
        }
        
        public static string InvalidPNGSize1 {
            get {
                return GetResourceString("InvalidPNGSize1");
            }
        }
        
        public static string InvalidPNGSize2 {
            get {
                return GetResourceString("InvalidPNGSize2");
            }
        }
        
        public static string InvalidPNGSize3 {
            get {
                return GetResourceString("InvalidPNGSize3");
            }
        }
        
        public static string InvalidPNGSizeTitle {
            get {
                return GetResourceString("InvalidPNGSizeTitle");
            }
        }
        
        public static string JsonDisplayField {
            get {
                return GetResourceString("JsonDisplayField");
            }
        }
        
        public static string JsonExpression {
            get {
                return GetResourceString("JsonExpression");
            }
        }
        
        public static string JsonFacilityIdField {
            get {
                return GetResourceString("JsonFacilityIdField");
            }
        }
        
        public static string JsonFacilityNameField {
            get {
                return GetResourceString("JsonFacilityNameField");
            }
        }
        
        public static string JsonFeatureServiceUrl {
            get {
                return GetResourceString("JsonFeatureServiceUrl");
            }
        }
        
        public static string JsonLevelIdField {
            get {
                return GetResourceString("JsonLevelIdField");
            }
        }
        
        public static string JsonLevelNameField {
            get {
                return GetResourceString("JsonLevelNameField");
            }
        }
        
        public static string JsonLevelNumberField {
            get {
                return GetResourceString("JsonLevelNumberField");
            }
        }
        
        public static string JsonMappings {
            get {
                return GetResourceString("JsonMappings");
            }
        }
        
        public static string JsonSubTitleField {
            get {
                return GetResourceString("JsonSubTitleField");
            }
        }
        
        public static string JsonUniqueIdField {
            get {
                return GetResourceString("JsonUniqueIdField");
            }
        }
        
        public static string JsonVerticalOrderField {
            get {
                return GetResourceString("JsonVerticalOrderField");
            }
        }
        
        public static string JsonWOAssignedToField {
            get {
                return GetResourceString("JsonWOAssignedToField");
            }
        }
        
        public static string JsonWOCreatedByField {
            get {
                return GetResourceString("JsonWOCreatedByField");
            }
        }
        
        public static string JsonWOCreatedOnField {
            get {
                return GetResourceString("JsonWOCreatedOnField");
            }
        }
        
        public static string JsonWOIdField {
            get {
                return GetResourceString("JsonWOIdField");
            }
        }
        
        public static string JsonWOPriorityField {
            get {
                return GetResourceString("JsonWOPriorityField");
            }
        }
        
        public static string JsonWorkOrderMappings {
            get {
                return GetResourceString("JsonWorkOrderMappings");
            }
        }
        
        public static string JsonWOStatusField {
            get {
                return GetResourceString("JsonWOStatusField");
            }
        }
        
        public static string JsonWOTitleField {
            get {
                return GetResourceString("JsonWOTitleField");
            }
        }
        
        public static string Layer {
            get {
                return GetResourceString("Layer");
            }
        }
        
        public static string LevelID {
            get {
                return GetResourceString("LevelID");
            }
        }
        
        public static string LevelName {
            get {
                return GetResourceString("LevelName");
            }
        }
        
        public static string LevelNumber {
            get {
                return GetResourceString("LevelNumber");
            }
        }
        
        public static string LevelProperties {
            get {
                return GetResourceString("LevelProperties");
            }
        }
        
        public static string LoadFromFile {
            get {
                return GetResourceString("LoadFromFile");
            }
        }
        
        public static string LoadFromStyle {
            get {
                return GetResourceString("LoadFromStyle");
            }
        }
        
        public static string Long {
            get {
                return GetResourceString("Long");
            }
        }
        
        public static string LowResolution {
            get {
                return GetResourceString("LowResolution");
            }
        }
        
        public static string LowResolutionDimensions {
            get {
                return GetResourceString("LowResolutionDimensions");
            }
        }
        
        public static string MediumResolution {
            get {
                return GetResourceString("MediumResolution");
            }
        }
        
        public static string MediumResolutionDimensions {
            get {
                return GetResourceString("MediumResolutionDimensions");
            }
        }
        
        public static string MissingCategoriesTable {
            get {
                return GetResourceString("MissingCategoriesTable");
            }
        }
        
        public static string MissingDoubleQuoteAroundSuggestionTemplate {
            get {
                return GetResourceString("MissingDoubleQuoteAroundSuggestionTemplate");
            }
        }
        
        public static string MissingFieldMappingFacility {
            get {
                return GetResourceString("MissingFieldMappingFacility");
            }
        }
        
        public static string MissingFieldMappingLevel {
            get {
                return GetResourceString("MissingFieldMappingLevel");
            }
        }
        
        public static string MissingFieldMappingUniqueId {
            get {
                return GetResourceString("MissingFieldMappingUniqueId");
            }
        }
        
        public static string MissingFieldMappingWorkOrder {
            get {
                return GetResourceString("MissingFieldMappingWorkOrder");
            }
        }
        
        public static string MissingIcons {
            get {
                return GetResourceString("MissingIcons");
            }
        }
        
        public static string MissingName {
            get {
                return GetResourceString("MissingName");
            }
        }
        
        public static string MissingSuggestionTemplate {
            get {
                return GetResourceString("MissingSuggestionTemplate");
            }
        }
        
        public static string MultipleFieldMapping {
            get {
                return GetResourceString("MultipleFieldMapping");
            }
        }
        
        public static string NameExists {
            get {
                return GetResourceString("NameExists");
            }
        }
        
        public static string NarratorCheckBoxToggleSearchField {
            get {
                return GetResourceString("NarratorCheckBoxToggleSearchField");
            }
        }
        
        public static string NarratorEnterCategoryName {
            get {
                return GetResourceString("NarratorEnterCategoryName");
            }
        }
        
        public static string NarratorFieldMappingDisplayField {
            get {
                return GetResourceString("NarratorFieldMappingDisplayField");
            }
        }
        
        public static string NarratorFieldMappingFacilityId {
            get {
                return GetResourceString("NarratorFieldMappingFacilityId");
            }
        }
        
        public static string NarratorFieldMappingFacilityName {
            get {
                return GetResourceString("NarratorFieldMappingFacilityName");
            }
        }
        
        public static string NarratorFieldMappingLevelId {
            get {
                return GetResourceString("NarratorFieldMappingLevelId");
            }
        }
        
        public static string NarratorFieldMappingLevelName {
            get {
                return GetResourceString("NarratorFieldMappingLevelName");
            }
        }
        
        public static string NarratorFieldMappingLevelNumber {
            get {
                return GetResourceString("NarratorFieldMappingLevelNumber");
            }
        }
        
        public static string NarratorFieldMappingSubtitleField {
            get {
                return GetResourceString("NarratorFieldMappingSubtitleField");
            }
        }
        
        public static string NarratorFieldMappingUniqueId {
            get {
                return GetResourceString("NarratorFieldMappingUniqueId");
            }
        }
        
        public static string NarratorFieldMappingVerticalOrder {
            get {
                return GetResourceString("NarratorFieldMappingVerticalOrder");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderAssignedTo {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderAssignedTo");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderCreatedBy {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderCreatedBy");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderCreatedOnDate {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderCreatedOnDate");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderId {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderId");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderPriority {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderPriority");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderStatus {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderStatus");
            }
        }
        
        public static string NarratorFieldMappingWorkOrderTitle {
            get {
                return GetResourceString("NarratorFieldMappingWorkOrderTitle");
            }
        }
        
        public static string NarratorHighResolutionFromFile {
            get {
                return GetResourceString("NarratorHighResolutionFromFile");
            }
        }
        
        public static string NarratorHighResolutionFromStyle {
            get {
                return GetResourceString("NarratorHighResolutionFromStyle");
            }
        }
        
        public static string NarratorLowResolutionFromFile {
            get {
                return GetResourceString("NarratorLowResolutionFromFile");
            }
        }
        
        public static string NarratorLowResolutionFromStyle {
            get {
                return GetResourceString("NarratorLowResolutionFromStyle");
            }
        }
        
        public static string NarratorMediumResolutionFromFile {
            get {
                return GetResourceString("NarratorMediumResolutionFromFile");
            }
        }
        
        public static string NarratorMediumResolutionFromStyle {
            get {
                return GetResourceString("NarratorMediumResolutionFromStyle");
            }
        }
        
        public static string NarratorRendererClass {
            get {
                return GetResourceString("NarratorRendererClass");
            }
        }
        
        public static string NarratorSelectGroup {
            get {
                return GetResourceString("NarratorSelectGroup");
            }
        }
        
        public static string NarratorTemplateFields {
            get {
                return GetResourceString("NarratorTemplateFields");
            }
        }
        
        public static string NarratorTemplateText {
            get {
                return GetResourceString("NarratorTemplateText");
            }
        }
        
        public static string NoEmbeddedDoubleQuote {
            get {
                return GetResourceString("NoEmbeddedDoubleQuote");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string Priority {
            get {
                return GetResourceString("Priority");
            }
        }
        
        public static string SelectGroup {
            get {
                return GetResourceString("SelectGroup");
            }
        }
        
        public static string SelectGroupSymbol {
            get {
                return GetResourceString("SelectGroupSymbol");
            }
        }
        
        public static string SelectLayer {
            get {
                return GetResourceString("SelectLayer");
            }
        }
        
        public static string SelectPNG {
            get {
                return GetResourceString("SelectPNG");
            }
        }
        
        public static string SelectPNGFilter {
            get {
                return GetResourceString("SelectPNGFilter");
            }
        }
        
        public static string SelectPNG_Group {
            get {
                return GetResourceString("SelectPNG_Group");
            }
        }
        
        public static string SelectSearchField {
            get {
                return GetResourceString("SelectSearchField");
            }
        }
        
        public static string SelectSymbol {
            get {
                return GetResourceString("SelectSymbol");
            }
        }
        
        public static string Short {
            get {
                return GetResourceString("Short");
            }
        }
        
        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        public static string Subtitle {
            get {
                return GetResourceString("Subtitle");
            }
        }
        
        public static string SymbolsFound {
            get {
                return GetResourceString("SymbolsFound");
            }
        }
        
        public static string Template {
            get {
                return GetResourceString("Template");
            }
        }
        
        public static string Text {
            get {
                return GetResourceString("Text");
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        public static string ToolTip_AddToTemplate {
            get {
                return GetResourceString("ToolTip_AddToTemplate");
            }
        }
        
        public static string ToolTip_DefineNamePage {
            get {
                return GetResourceString("ToolTip_DefineNamePage");
            }
        }
        
        public static string ToolTip_ExpressionPage {
            get {
                return GetResourceString("ToolTip_ExpressionPage");
            }
        }
        
        public static string ToolTip_FieldMappingsPage {
            get {
                return GetResourceString("ToolTip_FieldMappingsPage");
            }
        }
        
        public static string ToolTip_IconsPage {
            get {
                return GetResourceString("ToolTip_IconsPage");
            }
        }
        
        public static string ToolTip_LoadFromFile {
            get {
                return GetResourceString("ToolTip_LoadFromFile");
            }
        }
        
        public static string ToolTip_LoadFromStyle {
            get {
                return GetResourceString("ToolTip_LoadFromStyle");
            }
        }
        
        public static string ToolTip_SearchFieldsPage {
            get {
                return GetResourceString("ToolTip_SearchFieldsPage");
            }
        }
        
        public static string ToolTip_SuggestionsPage {
            get {
                return GetResourceString("ToolTip_SuggestionsPage");
            }
        }
        
        public static string UniqueID {
            get {
                return GetResourceString("UniqueID");
            }
        }
        
        public static string ValidateExpression {
            get {
                return GetResourceString("ValidateExpression");
            }
        }
        
        public static string Validation_WizardInitializationFailed {
            get {
                return GetResourceString("Validation_WizardInitializationFailed");
            }
        }
        
        public static string VerticalOrder {
            get {
                return GetResourceString("VerticalOrder");
            }
        }
        
        public static string WorkOrderID {
            get {
                return GetResourceString("WorkOrderID");
            }
        }
        
        public static string WorkOrderProperties {
            get {
                return GetResourceString("WorkOrderProperties");
            }
        }
    }
}
