namespace ArcGIS.Desktop.Internal.Catalog.ServerConnections {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ServerConnectionViewsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.ServerConnections.ServerConnectionViewsRes", typeof(ServerConnectionViewsRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo c1 = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, c1);
            for (int i = 0; i < tokens.Length; i += 2)
                resource = resource.Replace(tokens[i], tokens[i + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
              try {
                  resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
              } catch { }
            return resource;
        }

        /// <summary>
        ///   Looks up a localized string similar to AddOGCAPITitle.
        /// </summary>
        public static string AddOGCAPITitle {
            get {
                return GetResourceString("AddOGCAPITitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AddWCSTitle.
        /// </summary>
        public static string AddWCSTitle {
            get {
                return GetResourceString("AddWCSTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AddWFSTitle.
        /// </summary>
        public static string AddWFSTitle {
            get {
                return GetResourceString("AddWFSTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AddWMSTitle.
        /// </summary>
        public static string AddWMSTitle {
            get {
                return GetResourceString("AddWMSTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AddWMTSTitle.
        /// </summary>
        public static string AddWMTSTitle {
            get {
                return GetResourceString("AddWMTSTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DefaultVersion.
        /// </summary>
        public static string DefaultVersion {
            get {
                return GetResourceString("DefaultVersion");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OGCAPIExample1.
        /// </summary>
        public static string OGCAPIExample1 {
            get {
                return GetResourceString("OGCAPIExample1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OGCAPIExample2.
        /// </summary>
        public static string OGCAPIExample2 {
            get {
                return GetResourceString("OGCAPIExample2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WCSExample1.
        /// </summary>
        public static string WCSExample1 {
            get {
                return GetResourceString("WCSExample1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WCSExample2.
        /// </summary>
        public static string WCSExample2 {
            get {
                return GetResourceString("WCSExample2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WFSExample1.
        /// </summary>
        public static string WFSExample1 {
            get {
                return GetResourceString("WFSExample1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WFSExample2.
        /// </summary>
        public static string WFSExample2 {
            get {
                return GetResourceString("WFSExample2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WMSExample1.
        /// </summary>
        public static string WMSExample1 {
            get {
                return GetResourceString("WMSExample1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WMSExample2.
        /// </summary>
        public static string WMSExample2 {
            get {
                return GetResourceString("WMSExample2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WMTSExample1.
        /// </summary>
        public static string WMTSExample1 {
            get {
                return GetResourceString("WMTSExample1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WMTSExample2.
        /// </summary>
        public static string WMTSExample2 {
            get {
                return GetResourceString("WMTSExample2");
            }
        }
    }
}
