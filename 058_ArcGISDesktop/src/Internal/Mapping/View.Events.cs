using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    #region Sketch events

    /// <summary>Provides data for the end of a view's sketch: the sketch's geometry (as its engine string) and the attributes the engine returns with it.</summary>
    public class ViewSketchCompleteEventArgs : ViewEventArgs
    {
      public ViewSketchCompleteEventArgs(View view, int sketchId, SketchGeometryType geometryType, string geometryString, INativePropertySet attributes)
        : base(view)
      {
        SketchId = sketchId;
        GeometryType = geometryType;
        GeometryString = geometryString;
        Attributes = attributes;
        ElementName = view?.InlineEditElementName;
      }

      public int SketchId { get; }

      public SketchGeometryType GeometryType { get; }

      public string GeometryString { get; }

      public INativePropertySet Attributes { get; }

      /// <summary>The element edited in place by the sketch, if any.</summary>
      public string ElementName { get; }
    }

    /// <summary>Raised when a view's sketch completes.</summary>
    public sealed class ViewSketchCompleteEvent : CompositePresentationEvent<ViewSketchCompleteEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewSketchCompleteEventArgs> action, bool keepSubscriberAlive = false) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Register(action, keepSubscriberAlive);

      public static void Unsubscribe(Action<ViewSketchCompleteEventArgs> action) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Unregister(action);

      public static void Unsubscribe(SubscriptionToken token) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Unregister(token);

      internal static void Publish(ViewSketchCompleteEventArgs args) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Broadcast(args);
    }

    /// <summary>Provides data for a change of a view's edit sketch: the operation and how the sketch's operation stack changed.</summary>
    public class ViewSketchUpdatedEventArgs : ViewEventArgs
    {
      public ViewSketchUpdatedEventArgs(View view, SketchOperationType sketchOperationType, SketchOperationStackChangeType sketchOperationStackChangeType)
        : base(view)
      {
        SketchOperationType = sketchOperationType;
        SketchOperationStackChangeType = sketchOperationStackChangeType;
      }

      public SketchOperationType SketchOperationType { get; }

      public SketchOperationStackChangeType SketchOperationStackChangeType { get; }
    }

    /// <summary>Raised when a view's edit sketch changes.</summary>
    public sealed class ViewSketchUpdatedEvent : CompositePresentationEvent<ViewSketchUpdatedEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewSketchUpdatedEventArgs> action, bool keepSubscriberAlive = false) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Register(action, keepSubscriberAlive);

      public static void Unsubscribe(Action<ViewSketchUpdatedEventArgs> action) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Unregister(action);

      public static void Unsubscribe(SubscriptionToken token) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Unregister(token);

      internal static void Publish(ViewSketchUpdatedEventArgs args) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Broadcast(args);
    }

    /// <summary>Provides data for the cancelling of a view's sketch: the sketch's id.</summary>
    public class ViewSketchCancelledEventArgs : ViewEventArgs
    {
      public ViewSketchCancelledEventArgs(View view, int sketchId)
        : base(view)
      {
        SketchId = sketchId;
      }

      public int SketchId { get; }
    }

    /// <summary>Raised when a view's sketch is cancelled.</summary>
    public sealed class ViewSketchCancelledEvent : CompositePresentationEvent<ViewSketchCancelledEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewSketchCancelledEventArgs> action, bool keepSubscriberAlive = false) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Register(action, keepSubscriberAlive);

      public static void Unsubscribe(Action<ViewSketchCancelledEventArgs> action) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Unregister(action);

      public static void Unsubscribe(SubscriptionToken token) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Unregister(token);

      public static void Publish(ViewSketchCancelledEventArgs args) =>
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Broadcast(args);
    }

    /// <summary>Raised when the in-place editing of an element's text in a view ends.</summary>
    public sealed class InlineEditingCompleteEvent : CompositePresentationEvent<ViewEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewEventArgs> action, bool keepSubscriberAlive = false) =>
        FrameworkApplication.EventAggregator.GetEvent<InlineEditingCompleteEvent>().Register(action, keepSubscriberAlive);

      public static void Unsubscribe(Action<ViewEventArgs> action) =>
        FrameworkApplication.EventAggregator.GetEvent<InlineEditingCompleteEvent>().Unregister(action);

      public static void Publish(ViewEventArgs args) =>
        FrameworkApplication.EventAggregator.GetEvent<InlineEditingCompleteEvent>().Broadcast(args);
    }

    #endregion
  }
}
