/*
 * Declares a COM callback interface based on IUnknown that receives a selection property and its
 * value as an object, which COM interop carries as a VARIANT.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("00CAF5A7-9966-49C1-909C-255CCB040CBE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMapQueryOptionsSync
    {
        void OnSelectionPropertyChanged(ArcGIS.Desktop.Internal.Mapping.SelectionProperty selectionProperty, object value);
    }
}
