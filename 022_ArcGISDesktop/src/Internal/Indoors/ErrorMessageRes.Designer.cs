namespace ArcGIS.Desktop.Internal.Indoors {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ErrorMessageRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Indoors.LocalResources.ErrorMessageRes", typeof(ErrorMessageRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Gets a localized string for a given key, processing any ordered parameters.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            return str;
        }

        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string IndoorsGenericError {
            get {
                return GetResourceString("IndoorsGenericError");
            }
        }
        
        public static string IndoorsInvalidFieldMapping {
            get {
                return GetResourceString("IndoorsInvalidFieldMapping");
            }
        }
        
        public static string IndoorsSqlError {
            get {
                return GetResourceString("IndoorsSqlError");
            }
        }
        
        public static string IndoorsSqlQueryNotSupported {
            get {
                return GetResourceString("IndoorsSqlQueryNotSupported");
            }
        }
        
        public static string MissingValue {
            get {
                return GetResourceString("MissingValue");
            }
        }
        
        public static string Warning {
            get {
                return GetResourceString("Warning");
            }
        }
    }
}
