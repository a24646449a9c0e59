/*
 * Exposes metadata display strings, many of them INSPIRE terms, as static read-only properties.
 * Each property gets its text by calling GetResourceString with a key spelled exactly like the
 * property's own name. The getters cache nothing, so every read does a new lookup.
 */
namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class XsltResources {
        
        /// <summary>
        /// Each getter from here on passes a literal key to GetResourceString, so renaming a
        /// property leaves its key unchanged, and changing the key string breaks the link to its
        /// resource entry.
        /// </summary>
        public static string idTemporalRefSys {
            get {
                return GetResourceString("idTemporalRefSys");
            }
        }
        
        public static string idTentative {
            get {
                return GetResourceString("idTentative");
            }
        }
        
        public static string idUnrestricted {
            get {
                return GetResourceString("idUnrestricted");
            }
        }
        
        public static string idValid {
            get {
                return GetResourceString("idValid");
            }
        }
        
        public static string idVertical {
            get {
                return GetResourceString("idVertical");
            }
        }
        
        public static string idWithdrawn {
            get {
                return GetResourceString("idWithdrawn");
            }
        }
        
        /// <summary>
        /// These keys have no prefix, unlike the "id" and "INSPIRE_" keys around them; each literal
        /// must still match the resource name exactly, case included.
        /// </summary>
        public static string levelOfDetail {
            get {
                return GetResourceString("levelOfDetail");
            }
        }
        
        public static string peXmlNotDecoded {
            get {
                return GetResourceString("peXmlNotDecoded");
            }
        }
        
        public static string verticalDist {
            get {
                return GetResourceString("verticalDist");
            }
        }
        
        /// <summary>
        /// The INSPIRE_CAAU key and the two keys after it share one prefix; a caller picks among
        /// them by property, so no parsing of the key is involved.
        /// </summary>
        public static string INSPIRE_CAAU {
            get {
                return GetResourceString("INSPIRE_CAAU");
            }
        }
        
        public static string INSPIRE_CAAU_conditionsUnknown {
            get {
                return GetResourceString("INSPIRE_CAAU_conditionsUnknown");
            }
        }
        
        public static string INSPIRE_CAAU_noLimits {
            get {
                return GetResourceString("INSPIRE_CAAU_noLimits");
            }
        }
        
        /// <summary>
        /// INSPIRE_LOPA is the base entry of a group of ten keys: itself, noLimits, and sections A
        /// to H.
        /// </summary>
        public static string INSPIRE_LOPA {
            get {
                return GetResourceString("INSPIRE_LOPA");
            }
        }
        
        public static string INSPIRE_LOPA_noLimits {
            get {
                return GetResourceString("INSPIRE_LOPA_noLimits");
            }
        }
        
        /// <summary>
        /// Sections A to H are eight separate properties, each with its own key; there is no
        /// indexed access by letter, so a new section needs a new property.
        /// </summary>
        public static string INSPIRE_LOPA_sectionA {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionA");
            }
        }
        
        public static string INSPIRE_LOPA_sectionB {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionB");
            }
        }
        
        public static string INSPIRE_LOPA_sectionC {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionC");
            }
        }
        
        public static string INSPIRE_LOPA_sectionD {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionD");
            }
        }
        
        public static string INSPIRE_LOPA_sectionE {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionE");
            }
        }
        
        public static string INSPIRE_LOPA_sectionF {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionF");
            }
        }
        
        public static string INSPIRE_LOPA_sectionG {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionG");
            }
        }
        
        public static string INSPIRE_LOPA_sectionH {
            get {
                return GetResourceString("INSPIRE_LOPA_sectionH");
            }
        }
    }
}
