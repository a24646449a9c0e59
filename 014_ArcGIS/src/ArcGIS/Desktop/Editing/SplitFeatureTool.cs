using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using SelectionSet = ArcGIS.Desktop.Internal.Mapping.SelectionSetBuilder;
using Settings = ArcGIS.Desktop.Internal.Editing.Properties.Settings;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// HotSelect Sticky SplitFeatureTool
	/// </summary>
	internal sealed class SplitFeatureTool : HotSelectStickyTool
	{
		/// <summary>
		/// Read from the saved settings on every access, the same as SplitWithoutSelection for the
		/// line tool.
		/// </summary>
		public bool CutWithoutSelection =>
			Settings.Default.CutWithoutSelection;

		internal SplitFeatureTool()
		{
			NeedsSelection = !CutWithoutSelection;
			EditingModule.ToolManager.SplitFeatureTool = this;
		}

		/// <summary>
		/// Called when the tool receives a Selection Changed event.
		/// Determines if the selection should be filtered.
		/// This method is called before ProcessSelection and allows
		/// a tool to modify the selection to contain only the appropriate
		/// geometry types based upon the passed geometry settings.
		/// </summary>
		/// <param name="selectionSet"></param>
		/// <returns></returns>
		protected override Task<SelectionSet> FilterSelection(SelectionSet selectionSet) =>
			SketchTool.FilterForLinesAndPolys(selectionSet);

		/// <summary>
		/// abstract method to perform the implementation of the HotSelect Command/Tool. For
		/// example, for the 'Explode' command, this method will perform the explode of geometry 'geometry'.
		/// Whereas, for the Cut tool this would be the Cut operation.
		/// </summary>
		/// <param name="geometry">geometry used by the operation</param>
		/// <returns></returns>
		protected override async Task<bool> PerformOperation(Geometry geometry)
		{
			// Query Cut Features
			SelectionSet selectionSet = (await EditingModule.Editor.QueryCutFeatures(ActiveMap, geometry, false, !CutWithoutSelection, !CutWithoutSelection, CancelableProgressor.None)).Item1;
			//Cancel the operation when no cut features
			if (SelectionSet.IsNullOrEmpty(selectionSet))
				return await OperationFailed(geometry, HotSelectToolRes.HotSelectErrorMessageSplit);

			// Construct, execute and save edit operation
			EditOperation op = new EditOperation
			{
				Name = HotSelectToolRes.CutOperationName,
				ProgressMessage = HotSelectToolRes.CutOperationMessage,
				CancelMessage = HotSelectToolRes.CutProgessorCancel,
				ErrorMessage = HotSelectToolRes.CutErrorMessage,
				SelectNewFeatures = !CutWithoutSelection,
				SelectModifiedFeatures = !CutWithoutSelection,
				CollectNewFeatures = CutWithoutSelection,
				CollectModifiedFeatures = CutWithoutSelection,
				ShowModalMessageAfterFailure = false
			};

			foreach (var sel in selectionSet.GetLayerSelection())
			{
				var layer = sel.Item1;
				// Non-editable layers are skipped without an error.
				if (layer != null && EditingModule.IsEditable(layer))
				{
					foreach (long oid in sel.Item2)
						op.Split(layer, oid, geometry);
				}
			}

			bool result = await op;
			// Saved whether the edit succeeds or fails; OperationFailedMessage returns it to the
			// base class.
			ErrorMessage = op.ErrorMessage;

			if (result)
			{
				var mapView = EditingModule.ActiveMapView;
				SelectionSet flashSelection = null;
				if (CutWithoutSelection)
				{
					// Without selection the collected modified features are flashed; with
					// selection the new map selection is flashed.
					flashSelection = op.ModifiedFeatures;
				}
				else
				{
					flashSelection = await SelectionSet.QuerySelection(EditingModule.TheMap);
				}

				// The flash is not awaited, so the completion event is published while the flash
				// is still running.
				EditUtil.NonAwaitCall(SketchTool.FlashSelectedFeatures(flashSelection, mapView));
				HotSelectOperationEvent.Publish(ToolOperationEvent.OperationCompleted);
			}

			return result;
		}

		private string ErrorMessage
		{
			get;
			set;
		}

		protected override string OperationFailedMessage
			=> ErrorMessage;

		internal Task SetCanCutWithoutSelection(bool operateWithoutSelection)
		{
			if (CutWithoutSelection == operateWithoutSelection)
				return Task.CompletedTask;
			Settings.Default.CutWithoutSelection = operateWithoutSelection;
			Settings.Default.Save();
			NeedsSelection = !CutWithoutSelection;
			// Re-runs selection handling so the tool switches to the new selection requirement at
			// once.
			return OnSelectionAsync(false);
		}
	}
}
