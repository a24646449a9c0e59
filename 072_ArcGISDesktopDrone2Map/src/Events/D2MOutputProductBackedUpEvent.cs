/*
 * Broadcasts through the application's event aggregator that a project output has been backed up,
 * carrying both the project and the output so handlers need not look either up. A sender either
 * builds the args itself and calls the first Publish overload, or passes project and output to the
 * second, which builds them. Handlers join with Subscribe and leave with either Unsubscribe
 * overload, and all of these calls reach the event instance the aggregator returns for this type.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    internal sealed class D2MOutputProductBackedUpEventArgs : EventArgs
    {
        public IDroneProject Project { get; }

        public IProjectOutput ProjectOutput { get;  }

        /// <summary>
        /// Both values are stored as given without null checks, so handlers should expect whatever
        /// the publisher passed.
        /// </summary>
        public D2MOutputProductBackedUpEventArgs(IDroneProject project, IProjectOutput output)
        {
            Project = project;
            ProjectOutput = output;
        }
    }
    internal sealed class D2MOutputProductBackedUpEvent : CompositePresentationEvent<D2MOutputProductBackedUpEventArgs>
    {

        #region Static Methods


        public static SubscriptionToken Subscribe(System.Action<D2MOutputProductBackedUpEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductBackedUpEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<D2MOutputProductBackedUpEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductBackedUpEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe the token was returned from the Subscribe call
        /// </summary>
        /// <param name="token"></param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductBackedUpEvent>().Unregister(token);
        }

        /// <summary>
        /// Use this overload when the args object already exists; the overload below creates one
        /// from a project and an output.
        /// </summary>
        public static void Publish(D2MOutputProductBackedUpEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductBackedUpEvent>().Broadcast(args);
        }

        public static void Publish(IDroneProject project, IProjectOutput output)
        {
            FrameworkApplication.EventAggregator.GetEvent<D2MOutputProductBackedUpEvent>().Broadcast(new D2MOutputProductBackedUpEventArgs(project, output));
        }

        #endregion Static Methods
    }

}
