namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IsosurfaceRes {

        private static global::System.Resources.ResourceManager resourceMan;
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.IsosurfaceRes", typeof(IsosurfaceRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, cultureInfo);

            for (int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore
                    // Just leave the original string as is
                }
            }

            return val;
        }

        public static string Color {
            get {
				return GetResourceString("Color" );
            }
        }
        
        public static string ColorTooltip {
            get {
				return GetResourceString("ColorTooltip" );
            }
        }
        
        public static string DockPaneCaption {
            get {
				return GetResourceString("DockPaneCaption" );
            }
        }
        
        public static string DockPaneCaptionHyphen {
            get {
				return GetResourceString("DockPaneCaptionHyphen" );
            }
        }
        
        public static string LockColorTooltip {
            get {
				return GetResourceString("LockColorTooltip" );
            }
        }
        
        public static string MultipleIsosurfacesSelected {
            get {
				return GetResourceString("MultipleIsosurfacesSelected" );
            }
        }
        
        public static string Name {
            get {
				return GetResourceString("Name" );
            }
        }
        
        public static string NoIsosurfaceSelected {
            get {
				return GetResourceString("NoIsosurfaceSelected" );
            }
        }
        
        public static string Transparency {
            get {
				return GetResourceString("Transparency" );
            }
        }
        
        public static string UnlockColorTooltip {
            get {
				return GetResourceString("UnlockColorTooltip" );
            }
        }
        
        public static string Value {
            get {
				return GetResourceString("Value" );
            }
        }
        
        public static string ValueTooltip {
            get {
				return GetResourceString("ValueTooltip" );
            }
        }
        
        public static string Variable {
            get {
				return GetResourceString("Variable" );
            }
        }
    }
}
