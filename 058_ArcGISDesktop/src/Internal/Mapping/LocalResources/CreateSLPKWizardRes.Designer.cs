namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CreateSLPKWizardRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.CreateSLPKWizardRes", typeof(CreateSLPKWizardRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    // only replace the whole words
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return resourceString;
        }
        
        public static string BuildingSLPK {
            get {
                return GetResourceString("BuildingSLPK");
            }
        }
        
        public static string Input {
            get {
                return GetResourceString("Input");
            }
        }
        
        public static string IntegratedMeshSLPK {
            get {
                return GetResourceString("IntegratedMeshSLPK");
            }
        }
        
        public static string LayerURI {
            get {
                return GetResourceString("LayerURI");
            }
        }
        
        public static string Object3DSLPK {
            get {
                return GetResourceString("Object3DSLPK");
            }
        }
        
        public static string OutputPackage {
            get {
                return GetResourceString("OutputPackage");
            }
        }
        
        public static string OutputPackageRequirements {
            get {
                return GetResourceString("OutputPackageRequirements");
            }
        }
        
        public static string PointCloudSLPK {
            get {
                return GetResourceString("PointCloudSLPK");
            }
        }
        
        public static string PointSLPK {
            get {
                return GetResourceString("PointSLPK");
            }
        }
    }
}
