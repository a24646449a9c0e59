/*
 * Each args class carries the map view and, where there is one, the sketch geometry of a sketch
 * change, pending finish, finish or cancel. Each event class reaches its instance through
 * FrameworkApplication.EventAggregator, with public subscribe and unsubscribe and internal
 * publish. Subscribers and publishers therefore meet on whatever instance the aggregator hands out
 * for that type. BeforeSketchCompletedEvent is the only asynchronous one: its subscribers return
 * tasks, and its args are the only mutable ones, so a subscriber can swap the geometry through
 * SetSketchGeometry. IsSubscribed tells the firing code whether any subscriber is registered.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The sketch of the editing tool that fires sketch events was changed (beside its operation type enum in this part).</summary>
  public sealed class SketchModifiedEventArgs : EventArgs
  {
    /// <summary>
    /// Only this assembly can build these args. previousSketch and currentSketch are the geometry
    /// before and after the change, and isUndo is passed through unchanged.
    /// </summary>
    internal SketchModifiedEventArgs(MapView mapView, Geometry previousSketch, Geometry currentSketch, SketchOperationType operationType, bool isUndo)
    {
      MapView = mapView;
      PreviousSketch = previousSketch;
      CurrentSketch = currentSketch;
      SketchOperationType = operationType;
      IsUndo = isUndo;
    }

    public MapView MapView { get; }
    public Geometry PreviousSketch { get; }
    public Geometry CurrentSketch { get; }
    public SketchOperationType SketchOperationType { get; }
    public bool IsUndo { get; }
  }

  /// <summary>The sketch was finished.</summary>
  public sealed class SketchCompletedEventArgs : EventArgs
  {
    internal SketchCompletedEventArgs(MapView mapView, Geometry sketch)
    {
      MapView = mapView;
      Sketch = sketch;
    }

    public MapView MapView { get; }
    public Geometry Sketch { get; }
  }

  /// <summary>The sketch is about to be finished: a subscriber may replace its geometry before the tool takes it.</summary>
  public sealed class BeforeSketchCompletedEventArgs : EventArgs
  {
    internal BeforeSketchCompletedEventArgs(MapView mapView, Geometry sketch)
    {
      MapView = mapView;
      Sketch = sketch;
    }

    public MapView MapView { get; }
    /// <summary>
    /// Sketch starts as the constructor's geometry and changes only through SetSketchGeometry,
    /// which stores whatever it is given, null included. If several subscribers call it, the last
    /// call wins.
    /// </summary>
    public Geometry Sketch { get; private set; }

    /// <summary>Replaces the geometry that the sketch finishes with.</summary>
    public void SetSketchGeometry(Geometry sketch) => Sketch = sketch;
  }

  /// <summary>The sketch was cancelled.</summary>
  public sealed class SketchCancelledEventArgs : EventArgs
  {
    /// <summary>
    /// A cancel carries no geometry, only the view it happened in.
    /// </summary>
    internal SketchCancelledEventArgs(MapView mapView) => MapView = mapView;

    public MapView MapView { get; }
  }

  public sealed class SketchModifiedEvent : CompositePresentationEvent<SketchModifiedEventArgs>
  {
    /// <summary>
    /// The aggregator is asked for the event on every access; nothing is cached here.
    /// </summary>
    private static SketchModifiedEvent Event => FrameworkApplication.EventAggregator.GetEvent<SketchModifiedEvent>();
    /// <summary>
    /// keepSubscriberAlive goes straight to Register. The returned token is one way to undo the
    /// subscription, passing the same delegate is the other.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<SketchModifiedEventArgs> action, bool keepSubscriberAlive = false) => Event.Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<SketchModifiedEventArgs> action) => Event.Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => Event.Unregister(token);
    /// <summary>
    /// ContainsAny reports whether any registration exists, so a caller can skip building args when
    /// it is false.
    /// </summary>
    internal static bool IsSubscribed => Event.ContainsAny();
    internal static void Publish(SketchModifiedEventArgs args) => Event.Broadcast(args);
  }

  public sealed class SketchCompletedEvent : CompositePresentationEvent<SketchCompletedEventArgs>
  {
    private static SketchCompletedEvent Event => FrameworkApplication.EventAggregator.GetEvent<SketchCompletedEvent>();
    public static SubscriptionToken Subscribe(Action<SketchCompletedEventArgs> action, bool keepSubscriberAlive = false) => Event.Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<SketchCompletedEventArgs> action) => Event.Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => Event.Unregister(token);
    internal static bool IsSubscribed => Event.ContainsAny();
    internal static void Publish(SketchCompletedEventArgs args) => Event.Broadcast(args);
  }

  public sealed class SketchCancelledEvent : CompositePresentationEvent<SketchCancelledEventArgs>
  {
    private static SketchCancelledEvent Event => FrameworkApplication.EventAggregator.GetEvent<SketchCancelledEvent>();
    public static SubscriptionToken Subscribe(Action<SketchCancelledEventArgs> action, bool keepSubscriberAlive = false) => Event.Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Action<SketchCancelledEventArgs> action) => Event.Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => Event.Unregister(token);
    internal static bool IsSubscribed => Event.ContainsAny();
    internal static void Publish(SketchCancelledEventArgs args) => Event.Broadcast(args);
  }

  /// <summary>Awaited before the sketch finishes, so that the subscribers can change its geometry.</summary>
  public sealed class BeforeSketchCompletedEvent : AsyncPresentationEvent<BeforeSketchCompletedEventArgs>
  {
    private static BeforeSketchCompletedEvent Event => FrameworkApplication.EventAggregator.GetEvent<BeforeSketchCompletedEvent>();
    /// <summary>
    /// Subscribers are delegates that return a Task, unlike the Action subscribers of the three
    /// other events.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<BeforeSketchCompletedEventArgs, Task> action, bool keepSubscriberAlive = false) => Event.Register(action, keepSubscriberAlive);
    public static void Unsubscribe(Func<BeforeSketchCompletedEventArgs, Task> action) => Event.Unregister(action);
    public static void Unsubscribe(SubscriptionToken token) => Event.Unregister(token);
    internal static bool IsSubscribed => Event.ContainsAny();
    /// <summary>
    /// The publisher gets back BroadcastAsync's task. It reads args.Sketch after that task ends, so
    /// the read sees any geometry a subscriber set through SetSketchGeometry.
    /// </summary>
    internal static Task PublishAsync(BeforeSketchCompletedEventArgs args) => Event.BroadcastAsync(args);
  }
}
