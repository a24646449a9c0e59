/*
 * Gives static shortcuts for raising and listening to the notice that ortho mapping products were
 * generated. Each call fetches the single shared event instance from the application's event
 * aggregator, so a publisher and its subscribers never hold a reference to each other. A session
 * can be published directly and is wrapped in fresh event arguments. Subscribers should
 * unsubscribe by the same action or by the token that Subscribe returned.
 */
using System;

using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal sealed class OrthoMappingProductsGeneratedEvent : CompositePresentationEvent<OrthoMappingEventArgs>
    {
        /// <summary>
        /// With keepSubscriberAlive false, the aggregator is not asked to keep the action's target
        /// alive on its behalf.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<OrthoMappingEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProductsGeneratedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<OrthoMappingEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProductsGeneratedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProductsGeneratedEvent>().Unregister(token);
        }

        public static void Publish(OrthoMappingEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProductsGeneratedEvent>().Broadcast(args);
        }

        public static void Publish(IOrthoMapperSession session)
        {
            FrameworkApplication.EventAggregator.GetEvent<OrthoMappingProductsGeneratedEvent>().Broadcast(new OrthoMappingEventArgs(session));
        }
    }
}
