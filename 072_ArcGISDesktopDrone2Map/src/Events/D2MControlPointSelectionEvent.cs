using System;
using System.Collections.Generic;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Events;
/// <summary>
/// Carries a project and its selected ground control points; nothing in this file publishes it.
/// </summary>
internal sealed class D2MGcpSelectEventArgs : EventArgs
{
    /// <summary>
    /// Drone Project.
    /// </summary>
    public IDroneProject Project { get; private set; }

    /// <summary>
    /// Gcp collection.
    /// </summary>
    public IReadOnlyList<GroundControlPoint> Gcps { get; private set; }

    public D2MGcpSelectEventArgs(IDroneProject project, IReadOnlyList<GroundControlPoint> selection)
    {
        this.Project = project;
        this.Gcps = selection;
    }
}

/// <summary>
/// Carries the selected control points together with the map they were picked in, so subscribers
/// can tell which map the selection belongs to.
/// </summary>
internal sealed class D2MSpatialControlPointSelectionEventArgs : EventArgs
{
    /// <summary>
    /// Control points
    /// </summary>
    public IReadOnlyList<ControlPoint> ControlPoints { get; private set; }

    /// <summary>
    /// Display map.
    /// </summary>
    public Mapping.Map Map { get; private set; }

    public D2MSpatialControlPointSelectionEventArgs(IReadOnlyList<ControlPoint> gcpSelection, Mapping.Map map)
    {
        this.ControlPoints = gcpSelection;
        this.Map = map;
    }
}

/// <summary>
/// Raised when control points are selected spatially on a map.
/// </summary>
internal sealed class D2MSpatialControlPointSelectionEvent : CompositePresentationEvent<D2MSpatialControlPointSelectionEventArgs>
{

    /// <summary>
    /// Subscribes to the event
    /// </summary>
    /// <param name="action">action to perform</param>
    /// <param name="keepSubscriberAlive">Hang on to the subscriber</param>
    /// <returns>A subscription token. This token can also be used to unsubscribe from the
    /// event. To do so, call the <see cref="Unsubscribe(SubscriptionToken)" /> method.</returns>
    public static SubscriptionToken Subscribe(Action<D2MSpatialControlPointSelectionEventArgs> action, bool keepSubscriberAlive = false)
    {
        // Pass keepSubscriberAlive true when nothing else holds the action, or the subscription
        // may lapse with it.
        return FrameworkApplication.EventAggregator.GetEvent<D2MSpatialControlPointSelectionEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<D2MSpatialControlPointSelectionEventArgs> action)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MSpatialControlPointSelectionEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MSpatialControlPointSelectionEvent>().Unregister(token);
    }

    public static void Publish(D2MSpatialControlPointSelectionEventArgs args)
    {
        FrameworkApplication.EventAggregator.GetEvent<D2MSpatialControlPointSelectionEvent>().Broadcast(args);
    }

    public static void Publish(IReadOnlyList<ControlPoint> gcpSelection, Mapping.Map map)
    {
        // The map and the selection list are both passed by reference, not copied.
        FrameworkApplication.EventAggregator.GetEvent<D2MSpatialControlPointSelectionEvent>().Broadcast(new D2MSpatialControlPointSelectionEventArgs(gcpSelection, map));
    }
}
