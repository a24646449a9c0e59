namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class OptionsViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.OptionsViewRes", typeof(OptionsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            return str;
        }
        
        public static string AutoReconcileForAcquiringLocks {
            get {
                return GetResourceString("AutoReconcileForAcquiringLocks");
            }
        }
        
        public static string KeepCenterlinesChosen {
            get {
                return GetResourceString("KeepCenterlinesChosen");
            }
        }
        
        public static string EventReplacementFolderLocation {
            get {
                return GetResourceString("EventReplacementFolderLocation");
            }
        }
        
        public static string FilterWithCurrentDate {
            get {
                return GetResourceString("FilterWithCurrentDate");
            }
        }
        
        public static string MergeDynSeg {
            get {
                return GetResourceString("MergeDynSeg");
            }
        }
        
        public static string GoToNextMeasure {
            get {
                return GetResourceString("GoToNextMeasure");
            }
        }
        
        public static string WarnAboutGaps {
            get {
                return GetResourceString("WarnAboutGaps");
            }
        }
        
        public static string CursorMeasureDisplayScale {
            get {
                return GetResourceString("CursorMeasureDisplayScale");
            }
        }
        
        public static string DocumentationPreference {
            get {
                return GetResourceString("DocumentationPreference");
            }
        }
        
        public static string APRPreference {
            get {
                return GetResourceString("APRPreference");
            }
        }
        
        public static string RHPreference {
            get {
                return GetResourceString("RHPreference");
            }
        }
        
        public static string OptionsHeader {
            get {
                return GetResourceString("OptionsHeader");
            }
        }
        
        public static string OptionsHelp {
            get {
                return GetResourceString("OptionsHelp");
            }
        }
        
        public static string AttributeSetFolderLabel {
            get {
                return GetResourceString("AttributeSetFolderLabel");
            }
        }
        
        public static string DontOverrideDominantRoutes {
            get {
                return GetResourceString("DontOverrideDominantRoutes");
            }
        }
        
        public static string ConfigurationHeader {
            get {
                return GetResourceString("ConfigurationHeader");
            }
        }
        
        public static string RouteEditingHeader {
            get {
                return GetResourceString("RouteEditingHeader");
            }
        }
        
        public static string EventEditingHeader {
            get {
                return GetResourceString("EventEditingHeader");
            }
        }
        
        public static string DocumentationHeader {
            get {
                return GetResourceString("DocumentationHeader");
            }
        }
        
        public static string AttributeTable {
            get {
                return GetResourceString("AttributeTable");
            }
        }
        
        public static string RetireEditedEvents {
            get {
                return GetResourceString("RetireEditedEvents");
            }
        }
        
        public static string MergeCoincidentEvents {
            get {
                return GetResourceString("MergeCoincidentEvents");
            }
        }
        
        public static string AutomaticallyApplyOptions {
            get {
                return GetResourceString("AutomaticallyApplyOptions");
            }
        }
        
        public static string AlwaysUseCurrentDate {
            get {
                return GetResourceString("AlwaysUseCurrentDate");
            }
        }
        
        public static string BypassConflictPrevention {
            get {
                return GetResourceString("BypassConflictPrevention");
            }
        }
        
        public static string ProcessEditsHeader {
            get {
                return GetResourceString("ProcessEditsHeader");
            }
        }
    }
}
