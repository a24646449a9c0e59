namespace ArcGIS.Desktop.NetworkAnalysis.Facility {
    using System;
    
    
    internal class ModifyDeviceTerminalRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ModifyDeviceTerminalRes", typeof(ModifyDeviceTerminalRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            System.Globalization.CultureInfo curUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            string val = ResourceManager.GetString(key, curUICulture);
            for (int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);
            return val;
        }

        public static string MapTypeNotSupported {
            get {
                return GetResourceString("MapTypeNotSupported");
            }
        }

        public static string SelectPath {
            get {
                return GetResourceString("SelectPath");
            }
        }
    }
}
