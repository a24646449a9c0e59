/*
 * Contract for a handler that receives edit events with the current selection for each map member,
 * gets selection-change and edit-completed notifications, and answers queries for layer, service
 * layer, route or line ids and layer info.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Listeners
{
    internal interface IEditEventHandler
    {
        void HandleEdit(EditEventArgs args, Dictionary<MapMember, List<long>> selectionSet);

        void SelectionChanged();

        void EditCompleted(EditCompletedEventArgs arg);

        List<int> LayerIds();

        List<int> ServiceLayerIds();

        List<string> RouteOrLineIds();

        List<bool> IsLines();

        LrsLayerInfo LayerInfo();
    }
}
