namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    
    
    internal class StepPropertiesViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepPropertiesViewRes", typeof(StepPropertiesViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            System.Globalization.CultureInfo c = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string text = ResourceManager.GetString(key, c);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                text = text.Replace(tokens[i], tokens[i + 1]);
            }
            var appName = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName;
            if (appName != "ArcGIS Pro")
            {
                try
                {
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"\bArcGIS Pro\b", appName);
                }
                catch (System.Exception ex)
                {
                    // swallow any Regex exceptions
                }
            }
            return text;
        }
        
        public static string AutomaticDesc {
            get {
                return GetResourceString("AutomaticDesc");
            }
        }
        
        public static string AutomaticLabel {
            get {
                return GetResourceString("AutomaticLabel");
            }
        }
        
        public static string AutoProceedDesc {
            get {
                return GetResourceString("AutoProceedDesc");
            }
        }
        
        public static string AutoProceedLabel {
            get {
                return GetResourceString("AutoProceedLabel");
            }
        }
        
        public static string AutoRunDesc {
            get {
                return GetResourceString("AutoRunDesc");
            }
        }
        
        public static string AutoRunLabel {
            get {
                return GetResourceString("AutoRunLabel");
            }
        }
        
        public static string HiddenDesc {
            get {
                return GetResourceString("HiddenDesc");
            }
        }
        
        public static string HiddenLabel {
            get {
                return GetResourceString("HiddenLabel");
            }
        }
        
        public static string LowerDescriptionLabel {
            get {
                return GetResourceString("LowerDescriptionLabel");
            }
        }
        
        public static string ManualDesc {
            get {
                return GetResourceString("ManualDesc");
            }
        }
        
        public static string ManualLabel {
            get {
                return GetResourceString("ManualLabel");
            }
        }
        
        public static string NameLabel {
            get {
                return GetResourceString("NameLabel");
            }
        }
        
        public static string OptionalDesc {
            get {
                return GetResourceString("OptionalDesc");
            }
        }
        
        public static string OptionalLabel {
            get {
                return GetResourceString("OptionalLabel");
            }
        }
        
        public static string StepBehaviorLabel {
            get {
                return GetResourceString("StepBehaviorLabel");
            }
        }
        
        public static string TooltipLabel {
            get {
                return GetResourceString("TooltipLabel");
            }
        }
        
        public static string UpperDescriptionLabel {
            get {
                return GetResourceString("UpperDescriptionLabel");
            }
        }
        
        public static string AutomaticTooltip {
            get {
                return GetResourceString("AutomaticTooltip");
            }
        }
        
        public static string AutoProceedTooltip {
            get {
                return GetResourceString("AutoProceedTooltip");
            }
        }
        
        public static string AutoRunTooltip {
            get {
                return GetResourceString("AutoRunTooltip");
            }
        }
        
        public static string HiddenTooltip {
            get {
                return GetResourceString("HiddenTooltip");
            }
        }
        
        public static string LowerDescriptionTooltip {
            get {
                return GetResourceString("LowerDescriptionTooltip");
            }
        }
        
        public static string ManualTooltip {
            get {
                return GetResourceString("ManualTooltip");
            }
        }
        
        public static string NameTooltip {
            get {
                return GetResourceString("NameTooltip");
            }
        }
        
        public static string OptionalTooltip {
            get {
                return GetResourceString("OptionalTooltip");
            }
        }
        
        public static string TooltipDesc {
            get {
                return GetResourceString("TooltipDesc");
            }
        }
        
        public static string UpperDescriptionTooltip {
            get {
                return GetResourceString("UpperDescriptionTooltip");
            }
        }
        
        public static string PaletteHeader {
            get {
                return GetResourceString("PaletteHeader");
            }
        }
    }
}
