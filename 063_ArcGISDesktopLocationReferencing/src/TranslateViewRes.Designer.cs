namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TranslateViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.TranslateViewRes", typeof(TranslateViewRes).Assembly);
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
        ///   Looks up a localized string similar to Translation copied to clipboard..</summary>
        /// <remarks>
        /// Default Label: Translation copied to clipboard.</remarks>
        public static string CopiedMessage {
            get {
                return GetResourceString("CopiedMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy translation to clipboard as comma separated value string..</summary>
        /// <remarks>
        /// Default Label: Copy translation to clipboard as comma separated value string..</remarks>
        public static string CopyMessageTooltip {
            get {
                return GetResourceString("CopyMessageTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Network.</summary>
        /// <remarks>
        /// Default Label: From Network.</remarks>
        public static string FromNetworkLabel {
            get {
                return GetResourceString("FromNetworkLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines.</summary>
        /// <remarks>
        /// Default Label: Lines.</remarks>
        public static string LinesLabel {
            get {
                return GetResourceString("LinesLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measures.</summary>
        /// <remarks>
        /// Default Label: Measures.</remarks>
        public static string MeasuresLabel {
            get {
                return GetResourceString("MeasuresLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable a layer that references a structure that has a Route component..</summary>
        /// <remarks>
        /// Default Label: Enable a layer that references a structure that has a Route component.</remarks>
        public static string NoRouteLayers {
            get {
                return GetResourceString("NoRouteLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable a layer that references a structure that has a LineEvent component..</summary>
        /// <remarks>
        /// Default Label: Enable a layer that references a structure that has a Line component.</remarks>
        public static string NoLineLayers {
            get {
                return GetResourceString("NoLineLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The translation editor will be cleared..</summary>
        /// <remarks>
        /// Default Label: The translation editor will be cleared.</remarks>
        public static string ResetTooltip {
            get {
                return GetResourceString("ResetTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Routes.</summary>
        /// <remarks>
        /// Default Label: Routes.</remarks>
        public static string RoutesLabel {
            get {
                return GetResourceString("RoutesLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Network.</summary>
        /// <remarks>
        /// Default Label: To Network.</remarks>
        public static string ToNetworkLabel {
            get {
                return GetResourceString("ToNetworkLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Translate.</summary>
        /// <remarks>
        /// Default Label: Translate.</remarks>
        public static string TranslateLabel {
            get {
                return GetResourceString("TranslateLabel");
            }
        }
    }
}
