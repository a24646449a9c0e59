/*
 * Keeps an ordered, lock-guarded list of CategoryLayer entries, one for each polygon or multipatch
 * feature layer (shape types mitaDorPolygon and mitaDorMultiPatch) in the active map, each holding
 * symbol previews and per-class rendering info. The constructor subscribes to map events.
 * Switching to a 2D map rebuilds the list through LoadLayersCache, and switching to a scene
 * empties it. The add, remove, move and property-change handlers patch the list in place and then
 * publish a matching category-layer event. Entries are built inside QueuedTask.Run because they
 * read layer renderers, and every change to the list happens under _lockLayersCache.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows.Media;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Events;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading;
using System.Text.RegularExpressions;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	internal class IndoorsLayerCache : IDisposable
	{
		/// <summary>
		/// Every read and write of _layersCache takes this lock; since C# forbids await inside a
		/// lock, any await in a method happens before or between separate lock holds.
		/// </summary>
		private object _lockLayersCache = new object();
		private List<CategoryLayer> _layersCache = new List<CategoryLayer>();
		private bool _isAppClosing = false;
		/// <summary>
		/// Id of the map whose layers were last loaded; -1 means none yet. ActiveMapViewChanged
		/// skips reloading when the incoming map has this id.
		/// </summary>
		private int LastActiveMapId { get; set; } = -1;
		private bool _disposed;

		public IndoorsLayerCache()
		{
			//Subscribe for map layer events...
			ActiveMapViewChangedEvent.Subscribe(ActiveMapViewChanged); // to retrieve layers when active map view is changed
			ApplicationClosingEvent.Subscribe(OnAppClosing);  // to clear cache when app close
			LayersAddedEvent.Subscribe(OnLayerAdded);  // to add layer to cache after it is added
			LayersMovedEvent.Subscribe(OnLayersMovedEvent); // to update index after layers are moved
			LayersRemovedEvent.Subscribe(OnLayerRemoved); // to remove layer from cache after it is removed.
			MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged); // to update renderer related information of the layer after renderer is changed.
		}

		/// <summary>
		/// Set to true after a successful load or a scene empty, and never set back to false by
		/// this class.
		/// </summary>
		public bool IsReady
		{
			get;
			set;
		} = false;

		#region dispose
		/// <summary>
		/// Runs Dispose if the object is collected without an explicit call.
		/// </summary>
		~IndoorsLayerCache()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				// Set first so that a repeated call, including the one from the finalizer, returns
				// at once.
				_disposed = true;

				ActiveMapViewChangedEvent.Unsubscribe(ActiveMapViewChanged);
				ApplicationClosingEvent.Unsubscribe(OnAppClosing);
				LayersAddedEvent.Unsubscribe(OnLayerAdded);
				LayersMovedEvent.Unsubscribe(OnLayersMovedEvent);
				LayersRemovedEvent.Unsubscribe(OnLayerRemoved);
				MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);

				lock (_lockLayersCache)
				{
					_layersCache.Clear();
				}
			}
		}
		#endregion

		internal ObservableCollection<CategoryLayer> GetCachedLayers()
		{
			ObservableCollection<CategoryLayer> cachedLayers = new ObservableCollection<CategoryLayer>();

			lock (_lockLayersCache)
			{
				// Converting under the lock keeps the handlers from editing the list midway
				// through the conversion.
				cachedLayers = _layersCache.ToObservableCollection();
			}
			return cachedLayers;
		}

		internal CategoryLayer FindCachedLayer(string layerUri)
		{
			CategoryLayer cachedLayer = null;
			lock (_lockLayersCache)
			{
				// URIs are compared with string ==, so the match is exact and case-sensitive;
				// returns null when nothing matches.
				cachedLayer = _layersCache.Find((cl) => cl.Layer.URI == layerUri);
			}
			return cachedLayer;
		}

		internal int FindCachedLayerIndex(string layerUri)
		{
			int index = -1;
			lock (_lockLayersCache)
			{
				// Gives the position in the list, or -1 when absent.
				index = _layersCache.FindIndex((cl) => cl.Layer.URI == layerUri);
			}
			return index;
		}

		internal int CachedLayerCount()
		{
			int count = 0;
			lock (_lockLayersCache)
			{
				count = _layersCache.Count;
			}
			return count;
		}

		/// <summary>
		/// Rebuilds the cache from scratch. It returns false without touching the cache when the
		/// app is closing or there is no active map view, and it returns false after logging on any
		/// exception.
		/// </summary>
		internal async Task<bool> LoadLayersCache()
		{
			if (IndoorsExtension.IsAppClosing)
				return false;

			if (MapUtilities.ActiveMapViewInternal == null)
				return false;

			// Set only when unset, so the id recorded by ActiveMapViewChanged is left as it is.
			if (LastActiveMapId == -1)
				LastActiveMapId = MapUtilities.ActiveMapId;

			try
			{
				lock (_lockLayersCache)
				{
					// Cleared before the scan, so readers see an empty or partly filled list while
					// the reload runs.
					_layersCache.Clear();
				}

				bool allFeatLayersCached = true;

				await QueuedTask.Run(async () => {
					var activeMap = MapUtilities.ActiveMap;
					var activeMapFlatFLayerList = activeMap?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();
					if (activeMapFlatFLayerList != null && !activeMapFlatFLayerList.IsEmpty())
					{
						foreach (var fLayer in activeMapFlatFLayerList)
						{
							// Breaking here leaves allFeatLayersCached unchanged, so the method
							// goes on to mark the cache ready with the layers scanned so far.
							if (IndoorsExtension.IsAppClosing)
								break;

							if (fLayer.ShapeType == mitaDorType.mitaDorPolygon || 
								fLayer.ShapeType == mitaDorType.mitaDorMultiPatch)
							{
								// Entries are appended in flattened-list order, so each Index
								// equals its position. With &=, one failure makes the result
								// false, but the loop still adds the remaining layers.
								allFeatLayersCached &= await AddFeatureLayerAsync(fLayer);
							}
						}
					}
				});

				// On failure the partly filled cache stays, but IsReady and the ready event are
				// skipped.
				if (!allFeatLayersCached)
				{
					Logger.Error("Error loading categories layer cache");
					return false;
				}

				IsReady = true;
				IndoorsLayerCacheReadyEvent.Publish(new System.EventArgs());
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Used for scenes. It clears the cache and reports it ready with zero entries, so ready
		/// listeners are told for 3D maps as well.
		/// </summary>
		internal bool EmptyLayersCacheOn3D()
		{
			if (IndoorsExtension.IsAppClosing)
				return false;

			if (MapUtilities.ActiveMapViewInternal == null)
				return false;

			if (LastActiveMapId == -1)
				LastActiveMapId = MapUtilities.ActiveMapId;

			try
			{
				lock (_lockLayersCache)
				{
					_layersCache.Clear();
				}

				IsReady = true;
				IndoorsLayerCacheReadyEvent.Publish(new System.EventArgs());
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
				return false;
			}

			return true;
		}
		
		private Task OnAppClosing(CancelEventArgs arg)
		{
			// ActiveMapViewChanged checks this flag. The handler only records the close and drops
			// all entries; it does not cancel it.
			_isAppClosing = true;
			lock (_lockLayersCache)
			{
				_layersCache.Clear();
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// As an async void handler, it must catch its own exceptions. Each qualifying added layer,
		/// and each qualifying descendant of an added group, is inserted at its logical position by
		/// UpdateLayerCacheOnAdd.
		/// </summary>
		private async void OnLayerAdded(LayerEventsArgs args)
		{
			try
			{
				if (args?.Layers == null)
					return;

				var addedLayers = new List<Layer>(args.Layers);
				List<CategoryLayerInfo> addedLayerInfo = new List<CategoryLayerInfo>();

				await QueuedTask.Run(async () => {
					// Read once for the whole batch and passed to every insert to work out its
					// position.
					var activeMapFeatLayer = MapUtilities.ActiveMap?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();

					foreach (var layer in addedLayers)
					{
						if (layer is FeatureLayer fLayer && 
							(fLayer.ShapeType == mitaDorType.mitaDorPolygon || fLayer.ShapeType == mitaDorType.mitaDorMultiPatch))
						{
							var newCategoryLayer = await UpdateLayerCacheOnAdd(fLayer, activeMapFeatLayer);
							addedLayerInfo.Add(
								new CategoryLayerInfo(newCategoryLayer.Layer.URI,
													  newCategoryLayer.Index,
													  newCategoryLayer));
						}
						else if(layer is GroupLayer gLayer)
						{
							var flatChildLayers = gLayer.GetLayersAsFlattenedList();
							foreach (var child in flatChildLayers)
							{
								if (child is FeatureLayer childFLayer)
								{
									if (childFLayer.ShapeType == mitaDorType.mitaDorPolygon || childFLayer.ShapeType == mitaDorType.mitaDorMultiPatch)
									{
										var newCategoryLayer = await UpdateLayerCacheOnAdd(childFLayer, activeMapFeatLayer);
										addedLayerInfo.Add(
											new CategoryLayerInfo(newCategoryLayer.Layer.URI,
																  newCategoryLayer.Index,
																  newCategoryLayer));
									}
								}
							}
						}
					}
				});
				
				if (addedLayerInfo.Count > 0)
				{
					// Sorted by Index so that listeners get the added entries in ascending order,
					// whatever order the group children came in.
					AddedCategoryLayerEvent.Publish(new AddCategoryLayerEventArgs(addedLayerInfo.OrderBy((c)=>c.Index).ToList()));
				}
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
		}

		/// <summary>
		/// Runs without the MCT, and all list edits share one lock hold. For a feature layer, its
		/// own entry is removed. For a composite layer, every cached entry it contains is removed
		/// and the rest are renumbered.
		/// </summary>
		private void OnLayerRemoved(LayerEventsArgs args)
		{
			try
			{
				if (args?.Layers == null)
					return;

				// The URI list is published only when at least one cached entry was dropped.
				var removedLayers = new List<Layer>(args.Layers);
				var foundLayersToBeRemoved = new List<string>();
				lock (_lockLayersCache) // update cache while holding lock
				{
					foreach (var layer in removedLayers)
					{
						if (layer is FeatureLayer fLayer)
						{
							if (RemoveLayer(fLayer.URI))
								foundLayersToBeRemoved.Add(fLayer.URI);
						}
						else if (layer is CompositeLayer cLayer)
						{
							// URIs are collected first and removed in a second loop, because
							// removing from _layersCache while enumerating it would throw
							// InvalidOperationException.
							foreach(var childCategoryLayer in _layersCache)
							{
								var findChildLayer = cLayer.FindLayer(childCategoryLayer.Layer.URI);

								if (findChildLayer != null)
								{
									var uri = childCategoryLayer.Layer.URI;
									foundLayersToBeRemoved.Add(uri);
								}
							}

							// The list also holds URIs from earlier iterations; RemoveLayer
							// returns false for those that are already gone.
							foreach(var uri in foundLayersToBeRemoved)
							{
								RemoveLayer(uri);
							}

							// Reset the index of the cached layers after removing the child layers, on a group layer removal
							// Indexes will be shifted down by the number of removed layers
							var i = 0;
							// Example: with entries at Index 0, 1, 2 and 3, where the group held 1
							// and 2, the two that remain become 0 and 1.
							foreach (var cachedLayer in _layersCache)
							{
								cachedLayer.Index = i++;
							}
						}
					}
				}


				if (foundLayersToBeRemoved.Count > 0)
				{
					RemovedCategoryLayerEvent.Publish(new RemoveCategoryLayerEventArgs(foundLayersToBeRemoved));
				}
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
		}

		/// <summary>
		/// Finds cached entries that were moved directly or that sit inside a moved group. Only if
		/// any exist does it re-read the map order on the MCT and re-index and re-sort the whole
		/// cache.
		/// </summary>
		private async void OnLayersMovedEvent(LayerEventsArgs args)
		{
			try
			{
				List<string> movedLayerUris = new List<string>();
				lock (_lockLayersCache)
				{
					foreach (var cachedLayer in _layersCache)
					{
						foreach (var movedLayer in args.Layers)
						{
							// a group layer collapses and a child in its hierarchy has been moved
							if(movedLayer.URI == cachedLayer.Layer.URI ||
							   (movedLayer is GroupLayer gLayer && gLayer.FindLayer(cachedLayer.Layer.URI) != null))
							{
								// An entry can be added more than once; only the count is used
								// afterwards.
								movedLayerUris.Add(cachedLayer.Layer.URI);
							}
						}
					}	
				}

				if (movedLayerUris.Count > 0)
				{
					List<string> orderedLayerUris = new List<string>();

					// get sorted feature layer uri by moving
					await QueuedTask.Run(() => {
						var map = MapUtilities.ActiveMap;
						var activeMapFeatLayer = map?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();
						if (activeMapFeatLayer != null && !activeMapFeatLayer.IsEmpty())
						{
							foreach (var fLayer in activeMapFeatLayer)
							{
								if (fLayer.ShapeType == mitaDorType.mitaDorPolygon || 
									fLayer.ShapeType == mitaDorType.mitaDorMultiPatch)
								{
									// Collects only qualifying layers, so a position in this list
									// is the entry's logical index.
									orderedLayerUris.Add(fLayer.URI);
								}
							}
						}
					});

					lock (_lockLayersCache)
					{
						// move layer to reflect new order
						foreach (var cachedLayer in _layersCache)
						{
							// Example: with map order A, B, C and a cache of [A, B, C], moving C
							// to the top gives [C, A, B], so C gets 0, A gets 1 and B gets 2. A
							// URI that is not found gets -1.
							cachedLayer.Index = orderedLayerUris.IndexOf(cachedLayer.Layer.URI);
							if (cachedLayer.Layer.Parent is GroupLayer layerParent)
							{
								cachedLayer.ParentGroupLayerName = layerParent.Name;
							}
							else
							{
								cachedLayer.ParentGroupLayerName = string.Empty;
							}
						}

						_layersCache.Sort((CategoryLayer a, CategoryLayer b) => { return a.Index.CompareTo(b.Index); });
					}
					
					// The event carries the full ordered list of URIs, not just the moved ones.
					ReorderdCategoryLayersEvent.Publish(new ReorderCategoryLayerEventArgs(orderedLayerUris));
				}
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
		}

		/// <summary>
		/// Handles renderer changes on a cached layer or on its parent group by rebuilding that
		/// entry. It handles name changes on uncached qualifying layers by inserting them. It then
		/// rebuilds the affected entry on the MCT and publishes an update.
		/// </summary>
		private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs args)
		{
			try
			{
                await Task.Delay(250);  // to prevent restore of symbol when app is exiting...
				if (IndoorsExtension.IsAppClosing)
					return;

				// Category layers for uncached layers named in a name change are built on the MCT
				// before the cache lock is taken.
				var prebuiltLayers = new Dictionary<string, CategoryLayer>();
				// MakeCategoryLayerAsync awaits, so it cannot run inside the lock below; the
				// entries are built here and only inserted later.
				if (args.EventHints.Contains(MapMemberEventHint.Name))
				{
					await QueuedTask.Run(async () =>
					{
						foreach (var member in args.MapMembers)
						{
							// FindCachedLayer takes the lock itself, and this code runs while the
							// lock is not held.
							if (member is FeatureLayer preLayer && FindCachedLayer(preLayer.URI) == null &&
								preLayer.ConnectionStatus == ConnectionStatus.Connected &&
								(preLayer.ShapeType == mitaDorType.mitaDorPolygon || preLayer.ShapeType == mitaDorType.mitaDorMultiPatch))
								prebuiltLayers[preLayer.URI] = await MakeCategoryLayerAsync(preLayer);
						}
					});
				}

				// if changed layer is a cached feature layer
				CategoryLayerInfo changedLayer = null;

				lock (_lockLayersCache)
				{
					// if member of a feature layer, symbology, definition query, label change
					if (args.MapMembers.Count() == 1)
					{
						// idx counts list positions, so changedLayer.Index names the slot that is
						// replaced later.
						int idx = 0;
						foreach (var cl in _layersCache)
						{
							if ((args.MapMembers.First().URI == cl.Layer.URI &&
								 (args.EventHints.Contains(MapMemberEventHint.BinningPropertiesChanged) ||
								  args.EventHints.Contains(MapMemberEventHint.BrushPropertiesChanged) ||
								  args.EventHints.Contains(MapMemberEventHint.Renderer))) || // visualization changes
								(cl.Layer.Parent is GroupLayer lParent && (args.MapMembers.First().URI == lParent.URI) && (args.EventHints.Contains(MapMemberEventHint.Renderer))))
							{
								changedLayer = new CategoryLayerInfo(cl.Layer.URI, idx, null);

								break;
							}
							idx++;
						}
					}

					if(changedLayer is null && args.EventHints.Contains(MapMemberEventHint.Name)) // name changes, might be oudated symbol or search or added layer before cache page open.
					{
						// Used to work out the new layer's logical position, counting qualifying
						// layers the same way UpdateLayerCacheOnAdd does.
						var activeMapFeatLayer = MapUtilities.ActiveMap?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>();

						foreach (var member in args.MapMembers)
						{
							if(_layersCache.FirstOrDefault((x)=>x.Layer.URI == member.URI) is null)  // found added layer
							{
								if (member is FeatureLayer fLayer &&
									fLayer.ConnectionStatus == ConnectionStatus.Connected &&   // only layers whose data source is connected
									(fLayer.ShapeType == mitaDorType.mitaDorPolygon || fLayer.ShapeType == mitaDorType.mitaDorMultiPatch))
								{
									// The CategoryLayer was built on the MCT before the cache lock
									// was taken.
									if (!prebuiltLayers.TryGetValue(fLayer.URI, out CategoryLayer newCacheadLayer))
										continue;
									int newLayerLogicalIdx = -1;

									if (activeMapFeatLayer != null && !activeMapFeatLayer.IsEmpty())
									{
										foreach (var initFeatLayer in activeMapFeatLayer)
										{
											if (initFeatLayer.ShapeType == mitaDorType.mitaDorPolygon || 
												initFeatLayer.ShapeType == mitaDorType.mitaDorMultiPatch)
											{
												// Example: for qualifying layers P0, P1 and then
												// fLayer, the count stops at 2.
												newLayerLogicalIdx++;   // logical layer index start from 0 
												if (initFeatLayer.URI.Equals(fLayer.URI))
													break;
											}
										}
									}

									// The value stays -1 only when the map has no qualifying
									// layer.
									if (newLayerLogicalIdx != -1)
									{
										// A position at or past Count falls through to an append
										// at the end.
										if (newLayerLogicalIdx > -1 && newLayerLogicalIdx < _layersCache.Count)
										{
											newCacheadLayer.Index = newLayerLogicalIdx;
											_layersCache.Insert(newLayerLogicalIdx, newCacheadLayer);
										}
										else
										{
											newCacheadLayer.Index = _layersCache.Count();
											_layersCache.Add(newCacheadLayer);
										}
										changedLayer = new CategoryLayerInfo(newCacheadLayer.Layer.URI, newLayerLogicalIdx, newCacheadLayer);
									}
								}
							}
						}
					}
				}

				// if changed layer is a cached feature layer
				if (changedLayer != null)
				{
					// The entry is rebuilt from the current renderer on the MCT, then the lock is
					// taken again for the replacement.
					await QueuedTask.Run(async () =>
					{
						FeatureLayer fLayer = MapUtilities.ActiveMap?.FindLayer(changedLayer.URI) as FeatureLayer;
						if (fLayer != null)  // changedLayer guaranteed to be contained in _layersCache..
						{
							var changedCategoryLayer = await MakeCategoryLayerAsync(fLayer);
							lock (_lockLayersCache)
							{
								// The list can change between the two lock holds; if the slot is
								// out of range, nothing is replaced.
								if (changedLayer.Index > -1 && changedLayer.Index < _layersCache.Count)
                                {
									_layersCache[changedLayer.Index] = changedCategoryLayer;
									changedLayer.CategoryLayer = changedCategoryLayer;  // assign changed category layer to publish
								}                                    
							}
						}
					});

					// For a renderer change, CategoryLayer is still null unless the replacement
					// happened. For a name-change insert, it already holds the inserted entry.
					if (changedLayer.CategoryLayer != null)
						UpdatedCategoryLayerEvent.Publish(new UpdateCategoryLayerEventArgs(changedLayer));
				}
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
		}

		private async void ActiveMapViewChanged(ActiveMapViewChangedEventArgs evt)
		{
			try
			{
				// Waits 250 ms synchronously before the closing checks.
				System.Threading.Thread.Sleep(250);
				if (IndoorsExtension.IsAppClosing || _isAppClosing)
					return;

				// When there is no incoming map, such as when the last view closes, the cache
				// keeps the previous map's entries.
				if (evt?.IncomingView?.Map != null)
				{
					int mapId = MapUtilities.GetMapId(evt.IncomingView.Map);
					if (LastActiveMapId == mapId)
						return;

					LastActiveMapId = mapId;

					if (!evt.IncomingView.Map.IsScene)
						await LoadLayersCache();
					else
						EmptyLayersCacheOn3D();

					// Published after either branch, whether or not the load succeeded.
					ActiveMapChangedReloadCategoryLayersEvent.Publish(new System.EventArgs());
				}
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
			}
		}

		/// <summary>
		/// Builds the entry first, then counts qualifying layers up to this URI to find its logical
		/// index. It inserts at that position when it lies within the list and otherwise appends
		/// with Index set to Count. Example: with 2 cached entries and the new layer as the third
		/// qualifying layer, idx is 2, which is not below 2, so it is appended with Index 2.
		/// </summary>
		private async Task<CategoryLayer> UpdateLayerCacheOnAdd(FeatureLayer featureLayer, IEnumerable<FeatureLayer> allLayers)
		{
			var newLayer = await MakeCategoryLayerAsync(featureLayer);
			int newLayerLogicalIdx = -1;

			if (allLayers is not null && !allLayers.IsEmpty())
			{
				foreach (var fLayer in allLayers)
				{
					if (fLayer.ShapeType == mitaDorType.mitaDorPolygon || fLayer.ShapeType == mitaDorType.mitaDorMultiPatch)
					{
						newLayerLogicalIdx++;   // logical layer index start from 0 
						if (fLayer.URI.Equals(featureLayer.URI))
							break;
					}
				}
			}

			lock (_lockLayersCache)
			{
				if (newLayerLogicalIdx > -1 && newLayerLogicalIdx < _layersCache.Count)
				{
					newLayer.Index = newLayerLogicalIdx;
					_layersCache.Insert(newLayerLogicalIdx, newLayer);
				}
				else
				{
					newLayer.Index = _layersCache.Count();  // to be the last one
					_layersCache.Add(newLayer);
				}

				return newLayer;
			}
		}

		/// <summary>
		/// Appends with Index set to the current Count. Any exception is logged and returned as
		/// false, so that LoadLayersCache carries on with the other layers.
		/// </summary>
		private async Task<bool> AddFeatureLayerAsync(FeatureLayer featureLayer)
		{
			try
			{
				var newLayer = await MakeCategoryLayerAsync(featureLayer);
				lock (_lockLayersCache)
				{
					newLayer.Index = _layersCache.Count();  // to be the last one
					_layersCache.Add(newLayer);
				}
			}
			catch (COMException exc)
			{
				Logger.Error(exc);
				return false;
			}
			catch (Exception exc)
			{
				Logger.Error(exc);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reached only from code inside QueuedTask.Run, as GetRenderer and GetFeatureClass
		/// require. A simple renderer gives a single SymbolPatch. A unique-value renderer gives one
		/// RenderingInfo for each visible class whose symbol yields a non-null preview. Other
		/// renderers give neither.
		/// </summary>
		private async Task<CategoryLayer> MakeCategoryLayerAsync(FeatureLayer featureLayer)
		{
			CategoryLayer categoryLayer = new CategoryLayer()
			{
				Layer = featureLayer,

				// Create AutomationId and NarratorText for the category layer
				AutomationId = CreateCategoryWizardRes.AutomationId_LayersTreeView+"_"+Regex.Replace(featureLayer.Name, "[^0-9a-zA-Z]+", ""),
				NarratorText = CreateCategoryWizardRes.Layer + ": " + featureLayer.Name,

				ParentGroupLayerName = featureLayer.Parent is GroupLayer parent ? parent.Name : string.Empty,
			};

			var featRenderer = featureLayer.GetRenderer();

			if (featRenderer is CIMSimpleRenderer simpleRenderer)
			{
				if (simpleRenderer.Symbol?.Symbol != null)
				{
					categoryLayer.SymbolPatch = await GetSymbolPatch(simpleRenderer.Symbol.Symbol);
				}
			}
			else if (featRenderer is CIMUniqueValueRenderer uvRenderer)
			{
				if (uvRenderer.Groups != null)
				{
					// The field definitions are read once and shared by the default expression of
					// every class.
					var fieldDefs = featureLayer.GetFeatureClass().Fields();

					foreach (var uvGroup in uvRenderer.Groups)
					{
						if (uvGroup.Classes != null)
						{
							foreach (var uvClass in uvGroup.Classes)
							{
								if (uvClass.Visible)    // only visible unique class
								{
									if (uvClass.Symbol?.Symbol != null)
									{
										var symbol_patch = await GetSymbolPatch(uvClass.Symbol.Symbol);
										if (symbol_patch != null)
											categoryLayer.RenderingInfos.Add(new RenderingInfo
											{
												Label = uvClass.Label,
												Symbol = uvClass.Symbol,
												SymbolPatch = symbol_patch,
												Expression = CreateCategoryWizardModel.CreateDefaultExpression(fieldDefs, uvRenderer.Fields, uvClass),

												// Create AutomationId and NarratorText for the rendering info
												AutomationId = CreateCategoryWizardRes.AutomationId_LayersTreeView + "_"+ Regex.Replace(featureLayer.Name, "[^0-9a-zA-Z]+", "")
																+ "_" + Regex.Replace(uvClass.Label, "[^0-9a-zA-Z]+", ""),
												NarratorText = CreateCategoryWizardRes.NarratorRendererClass + ": " + uvClass.Label,
											});
									}
								}
							}
						}
					}
				}
			}

			return categoryLayer;
		}

		/// <summary>
		/// Makes a 20 by 20 preview. Vector markers use a style item preview, picture and character
		/// markers are rendered from XML, and non-point symbols use the circle preview. A point
		/// symbol with no layers or another marker type returns null.
		/// </summary>
		private async Task<ImageSource> GetSymbolPatch(CIMSymbol symbol)
		{
			ImageSource image = null;

			// point symbol
			if (symbol is CIMPointSymbol pSymbol)
			{
				if (pSymbol.SymbolLayers != null && pSymbol.SymbolLayers.Length > 0 && pSymbol.SymbolLayers[0] is CIMVectorMarker) // vector icon
				{
					var styleItem = new SymbolStyleItem();
                    styleItem.ItemType = StyleItemType.PointMarker;
					styleItem.Symbol = symbol;
					styleItem.PatchHeight = 20;
					styleItem.PatchWidth = 20;  // By default height and width are 50 pixels.

					image = styleItem.PreviewImage;
				}
				else if (pSymbol.SymbolLayers != null && pSymbol.SymbolLayers.Length > 0 && (pSymbol.SymbolLayers[0] is CIMPictureMarker || pSymbol.SymbolLayers[0] is CIMCharacterMarker)) // picture or character icon
				{
					// Set font size 20 to symbol layers will not work to generate 20 by 20 image, because it is treated as size in points.
					// So, call SetSize() to ensure it will give 20 by 20 symbol image.
					pSymbol.SetSize(20);

					image = await CreateCategoryWizardModel.GenerateSymbolPreviewAsync(symbol.ToXml(), 20, 20);
				}
			}
			else // drawn by drawing builder
			{
				image = CreateCategoryWizardModel.GenerateCircleSymbolPreview(symbol.ToXml(), 20, 20);
			}

			return image;
		}
		
		/// <summary>
		/// Called only while _lockLayersCache is held, since it takes no lock itself. It removes
		/// only the first match and returns false when the URI is not cached.
		/// </summary>
		private bool RemoveLayer(string layerUri)
		{
			bool removed = false;
			var foundLayer = _layersCache.Find((cl) => cl.Layer.URI == layerUri);
			if (foundLayer != null)
			{
				removed = _layersCache.Remove(foundLayer);
			}

			return removed;
		}
	}
}
