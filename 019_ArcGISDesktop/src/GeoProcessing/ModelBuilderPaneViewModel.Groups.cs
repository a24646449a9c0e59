using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// Groups made and taken away again by the group operations' undo and redo: a group is
	/// rebuilt from its caption, bounds, parent group and members, and removed leaving its
	/// members where they were.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>
		/// Makes a group of the members (by id) inside the parent group (by id, null at the top).
		/// The caption is made unique among the diagram's groups; the caption and the new group's
		/// id are given back.
		/// </summary>
		internal Tuple<string, string> CreateGroup(string caption, Rect bounds, string parentGroupNodeId, List<string> memberIds)
		{
			var group = new MBGroupNode(bounds, diagram, CreateNewGroupName(caption));
			if (!string.IsNullOrEmpty(parentGroupNodeId) && diagram.FindNodeById(parentGroupNodeId) is ContainerNode parent)
				parent.Add(group);
			foreach (var id in memberIds ?? new List<string>())
			{
				var member = diagram.FindNodeById(id);
				if (member != null)
					group.Add(member);
			}
			diagram.Nodes.Add(group);
			return Tuple.Create(group.Caption, group.Id as string);
		}

		/// <summary>Takes a group away; its members go to the group holding it, or to the top.</summary>
		internal void RemoveGroup(string groupNodeId)
		{
			if (!(diagram.FindNodeById(groupNodeId) is MBGroupNode group))
				return;
			var parent = group.Container;
			foreach (var member in group.Children.ToList())
			{
				group.Remove(member);
				parent?.Add(member);
			}
			parent?.Remove(group);
			diagram.Nodes.Remove(group);
		}
	}
}
