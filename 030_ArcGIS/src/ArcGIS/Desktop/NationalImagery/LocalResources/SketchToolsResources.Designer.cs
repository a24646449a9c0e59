namespace ArcGIS.Desktop.NationalImagery.LocalResources {
    using System;
    using System.Threading;
    using System.Text.RegularExpressions;
    using ArcGIS.Desktop.Internal.Framework;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SketchToolsResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NationalImagery.LocalResources.SketchToolsResources", typeof(SketchToolsResources).Assembly);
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

        public static string CircleSketchToolDesc {
            get {
                return GetResourceString("CircleSketchToolDesc", System.Array.Empty<string>());
            }
        }

        public static string CircleTool {
            get {
                return GetResourceString("CircleTool", System.Array.Empty<string>());
            }
        }

        public static string ClassOptions {
            get {
                return GetResourceString("ClassOptions", System.Array.Empty<string>());
            }
        }

        public static string FeatureSelector {
            get {
                return GetResourceString("FeatureSelector", System.Array.Empty<string>());
            }
        }

        public static string FeatureSelectorDesc {
            get {
                return GetResourceString("FeatureSelectorDesc", System.Array.Empty<string>());
            }
        }

        public static string FeatureSelectorDisabledTooltip {
            get {
                return GetResourceString("FeatureSelectorDisabledTooltip", System.Array.Empty<string>());
            }
        }

        public static string GenericToolDisabledTooltip {
            get {
                return GetResourceString("GenericToolDisabledTooltip", System.Array.Empty<string>());
            }
        }

        public static string LassoTool {
            get {
                return GetResourceString("LassoTool", System.Array.Empty<string>());
            }
        }

        public static string LassoToolDesc {
            get {
                return GetResourceString("LassoToolDesc", System.Array.Empty<string>());
            }
        }

        public static string LineTool {
            get {
                return GetResourceString("LineTool", System.Array.Empty<string>());
            }
        }

        public static string LineToolDesc {
            get {
                return GetResourceString("LineToolDesc", System.Array.Empty<string>());
            }
        }

        public static string PointSketchToolDesc {
            get {
                return GetResourceString("PointSketchToolDesc", System.Array.Empty<string>());
            }
        }

        public static string PointTool {
            get {
                return GetResourceString("PointTool", System.Array.Empty<string>());
            }
        }

        public static string PolygonTool {
            get {
                return GetResourceString("PolygonTool", System.Array.Empty<string>());
            }
        }

        public static string PolygonToolDesc {
            get {
                return GetResourceString("PolygonToolDesc", System.Array.Empty<string>());
            }
        }

        public static string RectangleTool {
            get {
                return GetResourceString("RectangleTool", System.Array.Empty<string>());
            }
        }

        public static string RectangleToolDesc {
            get {
                return GetResourceString("RectangleToolDesc", System.Array.Empty<string>());
            }
        }

        public static string SegmentPickerToolOverSimplifiedWarningMsg {
            get {
                return GetResourceString("SegmentPickerToolOverSimplifiedWarningMsg", System.Array.Empty<string>());
            }
        }

        public static string SegmentSelector {
            get {
                return GetResourceString("SegmentSelector", System.Array.Empty<string>());
            }
        }

        public static string SegmentSelectorDesc {
            get {
                return GetResourceString("SegmentSelectorDesc", System.Array.Empty<string>());
            }
        }

        public static string SegmentSelectorDisabledTooltip {
            get {
                return GetResourceString("SegmentSelectorDisabledTooltip", System.Array.Empty<string>());
            }
        }
    }
}
