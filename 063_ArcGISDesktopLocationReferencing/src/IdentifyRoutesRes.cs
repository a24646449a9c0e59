/*
 * Provides localized labels and messages for identifying routes, one static property per key.
 * Every getter calls GetResourceString with its own name as the key. That method reads the text
 * for the current thread's UI culture from a lazily created, cached ResourceManager bound to the
 * IdentifyRoutesRes resources. It then optionally replaces tokens given as pairs.
 */
namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IdentifyRoutesRes {
        
        /// <summary>
        /// Shared by all getters in this class once created; it stays null before the first lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // Binds the manager to this class's own resource base name and assembly, so
                    // these keys are never looked up in the other resource classes.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.IdentifyRoutesRes", typeof(IdentifyRoutesRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo current = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // An absent key yields null from GetString; with no tokens that null reaches the
            // caller.
            string resourceString = ResourceManager.GetString(key, current);

            // Replacements run in pair order; for example, the pairs "{0}", "A" and "A", "B" turn
            // "{0}" into "B", because the second pair sees the first pair's output.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }

        public static string Attributes {
            get {
                return GetResourceString("Attributes");
            }
        }

        public static string EndMeasure {
            get {
                return GetResourceString("EndMeasure");
            }
        }

        /// <summary>
        /// InvalidLayerMessage and UnableToObtainMeasureMessage are separate entries, each returned
        /// without substitution.
        /// </summary>
        public static string InvalidLayerMessage {
            get {
                return GetResourceString("InvalidLayerMessage");
            }
        }

        public static string UnableToObtainMeasureMessage {
            get {
                return GetResourceString("UnableToObtainMeasureMessage");
            }
        }

        public static string Length {
            get {
                return GetResourceString("Length");
            }
        }

        /// <summary>
        /// Measure and Measures are two different keys, so each can carry its own translated text.
        /// </summary>
        public static string Measure {
            get {
                return GetResourceString("Measure");
            }
        }
        public static string Measures {
            get {
                return GetResourceString("Measures");
            }
        }

        public static string Route {
            get {
                return GetResourceString("Route");
            }
        }

        /// <summary>
        /// StartMeasure and EndMeasure above are independent entries; neither getter derives its
        /// text from the other.
        /// </summary>
        public static string StartMeasure {
            get {
                return GetResourceString("StartMeasure");
            }
        }
        
        public static string Units {
            get {
                return GetResourceString("Units");
            }
        }
    }
}
