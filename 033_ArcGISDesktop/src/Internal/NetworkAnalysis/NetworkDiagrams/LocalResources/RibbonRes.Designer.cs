namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;
    using System.Resources;
    using System.Text.RegularExpressions;
    
    
    internal class RibbonRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.RibbonRes", typeof(RibbonRes).Assembly);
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

        public static string DiagramLayoutGalleryLoadingFailed {
            get {
                return GetResourceString("DiagramLayoutGalleryLoadingFailed");
            }
        }

        public static string DiagramTemplateGalleryLoadingFailed {
            get {
                return GetResourceString("DiagramTemplateGalleryLoadingFailed");
            }
        }
        
        public static string DiagramToDiagramGalleryFailed {
            get {
                return GetResourceString("DiagramToDiagramGalleryFailed");
            }
        }
        
        public static string DiagramToNetworkGalleryFailed {
            get {
                return GetResourceString("DiagramToNetworkGalleryFailed");
            }
        }
        
        public static string InitialToNetworkGalleryFailed {
            get {
                return GetResourceString("InitialToNetworkGalleryFailed");
            }
        }
        
        public static string NetworkToDiagramGalleryFailed {
            get {
                return GetResourceString("NetworkToDiagramGalleryFailed");
            }
        }

        public static string Operation_Category_Mapping {
            get {
                return GetResourceString("Operation_Category_Mapping");
            }
        }
    }
}
