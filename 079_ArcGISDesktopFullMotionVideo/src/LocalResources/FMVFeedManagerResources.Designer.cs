using System.Reflection;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.LocalResources
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class FMVFeedManagerResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVFeedManagerResources", typeof(FMVFeedManagerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }
            
            return str;
        }

        public static string Active {
            get {
                return GetResourceString("Active");
            }
        }

        public static string Connect {
            get {
                return GetResourceString("Connect");
            }
        }

        public static string Edit {
            get {
                return GetResourceString("Edit");
            }
        }

        public static string EditConnectionInfo {
            get {
                return GetResourceString("EditConnectionInfo");
            }
        }

        public static string Export {
            get {
                return GetResourceString("Export");
            }
        }

        public static string ExportSelection {
            get {
                return GetResourceString("ExportSelection");
            }
        }

        public static string Import {
            get {
                return GetResourceString("Import");
            }
        }

        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }

        public static string Open {
            get {
                return GetResourceString("Open");
            }
        }

        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }

        public static string RefreshSelection {
            get {
                return GetResourceString("RefreshSelection");
            }
        }

        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }

        public static string ShowDisconnected {
            get {
                return GetResourceString("ShowDisconnected");
            }
        }

        public static string Source {
            get {
                return GetResourceString("Source");
            }
        }
    }
}
