using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// A singleton that will manage animated symbology for features.
	/// </summary>
	internal class AnimatedSymbologyManager
	{
		#region Singleton implementation

		/// <summary>
		/// Created on the first call to Instance. Creating it also subscribes the manager to the
		/// map and project events below.
		/// </summary>
		static AnimatedSymbologyManager _instance;

		// Symbol Style layers and symbol lookup
		private Dictionary<string, Dictionary<string, List<CIMObject>>> _animatedLayerLookup = new Dictionary<string, Dictionary<string, List<CIMObject>>>();
		/// <summary>
		/// Guards both dictionary levels. Every read or write of _animatedLayerLookup and its inner
		/// dictionaries and lists happens inside this lock, and C# allows no await while it is
		/// held.
		/// </summary>
		private object _animatedLayerLookupLock = new object();

		/// <summary>
		/// Handlers are registered on the first Instance call, so events raised before that call
		/// are not seen.
		/// </summary>
		protected AnimatedSymbologyManager()
		{
			//The constructor is protected to enforce singleton
			//Listen to layer member condition properties changed
			MapMemberPropertiesChangedEvent.Subscribe(OnLayerPropertyChanged, false);

			LayersRemovedEvent.Subscribe(OnLayerRemoved, false);

			LayersAddedEvent.Subscribe(OnLayerAdded, false);

			MapRemovedEvent.Subscribe(OnMapRemoved, false);

			ProjectOpenedEvent.Subscribe(OnProjectOpened, false);

			ProjectClosedEvent.Subscribe(OnProjectClosed, false);
		}

		~AnimatedSymbologyManager()
		{
			MapMemberPropertiesChangedEvent.Unsubscribe(OnLayerPropertyChanged);

			LayersRemovedEvent.Unsubscribe(OnLayerRemoved);

			LayersAddedEvent.Unsubscribe(OnLayerAdded);

			MapRemovedEvent.Unsubscribe(OnMapRemoved);

			ProjectOpenedEvent.Unsubscribe(OnProjectOpened);

			ProjectClosedEvent.Unsubscribe(OnProjectClosed);
		}

		public static AnimatedSymbologyManager Instance()
		{
			if (_instance == null)
				_instance = new AnimatedSymbologyManager();

			return _instance;
		}

		#endregion Singleton implementation

		#region Animated symbols

		/// <summary>
		/// Returns (hasAnimatedSymbols, hasWaterFills) across all layers of the map. A map missing
		/// from the lookup is first queried from the style service. An empty URI, a map still
		/// absent after the query, or any exception gives (false, false).
		/// </summary>
		public async Task<Tuple<bool, bool>> GetMapHasAnimatedSymbols(string mapURI)
		{
			var hasAnimatedSymbols = false;
			var hasWaterFills = false;

			if (String.IsNullOrEmpty(mapURI))
				return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

			try
			{
				// check if we have the map
				var hasMapInLookup = false;
				lock (_animatedLayerLookupLock)
				{
					hasMapInLookup = _animatedLayerLookup.ContainsKey(mapURI);
				}
				// get from the server
				if (!hasMapInLookup)
				{
					await CheckMapHasAnimatedSymbols(mapURI);
					lock (_animatedLayerLookupLock)
					{
						hasMapInLookup = _animatedLayerLookup.ContainsKey(mapURI);
					}
					if (!hasMapInLookup)
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);
				}
				lock (_animatedLayerLookupLock)
				{
					// Checked again under a fresh lock because OnMapRemoved or a project open or
					// close can remove the entry between the two locks.
					if (!_animatedLayerLookup.ContainsKey(mapURI))
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

					var animatedLookup = _animatedLayerLookup[mapURI];
					if (animatedLookup == null)
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

					foreach (var layerPair in animatedLookup)
					{
						if (String.IsNullOrEmpty(layerPair.Key))
							continue;
						if (layerPair.Value == null)
							continue;
						foreach (var aCIMObject in layerPair.Value)
						{
							// Every entry of this layer's list is checked, so one layer can set
							// both flags.
							if (aCIMObject is CIMAnimatedSymbolProperties)
							{
								hasAnimatedSymbols = true;
								continue;
							}
							else if (aCIMObject is CIMWaterFill)
							{
								hasWaterFills = true;
								continue;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.GetMapHasAnimatedSymbols. Ex: {ex}");
			}
			return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);
		}

		// query style from the service. time consuming cause to server call
		public async Task<Tuple<bool, bool>> GetLayerHasAnimatedSymbols(string mapURI, string layerURI)
		{
			// Follows the same lookup path as GetMapHasAnimatedSymbols, but for one layer key. A
			// layer absent from a known map gives (false, false) without a new query.
			var hasAnimatedSymbols = false;
			var hasWaterFills = false;

			if (String.IsNullOrEmpty(mapURI) || String.IsNullOrEmpty(layerURI))
				return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

			try
			{
				// check if we have the map and layer
				var hasMapInLookup = false;
				lock (_animatedLayerLookupLock)
				{
					hasMapInLookup = _animatedLayerLookup.ContainsKey(mapURI);
				}
				// check if we already have the map in the lookup and get from the server
				if (!hasMapInLookup)
				{
					await CheckMapHasAnimatedSymbols(mapURI);
					lock (_animatedLayerLookupLock)
					{
						hasMapInLookup = _animatedLayerLookup.ContainsKey(mapURI);
					}
					if (!hasMapInLookup)
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);
				}
				lock (_animatedLayerLookupLock)
				{
					if (!_animatedLayerLookup.ContainsKey(mapURI))
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

					var animatedLookup = _animatedLayerLookup[mapURI];
					if (animatedLookup == null)
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

					if (!animatedLookup.ContainsKey(layerURI))
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

					var cimObjectList = animatedLookup[layerURI];
					if (cimObjectList == null)
						return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);

					foreach (var aCIMObject in cimObjectList)
					{
						if (aCIMObject is CIMAnimatedSymbolProperties)
						{
							hasAnimatedSymbols = true;
							continue;
						}
						else if (aCIMObject is CIMWaterFill)
						{
							hasWaterFills = true;
							continue;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.GetLayerHasAnimatedSymbols. Ex: {ex}");
			}
			return new Tuple<bool, bool>(hasAnimatedSymbols, hasWaterFills);
		}

		/// <summary>
		/// Runs a full-map query. An existing entry is emptied first but its key is kept, so the
		/// map stays known even if the query finds nothing.
		/// </summary>
		private async Task CheckMapHasAnimatedSymbols(string mapURI)
		{
			if (String.IsNullOrEmpty(mapURI))
				return;

			lock (_animatedLayerLookupLock)
			{
				// Initialize symbols list
				if (_animatedLayerLookup.ContainsKey(mapURI))
					_animatedLayerLookup[mapURI].Clear();
			}

			if (Project.Current == null)
				return;

			// get the project id
			var projectId = Project.Current.GetID();
			// A negative project id stops the query, and the entry cleared above stays empty.
			if (projectId < 0 || String.IsNullOrEmpty(mapURI))
				return;

			// Query style
			List<KeyValuePair<string, CIMObject>> layerAnimatedSymbols = null;
			// The style service is called inside QueuedTask.Run. A failure there is logged and
			// leaves layerAnimatedSymbols null.
			await QueuedTask.Run(() =>
			{
				try
				{
					layerAnimatedSymbols = DeserializeAnimatedSymbols(
						MappingModule.Current.StyleService.QueryMapHasAnimatedSymbols(projectId, mapURI));
				}
				catch (Exception ex)
				{
					Utilities.LogError($"AnimatedSymbologyManager.CheckMapHasAnimatedSymbols.DeserializeAnimatedSymbols. Ex: {ex}");
				}
			});

			// Returning here adds no map entry and publishes no event. A map never seen before
			// that has nothing found is therefore queried again on its next request.
			if (layerAnimatedSymbols == null || layerAnimatedSymbols.Count < 1)
				return;

			UpdateAnimatedLayerLookup(mapURI, layerAnimatedSymbols);
		}

		/// <summary>
		/// Returns true only when the map was unknown and a full-map query was run. Callers then
		/// skip their per-layer query because that query already covered every layer.
		/// </summary>
		private async Task<bool> AddNewMap(string mapURI)
		{
			var containsMap = false;
			lock (_animatedLayerLookupLock)
			{
				// check if its a new map
				containsMap = _animatedLayerLookup.ContainsKey(mapURI);
			}
			if (!containsMap)
				await CheckMapHasAnimatedSymbols(mapURI);

			return !containsMap;
		}

		private void ResetHasAnimatedSymbols()
		{
			var mapKeys = new List<string>();
			// Keys are copied so the change events can be published after the lock is released.
			lock (_animatedLayerLookupLock)
			{
				foreach (var mapEntry in _animatedLayerLookup)
					mapKeys.Add(mapEntry.Key);
				_animatedLayerLookup.Clear();
			}
			foreach (var mapKey in mapKeys)
				MapSymbolAnimationChangedEvent.Publish(new MapSymbolAnimationChangedEventArgs(mapKey));
		}

		// populates _animatedLayerLookup
		private void UpdateAnimatedLayerLookup(string mapURI, List<KeyValuePair<string, CIMObject>> layerAnimatedSymbols)
		{
			if (String.IsNullOrEmpty(mapURI))
				return;

			// no animated symbols or water fills
			if (!(layerAnimatedSymbols?.Count > 0))
			{
				// Published even with nothing to add, so listeners still refresh.
				MapSymbolAnimationChangedEvent.Publish(new MapSymbolAnimationChangedEventArgs(mapURI));
				return;
			}

			// turn into lookup
			lock (_animatedLayerLookupLock)
			{
				// get the existing map
				Dictionary<string, List<CIMObject>> mapLookup = null;
				if (_animatedLayerLookup.ContainsKey(mapURI))
					mapLookup = _animatedLayerLookup[mapURI];
				// create a new map lookup
				if (mapLookup == null)
				{
					mapLookup = new Dictionary<string, List<CIMObject>>();
					_animatedLayerLookup[mapURI] = mapLookup;
				}
				// create a new map layer lookup
				foreach (var layerSymbol in layerAnimatedSymbols)
				{
					try
					{
						var layerKey = layerSymbol.Key;
						if (String.IsNullOrEmpty(layerKey))
							continue;

						// check if the layer is already in the lookup
						List<CIMObject> cimObjectList = null;
						// Entries with the same layer key go into one list. The first entry
						// creates and stores it, and later ones find it and append to it.
						if (mapLookup.ContainsKey(layerKey))
							cimObjectList = mapLookup[layerKey];
						else
							cimObjectList = new List<CIMObject>();

						// add all active animations - using the style info only
						var animSymbolProps = layerSymbol.Value as CIMAnimatedSymbolProperties;
						if (animSymbolProps != null)
							cimObjectList.Add(animSymbolProps);

						// add water fill property
						var waterFill = layerSymbol.Value as CIMWaterFill;
						if (waterFill != null)
							cimObjectList.Add(waterFill);

						// update the layer lookup
						if (cimObjectList.Count > 0 && !mapLookup.ContainsKey(layerKey))
							mapLookup[layerKey] = cimObjectList;
					}
					catch (Exception ex)
					{
						Utilities.LogError($"AnimatedSymbologyManager.UpdateAnimatedLayerLookup. Ex: {ex}");
					}
				}
			}
			MapSymbolAnimationChangedEvent.Publish(new MapSymbolAnimationChangedEventArgs(mapURI));
		}

		// deserialize animated symbols, tuple.key(style item), tuple.value(style hex)
		private static List<KeyValuePair<string, CIMObject>> DeserializeAnimatedSymbols(string[] layerAnimatedSymbols)
		{
			// Input is a flat array of pairs: an even index holds the layer key and the next odd
			// index holds the serialized CIM. For length 5, indexes 0–3 form two pairs and index 4
			// is ignored. A length below 2 gives an empty list.
			var cimObjects = new List<KeyValuePair<string, CIMObject>>();
			if (layerAnimatedSymbols == null || layerAnimatedSymbols.Length < 2)
				return cimObjects;

			for (int i = 0; i < (int)(layerAnimatedSymbols.Length / 2); i++)
			{
				try
				{
					var styleKey = layerAnimatedSymbols[i * 2];
					if (String.IsNullOrEmpty(styleKey))
						continue;

					// Values that fail to deserialize, or are neither CIMAnimatedSymbolProperties
					// nor CIMWaterFill, are dropped without logging.
					var styleValue = layerAnimatedSymbols[(i * 2) + 1];
					// get the cim item
					CIMObject aCIMObject = null;
					// uses deserializeCIM with version check - '1.0' else uses base serialize
					aCIMObject = XmlUtil.DeserializeCIMObject(styleValue);

					// needs to be the 'right cim type'
					if (aCIMObject is CIMAnimatedSymbolProperties || aCIMObject is CIMWaterFill)
					{
						// add the animated symbol or water fill to the lookup
						cimObjects.Add(new KeyValuePair<string, CIMObject>(styleKey, aCIMObject));
					}
				}
				catch (Exception)
				{
					// Could not deserialize to object so cannot be CIMAnimatedSymbolProperties or CIMWaterFill
				}
			}

			return cimObjects;
		}

		// recursive function to get layer candidates by mapURI
		private static void GetAnimatedLayerCandidates(Layer layer, string mapURI, ref List<Layer> candidates)
		{
			// Composite layers are not added themselves; their flattened children are checked
			// instead.
			var compositeLayer = layer as CompositeLayer;
			if (compositeLayer != null)
			{
				var childLayers = compositeLayer.GetLayersAsFlattenedList();
				foreach (var childLayer in childLayers)
				{
					GetAnimatedLayerCandidates(childLayer, mapURI, ref candidates);

				}
				return;
			}
			// Only feature layers in the requested map with a non-empty URI become candidates.
			if (layer.LayerType != typeof(CIMFeatureLayer).Name)
				return;
			if (String.IsNullOrEmpty(layer.Map.URI) || layer.Map.URI != mapURI)
				return;
			if (String.IsNullOrEmpty(layer.URI))
				return;
			candidates.Add(layer);
		}

		// get the candidates layers by map
		private static List<Layer> GetAnimatedLayerCandidates<T>(string mapURI, IEnumerable<T> layers)
		{
			var candidates = new List<Layer>();
			if (String.IsNullOrEmpty(mapURI))
				return candidates;

			foreach (var anItem in layers)
			{
				var aLayer = anItem as Layer;
				if (aLayer != null)
				{
					GetAnimatedLayerCandidates(aLayer, mapURI, ref candidates);
				}
			}
			return candidates;
		}

		// check for renderer changes
		private async void OnLayerPropertyChanged(MapMemberPropertiesChangedEventArgs args)
		{
			try
			{
				// only renderer and scene layer type changes
				if (!args.EventHints.Contains(MapMemberEventHint.Renderer) &&
						!args.EventHints.Contains(MapMemberEventHint.SceneLayerType))
					return;

				if (!(args.MapMembers?.Count() > 0))
					return;

				// The map URI comes from the first member only. Members of other maps are dropped
				// by the candidate filter.
				var mapURI = args.MapMembers.First()?.Map?.URI;
				if (String.IsNullOrEmpty(mapURI))
					return;

				// check if its a new map and get from the server
				if (await AddNewMap(mapURI))
					return;

				// get test layers to query for animated symbols
				var candidates = GetAnimatedLayerCandidates(mapURI, args.MapMembers);
				if (candidates == null || candidates.Count < 1)
					return;

				// A scene layer type change without a renderer hint is handled like an added
				// layer.
				var eventType = AnimatedLayerEventType.Added;
				if (args.EventHints.Contains(MapMemberEventHint.Renderer))
					eventType = AnimatedLayerEventType.Renderer;

				await OnAnimatedLayerChanged(mapURI, candidates, eventType);
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.OnLayerPropertyChanged. Ex: {ex}");
			}
		}

		// clean up and reset
		private async void OnLayerRemoved(LayerEventsArgs args)
		{
			try
			{
				if (!(args?.Layers?.Count() > 0))
					return;

				var mapURI = args.Layers.First()?.Map?.URI;
				if (String.IsNullOrEmpty(mapURI))
					return;

				// check if its a new map and get from the server
				if (await AddNewMap(mapURI))
					return;

				// get layer candidates based on mapURI
				var candidates = GetAnimatedLayerCandidates(mapURI, args.Layers);
				if (candidates == null || candidates.Count < 1)
					return;

				await OnAnimatedLayerChanged(mapURI, candidates, AnimatedLayerEventType.Removed);
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.OnLayerRemoved. Ex: {ex}");
			}
		}

		private async void OnLayerAdded(LayerEventsArgs args)
		{
			try
			{
				if (!(args?.Layers?.Count() > 0))
					return;

				var mapURI = args.Layers.First()?.Map?.URI;
				if (String.IsNullOrEmpty(mapURI))
					return;

				// check if its a new map and get from the server
				if (await AddNewMap(mapURI))
					return;

				// get layer candidates based on mapURI and layer type for animated symbols
				var candidates = GetAnimatedLayerCandidates(mapURI, args.Layers);
				if (candidates == null || candidates.Count < 1)
					return;

				await OnAnimatedLayerChanged(mapURI, candidates, AnimatedLayerEventType.Added);
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.OnLayerAdded. Ex: {ex}");
			}
		}

		// clean up and reset
		private void OnMapRemoved(MapRemovedEventArgs args)
		{
			if (args == null)
				return;

			try
			{
				// Removing a map drops its cached entry but publishes no event.
				var mapURI = args.MapPath;
				if (String.IsNullOrEmpty(mapURI))
					return;

				// check if the lookup contains the map and remove
				lock (_animatedLayerLookupLock)
				{
					if (!_animatedLayerLookup.ContainsKey(mapURI))
						return;

					_animatedLayerLookup.Remove(mapURI);
				}
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.OnMapRemoved. Ex: {ex}");
			}
		}

		private enum AnimatedLayerEventType
		{
			Renderer,
			Added,
			Removed
		};

		// handle renderer, layer removed and layer added events
		private async Task OnAnimatedLayerChanged(string mapURI, IEnumerable<Layer> layers, AnimatedLayerEventType eventType)
		{
			try
			{
				// The first layer must be a feature layer of this map. Lists built by
				// GetAnimatedLayerCandidates always meet this.
				if (Project.Current == null || String.IsNullOrEmpty(mapURI) || layers == null || layers.Count() < 1 ||
					layers.First()?.LayerType != typeof(CIMFeatureLayer).Name || layers.First()?.Map?.URI != mapURI)
					return;

				// get the project id
				var projectId = Project.Current.GetID();
				if (projectId < 0)
					return;

				// delete the layers from the lookup 
				// (base layers do not necessarily have style items and the old animaiton has to reset)
				lock (_animatedLayerLookupLock)
				{
					// get the existing map
					Dictionary<string, List<CIMObject>> mapLookup = null;
					if (_animatedLayerLookup.ContainsKey(mapURI))
						mapLookup = _animatedLayerLookup[mapURI];
					// create a new map lookup
					if (mapLookup == null)
					{
						mapLookup = new Dictionary<string, List<CIMObject>>();
						_animatedLayerLookup[mapURI] = mapLookup;
					}
					// remove the layers from the lookup
					foreach (var aLayer in layers)
					{
						if (aLayer.Map.URI != mapURI)
							continue;

						// if the layer exists, remove it 
						if (mapLookup.ContainsKey(aLayer.URI))
							mapLookup.Remove(aLayer.URI);
					}
				}

				// reset the layer events if they have been removed
				if (eventType == AnimatedLayerEventType.Removed)
				{
					// Removed layers need no query. Their entries are already gone, so listeners
					// are only told to refresh.
					MapSymbolAnimationChangedEvent.Publish(new MapSymbolAnimationChangedEventArgs(mapURI));
					return;
				}

				// get the layer uris
				var layerPaths = new List<string>();
				foreach (var aLayer in layers)
					layerPaths.Add(aLayer.URI);

				// query style
				List<KeyValuePair<string, CIMObject>> layerAnimatedSymbols = null;
				await QueuedTask.Run(() =>
				{
					try
					{
						layerAnimatedSymbols = DeserializeAnimatedSymbols(
							MappingModule.Current.StyleService.QueryLayersHaveAnimatedSymbols(projectId, mapURI, layerPaths.ToArray()));
					}
					catch (Exception ex)
					{
						Utilities.LogError($"AnimatedSymbologyManager.OnAnimatedLayerChanged.QueuedTask. Ex: {ex}");
					}
				});

				// An event is published even when nothing is found, so a renderer change that
				// dropped an animation still reaches listeners.
				if (!(layerAnimatedSymbols?.Count > 0))
				{
					MapSymbolAnimationChangedEvent.Publish(new MapSymbolAnimationChangedEventArgs(mapURI));
					return;
				}
				UpdateAnimatedLayerLookup(mapURI, layerAnimatedSymbols);
			}
			catch (Exception ex)
			{
				Utilities.LogError($"AnimatedSymbologyManager.OnAnimatedLayerChanged. Ex: {ex}");
			}
		}

		private void OnProjectOpened(ProjectEventArgs eventArgs)
		{
			// Opening or closing a project drops every cached map and notifies listeners once for
			// each map.
			ResetHasAnimatedSymbols();
		}

		private void OnProjectClosed(ProjectEventArgs eventArgs)
		{
			ResetHasAnimatedSymbols();
		}

		#endregion Animated symbols
	}
}
