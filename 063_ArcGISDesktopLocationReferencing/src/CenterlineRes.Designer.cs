namespace ArcGIS.Desktop.LocationReferencing
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CenterlineRes {

        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.CenterlineRes", typeof(CenterlineRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Globalization.CultureInfo Culture {
            get {
                return global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            string value = ResourceManager.GetString(key, Culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }

        public static string CannotSplitCenterlineAtEndpoint {
            get {
                return ResourceManager.GetString("CannotSplitCenterlineAtEndpoint", Culture);
            }
        }
        
        public static string CenterlineActiveSelection {
            get {
                return ResourceManager.GetString("CenterlineActiveSelection", Culture);
            }
        }
        
        public static string CenterlineNotFound {
            get {
                return ResourceManager.GetString("CenterlineNotFound", Culture);
            }
        }
        
        public static string CoreSplitCenterline {
            get {
                return ResourceManager.GetString("CoreSplitCenterline", Culture);
            }
        }
        
        public static string CoreSplitCenterlineError {
            get {
                return ResourceManager.GetString("CoreSplitCenterlineError", Culture);
            }
        }
        
        public static string FlipNotAllowedForUNLinesWithTerminals {
            get {
                return ResourceManager.GetString("FlipNotAllowedForUNLinesWithTerminals", Culture);
            }
        }
        
        public static string NullLRS {
            get {
                return ResourceManager.GetString("NullLRS", Culture);
            }
        }
        
        public static string OnlyFeatureServiceDataSupported {
            get {
                return ResourceManager.GetString("OnlyFeatureServiceDataSupported", Culture);
            }
        }

        public static string SplitNotSupportedForUtilityNetworkClass {
            get {
                return ResourceManager.GetString("SplitNotSupportedForUtilityNetworkClass", Culture);
            }
        }

    }
}
