/*
 * Declares a COM interface based on IUnknown and matched by the IID in its Guid attribute. It
 * drives a viewer chosen by an integer id: viewing mode, axis and frame display, zoom, shape and
 * icon capture. Members take vtable slots in declaration order, so reordering or inserting one
 * breaks every call.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("1329846E-04B2-4F9E-9FCE-62D9EEBF3C10")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICIMViewerService
    {
        /// <summary>
        /// The enum crosses as a 4-byte integer, so both sides must agree on its numeric values.
        /// </summary>
        void SetViewingMode(int viewerId, [In] [MarshalAs(UnmanagedType.I4)] ArcGIS.Core.CIM.MapViewingMode mode);

        [return: MarshalAs(UnmanagedType.I4)]
        ArcGIS.Core.CIM.MapViewingMode GetViewingMode(int viewerId);

        /// <summary>
        /// The flag crosses as a 16-bit VARIANT_BOOL, where true is -1.
        /// </summary>
        void ShowAxis(int viewerId, [In] [MarshalAs(UnmanagedType.VariantBool)] bool showAxis);

        void SetZoom(int viewerId, double zoomValue);

        double GetZoom(int viewerId);

        void SetShape(int viewerId, string shapeXML);

        void CaptureModelViewerIcon(int viewerID, int width, int height, out int iconHandle, out nint picturePtr, out ArcGIS.Desktop.Internal.Mapping.CameraInfo camera);

        void ShowFrame(int viewerId, [In] [MarshalAs(UnmanagedType.VariantBool)] bool showFrame);
    }
}
