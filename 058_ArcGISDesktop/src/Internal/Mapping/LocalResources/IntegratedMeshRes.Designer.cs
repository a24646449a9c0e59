namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IntegratedMeshRes {
        private static global::System.Resources.ResourceManager resourceMan;


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.IntegratedMeshRes", typeof(IntegratedMeshRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var result = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                result = result.Replace(tokens[i], tokens[i + 1]);
            }
            
            if (Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // ignore failure - better to return the un-modified string than the alternative
                }
            }

            return result;
        }

        /// <summary>
        ///   Looks up a localized string similar to New modification.
        /// </summary>
        public static string CreateNewModification {
            get {
                return GetResourceString("CreateNewModification");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable.
        /// </summary>
        public static string Disable {
            get {
                return GetResourceString("Disable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable modification.
        /// </summary>
        public static string DisableTooltip {
            get {
                return GetResourceString("DisableTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain name.
        /// </summary>
        public static string DomainName {
            get {
                return GetResourceString("DomainName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        public static string Enable {
            get {
                return GetResourceString("Enable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable modification.
        /// </summary>
        public static string EnableTooltip {
            get {
                return GetResourceString("EnableTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import from existing.
        /// </summary>
        public static string ImportFromExisting {
            get {
                return GetResourceString("ImportFromExisting");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about modifications.
        /// </summary>
        public static string LearnMore {
            get {
                return GetResourceString("LearnMore");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask portions inside.
        /// </summary>
        public static string MaskInside {
            get {
                return GetResourceString("MaskInside");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask portions outside.
        /// </summary>
        public static string MaskOutside {
            get {
                return GetResourceString("MaskOutside");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifications feature class.
        /// </summary>
        public static string ModificationFCName {
            get {
                return GetResourceString("ModificationFCName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifier field name.
        /// </summary>
        public static string ModifierFieldName {
            get {
                return GetResourceString("ModifierFieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation.
        /// </summary>
        public static string Operation {
            get {
                return GetResourceString("Operation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace.
        /// </summary>
        public static string Replace {
            get {
                return GetResourceString("Replace");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same as import.
        /// </summary>
        public static string SameAsImport {
            get {
                return GetResourceString("SameAsImport");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifications file.
        /// </summary>
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
    }
}
