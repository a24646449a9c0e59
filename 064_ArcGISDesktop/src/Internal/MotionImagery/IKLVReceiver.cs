/*
 * Declares an internal COM interface whose members must keep their order to match the native
 * vtable; SyncIsAutomaticFollowingEnabled sends its flag as a one-byte bool, as IKLVPlayerService
 * does for SuspendAutomaticFollowing.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("F8A01980-84B0-4C1E-AF27-96AAB342A0B9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IKLVReceiver
    {
        void Receive(
            TimeInfo time,
            PrincipalStreamInfo metadata);

        void Publish(
            string json);

        void SyncIsAutomaticFollowingEnabled(
            [In][MarshalAs(UnmanagedType.I1)] bool enabled);

        void WarnBelowTerrain();
    }
}
