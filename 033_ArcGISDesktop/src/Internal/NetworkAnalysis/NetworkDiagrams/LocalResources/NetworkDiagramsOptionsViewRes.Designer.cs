namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;
    using System.Resources;
    using System.Text.RegularExpressions;
    
    
    internal class NetworkDiagramsOptionsViewRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.NetworkDiagrams" +
                            "OptionsViewRes", typeof(NetworkDiagramsOptionsViewRes).Assembly);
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

        public static string AddConnectivityAssociations {
            get {
                return GetResourceString("AddConnectivityAssociations");
            }
        }

        public static string AddStructuralAttachments {
            get {
                return GetResourceString("AddStructuralAttachments");
            }
        }

        public static string AllLayers {
            get {
                return GetResourceString("AllLayers");
            }
        }

        public static string AutoZoomLayout {
            get {
                return GetResourceString("AutoZoomLayout");
            }
        }
        
        public static string BackgroundColor {
            get {
                return GetResourceString("BackgroundColor");
            }
        }
        
        public static string General {
            get {
                return GetResourceString("General");
            }
        }
        
        public static string IncludeAggregations {
            get {
                return GetResourceString("IncludeAggregations");
            }
        }

        public static string LearnMoreAboutNetworkDiagrams {
            get {
                return GetResourceString("LearnMoreAboutNetworkDiagrams");
            }
        }
        
        public static string NetworkDiagramsOptionsHeader {
            get {
                return GetResourceString("NetworkDiagramsOptionsHeader");
            }
        }
        
        public static string Propagation {
            get {
                return GetResourceString("Propagation");
            }
        }
        
        public static string SelectContainerIfNonSpatial {
            get {
                return GetResourceString("SelectContainerIfNonSpatial");
            }
        }
        
        public static string UseLayoutDefaultParameters {
            get {
                return GetResourceString("UseLayoutDefaultParameters");
            }
        }
        
        public static string ZoomToSelection {
            get {
                return GetResourceString("ZoomToSelection");
            }
        }
    }
}
