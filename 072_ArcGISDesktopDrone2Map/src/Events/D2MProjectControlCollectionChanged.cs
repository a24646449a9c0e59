/*
 * Announces, through the framework event aggregator, that the project's control-point collection
 * has changed, without saying how. Subscribe registers an action and returns a token, and either
 * that token or the same action can later unregister it. Every Publish overload broadcasts to all
 * current subscribers synchronously through the aggregator's Broadcast, so handlers must re-read
 * whatever control-point state they need.
 */
using System;
using System.Collections.Generic;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Has no properties, so instances differ only by identity and a fresh one per broadcast is enough.
/// </summary>
internal sealed class D2MProjectControlCollectionChangedArgs : EventArgs
{
    public D2MProjectControlCollectionChangedArgs()
    {
    }
}

internal sealed class D2MProjectControlCollectionChanged : CompositePresentationEvent<D2MProjectControlCollectionChangedArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MProjectControlCollectionChangedArgs> action, bool keepSubscriberAlive = false)
    {
        return FrameworkApplication.EventAggregator.GetEvent<D2MProjectControlCollectionChanged>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Matching is by delegate equality, so pass a delegate for the same method and target that was
    /// registered.
    /// </summary>
    public static void Unsubscribe(Action<D2MProjectControlCollectionChangedArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectControlCollectionChanged>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectControlCollectionChanged>().Unregister(token);
    }

    /// <summary>
    /// Convenience overload that builds the empty argument object so callers need not construct
    /// one.
    /// </summary>
    public static void Publish()
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectControlCollectionChanged>().Broadcast(new D2MProjectControlCollectionChangedArgs());
    }

    public static void Publish(D2MProjectControlCollectionChangedArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectControlCollectionChanged>().Broadcast(args);
    }
    public static void Publish(IReadOnlyList<GroundControlPoint> selection)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MProjectControlCollectionChanged>().Broadcast(new D2MProjectControlCollectionChangedArgs());
    }
}
