using System;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A map view shown in a layout's map frame: its drawing alerts reset draw by draw, and its release.</summary>
  public partial class MapViewInternal : IDisposable
  {
    /// <summary>Set when a draw completed: the next draw clears the alerts of the one before.</summary>
    public bool ResetDrawingAlerts { get; set; }

    /// <summary>Clears the view's drawing alerts at the start of a draw when the draw before asked for it.</summary>
    public void CheckDrawingAlertReset()
    {
      if (!ResetDrawingAlerts)
        return;
      ResetDrawingAlerts = false;
      OnClearDrawingAlerts();
    }

    /// <summary>
    /// Lets go of the map events that the view still follows and closes its pop-ups; called once the viewer is shut
    /// down (UninitializeView), when the view is not shown again.
    /// </summary>
    public override void Dispose()
    {
      ConnectToMapEvents(false);
      SelectionSettingsChangedEvents.Unsubscribe(OnSelectionSettingsChanged);
      ArcGIS.Desktop.Framework.Events.ActiveToolChangedEvent.Unsubscribe(OnToolChanged);
      if (_selectionCountResetToken != null)
      {
        MapSelectionChangedEvent.Unsubscribe(_selectionCountResetToken);
        _selectionCountResetToken = null;
      }
      ClosePopups();
    }
  }
}
