/*
 * Declares the COM interface for a video player's frame output, display window, export and
 * recording, sketching, measurement, enhancement and object tracking. Each member, and each half
 * of a property, binds to the next native vtable slot, so reordering breaks every later call.
 * NorthArrowMode is write-only and gets only a setter slot.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("C39FDDBA-BF1E-4721-B6FC-A22904FD60C4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVideoPlayer
    {
        bool IsFramePublishingEnabled
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
            [param: MarshalAs(UnmanagedType.I1)]
            set;
        }

        bool IsKeyFrameOnlyEnabled
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
            [param: MarshalAs(UnmanagedType.I1)]
            set;
        }

        bool IsFrameDroppingEnabled
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
            [param: MarshalAs(UnmanagedType.I1)]
            set;
        }

        bool IsHardwareDecodingEnabled
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get;
            [param: MarshalAs(UnmanagedType.I1)]
            set;
        }

        NorthArrowMode NorthArrowMode { set; }

        /// <summary>
        /// The frame calls differ only in direction: SetFrameInfo sends all three values and reads
        /// them back, SetFrameSize sends the size and receives the format, and SetPixelFormat sends
        /// the format and receives the size.
        /// </summary>
        void GetFrameInfo(out int width, out int height, out PixelFormat format);

        void SetFrameInfo(ref int width, ref int height, ref PixelFormat format);

        void SetFrameSize(ref int width, ref int height, out PixelFormat format);

        void SetPixelFormat(out int width, out int height, ref PixelFormat format);

        void SetReversePlaybackCacheSize(int size);

        /// <summary>
        /// Handles are nint, which is pointer-sized on each platform; optional-parameter defaults
        /// here are inserted at each call site at compile time, so callers must be rebuilt to pick
        /// up a change.
        /// </summary>
        nint GetWindowHandle(
            nint hParent,
            [In][MarshalAs(UnmanagedType.I1)] bool isTestMode = false);

        void InitializeFrameDisplay(int width, int height);

        void UpdateFrameDisplay(int width, int height);

        void CloseFrameDisplay();

        void SetDefaultCursor(nint hCursor);

        /// <summary>
        /// All four values are ref, so the caller's variables go in and may come back changed.
        /// </summary>
        void TransformChipGeometry(
            ref double x,
            ref double y,
            ref double width,
            ref double height);

        /// <summary>
        /// ExportFrame returns its string at once, while EnableExportFrames and DisableExportFrames
        /// form a start and stop pair; each takes ExportParams and an IMotionImageryEventHandler.
        /// </summary>
        string ExportFrame(
            ExportParams @params,
            IMotionImageryEventHandler handler,
            ExportFrameParameters exportFrameParameters = ExportFrameParameters.None);

        void EnableExportFrames(
            ExportParams @params,
            IMotionImageryEventHandler handler);

        string DisableExportFrames();

        void RecordVideo(string outputPath = "", int segmentDuration = 0);

        void ExportSegment(long start, long end, string inputPath, string outputPath);

        void UpdateOverlayGraphics(
            [In][MarshalAs(UnmanagedType.I1)] bool force);

        void EnableDisplayFeatures(
            [In][MarshalAs(UnmanagedType.I1)] bool enabled);

        void EnableDisplayAnnotations(
            [In][MarshalAs(UnmanagedType.I1)] bool enabled);

        void EnableExcludeWindowbox(
            [In][MarshalAs(UnmanagedType.I1)] bool enabled);

        /// <summary>
        /// The sketch and measurement groups match: a start call, a reset with a reinitialize flag,
        /// adding a WKSPoint vertex, and updating the cursor point with a remove flag; the
        /// measurement versions also return a value through an out double.
        /// </summary>
        void StartEditSketch(
            mitaDorType geometryType,
            string symbolXML);

        [return: MarshalAs(UnmanagedType.I1)]
        bool ResetEditSketch(
            [In][MarshalAs(UnmanagedType.I1)] bool reinitialize);

        [return: MarshalAs(UnmanagedType.I1)]
        bool AddEditSketchVertex(WKSPoint point);

        void UpdateEditSketchSymbology(string symbolXML);

        void UpdateEditSketchCursorPoint(
            WKSPoint point,
            [In][MarshalAs(UnmanagedType.I1)] bool remove);

        /// <summary>
        /// The geometry comes back as a bare native handle and the metadata as an
        /// INativePropertySet, both through out parameters.
        /// </summary>
        void GetEditSketchGeometryAndMetadata(
            string layerURI,
            IMotionImageryEventHandler handler,
            out nint hGeometry,
            out INativePropertySet metadata);

        void StartMeasurement(ArcGIS.Desktop.Internal.Mapping.MeasureType measureType);

        [return: MarshalAs(UnmanagedType.I1)]
        bool ResetMeasurement(
            [In][MarshalAs(UnmanagedType.I1)] bool reinitialize);

        void AddMeasurementVertex(
            WKSPoint point,
            out double measurement);

        void UpdateMeasurementCursorPoint(
            WKSPoint point,
            [In][MarshalAs(UnmanagedType.I1)] bool remove,
            out double measurement);

        void UpdateMeasurementLabel(string label);

        void EnableAutoDRA([In][MarshalAs(UnmanagedType.I1)] bool enable);

        /// <summary>
        /// The four floats come in the same order as in IVideoReceiver.EnhancementUpdated.
        /// </summary>
        void SetEnhancement(
            float brightness,
            float contrast,
            float saturation,
            float gamma);

        /// <summary>
        /// The result is marshaled as an IObjectTracker interface pointer, and the receiver
        /// parameter is an ITrackedObjectReceiver.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IObjectTracker EnableObjectTracking(
            ObjectTrackerParams @params,
            ITrackedObjectReceiver receiver);

        void DisableObjectTracking();
    }
}
