namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Show all errors.
        /// </summary>
        public static string ShowMoreErrors {
            get {
                return ResourceManager.GetString("ShowMoreErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all properties.
        /// </summary>
        public static string ShowMoreProperties {
            get {
                return ResourceManager.GetString("ShowMoreProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all relations.
        /// </summary>
        public static string ShowMoreRelationships {
            get {
                return ResourceManager.GetString("ShowMoreRelationships", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must first sign into your ArcGIS Enterprise portal to see a list of available knowledge graphs..
        /// </summary>
        public static string SignIntoPortal {
            get {
                return ResourceManager.GetString("SignIntoPortal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An item will only be displayed if one event matches your filter. It is unlikely that there will be any data to display.
        /// </summary>
        public static string SingleItem {
            get {
                return ResourceManager.GetString("SingleItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort.
        /// </summary>
        public static string Sort {
            get {
                return ResourceManager.GetString("Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the spatial reference used by coordinate properties..
        /// </summary>
        public static string SpatialRefPageWizard_ToolTip {
            get {
                return ResourceManager.GetString("SpatialRefPageWizard_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Type.
        /// </summary>
        public static string SpatialType {
            get {
                return ResourceManager.GetString("SpatialType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and drop below.
        /// </summary>
        public static string SplitterBottomTooltip {
            get {
                return ResourceManager.GetString("SplitterBottomTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and drop to left.
        /// </summary>
        public static string SplitterLeftTooltip {
            get {
                return ResourceManager.GetString("SplitterLeftTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and drop ro right.
        /// </summary>
        public static string SplitterRightTooltip {
            get {
                return ResourceManager.GetString("SplitterRightTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split layer properties horizontally.
        /// </summary>
        public static string SplitterSplitHorizontally {
            get {
                return ResourceManager.GetString("SplitterSplitHorizontally", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split layer properties vertically.
        /// </summary>
        public static string SplitterSplitVertically {
            get {
                return ResourceManager.GetString("SplitterSplitVertically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag and drop above.
        /// </summary>
        public static string SplitterTopTooltip {
            get {
                return ResourceManager.GetString("SplitterTopTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary of the knowledge graph item..
        /// </summary>
        public static string SummaryTooltip {
            get {
                return ResourceManager.GetString("SummaryTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switching tabs will undo any unapplied changes..
        /// </summary>
        public static string SwitchingTabs {
            get {
                return ResourceManager.GetString("SwitchingTabs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbology.
        /// </summary>
        public static string SymbologyPaneCaption {
            get {
                return ResourceManager.GetString("SymbologyPaneCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbology (Vector Tile Layer only).
        /// </summary>
        public static string SymbologyPaneCaptionErrorState {
            get {
                return ResourceManager.GetString("SymbologyPaneCaptionErrorState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Table of Contents selection..
        /// </summary>
        public static string SymbologyPaneErrorMessage_InvalidTocSelection {
            get {
                return ResourceManager.GetString("SymbologyPaneErrorMessage_InvalidTocSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync.
        /// </summary>
        public static string Sync {
            get {
                return ResourceManager.GetString("Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created knowledge graph successfully, click on Sync button to make it available for use..
        /// </summary>
        public static string SyncComplete {
            get {
                return ResourceManager.GetString("SyncComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Data Model.
        /// </summary>
        public static string SyncDataModel {
            get {
                return ResourceManager.GetString("SyncDataModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph out-of-sync..
        /// </summary>
        public static string SyncDM_Details {
            get {
                return ResourceManager.GetString("SyncDM_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error syncing knowledge graph {0}..
        /// </summary>
        public static string SyncErrorFormat {
            get {
                return ResourceManager.GetString("SyncErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to sync knowledge graph with the following {0} errors:.
        /// </summary>
        public static string SyncErrorHeader {
            get {
                return ResourceManager.GetString("SyncErrorHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to sync knowledge graph!.
        /// </summary>
        public static string SyncFailed {
            get {
                return ResourceManager.GetString("SyncFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph synced successfully! Click the refresh button to reload.
        /// </summary>
        public static string SyncSuccess {
            get {
                return ResourceManager.GetString("SyncSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synced knowledge graph with {0} warnings:
        ///
        ///{1}.
        /// </summary>
        public static string SyncWarningFormat {
            get {
                return ResourceManager.GetString("SyncWarningFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System.
        /// </summary>
        public static string SystemName {
            get {
                return ResourceManager.GetString("SystemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string TagsTooltip {
            get {
                return ResourceManager.GetString("TagsTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string TextEditor {
            get {
                return ResourceManager.GetString("TextEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No time value provided for the start or end time for the durative event..
        /// </summary>
        public static string TimeEventDataErrorMessage_DurativeEventHasNoTime {
            get {
                return ResourceManager.GetString("TimeEventDataErrorMessage_DurativeEventHasNoTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero or one time value provided for the start or end time for the Durative Event..
        /// </summary>
        public static string TimeEventDataErrorMessage_DurativeEventHasOneMissingTime {
            get {
                return ResourceManager.GetString("TimeEventDataErrorMessage_DurativeEventHasOneMissingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start time is greater than End time for the Durative Event..
        /// </summary>
        public static string TimeEventDataErrorMessage_DurativeEventHasSwappedTimes {
            get {
                return ResourceManager.GetString("TimeEventDataErrorMessage_DurativeEventHasSwappedTimes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No time value provided for the time property for the Punctual Event..
        /// </summary>
        public static string TimeEventDataErrorMessage_PunctualEventHasNoTime {
            get {
                return ResourceManager.GetString("TimeEventDataErrorMessage_PunctualEventHasNoTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time zone.
        /// </summary>
        public static string TimeZoneTooltip {
            get {
                return ResourceManager.GetString("TimeZoneTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alphabetically (A to Z).
        /// </summary>
        public static string Toc_Alphabetically_Ascending {
            get {
                return ResourceManager.GetString("Toc_Alphabetically_Ascending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alphabetically (Z to A).
        /// </summary>
        public static string Toc_Alphabetically_Descending {
            get {
                return ResourceManager.GetString("Toc_Alphabetically_Descending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Type.
        /// </summary>
        public static string ToC_ByType {
            get {
                return ResourceManager.GetString("ToC_ByType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Type.
        /// </summary>
        public static string ToC_ByType_Description {
            get {
                return ResourceManager.GetString("ToC_ByType_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descending.
        /// </summary>
        public static string Toc_Cout_Ascending {
            get {
                return ResourceManager.GetString("Toc_Cout_Ascending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascending.
        /// </summary>
        public static string Toc_Cout_Descending {
            get {
                return ResourceManager.GetString("Toc_Cout_Descending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Model.
        /// </summary>
        public static string ToC_DataModel {
            get {
                return ResourceManager.GetString("ToC_DataModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Model.
        /// </summary>
        public static string ToC_DataModel_Description {
            get {
                return ResourceManager.GetString("ToC_DataModel_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List data sources of the knowledge graph..
        /// </summary>
        public static string ToC_Provenance_Description {
            get {
                return ResourceManager.GetString("ToC_Provenance_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph out-of-sync..
        /// </summary>
        public static string TocOutOfSync {
            get {
                return ResourceManager.GetString("TocOutOfSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not toggle the value due to an error..
        /// </summary>
        public static string ToggleTooltip {
            get {
                return ResourceManager.GetString("ToggleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph out-of-sync..
        /// </summary>
        public static string Type_OutOfSync_Description {
            get {
                return ResourceManager.GetString("Type_OutOfSync_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove &apos;{0}&apos;?.
        /// </summary>
        public static string TypeDeletePrompt {
            get {
                return ResourceManager.GetString("TypeDeletePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Types.
        /// </summary>
        public static string Types {
            get {
                return ResourceManager.GetString("Types", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing these information types will result in the removal of {0} types and their related information..
        /// </summary>
        public static string TypesDeletePrompt {
            get {
                return ResourceManager.GetString("TypesDeletePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are unsaved changes. If you continue, the changes will be lost..
        /// </summary>
        public static string UnsavedChangesPrompt {
            get {
                return ResourceManager.GetString("UnsavedChangesPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last updated date.
        /// </summary>
        public static string UpdatedDate {
            get {
                return ResourceManager.GetString("UpdatedDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last updated user.
        /// </summary>
        public static string UpdatedUser {
            get {
                return ResourceManager.GetString("UpdatedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating knowledge graph..
        /// </summary>
        public static string UpdatingDocuments {
            get {
                return ResourceManager.GetString("UpdatingDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URL.
        /// </summary>
        public static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity is invalid..
        /// </summary>
        public static string Validation_EntityInvalid {
            get {
                return ResourceManager.GetString("Validation_EntityInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity type cannot be empty..
        /// </summary>
        public static string Validation_EntityTypeEmpty {
            get {
                return ResourceManager.GetString("Validation_EntityTypeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity type is invalid; Entity types must start with a letter and cannot include white space characters..
        /// </summary>
        public static string Validation_EntityTypeInvalid {
            get {
                return ResourceManager.GetString("Validation_EntityTypeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity type cannot contain any of the following: &quot;{0}&quot;..
        /// </summary>
        public static string Validation_EntityTypeInvalidChars {
            get {
                return ResourceManager.GetString("Validation_EntityTypeInvalidChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An entity type must be created from the Data Manager details pane or information property in order to set the value of a hierarchical property..
        /// </summary>
        public static string Validation_EntityTypeNotCreated {
            get {
                return ResourceManager.GetString("Validation_EntityTypeNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity type is too long..
        /// </summary>
        public static string Validation_EntityTypeTooLong {
            get {
                return ResourceManager.GetString("Validation_EntityTypeTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid operation..
        /// </summary>
        public static string Validation_InvalidOperation {
            get {
                return ResourceManager.GetString("Validation_InvalidOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The property already exists..
        /// </summary>
        public static string Validation_PropertyAlreadyExists {
            get {
                return ResourceManager.GetString("Validation_PropertyAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property name cannot be empty..
        /// </summary>
        public static string Validation_PropertyEmptyName {
            get {
                return ResourceManager.GetString("Validation_PropertyEmptyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property name is invalid; names must start with a letter or an underscore (_), cannot include white space characters, and cannot be one of the following reserved terms: &quot;{0}&quot;..
        /// </summary>
        public static string Validation_PropertyInvalidName {
            get {
                return ResourceManager.GetString("Validation_PropertyInvalidName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property name is too long..
        /// </summary>
        public static string Validation_PropertyNameLong {
            get {
                return ResourceManager.GetString("Validation_PropertyNameLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property value cannot be null..
        /// </summary>
        public static string Validation_PropertyValueNull {
            get {
                return ResourceManager.GetString("Validation_PropertyValueNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provenance object is was null..
        /// </summary>
        public static string Validation_ProvenanceNullValue {
            get {
                return ResourceManager.GetString("Validation_ProvenanceNullValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provenance property cannot be null..
        /// </summary>
        public static string Validation_ProvenancePropertyValueNull {
            get {
                return ResourceManager.GetString("Validation_ProvenancePropertyValueNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph seleted relationship type is invalid; Knowledge graph relationship types must start with a letter or an underscore (_), cannot include any white space characters, and cannot be one of the following reserved terms: &quot;{0}&quot;..
        /// </summary>
        public static string Validation_RelationshipTypeInvalid {
            get {
                return ResourceManager.GetString("Validation_RelationshipTypeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph selected relationship type cannot contain any of the following characters &quot;{0}&quot;..
        /// </summary>
        public static string Validation_RelationshipTypeInvalidChars {
            get {
                return ResourceManager.GetString("Validation_RelationshipTypeInvalidChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship type cannot be empty..
        /// </summary>
        public static string Validation_RelationshipTypeNameEmpty {
            get {
                return ResourceManager.GetString("Validation_RelationshipTypeNameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship type is too long..
        /// </summary>
        public static string Validation_RelationshipTypeNameTooLong {
            get {
                return ResourceManager.GetString("Validation_RelationshipTypeNameTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A relationship type must be created from the data manager details pane or relationship property in order to set the value of a hierarchical property.
        /// </summary>
        public static string Validation_RelationshipTypeNotCreated {
            get {
                return ResourceManager.GetString("Validation_RelationshipTypeNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A knowledge graph with the same name already exists; names are case insensitive. Please choose another name..
        /// </summary>
        public static string Validation_Wizard_KnowledgeGraphNameNotUnique {
            get {
                return ResourceManager.GetString("Validation_Wizard_KnowledgeGraphNameNotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph items cannot be created in ArcGIS Online, please consult you administrator for ArcGIS Enterprise..
        /// </summary>
        public static string Validation_WizardInArcgisOnline {
            get {
                return ResourceManager.GetString("Validation_WizardInArcgisOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph feature requires ArcGIS Enterprise 10.9 or greater.  Please connect to an ArcGIS Enterprise portal version in the required range in order to create Knowledge graph items..
        /// </summary>
        public static string Validation_WizardInitializationFailed {
            get {
                return ResourceManager.GetString("Validation_WizardInitializationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value_HeaderString {
            get {
                return ResourceManager.GetString("Value_HeaderString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The knowledge graph property value.
        /// </summary>
        public static string ValueColumnTooltip {
            get {
                return ResourceManager.GetString("ValueColumnTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View layer properties.
        /// </summary>
        public static string ViewLayerProperties {
            get {
                return ResourceManager.GetString("ViewLayerProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Views.
        /// </summary>
        public static string Views {
            get {
                return ResourceManager.GetString("Views", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing a schema from the knowledge graph will remove all the par types and their data..
        /// </summary>
        public static string Warning_DeleteTypeInfos {
            get {
                return ResourceManager.GetString("Warning_DeleteTypeInfos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge graph creation failed, contact support for help..
        /// </summary>
        public static string Wizard_Failed {
            get {
                return ResourceManager.GetString("Wizard_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provenance properties.
        /// </summary>
        public static string Wizard_ProvenanceProperties {
            get {
                return ResourceManager.GetString("Wizard_ProvenanceProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please assign a property to store files associated with the knowledge graph..
        /// </summary>
        public static string Wizard_SourceTypeValues {
            get {
                return ResourceManager.GetString("Wizard_SourceTypeValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrap text.
        /// </summary>
        public static string WrapText {
            get {
                return ResourceManager.GetString("WrapText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero instances of the type were provided by the source..
        /// </summary>
        public static string ZeroInstanceErrorMessage {
            get {
                return ResourceManager.GetString("ZeroInstanceErrorMessage", resourceCulture);
            }
        }
    }
}
