namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RealignRouteViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.RealignRouteViewRes", typeof(RealignRouteViewRes).Assembly);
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
        
        public static string Abandon {
            get {
                return GetResourceString("Abandon");
            }
        }
        
        public static string AbandonedRouteId {
            get {
                return GetResourceString("AbandonedRouteId");
            }
        }
        
        public static string AbandonedRouteName {
            get {
                return GetResourceString("AbandonedRouteName");
            }
        }
        
        public static string AbandonedRoutes {
            get {
                return GetResourceString("AbandonedRoutes");
            }
        }
        
        public static string ApplyValuesToAllRoutes {
            get {
                return GetResourceString("ApplyValuesToAllRoutes");
            }
        }
        
        public static string CenterlineIntersectsRoute {
            get {
                return GetResourceString("CenterlineIntersectsRoute");
            }
        }
        
        public static string ChosenCenterlineBelongsToRealignRoute {
            get {
                return GetResourceString("ChosenCenterlineBelongsToRealignRoute");
            }
        }
        
        public static string ConflictingDirectionOfChosenCenterlines {
            get {
                return GetResourceString("ConflictingDirectionOfChosenCenterlines");
            }
        }
        
        public static string FromToRoutesAreFlipped {
            get {
                return GetResourceString("FromToRoutesAreFlipped");
            }
        }
        
        public static string InvalidRealignFromMeasure {
            get {
                return GetResourceString("InvalidRealignFromMeasure");
            }
        }
        
        public static string InvalidRealignToMeasure {
            get {
                return GetResourceString("InvalidRealignToMeasure");
            }
        }
        
        public static string NewDownstreamRoute {
            get {
                return GetResourceString("NewDownstreamRoute");
            }
        }
        
        public static string NewRealignedRoute {
            get {
                return GetResourceString("NewRealignedRoute");
            }
        }
        
        public static string NonMonotonicRealignFromMeasure {
            get {
                return GetResourceString("NonMonotonicRealignFromMeasure");
            }
        }
        
        public static string NonMonotonicRealignToMeasure {
            get {
                return GetResourceString("NonMonotonicRealignToMeasure");
            }
        }
        
        public static string NonmonotonicResultantRoute {
            get {
                return GetResourceString("NonmonotonicResultantRoute");
            }
        }
        
        public static string PostmileRealignSourceError {
            get {
                return GetResourceString("PostmileRealignSourceError");
            }
        }
        
        public static string ProvideAttributesForAbandonedRoutes {
            get {
                return GetResourceString("ProvideAttributesForAbandonedRoutes");
            }
        }
        
        public static string RealignedRoute {
            get {
                return GetResourceString("RealignedRoute");
            }
        }
        
        public static string ReassignToAbandonedRoutes {
            get {
                return GetResourceString("ReassignToAbandonedRoutes");
            }
        }
        
        public static string RoutesWillBeAbandoned {
            get {
                return GetResourceString("RoutesWillBeAbandoned");
            }
        }
        
        public static string RoutesWillBeAbandonedAndNewOneCreated {
            get {
                return GetResourceString("RoutesWillBeAbandonedAndNewOneCreated");
            }
        }
        
        public static string RoutesWillBeRetired {
            get {
                return GetResourceString("RoutesWillBeRetired");
            }
        }
        
        public static string RoutesWillBeRetiredAndNewOneCreated {
            get {
                return GetResourceString("RoutesWillBeRetiredAndNewOneCreated");
            }
        }
        
        public static string SelfIntersectingResultantRoute {
            get {
                return GetResourceString("SelfIntersectingResultantRoute");
            }
        }
        
        public static string SourceRouteId {
            get {
                return GetResourceString("SourceRouteId");
            }
        }
        
        public static string SourceRouteName {
            get {
                return GetResourceString("SourceRouteName");
            }
        }
        
        public static string UnableToRealignUsingCurve {
            get {
                return GetResourceString("UnableToRealignUsingCurve");
            }
        }
    }
}
