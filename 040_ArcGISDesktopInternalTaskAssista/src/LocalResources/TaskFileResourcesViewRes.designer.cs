namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TaskFileResourcesViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.TaskFileResourcesViewRes", typeof(TaskFileResourcesViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return value;
        }
        
        /// <summary>
        /// Looks up a localized string similar to Show resources for not auto fixed (broken) only.
        /// </summary>
        public static string AllBrokenResources {
            get {
                return GetResourceString("AllBrokenResources");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Show all resources .
        /// </summary>
        public static string AllResources {
            get {
                return GetResourceString("AllResources");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to GP: .
        /// </summary>
        public static string GPItemLabel {
            get {
                return GetResourceString("GPItemLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Layer: .
        /// </summary>
        public static string LayerLabel {
            get {
                return GetResourceString("LayerLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Original Path: .
        /// </summary>
        public static string LayerSourceLabel {
            get {
                return GetResourceString("LayerSourceLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Layout: .
        /// </summary>
        public static string LayoutLabel {
            get {
                return GetResourceString("LayoutLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Original Path: .
        /// </summary>
        public static string LayoutSourceLabel {
            get {
                return GetResourceString("LayoutSourceLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Map: .
        /// </summary>
        public static string MapLabel {
            get {
                return GetResourceString("MapLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Original Path: .
        /// </summary>
        public static string MapSourceLabel {
            get {
                return GetResourceString("MapSourceLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Show broken resources only.
        /// </summary>
        public static string NoBrokenResources {
            get {
                return GetResourceString("NoBrokenResources");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Show fixed resources only .
        /// </summary>
        public static string NoFixedResources {
            get {
                return GetResourceString("NoFixedResources");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Show no resources.
        /// </summary>
        public static string NoResources {
            get {
                return GetResourceString("NoResources");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No errors.
        /// </summary>
        public static string NoValidationMessage {
            get {
                return GetResourceString("NoValidationMessage");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Original Path.
        /// </summary>
        public static string OriginalSourceLabel {
            get {
                return GetResourceString("OriginalSourceLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Remove.
        /// </summary>
        public static string RemoveResourceButtonCaption {
            get {
                return GetResourceString("RemoveResourceButtonCaption");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Resources to Remove: .
        /// </summary>
        public static string RemoveResourcesLabel {
            get {
                return GetResourceString("RemoveResourcesLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Selected: .
        /// </summary>
        public static string SelecLabel {
            get {
                return GetResourceString("SelecLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Set.
        /// </summary>
        public static string SetResourceLabel {
            get {
                return GetResourceString("SetResourceLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Table: .
        /// </summary>
        public static string TableLabel {
            get {
                return GetResourceString("TableLabel");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to Original Path: .
        /// </summary>
        public static string TableSourceLabel {
            get {
                return GetResourceString("TableSourceLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Clear Settings to undo any unsaved changes..
        /// </summary>
        public static string UnsavedChanges {
            get {
                return GetResourceString("UnsavedChanges");
            }
        }
    }
}
