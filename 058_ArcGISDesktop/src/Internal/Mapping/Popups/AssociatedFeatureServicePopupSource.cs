/*
 * Where an associated feature service popup comes from: an item or a URL.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.Popups;
public enum AssociatedFeatureServicePopupSource
{
    Item,
    URL
}
