using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Events
{
    /// <summary>
    /// Carries which network analysis property type was edited.
    /// </summary>
    public sealed class NAPropertyTypeEditedEventArgs : EventArgs
    {
        NAPropertyType _naPropertyType;

        internal NAPropertyTypeEditedEventArgs(NAPropertyType naPropertyType)
        {
            _naPropertyType = naPropertyType;
        }

        internal NAPropertyType PropertyType => _naPropertyType;
    }

    /// <summary>
    /// Event published when a network analysis property type is edited. Only this assembly can
    /// publish it or create an instance.
    /// </summary>
    public sealed class NAPropertyTypeEditedEvent : CompositePresentationEvent<NAPropertyTypeEditedEventArgs>
    {
        //Make the constructor internal in order to prevent clients from instantiating instances of the event.
        internal NAPropertyTypeEditedEvent() { }

        // Following methods explicitly provide strongly typed access to the associated event.
        // DO NOT add calls to the base class for these methods as the base implementation will fail, by design.

        public static SubscriptionToken Subscribe(Action<NAPropertyTypeEditedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Subscribers are held weakly unless keepSubscriberAlive is true. Keep the returned
            // token to unsubscribe.
            return FrameworkApplication.EventAggregator.GetEvent<NAPropertyTypeEditedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<NAPropertyTypeEditedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<NAPropertyTypeEditedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<NAPropertyTypeEditedEvent>().Unregister(token);
        }

        internal static void Publish(NAPropertyTypeEditedEventArgs naPropertyTypeEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<NAPropertyTypeEditedEvent>().Broadcast(naPropertyTypeEventArgs);
        }
    }
    #region NASharedSymbologyUpdatedEventArgs

    /// <summary>
    /// Carries the parent layer, the sub-layer class types whose shared symbology changed, and how
    /// it changed. By default the mode is a reset and the dynamic mode is null.
    /// </summary>
    public sealed class NASharedSymbologyUpdatedEventArgs : EventArgs
    {
        NetworkAnalystLayer _naLayer;
        NAClassType[] _naClassTypes;
        NASharedSymbologyUpdateModeType _sharedSymbologyUpdateModeType;
        NALayerDynamicSymbologyMode? _dynamicSymbologyMode;

        internal NASharedSymbologyUpdatedEventArgs(NetworkAnalystLayer naLayer, NAClassType[] naClassTypes,
            NASharedSymbologyUpdateModeType sharedSymbologyUpdateModeType = NASharedSymbologyUpdateModeType.ResetSymbology, 
            NALayerDynamicSymbologyMode? dynamicSymbologyMode = null)
        {
            _naLayer = naLayer;
            _naClassTypes = naClassTypes;
            _sharedSymbologyUpdateModeType = sharedSymbologyUpdateModeType;
            _dynamicSymbologyMode = dynamicSymbologyMode;
        }

        internal NetworkAnalystLayer ParentLayer => _naLayer;

        internal NAClassType[] UpdatedSubLayersNAClassTypes => _naClassTypes;

        internal NASharedSymbologyUpdateModeType SharedSymbologyUpdateModeType => _sharedSymbologyUpdateModeType;

        internal NALayerDynamicSymbologyMode? DynamicSymbologyMode => _dynamicSymbologyMode;
    }

    /// <summary>
    /// Event published when the shared symbology of a network analysis layer's sub-layers is
    /// updated. Only this assembly can publish it.
    /// </summary>
    public sealed class NASharedSymbologyUpdatedEvent : CompositePresentationEvent<NASharedSymbologyUpdatedEventArgs>
    {
        //Make the constructor internal in order to prevent clients from instantiating instances of the event.
        internal NASharedSymbologyUpdatedEvent() { }

        // Following methods explicitly provide strongly typed access to the associated event.
        // DO NOT add calls to the base class for these methods as the base implementation will fail, by design.

        public static SubscriptionToken Subscribe(Action<NASharedSymbologyUpdatedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<NASharedSymbologyUpdatedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<NASharedSymbologyUpdatedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<NASharedSymbologyUpdatedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<NASharedSymbologyUpdatedEvent>().Unregister(token);
        }

        internal static void Publish(NASharedSymbologyUpdatedEventArgs updatedNASharedSymbologySubRenderersEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<NASharedSymbologyUpdatedEvent>().Broadcast(updatedNASharedSymbologySubRenderersEventArgs);
        }

        #endregion NASharedSymbologyUpdatedEventArgs
    }

}
