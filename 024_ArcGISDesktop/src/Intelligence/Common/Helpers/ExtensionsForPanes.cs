using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
    internal static class ExtensionsForPanes
    {
        #region Extension methods

        /// <summary>
        /// Holds MapViewInitializedEvent subscription tokens, keyed by the action that was
        /// subscribed, so that each one can be unsubscribed later.
        /// </summary>
        static readonly Dictionary<object, SubscriptionToken> _subscriptionTokens
            = new Dictionary<object, SubscriptionToken>();

        /// <summary>
        /// The action must already be a key, because the indexer throws KeyNotFoundException for a
        /// missing key.
        /// </summary>
        static void ClearSubscriptionEvent(Action action)
        {
            MapViewInitializedEvent.Unsubscribe(_subscriptionTokens[action]);
            _subscriptionTokens[action] = null;
            _subscriptionTokens.Remove(action);
        }

        /// <summary>
        /// Closes the pane only when the closed map has the associated URI and no more than one map
        /// pane remains for that map.
        /// </summary>
        public static async Task OnMapPaneClosed_ClosePaneIfAllMapPanesAreClosedAsync(this Pane pane, string associatedMapUri, MapClosedEventArgs args)
        {
            if (pane == null)
                return;

            if (string.IsNullOrWhiteSpace(associatedMapUri))
                return;

            var closedMapURI = args.MapPane?.MapView?.Map?.URI ?? string.Empty;
            if (string.IsNullOrWhiteSpace(closedMapURI))
                return;

            // The comparison is ordinal and case-sensitive, so URIs that differ only by case do
            // not match.
            if (!string.Equals(closedMapURI, associatedMapUri))
                return;

            ArcGIS.Desktop.Mapping.Map map = null;

            // If the pane is a map-related pane, use its connected map to get the map panes
            if (pane is TOCActiveMapViewProviderPane)
                map = (pane as TOCActiveMapViewProviderPane).MapView?.Map;

            // If the pane doesn't have its own connected map, look the map up by its URI
            if (Modules.InternalMappingModule != null)
                if (map == null)
                    map = await Modules.InternalMappingModule.GetMapAsync(associatedMapUri);

            if (map == null)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Error, "No map found.");
                return;
            }

            // When a map is closed but it is not the last map (multiple maps view), then close only the map pane
            var mapPanes = Modules.InternalMappingModule?.GetMapPanes(map);
            // A null list, or a count of 0 or 1, falls through and closes the pane.
            if (mapPanes != null && mapPanes.Count > 1)
                return;

            // The last map pane was closed, so close this pane too
            pane.Close();
        }
        #endregion
    }
}
