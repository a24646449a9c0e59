namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    internal class NumericFormatViewRes {
        
        private const string ASSEMBLY_NAME = "ArcGIS Pro";
        
        private const string WORDBOUNDARY = "\\b";
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.NumericFormatViewRes", typeof(NumericFormatViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var sFormat = ResourceManager.GetString(key, culture);
            for (int ii = 0; ii < tokens.Length; ii += 2)
                    { sFormat = sFormat.Replace(tokens[ii], tokens[ii + 1]); }
                    
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != ASSEMBLY_NAME)
            {
                try
                {
                    sFormat = System.Text.RegularExpressions.Regex.Replace(sFormat, WORDBOUNDARY + ASSEMBLY_NAME + WORDBOUNDARY, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
                    
            return sFormat;
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel"  );
            }
        }
        
        public static string NumberFormatPreview {
            get {
                return GetResourceString("NumberFormatPreview"  );
            }
        }
        
        public static string NumberFormatPreviewTip {
            get {
                return GetResourceString("NumberFormatPreviewTip"  );
            }
        }
        
        public static string NumberFormatProperties {
            get {
                return GetResourceString("NumberFormatProperties"  );
            }
        }
        
        public static string NumberFormatPropertiesTip {
            get {
                return GetResourceString("NumberFormatPropertiesTip"  );
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK"  );
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title"  );
            }
        }
    }
}
