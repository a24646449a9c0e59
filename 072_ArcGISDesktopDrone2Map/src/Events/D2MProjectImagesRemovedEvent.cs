/*
 * Defines the event data for images removed from a drone project, plus a static wrapper that
 * routes subscribe, unsubscribe and publish calls through the application's event aggregator. A
 * subscriber registers an action and keeps either the returned token or the action itself to
 * unsubscribe later. A publisher either builds the arguments itself or passes the project and the
 * removed image list to have them wrapped.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Events
{
  internal sealed class D2MProjectImagesRemovedEventArgs : EventArgs
  {
    public IDroneProject DroneProject { get; private set; }
    public IList<ProjectImageInfo> RemovedImages { get; private set; }

    public D2MProjectImagesRemovedEventArgs(IDroneProject droneProject, IList<ProjectImageInfo> removedImages)
    {
      DroneProject = droneProject;
      RemovedImages = removedImages;
    }
  }

  //Event Class
  internal sealed class D2MProjectImagesRemovedEvent : CompositePresentationEvent<D2MProjectImagesRemovedEventArgs>
  {

    //Subscribe to the event
    //  When using a lambda expression for the action (instead of a referenced method) set keepSubscriberAlive
    //    to true to add a hard reference to the action.
    public static SubscriptionToken Subscribe(Action<D2MProjectImagesRemovedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesRemovedEvent>().Register(action, keepSubscriberAlive);
    }

    //Unsubscribe to the event
    public static void Unsubscribe(Action<D2MProjectImagesRemovedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesRemovedEvent>().Unregister(action);
    }

    /// <summary>
    /// Removes the subscription identified by the token that Subscribe returned, so it works even
    /// when the original action reference was not kept.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesRemovedEvent>().Unregister(token);
    }

    //Publish the event
    public static void Publish(D2MProjectImagesRemovedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesRemovedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Builds the argument object from the project and list before broadcasting, so callers need
    /// not construct it themselves.
    /// </summary>
    public static void Publish(IDroneProject droneProject, IList<ProjectImageInfo> removedImages)
    {
      FrameworkApplication.EventAggregator.GetEvent<D2MProjectImagesRemovedEvent>().Broadcast(new D2MProjectImagesRemovedEventArgs(droneProject, removedImages));
    }
  }
}
