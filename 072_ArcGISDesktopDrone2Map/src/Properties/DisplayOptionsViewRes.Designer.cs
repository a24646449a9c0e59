namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DisplayOptionsViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.DisplayOptionsViewRes", typeof(DisplayOptionsViewRes).Assembly);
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
       
        public static string AntiAliasingModeLabel {
            get {
                return GetResourceString("AntiAliasingModeLabel");
            }
        }
        
        public static string EnableHardwareAntiAliasing {
            get {
                return GetResourceString("EnableHardwareAntiAliasing");
            }
        }
        
        public static string EnableVSync {
            get {
                return GetResourceString("EnableVSync");
            }
        }
        
        public static string RenderingDirectX {
            get {
                return GetResourceString("RenderingDirectX");
            }
        }
        
        public static string RenderingEngineLabel {
            get {
                return GetResourceString("RenderingEngineLabel");
            }
        }
        
        public static string RenderingOpenGL {
            get {
                return GetResourceString("RenderingOpenGL");
            }
        }
        
        public static string RenderingQualityLabel {
            get {
                return GetResourceString("RenderingQualityLabel");
            }
        }
        
        public static string RenderingQualityMaxLabel {
            get {
                return GetResourceString("RenderingQualityMaxLabel");
            }
        }
        
        public static string RenderingQualityMinLabel {
            get {
                return GetResourceString("RenderingQualityMinLabel");
            }
        }
        
        public static string TextAntiAliasingModeLabel {
            get {
                return GetResourceString("TextAntiAliasingModeLabel");
            }
        }
        
        public static string ClearCache {
            get {
                return GetResourceString("ClearCache");
            }
        }
        
        public static string LearnMoreDisplayOptions {
            get {
                return GetResourceString("LearnMoreDisplayOptions");
            }
        }
        
        public static string CacheSizeLabel {
            get {
                return GetResourceString("CacheSizeLabel");
            }
        }
        
        public static string DisplayOptionsHeader {
            get {
                return GetResourceString("DisplayOptionsHeader");
            }
        }
        
        public static string LocalCache {
            get {
                return GetResourceString("LocalCache");
            }
        }
        
        public static string BrowseToLocalCache {
            get {
                return GetResourceString("BrowseToLocalCache");
            }
        }
        
        public static string ClearCacheEachTime {
            get {
                return GetResourceString("ClearCacheEachTime");
            }
        }
        
        public static string ClearCacheNow {
            get {
                return GetResourceString("ClearCacheNow");
            }
        }
        
        public static string ClearCacheWarning {
            get {
                return GetResourceString("ClearCacheWarning");
            }
        }
        
        public static string CurrentCacheSize {
            get {
                return GetResourceString("CurrentCacheSize");
            }
        }
        
        public static string SettingAdminLock {
            get {
                return GetResourceString("SettingAdminLock");
            }
        }
        
        public static string UseSquarePrimitiveOption {
            get {
                return GetResourceString("UseSquarePrimitiveOption");
            }
        }
        
        public static string RenderingDirectX12 {
            get {
                return GetResourceString("RenderingDirectX12");
            }
        }
    }
}
