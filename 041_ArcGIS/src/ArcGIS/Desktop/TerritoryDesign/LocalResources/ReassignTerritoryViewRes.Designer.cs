namespace ArcGIS.Desktop.TerritoryDesign.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReassignTerritoryViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TerritoryDesign.LocalResources.ReassignTerritoryViewRes", typeof(ReassignTerritoryViewRes).Assembly);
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
        
        public static string ButtonReassignLabel {
            get {
                return GetResourceString("ButtonReassignLabel");
            }
        }
        
        public static string ButtonSelectFeaturesLabel {
            get {
                return GetResourceString("ButtonSelectFeaturesLabel");
            }
        }
        
        public static string CreateTerritoriesInfo {
            get {
                return GetResourceString("CreateTerritoriesInfo");
            }
        }
        
        public static string DestTerritoryGridColumnHeader {
            get {
                return GetResourceString("DestTerritoryGridColumnHeader");
            }
        }
        
        public static string ReassignTerritoriesFailMessage {
            get {
                return GetResourceString("ReassignTerritoriesFailMessage");
            }
        }
        
        public static string ReassignTerritoryProgressMessage {
            get {
                return GetResourceString("ReassignTerritoryProgressMessage");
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

        public static string FilterTerritoriesTextBox_InfoText
        {
            get
            {
                return GetResourceString("FilterTerritoriesTextBox_InfoText");
            }
        }

        public static string NameDoesntContainFilter
        {
            get
            {
                return GetResourceString("NameDoesntContainFilter");
            }
        }
        
        public static string ButtonSelectFeaturesToolTip {
            get {return GetResourceString("ButtonSelectFeaturesToolTip");}
        }
        
        public static string FilterLabel {
            get {return GetResourceString("FilterLabel");}
        }
        
        public static string FilterSample {
            get {return GetResourceString("FilterSample");}
        }
        
        public static string FilterSemantics {
            get {return GetResourceString("FilterSemantics");}
        }
        
        public static string ReassignCommand {
            get {return GetResourceString("ReassignCommand");}
        }
        
        public static string ReassignDisabledToolTip {
            get {return GetResourceString("ReassignDisabledToolTip");}
        }
        
        public static string RecognizedFiltersLabel {
            get {return GetResourceString("RecognizedFiltersLabel");}
        }
        
        public static string Territory {
            get {return GetResourceString("Territory");}
        }
    }
}
