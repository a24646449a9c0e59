namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class HelpTopics {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.HelpTopics", typeof(HelpTopics).Assembly);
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
       
        public static string AdjustImageAltitudes {
            get {
                return GetResourceString("AdjustImageAltitudes");
            }
        }
        
        public static string ControlSettings {
            get {
                return GetResourceString("ControlSettings");
            }
        }
        
        public static string GeneralSettings {
            get {
                return GetResourceString("GeneralSettings");
            }
        }
        
        public static string GeoTransformation {
            get {
                return GetResourceString("GeoTransformation");
            }
        }
        
        public static string ImportingLegacyProjects {
            get {
                return GetResourceString("ImportingLegacyProjects");
            }
        }
        
        public static string License {
            get {
                return GetResourceString("License");
            }
        }
        
        public static string NewProjectSettings {
            get {
                return GetResourceString("NewProjectSettings");
            }
        }
        
        public static string AltAccuracy {
            get {
                return GetResourceString("AltAccuracy");
            }
        }
        
        public static string LearnMoreAboutImportingControlPhotos {
            get {
                return GetResourceString("LearnMoreAboutImportingControlPhotos");
            }
        }
        
        public static string LearnMoreAboutProcessingProducts {
            get {
                return GetResourceString("LearnMoreAboutProcessingProducts");
            }
        }
    }
}
