using System.Reflection;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.LocalResources
{
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class FMVNotificationResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVNotificationResources", typeof(FMVNotificationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }

        public static string CopyCoordinatesNotificationTitle {
            get {
                return GetResourceString("CopyCoordinatesNotificationTitle");
            }
        }

        public static string ExportError_Message_Invalid {
            get {
                return GetResourceString("ExportError_Message_Invalid");
            }
        }

        public static string ExportError_Message_NoAccess {
            get {
                return GetResourceString("ExportError_Message_NoAccess");
            }
        }

        public static string ExportError_Message_NotFound {
            get {
                return GetResourceString("ExportError_Message_NotFound");
            }
        }

        public static string ExportError_Title {
            get {
                return GetResourceString("ExportError_Title");
            }
        }

        public static string ExportingToPowerPoint {
            get {
                return GetResourceString("ExportingToPowerPoint");
            }
        }

        public static string ExportVideoFrameDialogMsg {
            get {
                return GetResourceString("ExportVideoFrameDialogMsg");
            }
        }

        public static string Export_AddingToMosaic {
            get {
                return GetResourceString("Export_AddingToMosaic");
            }
        }

        public static string InvalidAddress {
            get {
                return GetResourceString("InvalidAddress");
            }
        }

        public static string InvalidPathMessage {
            get {
                return GetResourceString("InvalidPathMessage");
            }
        }

        public static string JumpToError {
            get {
                return GetResourceString("JumpToError");
            }
        }

        public static string JumpToNoHit {
            get {
                return GetResourceString("JumpToNoHit");
            }
        }

        public static string JumpToNoHitFrameNumber {
            get {
                return GetResourceString("JumpToNoHitFrameNumber");
            }
        }

        public static string JumpToStillIndexing {
            get {
                return GetResourceString("JumpToStillIndexing");
            }
        }

        public static string LoadingErrorMessageBuffering {
            get {
                return GetResourceString("LoadingErrorMessageBuffering");
            }
        }

        public static string LoadingErrorMessageGeneral {
            get {
                return GetResourceString("LoadingErrorMessageGeneral");
            }
        }

        public static string LoadingErrorMessageMap {
            get {
                return GetResourceString("LoadingErrorMessageMap");
            }
        }

        public static string LoadingErrorMessageTitle {
            get {
                return GetResourceString("LoadingErrorMessageTitle");
            }
        }

        public static string LoadingUdpBuffer {
            get {
                return GetResourceString("LoadingUdpBuffer");
            }
        }

        public static string MapTimeSyncInfoMsg {
            get {
                return GetResourceString("MapTimeSyncInfoMsg");
            }
        }

        public static string MapTimeSyncInfoTitle {
            get {
                return GetResourceString("MapTimeSyncInfoTitle");
            }
        }

        public static string MissingMetadataMessage {
            get {
                return GetResourceString("MissingMetadataMessage");
            }
        }

        public static string MissingMetadataTitle {
            get {
                return GetResourceString("MissingMetadataTitle");
            }
        }

        public static string NoIAELicenseLong {
            get {
                return GetResourceString("NoIAELicenseLong");
            }
        }

        public static string NoIAELicenseShort {
            get {
                return GetResourceString("NoIAELicenseShort");
            }
        }

        public static string NoMetadataMessage {
            get {
                return GetResourceString("NoMetadataMessage");
            }
        }

        public static string NoMetadataTitle {
            get {
                return GetResourceString("NoMetadataTitle");
            }
        }

        public static string ReconnectingStreamCanceled {
            get {
                return GetResourceString("ReconnectingStreamCanceled");
            }
        }

        public static string ReconnectingStreamCaption {
            get {
                return GetResourceString("ReconnectingStreamCaption");
            }
        }

        public static string RecordVideo_Message_Failed {
            get {
                return GetResourceString("RecordVideo_Message_Failed");
            }
        }

        public static string RecordVideo_Title_Complete {
            get {
                return GetResourceString("RecordVideo_Title_Complete");
            }
        }

        public static string RecordVideo_Title_Failed {
            get {
                return GetResourceString("RecordVideo_Title_Failed");
            }
        }

        public static string VideoClipSaved {
            get {
                return GetResourceString("VideoClipSaved");
            }
        }

        public static string VideoFrameChipped {
            get {
                return GetResourceString("VideoFrameChipped");
            }
        }

        public static string VideoFrameChippedTo {
            get {
                return GetResourceString("VideoFrameChippedTo");
            }
        }

        public static string VideoFrameSavedNotificationMessage {
            get {
                return GetResourceString("VideoFrameSavedNotificationMessage");
            }
        }

        public static string VideoFrameSavedNotificationTitle {
            get {
                return GetResourceString("VideoFrameSavedNotificationTitle");
            }
        }

        public static string VideoFrameSaveFailedMessage {
            get {
                return GetResourceString("VideoFrameSaveFailedMessage");
            }
        }

        public static string VideoFrameSaveFailedTitle {
            get {
                return GetResourceString("VideoFrameSaveFailedTitle");
            }
        }

        public static string VideoIndexingComplete {
            get {
                return GetResourceString("VideoIndexingComplete");
            }
        }

        public static string VideoIndexingCompleteDesc {
            get {
                return GetResourceString("VideoIndexingCompleteDesc");
            }
        }

        public static string VideoSearchError_GDBNotFound {
            get {
                return GetResourceString("VideoSearchError_GDBNotFound");
            }
        }
    }
}
