using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    /// <summary>
    /// Native player of a stream that carries KLV metadata (MISB): publishing of the metadata, its
    /// exports, the map graphics of the platform and the frame, and the time sync with the map.
    /// Every bool crosses as a single byte, as on IPlayer.
    /// </summary>
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("5E937525-93FD-4D7D-9DDA-5FD2ED0E2235")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IKLVPlayer
    {
        bool IsKLVPublishingEnabled
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
            [param: MarshalAs(UnmanagedType.I1)]
            set;
        }

        bool IsSyncToMapEnabled
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
            [param: MarshalAs(UnmanagedType.I1)]
            set;
        }

        /// <summary>
        /// How often, in milliseconds, the map time follows the video while syncing.
        /// </summary>
        int TimeSyncUpdateFrequency { get; set; }

        void SetEnabledKLVChannels(int[] channels);

        void UpdateMapProperties(
            UpdateMapPropertiesHint hint,
            [In][MarshalAs(UnmanagedType.I1)] bool isPlatformLabelVisible);

        void UpdateVMTIProperties(
            VMTIVideoDisplayAttribute attribute,
            string style,
            string symbologyMetadataSelector,
            string labelElementMetadataSelectors);

        void EnableDisplayVMTI([In][MarshalAs(UnmanagedType.I1)] bool enable);

        void EnableMetadataToCSV(ExportParams @params, IMotionImageryEventHandler handler);

        /// <summary>Ends the export and returns the path of the file written.</summary>
        string DisableMetadataToCSV();

        void EnableMetadataToFeatures(ExportParams @params, IMotionImageryEventHandler handler);

        /// <summary>Ends the export and returns the path of the feature dataset written.</summary>
        string DisableMetadataToFeatures();

        void EnableVMTIToFeatures(ExportParams @params, IMotionImageryEventHandler handler);

        string DisableVMTIToFeatures();

        /// <summary>
        /// Starts the export that @params names; a second call with only its ExportType ends it.
        /// </summary>
        void Export(ExportParams @params);

        void ZoomTo(MotionImageryEnvelope envelope);

        /// <summary>
        /// The handle of a native envelope geometry, scaled about its center.
        /// </summary>
        nint GetEnvelope(MotionImageryEnvelope envelope, double scaleX, double scaleY);

        void SynchronizeVideos(IKLVPlayer[] secondaries, SyncVideosOn sync);

        void UnsynchronizeVideos();
    }
}
