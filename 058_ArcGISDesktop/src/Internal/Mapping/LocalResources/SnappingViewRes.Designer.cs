namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal class SnappingViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.SnappingViewRes", typeof(SnappingViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo cul = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, cul);
            for (int index = 0; index < tokens.Length; index += 2)
                resourceString = resourceString.Replace(tokens[index], tokens[index + 1]);

            // Change all occurrences of "ArcGIS Pro" to application name, e.g. "CybeRix"
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return resourceString;
        }


        public static string Apply { get { return GetResourceString("Apply"); } }



        public static string Cancel { get { return GetResourceString("Cancel"); } }



        public static string EnableZTolChkLabel { get { return GetResourceString("EnableZTolChkLabel"); } }



        public static string OK { get { return GetResourceString("OK"); } }

        public static string SnappingOptionsName { get { return GetResourceString("SnappingOptionsName"); } }


        public static string SnapToFeatureSvcLyrs { get { return GetResourceString("SnapToFeatureSvcLyrs"); } }


        public static string SnapXYTolerance { get { return GetResourceString("SnapXYTolerance"); } }


        public static string SnapToSketchChkLabel { get { return GetResourceString("SnapToSketchChkLabel"); } }


        public static string BackgroundChkLabel { get { return GetResourceString("BackgroundChkLabel"); } }


        public static string SectionGeneral { get { return GetResourceString("SectionGeneral"); } }


        public static string LayerNameChkLabel { get { return GetResourceString("LayerNameChkLabel"); } }


        public static string ShowTipsChkLabel { get { return GetResourceString("ShowTipsChkLabel"); } }


        public static string SnapColor { get { return GetResourceString("SnapColor"); } }


        public static string SectionSnapTips { get { return GetResourceString("SectionSnapTips"); } }


        public static string SnapTypeChkLabel { get { return GetResourceString("SnapTypeChkLabel"); } }


        public static string TextSymbolButton { get { return GetResourceString("TextSymbolButton"); } }


        public static string ZTolerance { get { return GetResourceString("ZTolerance"); } }

        public static string NotIntegerRegEx { get { return GetResourceString("NotIntegerRegEx"); } }

        public static string UnitsPixels { get { return GetResourceString("UnitsPixels"); } }

        public static string UnitsZ { get { return GetResourceString("UnitsZ"); } }

        public static string NotDecimalRegEx { get { return GetResourceString("NotDecimalRegEx"); } }

        public static string SnapColorVisual { get { return GetResourceString("SnapColorVisual"); } }

        public static string SymbolType { get { return GetResourceString("SymbolType"); } }

        public static string SnapSymbolBoth { get { return GetResourceString("SnapSymbolBoth"); } }

        public static string SnapSymbolGeometric { get { return GetResourceString("SnapSymbolGeometric"); } }

        public static string SnapSymbolVisual { get { return GetResourceString("SnapSymbolVisual"); } }

        public static string UnitsMapUnits { get { return GetResourceString("UnitsMapUnits"); } }

        public static string SnappingOptionsButtonLabel { get { return GetResourceString("SnappingOptionsButtonLabel"); } }

        public static string SnappingPopupTitle { get { return GetResourceString("SnappingPopupTitle"); } }

        public static string SnapTipColor { get { return GetResourceString("SnapTipColor"); } }

        public static string SnapToFeature { get { return GetResourceString("SnapToFeature"); } }

        public static string ZSnap { get { return GetResourceString("ZSnap"); } }

        public static string ZToleranceTooltip { get { return GetResourceString("ZToleranceTooltip"); } }

        public static string ZSnapTooltip { get { return GetResourceString("ZSnapTooltip"); } }

        public static string SnapTipLayerName { get { return GetResourceString("SnapTipLayerName"); } }

        public static string SnappingOpName { get { return GetResourceString("SnappingOpName"); } }

        public static string SnapTipSnapType { get { return GetResourceString("SnapTipSnapType"); } }

        public static string SnappingLearnMore { get { return GetResourceString("SnappingLearnMore"); } }

        public static string SectionDisplay { get { return GetResourceString("SectionDisplay"); } }

        public static string SnapTipColorTooltip { get { return GetResourceString("SnapTipColorTooltip"); } }

        public static string SnapTipLayerNameTooltip { get { return GetResourceString("SnapTipLayerNameTooltip"); } }

        public static string SnapTipSnapTypeTooltip { get { return GetResourceString("SnapTipSnapTypeTooltip"); } }

        public static string SnapToSketchTooltip { get { return GetResourceString("SnapToSketchTooltip"); } }

        public static string SnapXYToleranceTooltip { get { return GetResourceString("SnapXYToleranceTooltip"); } }

        public static string HelpButtonTooltip { get { return GetResourceString("HelpButtonTooltip"); } }
    }
}
