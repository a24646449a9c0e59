/*
 * Declares a COM interface over a payload: its format, its XML text, two methods returning an
 * IStream, and an equality test against another payload.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, Guid("11ce8078-ac5a-4ffd-b42f-967697e9c7ac"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICIMPayload
    {
        CIMPayloadFormat GetFormat();

        string GetXMLString();
        
        IStream DetachToStream();

        IStream CreateStreamView();

        bool IsEqual(ICIMPayload other);
    }
}
