/*
 * Turns link chart and knowledge graph commands into awaited calls on the module's Current
 * instance. Most methods follow the same steps: resolve a map or link chart from a path, make sure
 * the link chart's map exists, run the work under a progress dialog or progressor, then redraw
 * every view of the affected map. Selections travel between link charts, knowledge graph maps and
 * investigation views. On the way they are split by type name into entity, relationship and
 * provenance dictionaries. Three helpers act only when the active pane shows a link chart map, and
 * GetLinkChart reads the shared link chart table under _linkChartLock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.Exceptions;
using System.Windows.Media.Media3D;
using System.Windows.Input;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using Envelope = ArcGIS.Core.Geometry.Envelope;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
	{
		/// <summary>
		/// A blank path throws, while a path that resolves to no map returns quietly. The active
		/// knowledge graph layer is read before the dialog opens and is passed on even if it is
		/// null. The using blocks keep the cancelable dialog open only while the add runs.
		/// </summary>
		internal static async Task AddLinkChartToKGMapAsync(string mapPath)
		{
			if (string.IsNullOrWhiteSpace(mapPath))
				throw new Exception("Empty mapPath");

			var map = await MappingInternal.GetMapAsync(mapPath);
			if (map is null)
				return;

			var klayer = GetActiveKnowledgeGraphLayer();

			using (ProgressDialog progressDlg = new ProgressDialog(LinkChartRes.ProgressAddingLinkChartToMap,
				LinkChartRes.CancelAddLinkChartToMap, true))
			{
				using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
				{
					await Current.AddLinkChartToMapAsync(klayer, map, cps.Progressor);
				}
			}
		}

		/// <summary>
		/// The caller owns the dialog and progressor source, so this method neither creates nor
		/// disposes them. The order matters: the link chart map is created first, then the layer is
		/// looked up by the link chart's URI, then any pending update runs, then the append, then
		/// the redraw.
		/// </summary>
		internal static async Task AppendToLinkChartMapAsync_Internal(string cmdName,
			ProgressDialog progressDialog, CancelableProgressorSource cps,
			NamedObjectSelection selection, LinkChart linkChart)
		{
			// UI must await ...
			if (await Current?.CreateLinkChartMapAsync(linkChart) == null)
				return;

			// If the URI does not resolve to a KnowledgeGraphLayer, nothing is appended and no
			// view is redrawn.
			var linkChartLayer = MappingInternal.GetLayer(linkChart.URI);
			if (!(linkChartLayer is KnowledgeGraphLayer linkChartKGLayer))
				return;

			// A link chart flagged UpdateNeeded is refreshed with the same progressor before
			// anything is appended to it.
			if (linkChart.UpdateNeeded)
				await Current?.UpdateLinkChartAsync(linkChart, cps.Progressor);

			// UI must await ...
			await Current?.RunWithAutoRefreshDataModel<bool>(progressDialog, cps, cmdName, (CancelableProgressor) =>
			{
				Current?.AppendToLinkChartAsync(selection, linkChartKGLayer, linkChart, cps.Progressor);
				return true;
			});

			// UI must await ...
			var mapViews = MappingInternal.GetMapViews(linkChartKGLayer.Map)
				.Safe();
			// Each open view of the link chart's map is redrawn in turn, and each redraw is
			// awaited before the next starts.
			foreach (var mapView in mapViews)
				await mapView.RedrawAsync(true);
		}

		/// <summary>
		/// Calls AppendFromLinkChartAsync with a null target layer and keeps the layer it returns.
		/// A view is opened only when that layer and its URI are non-null.
		/// </summary>
		internal static async Task AddToNewLinkChartMapAsync()
		{
			var fromKGLayer = GetActiveKnowledgeGraphLayer();
			// Declared outside the using blocks so the returned layer is still reachable after the
			// dialog has been disposed.
			KnowledgeGraphLayer toKGLayer = null;
			using (ProgressDialog progressDlg = new ProgressDialog(LinkChartRes.ProgressAppendingToLinkChart,
				   LinkChartRes.CancelAppendToLinkChart, true))
			{
				using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
				{
					toKGLayer = await Current.AppendFromLinkChartAsync(fromKGLayer, null, cps.Progressor);
				}
			}

			if (toKGLayer?.URI != null)
				await OpenLinkChartMapViewAndResetDefaultExtentAsync(toKGLayer.Map);
		}

		/// <summary>
		/// With no path, this falls back to the new-link-chart flow. Otherwise the path must name a
		/// valid link chart, its map must be creatable, and its layer must be a
		/// KnowledgeGraphLayer. Any failed check returns without a message. The active layer is the
		/// source and the link chart's layer is the target.
		/// </summary>
		internal static async Task AddToLinkChartMapAsync(string linkChartPath = null)
		{
			if (string.IsNullOrWhiteSpace(linkChartPath))
			{
				await AddToNewLinkChartMapAsync();
				return;
			}

			LinkChart linkChart = Current?.GetLinkChartByPath(linkChartPath);
			if (!(linkChart?.IsValid() == true))
				return;

			// UI must await ...
			if (await Current?.CreateLinkChartMapAsync(linkChart) == null)
				return;

			var toLayer = MappingInternal.GetLayer(linkChart.URI);
			if (!(toLayer is KnowledgeGraphLayer toKGLayer))
				return;

			var fromKGLayer = GetActiveKnowledgeGraphLayer();

			using (ProgressDialog progressDlg = new ProgressDialog(LinkChartRes.ProgressAppendingToLinkChart,
				LinkChartRes.CancelAppendToLinkChart, true))
			{
				using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
				{
					// The update runs inside the same dialog, so the update and the append share
					// one cancelable progressor.
					if (linkChart.UpdateNeeded)
						await Current?.UpdateLinkChartAsync(linkChart, cps.Progressor);

					// UI must await ...
					await Current.AppendFromLinkChartAsync(fromKGLayer, toKGLayer, cps.Progressor);
				}
			}

			// UI must await ...
			var mapViews = MappingInternal.GetMapViews(toKGLayer.Map)
				.Safe();
			foreach (var mapView in mapViews)
				await mapView.RedrawAsync(true);
		}

		/// <summary>
		/// The source link chart is read from the active layer before the path is checked. A null
		/// result means the active layer is not a tracked link chart, and the selection is then
		/// taken from a map or investigation view instead.
		/// </summary>
		internal static async Task PropagateSelectionToLinkChartMapAsync(string linkChartPath)
		{
			var fromLinkChart = GetLinkChart(GetActiveKnowledgeGraphLayer());

			if (string.IsNullOrWhiteSpace(linkChartPath))
				return;

			LinkChart linkChart = Current?.GetLinkChartByPath(linkChartPath);
			if (!(linkChart?.IsValid() == true))
				return;

			// UI must await ...
			if (await Current?.CreateLinkChartMapAsync(linkChart) == null)
				return;

			var toKGLayer = MappingInternal.GetLayer(linkChart.URI);
			if (!(toKGLayer is KnowledgeGraphLayer layer))
				return;

			using (var progSource = new ProgressorSource(LinkChartRes.PropagatingSelectionToLinkChartProgressor, true))
			{
				if (fromLinkChart == null)
				{
					// source: dynamic KG map or KGIV
					await Current?.PropagateSelectionToLinkChartFromMapOrInvestigationViewAsync(
						linkChart,
						progSource.Progressor);
				}
				else
				{
					// source: linkchart
					await Current?.PropagateSelectionFromToLinkChartAsync(fromLinkChart, linkChart,
						progSource.Progressor);
				}
			}

			// refresh all views for map associated with layer being set.
			// UI must await ...
		   var mapViews = MappingInternal.GetMapViews(layer.Map)
			   .Safe();
			foreach (var mapView in mapViews)
				await mapView.RedrawAsync(true);
		}

		/// <summary>
		/// The source value picks where the selection comes from: the active link chart, the merged
		/// knowledge graph map selections, or the named selection of the clicked item. Every path
		/// ends by redrawing the views of the target map.
		/// </summary>
		internal static async Task PropagateLinkChartOrKGSelectionToKGMapAsync(
			ClickedFrom clickedFrom,
			Source source, string mapPath)
		{
			if (string.IsNullOrWhiteSpace(mapPath))
				return;

			Map kgMap = await MappingInternal.GetMapAsync(mapPath);
			if (kgMap is null)
				return;

			LinkChart linkChart = null;
			bool hasDynamicSelection = false;
			if (source == Source.LinkChart)
			{
				linkChart = GetLinkChart(GetActiveKnowledgeGraphLayer());
				if (!(linkChart?.IsValid() == true))
					return;

				// DynamicSelection is switched off while the selection is pushed and remembered in
				// hasDynamicSelection. It is restored after the redraw only if it was on before.
				hasDynamicSelection = linkChart.DynamicSelection;
				linkChart.DynamicSelection = false;
			}

			using (var progSource = new ProgressorSource(LinkChartRes.PropagatingSelectionToKGMapProgressor, true))
			{
				await QueuedTask.Run(async () =>
				{
					if (source == Source.LinkChart)
					{
						Current?.PropagateSelectionToKGMap(linkChart, kgMap,
							SelectionCombinationMethod.New);
					}
					else
					{
						List<NamedObjectSelection> sels;
						if (source == Source.Map)
						{
							sels = GetMergedKGsSelections(EmptySelectionMeans.Empty);
						}
						else
						{
							sels = new List<NamedObjectSelection>();
							var iv_selObj = await GetNamedObjectSelection(clickedFrom);
							if (iv_selObj != null)
								sels.Add(iv_selObj);
						}

						// The first selection replaces the map's selection and each later one is
						// added. For example, with sels = [A, B], A is applied with New and B with
						// Add, so the map ends up with their union.
						var scm = SelectionCombinationMethod.New;
						foreach (NamedObjectSelection sel in sels)
						{
							Current?.PropagateSelectionToKGMap(sel, kgMap, scm);
							scm = SelectionCombinationMethod.Add;
						}
					}
				}, progSource.Progressor);
			}

			// refresh all views for kg map
			var mapViews = MappingInternal.GetMapViews(kgMap)
				.Safe();
			foreach (var mapView in mapViews)
				await mapView.RedrawAsync(true);

			// restore DynamicSelection
			if ((linkChart != null) && hasDynamicSelection)
				linkChart.DynamicSelection = true;
		}

		/// <summary>
		/// Builds three type-name-to-OID dictionaries, from either the active link chart or a map
		/// or investigation-view selection, then opens a pane for the investigation and shows them.
		/// The link chart branch never fills the provenance dictionary. When investigation is null,
		/// the selection is still gathered but nothing is shown.
		/// </summary>
		internal static async Task PropagateSelectionToInvestigationAsync(
			bool fromLinkChart,
			KnowledgeGraphInvestigationProjectItem investigation,
			MapGalleryType selType)
		{
			Dictionary<string, List<long>> entity_typesAndOIDs =
				new Dictionary<string, List<long>>();
			Dictionary<string, List<long>> relationship_typesAndOIDs =
				new Dictionary<string, List<long>>();
			Dictionary<string, List<long>> provenance_typesAndOIDs =
				new Dictionary<string, List<long>>();

			if (fromLinkChart)
			{
				var srcLinkChart = GetLinkChart(GetActiveKnowledgeGraphLayer());
				if (srcLinkChart == null)
					return;

				long[] tables = null;
				string[] types = null;
				long[] countKgOIDsByType = null;
				long[] kgOIDs = null;

				await QueuedTask.Run(() =>
				{
					var linkChartRef = srcLinkChart.ToLinkChartStruct();
					// The results come back as parallel arrays. tables, types and
					// countKgOIDsByType hold one entry per type, while kgOIDs holds every OID
					// concatenated in type order.
					KnowledgeLinkChartService.GetLinkChartSelection(
						ref linkChartRef,
						out tables, out types, out countKgOIDsByType, out kgOIDs);
				});

				// Worked example: with types = [A, B], counts = [2, 1] and kgOIDs = [10, 11, 20],
				// A takes [10, 11] from offset 0, the offset moves to 2, and B takes [20]. A
				// zero-count type is skipped without moving the offset, which is correct because
				// it owns no OIDs. A null types array means no loop runs at all.
				long countTables = types?.Length ?? 0;
				long kgOIDStartIndex = 0;
				for (int indexType = 0; indexType < countTables; indexType++)
				{
					if (countKgOIDsByType[indexType] == 0)
						continue;

					List<long> OIDs = new List<long>();
					for (long indexOID = 0; indexOID < countKgOIDsByType[indexType]; indexOID++)
						OIDs.Add(kgOIDs[kgOIDStartIndex + indexOID]);

					// A table code of 0 routes the type to entities and 1 routes it to
					// relationships; any other code throws. Dictionary.Add also throws if the same
					// type name appears twice.
					if (tables[indexType] == 0)
						entity_typesAndOIDs.Add(types[indexType], OIDs);
					else if (tables[indexType] == 1)
						relationship_typesAndOIDs.Add(types[indexType], OIDs);
					else
						throw new Exception("Unexpected table type");

					kgOIDStartIndex += countKgOIDsByType[indexType];
				}
			}
			else
			{
				await QueuedTask.Run(() =>
				{
					// For PropagateFromKGMap, only the merged selection whose workspace connection
					// string matches the investigation's is used. FirstOrDefault yields null when
					// none matches, and that ends the lambda.
					NamedObjectSelection sel = new NamedObjectSelection();
					if (selType == MapGalleryType.PropagateFromKGMap)
					{
						sel = GetMergedKGsSelections(EmptySelectionMeans.Empty)
							.Where(s => s.DataConnection?.WorkspaceConnectionString ==
										investigation.DataConnection?.WorkspaceConnectionString)
							.FirstOrDefault();
					}
					else if (selType == MapGalleryType.PropagateFromKGIV)
					{
						var kgivvm = FrameworkApplication.Panes.ActivePane as KnowledgeGraphViewVM;
						if (kgivvm != null)
							sel = SelectFromIV(kgivvm).Result;
					}

					if (sel == null || sel.DataConnection == null)
						return;

					var dataModelTypes = DataModelHelper.GetDataModelEntityTypeNames(sel.DataConnection);
					var provenanceTypeName = DataModelHelper.GetProvenanceTypeName(sel.DataConnection);

					if (dataModelTypes == null)
						return;

					// Types in the data model's entity list go to entities, the one provenance
					// type name goes to provenance, and every other type goes to relationships.
					// For example, with entities {Person} and provenance Prov, a selection over
					// Person, Prov and Knows yields one key in each dictionary.
					var dataModelTypesColl = new HashSet<string>(dataModelTypes);

					foreach (KeyValuePair<string, List<long>> hit in sel.SelectionByType)
					{
						if (dataModelTypesColl.Contains(hit.Key))
						{
							entity_typesAndOIDs.Add(hit.Key, hit.Value);
						}
						else if (string.Equals(provenanceTypeName, hit.Key))
						{
							provenance_typesAndOIDs.Add(hit.Key, hit.Value);
						}
						else
						{
							relationship_typesAndOIDs.Add(hit.Key, hit.Value);
						}
					}
				});
			}

			if (investigation is null)
				return;

			// UI must await ...
			var kgivvm =
				KnowledgeGraphViewVM.CreatePane(investigation.Name,
					investigation.KnowledgeGraphName, investigation.InvestigationCimPath, RunTOCQueryOnInitialization.No);

			if (kgivvm == null)
				return;

			kgivvm.Activate();
			await kgivvm.WaitUntilInternallyLoaded();
			var kglvm = kgivvm.GraphContent;
			if (kglvm == null)
				return;

			await QueuedTask.Run(() =>
			{
				kglvm.ShowEntitiesAndRelationships(
					entity_typesAndOIDs,
					relationship_typesAndOIDs,
					provenance_typesAndOIDs);
			});
		}

		/// <summary>
		/// Unlike PropagateSelectionToInvestigationAsync, the pane is created and activated before
		/// the selection is classified. A missing entity type list is treated as empty, so every
		/// type except the provenance type becomes a relationship. Exceptions during classification
		/// are traced and swallowed, so the dictionaries may be only partly filled when they are
		/// shown.
		/// </summary>
		internal static async Task CloneInvestigationAndSetContentsAsync(
			KnowledgeGraphInvestigationProjectItem investigation,
			NamedObjectSelection selection)
		{
			if (investigation == null)
				return;

			// UI must await ...
			var kgivvm =
				KnowledgeGraphViewVM.CreatePane(investigation.Name,
					investigation.KnowledgeGraphName, investigation.InvestigationCimPath, RunTOCQueryOnInitialization.No);
			if (kgivvm == null)
				return;
			kgivvm.Activate();

			Dictionary<string, List<long>> entity_typesAndOIDs =
				new Dictionary<string, List<long>>();
			Dictionary<string, List<long>> relationship_typesAndOIDs =
				new Dictionary<string, List<long>>();
			Dictionary<string, List<long>> provenance_typesAndOIDs =
				new Dictionary<string, List<long>>();

			// Because of ConfigureAwait(false) on this task and the later one, the code that
			// follows is not bound to resume on the captured context.
			await QueuedTask.Run(() =>
			{
				try
				{
					var dataModelTypes =
						DataModelHelper.GetDataModelEntityTypeNames(selection.DataConnection);
					var provenanceTypeName =
						DataModelHelper.GetProvenanceTypeName(selection.DataConnection);

					if (dataModelTypes == null)
						dataModelTypes = new string[] { };

					var dataModelTypesColl = new HashSet<string>(dataModelTypes);

					foreach (KeyValuePair<string, List<long>> hit in selection.SelectionByType)
					{
						if (dataModelTypesColl.Contains(hit.Key))
						{
							entity_typesAndOIDs.Add(hit.Key, hit.Value);
						}
						else if (string.Equals(provenanceTypeName, hit.Key))
						{
							provenance_typesAndOIDs.Add(hit.Key, hit.Value);
						}
						else
						{
							relationship_typesAndOIDs.Add(hit.Key, hit.Value);
						}
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError(ex.Message);
				}
			}).ConfigureAwait(false);

			// UI must await ...
			await kgivvm.WaitUntilInternallyLoaded();

			var kglvm = kgivvm.GraphContent;
			if (kglvm == null)
				return;

			await QueuedTask.Run(() =>
			{
				kglvm.ShowEntitiesAndRelationships(
					entity_typesAndOIDs,
					relationship_typesAndOIDs,
					provenance_typesAndOIDs);
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// There is no path check here. A path that resolves to no map simply returns. Otherwise
		/// the selection is applied to the map with the caller's combination method.
		/// </summary>
		internal static async Task SetSelectionForMapAsync(string mapPath, NamedObjectSelection selection,
			SelectionCombinationMethod scm)
		{
			var kgMap = await MappingInternal.GetMapAsync(mapPath);
			if (kgMap is null)
				return;

			using (new ProgressorSource(LinkChartRes.PropagatingSelectionToKGMapProgressor, true))
				await QueuedTask.Run(() =>
				{
					Current?.PropagateSelectionToKGMap(selection, kgMap, scm);
				});
		}

		/// <summary>
		/// Runs the same validation chain as AddToLinkChartMapAsync. The layer is checked only for
		/// its type before the selection is sent to the link chart service.
		/// </summary>
		internal static async Task SetSelectionForLinkChartMapAsync(string linkChartPath, NamedObjectSelection selection,
			SelectionCombinationMethod scm)
		{
			if (string.IsNullOrWhiteSpace(linkChartPath))
				return;
		
			LinkChart linkChart = Current?.GetLinkChartByPath(linkChartPath);
			if (!(linkChart?.IsValid() == true))
				return ;

			// UI must await ...
			if (await Current?.CreateLinkChartMapAsync(linkChart) == null)
				return ;

			if (!(MappingInternal.GetLayer(linkChart.URI) is KnowledgeGraphLayer layer))
				return ;

			using (new ProgressorSource(LinkChartRes.PropagatingSelectionToLinkChartProgressor, true))
			{
				await QueuedTask.Run(() =>
				{
					try
					{
						// The pairing between the two lists is kept when both become arrays for
						// SelectInLinkChart. An empty type list skips the call, and any exception
						// is written to the trace and swallowed.
						var types = new List<string>();									// paired...
						var OIDs = new List<string>();										// paired...
						TypedOIDDictToLCEncodedArrays(selection.SelectionByType, out types, out OIDs);
						if (!types.IsEmpty())
						{
							var linkChartRef = linkChart.ToLinkChartStruct();
							KnowledgeLinkChartService.SelectInLinkChart(ref linkChartRef,
								types.ToArray<string>(), OIDs.ToArray<string>(), scm, true);
						}

					}
					catch (Exception ex)
					{
						Trace.WriteLine("--- SetLinkChartMapSelectionAsync : begin ---");
						Trace.WriteLine(ex.Message);
						Trace.WriteLine("--- SetLinkChartMapSelectionAsync : end ---");
					}
				});
			}
		}

		/// <summary>
		/// Hands the active knowledge graph layer, which may be null, to the module's root-node
		/// setter under a progressor labelled for that operation.
		/// </summary>
		internal static async Task SetRootNodesAsync()
		{
			var klayer = GetActiveKnowledgeGraphLayer();

			using (ProgressorSource progSource = new ProgressorSource(LinkChartRes.SetRootNodeProgressors, true))
				await Current?.SetLinkChartRootNodesAsync(klayer, progSource.Progressor);
		}

		/// <summary>
		/// Same shape as SetRootNodesAsync, but calls the module's root-node selector instead.
		/// </summary>
		internal static async Task SelectRootNodesAsync()
		{
			var klayer = GetActiveKnowledgeGraphLayer();

			using (ProgressorSource progSource = new ProgressorSource(LinkChartRes.SelectRootNodeProgressors, true))
				await Current?.SelectLinkChartRootNodesAsync(klayer, progSource.Progressor);
		}

		/// <summary>
		/// The three radial menu map entries pair a viewing mode with a map type: both local and
		/// global scenes use MapType.Scene, and plain maps use MapType.Map.
		/// </summary>
		internal static async Task RadialMenuAddFromLinkChartToNewMapAsync()
		{
			await AddLinkChartToNewKGMapAsync(MapViewingMode.Map, MapType.Map);
		}

		internal static async Task RadialMenuAddFromLinkChartToNewLocalSceneAsync()
		{
			await AddLinkChartToNewKGMapAsync(MapViewingMode.SceneLocal, MapType.Scene);
		}

		internal static async Task RadialMenuAddFromLinkChartToNewGlobalSceneAsync()
		{
			await AddLinkChartToNewKGMapAsync(MapViewingMode.SceneGlobal, MapType.Scene);
		}

		/// <summary>
		/// Reuses the same flow as the ribbon's new-link-chart command.
		/// </summary>
		internal static async Task RadialMenuAddFromLinkChartToNewLinkChartAsync()
		{
			await AddToNewLinkChartMapAsync();
		}

		/// <summary>
		/// The tool change is not awaited, so this returns before the explore tool becomes current.
		/// </summary>
		internal static void SwitchToExploreTool()
		{
			if (FrameworkApplication.Panes.ActivePane is MapPaneViewModel mapPaneViewModel)
			{
				var map = mapPaneViewModel.MapView?.Map;
				if (map is not null &&
					map.MapType == MapType.LinkChart)
				{
					FrameworkApplication.SetCurrentToolAsync(KnowledgeGraphConstants.LinkChartExploreToolId);
				}
			}
		}

		/// <summary>
		/// Unlike SwitchToExploreTool, this awaits the tool change, but callers cannot await this
		/// method because it returns void.
		/// </summary>
		internal static async void CreateRelationshipOnLinkChart()
		{
			if (FrameworkApplication.Panes.ActivePane is MapPaneViewModel mapPaneViewModel)
			{
				var map = mapPaneViewModel.MapView?.Map;
				if (map is not null &&
					map.MapType == MapType.LinkChart)
				{
					await FrameworkApplication.SetCurrentToolAsync(KnowledgeGraphConstants
						.LinkChartCreateRelationshipToolId);
				}
			}
		}

		internal static void OpenRadialMenu()
		{
			if (FrameworkApplication.Panes.ActivePane is MapPaneViewModel mapPaneViewModel)
			{
				var map = mapPaneViewModel.MapView?.Map;
				if (map is not null &&
					map.MapType == MapType.LinkChart)
				{
					// Because && binds tighter than ||, the menu opens when the current tool is
					// the link chart select-move tool, or when the current tool id is non-empty
					// and starts with the mapping select prefix.
					if (FrameworkApplication.CurrentTool == KnowledgeGraphConstants.LinkChartSelectMoveToolId ||
						!string.IsNullOrEmpty(FrameworkApplication.CurrentTool) &&
						FrameworkApplication.CurrentTool.StartsWith(KnowledgeGraphConstants.MappingSelectToolPrefix))
					{
						RadialMenu.Show(KnowledgeGraphConstants.LinkChartRadialMenuId, false, default(Point));
					}
				}
			}
		}

		/// <summary>
		/// A null layer yields null. Otherwise the layer's URI is looked up in Current._linkCharts
		/// while holding _linkChartLock, so the read cannot interleave with other code holding the
		/// same lock.
		/// </summary>
		internal static LinkChart GetLinkChart(KnowledgeGraphLayer layer)
		{
			LinkChart linkChart = null;
			if (layer is not null)
			{
				lock (_linkChartLock)
				{
					if (!Current._linkCharts.TryGetValue(layer.URI, out linkChart))
						linkChart = null;
				}
			}

			return linkChart;
		}

		/// <summary>
		/// Knowledge graph layers are collected from the selected map members on the calling
		/// thread, and their data connections are read inside QueuedTask. Members without a
		/// knowledge graph data connection are skipped. The HashSet keeps one URI per service, so
		/// two layers on the same service yield a single entry.
		/// </summary>
		internal static async Task<HashSet<string>> GetKGServiceURIsForSelectedKGLs()
		{
			List<KnowledgeGraphLayer> kgls = new List<KnowledgeGraphLayer>();
			var selMMs = MappingInternal.GetSelectedMapMembers();
			foreach (var m in selMMs)
			{
				if (m is KnowledgeGraphLayer l)
					kgls.Add(l);
			}

			return await QueuedTask.Run(() =>
			{
				HashSet<string> uris = new HashSet<string>();	// unique list
				foreach (var k in kgls)
				{
					var cimkgdc = k?.GetDataConnection() as CIMKnowledgeGraphDataConnection;
					if (cimkgdc != null)
						uris.Add(Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(cimkgdc));
				}
				return uris;
			});
		}
	}
}
