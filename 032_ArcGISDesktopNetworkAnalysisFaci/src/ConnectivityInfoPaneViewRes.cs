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
    internal class ConnectivityInfoPaneViewRes {
        
        private static ResourceManager resourceMan;
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    ResourceManager temp = new ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ConnectivityInfoPaneVi" +
                            "ewRes", typeof(ConnectivityInfoPaneViewRes).Assembly);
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

        public static string AdjacentEdges {
            get {
                return GetResourceString("AdjacentEdges");
            }
        }
        
        public static string AdjacentJunctions {
            get {
                return GetResourceString("AdjacentJunctions");
            }
        }
        
        public static string ContainerJunctions {
            get {
                return GetResourceString("ContainerJunctions");
            }
        }
        
        public static string ContainerEdges {
            get {
                return GetResourceString("ContainerEdges");
            }
        }
        
        public static string ContentJunctions {
            get {
                return GetResourceString("ContentJunctions");
            }
        }
        
        public static string ContentEdges {
            get {
                return GetResourceString("ContentEdges");
            }
        }
        
        public static string StructureJunctions {
            get {
                return GetResourceString("StructureJunctions");
            }
        }
        
        public static string StructureLines {
            get {
                return GetResourceString("StructureLines");
            }
        }
        
        public static string AttachedJunctions {
            get {
                return GetResourceString("AttachedJunctions");
            }
        }
        
        public static string AttachedEdges {
            get {
                return GetResourceString("AttachedEdges");
            }
        }
        
        public static string Attribute {
            get {
                return GetResourceString("Attribute");
            }
        }
        
        public static string EdgesRoot {
            get {
                return GetResourceString("EdgesRoot");
            }
        }
        
        public static string From {
            get {
                return GetResourceString("From");
            }
        }
        
        public static string JunctionsRoot {
            get {
                return GetResourceString("JunctionsRoot");
            }
        }
        
        public static string NetworkAttributes {
            get {
                return GetResourceString("NetworkAttributes");
            }
        }
        
        public static string To {
            get {
                return GetResourceString("To");
            }
        }
        
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
    }
}
