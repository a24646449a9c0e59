namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TaskViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.TaskViewRes", typeof(TaskViewRes).Assembly);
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
        /// Looks up a localized string similar to Description:.
        /// </summary>
        public static string DescriptionLabel {
            get {
                return GetResourceString("DescriptionLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to An optional description for the task..
        /// </summary>
        public static string DescriptionTooltip {
            get {
                return GetResourceString("DescriptionTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hide task in Catalog:.
        /// </summary>
        public static string HideLabel {
            get {
                return GetResourceString("HideLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Move the task to the hidden directory. (i.e., remove it from Catalog).
        /// </summary>
        public static string HideTooltip {
            get {
                return GetResourceString("HideTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameLabel {
            get {
                return GetResourceString("NameLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to A unique name for the task. Default is &quot;Task&quot;..
        /// </summary>
        public static string NameTooltip {
            get {
                return GetResourceString("NameTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Restore:.
        /// </summary>
        public static string RestoreLabel {
            get {
                return GetResourceString("RestoreLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Move the task back from the hidden directory.
        /// </summary>
        public static string RestoreTooltip {
            get {
                return GetResourceString("RestoreTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Execute sequential step:.
        /// </summary>
        public static string SequentialStepLabel {
            get {
                return GetResourceString("SequentialStepLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to When true, execute all steps as though each had sequential property. Default is false..
        /// </summary>
        public static string SequentialStepTooltip {
            get {
                return GetResourceString("SequentialStepTooltip");
            }
        }
    }
}
