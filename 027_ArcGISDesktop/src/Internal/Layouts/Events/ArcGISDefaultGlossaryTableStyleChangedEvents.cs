/*
 * Wraps the application event aggregator's default glossary table style changed event in static
 * helpers, so subscribers and the publisher never hold the event object directly. Each method
 * fetches the same aggregator-owned instance by type, and Subscribe returns a token that the token
 * overload of Unsubscribe later removes.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  internal class ArcGISDefaultGlossaryTableStyleChangedEvents : CompositePresentationEvent<DefaultStyleChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(System.Action<DefaultStyleChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultGlossaryTableStyleChangedEvents>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(System.Action<DefaultStyleChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultGlossaryTableStyleChangedEvents>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultGlossaryTableStyleChangedEvents>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only code in this assembly can raise the change; subscribers receive the args
    /// object passed here.
    /// </summary>
    internal static void Publish(DefaultStyleChangedEventArgs defaultStyleChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ArcGISDefaultGlossaryTableStyleChangedEvents>().Broadcast(defaultStyleChangedEventArgs);
    }
  }
}
