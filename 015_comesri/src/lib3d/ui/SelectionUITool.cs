/*
 * Turns mouse input in the 3D editor into selection changes on the shared Editor3DState: a press
 * and release select by click or by rectangle, and cursor movement updates the hover object. Begin
 * anchors a screen rectangle and creates a dashed frame quad and a translucent fill quad, Drag
 * reshapes them, and End disposes them, builds a pick frustum and matrix from the rectangle and
 * applies the hits with the current selection mode. Rectangle dragging and hover picking are
 * switched together by SelectionToolDragEnable. ClickSelection does the nearest-hit ray pick
 * shared by clicks and hover, keeping only objects whose type passes a type filter. Execute sets
 * the length of selected two-vertex objects.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.shape;
using com.esri.shape.mouse;
using com.esri.tool;
using com.esri.tool.impl;

namespace com.esri.lib3d.ui
{
	/// <summary>UI tool for click, rectangle and hover selection</summary>
	internal sealed class SelectionUITool : AbstractUITool
	{
		/// <summary>
		/// When false, Drag does nothing, no rubber band is shown, and End always picks a 1x1
		/// rectangle at the release point.
		/// </summary>
		private bool enableSelectionToolDrag;

		/// <summary>
		/// Created in Begin from the press point; Drag reads the rectangle's x and y from it.
		/// </summary>
		private AbstractUITool.ViewportMapper mapper;

		/// <summary>
		/// Frame quad, fill quad and the node grouping them; Begin creates all three when quadFrame
		/// is 0, and End disposes them and stores whatever Dispose returns.
		/// </summary>
		private int quadFrame;

		private int quadSolid;

		private int slotNode;
		internal SelectionUITool(Editor3DState est, bool hoverSelection) : this(est, hoverSelection, typeof(IC3DIntersectableObject))
		{
		}

		private bool hoverSelection;

		private readonly Type[] filter;

		internal SelectionUITool(Editor3DState est, bool hoverSelection, params Type[] filter) : base(est)
		{
		  this.hoverSelection = hoverSelection;
		  // An empty filter falls back to IC3DIntersectableObject, so the filter loops in End and
		  // ClickSelection always have at least one type to test.
		  this.filter = filter.Length == 0 ? new Type[] {typeof(IC3DIntersectableObject)} : filter;
		}

		private readonly Rectangle rect = new Rectangle();

		internal override void Activate(ToolOptions options)
		{
		  SetSelectionCursor(options, SelectionMode.REPLACE);
		}

		internal override void Deactivate(ToolOptions options)
		{
		  if (hoverSelection)
		  {
			est.SetHoverObject(null,-1,-1);
		  }
		  base.Deactivate(options);
		}

		/// <summary>
		/// Only a single argument is handled: each selected mutable object with exactly two
		/// vertices keeps its first vertex and has its second placed along the existing p0-to-p1
		/// direction, normalized and passed through Scale(args[0]). Returns true even when no
		/// object qualified; any other argument count returns false.
		/// </summary>
		internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
		{
		  if (args.Length == 1)
		  {
			System.Collections.Generic.ISet<ISelectable> set = est.SelectedMutableObjects;
			// Six floats hold the two xyz vertices, and the buffer is reused for every object.
			float[] v = new float[6];
			foreach(IC3DMutableObject mo in set)
			{
			  if (mo.VertexCount==2)
			  {
				mo.CopyVertices(v,0);
				Vector3Df p0 = new Vector3Df(v[0],v[1],v[2]);
				Vector3Df p1 = new Vector3Df(v[3],v[4],v[5]);
				Vector3Df s = p1.Sub(p0);
				s = s.Normalize();
				s.Scale(args[0]);
				p1 = p0.Add(s);
				v[3] = p1.c[0];
				v[4] = p1.c[1];
				v[5] = p1.c[2];
				mo.UpdateVertices(v,0);
			  }
			}
			return true;
		  }
		  return false;
		}

		internal override bool Move(int cx, int cy, ToolOptions options)
		{
		  SetSelectionCursor(options, options.SelectionMode);
		  HandleHoverSelection(cx,cy);
		  return true;
		}

		internal override bool Begin(int cx, int cy, ToolOptions options)
		{
		  // Anchors the mapper and a zero-size rectangle at the press point.
		  mapper = new AbstractUITool.ViewportMapper(est, cx, cy);
		  rect.x = cx;
		  rect.y = cy;
		  rect.width = 0;
		  rect.height = 0;
		  if (quadFrame == 0)
		  {
			quadFrame = est.CreateQuad(StyleUtils.Set(Style.COL_SELECTION,Style.DASH,Style.WIDE,Style.VIEWPORT));
			quadSolid = est.CreateQuad(StyleUtils.Set(Style.COL_SELECTION,Style.SOLID,Style.ALPHA20,Style.VIEWPORT));
			slotNode = est.CreateNode(new int[] {quadSolid,quadFrame});
		  }
		  // At press time all four corners equal (cx, cy), so the quad stays degenerate until Drag
		  // moves the cursor.
		  est.SetPoints(quadFrame,new Vector3Df[] {
			new Vector3Df(rect.x,rect.y,0),
			new Vector3Df(cx,rect.y,0),
			new Vector3Df(cx,cy,0),
			new Vector3Df(rect.x,cy,0)});
		  // The fill quad takes its points from the frame quad, so only the frame needs explicit
		  // corners.
		  est.SetPointsTo(quadSolid,quadFrame);
		  if (enableSelectionToolDrag)
		  {
			est.Add(slotNode,est.VIEWPORT_LINE);
		  }
		  est.RedrawScene();
		  return true;
		}

		internal override bool Drag(int cx, int cy, ToolOptions options)
		{
		  if (!enableSelectionToolDrag)
		  {
			return false;
		  }
		  // One corner comes from the mapper after Update and the opposite corner is the current
		  // cursor; the fill again copies the frame.
		  mapper.Update(est,cx,cy);
		  rect.x = (int)mapper.X;
		  rect.y = (int)mapper.Y;
		  SetSelectionCursor(options, options.SelectionMode);
		  est.SetPoints(quadFrame,new Vector3Df[] {
			new Vector3Df(rect.x,rect.y,0),
			new Vector3Df(cx,rect.y,0),
			new Vector3Df(cx,cy,0),
			new Vector3Df(rect.x,cy,0)});
		  est.SetPointsTo(quadSolid,quadFrame);
		  est.RedrawScene();
		  return true;
		}

		internal override bool End(int cx, int cy, ToolOptions options)
		{
		  // With dragging off, the rectangle collapses to a 1x1 box at the release point, which
		  // makes x equal cx below and forces the click path.
		  if (enableSelectionToolDrag)
		  {
			est.Remove(slotNode,est.VIEWPORT_LINE);
		  }
		  else
		  {
			rect.x = cx;
			rect.y = cy;
			rect.width = 1;
			rect.height = 1;
		  }
		  quadFrame = est.Dispose(quadFrame,false);
		  quadSolid = est.Dispose(quadSolid,false);
		  slotNode = est.Dispose(slotNode,false);
		  SelectionMode mode = GetOverrideMode(options, options.SelectionMode);
		  // The left edge is captured before Add can change it, so the cx != x test compares the
		  // release x with the rectangle's x as Begin or Drag left it.
		  int x = rect.x;
		  rect.Add(new Rectangle(cx,cy,0,0));
		  // A rectangle thinner than PICKING_RECT_SIZE in either direction is widened by a
		  // PICKING_RECT_SIZE square offset by PICKING_RECT_SIZE2 from the release point, so
		  // clicks and thin drags still cover a pickable area.
		  if ((rect.width < est.PICKING_RECT_SIZE) || (rect.height < est.PICKING_RECT_SIZE))
		  {
			rect.Add(new Rectangle(cx - est.PICKING_RECT_SIZE2,cy - est.PICKING_RECT_SIZE2,est.PICKING_RECT_SIZE,est.PICKING_RECT_SIZE));
		  }
		  float[][] frustum = est.GetPickFrustum(rect.x, rect.y, rect.width, rect.height);
		  float[] mat = est.GetPickMatrix(rect.x, rect.y, rect.width, rect.height);
		  // A horizontal drag selects everything intersecting the frustum, with the intersection
		  // mode chosen from the release x against the start x; a release at the same x, even
		  // after a vertical drag, falls through to a single nearest-hit pick.
		  if (cx != x)
		  {
			IntersectionMode chk = Editor3DState.GetIntersectionMode(cx,x);
			System.Collections.Generic.ICollection<ISelectable> insct = est.GetC3DObjectSet().GetIntersection(frustum,mat,chk,CESnapper.PASS_ALL);
			est.SetModelSelection(insct,mode);
		  }
		  else
		  {
			// Ray picking depends on the double-click flag or on whether any filter type is
			// C3DBufferGeometry.Component or derives from it.
			IntersectionModeRay rmode = Editor3DState.GetRayIntersectionMode(options.IsDoubleClick || IsAssignableFrom(typeof(C3DBufferGeometry.Component),filter));
			IC3DIntersectableObject insct = ClickSelection(est,cx,cy,rmode,frustum,mat,filter);
			if (insct != null)
			{
			  est.SetModelSelection(CollectionUtilities.Singleton<ISelectable>(insct),mode);
			}
			else
			{
			  // A miss still calls SetModelSelection, with an empty set and the same mode.
			  est.SetModelSelection(new System.Collections.Generic.HashSet<ISelectable>(),mode);
			}
		  }
		  est.RedrawScene();
		  return true;
		}

		/// <summary>
		/// True when cls is the same as, or derives from, any filter type; used to test a picked
		/// object against the filter.
		/// </summary>
		private static bool IsAssignableFrom(Type[] filter, Type cls)
		{
		  foreach (Type assignee in filter)
		  {
			if (assignee.IsAssignableFrom(cls))
			{
			  return true;
			}
		  }
		  return false;
		}

		/// <summary>
		/// Reverse test: true when some filter type is cls or derives from it.
		/// </summary>
		private static bool IsAssignableFrom(Type cls, Type[] filter)
		{
		  foreach (Type assignee in filter)
		  {
			if (cls.IsAssignableFrom(assignee))
			{
			  return true;
			}
		  }
		  return false;
		}

		/// <summary>
		/// Casts a view ray at (x, y) and returns the first object at the smallest hit key of at
		/// least 0 that passes the filter, or null. A ToolShape with exactly one face is replaced
		/// by that face before the filter test, so the face's type is what must match.
		/// </summary>
		internal static IC3DIntersectableObject ClickSelection(Editor3DState est, int x,int y, IntersectionModeRay mode, float[][] frustum, float[] frustumMat, params Type[] filter)
		{
		  Vector3Df origin = new Vector3Df();
		  Vector3Df dir = new Vector3Df();
		  est.GetViewRay(x,y,origin,dir);
		  // The current selection, extended with the SuperObject of every selected component, is
		  // passed to the ray query.
		  System.Collections.Generic.ISet<ISelectable> sset = est.Selection;
		  System.Collections.Generic.ISet<ISelectable> sset2 = new System.Collections.Generic.HashSet<ISelectable>();
		  foreach(ISelectable o in sset)
		  {
			if (o is IC3DComponentObject)
			{
			  sset2.Add((ISelectable)((IC3DComponentObject)o).SuperObject);
			}
		  }
		  sset.AddRange(sset2);
		  SortedFloatMultiMap<IC3DIntersectableObject> map = est.GetC3DObjectSet().GetRayIntersectionMap(frustum,frustumMat,mode,origin,dir,CESnapper.PASS_ALL,true,sset);
		  IC3DIntersectableObject insct = null;
		  float key = map.GetEqualOrNextKey(0);
		  foreach(IC3DIntersectableObject stmp in map.GetAll(key))
		  {
			IC3DIntersectableObject mo = stmp;
			if (mo is ToolShape && mo.FaceCount == 1)
			{
			  mo = ((ToolShape)mo).GetFace(0);
			}
			if (IsAssignableFrom(filter,mo.GetType()))
			{
			  // Only the first filtered object at the nearest key is kept; later ones at the same
			  // key are ignored.
			  if (insct == null)
			  {
				insct = mo;
			  }
			}
		  }
		  return insct;
		}

		internal void SetSelectionCursor(ToolOptions options, SelectionMode mode)
		{
		  mode = GetOverrideMode(options, mode);
		  // Modes other than the four listed leave the cursor unchanged.
		  switch (mode)
		  {
			case com.esri.tool.SelectionMode.REPLACE:
			  est.Cursor = ToolCursor.SELECTION;
			  break;
			case com.esri.tool.SelectionMode.ADD:
			  est.Cursor = ToolCursor.SELECTION_ADD;
			  break;
			case com.esri.tool.SelectionMode.SUBTRACT:
			  est.Cursor = ToolCursor.SELECTION_SUB;
			  break;
			case com.esri.tool.SelectionMode.INVERT:
			  est.Cursor = ToolCursor.SELECTION_INV;
			  break;
		  }
		}

		/// <summary>
		/// A non-REPLACE mode in options wins, and only REPLACE defers to overrideMode; options ADD
		/// with override SUBTRACT gives ADD, while options REPLACE with override SUBTRACT gives
		/// SUBTRACT.
		/// </summary>
		internal static SelectionMode GetOverrideMode(ToolOptions options, SelectionMode overrideMode)
		{
		  SelectionMode mode = options.SelectionMode;
		  if (mode == SelectionMode.REPLACE)
		  {
			return overrideMode;
		  }
		  return mode;
		}

		internal bool GetAndSetHoverSelection(bool enabled)
		{
		  // Returns the previous value so a caller can restore it later.
		  bool prev = hoverSelection;
		  hoverSelection = enabled;
		  return prev;
		}

		internal void HandleHoverSelection(int cx, int cy)
		{
		  if (hoverSelection)
		  {
			// The picking square is offset by PICKING_RECT_SIZE2 from the cursor.
			Rectangle rhover = new Rectangle(cx - est.PICKING_RECT_SIZE2,cy - est.PICKING_RECT_SIZE2,est.PICKING_RECT_SIZE,est.PICKING_RECT_SIZE);
			float[][] frustum = est.GetPickFrustum(rhover.x, rhover.y, rhover.width, rhover.height);
			float[] mat = est.GetPickMatrix(rhover.x, rhover.y, rhover.width, rhover.height);

			// Tool shapes are tried first in object mode; a generated ToolShape hit is kept as it
			// is, and any other result leads to a component-level pick with the tool's own filter.
			IC3DIntersectableObject insct = ClickSelection(est, cx, cy, IntersectionModeRay.OBJECT, frustum, mat, typeof(ToolShape));
			if (!(insct is ToolShape) || !ShapeOperationsUtils.IsGenerated((ToolShape)insct))
			{
			  insct = ClickSelection(est, cx, cy, IntersectionModeRay.COMPONENTS, frustum, mat, filter);
			  // With nothing selected and a filter that admits no Component type, a hit component
			  // is promoted to its container; otherwise a component is promoted only when its
			  // container is generated.
			  if (est.SelectedMutableObjects.Count == 0 && insct is C3DBufferGeometry.Component && !IsAssignableFrom(typeof(C3DBufferGeometry.Component),filter))
			  {
				insct = ((C3DBufferGeometry.Component)insct).Container;
			  }
			  else if (insct is C3DBufferGeometry.Component && ShapeOperationsUtils.IsGenerated(((C3DBufferGeometry.Component)insct).Container))
			  {
				insct = ((C3DBufferGeometry.Component)insct).Container;
			  }
			}
			// Called even when nothing was hit, then with a null object.
			est.SetHoverObject(insct,cx,cy);
			est.RedrawScene();
		  }
		}

		/// <summary>Enable/Disable rectangle dragging; hover selection is switched the opposite way </summary>
		internal bool SelectionToolDragEnable
		{
		  set
		  {
			enableSelectionToolDrag = value;
			hoverSelection = !value;
		  }
		}
	}
}
