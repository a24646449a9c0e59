/*
 * Declares an internal COM interface whose slot order must stay fixed; Receive takes the
 * StreamState and PlaybackState types that IPlayer exposes as properties.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("83DED2B0-5079-4A9C-AE97-25C2A88927CF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IStateReceiver
    {
        void Receive(
            StreamState sState,
            PlaybackState pState);

        void DisplayError(
            DecoderErrorCode code,
            int index,
            long pts);
    }
}
