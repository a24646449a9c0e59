/*
 * Defines the map-view notifications: four argument types that carry a view and what changed in
 * it, and ten event types that each expose the same four static members. Subscribe registers a
 * delegate with the event instance that the application's event aggregator returns for that type.
 * Either Unsubscribe overload removes it, by delegate or by the returned token, and the internal
 * Publish broadcasts one argument object. Five events reuse MapViewEventArgs and LayersMovedEvent
 * uses LayerEventsArgs, so they carry nothing beyond what those types hold. Because Publish is
 * internal, code outside this assembly can listen to these events but not raise them.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The map view whose camera changed, with its camera before and after.</summary>
  public sealed class MapViewCameraChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Stores the three values as given, with no null checks. previousCamera defaults to null, so a
    /// publisher that omits it leaves PreviousCamera null.
    /// </summary>
    public MapViewCameraChangedEventArgs(MapView mapView, Camera currentCamera, Camera previousCamera = null)
    {
      MapView = mapView;
      CurrentCamera = currentCamera;
      PreviousCamera = previousCamera;
    }

    public MapView MapView { get; }

    public Camera CurrentCamera { get; }

    /// <summary>
    /// Null unless the publisher passed the earlier camera, so check for null before comparing it
    /// with CurrentCamera.
    /// </summary>
    public Camera PreviousCamera { get; }
  }

  /// <summary>The map view whose drawing was paused or resumed.</summary>
  public sealed class PauseDrawingChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Both values are stored as passed; true means that drawing is paused.
    /// </summary>
    public PauseDrawingChangedEventArgs(MapView mapView, bool isDrawingPaused)
    {
      MapView = mapView;
      IsDrawingPaused = isDrawingPaused;
    }

    public MapView MapView { get; }

    public bool IsDrawingPaused { get; }
  }

  /// <summary>The map view whose time changed, with the time it shows now.</summary>
  public sealed class MapViewTimeChangedEventArgs : MapViewEventArgs
  {
    /// <summary>
    /// The view goes to the base class constructor and is not stored in this class; only the time
    /// extent is kept here.
    /// </summary>
    public MapViewTimeChangedEventArgs(MapView mapView, TimeExtent currentTimeExtent) : base(mapView)
    {
      CurrentTimeExtent = currentTimeExtent;
    }

    public TimeExtent CurrentTimeExtent { get; }
  }

  /// <summary>The map view whose floor filter changed, with its settings now.</summary>
  public sealed class MapViewFloorChangedEventArgs : MapViewEventArgs
  {
    /// <summary>
    /// Same split as the time arguments: the view goes to the base constructor, and only the floor
    /// filter settings are kept here, unchecked, so they may be null.
    /// </summary>
    public MapViewFloorChangedEventArgs(MapView mapView, CIMFloorFilterSettings floorFilterSettings) : base(mapView)
    {
      FloorFilterSettings = floorFilterSettings;
    }

    public CIMFloorFilterSettings FloorFilterSettings { get; }
  }

  /// <summary>Raised when the camera of a map view changes.</summary>
  public sealed class MapViewCameraChangedEvent : CompositePresentationEvent<MapViewCameraChangedEventArgs>
  {
    /// <summary>
    /// Returns the token that the token overload of Unsubscribe accepts; keepSubscriberAlive is
    /// passed straight to Register and defaults to false.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewCameraChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapViewCameraChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Pass the same delegate object that was given to Subscribe.
    /// </summary>
    public static void Unsubscribe(Action<MapViewCameraChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewCameraChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// The token is the only handle left when the subscribed delegate was written inline as a
    /// lambda.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewCameraChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only this assembly raises the event. The camera arguments have only get-only
    /// properties, so a subscriber can't change what the others read.
    /// </summary>
    internal static void Publish(MapViewCameraChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewCameraChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the drawing of a map view is paused or resumed.</summary>
  public sealed class PauseDrawingChangedEvent : CompositePresentationEvent<PauseDrawingChangedEventArgs>
  {
    /// <summary>
    /// One event covers both pausing and resuming, so subscribers must read IsDrawingPaused to tell
    /// which happened.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<PauseDrawingChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<PauseDrawingChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<PauseDrawingChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<PauseDrawingChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<PauseDrawingChangedEvent>().Unregister(token);
    }

    internal static void Publish(PauseDrawingChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<PauseDrawingChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a scene view's drawing mode (perspective or isometric) changes.</summary>
  public sealed class SceneDrawingModeChangedEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// Takes MapViewEventArgs, so the notice names the view but not the new drawing mode.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SceneDrawingModeChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SceneDrawingModeChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SceneDrawingModeChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SceneDrawingModeChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a map view has finished drawing.</summary>
  public sealed class DrawCompleteEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// Registered delegates receive only what MapViewEventArgs holds about the view that finished
    /// drawing.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<DrawCompleteEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<DrawCompleteEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<DrawCompleteEvent>().Unregister(token);
    }

    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<DrawCompleteEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a scene view's field of view changes.</summary>
  public sealed class FieldOfViewChangedEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// As with the drawing-mode event, the arguments carry no field-of-view value.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<FieldOfViewChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<FieldOfViewChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<FieldOfViewChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<FieldOfViewChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a scene view starts or stops panning in the screen's plane.</summary>
  public sealed class ScreenPlanePanChangedEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// One event covers both starting and stopping the pan, and the arguments don't say which.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ScreenPlanePanChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ScreenPlanePanChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ScreenPlanePanChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<ScreenPlanePanChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the time a map view shows changes.</summary>
  public sealed class MapViewTimeChangedEvent : CompositePresentationEvent<MapViewTimeChangedEventArgs>
  {
    /// <summary>
    /// Subscribers get CurrentTimeExtent, the extent shown now; the earlier extent is not passed.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewTimeChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapViewTimeChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewTimeChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewTimeChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewTimeChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewTimeChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewTimeChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the settings of a map view's time or range slider change.</summary>
  public sealed class MapViewSliderSettingsChangedEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// Shares MapViewEventArgs with the other view events, so nothing in the arguments tells which
    /// slider setting changed.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapViewSliderSettingsChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewSliderSettingsChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewSliderSettingsChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewSliderSettingsChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the floor a map view shows changes.</summary>
  public sealed class MapViewFloorChangedEvent : CompositePresentationEvent<MapViewFloorChangedEventArgs>
  {
    /// <summary>
    /// Subscribers receive the floor filter settings as the publisher passed them, possibly null.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewFloorChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapViewFloorChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewFloorChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewFloorChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewFloorChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewFloorChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewFloorChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when layers move in a map's drawing order.</summary>
  public sealed class LayersMovedEvent : CompositePresentationEvent<LayerEventsArgs>
  {
    /// <summary>
    /// Uses LayerEventsArgs rather than a map-view argument type, unlike the other events in this
    /// file.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerEventsArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayersMovedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerEventsArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersMovedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersMovedEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal like the other Publish methods here, so add-ins can subscribe to this event but not
    /// raise it.
    /// </summary>
    internal static void Publish(LayerEventsArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersMovedEvent>().Broadcast(args);
    }
  }
}
