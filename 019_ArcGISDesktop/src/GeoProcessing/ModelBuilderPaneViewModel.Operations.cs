using System.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The calls that the undoable operations outside the pane make: marking the model changed for
	/// a reason, and taking one element away again by its id.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>Marks the model changed for the reason given (the report pane refreshes by it; a schema edit queues an autosave).</summary>
		internal void SetDirty(ModelBuilderReportViewModel.RefreshReason enumReason)
		{
			OnModelChanged(enumReason);
		}

		/// <summary>Refreshes every element from the processor at the top level (0: styles reset too), as after the assistant has changed the model.</summary>
		internal Task RefreshModelAsync()
		{
			return RefreshModelAsync(0);
		}

		/// <summary>Cuts the element with the id given (the undo of an added tool).</summary>
		internal Task CutElementOp(string elementId)
		{
			if (string.IsNullOrEmpty(elementId))
				return Task.CompletedTask;
			return CutElementsOpAsync(new[] { elementId });
		}
	}
}
