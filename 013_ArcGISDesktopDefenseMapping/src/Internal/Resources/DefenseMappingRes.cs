namespace ArcGIS.Desktop.DefenseMapping.Internal.Resources
{
    // Note: This class is FOR internal use only!
    //
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DefenseMappingRes
    {

        /// <summary>
        /// Shared by all properties of this class and set once on first access.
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
                // Lazy creation without a lock: two threads may each build a manager on first use,
                // and the last assignment wins. Both read the same resources, so the only cost is
                // a duplicate instance.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded .resources manifest name exactly
                    // (namespace plus class name); a mismatch makes every lookup throw
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DefenseMapping.Internal.Resources.DefenseMappingRes", typeof(DefenseMappingRes).Assembly);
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
            // The culture is read on every call, not cached, so a change to the thread's UI
            // culture takes effect on the next property read.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            // GetString returns null when the key is absent from every culture in the fallback
            // chain; with tokens present, the Replace below then throws NullReferenceException.
            string resourceString = ResourceManager.GetString(key, culture);
            // Tokens are consumed in pairs. An odd count throws IndexOutOfRangeException on the
            // last token. Pairs apply in order, so a replacement value containing a later token is
            // itself replaced.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }

        /// <summary>
        /// Each property reads the resource anew on every access, so bound text follows the current
        /// UI culture.
        /// </summary>
        public static string ChangeSelection
        {
            get
            {
                return GetResourceString("ChangeSelection");
            }
        }

        /// <summary>
        /// The key string must exactly match a .resx entry; a typo compiles fine and returns null
        /// at run time.
        /// </summary>
        public static string DifferencePolygonEditOperation
        {
            get
            {
                return GetResourceString("DifferencePolygonEditOperation");
            }
        }

        public static string LicenseRequired
        {
            get
            {
                return GetResourceString("LicenseRequired");
            }
        }

        public static string OperationFailed
        {
            get
            {
                return GetResourceString("OperationFailed");
            }
        }

        public static string SelectFeatures
        {
            get
            {
                return GetResourceString("SelectFeatures");
            }
        }
    }
}
