namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ProjectRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ProjectRes", typeof(ProjectRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            return str;
        }
        
        public static string Centimeter {
            get {
                return GetResourceString("Centimeter");
            }
        }
        
        public static string Centimeters {
            get {
                return GetResourceString("Centimeters");
            }
        }
        
        public static string DecimalDegree {
            get {
                return GetResourceString("DecimalDegree");
            }
        }
        
        public static string DecimalDegrees {
            get {
                return GetResourceString("DecimalDegrees");
            }
        }
        
        public static string Decimeter {
            get {
                return GetResourceString("Decimeter");
            }
        }
        
        public static string Decimeters {
            get {
                return GetResourceString("Decimeters");
            }
        }
        
        public static string Feet {
            get {
                return GetResourceString("Feet");
            }
        }
        
        public static string IntFeet {
            get {
                return GetResourceString("IntFeet");
            }
        }
        
        public static string IntInches {
            get {
                return GetResourceString("IntInches");
            }
        }
        
        public static string IntInch {
            get {
                return GetResourceString("IntInch");
            }
        }
        
        public static string IntYards {
            get {
                return GetResourceString("IntYards");
            }
        }
        
        public static string IntYard {
            get {
                return GetResourceString("IntYard");
            }
        }
        
        public static string IntMiles {
            get {
                return GetResourceString("IntMiles");
            }
        }
        
        public static string IntMile {
            get {
                return GetResourceString("IntMile");
            }
        }
        
        public static string IntNauticalMiles {
            get {
                return GetResourceString("IntNauticalMiles");
            }
        }
        
        public static string IntNauticalMile {
            get {
                return GetResourceString("IntNauticalMile");
            }
        }
        
        public static string Foot {
            get {
                return GetResourceString("Foot");
            }
        }
        
        public static string IntFoot {
            get {
                return GetResourceString("IntFoot");
            }
        }
        
        public static string Inch {
            get {
                return GetResourceString("Inch");
            }
        }
        
        public static string Inches {
            get {
                return GetResourceString("Inches");
            }
        }
        
        public static string IntegersRegEx {
            get {
                return GetResourceString("IntegersRegEx");
            }
        }
        
        public static string Kilometer {
            get {
                return GetResourceString("Kilometer");
            }
        }
        
        public static string Kilometers {
            get {
                return GetResourceString("Kilometers");
            }
        }
        
        public static string Meter {
            get {
                return GetResourceString("Meter");
            }
        }
        
        public static string Meters {
            get {
                return GetResourceString("Meters");
            }
        }
        
        public static string Mile {
            get {
                return GetResourceString("Mile");
            }
        }
        
        public static string Miles {
            get {
                return GetResourceString("Miles");
            }
        }
        
        public static string Millimeter {
            get {
                return GetResourceString("Millimeter");
            }
        }
        
        public static string Millimeters {
            get {
                return GetResourceString("Millimeters");
            }
        }
        
        public static string MixedIntegerRegEx {
            get {
                return GetResourceString("MixedIntegerRegEx");
            }
        }
        
        public static string NauticalMile {
            get {
                return GetResourceString("NauticalMile");
            }
        }
        
        public static string NauticalMiles {
            get {
                return GetResourceString("NauticalMiles");
            }
        }
        
        public static string NonLineNetwork {
            get {
                return GetResourceString("NonLineNetwork");
            }
        }
        
        public static string NotIntegerRegEx {
            get {
                return GetResourceString("NotIntegerRegEx");
            }
        }
        
        public static string NotNullable {
            get {
                return GetResourceString("NotNullable");
            }
        }
        
        public static string Null {
            get {
                return GetResourceString("Null");
            }
        }
        
        public static string Nullable {
            get {
                return GetResourceString("Nullable");
            }
        }
        
        public static string PairOfSpacedStrings {
            get {
                return GetResourceString("PairOfSpacedStrings");
            }
        }
        
        public static string Point {
            get {
                return GetResourceString("Point");
            }
        }
        
        public static string Points {
            get {
                return GetResourceString("Points");
            }
        }
        
        public static string UnknownUnit {
            get {
                return GetResourceString("UnknownUnit");
            }
        }
        
        public static string UnknownUnits {
            get {
                return GetResourceString("UnknownUnits");
            }
        }
        
        public static string Yard {
            get {
                return GetResourceString("Yard");
            }
        }
        
        public static string Yards {
            get {
                return GetResourceString("Yards");
            }
        }
        
        public static string ItemSeparatorComma {
            get {
                return GetResourceString("ItemSeparatorComma");
            }
        }
    }
}
