/*
 * Static command handlers for the ModelBuilder diagram, its report view and a set of
 * mosaic-dataset raster tools. Most handlers find the active model pane and pass one call on to
 * it. Some cast FrameworkApplication.Panes.ActivePane directly, so they act only when the diagram
 * pane itself is active. Others go through GetActiveMbPane, which also reaches the model behind an
 * active report view. Matching Can... properties decide whether each command is enabled, using the
 * IsPaneLoaded flag, the pane's own checks or the geoprocessing thread's busy state. Report filter
 * commands flip flags on the report view, and raster commands open a named geoprocessing tool
 * dialog.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal partial class Commands
	{
		#region Helpers

		/// <summary>
		/// Reports whether the active model has unsaved changes. It returns false when no model
		/// pane can be resolved. When the report view is active, the model's _dirty flag is
		/// returned without looking at isPaneLoaded. Otherwise a pane that is not loaded always
		/// counts as clean. Example: report view active and model dirty gives true, while a diagram
		/// pane with isPaneLoaded false gives false even if _dirty is set.
		/// </summary>
		internal static bool SaveCheck()
		{
			var cb = GetActiveMbPane();
			if (cb == null) return false;
			// if this is the report view - the only way to get to it is via the model itself
			if (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane is ModelBuilderReportViewModel)
				return cb._dirty;
			if (!cb.isPaneLoaded) return false;
			return cb._dirty;
		}

		/// <summary>
		/// Returns the active ModelBuilderPaneViewModel.  Returns null if not found.
		/// </summary>
		internal static ModelBuilderPaneViewModel GetActiveMbPane()
		{
			// The `as` cast yields null for any other pane type, so the report-view branch is
			// tried next.
			var cb = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (cb != null)
				return cb;
			// The report view keeps its parent model in _parentModel. If that field is null, the
			// `?.` skips TryGetTarget, mbpvm stays null and null is returned. If TryGetTarget
			// finds no target, mbpvm is also left null.
			if (FrameworkApplication.Panes.ActivePane is ModelBuilderReportViewModel mbrvm)
			{
				ModelBuilderPaneViewModel mbpvm = null;
				mbrvm._parentModel?.TryGetTarget(out mbpvm);
				return mbpvm;
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Resolves through GetActiveMbPane, so saving also works while the report view is active.
		/// It passes false to SaveModel and does nothing when no model pane is found.
		/// </summary>
		internal static void SaveModel()
		{
			var pane = Commands.GetActiveMbPane();
			pane?.SaveModel(false);
		}

		/// <summary>
		/// Needs both a resolved pane and that pane's own isPaneLoaded flag. Most other Can...
		/// properties here test the IsPaneLoaded member instead.
		/// </summary>
		internal static bool CanSaveAsModel
		{
			get
			{
				var pane = Commands.GetActiveMbPane();
				return (pane != null && pane.isPaneLoaded);
			}
		}

		/// <summary>
		/// Goes through GetActiveMbPane, so Save As is reachable from the report view as well. It
		/// does nothing with no model pane.
		/// </summary>
		internal static void SaveAsModel()
		{
			GetActiveMbPane()?.SaveAsModelAsync();
		}

		/// <summary>
		/// Sends the export through GetActiveMbPane, so it reaches the model from the report view.
		/// ExportModelReport below reaches only a directly active diagram pane.
		/// </summary>
		internal static void ExportModelReportCmd()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			Commands.GetActiveMbPane()?.ExportModelReportAsync();
		}


		/// <summary>
		/// The report filter commands require the active pane to be a ModelBuilderReportViewModel,
		/// because the cast result is used without a null check.
		/// </summary>
		internal static void ResetFilters()
		{

			var mr = FrameworkApplication.Panes.ActivePane as ModelBuilderReportViewModel;
			mr.ResetFilters();

		}


		/// <summary>
		/// Each Filter command inverts one boolean filter on the report view, so invoking it twice
		/// restores the starting state. FilterOutputs, FilterParameter, FilterTools and
		/// FilterErrors follow the same pattern.
		/// </summary>
		internal static void FilterInputs()
		{
			var mr = FrameworkApplication.Panes.ActivePane as ModelBuilderReportViewModel;
			mr.FilterInputs = !mr.FilterInputs;
		}

		internal static void FilterOutputs()
		{
			var mr = FrameworkApplication.Panes.ActivePane as ModelBuilderReportViewModel;
			mr.FilterOutputs = !mr.FilterOutputs;
		}

		internal static void FilterParameter()
		{
			var mr = FrameworkApplication.Panes.ActivePane as ModelBuilderReportViewModel;
			mr.FilterParameter = !mr.FilterParameter;
		}

		internal static void FilterTools()
		{
			var mr = FrameworkApplication.Panes.ActivePane as ModelBuilderReportViewModel;
			mr.FilterTools = !mr.FilterTools;
		}

		internal static void FilterErrors()
		{
			var mr = FrameworkApplication.Panes.ActivePane as ModelBuilderReportViewModel;
			mr.FilterErrors = !mr.FilterErrors;
		}
		/// <summary>
		/// Resolves through GetActiveMbPane, so find and replace opens from the report view too.
		/// ShowFindAndReplace further down returns early unless the diagram pane itself is active.
		/// </summary>
		internal static void MBFindReplace()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			Commands.GetActiveMbPane()?.ShowFindAndReplace();
		}

		/// <summary>
		/// The image export, script export and Python window commands all resolve through
		/// GetActiveMbPane. Each one is a no-op when no model pane is found.
		/// </summary>
		internal static void ExportModelImage()
		{
			GetActiveMbPane()?.ExportModelImage();
		}

		internal static void ExportModelScript()
		{
			GetActiveMbPane()?.ExportModelScriptAsync();
		}

		internal static void SendModelToPythonWindow()
		{
			GetActiveMbPane()?.SendModelToPythonWindowAsync();
		}

		/// <summary>
		/// Uses a direct cast, so this export does nothing while the report view or any other pane
		/// is active.
		/// </summary>
		internal static void ExportModelReport()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.ExportModelReportAsync();
		}

		#region ExportModelReport
		/// <summary>
		/// Enabled exactly when IsPaneLoaded is true. The other Can... properties that return
		/// IsPaneLoaded behave the same way.
		/// </summary>
		internal static bool CanExportModelReport
		{
			get
			{
				return IsPaneLoaded;
			}
		}

		#endregion

		/// <summary>
		/// Writes the diagram XML to a fixed file path. Nothing is written unless a model pane is
		/// the active pane.
		/// </summary>
		internal static void ExportModelAsXML()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.GenerateDiagramXML(@"C:\Temp\mb.xml");
		}

		#region ExportModelAsXML
		internal static bool CanExportModelAsXML
		{
			get
			{
				return IsPaneLoaded;
			}
		}
		#endregion


		#region CreateGroup

		/// <summary>
		/// Group creation uses the same IsPaneLoaded gate as the other editing commands.
		/// </summary>
		internal static bool CanCreateGroupFromSelection
		{
			get
			{
				return IsPaneLoaded;
			}
		}

		/// <summary>
		/// As an async void handler, this returns to its caller at the first await. Exceptions
		/// raised after that point are not delivered to the caller.
		/// </summary>
		internal static async void CreateGroup()
		{

			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane?.CreateGroupAsync();
		}

		#endregion

		#region UnGroup

		internal static bool CanUnGroup
		{
			get
			{
				return IsPaneLoaded;
			}
		}

		/// <summary>
		/// The ungroup call is not awaited, so the handler returns at once.
		/// </summary>
		internal static void UnGroup()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.UnGroupAsync();
		}

		#endregion

		#region ExportGroupToModel

		/// <summary>
		/// Requires a model pane to be the active pane, because the cast result is used directly.
		/// </summary>
		internal static void exportGroupToModel()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.ExportGroupToModelAsync();
		}
		#endregion




		#region OpenProgressor

		/// <summary>
		/// Combines a null check with the pane's own CanOpenProgressor. It is false whenever the
		/// active pane is not a model pane.
		/// </summary>
		internal static bool CanOpenProgressor
		{
			get
			{
				var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
				return pane != null && pane.CanOpenProgressor();

			}
		}

		/// <summary>
		/// Tolerates a missing pane through the null-conditional call.
		/// </summary>
		internal static void OpenProgressor()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.OpenProgressor();
		}
		#endregion

		#region AddToGroup

		/// <summary>
		/// The add-to-group and auto-layout-group handlers require an active model pane, because
		/// the cast result is dereferenced before awaiting.
		/// </summary>
		internal static async void AddToGroup()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.AddToGroupAsync();
		}

		#endregion

		#region AutoLayoutGroup

		internal static async void AutoLayoutGroup()
		{

			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.AutoLayoutGroupAsync();

		}
		#endregion

		#region FitToWindowGroup

		/// <summary>
		/// Fits the view to a group on the active model pane, which must be present.
		/// </summary>
		internal static void FitToWindowGroup()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.FitToWindowGroup();

		}
		#endregion

		#region ExpandAllGroups

		/// <summary>
		/// ExpandAllGroups maps to UnFoldAllContainersAsync and CollapseAllGroups maps to
		/// FoldAllContainersAsync. Neither call is awaited.
		/// </summary>
		internal static void ExpandAllGroups()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.UnFoldAllContainersAsync();
		}

		#endregion

		#region CollapseAllGroups

		internal static void CollapseAllGroups()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.FoldAllContainersAsync();
		}
		#endregion

		#region  Cut, Copy , Paste Model Elements
		/// <summary>
		/// Cut, copy and paste come in pairs. Each action calls the matching pane method, and its
		/// Can... property asks the pane, for example CanCutElements. All six expect the active
		/// pane to be a model pane.
		/// </summary>
		internal static void CutElements()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.CutElementsAsync();
		}

		internal static bool CanCutElements
		{
			get
			{
				var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
				return pane.CanCutElements();
			}
		}
		internal static void CopyElements()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.CopyElementsAsync();
		}
		internal static bool CanCopyElements
		{
			get
			{
				var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
				return pane.CanCopyElements();
			}
		}

		internal static void PasteElements()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.PasteElementsAsync();
		}
		internal static bool CanPasteElements
		{
			get
			{
				var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
				return pane.CanPasteElements();
			}
		}


		/// <summary>
		/// CutElement, CopyElement and CutConnection are separate, non-async variants of cut and
		/// copy, each forwarded directly to the pane.
		/// </summary>
		internal static void CutElement()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.CutElement();
		}

		internal static void CopyElement()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.CopyElement();
		}

		internal static void CutConnection()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.CutConnection();
		}

		#endregion

		#region  FitToWindow, Layout and Redraw

		/// <summary>
		/// Fitting the whole diagram to the window tolerates a missing pane.
		/// </summary>
		internal static void FitToWindow()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.FitToWindow();
		}

		/// <summary>
		/// Each invocation flips the pane's AutoSave flag: on becomes off and off becomes on.
		/// </summary>
		internal static void AutoSave()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.AutoSave = !pane.AutoSave;
		}

		/// <summary>
		/// Redraw awaits RedrawDiagramWithLabelsAsync on the active model pane.
		/// </summary>
		internal static async void Redraw()
		{

			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.RedrawDiagramWithLabelsAsync();
		}

		internal static async void AutoLayout()
		{

			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.AutoLayoutAsync();
		}

		/// <summary>
		/// Three routing commands differ only in scope: RouteAllGroupLinksAsync, RouteAllLinksAsync
		/// and RouteSelectedLinksAsync. Each awaits its call on the active pane.
		/// </summary>
		internal static async void RouteAllGroupLinks()
		{

			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.RouteAllGroupLinksAsync();
		}

		internal static async void RouteAllLinks()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.RouteAllLinksAsync();
		}

		internal static async void RouteSelectedLinks()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

			await pane.RouteSelectedLinksAsync();
		}

		#endregion

		#region Validate
		/// <summary>
		/// Always enabled. ValidateModel copes with a missing pane itself.
		/// </summary>
		internal static bool CanValidateModel
		{
			get
			{

				return true;
			}
		}

		/// <summary>
		/// Resolves through GetActiveMbPane, so validation runs from the report view too.
		/// </summary>
		internal static async void ValidateModel()
		{

			// With no pane there is nothing to validate, so return before awaiting.
			var pane = GetActiveMbPane();
			if (pane == null) return;
			await pane.ValidateModelAsync();
		}


		#endregion

		#region RunModel
		/// <summary>
		/// Repeats the busy check from CanRunModel at execution time. The run is skipped whenever
		/// the geoprocessing thread is busy at that moment, whatever the button state was. It also
		/// resolves through GetActiveMbPane.
		/// </summary>
		internal static void RunModel()
		{
			if (GeoprocessingModule.IsGPThreadBusy())
				return;

			GetActiveMbPane()?.RunModel();
		}

		/// <summary>
		/// Does not look at the pane at all. It is true whenever the geoprocessing thread is idle.
		/// </summary>
		internal static bool CanRunModel
		{
			get
			{
				if (GeoprocessingModule.IsGPThreadBusy())
					return false;
				return true;
			}
		}

		#endregion


		#region Diagram

		/// <summary>
		/// Switches the diagram to the MindFusion NormalSelect behavior. PanMode below uses
		/// AutoScroll instead. Both pass null as the second argument.
		/// </summary>
		internal static void SelectMode()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.SetMode(MindFusion.Diagramming.Wpf.Behavior.NormalSelect, null);
		}

		/// <summary>
		/// SelectAll and SelectAllGroup call separate pane methods and are no-ops with no model
		/// pane.
		/// </summary>
		internal static void SelectAll()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.SelectAll();
		}

		internal static void SelectAllGroup()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.SelectAllGroup();
		}

		internal static void PanMode()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel)?.SetMode(MindFusion.Diagramming.Wpf.Behavior.AutoScroll, null);
		}

		/// <summary>
		/// Element messages are requested on the active pane without awaiting.
		/// </summary>
		internal static void ElementMessages()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.ElementMessagesAsync();
		}

		/// <summary>
		/// OpenElement, CycleDialogs, RenameElement and DeleteIntermediateData dereference the cast
		/// directly, so they require an active model pane.
		/// </summary>
		internal static void OpenElement()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).OpenCurrentElement();
		}

		/// <summary>
		/// PanUp maps to IncreaseExtent and PanDown maps to DecreaseExtent. PanLeft and PanRight
		/// map to Extent_Left and Extent_Right.
		/// </summary>
		internal static void PanUp()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.IncreaseExtent();
		}

		internal static void PanDown()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.DecreaseExtent();
		}

		internal static void PanLeft()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.Extent_Left();
		}

		internal static void PanRight()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.Extent_Right();
		}

		/// <summary>
		/// Passes true to TabCyclelActiveItems. CycleDialogs likewise passes true to CycleDialogs.
		/// </summary>
		internal static void CycleActiveItems()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.TabCyclelActiveItems(true);
		}

		internal static void ClearSelection()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.ClearSelection();
		}

		internal static void CycleDialogs()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).CycleDialogs(true);
		}

		internal static void RenameElement()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).RenameElement();
		}

		/// <summary>
		/// Forwards to SwitchModelToolParameter on the active pane.
		/// </summary>
		internal static void ModelParameter()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.SwitchModelToolParameter();
		}

		/// <summary>
		/// DeleteIntermediateData passes true and DeleteIntermediateDataOff passes false to the
		/// same SwitchIntermediateDataAsync. DeleteIntermediateDataActual calls a separate method
		/// and awaits it.
		/// </summary>
		internal static void DeleteIntermediateData()
		{
			(FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel).SwitchIntermediateDataAsync(true);
		}

		internal static void DeleteIntermediateDataOff()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.SwitchIntermediateDataAsync(false);
		}

		internal static async void DeleteIntermediateDataActual()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.DeleteIntermediateDataActualAsync();
		}

		/// <summary>
		/// AddToDisplay passes true and RemoveFromDisplay passes false to the same
		/// AddToDisplayAsync.
		/// </summary>
		internal static async void AddToDisplay()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.AddToDisplayAsync(true);
		}

		internal static async void RemoveFromDisplay()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.AddToDisplayAsync(false);
		}


		#endregion
		#region RunProcess (tool)

		/// <summary>
		/// Unlike RunModel, this performs no busy check when it executes. The geoprocessing-thread
		/// gate exists only in CanRunProcess.
		/// </summary>
		internal static void RunProcess()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.RunProcess();
		}

		/// <summary>
		/// Needs a loaded pane and an idle geoprocessing thread. Example: pane loaded but thread
		/// busy gives false.
		/// </summary>
		internal static bool CanRunProcess
		{
			get
			{
				return (IsPaneLoaded && !GeoprocessingModule.IsGPThreadBusy());
			}
		}

		#endregion

		#region EditProcessTool

		/// <summary>
		/// Awaits EditProcessToolAsync on the active model pane.
		/// </summary>
		internal static async void EditProcessTool()
		{

			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			await pane.EditProcessToolAsync();

		}

		#endregion

		#region CreateModelVariable


		/// <summary>
		/// CreateModelVariable and CreateVariableElement share the IsPaneLoaded gate but call
		/// different pane methods.
		/// </summary>
		internal static bool CanCreateModelVariable
		{
			get
			{
				return IsPaneLoaded;
			}
		}


		internal static void CreateModelVariable()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.CreateModelVariable();
		}

		#endregion

		#region ExpandGroup
		/// <summary>
		/// ExpandSelectedGroup and CollapseSelectedGroup act through the pane's ExpandGroup and
		/// CollapseGroup. ExpandAllGroups and CollapseAllGroups act on every container.
		/// </summary>
		internal static void ExpandSelectedGroup()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.ExpandGroup();
		}
		#endregion



		#region CollapseGroup
		internal static void CollapseSelectedGroup()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.CollapseGroup();
		}

		#endregion

		#region Create model variable element

		internal static bool CanCreateVariableElement
		{
			get
			{
				return IsPaneLoaded;
			}
		}

		internal static void CreateVariableElement()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.CreateVariableElement();
		}

		#endregion

		#region Create label element

		internal static bool CanCreateLabelCmd
		{
			get
			{
				return IsPaneLoaded;
			}
		}

		/// <summary>
		/// The label command calls CreateLabelsAsync without awaiting and is a no-op with no model
		/// pane.
		/// </summary>
		internal static void CreateLabelCmd()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.CreateLabelsAsync();
		}
		#endregion

		#region Model Tools


		/// <summary>
		/// Requires an active model pane, since the cast result is used directly.
		/// </summary>
		internal static void ShowAddToolsToModel()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.ShowAddToolsToModel();
		}

		/// <summary>
		/// Tool properties and model environments resolve through GetActiveMbPane, so they also
		/// work from the report view.
		/// </summary>
		internal static void OnEditModelToolProperties()
		{
			GetActiveMbPane()?.OnEditToolPropertiesAsync();
		}

		internal static void ShowModelEnvironments()
		{
			GetActiveMbPane()?.ShowModelEnvironmentsAsync();
		}

		internal static bool CanShowModelEnvironments
		{
			get
			{
				return IsPaneLoaded;
			}
		}


		/// <summary>
		/// Opens an active model in the GP pane
		/// </summary>
		internal static void OpenModelInGPPane()
		{
			// Passes the model's path from GetPath and the pane Caption to openToolDialogLocal. A
			// model pane must be resolvable, either directly or through the report view.
			var pane = GetActiveMbPane();
			GeoprocessingModule.Current.openToolDialogLocal(pane.GetPath(), pane.Caption);
		}

		#endregion

		#region MBReport

		/// <summary>
		/// Opening the report view needs the diagram pane itself to be active.
		/// </summary>
		internal static void ShowModelReportView()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.ShowModelReportView();
		}

		#region ShowModelReportView

		internal static bool CanShowModelReportView
		{
			get
			{
				return IsPaneLoaded;
			}
		}

		#endregion
		#endregion

		#region MBFindReplace
		/// <summary>
		/// Returns early unless the diagram pane itself is active. MBFindReplace above also reaches
		/// the model from the report view.
		/// </summary>
		internal static void ShowFindAndReplace()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (pane is null) return;
			pane.ShowFindAndReplace();
		}

		#region ShowFindAndReplace

		internal static bool CanShowFindAndReplace
		{
			get
			{
				return IsPaneLoaded;
			}
		}
		#endregion
		#endregion

		#region Iterators

		#region IterateCount
		/// <summary>
		/// Each iterator's Can... property asks CanAddIterator on the GetActiveMbPane result. Each
		/// Iterate command passes its own tool name to AddModelToolAsync with the second argument
		/// left at its default. The utility and if-then-else commands pass false there instead.
		/// This pattern covers every iterator through IterateTime.
		/// </summary>
		internal static bool CanIterateCount
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateCount()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateCount");
		}

		#endregion

		#region IterateCondition
		internal static bool CanIterateCondition
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateCondition()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateCondition");
		}

		#endregion

		#region IterateFeatureSelection
		internal static bool CanIterateFeatureSelection
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateFeatureSelection()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateFeatureSelection");
		}

		#endregion

		#region IterateRowSelection
		internal static bool CanIterateRowSelection
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateRowSelection()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateRowSelection");
		}

		#endregion

		#region IterateFieldValues
		internal static bool CanIterateFieldValues
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateFieldValues()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateFieldValues");
		}

		#endregion

		#region IterateMultivalue
		internal static bool CanIterateMultivalue
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateMultivalue()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateMultivalue");
		}

		#endregion

		#region IterateDatasets
		internal static bool CanIterateDatasets
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateDatasets()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateDatasets");
		}

		#endregion

		#region IterateFeatureClasses
		internal static bool CanIterateFeatureClasses
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateFeatureClasses()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateFeatureClasses");
		}

		#endregion

		#region IterateFiles
		internal static bool CanIterateFiles
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateFiles()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateFiles");
		}

		#endregion

		#region IterateRasters
		internal static bool CanIterateRasters
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateRasters()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateRasters");
		}

		#endregion

		#region IterateTables
		internal static bool CanIterateTables
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateTables()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateTables");
		}

		#endregion

		#region IterateWorkspaces
		internal static bool CanIterateWorkspaces
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateWorkspaces()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateWorkspaces");
		}

		#endregion

		#region IterateFields
		internal static bool CanIterateFields
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateFields()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateFields");
		}

		#endregion

		#region IterateLayers
		internal static bool CanIterateLayers
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateLayers()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateLayers");
		}

		#endregion

		#region IterateTime
		internal static bool CanIterateTime
		{
			get
			{
				return GetActiveMbPane().CanAddIterator();
			}
		}

		internal static void IterateTime()
		{
			GetActiveMbPane()?.AddModelToolAsync("IterateTime");
		}

		#endregion

		#endregion

		#region Utilities
		/// <summary>
		/// CalculateValue, SelectData and MergeBranch add tools through AddSystemToolAsync using a
		/// path under Model Tools. The other utilities use AddModelToolAsync with a short name and
		/// false. CalculateValue alone casts the active pane directly.
		/// </summary>
		internal static void CalculateValue()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane.AddSystemToolAsync(@"@\Model Tools\CalculateValue");
		}

		internal static void CollectValues()
		{
			GetActiveMbPane()?.AddModelToolAsync("CollectValues", false);
		}

		internal static void GetFieldValue()
		{
			GetActiveMbPane()?.AddModelToolAsync("GetFieldValue", false);
		}

		internal static void CustomMessage()
		{
			GetActiveMbPane()?.AddModelToolAsync("CustomMessage", false);
		}

		internal static void ParsePathExt()
		{
			GetActiveMbPane()?.AddModelToolAsync("ParsePathExt", false);
		}

		internal static void SelectData()
		{
			GetActiveMbPane()?.AddSystemToolAsync(@"@\Model Tools\SelectData");
		}

		internal static void Stop()
		{
			GetActiveMbPane()?.AddModelToolAsync("Stop", false);
		}

		internal static void MergeBranch()
		{
			GetActiveMbPane()?.AddSystemToolAsync(@"@\Model Tools\MergeBranch");
		}

		#endregion

		#region IIf - Then - Else

		/// <summary>
		/// Each If command passes a tool name ending in IfThenElse, and the names do not always
		/// match the command. For example, IfCoordinationSystemIs passes CoordinateSystemIfThenElse
		/// and IfRowCountIs passes RowCountIfThenElse.
		/// </summary>
		internal static void IfDataExists()
		{
			GetActiveMbPane()?.AddModelToolAsync("DataExistsIfThenElse", false);
		}

		internal static void IfFieldValueIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("FieldValueIsIfThenElse", false);
		}

		internal static void IfFieldExists()
		{
			GetActiveMbPane()?.AddModelToolAsync("FieldExistsIfThenElse", false);
		}

		internal static void IfSelectionExists()
		{
			GetActiveMbPane()?.AddModelToolAsync("SelectionExistsIfThenElse", false);
		}

		internal static void IfRowCountIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("RowCountIfThenElse", false);
		}

		internal static void IfCoordinationSystemIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("CoordinateSystemIfThenElse", false);
		}

		internal static void IfDataTypeIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("DataTypeIfThenElse", false);
		}

		internal static void IfExpressionIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("ExpressionIfThenElse", false);
		}

		internal static void IfValueIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("ValueIsIfThenElse", false);
		}

		internal static void IfFeatureTypeIs()
		{
			GetActiveMbPane()?.AddModelToolAsync("FeatureTypeIfThenElse", false);
		}

		internal static void IfSpatialRelationshipExists()
		{
			GetActiveMbPane()?.AddModelToolAsync("SpatialRelationshipIfThenElse", false);
		}

		#endregion

		#region FontSize
		/// <summary>
		/// Font size decrement and increment are no-ops with no model pane and are not awaited.
		/// </summary>
		internal static void FontSizeDecrementButton()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.FontSizeDecrementButtonAsync();
		}

		internal static void FontSizeIncrementButton()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			pane?.FontSizeIncrementButtonAsync();
		}
		#endregion 

		#region LinkShape

		/// <summary>
		/// Each LinkShape command assigns one MindFusion LinkShape value to
		/// pane.Settings.LinkShape: Bezier, Cascading, Polyline or Spline. Nothing changes when the
		/// active pane is not a model pane.
		/// </summary>
		internal static void SetLinkShapeBezier()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (pane is not null)
			{
				pane.Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Bezier;
			}
		}

		internal static void SetLinkShapeCascading()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (pane is not null)
			{
				pane.Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Cascading;
			}
		}

		internal static void SetLinkShapePolyline()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (pane is not null)
			{
				pane.Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Polyline;
			}
		}

		internal static void SetLinkShapeSpline()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (pane is not null)
			{
				pane.Settings.LinkShape = MindFusion.Diagramming.Wpf.LinkShape.Spline;
			}
		}
		#endregion


		/// <summary>
		/// Activates the pane first and then updates the ToolSearcherViewModel singleton's
		/// suggestions with true and false. It returns before either step when no model pane is
		/// active.
		/// </summary>
		internal static void ShowModelPane()
		{
			var pane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (pane is null) return;
			pane.Activate();
			ToolSearcherViewModel.Instance.UpdateSuggestions(true, false);
		}


		#region Raster dataset commands
		/// <summary>
		/// An alias for IsSingleItemSelected. It does not itself check that the selected item is a
		/// mosaic dataset.
		/// </summary>
		private static bool IsSingleMosaicDatasetSelected => IsSingleItemSelected;

		#region gdbMDAddRasters

		/// <summary>
		/// Each raster command pair follows one pattern. The Can... property returns the
		/// single-selection check, and the action passes a toolbox.Tool name to
		/// OpenRasterToolDialog.
		/// </summary>
		internal static bool CangdbMDAddRasters
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDAddRasters()
		{
			OpenRasterToolDialog("management.AddRastersToMosaicDataset");
		}

		#endregion

		#region gdbMDBuildFootprints

		internal static bool CangdbMDBuildFootprints
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDBuildFootprints()
		{
			OpenRasterToolDialog("management.BuildFootprints");
		}

		#endregion

		#region gdbMDBuildBoundary

		internal static bool CangdbMDBuildBoundary
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDBuildBoundary()
		{
			OpenRasterToolDialog("management.BuildBoundary");
		}

		#endregion

		#region gdbMDCalculateItemVisibility

		internal static bool CangdbMDCalculateItemVisibility
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		/// <summary>
		/// The item-visibility command opens the CalculateCellSizeRanges tool.
		/// </summary>
		internal static void gdbMDCalculateItemVisibility()
		{
			OpenRasterToolDialog("management.CalculateCellSizeRanges");
		}
		#endregion

		#region gdbMDDefineNodata

		internal static bool CangdbMDDefineNodata
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDDefineNodata()
		{
			OpenRasterToolDialog("management.DefineMosaicDatasetNoData");
		}

		#endregion

		#region gdbMDBuildPyramidsAndStats

		internal static bool CangdbMDBuildPyramidsAndStats
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDBuildPyramidsAndStats()
		{
			OpenRasterToolDialog("management.BuildPyramidsandStatistics");
		}

		#endregion

		#region gdbMDImportFootprintsOrBoundary

		internal static bool CangdbMDImportFootprintsOrBoundary
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		/// <summary>
		/// Opens the same ImportMosaicDatasetGeometry tool as gdbMDImportSeamlines. The two
		/// commands differ only in enablement.
		/// </summary>
		internal static void gdbMDImportFootprintsOrBoundary()
		{
			OpenRasterToolDialog("management.ImportMosaicDatasetGeometry");
		}

		#endregion

		#region gdbMDImportSeamlines

		internal static bool CangdbMDImportSeamlines
		{
			get
			{
				// Besides a single selection, this needs the framework State to contain the
				// seamline condition for the project item. Example: a single selected dataset
				// without that state gives false.
				return IsSingleMosaicDatasetSelected && ArcGIS.Desktop.Framework.FrameworkApplication.State.Contains("esri_projectItem_mosaicDatasetHasSeamLine");
			}
		}

		internal static void gdbMDImportSeamlines()
		{
			OpenRasterToolDialog("management.ImportMosaicDatasetGeometry");
		}

		#endregion

		#region gdbMDSynchronize

		internal static bool CangdbMDSynchronize
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDSynchronize()
		{
			OpenRasterToolDialog("management.SynchronizeMosaicDataset");
		}

		#endregion

		#region gdbMDMergeItems

		internal static bool CangdbMDMergeItems
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDMergeItems()
		{
			OpenRasterToolDialog("management.MergeMosaicDatasetItems");
		}

		#endregion

		#region gdbMDSplitItems

		internal static bool CangdbMDSplitItems
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDSplitItems()
		{
			OpenRasterToolDialog("management.SplitMosaicDatasetItems");
		}

		#endregion

		#region gdbMDRepair

		internal static bool CangdbMDRepair
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDRepair()
		{
			OpenRasterToolDialog("management.RepairMosaicDatasetPaths");
		}

		#endregion

		#region gdbMDColorBalance

		internal static bool CangdbMDColorBalance
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDColorBalance()
		{
			OpenRasterToolDialog("management.ColorBalanceMosaicDataset");
		}

		#endregion

		#region gdbMDGenerateSeamlines

		internal static bool CangdbMDGenerateSeamlines
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		/// <summary>
		/// Generating seamlines opens the BuildSeamlines tool.
		/// </summary>
		internal static void gdbMDGenerateSeamlines()
		{
			OpenRasterToolDialog("management.BuildSeamlines");
		}

		#endregion

		#region gdbMDDefineOverviews

		internal static bool CangdbMDDefineOverviews
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDDefineOverviews()
		{
			OpenRasterToolDialog("management.DefineOverviews");
		}

		#endregion

		#region gdbMDBuildOverviews

		internal static bool CangdbMDBuildOverviews
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDBuildOverviews()
		{
			OpenRasterToolDialog("management.BuildOverviews");
		}

		#endregion

		#region gdbMDBuildItemCache

		internal static bool CangdbMDBuildItemCache
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDBuildItemCache()
		{
			OpenRasterToolDialog("management.BuildMosaicDatasetItemCache");
		}

		#endregion

		#region gdbMDRemoveRasters

		internal static bool CangdbMDRemoveRasters
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		internal static void gdbMDRemoveRasters()
		{
			OpenRasterToolDialog("management.RemoveRastersFromMosaicDataset");
		}

		#endregion

		#region gdbMDDeleteAll

		internal static bool CangdbMDDeleteAll
		{
			get
			{
				return IsSingleMosaicDatasetSelected;
			}
		}

		/// <summary>
		/// The delete-all command opens the DeleteMosaicDataset tool.
		/// </summary>
		internal static void gdbMDDeleteAll()
		{
			OpenRasterToolDialog("management.DeleteMosaicDataset");
		}

		#endregion

	#endregion

	}

}
