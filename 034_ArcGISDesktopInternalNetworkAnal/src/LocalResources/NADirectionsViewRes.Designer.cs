namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NADirectionsViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.NADirectionsViewRes", typeof(NADirectionsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string for the current UI culture, replaces each token pair
        ///   and puts the host application's name in place of the default product name.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int index = 0; index < tokens.Length; index += 2) {
                value = value.Replace(tokens[index], tokens[index + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }
            return value;
        }

        public static string ArriveTimeFormat {
            get {
                return GetResourceString("ArriveTimeFormat");
            }
        }
        
        public static string CurrentRoute {
            get {
                return GetResourceString("CurrentRoute");
            }
        }
        
        public static string DaysFormat {
            get {
                return GetResourceString("DaysFormat");
            }
        }
        
        public static string EventsCaption {
            get {
                return GetResourceString("EventsCaption");
            }
        }
        
        public static string ExportToMobileTooltip {
            get {
                return GetResourceString("ExportToMobileTooltip");
            }
        }

        public static string FeetUnits {
            get {
                return GetResourceString("FeetUnits");
            }
        }

        public static string FinishTimeFormat {
            get {
                return GetResourceString("FinishTimeFormat");
            }
        }

        public static string HoursFormat {
            get {
                return GetResourceString("HoursFormat");
            }
        }
        
        public static string InvalidTimeValue {
            get {
                return GetResourceString("InvalidTimeValue");
            }
        }

        public static string KilometersUnits {
            get {
                return GetResourceString("KilometersUnits");
            }
        }
        
        public static string LessMinute {
            get {
                return GetResourceString("LessMinute");
            }
        }
        
        public static string ManeuverDistanceFormat {
            get {
                return GetResourceString("ManeuverDistanceFormat");
            }
        }
        
        public static string ManeuverSummaryDistanceFormat {
            get {
                return GetResourceString("ManeuverSummaryDistanceFormat");
            }
        }
        
        public static string ManeuverSummaryTimeFormat {
            get {
                return GetResourceString("ManeuverSummaryTimeFormat");
            }
        }
        
        public static string MessageAnalysisTypeNotSupported {
            get {
                return GetResourceString("MessageAnalysisTypeNotSupported");
            }
        }
        
        public static string MessageDirectionsNotEnabled {
            get {
                return GetResourceString("MessageDirectionsNotEnabled");
            }
        }

        public static string MessageDirectionsNotSupported {
            get {
                return GetResourceString("MessageDirectionsNotSupported");
            }
        }

        public static string MessageRunAnalysisToGenerateDirections {
            get {
                return GetResourceString("MessageRunAnalysisToGenerateDirections");
            }
        }

        public static string MessageSelectLayerToShowDirections {
            get {
                return GetResourceString("MessageSelectLayerToShowDirections");
            }
        }

        public static string MetersUnits {
            get {
                return GetResourceString("MetersUnits");
            }
        }
        
        public static string MilesUnits {
            get {
                return GetResourceString("MilesUnits");
            }
        }
        
        public static string MinutesFormat {
            get {
                return GetResourceString("MinutesFormat");
            }
        }
        
        public static string NextRouteTooltip {
            get {
                return GetResourceString("NextRouteTooltip");
            }
        }
        
        public static string PreviousRouteTooltip {
            get {
                return GetResourceString("PreviousRouteTooltip");
            }
        }

        public static string PrintDirectionsTooltip {
            get {
                return GetResourceString("PrintDirectionsTooltip");
            }
        }

        public static string PrintMenuItem {
            get {
                return GetResourceString("PrintMenuItem");
            }
        }

        public static string PrintPreviewMenuItem {
            get {
                return GetResourceString("PrintPreviewMenuItem");
            }
        }
        
        public static string RouteCaption {
            get {
                return GetResourceString("RouteCaption");
            }
        }
        
        public static string RouteDayFormat {
            get {
                return GetResourceString("RouteDayFormat");
            }
        }

        public static string ServiceTimeFormat {
            get {
                return GetResourceString("ServiceTimeFormat");
            }
        }
        
        public static string StartTimeFormat {
            get {
                return GetResourceString("StartTimeFormat");
            }
        }
        
        public static string TimeViolationFormat {
            get {
                return GetResourceString("TimeViolationFormat");
            }
        }
        
        public static string TimeWindowFormat {
            get {
                return GetResourceString("TimeWindowFormat");
            }
        }
        
        public static string TotalDistanceFormat {
            get {
                return GetResourceString("TotalDistanceFormat");
            }
        }
        
        public static string TotalTimeFormat {
            get {
                return GetResourceString("TotalTimeFormat");
            }
        }

        public static string TotalViolationTimeFormat {
            get {
                return GetResourceString("TotalViolationTimeFormat");
            }
        }

        public static string TotalWaitTimeFormat {
            get {
                return GetResourceString("TotalWaitTimeFormat");
            }
        }
        
        public static string WaitTimeFormat {
            get {
                return GetResourceString("WaitTimeFormat");
            }
        }

        public static string YardsUnits {
            get {
                return GetResourceString("YardsUnits");
            }
        }
    }
}
