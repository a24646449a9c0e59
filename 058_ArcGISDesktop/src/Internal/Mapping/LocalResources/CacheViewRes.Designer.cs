namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CacheViewRes {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.CacheViewRes", typeof(CacheViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for (int idx = 0; idx < tokens.Length; idx += 2)
            {
                val = val.Replace(tokens[idx], tokens[idx+1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return val;
        }

        public static string ClearCache {
            get {
                return GetResourceString("ClearCache", new string[] {});
            }
        }

        public static string ClearCacheNowBtn {
            get {
                return GetResourceString("ClearCacheNowBtn", new string[] {});
            }
        }

        public static string DisabledTooltip {
            get {
                return GetResourceString("DisabledTooltip", new string[] {});
            }
        }

        public static string DisabledToolTipVersioned {
            get {
                return GetResourceString("DisabledToolTipVersioned", new string[] {});
            }
        }

        public static string InSessionOption {
            get {
                return GetResourceString("InSessionOption", new string[] {});
            }
        }

        public static string Loading {
            get {
                return GetResourceString("Loading", new string[] {});
            }
        }

        public static string MaxAgeOption {
            get {
                return GetResourceString("MaxAgeOption", new string[] {});
            }
        }

        public static string Minutes {
            get {
                return GetResourceString("Minutes", new string[] {});
            }
        }

        public static string NoneOption {
            get {
                return GetResourceString("NoneOption", new string[] {});
            }
        }

        public static string PermanentOption {
            get {
                return GetResourceString("PermanentOption", new string[] {});
            }
        }

        public static string Title {
            get {
                return GetResourceString("Title", new string[] {});
            }

        }

        public static string EnabledTooltip {
            get {
                return GetResourceString("EnabledTooltip", new string[] {});
            }
        }
    }
}
