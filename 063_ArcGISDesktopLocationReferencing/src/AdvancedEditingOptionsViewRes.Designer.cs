namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AdvancedEditingOptionsViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.AdvancedEditingOptionsV" +
                            "iewRes", typeof(AdvancedEditingOptionsViewRes).Assembly);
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
        ///   Looks up a localized string similar to Advanced Editing Options.</summary>
        /// <remarks>
        /// Default Label: Advanced Editing Options.</remarks>
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.</summary>
        /// <remarks>
        /// Default Label: Cancel.</remarks>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.</summary>
        /// <remarks>
        /// Default Label: OK.</remarks>
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Auto merge when measures of overlapping events are coincident.</summary>
        /// <remarks>
        /// Default Label: Automatically merges when measures of overlapping events are coincident.</remarks>
        public static string MergeCoincident {
            get {
                return GetResourceString("MergeCoincident");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retire Date:.</summary>
        /// <remarks>
        /// Default Label: Retire Date:.</remarks>
        public static string RetireDate {
            get {
                return GetResourceString("RetireDate");
            }
        }

         /// <summary>
         ///   Looks up a localized string similar to Note: The retire date is used to identify the screen location for new events that have a measure of -1.</summary>
         /// <remarks>
         /// Default Label: Note: The retire date is used to identify the screen location for new events that have a measure of -1.</remarks>
         public static string Note
         {
             get
             {
                 return GetResourceString("Note");
             }
         }

         /// <summary>
         ///   Looks up a localized string similar to Enter a retire date for the Temporal Information class in the network version.
         /// </summary>
         /// <remarks>
         /// Default Label: Enter a retire date for the Temporal Information class in the network version.</remarks>
         public static string EnterRetireDate
         {
             get
             {
                 return GetResourceString("EnterRetireDate");
             }
         }

    }
}
