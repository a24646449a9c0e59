namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ImageCollectionStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.ImageCollectionStrings", typeof(ImageCollectionStrings).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                resourceValue = resourceValue.Replace(tokens[i], tokens[i + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    if (!DontChangeStrings.Contains(key))
                        resourceValue = System.Text.RegularExpressions.Regex.Replace(resourceValue, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return resourceValue;
        }
        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string>
		{
		  "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation"
		};
       
        public static string ColorBalance {
            get {
                return GetResourceString("ColorBalance");
            }
        }
        
        public static string ColorBalanceDesc {
            get {
                return GetResourceString("ColorBalanceDesc");
            }
        }
        
        public static string DensePointCloud {
            get {
                return GetResourceString("DensePointCloud");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string OrthorectificationMethod {
            get {
                return GetResourceString("OrthorectificationMethod");
            }
        }
        
        public static string OrthorectificationMethodDesc {
            get {
                return GetResourceString("OrthorectificationMethodDesc");
            }
        }
        
        public static string OrthorectificationMethodStandarDesc {
            get {
                return GetResourceString("OrthorectificationMethodStandarDesc");
            }
        }
        
        public static string Seamlines {
            get {
                return GetResourceString("Seamlines");
            }
        }
        
        public static string SeamlinesDesc {
            get {
                return GetResourceString("SeamlinesDesc");
            }
        }
        
        public static string SolutionPoints {
            get {
                return GetResourceString("SolutionPoints");
            }
        }
        
        public static string SparsePointCloud {
            get {
                return GetResourceString("SparsePointCloud");
            }
        }
    }
}
