/*
 * Serves localized UI text for a structure-creation view. Each public static property passes a
 * fixed key to GetResourceString, which reads the string for the current UI culture from a
 * ResourceManager. The ResourceManager property creates that manager on first use and caches it in
 * resourceMan. GetResourceString can also swap token/value pairs into the text, but every property
 * here passes only the key. No setup call is needed, because the first property read creates the
 * manager.
 */
namespace ArcGIS.Desktop.DefenseMapping.Internal.Resources
{
    // Note: This class is FOR internal use only!
    //
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreateStructureViewRes
    {

        /// <summary>
        /// Holds the manager once it is built; it stays null until the first lookup and is never
        /// reset afterwards.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation: the first access builds the manager and later accesses return the
                // cached one, so construction is skipped after the first call.
                if ((resourceMan == null))
                {
                    // The base name must equal the embedded resource name in this class's
                    // assembly; if it differs, lookups throw MissingManifestResourceException
                    // instead of returning text.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DefenseMapping.Internal.Resources.CreateStructureViewRes", typeof(CreateStructureViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Get the localized string for the passed in ID and possibly replace
        /// tokens w/ the passed in strings
        /// </summary>
        /// <param name="key">string id</param>
        /// <param name="tokens">pairs of strings in which the first value is the token and the second value is the value to replace it with. ie. "#1", "Replacement"</param>
        /// <returns>Localized and token replaced value for text display</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call, so changing CurrentUICulture on this thread
            // changes the language of later lookups without rebuilding the manager.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            // ResourceManager falls back from the specific culture to its parent and then to the
            // neutral resources; a key absent from all of them yields null.
            string resourceString = ResourceManager.GetString(key, culture);
            // Tokens are consumed two at a time, token then value, and applied in order. For
            // example, the text "over #1 units" with tokens "#1","50" becomes "over 50 units". An
            // odd number of tokens makes tokens[i + 1] read past the end and throw
            // IndexOutOfRangeException. A null lookup throws here as soon as any token is given.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            // With no tokens the loop body never runs, and the looked-up string, possibly null, is
            // returned unchanged.
            return resourceString;
        }
        
        /// <summary>
        /// Each property repeats the lookup on every read, so no text is cached apart from what
        /// ResourceManager itself keeps. The key must match the resource name exactly, because
        /// lookups are case-sensitive by default.
        /// </summary>
        public static string LineFeatureTemplateLabel
        {
            get
            {
                return GetResourceString("LineFeatureTemplateLabel");
            }
        }
        
        public static string PaneHeader
        {
            get
            {
                return GetResourceString("PaneHeader");
            }
        }
        
        public static string PointFeatureTemplateLabel
        {
            get
            {
                return GetResourceString("PointFeatureTemplateLabel");
            }
        }
        
        public static string StructuresAttributionExpanderHeader
        {
            get
            {
                return GetResourceString("StructuresAttributionExpanderHeader");
            }
        }
        
        public static string StructuresAttributionLabelAngleOfOrientation
        {
            get
            {
                return GetResourceString("StructuresAttributionLabelAngleOfOrientation");
            }
        }
        
        public static string StructuresAttributionLabelArea
        {
            get
            {
                return GetResourceString("StructuresAttributionLabelArea");
            }
        }
        
        public static string StructuresAttributionLabelLength
        {
            get
            {
                return GetResourceString("StructuresAttributionLabelLength");
            }
        }
        
        public static string StructuresAttributionLabelWidth
        {
            get
            {
                return GetResourceString("StructuresAttributionLabelWidth");
            }
        }
        
        /// <summary>
        /// This property and the next are fetched with no tokens, so any placeholder in their
        /// stored text is returned as-is and must be filled in by the caller.
        /// </summary>
        public static string StructuresFeaturesAreaGreaterThan
        {
            get
            {
                return GetResourceString("StructuresFeaturesAreaGreaterThan");
            }
        }
        
        public static string StructuresFeaturesAreaLessThan
        {
            get
            {
                return GetResourceString("StructuresFeaturesAreaLessThan");
            }
        }
        
        public static string StructuresLineFeaturesExpanderHeader
        {
            get
            {
                return GetResourceString("StructuresLineFeaturesExpanderHeader");
            }
        }
        
        public static string StructuresOptionsExpanderHeader
        {
            get
            {
                return GetResourceString("StructuresOptionsExpanderHeader");
            }
        }
        
        public static string StructuresOptionsLabelAlwaysCreate
        {
            get
            {
                return GetResourceString("StructuresOptionsLabelAlwaysCreate");
            }
        }
        
        public static string StructuresOptionsLabelSquare
        {
            get
            {
                return GetResourceString("StructuresOptionsLabelSquare");
            }
        }
        
        public static string StructuresOptionsLabelUnitsOfMeasure
        {
            get
            {
                return GetResourceString("StructuresOptionsLabelUnitsOfMeasure");
            }
        }
        
        public static string StructuresPointFeaturesExpanderHeader
        {
            get
            {
                return GetResourceString("StructuresPointFeaturesExpanderHeader");
            }
        }
        
        public static string StructuresPolygonFeaturesExpanderHeader
        {
            get
            {
                return GetResourceString("StructuresPolygonFeaturesExpanderHeader");
            }
        }
        
        /// <summary>
        /// Validation messages come from this class's own resource set, so a key shared with
        /// another resource class, such as ValidationNoSpaces, can hold different text in each.
        /// </summary>
        public static string ValidationLessThanZero
        {
            get
            {
                return GetResourceString("ValidationLessThanZero");
            }
        }
        
        public static string ValidationMustBeANumber
        {
            get
            {
                return GetResourceString("ValidationMustBeANumber");
            }
        }
        
        public static string ValidationNoSpaces
        {
            get
            {
                return GetResourceString("ValidationNoSpaces");
            }
        }
    }
}
