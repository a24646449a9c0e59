/*
 * Tells listeners that a drone project changed one setting of a product type, naming the project,
 * the product type, the setting's key and its new value. Publish wraps the four in the arguments
 * and broadcasts them on the aggregator's single instance of this event. Subscribe and Unsubscribe
 * reach that same instance.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// The setting of a product type that a project changed, with its new value.
/// </summary>
internal sealed class OutputProductSettingUpdatedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    public ProjectProductTypeEnum ProductType { get; private set; }

    public string Key { get; private set; }

    /// <summary>
    /// Typed as object, so a subscriber casts it according to Key and ProductType.
    /// </summary>
    public object Value { get; private set; }

    public OutputProductSettingUpdatedEventArgs(IDroneProject droneProject, ProjectProductTypeEnum productType, string key, object value)
    {
        DroneProject = droneProject;
        ProductType = productType;
        Key = key;
        Value = value;
    }
}

/// <summary>
/// Raised when a project changes a product setting (not while the project is being created).
/// </summary>
internal sealed class OutputProductSettingUpdatedEvent : CompositePresentationEvent<OutputProductSettingUpdatedEventArgs>
{
    public static SubscriptionToken Subscribe(Action<OutputProductSettingUpdatedEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<OutputProductSettingUpdatedEvent>().Register(action, keepSubscriberAlive);

    /// <summary>
    /// A subscription here can be ended only by the registered action, so a subscriber that passes
    /// a lambda must keep that delegate to remove it.
    /// </summary>
    public static void Unsubscribe(Action<OutputProductSettingUpdatedEventArgs> action)
        => FrameworkApplication.EventAggregator.GetEvent<OutputProductSettingUpdatedEvent>().Unregister(action);

    public static void Publish(IDroneProject droneProject, ProjectProductTypeEnum productType, string key, object value)
        => FrameworkApplication.EventAggregator.GetEvent<OutputProductSettingUpdatedEvent>().Broadcast(new OutputProductSettingUpdatedEventArgs(droneProject, productType, key, value));
}
