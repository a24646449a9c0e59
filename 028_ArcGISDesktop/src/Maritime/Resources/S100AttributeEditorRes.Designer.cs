namespace ArcGIS.Desktop.Maritime.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class S100AttributeEditorRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Maritime.Resources.S100AttributeEditorRes", typeof(S100AttributeEditorRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[]tokens) {
            global::System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for (int i = 0, n = tokens.Length; i < n; i += 2) {
                val = val.Replace(tokens[i], tokens[i+1]);
            }
            return val;
        }

        public static string AddInstance {
            get {
                return GetResourceString("AddInstance");
            }
        }
        
        public static string BatchEditingNotSupported {
            get {
                return GetResourceString("BatchEditingNotSupported");
            }
        }
        
        public static string DeleteInstance {
            get {
                return GetResourceString("DeleteInstance");
            }
        }
        
        public static string DifferentValues {
            get {
                return GetResourceString("DifferentValues");
            }
        }
        
        public static string EditNonS100Attribute {
            get {
                return GetResourceString("EditNonS100Attribute");
            }
        }
        
        public static string EditS100Attribute {
            get {
                return GetResourceString("EditS100Attribute");
            }
        }
        
        public static string LowerMultiplicityEquals {
            get {
                return GetResourceString("LowerMultiplicityEquals");
            }
        }
        
        public static string OneOrMoreChildrenHaveErrors {
            get {
                return GetResourceString("OneOrMoreChildrenHaveErrors");
            }
        }
        
        public static string S100AttributeEditor {
            get {
                return GetResourceString("S100AttributeEditor");
            }
        }
        
        public static string SystemAttributes {
            get {
                return GetResourceString("SystemAttributes");
            }
        }
        
        public static string UpperMultiplicityEquals {
            get {
                return GetResourceString("UpperMultiplicityEquals");
            }
        }
    }
}
