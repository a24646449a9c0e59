using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Core.UndoRedo;
using ArcGIS.Desktop.Internal.Mapping.UndoRedo;

namespace ArcGIS.Desktop.Internal.Mapping.Popups;
/// <summary>
/// Tells where the associated feature service for a popup comes from, a portal item or a URL.
/// </summary>
public enum AssociatedFeatureServicePopupSource
{
    Item,
    URL
}
