namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IndoorFloorPropertiesViewRes {
        private static global::System.Resources.ResourceManager resourceMan;


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.IndoorFloorPropertiesViewRes", typeof(IndoorFloorPropertiesViewRes).Assembly);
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
        ///   Looks up a localized string similar to Additional layers.
        /// </summary>
        public static string AdditionalLayers {
            get {
                return GetResourceString("AdditionalLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associate map layers with vertical levels.
        /// </summary>
        public static string DefaultLayersDesc {
            get {
                return GetResourceString("DefaultLayersDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default layers.
        /// </summary>
        public static string DefaultLayers {
            get {
                return GetResourceString("DefaultLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facilities.
        /// </summary>
        public static string Facilities {
            get {
                return GetResourceString("Facilities");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor field.
        /// </summary>
        public static string FloorFieldLabel {
            get {
                return GetResourceString("FloorFieldLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates the floor corresponding to the dataset..
        /// </summary>
        public static string FloorFieldTooltip {
            get {
                return GetResourceString("FloorFieldTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about indoor layers.
        /// </summary>
        public static string LearnMoreIndoorLayers {
            get {
                return GetResourceString("LearnMoreIndoorLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Levels.
        /// </summary>
        public static string Levels {
            get {
                return GetResourceString("Levels");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Facilities, Sites, and Levels layers are empty..
        /// </summary>
        public static string MandatoryLayerInfo {
            get {
                return GetResourceString("MandatoryLayerInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required fields not in your data..
        /// </summary>
        public static string MissingFieldsInfo {
            get {
                return GetResourceString("MissingFieldsInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [None].
        /// </summary>
        public static string NoneOption {
            get {
                return GetResourceString("NoneOption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Potential field mismatch found. The FCType for {0} is {1}..
        /// </summary>
        public static string PotentialFieldMismatch {
            get {
                return GetResourceString("PotentialFieldMismatch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sites.
        /// </summary>
        public static string Sites {
            get {
                return GetResourceString("Sites");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associate other vertical map layers with floor levels..
        /// </summary>
        public static string AdditionalLayersDesc {
            get {
                return GetResourceString("AdditionalLayersDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add layers.
        /// </summary>
        public static string AddLayers {
            get {
                return GetResourceString("AddLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a field.
        /// </summary>
        public static string SelectField {
            get {
                return GetResourceString("SelectField");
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
        ///   Looks up a localized string similar to Add Additional Layer.
        /// </summary>
        public static string AddAdditionalLayers {
            get {
                return GetResourceString("AddAdditionalLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle.
        /// </summary>
        public static string Toggle {
            get {
                return GetResourceString("Toggle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Value.
        /// </summary>
        public static string ZValue {
            get {
                return GetResourceString("ZValue");
            }
        }
    }
}
