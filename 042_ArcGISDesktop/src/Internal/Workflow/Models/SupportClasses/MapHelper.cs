using System;
using MappingEvents = ArcGIS.Desktop.Mapping.Events;
using CoreEvents = ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using System.Threading.Tasks;
using TaskExtensions = ArcGIS.Desktop.Internal.Workflow.Utilities.TaskExtensions;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal class MapHelper
  {
    /// <summary>
    /// Runs the async action once, on the next active map view change, after that view is
    /// initialized; exceptions from the action are logged and swallowed.
    /// </summary>
    public static void PerformActionOnMapInitialized(Func<Task> action)
    {
      CoreEvents.SubscriptionToken token = null;
      // The token is assigned after Subscribe returns, so the null check below covers a callback
      // that fires before assignment.
      token = MappingEvents.ActiveMapViewChangedEvent.Subscribe(mapChangedArgs =>
      {
        try
        {
          //Get the pane
          var mapView = MapViewInternal.FromMapView(mapChangedArgs.IncomingView);
          if (mapView != null)
          {
            if (mapView.IsInitialized)
            {
              //The active map is initialized we can now perform the action
              Logger.Log(() => { return "Map initialized - performing followup action"; });

              // Not awaited: the action runs without blocking the event callback.
              TaskExtensions.IgnoreExceptionsAsync(action(), "Failed to perform followup action");
            }
            else
            {
              //Wait for the map to initialize
              //Note that the "IsInitialized" flag is not set yet
              EventHandler handler = null;
              // The handler removes itself so the action runs only once per view.
              handler = (sender, args) =>
              {
                try
                {
                  Logger.Log(() => { return "Map initialized - performing followup action"; });
                  TaskExtensions.IgnoreExceptionsAsync(action(), "Failed to perform followup action");
                }
                finally
                {
                  // Runs in finally so the handler is removed even if the action throws.
                  mapView.ViewerInitialized -= handler;
                }
              };

              //Subscribe so that we can do our temporary layer processing after it is created
              mapView.ViewerInitialized += handler;
            }
          }
        }
        catch (Exception e)
        {
          // Any failure is only logged, so callers never see an exception from this path.
          Logger.Log(() => { return "Failed to perform action on MapInitialized " + e.Message; });
        }
        finally
        {
          //Unsubscribe, we are done processing
          if(token != null)
          {
            // Unsubscribe after the first event, even when that view is null, so the action is
            // tied to only one view change.
            MappingEvents.ActiveMapViewChangedEvent.Unsubscribe(token);
          }
        }
      }, true);
    }

    /// <summary>
    /// Synchronous version; here the action runs inline on the event callback.
    /// </summary>
    public static void PerformActionOnMapInitialized(Action action)
    {
      CoreEvents.SubscriptionToken token = null;
      token = MappingEvents.ActiveMapViewChangedEvent.Subscribe(mapChangedArgs =>
      {
        try
        {
          //Get the pane
          var mapView = MapViewInternal.FromMapView(mapChangedArgs.IncomingView);
          if (mapView != null)
          {
            if (mapView.IsInitialized)
            {
              //The active map is initialized we can now perform the action
              Logger.Log(() => { return "Map initialized - performing followup action"; });
              // Runs directly in the callback; an exception is caught and logged below.
              action();
            }
            else
            {
              //Wait for the map to initialize
              //Note that the "IsInitialized" flag is not set yet
              EventHandler handler = null;
              handler = (sender, args) =>
              {
                try
                {
                  Logger.Log(() => { return "Map initialized - performing followup action"; });
                  // An exception here is not caught by the outer catch, because the handler runs
                  // later; finally still detaches it.
                  action();
                }
                finally
                {
                  mapView.ViewerInitialized -= handler;
                }
              };

              //Subscribe so that we can do our temporary layer processing after it is created
              mapView.ViewerInitialized += handler;
            }
          }
        }
        catch (Exception e)
        {
          Logger.Log(() => { return "Failed to perform action on MapInitialized " + e.Message; });
        }
        finally
        {
          //Unsubscribe, we are done processing
          if (token != null)
          {
            // Removed after the first event, whether or not the action ran.
            MappingEvents.ActiveMapViewChangedEvent.Unsubscribe(token);
          }
        }
      }, true);
    }
  }
}
