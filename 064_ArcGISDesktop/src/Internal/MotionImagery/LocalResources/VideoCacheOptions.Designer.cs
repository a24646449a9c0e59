namespace ArcGIS.Desktop.Internal.MotionImagery.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class VideoCacheOptions {
        
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.MotionImagery.LocalResources.VideoCacheOptions", typeof(VideoCacheOptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Gets localized strings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resString = ResourceManager.GetString(key, currentCulture);
            for (int i = 0; i < tokens.Length; i += 2)
                resString = resString.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resString = System.Text.RegularExpressions.Regex.Replace(resString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            return resString;
        }

        public static string ClearCache_Message {
            get {
                return GetResourceString("ClearCache_Message");
            }
        }
        
        public static string ClearCache_Title {
            get {
                return GetResourceString("ClearCache_Title");
            }
        }
        
        public static string Header {
            get {
                return GetResourceString("Header");
            }
        }
        
        public static string Label_CacheFolderPath {
            get {
                return GetResourceString("Label_CacheFolderPath");
            }
        }
        
        public static string Label_CacheFolderSize {
            get {
                return GetResourceString("Label_CacheFolderSize");
            }
        }
        
        public static string Label_ClearCacheNow {
            get {
                return GetResourceString("Label_ClearCacheNow");
            }
        }
        
        public static string Label_ClearCacheOnClose {
            get {
                return GetResourceString("Label_ClearCacheOnClose");
            }
        }
        
        public static string Message_Error_CacheFolder {
            get {
                return GetResourceString("Message_Error_CacheFolder");
            }
        }
        
        public static string Message_Warning_CacheFolderPathLocked {
            get {
                return GetResourceString("Message_Warning_CacheFolderPathLocked");
            }
        }
        
        public static string Message_Warning_CacheWillBeCleared {
            get {
                return GetResourceString("Message_Warning_CacheWillBeCleared");
            }
        }
        
        public static string Progressor_DeletingVideoCache {
            get {
                return GetResourceString("Progressor_DeletingVideoCache");
            }
        }
    }
}
