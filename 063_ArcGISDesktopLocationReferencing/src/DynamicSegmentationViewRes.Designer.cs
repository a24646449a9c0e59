namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DynamicSegmentationViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.DynamicSegmentationViewRes", typeof(DynamicSegmentationViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            return str;
        }

        public static string Routes {
            get {
                return GetResourceString("Routes");
            }
        }
        
        public static string GeneralInfoText {
            get {
                return GetResourceString("GeneralInfoText");
            }
        }
        
        public static string Events {
            get {
                return GetResourceString("Events");
            }
        }
        
        public static string LineAttributeSet {
            get {
                return GetResourceString("LineAttributeSet");
            }
        }
        
        public static string PointAttributeSet {
            get {
                return GetResourceString("PointAttributeSet");
            }
        }
        
        public static string NotAllowedToAddOrDelete {
            get {
                return GetResourceString("NotAllowedToAddOrDelete");
            }
        }
        
        public static string LayerNamePointType {
            get {
                return GetResourceString("LayerNamePointType");
            }
        }
        
        public static string LayerNameLineType {
            get {
                return GetResourceString("LayerNameLineType");
            }
        }
        
        public static string FieldNotEditable {
            get {
                return GetResourceString("FieldNotEditable");
            }
        }
    }
}
