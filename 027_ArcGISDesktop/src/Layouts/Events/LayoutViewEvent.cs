using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Layouts.Events
{
  /// <summary>
  /// Sent as a layout view opens, draws, pauses drawing, changes extent and closes. PauseDrawing
  /// carries the view's new state for a PauseDrawingChanged hint.
  /// </summary>
  public class LayoutViewEventArgs : EventArgs
  {
    internal LayoutViewEventArgs(LayoutView layoutView, LayoutViewEventHint hint, bool? pauseDrawing = null)
    {
      LayoutView = layoutView;
      Hint = hint;
      PauseDrawing = pauseDrawing;
    }

    public LayoutView LayoutView { get; }

    public LayoutViewEventHint Hint { get; }

    public bool? PauseDrawing { get; }

    /// <summary>Set by a handler of a BeforeTabDestroy hint to keep the layout pane open.</summary>
    public bool Cancel { get; set; }
  }

  public sealed class LayoutViewEvent : CompositePresentationEvent<LayoutViewEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<LayoutViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayoutViewEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayoutViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutViewEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutViewEvent>().Unregister(token);
    }

    internal static void Publish(LayoutViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayoutViewEvent>().Broadcast(args);
    }
  }
}
