namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TimelineRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TimelineRes", typeof(TimelineRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var str = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }
        
        public static string CategoryField => GetResourceString("CategoryField");
        
        public static string CategoryValue => GetResourceString("CategoryValue");

        public static string DefaultLayerName => GetResourceString("DefaultLayerName");

        public static string DefaultLeftoverLaneName => GetResourceString("DefaultLeftoverLaneName");

        public static string DefaultSwimlaneName => GetResourceString("DefaultSwimlaneName");
        
        public static string MultipleTimelineLayers => GetResourceString("MultipleTimelineLayers");
        
        public static string MultipleTimelineSwimlanes => GetResourceString("MultipleTimelineSwimlanes");
        
        public static string TimeDisplayFieldPickerToolTip => GetResourceString("TimeDisplayFieldPickerToolTip");
        
        public static string TimelineDisplayField => GetResourceString("TimelineDisplayField");
        
        public static string TimelineLayerProperties_Title => GetResourceString("TimelineLayerProperties_Title");
        
        public static string TimelineSwimlaneCategoryDef_MaxCascadeRows => GetResourceString("TimelineSwimlaneCategoryDef_MaxCascadeRows");
        
        public static string TimelineSwimlaneCategoryDef_Value => GetResourceString("TimelineSwimlaneCategoryDef_Value");
        
        public static string TimelineSwimlaneProperties_Alias => GetResourceString("TimelineSwimlaneProperties_Alias");
        
        public static string TimelineSwimlaneProperties_AlphabeticalAscending => GetResourceString("TimelineSwimlaneProperties_AlphabeticalAscending");
        
        public static string TimelineSwimlaneProperties_DataSource => GetResourceString("TimelineSwimlaneProperties_DataSource");
        
        public static string TimelineSwimlaneProperties_LaneName => GetResourceString("TimelineSwimlaneProperties_LaneName");
        
        public static string TimelineSwimlaneProperties_LayerName => GetResourceString("TimelineSwimlaneProperties_LayerName");
        
        public static string TimelineSwimlaneProperties_LeastOccurrences => GetResourceString("TimelineSwimlaneProperties_LeastOccurrences");
        
        public static string TimelineSwimlaneProperties_MostOccurrences => GetResourceString("TimelineSwimlaneProperties_MostOccurrences");
        
        public static string TimelineSwimlaneProperties_Title => GetResourceString("TimelineSwimlaneProperties_Title");
        
        public static string TimelineSwimlaneProperties_AlphabeticalDescending => GetResourceString("TimelineSwimlaneProperties_AlphabeticalDescending");
    }
}
