namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal class StereoScopicViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.StereoScopicViewRes", typeof(StereoScopicViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo cul = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, cul);
            for (int index = 0; index < tokens.Length; index += 2)
                resourceString = resourceString.Replace(tokens[index], tokens[index + 1]);
        
            // Change all occurrences of "ArcGIS Pro" to application name, e.g. "CybeRix"
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }                
            return resourceString;
        }


        public static string DownOrLeft { get { return GetResourceString("DownOrLeft"); } }

        public static string DownOrRight { get { return GetResourceString("DownOrRight"); } }

        public static string LeftImage { get { return GetResourceString("LeftImage"); } }

        public static string LeftImageID { get { return GetResourceString("LeftImageID"); } }

        public static string OnlyRasterImagesHonored { get { return GetResourceString("OnlyRasterImagesHonored"); } }

        public static string Orientation { get { return GetResourceString("Orientation"); } }

        public static string OrientationToolTip { get { return GetResourceString("OrientationToolTip"); } }

        public static string RightImage { get { return GetResourceString("RightImage"); } }

        public static string RightImageID { get { return GetResourceString("RightImageID"); } }

        public static string SelectLeftImageStereoScopicMsg { get { return GetResourceString("SelectLeftImageStereoScopicMsg"); } }

        public static string SelectRightImageStereoScopicMsg { get { return GetResourceString("SelectRightImageStereoScopicMsg"); } }

        public static string StereoModelCollection { get { return GetResourceString("StereoModelCollection"); } }

        public static string StereoSourceNotSet { get { return GetResourceString("StereoSourceNotSet"); } }

        public static string UpOrLeft { get { return GetResourceString("UpOrLeft"); } }

        public static string UpOrRight { get { return GetResourceString("UpOrRight"); } }
    }
}
