/*
 * Supplies the localized text for the identify measure tool by reading two keys from its own
 * embedded resource set. Each property passes its key to GetResourceString, which resolves it for
 * the thread's current UI culture through a ResourceManager that is created once and cached.
 */
namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IdentifyMeasureToolRes {
        
        /// <summary>
        /// Cached manager; null until the ResourceManager getter first creates it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // Looks up the IdentifyMeasureToolRes resources in the assembly that defines
                    // this class, with the usual satellite and parent-culture fallback.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.IdentifyMeasureToolRes", typeof(IdentifyMeasureToolRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo current = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, current);

            // Each pass replaces tokens[i] with tokens[i + 1], so tokens must come in pairs.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }
        
        public static string IdentifyMeasureTool {
            get {
                return GetResourceString("IdentifyMeasureTool");
            }
        }

        /// <summary>
        /// Read fresh at each access, so the text follows the thread's UI culture at that moment.
        /// </summary>
        public static string SelectRouteAndTryAgain {
            get {
                return GetResourceString("SelectRouteAndTryAgain");
            }
        }
    }
}
