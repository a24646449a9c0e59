using System.Collections.Generic;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model pane's side of its report pane: opening the report, and the edits that the
	/// report's rows and its find and replace send back by element tag (each one an undoable
	/// operation of the pane).
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>The pane's view as the project keeps it, with the pane's instance.</summary>
		public override ArcGIS.Core.CIM.CIMView ViewState
		{
			get
			{
				_cimView.InstanceID = (int)InstanceID;
				return _cimView;
			}
		}

		internal const string ReportPaneID = "esri_geoprocessing_ModelBuilderReportViewModel";

		/// <summary>Opens the model's report, or brings the open one forward.</summary>
		internal void ShowModelReportView()
		{
			if (_reportPane != null)
			{
				_reportPane.Activate();
				return;
			}
			_reportPane = FrameworkApplication.Panes.Create(ReportPaneID, this) as ModelBuilderReportViewModel;
			_reportPane?.doRefresh();
		}

		/// <summary>Find and replace works on the report's rows: the report opens with its find bar shown.</summary>
		internal void ShowFindAndReplace()
		{
			ShowModelReportView();
			if (_reportPane != null)
				_reportPane.ShowFindReplace = true;
		}

		internal async Task ReplaceValueByTagAsync(ReplaceValue value)
		{
			await OperationManager.DoAsync(new ModifyValuesOperation(this, value));
		}

		internal async Task ReplaceValuesByTagAsync(List<ReplaceValue> values)
		{
			if (values == null || values.Count == 0) return;
			await OperationManager.DoAsync(new ModifyValuesOperation(this, values));
		}

		/// <summary>Renames the element whose node carries the tag, as an undoable rename.</summary>
		internal async Task RenameByTagAsync(string oldName, string newName)
		{
			DiagramNode node = diagram.FindNode(oldName);
			if (node == null || string.IsNullOrEmpty(newName) || oldName == newName) return;
			await OperationManager.DoAsync(new RenameElementOperation(this, oldName, newName, node.Id?.ToString(), false));
		}

		/// <summary>Selects the element's node in the diagram and opens it as the current element.</summary>
		internal Task OpenElementAsync(string tag)
		{
			DiagramNode node = diagram.FindNode(tag);
			if (node == null) return Task.CompletedTask;
			diagram.Selection.Clear();
			node.Selected = true;
			_elementTag = tag;
			OpenCurrentElement();
			return Task.CompletedTask;
		}
	}
}
