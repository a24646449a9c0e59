/*
 * Declares an internal COM interface with one method, which passes a file name along with begin
 * and end timestamps as 64-bit longs.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("50BCF934-1D80-432A-9E3E-F0631DCB146D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IVideoSearchResultReceiver
    {
        void ReceiveVideoSearchResult(
            string filename,
            long beginTimestamp,
            long endTimestamp);
    }
}
