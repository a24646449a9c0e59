using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events;

/// <summary>
/// The project parameter that a project set or removed (a null value), as its stored text.
/// </summary>
internal sealed class Drone2MapProjectParameterModifiedEventArgs : EventArgs
{
    public IDroneProject DroneProject { get; private set; }

    public ProjectParametersEnum Parameter { get; private set; }

    public string Value { get; private set; }

    public Drone2MapProjectParameterModifiedEventArgs(IDroneProject droneProject, ProjectParametersEnum parameter, string value)
    {
        DroneProject = droneProject;
        Parameter = parameter;
        Value = value;
    }
}

/// <summary>
/// Raised each time a project parameter is set, before the project is saved.
/// </summary>
internal sealed class Drone2MapProjectParameterModifiedEvent : CompositePresentationEvent<Drone2MapProjectParameterModifiedEventArgs>
{
    public static SubscriptionToken Subscribe(Action<Drone2MapProjectParameterModifiedEventArgs> action, bool keepSubscriberAlive = false)
        => FrameworkApplication.EventAggregator.GetEvent<Drone2MapProjectParameterModifiedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(SubscriptionToken token)
        => FrameworkApplication.EventAggregator.GetEvent<Drone2MapProjectParameterModifiedEvent>().Unregister(token);

    public static void Publish(IDroneProject droneProject, ProjectParametersEnum parameter, string value)
        => FrameworkApplication.EventAggregator.GetEvent<Drone2MapProjectParameterModifiedEvent>().Broadcast(new Drone2MapProjectParameterModifiedEventArgs(droneProject, parameter, value));
}
