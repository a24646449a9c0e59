/*
 * Provides localized messages, labels and captions whose keys concern angle fields, feature
 * selection and domain checks. Each public property hands a fixed key to GetResourceString. That
 * method resolves the key for the current UI culture through a ResourceManager, which is built on
 * first use and cached in resourceMan. No property passes tokens, so the replacement loop never
 * runs for them. No initialization order applies beyond the automatic creation of the manager.
 */
namespace ArcGIS.Desktop.DefenseMapping.Internal.Resources
{
    // Note: This class is FOR internal use only!
    //
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class PopulateAngleResource
    {

        /// <summary>
        /// The cached manager, null until the ResourceManager getter first runs; every property
        /// depends on it indirectly.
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
                // Only the first access constructs the manager; later accesses reuse the stored
                // instance.
                if ((resourceMan == null))
                {
                    // Binds to the PopulateAngleResource resource set in this assembly; a
                    // mismatched base name makes every lookup throw
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DefenseMapping.Internal.Resources.PopulateAngleResource", typeof(PopulateAngleResource).Assembly);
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
            // Captured on each call, so a change to the thread's UI culture affects the next
            // property read.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            // Resolution falls back through parent cultures to the neutral resources and returns
            // null if the key exists nowhere.
            string resourceString = ResourceManager.GetString(key, culture);
            // Each pass replaces every occurrence of tokens[i] with tokens[i + 1]. For example,
            // "#1 of #2" with "#1","3","#2","7" becomes "3 of 7". Pairs must be complete, because
            // an odd count reads past the array end.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            // The result may still contain placeholders if the caller supplied none, which is the
            // case for all properties below.
            return resourceString;
        }

        /// <summary>
        /// Keys such as BackButtonTooltip and DialogHeading also exist in other resource classes,
        /// but they resolve here against this class's own set.
        /// </summary>
        public static string BackButtonTooltip
        {
            get
            {
                return GetResourceString("BackButtonTooltip");
            }
        }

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

        public static string DialogHeading
        {
            get
            {
                return GetResourceString("DialogHeading");
            }
        }

        public static string ExpanderHeaderParameters
        {
            get
            {
                return GetResourceString("ExpanderHeaderParameters");
            }
        }

        public static string LabelAngleFields
        {
            get
            {
                return GetResourceString("LabelAngleFields");
            }
        }

        public static string LabelPopulateButton
        {
            get
            {
                return GetResourceString("LabelPopulateButton");
            }
        }

        public static string MakeSelection
        {
            get
            {
                return GetResourceString("MakeSelection");
            }
        }

        /// <summary>
        /// The updated and not-updated messages are distinct keys, so the caller chooses which to
        /// fetch; this class does no selection itself.
        /// </summary>
        public static string PopulateAngleAnglesUpdatedMessage
        {
            get
            {
                return GetResourceString("PopulateAngleAnglesUpdatedMessage");
            }
        }

        public static string PopulateAngleCodeValueDomainMessage
        {
            get
            {
                return GetResourceString("PopulateAngleCodeValueDomainMessage");
            }
        }

        public static string PopulateAngleCommandCaption
        {
            get
            {
                return GetResourceString("PopulateAngleCommandCaption");
            }
        }

        public static string PopulateAngleNoAnglesUpdatedMessage
        {
            get
            {
                return GetResourceString("PopulateAngleNoAnglesUpdatedMessage");
            }
        }

        public static string PopulateAngleNoValidAttributesMessage
        {
            get
            {
                return GetResourceString("PopulateAngleNoValidAttributesMessage");
            }
        }
        /// <summary>
        /// Fetched without tokens, so any range values referred to in the message text are not
        /// inserted here.
        /// </summary>
        public static string PopulateAngleRangeDomainOutOfRangeMessage
        {
            get
            {
                return GetResourceString("PopulateAngleRangeDomainOutOfRangeMessage");
            }
        }

        public static string SelectFeatures
        {
            get
            {
                return GetResourceString("SelectFeatures");
            }
        }

        public static string SelectOneFeatureWithAngleField
        {
            get
            {
                return GetResourceString("SelectOneFeatureWithAngleField");
            }
        }

        public static string SketchLineToSetAngle
        {
            get
            {
                return GetResourceString("SketchLineToSetAngle");
            }
        }

        public static string ValidationNoSpaces
        {
            get
            {
                // Like every property, this reads the resource afresh on each access instead of
                // caching the string.
                return GetResourceString("ValidationNoSpaces");
            }
        }
    }
}
