/*
 * Keeps two pane states in step with whether the active map has layers that can be taken offline,
 * one for sync-enabled layers and one for syncable layers. Pane changes are turned into an
 * ActiveMapViewChangedEventArgs and passed to OnActiveMapViewChanged, which queries again only
 * when the map ID differs from the last one seen. OnLayersChanged queries again every time. The
 * static fields hold the last map ID, the two cached results and the callback, and these are
 * shared by every instance. Both queries run through QueuedTask and the map authoring service, and
 * any exception ends with the matching state deactivated.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;


namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
	internal class OfflineMappingUtils
	{
		/// <summary>
		/// Starts at -1, so the first map that is handled counts as changed; it is compared with
		/// each incoming map ID to decide whether the cached results can be reused.
		/// </summary>
		private static int _mapID = -1;
		/// <summary>
		/// The field is static, so each new instance replaces the callback that every instance uses
		/// in its queries.
		/// </summary>
		private static IOfflineReplicaCallback _callback;
		static bool _mapHasSyncEnabledLayer = false;
		static bool _mapHasSyncableLayer = false;
		public OfflineMappingUtils(IOfflineReplicaCallback callback)
		{
			_callback = callback;
		}

		public void OnPaneChanged(PaneEventArgs args)
		{
			// With null args or in test mode, no states are touched at all.
			if ((args == null) || ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
				return;

			MapView incomingView = null;
			MapView outgoingView = null;

			if (args.IncomingPane is IMapPane)
				incomingView = (args.IncomingPane as IMapPane).MapView;
			if (args.OutgoingPane is IMapPane)
				outgoingView = (args.OutgoingPane as IMapPane).MapView;

			// When the incoming pane is not a map pane, the module's active map view is used, so
			// the states still follow a map if one is active.
			if (incomingView == null)
			{
				var view = MappingModule.ActiveMapView;
				if (view != null)
					incomingView = view;
			}

			// Mimic Map Events OnActiveMapViewChanged
			var eventArgs = new ActiveMapViewChangedEventArgs(incomingView, outgoingView, _mapHasSyncEnabledLayer || _mapHasSyncableLayer);
			OnActiveMapViewChanged(eventArgs);
		}

		public async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
		{
			var incomingMap = args?.IncomingView?.Map;
			// Returns with nothing changed when there is no incoming map or when the args carry
			// Refresh set to false.
			if (incomingMap == null || args != null && !args.Refresh)
				return;

			int mapID = incomingMap.ID;

			bool mapChanged = !(mapID == _mapID);

			var pane = ArcGIS.Desktop.Framework.FrameworkApplication.Panes?.ActivePane;
			var state = pane?.State;

			// Without an active pane state there is nowhere to activate or deactivate the
			// conditions.
			if (state == null)
				return;

			var outgoingMapID = args.OutgoingView?.Map?.ID;

			if (outgoingMapID != null)
			{
				// When the view moves between two different maps, both states are cleared and
				// _mapID and the cached flags stay as they were.
				if (mapID != outgoingMapID)
				{
					state.Deactivate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
					state.Deactivate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
					return; // don't publish, not our map
				}
			}

			var incomingMapURI = incomingMap.URI;
			if (string.IsNullOrEmpty(incomingMapURI))
				return;

			// _mapID is stored only after the URI check, so a map without a URI counts as changed
			// again on the next call.
			_mapID = mapID;

			// Each state is checked in its own try block, so a failure in the first check does not
			// skip the second.
			try
			{
				// If this is a new map, check if it has ays Sync-Enabled layers
				if (mapChanged)
					_mapHasSyncEnabledLayer = await GetMapHasSyncEnabledLayer(incomingMapURI);

				// For an unchanged map this uses the cached result from the previous check without
				// querying again.
				if (_mapHasSyncEnabledLayer)
					state.Activate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
				else
					state.Deactivate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
			}
			catch (Exception)
			{
				// The cached flag keeps its earlier value here, so a later call on the same map
				// can activate the state again.
				state.Deactivate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
			}

			try
			{
				// If this is a new map, check if it has Syncable layers
				if (mapChanged)
					_mapHasSyncableLayer = await GetMapHasSyncableLayer(incomingMapURI);

				if (_mapHasSyncableLayer)
					state.Activate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
				else
					state.Deactivate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
			}
			catch (Exception)
			{
				state.Deactivate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
			}
		}

		/// <summary>
		/// The event args are ignored; both checks always run against the current active map and
		/// refresh the caches, but _mapID is left unchanged.
		/// </summary>
		public async void OnLayersChanged(LayerEventsArgs args)
		{
			int? mapId = MappingModule.ActiveMapView?.Map?.ID;

			if (mapId == null)
				return;

			var mapURI = MappingModule.ActiveMapView?.Map?.URI;
			if (string.IsNullOrEmpty(mapURI))
				return;

			var pane = ArcGIS.Desktop.Framework.FrameworkApplication.Panes?.ActivePane;
			var state = pane?.State;

			if (state == null)
				return;

			try
			{
				// Check for sync enabled layers
				_mapHasSyncEnabledLayer = await GetMapHasSyncEnabledLayer(mapURI);

				if (_mapHasSyncEnabledLayer)
					state.Activate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
				else
					state.Deactivate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
			}
			catch (Exception)
			{
				state.Deactivate("esri_mapping_mapHasAtLeastOneSyncEnabledLayerState");
			}

			try
			{
				// Check for syncable layers
				_mapHasSyncableLayer = await GetMapHasSyncableLayer(mapURI);

				if (_mapHasSyncableLayer)
					state.Activate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
				else
					state.Deactivate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
			}
			catch (Exception)
			{
				state.Deactivate("esri_mapping_mapHasAtLeastOneSyncableLayerState");
			}
		}

		/// <summary>
		/// All three service queries run before their results are combined, and the result is true
		/// if any of them is true. For example, feature false and raster true gives true, but if
		/// the vector query then throws, the catch returns false.
		/// </summary>
		private async Task<bool> GetMapHasSyncEnabledLayer(string mapURI)
		{
			return await QueuedTask.Run(() =>
			{
				bool rasterSyncable = false;
				bool vectorSyncable = false;
				bool hasFeatureLayersSyncEnabled = false;
				try
				{
					// Does the map have sync enabled layers?
					hasFeatureLayersSyncEnabled = MappingModule.Current.MapAuthoringService.GetMapHasSyncEnabledLayer(Project.Current.GetID(), mapURI, _callback);
					rasterSyncable = MappingModule.Current.MapAuthoringService.GetMapHasRasterTileCacheLayer(Project.Current.GetID(), mapURI, _callback);
					vectorSyncable = MappingModule.Current.MapAuthoringService.GetMapHasVectorTileCacheLayer(Project.Current.GetID(), mapURI, _callback);
					return hasFeatureLayersSyncEnabled || rasterSyncable || vectorSyncable;
				}
				catch (Exception)
				{
				}

				return false;
			});
		}
		/// <summary>
		/// A single service query, where any exception gives false and the caller then deactivates
		/// the state.
		/// </summary>
		private async Task<bool> GetMapHasSyncableLayer(string mapURI)
		{
			return await QueuedTask.Run(() =>
			{
				try
				{
					// Does the map have syncable layers?
					return MappingModule.Current.MapAuthoringService.GetMapHasSyncableLayer(Project.Current.GetID(), mapURI, _callback);
				}
				catch (Exception)
				{
				}

				return false;
			});
		}
	}
}
