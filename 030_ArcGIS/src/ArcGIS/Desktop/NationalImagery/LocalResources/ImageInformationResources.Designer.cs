namespace ArcGIS.Desktop.NationalImagery.LocalResources {
    using System;
    using System.Threading;
    using System.Text.RegularExpressions;
    using ArcGIS.Desktop.Internal.Framework;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ImageInformationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NationalImagery.LocalResources.ImageInformationResources", typeof(ImageInformationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = Thread.CurrentThread.CurrentUICulture;
            var value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                    value = value.Replace(tokens[i], tokens[i + 1]);
                }
                if (FrameworkApplication.AppName != "ArcGIS Pro") {
                    try {
                        value = Regex.Replace(value, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                    } catch {}
                }
                return value;
        }

        public static string DataGridDisplayColumn {
            get {
                return GetResourceString("DataGridDisplayColumn", System.Array.Empty<string>());
            }
        }

        public static string DataGridFormatColumn {
            get {
                return GetResourceString("DataGridFormatColumn", System.Array.Empty<string>());
            }
        }

        public static string Data {
            get {
                return GetResourceString("Data", System.Array.Empty<string>());
            }
        }

        public static string Location {
            get {
                return GetResourceString("Location", System.Array.Empty<string>());
            }
        }

        public static string NIR {
            get {
                return GetResourceString("NIR", System.Array.Empty<string>());
            }
        }

        public static string SWIR {
            get {
                return GetResourceString("SWIR", System.Array.Empty<string>());
            }
        }

        public static string BandsLabel {
            get {
                return GetResourceString("BandsLabel", System.Array.Empty<string>());
            }
        }

        public static string Decimal {
            get {
                return GetResourceString("Decimal", System.Array.Empty<string>());
            }
        }

        public static string DMS {
            get {
                return GetResourceString("DMS", System.Array.Empty<string>());
            }
        }

        public static string ImageXY {
            get {
                return GetResourceString("ImageXY", System.Array.Empty<string>());
            }
        }

        public static string GSDXY {
            get {
                return GetResourceString("GSDXY", System.Array.Empty<string>());
            }
        }

        public static string LocationSettings {
            get {
                return GetResourceString("LocationSettings", System.Array.Empty<string>());
            }
        }

        public static string MGRS {
            get {
                return GetResourceString("MGRS", System.Array.Empty<string>());
            }
        }

        public static string NorthAngle {
            get {
                return GetResourceString("NorthAngle", System.Array.Empty<string>());
            }
        }

        public static string QuickView {
            get {
                return GetResourceString("QuickView", System.Array.Empty<string>());
            }
        }

        public static string Spectral {
            get {
                return GetResourceString("Spectral", System.Array.Empty<string>());
            }
        }

        public static string UpAngle {
            get {
                return GetResourceString("UpAngle", System.Array.Empty<string>());
            }
        }

        public static string UTM {
            get {
                return GetResourceString("UTM", System.Array.Empty<string>());
            }
        }

        public static string Vertical {
            get {
                return GetResourceString("Vertical", System.Array.Empty<string>());
            }
        }

        public static string SensorMode {
            get {
                return GetResourceString("SensorMode", System.Array.Empty<string>());
            }
        }

        public static string SensorType {
            get {
                return GetResourceString("SensorType", System.Array.Empty<string>());
            }
        }

        public static string ImageDomain {
            get {
                return GetResourceString("ImageDomain", System.Array.Empty<string>());
            }
        }

        public static string HeightDomain {
            get {
                return GetResourceString("HeightDomain", System.Array.Empty<string>());
            }
        }

        public static string WavelengthWithNMAbbreviation {
            get {
                return GetResourceString("WavelengthWithNMAbbreviation", System.Array.Empty<string>());
            }
        }

        public static string MetersAbbreviation {
            get {
                return GetResourceString("MetersAbbreviation", System.Array.Empty<string>());
            }
        }

        public static string ViewerXY {
            get {
                return GetResourceString("ViewerXY", System.Array.Empty<string>());
            }
        }

        public static string Bands {
            get {
                return GetResourceString("Bands", System.Array.Empty<string>());
            }
        }

        public static string DaysAgo {
            get {
                return GetResourceString("DaysAgo", System.Array.Empty<string>());
            }
        }

        public static string NoDataValue {
            get {
                return GetResourceString("NoDataValue", System.Array.Empty<string>());
            }
        }

        public static string Settings {
            get {
                return GetResourceString("Settings", System.Array.Empty<string>());
            }
        }

        public static string Display {
            get {
                return GetResourceString("Display", System.Array.Empty<string>());
            }
        }

        public static string Format {
            get {
                return GetResourceString("Format", System.Array.Empty<string>());
            }
        }

        public static string PedigreeTooltip {
            get {
                return GetResourceString("PedigreeTooltip", System.Array.Empty<string>());
            }
        }

        public static string TrackCursorModeTip {
            get {
                return GetResourceString("TrackCursorModeTip", System.Array.Empty<string>());
            }
        }

        public static string PointOfInterest {
            get {
                return GetResourceString("PointOfInterest", System.Array.Empty<string>());
            }
        }

        public static string Delete {
            get {
                return GetResourceString("Delete", System.Array.Empty<string>());
            }
        }

        public static string DeletePointTooltip {
            get {
                return GetResourceString("DeletePointTooltip", System.Array.Empty<string>());
            }
        }

        public static string TrackCursor {
            get {
                return GetResourceString("TrackCursor", System.Array.Empty<string>());
            }
        }

        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo", System.Array.Empty<string>());
            }
        }

        public static string ZoomToPointTooltip {
            get {
                return GetResourceString("ZoomToPointTooltip", System.Array.Empty<string>());
            }
        }

        public static string Copy {
            get {
                return GetResourceString("Copy", System.Array.Empty<string>());
            }
        }

        public static string ShowISDPaneTooltip {
            get {
                return GetResourceString("ShowISDPaneTooltip", System.Array.Empty<string>());
            }
        }

        public static string SelectLayerMessage {
            get {
                return GetResourceString("SelectLayerMessage", System.Array.Empty<string>());
            }
        }

        public static string NoSensorModelTerm {
            get {
                return GetResourceString("NoSensorModelTerm", System.Array.Empty<string>());
            }
        }

        public static string Pedigree {
            get {
                return GetResourceString("Pedigree", System.Array.Empty<string>());
            }
        }

        public static string LocationDetails {
            get {
                return GetResourceString("LocationDetails", System.Array.Empty<string>());
            }
        }

        public static string Georeferencing {
            get {
                return GetResourceString("Georeferencing", System.Array.Empty<string>());
            }
        }

        public static string SensorModel {
            get {
                return GetResourceString("SensorModel", System.Array.Empty<string>());
            }
        }

        public static string ConstantZ {
            get {
                return GetResourceString("ConstantZ", System.Array.Empty<string>());
            }
        }

        public static string SpatialReference {
            get {
                return GetResourceString("SpatialReference", System.Array.Empty<string>());
            }
        }
    }
}
