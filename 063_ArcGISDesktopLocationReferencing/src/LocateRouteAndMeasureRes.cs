/*
 * Serves localized captions, tooltips and messages for locating routes and measures, one static
 * property per key. Each getter passes its key to GetResourceString. That method reads the text
 * for the calling thread's UI culture through a ResourceManager that is built on first use and
 * kept in a static field. It can then apply find-and-replace token pairs. Every access repeats the
 * lookup, so the returned text tracks the current UI culture.
 */
namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LocateRouteAndMeasureRes {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs; after that it is the single manager
        /// used for every key in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Creates the manager on demand so that no resources are opened before the first property
        /// read.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name selects the LocateRouteAndMeasureRes resources embedded beside
                    // this class; culture-specific entries come from satellite assemblies, with
                    // fallback to parent and neutral cultures.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.LocateRouteAndMeasureRes", typeof(LocateRouteAndMeasureRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // Captures the thread's UI culture at each call instead of at manager creation, so
            // culture changes take effect on the next read.
            global::System.Globalization.CultureInfo current = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, current);

            // Reads tokens as pairs; an odd count makes the final tokens[i + 1] out of range and
            // throws IndexOutOfRangeException.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }
        
        public static string AddMeasure {
            get {
                return GetResourceString("AddMeasure");
            }
        }
        
        public static string Close {
            get {
                return GetResourceString("Close");
            }
        }
        
        public static string DeleteMarker {
            get {
                return GetResourceString("DeleteMarker");
            }
        }
        
        public static string DeleteMeasure {
            get {
                return GetResourceString("DeleteMeasure");
            }
        }
        
        public static string FieldLabel {
            get {
                return GetResourceString("FieldLabel");
            }
        }
        
        /// <summary>
        /// Flash, FlashMeasure and FlashRoute are three distinct keys; the same pattern holds for
        /// the PanTo and ZoomTo groups further down.
        /// </summary>
        public static string Flash {
            get {
                return GetResourceString("Flash");
            }
        }
        
        public static string FlashMeasure {
            get {
                return GetResourceString("FlashMeasure");
            }
        }
        
        public static string FlashRoute {
            get {
                return GetResourceString("FlashRoute");
            }
        }
        
        /// <summary>
        /// Returned unformatted, so any placeholder in the stored message has to be filled by the
        /// caller.
        /// </summary>
        public static string InvalidMeasurePrecision {
            get {
                return GetResourceString("InvalidMeasurePrecision");
            }
        }
        
        public static string LayerError {
            get {
                return GetResourceString("LayerError");
            }
        }
        
        /// <summary>
        /// LocateMeasuresTitle and LocateMeasuresTitleWithUnits are separate entries, so the caller
        /// chooses which one to read.
        /// </summary>
        public static string LocateMeasuresTitle {
            get {
                return GetResourceString("LocateMeasuresTitle");
            }
        }
        
        public static string LocateMeasuresTitleWithUnits {
            get {
                return GetResourceString("LocateMeasuresTitleWithUnits");
            }
        }
        
        public static string LocateRouteTitle {
            get {
                return GetResourceString("LocateRouteTitle");
            }
        }
        
        public static string Marker {
            get {
                return GetResourceString("Marker");
            }
        }
        
        public static string NetworkLabel {
            get {
                return GetResourceString("NetworkLabel");
            }
        }
        
        public static string PanTo {
            get {
                return GetResourceString("PanTo");
            }
        }
        
        public static string PanToMeasure {
            get {
                return GetResourceString("PanToMeasure");
            }
        }
        
        public static string PanToRoute {
            get {
                return GetResourceString("PanToRoute");
            }
        }
        
        public static string ProvideInputMeasure {
            get {
                return GetResourceString("ProvideInputMeasure");
            }
        }
        
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
        
        public static string Reset {
            get {
                return GetResourceString("Reset");
            }
        }
        
        /// <summary>
        /// ResetTooltip is its own key, separate from Reset, so the button text and its tooltip are
        /// translated independently.
        /// </summary>
        public static string ResetTooltip {
            get {
                return GetResourceString("ResetTooltip");
            }
        }
        
        /// <summary>
        /// RouteDoesNotExist and the four longer RouteDoesNotExist keys below are five separate
        /// entries; no getter falls back to the shorter key when a longer one is missing.
        /// </summary>
        public static string RouteDoesNotExist {
            get {
                return GetResourceString("RouteDoesNotExist");
            }
        }
        
        public static string RouteDoesNotExistForSelectedEventLayer {
            get {
                return GetResourceString("RouteDoesNotExistForSelectedEventLayer");
            }
        }
        
        public static string RouteDoesNotExistForSplitEvent {
            get {
                return GetResourceString("RouteDoesNotExistForSplitEvent");
            }
        }
        
        public static string RouteDoesNotExistOnLine {
            get {
                return GetResourceString("RouteDoesNotExistOnLine");
            }
        }
        
        /// <summary>
        /// The NoFormat suffix is part of the key and distinguishes it from
        /// RouteDoesNotExistOnLine; both are fetched the same way, without tokens.
        /// </summary>
        public static string RouteDoesNotExistOnLineNoFormat {
            get {
                return GetResourceString("RouteDoesNotExistOnLineNoFormat");
            }
        }
        
        public static string RouteID {
            get {
                return GetResourceString("RouteID");
            }
        }
        
        public static string RouteName {
            get {
                return GetResourceString("RouteName");
            }
        }
        
        /// <summary>
        /// RouteNameTooltip and RouteName are read under different keys.
        /// </summary>
        public static string RouteNameTooltip {
            get {
                return GetResourceString("RouteNameTooltip");
            }
        }
        
        public static string SelectNetworkLayer {
            get {
                return GetResourceString("SelectNetworkLayer");
            }
        }
        
        public static string SelectRouteIdField {
            get {
                return GetResourceString("SelectRouteIdField");
            }
        }
        
        public static string ToggleMeasureMarker {
            get {
                return GetResourceString("ToggleMeasureMarker");
            }
        }
        
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }
        
        public static string ZoomToMeasure {
            get {
                return GetResourceString("ZoomToMeasure");
            }
        }
        
        /// <summary>
        /// Like every getter in this class, this one passes its name as the key, which is matched
        /// case-sensitively by default.
        /// </summary>
        public static string ZoomToRoute {
            get {
                return GetResourceString("ZoomToRoute");
            }
        }
    }
}
