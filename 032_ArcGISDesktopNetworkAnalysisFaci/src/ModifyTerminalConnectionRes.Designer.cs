namespace ArcGIS.Desktop.NetworkAnalysis.Facility {
    using System;
    
    
    internal class ModifyTerminalConnectionRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ModifyTerminalConnectionRes", typeof(ModifyTerminalConnectionRes).Assembly);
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

        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }

        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }

        public static string ChangeSelection {
            get {
                return GetResourceString("ChangeSelection");
            }
        }

        public static string ChangeLineSelection {
            get {
                return GetResourceString("ChangeLineSelection");
            }
        }

        public static string ChangeDeviceSelection {
            get {
                return GetResourceString("ChangeDeviceSelection");
            }
        }

        public static string Configuration {
            get {
                return GetResourceString("Configuration");
            }
        }

        public static string Default {
            get {
                return GetResourceString("Default");
            }
        }

        public static string ModifyFeatureCaption {
            get {
                return GetResourceString("ModifyFeatureCaption");
            }
        }

        public static string SelectDevice {
            get {
                return GetResourceString("SelectDevice");
            }
        }

        public static string SelectLine {
            get {
                return GetResourceString("SelectLine");
            }
        }

        public static string SelectTerminalMessage {
            get {
                return GetResourceString("SelectTerminalMessage");
            }
        }

        public static string SelectionDeviceError {
            get {
                return GetResourceString("SelectionDeviceError");
            }
        }

        public static string SelectionLineError {
            get {
                return GetResourceString("SelectionLineError");
            }
        }

        public static string SetCompletedMessage {
            get {
                return GetResourceString("SetCompletedMessage");
            }
        }

        public static string MapTypeNotSupported {
            get {
                return GetResourceString("MapTypeNotSupported");
            }
        }

        public static string ContextChangeWarning {
            get {
                return GetResourceString("ContextChangeWarning");
            }
        }

        public static string InputWorkspaceError {
            get {
                return GetResourceString("InputWorkspaceError");
            }
        }
    }
}
