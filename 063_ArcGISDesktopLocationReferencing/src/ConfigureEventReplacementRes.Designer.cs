namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ConfigureEventReplacementRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ConfigureEventReplacementRe" +
                            "s", typeof(ConfigureEventReplacementRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceValue = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceValue = resourceValue.Replace(tokens[i], tokens[i + 1]);
            }
            return resourceValue;
        }
        
        public static string ConfigureEventReplacementTitle {
            get {
                return GetResourceString("ConfigureEventReplacementTitle");
            }
        }
        
        public static string CreateNewEventReplacementPrompt {
            get {
                return GetResourceString("CreateNewEventReplacementPrompt");
            }
        }
        
        public static string CreateNewEventReplacementTitle {
            get {
                return GetResourceString("CreateNewEventReplacementTitle");
            }
        }
        
        public static string EventsFromSingleNetworkMessage {
            get {
                return GetResourceString("EventsFromSingleNetworkMessage");
            }
        }
        
        public static string EventLayersLabel {
            get {
                return GetResourceString("EventLayersLabel");
            }
        }
        
        public static string EventReplacementLabel {
            get {
                return GetResourceString("EventReplacementLabel");
            }
        }
        
        public static string InvalidCharactersError {
            get {
                return GetResourceString("InvalidCharactersError");
            }
        }
        
        public static string LayerAndNetworkDisplay {
            get {
                return GetResourceString("LayerAndNetworkDisplay");
            }
        }
        
        public static string LearnMoreAboutConfigureEventReplacement {
            get {
                return GetResourceString("LearnMoreAboutConfigureEventReplacement");
            }
        }
        
        public static string LrerFileExtension {
            get {
                return GetResourceString("LrerFileExtension");
            }
        }
        
        public static string MoveLayerToReplace {
            get {
                return GetResourceString("MoveLayerToReplace");
            }
        }
        
        public static string MoveLayerToRetire {
            get {
                return GetResourceString("MoveLayerToRetire");
            }
        }
        
        public static string MoveReplaceToLayer {
            get {
                return GetResourceString("MoveReplaceToLayer");
            }
        }
        
        public static string MoveReplaceToRetire {
            get {
                return GetResourceString("MoveReplaceToRetire");
            }
        }
        
        public static string MoveRetireToLayer {
            get {
                return GetResourceString("MoveRetireToLayer");
            }
        }
        
        public static string MoveRetireToReplace {
            get {
                return GetResourceString("MoveRetireToReplace");
            }
        }
        
        public static string MovingPointsToReplaceError {
            get {
                return GetResourceString("MovingPointsToReplaceError");
            }
        }
        
        public static string NewEventReplacementConfiguration {
            get {
                return GetResourceString("NewEventReplacementConfiguration");
            }
        }
        
        public static string NewEventReplacementSuggestedName {
            get {
                return GetResourceString("NewEventReplacementSuggestedName");
            }
        }
        
        public static string ResetButtonLabel {
            get {
                return GetResourceString("ResetButtonLabel");
            }
        }
        
        public static string RetireAndReplaceLabel {
            get {
                return GetResourceString("RetireAndReplaceLabel");
            }
        }
        
        public static string RetireEventsLabel {
            get {
                return GetResourceString("RetireEventsLabel");
            }
        }
        
        public static string SaveAsOverwritePrompt {
            get {
                return GetResourceString("SaveAsOverwritePrompt");
            }
        }
    }
}
