/*
 * Declares a COM interface based on IUnknown with a model-loading call and a call that takes a raw
 * pixel buffer with its bits per pixel and size. That call returns a native point handle and
 * output dimensions.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("2F610E94-2478-47BE-9774-508EC798C4E9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInteractiveAnalysisService
    {
        bool LoadObjectDetectionModel();

        void GetDetectedObjectBoundingBox(nint hLocation, nint pBuffer, int bitsPerPixel, int width, int height, out nint phOutPoint, out int outWidth, out int outHeight);
    }
}
