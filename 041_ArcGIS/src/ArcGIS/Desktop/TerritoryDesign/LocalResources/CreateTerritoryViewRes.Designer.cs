namespace ArcGIS.Desktop.TerritoryDesign.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreateTerritoryViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TerritoryDesign.LocalResources.CreateTerritoryViewRes", typeof(CreateTerritoryViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.String GetResourceString(global::System.String key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture =global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            global::System.String resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2)
                resourceString = resourceString.Replace(tokens[i], tokens[i+1]);
            return resourceString;
        }
        
        public static string ButtonCreateLabel {
            get {return GetResourceString("ButtonCreateLabel");}
        }
        
        public static string TextBoxNameLabel {
            get {
                return GetResourceString("TextBoxNameLabel");
            }
        }
        
        public static string ButtonSelectFeaturesLabel {
            get {
                return GetResourceString("ButtonSelectFeaturesLabel");
            }
        }
        
        public static string ButtonSelectFeaturesLabelChange {
            get {
                return GetResourceString("ButtonSelectFeaturesLabelChange");
            }
        }
        
        public static string DestTerritoryGridColumnHeader {
            get {
                return GetResourceString("DestTerritoryGridColumnHeader");
            }
        }
        
        public static string CreateTerritoriesFailMessage {
            get {
                return GetResourceString("CreateTerritoriesFailMessage");
            }
        }
        
        public static string CreateTerritoryProgressMessage {
            get {
                return GetResourceString("CreateTerritoryProgressMessage");
            }
        }
        
        public static string SelectFeaturesInfo {
            get {
                return GetResourceString("SelectFeaturesInfo");
            }
        }
        
        public static string SelectLevelInfo {
            get {
                return GetResourceString("SelectLevelInfo");
            }
        }
        
        public static string SelectSolutionInfo {
            get {
                return GetResourceString("SelectSolutionInfo");
            }
        }
        
        public static string SpecifyNameInfo {
            get {
                return GetResourceString("SpecifyNameInfo");
            }
        }
        
        public static string ButtonSelectFeaturesToolTip {
            get {return GetResourceString("ButtonSelectFeaturesToolTip");}
        }
        
        public static string CreateCommand {
            get {return GetResourceString("CreateCommand");}
        }
        
        public static string CreateDisabledToolTip {
            get {return GetResourceString("CreateDisabledToolTip");}
        }
        
        public static string CreateToolTip {
            get {return GetResourceString("CreateToolTip");}
        }
        
        public static string NewTerritoryNameLabel {
            get {return GetResourceString("NewTerritoryNameLabel");}
        }
    }
}
