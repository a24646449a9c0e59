/*
 * A handler receives identify results for a map view and returns a bool; addToExistingPopups says
 * whether the results join popups already shown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Events;
using Geom = ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon;

public interface IMapViewIdentifyHandler
{
    bool HandleIdentifyResults(MapViewInternal mapView, IEnumerable<InfoWindowItemViewModel> popupItems, bool addToExistingPopups);
}
