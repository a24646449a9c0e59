/*
 * Handles container (containment view) editing for utility network maps, plus helpers that fill
 * the find-circuits pane. Most methods run their work on the QueuedTask thread and pass it to
 * FacilityNetworkAnalystService, which is given the current project's ID and identifies maps and
 * layers by URI. The MapAndActiveContainer dictionary, keyed by map URI, is filled by
 * ActivateContainerEditingModeAsync and read by GetActiveContainerMapsForLayers,
 * GetContainerMapFeatureLayersAsync and AddContainerContentAsync. The utility network layer is
 * found with GetUNLayer, falling back to FindUtilityNetworkLayer. Most failures are written to
 * Trace and become empty, false or null results, but NoUtilityNetworkLayerException and some COM
 * errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using MapType = ArcGIS.Core.CIM.MapType;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	public partial class NetworkAnalysisFacilityModule : Module, IFacilityNetworkAnalystServiceSync, IInternalNetworkAnalysisFacilityModule
	{
		/// <summary>
		/// Looks up the feature layer in the active map by its internal ID and asks the service
		/// whether the OID exists in it. First throws when no layer has that ID, and a missing
		/// active map view throws too; both are caught, logged and reported as false.
		/// </summary>
		internal Task<bool> DoesFeatureExistsAsync(Int32 layerID, long featureOID)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					FeatureLayer featureLayer = MappingInternal.ActiveMapView.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>().First(item => ((IInternalMapMember)item).ID == layerID);
					if (featureLayer != null)
					{
						return FacilityNetworkAnalystService.DoesFeatureExist(InternalProjectExtensions.GetID(Core.Project.Current), featureLayer.URI, featureOID);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("--- DoesFeatureExistsAsync exception ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- DoesFeatureExistsAsync exception ---");
				}
				return false;
			});
		}

		/// <summary>
		/// Returns the URIs of maps whose active container involves any of the given layers. A null
		/// input gives an empty list, and any exception is logged and yields whatever was collected
		/// before it.
		/// </summary>
		internal List<string> GetActiveContainerMapsForLayers(IEnumerable<Layer> mapMembers)
		{
			List<string> associatedContainerMaps = new List<string>();
			try
			{
				if (mapMembers == null)
				{
					return associatedContainerMaps;
				}
				foreach (var item in MapAndActiveContainer)
				{
					// A layer matches either by internal ID against the container feature's layer
					// or by URI against the map's utility network layer, compared
					// case-insensitively. For example, passing a layer with ID 7 selects every
					// active container map whose container sits on layer 7.
					if (item.Value.ActiveContainerSet() && mapMembers.Any(member => ((IInternalMapMember)member).ID == item.Value.Container.layerID || string.Compare(member.URI, item.Value.UtilityNetworkLayerPath, true) == 0))
					{
						associatedContainerMaps.Add(item.Value.MapURI);
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- IsContainerEditingModeEnabled exception ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- IsContainerEditingModeEnabled exception ---");
			}

			return associatedContainerMaps;
		}

		/// <summary>
		/// Runs on the UI thread and resets every ModifyPane that shows at least one of the given
		/// layer IDs. The justParentLayer flag is passed to the pane to choose which IDs it
		/// reports. The inner break resets each pane at most once, even when several of its layers
		/// match.
		/// </summary>
		internal void ResetPanesUsingLayers(List<Int32> layerIDs, bool justParentLayer)
		{
			NAFacilityUtil.ExecuteUIThread(() =>
			{
				try
				{
					var modifyPanes = FrameworkApplication.DockPaneManager.DockPanes.OfType<ModifyPane>();
					if (modifyPanes == null)
					{
						return;
					}

					foreach (ModifyPane item in modifyPanes)
					{
						IEnumerable<Int32> layerIDsForModifyPane = item.GetLayerIDs(justParentLayer);
						foreach (Int32 id in layerIDsForModifyPane)
						{
							if (layerIDs.Contains(id))
							{
								item.ResetPane();
								break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("--- ResetPanesUsingLayers exception ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- ResetPanesUsingLayers exception ---");
				}
			});
		}

		/// <summary>
		/// Resets each ModifyPane that lists the given feature under the given layer ID. The check
		/// happens on the UI thread, and errors, including a null pane list entry, are logged.
		/// </summary>
		internal void ResetPanesUsingFeature(Int32 layerID, long featureID, bool justParentLayer)
		{
			NAFacilityUtil.ExecuteUIThread(() =>
			{
				try
				{
					var modifyPanes = FrameworkApplication.DockPaneManager.DockPanes.OfType<ModifyPane>();
					if (modifyPanes == null)
					{
						return;
					}

					foreach (ModifyPane item in modifyPanes)
					{
						IEnumerable<KeyValuePair<Int32, List<long>>> layerFeatureIDsForModifyPane = item.GetFeatureIDs(justParentLayer);
						foreach (KeyValuePair<Int32, List<long>> kvp in layerFeatureIDsForModifyPane)
						{
							if (kvp.Key != layerID)
							{
								continue;
							}

							// This break ends the search in this pane. Only the first entry whose
							// key equals layerID is checked, so a later entry with the same key is
							// never examined.
							if (!kvp.Value.Contains(featureID))
							{
								break;
							}

							item.ResetPane();
							break;
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("--- ResetPanesUsingFeature exception ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- ResetPanesUsingFeature exception ---");
				}
			});
		}

		/// <summary>
		/// Turns on container editing for one map view. Any container already active in the map is
		/// disabled first, and that step is waited on synchronously inside the queued task. The
		/// utility network layer is then resolved, and the settings are registered under the map
		/// URI. Display filters, command state, the active tool and the selection are set after
		/// that. Dictionary.Add throws if the URI is still a key; that exception is logged like any
		/// other, which leaves the later steps undone.
		/// </summary>
		internal Task ActivateContainerEditingModeAsync(MapViewInternal mapView, Tuple<FeatureLayer, AssociatedMapFeature> container, Progressor progressor)
		{
			return QueuedTask.Run(async () =>
			{
				try
				{
					//Deactivate the current one in this map
					DisableContainerEditingMode(mapView.Map.URI, progressor).Wait();

					var utilityNetworkLayer = GetUNLayer(mapView.Map);

					if (utilityNetworkLayer == null)
					{
						utilityNetworkLayer = FindUtilityNetworkLayer(mapView.Map);
					}

					if (utilityNetworkLayer == null)
					{
						// The exception filter below lets this exception through, so the returned
						// task faults and the caller learns that no utility network layer exists.
						throw new NoUtilityNetworkLayerException("A utility network layer is needed for this operation.");
					}

					ContainmentViewSettings containerMapSettings = new ContainmentViewSettings(mapView, utilityNetworkLayer.URI, container.Item2);
					FrameworkApplication.State.Activate("esri_networkanalysis_utility_active_container_state");

					AssociatedMapFeature containerFeature = containerMapSettings.Container;
					// The service zooms the view to the container. The ID it returns for the
					// overlay graphic is kept in the settings so that later code can find that
					// graphic.
					containerMapSettings.OverlayGraphicID = FacilityNetworkAnalystService.SetContainerMapExtent(InternalProjectExtensions.GetID(Core.Project.Current), ((View)mapView).ViewerID, ref containerFeature);
					MapAndActiveContainer.Add(mapView.Map.URI, containerMapSettings);
					await _networkAnalysisFacilityContext.ResetContainerEditMode(mapView.Map);

					//Make current network layer and its domain layers visible
					string[] domainLayerPaths = FacilityNetworkAnalystService.GetUtilityNetworkFeatureLayerPaths(InternalProjectExtensions.GetID(Core.Project.Current), containerMapSettings.MapURI, containerMapSettings.UtilityNetworkLayerPath, true, false);
					// Records whether the service reports that display filters were set for the
					// domain layers, so the state can be looked at when container editing ends.
					if (FacilityNetworkAnalystService.SetUtilityNetworkDisplayFilters(InternalProjectExtensions.GetID(Core.Project.Current), mapView.Map.URI, false, domainLayerPaths))
					{
						containerMapSettings.OriginalDisplayFilterEnabled = true;
					}
					else
					{
						containerMapSettings.OriginalDisplayFilterEnabled = false;
					}

					FrameworkApplication.GetPlugInWrapper("esri_networkanalysis_utility_Container_EditMode_Btn").Checked = true;
#pragma warning disable CS4014
					NAFacilityUtil.NonAwaitCall(() => Singleton.SetCurrentToolAsync("esri_mapping_exploreTool"), null);
#pragma warning restore CS4014

					// select the container
					SelectionSetBuilder mapSelection = new SelectionSetBuilder();
					// Selects the container feature itself, so the map shows which feature is
					// being edited.
					mapSelection.Add(container.Item1, container.Item2.OID);
					mapView.Map.SetSelection(mapSelection.ToPublicSelectionSet());
				}
				catch (Exception ex) when (ex is not NoUtilityNetworkLayerException)
				{
					Trace.WriteLine("--- ActivateContainerEditingModeAsync exception ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- ActivateContainerEditingModeAsync exception ---");
				}
			}, progressor);
		}

		/// <summary>
		/// Turns the service's answer about selected containers into feature layers paired with
		/// their container features. Each row of the returned 2-D array is one container, and its
		/// 13 columns are read in a fixed order by direct casts. A column of another type throws
		/// InvalidCastException, and that exception is not caught here. COM errors are translated,
		/// while other errors, including a missing utility network layer, fault the task.
		/// </summary>
		internal Task<List<Tuple<FeatureLayer, List<AssociatedMapFeature>>>> GetContainerInfoFromSelectionAsync(string mapPath, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Map map = MappingInternal.FindMap(mapPath);

					var utilityNetworkLayer = GetUNLayer(map);

					if (utilityNetworkLayer == null)
					{
						utilityNetworkLayer = FindUtilityNetworkLayer(map);
					}

					if (utilityNetworkLayer == null)
					{
						throw new NoUtilityNetworkLayerException("A utility network layer is needed for this operation.");
					}

					object[,] containerInfo = FacilityNetworkAnalystService.GetContainerInfoFromSelection(InternalProjectExtensions.GetID(Core.Project.Current), mapPath, utilityNetworkLayer.URI);
					var containerFeatureLayerPairs = new List<Tuple<FeatureLayer, List<AssociatedMapFeature>>>();
					if (containerInfo == null)
					{
						return containerFeatureLayerPairs;
					}

					// GetLength(0) is the row count, which here is the number of selected
					// containers.
					int numFeatures = containerInfo.GetLength(0);
					if (numFeatures == 0)
					{
						return containerFeatureLayerPairs;
					}

					List<AssociatedMapFeature> containers = new List<AssociatedMapFeature>();
					for (int i = 0; i < numFeatures; ++i)
					{
						AssociatedMapFeature feature = new AssociatedMapFeature();
						feature.layerID = (Int32)containerInfo[i, 0];
						feature.OID = (long)containerInfo[i, 1];
						feature.globalID = Guid.Parse((string)containerInfo[i, 2]);
						feature.subtype = (Int32)containerInfo[i, 3];
						feature.networkSourceID = (Int32)containerInfo[i, 4];
						feature.isVisible = (bool)containerInfo[i, 5];
						feature.displayName = (string)containerInfo[i, 6];
						feature.terminalID = (Int32)containerInfo[i, 7];
						feature.tableName = (string)containerInfo[i, 8];
						feature.isContent = (bool)containerInfo[i, 9];
						feature.assetType = (Int32)containerInfo[i, 10];
						feature.associationRecordID = Guid.Parse((string)containerInfo[i, 11]);
						feature.viewScale = (double)containerInfo[i, 12];
						feature.isContainerType = true;
						containers.Add(feature);
					}

					// Groups the containers by layer ID and keeps the order of the rows. For
					// example, rows on layers 5, 5 and 9 give {5: [first, second], 9: [third]}.
					Dictionary<Int32, List<AssociatedMapFeature>> layerDictionary = new Dictionary<Int32, List<AssociatedMapFeature>>();
					foreach (AssociatedMapFeature container in containers)
					{
						if (!layerDictionary.ContainsKey(container.layerID))
						{
							layerDictionary[container.layerID] = new List<AssociatedMapFeature>();
						}
						layerDictionary[container.layerID].Add(container);
					}

					foreach (KeyValuePair<Int32, List<AssociatedMapFeature>> layer in layerDictionary)
					{
						// A layer ID that has no layer in the map, or whose layer is not a
						// FeatureLayer, is skipped along with all of its containers.
						if (map.GetLayersAsFlattenedList().FirstOrDefault(item => ((IInternalMapMember)item).ID == layer.Key) is FeatureLayer featureLayer)
						{
							containerFeatureLayerPairs.Add(new Tuple<FeatureLayer, List<AssociatedMapFeature>>(featureLayer, layer.Value));
						}
					}

					return containerFeatureLayerPairs;
				}
				catch (COMException ce)
				{
					throw Translate(ce);
				}
			}, progressor);
		}

		/// <summary>
		/// Returns the feature layer paths that belong to a utility network layer; a network
		/// diagram map always gives an empty list. With no path given, the layer is resolved by
		/// fallback. With a path given, it must match a layer URI case-insensitively, and when none
		/// matches, First throws an InvalidOperationException that is logged and turned into an
		/// empty list. The not-found exception therefore comes only from the fallback path.
		/// </summary>
		internal Task<List<string>> GetUtilityNetworkFeatureLayersAsync(string mapPath, string utilityNetworkLayerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Map map = MappingInternal.FindMap(mapPath);

					if (map.MapType == MapType.NetworkDiagram)
					{
						return new List<string>();
					}

					UtilityNetworkLayer utilityNetworkLayer;
					if (string.IsNullOrEmpty(utilityNetworkLayerPath))
					{
						utilityNetworkLayer = GetUNLayer(map);

						if (utilityNetworkLayer == null)
						{
							utilityNetworkLayer = FindUtilityNetworkLayer(map);
						}
					}
					else
					{
						utilityNetworkLayer = map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>().Where(item => string.Compare(item.URI, utilityNetworkLayerPath, true) == 0).First();
					}

					if (utilityNetworkLayer == null)
					{
						throw new NoUtilityNetworkLayerException("The utility network layer was not found.");
					}

					var utilityNetworkFeatureLayers = FacilityNetworkAnalystService.GetUtilityNetworkFeatureLayerPaths(InternalProjectExtensions.GetID(Core.Project.Current), mapPath, utilityNetworkLayer.URI, true, true);
					if (utilityNetworkFeatureLayers == null)
					{
						return new List<string>();
					}

					return utilityNetworkFeatureLayers.ToList();
				}
				catch (Exception ex) when (ex is not NoUtilityNetworkLayerException)
				{
					Trace.WriteLine("--- GetActiveUtilityNetworkFeatureLayerIDsAsync exception ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- GetActiveUtilityNetworkFeatureLayerIDsAsync exception ---");
				}
				return new List<string>();
			});
		}

		/// <summary>
		/// Lists the feature layer paths related to the active container's layer in the given map.
		/// The result is empty when the map has no active container, when the container's layer
		/// cannot be found (First throws and the error is logged), or when the service returns
		/// null.
		/// </summary>
		internal Task<List<string>> GetContainerMapFeatureLayersAsync(string mapPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					Map map = MappingInternal.FindMap(mapPath);
					if (!MapAndActiveContainer.TryGetValue(mapPath, out var containerMap))
					{
						return new List<string>();
					}

					FeatureLayer containerLayer = map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(item => ((IInternalMapMember)item).ID == containerMap.Container.layerID).First();
					var utilityNetworkFeatureLayers = FacilityNetworkAnalystService.GetUtilityNetworkFeatureLayerPaths(InternalProjectExtensions.GetID(Core.Project.Current), mapPath, containerLayer.URI, true, false);
					if (utilityNetworkFeatureLayers == null)
					{
						return new List<string>();
					}

					return utilityNetworkFeatureLayers.ToList();
				}
				catch (Exception ex)
				{
					Trace.WriteLine("--- GetActiveUtilityNetworkFeatureLayerIDsAsync exception ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- GetActiveUtilityNetworkFeatureLayerIDsAsync exception ---");
				}
				return new List<string>();
			});
		}

		// The global ID of the last row that AddContainerContentAsync handled.
		private Guid _lastGuid;

		/// <summary>
		/// Adds a changed row as content of the map's active container and then marks that feature
		/// for redraw. Only the first feature layer whose feature class name equals the changed
		/// table's name is processed. COM errors from the add reach the caller through the task,
		/// while errors from the redraw step are ignored.
		/// </summary>
		internal Task AddContainerContentAsync(string mapPath, RowChangedEventArgs rowArgs)
		{
			MapAndActiveContainer.TryGetValue(mapPath, out var containerMap);

			//Just to reduce risk
			Table changedTable = rowArgs.Row.GetTable();
			if (changedTable == null)
			{
				return Task.FromResult(0);
			}

			return QueuedTask.Run(() =>
			{
				Guid myGuid = rowArgs.Row.GetGlobalID();
				// Skips a row whose global ID equals the one handled last, so repeated events for
				// the same row run only once. Only back-to-back repeats are caught this way.
				if (myGuid == _lastGuid)
				{
					return;
				}

				// The ID is stored before the service call, so a row whose add fails is not
				// retried when its next event arrives.
				_lastGuid = myGuid;

				Map map = MappingInternal.FindMap(mapPath);
				var utilityNetworkLayer = GetUNLayer(map);

				if (utilityNetworkLayer == null)
				{
					utilityNetworkLayer = FindUtilityNetworkLayer(map);
				}

				foreach (FeatureLayer featureLayer in map.GetLayersAsFlattenedList().OfType<FeatureLayer>())
				{
					if (featureLayer.GetFeatureClass().GetName() != changedTable.GetName())
					{
						continue;
					}

					// We will take a re-throw here to catch the context edit error early
					try
					{
						Int32 mapID = ((IInternalMap)map).ID;
						AssociatedMapFeature containerFeature = containerMap.Container;
						Singleton.FacilityNetworkAnalystService.AddContainerContent(InternalProjectExtensions.GetID(Core.Project.Current), mapID, utilityNetworkLayer.URI, ref containerFeature, featureLayer.URI, myGuid);
					}
					catch (COMException e)
					{
						throw e;
					}

					try
					{
						// Convert.ToInt32 throws an OverflowException for an object ID above
						// Int32.MaxValue. The empty catch swallows it, so that feature is simply
						// not invalidated.
						Int32[] oids = { Convert.ToInt32(rowArgs.Row.GetObjectID()) };
						Int32 id = ((IInternalMapMember)featureLayer).ID;
						Singleton.FacilityNetworkAnalystService.InvalidateFeatures(mapPath, id, oids);
					}
					catch
					{
					}
					return;
				}

			});
		}

		/// <summary>
		/// Finds the find-circuits dock pane, resets it, fills it for the active map and then
		/// activates it on the UI thread. It returns null when the pane cannot be found or no map
		/// is active.
		/// </summary>
		internal static async Task<FindCircuitsViewModel> ShowFindCircuitsWindow()
		{
			if (FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_FindCircuitsPane") is not FindCircuitsViewModel findCircuitsPane)
			{
				return null;
			}

			var map = MappingInternal.ActiveMapView?.Map;
			if (map == null)
			{
				return null;
			}

			findCircuitsPane.ResetPane();
			await Singleton.LoadFindCircuitsPane(findCircuitsPane, map);
			NAFacilityUtil.ExecuteUIThread(() => { findCircuitsPane.Activate(); });

			return findCircuitsPane;
		}

		/// <summary>
		/// Returns the URI of the map's utility network layer, or an empty string for a null map or
		/// a map with no such layer. Network diagram maps get the URI through the diagram helper
		/// rather than a layer search.
		/// </summary>
		public string GetCurrentUNLayerURI(Map map)
		{
			if (map == null)
			{
				return string.Empty;
			}

			if (map.MapType == MapType.NetworkDiagram)
			{
				return InternalNetworkDiagramsHelper.GetUNLayerURIFromActiveDiagramMap();
			}

			var utilityNetworkLayer = GetUNLayer(map) ?? FindUtilityNetworkLayer(map);
			return utilityNetworkLayer != null ? utilityNetworkLayer.URI : string.Empty;
		}

		/// <summary>
		/// Fetches the telecom domain network names on the QueuedTask thread, adds them to the pane
		/// on the UI thread and selects the first one silently. It then loads circuits. If there
		/// are no names, the pane is left unfilled and LoadCircuits is not called. Failures are
		/// logged, not thrown.
		/// </summary>
		internal async Task LoadFindCircuitsPane(FindCircuitsViewModel findCircuitsPane, Map map)
		{
			try
			{
				var telecomDomainNetworkNames = await QueuedTask.Run(() =>
				{
					string unLayerURI = GetCurrentUNLayerURI(map);
					return FacilityNetworkAnalystService.GetTelecomDomainNetworkNames(InternalProjectExtensions.GetID(Core.Project.Current), unLayerURI);
				});

				if (telecomDomainNetworkNames != null && telecomDomainNetworkNames.Length > 0)
				{
					NAFacilityUtil.ExecuteUIThread(() =>
					{
						foreach (string name in telecomDomainNetworkNames)
						{
							findCircuitsPane.TelecomDomainNetworkNames.Add(name);
						}

						findCircuitsPane.SilentlyUpdateSelectedTelecomDomainNetwork(telecomDomainNetworkNames[0]);
					});
					await findCircuitsPane.LoadCircuits();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- LoadFindCircuitsPane failed ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- LoadFindCircuitsPane failed ---");
			}
		}

		/// <summary>
		/// Returns the service's circuit table for the active map's utility network. It returns
		/// null when no map is active, no utility network layer is found or the call fails, so
		/// callers must handle null.
		/// </summary>
		internal Task<object[,]> GetCircuitsInMap(string telecomDomainNetworkName, string whereClause)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var map = MappingInternal.ActiveMapView?.Map;
					if (map == null)
					{
						return null;
					}

					string unLayerURI = GetCurrentUNLayerURI(map);
					if (unLayerURI.IsEmpty())
					{
						return null;
					}

					return FacilityNetworkAnalystService.GetCircuits(InternalProjectExtensions.GetID(Core.Project.Current), unLayerURI, telecomDomainNetworkName, whereClause);
				}
				catch (Exception ex)
				{
					Trace.WriteLine($"{nameof(NetworkAnalysisFacilityModule)}.{nameof(GetCircuitsInMap)} failed: {ex.Message}");
					return null;
				}
			});
		}

		/// <summary>
		/// Does the same lookup as GetCircuitsInMap but also passes circuit option names to the
		/// service. Its null results follow the same rules.
		/// </summary>
		internal Task<object[,]> GetCircuitsInMapWithLargeCircuitOptionCount(string telecomDomainNetworkName, string whereClause, string[] circuitOptionNames)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var map = MappingInternal.ActiveMapView?.Map;
					if (map == null)
					{
						return null;
					}

					string unLayerURI = GetCurrentUNLayerURI(map);
					if (unLayerURI.IsEmpty())
					{
						return null;
					}

					return FacilityNetworkAnalystService.GetCircuitsWithLargeCircuitOptionCount(InternalProjectExtensions.GetID(Core.Project.Current), unLayerURI, telecomDomainNetworkName, whereClause, circuitOptionNames);
				}
				catch (Exception ex)
				{
					Trace.WriteLine($"{nameof(NetworkAnalysisFacilityModule)}.{nameof(GetCircuitsInMapWithLargeCircuitOptionCount)} failed: {ex.Message}");
					return null;
				}
			});
		}

		/// <summary>
		/// Gets display names for the selected OIDs of every layer in one service call. Each
		/// layer's OID list is sorted in place, which changes the caller's lists, and joined with
		/// commas; these strings line up by index with layerURIs. The service returns one flat
		/// array that must hold exactly one name per OID, and the names are handed back by walking
		/// the dictionary again in the same order. Any error gives an empty dictionary.
		/// </summary>
		internal Dictionary<MapMember, List<(long objectId, string displayValue)>> GetDisplayNamesMapping(Map map, Dictionary<MapMember, List<long>> selectionSetDictionary)
		{
			if (selectionSetDictionary == null || selectionSetDictionary.Count < 1)
			{
				return new Dictionary<MapMember, List<(long, string)>>();
			}

			try
			{
				//Build the input arrays to be sent to the FacilityNetworkAnalystService
				string[] layerURIs = new string[selectionSetDictionary.Count];
				string[] oids = new string[selectionSetDictionary.Count];
				int index = 0;
				int totalSize = 0;

				foreach (KeyValuePair<MapMember, List<long>> memberPair in selectionSetDictionary)
				{
					layerURIs[index] = memberPair.Key.URI;
					memberPair.Value.Sort();
					oids[index] = string.Join(',', memberPair.Value.Select((oid) => oid.ToString()));
					totalSize += memberPair.Value.Count;
					++index;
				}

				//Call the FacilityNetworkAnalystService
				var displayNames = FacilityNetworkAnalystService.GetDisplayNames(InternalProjectExtensions.GetID(Core.Project.Current), map.URI, layerURIs, oids);
				// For example, layer A with [12, 3] and layer B with [7] are sent as "3,12" and
				// "7", so totalSize is 3. Names 0 and 1 then go to A's OIDs 3 and 12, and name 2
				// goes to B's OID 7.
				if (displayNames.Length != totalSize)
				{
					throw new Exception($"Expected {totalSize} displayNames but got {displayNames.Length}");
				}

				//Build the final return Dictionary
				Dictionary<MapMember, List<(long, string)>> memberDisplayNameMap = new();
				index = 0;
				foreach (KeyValuePair<MapMember, List<long>> memberPair in selectionSetDictionary)
				{
					var nameList = new List<(long, string)>();
					foreach (long oid in memberPair.Value)
					{
						nameList.Add((oid, displayNames[index++]));
					}

					memberDisplayNameMap.Add(memberPair.Key, nameList);
				}
				return memberDisplayNameMap;
			}
			catch (Exception ex)
			{
				Trace.WriteLine($"{nameof(NetworkAnalysisFacilityModule)}.GetDisplayNames failed: {ex.Message}");
				return new Dictionary<MapMember, List<(long, string)>>();
			}
		}
	}
}
