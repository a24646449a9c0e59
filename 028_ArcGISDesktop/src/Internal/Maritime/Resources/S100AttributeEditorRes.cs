namespace ArcGIS.Desktop.Internal.Maritime.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class S100AttributeEditorRes {
        
        /// <summary>
        /// Cached manager for the S-100 attribute editor strings, created on first use.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name must stay equal to this class's embedded resource name.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Maritime.Resources.S100AttributeEditorRes", typeof(S100AttributeEditorRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The tokens are replacement pairs (old, new). An odd count throws, and a null lookup
        /// result with tokens present also throws.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);
            return str;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert instance of.
        /// </summary>
        public static string AddInstance {
            get {
                return GetResourceString("AddInstance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Batch editing of S-100 generic and attribute editors is not supported..
        /// </summary>
        public static string BatchEditingNotSupported {
            get {
                return GetResourceString("BatchEditingNotSupported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete instance of.
        /// </summary>
        public static string DeleteInstance {
            get {
                return GetResourceString("DeleteInstance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple values.
        /// </summary>
        public static string DifferentValues {
            get {
                return GetResourceString("DifferentValues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit non-S100 attributes.
        /// </summary>
        public static string EditNonS100Attribute {
            get {
                return GetResourceString("EditNonS100Attribute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit S100 attributes.
        /// </summary>
        public static string EditS100Attribute {
            get {
                return GetResourceString("EditS100Attribute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LowerMultiplicity must equal UpperMultiplicity for $ values..
        /// </summary>
        public static string LowerMultiplicityEquals {
            get {
                return GetResourceString("LowerMultiplicityEquals");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more children have errors..
        /// </summary>
        public static string OneOrMoreChildrenHaveErrors {
            get {
                return GetResourceString("OneOrMoreChildrenHaveErrors");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S-101/S-100 attributes.
        /// </summary>
        public static string S100AttributeEditor {
            get {
                return GetResourceString("S100AttributeEditor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System attributes.
        /// </summary>
        public static string SystemAttributes {
            get {
                return GetResourceString("SystemAttributes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to parse {0} value &apos;{1}&apos;..
        /// </summary>
        public static string UnableToParseAttributeValue {
            // The text has two placeholders: {0} for the attribute and {1} for the raw value. The
            // caller formats it; this getter replaces nothing.
            get {
                return GetResourceString("UnableToParseAttributeValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Maritime Attributes.
        /// </summary>
        public static string UpdateMaritimeAttributes {
            get {
                return GetResourceString("UpdateMaritimeAttributes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UpperMultiplicity must equal LowerMultiplicity for $ values..
        /// </summary>
        public static string UpperMultiplicityEquals {
            get {
                return GetResourceString("UpperMultiplicityEquals");
            }
        }
    }
}
