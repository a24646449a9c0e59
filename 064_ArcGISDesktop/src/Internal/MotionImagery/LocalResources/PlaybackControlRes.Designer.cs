namespace ArcGIS.Desktop.Internal.MotionImagery.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class PlaybackControlRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.MotionImagery.LocalResources.PlaybackControlRes", typeof(PlaybackControlRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Gets localized strings.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resString = ResourceManager.GetString(key, currentCulture);
            for (int i = 0; i < tokens.Length; i += 2)
                resString = resString.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resString = System.Text.RegularExpressions.Regex.Replace(resString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            return resString;
        }

        public static string BufferedPlayback_Disabling {
            get {
                return GetResourceString("BufferedPlayback_Disabling");
            }
        }
        
        public static string BufferedPlayback_Enabling {
            get {
                return GetResourceString("BufferedPlayback_Enabling");
            }
        }
        
        public static string BufferedPlayback_Error_OpeningFailed {
            get {
                return GetResourceString("BufferedPlayback_Error_OpeningFailed");
            }
        }
        
        public static string BufferedPlayback_Error_PreparationFailed {
            get {
                return GetResourceString("BufferedPlayback_Error_PreparationFailed");
            }
        }
        
        public static string BufferedPlayback_Error_Title {
            get {
                return GetResourceString("BufferedPlayback_Error_Title");
            }
        }
        
        public static string ElapsedTime {
            get {
                return GetResourceString("ElapsedTime");
            }
        }
        
        public static string Indicators_Bookmark_Enable {
            get {
                return GetResourceString("Indicators_Bookmark_Enable");
            }
        }
        
        public static string Indicators_Bookmark_Header {
            get {
                return GetResourceString("Indicators_Bookmark_Header");
            }
        }
        
        public static string Indicators_ExportFrames_Enable {
            get {
                return GetResourceString("Indicators_ExportFrames_Enable");
            }
        }
        
        public static string Indicators_ExportFrames_Header {
            get {
                return GetResourceString("Indicators_ExportFrames_Header");
            }
        }
        
        public static string Indicators_ExportFrame_Enable {
            get {
                return GetResourceString("Indicators_ExportFrame_Enable");
            }
        }
        
        public static string Indicators_ExportFrame_Header {
            get {
                return GetResourceString("Indicators_ExportFrame_Header");
            }
        }
        
        public static string Indicators_ExportSegment_Enable {
            get {
                return GetResourceString("Indicators_ExportSegment_Enable");
            }
        }
        
        public static string Indicators_ExportSegment_Header {
            get {
                return GetResourceString("Indicators_ExportSegment_Header");
            }
        }
        
        public static string Indicators_ExportToPPT_Enable {
            get {
                return GetResourceString("Indicators_ExportToPPT_Enable");
            }
        }
        
        public static string Indicators_ExportToPPT_Header {
            get {
                return GetResourceString("Indicators_ExportToPPT_Header");
            }
        }
        
        public static string Indicators_MetadataToText_Enable {
            get {
                return GetResourceString("Indicators_MetadataToText_Enable");
            }
        }
        
        public static string Indicators_MetadataToText_Header {
            get {
                return GetResourceString("Indicators_MetadataToText_Header");
            }
        }
        
        public static string Indicators_RecordSegments_Enable {
            get {
                return GetResourceString("Indicators_RecordSegments_Enable");
            }
        }
        
        public static string Indicators_RecordSegments_Header {
            get {
                return GetResourceString("Indicators_RecordSegments_Header");
            }
        }
        
        public static string Indicators_RecordVideo_Enable {
            get {
                return GetResourceString("Indicators_RecordVideo_Enable");
            }
        }
        
        public static string Indicators_RecordVideo_Header {
            get {
                return GetResourceString("Indicators_RecordVideo_Header");
            }
        }
        
        public static string JumpTo {
            get {
                return GetResourceString("JumpTo");
            }
        }
        
        public static string JumpTo_Description {
            get {
                return GetResourceString("JumpTo_Description");
            }
        }
        
        public static string JumpTo_Error {
            get {
                return GetResourceString("JumpTo_Error");
            }
        }
        
        public static string JumpTo_Error_DateOutOfRange {
            get {
                return GetResourceString("JumpTo_Error_DateOutOfRange");
            }
        }
        
        public static string JumpTo_Error_DateTimeFormat {
            get {
                return GetResourceString("JumpTo_Error_DateTimeFormat");
            }
        }
        
        public static string JumpTo_Error_FrameOutOfRange {
            get {
                return GetResourceString("JumpTo_Error_FrameOutOfRange");
            }
        }
        
        public static string JumpTo_Error_MissingData {
            get {
                return GetResourceString("JumpTo_Error_MissingData");
            }
        }
        
        public static string KLVTimeStamp {
            get {
                return GetResourceString("KLVTimeStamp");
            }
        }
        
        public static string KLVTimeStamp_Description {
            get {
                return GetResourceString("KLVTimeStamp_Description");
            }
        }
        
        public static string KLVTimeStamp_Disabled {
            get {
                return GetResourceString("KLVTimeStamp_Disabled");
            }
        }
        
        public static string PlaybackRate {
            get {
                return GetResourceString("PlaybackRate");
            }
        }
        
        public static string PlaybackRate_Description {
            get {
                return GetResourceString("PlaybackRate_Description");
            }
        }
        
        public static string PlaybackRate_Disabled_KLVOnly {
            get {
                return GetResourceString("PlaybackRate_Disabled_KLVOnly");
            }
        }
        
        public static string PlaybackRate_Disabled_Range {
            get {
                return GetResourceString("PlaybackRate_Disabled_Range");
            }
        }
        
        public static string PlaybackRate_Disabled_Synced {
            get {
                return GetResourceString("PlaybackRate_Disabled_Synced");
            }
        }
        
        public static string PlaybackRate_Disabled_UnbufferedLiveStream {
            get {
                return GetResourceString("PlaybackRate_Disabled_UnbufferedLiveStream");
            }
        }
        
        public static string Timeline {
            get {
                return GetResourceString("Timeline");
            }
        }

        public static string TransportControl_Disabled_Exporting {
            get {
                return GetResourceString("TransportControl_Disabled_Exporting");
            }
        }
        
        public static string TransportControl_Disabled_Range {
            get {
                return GetResourceString("TransportControl_Disabled_Range");
            }
        }
        
        public static string TransportControl_Disabled_Synced {
            get {
                return GetResourceString("TransportControl_Disabled_Synced");
            }
        }
        
        public static string TransportControl_Disabled_UnbufferedLiveStream {
            get {
                return GetResourceString("TransportControl_Disabled_UnbufferedLiveStream");
            }
        }
        
        public static string TransportControl_FastForward {
            get {
                return GetResourceString("TransportControl_FastForward");
            }
        }
        
        public static string TransportControl_FastReverse {
            get {
                return GetResourceString("TransportControl_FastReverse");
            }
        }
        
        public static string TransportControl_JumpToEnd {
            get {
                return GetResourceString("TransportControl_JumpToEnd");
            }
        }
        
        public static string TransportControl_JumpToLive {
            get {
                return GetResourceString("TransportControl_JumpToLive");
            }
        }
        
        public static string TransportControl_JumpToStart {
            get {
                return GetResourceString("TransportControl_JumpToStart");
            }
        }
        
        public static string TransportControl_Pause {
            get {
                return GetResourceString("TransportControl_Pause");
            }
        }
        
        public static string TransportControl_Play {
            get {
                return GetResourceString("TransportControl_Play");
            }
        }
        
        public static string TransportControl_StepBackward {
            get {
                return GetResourceString("TransportControl_StepBackward");
            }
        }
        
        public static string TransportControl_StepForward {
            get {
                return GetResourceString("TransportControl_StepForward");
            }
        }
    }
}
