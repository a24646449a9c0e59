/*
 * Declares a COM callback interface based on IUnknown whose single method hands one boolean result
 * back to the object passed into INavigationControlService.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("210C37E9-7AD2-44FE-9CA2-FAAA23783283")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INavigationControlServiceSync
    {
        void OnBingAndGoogleCheck(bool hasBingOrGoogle);
    }
}
