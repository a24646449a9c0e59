using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;


namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Names the removed product by its type and data type rather than by an output object.
/// </summary>
internal sealed class D2MOutputProductRemovedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    /// <summary>
    /// Together with the data type, identifies which output was removed; subscribers match on both
    /// values.
    /// </summary>
    public ProjectProductTypeEnum ProjectOutputType { get; private set; }

    public ProjectProductDataTypeEnum ProjectOutputDataType { get; private set; }

    public D2MOutputProductRemovedEventArgs(IDroneProject droneProject, ProjectProductTypeEnum projectOutputType, ProjectProductDataTypeEnum projectOutputDataType)
    {
        DroneProject = droneProject;
        ProjectOutputType = projectOutputType;
        ProjectOutputDataType = projectOutputDataType;
    }
}

/// <summary>
/// Raised when an output product is removed from the project.
/// </summary>
internal sealed class D2MOutputProductRemovedEvent : CompositePresentationEvent<D2MOutputProductRemovedEventArgs>
{
    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MOutputProductRemovedEventArgs> action, bool keepSubscriberAlive = false)
    {
        // With keepSubscriberAlive false the subscription may be dropped once the subscriber is
        // collected.
        return FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductRemovedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribes an action from the event
    /// </summary>
    /// <param name="action">The action.</param>
    public static void Unsubscribe(Action<D2MOutputProductRemovedEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductRemovedEvent>().Unregister(action);
    }

    /// <summary>
    /// Unsubscribes the token from the event
    /// </summary>
    /// <param name="token">Subscription Token</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductRemovedEvent>().Unregister(token);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="args"></param>
    public static void Publish(D2MOutputProductRemovedEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductRemovedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Publishes the event broadly
    /// </summary>
    /// <param name="droneProject">Drone project</param>
    /// <param name="projectOutputType">Type of the removed product</param>
    /// <param name="projectOutputDataType">Data type of the removed product</param>
    public static void Publish(IDroneProject droneProject, ProjectProductTypeEnum projectOutputType, ProjectProductDataTypeEnum projectOutputDataType)
    {
        // Bundles the project and the two enum values into new args before broadcasting.
        FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductRemovedEvent>().Broadcast(new D2MOutputProductRemovedEventArgs(droneProject, projectOutputType, projectOutputDataType));
    }
}
