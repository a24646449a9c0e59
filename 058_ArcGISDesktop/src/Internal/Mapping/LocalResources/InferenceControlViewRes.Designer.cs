namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class InferenceControlViewRes {
        private static global::System.Resources.ResourceManager resourceMan;


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.InferenceControlViewRes", typeof(InferenceControlViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var result = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                result = result.Replace(tokens[i], tokens[i + 1]);
            }
            
            if (Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // ignore failure - better to return the un-modified string than the alternative
                }
            }

            return result;
        }

        /// <summary>
        ///   Looks up a localized string similar to Solve.
        /// </summary>
        public static string InferenceControlName {
            get {
                return GetResourceString("InferenceControlName");
            }
        }
    }
}
