/*
 * IUnknown-based COM interface that reads one control point's identity, position, type code,
 * accuracies and image link count from a COM object.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// The Guid must stay fixed, and the vtable follows the method declaration order, so reordering
    /// or inserting methods breaks callers.
    /// </summary>
    [ComImport]
    [Guid("0DDA6834-4027-4435-8DAC-6190171C1737")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IControlPointInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetId();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();
        double GetLat();
        double GetLon();
        double GetElevation();
        int GetControlTypeId();
        double GetXyAccuracy();
        double GetZAccuracy();
        int GetImageLinkCount();
    }
}
