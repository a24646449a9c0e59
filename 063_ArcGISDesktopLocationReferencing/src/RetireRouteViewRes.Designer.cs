namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RetireRouteViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.RetireRouteViewRes", typeof(RetireRouteViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Retrieves the culture-specific string
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i = i + 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No date span specified.</summary>
        /// <remarks>
        /// Default Label: No date span specified.</remarks>
        public static string DateWarning {
            get {
                return GetResourceString("DateWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.</summary>
        /// <remarks>
        /// Default Label: Error.</remarks>
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This date does not overlap the span from {0} to {1}.</summary>
        /// <remarks>
        /// Default Label: This date does not overlap the span from {0} to {1}.</remarks>
        public static string InvalidRetireDateAfterRouteEndDate {
            get {
                return GetResourceString("InvalidRetireDateAfterRouteEndDate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This date does not overlap the span from {0} to {1}.</summary>
        /// <remarks>
        /// Default Label: This date does not overlap the span from {0} to {1}.</remarks>
        public static string InvalidRetireDateBeforeRouteStartDate {
            get {
                return GetResourceString("InvalidRetireDateBeforeRouteStartDate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure is not present.</summary>
        /// <remarks>
        /// Default Label: Measure is not present.</remarks>
        public static string MeasureNotPresent {
            get {
                return GetResourceString("MeasureNotPresent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid measure: must be a number.</summary>
        /// <remarks>
        /// Default Label: Invalid measure: must be a number.</remarks>
        public static string MeasureNotValidated {
            get {
                return GetResourceString("MeasureNotValidated");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure must be within range: [{0}, {1}].</summary>
        /// <remarks>
        /// Default Label: Measure must be within range: [{0}, {1}].</remarks>
        public static string MeasureOutOfRange {
            get {
                return GetResourceString("MeasureOutOfRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure range: [{0}, {1}].</summary>
        /// <remarks>
        /// Default Label: Measure range: [{0}, {1}].</remarks>
        public static string MeasureRange {
            get {
                return GetResourceString("MeasureRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null LineID.</summary>
        /// <remarks>
        /// Default Label: Null LineID.</remarks>
        public static string NullLineId {
            get {
                return GetResourceString("NullLineId");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null LineName.</summary>
        /// <remarks>
        /// Default Label: Null LineName.</remarks>
        public static string NullLineName {
            get {
                return GetResourceString("NullLineName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null LineOrder.</summary>
        /// <remarks>
        /// Default Label: Null LineOrder.</remarks>
        public static string NullLineOrder {
            get {
                return GetResourceString("NullLineOrder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the date from {0} to {1} at which measures of zero and greater are no longer valid. The route, as captured in this network version, will not include events and nodes as of this date.</summary>
        /// <remarks>
        /// Default Label: This is the date from {0} to {1} at which measures of zero and greater are no longer valid. The route, as captured in this network version, will not include events and nodes as of this date.</remarks>
        public static string RetireDate {
            get {
                return GetResourceString("RetireDate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date does not overlap route life span: [{0}, {1}].</summary>
        /// <remarks>
        /// Default Label: Date does not overlap route life span: [{0}, {1}].</remarks>
        public static string RetireDateNotValid {
            get {
                return GetResourceString("RetireDateNotValid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use route end measure: {0}.</summary>
        /// <remarks>
        /// Default Label: Use route end measure: {0}.</remarks>
        public static string UseRouteEndMeasure {
            get {
                return GetResourceString("UseRouteEndMeasure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use route start date: {0}.</summary>
        /// <remarks>
        /// Default Label: Use route start date: {0}.</remarks>
        public static string UseRouteStartDate {
            get {
                return GetResourceString("UseRouteStartDate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use route start measure: {0}.</summary>
        /// <remarks>
        /// Default Label: Use route start measure: {0}.</remarks>
        public static string UseRouteStartMeasure {
            get {
                return GetResourceString("UseRouteStartMeasure");
            }
        }
    }
}
