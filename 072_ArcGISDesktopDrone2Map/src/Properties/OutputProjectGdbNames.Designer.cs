namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class OutputProjectGdbNames {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.OutputProjectGdbNames", typeof(OutputProjectGdbNames).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        #region Allow changing the App back to ArcGIS Pro
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key)) {
                        value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                    }
                }
                catch {}
            }
            return value;
        }
        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string> {
            "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation",
        };
        #endregion
        public static string ClipArea {
            get {
                return GetResourceString("ClipArea");
            }
        }
        
        public static string Control {
            get {
                return GetResourceString("Control");
            }
        }
        
        public static string DsmContours {
            get {
                return GetResourceString("DsmContours");
            }
        }
        
        public static string DtmContours {
            get {
                return GetResourceString("DtmContours");
            }
        }
        
        public static string ElevationProfile {
            get {
                return GetResourceString("ElevationProfile");
            }
        }
        
        public static string FlightLines {
            get {
                return GetResourceString("FlightLines");
            }
        }
        
        public static string ImageCenters {
            get {
                return GetResourceString("ImageCenters");
            }
        }
        
        public static string MapNotesLine {
            get {
                return GetResourceString("MapNotesLine");
            }
        }
        
        public static string MapNotesPoint {
            get {
                return GetResourceString("MapNotesPoint");
            }
        }
        
        public static string MapNotesPolygon {
            get {
                return GetResourceString("MapNotesPolygon");
            }
        }
        
        public static string MapNotesText {
            get {
                return GetResourceString("MapNotesText");
            }
        }
        
        public static string SolutionPoints {
            get {
                return GetResourceString("SolutionPoints");
            }
        }
        
        public static string SolutionTable {
            get {
                return GetResourceString("SolutionTable");
            }
        }
        
        public static string TiepointTable {
            get {
                return GetResourceString("TiepointTable");
            }
        }
        
        public static string ImageCollection {
            get {
                return GetResourceString("ImageCollection");
            }
        }
        
        public static string Waterbody {
            get {
                return GetResourceString("Waterbody");
            }
        }
        
        public static string ProjectArea {
            get {
                return GetResourceString("ProjectArea");
            }
        }
        
        public static string CorrectionFeature {
            get {
                return GetResourceString("CorrectionFeature");
            }
        }
        
        public static string FlightData {
            get {
                return GetResourceString("FlightData");
            }
        }
        
        public static string Measurements {
            get {
                return GetResourceString("Measurements");
            }
        }
        
        public static string InspectionFeatures {
            get {
                return GetResourceString("InspectionFeatures");
            }
        }
        
        public static string MapNotes {
            get {
                return GetResourceString("MapNotes");
            }
        }
        
        public static string DetectedControl {
            get {
                return GetResourceString("DetectedControl");
            }
        }
        
        public static string MultipatchCorrectionFeature {
            get {
                return GetResourceString("MultipatchCorrectionFeature");
            }
        }
    }
}
