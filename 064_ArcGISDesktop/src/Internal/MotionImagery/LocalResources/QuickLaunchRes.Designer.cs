namespace ArcGIS.Desktop.Internal.MotionImagery.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class QuickLaunchRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.MotionImagery.LocalResources.QuickLaunchRes", typeof(QuickLaunchRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Gets localized strings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resString = ResourceManager.GetString(key, currentCulture);
            for (int i = 0; i < tokens.Length; i += 2)
                resString = resString.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resString = System.Text.RegularExpressions.Regex.Replace(resString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            return resString;
        }

        public static string Annotations {
            get {
                return GetResourceString("Annotations");
            }
        }

        public static string AnnotationsDisplay {
            get {
                return GetResourceString("AnnotationsDisplay");
            }
        }
        
        public static string AnnotationsDisplay_Description {
            get {
                return GetResourceString("AnnotationsDisplay_Description");
            }
        }

        public static string AnnotationsPoint {
            get {
                return GetResourceString("AnnotationsPoint");
            }
        }
        
        public static string AnnotationsPoint_Description {
            get {
                return GetResourceString("AnnotationsPoint_Description");
            }
        }

        public static string AnnotationsPolygon {
            get {
                return GetResourceString("AnnotationsPolygon");
            }
        }
        
        public static string AnnotationsPolygon_Description {
            get {
                return GetResourceString("AnnotationsPolygon_Description");
            }
        }

        public static string AnnotationsPolyline {
            get {
                return GetResourceString("AnnotationsPolyline");
            }
        }
        
        public static string AnnotationsPolyline_Description {
            get {
                return GetResourceString("AnnotationsPolyline_Description");
            }
        }
        
        public static string Annotations_Description {
            get {
                return GetResourceString("Annotations_Description");
            }
        }

        public static string AutomaticFollowing {
            get {
                return GetResourceString("AutomaticFollowing");
            }
        }
        
        public static string AutomaticFollowing_Description {
            get {
                return GetResourceString("AutomaticFollowing_Description");
            }
        }

        public static string CreateBookmark {
            get {
                return GetResourceString("CreateBookmark");
            }
        }
        
        public static string CreateBookmark_Description {
            get {
                return GetResourceString("CreateBookmark_Description");
            }
        }

        public static string ChipFrame {
            get {
                return GetResourceString("ChipFrame");
            }
        }
        
        public static string ChipFrame_Description {
            get {
                return GetResourceString("ChipFrame_Description");
            }
        }

        public static string DisplayFeatures {
            get {
                return GetResourceString("DisplayFeatures");
            }
        }
        
        public static string DisplayFeatures_Description {
            get {
                return GetResourceString("DisplayFeatures_Description");
            }
        }

        public static string MeasureArea {
            get {
                return GetResourceString("MeasureArea");
            }
        }
        
        public static string MeasureArea_Description {
            get {
                return GetResourceString("MeasureArea_Description");
            }
        }

        public static string MeasureDistance {
            get {
                return GetResourceString("MeasureDistance");
            }
        }
        
        public static string MeasureDistance_Description {
            get {
                return GetResourceString("MeasureDistance_Description");
            }
        }

        public static string MeasureHeight {
            get {
                return GetResourceString("MeasureHeight");
            }
        }
        
        public static string MeasureHeight_Description {
            get {
                return GetResourceString("MeasureHeight_Description");
            }
        }

        public static string MeasureTools {
            get {
                return GetResourceString("MeasureTools");
            }
        }
        
        public static string MeasureTools_Description {
            get {
                return GetResourceString("MeasureTools_Description");
            }
        }

        public static string NorthArrow {
            get {
                return GetResourceString("NorthArrow");
            }
        }
        
        public static string NorthArrow_Description {
            get {
                return GetResourceString("NorthArrow_Description");
            }
        }

        public static string ZoomToFrame {
            get {
                return GetResourceString("ZoomToFrame");
            }
        }
        
        public static string ZoomToFrame_Description {
            get {
                return GetResourceString("ZoomToFrame_Description");
            }
        }

        public static string ZoomToVideo {
            get {
                return GetResourceString("ZoomToVideo");
            }
        }
        
        public static string ZoomToVideo_Description {
            get {
                return GetResourceString("ZoomToVideo_Description");
            }
        }
        
        public static string ExportFrame {
            get {
                return GetResourceString("ExportFrame");
            }
        }
        
        public static string ExportFrame_Description {
            get {
                return GetResourceString("ExportFrame_Description");
            }
        }

        public static string BufferedPlayback {
            get {
                return GetResourceString("BufferedPlayback");
            }
        }
        
        public static string BufferedPlayback_Description {
            get {
                return GetResourceString("BufferedPlayback_Description");
            }
        }

        public static string ExportSegment {
            get {
                return GetResourceString("ExportSegment");
            }
        }
        
        public static string ExportSegment_Description {
            get {
                return GetResourceString("ExportSegment_Description");
            }
        }

        public static string RecordVideo {
            get {
                return GetResourceString("RecordVideo");
            }
        }
        
        public static string RecordVideo_Description {
            get {
                return GetResourceString("RecordVideo_Description");
            }
        }

        public static string MetadataToText {
            get {
                return GetResourceString("MetadataToText");
            }
        }
        
        public static string MetadataToText_Description {
            get {
                return GetResourceString("MetadataToText_Description");
            }
        }

        public static string MetadataToFeatures {
            get {
                return GetResourceString("MetadataToFeatures");
            }
        }
        
        public static string MetadataToFeatures_Description {
            get {
                return GetResourceString("MetadataToFeatures_Description");
            }
        }

        public static string DisplayVMTI {
            get {
                return GetResourceString("DisplayVMTI");
            }
        }
        
        public static string DisplayVMTI_Description {
            get {
                return GetResourceString("DisplayVMTI_Description");
            }
        }

        public static string ExportFrames {
            get {
                return GetResourceString("ExportFrames");
            }
        }
        
        public static string ExportFrames_Description {
            get {
                return GetResourceString("ExportFrames_Description");
            }
        }
        
        public static string ExportToPPT {
            get {
                return GetResourceString("ExportToPPT");
            }
        }
        
        public static string ExportToPPT_Description {
            get {
                return GetResourceString("ExportToPPT_Description");
            }
        }

        public static string VMTIToFeatures {
            get {
                return GetResourceString("VMTIToFeatures");
            }
        }
        
        public static string VMTIToFeatures_Description {
            get {
                return GetResourceString("VMTIToFeatures_Description");
            }
        }

        public static string ExcludeWindowbox {
            get {
                return GetResourceString("ExcludeWindowbox");
            }
        }
        
        public static string ExcludeWindowbox_Description {
            get {
                return GetResourceString("ExcludeWindowbox_Description");
            }
        }

        public static string RecordSegments {
            get {
                return GetResourceString("RecordSegments");
            }
        }
        
        public static string RecordSegments_Description {
            get {
                return GetResourceString("RecordSegments_Description");
            }
        }

        public static string DisplayMetadata {
            get {
                return GetResourceString("DisplayMetadata");
            }
        }
        
        public static string DisplayMetadata_Description {
            get {
                return GetResourceString("DisplayMetadata_Description");
            }
        }

        public static string Explore {
            get {
                return GetResourceString("Explore");
            }
        }
        
        public static string Explore_Description {
            get {
                return GetResourceString("Explore_Description");
            }
        }

        public static string OrientSceneCamera {
            get {
                return GetResourceString("OrientSceneCamera");
            }
        }
        
        public static string OrientSceneCamera_Description {
            get {
                return GetResourceString("OrientSceneCamera_Description");
            }
        }

        public static string MeasureSpeed {
            get {
                return GetResourceString("MeasureSpeed");
            }
        }
        
        public static string MeasureSpeed_Description {
            get {
                return GetResourceString("MeasureSpeed_Description");
            }
        }

        public static string AutoDRA {
            get {
                return GetResourceString("AutoDRA");
            }
        }
        
        public static string AutoDRA_Description {
            get {
                return GetResourceString("AutoDRA_Description");
            }
        }
        
        public static string AutoDRA_Header {
            get {
                return GetResourceString("AutoDRA_Header");
            }
        }
    }
}
