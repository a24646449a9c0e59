namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources {
    using System;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using System.Threading;
    using ArcGIS.Desktop.Internal.Framework;
    using System.Reflection;
    using System.Resources;

    internal class LASLayerPropertiesRes {

        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.LASLayerPropertiesRes", typeof(LASLayerPropertiesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            CultureInfo tmpCI = Thread.CurrentThread.CurrentUICulture;
            String resString = ResourceManager.GetString(key, tmpCI);
            for (int i = 0; i < tokens.Length; i = i +2)
                resString = resString.Replace(tokens[i], tokens[i + 1]);

            // replace "ArcGIS Pro" with app name if different
            if (FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    resString = Regex.Replace(resString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                } catch {
                    // keep going
                }
            }
            return resString;
        }

        public static string All {
            get {
                return GetResourceString("All");
            }
        }
        
        public static string ClassificationCodes {
            get {
                return GetResourceString("ClassificationCodes");
            }
        }

        public static string ClassificationFlags {
            get {
                return GetResourceString("ClassificationFlags");
            }
        }
        
        public static string CompressTextures {
            get {
                return GetResourceString("CompressTextures");
            }
        }
        
        public static string CompressTexturesHeader {
            get {
                return GetResourceString("CompressTexturesHeader");
            }
        }
        
        public static string CompressTexturesTip {
            get {
                return GetResourceString("CompressTexturesTip");
            }
        }

        public static string DrawQualityPerformance {
            get {
                return GetResourceString("DrawQualityPerformance");
            }
        }
        
        public static string Display_ContentsPaneHeader {
            get {
                return GetResourceString("Display_ContentsPaneHeader");
            }
        }
        
        public static string Display_DataPercentage {
            get {
                return GetResourceString("Display_DataPercentage");
            }
        }

        public static string NotFlagged {
            get {
                return GetResourceString("NotFlagged");
            }
        }

        public static string ReturnValues {
            get {
                return GetResourceString("ReturnValues");
            }
        }
        
        public static string SelectableLASPoints {
            get {
                return GetResourceString("SelectableLASPoints");
            }
        }
        
        public static string SelectLASPointProps {
            get {
                return GetResourceString("SelectLASPointProps");
            }
        }
        
        public static string Source {
            get {
                return GetResourceString("Source");
            }
        }

        public static string TinDisplayView_DisplayField {
            get {
                return GetResourceString("TinDisplayView_DisplayField");
            }
        }
        
        public static string TinDisplayView_MapTipsCheckBox {
            get {
                return GetResourceString("TinDisplayView_MapTipsCheckBox");
            }
        }
        
        public static string TinDisplayView_MapTipsTooltip {
            get {
                return GetResourceString("TinDisplayView_MapTipsTooltip");
            }
        }

        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }

        public static string ZField {
            get {
                return GetResourceString("ZField");
            }
        }

        public static string SelectableLasClassCodesDescription {
            get {
                return GetResourceString("SelectableLasClassCodesDescription");
            }
        }

        public static string SelectionColorHeading {
            get {
                return GetResourceString("SelectionColorHeading");
            }
        }

        public static string SelectionColorLabel {
            get {
                return GetResourceString("SelectionColorLabel");
            }
        }

    }
}
