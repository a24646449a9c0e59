/*
 * Provides localized text for the route extension view from its own embedded resource set, one
 * static property per key. Each property hands its key to GetResourceString. That method reads the
 * string for the calling thread's UI culture through a ResourceManager that is built once on first
 * access and then held in a static field. It can then apply token replacements in find-and-replace
 * pairs.
 */
namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ExtendRouteViewRes {
        
        /// <summary>
        /// Starts as null and is assigned by the ResourceManager getter on first use; every later
        /// lookup in this class goes through the same instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Builds the manager only when first needed; the attribute changes editor listing only,
        /// not behavior.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name ties this class to the ExtendRouteViewRes resources in its own
                    // assembly; satellite assemblies supply culture-specific entries, and missing
                    // ones fall back to parent and neutral cultures.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ExtendRouteViewRes", typeof(ExtendRouteViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo current = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Resolves the key for the thread's UI culture; an unknown key gives null, which is
            // returned as is when no tokens are passed.
            string resourceString = ResourceManager.GetString(key, current);

            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }
        
        /// <summary>
        /// Keys in this class are the property names verbatim and are matched case-sensitively by
        /// default.
        /// </summary>
        public static string AheadStation {
            get {
                return GetResourceString("AheadStation");
            }
        }
        
        public static string BackStation {
            get {
                return GetResourceString("BackStation");
            }
        }
        
        public static string CenterlineDoesNotTouchEndPoints {
            get {
                return GetResourceString("CenterlineDoesNotTouchEndPoints");
            }
        }
        
        public static string CenterlineIntersectsRoute {
            get {
                return GetResourceString("CenterlineIntersectsRoute");
            }
        }
        
        public static string EquationPointMessage {
            get {
                return GetResourceString("EquationPointMessage");
            }
        }
        
        public static string Exception {
            get {
                return GetResourceString("Exception");
            }
        }
        
        public static string ExtendAtEndPoints {
            get {
                return GetResourceString("ExtendAtEndPoints");
            }
        }
        
        public static string ExtendDirectionMismatch {
            get {
                return GetResourceString("ExtendDirectionMismatch");
            }
        }
        
        public static string ExtendedSection {
            get {
                return GetResourceString("ExtendedSection");
            }
        }
        
        /// <summary>
        /// The three keys spelled NonMontonic must stay spelled that way, because the lookup
        /// matches the stored key character for character.
        /// </summary>
        public static string FromMeasureNonMontonic {
            get {
                return GetResourceString("FromMeasureNonMontonic");
            }
        }
        
        public static string FromToMeasuresNonMontonic {
            get {
                return GetResourceString("FromToMeasuresNonMontonic");
            }
        }
        
        public static string InputMeasuresNonMontonic {
            get {
                return GetResourceString("InputMeasuresNonMontonic");
            }
        }
        
        public static string InvalidEffectiveDateAfterRouteEndDate {
            get {
                return GetResourceString("InvalidEffectiveDateAfterRouteEndDate");
            }
        }
        
        public static string InvalidEffectiveDateBeforeRouteStartDate {
            get {
                return GetResourceString("InvalidEffectiveDateBeforeRouteStartDate");
            }
        }
        
        public static string NewRoute {
            get {
                return GetResourceString("NewRoute");
            }
        }
        
        /// <summary>
        /// NonMonotonicPrompt uses a different spelling from the NonMontonic keys above, and each
        /// spelling must match its own resource entry.
        /// </summary>
        public static string NonMonotonicPrompt {
            get {
                return GetResourceString("NonMonotonicPrompt");
            }
        }
        
        public static string StartEditingMessage {
            get {
                return GetResourceString("StartEditingMessage");
            }
        }
        
        public static string ToMeasureNonMontonic {
            get {
                return GetResourceString("ToMeasureNonMontonic");
            }
        }
        
        public static string ExtendSupportedOnlyAtOneEnd {
            get {
                return GetResourceString("ExtendSupportedOnlyAtOneEnd");
            }
        }
        
        public static string UnableToExtendUsingCurve {
            get {
                return GetResourceString("UnableToExtendUsingCurve");
            }
        }
        
        public static string ExtendingAt {
            get {
                return GetResourceString("ExtendingAt");
            }
        }
        
        public static string InvalidExtendLocation {
            get {
                return GetResourceString("InvalidExtendLocation");
            }
        }
        
        /// <summary>
        /// ExtendAt_Begin, ExtendAt_End and ExtendAt_Select share a prefix but are three separate
        /// entries, each with its underscore kept in the key.
        /// </summary>
        public static string ExtendAt_Begin {
            get {
                return GetResourceString("ExtendAt_Begin");
            }
        }
        
        public static string ExtendAt_End {
            get {
                return GetResourceString("ExtendAt_End");
            }
        }

        public static string ExtendAt_Select {
            get {
                return GetResourceString("ExtendAt_Select");
            }
        }

        public static string CreateNewRouteShouldGoThroughCreate {
            get {
                return GetResourceString("CreateNewRouteShouldGoThroughCreate");
            }
        }

        /// <summary>
        /// The trailing 2 makes this a separate key from CreateNewRouteShouldGoThroughCreate, so
        /// the two texts are fetched and translated independently.
        /// </summary>
        public static string CreateNewRouteShouldGoThroughCreate2 {
            get {
                return GetResourceString("CreateNewRouteShouldGoThroughCreate2");
            }
        }
    }
}
