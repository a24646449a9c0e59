using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility {
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    [CompilerGeneratedAttribute()]
    internal class ContextMenuRes {
        
        private static ResourceManager resourceMan;
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    ResourceManager temp = new ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ContextMenuRes", typeof(ContextMenuRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            CultureInfo resourceCulture = Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, resourceCulture);
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                val = val.Replace(tokens[i], tokens[(i + 1)]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
                try {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            return val;
        }

        public static string Flash {
            get {
                return GetResourceString("Flash");
            }
        }
        
        public static string PanTo {
            get {
                return GetResourceString("PanTo");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string Select {
            get {
                return GetResourceString("Select");
            }
        }
        
        public static string Unselect {
            get {
                return GetResourceString("Unselect");
            }
        }
        
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }
        
        public static string PopUp {
            get {
                return GetResourceString("PopUp");
            }
        }
    }
}
