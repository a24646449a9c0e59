using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// Carries the paths of the images whose centers are selected; the list is stored as given, and may
/// be null or empty.
/// </summary>
internal sealed class D2MImageCenterSelectionEventArgs : EventArgs
{
    /// <summary>
    /// Image paths.
    /// </summary>
    public IReadOnlyList<string> ImagePaths { get; private set; }

    public D2MImageCenterSelectionEventArgs(IReadOnlyList<string> selection)
    {
        this.ImagePaths = selection;
    }
}

/// <summary>
/// Raised when image centers are selected; all helpers go through the shared application event
/// aggregator.
/// </summary>
internal sealed class D2MImageCenterSelectionEvent : CompositePresentationEvent<D2MImageCenterSelectionEventArgs>
{

    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MImageCenterSelectionEventArgs> action, bool keepSubscriberAlive = false)
    {
        return FrameworkApplication.EventAggregator.GetEvent<D2MImageCenterSelectionEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Removes the subscription made with this exact action; a different lambda instance will not
    /// match.
    /// </summary>
    public static void Unsubscribe(Action<D2MImageCenterSelectionEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MImageCenterSelectionEvent>().Unregister(action);
    }

    /// <summary>
    /// Prefer the token when the action was a lambda, since the token identifies the subscription
    /// directly.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MImageCenterSelectionEvent>().Unregister(token);
    }

    public static void Publish(D2MImageCenterSelectionEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MImageCenterSelectionEvent>().Broadcast(args);
    }

    public static void Publish(IReadOnlyList<string> selection)
    {
        // Builds args around the selection list by reference before broadcasting it.
        FrameworkApplication.EventAggregator.GetEvent<D2MImageCenterSelectionEvent>().Broadcast(new D2MImageCenterSelectionEventArgs(selection));
    }
}
