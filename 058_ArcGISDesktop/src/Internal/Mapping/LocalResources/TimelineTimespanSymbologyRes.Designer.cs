namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TimelineTimespanSymbologyRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TimelineTimespanSymbologyRes", typeof(TimelineTimespanSymbologyRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string s = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                s  = s.Replace(tokens[i], tokens[i + 1]);
            }
            
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    s = System.Text.RegularExpressions.Regex.Replace(s, "\\b" + "ArcGIS Pro" + "\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
    
            return s;
        }


        /// <summary>
        ///   Looks up a localized string similar to Alternating Color.
        /// </summary>
        public static string AlternatingColor {
            get {
                return GetResourceString("AlternatingColor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boundary.
        /// </summary>
        public static string Markers {
            get {
                return GetResourceString("Markers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Scheme.
        /// </summary>
        public static string ColorScheme {
            get {
                return GetResourceString("ColorScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No timespan symbol swimlane or layer selected.
        /// </summary>
        public static string No_TimelineSwimlane_Or_TimelineLayer_Selected {
            get {
                return GetResourceString("No_TimelineSwimlane_Or_TimelineLayer_Selected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Color.
        /// </summary>
        public static string SingleColor {
            get {
                return GetResourceString("SingleColor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbology.
        /// </summary>
        public static string Symbology {
            get {
                return GetResourceString("Symbology");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        /// </summary>
        public static string Thickness {
            get {
                return GetResourceString("Thickness");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;inconsistent&gt; Timespan Symbol Layers.
        /// </summary>
        public static string TimelineLayers_Long {
            get {
                return GetResourceString("TimelineLayers_Long");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timespan Symbol Layers.
        /// </summary>
        public static string TimelineLayers_Short {
            get {
                return GetResourceString("TimelineLayers_Short");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;inconsistent&gt; Timespan Symbol Layer.
        /// </summary>
        public static string TimelineLayer_Long {
            get {
                return GetResourceString("TimelineLayer_Long");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timespan Symbol Layer.
        /// </summary>
        public static string TimelineLayer_Short {
            get {
                return GetResourceString("TimelineLayer_Short");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;inconsistent&gt; Timespan Symbol Swimlane.
        /// </summary>
        public static string TimelineSwimlane_Long {
            get {
                return GetResourceString("TimelineSwimlane_Long");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timespan Symbol Swimlane.
        /// </summary>
        public static string TimelineSwimlane_Short {
            get {
                return GetResourceString("TimelineSwimlane_Short");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timespan Symbology.
        /// </summary>
        public static string TimespanSymbology {
            get {
                return GetResourceString("TimespanSymbology");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timespan Symbology Type.
        /// </summary>
        public static string TimespanSymbologyType {
            get {
                return GetResourceString("TimespanSymbologyType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transparency.
        /// </summary>
        public static string Transparency {
            get {
                return GetResourceString("Transparency");
            }
        }
        
        public static string TimeSpanSymbolBoundary_None {
            get {
                return GetResourceString("TimeSpanSymbolBoundary_None");
            }
        }
        
        public static string TimeSpanSymbolBoundary_StartAndEndPoint {
            get {
                return GetResourceString("TimeSpanSymbolBoundary_StartAndEndPoint");
            }
        }
        
        public static string TimeSpanSymbolBoundary_StartPoint {
            get {
                return GetResourceString("TimeSpanSymbolBoundary_StartPoint");
            }
        }
        
        public static string TimeSpanSymbolBoundary_EndPoint {
            get {
                return GetResourceString("TimeSpanSymbolBoundary_EndPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin.
        /// </summary>
        public static string TimelineTimespanSymbology_Thickness_Thin {
            get {
                return GetResourceString("TimelineTimespanSymbology_Thickness_Thin");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string TimelineTimespanSymbology_Thickness_Normal {
            get {
                return GetResourceString("TimelineTimespanSymbology_Thickness_Normal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thick.
        /// </summary>
        public static string TimelineTimespanSymbology_Thickness_Thick {
            get {
                return GetResourceString("TimelineTimespanSymbology_Thickness_Thick");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string Color {
            get {
                return GetResourceString("Color");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string Category {
            get {
                return GetResourceString("Category");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer.
        /// </summary>
        public static string Layer {
            get {
                return GetResourceString("Layer");
            }
        }
    }
}
