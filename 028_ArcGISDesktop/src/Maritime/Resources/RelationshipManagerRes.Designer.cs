namespace ArcGIS.Desktop.Maritime.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RelationshipManagerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Maritime.Resources.RelationshipManagerRes", typeof(RelationshipManagerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[]tokens) {
            global::System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for (int i = 0, n = tokens.Length; i < n; i += 2) {
                val = val.Replace(tokens[i], tokens[i+1]);
            }
            return val;
        }

        public static string AddAllToSelection {
            get {
                return GetResourceString("AddAllToSelection");
            }
        }
        
        public static string AddCollectionMember {
            get {
                return GetResourceString("AddCollectionMember");
            }
        }
        
        public static string AddEquipment {
            get {
                return GetResourceString("AddEquipment");
            }
        }
        
        public static string AddToSelection {
            get {
                return GetResourceString("AddToSelection");
            }
        }
        
        public static string AmbiguousMasterMessage {
            get {
                return GetResourceString("AmbiguousMasterMessage");
            }
        }
        
        public static string AutoDeleteCollection {
            get {
                return GetResourceString("AutoDeleteCollection");
            }
        }
        
        public static string AutoDeleteCollectionCaption {
            get {
                return GetResourceString("AutoDeleteCollectionCaption");
            }
        }
        
        public static string CreateAggregation {
            get {
                return GetResourceString("CreateAggregation");
            }
        }
        
        public static string CreateAssociation {
            get {
                return GetResourceString("CreateAssociation");
            }
        }
        
        public static string CreateCollectionInvalidSelection {
            get {
                return GetResourceString("CreateCollectionInvalidSelection");
            }
        }
        
        public static string CreatedRelationships {
            get {
                return GetResourceString("CreatedRelationships");
            }
        }
        
        public static string CreateMasterSlaveInvalidSelection {
            get {
                return GetResourceString("CreateMasterSlaveInvalidSelection");
            }
        }
        
        public static string CreateStructureEquipment {
            get {
                return GetResourceString("CreateStructureEquipment");
            }
        }
        
        public static string DeleteCollection {
            get {
                return GetResourceString("DeleteCollection");
            }
        }
        
        public static string DeleteFeatureRelationship {
            get {
                return GetResourceString("DeleteFeatureRelationship");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string ErrorAddEquipment {
            get {
                return GetResourceString("ErrorAddEquipment");
            }
        }
        
        public static string ErrorAddMember {
            get {
                return GetResourceString("ErrorAddMember");
            }
        }
        
        public static string ErrorCreateCollection {
            get {
                return GetResourceString("ErrorCreateCollection");
            }
        }
        
        public static string ErrorDeleteAllEquipment {
            get {
                return GetResourceString("ErrorDeleteAllEquipment");
            }
        }
        
        public static string ErrorDeleteCollection {
            get {
                return GetResourceString("ErrorDeleteCollection");
            }
        }
        
        public static string ErrorDeleteRelationship {
            get {
                return GetResourceString("ErrorDeleteRelationship");
            }
        }
        
        public static string Extent {
            get {
                return GetResourceString("Extent");
            }
        }
        
        public static string FailedToFindFeature {
            get {
                return GetResourceString("FailedToFindFeature");
            }
        }
        
        public static string FailedToGetFRELTable {
            get {
                return GetResourceString("FailedToGetFRELTable");
            }
        }
        
        public static string FailedToPanTo {
            get {
                return GetResourceString("FailedToPanTo");
            }
        }
        
        public static string FailedToZoomTo {
            get {
                return GetResourceString("FailedToZoomTo");
            }
        }
        
        public static string FeaturesAlreadyRelated {
            get {
                return GetResourceString("FeaturesAlreadyRelated");
            }
        }
        
        public static string InsertComplete {
            get {
                return GetResourceString("InsertComplete");
            }
        }
        
        public static string InsertFeatureAssociation {
            get {
                return GetResourceString("InsertFeatureAssociation");
            }
        }
        
        public static string InsertInformationAssociation {
            get {
                return GetResourceString("InsertInformationAssociation");
            }
        }
        
        public static string InvalidNauticalWorkspace {
            get {
                return GetResourceString("InvalidNauticalWorkspace");
            }
        }
        
        public static string InvalidSelection {
            get {
                return GetResourceString("InvalidSelection");
            }
        }
        
        public static string InvalidTargetWorkspace {
            get {
                return GetResourceString("InvalidTargetWorkspace");
            }
        }
        
        public static string MultipleGeodatabaseError {
            get {
                return GetResourceString("MultipleGeodatabaseError");
            }
        }
        
        public static string NoS57LayersFound {
            get {
                return GetResourceString("NoS57LayersFound");
            }
        }
        
        public static string PanTo {
            get {
                return GetResourceString("PanTo");
            }
        }
        
        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }
        
        public static string RemoveAllEquipment {
            get {
                return GetResourceString("RemoveAllEquipment");
            }
        }
        
        public static string RemoveRelationship {
            get {
                return GetResourceString("RemoveRelationship");
            }
        }
        
        public static string SelectAllFeatures {
            get {
                return GetResourceString("SelectAllFeatures");
            }
        }
        
        public static string SelectFeature {
            get {
                return GetResourceString("SelectFeature");
            }
        }
        
        public static string Selection {
            get {
                return GetResourceString("Selection");
            }
        }
        
        public static string ShowOnlyExisting {
            get {
                return GetResourceString("ShowOnlyExisting");
            }
        }
        
        public static string ViewRelationshipsBy {
            get {
                return GetResourceString("ViewRelationshipsBy");
            }
        }
        
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }
    }
}
