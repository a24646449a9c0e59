namespace ArcGIS.Desktop.Maritime.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class S57CompilationScaleRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Maritime.Resources.S57CompilationScaleRes", typeof(S57CompilationScaleRes).Assembly);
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

        public static string CompilationScaleLabel {
            get {
                return GetResourceString("CompilationScaleLabel");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string ErrorRetrievingScaleBands {
            get {
                return GetResourceString("ErrorRetrievingScaleBands");
            }
        }
    }
}
