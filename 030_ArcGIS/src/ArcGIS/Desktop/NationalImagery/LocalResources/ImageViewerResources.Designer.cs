namespace ArcGIS.Desktop.NationalImagery.LocalResources {
    using System;
    using System.Threading;
    using System.Text.RegularExpressions;
    using ArcGIS.Desktop.Internal.Framework;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ImageViewerResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NationalImagery.LocalResources.ImageViewerResources", typeof(ImageViewerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = Thread.CurrentThread.CurrentUICulture;
            var value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                    value = value.Replace(tokens[i], tokens[i + 1]);
                }
                if (FrameworkApplication.AppName != "ArcGIS Pro") {
                    try {
                        value = Regex.Replace(value, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                    } catch {}
                }
                return value;
        }

        public static string ActiveFilter {
            get {
                return GetResourceString("ActiveFilter", System.Array.Empty<string>());
            }
        }

        public static string All {
            get {
                return GetResourceString("All", System.Array.Empty<string>());
            }
        }

        public static string ClearFilter {
            get {
                return GetResourceString("ClearFilter", System.Array.Empty<string>());
            }
        }

        public static string Filter {
            get {
                return GetResourceString("Filter", System.Array.Empty<string>());
            }
        }

        public static string OpenImageViewError {
            get {
                return GetResourceString("OpenImageViewError", System.Array.Empty<string>());
            }
        }

        public static string ReadoutSelectionCountFormat {
            get {
                return GetResourceString("ReadoutSelectionCountFormat", System.Array.Empty<string>());
            }
        }
    }
}
