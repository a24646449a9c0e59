/*
 * Provides coordinate-transformation view text through static properties, each of which hands its
 * name to a private lookup over a lazily built ResourceManager. The class is declared partial, so
 * further members can live in other declarations of it. The lookup works like the one in TOCRes:
 * it reads the calling thread's UI culture per call, applies token pairs in order and then applies
 * the app-name rename.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class TransformationViewModelRes {
        
        /// <summary>
        /// This class's own manager field, null until the first lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first use without a lock; a race can build two managers, and the last
                // one assigned is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Must match the embedded resource name in this class's assembly; it differs
                    // from the namespace by the missing Internal segment.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TransformationViewModelRes", typeof(TransformationViewModelRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Read on every call, so each property follows the calling thread's current UI
            // culture.
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            
            var str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // Example: tokens {"{0}", "Layer"} turn "From {0}" into "From Layer". No getter in
                // this class passes tokens.
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            
            // Replace "ArcGIS Pro" with the actual application name only when it's different
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    // Runs only when the application name differs, after the token step. On any
                    // exception the token-step text is kept.
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore string replacement errors
                }
            }
            
            return str;
        }
        
        /// <summary>
        /// The key equals the property name, and no tokens are passed, so any placeholders reach
        /// the caller as stored.
        /// </summary>
        public static string AdditionalTransformsDescription {
            get {
                return GetResourceString("AdditionalTransformsDescription");
            }
        }
        
        public static string AdditionalTransformsScreenTipDescription {
            get {
                return GetResourceString("AdditionalTransformsScreenTipDescription");
            }
        }
        
        public static string AdditionalTransformsTitle {
            get {
                return GetResourceString("AdditionalTransformsTitle");
            }
        }
        
        public static string LayerAndMapScreenTipDescription {
            get {
                return GetResourceString("LayerAndMapScreenTipDescription");
            }
        }
        
        public static string LayerAndMapTableDescription {
            get {
                return GetResourceString("LayerAndMapTableDescription");
            }
        }
        
        public static string LayerAndMapTableTitle {
            get {
                return GetResourceString("LayerAndMapTableTitle");
            }
        }
        
        public static string LayerCoordSysColumnName {
            get {
                return GetResourceString("LayerCoordSysColumnName");
            }
        }
        
        public static string MapCoordSysColumnName {
            get {
                return GetResourceString("MapCoordSysColumnName");
            }
        }
        
        public static string NoTransformsRequired {
            get {
                return GetResourceString("NoTransformsRequired");
            }
        }
        
        /// <summary>
        /// Seven TransformationDetails keys, covering ScaleDifference plus rotation and translation
        /// on each of the X, Y and Z axes, are each looked up on their own.
        /// </summary>
        public static string TransformationDetailsScaleDifference {
            get {
                return GetResourceString("TransformationDetailsScaleDifference");
            }
        }
        
        public static string TransformationDetailsXAxisRotation {
            get {
                return GetResourceString("TransformationDetailsXAxisRotation");
            }
        }
        
        public static string TransformationDetailsXAxisTranslation {
            get {
                return GetResourceString("TransformationDetailsXAxisTranslation");
            }
        }
        
        public static string TransformationDetailsYAxisRotation {
            get {
                return GetResourceString("TransformationDetailsYAxisRotation");
            }
        }
        
        public static string TransformationDetailsYAxisTranslation {
            get {
                return GetResourceString("TransformationDetailsYAxisTranslation");
            }
        }
        
        public static string TransformationDetailsZAxisRotation {
            get {
                return GetResourceString("TransformationDetailsZAxisRotation");
            }
        }
        
        public static string TransformationDetailsZAxisTranslation {
            get {
                return GetResourceString("TransformationDetailsZAxisTranslation");
            }
        }
        
        /// <summary>
        /// Last key. A new one needs a getter here and a matching entry in the resources.
        /// </summary>
        public static string TransformPathColumnName {
            get {
                return GetResourceString("TransformPathColumnName");
            }
        }
    }
}
