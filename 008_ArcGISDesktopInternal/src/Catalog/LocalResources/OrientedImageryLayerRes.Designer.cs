namespace ArcGIS.Desktop.Internal.Catalog.LocalResources {
    using System.ComponentModel;
    using System.Globalization;


    /// <summary>
    ///   The oriented imagery dataset property page's strings (its property names), read from the part's
    ///   resource file under this class's manifest name.
    /// </summary>
    internal class OrientedImageryLayerRes {

        private static global::System.Resources.ResourceManager resourceMan;

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.OrientedImageryLayerRes", typeof(OrientedImageryLayerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        private static string GetResourceString(string key) {
            return ResourceManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        public static string CameraHeading {
            get {
                return GetResourceString("CameraHeading");
            }
        }

        public static string CameraHeight {
            get {
                return GetResourceString("CameraHeight");
            }
        }

        public static string CameraPitch {
            get {
                return GetResourceString("CameraPitch");
            }
        }

        public static string CameraRoll {
            get {
                return GetResourceString("CameraRoll");
            }
        }

        public static string CoveragePercent {
            get {
                return GetResourceString("CoveragePercent");
            }
        }

        public static string DemPathPrefix {
            get {
                return GetResourceString("DemPathPrefix");
            }
        }

        public static string DemPathSuffix {
            get {
                return GetResourceString("DemPathSuffix");
            }
        }

        public static string DepthImagePathPrefix {
            get {
                return GetResourceString("DepthImagePathPrefix");
            }
        }

        public static string DepthImagePathSuffix {
            get {
                return GetResourceString("DepthImagePathSuffix");
            }
        }

        public static string ElevationSource {
            get {
                return GetResourceString("ElevationSource");
            }
        }

        public static string EmptyValueError {
            get {
                return GetResourceString("EmptyValueError");
            }
        }

        public static string FarDistance {
            get {
                return GetResourceString("FarDistance");
            }
        }

        public static string FootprintItem {
            get {
                return GetResourceString("FootprintItem");
            }
        }

        public static string HorizontalFieldOfView {
            get {
                return GetResourceString("HorizontalFieldOfView");
            }
        }

        public static string HorizontalMeasurementUnit {
            get {
                return GetResourceString("HorizontalMeasurementUnit");
            }
        }

        public static string ImageGeometryField {
            get {
                return GetResourceString("ImageGeometryField");
            }
        }

        public static string ImagePathPrefix {
            get {
                return GetResourceString("ImagePathPrefix");
            }
        }

        public static string ImagePathSuffix {
            get {
                return GetResourceString("ImagePathSuffix");
            }
        }

        public static string ImageReferenceField {
            get {
                return GetResourceString("ImageReferenceField");
            }
        }

        public static string ImageRotation {
            get {
                return GetResourceString("ImageRotation");
            }
        }

        public static string MaximumDistance {
            get {
                return GetResourceString("MaximumDistance");
            }
        }

        public static string NearDistance {
            get {
                return GetResourceString("NearDistance");
            }
        }

        public static string OrientationAccuracy {
            get {
                return GetResourceString("OrientationAccuracy");
            }
        }

        public static string OrientedImageryType {
            get {
                return GetResourceString("OrientedImageryType");
            }
        }

        public static string OutOfRange2Bounds {
            get {
                return GetResourceString("OutOfRange2Bounds");
            }
        }

        public static string OutOfRangeLowerBound {
            get {
                return GetResourceString("OutOfRangeLowerBound");
            }
        }

        public static string ReferenceIDField {
            get {
                return GetResourceString("ReferenceIDField");
            }
        }

        public static string SequenceOrderField {
            get {
                return GetResourceString("SequenceOrderField");
            }
        }

        public static string TimeIntervalUnit {
            get {
                return GetResourceString("TimeIntervalUnit");
            }
        }

        public static string VerticalFieldOfView {
            get {
                return GetResourceString("VerticalFieldOfView");
            }
        }

        public static string VerticalMeasurementUnit {
            get {
                return GetResourceString("VerticalMeasurementUnit");
            }
        }

        public static string VerticalSearchRange {
            get {
                return GetResourceString("VerticalSearchRange");
            }
        }
    }
}
