namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;
    using System.Resources;
    using System.Text.RegularExpressions;
    
    
    internal class SortColumnChooserViewRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.SortColumnChoos" +
                            "erViewRes", typeof(SortColumnChooserViewRes).Assembly);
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

        public static string ApplyButton {
            get {
                return GetResourceString("ApplyButton");
            }
        }
        
        public static string AscendingSort {
            get {
                return GetResourceString("AscendingSort");
            }
        }
        
        public static string ColumnChooser {
            get {
                return GetResourceString("ColumnChooser");
            }
        }
        
        public static string Columns {
            get {
                return GetResourceString("Columns");
            }
        }
        
        public static string DateAscending {
            get {
                return GetResourceString("DateAscending");
            }
        }
        
        public static string DateDescending {
            get {
                return GetResourceString("DateDescending");
            }
        }
        
        public static string DescendingSort {
            get {
                return GetResourceString("DescendingSort");
            }
        }
        
        public static string SortTitle {
            get {
                return GetResourceString("SortTitle");
            }
        }
    }
}
