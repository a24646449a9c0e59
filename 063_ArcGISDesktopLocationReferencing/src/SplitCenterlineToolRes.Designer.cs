namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SplitCenterlineToolRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.SplitCenterlineToolRes", typeof(SplitCenterlineToolRes).Assembly);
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
        ///   Looks up a localized string similar to Cannot convert event to map coordinates..</summary>
        /// <remarks>
        /// Default Label: Cannot convert event to map coordinates..</remarks>
        public static string CannotConvertScreenToMap {
            get {
                return GetResourceString("CannotConvertScreenToMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The chosen centerline is singlepart..</summary>
        /// <remarks>
        /// Default Label: The chosen centerline is singlepart..</remarks>
        public static string ChosenCenterlineWasSinglepart {
            get {
                return GetResourceString("ChosenCenterlineWasSinglepart");
            }
        }
    }
}
