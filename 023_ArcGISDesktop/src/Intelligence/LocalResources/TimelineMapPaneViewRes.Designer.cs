namespace ArcGIS.Desktop.Intelligence.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TimelineMapPaneViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Intelligence.LocalResources.TimelineMapPaneViewRes", typeof(TimelineMapPaneViewRes).Assembly);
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

            for (int i = 0; i < tokens.Length; i = i + 2)
            {
                val = val.Replace(tokens[i], tokens[i + 1]);
            }

            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = global::System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // ignore all exceptions
                }
            }

            return val;
        }

        
        public static string AverageBinCount {
            get {
                return GetResourceString("AverageBinCount");
            }
        }
        
        public static string AverageBinCountTip {
            get {
                return GetResourceString("AverageBinCountTip");
            }
        }
        
        public static string Closing {
            get {
                return GetResourceString("Closing");
            }
        }
        
        public static string ClosingCaptionFormat {
            get {
                return GetResourceString("ClosingCaptionFormat");
            }
        }
        
        public static string DataCurrentAsOf {
            get {
                return GetResourceString("DataCurrentAsOf");
            }
        }
        
        public static string FiltersLabel {
            get {
                return GetResourceString("FiltersLabel");
            }
        }
        
        public static string MaxBinCount {
            get {
                return GetResourceString("MaxBinCount");
            }
        }
        
        public static string MaxBinCountTip {
            get {
                return GetResourceString("MaxBinCountTip");
            }
        }
        
        public static string MinBinCount {
            get {
                return GetResourceString("MinBinCount");
            }
        }
        
        public static string MinBinCountTip {
            get {
                return GetResourceString("MinBinCountTip");
            }
        }
        
        public static string StatisticsLabel {
            get {
                return GetResourceString("StatisticsLabel");
            }
        }
        
        public static string TimeFilterExtentDisabledTip {
            get {
                return GetResourceString("TimeFilterExtentDisabledTip");
            }
        }
        
        public static string TimeFilterExtentEnabledTip {
            get {
                return GetResourceString("TimeFilterExtentEnabledTip");
            }
        }
        
        public static string TimeFilteringDisabledTip {
            get {
                return GetResourceString("TimeFilteringDisabledTip");
            }
        }
        
        public static string TimeFilteringEnabledTip {
            get {
                return GetResourceString("TimeFilteringEnabledTip");
            }
        }
        
        public static string TimeFilterRangeDisabledTip {
            get {
                return GetResourceString("TimeFilterRangeDisabledTip");
            }
        }
        
        public static string TimeFilterRangeEnabledTip {
            get {
                return GetResourceString("TimeFilterRangeEnabledTip");
            }
        }
        
        public static string TimeFilterSelectionDisabledTip {
            get {
                return GetResourceString("TimeFilterSelectionDisabledTip");
            }
        }
        
        public static string TimeFilterSelectionEnabledTip {
            get {
                return GetResourceString("TimeFilterSelectionEnabledTip");
            }
        }
        
        public static string TipDescriptionRefresh {
            get {
                return GetResourceString("TipDescriptionRefresh");
            }
        }
        
        public static string TipHeaderRefresh {
            get {
                return GetResourceString("TipHeaderRefresh");
            }
        }
        
        public static string TotalBinCount {
            get {
                return GetResourceString("TotalBinCount");
            }
        }
        
        public static string TotalEventCountTip {
            get {
                return GetResourceString("TotalEventCountTip");
            }
        }
    }
}
