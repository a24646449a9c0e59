namespace ArcGIS.Desktop.Aviation.Resources {
    using System;
    
    
    /// <summary>
    ///   Strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ManageSignsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Aviation.Resources.ManageSignsResource", typeof(ManageSignsResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            string val = ResourceManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
            for (int par = 0; par < tokens.Length; par += 2)
                val = val.Replace(tokens[par], tokens[par+1]);
            return val;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ↙.
        /// </summary>
        public static string DiagonalDownLeftArrow {
            get {
                return GetResourceString("DiagonalDownLeftArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ↘.
        /// </summary>
        public static string DiagonalDownRightArrow {
            get {
                return GetResourceString("DiagonalDownRightArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ↖.
        /// </summary>
        public static string DiagonalUpLeftArrow {
            get {
                return GetResourceString("DiagonalUpLeftArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ↗.
        /// </summary>
        public static string DiagonalUpRightArrow {
            get {
                return GetResourceString("DiagonalUpRightArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Sign(s).
        /// </summary>
        public static string DialogHeading {
            get {
                return GetResourceString("DialogHeading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ↓.
        /// </summary>
        public static string DownArrow {
            get {
                return GetResourceString("DownArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ←.
        /// </summary>
        public static string LeftArrow {
            get {
                return GetResourceString("LeftArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move down.
        /// </summary>
        public static string MoveDown {
            get {
                return GetResourceString("MoveDown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move up.
        /// </summary>
        public static string MoveUp {
            get {
                return GetResourceString("MoveUp");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Directional symbol present in the sign text..
        /// </summary>
        public static string PanelTextContainsDirectionSymbol {
            get {
                return GetResourceString("PanelTextContainsDirectionSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to →.
        /// </summary>
        public static string RightArrow {
            get {
                return GetResourceString("RightArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string SignBack {
            get {
                return GetResourceString("SignBack");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front.
        /// </summary>
        public static string SignFront {
            get {
                return GetResourceString("SignFront");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign Text.
        /// </summary>
        public static string SignText {
            get {
                return GetResourceString("SignText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign Text is required..
        /// </summary>
        public static string SignTextRequired {
            get {
                return GetResourceString("SignTextRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign Type.
        /// </summary>
        public static string SignType {
            get {
                return GetResourceString("SignType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign Type is required..
        /// </summary>
        public static string SignTypeRequired {
            get {
                return GetResourceString("SignTypeRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ↑.
        /// </summary>
        public static string UpArrow {
            get {
                return GetResourceString("UpArrow");
            }
        }
    }
}
