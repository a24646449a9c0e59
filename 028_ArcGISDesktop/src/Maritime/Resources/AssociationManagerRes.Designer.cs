namespace ArcGIS.Desktop.Maritime.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AssociationManagerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Maritime.Resources.AssociationManagerRes", typeof(AssociationManagerRes).Assembly);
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

        public static string AddToSelection {
            get {
                return GetResourceString("AddToSelection");
            }
        }
        
        public static string AssociatedSelectedFeatures {
            get {
                return GetResourceString("AssociatedSelectedFeatures");
            }
        }
        
        public static string CreatedAssociations {
            get {
                return GetResourceString("CreatedAssociations");
            }
        }

        public static string DeleteAllFeatureAssociations {
            get {
                return GetResourceString("DeleteAllFeatureAssociations");
            }
        }

        public static string DeleteAllInformationAssociations {
            get {
                return GetResourceString("DeleteAllInformationAssociations");
            }
        }

        public static string DeleteFeatureAssociation {
            get {
                return GetResourceString("DeleteFeatureAssociation");
            }
        }
        
        public static string DeleteInformationAssociation {
            get {
                return GetResourceString("DeleteInformationAssociation");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string ErrorDeleteFeatureAsso {
            get {
                return GetResourceString("ErrorDeleteFeatureAsso");
            }
        }
        
        public static string ErrorDeleteFeatureAssociations {
            get {
                return GetResourceString("ErrorDeleteFeatureAssociations");
            }
        }

        public static string ErrorDeleteInfoAsso {
            get {
                return GetResourceString("ErrorDeleteInfoAsso");
            }
        }

        public static string ErrorDeleteInfoAssociations {
            get {
                return GetResourceString("ErrorDeleteInfoAssociations");
            }
        }

        public static string ErrorRetrieveAssociationFC {
            get {
                return GetResourceString("ErrorRetrieveAssociationFC");
            }
        }

        public static string ErrorS100FeatureDefn {
            get {
                return GetResourceString("ErrorS100FeatureDefn");
            }
        }
        
        public static string Extent {
            get {
                return GetResourceString("Extent");
            }
        }
        
        public static string FailedCreateAssociations {
            get {
                return GetResourceString("FailedCreateAssociations");
            }
        }
        
        public static string FailedToFindFeature {
            get {
                return GetResourceString("FailedToFindFeature");
            }
        }
        
        public static string FeatureAssociations {
            get {
                return GetResourceString("FeatureAssociations");
            }
        }
        
        public static string FeatureBindingRestriction {
            get {
                return GetResourceString("FeatureBindingRestriction");
            }
        }
        
        public static string FeaturesAlreadyAssociated {
            get {
                return GetResourceString("FeaturesAlreadyAssociated");
            }
        }
        
        public static string InfoBindingRestriction {
            get {
                return GetResourceString("InfoBindingRestriction");
            }
        }
        
        public static string InformationAssociations {
            get {
                return GetResourceString("InformationAssociations");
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
        
        public static string RemoveAllAssociations {
            get {
                return GetResourceString("RemoveAllAssociations");
            }
        }
        
        public static string RemoveAssociation {
            get {
                return GetResourceString("RemoveAssociation");
            }
        }
        
        public static string Role {
            get {
                return GetResourceString("Role");
            }
        }
        
        public static string SelectAllFeatures {
            get {
                return GetResourceString("SelectAllFeatures");
            }
        }
        
        public static string SelectAssociatedFeature {
            get {
                return GetResourceString("SelectAssociatedFeature");
            }
        }
        
        public static string SelectFeature {
            get {
                return GetResourceString("SelectFeature");
            }
        }
        
        public static string SelectInformationFeature {
            get {
                return GetResourceString("SelectInformationFeature");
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
        
        public static string ViewAssociationsBy {
            get {
                return GetResourceString("ViewAssociationsBy");
            }
        }
        
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }
    }
}
