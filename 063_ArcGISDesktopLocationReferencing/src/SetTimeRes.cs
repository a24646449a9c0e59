/*
 * Holds the localized text for setting a time or date range, one static property per key. Each
 * getter hands its key to GetResourceString. That method reads the string for the calling thread's
 * UI culture through a cached ResourceManager created on first access. It can then apply token
 * replacements given in pairs.
 */
namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SetTimeRes {
        
        /// <summary>
        /// Stays null until first needed; then it holds the one manager used for all SetTime keys.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // Ties lookups to the SetTimeRes resources in the assembly that defines this
                    // class, with satellite and parent-culture fallback.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.SetTimeRes", typeof(SetTimeRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo current = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // A key not present anywhere in the culture chain yields null, which is returned
            // unchanged when no tokens are supplied.
            string resourceString = ResourceManager.GetString(key, current);

            // Each step of two performs one replacement, so tokens must be given as complete find
            // and replace pairs.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }
        
        /// <summary>
        /// Every key here starts with SetTime and equals the property name exactly; the lookup is
        /// case-sensitive by default.
        /// </summary>
        public static string SetTimeTitle {
            get {
                return GetResourceString("SetTimeTitle");
            }
        }
        
        public static string SetTimeCaption {
            get {
                return GetResourceString("SetTimeCaption");
            }
        }
        
        public static string SetTimeCurrentDate {
            get {
                return GetResourceString("SetTimeCurrentDate");
            }
        }
        
        public static string SetTimeSpecificDateRange {
            get {
                return GetResourceString("SetTimeSpecificDateRange");
            }
        }
        
        public static string SetTimeClearDateRange {
            get {
                return GetResourceString("SetTimeClearDateRange");
            }
        }
        
        public static string SetTimeStartDate {
            get {
                return GetResourceString("SetTimeStartDate");
            }
        }
        
        public static string SetTimeEndDate {
            get {
                return GetResourceString("SetTimeEndDate");
            }
        }
        
        /// <summary>
        /// SetTimeApply and SetTimeCancel are separate entries, each fetched fresh at every read.
        /// </summary>
        public static string SetTimeApply {
            get {
                return GetResourceString("SetTimeApply");
            }
        }
        
        public static string SetTimeCancel {
            get {
                return GetResourceString("SetTimeCancel");
            }
        }
        
        /// <summary>
        /// SetTimeInvalidDate, SetTimeInvalidDateCaption and SetTimeInvalidDateRange are three
        /// independent keys; none falls back to another, and each is returned without token
        /// substitution.
        /// </summary>
        public static string SetTimeInvalidDate {
            get {
                return GetResourceString("SetTimeInvalidDate");
            }
        }
        
        public static string SetTimeInvalidDateCaption {
            get {
                return GetResourceString("SetTimeInvalidDateCaption");
            }
        }
        
        public static string SetTimeInvalidDateRange {
            get {
                return GetResourceString("SetTimeInvalidDateRange");
            }
        }
    }
}
