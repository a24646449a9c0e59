namespace ArcGIS.Desktop.Aviation.Resources {
    using System;
    

    internal class SummaryTableResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Aviation.Resources.SummaryTableResources", typeof(SummaryTableResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, culture);
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                resource = resource.Replace(tokens[i], tokens[(i + 1)]);
            }
            return resource;
        }
        
        public static string HeaderDeleteKeyField {
            get {
                return GetResourceString("HeaderDeleteKeyField");
            }
        }
        
        public static string HeaderDeleteMapping {
            get {
                return GetResourceString("HeaderDeleteMapping");
            }
        }
        
        public static string HeaderFieldMappings {
            get {
                return GetResourceString("HeaderFieldMappings");
            }
        }
        
        public static string HeaderHasPanels {
            get {
                return GetResourceString("HeaderHasPanels");
            }
        }
        
        public static string HeaderKeyFields {
            get {
                return GetResourceString("HeaderKeyFields");
            }
        }
        
        public static string HeaderSourceField {
            get {
                return GetResourceString("HeaderSourceField");
            }
        }
        
        public static string HeaderSourceTable {
            get {
                return GetResourceString("HeaderSourceTable");
            }
        }
        
        public static string HeaderTargetField {
            get {
                return GetResourceString("HeaderTargetField");
            }
        }
        
        public static string HeaderTargetTable {
            get {
                return GetResourceString("HeaderTargetTable");
            }
        }
        
        public static string HeaderTargetTables {
            get {
                return GetResourceString("HeaderTargetTables");
            }
        }
    }
}
