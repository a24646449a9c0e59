/*
 * Static entry points for network analysis ribbon buttons and tools. Each method reads the current
 * context (selected layer, active map, or the analysis context's project, map, layer IDs and
 * connection), checks it, and then opens a dock pane, runs a geoprocessing tool, or applies a
 * filter operation. The geoprocessing commands share one pattern: build parameters from the layer
 * with MakeValueArray, choose execute flags, run the tool, then report errors by toast or message
 * box and refresh directions on success. Several commands read the Shift key when they run to
 * switch behavior. Most failures are caught and only written to Trace, and the async void handlers
 * cannot be awaited by their callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using NAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.NetworkAnalysis.Transportation
{
	/// <summary>
	/// Has only static members and keeps no state between calls, so every command reads the
	/// selection and context again each time it runs.
	/// </summary>
	internal sealed class Commands
	{
		// commands (button/tools/...) object could be instantiated during the query of ribbon/toolbar/... xml;
		// must not put any initialization logic in the constructor.
		// the initialization logic for that may depend on other system parts/components/... to prepare.
		// put the initialization logic to some other specified method, which is not called within constructor.
		// for example, call initialize method(for a command) when the 1st time button is pressed.

		/// <summary>
		/// Show the symbology dock pane based on the selected NA layer when CIM/NALayerSymbologyDockPane button is pressed.
		/// </summary>
		public static Task ShowNetworkAnalystLayerSymbologyDockPane()
		{
			// Stays null when the selected layer is not a network analyst layer or when any step
			// below throws, so callers get a null Task rather than a completed one and must check
			// for it.
			Task resultTask = default;

			try
			{
				// Both lookups throw on null so that a missing layer or pane lands in the catch
				// below, where it is only traced and never shown to the user.
				var layer = NetworkLayersSymbologyUtils.QueryContextSymbologyLayer() ?? throw new Exception("network dataset layer not selected");
				var symbologyDockPane = NetworkLayersSymbologyUtils.GetSymbologyDockPaneContentProvider() ?? throw new Exception("symbology dock pane is null");

				// Any other layer type does nothing and leaves the result null.
				if (layer is NetworkAnalystLayer naLayer)
				{
					// Activate the symbology pane visibility state
					FrameworkApplication.State.Activate("esri_mapping_symbologyPaneVisibility");

					// Activate the symbology dock pane
					symbologyDockPane.Activate();

					// Query the content provider by it's identifier (layer MapMember URI in this case)
					var contentProvider = NetworkAnalystLayerSymbologyContentProvider.QueryContentProvider(naLayer);

					// If the content provider doesn't exist, create it
					if (contentProvider is null)
					{
						// Create a new instance of the content provider, pass the layer into it's constructor
						contentProvider = new NetworkAnalystLayerSymbologyContentProvider(naLayer);
						// Tell the symbology pane to display the content provider, need to pass in an identifier and the provider
						symbologyDockPane.ShowLayerContent(new LayerContentIdentifier(naLayer), contentProvider);
					}

					// Runs whether the provider was reused or just created, so pressing the button
					// again for a layer already shown initializes its content again instead of
					// adding a second provider.
					resultTask = contentProvider.InitializeSymbologyContent(layer as NetworkAnalystLayer);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(@$"--- {nameof(Commands)}::{nameof(ShowNetworkAnalystLayerSymbologyDockPane)} ---");
				Trace.WriteLine(ex.Message);
			}


			return resultTask;
		}

		/// <summary>
		/// Show the symbology dock pane based on the selected Network dataset layer when CIM/NALayerSymbologyDockPane button is pressed.
		/// </summary>
		public static Task ShowNetworkDatasetLayerSymbologyDockPane()
		{
			// Stays null when the selected layer is not a network dataset layer or when a step
			// below throws.
			Task resultTask = default;

			try
			{
				var layer = NetworkLayersSymbologyUtils.QueryContextSymbologyLayer() ?? throw new Exception("network dataset layer not selected");
				var symbologyDockPane = NetworkLayersSymbologyUtils.GetSymbologyDockPaneContentProvider() ?? throw new Exception("symbology dock pane is null");

				// Same flow as the analyst layer method, using the dataset layer content provider
				// type for lookup, creation and initialization.
				if (layer is NetworkDatasetLayer naLayer)
				{
					// Activate the symbology pane visibility state
					FrameworkApplication.State.Activate("esri_mapping_symbologyPaneVisibility");

					// Activate the symbology dock pane
					symbologyDockPane.Activate();

					// Query the content provider by it's identifier (layer MapMember URI in this case)
					var contentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(naLayer);

					// If the content provider doesn't exist, create it
					if (contentProvider is null)
					{
						// Create a new instance of the content provider, pass the layer into it's constructor
						contentProvider = new NetworkDatasetLayerSymbologyContentProvider(naLayer);
						// Tell the symbology pane to display the content provider, need to pass in an identifier and the provider
						symbologyDockPane.ShowLayerContent(new LayerContentIdentifier(naLayer), contentProvider);
					}

					resultTask = contentProvider.InitializeSymbologyContent(layer as NetworkDatasetLayer);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(@$"--- {nameof(Commands)}::{nameof(ShowNetworkDatasetLayerSymbologyDockPane)} ---");
				Trace.WriteLine(ex.Message);
			}


			return resultTask;
		}

		/// <summary>
		/// Show the network elements exploration dock pane when CP/ND/ExplorerElements button is pressed.
		/// </summary>
		internal static void ShowNetworkDataSourceExploreElementsDockPane()
		{
			NetworkElementsExploreDockPaneViewModel.Show();
		}

		/// <summary>
		/// Show the directions dock pane when directions toggle button is pressed.
		/// </summary>
		internal static void ShowDirectionsDockPane()
		{
			// If the pane is not registered or is not a directions view model, the cast gives null
			// and the button does nothing.
			NADirectionsViewModel? directions = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_transportation_Directions_DockPane") as NADirectionsViewModel;
			if (directions is not null)
			{
				directions.Activate();
				// Activate brings the pane forward and IsVisible keeps it shown after activation.
				directions.IsVisible = true;
			}
		}

		/// <summary>
		/// Add group layer of network data sources layers.
		/// </summary>
		internal static async void DoAddGroupLayerOfNetworkDataSources()
		{
			// Only the project, map and data source connection are used here; the layer IDs and
			// solve type are discarded.
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out var project, out var map, out _, out _, out var ndDataSourceConnection);
			// A missing project or map becomes -1 in the connection model instead of stopping the
			// command.
			int projectID = project?.GetID() ?? -1;
			int mapID = ((IInternalMap)map)?.ID ?? -1;

			await NetworkAnalysisTransportationModule.AddGroupLayerOfNetworkDataSourcesAsync(new NDDataSourceConnectionModel(projectID, mapID, ndDataSourceConnection));
		}

		internal static void DoArcRoutingExpandLocationSelectionToggle()
		{
			// Without Shift the button flips the expand state and only expands when the state is
			// now on; with Shift the state is left as it is and the expansion always runs.
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
			{
				bool isOn = StateManager.ToggleState("esri_networkanalysis_transportation_ArcRouting_ExpandLocationSelection");
				if (!isOn)
				{
					return;
				}
			}

			// Fire-and-forget, so the toggle returns at once and any expansion result arrives
			// later.
			ThreadHelper.NonAwaitCall(() => DoArcRoutingExpandLocationSelectionAsync());
		}

		internal static async Task DoArcRoutingExpandLocationSelectionAsync()
		{
			var map = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.Map;
			if (map is null)
			{
				return;
			}

			// First snapshot of the selection context: the active analyst layer, the location
			// class of the selected rows and their IDs; nothing to expand if any part is empty.
			var (preQueryActiveNALayer, preQueryLocNAClassType, preQueryLocationIDs) = await LayerHelperExtensions.QueryArcRoutingSelectionExpandContextAsync();
			if (preQueryActiveNALayer is null || preQueryLocNAClassType == NAClassType.None || preQueryLocationIDs.Count == 0)
			{
				return;
			}

			// This await can take a while and the user may change the selection meanwhile, which
			// is why the context is queried a second time below.
			var complementaryCollectionStops = await AnalysisContext.GetComplementaryCollectionStopsAsync(Progressor.None);
			if (complementaryCollectionStops is null || complementaryCollectionStops.Length == 0)
			{
				return;
			}

			// Stop values are converted to long so they can be combined with the long location IDs
			// of the selection.
			HashSet<long> complementaryLocationIDSet = complementaryCollectionStops.Select(i => (long)i).ToHashSet();
			(NetworkAnalystLayer? postQueryActiveNALayer, NAClassType postQueryLocNAClassType, HashSet<long> postQueryLocationIDs) = await LayerHelperExtensions.QueryArcRoutingSelectionExpandContextAsync();
			if (postQueryActiveNALayer is null || postQueryLocNAClassType == NAClassType.None || postQueryLocationIDs.Count == 0)
			{
				return;
			}

			// the selected layer must be the same
			if (preQueryActiveNALayer.SolveType != postQueryActiveNALayer.SolveType)
			{
				return;
			}
			if (((IInternalMapMember)preQueryActiveNALayer)?.ID != ((IInternalMapMember)postQueryActiveNALayer)?.ID)
			{
				return;
			}

			// the selected stop subsets should be the same
			if (preQueryLocationIDs.SetEquals(postQueryLocationIDs) == false)
			{
				return;
			}

			// Example: selected IDs {3, 5} and complementary stops [5, 8] give [3, 5, 8]; Union
			// drops the duplicate 5 and keeps first-seen order.
			var combinedInputAndExpandedLocationIds = preQueryLocationIDs.Union(complementaryLocationIDSet).ToArray();

			// The sub layer lookup runs on the QueuedTask thread; this task is not awaited, so the
			// method can finish before the selection is added.
			QueuedTask.Run(() =>
			{
				// Picks the analyst layer's sub layer for the class type of the selected
				// locations, so the new rows are added to the layer they came from.
				var elementLayer = ((IInternalNetworkAnalystLayer)postQueryActiveNALayer).FindSubDataLayer(postQueryLocNAClassType) as FeatureLayer;
				ThreadHelper.NonAwaitCall(() => RowSelectionUtils.AddToSelection(map, elementLayer, combinedInputAndExpandedLocationIds.ToArray(), "NAXArcRoutingLocationExpandSelection"));
			});
		}

		internal static void OpenUpdateFleetRoutingAssignmentsTool()
		{
			// In test mode the command returns before reading any context, so no tool dialog
			// opens.
			if (FrameworkApplication.TestMode)
			{
				return;
			}

			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out _, out var map, out var naLayerIds, out _, out _);
			// Only the first layer the context resolves to is used; if it is not a network analyst
			// layer the command stops.
			var naLayer = AnalysisContext.TransformToLayers(map, naLayerIds).FirstOrDefault() as NetworkAnalystLayer;
			if (naLayer is null)
			{
				return;
			}

			var toolParameterValues = Geoprocessing.MakeValueArray(naLayer);
			const string toolPath = "na.UpdateFleetRoutingAssignments";
			var toolExecuteFlags = GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems;
			// Holding Shift adds the GPThread execute flag to the tool run started from the
			// dialog.
			if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
			{
				toolExecuteFlags |= GPExecuteToolFlags.GPThread;
			}
			var toolDialogFlags = GPToolDialogFlags.ShowInminimizeDialog;
			// Opens the tool dialog with the layer already filled in and does not wait for it to
			// close.
			ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() =>
				Geoprocessing.OpenToolDialogAsync(toolPath, toolParameterValues, null, null,
											toolExecuteFlags, toolDialogFlags));
		}

		internal static async void UpdateFleetRoutingResults()
		{
			if (FrameworkApplication.TestMode)
			{
				return;
			}

			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out _, out var map, out var naLayerIds, out _, out _);
			var naLayer = AnalysisContext.TransformToLayers(map, naLayerIds).FirstOrDefault() as NetworkAnalystLayer;
			if (naLayer is null)
			{
				return;
			}

			try
			{
				const string toolPath = "na.UpdateFleetRoutingResults";
				var toolParameterValues = Geoprocessing.MakeValueArray(naLayer);

				ToolValidationData toolValidationData = new();
				const string helpContextID = "13010030";

				// The default is a silent run behind a progress dialog; holding Shift switches to
				// a run shown in the history pane.
				var executeSilently = true;
				if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
				{
					executeSilently = false;
				}

				// History path: the tool runs with a validation callback and the GPThread flag,
				// and errors are reported by toast instead of a message box.
				if (!executeSilently)
				{
					NavigateControlsHierarchyHelper.ShowHistoryPaneGeoprocessingPage();

					var historyExecuteFlags = GPExecuteToolFlags.AddOutputsToMap
																 | GPExecuteToolFlags.AddToHistory
																 | GPExecuteToolFlags.RefreshProjectItems
																 | GPExecuteToolFlags.GPThread;
					// The return value is ignored on this path; errors are read from
					// toolValidationData, which the callback fills.
					await Geoprocessing.ExecuteToolAsync(toolPath, toolParameterValues, null, null, toolValidationData.GPToolValidateCallback, historyExecuteFlags);

					// A null ErrorMessages array compares as not greater than 0, so the == true
					// check treats it as no errors.
					if (toolValidationData.ErrorMessages?.Length > 0 == true)
					{
						ErrorToastMessage.Notify(toolValidationData, toolPath, helpContextID);
						return;
					}

					AnalysisContext.RefreshDirectionsAsync();
					return;
				}

				// The message includes the layer name, and the progressor from this dialog lets
				// the user cancel the run.
				using var progDlg = new ProgressDialog(
							string.Format(NASolveRes.GPUpdatingFleetRouteResultsMessage1ArgLayerName, naLayer.Name),
							NASolveRes.GPUpdatingFleetRouteResultsMessageCanceling,
							true);

				using var cps = new CancelableProgressorSource(progDlg);
				var executeFlags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems;
				var gpResult = await Geoprocessing.ExecuteToolAsync(toolPath, toolParameterValues, null, cps.Progressor, executeFlags);
				// A null or canceled result returns without any message and without refreshing
				// directions.
				if (gpResult is null || gpResult.IsCanceled)
				{
					return;
				}

				// An ErrorCode of 0 or 1 counts as success unless IsFailed is set; anything above
				// 1 is treated as a failure.
				if (gpResult.IsFailed || gpResult.ErrorCode > 1)
				{
					// Informative and warning messages are shown along with errors, so the box
					// gives the full tool output.
					Geoprocessing.ShowMessageBox(gpResult.Messages.Where(msg =>
						   msg.Type == GPMessageType.Informative ||
						   msg.Type == GPMessageType.Warning ||
						   msg.Type == GPMessageType.Error),
						   string.Format(NASolveRes.GPValidateErrorDescription_Format1ArgToolPath, toolPath),
						   GPMessageBoxStyle.Error,
						   NASolveRes.GPValidateErrorTitle);
					return;
				}

				// Directions are refreshed only after a successful run on either path.
				AnalysisContext.RefreshDirectionsAsync();
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
		}

		internal static void DoAddRouteReportAsync()
		{
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out var project, out Map? map, out IEnumerable<NALayerIdentifier>? naLayerIds, out var solveType, out var ndDataSourceConnection);

			// Uses the first layer the context resolves to; if that is not an analyst layer, the
			// as cast passes null to AddRouteReportAsync.
			NetworkAnalysisTransportationModule.AddRouteReportAsync(AnalysisContext.TransformToLayers(map, naLayerIds).FirstOrDefault() as NetworkAnalystLayer);
		}

		// test-only deliberately-undocumented features
		internal static async void DoBuildNetworkOfNetworkDatasetLayer()
		{
			// Acts only on the most recently selected layer in the active table of contents, and
			// only if it is a network dataset layer.
			if (NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC?.MostRecentlySelectedLayer is not NetworkDatasetLayer naLayer)
			{
				return;
			}

			try
			{
				NavigateControlsHierarchyHelper.ShowHistoryPaneGeoprocessingPage();
				const string toolPath = "na.BuildNetwork";
				var toolParameterValues = Geoprocessing.MakeValueArray(naLayer);

				ToolValidationData toolValidationData = new ToolValidationData();
				var helpContextID = string.Empty;

				var executeFlags = GPExecuteToolFlags.AddOutputsToMap
															 | GPExecuteToolFlags.AddToHistory
															 | GPExecuteToolFlags.RefreshProjectItems
															 | GPExecuteToolFlags.GPThread;
				// Runs on the GP thread with the history pane shown, and reports errors only
				// through the validation data.
				await Geoprocessing.ExecuteToolAsync(toolPath, toolParameterValues, null, null, toolValidationData.GPToolValidateCallback, executeFlags);

				if (toolValidationData.ErrorMessages?.Length > 0 == true)
				{
					ErrorToastMessage.Notify(toolValidationData, toolPath, helpContextID);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
		}

		// test-only deliberately-undocumented features
		// test CopyNetworkAnalysisLayer tool
		internal static async void DoDuplicateOfNALayer()
		{
			// Acts only on the most recently selected layer, and only if it is a network analyst
			// layer; the tool gets that layer as its only parameter.
			if (NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC?.MostRecentlySelectedLayer is not NetworkAnalystLayer naLayer)
			{
				return;
			}

			try
			{
				NavigateControlsHierarchyHelper.ShowHistoryPaneGeoprocessingPage();
				const string toolPath = "na.CopyNetworkAnalysisLayer";
				var toolParameterValues = Geoprocessing.MakeValueArray(naLayer);

				ToolValidationData toolValidationData = new ToolValidationData();
				var helpContextID = string.Empty;

				var executeFlags = GPExecuteToolFlags.AddOutputsToMap
															 | GPExecuteToolFlags.AddToHistory
															 | GPExecuteToolFlags.RefreshProjectItems
															 | GPExecuteToolFlags.GPThread;
				await Geoprocessing.ExecuteToolAsync(toolPath, toolParameterValues, null, null, toolValidationData.GPToolValidateCallback, executeFlags);

				if (toolValidationData.ErrorMessages?.Length > 0 == true)
				{
					ErrorToastMessage.Notify(toolValidationData, toolPath, helpContextID);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
		}

		internal static async void DoDeleteNALayer()
		{
			var selectedLayers = NetworkAnalysisTransportationModule.MappingInternal.ActiveTOC?.SelectedLayers;
			// Nothing happens when the table of contents has no selection.
			if (selectedLayers is null || selectedLayers.Count < 1)
			{
				return;
			}

			// All or nothing: one selected layer that is not a valid network analyst layer cancels
			// the whole delete, before any confirmation is asked.
			if (selectedLayers.Any(layer => layer is not NetworkAnalystLayer || layer.IsLayerValid() == false))
			{
				return;
			}

			try
			{
				// The user must confirm with Yes before anything is deleted; any other answer
				// returns.
				var result = DialogManager.ShowMessageBox(CommandsRes.Delete_Confirm_Message,
															CommandsRes.Delete_Confirm_Title,
															MessageBoxButton.YesNo, MessageBoxImage.Warning);
				if (result != MessageBoxResult.Yes)
				{
					return;
				}

				const string toolPath = "na.DeleteNetworkAnalysisLayer";
				// All selected layers go to one tool run instead of one run per layer.
				var toolParameterValues = Geoprocessing.MakeValueArray(selectedLayers);
				var executeFlags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems;
				// The progress dialog constructor overload depends on how many layers are being
				// deleted.
				using var progDlg = (selectedLayers.Count > 1)
							? new ProgressDialog(CommandsRes.Delete_Progress_Title,
															NASolveRes.GPSolvingMessageCanceling, false)
							: new ProgressDialog(CommandsRes.Delete_Progress_Title, true);

				progDlg.Show();
				using var cps = new CancelableProgressorSource(progDlg);
				var gpResult = await Geoprocessing.ExecuteToolAsync(toolPath, toolParameterValues, null, cps.Progressor, executeFlags);
				// The dialog is hidden as soon as the tool returns, before the result checks and
				// any error box.
				progDlg.Hide();
				if (gpResult is null || gpResult.IsCanceled)
				{
					return;
				}

				if (gpResult.IsFailed || gpResult.ErrorCode > 1)
				{
					// Unlike the fleet routing results command, informative messages are left out
					// here, and the box appears only if a warning or error exists.
					var gpErrors = gpResult.Messages.Where(msg =>
															msg.Type == GPMessageType.Warning ||
															msg.Type == GPMessageType.Error);
					if (gpErrors.Any())
					{
						Geoprocessing.ShowMessageBox(gpErrors.ToArray(),
													string.Format(NASolveRes.GPValidateErrorDescription_Format1ArgToolPath, toolPath),
													GPMessageBoxStyle.Error,
													NASolveRes.GPValidateErrorTitle);
					}

					return;
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
		}

		internal static async void DoCreateAndApplyOperationToAddFiltersByPrimarySubLayerSelection()
		{
			// Collects the network analyst layers linked to the current selection in the active
			// map view.
			var naLayers = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.Map.GetNetworkAnalystLayersAssociatedWithSelection(true).ToArray();
			// Exactly one layer is required; none, several, or a missing map view (null length)
			// all return quietly.
			if (naLayers?.Length != 1)
			{
				return;
			}

			var naLayer = naLayers.First();
			var modifyMode = NARelatedChildDefinitionFilters.ModifyMode.Add;

			// The general filter support check runs first, and its reason is shown to the user
			// before any template is built.
			var filtersSupportedResult = NARelatedChildDefinitionFilters.GetAssignFiltersSupportStatus(naLayer);
			if (filtersSupportedResult != NARelatedChildDefinitionFilters.AssignFiltersNotSupportedReason.None)
			{
				NARelatedChildDefinitionFilters.ShowAssignFiltersNotSupportedMessage(filtersSupportedResult);
				return;
			}

			// The add template is built on the QueuedTask thread and carries its own support
			// status, checked next.
			var naDefFiltersTemplate = await QueuedTask.Run(() => NARelatedChildDefinitionFilters.DoCreateTemplateUsedToAddFiltersRelatedToPrimarySelection(naLayer));

			// A second check that applies only to adding: the layer can support filters while
			// still being unable to add new ones for this selection.
			if (naDefFiltersTemplate.AddNewFiltersSupportStatus != NARelatedChildDefinitionFilters.AddNewFiltersNotSupportedReason.None)
			{
				NARelatedChildDefinitionFilters.ShowAddNewFiltersNotSupportedMessage(naDefFiltersTemplate.AddNewFiltersSupportStatus);
				return;
			}

			// The update operation is created and applied on the QueuedTask thread in Add mode.
			await QueuedTask.Run(async () => await NAOperationUpdateNALayerChildDefinitionFilters.CreateAndApplyUpdateFiltersOperationAsync(naLayer, modifyMode, naDefFiltersTemplate));
		}

		internal static async void DoCreateAndApplyOperationToRemoveFiltersOnRelatedSubLayers()
		{
			// Same one-layer rule as the add command.
			var naLayers = NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.Map.GetNetworkAnalystLayersAssociatedWithSelection(true).ToArray();
			if (naLayers?.Length != 1)
			{
				return;
			}

			var naLayer = naLayers.First();

			var filtersSupportedResult = NARelatedChildDefinitionFilters.GetAssignFiltersSupportStatus(naLayer);
			if (filtersSupportedResult != NARelatedChildDefinitionFilters.AssignFiltersNotSupportedReason.None)
			{
				NARelatedChildDefinitionFilters.ShowAssignFiltersNotSupportedMessage(filtersSupportedResult);
				return;
			}

			// Unlike the add command, the remove template is built on the calling thread and has
			// no separate support check after the general one.
			var naDefFiltersTemplate = NARelatedChildDefinitionFilters.DoCreateTemplateUsedToRemoveFiltersRelatedToPrimarySubMapMember(naLayer);
			await QueuedTask.Run(async () => await NAOperationUpdateNALayerChildDefinitionFilters.CreateAndApplyUpdateFiltersOperationAsync(naLayer, NARelatedChildDefinitionFilters.ModifyMode.Remove, naDefFiltersTemplate));
		}

		internal static void SetUseDepartTimeOfDay()
		{
			SetUseTimeOfDay(NATimeUsageType.DepartTime);
		}

		internal static void SetUseArriveTimeOfDay()
		{
			SetUseTimeOfDay(NATimeUsageType.ArriveTime);
		}

		/// <summary>
		/// Shared by the depart and arrive commands so both go through the same change check.
		/// </summary>
		private static void SetUseTimeOfDay(NATimeUsageType timeUsageType)
		{
			var naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
			// None and the value already in use are both no-ops, so the solver property is set and
			// notified only on a real change.
			if (timeUsageType == NATimeUsageType.None || timeUsageType == naGenericProperties.TimeUsageType)
			{
				return;
			}

			// Goes through the analysis context's notifying setter rather than writing the generic
			// properties object directly.
			AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TimeUsageType, timeUsageType);
		}
	}
}
