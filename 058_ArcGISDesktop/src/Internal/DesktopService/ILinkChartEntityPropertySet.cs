/*
 * Declares a COM view of one link chart entity's properties keyed by LinkChartEntityProperty:
 * Count and GetKeyValue read it by position, while GetValue and ContainsKey look up a single key.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("086A5C1F-8077-491A-A19F-41377ABC6F1A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILinkChartEntityPropertySet
    {
        int Count();

        void GetKeyValue(int p, out LinkChartEntityProperty key, out Object value);

        object GetValue(LinkChartEntityProperty key);

        bool ContainsKey(LinkChartEntityProperty key);

    };
}
