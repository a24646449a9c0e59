namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DeleteCalibrationPointViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.DeleteCalibrationPointViewRe" +
                            "s", typeof(DeleteCalibrationPointViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2) {
                resourceValue = resourceValue.Replace(tokens[i], tokens[i+1]);
            }
            return resourceValue;
        }

        public static string ExceptionMessage {
            get {
                return GetResourceString("ExceptionMessage");
            }
        }

        public static string ProceedWithNonCalibratedRouteYesNo {
            get {
                return GetResourceString("ProceedWithNonCalibratedRouteYesNo");
            }
        }

        public static string UnableToDeleteNonCalibratedRoute {
            get {
                return GetResourceString("UnableToDeleteNonCalibratedRoute");
            }
        }
    }
}
