using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Georeference.Events;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference.Tools
{
  /// <summary>
  /// Base for georeferencing tools. Activation installs viewer feedback and subscribes to session
  /// events, and deactivation undoes both.
  /// </summary>
  internal abstract class ToolBase : ViewerPaneToolBase
  {
    private static readonly Uri _crosshairCursorURI = new Uri(@"/ArcGIS.Desktop.Resources;component/Images/Crosshair.cur", UriKind.Relative);
    private List<Tuple<GeoreferencingSessionEvents, ArcGIS.Core.Events.SubscriptionToken>> _subscribedEvents;
    #region Methods

    /// <summary>
    /// Called when a Tool is activated.
    /// If the tool has a ViewerFeedback, it is already created at time of Activate call.
    /// </summary>
    internal abstract System.Threading.Tasks.Task OnActivatedAsync();

    protected override async System.Threading.Tasks.Task OnActivateAsync(bool active)
    {
      await base.OnActivateAsync(active);

      //Ensure Cursor is available
      if (_cursor == null)
      {
        // Loaded on first activation and kept for later ones.
        _cursor = new Cursor(System.Windows.Application.GetResourceStream(_crosshairCursorURI).Stream);
      }

      // Get the active map view.
      var mapView = ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal;
      // With no active map view, activation and deactivation both stop here; deactivation still
      // unsubscribes first.
      if (mapView == null)
      {
        if (!active && _subscribedEvents != null)
          UnsubscribeFromEvents();
        return;
      }
      if (active)
      {
        mapView.UserInputMode = UserInputMode.Default;

        // The feedback is created before OnActivatedAsync runs, as that member's contract states.
        mapView.Feedback = await CreateViewerFeedbackAsync(mapView);

        //Subscribing to georeference session events
        if (_subscribedEvents == null)
        {
          // Subscribing only when no list exists keeps a repeated activation, such as
          // OnRefreshActivateAsync, from subscribing twice.
          _subscribedEvents = new List<Tuple<GeoreferencingSessionEvents, ArcGIS.Core.Events.SubscriptionToken>>()
          {
            new Tuple<GeoreferencingSessionEvents, ArcGIS.Core.Events.SubscriptionToken>(GeoreferencingSessionEvents.SessionSketchUpdatedEvent, MapSketchUpdated.Subscribe(OnSketchUpdated, false)),
            new Tuple<GeoreferencingSessionEvents, ArcGIS.Core.Events.SubscriptionToken>(GeoreferencingSessionEvents.SessionSketchFinishedEvent, MapSketchComplete.Subscribe(OnSketchFinished, false)),
            new Tuple<GeoreferencingSessionEvents, ArcGIS.Core.Events.SubscriptionToken>(GeoreferencingSessionEvents.SessionClosingEvent, SessionBaseEvent<EventsArgs.ClosingEventArgs>.Subscribe(OnGeorefSessionClosing, false))
          };
        }

        await OnActivatedAsync();
      }
      else
      {
        // Subclass cleanup runs before the handlers are removed and the feedback is cleared.
        await OnDeactivateImpl();

        if (_subscribedEvents != null)
        {
          UnsubscribeFromEvents();
        }

        mapView.ResetUserInputMode();
        mapView.Feedback = null;
      }
    }

    /// <summary>
    /// Create the Viewer Feedback for this Tool
    /// </summary>
    internal abstract System.Threading.Tasks.Task<Controls.IViewerFeedback> CreateViewerFeedbackAsync(View view);

    internal abstract void OnGeorefSessionClosing(EventsArgs.ClosingEventArgs e);

    /// <summary>
    /// This is async void, so callers cannot await it or observe its exceptions.
    /// </summary>
    public async void OnRefreshActivateAsync()
    {
      await OnActivateAsync(true);
    }

    /// <summary>
    /// Handles the finished sketch of the georeferencing session
    /// </summary>
    internal abstract void OnSketchFinished(MapSketchFinishedEventArgs e);

    /// <summary>
    /// Handles the updated sketch of the georeferencing session
    /// </summary>
    internal abstract void OnSketchUpdated(MapSketchUpdatedEventArgs e);

    /// <summary>
    /// Unsubscribe to events according to geo-referencing events
    /// </summary>
    private void UnsubscribeFromEvents()
    {
      // Each token goes back to the event it came from, matched by the tag stored beside it.
      foreach (var evntDef in _subscribedEvents)
      {
        switch (evntDef.Item1)
        {
          case GeoreferencingSessionEvents.SessionSketchUpdatedEvent:
            MapSketchUpdated.Unsubscribe(evntDef.Item2); break;
          case GeoreferencingSessionEvents.SessionSketchFinishedEvent:
            MapSketchComplete.Unsubscribe(evntDef.Item2); break;
          case GeoreferencingSessionEvents.SessionClosingEvent:
            SessionBaseEvent<EventsArgs.ClosingEventArgs>.Unsubscribe(evntDef.Item2); break;
          default:
            break;
        }
      }
      // Cleared so that the next activation subscribes again.
      _subscribedEvents = null;
    }
    #endregion Methods
  }
}
