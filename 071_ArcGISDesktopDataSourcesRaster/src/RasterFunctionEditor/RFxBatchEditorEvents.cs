/*
 * Defines an application-wide event announcing that a batch edit has processed items of a mosaic
 * layer. Each static helper fetches the RFxBatchEditorEvent instance from
 * FrameworkApplication.EventAggregator, so publishers and subscribers meet only through the
 * aggregator. RFxBatchEditorEventArgs carries the layer and the object IDs of the processed items.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal sealed class RFxBatchEditorEventArgs : EventArgs
    {
        public HybridLayerWrapper MosaicLayer { get; private set; }
        public IReadOnlyList<int> ProcessedItemOIDs { get; private set; }

        public RFxBatchEditorEventArgs(HybridLayerWrapper mosaicLayer, IReadOnlyList<int> oids)
        {
            MosaicLayer = mosaicLayer;
            ProcessedItemOIDs = oids;
        }
    }

    internal sealed class RFxBatchEditorEvent : CompositePresentationEvent<RFxBatchEditorEventArgs>
    {
        /// <summary>
        /// Returns a token that the token overload of Unsubscribe accepts. The action overload
        /// removes the subscription by its delegate instead.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<RFxBatchEditorEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<RFxBatchEditorEvent>().Register(action, keepSubscriberAlive);
        }
        public static void Unsubscribe(Action<RFxBatchEditorEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<RFxBatchEditorEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<RFxBatchEditorEvent>().Unregister(token);
        }

        public static void Publish(RFxBatchEditorEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<RFxBatchEditorEvent>().Broadcast(args);
        }

        /// <summary>
        /// This overload wraps the layer and IDs in new event arguments before broadcasting.
        /// </summary>
        public static void Publish(HybridLayerWrapper mosaicLayer, IReadOnlyList<int> oids)
        {
            FrameworkApplication.EventAggregator.GetEvent<RFxBatchEditorEvent>()
                .Broadcast(new RFxBatchEditorEventArgs(mosaicLayer, oids));
        }
    }
}
