/*
 * Provides a ribbon button and a layout tool for reshaping the vertices of the selected layout
 * element, plus the sketch toolbar and context-menu buttons that work with them. On activation the
 * tool records the active view and selected element and opens element editing with a sketch
 * toolbar. It also selects Move mode, subscribes to the sketch-complete event and keeps the
 * starting sketch XML. When the sketch completes, the new geometry is parsed, skipped if unchanged
 * or degenerate, corrected for the element's rotation and applied as one undoable update
 * operation. The toolbar buttons share a static current mode, and the context buttons read the
 * point and hit part that the tool stores when its menu opens.
 */
using System;
using System.Threading.Tasks;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	/// <summary>
	/// Ribbon entry that is enabled under the same condition as the tool and, when clicked, makes
	/// the vertex tool current by its ID.
	/// </summary>
	internal class EditVerticesCommand : Button
	{
		protected override void OnUpdate()
		{
			base.Enabled = EditVerticesTool.IsEnabled;
		}
		protected override void OnClick()
		{
			FrameworkApplication.SetCurrentToolAsync(_toolID);
		}

		private string _toolID = EditVerticesTool.ToolID;
	}

	internal class EditVerticesTool : ArcGIS.Desktop.Internal.Mapping.Ribbon.ViewerPaneToolBase
	{		
		internal static string ToolID
		{
			get
			{
				return "esri_layouts_editVerticesTool";
			}
		}

		internal static string ToolbarID
		{
			get
			{
				return "esri_layouts_SketchToolbar";
			}
		}

		internal static string VertexMenuID
		{
			get
			{
				return "esri_layouts_VertexSketchContextMenu";
			}
		}

		internal static string SegmentMenuID
		{
			get
			{
				return "esri_layouts_SegmentSketchContextMenu";
			}
		}

		public EditVerticesTool()
		{
			InitContextMenu("esri_layouts_layoutContextMenu", "", ContextMenuSelector);
		}

		internal static bool IsEnabled
		{
			get
			{
				// True only when the active view's selected element reports IsEditable and no
				// inline editing is running; a missing view, container or selection yields false.
				return (LayoutsModule.ActiveElementView?.ElementContainerInternal?.SelectedElement is IElementInternal ei && ei.IsEditable == true)
					&& LayoutsModule.IsInlineEditing == false;
			}
		}

		protected override void OnUpdate()
		{
			base.Enabled = IsEnabled;
		}
		/// <summary>
		/// Set on activation and cleared on deactivation; the deactivation steps and the context
		/// menu read the view from here rather than from the module.
		/// </summary>
		private View _attachedView { get; set; }
		private Element _attachedElement;
		/// <summary>
		/// Sketch XML captured right after editing starts and compared with the finished sketch
		/// string, so an edit that moved nothing is not applied.
		/// </summary>
		private string _originalShape;

		/// <summary>
		/// Any pane change switches to the rectangle-select tool, so vertex editing never carries
		/// over into another pane.
		/// </summary>
		protected override bool? OnActivePaneChanged(ArcGIS.Desktop.Framework.Contracts.Pane incomingPane)
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
			return false;
		}

		protected override async Task OnActivateAsync(bool active)
		{
			await base.OnActivateAsync(active);
			if (active)
			{
				_attachedView = LayoutsModule.ActiveElementView;
				_attachedElement = _attachedView?.ElementContainerInternal?.SelectedElement as Element;
				if (_attachedElement != null && _attachedView != null)
				{
					_attachedView.ToolbarID = ToolbarID;

					// Graphics layer transparency is a percentage, so 40 becomes 0.4 here;
					// elements in other containers pass 0.
					double transparency = 0.0;
					if (_attachedElement.Container is ArcGIS.Desktop.Mapping.GraphicsLayer gl)
					{
						transparency = gl.Transparency / 100.0;
					}
					await _attachedView.ActivateElementEditingAsync(_attachedElement.Name, transparency);
					_attachedView.RefreshLastTool(Internal.Layouts.Properties.Settings.Default.LastToolActive ? NewElementToolBase.LastInsertTool : "esri_layouts_selectByRectangleTool");
					// Starting in Move mode is what CanDeleteVertex relies on when it sees a zero
					// vertex selection count.
					MoveVerticesButton.Select();
					// The handler unsubscribes itself on its first call while an element is
					// attached.
					View.ViewSketchCompleteEvent.Subscribe(OnSketchFinished, false);
					_originalShape = _attachedView?.GetEditSketchGeometryXML();
				}
			}
			else
			{
				// Read before the view reference is dropped; when the sketch was cancelled no
				// completion result follows, so the subscription and element are released here
				// instead of in OnSketchFinished.
				bool cancelled = _attachedView?.IsSketchCancelled ?? false;
				if (_attachedView != null)
				{
					_attachedView.ToolbarID = null;
					// call this AFTER the toolbar ID is set = otherwise it won't close down the sketch toolbar
					await _attachedView.ActivateElementEditingAsync(null, 0.0);
					_attachedView = null;
				}
				if (_attachedElement != null && cancelled)
				{
					View.ViewSketchCompleteEvent.Unsubscribe(OnSketchFinished);
					_attachedElement = null;
				}
			}
		}

		protected override Task OnKeyDownAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
		{
            // Escape and Ctrl+Delete both discard the sketch and return to the select tool; the
            // Control test masks the modifiers, so other modifiers held at the same time still
            // match.
            if (k.Key == System.Windows.Input.Key.Escape || 
				(k.Key == System.Windows.Input.Key.Delete && (k.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control))
			{
				ClearSketchButton.OnClear();
				k.Handled = true;
			}
			else if (k.Key == System.Windows.Input.Key.Delete)
			{
				// Plain Delete is marked handled even when the tool is disabled; when enabled, the
				// selected sketch vertices are removed on the queued worker thread and that task
				// is returned in place of the base handler.
				k.Handled = true;
				if (Enabled == true)
				{
					return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run<bool?>(() =>
					{
						return LayoutsModule.ActiveElementView?.DeleteSketchVertexSelection();
					});
				}
			}
			else if (k.Key == System.Windows.Input.Key.F2)
			{
				// F2 commits the sketch exactly as the Finish toolbar button does.
				FinishSketchButton.OnFinish();
				k.Handled = true;
			}

			return base.OnKeyDownAsync(k, p);
		}

		/// <summary>
		/// Returns the extent point matching the anchor, or null for a null geometry, an anchor not
		/// in the switch, or any exception. The switch treats Points[0] to [3] of the extent
		/// polygon as bottom-left, top-left, top-right and bottom-right, and edge anchors are
		/// midpoints: an extent from (0,0) to (4,2) gives LeftPoint (0,1) and TopPoint (2,2).
		/// </summary>
		private ArcGIS.Core.Geometry.MapPoint FindAnchorPoint(ArcGIS.Core.Geometry.Geometry geometry, ArcGIS.Core.CIM.Anchor anchor)
		{
			if(geometry == null)
			{
				return null;
			}

			try
			{
				var poly = ArcGIS.Core.Geometry.PolygonBuilder.CreatePolygon(geometry.Extent, geometry.SpatialReference);
				switch (anchor)
				{
					case ArcGIS.Core.CIM.Anchor.BottomLeftCorner:
						return poly.Points[0];
					case ArcGIS.Core.CIM.Anchor.LeftPoint:
						return ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint((poly.Points[0].X + poly.Points[1].X) / 2.0, (poly.Points[0].Y + poly.Points[1].Y) / 2.0, geometry.SpatialReference);
					case ArcGIS.Core.CIM.Anchor.TopLeftCorner:
						return poly.Points[1];
					case ArcGIS.Core.CIM.Anchor.TopPoint:
						return ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint((poly.Points[1].X + poly.Points[2].X) / 2.0, (poly.Points[1].Y + poly.Points[2].Y) / 2.0, geometry.SpatialReference);
					case ArcGIS.Core.CIM.Anchor.TopRightCorner:
						return poly.Points[2];
					case ArcGIS.Core.CIM.Anchor.CenterPoint:
						// The centroid of the extent rectangle, (2,1) in the example above.
						return ArcGIS.Core.Geometry.GeometryEngine.Instance.Centroid(poly);
					case ArcGIS.Core.CIM.Anchor.RightPoint:
						return ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint((poly.Points[2].X + poly.Points[3].X) / 2.0, (poly.Points[2].Y + poly.Points[3].Y) / 2.0, geometry.SpatialReference);
					case ArcGIS.Core.CIM.Anchor.BottomRightCorner:
						return poly.Points[3];
					case ArcGIS.Core.CIM.Anchor.BottomPoint:
						return ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint((poly.Points[0].X + poly.Points[3].X) / 2.0, (poly.Points[0].Y + poly.Points[3].Y) / 2.0, geometry.SpatialReference);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Applies a completed sketch to the element found by name in the event's view; each guard
		/// below returns without changing the layout.
		/// </summary>
		protected async void OnSketchFinished(View.ViewSketchCompleteEventArgs e)
		{
			if(_attachedElement != null)
			{
				View.ViewSketchCompleteEvent.Unsubscribe(OnSketchFinished);
				_attachedElement = null;
			}

			// Set by CancelAsync and reset here, so exactly one completion after a cancel is
			// ignored.
			if(_cancelled == true)
			{
				_cancelled = false;
				return;
			}

			var element = e?.View?.ElementContainer?.FindElement(e.ElementName, true) as Element;
			if(element == null)
			{
				return;
			}

			var geomStr = e.GeometryString;
			if (geomStr == _originalShape)
			{
				// Don't make a change if there was really no change
				return;
			}

			var geometry = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				return ArcGIS.Core.Internal.Interop.FromXml(geomStr);
			});

			if (geometry == null)
			{
				/// no geometry -> no sketch -> cancel sketch mode
				return;
			}
			// A polyline is rejected only when both extent sides are zero, so a straight
			// horizontal line (height 0) still passes. A polygon is rejected when either side is
			// zero. Other geometry types are not checked.
			switch (geometry.GeometryType)
			{
				case ArcGIS.Core.Geometry.GeometryType.Polyline:
					if ((geometry.Extent.Width == 0.0) && (geometry.Extent.Height == 0.0))
					{
						/// no rect. maybe cancelled out
						return;
					}
					break;
				case ArcGIS.Core.Geometry.GeometryType.Polygon:
					if ((geometry.Extent.Width == 0) || (geometry.Extent.Height == 0.0))
					{
						/// no rect. maybe cancelled out
						return;
					}
					break;
			}

			// A map frame may refuse the new shape in its reference-grid check, and a false result
			// stops the update.
			if (element is MapFrame && ((MapFrame)element).ValidateAndClearReferenceGrids(geometry) == false)
			{
				return;
			}

			// Cloning, projection, the geometry engine calls and queuing the operation all run on
			// the queued worker thread.
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				// clone the CIM definition of the layout element.
				var element2 = Util.Clone(element.CIMElement);
				// Edits go to a clone, so the live element changes only when the operation applies
				// it; a failed clone ends the update.
				if (element2 == null)
				{
					return;
				}

				// transform the sketch into the new elements coordinate system.
				if (element.Container is IGraphicsLayer gl && gl.SpatialReference != null)
				{
					// The sketch is projected into the graphics layer's spatial reference;
					// elements in other containers keep the sketch's reference.
					geometry = ArcGIS.Core.Geometry.GeometryEngine.Instance.Project(geometry, gl.SpatialReference);
				}

				// Angles are stored in degrees and converted to radians. The steps below shift the
				// unrotated shape and the new rotation center by the same offset d, so rotating
				// the stored shape about the new center by the old angle reproduces the sketch
				// exactly where it was drawn.
				if (element2.Rotation != 0)
				{
					// 1) get the element's rotation center
					var rotationCenter = element2.RotationCenter;

					// 2) Use the old rotation to back out the new geometry so it is unrotated from the old state
					geometry = ArcGIS.Core.Geometry.GeometryEngine.Instance.Rotate(geometry, rotationCenter, -element2.Rotation * Math.PI / 180.0);

					// 3) Find the anchor point of the unrotated geometry
					var anchorPoint = FindAnchorPoint(geometry, element2.Anchor);

					// Without an anchor point, the unrotated shape is stored and the rotation
					// center is left as it was.
					if (anchorPoint != null)
					{
						//4) Rotate the rotation center by the old rotation around the point determined in step 3
						var newCenter = ArcGIS.Core.Geometry.GeometryEngine.Instance.Rotate(rotationCenter, anchorPoint, element2.Rotation * Math.PI / 180.0) as ArcGIS.Core.Geometry.MapPoint;

						//5) Compute the difference between step 4 and the elements rotation center
						var d = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(rotationCenter.X - newCenter.X, rotationCenter.Y - newCenter.Y, rotationCenter.SpatialReference);

						//6) Translate the anchor point by the difference computed in step 5 to get the new rotation center
						element2.RotationCenter = ArcGIS.Core.Geometry.GeometryEngine.Instance.Move(anchorPoint, d.X, d.Y) as ArcGIS.Core.Geometry.MapPoint;

						//7) Translate the geometry constructed in step 2 using the difference computed in step 5
						geometry = ArcGIS.Core.Geometry.GeometryEngine.Instance.Move(geometry, d.X, d.Y);
					}
				}
				Element.SetGeometry(element2, geometry);

				// One undoable reshape operation keyed by the element's name; nothing is queued
				// when the view has no operation manager.
				var operation = new Operations.UpdateElementsOperation(e.View.ElementContainer, new string[] { element.Name }, new ArcGIS.Core.CIM.CIMElement[] { element2 },
					Properties.Resources.OperationReshape, true, true);
				e.View.ElementContainerInternal.OperationManager?.DoAsync(operation);

			});
		}

		private bool _cancelled = false;

		/// <summary>
		/// Marks the next completion to be ignored and asks the view to cancel its edit sketch; it
		/// finishes synchronously.
		/// </summary>
		private Task CancelAsync()
		{
			_cancelled = true;
			_attachedView?.CancelEditSketch(true);

			return Task.FromResult(0);
		}

		/// <summary>
		/// Static so the context-menu buttons, which hold no reference to the tool, can read where
		/// the menu opened and which sketch part was hit.
		/// </summary>
		internal static System.Windows.Point ContextPoint { get; private set; }
		internal static GeometryHitPartType ContextPartType { get; private set; }

		/// <summary>
		/// Returns the vertex menu over a sketch vertex and the segment menu over a sketch
		/// boundary, and otherwise uses the module's own selector. With no attached view it returns
		/// null and leaves the stored point unchanged.
		/// </summary>
		internal async Task<Tuple<string, string>> ContextMenuSelector(System.Windows.Point pt)
		{
			if (_attachedView == null)
			{
				return null;
			}

			ContextPoint = pt;
			ContextPartType = _attachedView.HitTestSketch();
			switch (ContextPartType)
			{
				case GeometryHitPartType.Vertex:
					return new Tuple<string, string>(VertexMenuID, "");
				case GeometryHitPartType.Boundary:
					return new Tuple<string, string>(SegmentMenuID, "");
				default:
					return await LayoutsModule.ContextMenuSelector(pt);
			}
		}

		/// <summary>
		/// Decides whether deleting the selected vertices would leave enough points. It returns
		/// false when no Element is selected.
		/// </summary>
		internal static bool CanDeleteVertex
		{
			get
			{
				if (!(LayoutsModule.ActiveElementView?.ElementContainerInternal?.SelectedElement is Element element))
				{
					return false;
				}
				int vertSelCount = LayoutsModule.ActiveElementView.GetEditSketchVertexSelectionCount();
				if (vertSelCount == 0)
				{
					// coincidence?! - this TOTALLY cheats (known): if the user has no vertices selected - then we assume some are
					// in fact selected. This works because we carefully default to Move Vertex in the toolbar - and so if the user
					// hasn't selected a vertex - in Move mode - its quite clear they have attempted to drag already - so its a safe
					// assumption that if the count is zero - its because the Framework doesn't know.
					vertSelCount = 1;
				}
				var polygon = LayoutsModule.ActiveElementView.GetEditSketchGeometry<ArcGIS.Core.Geometry.Polygon>();
				if (polygon != null)
				{
					if (element.ElementType == ServiceContracts.LayoutElementType.Ellipse ||
						element.ElementType == ServiceContracts.LayoutElementType.Rectangle ||
						element.ElementType == ServiceContracts.LayoutElementType.Circle ||
						element.ElementType == ServiceContracts.LayoutElementType.RoundedRectangle)
					{
						// Ellipse, rectangle, circle and rounded-rectangle polygons need more than
						// one point left after deletion.
						return (1 < (polygon.PointCount - vertSelCount));
					}
					// Other polygons need more than three points left: PointCount 5 with one
					// vertex selected leaves 4 and passes, while PointCount 4 leaves 3 and fails.
					return (3 < (polygon.PointCount - vertSelCount));
				}
				var line = LayoutsModule.ActiveElementView.GetEditSketchGeometry<ArcGIS.Core.Geometry.Polyline>();
				// Lines need more than one point left; when neither a polygon nor a line sketch is
				// returned, deletion is allowed.
				return (line == null) || (1 < (line.PointCount - vertSelCount));
			}
		}
	}

	/// <summary>
	/// Toolbar mode buttons: a click switches the view's sketch modification mode and records it in
	/// the static CurrentMode that every derived button reads.
	/// </summary>
	internal abstract class EditVerticesToolbarButtonBase : Button
	{
		internal static Internal.Mapping.SketchModificationType CurrentMode { get; set; }

		private Internal.Mapping.SketchModificationType _mode;
		internal EditVerticesToolbarButtonBase(Internal.Mapping.SketchModificationType mode)
		{
			_mode = mode;
		}
		protected override void OnClick()
		{
			LayoutsModule.ActiveElementView?.ModifyEditSketch((int)_mode);
			CurrentMode = _mode;
		}
		protected override void OnUpdate()
		{
			// Enabled only while the vertex tool is current; the button whose mode equals the
			// shared CurrentMode shows as checked.
			base.Enabled = ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool == EditVerticesTool.ToolID;
			base.IsChecked = _mode == CurrentMode;
		}
	}

	internal class MoveVerticesButton : EditVerticesToolbarButtonBase
	{
		public MoveVerticesButton() : base(Internal.Mapping.SketchModificationType.Move)
		{

		}

		/// <summary>
		/// Switches to Move without a button instance, for tool activation and the Delete fallback;
		/// the buttons pick up the checked state on their next update.
		/// </summary>
		internal static void Select()
		{
			LayoutsModule.ActiveElementView?.ModifyEditSketch((int)Internal.Mapping.SketchModificationType.Move);
			CurrentMode = Internal.Mapping.SketchModificationType.Move;
		}
	}
	internal class AddVerticesButton : EditVerticesToolbarButtonBase
	{
		public AddVerticesButton() : base(Internal.Mapping.SketchModificationType.Add)
		{

		}
	}
	internal class DeleteVerticesButton : EditVerticesToolbarButtonBase
	{
		public DeleteVerticesButton() : base(Internal.Mapping.SketchModificationType.Delete)
		{

		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (base.Enabled == true)
			{
				base.Enabled = EditVerticesTool.CanDeleteVertex;
			}
			// If deletion becomes impossible while Delete mode is checked, the sketch falls back
			// to Move so the user is not left in a disabled mode.
			if (base.Enabled == false && base.IsChecked == true)
			{
				MoveVerticesButton.Select();
			}
		}
	}
	internal class ContinueVerticesButton : EditVerticesToolbarButtonBase
	{
		public ContinueVerticesButton() : base(Internal.Mapping.SketchModificationType.Continue)
		{

		}
		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (base.Enabled == false)
				return;

			// Null when no Element is selected, which keeps the button enabled; only an element
			// reporting IsElliptical disables it.
			bool? ele = LayoutsModule.ActiveElementView?.ElementContainerInternal?.SelectedElement is Element element
				? element.IsElliptical
				: (bool?)null;
			base.Enabled = ele != true;
		}
	}

	internal class FinishSketchButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		internal FinishSketchButton()
		{
		}
		protected override void OnClick()
		{
			OnFinish();
		}

		/// <summary>
		/// Sets the view's force-complete flag first and then switches to the select tool; with no
		/// active view only the tool switch happens.
		/// </summary>
		internal static void OnFinish()
		{
			if (LayoutsModule.ActiveElementView != null)
			{
				LayoutsModule.ActiveElementView.ForceSketchComplete = true;
			}
			// and switch back to the Select Tool!
			ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
		}
	}

	internal class ClearSketchButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		internal ClearSketchButton()
		{
		}

		protected override void OnClick()
		{
			OnClear();
		}
		/// <summary>
		/// Shared by the button and by the tool's Escape and Ctrl+Delete keys; with no active view
		/// only the tool switch happens.
		/// </summary>
		internal static void OnClear()
		{
			LayoutsModule.ActiveElementView?.CancelEditSketch();

			// and switch back to the Select Tool!
			ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
		}
	}

	internal class AddSketchVertexContextButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		internal AddSketchVertexContextButton()
		{
		}
		protected override async void OnClick()
		{
			// Acts only if the context menu was opened over a segment; the vertex is added at the
			// stored context point on the worker thread.
			if (EditVerticesTool.ContextPartType != GeometryHitPartType.Boundary)
			{
				return;
			}
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				return LayoutsModule.ActiveElementView?.AddSketchVertex(EditVerticesTool.ContextPoint.X, EditVerticesTool.ContextPoint.Y);
			});
		}
	}
	internal class DeleteSketchVertexContextButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		internal DeleteSketchVertexContextButton()
		{
		}
		protected override void OnUpdate()
		{
			base.Enabled = EditVerticesTool.CanDeleteVertex;
		}
		protected override async void OnClick()
		{
			// Acts only if the context menu was opened over a vertex; the vertex at the stored
			// context point is removed on the worker thread.
			if (EditVerticesTool.ContextPartType != GeometryHitPartType.Vertex)
			{
				return;
			}
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				return LayoutsModule.ActiveElementView?.DeleteSketchVertex(EditVerticesTool.ContextPoint.X, EditVerticesTool.ContextPoint.Y);
			});
		}
	}

	internal class ReverseSketchOrientationContextButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		internal ReverseSketchOrientationContextButton()
		{
		}

		protected override void OnUpdate()
		{
			// Enabled only for a selected Element that reports IsLine.
			base.Enabled = LayoutsModule.ActiveElementView?.ElementContainerInternal?.SelectedElement is Element element
				? element.IsLine
				: false;
		}
		protected override async void OnClick()
		{
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				return LayoutsModule.ActiveElementView?.ReverseSketchOrientation();
			});
		}
	}
	/// <summary>
	/// The three segment-type buttons differ only in the segment type passed to the base
	/// constructor.
	/// </summary>
	internal class ChangeSketchSegmentTypeToLineContextButton : ChangeSketchSegmentTypeContextButtonBase
	{
		private ChangeSketchSegmentTypeToLineContextButton() : base(ArcGIS.Core.CIM.mitaDorType.mitaDorLine)
		{
		}
	}
	internal class ChangeSketchSegmentTypeToArcContextButton : ChangeSketchSegmentTypeContextButtonBase
	{
		private ChangeSketchSegmentTypeToArcContextButton() : base(ArcGIS.Core.CIM.mitaDorType.mitaDorCircularArc)
		{
		}
	}
	internal class ChangeSketchSegmentTypeToBezierContextButton : ChangeSketchSegmentTypeContextButtonBase
	{
		private ChangeSketchSegmentTypeToBezierContextButton() : base(ArcGIS.Core.CIM.mitaDorType.mitaDorBezier3Curve)
		{
		}
	}
}
