namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class InfographicWindowRes {
        private static global::System.Resources.ResourceManager resourceMan;


        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.InfographicWindowRes", typeof(InfographicWindowRes).Assembly);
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
        ///   Looks up a localized string similar to Cannot invoke an infographic..
        /// </summary>
        public static string InvokeError {
            get {
                return GetResourceString("InvokeError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&quot;The Manage Infographic geoprocessing tool returned an error when editing infographics. Error code {0} : {1}&quot;}.
        /// </summary>
        public static string InvokeErrorFmt {
            get {
                return GetResourceString("InvokeErrorFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Infographic Designer.
        /// </summary>
        public static string WindowTitle {
            get {
                return GetResourceString("WindowTitle");
            }
        }
    }
}
