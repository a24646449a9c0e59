/*
 * Keeps MapViewInitializedEvent subscription tokens keyed by an object, here the Action a
 * subscription was made for. An entry is removed by unsubscribing its token and dropping it from
 * the dictionary.
 */
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForPanes
	{
		#region private member(s)
		private static readonly Dictionary<object, SubscriptionToken> _subscriptionTokens
			= new Dictionary<object, SubscriptionToken>();

		private static void ClearSubscriptionEvent(System.Action action)
		{
			// The key must be present, because the dictionary indexer throws KeyNotFoundException
			// otherwise.
			MapViewInitializedEvent.Unsubscribe(_subscriptionTokens[action]);
			_subscriptionTokens[action] = null;
			_subscriptionTokens.Remove(action);
		}
		#endregion
	}
}
