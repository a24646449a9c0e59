using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
    /// <summary>
    /// Both the discarding and the discarded events share these args, so a handler cannot tell the
    /// stage from the args; only the event it subscribed to tells it. Both events are async, and
    /// their publishers return the broadcast task, so the caller can wait for every subscriber
    /// before or after the discard goes ahead.
    /// </summary>
    public class StreamLayerEventArgs : EventArgs
    {
        /// <summary>
        /// Assigned only in the constructor and exposed read-only, so the layer cannot change after
        /// publication.
        /// </summary>
        private StreamLayer _streamLayer;
        /// <summary>
        /// No null check; a null layer reaches subscribers as passed.
        /// </summary>
        public StreamLayerEventArgs(StreamLayer layer)
        {
            _streamLayer = layer;
        }

        /// <summary>
        /// For the discarding event the layer still holds its features; for the discarded event
        /// they are already gone.
        /// </summary>
        public StreamLayer StreamLayer => _streamLayer;
    }

    /// <summary>
    /// An internal event which publishes an EventArgs just before the features of a stream layer are discarded.
    /// </summary>
    public sealed class StreamLayerFeaturesDiscardingEvent : AsyncPresentationEvent<StreamLayerEventArgs>
    {
        /// <summary>
        /// Subscribe to be alerted when the features of a stream layer are about to be discarded.
        /// </summary>
        public static SubscriptionToken Subscribe(Func<StreamLayerEventArgs, Task> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardingEvent>().Register(action, keepSubscriberAlive);

        /// <summary>
        /// Unsubscribe to no longer be alerted when the features of a stream layer are about to be discarded.
        /// </summary>
        public static void Unsubscribe(Func<StreamLayerEventArgs, Task> action)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardingEvent>().Unregister(action);

        /// <summary>
        /// Unsubscribe to no longer be alerted when the features of a stream layer are about to be discarded.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardingEvent>().Unregister(token);

        /// <summary>
        /// The Mapping Framework calls this method to notify all subscribers that a StreamLayer's features
        /// are about to be discarded.
        /// </summary>
        internal static Task PublishAsync(StreamLayerEventArgs streamLayerEventArgs)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardingEvent>().BroadcastAsync(streamLayerEventArgs);
    }

    /// <summary>
    /// An internal event which publishes an EventArgs after the features of a stream layer are discarded.
    /// </summary>
    public sealed class StreamLayerFeaturesDiscardedEvent : AsyncPresentationEvent<StreamLayerEventArgs>
    {
        /// <summary>
        /// Subscribe to be alerted when the features of a stream layer have been discarded.
        /// </summary>
        public static SubscriptionToken Subscribe(Func<StreamLayerEventArgs, Task> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardedEvent>().Register(action, keepSubscriberAlive);

        /// <summary>
        /// Unsubscribe to no longer be alerted when the features of a stream layer have been discarded.
        /// </summary>
        public static void Unsubscribe(Func<StreamLayerEventArgs, Task> action)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardedEvent>().Unregister(action);

        /// <summary>
        /// Unsubscribe to no longer be alerted when the features of a stream layer have been discarded.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardedEvent>().Unregister(token);

        /// <summary>
        /// The Mapping Framework calls this method to notify all subscribers that the features of a
        /// stream layer have been discarded.
        /// </summary>
        internal static Task PublishAsync(StreamLayerEventArgs streamLayerEventArgs)
            => FrameworkApplication.EventAggregator.GetEvent<StreamLayerFeaturesDiscardedEvent>().BroadcastAsync(streamLayerEventArgs);
    }

}
