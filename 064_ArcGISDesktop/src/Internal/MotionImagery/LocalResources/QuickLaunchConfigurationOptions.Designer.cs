namespace ArcGIS.Desktop.Internal.MotionImagery.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class QuickLaunchConfigurationOptions {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.MotionImagery.LocalResources.QuickLaunchConfigurationOptions", typeof(QuickLaunchConfigurationOptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Gets localized strings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resString = ResourceManager.GetString(key, currentCulture);
            for (int i = 0; i < tokens.Length; i += 2)
                resString = resString.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resString = System.Text.RegularExpressions.Regex.Replace(resString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            return resString;
        }

        public static string Header {
            get {
                return GetResourceString("Header");
            }
        }
        
        public static string Label_Add {
            get {
                return GetResourceString("Label_Add");
            }
        }
        
        public static string Label_MoveDown {
            get {
                return GetResourceString("Label_MoveDown");
            }
        }
        
        public static string Label_MoveUp {
            get {
                return GetResourceString("Label_MoveUp");
            }
        }
        
        public static string Label_Remove {
            get {
                return GetResourceString("Label_Remove");
            }
        }
        
        public static string Label_Reset {
            get {
                return GetResourceString("Label_Reset");
            }
        }
    }
}
