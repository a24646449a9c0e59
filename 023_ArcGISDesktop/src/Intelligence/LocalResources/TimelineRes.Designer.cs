namespace ArcGIS.Desktop.Intelligence.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TimelineRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Intelligence.LocalResources.TimelineRes", typeof(TimelineRes).Assembly);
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

        
        public static string AddNewLayerToTimeline {
            get {
                return GetResourceString("AddNewLayerToTimeline");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string CascadeLayerOff {
            get {
                return GetResourceString("CascadeLayerOff");
            }
        }
        
        public static string CascadeLayerOn {
            get {
                return GetResourceString("CascadeLayerOn");
            }
        }
        
        public static string CascadeTimespanToolTip {
            get {
                return GetResourceString("CascadeTimespanToolTip");
            }
        }
        
        public static string ChooseCategoryField {
            get {
                return GetResourceString("ChooseCategoryField");
            }
        }
        
        public static string ChooseCategoryFieldHelp {
            get {
                return GetResourceString("ChooseCategoryFieldHelp");
            }
        }
        
        public static string ChooseDisplayField {
            get {
                return GetResourceString("ChooseDisplayField");
            }
        }
        
        public static string ChooseDisplayFieldHelp {
            get {
                return GetResourceString("ChooseDisplayFieldHelp");
            }
        }
        
        public static string ChooseLayer {
            get {
                return GetResourceString("ChooseLayer");
            }
        }
        
        public static string ChooseLayerHelp {
            get {
                return GetResourceString("ChooseLayerHelp");
            }
        }
        
        public static string DefaultSwimlaneName {
            get {
                return GetResourceString("DefaultSwimlaneName");
            }
        }
        
        public static string InvalidDate {
            get {
                return GetResourceString("InvalidDate");
            }
        }
        
        public static string LabelAddLayer {
            get {
                return GetResourceString("LabelAddLayer");
            }
        }
        
        public static string LaneName {
            get {
                return GetResourceString("LaneName");
            }
        }
        
        public static string MsgLoading {
            get {
                return GetResourceString("MsgLoading");
            }
        }
        
        public static string MsgPerformanceWarning {
            get {
                return GetResourceString("MsgPerformanceWarning");
            }
        }
        
        public static string MsgTimelinePaneDefaultMessage {
            get {
                return GetResourceString("MsgTimelinePaneDefaultMessage");
            }
        }
        
        public static string Ok {
            get {
                return GetResourceString("Ok");
            }
        }
        
        public static string StackTimespanToolTip {
            get {
                return GetResourceString("StackTimespanToolTip");
            }
        }
        
        public static string Timeline {
            get {
                return GetResourceString("Timeline");
            }
        }
        
        public static string TimelineNameFormat {
            get {
                return GetResourceString("TimelineNameFormat");
            }
        }
        
        public static string TipDescriptionButtonTimelineAddLayer {
            get {
                return GetResourceString("TipDescriptionButtonTimelineAddLayer");
            }
        }
        
        public static string TipDescriptionZoomToSelected {
            get {
                return GetResourceString("TipDescriptionZoomToSelected");
            }
        }
        
        public static string TipHeaderButtonAddLayer {
            get {
                return GetResourceString("TipHeaderButtonAddLayer");
            }
        }
    }
}
