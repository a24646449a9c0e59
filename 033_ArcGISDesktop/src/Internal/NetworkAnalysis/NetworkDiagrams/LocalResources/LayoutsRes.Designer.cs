namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;
    using System.Resources;
    using System.Text.RegularExpressions;
    
    
    internal class LayoutsRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.LayoutsRes", typeof(LayoutsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            string result = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i += 2) result = result.Replace(tokens[i], tokens[i+1]);

if ( FrameworkApplication.AppName != "ArcGIS Pro"){
try{ result = Regex.Replace(result, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
}catch{}}

return result;
        }

        public static string AngleDirected {
            get {
                return GetResourceString("AngleDirected");
            }
        }
        
        public static string ApplyLayoutTooltip {
            get {
                return GetResourceString("ApplyLayoutTooltip");
            }
        }
        
        public static string ApplyTemplateLayoutsTooltip {
            get {
                return GetResourceString("ApplyTemplateLayoutsTooltip");
            }
        }
        
        public static string Compression {
            get {
                return GetResourceString("Compression");
            }
        }
        
        public static string ForceDirected {
            get {
                return GetResourceString("ForceDirected");
            }
        }
        
        public static string GeoPositions {
            get {
                return GetResourceString("GeoPositions");
            }
        }

        public static string Grid {
            get {
                return GetResourceString("Grid");
            }
        }
        
        public static string LinearDispatch {
            get {
                return GetResourceString("LinearDispatch");
            }
        }
        
        public static string MainLineTreeBT {
            get {
                return GetResourceString("MainLineTreeBT");
            }
        }
        
        public static string MainLineTreeLR {
            get {
                return GetResourceString("MainLineTreeLR");
            }
        }
        
        public static string MainLineTreeRL {
            get {
                return GetResourceString("MainLineTreeRL");
            }
        }
        
        public static string MainLineTreeTB {
            get {
                return GetResourceString("MainLineTreeTB");
            }
        }
        
        public static string MainRing {
            get {
                return GetResourceString("MainRing");
            }
        }
        
        public static string MarkCrossingEdges {
            get {
                return GetResourceString("MarkCrossingEdges");
            }
        }
        
        public static string PartialOverlappingEdges {
            get {
                return GetResourceString("PartialOverlappingEdges");
            }
        }
        
        public static string RadialTree {
            get {
                return GetResourceString("RadialTree");
            }
        }
        
        public static string ReduceVerticesbyAngle {
            get {
                return GetResourceString("ReduceVerticesbyAngle");
            }
        }
        
        public static string RelativeMainline {
            get {
                return GetResourceString("RelativeMainline");
            }
        }
        
        public static string RemoveVertices {
            get {
                return GetResourceString("RemoveVertices");
            }
        }
        
        public static string RotateTree {
            get {
                return GetResourceString("RotateTree");
            }
        }
        
        public static string SeparateOverlappingEdges {
            get {
                return GetResourceString("SeparateOverlappingEdges");
            }
        }
        
        public static string SmartTreeBT {
            get {
                return GetResourceString("SmartTreeBT");
            }
        }
        
        public static string SmartTreeLR {
            get {
                return GetResourceString("SmartTreeLR");
            }
        }
        
        public static string SmartTreeRL {
            get {
                return GetResourceString("SmartTreeRL");
            }
        }
        
        public static string SmartTreeTB {
            get {
                return GetResourceString("SmartTreeTB");
            }
        }
        
        public static string SpatialDispatch {
            get {
                return GetResourceString("SpatialDispatch");
            }
        }
        
        public static string SquareEdges {
            get {
                return GetResourceString("SquareEdges");
            }
        }
        
        public static string TemplateLayouts {
            get {
                return GetResourceString("TemplateLayouts");
            }
        }
    }
}
