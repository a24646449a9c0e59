/*
 * Carries symbol refresh requests holding a CIM symbol reference through the application event
 * aggregator. Callers Subscribe with a callback and keep the returned token for Unsubscribe, and
 * because Publish is public here, any code may raise the event. Each helper resolves the
 * aggregator-owned event instance by type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  public sealed class RefreshSymbolEvent : CompositePresentationEvent<RefreshSymbolEventArgs>
  {
    public RefreshSymbolEvent()
    {
    }

    public static SubscriptionToken Subscribe(Action<RefreshSymbolEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<RefreshSymbolEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<RefreshSymbolEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<RefreshSymbolEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<RefreshSymbolEvent>().Unregister(token);
    }

    public static void Publish(RefreshSymbolEventArgs paneEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<RefreshSymbolEvent>().Broadcast(paneEventArgs);
    }
  }

  public class RefreshSymbolEventArgs : EventArgs
  {
    /// <summary>
    /// Leaves Symbol null, so handlers must allow for args that name no symbol.
    /// </summary>
    public RefreshSymbolEventArgs()
    {
    }

    public RefreshSymbolEventArgs(CIMSymbolReference symbol)
    {
      Symbol = symbol;
    }

    /// <summary>
    /// Set only through the constructor.
    /// </summary>
    public CIMSymbolReference Symbol { get; private set; }
  }
}
