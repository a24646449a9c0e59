namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Tutorials {
        
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.Tutorials", typeof(Tutorials).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resVal = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2) {
                resVal = resVal.Replace(tokens[i], tokens[i+1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key)) {
                           resVal = System.Text.RegularExpressions.Regex.Replace(resVal, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName );
                    }
                }
                catch{}
            }
            return resVal;
        }
        
        public static string Tutorial1 {
            get {
                return GetResourceString("Tutorial1", new string[] {});
            }
        }
        
        public static string Tutorial1Desc {
            get {
                return GetResourceString("Tutorial1Desc", new string[] {});
            }
        }
        
        public static string Tutorial1Level {
            get {
                return GetResourceString("Tutorial1Level", new string[] {});
            }
        }
        
        public static string Tutorial1Time {
            get {
                return GetResourceString("Tutorial1Time", new string[] {});
            }
        }
        
        public static string Tutorial2 {
            get {
                return GetResourceString("Tutorial2", new string[] {});
            }
        }
        
        public static string Tutorial2Desc {
            get {
                return GetResourceString("Tutorial2Desc", new string[] {});
            }
        }
        
        public static string Tutorial2Level {
            get {
                return GetResourceString("Tutorial2Level", new string[] {});
            }
        }
        
        public static string Tutorial2Time {
            get {
                return GetResourceString("Tutorial2Time", new string[] {});
            }
        }
        
        public static string Tutorial3 {
            get {
                return GetResourceString("Tutorial3", new string[] {});
            }
        }
        
        public static string Tutorial3Desc {
            get {
                return GetResourceString("Tutorial3Desc", new string[] {});
            }
        }
        
        public static string Tutorial3Level {
            get {
                return GetResourceString("Tutorial3Level", new string[] {});
            }
        }
        
        public static string Tutorial3Time {
            get {
                return GetResourceString("Tutorial3Time", new string[] {});
            }
        }

        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string>() { "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation", };
    }
}
