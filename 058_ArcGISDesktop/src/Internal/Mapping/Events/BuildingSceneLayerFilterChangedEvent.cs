using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
    /// <summary>
    /// Internal, as is the event, so only this assembly can publish or subscribe to building scene
    /// filter changes.
    /// </summary>
    internal class BuildingSceneLayerFilterChangedEventArgs : EventArgs
    {
        public BuildingSceneLayerFilterChangedEventArgs(CIMObject3DRenderingFilter filter)
        {
            Filter = filter;
        }
        /// <summary>
        /// The private setter is used only by the constructor, and subscribers get the same filter
        /// object that was passed in, with no copy made here.
        /// </summary>
        public CIMObject3DRenderingFilter Filter { get; private set; }
    }

    /// <summary>
    /// Internal event fired when the rendering filter of a building scene layer is changed in any way.
    /// </summary>
    internal sealed class BuildingSceneLayerFilterChangedEvent : CompositePresentationEvent<BuildingSceneLayerFilterChangedEventArgs>
    {
		/// <summary>
		/// Subscribe to the BuildingSceneLayerFilterChangedEvent event.
		/// </summary>
        public static SubscriptionToken Subscribe(Action<BuildingSceneLayerFilterChangedEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<BuildingSceneLayerFilterChangedEvent>().Register(action, keepSubscriberAlive);

        /// <summary>
        /// Unsubscribe from the BuildingSceneLayerFilterChangedEvent event.
        /// </summary>
        public static void Unsubscribe(Action<BuildingSceneLayerFilterChangedEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<BuildingSceneLayerFilterChangedEvent>().Unregister(action);

        /// <summary>
        /// Unsubscribe from the BuildingSceneLayerFilterChangedEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<BuildingSceneLayerFilterChangedEvent>().Unregister(token);

        /// <summary>
        /// Sent for any change to the filter, so handlers should re-read the whole filter rather
        /// than expect a single altered part.
        /// </summary>
        internal static void Publish(BuildingSceneLayerFilterChangedEventArgs eventArgs)
            => FrameworkApplication.EventAggregator.GetEvent<BuildingSceneLayerFilterChangedEvent>().Broadcast(eventArgs);
    }
}
