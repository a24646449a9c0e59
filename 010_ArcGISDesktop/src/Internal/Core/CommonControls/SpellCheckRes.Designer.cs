namespace ArcGIS.Desktop.Internal.Core.CommonControls {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SpellCheckRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
						resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Core.CommonControls.SpellCheckRes", typeof(SpellCheckRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            
            // Replace tokens in string
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
            try {
                value = global::System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
            }
            catch{ }
            }
            
            return value;
        }

        public static string AddToDictionary {
            get {
                return GetResourceString("AddToDictionary");
            }
        }
        
        public static string FoundIn {
            get {
                return GetResourceString("FoundIn");
            }
        }
        
        public static string NoSuggestions {
            get {
                return GetResourceString("NoSuggestions");
            }
        }
        
        public static string SpellCheckCorrectMessage {
            get {
                return GetResourceString("SpellCheckCorrectMessage");
            }
        }
        
        public static string SpellCheckDisabled {
            get {
                return GetResourceString("SpellCheckDisabled");
            }
        }
        
        public static string ZoomToElement {
            get {
                return GetResourceString("ZoomToElement");
            }
        }
    }
}
