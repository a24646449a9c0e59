namespace ArcGIS.Desktop.Internal.Maritime.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class S100CompilationScaleBandRes {
        
        /// <summary>
        /// Cached manager for the compilation scale band strings, created on first access.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name must match this class's embedded resource name.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Maritime.Resources.S100CompilationScaleBandRes", typeof(S100CompilationScaleBandRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The tokens are (old, new) pairs applied in sequence. The properties here pass none, so
        /// the text is returned as stored for the current UI culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);
            return str;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compilation scale :.
        /// </summary>
        public static string CompilationScaleLabel {
            get {
                return GetResourceString("CompilationScaleLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum compilation scale :.
        /// </summary>
        public static string MinimumCompilationScaleLabel {
            get {
                return GetResourceString("MinimumCompilationScaleLabel");
            }
        }
    }
}
