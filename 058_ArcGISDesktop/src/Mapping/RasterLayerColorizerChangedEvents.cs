/*
 * Static helpers that route raster colorizer change notices through the application's shared event
 * aggregator. Each method fetches the same aggregator event, then registers, unregisters or
 * broadcasts on it.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
    internal sealed class RasterLayerColorizerChangedEvents : CompositePresentationEvent<RasterLayerColorizerChangedEventArgs>
    {
        /// <summary>
        /// Returns the token that the token overload of Unsubscribe accepts; keepSubscriberAlive
        /// passes unchanged to Register.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<RasterLayerColorizerChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<RasterLayerColorizerChangedEvents>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Removes by the delegate given to Subscribe; the token overload serves callers that kept
        /// the token instead.
        /// </summary>
        public static void Unsubscribe(Action<RasterLayerColorizerChangedEventArgs> action)
        {
            Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<RasterLayerColorizerChangedEvents>().Unregister(action);
        }
        public static void Unsubscribe(SubscriptionToken token)
        {
            Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<RasterLayerColorizerChangedEvents>().Unregister(token);
        }
        internal static void Publish(RasterLayerColorizerChangedEventArgs rasterLayerColorizerChangedEventArgs)
        {
            Desktop.Framework.FrameworkApplication.EventAggregator.GetEvent<RasterLayerColorizerChangedEvents>().Broadcast(rasterLayerColorizerChangedEventArgs);
        }
    }
}
