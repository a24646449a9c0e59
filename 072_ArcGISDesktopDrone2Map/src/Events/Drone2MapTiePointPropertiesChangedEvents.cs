/*
 * Tells listeners through the application's event aggregator that tie point properties changed in
 * a project. Its only Publish overload takes a ready-made args object, so the caller first builds
 * one with the project and then broadcasts it. Subscribe and both Unsubscribe overloads manage
 * handlers on the same event instance.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    internal sealed class Drone2MapTiePointPropertiesChangedEventArgs : EventArgs
    {
        public IOMDroneProject Project { get; }
        /// <summary>
        /// The project is stored as given with no null check and cannot be changed afterwards.
        /// </summary>
        public Drone2MapTiePointPropertiesChangedEventArgs(IOMDroneProject project)
        {
            Project = project;
        }
    }
    internal sealed class Drone2MapTiePointPropertiesChangedEvent : CompositePresentationEvent<Drone2MapTiePointPropertiesChangedEventArgs>
    {
        public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<Drone2MapTiePointPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<Drone2MapTiePointPropertiesChangedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<Drone2MapTiePointPropertiesChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapTiePointPropertiesChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapTiePointPropertiesChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// A null args object is not checked here and is broadcast as is.
        /// </summary>
        public static void Publish(Drone2MapTiePointPropertiesChangedEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapTiePointPropertiesChangedEvent>().Broadcast(args);
        }
         
    }
}
