namespace ArcGIS.Desktop.Maritime.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SetScaleBandRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Maritime.Resources.SetScaleBandRes", typeof(SetScaleBandRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[]tokens) {
            global::System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for (int i = 0, n = tokens.Length; i < n; i += 2) {
                val = val.Replace(tokens[i], tokens[i+1]);
            }
            return val;
        }

        public static string AllAndChartProductFilter {
            get {
                return GetResourceString("AllAndChartProductFilter");
            }
        }
        
        public static string AllAndENCProductFilter {
            get {
                return GetResourceString("AllAndENCProductFilter");
            }
        }
        
        public static string AllOnlyProductFilter {
            get {
                return GetResourceString("AllOnlyProductFilter");
            }
        }
        
        public static string AnyProductFilter {
            get {
                return GetResourceString("AnyProductFilter");
            }
        }
        
        public static string ChartOnlyProductFilter {
            get {
                return GetResourceString("ChartOnlyProductFilter");
            }
        }
        
        public static string ClearScaleBandToolTip {
            get {
                return GetResourceString("ClearScaleBandToolTip");
            }
        }
        
        public static string ENCOnlyProductFilter {
            get {
                return GetResourceString("ENCOnlyProductFilter");
            }
        }
        
        public static string HighScaleLabel {
            get {
                return GetResourceString("HighScaleLabel");
            }
        }
        
        public static string InvalidSelectionCaption {
            get {
                return GetResourceString("InvalidSelectionCaption");
            }
        }
        
        public static string InvalidSelectionClearFilter {
            get {
                return GetResourceString("InvalidSelectionClearFilter");
            }
        }
        
        public static string InvalidSelectionSetFilter {
            get {
                return GetResourceString("InvalidSelectionSetFilter");
            }
        }
        
        public static string LowScaleLabel {
            get {
                return GetResourceString("LowScaleLabel");
            }
        }
        
        public static string NISOnlyProductFilter {
            get {
                return GetResourceString("NISOnlyProductFilter");
            }
        }
        
        public static string NoS57LayersSelected {
            get {
                return GetResourceString("NoS57LayersSelected");
            }
        }
        
        public static string ProductsLabel {
            get {
                return GetResourceString("ProductsLabel");
            }
        }
        
        public static string ResetFilterButtonName {
            get {
                return GetResourceString("ResetFilterButtonName");
            }
        }
        
        public static string SetFilterButtonName {
            get {
                return GetResourceString("SetFilterButtonName");
            }
        }
        
        public static string SetScaleBand {
            get {
                return GetResourceString("SetScaleBand");
            }
        }
        
        public static string SetScaleBandToolTip {
            get {
                return GetResourceString("SetScaleBandToolTip");
            }
        }
    }
}
