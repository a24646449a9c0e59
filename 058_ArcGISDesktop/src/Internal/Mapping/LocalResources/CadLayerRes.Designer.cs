namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CadLayerRes {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.CadLayerRes", typeof(CadLayerRes).Assembly);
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

        public static string BimOptions_AddFolder {
            get {
                return GetResourceString("BimOptions_AddFolder", new string[] {});
            }
        }

        public static string BimOptions_ECSubHeader {
            get {
                return GetResourceString("BimOptions_ECSubHeader", new string[] {});
            }
        }

        public static string BimOptions_LearnMore {
            get {
                return GetResourceString("BimOptions_LearnMore", new string[] {});
            }
        }

        public static string BimOptions_OptionsTitle {
            get {
                return GetResourceString("BimOptions_OptionsTitle", new string[] {});
            }
        }

        public static string BimOptions_RemoveFolder {
            get {
                return GetResourceString("BimOptions_RemoveFolder", new string[] {});
            }
        }

        public static string BimOptions_SaveToPRJ {
            get {
                return GetResourceString("BimOptions_SaveToPRJ", new string[] {});
            }
        }

        public static string BimOptions_SaveToWLD {
            get {
                return GetResourceString("BimOptions_SaveToWLD", new string[] {});
            }
        }

        public static string BimOptions_SearchFolderForTextures {
            get {
                return GetResourceString("BimOptions_SearchFolderForTextures", new string[] {});
            }
        }

        public static string BimOptions_SelectFolder {
            get {
                return GetResourceString("BimOptions_SelectFolder", new string[] {});
            }
        }

        public static string BimOptions_TextureSubHeader {
            get {
                return GetResourceString("BimOptions_TextureSubHeader", new string[] {});
            }
        }

        public static string GeneratingSummaryStatistics {
            get {
                return GetResourceString("GeneratingSummaryStatistics", new string[] {});
            }
        }
    }
}
