/*
 * Declares a COM interface based on IUnknown that loads IMapControlContentInterop content into a
 * viewer chosen by integer id and reports the target project id.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("E2BFE22E-DEE4-4F66-9E1B-FB0D44DA40DB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMapControlViewerService
    {
        void LoadContent(int viewerId, IMapControlContentInterop viewProperties);

        int GetTargetProjectId();
    }
}
