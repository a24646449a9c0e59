namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreateRouteViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.CreateRouteViewRes", typeof(CreateRouteViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2) {
                resourceValue = resourceValue.Replace(tokens[i], tokens[i+1]);
            }
            return resourceValue;
        }

        public static string Attributes {
            get {
                return GetResourceString("Attributes");
            }
        }

        public static string ChosenCenterlinesNonMonotonicRoute {
            get {
                return GetResourceString("ChosenCenterlinesNonMonotonicRoute");
            }
        }

        public static string DateWarning {
            get {
                return GetResourceString("DateWarning");
            }
        }

        public static string DirectionOfDigitizationMismatchPart1 {
            get {
                return GetResourceString("DirectionOfDigitizationMismatchPart1");
            }
        }

        public static string DirectionOfDigitizationMismatchPart2 {
            get {
                return GetResourceString("DirectionOfDigitizationMismatchPart2");
            }
        }

        public static string EnterStartDate {
            get {
                return GetResourceString("EnterStartDate");
            }
        }

        public static string EnterValidInteger {
            get {
                return GetResourceString("EnterValidInteger");
            }
        }

        public static string Exception {
            get {
                return GetResourceString("Exception");
            }
        }

        public static string InvalidLineName {
            get {
                return GetResourceString("InvalidLineName");
            }
        }

        public static string InvalidStartDate {
            get {
                return GetResourceString("InvalidStartDate");
            }
        }

        public static string LineIdMismatch {
            get {
                return GetResourceString("LineIdMismatch");
            }
        }

        public static string LineName {
            get {
                return GetResourceString("LineName");
            }
        }

        public static string LineNameExists {
            get {
                return GetResourceString("LineNameExists");
            }
        }

        public static string LineNameMismatch {
            get {
                return GetResourceString("LineNameMismatch");
            }
        }

        public static string MissingLineId {
            get {
                return GetResourceString("MissingLineId");
            }
        }

        public static string MissingLineName {
            get {
                return GetResourceString("MissingLineName");
            }
        }

        public static string RouteIdAttributes {
            get {
                return GetResourceString("RouteIdAttributes");
            }
        }

        public static string RouteIdExists {
            get {
                return GetResourceString("RouteIdExists");
            }
        }

        public static string RouteNameExists {
            get {
                return GetResourceString("RouteNameExists");
            }
        }

        public static string StartDate {
            get {
                return GetResourceString("StartDate");
            }
        }

        public static string StartEditingMessage {
            get {
                return GetResourceString("StartEditingMessage");
            }
        }

        public static string UnableToCreateError {
            get {
                return GetResourceString("UnableToCreateError");
            }
        }

        public static string UnableToCreateErrorDetails {
            get {
                return GetResourceString("UnableToCreateErrorDetails");
            }
        }

        public static string UnableToCreateUsingCurve {
            get {
                return GetResourceString("UnableToCreateUsingCurve");
            }
        }

        public static string LRSHelpDocumentation {
            get {
                return GetResourceString("LRSHelpDocumentation");
            }
        }
    }
}
