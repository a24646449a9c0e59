namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;
    using System.Resources;
    using System.Text.RegularExpressions;
    
    
    internal class SaveBeforeGenerateViewRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.SaveBeforeGenerateViewRes", typeof(SaveBeforeGenerateViewRes).Assembly);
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
        
        public static string No {
            get {
                return GetResourceString("No");
            }
        }
        
        public static string NoTooltipAppend {
            get {
                return GetResourceString("NoTooltipAppend");
            }
        }
        
        public static string NoTooltipDynamic {
            get {
                return GetResourceString("NoTooltipDynamic");
            }
        }
        
        public static string NoTooltipNew {
            get {
                return GetResourceString("NoTooltipNew");
            }
        }
        
        public static string NoTooltipOverwrite {
            get {
                return GetResourceString("NoTooltipOverwrite");
            }
        }
        
        public static string NoTooltipStore {
            get {
                return GetResourceString("NoTooltipStore");
            }
        }
        
        public static string NoTooltipUpdate {
            get {
                return GetResourceString("NoTooltipUpdate");
            }
        }
        
        public static string Question {
            get {
                return GetResourceString("Question");
            }
        }
        
        public static string Require {
            get {
                return GetResourceString("Require");
            }
        }
        
        public static string TitleAppend {
            get {
                return GetResourceString("TitleAppend");
            }
        }
        
        public static string TitleDynamic {
            get {
                return GetResourceString("TitleDynamic");
            }
        }
        
        public static string TitleNew {
            get {
                return GetResourceString("TitleNew");
            }
        }
        
        public static string TitleOverwrite {
            get {
                return GetResourceString("TitleOverwrite");
            }
        }
        
        public static string TitleStore {
            get {
                return GetResourceString("TitleStore");
            }
        }
        
        public static string TitleUpdate {
            get {
                return GetResourceString("TitleUpdate");
            }
        }
        
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        public static string YesTooltipAppend {
            get {
                return GetResourceString("YesTooltipAppend");
            }
        }
        
        public static string YesTooltipDynamic {
            get {
                return GetResourceString("YesTooltipDynamic");
            }
        }
        
        public static string YesTooltipNew {
            get {
                return GetResourceString("YesTooltipNew");
            }
        }
        
        public static string YesTooltipOverwrite {
            get {
                return GetResourceString("YesTooltipOverwrite");
            }
        }
        
        public static string YesTooltipStore {
            get {
                return GetResourceString("YesTooltipStore");
            }
        }
        
        public static string YesTooltipUpdate {
            get {
                return GetResourceString("YesTooltipUpdate");
            }
        }
    }
}
