/*
 * Supplies localized strings for the playback control. Each public static property passes a fixed
 * key to GetResourceString. That method reads the text through a lazily built ResourceManager for
 * the current UI culture and applies any token pairs. When the host runs under a name other than
 * ArcGIS Pro, it also rewrites that phrase to the host's name. The ResourceManager is the only
 * state kept between calls, so every property read does a fresh lookup.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.LocalResources {
    /// <summary>
    /// All members are static, and every getter passes its key alone, so the token loop in
    /// GetResourceString never runs for these properties.
    /// </summary>
    internal class FMVPlaybackControlResources {
        /// <summary>
        /// Null until the first lookup, then holds the instance used for every later lookup in this
        /// class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock, so threads making the first call together may each build an
                // instance; the field keeps whichever was assigned last.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources in this type's assembly;
                    // culture-specific text comes from satellite assemblies, falling back to the
                    // neutral resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVPlaybackControlResources", typeof(FMVPlaybackControlResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {

            // The culture is read on every call, so changing the thread's UI culture affects the
            // next property read without resetting anything.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // A key found in no culture of the fallback chain makes GetString return null; with no
            // tokens, null reaches the caller either way, because the Regex.Replace below throws
            // on null and that exception is discarded.
            string value = ResourceManager.GetString(key, culture);

            // Tokens are find/replace pairs applied in order, so later pairs see earlier output:
            // pairs ("a","b") then ("b","c") turn "a" into "c". An odd count makes tokens[i + 1]
            // throw IndexOutOfRangeException.
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }

            // The != comparison is ordinal and case-sensitive, so only the exact name ArcGIS Pro
            // skips the rewrite.
            if (FrameworkApplication.AppName != "ArcGIS Pro") {
                // Any exception from the rewrite is discarded, leaving value as it was after the
                // token step.
                try {
                    // The \b anchors match the phrase only as whole words: under host name X,
                    // "Open in ArcGIS Pro." becomes "Open in X.", while "ArcGIS Professional" is
                    // kept because a word character follows Pro.
                    value = Regex.Replace(value, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }

            return value;
        }

        /// <summary>
        /// Like every getter below, this repeats the lookup on each read, so the result reflects
        /// the UI culture current at that moment.
        /// </summary>
        public static string AdjustPlayRate {
            get {
                return GetResourceString("AdjustPlayRate");
            }
        }

        public static string ElapsedTime {
            get {
                return GetResourceString("ElapsedTime");
            }
        }

        public static string Indicators_Bookmark {
            get {
                return GetResourceString("Indicators_Bookmark");
            }
        }

        public static string Indicators_Bookmark_Enable {
            get {
                return GetResourceString("Indicators_Bookmark_Enable");
            }
        }

        public static string Indicators_ExportFrame {
            get {
                return GetResourceString("Indicators_ExportFrame");
            }
        }

        public static string Indicators_ExportFrames {
            get {
                return GetResourceString("Indicators_ExportFrames");
            }
        }

        public static string Indicators_ExportFrames_Enable {
            get {
                return GetResourceString("Indicators_ExportFrames_Enable");
            }
        }

        public static string Indicators_ExportFrame_Enable {
            get {
                return GetResourceString("Indicators_ExportFrame_Enable");
            }
        }

        public static string Indicators_ExportSegment {
            get {
                return GetResourceString("Indicators_ExportSegment");
            }
        }

        public static string Indicators_ExportSegment_Enable {
            get {
                return GetResourceString("Indicators_ExportSegment_Enable");
            }
        }

        public static string Indicators_ExportToPPT {
            get {
                return GetResourceString("Indicators_ExportToPPT");
            }
        }

        public static string Indicators_ExportToPPT_Enable {
            get {
                return GetResourceString("Indicators_ExportToPPT_Enable");
            }
        }

        public static string Indicators_MetadataToCSV {
            get {
                return GetResourceString("Indicators_MetadataToCSV");
            }
        }

        public static string Indicators_MetadataToCSV_Enable {
            get {
                return GetResourceString("Indicators_MetadataToCSV_Enable");
            }
        }

        public static string Indicators_RecordSegments {
            get {
                return GetResourceString("Indicators_RecordSegments");
            }
        }

        public static string Indicators_RecordSegments_Enable {
            get {
                return GetResourceString("Indicators_RecordSegments_Enable");
            }
        }

        public static string Indicators_RecordVideo {
            get {
                return GetResourceString("Indicators_RecordVideo");
            }
        }

        public static string Indicators_RecordVideo_Enable {
            get {
                return GetResourceString("Indicators_RecordVideo_Enable");
            }
        }

        public static string LocationDisplay {
            get {
                return GetResourceString("LocationDisplay");
            }
        }

        public static string LocationDisplay_Camera {
            get {
                return GetResourceString("LocationDisplay_Camera");
            }
        }

        public static string LocationDisplay_FrameCenter {
            get {
                return GetResourceString("LocationDisplay_FrameCenter");
            }
        }

        public static string MetadataTimestamp {
            get {
                return GetResourceString("MetadataTimestamp");
            }
        }

        /// <summary>
        /// No tokens are passed, so any placeholder in the stored message comes back exactly as
        /// stored, apart from the app-name rewrite.
        /// </summary>
        public static string MetadataTimestamp_Error_Format {
            get {
                return GetResourceString("MetadataTimestamp_Error_Format");
            }
        }

        public static string MetadataTimestamp_Error_OutOfBounds {
            get {
                return GetResourceString("MetadataTimestamp_Error_OutOfBounds");
            }
        }

        public static string MetadataTimestamp_JumpTo {
            get {
                return GetResourceString("MetadataTimestamp_JumpTo");
            }
        }

        public static string MetadataTimestamp_Unavailable {
            get {
                return GetResourceString("MetadataTimestamp_Unavailable");
            }
        }

        public static string NoBuffer {
            get {
                return GetResourceString("NoBuffer");
            }
        }

        public static string PlaybackRate {
            get {
                return GetResourceString("PlaybackRate");
            }
        }

        public static string PlaybackRate_Disabled_LiveStream {
            get {
                return GetResourceString("PlaybackRate_Disabled_LiveStream");
            }
        }

        public static string PlaybackRate_Disabled_NotPlaying {
            get {
                return GetResourceString("PlaybackRate_Disabled_NotPlaying");
            }
        }

        public static string TransportControls_Disabled_LiveStream {
            get {
                return GetResourceString("TransportControls_Disabled_LiveStream");
            }
        }

        public static string TransportControls_FastForward {
            get {
                return GetResourceString("TransportControls_FastForward");
            }
        }

        public static string TransportControls_FastReverse {
            get {
                return GetResourceString("TransportControls_FastReverse");
            }
        }

        public static string TransportControls_JumpToEnd {
            get {
                return GetResourceString("TransportControls_JumpToEnd");
            }
        }

        public static string TransportControls_JumpToStart {
            get {
                return GetResourceString("TransportControls_JumpToStart");
            }
        }

        public static string TransportControls_Pause {
            get {
                return GetResourceString("TransportControls_Pause");
            }
        }

        public static string TransportControls_Play {
            get {
                return GetResourceString("TransportControls_Play");
            }
        }

        public static string TransportControls_StepBackward {
            get {
                return GetResourceString("TransportControls_StepBackward");
            }
        }

        /// <summary>
        /// Keys are literal strings, so renaming a property keeps its key unless the string changes
        /// too, and a key absent from the resources yields null.
        /// </summary>
        public static string TransportControls_StepForward {
            get {
                return GetResourceString("TransportControls_StepForward");
            }
        }
    }
}
