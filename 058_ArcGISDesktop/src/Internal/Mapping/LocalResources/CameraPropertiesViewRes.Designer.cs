namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CameraPropertiesViewRes {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.CameraPropertiesViewRes", typeof(CameraPropertiesViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for (int idx = 0; idx < tokens.Length; idx += 2)
            {
                val = val.Replace(tokens[idx], tokens[idx+1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return val;
        }

        public static string CopyTooltip {
            get {
                return GetResourceString("CopyTooltip", new string[] {});
            }
        }

        public static string CopyTooltipHeader {
            get {
                return GetResourceString("CopyTooltipHeader", new string[] {});
            }
        }

        public static string FieldOfView {
            get {
                return GetResourceString("FieldOfView", new string[] {});
            }
        }

        public static string FieldOfViewColon {
            get {
                return GetResourceString("FieldOfViewColon", new string[] {});
            }
        }

        public static string Heading {
            get {
                return GetResourceString("Heading", new string[] {});
            }
        }

        public static string HeadingColon {
            get {
                return GetResourceString("HeadingColon", new string[] {});
            }
        }

        public static string Pitch {
            get {
                return GetResourceString("Pitch", new string[] {});
            }
        }

        public static string PitchColon {
            get {
                return GetResourceString("PitchColon", new string[] {});
            }
        }

        public static string ResetFOVTooltip {
            get {
                return GetResourceString("ResetFOVTooltip", new string[] {});
            }
        }

        public static string ResetFOVTooltipHeader {
            get {
                return GetResourceString("ResetFOVTooltipHeader", new string[] {});
            }
        }

        public static string Roll {
            get {
                return GetResourceString("Roll", new string[] {});
            }
        }

        public static string RollColon {
            get {
                return GetResourceString("RollColon", new string[] {});
            }
        }

        public static string Rotation {
            get {
                return GetResourceString("Rotation", new string[] {});
            }
        }

        public static string RotationColon {
            get {
                return GetResourceString("RotationColon", new string[] {});
            }
        }

        public static string Scale {
            get {
                return GetResourceString("Scale", new string[] {});
            }
        }

        public static string ScaleColon {
            get {
                return GetResourceString("ScaleColon", new string[] {});
            }
        }

        public static string Title {
            get {
                return GetResourceString("Title", new string[] {});
            }
        }

        public static string X {
            get {
                return GetResourceString("X", new string[] {});
            }
        }

        public static string XColon {
            get {
                return GetResourceString("XColon", new string[] {});
            }
        }

        public static string Y {
            get {
                return GetResourceString("Y", new string[] {});
            }
        }

        public static string YColon {
            get {
                return GetResourceString("YColon", new string[] {});
            }
        }

        public static string Z {
            get {
                return GetResourceString("Z", new string[] {});
            }
        }

        public static string ZColon {
            get {
                return GetResourceString("ZColon", new string[] {});
            }
        }

        public static string ZoomToDisabledTooltip {
            get {
                return GetResourceString("ZoomToDisabledTooltip", new string[] {});
            }
        }

        public static string ZoomToTooltip {
            get {
                return GetResourceString("ZoomToTooltip", new string[] {});
            }
        }

        public static string ZoomToTooltipHeader {
            get {
                return GetResourceString("ZoomToTooltipHeader", new string[] {});
            }
        }
    }
}
