/*
 * Wraps a framework event-aggregator event that announces changes to layer search options, so
 * callers can subscribe, unsubscribe and publish through static helpers without fetching the event
 * themselves. Each helper looks the event up by type on every call and forwards to Register,
 * Unregister or Broadcast.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	internal sealed class LayerSearchOptionsChangedEvent : CompositePresentationEvent<LayerSearchOptionsChangedEventArgs>
	{
		public static SubscriptionToken Subscribe(System.Action<LayerSearchOptionsChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return
				FrameworkApplication.EventAggregator.GetEvent<LayerSearchOptionsChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(System.Action<LayerSearchOptionsChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<LayerSearchOptionsChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Lets a subscriber remove itself with the token returned by Subscribe when it has not
		/// kept the original delegate.
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<LayerSearchOptionsChangedEvent>().Unregister(token);
		}

		public static void Publish(LayerSearchOptionsChangedEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<LayerSearchOptionsChangedEvent>().Broadcast(args);
		}
	}

	internal class LayerSearchOptionsChangedEventArgs : System.EventArgs
	{
		private readonly LayerSearchMode? _searchMode;
		private readonly LayerSearchFilter? _filter;

		/// <summary>
		/// Either value may be null, so subscribers should check HasValue before reading SearchMode
		/// or SearchFilter.
		/// </summary>
		public LayerSearchOptionsChangedEventArgs(LayerSearchMode? mode, LayerSearchFilter? filter)
		{
			_searchMode = mode;
			_filter = filter;
		}

		public LayerSearchMode? SearchMode
		{
			get { return _searchMode; }
		}

		public LayerSearchFilter? SearchFilter
		{
			get { return _filter; }
		}
	}
}
