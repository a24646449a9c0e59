using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using MindFusion.Diagramming.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>
	/// Undo operation for dissolving one or more groups. The groups are already dissolved when this
	/// runs, so DoAsync only refreshes the model report.
	/// </summary>
	class DissolveGroupsOperation : MBPanelBaseOperation
	{
		List<ModelBuilderPaneViewModel.GroupDissolveData> _dissolveList;
		string _name;

		public DissolveGroupsOperation(ModelBuilderPaneViewModel pane, List<ModelBuilderPaneViewModel.GroupDissolveData> groupsData) : base(pane)
		{
			_dissolveList = groupsData;
			List<string> s = new();
			foreach (var d in groupsData)
			{
				s.Add(d.groupCaption);
			}
			// Captions joined with commas form the undo entry name, e.g. "A,B" for two groups. An
			// empty list gives an empty name.
			_name = string.Join(",", s);
		}

		public override string Name
		{
			get
			{
				return string.Format(GpResources.ModelBuilder_DissolveGroupOperation, _name);
			}
		}

		protected override Task DoAsync()
		{
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			return Task.CompletedTask;
		}

		protected override Task UndoAsync()
		{
			// restore all groups that were dissolved
			foreach (var d in _dissolveList)
			{
				// recreate group and restore labels
				var result = _pane.CreateGroup(d.groupCaption, d.groupBounds, d.parentGroupId, d.groupMemberIds);
				// CreateGroup may return a different caption and id than before, so both are
				// written back. Redo removes by the stored id, which must be the one just created.
				d.groupCaption = result.Item1;
				d.groupId = result.Item2;

				// The node is looked up by the returned caption, not the saved one. If nothing is
				// found, the group stays unfolded.
				var g = _pane.diagram.FindNode(result.Item1) as MBGroupNode;
				if (g is not null)
				{
					// restore if previously folded
					g.Folded = d.groupFoldedStatus;
					// Setting Folded alone leaves the old bounds, so a folded group is resized to
					// its folded size at the same top left corner.
					if (g.Folded)
						g.Bounds = new Rect(g.Bounds.TopLeft, g.FoldedSize);
				}
			}

			// update status or parameters (may not be needed as a side effect of Dissolve)
			if (_dissolveList.FirstOrDefault() is not null)
				_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);

			return Task.CompletedTask;
		}

		protected override Task RedoAsync()
		{
			// remove all groups that were restored
			foreach (var d in _dissolveList)
			{
				// remove group
				_pane.RemoveGroup(d.groupId);
			}

			// update status or parameters (may not be needed as a side effect of Dissolve)
			if (_dissolveList.FirstOrDefault() is not null)
				_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);

			return Task.CompletedTask;
		}
	}
}
