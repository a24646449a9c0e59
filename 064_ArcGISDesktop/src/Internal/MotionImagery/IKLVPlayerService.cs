/*
 * Declares a COM interface that the runtime binds to native vtable slots in declaration order
 * under the Guid below. ZoomTo and the start and stop methods take the same repository ID, map URI
 * and player ID array, while SuspendAutomaticFollowing takes only the map URI and a flag.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("3B220AC6-5DB6-46E4-B2F6-AE8C5396A2C7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IKLVPlayerService
    {
        void SetMetadataProperties(int timeout);

        /// <summary>
        /// The I1 marshaling sends the bool result as a single byte rather than the VARIANT_BOOL
        /// that COM interfaces use by default.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool TryGetUnitType(
            string name,
            out UnitType unit);

        void ZoomTo(
            int repositoryID,
            string mapURI,
            int[] playerIDs,
            MotionImageryEnvelope envelope);

        void StartAutomaticFollowing(
            int repositoryID,
            string mapURI,
            int[] playerIDs);

        void StopAutomaticFollowing(
            int repositoryID,
            string mapURI,
            int[] playerIDs);

        void SuspendAutomaticFollowing(
            string mapURI,
            [In][MarshalAs(UnmanagedType.I1)] bool suspend);
    }
}
