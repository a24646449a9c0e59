namespace ArcGIS.Desktop.NationalImagery.LocalResources {
    using System;
    using System.Threading;
    using System.Text.RegularExpressions;
    using ArcGIS.Desktop.Internal.Framework;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ImageSupportDataResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NationalImagery.LocalResources.ImageSupportDataResources", typeof(ImageSupportDataResources).Assembly);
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

        public static string ClearFootprints {
            get {
                return GetResourceString("ClearFootprints", System.Array.Empty<string>());
            }
        }

        public static string Close {
            get {
                return GetResourceString("Close", System.Array.Empty<string>());
            }
        }

        public static string CopyPath {
            get {
                return GetResourceString("CopyPath", System.Array.Empty<string>());
            }
        }

        public static string CopyValue {
            get {
                return GetResourceString("CopyValue", System.Array.Empty<string>());
            }
        }

        public static string Data {
            get {
                return GetResourceString("Data", System.Array.Empty<string>());
            }
        }

        public static string Detail {
            get {
                return GetResourceString("Detail", System.Array.Empty<string>());
            }
        }

        public static string ExportJson {
            get {
                return GetResourceString("ExportJson", System.Array.Empty<string>());
            }
        }

        public static string ExportXml {
            get {
                return GetResourceString("ExportXml", System.Array.Empty<string>());
            }
        }

        public static string File {
            get {
                return GetResourceString("File", System.Array.Empty<string>());
            }
        }

        public static string IsdIsEmptyOrDoesNotExistErrorMessage {
            get {
                return GetResourceString("IsdIsEmptyOrDoesNotExistErrorMessage", System.Array.Empty<string>());
            }
        }

        public static string Loading {
            get {
                return GetResourceString("Loading", System.Array.Empty<string>());
            }
        }

        public static string LoadIsdErrorMessage {
            get {
                return GetResourceString("LoadIsdErrorMessage", System.Array.Empty<string>());
            }
        }

        public static string LoadIsdNodeDetailsErrorMessage {
            get {
                return GetResourceString("LoadIsdNodeDetailsErrorMessage", System.Array.Empty<string>());
            }
        }

        public static string LoadXsltErrorMessage {
            get {
                return GetResourceString("LoadXsltErrorMessage", System.Array.Empty<string>());
            }
        }

        public static string NoDescriptionAvailable {
            get {
                return GetResourceString("NoDescriptionAvailable", System.Array.Empty<string>());
            }
        }

        public static string NoLayerSelectedMessage {
            get {
                return GetResourceString("NoLayerSelectedMessage", System.Array.Empty<string>());
            }
        }

        public static string NoResultsFound {
            get {
                return GetResourceString("NoResultsFound", System.Array.Empty<string>());
            }
        }

        public static string PlotFootprint {
            get {
                return GetResourceString("PlotFootprint", System.Array.Empty<string>());
            }
        }

        public static string Save {
            get {
                return GetResourceString("Save", System.Array.Empty<string>());
            }
        }

        public static string SaveBinary {
            get {
                return GetResourceString("SaveBinary", System.Array.Empty<string>());
            }
        }

        public static string SaveDataAsBinary {
            get {
                return GetResourceString("SaveDataAsBinary", System.Array.Empty<string>());
            }
        }

        public static string SaveDataAsText {
            get {
                return GetResourceString("SaveDataAsText", System.Array.Empty<string>());
            }
        }

        public static string SaveJson {
            get {
                return GetResourceString("SaveJson", System.Array.Empty<string>());
            }
        }

        public static string SaveXml {
            get {
                return GetResourceString("SaveXml", System.Array.Empty<string>());
            }
        }

        public static string Search {
            get {
                return GetResourceString("Search", System.Array.Empty<string>());
            }
        }

        public static string Searching {
            get {
                return GetResourceString("Searching", System.Array.Empty<string>());
            }
        }

        public static string ToggleDetails {
            get {
                return GetResourceString("ToggleDetails", System.Array.Empty<string>());
            }
        }

        public static string View {
            get {
                return GetResourceString("View", System.Array.Empty<string>());
            }
        }
    }
}
