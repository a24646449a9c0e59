namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreateAnnotationFeatureClass {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.CreateAnnotationFeatureClass", typeof(CreateAnnotationFeatureClass).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string DefaultClassName {
            get {
                return ResourceManager.GetString("DefaultClassName", resourceCulture);
            }
        }

        internal static string DuplicateNames {
            get {
                return ResourceManager.GetString("DuplicateNames", resourceCulture);
            }
        }

        internal static string FailureMessage {
            get {
                return ResourceManager.GetString("FailureMessage", resourceCulture);
            }
        }

        internal static string InvalidAnnoFeatureClassName {
            get {
                return ResourceManager.GetString("InvalidAnnoFeatureClassName", resourceCulture);
            }
        }

        internal static string LabelEngineMaplex {
            get {
                return ResourceManager.GetString("LabelEngineMaplex", resourceCulture);
            }
        }

        internal static string LabelEngineStandard {
            get {
                return ResourceManager.GetString("LabelEngineStandard", resourceCulture);
            }
        }

        internal static string NoFeatureClassName {
            get {
                return ResourceManager.GetString("NoFeatureClassName", resourceCulture);
            }
        }

        internal static string NoFeatureClassNameMessage {
            get {
                return ResourceManager.GetString("NoFeatureClassNameMessage", resourceCulture);
            }
        }

        internal static string SuccessMessage {
            get {
                return ResourceManager.GetString("SuccessMessage", resourceCulture);
            }
        }

        internal static string UnappliedEditsHeader {
            get {
                return ResourceManager.GetString("UnappliedEditsHeader", resourceCulture);
            }
        }

        internal static string UnappliedEditsMessage {
            get {
                return ResourceManager.GetString("UnappliedEditsMessage", resourceCulture);
            }
        }

        internal static string UnitsCentimeters {
            get {
                return ResourceManager.GetString("UnitsCentimeters", resourceCulture);
            }
        }

        internal static string UnitsDecimalDegrees {
            get {
                return ResourceManager.GetString("UnitsDecimalDegrees", resourceCulture);
            }
        }

        internal static string UnitsDecimeters {
            get {
                return ResourceManager.GetString("UnitsDecimeters", resourceCulture);
            }
        }

        internal static string UnitsFeet {
            get {
                return ResourceManager.GetString("UnitsFeet", resourceCulture);
            }
        }

        internal static string UnitsInches {
            get {
                return ResourceManager.GetString("UnitsInches", resourceCulture);
            }
        }

        internal static string UnitsKilometers {
            get {
                return ResourceManager.GetString("UnitsKilometers", resourceCulture);
            }
        }

        internal static string UnitsMeters {
            get {
                return ResourceManager.GetString("UnitsMeters", resourceCulture);
            }
        }

        internal static string UnitsMiles {
            get {
                return ResourceManager.GetString("UnitsMiles", resourceCulture);
            }
        }

        internal static string UnitsMillimeters {
            get {
                return ResourceManager.GetString("UnitsMillimeters", resourceCulture);
            }
        }

        internal static string UnitsNauticalMiles {
            get {
                return ResourceManager.GetString("UnitsNauticalMiles", resourceCulture);
            }
        }

        internal static string UnitsPoints {
            get {
                return ResourceManager.GetString("UnitsPoints", resourceCulture);
            }
        }

        internal static string UnitsUnknown {
            get {
                return ResourceManager.GetString("UnitsUnknown", resourceCulture);
            }
        }

        internal static string UnitsYards {
            get {
                return ResourceManager.GetString("UnitsYards", resourceCulture);
            }
        }
    }
}
