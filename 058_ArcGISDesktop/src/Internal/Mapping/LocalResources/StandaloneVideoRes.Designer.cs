namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal class StandaloneVideoRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.StandaloneVideoRes", typeof(StandaloneVideoRes).Assembly);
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


        public static string AudioStreamCount { get { return GetResourceString("AudioStreamCount"); } }



        public static string ClickToToggleDecoding { get { return GetResourceString("ClickToToggleDecoding"); } }



        public static string DataStream { get { return GetResourceString("DataStream"); } }



        public static string DataStreamCount { get { return GetResourceString("DataStreamCount"); } }


        public static string Duration { get { return GetResourceString("Duration"); } }



        public static string FrameHeight { get { return GetResourceString("FrameHeight"); } }



        public static string FrameWidth { get { return GetResourceString("FrameWidth"); } }


        public static string KLVStream { get { return GetResourceString("KLVStream"); } }


        public static string KLVStreamCount { get { return GetResourceString("KLVStreamCount"); } }


        public static string KLVStreamIndex { get { return GetResourceString("KLVStreamIndex"); } }


        public static string PixelFormat { get { return GetResourceString("PixelFormat"); } }

        public static string ProgramID { get { return GetResourceString("ProgramID"); } }

        public static string StreamIndex { get { return GetResourceString("StreamIndex"); } }

        public static string SubtitlesStreamCount { get { return GetResourceString("SubtitlesStreamCount"); } }

        public static string VideoStream { get { return GetResourceString("VideoStream"); } }

        public static string VideoTextTrackStreamCount { get { return GetResourceString("VideoTextTrackStreamCount"); } }
    }
}
