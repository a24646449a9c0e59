using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
    /// <summary>
    /// Published when the schema of a network dataset changes; the explore dock pane requeries the
    /// schema when the dataset is the one it is connected to.
    /// </summary>
    internal sealed class NetworkDatasetSchemaChangedEvent : CompositePresentationEvent<NetworkDatasetSchemaChangedEventArgs>
    {
        public static SubscriptionToken Subscribe(System.Action<NetworkDatasetSchemaChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetSchemaChangedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<NetworkDatasetSchemaChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetSchemaChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetSchemaChangedEvent>().Unregister(token);
        }

        internal static void Publish(NetworkDatasetSchemaChangedEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetSchemaChangedEvent>().Broadcast(args);
        }
    }

    /// <summary>
    /// The item info value of the network dataset whose schema changed.
    /// </summary>
    internal sealed class NetworkDatasetSchemaChangedEventArgs : System.EventArgs
    {
        public NetworkDatasetSchemaChangedEventArgs(ItemInfoValue? schemaIIV)
        {
            SchemaIIV = schemaIIV;
        }

        public ItemInfoValue? SchemaIIV { get; }
    }
}
