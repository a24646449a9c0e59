/*
 * Declares a COM view of one link chart filter's properties keyed by LinkChartFilterProperty;
 * Count and GetKeyValue read entries by position, and GetValue and ContainsKey by key.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("A373B355-4D54-4993-B42D-61642CCC063A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILinkChartFilterPropertySet
    {
        int Count();

        void GetKeyValue(int p, out LinkChartFilterProperty key, out Object value);

        object GetValue(LinkChartFilterProperty key);

        bool ContainsKey(LinkChartFilterProperty key);

    };
}
