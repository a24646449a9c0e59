namespace ArcGIS.Desktop.DefenseMapping.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class PopulateAngleResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DefenseMapping.Resources.PopulateAngleResource", typeof(PopulateAngleResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var val = ResourceManager.GetString(key, culture);
            for(int i = 0; i < tokens.Length; i += 2)
            {
                val = val.Replace(tokens[i], tokens[i + 1]);
            }
            return val;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string BackButtonTooltip {
            get {
                return GetResourceString("BackButtonTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Selection.
        /// </summary>
        public static string ChangeSelection {
            get {
                return GetResourceString("ChangeSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed..
        /// </summary>
        public static string CompletedMessage {
            get {
                return GetResourceString("CompletedMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error occurred during Populate Angle execution.
        /// </summary>
        public static string DefaultErrorMessage {
            get {
                return GetResourceString("DefaultErrorMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populate Angle .
        /// </summary>
        public static string DialogHeading {
            get {
                return GetResourceString("DialogHeading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        /// </summary>
        public static string ExpanderHeaderParameters {
            get {
                return GetResourceString("ExpanderHeaderParameters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle Fields.
        /// </summary>
        public static string LabelAngleFields {
            get {
                return GetResourceString("LabelAngleFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populate Angle.
        /// </summary>
        public static string LabelPopulateButton {
            get {
                return GetResourceString("LabelPopulateButton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Selection.
        /// </summary>
        public static string MakeSelection {
            get {
                return GetResourceString("MakeSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Angles updated..
        /// </summary>
        public static string PopulateAngleAnglesUpdatedMessage {
            get {
                return GetResourceString("PopulateAngleAnglesUpdatedMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle field {0} attribute value does not match domain values ({1}). .
        /// </summary>
        public static string PopulateAngleCodeValueDomainMessage {
            get {
                return GetResourceString("PopulateAngleCodeValueDomainMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populate Angle continuously create features to update angle field..
        /// </summary>
        public static string PopulateAngleCommandCaption {
            get {
                return GetResourceString("PopulateAngleCommandCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No angles updated..
        /// </summary>
        public static string PopulateAngleNoAnglesUpdatedMessage {
            get {
                return GetResourceString("PopulateAngleNoAnglesUpdatedMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid attribute fields was found for angle( origin and geometry).
        /// </summary>
        public static string PopulateAngleNoValidAttributesMessage {
            get {
                return GetResourceString("PopulateAngleNoValidAttributesMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle field {0} attribute value does not match domain range({1}) for setting angle origin..
        /// </summary>
        public static string PopulateAngleRangeDomainOutOfRangeMessage {
            get {
                return GetResourceString("PopulateAngleRangeDomainOutOfRangeMessage");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Features.
        /// </summary>
        public static string SelectFeatures {
            get {
                return GetResourceString("SelectFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make a selection of at least one feature with an Angle Field in a active map..
        /// </summary>
        public static string SelectOneFeatureWithAngleField {
            get {
                return GetResourceString("SelectOneFeatureWithAngleField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sketch line to set angle..
        /// </summary>
        public static string SketchLineToSetAngle {
            get {
                return GetResourceString("SketchLineToSetAngle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to White Spaces are not allowed as delimiter. {0} trimmed to {1}..
        /// </summary>
        public static string ValidationNoSpaces {
            get {
                return GetResourceString("ValidationNoSpaces");
            }
        }
    }
}
