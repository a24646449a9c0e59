using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view's edit sketch events: the viewer tells the view that a sketch is finished, cancelled
  /// or changed (an operation done, undone or redone), and the view announces it to the tools.
  /// </summary>
  public abstract partial class View
  {
    /// <summary>A sketch of the view is finished.</summary>
    public class ViewSketchCompleteEventArgs : EventArgs
    {
      public ViewSketchCompleteEventArgs(View view, int sketchId, SketchGeometryType geometryType, string geometryString, INativePropertySet attributes, string elementName = null)
      {
        View = view;
        ElementName = elementName;
        SketchId = sketchId;
        GeometryType = geometryType;
        GeometryString = geometryString;
        Attributes = attributes;
      }

      public View View { get; }

      public int SketchId { get; }

      public SketchGeometryType GeometryType { get; }

      /// <summary>The sketch's geometry as XML (null for a sketch that ended empty).</summary>
      public string GeometryString { get; }

      /// <summary>What the sketch holds beside its geometry (text of a text sketch...), or null.</summary>
      public INativePropertySet Attributes { get; }

      /// <summary>The name of the element of the view's container whose sketch this is; null for a sketch of no element.</summary>
      public string ElementName { get; }
    }

    /// <summary>A sketch of the view is cancelled.</summary>
    public class ViewSketchCancelledEventArgs : EventArgs
    {
      public ViewSketchCancelledEventArgs(View view, int sketchId)
      {
        View = view;
        SketchId = sketchId;
      }

      public View View { get; }

      public int SketchId { get; }
    }

    /// <summary>An operation of a sketch of the view is done, undone or redone.</summary>
    public class ViewSketchUpdatedEventArgs : EventArgs
    {
      public ViewSketchUpdatedEventArgs(View view, SketchOperationType sketchOperationType, SketchOperationStackChangeType sketchOperationStackChangeType)
      {
        View = view;
        SketchOperationType = sketchOperationType;
        SketchOperationStackChangeType = sketchOperationStackChangeType;
      }

      public View View { get; }

      public SketchOperationType SketchOperationType { get; }

      public SketchOperationStackChangeType SketchOperationStackChangeType { get; }
    }

    public sealed class ViewSketchCompleteEvent : CompositePresentationEvent<ViewSketchCompleteEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewSketchCompleteEventArgs> action, bool keepSubscriberAlive = false)
      {
        return FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Register(action, keepSubscriberAlive);
      }

      public static void Unsubscribe(Action<ViewSketchCompleteEventArgs> action)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Unregister(action);
      }

      public static void Unsubscribe(SubscriptionToken token)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Unregister(token);
      }

      internal static void Publish(ViewSketchCompleteEventArgs args)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCompleteEvent>().Broadcast(args);
      }
    }

    public sealed class ViewSketchCancelledEvent : CompositePresentationEvent<ViewSketchCancelledEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewSketchCancelledEventArgs> action, bool keepSubscriberAlive = false)
      {
        return FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Register(action, keepSubscriberAlive);
      }

      public static void Unsubscribe(Action<ViewSketchCancelledEventArgs> action)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Unregister(action);
      }

      public static void Unsubscribe(SubscriptionToken token)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Unregister(token);
      }

      internal static void Publish(ViewSketchCancelledEventArgs args)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchCancelledEvent>().Broadcast(args);
      }
    }

    public sealed class ViewSketchUpdatedEvent : CompositePresentationEvent<ViewSketchUpdatedEventArgs>
    {
      public static SubscriptionToken Subscribe(Action<ViewSketchUpdatedEventArgs> action, bool keepSubscriberAlive = false)
      {
        return FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Register(action, keepSubscriberAlive);
      }

      public static void Unsubscribe(Action<ViewSketchUpdatedEventArgs> action)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Unregister(action);
      }

      public static void Unsubscribe(SubscriptionToken token)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Unregister(token);
      }

      internal static void Publish(ViewSketchUpdatedEventArgs args)
      {
        FrameworkApplication.EventAggregator.GetEvent<ViewSketchUpdatedEvent>().Broadcast(args);
      }
    }
  }
}
