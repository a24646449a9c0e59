namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal class StreamLayerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.StreamLayerRes", typeof(StreamLayerRes).Assembly);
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


        public static string SL_DiscardObservations { get { return GetResourceString("SL_DiscardObservations"); } }



        public static string SL_Duration { get { return GetResourceString("SL_Duration"); } }


        public static string SL_DurationPerTrack { get { return GetResourceString("SL_DurationPerTrack"); } }


        public static string SL_DurationPerTrackToolTip { get { return GetResourceString("SL_DurationPerTrackToolTip"); } }


        public static string SL_DurationToolTip { get { return GetResourceString("SL_DurationToolTip"); } }



        public static string SL_MaxCount { get { return GetResourceString("SL_MaxCount"); } }



        public static string SL_MaxObservations { get { return GetResourceString("SL_MaxObservations"); } }


        public static string SL_MaxObservationsPerTrack { get { return GetResourceString("SL_MaxObservationsPerTrack"); } }


        public static string SL_MaxObservationsPerTrackToolTip { get { return GetResourceString("SL_MaxObservationsPerTrackToolTip"); } }


        public static string SL_MaxObservationsToolTip { get { return GetResourceString("SL_MaxObservationsToolTip"); } }


        public static string SL_NoLimit { get { return GetResourceString("SL_NoLimit"); } }


        public static string SL_ObservationsExpiry { get { return GetResourceString("SL_ObservationsExpiry"); } }


        public static string SL_StartStream { get { return GetResourceString("SL_StartStream"); } }


        public static string SL_StopStream { get { return GetResourceString("SL_StopStream"); } }
    }
}
