/*
 * Drives link chart content and analysis for the knowledge graph module: it toggles nonspatial
 * display, selects spatial or nonspatial data, and replaces, appends or removes link chart records
 * through undoable edit operations. Entry points resolve the active knowledge graph layer and its
 * LinkChart, then move onto QueuedTask before calling worker methods that assert the thread with
 * Interop.ThrowOnWrongThread. Content changes funnel through SetLinkChartContentImpl, whose
 * execute, undo and redo callbacks share one SetLinkChartContentOperation and the layout extents
 * and topology flag it writes. Centrality and community helpers forward to
 * KnowledgeLinkChartService, and CreateOrAdd_LinkChartsOrMap routes collected selections into a
 * map or into new or existing link charts.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
	{
		#region link chart
		/// <summary>
		/// Must run on the queued thread; returns without work when the link chart, its map path or
		/// the resolved map is missing, otherwise rebuilds the root nodes overlay on that map.
		/// </summary>
		internal async Task UpdateRootNodesOverlay(LinkChart linkChart)
		{
			Interop.ThrowOnWrongThread();
			if (linkChart == null || string.IsNullOrWhiteSpace(linkChart.MapPath))
				return;
			var map = await MappingInternal.GetMapAsync(linkChart.MapPath);
			if (map == null)
				return;
			MakeRootNodesOverlay(map, linkChart);
		}
		internal static void SelectNonspatialData()
		{
			SelectLinkChartData(LinkChartData.NonspatialData);
		}

		internal static void SelectSpatialData()
		{
			SelectLinkChartData(LinkChartData.SpatialData);
		}

		/// <summary>
		/// The link chart is resolved on the calling thread and the selection runs on the queued
		/// thread under a progressor; being async void, callers cannot await it or observe its
		/// exceptions.
		/// </summary>
		internal static async void SelectLinkChartData(LinkChartData whichData)
		{
			var linkChart = GetLinkChart(GetActiveKnowledgeGraphLayer());
			using var progSource = new ProgressorSource(Properties.Resources.Progressor_SelectingData, true);
			await QueuedTask.Run(() =>
			{
				Current.SelectLinkChartData(linkChart, whichData);
			}, progSource.Progressor);
		}
		/// <summary>
		/// Service failures are shown in a modal dialog titled with the selecting-data text, except
		/// in test mode, where they are swallowed.
		/// </summary>
		internal void SelectLinkChartData(LinkChart linkChart, LinkChartData whichData)
		{
			Interop.ThrowOnWrongThread();
			if (linkChart == null)
				return;
			try
			{
				var lctyp = linkChart.ToLinkChartStruct();
				KnowledgeLinkChartService.SelectLinkChartData(lctyp, whichData);
			}
			catch (Exception excep)
			{
				if (!FrameworkApplication.TestMode)
					ShowModalError(excep.Message, Properties.Resources.Progressor_SelectingData);
			}
		}
		internal LinkChart GetActiveLinkChart()
		{
			var kgLayer = GetActiveKnowledgeGraphLayer();
			var linkChart = GetLinkChart(kgLayer);
			return linkChart;
		}
		/// <summary>
		/// The lifted comparison yields false when there is no active link chart, so null is never
		/// actually returned.
		/// </summary>
		internal bool? GetShowNonspatialForCurrentLinkChart()
		{
			var linkChart = GetActiveLinkChart();
			var showNonspatial = linkChart?.NonspatialDataDisplay.Mode == KnowledgeNonspatialDataDisplayMode.Visible;
			return showNonspatial;
		}
		internal async Task SetShowNonspatialForCurrentLinkChart(bool showNonspatial)
		{
			var linkChart = GetActiveLinkChart();
			// A blank map path ends the call before any progressor is shown.
			if (linkChart == null || string.IsNullOrWhiteSpace(linkChart.MapPath))
				return;
			using var progSource = new ProgressorSource(Properties.Resources.Progressor_UpdatingDisplay, true);
			await Current?.SetShowNonspatialAsync(linkChart, showNonspatial, progSource.Progressor);
		}
		internal Task SetShowNonspatialAsync(LinkChart linkChart, bool showNonspatial, Progressor progressor)
		{
			// Test mode is read here, before queuing, and handed to the worker as a plain flag
			// that chooses dialog versus trace output.
			var okToShowError = !FrameworkApplication.TestMode;
			return QueuedTask.Run(() =>
			{
				SetShowNonspatial(linkChart, showNonspatial, okToShowError);
			}, progressor);
		}
		internal void SetShowNonspatial(LinkChart linkChart, bool showNonspatial, bool showError)
		{
			Interop.ThrowOnWrongThread();
			if (linkChart == null)
				return;
			// The project is marked dirty and the mode is written on the LinkChart before the
			// service call, so a failing service call still leaves the new mode in place.
			Project.Current?.SetDirty(true);
			linkChart.NonspatialDataDisplay.Mode = showNonspatial ? KnowledgeNonspatialDataDisplayMode.Visible : KnowledgeNonspatialDataDisplayMode.Hidden;
			try
			{
				var lctyp = linkChart.ToLinkChartStruct();
				KnowledgeLinkChartService?.UpdateShowNonspatialAndCIM(lctyp);
			}
			catch (Exception excep)
			{
				// With showError false the message goes to Trace between begin and end markers
				// instead of a dialog.
				if (showError)
					ShowModalError(excep.Message, Properties.Resources.Progressor_UpdatingDisplay);
				else
				{
					Trace.WriteLine("--- SetShowNonspatial : begin ---");
					Trace.WriteLine(excep.Message);
					Trace.WriteLine("--- SetShowNonspatial : end ---");
				}
			}
		}
		internal void ClearLinkChartContent(KnowledgeGraphLayer linkChartKGLayer)
		{
			// given an empty id set replace the layer contents with nothing
			SetLinkChartContent(linkChartKGLayer, (KnowledgeGraphLayerIDSet)null, IDSetCombinationMethod.New);
		}

		/// <summary>
		/// Add merges the given object IDs into the existing content rather than replacing it.
		/// </summary>
		internal void AppendToLinkChart(KnowledgeGraphLayer linkChartKGLayer, Dictionary<string, List<long>> oidsByType)
		{
			SetLinkChartContent(linkChartKGLayer, oidsByType, IDSetCombinationMethod.Add);
		}

		internal void SetLinkChartContent(KnowledgeGraphLayer linkChartKGLayer, KnowledgeGraphLayerIDSet idSet, IDSetCombinationMethod combination)
		{
			// A null id set becomes an empty dictionary, so New with null empties the link chart.
			var oidsByType = idSet?.ToOIDDictionary() ?? new Dictionary<string, List<long>>();
			SetLinkChartContent(linkChartKGLayer, oidsByType, combination);
		}
		internal void SetLinkChartContent(KnowledgeGraphLayer linkChartKGLayer, Dictionary<string, List<long>> oidsByType, IDSetCombinationMethod combination)
		{
			// The link chart lookup comes before the thread check, so a missing chart throws even
			// off the queued thread.
			var linkChart = GetLinkChart(linkChartKGLayer);
			if (linkChart == null)
				throw new Exception("Link Chart not found");
			Interop.ThrowOnWrongThread();
			var (updateByType, typeNames, lOIDs, allTypes) = KGHelper.DecodeKGNamedTypeSet(linkChartKGLayer, oidsByType);
			// A nonempty allTypes from the decode step is rejected as invalid named types for New
			// and Add; only Subtract tolerates it.
			if ((allTypes.Count > 0) && (combination != IDSetCombinationMethod.Subtract))
				throw new KnowledgeGraphLayerException("Invalid named types", allTypes);

			switch (combination)
			{
				// New always runs, even with no type names, which is how an empty input clears the
				// chart; Add and Subtract do nothing when typeNames is empty.
				case IDSetCombinationMethod.New:
					SetLinkChartContentImpl(linkChartKGLayer, linkChart, SetLinkChartContentEditType.Set, updateByType, typeNames, lOIDs, null);
					break;
				case IDSetCombinationMethod.Add:
					if (typeNames.Count > 0)
						AppendToLinkChartImpl(linkChartKGLayer, linkChart, updateByType, typeNames, lOIDs, null);
					break;
				case IDSetCombinationMethod.Subtract:
					if (typeNames.Count > 0)
						SetLinkChartContentImpl(linkChartKGLayer, linkChart, SetLinkChartContentEditType.Remove, updateByType, typeNames, lOIDs, null);
					break;
			}
		}
		private void AppendToLinkChartImpl(KnowledgeGraphLayer linkChartKGLayer, LinkChart linkChart,
			bool updateByType, List<string> typeNames, List<long> lOIDs,CancelableProgressor cancelableProgressor)
		{
			// Appending is the Set path with the Append edit type.
			SetLinkChartContentImpl(linkChartKGLayer, linkChart, SetLinkChartContentEditType.Append, updateByType, typeNames, lOIDs, cancelableProgressor);
		}
		/// <summary>
		/// Kick off the appropriate operation.
		/// </summary>
		private void SetLinkChartContentImpl(KnowledgeGraphLayer linkChartKGLayer, LinkChart linkChart,
			SetLinkChartContentEditType editType, bool updateByType, List<string> typeNames, List<long> lOIDs,
			CancelableProgressor cancelableProgressor)
		{
			// Sublayers are refreshed first so the editable member list is gathered from the
			// current layer tree.
			UpdateLinkChartKGLSublayers(linkChartKGLayer);
			// setup for an edit operations
			var editableLayers = GetEditableMapMembers(linkChartKGLayer);
			// With no editable feature layers the method returns quietly: no edit operation, no
			// error.
			if (Utilities.IsEmpty(editableLayers))
				return;

			// give user a chance to bail out
			cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();

			var contentOperation = new SetLinkChartContentOperation(linkChartKGLayer, editType,
				updateByType, typeNames, lOIDs);
			var op = new EditOperation
			{
				Name = contentOperation.OperationName,
				ProgressMessage = contentOperation.OperationProgressMessage,
				CancelMessage = contentOperation.OperationCancelMessage,
				ErrorMessage = contentOperation.OperationErrorMessage,
				SelectModifiedFeatures = false,
				SelectNewFeatures = false
			};

			// Both locals are captured by the callbacks below and overwritten on every DoEdit or
			// UndoEdit; the code after Execute reads the values from the initial callback.
			var layoutExtents = LayoutExtents.MkEmpty();
			var topologyChanged = false;

			// The callback always reports success; a failure inside DoEdit surfaces through the
			// operation's error state, which ThrowIfErrored checks.
			EditingModuleInternal.AddCallback(op, () =>
			{
				contentOperation.DoEdit(linkChart, out layoutExtents, out topologyChanged);
				return new Tuple<bool, string>(true, string.Empty);
			}, editableLayers);

			// make undoable and redoable
			op.SetOnRedone(() =>
			{
				// Redo queues its work without waiting, reruns DoEdit, reports topology with true,
				// then restores selection and refreshes; unlike the initial execute it does not
				// zoom.
				Utilities.ThreadHelper.NonAwaitCall(() =>
				   QueuedTask.Run(() =>
				   {
					   contentOperation.DoEdit(linkChart, out layoutExtents, out topologyChanged);
					   MayNotifyTopologyChanged(topologyChanged, true, linkChart);

					   contentOperation.UpdateSelection();
					   contentOperation.Refresh();
				   })
				, null);
			});
			op.SetOnUndone(() =>
			{
				// Undo is likewise queued without waiting and reverses the edit through UndoEdit
				// before restoring the pre-edit selection.
				Utilities.ThreadHelper.NonAwaitCall(() =>
				   QueuedTask.Run(() =>
				   {
					   contentOperation.UndoEdit(out layoutExtents, out topologyChanged);
					   // Redo and undo both pass true. Only the initial execute
					   // passes false.
					   MayNotifyTopologyChanged(topologyChanged, true, linkChart);

					   contentOperation.UpdateSelectionForUndo();
					   contentOperation.Refresh();
				   })
				, null);
			});
			// Only a successful execute notifies topology with false, zooms to the recorded
			// extents without selected elements, and updates selection and display.
			if (op.Execute())
			{
				MayNotifyTopologyChanged(topologyChanged, false, linkChart);

				bool includeElementsSelected = false;
				HandleZoom(linkChartKGLayer?.Map, layoutExtents, includeElementsSelected);

				contentOperation.UpdateSelection();
				contentOperation.Refresh();
			}

			// maybe the user canceled
			cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();

			ThrowIfErrored(op);
		}

		private static List<MapMember> GetEditableMapMembers(KnowledgeGraphLayer linkChartKGLayer)
		{
			return EnumerateEditableMapMembers(linkChartKGLayer).ToList();
		}

		/// <summary>
		/// Returns null when the layer or its flattened layer list is null; otherwise yields only
		/// feature layers whose connection is not broken.
		/// </summary>
		private static IEnumerable<MapMember> EnumerateEditableMapMembers(KnowledgeGraphLayer linkChartKGLayer)
		{
			if (linkChartKGLayer == null)
				return null;
			var layers = linkChartKGLayer.GetLayersAsFlattenedList();
			if (layers == null)
				return null;
			var FeatureLayerContents = layers.OfType<FeatureLayer>();
			if (FeatureLayerContents == null)
				return null;
			IEnumerable<MapMember> editableLayers =
				from contentBase in FeatureLayerContents
				where IsEditable(contentBase)
				select contentBase;
			return editableLayers?.Safe();
		}

		private static bool IsEditable(FeatureLayer featureLayer)
		{
			return featureLayer.ConnectionStatus != ConnectionStatus.Broken;
		}

		#endregion link chart

		#region centrality / community algorithms
		/// <summary>
		/// Every failure, including a missing layer or link chart, is routed to HandleCommandError
		/// instead of propagating to the caller.
		/// </summary>
		internal static async Task AnalyzeCentralityAsync()
		{
			try
			{
				var kgLayer = GetActiveKnowledgeGraphLayer();
				if (kgLayer == null)
					throw new Exception("KnowledgeGraphLayer not found");
				var linkChart = GetLinkChart(kgLayer);
				if (linkChart == null)
					throw new Exception("LinkChart not found");
				await CentralityViewModel.UpdateCentrality(kgLayer, linkChart, CentralityViewModel.CentralityUpdate.Compute, false);
			}
			catch (Exception exc)
			{
				HandleCommandError(exc, "AnalyzeCentralityAsync", "AnalyzeCentralityAsync");
			}
		}
		internal static async Task AnalyzeCommunityAsync()
		{
			try
			{
				var kgLayer = GetActiveKnowledgeGraphLayer();
				if (kgLayer == null)
					throw new Exception("KnowledgeGraphLayer not found");
				var linkChart = GetLinkChart(kgLayer);
				if (linkChart == null)
					throw new Exception("LinkChart not found");
				await CommunityViewModel.UpdateCommunity(kgLayer, linkChart);
			}
			catch (Exception exc)
			{
				HandleCommandError(exc, "AnalyzeCommunityAsync", "AnalyzeCommunityAsync");
			}
		}
		/// <summary>
		/// Runs label propagation with no start objects; defaults are 20 solutions, 1000 iterations
		/// and seed 0, and an empty communities array is turned into an exception.
		/// </summary>
		internal static void AnalyzeCommunityLabelPropagation(long progressKey, LinkChartRef lcRef, bool includeDocuments,
			out long[] tableOids, out int[] typeIndices, out string[] typeIndexToTypeName, out long[] communities,
			int countSolutions = 20,
			int countMaxIterations = 1000,
			int rngSeed = 0
			)
		{
			// Including documents forces AlwaysUseDocuments; otherwise documents are used only
			// under WhenAreGlobalDocuments.
			var centralityWithDocs = includeDocuments ? CentralityWithDocuments.AlwaysUseDocuments : CentralityWithDocuments.WhenAreGlobalDocuments;
			long[] startOids = new long[0];
			long[] startTypes = new long[0];
			KnowledgeLinkChartService.ComputeCommunitiesUsingLabelPropagation(
				progressKey, ref lcRef,
				countSolutions, countMaxIterations, rngSeed,
				centralityWithDocs,
				startOids, startTypes,
				out tableOids, out typeIndices, out typeIndexToTypeName, out communities);
			if (communities.Length < 1)
				throw new Exception("Unexpected communities length (1)");
		}

		/// <summary>
		/// Same document rule and empty-result check as the label propagation variant, with the
		/// algorithm chosen by algo.
		/// </summary>
		internal static void AnalyzeCommunity(long progressKey, LinkChartRef lcRef, CommunityDetectionAlgo algo, bool includeDocuments,
			out long[] tableOids, out int[] typeIndices, out string[] typeIndexToTypeName, out long[] communities)
		{
			var centralityWithDocs = includeDocuments ? CentralityWithDocuments.AlwaysUseDocuments : CentralityWithDocuments.WhenAreGlobalDocuments;
			KnowledgeLinkChartService.ComputeCommunities(
				progressKey, ref lcRef, algo, centralityWithDocs,
				out tableOids, out typeIndices, out typeIndexToTypeName, out communities);
			if (communities.Length < 1)
				throw new Exception("Unexpected communities length (1)");
		}
		#endregion centrality / community algorithms

		#region stuff in arcgis mgmt api
		/// <summary>
		/// Reads the module's link chart table under _linkChartLock; returns null when no module
		/// instance exists or the uri is not registered.
		/// </summary>
		internal static LinkChart GetLinkChartByUri(string uri)
		{
			var lcMod = Current;
			if (lcMod != null)
			{
				lock (_linkChartLock)
				{
					if (lcMod._linkCharts.TryGetValue(uri, out LinkChart linkchart))
						return linkchart;
				}
			}
			return null;
		}
		#endregion stuff in arcgis mgmt api

		#region centrality model
		/// <summary>
		/// Qualifying layers are mitaDorPoint feature layers with at least one row and a knowledge
		/// graph table connection whose dataset yields a type name for this link chart; tableOids
		/// and centralitiesFloat are not read here, and the work is synchronous behind a completed
		/// task.
		/// </summary>
		internal static Task SaveCentrality(KnowledgeGraphLayer knowledgeGraphLayer, LinkChart linkChart, long[] tableOids, float[] centralitiesFloat,
			CIMKnowledgeGraphLinkChartCentralityConfiguration opts,
			out bool goOn)
		{
			goOn = true;
			var centralityWasUpToDate = linkChart.CentralityIsUpToDate;
			// The previous options and up-to-date flag are captured before any change so undo can
			// restore them.
			var optBefore = linkChart.CentralityOptions?.Clone();
			var mapMembers = new List<MapMember>();
			foreach (var mapMember in EnumerateEditableMapMembers(knowledgeGraphLayer))
			{
				var fl = mapMember as FeatureLayer;
				if (fl.ShapeType != ArcGIS.Core.CIM.mitaDorType.mitaDorPoint)
					continue;
				if ((fl.GetFeatureClass()?.GetCount() ?? 0) < 1)
					continue;
				if (mapMember.GetDataConnection() is not CIMKnowledgeGraphTableDataConnection dc)
					continue;
				KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(
					dc.Dataset, linkChart.MapPath, out string typeName, out _);
				if (typeName == null)
					continue;
				mapMembers.Add(mapMember);
			}
			// The caller's options are cloned once; execute and redo assign this same instance.
			var targetOpts = opts.Clone();
			if (!mapMembers.IsEmpty())
			{
				var op = new EditOperation
				{
					Name = LinkChartRes.ComputeCentralityTitle,
					ProgressMessage = LinkChartRes.ProgressComputeCentrality,
					CancelMessage = LinkChartRes.CancelComputeCentrality,
					ErrorMessage = LinkChartRes.ErrorComputeCentrality,
					SelectModifiedFeatures = false,
					SelectNewFeatures = false
				};
				Func<Tuple<bool, string>> editCallback = () =>
				{
					linkChart.CentralityOptions = targetOpts;
					linkChart.CentralityIsUpToDate = true;
					return new Tuple<bool, string>(true, string.Empty);
				};
				EditingModuleInternal.AddCallback(op, editCallback, mapMembers);
				op.SetOnUndone(() =>
				{
					linkChart.CentralityOptions = optBefore;
					linkChart.CentralityIsUpToDate = centralityWasUpToDate;
				});
				// Redo simply reruns the execute callback and discards its tuple.
				op.SetOnRedone(() => editCallback());

				// goOn turns false when Execute reports failure, which also skips the direct
				// assignment below.
				if (!op.Execute())
					goOn = false;
				ThrowIfErrored(op);
			}
			// With no qualifying layers the options are still applied, but directly and without an
			// undo entry.
			if (goOn)
			{
				linkChart.CentralityOptions = targetOpts;
				linkChart.CentralityIsUpToDate = true;
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Display fields are collected in typenames order so index i of the field array matches
		/// typenames[i]; for two types A and B the service receives the two fields in that same
		/// order.
		/// </summary>
		internal static Task GetDisplayNames(LinkChartRef lcRef, long[] tableOids, int[] types, string[] typenames, out string[] displayNames)
		{
			displayNames = null;
			var displayFields = new List<string>();
			var lcDataConnection = XmlUtil.DeserializeXML<CIMDataConnection>(KnowledgeLinkChartService.QueryLinkChartDataConnection(ref lcRef), bThrow: false);
			var wsConnector = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(lcDataConnection);
			foreach (var tn in typenames)
			{
				var dpn = DataModelHelper.GetEntityDisplayProperty(wsConnector, tn);
				// A type without a display property yields a faulted task and leaves displayNames
				// null.
				if (dpn == null || dpn.IsEmpty())
					return Task.FromException(new Exception("no display property"));
				displayFields.Add(dpn);
			}
			KnowledgeLinkChartService.GetDisplayNames(ref lcRef, tableOids, types, typenames, displayFields.ToArray(), out displayNames);
			return Task.CompletedTask;
		}
		#endregion

		#region map or create link chart
		/// <summary>
		/// Selections are first gathered on the queued thread, either merged from knowledge graph
		/// layers where an empty selection means all, or from the clicked item; they then go into a
		/// map, a new link chart per selection, or an existing link chart.
		/// </summary>
		internal async Task CreateOrAdd_LinkChartsOrMap(ClickedFrom clickedFrom,
			bool selectFromKGLs, bool targetIsMap,
			string addToExistingTarget, MapType mapType, MapViewingMode mapViewingMode,
			string linkChartMapPathForStyle,
			object contextMenuContext = null)
		{
			try
			{
				List<NamedObjectSelection> selections = null;
				// The explicit Func<Task> makes QueuedTask.Run await the async lambda, so
				// selections is filled before the code below reads it.
				await QueuedTask.Run( new Func<Task>( async () =>
				{
					if (selectFromKGLs)
						selections = GetMergedKGsSelections(EmptySelectionMeans.All);
					else
					{
						selections = new List<NamedObjectSelection>();
						var sel = await GetNamedObjectSelection(clickedFrom, null, esriSelectionType.Objects, contextMenuContext) ;
						if (sel != null)
							selections.Add(sel);
					}
                }));

				if (targetIsMap)
				{
					Map map;
					if (addToExistingTarget == null)
					{
						// A new map is created when no existing target is named, then found again
						// by its item URI.
						var mi = await CreateMap(mapType, mapViewingMode);
						map = MappingModule.Current?.FindMapInternal(mi.URI);
					}
					else
						map = await MappingModule.Current?.InternalGetMapAsync(addToExistingTarget);

					if (map == null)
						throw new Exception("Map could not be found");

					using var psr = new ProgressorSource(Properties.Resources.AddingToMap);
					await QueuedTask.Run(() =>
					{
						foreach (var sel in selections)
							AddToMapMap(map, sel.SelectionByType, sel.DataConnection);
					}, psr.Progressor);
					// The map branch ends here, so the link chart progress dialog is never created
					// for map targets.
					return;
				}

				// Dialog and cancel texts switch between opening a new link chart and appending to
				// an existing one.
				using var progressDlg = new ProgressDialog(addToExistingTarget == null ?
					LinkChartRes.OpeningLinkChartProgressor : LinkChartRes.ProgressAppendingToLinkChart,
					addToExistingTarget == null ? LinkChartRes.CancelOpeningLinkChart : LinkChartRes.CancelAppendToLinkChart, true);
				using var cps = new CancelableProgressorSource(progressDlg);
				foreach (var sel in selections)
				{
					// Cancellation is checked before each selection, so work already done for
					// earlier selections stays in place.
					cps.Progressor.ThrowOperationCanceledExceptionIfCanceled();
					ConvertSelectionToLinkChartSelection(sel.SelectionByType, out var updateByType, out var typeNames, out var oIDs);
					var serviceUri = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(sel.DataConnection);
					if (addToExistingTarget == null)
					{
						await AddToNewLinkChart_Explicit_Internal(LinkChartRes.OpeningLinkChart, progressDlg, cps,
							serviceUri, updateByType, typeNames.ToArray(), oIDs.ToArray(),
							linkChartMapPathForStyle);
					} else
					{
						var linkChart = GetLinkChartByPath(addToExistingTarget);
						// Selections are skipped when the target link chart is not valid or comes
						// from a different service URI than the selection.
						if (linkChart?.IsValid() != true)
							continue;
						if (Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(sel.DataConnection) != linkChart.ServiceURI)
							continue;
						await AppendToLinkChartMapAsync_Internal(LinkChartRes.AppendToLinkChart,
							progressDlg, cps, sel, linkChart);
					}
				}
			}
			catch (Exception exc)
			{
				// The error title depends on whether the target was a map or a link chart.
				HandleCommandError(exc, targetIsMap ? Properties.Resources.AddingToMap : Properties.Resources.AddToLinkChart, "CreateOrAdd");
			}
		}

		private static Task ResetDefaultExtentAsync(Map map)
		{
			if (map == null)
				return Task.CompletedTask;
			return QueuedTask.Run(() =>
			{
				// Clears the map's default extent and writes the definition with an UpdateView
				// hint, outside the undo stack.
				var cimMap = map.GetDefinition();
				cimMap.DefaultExtent = null;
				SetMapDefinitionInternal_NotUndoable(map, cimMap, MapUpdateHint.UpdateView);
			});
		}
		private static bool IsDisplayed(Map map)
		{
			if (map == null)
				return false;
			// True when at least one map view currently shows the map.
			return !MappingInternal.GetMapViews(map).IsEmpty();
		}
		#endregion
	}
}
