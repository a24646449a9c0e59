namespace ArcGIS.Desktop.Intelligence.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LinkChartRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Intelligence.LocalResources.LinkChartRes", typeof(LinkChartRes).Assembly);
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

        
        public static string LinkChart {
            get {
                return GetResourceString("LinkChart");
            }
        }
        
        public static string LinkChartNameFormat {
            get {
                return GetResourceString("LinkChartNameFormat");
            }
        }
        
        public static string ClosingLinkChart {
            get {
                return GetResourceString("ClosingLinkChart");
            }
        }
        
        public static string ExportingLinkChart {
            get {
                return GetResourceString("ExportingLinkChart");
            }
        }
        
        public static string ClosingCaptionFormat {
            get {
                return GetResourceString("ClosingCaptionFormat");
            }
        }
        
        public static string ExportingCaptionFormat {
            get {
                return GetResourceString("ExportingCaptionFormat");
            }
        }
        
        public static string Pause {
            get {
                return GetResourceString("Pause");
            }
        }
        
        public static string Play {
            get {
                return GetResourceString("Play");
            }
        }
        
        public static string Symbology {
            get {
                return GetResourceString("Symbology");
            }
        }
        
        public static string SelectConnected {
            get {
                return GetResourceString("SelectConnected");
            }
        }
        
        public static string Minimum {
            get {
                return GetResourceString("Minimum");
            }
        }
        
        public static string FilterByMinLinksCheckboxTooltipDescription {
            get {
                return GetResourceString("FilterByMinLinksCheckboxTooltipDescription");
            }
        }
        
        public static string FilterByMinLinksCheckboxTooltipHeader {
            get {
                return GetResourceString("FilterByMinLinksCheckboxTooltipHeader");
            }
        }
        
        public static string FilterByMinLinksUnitSpinnerTooltipDescription {
            get {
                return GetResourceString("FilterByMinLinksUnitSpinnerTooltipDescription");
            }
        }
        
        public static string FilterByMinLinksUnitSpinnerTooltipHeader {
            get {
                return GetResourceString("FilterByMinLinksUnitSpinnerTooltipHeader");
            }
        }
        
        public static string LinkChartEntityFieldComboBoxItem {
            get {
                return GetResourceString("LinkChartEntityFieldComboBoxItem");
            }
        }
        
        public static string HighlightOn {
            get {
                return GetResourceString("HighlightOn");
            }
        }
        
        public static string HighlightOff {
            get {
                return GetResourceString("HighlightOff");
            }
        }
    }
}
