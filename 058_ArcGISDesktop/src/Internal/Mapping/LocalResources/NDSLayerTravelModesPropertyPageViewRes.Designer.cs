namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NDSLayerTravelModesPropertyPageViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.NDSLayerTravelModesPropertyPageViewRes", typeof(NDSLayerTravelModesPropertyPageViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    // only replace the whole words
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return resourceString;
        }
        
        public static string MessageLabel_NetworkDataset_NoCostAttributes_ButRequiredForTravelModes {
            get {
                return GetResourceString("MessageLabel_NetworkDataset_NoCostAttributes_ButRequiredForTravelModes");
            }
        }
        
        public static string MessageLabel_NetworkDataset_NoRestrictionAttributes_ThusNoAbilityToUseTravelModeRestrictions {
            get {
                return GetResourceString("MessageLabel_NetworkDataset_NoRestrictionAttributes_ThusNoAbilityToUseTravelModeRestrictions");
            }
        }
        
        public static string MessageLabel_NetworkDataset_NoTravelModes_WithAddNewInstructions {
            get {
                return GetResourceString("MessageLabel_NetworkDataset_NoTravelModes_WithAddNewInstructions");
            }
        }
        
        public static string MessageLabel_NetworkDataset_ReadOnly_Generic {
            get {
                return GetResourceString("MessageLabel_NetworkDataset_ReadOnly_Generic");
            }
        }
        
        public static string MessageLabel_NetworkDataset_ReadOnly_IndeterminateSchema {
            get {
                return GetResourceString("MessageLabel_NetworkDataset_ReadOnly_IndeterminateSchema");
            }
        }
    }
}
