/*
 * Declares metadata queries for a map member: viewability, related items, selected item.
 */
using ArcGIS.Desktop.Core;
using System.Collections;

namespace ArcGIS.Desktop.Internal.Core.Metadata
{
    public interface IArcGISMapMemberMetadata
    {
        bool GetCanViewMetadata();
        System.Collections.IList GetMapMemberAndAncestorsItems();
        ArcGIS.Desktop.Core.Item GetSelectedItem();
    }

}
