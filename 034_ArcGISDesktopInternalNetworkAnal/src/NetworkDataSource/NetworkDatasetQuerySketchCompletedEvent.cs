using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Windows.Input;
using View = ArcGIS.Desktop.Internal.Mapping.View;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
    /// <summary>
    /// Published by the network data source sketch tools when a query sketch is finished; the explore
    /// dock pane queries the network elements (or locations) under the sketch.
    /// </summary>
    internal sealed class NetworkDatasetQuerySketchCompletedEvent : CompositePresentationEvent<NetworkDatasetQuerySketchToolEventArgs>
    {
        public static SubscriptionToken Subscribe(System.Action<NetworkDatasetQuerySketchToolEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetQuerySketchCompletedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(System.Action<NetworkDatasetQuerySketchToolEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetQuerySketchCompletedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetQuerySketchCompletedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publishes the finished sketch with the keyboard modifiers held when it was finished.
        /// </summary>
        internal static void Publish(NetworkQueryCategory category, View targetView, MapView activeMapView, Geometry finishedSketch)
        {
            var modifierKeys = FrameworkApplication.TestMode ? ModifierKeys.None : Keyboard.Modifiers;
            FrameworkApplication.EventAggregator.GetEvent<NetworkDatasetQuerySketchCompletedEvent>().Broadcast(
                new NetworkDatasetQuerySketchToolEventArgs(category, targetView, activeMapView, finishedSketch, modifierKeys));
        }
    }

    /// <summary>
    /// The finished query sketch: what it queries, the view it was drawn in and the keys held.
    /// </summary>
    internal sealed class NetworkDatasetQuerySketchToolEventArgs : System.EventArgs
    {
        public NetworkDatasetQuerySketchToolEventArgs(NetworkQueryCategory category, View targetView, MapView activeMapView, Geometry finishedSketch, ModifierKeys modifierKeys)
        {
            Category = category;
            TargetView = targetView;
            ActiveMapView = activeMapView;
            FinishedSketch = finishedSketch;
            ModifierKeys = modifierKeys;
        }

        public NetworkQueryCategory Category { get; }

        public View TargetView { get; }

        public MapView ActiveMapView { get; }

        public Geometry FinishedSketch { get; }

        public ModifierKeys ModifierKeys { get; }
    }
}
