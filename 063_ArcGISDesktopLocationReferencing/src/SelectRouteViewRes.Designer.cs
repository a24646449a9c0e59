namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SelectRouteViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.SelectRouteViewRes", typeof(SelectRouteViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Retrieves the culture-specific string
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i = i + 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration Points for Route.</summary>
        /// <remarks>
        /// Default Label: Calibration Points for Route.</remarks>
        public static string CalibrationPointTitle {
            get {
                return GetResourceString("CalibrationPointTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose one Route..</summary>
        /// <remarks>
        /// Default Label: Please choose one Route..</remarks>
        public static string ChooseSingleRoute {
            get {
                return GetResourceString("ChooseSingleRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MMM d, yyyy h:mm.fffffff tt.</summary>
        /// <remarks>
        /// Default Label: MMM d, yyyy h:mm.fffffff tt.</remarks>
        public static string DateTimeFormat {
            get {
                return GetResourceString("DateTimeFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.</summary>
        /// <remarks>
        /// Default Label: OK.</remarks>
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines for Route.</summary>
        /// <remarks>
        /// Default Label: Lines for Route.</remarks>
        public static string SelectLineTitle {
            get {
                return GetResourceString("SelectLineTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Network.</summary>
        /// <remarks>
        /// Default Label: Select Network.</remarks>
        public static string SelectNetworkMessage {
            get {
                return GetResourceString("SelectNetworkMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one or more route(s) for reassignment.</summary>
        /// <remarks>
        /// Default Label: Select one or more route(s) for reassignment.</remarks>
        public static string SelectRoute {
            get {
                return GetResourceString("SelectRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Routes.</summary>
        /// <remarks>
        /// Default Label: Select Routes.</remarks>
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to select route.</summary>
        /// <remarks>
        /// Default Label: Unable to select route</remarks>
        public static string SelectRouteError
        {
            get
            {
                return GetResourceString("SelectRouteError");
            }
        }

        
    }
}
