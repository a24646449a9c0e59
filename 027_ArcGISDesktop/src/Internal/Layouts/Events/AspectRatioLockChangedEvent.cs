using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  /// <summary>
  /// Notification that the preferences (ratio lock) changed
  /// </summary>
  internal class AspectRatioLockChanged : CompositePresentationEvent<AspectRatioLockChangedEventArgs>
  {
    /// <summary>
    /// Subscriptions the specified action.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <param name="keepSubscriberAlive">if set to <c>true</c> [keep subscriber alive].</param>
    public static SubscriptionToken Subscribe(Action<AspectRatioLockChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<AspectRatioLockChanged>()
          .Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes the specified action.
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<AspectRatioLockChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<AspectRatioLockChanged>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the specified token.
    /// </summary>
    /// <param name="token">The subscription token.</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<AspectRatioLockChanged>().Unregister(token);
    }

    /// <summary>
    /// Only code in this assembly can raise the notification; subscribers register through the
    /// static methods above.
    /// </summary>
    internal static void Publish(AspectRatioLockChangedEventArgs aspectRatioLockChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<AspectRatioLockChanged>().Broadcast(aspectRatioLockChangedEventArgs);
    }
  }

  /// <summary>
  /// Event args for the AspectRatioLockChanged event
  /// </summary>
  internal class AspectRatioLockChangedEventArgs : EventArgs
  {    
    /// <summary>
    /// Constructor for the AspectRatioLockChangedEventArgs
    /// </summary>
    /// <param name="isAspectRatioLocked">Whether the aspect ratio is locked.</param>
    public AspectRatioLockChangedEventArgs(bool isAspectRatioLocked)
    {
      // The value is set once here; the private setter keeps it fixed after construction.
      IsAspectRatioLocked = isAspectRatioLocked;
    }

    /// <summary>
    /// Is ratio locked
    /// </summary>
    public bool IsAspectRatioLocked { get; private set; }
  }
}
