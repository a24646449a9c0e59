/*
 * Supplies localized strings for one tool's UI, such as selection prompts, warnings, field labels,
 * button text and a tooltip. Every public property forwards a fixed key to GetResourceString. That
 * method looks the key up for the thread's current UI culture through a ResourceManager, which is
 * created lazily and cached in resourceMan. Token replacement is available in GetResourceString,
 * but no property shown uses it. Lookups are independent of each other and need no setup call.
 */
namespace ArcGIS.Desktop.DefenseMapping.Internal.Resources
{
    // Note: This class is FOR internal use only!
    //
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class GeoNameToFeatureRes
    {

        /// <summary>
        /// Shared by every property in this class; it stays null until the first lookup.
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
                // Checked on each access, and only the first access pays the cost of constructing
                // the manager.
                if ((resourceMan == null))
                {
                    // Points at the GeoNameToFeatureRes resource set in this assembly, so its keys
                    // are resolved separately from the other resource classes, even where key
                    // names repeat.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DefenseMapping.Internal.Resources.GeoNameToFeatureRes", typeof(GeoNameToFeatureRes).Assembly);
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
            // Read per call rather than stored, so each lookup follows the thread's UI language at
            // the moment of the read.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            // A missing key comes back as null rather than as the key text, and the caller
            // receives that null.
            string resourceString = ResourceManager.GetString(key, culture);
            // Replacements run left to right on the growing result, so a value that contains a
            // later token is replaced again. For example, tokens "#1","#2","#2","x" turn "#1" into
            // "#2" and then into "x". Order also matters for overlapping tokens: replacing "#1"
            // before "#10" rewrites the start of "#10".
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            // Returns the string after all pairs are applied; with an empty tokens array, as every
            // property here passes, this is the raw lookup.
            return resourceString;
        }
        
        /// <summary>
        /// The same key name appears in other resource classes, but it is read from this class's
        /// set, so its text can differ per tool.
        /// </summary>
        public static string ChangeSelection
        {
            get
            {
                return GetResourceString("ChangeSelection");
            }
        }
        
        public static string CompletedMessage
        {
            get
            {
                return GetResourceString("CompletedMessage");
            }
        }
        
        public static string DefaultErrorMessage
        {
            get
            {
                return GetResourceString("DefaultErrorMessage");
            }
        }
        
        public static string LabelNamedFeatureIDFields
        {
            get
            {
                return GetResourceString("LabelNamedFeatureIDFields");
            }
        }

        public static string LabelNameFields
        {
            get
            {
                return GetResourceString("LabelNameFields");
            }
        }

        public static string MakeSourceAndTargetSelection
        {
            get
            {
                return GetResourceString("MakeSourceAndTargetSelection");
            }
        }
        
        public static string MakeSourceSelection
        {
            get
            {
                return GetResourceString("MakeSourceSelection");
            }
        }
        
        public static string MakeTargetSelection
        {
            get
            {
                return GetResourceString("MakeTargetSelection");
            }
        }
        
        public static string ParametersExpanderHeader
        {
            get
            {
                return GetResourceString("ParametersExpanderHeader");
            }
        }
        
        public static string PlaceHolder
        {
            get
            {
                return GetResourceString("PlaceHolder");
            }
        }
        
        public static string SelectFeatures
        {
            get
            {
                return GetResourceString("SelectFeatures");
            }
        }
        
        public static string SelectionComplete
        {
            get
            {
                return GetResourceString("SelectionComplete");
            }
        }
        
        /// <summary>
        /// The UFI2NFI keys are looked up exactly as spelled; renaming one here without renaming
        /// the resource entry makes the property return null.
        /// </summary>
        public static string UFI2NFICaption
        {
            get
            {
                return GetResourceString("UFI2NFICaption");
            }
        }
        
        public static string UFI2NFIString1
        {
            get
            {
                return GetResourceString("UFI2NFIString1");
            }
        }
        
        public static string UFI2NFIString2
        {
            get
            {
                return GetResourceString("UFI2NFIString2");
            }
        }
        
        public static string UFI2NFIString4
        {
            get
            {
                return GetResourceString("UFI2NFIString4");
            }
        }
        
        public static string UFI2NFIString5
        {
            get
            {
                return GetResourceString("UFI2NFIString5");
            }
        }
        
        /// <summary>
        /// The source and target warnings are separate keys, so each message can be worded and
        /// translated independently.
        /// </summary>
        public static string WarningSourceContainsNoValidFields
        {
            get
            {
                return GetResourceString("WarningSourceContainsNoValidFields");
            }
        }
        
        public static string WarningTargetContainsNoValidFields
        {
            get
            {
                return GetResourceString("WarningTargetContainsNoValidFields");
            }
        }

        public static string ValidationNoSpaces
        {
            get
            {
                return GetResourceString("ValidationNoSpaces");
            }
        }

        public static string LabelApplyButton
        {
            get
            {
                return GetResourceString("LabelApplyButton");
            }
        }

        public static string BackButtonTooltip
        {
            get
            {
                return GetResourceString("BackButtonTooltip");
            }
        }
        public static string DialogHeading
        {
            get
            {
                return GetResourceString("DialogHeading");
            }
        }
        /// <summary>
        /// Like every property here, this one passes no tokens, so any placeholder in its text is
        /// returned unreplaced for the caller to fill.
        /// </summary>
        public static string WarningMultipleSourceFeaturesSelected
        {
            get
            {
                return GetResourceString("WarningMultipleSourceFeaturesSelected");
            }
        }
    }
}
