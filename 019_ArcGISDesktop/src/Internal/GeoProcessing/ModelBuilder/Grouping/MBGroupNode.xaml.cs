/*
 * Implements a ModelBuilder group: a diagram container node that holds model elements and nested
 * groups, keeps a cumulative failed-element count and a run flag that both rise to enclosing
 * groups, and exports its contents as a stand-alone model. Error counts flow upward: a change in
 * one group's ErrorCount passes the difference to its container, which repeats it to the root.
 * Export gathers members through the Populate methods, copies them into a fresh diagram in ordered
 * passes (groups, then elements, then shapes, then links, then group membership), and serializes
 * that diagram. The isPasting flag must be raised around programmatic bound changes so OnRemove
 * and OnChildModified skip their automatic resizing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using MindFusion.Diagramming.Wpf.Adorners;

using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

using Resx = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources;

using Path = System.IO.Path;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping
{
	/// <summary>
	/// Extends the diagram library's ContainerNode with error tracking, folding, z-order handling,
	/// tooltips and model export.
	/// </summary>
	internal class MBGroupNode : ContainerNode
	{
		/// <summary>
		/// Bound value of the run flag; the setter below mirrors it into _RunIndication and pushes
		/// it to enclosing groups.
		/// </summary>
		public static readonly DependencyProperty RunIndicationProperty =
			DependencyProperty.Register("RunIndication", typeof(bool),
			typeof(MBGroupNode), new UIPropertyMetadata(false));

		/// <summary>
		/// Backing copy of RunIndication, compared in the setter so only real changes propagate
		/// upward.
		/// </summary>
		private bool _RunIndication = false;

		/// <summary>
		/// Backing copy of ErrorCount; IncrementErrorCount, DecrementErrorCount and SaveToXml read
		/// this field rather than the dependency property.
		/// </summary>
		private uint _ErrorCount = 0;
		/// <summary>
		/// Registered with OnErrorCountChanged, which forwards every change to the enclosing group.
		/// </summary>
		public static readonly DependencyProperty ErrorCountProperty =
			DependencyProperty.Register("ErrorCount", typeof(uint),
			typeof(MBGroupNode), new PropertyMetadata(0u, OnErrorCountChanged));

		/// <summary>
		/// True only during LoadFromXml, so restoring a saved count is not added again to a parent
		/// that restores its own saved count.
		/// </summary>
		private bool _isLoading = false;

		#region Constructors
		public MBGroupNode(Diagram diagram)
			: base(diagram)
		{
			InitMBGroupNode();
		}

		/// <summary>
		/// Requires the diagram to be a DiagramUIAutomation, because the node's Id is generated
		/// from the caption by its CreateNewId.
		/// </summary>
		public MBGroupNode(Rect bounds, Diagram diagram, string caption)
			: base(diagram)
		{
			InitMBGroupNode();
			this.Bounds = bounds;
			this.Caption = caption;
			this.Tag = null;
			object oId = (diagram as DiagramUIAutomation).CreateNewId(caption);
			this.Id = oId;

		}
		#endregion Constructors

		#region API
		public bool RunIndication
		{
			get { return (bool)GetValue(RunIndicationProperty); }
			set
			{
				// The check stops the recursion: each ancestor is set only if its value differs,
				// so a whole chain of nested groups reaches the root in one pass.
				if (_RunIndication != value)
				{
					_RunIndication = value;
					SetValue(RunIndicationProperty, value);
					MBGroupNode parent = this.Container as MBGroupNode;
					if (parent != null)
						parent.RunIndication = value;
				}
			}
		}
		#region Error Tracking
		/// <param name="delta">The amount to increment by. If zero this method takes no effect.</param>
		public void IncrementErrorCount(uint delta = 1)
		{
			// Reaches the property setter, so the change-callback passes the same delta up to the
			// parent group.
			if (delta == 0)
				return;
			this.ErrorCount = (_ErrorCount + delta);
		}
		/// <param name="delta">The amount to decrement by. Limited to MB_GroupNode.ErrorCount</param>
		public void DecrementErrorCount(uint delta = 1)
		{
			// A delta larger than the current count is ignored entirely rather than clamped, so
			// the count never wraps below zero.
			if (delta > _ErrorCount)
				return;
			this.ErrorCount = (_ErrorCount - delta);
		}
		/// <summary> The number of nested MBNodes in the Failed state, cumulative for all deeper MBGroupNodes </summary>
		public uint ErrorCount
		{
			get { return (uint)GetValue(ErrorCountProperty); }
			set { SetValue(ErrorCountProperty, value); }
		}
		/// <summary>
		/// Stores the new value in _ErrorCount and gives the difference to the enclosing
		/// MBGroupNode, whose own callback repeats the step upward.
		/// </summary>
		private static void OnErrorCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MBGroupNode group = d as MBGroupNode;
			if (group._isLoading)
				return;
			uint newVal = (uint)e.NewValue;
			uint oldVal = (uint)e.OldValue;
			if (newVal == oldVal)
				return;
			group._ErrorCount = newVal;
			MBGroupNode parentGroup = ContainerNode.GetContainer(d as ContainerNode) as MBGroupNode;
			if (parentGroup == null)
				return;
			// The unsigned difference wraps when the count falls; cast to int it becomes negative.
			// Example: old 5, new 3 gives 4294967294, which as int is -2, so
			// DecrementErrorCount(2) runs on the parent.
			if (	(int)(newVal - oldVal) > 0	)
			{
				parentGroup.IncrementErrorCount(newVal - oldVal);
			}
			else
			{
				parentGroup.DecrementErrorCount(oldVal - newVal);
			}
		}
		#endregion Error Tracking
		/// <summary> Sets and Gets the folded state</summary>
		public bool isFolded
		{
			get { return (bool)GetValue(isFoldedProperty); }
			set
			{
				SetValue(isFoldedProperty, value);
				// The caption height follows the fold state, so the caption area shrinks to the
				// folded size whenever this is set.
				this.CaptionHeight = (value ? MBConstants.GroupFoldedCaptionHeight : MBConstants.GroupCaptionHeight);
			}
		}
		public static readonly DependencyProperty isFoldedProperty =
			DependencyProperty.Register("isFolded", typeof(bool),
			typeof(MBGroupNode), new UIPropertyMetadata(false));

		/// <param name="node">The node to add to this group.</param>
		public new void Add(DiagramNode node)
		{
			base.Add(node);
		}

		/// <param name="node">The node on which to get the error count. May be a MBNode or a MBGroupNode</param>
		/// <returns> The error count of this node for a MBGroupNode, 1 if the node is Failed, or 0 otherwise</returns>
		public static uint GetErrorCount(DiagramNode node)
		{
			if (node == null)
				return 0;
			MBGroupNode groupNode = node as MBGroupNode;
			if (groupNode != null)
				return groupNode.ErrorCount;
			MBNode mBnode = node as MBNode;
			if (mBnode != null)
				return (uint)(mBnode.Status == ElementStatusEnum.Failed ? 1 : 0);
			return 0;
		}

		/// <summary> Updates the routing for links nested relative to this node </summary>
		public void RouteLinks()
		{
			// An origin inside the group always qualifies; a destination inside qualifies only
			// when the link is visible, because && binds tighter than ||.
			foreach (DiagramLink item in this.Parent.Links.Where(delegate(DiagramLink l)
			{
				return this.ContainsRecursively(l.Origin) ||
					(this.ContainsRecursively(l.Destination) && l.IsVisible);
			}))
			{
				item.Route();

			}
		}
		#region Overrides
		public override void DrawHandles(System.Windows.Media.DrawingContext graphics, HandlesVisualStyle handleStyle)
		{
			// Built from size alone, so the rectangle starts at the node's local origin; inflating
			// by 7 turns a 100x50 group into a 114x64 highlight at (-7,-7).
			Rect r = new Rect(Bounds.Size);
			r.Inflate(7, 7);
			MBNode.DrawSelectionHilit(graphics, r);
		}
		protected override void OnRemove()
		{
			base.OnRemove();
			// While pasting, bounds are set explicitly by the caller, so automatic resizing is
			// skipped.
			if (!this.isPasting)
				UpdateBounds();
		}
		#endregion Overrides
		/// <summary> Tooltip to be displayed when hovering on this group </summary>
		public string GroupToolTip
		{
			get
			{
				int subGroupCount = 0, processCount = 0;
				// Counts direct children only: nested groups count as subgroups and only
				// process-type MBNodes count as processes, so deeper levels are not included.
				foreach (DiagramNode node in this.Children)
				{
					if (node is MBGroupNode)
						++subGroupCount;
					else
					{
						MBNode mbnode = node as MBNode;
                        if (mbnode != null)
						    if (mbnode.ElementType == MdElementTypeEnum.mdETProcess)
							    ++processCount;
					}
				}
				string output =
					Resx.ModelBuilder_GroupToolTipName +
						string.Format("\n {0}\n\n", this.Caption) +
					Resx.ModelBuilder_GroupToolTipSubGroups +
						string.Format("\n {0}\n\n", subGroupCount) +
					Resx.ModelBuilder_GroupToolTipProcessCount +
						string.Format("\n {0}\n\n", processCount) +
						"ErrorCount : "
						+ ErrorCount.ToString();
				return output;
			}
		}

		/// <summary> Set properties on this MBGroupNode </summary>
		protected void InitMBGroupNode()
		{
			// Groups can neither start nor receive links, and as obstacles they are routed around
			// by links.
			this.FlowDirection = MBConstants.SysFlowDirection;
			this.FoldedSize = MBConstants.GroupNodeFoldedSize;
			this.FoldIconSize = MBConstants.GroupFoldIconSize;
			this.MinimumSize = MBConstants.GroupNodeMinSize;
			this.CaptionHeight = (Folded ? MBConstants.GroupFoldedCaptionHeight : MBConstants.GroupCaptionHeight);
			this.TextPadding = new Thickness(15, 2, 5, 0);
			this.EnabledHandles = MBConstants.MBModeEnabledHandles;
			this.HandlesStyle = MBConstants.MBNodeHandleStyle;
			this.AllowIncomingLinks = false;
			this.AllowOutgoingLinks = false;
			this.Obstacle = true;
			this.Margin = MBConstants.GroupMargin;
			this.MinimumSize = MBConstants.GroupNodeMinSize;
			this.FontFamily = new FontFamily("Segoe UI");
			this.FontSize = 12;
			this.TextAlignment = TextAlignment.Center;
		}

		public bool isPasting
		{
			get;
			set;
		}
		public void OnHover()
		{
			// Only assigns when empty; OnToolTipOpening rebuilds the text so the counts are
			// current each time it appears.
			if (ToolTip == null)
				ToolTip = GroupToolTip;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			if (ToolTip == null)
				ToolTip = GroupToolTip;
			base.OnMouseEnter(e);
		}
		protected override void OnToolTipOpening(ToolTipEventArgs e)
		{
			// Rebuilt on every opening because children or error counts may have changed since the
			// text was first assigned.
			ToolTip = GroupToolTip;
			base.OnToolTipOpening(e);
		}

		public override void OnDragOut(DiagramItem item)
		{
			base.OnDragOut(item);
			if (item == null || ErrorCount == 0)
				return;
			DiagramNode node = item as DiagramNode;
			ContainerNode parentContainer = ContainerNode.GetContainer(node);
		}



		public override bool OnDragOver(DiagramItem item)
		{
			return base.OnDragOver(item);
		}

		public override bool OnDropOver(DiagramItem selection)
		{
			// The base drop handling may change the group's z-order, so the value is cached and
			// restored to keep the group behind its contents.
			int cachedZIndex = this.ZIndex;
			base.OnDropOver(selection);
			// The groupnode should always be at the back.
			this.ZIndex = cachedZIndex;
			DiagramNodeCollection nodes = null;

			if (selection is Selection)
			{
				// The loop runs over the cloned collection rather than the live selection.
				nodes = (selection as Selection).Nodes.Clone();
			}
			else if (selection is DiagramNode)
			{
				nodes = new DiagramNodeCollection() { selection };
			}
			else
			{
				return true;
			}

			foreach (DiagramNode node in nodes)
			{
				MBGroupNode group = node as MBGroupNode;
				// Nested groups go through SetZIndex so their own contents are raised with them;
				// plain elements are lifted just above this group.
				if (node is MBGroupNode)
					group.SetZIndex(this.ZIndex + 1);
				else
				{
					MBNode mnode = node as MBNode;
					if (mnode != null)
						mnode.ZIndex = this.ZIndex + 1;
				}
			}
			return true;
		}
		protected override void OnUpdateBounds()
		{
			base.OnUpdateBounds();
		}
		protected override void OnChildModified(DiagramNode node, AdjustmentHandles handle)
		{
			// Suppresses the base reaction to child changes while nodes are being placed
			// programmatically during export or folding.
			if (isPasting)
				return;
			base.OnChildModified(node, handle);
		}

		/// <param name="index">The zindex to apply to this node and all its children and sub-children</param>
		public void SetZIndex(Int32 index)
		{
			this.ZIndex = index;
			if (this.SubordinateGroup == null)
				return;
			foreach (DiagramNode node in this.SubordinateGroup.AttachedNodes)
			{
				this.ZIndex = index;
				if (node is MBGroupNode)
					(node as MBGroupNode).SetZIndex(index + 1);
				else
				{
					node.ZIndex = (index + 1);
				}
			}
		}

		/// <summary>
		/// Gathers the directly attached nodes and every link touching any of them, with no
		/// duplicate links.
		/// </summary>
		private List<DiagramItem> PopulateTopLevelMembers()
		{
			List<DiagramItem> returnList = new List<DiagramItem>();
			if (this.SubordinateGroup == null)
				return returnList;
			foreach (DiagramNode _node in this.SubordinateGroup.AttachedNodes)
			{
				returnList.Add(_node);
				// Add any links attached to a node attached to the group
				// if either node of the link is in the group
				foreach (DiagramLink _link in _node.GetAllLinks())
				{
					// A link is tested only against nodes added so far; a link to a later sibling
					// is caught when that sibling's own links are scanned.
					if (
						returnList.Contains(_link.Origin) ||
						returnList.Contains(_link.Destination))
					{
						if (!returnList.Contains(_link))
							returnList.Add(_link);
					}
				}
			}
			return returnList;

		}

		/// <summary>
		/// The bound is read again on each pass, so nodes appended during the loop are visited too,
		/// reaching every nesting depth breadth-first; the given list is changed and returned.
		/// </summary>
		private List<DiagramItem> PopulateAllNestedMembers(List<DiagramItem> returnList)
		{
			// Recursively fill the list with nested nodes
			for (int i = 0; i != returnList.Count; i++)
			{
				// Links and plain nodes in the list are skipped; only groups with attached nodes
				// add members.
				if (returnList[i] is MBGroupNode && returnList[i].SubordinateGroup != null)
				{
					foreach (DiagramNode _node in returnList[i].SubordinateGroup.AttachedNodes)
					{
						returnList.Add(_node);
						// Add any links attached to a node attached to the group
						// if either node of the link is in the group
						foreach (DiagramLink _link in _node.GetAllLinks())
						{
							if (
								returnList.Contains(_link.Origin) ||
								returnList.Contains(_link.Destination))
							{
								if (!returnList.Contains(_link))
									returnList.Add(_link);
							}
						}
					}
				}
			}
			return returnList;
		}

		public List<DiagramItem> GetMembers()
		{

			List<DiagramItem> returnList = PopulateTopLevelMembers();
			return PopulateAllNestedMembers(returnList);
		}

		/// <summary>
		/// Returns the links that cross the group boundary.
		/// </summary>
		public List<DiagramItem> GetPartialLinks()
		{
			// Tiered populating should reduce duplicated back and forth checks, simplifying neatly.
			List<DiagramItem> returnList = PopulateTopLevelMembers();
			returnList = PopulateAllNestedMembers(returnList);

			// These will always be specifically the links on the edge of the group, that link to outside the group.
			return returnList.Select<DiagramItem, DiagramItem>(delegate (DiagramItem it)
			{
				DiagramLink link = it as DiagramLink;
				if (link != null)
				{
					// Keeps links with exactly one endpoint among the members; a link from an
					// inner element to an outside element stays, one between two inner elements is
					// dropped.
					if (
						(returnList.Contains(link.Origin) &&
						!returnList.Contains(link.Destination)) ||
						(!returnList.Contains(link.Origin) &&
						returnList.Contains(link.Destination)))
					{
						return link;
					}
					else
						return null;
				}
				return null;
			}).Where(dLink => dLink != null).ToList();
		}

		#endregion API
		public override void Draw(System.Windows.Media.DrawingContext graphics, MindFusion.Diagramming.Wpf.RenderOptions options)
		{
			base.Draw(graphics, options);
		}

		/// <summary>
		/// Returns the top-left of the current bounds; the folded argument does not change the
		/// result.
		/// </summary>
		internal Point CalculateGroupPosition(bool folded = true)
		{
			double xPos = 0;
			double yPos = 0;
			xPos = this.Bounds.X;
			yPos = this.Bounds.Y;
			return new Point(xPos, yPos);
		}


		private void Adorner_MouseDown(object sender, MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			// Acts only when this group sits inside another MBGroupNode.
			MBGroupNode gr = ContainerNode.GetContainer(this) as MBGroupNode;
			if (gr != null)
			{
				if (this.Folded)
				{
					// then we want to string across from the top left instead
					gr.isPasting = true;
					Point newPos = this.Bounds.TopLeft;
					var newBounds = new Rect(newPos, this.FoldedSize);
					// The parent grows to cover this group's folded rectangle plus the group
					// margin on every side, keeping its existing extent through Union.
					newBounds.Inflate(MBConstants.GroupMargin, MBConstants.GroupMargin);
					newBounds.Union(gr.Bounds);

					gr.Bounds = newBounds;
					gr.isPasting = false;
				}
				gr.UpdateBounds();
			}

			e.Handled = true;
		}

		public List<DiagramItem> GetTopLevelMembers()
		{
			return PopulateTopLevelMembers();
		}

		/// <summary>
		/// Sets up the scratch diagram used for export. With TurnCost 200 against LengthCost 1, the
		/// router prefers longer paths with fewer bends.
		/// </summary>
		protected void InitDiagram(DiagramUIAutomation diagramUI)
		{
			diagramUI.BackBrush = null;
			diagramUI.HorizontalAlignment = HorizontalAlignment.Center;
			diagramUI.VerticalAlignment = VerticalAlignment.Center;

			diagramUI.FontSize = 14;
			diagramUI.FontFamily = new FontFamily("Arial");
			diagramUI.FontWeight = FontWeights.Normal;
			diagramUI.IsEnabled = true;
			diagramUI.Focusable = true;
			diagramUI.AlignToGrid = false;
			diagramUI.Behavior = Behavior.ModalAdd;

			diagramUI.OverrideCursor = null;

			diagramUI.LinkHeadShape = ArrowHeads.Triangle;
			diagramUI.LinkHeadShapeSize = 8;
			SolidColorBrush lineBrush = ModelBuilderPaneViewModel.GetBrush("110 110 110");
			Style DiagramLinkStyle = new Style(typeof(DiagramLink));
			DiagramLinkStyle.Setters.Add(new Setter(DiagramItem.StrokeProperty, lineBrush));		//outline color
			DiagramLinkStyle.Setters.Add(new Setter(DiagramItem.BrushProperty, lineBrush));		//infill color
			DiagramLinkStyle.Setters.Add(new Setter(DiagramLink.HeadStrokeProperty, lineBrush));  //arrow color

			diagramUI.DiagramLinkStyle = DiagramLinkStyle;

			diagramUI.RoutingOptions.Anchoring = Anchoring.Eight;           //possible points are intercardinal
			diagramUI.RoutingOptions.EndOrientation = MindFusion.Diagramming.Wpf.Orientation.Free;
			diagramUI.RoutingOptions.StartOrientation = MindFusion.Diagramming.Wpf.Orientation.Free;
			diagramUI.RoutingOptions.GridSize = 16;
			diagramUI.RoutingOptions.NodeVicinityCost = 1;
			diagramUI.RoutingOptions.NodeVicinitySize = 50;
			diagramUI.RoutingOptions.LengthCost = 1;
			diagramUI.RoutingOptions.TurnCost = 200;
			diagramUI.RoutingOptions.CrossingCost = 1;

			diagramUI.FlowDirection = MBConstants.SysFlowDirection;
			// Undo stays off because the scratch diagram is built and discarded inside one export.
			diagramUI.UndoManager.UndoEnabled = false;
		}

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			Tag = null;
			base.SaveToXml(xmlElement, context);
			// Saved after the base data; the count saved is the backing field _ErrorCount.
			context.WriteEnum(MBModel.Version.CURRENT_VERSION, "Version", xmlElement);
			context.WriteUInt(this._ErrorCount, "ErrorCount", xmlElement);
			Tag = null;
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			// The flag makes OnErrorCountChanged return early, so the restored value is not sent
			// to the parent group.
			this._isLoading = true;
			base.LoadFromXml(xmlElement, context);
			Tag = null;
			this._ErrorCount = context.ReadUInt("ErrorCount", xmlElement);
			// Keeps the dependency property in step with the restored field; with _isLoading set
			// this causes no propagation.
			this.ErrorCount = this._ErrorCount;
			this._isLoading = false;
		}
		/// <summary>
		/// Collects the group's nodes and related links and the outside nodes wired to its
		/// processes, then returns the bounds, center, diagram XML, node tag list and connection
		/// XML through the ref parameters.
		/// </summary>
		public void ExportGroupToModel(
			ref string diagramXml,
			ref string subElements,
			ref string subLinks, ref double xmin, ref double ymin,
			ref double width, ref double height, ref double xcenter, ref double ycenter)
		{
			List<DiagramItem> memberList = new List<DiagramItem>();
			List<DiagramNode> NodesInGroup =
				(from DiagramNode n in Parent.Nodes where n.Id != null && ContainsRecursively(n) select n).ToList();
			memberList.AddRange(NodesInGroup);

			// Keeps links whose origin or destination is a process MBNode inside the group; each
			// side of the || is a separate condition.
			List<DiagramLink> LinksInGroup =
				(from DiagramLink l in this.Parent.Links
				 where l.Origin is MBNode && (l.Origin as MBNode).ElementType == MdElementTypeEnum.mdETProcess && NodesInGroup.Exists(delegate(DiagramNode p) { return p.Id == l.Origin.Id; }) || l.Destination is MBNode && (l.Destination as MBNode).ElementType == MdElementTypeEnum.mdETProcess && NodesInGroup.Exists(delegate(DiagramNode p) { return p.Id == l.Destination.Id; })
				 select l).ToList();
			memberList.AddRange(LinksInGroup);

			// For processes and read-only processes among the members, adds the outside nodes
			// their links reach, so the exported model keeps those inputs and outputs.
			foreach (var item in (from DiagramItem n in memberList where (n is MBNode) && ((n as MBNode).ElementType == MdElementTypeEnum.mdETReadOnlyProcess || (n as MBNode).ElementType == MdElementTypeEnum.mdETProcess) select n).ToList())
			{
				foreach (DiagramLink link in (item as DiagramNode).OutgoingLinks)
					if (!this.ContainsRecursively(link.Destination))
						memberList.Add(link.Destination);
				foreach (DiagramLink link in (item as DiagramNode).IncomingLinks)
					if (!this.ContainsRecursively(link.Origin))
						memberList.Add(link.Origin);
			}
			// The scans above can add the same node or link more than once; Distinct leaves a
			// single entry each.
			memberList = memberList.Distinct().ToList();

			Rect rCopy = this.Bounds;

			xmin = rCopy.X; ymin = rCopy.Y; width = rCopy.Width; height = rCopy.Height;
			xcenter = this.GetCenter().X; ycenter = this.GetCenter().Y;

			diagramXml = this.PopulateGroupDiagramXML(memberList);
			subElements = this.PopulateNodeList(memberList);
			subLinks = this.PopulateConnectionList(memberList);
		}
		/// <summary>
		/// Builds a separate diagram holding copies of the members and returns it as XML. The
		/// passes follow a fixed order because later passes find copies by the source item's Id in
		/// the new diagram.
		/// </summary>
		internal string PopulateGroupDiagramXML(List<DiagramItem> memberList)
		{
			DiagramUIAutomation newDiagram = new DiagramUIAutomation();
			newDiagram.MBExSettings = new MBExtendedOptionSettings();
			newDiagram.MBSettings = new MBOptionSettings();

			newDiagram.Init();
			newDiagram.MBSettings.VersionCreated = ModelBuilderPaneViewModel.GetVersionString();
			newDiagram.MBSettings.VersionLastModified = ModelBuilderPaneViewModel.GetVersionString();

			Dictionary<string, DiagramNode> groupBasedIdDictionary = new Dictionary<string, DiagramNode>();

			InitDiagram(newDiagram);
			this.isPasting = true;
			bool tGroupIsFolded = this.Folded;
			Rect bounds = Rect.Empty;
			// Copies need unfolded geometry, so this group is opened temporarily and its folded
			// bounds saved for restoring at the end.
			if (this.Folded)
			{
				bounds = new Rect(this.Bounds.TopLeft, this.Bounds.Size);
				this.Folded = false;
				this.Bounds = new Rect(CalculateGroupPosition(false), this.UnfoldedSize);
			}

			// First pass to create duplicate/new nodes
			List<MBGroupNode> foldedGroupsToUpdate = new List<MBGroupNode>();
			List<MBGroupNode> foldedGroups = new List<MBGroupNode>();
			foreach (DiagramItem item in memberList)
			{
				if (item is MBGroupNode)
				{
					MBGroupNode groupItem = item as MBGroupNode;
					groupItem.isPasting = true;
					bool tIsFolded = groupItem.Folded;
					// Folded member groups are opened for copying and recorded so they can be
					// folded again afterwards.
					if (tIsFolded)
					{
						groupItem.Folded = false;
						groupItem.Bounds = new Rect(groupItem.CalculateGroupPosition(false), groupItem.UnfoldedSize);
						foldedGroupsToUpdate.Add(groupItem);
					}
					MBGroupNode newGroup = new MBGroupNode(newDiagram, groupItem);

					if (tIsFolded)
					{
						foldedGroups.Add(newGroup);
					}

					newDiagram.Nodes.Add(newGroup);
					groupBasedIdDictionary.Add(newGroup.Id as string, newGroup);
				}
			}
			foreach (DiagramItem item in memberList)
			{
				if (item is MBNode)
				{
					DiagramNode newNode = MBNode.FromTemplateNode(item as MBNode, newDiagram, true);
					newNode.Visible = true;
					// A node whose Id is already registered is a duplicate, so its copy is
					// disposed instead of added.
					if (!groupBasedIdDictionary.ContainsKey(newNode.Id as string))
					{
						groupBasedIdDictionary.Add(newNode.Id as string, newNode);
						if ((item.SubordinateGroup?.AttachedNodes != null) && (item.SubordinateGroup?.AttachedNodes?.Count > 0))
						{
							foreach (DiagramNode subItem in item.SubordinateGroup?.AttachedNodes)
							{
								ShapeNode newAttachedNode = new ShapeNode(subItem as ShapeNode);
								newDiagram.Nodes.Add(newAttachedNode);
								newAttachedNode.Visible = true;
								// Attached shapes without an Id are centered on the new node;
								// shapes with an Id self-adjust and are registered for later
								// lookup.
								if (subItem.Id == null)
								{
									newAttachedNode.AttachTo(newNode, AttachToNode.Center);
								}
								else
								{
									newAttachedNode.AttachTo(newNode, AttachToNode.SelfAdjust);
									if (!groupBasedIdDictionary.ContainsKey(newAttachedNode.Id as string))
									{
										groupBasedIdDictionary.Add(newAttachedNode.Id as string, newAttachedNode);
									}
								}
							}
						}
					}
					else
					{
						newNode.Dispose();
						newNode = null;
					}
				}
			}
			foreach (DiagramItem item in memberList)
			{
				// Plain shapes owned by a member group are copied into the copy of that group;
				// those owned by this group itself stay at top level.
				if (item is ShapeNode && !(item is MBNode) && !(item is MBGroupNode) && item.Id != null)
				{
					ShapeNode tNode = item as ShapeNode;
					DiagramItem tMain = tNode?.MasterGroup?.MainItem;
					if (tMain is MBGroupNode)
					{
						ShapeNode newNode = new ShapeNode(item as ShapeNode);
						newDiagram.Nodes.Add(newNode);
						groupBasedIdDictionary.Add(newNode.Id as string, newNode);
						if (tMain.Id as string != this.Id as string)
						{
							(newDiagram.FindNodeById(tMain.Id) as MBGroupNode).Add(newNode);
						}
					}
				}
			}
			// Second pass to create duplicate/new nodes' links
			for (int i = 0; i != memberList.Count; i++)
			{
				DiagramItem item = memberList[i];
				if (item is DiagramLink)
				{
					DiagramLink link = (item as DiagramLink);
					DiagramNode origin = link.Origin;
					DiagramNode destination = link.Destination;

					MBNode newOrigin = newDiagram.FindNodeById(origin.Id) as MBNode;
					MBNode newDestination = newDiagram.FindNodeById(destination.Id) as MBNode;

					// A link missing only its origin gets a new origin copied from the source
					// node; a link missing its destination, or both ends, is left out.
					if (newOrigin == null || newDestination == null)
					{
						if (newOrigin == null && newDestination != null)
						{
							newOrigin = MBNode.FromTemplateNode(origin as MBNode, newDiagram, true);
							// Appending here lengthens the loop, but the added item is a node, so
							// the link pass does nothing more with it.
							memberList.Add(newOrigin);
							groupBasedIdDictionary.Add(newOrigin.Id as string, newOrigin);
						}
						else
						{
							continue;
						}
					}
					MBLink newLink = MBLink.CreateLink(newDiagram, newOrigin, newDestination, (link as MBLink).ParamName, (link as MBLink).LinkType);
					newLink.Visible = true;
					newDiagram.Links.Add(newLink);
				}
			}
			foreach (DiagramItem item in memberList)
			{
				if (item is MBGroupNode)
				{
					MBGroupNode tGroup = newDiagram.FindNodeById(item.Id as string) as MBGroupNode;

					foreach (var _iChild in (item as MBGroupNode).Children)
					{
						if (_iChild is DiagramNode || _iChild is MBGroupNode)
						{
							// Every child must already have been copied and registered in an
							// earlier pass; the dictionary indexer throws for an Id that was not.
							tGroup.Add(groupBasedIdDictionary[_iChild.Id as string]);
						}
					}
				}
			}

			this.Folded = tGroupIsFolded;
			if (foldedGroups.Count > 0)
			{
				foldedGroupsToUpdate.AddRange(foldedGroups);
			}
			// Folds both the original groups that were opened and their copies, restoring the
			// source diagram and matching the copies to it.
			ApplyFoldedState(foldedGroupsToUpdate, true);

			if (this.Folded)
				this.Bounds = bounds;
			// Resets isPasting on the member groups that the first pass raised it on.
			ApplyPasteState(memberList, false);
			isPasting = false;

			// Export new diagram
			XmlDocument newDiagramXML = new XmlDocument();
			newDiagram.SaveToXml(newDiagramXML);
			return ModelBuilderPaneViewModel.ConvertDiagramToPro2_2(newDiagramXML).OuterXml;
		}
		internal string PopulateNodeList(List<DiagramItem> groupItems)
		{
			// Joins non-empty node tags with "|"; tags "A", null and "B" give "A|B".
			string output = string.Join("|", (from DiagramItem it in groupItems
											  where it is DiagramNode
											  select
												(it as DiagramNode).Tag as string == null ? String.Empty :
													(it as DiagramNode).Tag as string).Where(str => !String.IsNullOrEmpty(str)).ToArray());
			return output;
		}
		/// <summary>
		/// Writes one Connection element per link inside an unformatted elements root; each link
		/// must be an MBLink and both endpoints need a non-null Tag, since XAttribute refuses a
		/// null value.
		/// </summary>
		internal string PopulateConnectionList(List<DiagramItem> groupItems)
		{
			XElement output = new XElement("elements");

			foreach (DiagramItem it in groupItems)
			{
				if (it is DiagramLink)
				{
					MBLink link = it as MBLink;

					XElement link_XML = new XElement("Connection",
						new XAttribute("fromName", (link.Origin as DiagramNode).Tag as string),
						new XAttribute("toName", (link.Destination as DiagramNode).Tag as string),
						new XAttribute("connectionName", link.ParamName),
						new XAttribute("connectionType", (int)link.LinkType)
					);
					output.Add(link_XML);
				}
			}
			return output.ToString(SaveOptions.DisableFormatting);
		}
		/// <summary>
		/// Copies a group into another diagram, taking the new Id from the source Id, and adds
		/// those of the source's members that already exist there.
		/// </summary>
		public MBGroupNode(DiagramUIAutomation newDiagram, MBGroupNode mBGroupNode)
		{
			this.InitMBGroupNode();
			this.Bounds = mBGroupNode.Bounds;
			this.Caption = mBGroupNode.Caption;
			this.Tag = null;
			object oId = newDiagram.CreateNewId(mBGroupNode.Id as string);
			this.Id = oId;

			foreach (DiagramItem item in mBGroupNode.GetMembers())
			{
				if (item is DiagramNode)
				{
					var _mem = newDiagram.FindNodeById(item.Id as string) as DiagramNode;
					if (_mem != null)
					{
						this.Add(_mem);
					}
				}
			}
		}
		private void ApplyFoldedState(List<MBGroupNode> groups, bool folded)
		{
			if (groups == null)
				return;
			if (groups.Count > 0)
			{
				// Sets Folded on every group first, then places each at its top-left with its
				// folded size.
				for (int i = groups.Count - 1; i >= 0; i--)
				{
					groups[i].Folded = true;
				}
				foreach (MBGroupNode _gr in groups)
				{
					_gr.Bounds = new Rect(_gr.CalculateGroupPosition(true), _gr.FoldedSize);
				}
			}
		}
		/// <summary>
		/// Sets the given isPasting value on each MBGroupNode in the list and passes over other
		/// items.
		/// </summary>
		private void ApplyPasteState(List<DiagramItem> groups, bool isPasting)
		{
			foreach (var _gr in groups)
			{
				MBGroupNode grNode = _gr as MBGroupNode;
				if (grNode != null)
				{
					grNode.isPasting = isPasting;
				}
			}
		}
		/// <summary>
		/// Arranges inner groups first, so each outer group lays out children that already have
		/// their final sizes.
		/// </summary>
		public async Task<bool> RecursiveAutoLayout(Layout layout)
		{
			foreach (var child in this.Children)
			{
				MBGroupNode node = child as MBGroupNode;
				if (node != null)
				{
					await node.RecursiveAutoLayout(layout);
				}
			}

			bool tAutoShrink = this.AutoShrink;
			Point tLocation = Bounds.Location;

			try
			{
				// AutoShrink is forced on so the group fits its arranged contents; the finally
				// block restores it and the original location, and reroutes links, even if
				// arranging throws.
				this.AutoShrink = true;

				await this.ArrangeAsync(layout);
			}
			finally
			{
				this.AutoShrink = tAutoShrink;
				Bounds = new Rect(tLocation, Bounds.Size);
				RouteLinks();
			}

			return true;
		}
	}
}
