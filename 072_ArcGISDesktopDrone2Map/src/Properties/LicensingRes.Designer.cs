namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LicensingRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.LicensingRes", typeof(LicensingRes).Assembly);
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
       
        public static string ConfigureButtonDisabledTooltip {
            get {
                return GetResourceString("ConfigureButtonDisabledTooltip");
            }
        }
        
        public static string ConfigureLicenseCaption {
            get {
                return GetResourceString("ConfigureLicenseCaption");
            }
        }
        
        public static string ExpiresNA {
            get {
                return GetResourceString("ExpiresNA");
            }
        }
        
        public static string ExpiresNever {
            get {
                return GetResourceString("ExpiresNever");
            }
        }
        
        public static string IgnoreExpireWarning {
            get {
                return GetResourceString("IgnoreExpireWarning");
            }
        }
        
        public static string LicensedHeader {
            get {
                return GetResourceString("LicensedHeader");
            }
        }
        
        public static string LicensedNo {
            get {
                return GetResourceString("LicensedNo");
            }
        }
        
        public static string LicenseDrone2MapDescription {
            get {
                return GetResourceString("LicenseDrone2MapDescription");
            }
        }
        
        public static string LicensedYes {
            get {
                return GetResourceString("LicensedYes");
            }
        }
        
        public static string LicenseExpiresHeader {
            get {
                return GetResourceString("LicenseExpiresHeader");
            }
        }
        
        public static string LicenseFeatureHeader {
            get {
                return GetResourceString("LicenseFeatureHeader");
            }
        }
        
        public static string LicenseManagerCol {
            get {
                return GetResourceString("LicenseManagerCol");
            }
        }
        
        public static string LicenseServerLabel {
            get {
                return GetResourceString("LicenseServerLabel");
            }
        }
        
        public static string LicensingBackstageTitle {
            get {
                return GetResourceString("LicensingBackstageTitle");
            }
        }
        
        public static string NumberOfDays {
            get {
                return GetResourceString("NumberOfDays");
            }
        }
        
        public static string SettingsCaption {
            get {
                return GetResourceString("SettingsCaption");
            }
        }
        
        public static string WorkOffline {
            get {
                return GetResourceString("WorkOffline");
            }
        }
        
        public static string WorkOfflineTooltip {
            get {
                return GetResourceString("WorkOfflineTooltip");
            }
        }
    }
}
