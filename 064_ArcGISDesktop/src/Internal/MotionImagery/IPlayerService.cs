/*
 * Declares the COM service that hands out player IDs and IPlayer objects; members bind to vtable
 * slots in the order written.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("B2173477-6E5A-4E98-9BC6-137CECA474D1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPlayerService
    {
        int NextUniquePlayerID
        {
            [return: MarshalAs(UnmanagedType.I4)]
            get;
        }

        /// <summary>
        /// The int parameter has the same type as NextUniquePlayerID and IPlayer.ID, and the result
        /// is marshaled as a COM interface pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IPlayer CreatePlayer(int playerID);

        void ShutdownPlayer(IPlayer pPlayer);

        [return: MarshalAs(UnmanagedType.I1)]
        bool Ping(string source, out int error);

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetScheme(string source, out string scheme);

        [return: MarshalAs(UnmanagedType.I1)]
        bool GetSourceAndScheme(int repositoryID, string videoURI, out string source, out string scheme);
    }
}
