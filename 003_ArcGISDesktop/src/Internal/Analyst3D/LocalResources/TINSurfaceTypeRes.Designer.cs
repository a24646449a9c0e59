namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TINSurfaceTypeRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
                
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.TINSurfaceTypeRes", typeof(TINSurfaceTypeRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a string for the current UI culture, replaces token pairs
        ///   and substitutes the running application's name for the product name.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contour.
        /// </summary>
        public static string esriTinContour {
            get {
                return GetResourceString("esriTinContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard Clip.
        /// </summary>
        public static string esriTinHardClip {
            get {
                return GetResourceString("esriTinHardClip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard Erase.
        /// </summary>
        public static string esriTinHardErase {
            get {
                return GetResourceString("esriTinHardErase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard Line.
        /// </summary>
        public static string esriTinHardLine {
            get {
                return GetResourceString("esriTinHardLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard Replace.
        /// </summary>
        public static string esriTinHardReplace {
            get {
                return GetResourceString("esriTinHardReplace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Fill.
        /// </summary>
        public static string esriTinHardValueFill {
            get {
                return GetResourceString("esriTinHardValueFill");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass Points.
        /// </summary>
        public static string esriTinMassPoint {
            get {
                return GetResourceString("esriTinMassPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft Clip.
        /// </summary>
        public static string esriTinSoftClip {
            get {
                return GetResourceString("esriTinSoftClip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft Erase.
        /// </summary>
        public static string esriTinSoftErase {
            get {
                return GetResourceString("esriTinSoftErase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft Line.
        /// </summary>
        public static string esriTinSoftLine {
            get {
                return GetResourceString("esriTinSoftLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft Replace.
        /// </summary>
        public static string esriTinSoftReplace {
            get {
                return GetResourceString("esriTinSoftReplace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Fill.
        /// </summary>
        public static string esriTinSoftValueFill {
            get {
                return GetResourceString("esriTinSoftValueFill");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Less Contour.
        /// </summary>
        public static string esriTinZLessContour {
            get {
                return GetResourceString("esriTinZLessContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-less Hard Clip.
        /// </summary>
        public static string esriTinZLessHardClip {
            get {
                return GetResourceString("esriTinZLessHardClip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-less Hard Erase.
        /// </summary>
        public static string esriTinZLessHardErase {
            get {
                return GetResourceString("esriTinZLessHardErase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-less Hard Line.
        /// </summary>
        public static string esriTinZLessHardLine {
            get {
                return GetResourceString("esriTinZLessHardLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-less Soft Clip.
        /// </summary>
        public static string esriTinZLessSoftClip {
            get {
                return GetResourceString("esriTinZLessSoftClip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-less Soft Erase.
        /// </summary>
        public static string esriTinZLessSoftErase {
            get {
                return GetResourceString("esriTinZLessSoftErase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-less Soft Line.
        /// </summary>
        public static string esriTinZLessSoftLine {
            get {
                return GetResourceString("esriTinZLessSoftLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Unknown.
        /// </summary>
        public static string UnknownSurfaceType {
            get {
                return GetResourceString("UnknownSurfaceType");
            }
        }
    }
}
