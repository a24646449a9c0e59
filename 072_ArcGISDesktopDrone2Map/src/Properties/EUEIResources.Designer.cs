namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class EUEIResources {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.EUEIResources", typeof(EUEIResources).Assembly);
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
       
        public static string Euei {
            get {
                return GetResourceString("Euei");
            }
        }
        
        public static string EueiHelp {
            get {
                return GetResourceString("EueiHelp");
            }
        }
        
        public static string EueiRaidoButtonNo {
            get {
                return GetResourceString("EueiRaidoButtonNo");
            }
        }
        
        public static string EueiRaidoButtonYes {
            get {
                return GetResourceString("EueiRaidoButtonYes");
            }
        }
        
        public static string EueiRegionCrashDumpOnlyDisabledTooltip {
            get {
                return GetResourceString("EueiRegionCrashDumpOnlyDisabledTooltip");
            }
        }
        
        public static string EueiRegionDisabledTooltip {
            get {
                return GetResourceString("EueiRegionDisabledTooltip");
            }
        }
        
        public static string EueiRegionEnabledTooltip {
            get {
                return GetResourceString("EueiRegionEnabledTooltip");
            }
        }
        
        public static string EueiRegionForCrashDumpEnabledTooltip {
            get {
                return GetResourceString("EueiRegionForCrashDumpEnabledTooltip");
            }
        }
        
        public static string EueiRegionUpdate {
            get {
                return GetResourceString("EueiRegionUpdate");
            }
        }
        
        public static string EueiText {
            get {
                return GetResourceString("EueiText");
            }
        }
        
        public static string Regions {
            get {
                return GetResourceString("Regions");
            }
        }
        
        public static string ErrorReportCheckbox {
            get {
                return GetResourceString("ErrorReportCheckbox");
            }
        }
        
        public static string ErrorReportHelp {
            get {
                return GetResourceString("ErrorReportHelp");
            }
        }
        
        public static string ErrorReporting {
            get {
                return GetResourceString("ErrorReporting");
            }
        }
        
        public static string ApplicationReporting {
            get {
                return GetResourceString("ApplicationReporting");
            }
        }
        
        public static string ReportingRegion {
            get {
                return GetResourceString("ReportingRegion");
            }
        }
    }
}
