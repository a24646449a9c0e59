/*
 * Declares a one-method COM callback that receives a string message and an int value; its GUID
 * identifies it to native callers.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, Guid("c78c4d24-7ed5-40f5-80e2-a60dd8523954"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGeocodeTableCallback
    {
        void OnUpdateStatus(string message, int value);
    }
}
