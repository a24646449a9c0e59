namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AutoLinkControlStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.AutoLinkControlStrings", typeof(AutoLinkControlStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            
        
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.
                CurrentUICulture;
            string result;
        
            result = ResourceManager.GetString(key, culture)!;
        
            for(int iToken = 0; iToken < tokens.Length; iToken += 2)
            {
                result = result.Replace(tokens[iToken], tokens[iToken+1]);
            }
        
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    if (!DontChangeStrings.Contains(key))
                        result = System.Text.RegularExpressions.Regex.Replace(result,"\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch (Exception ex)
                {
                }
        
            }
            return result;
        }
        
    
            public static string AutoLinkMethod
            {
                get
                {
                    return GetResourceString("AutoLinkMethod");
                }
            }
            
            public static string AutoLinkMethodTooltip
            {
                get
                {
                    return GetResourceString("AutoLinkMethodTooltip");
                }
            }
            
            public static string AutoLinkControlMaxLinks
            {
                get
                {
                    return GetResourceString("AutoLinkControlMaxLinks");
                }
            }
            
            public static string AutoLinkControlMaxLinksTooltip
            {
                get
                {
                    return GetResourceString("AutoLinkControlMaxLinksTooltip");
                }
            }
            
            public static string AutoLinkControlTileSize
            {
                get
                {
                    return GetResourceString("AutoLinkControlTileSize");
                }
            }
            
            public static string AutoLinkControlTileSizeTooltip
            {
                get
                {
                    return GetResourceString("AutoLinkControlTileSizeTooltip");
                }
            }
            
            public static string AutoLinkOnly
            {
                get
                {
                    return GetResourceString("AutoLinkOnly");
                }
            }
            
            public static string AutoLinkAndAdjust
            {
                get
                {
                    return GetResourceString("AutoLinkAndAdjust");
                }
            }
            
            public static string AutoLinkControl
            {
                get
                {
                    return GetResourceString("AutoLinkControl");
                }
            }
            
            public static string AutoLinkControlTooltip
            {
                get
                {
                    return GetResourceString("AutoLinkControlTooltip");
                }
            }
            
            public static string AutoLinkControlDisabledTooltip
            {
                get
                {
                    return GetResourceString("AutoLinkControlDisabledTooltip");
                }
            }
            
            public static string DefaultAutoLinkMethod
            {
                get
                {
                    return GetResourceString("DefaultAutoLinkMethod");
                }
            }
            
            public static string DefaultMaxLinks
            {
                get
                {
                    return GetResourceString("DefaultMaxLinks");
                }
            }
            
            public static string DefaultTileSize
            {
                get
                {
                    return GetResourceString("DefaultTileSize");
                }
            }
            
            public static string EnableAutoLink
            {
                get
                {
                    return GetResourceString("EnableAutoLink");
                }
            }
            
            public static string SetAutoLinkDefaults
            {
                get
                {
                    return GetResourceString("SetAutoLinkDefaults");
                }
            }
            
            public static string AutoEstimateLinks
            {
                get
                {
                    return GetResourceString("AutoEstimateLinks");
                }
            }
            
            public static string AutoEstimateLinksByDefault
            {
                get
                {
                    return GetResourceString("AutoEstimateLinksByDefault");
                }
            }
            
            public static string UseHighestScoreTooltipDesc
            {
                get
                {
                    return GetResourceString("UseHighestScoreTooltipDesc");
                }
            }
            
            public static string UseHighestScore
            {
                get
                {
                    return GetResourceString("UseHighestScore");
                }
            }
            
            public static string UseHighestScoreByDefault
            {
                get
                {
                    return GetResourceString("UseHighestScoreByDefault");
                }
            }
            
            public static string AutoEstimateLinksTooltipDesc
            {
                get
                {
                    return GetResourceString("AutoEstimateLinksTooltipDesc");
                }
            }
        private static System.Collections.Generic.List<string> DontChangeStrings = new() {"OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation"};
    }
}
