/*
 * Declares a COM interface based on IUnknown that registers, unregisters and runs a one-off check
 * against an INavigationControlServiceSync callback. Only the listen call also takes a repository
 * id and map path.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("A4348C5F-E6CB-4F45-A026-E339D442929F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INavigationControlService
    {
        void ListenToBingAndGoogle(INavigationControlServiceSync pSync, int repositoryId, string mapPath);

        void StopListeningToBingAndGoogle(INavigationControlServiceSync pSync);

        void CheckForBingAndGoogle(INavigationControlServiceSync pSync);
    }
}
