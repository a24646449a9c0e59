/*
 * Declares a COM view of a link chart filter group's properties keyed by
 * LinkChartFilterGroupProperty, read by position through Count and GetKeyValue or by key through
 * GetValue and ContainsKey, plus the group's nested filter property sets, which GetFilters and
 * SetFilters exchange as a whole array.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("39413DDA-C4A0-4291-8E0E-40017F8B4C84")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILinkChartFilterGroupPropertySet
    {
        int Count();

        void GetKeyValue(int p, out LinkChartFilterGroupProperty key, out Object value);

        object GetValue(LinkChartFilterGroupProperty key);

        bool ContainsKey(LinkChartFilterGroupProperty key);

        ILinkChartFilterPropertySet[] GetFilters();

        void SetFilters(ILinkChartFilterPropertySet[] filters);

    };
}
