/*
 * Undo record for creating a Model Builder group. The constructor snapshots the new group's
 * bounds, caption, id and parent group id, plus the ids of its attached nodes. DoAsync only
 * reports the edit, because the group already exists when the record is made. Undo removes the
 * group by id, and Redo rebuilds it from the snapshot and keeps the caption and id it gets back,
 * so a later Undo targets the rebuilt group.
 */
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
    internal class CreateGroupOperation : MBPanelBaseOperation
    {
        private Rect _bounds;
        private List<string> _memberIds = new List<string>();
        private Dictionary<string, Rect> _memberBounds = new Dictionary<string, Rect>();
        private string _groupNodeCaption;
        private string _parentGroupNodeId;
        private string _groupNodeId;

        public CreateGroupOperation(ModelBuilderPaneViewModel pane, MBGroupNode createdGroup) : base(pane)
        {
            _bounds = createdGroup.Bounds;
            var attachedNodes = createdGroup.SubordinateGroup?.AttachedNodes;
            if (attachedNodes != null)
            {
                foreach (var dn in attachedNodes)
                {
                    var nodeId = (dn as MindFusion.Diagramming.Wpf.DiagramItem).Id as string;
                    var nodeBounds = (dn as MindFusion.Diagramming.Wpf.DiagramItem).GetBounds();
                    // Attached nodes without a string id are skipped, so only nodes that can be
                    // named by id are re-attached on redo.
                    if (!string.IsNullOrEmpty(nodeId))
                    {
                        _memberIds.Add(nodeId);
                        _memberBounds.Add(nodeId, nodeBounds);
                    }
                }
            }
            _groupNodeCaption = createdGroup.Caption;
            _groupNodeId = (createdGroup as MindFusion.Diagramming.Wpf.DiagramItem).Id as string;
            var parentGroup = MindFusion.Diagramming.Wpf.ContainerNode.GetContainer(createdGroup) as MBGroupNode;
            // A null parent means a top-level group, and redo passes it through to CreateGroup
            // unchanged.
            _parentGroupNodeId = parentGroup == null ? null : (parentGroup as MindFusion.Diagramming.Wpf.DiagramItem).Id as string;
        }

        public override string Name => string.Format(GpResources.ModelBuilder_CreateGroupOperation, _groupNodeCaption);

        protected override Task DoAsync()
        {
            _pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
            return Task.CompletedTask;
        }

        protected override Task UndoAsync()
        {
            _pane.RemoveGroup(_groupNodeId);
            _pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
            return Task.CompletedTask;
        }

        protected override Task RedoAsync()
        {
            var id = _pane.CreateGroup(_groupNodeCaption, _bounds, _parentGroupNodeId, _memberIds);

            _pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
            // CreateGroup can return a different caption and id than the first creation, so both
            // are refreshed for the next Undo and for Name.
            _groupNodeCaption = id.Item1;
            _groupNodeId = id.Item2;
            return Task.CompletedTask;
        }
    }
}
