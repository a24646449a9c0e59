namespace ArcGIS.Desktop.Internal.Maritime.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RelationshipManagerRes {
        
        /// <summary>
        /// Cached manager for the relationship-manager strings. It uses the same lazy, unlocked
        /// pattern as the other resource classes.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name must equal this class's embedded resource name, or every
                    // property returns null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Maritime.Resources.RelationshipManagerRes", typeof(RelationshipManagerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The token pairs are each an old value followed by its replacement. Every property here
        /// passes no tokens, so placeholders such as {0} come back unreplaced.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // A missing key yields null rather than an exception, unless tokens are supplied, in
            // which case Replace fails.
            var str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);
            return str;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add all features in extent to selection.
        /// </summary>
        public static string AddAllToSelection {
            get {
                return GetResourceString("AddAllToSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error adding feature relationships.
        /// </summary>
        public static string ErrorAddingFeatureRelationships {
            get {
                return GetResourceString("ErrorAddingFeatureRelationships");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Collection Member.
        /// </summary>
        public static string AddCollectionMember {
            get {
                return GetResourceString("AddCollectionMember");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Equipment.
        /// </summary>
        public static string AddEquipment {
            get {
                return GetResourceString("AddEquipment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to selection.
        /// </summary>
        public static string AddToSelection {
            get {
                return GetResourceString("AddToSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected feature only has location info, thus this tool will always use this location to create a relationship to the I_Point between the selected feature and the equipment.
        /// </summary>
        public static string AmbiguousMasterMessage {
            get {
                return GetResourceString("AmbiguousMasterMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is safe to auto-delete empty collections?.
        /// </summary>
        public static string AutoDeleteCollection {
            get {
                return GetResourceString("AutoDeleteCollection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Question.
        /// </summary>
        public static string AutoDeleteCollectionCaption {
            get {
                return GetResourceString("AutoDeleteCollectionCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Aggregation.
        /// </summary>
        public static string CreateAggregation {
            get {
                return GetResourceString("CreateAggregation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Association.
        /// </summary>
        public static string CreateAssociation {
            get {
                return GetResourceString("CreateAssociation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid selection. Please ensure at least one feature is selected in order to create a collection.
        /// </summary>
        public static string CreateCollectionInvalidSelection {
            get {
                return GetResourceString("CreateCollectionInvalidSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The FRELs related to the selected features have successfully been created..
        /// </summary>
        public static string CreatedRelationships {
            get {
                return GetResourceString("CreatedRelationships");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid selection. Please ensure at least one master and one slave are selected in order to create a relationship..
        /// </summary>
        public static string CreateMasterSlaveInvalidSelection {
            get {
                return GetResourceString("CreateMasterSlaveInvalidSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slave and master compilation scale missmatch. Continue relating from a smaller scale point to a larger scale structure/equipment?.
        /// </summary>
        public static string CreateMasterSlaveMismatchScale {
            get {
                return GetResourceString("CreateMasterSlaveMismatchScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create equipment to structure relationship.
        /// </summary>
        public static string CreateStructureEquipment {
            get {
                return GetResourceString("CreateStructureEquipment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Collection.
        /// </summary>
        public static string DeleteCollection {
            get {
                return GetResourceString("DeleteCollection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Feature Relationship.
        /// </summary>
        public static string DeleteFeatureRelationship {
            get {
                return GetResourceString("DeleteFeatureRelationship");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error trying to add the selected master and slave to a feature relationship..
        /// </summary>
        public static string ErrorAddEquipment {
            get {
                return GetResourceString("ErrorAddEquipment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to add equipment: Slave and master compilation scale missmatch..
        /// </summary>
        public static string ErrorAddEquipmentMismatchScale {
            get {
                return GetResourceString("ErrorAddEquipmentMismatchScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error trying to insert the selected features into a collection..
        /// </summary>
        public static string ErrorAddMember {
            get {
                return GetResourceString("ErrorAddMember");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error during collection creation..
        /// </summary>
        public static string ErrorCreateCollection {
            get {
                return GetResourceString("ErrorCreateCollection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred during this operation. Please check the error log..
        /// </summary>
        public static string ErrorDeleteAllEquipment {
            get {
                return GetResourceString("ErrorDeleteAllEquipment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error deleting Collection..
        /// </summary>
        public static string ErrorDeleteCollection {
            get {
                return GetResourceString("ErrorDeleteCollection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while trying to delete the selected relationship..
        /// </summary>
        public static string ErrorDeleteRelationship {
            get {
                return GetResourceString("ErrorDeleteRelationship");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extent.
        /// </summary>
        public static string Extent {
            get {
                return GetResourceString("Extent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find feature..
        /// </summary>
        public static string FailedToFindFeature {
            get {
                return GetResourceString("FailedToFindFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find the feature in Layer: {0}..
        /// </summary>
        public static string FailedToFindFeatureInLayer {
            // The returned text still contains {0}. The caller must format it with the layer name,
            // for example through string.Format.
            get {
                return GetResourceString("FailedToFindFeatureInLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find the feature in Table: {0}..
        /// </summary>
        public static string FailedToFindFeatureInTable {
            // The returned text contains {0}, to be filled by the caller with the table name.
            get {
                return GetResourceString("FailedToFindFeatureInTable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find the layer that the feature belongs to..
        /// </summary>
        public static string FailedToFindLayer {
            get {
                return GetResourceString("FailedToFindLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve Relationship table..
        /// </summary>
        public static string FailedToGetFRELTable {
            get {
                return GetResourceString("FailedToGetFRELTable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to pan to the selected feature..
        /// </summary>
        public static string FailedToPanTo {
            get {
                return GetResourceString("FailedToPanTo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to zoom to the selected feature..
        /// </summary>
        public static string FailedToZoomTo {
            get {
                return GetResourceString("FailedToZoomTo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection already has a relationship between the master and slave..
        /// </summary>
        public static string FeaturesAlreadyRelated {
            get {
                return GetResourceString("FeaturesAlreadyRelated");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert complete.
        /// </summary>
        public static string InsertComplete {
            get {
                return GetResourceString("InsertComplete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Feature For Information Association.
        /// </summary>
        public static string InsertFeatureAssociation {
            get {
                return GetResourceString("InsertFeatureAssociation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Information For Feature Association.
        /// </summary>
        public static string InsertInformationAssociation {
            get {
                return GetResourceString("InsertInformationAssociation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid nautical workspace, please specify a valid nautical workspace before trying to create a relationship..
        /// </summary>
        public static string InvalidNauticalWorkspace {
            get {
                return GetResourceString("InvalidNauticalWorkspace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid selection. Only features that belong to the same workspace can be related..
        /// </summary>
        public static string InvalidSelection {
            get {
                return GetResourceString("InvalidSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid selection. Please make sure only features that belong to the target workspace are selected..
        /// </summary>
        public static string InvalidTargetWorkspace {
            get {
                return GetResourceString("InvalidTargetWorkspace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The layer may not be selectable..
        /// </summary>
        public static string LayerNotSelectable {
            get {
                return GetResourceString("LayerNotSelectable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Objects in other IENC servers are preventing relationship information to be made available..
        /// </summary>
        public static string MultipleGeodatabaseError {
            get {
                return GetResourceString("MultipleGeodatabaseError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No broken relationships found..
        /// </summary>
        public static string NoBrokenRelationshipsFound {
            get {
                return GetResourceString("NoBrokenRelationshipsFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No S-57 based workspaces found..
        /// </summary>
        public static string NoS57LayersFound {
            get {
                return GetResourceString("NoS57LayersFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan to.
        /// </summary>
        public static string PanTo {
            get {
                return GetResourceString("PanTo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Equipment From Structure.
        /// </summary>
        public static string RemoveAllEquipment {
            get {
                return GetResourceString("RemoveAllEquipment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Broken Relationship Resolution Complete..
        /// </summary>
        public static string RemoveBrokenRelationshipFinished {
            get {
                return GetResourceString("RemoveBrokenRelationshipFinished");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Broken Relationships.
        /// </summary>
        public static string RemoveBrokenRelationships {
            get {
                return GetResourceString("RemoveBrokenRelationships");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove relationship.
        /// </summary>
        public static string RemoveRelationship {
            get {
                return GetResourceString("RemoveRelationship");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all on-screen features in the relationship table.
        /// </summary>
        public static string SelectAllFeatures {
            get {
                return GetResourceString("SelectAllFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected object does not exist..
        /// </summary>
        public static string SelectedObjectNull {
            get {
                return GetResourceString("SelectedObjectNull");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one feature from the available selection..
        /// </summary>
        public static string SelectFeature {
            get {
                return GetResourceString("SelectFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection.
        /// </summary>
        public static string Selection {
            get {
                return GetResourceString("Selection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show only existing relationships.
        /// </summary>
        public static string ShowOnlyExisting {
            get {
                return GetResourceString("ShowOnlyExisting");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to select from table..
        /// </summary>
        public static string StandaloneTableNotSelectable {
            get {
                return GetResourceString("StandaloneTableNotSelectable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;View relationships by.&apos;
        /// </summary>
        public static string ViewRelationshipsBy {
            get {
                return GetResourceString("ViewRelationshipsBy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected workspace does not support relationships. Specify a workspace which can create feature relationships. Please check the workspace properties..
        /// </summary>
        public static string WorkspaceDoesntSupportRelationships {
            get {
                return GetResourceString("WorkspaceDoesntSupportRelationships");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom to.
        /// </summary>
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }
    }
}
