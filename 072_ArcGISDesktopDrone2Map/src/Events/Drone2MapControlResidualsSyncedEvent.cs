/*
 * Announces through the application's event aggregator that control residuals for a drone project
 * were synced. Publish builds an args object holding the project and broadcasts it. Subscribe
 * registers a handler and returns a token, and either Unsubscribe overload removes it.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    internal sealed class Drone2MapControlResidualsSyncedEventArgs : EventArgs
    {
        /// <summary>
        /// This is a public field rather than a read-only property, so any code holding the args
        /// can reassign it after construction.
        /// </summary>
        public IDroneProject Project;
        public Drone2MapControlResidualsSyncedEventArgs(IDroneProject project)
        {
            Project = project;
        }
    }
    internal sealed class Drone2MapControlResidualsSyncedEvent : CompositePresentationEvent<Drone2MapControlResidualsSyncedEventArgs>
    {
        /// <summary>
        /// With keepSubscriberAlive left false the handler is held weakly, so keep a reference to
        /// it for as long as it should run.
        /// </summary>
        public static SubscriptionToken Subscribe(System.Action<Drone2MapControlResidualsSyncedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<Drone2MapControlResidualsSyncedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<Drone2MapControlResidualsSyncedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapControlResidualsSyncedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapControlResidualsSyncedEvent>().Unregister(token);
        }

        public static void Publish(IDroneProject project)
        {
            var eventArgs = new Drone2MapControlResidualsSyncedEventArgs(project);
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapControlResidualsSyncedEvent>().Broadcast(eventArgs);
        }
    }
}
