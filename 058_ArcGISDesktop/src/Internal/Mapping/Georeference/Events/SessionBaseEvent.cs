/*
 * Gives static subscribe, unsubscribe and publish calls over the application event aggregator.
 * Each generic argument U resolves its own event instance through GetEvent<SessionBaseEvent<U>>.
 * The sealed Closing, Closed and Reset types inherit these statics, so ClosingEvent.Subscribe and
 * SessionBaseEvent<ClosingEventArgs>.Subscribe reach the same event.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Georeference;
using ArcGIS.Desktop.Internal.Mapping.Georeference.EventsArgs;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference.Events
{
  public class SessionBaseEvent<U> : CompositePresentationEvent<U> where U : EventArgs
  {
    #region RegisterMethods

    #region Subscribe Overloads

    /// <summary>
    /// The returned token is the handle that Unsubscribe(SubscriptionToken) takes.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<U> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SessionBaseEvent<U>>().Register(action, keepSubscriberAlive);
    }

    #endregion

    #region Unsubscribe Overloads

    public static void Unsubscribe(Action<U> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SessionBaseEvent<U>>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SessionBaseEvent<U>>().Unregister(token);
    }
    #endregion

    #region Publish Methods
    /// <summary>
    /// Because the method is internal, only this assembly can broadcast. Subscribers registered for
    /// the same U receive the arguments.
    /// </summary>
    internal static void Publish(U projectEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<SessionBaseEvent<U>>().Broadcast(projectEventArgs);
    }
    #endregion

    #endregion RegisterMethods

  }

  public sealed class ClosingEvent : SessionBaseEvent<ClosingEventArgs>
  {
  }

  public sealed class ClosedEvent : SessionBaseEvent<ClosedEventArgs>
  {
  }

  public sealed class ResetEvent : SessionBaseEvent<ResetEventArgs>
  {
  }

}
