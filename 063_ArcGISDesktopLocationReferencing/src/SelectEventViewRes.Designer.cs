namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SelectEventViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.EventEditing.SelectEventV" +
                            "iewRes", typeof(SelectEventViewRes).Assembly);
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
        ///   Looks up a localized string similar to MMM d, yyyy h:mm.fffffff tt.</summary>
        /// <remarks>
        /// Default Label: MMM d, yyyy h:mm.fffffff tt</remarks>
        public static string DateTimeFormat {
            get {
                return GetResourceString("DateTimeFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.</summary>
        /// <remarks>
        /// Default Label: OK</remarks>
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events for Route.</summary>
        /// <remarks>
        /// Default Label: Events for Route</remarks>
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
    }
}
