namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TaskGroupViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.TaskGroupViewRes", typeof(TaskGroupViewRes).Assembly);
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
        /// Looks up a localized string similar to An optional description for the group..
        /// </summary>
        public static string DescriptionTooltip {
            get {
                return GetResourceString("DescriptionTooltip");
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
        /// Looks up a localized string similar to A unique name for the group. Default is &quot;Group&quot;..
        /// </summary>
        public static string NameTooltip {
            get {
                return GetResourceString("NameTooltip");
            }
        }
    }
}
