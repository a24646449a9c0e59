/*
 * Declares a COM view of one link chart relationship's properties keyed by
 * LinkChartRelationshipProperty; entries are read by position through Count and GetKeyValue, or by
 * key through GetValue and ContainsKey.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("8DF13FE2-0DCC-4F28-ABDE-A05EBFB18368")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILinkChartRelationshipPropertySet
    {
        int Count();

        void GetKeyValue(int p, out LinkChartRelationshipProperty key, out Object value);

        object GetValue(LinkChartRelationshipProperty key);

        bool ContainsKey(LinkChartRelationshipProperty key);

    };
}
