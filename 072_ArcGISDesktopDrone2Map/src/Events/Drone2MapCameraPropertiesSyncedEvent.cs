/*
 * Notifies listeners through the application's event aggregator that camera properties were
 * synced, with the list of camera parameters as payload. Publish wraps the list in a new args
 * object before broadcasting. Subscribe returns a token that the token overload of Unsubscribe
 * removes, while the other overload removes by handler.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    internal sealed class Drone2MapCameraPropertiesSyncedEvent : CompositePresentationEvent<Drone2MapCameraPropertiesSyncedEventArgs>
    {
        public static SubscriptionToken Subscribe(System.Action<Drone2MapCameraPropertiesSyncedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<Drone2MapCameraPropertiesSyncedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<Drone2MapCameraPropertiesSyncedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapCameraPropertiesSyncedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapCameraPropertiesSyncedEvent>().Unregister(token);
        }

        /// <summary>
        /// A null or empty list is not rejected here and is handed to the args as given.
        /// </summary>
        public static void Publish(List<CameraParameters> cameraParameters)
        {
            var eventArgs = new Drone2MapCameraPropertiesSyncedEventArgs(cameraParameters);
            FrameworkApplication.EventAggregator.GetEvent<Drone2MapCameraPropertiesSyncedEvent>().Broadcast(eventArgs);
        }
    }
}
