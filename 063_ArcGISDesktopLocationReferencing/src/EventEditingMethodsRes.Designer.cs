namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class EventEditingMethodsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.EventEditingMethodsRes", typeof(EventEditingMethodsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2) {
                resourceValue = resourceValue.Replace(tokens[i], tokens[i+1]);
            }
            return resourceValue;
        }

        public static string RouteAndMeasure {
            get {
                return GetResourceString("RouteAndMeasure");
            }
        }

        public static string FromRouteAndMeasure {
            get {
                return GetResourceString("FromRouteAndMeasure");
            }
        }

        public static string ToRouteAndMeasure {
            get {
                return GetResourceString("ToRouteAndMeasure");
            }
        }

        public static string Coordinates {
            get {
                return GetResourceString("Coordinates");
            }
        }

        public static string FromCoordinates {
            get {
                return GetResourceString("FromCoordinates");
            }
        }

        public static string ToCoordinates {
            get {
                return GetResourceString("ToCoordinates");
            }
        }

        public static string Method {
            get {
                return GetResourceString("Method");
            }
        }

        public static string FromMethod {
            get {
                return GetResourceString("FromMethod");
            }
        }

        public static string ToMethod {
            get {
                return GetResourceString("ToMethod");
            }
        }

        public static string MethodDescription {
            get {
                return GetResourceString("MethodDescription");
            }
        }

        public static string GCFactorLabel {
            get {
                return GetResourceString("GCFactorLabel");
            }
        }

        public static string SpatialReferenceLabel {
            get {
                return GetResourceString("SpatialReferenceLabel");
            }
        }

        public static string XLabel {
            get {
                return GetResourceString("XLabel");
            }
        }

        public static string YLabel {
            get {
                return GetResourceString("YLabel");
            }
        }

        public static string ZLabel {
            get {
                return GetResourceString("ZLabel");
            }
        }

        public static string LongitudeLabel {
            get {
                return GetResourceString("LongitudeLabel");
            }
        }

        public static string LatitudeLabel {
            get {
                return GetResourceString("LatitudeLabel");
            }
        }

        public static string HeightLabel {
            get {
                return GetResourceString("HeightLabel");
            }
        }

        public static string MeasureLabel {
            get {
                return GetResourceString("MeasureLabel");
            }
        }

        public static string FromMeasureLabel {
            get {
                return GetResourceString("FromMeasureLabel");
            }
        }

        public static string ToMeasureLabel {
            get {
                return GetResourceString("ToMeasureLabel");
            }
        }

        public static string LRSSpatialReference {
            get {
                return GetResourceString("LRSSpatialReference");
            }
        }

        public static string WebMapSpatialReference {
            get {
                return GetResourceString("WebMapSpatialReference");
            }
        }

        public static string GCSWGS1984 {
            get {
                return GetResourceString("GCSWGS1984");
            }
        }

        public static string DistanceLabel {
            get {
                return GetResourceString("DistanceLabel");
            }
        }

        public static string InvalidCoordinate {
            get {
                return GetResourceString("InvalidCoordinate");
            }
        }

        public static string InvalidGCFactor {
            get {
                return GetResourceString("InvalidGCFactor");
            }
        }

        public static string CoordinatesMethod {
            get {
                return GetResourceString("CoordinatesMethod");
            }
        }

        public static string CoordinatesRefLocation {
            get {
                return GetResourceString("CoordinatesRefLocation");
            }
        }

        public static string InvalidCoordinatesSRConversion {
            get {
                return GetResourceString("InvalidCoordinatesSRConversion");
            }
        }

        public static string LocationOffset {
            get {
                return GetResourceString("LocationOffset");
            }
        }

        public static string FromLocationOffset {
            get {
                return GetResourceString("FromLocationOffset");
            }
        }

        public static string ToLocationOffset {
            get {
                return GetResourceString("ToLocationOffset");
            }
        }

        public static string ChooseXY {
            get {
                return GetResourceString("ChooseXY");
            }
        }

        public static string SelectAllEvents {
            get {
                return GetResourceString("SelectAllEvents");
            }
        }

        public static string VerifyNotEditingRetiredEvent {
            get {
                return GetResourceString("VerifyNotEditingRetiredEvent");
            }
        }
    }
}
