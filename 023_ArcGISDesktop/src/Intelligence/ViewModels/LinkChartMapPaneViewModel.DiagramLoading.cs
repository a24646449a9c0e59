/*
 * Loads a link chart into the pane, builds its graph, and re-routes edges after the user drags
 * items. StartYWorks reads the map and link chart URIs from the view properties and sets up the
 * graph control and overlay manager. It copies the lock and pause flags from the link chart, then
 * creates the filter and analysis view models, may load diagram data, and finally publishes a
 * created event. LoadDiagramDataImpl builds the graph in stages: nodes, map selection sync, links,
 * GraphML validation, then edge labels and styles. Between stages it checks the shared
 * _cancelableProgressorSource token, and it always publishes a load-completed event.
 * MoveInputModeOnDragFinished marks the dragged nodes and edges in the graph's mappers, then runs
 * an edge-only layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.InputModes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using yWorks.Controls.Input;
using yWorks.Graph;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;
namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	internal partial class LinkChartMapPaneViewModel : TOCMapPaneProviderPane
	{
		private async Task StartYWorks()
		{
			string mapURI = ((CIMGenericView)_cimView).ViewProperties["MAPURI"] as string;
			// The map URI is awaited before the graph control is created, so the map is resolved
			// first.
			await SetMapURI(mapURI);
			await InitYWorksGraphControlAndSwatchControl();
			_linkChartOverlayManager = new LinkChartOverlayManager();
			// A missing, blank or whitespace link chart URI leaves LinkChartUri at its current
			// value.
			if (((CIMGenericView)_cimView).ViewProperties.ContainsKey("LinkChartUriKey"))
			{
				string linkChartUri = ((CIMGenericView)_cimView).ViewProperties["LinkChartUriKey"].ToString();
				if (!string.IsNullOrWhiteSpace(linkChartUri))
				{
					LinkChartUri = linkChartUri;
				}
			}
			LinkChart linkChartMapping = LinkChartMapping;
			// With no link chart mapping, the entity refresh, relationship state and backing-field
			// rebuild are all skipped, and _isLocked and _isPaused keep their previous values.
			if (linkChartMapping != null)
			{
				RefreshItemInEntityIdToMapMemberCollection(LinkChartUri, (from x in linkChartMapping.Entities
				select x.ID).ToList());
				UpdateLinkChartRelationshipState();
				LinkChartService.yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(linkChartMapping);
				linkChartMapping.IsGraphMLDirty = false;
				_isLocked = linkChartMapping.Locked;
				// Paused is the inverse of interactive layout mode, so a chart saved with
				// interactive layout off opens paused.
				_isPaused = !linkChartMapping.InteractiveLayoutMode;
			}
			_ = MapView?.Map;
			// The link chart's own name is used when it is not blank. Otherwise a unique name is
			// generated from the base resource string, which also happens when the mapping is
			// null.
			Caption = (string.IsNullOrWhiteSpace((linkChartMapping as MapMember)?.Name) ? LinkChartModule.Instance.GetLinkChartUniqueName(LinkChartRes.LinkChart) : ((MapMember)linkChartMapping).Name);
			// Not awaited: the rest of startup continues while this initialization runs.
			InitializeYWorksAsync();
			// The pane is registered as last active only if no pane is registered yet.
			if (LinkChartModule.Instance.LastActiveLinkChartMapPane == null)
			{
				LinkChartModule.Instance.LastActiveLinkChartMapPane = this;
			}
			FrameworkApplication.State.Activate("esri_intel_linkChart_paneState");
			// In test mode the Pan tool is not selected.
			if (!FrameworkApplication.TestMode)
			{
				SetTool("Pan");
			}
			LinkChartFilterByLinksVM = ((linkChartMapping == null) ? new LinkChartFilterByLinksViewModel() : new LinkChartFilterByLinksViewModel(linkChartMapping));
			// Removing the handler before adding it keeps exactly one subscription on this
			// instance.
			LinkChartFilterByLinksVM.PropertyChanged -= LinkChartFilterByLinksVMOnPropertyChanged;
			LinkChartFilterByLinksVM.PropertyChanged += LinkChartFilterByLinksVMOnPropertyChanged;
			AnalysisWindowViewModel = new LinkChartAnalysisWindowViewModel(LinkChartUri);
			// Diagram data loads only when CanLoadFeatureNodes is true. The pane is still marked
			// initialized and the created event is still published either way.
			if (CanLoadFeatureNodes)
			{
				await LoadDiagramData(true, true);
			}
			IsPaneInitialized = true;
			LinkChartCreatedEvent.Publish(new LinkChartCreatedEventArgs(LinkChartUri, Caption));
		}

		private async Task LoadDiagramDataImpl(bool setFixed)
		{
			try
			{
				AnimationMessage = LinkChartMapPaneViewRes.MsgLoading;
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Init YWorks : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 60);
				InitializeYWorks();
				AnalysisWindowViewModel?.ResetViewModel();
				// With zero entities, every loading stage is skipped. Only the completed event in
				// finally is published.
				if (LinkChartEntityCount > 0)
				{
					ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Load Nodes : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 68);
					await LoadYWorksNodes();
					// Cancellation is checked between stages. Once it is requested, the later
					// stages are skipped and the graph stays as far as it got.
					if (!_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
					{
						ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Check for map selection sync : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 75);
						// Map selection is synced after the nodes exist but before links are
						// loaded.
						await CheckForMapSelectionAsync();
						if (!_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
						{
							ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Load Links : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 82);
							await LoadYWorksLinks();
							ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Validate GraphML : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 86);
							if (!_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
							{
								await ValidateGraphML(setFixed);
								if (!_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
								{
									ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Before Updating Edge Labels : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 96);
									// The graph event handlers are unhooked while labels are
									// rewritten, so that programmatic label changes do not reach
									// them. They are hooked again right after.
									HookEventsForYWorks(hook: false);
									LinkChartService.yFilesService.UpdateEdgeLabels(FullGraph, LinkChartMapping.Relationships.ToList(), CurrentLinkChartEdgeStyles);
									HookEventsForYWorks(hook: true);
									ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"After Updating Edge Labels : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 100);
									if (!_cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
									{
										ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Update Edge and Edge Label Styles : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 105);
										// Passing false restyles every edge, not only user-drawn
										// ones.
										LinkChartService.yFilesService.UpdateEdgeAndEdgeLabelStyles(FullGraph, CurrentLinkChartEdgeStyles, updateOnlyUserDrawnEdgeStyles: false, new List<string>());
										ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Update Edge and Edge Label descriptors : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 109);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so the caller sees normal completion.
				ProDiagnosticsEventLogger.Instance?.EventLogException(ex, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 114, false);
			}
			finally
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Publish link chart load completed event : {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 118);
				// Runs on success, on cancellation, on exception and with zero entities alike, so
				// listeners always learn that loading ended.
				LinkChartService.PublishLinkChartLoadCompletedEvent(LinkChartUri);
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, "Publish done", false, "LoadDiagramDataImpl", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.Utils.cs", 122);
			}
		}

		/// <summary>
		/// Handles the end of a drag. It acts only when the input mode is a SelectAndMoveInputMode
		/// and the layout is not paused.
		/// </summary>
		private async void MoveInputModeOnDragFinished(object sender, InputModeEventArgs e)
		{
			SelectAndMoveInputMode smim = YWorksGraphControl.InputMode as SelectAndMoveInputMode;
			if (smim != null && !IsPaused)
			{
				// Selected and unselected moved items are merged, and Distinct ensures an item in
				// both lists is handled once.
				List<IModelItem> list = smim.MoveInputMode.AffectedItems.Concat(smim.MoveUnselectedInputMode.AffectedItems).Distinct().ToList();
				IMapper<INode, bool> partialNodesMapper = smim.Graph.GetPartialNodesMapper();
				IMapper<INode, bool> movedNodesMapper = smim.Graph.GetMovedNodesMapper();
				IMapper<IEdge, bool> movedEdgesMapper = smim.Graph.GetMovedEdgesMapper();
				// All three mappers must exist. If any is null, nothing is marked and no layout
				// runs.
				if (partialNodesMapper != null && movedNodesMapper != null && movedEdgesMapper != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						IModelItem modelItem = list[i];
						INode node = modelItem as INode;
						if (node != null)
						{
							// A dragged node is set fixed in the partial-nodes mapper and unfixed
							// in the moved-nodes mapper. Every edge touching it is then unfixed in
							// the moved-edges mapper. For example, a node with three edges unfixes
							// all three.
							LinkChartService.yFilesService.SetFixed(node, isFixed: true, partialNodesMapper);
							LinkChartService.yFilesService.SetFixed(node, isFixed: false, movedNodesMapper);
							// Set as soon as any node is among the moved items, and never cleared
							// here.
							_hasMovedNodesByUser = true;
							foreach (IEdge connectedEdge in smim.Graph.EdgesAt(node))
							{
								LinkChartService.yFilesService.SetFixed(connectedEdge, isFixed: false, movedEdgesMapper);
							}
						}
						// The same item is tested both as a node and as an edge, so dragged edges
						// are unfixed directly.
						IEdge edge = modelItem as IEdge;
						if (edge != null)
						{
							LinkChartService.yFilesService.SetFixed(edge, isFixed: false, movedEdgesMapper);
						}
					}
					// If nothing moved, no layout runs and the project is not marked dirty.
					if (list.Count > 0)
					{
						try
						{
							// Mappers are cleared and the project marked dirty only after the edge
							// layout completes. A cancelled layout skips both.
							await ApplyLayoutEdgeOnly();
							ClearAllMappers();
							SetProjectDirty();
						}
						catch (TaskCanceledException)
						{
							ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, "Expected task canceled exception.", false, "MoveInputModeOnDragFinished", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISIntelligence\\ArcGIS.Desktop.Intelligence\\ViewModels\\LinkChartMapPaneViewModel.YWorks.Events.cs", 177);
						}
						finally
						{
							// The progressor source is released even after cancellation, and the
							// animation text is reset to the loading message for the next
							// operation.
							if (_cancelableProgressorSource != null)
							{
								NullCancelableProgressorSource();
							}
							AnimationMessage = LinkChartMapPaneViewRes.MsgLoading;
						}
					}
				}
			}
		}
	}
}
