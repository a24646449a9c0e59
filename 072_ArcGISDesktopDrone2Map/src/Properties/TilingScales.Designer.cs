namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TilingScales {
        
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.TilingScales", typeof(TilingScales).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resVal = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2) {
                resVal = resVal.Replace(tokens[i], tokens[i+1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key)) {
                           resVal = System.Text.RegularExpressions.Regex.Replace(resVal, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName );
                    }
                }
                catch{}
            }
            return resVal;
        }
        
        public static string ScaleLevelBuilding {
            get {
                return GetResourceString("ScaleLevelBuilding", new string[] {});
            }
        }
        
        public static string ScaleLevelBuildings {
            get {
                return GetResourceString("ScaleLevelBuildings", new string[] {});
            }
        }
        
        public static string ScaleLevelCities {
            get {
                return GetResourceString("ScaleLevelCities", new string[] {});
            }
        }
        
        public static string ScaleLevelCity {
            get {
                return GetResourceString("ScaleLevelCity", new string[] {});
            }
        }

        public static string ScaleLevelCityBlock {
            get {
                return GetResourceString("ScaleLevelCityBlock", new string[] {});
            }
        }
        
        public static string ScaleLevelContinent {
            get {
                return GetResourceString("ScaleLevelContinent", new string[] {});
            }
        }
        
        public static string ScaleLevelCounties {
            get {
                return GetResourceString("ScaleLevelCounties", new string[] {});
            }
        }
        
        public static string ScaleLevelCountries {
            get {
                return GetResourceString("ScaleLevelCountries", new string[] {});
            }
        }
        
        public static string ScaleLevelCountry {
            get {
                return GetResourceString("ScaleLevelCountry", new string[] {});
            }
        }
        
        public static string ScaleLevelCounty {
            get {
                return GetResourceString("ScaleLevelCounty", new string[] {});
            }
        }

        public static string ScaleLevelMetropolitanArea {
            get {
                return GetResourceString("ScaleLevelMetropolitanArea", new string[] {});
            }
        }
      
        public static string ScaleLevelNeighborhood {
            get {
                return GetResourceString("ScaleLevelNeighborhood", new string[] {});
            }
        }
        
        public static string ScaleLevelStates {
            get {
                return GetResourceString("ScaleLevelStates", new string[] {});
            }
        }
        
        public static string ScaleLevelStreets {
            get {
                return GetResourceString("ScaleLevelStreets", new string[] {});
            }
        }
        
        public static string ScaleLevelTown {
            get {
                return GetResourceString("ScaleLevelTown", new string[] {});
            }
        }
        
        public static string ScaleLevelWorld {
            get {
                return GetResourceString("ScaleLevelWorld", new string[] {});
            }
        }

        public static string ScaleLevelHouse {
            get {
                return GetResourceString("ScaleLevelHouse", new string[] {});
            }
        }
        public static string ScaleLevelHouseProperty {
            get {
                return GetResourceString("ScaleLevelHouseProperty", new string[] {});
            }
        }
        public static string ScaleLevelHouses {
            get {
                return GetResourceString("ScaleLevelHouses", new string[] {});
            }
        }
        public static string ScaleLevelRoom {
            get {
                return GetResourceString("ScaleLevelRoom", new string[] {});
            }
        }
        public static string ScaleLevelRooms {
            get {
                return GetResourceString("ScaleLevelRooms", new string[] {});
            }
        }
        public static string ScaleLevelState {
            get {
                return GetResourceString("ScaleLevelState", new string[] {});
            }
        }

        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string>() { "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation", };
    }
}
