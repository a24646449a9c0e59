/*
 * Declares a COM view of a link chart's top-level properties, keyed by LinkChartProperty, that
 * also holds its child sets of entities, relationships and filter groups, each read and replaced
 * as a whole array. Filter groups in turn carry their filters, so the sets form a three-level
 * tree.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("0CAA8F7E-70FF-4373-AFCE-1A37B2E4C7AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILinkChartPropertySet
    {
        int Count();

        void GetKeyValue(int p, out LinkChartProperty key, out Object value);

        object GetValue(LinkChartProperty key);
        
        bool ContainsKey(LinkChartProperty key);

        ILinkChartEntityPropertySet[] GetEntities();

        void SetEntities(ILinkChartEntityPropertySet[] entities);

        ILinkChartRelationshipPropertySet[] GetRelationships();

        void SetRelationships(ILinkChartRelationshipPropertySet[] relationships);

        ILinkChartFilterGroupPropertySet[] GetFilterGroups();

        void SetFilterGroups(ILinkChartFilterGroupPropertySet[] filterGroups);

    };
}
