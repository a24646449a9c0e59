/*
 * Selects scene objects by a single click or, when drag is enabled, by a rubber-band rectangle,
 * and can highlight the object under the cursor as it moves. Begin stores the press point in rect
 * and the mapper and builds a frame quad and a fill quad in one node, shown only in drag mode;
 * Drag reshapes them; End disposes them, widens the pick region to at least PICKING_RECT_SIZE and
 * either intersects a frustum with the scene or calls clickSelection for the nearest hit passing
 * the type filter. setSelectionToolDragEnable switches drag and hover together.
 */
using System;
using System.Collections.Generic;

namespace com.esri.lib3d.ui.tools
{

	using IC3DComponentObject = com.esri.lib3d.buffers.IC3DComponentObject;
	using IC3DBufferIndexProvider = com.esri.lib3d.buffers.IC3DBufferIndexProvider;
	using C3DBufferGeometry = com.esri.lib3d.buffers.C3DBufferGeometry;
	using CESnapper = com.esri.lib3d.snapper.CESnapper;
	using CollectionUtilities = com.esri.collections.CollectionUtilities;
	using SortedFloatMultiMap = com.esri.collections.SortedFloatMultiMap;
	using Vector3Df = com.esri.math.Vector3Df;
	using ShapeOperationsUtils = com.esri.shape.ShapeOperationsUtils;
	using ToolShape = com.esri.shape.ToolShape;
	using ToolCursor = com.esri.tool.ToolCursor;
	using ToolOptions = com.esri.tool.ToolOptions;
	using ISelectable = com.esri.tool.ISelectable;
	using ITargetTool_SelectionMode = com.esri.tool.ITargetTool_SelectionMode;
	using Editor3DState = com.esri.tool.impl.Editor3DState;


	internal sealed class SelectionUITool : AbstractUITool
	{
	  /// <summary>
	  /// When false, Drag returns false and End treats the release as a 1x1 click at the release
	  /// point.
	  /// </summary>
	  private bool enableSelectionToolDrag;
	  private ViewportMapper mapper;

	  /// <summary>
	  /// Handles from est; Begin creates all three only while quadFrame is 0, and End overwrites
	  /// each with the return value of est.dispose.
	  /// </summary>
	  private int quadFrame;
	  private int quadSolid;
	  private int slotNode;

	  private bool hoverSelection;

	  /// <summary>
	  /// Types a picked object must be an instance of; never empty, because the constructor
	  /// substitutes IC3DIntersectableObject.
	  /// </summary>
	  private readonly System.Type[] filter;

	  internal SelectionUITool(Editor3DState est, bool hoverSelection) : this(est, hoverSelection, new Type[] {typeof(IC3DIntersectableObject)})
	  {
	  }

	  internal SelectionUITool(Editor3DState est, bool hoverSelection, params Type[] filter) : base(est)
	  {
		this.hoverSelection = hoverSelection;
		this.filter = (filter.Length == 0) ? new Type[] {typeof(IC3DIntersectableObject)} : filter;
	  }

	  private readonly Rectangle rect = new Rectangle();

	  internal override void Activate(ToolOptions options)
	  {
		setSelectionCursor(options,ITargetTool_SelectionMode.REPLACE);
	  }

	  internal override void Deactivate(ToolOptions options)
	  {
		if (hoverSelection)
		{
			est.setHoverObject(null, -1, -1);
		}

		base.Deactivate(options);
	  }

	  /// <summary>
	  /// With exactly one argument, moves the second vertex of every selected two-vertex object
	  /// along the first-to-second direction to distance args[0] from the first: p0 (0,0,0), p1
	  /// (3,4,0), args {10} gives direction (0.6,0.8,0) and p1 (6,8,0). Returns true even when no
	  /// object has two vertices; any other argument count returns false.
	  /// </summary>
	  internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
	  {
		if (args.Length == 1)
		{
		  ISet<ISelectable> sel = est.SelectedMutableObjects;
		  float[] s = new float[2 * 3];
		  foreach (IC3DMutableObject mo in sel)
		  {
				if (mo.VertexCount == 2)
				{
				  mo.CopyVertices(s,0);
				  Vector3Df p0 = new Vector3Df(s[0], s[1], s[2]);
				  Vector3Df p1 = new Vector3Df(s[3], s[4], s[5]);
				  Vector3Df d = p1.Sub(p0).Normalize();
				  d.scale(args[0]);
				  p1 = p0.Add(d);
				  s[3] = p1.c[0];
				  s[4] = p1.c[1];
				  s[5] = p1.c[2];
				  mo.UpdateVertices(s,0);
				}
		  }
		  return true;
		}
		else
		{
		  return false;
		}
	  }

	  internal override bool Move(int cx, int cy, ToolOptions options)
	  {
		this.setSelectionCursor(options, options.getSelectionMode());
		handleHoverSelection(cx, cy);
		return true;
	  }

	  internal override bool Begin(int cx, int cy, ToolOptions options)
	  {

		mapper = new ViewportMapper(est, cx, cy);
		rect.x = cx;
		rect.y = cy;
		rect.width = 0;
		rect.height = 0;

		if (quadFrame == 0)
		{
			quadFrame = est.createQuad((com.esri.util.EnumSet<IToolCallback_Style>.of(IToolCallback_Style.COL_SELECTION, IToolCallback_Style.DASH, IToolCallback_Style.WIDE, IToolCallback_Style.VIEWPORT)));
			quadSolid = est.createQuad((com.esri.util.EnumSet<IToolCallback_Style>.of(IToolCallback_Style.COL_SELECTION, IToolCallback_Style.SOLID, IToolCallback_Style.ALPHA20, IToolCallback_Style.VIEWPORT)));
			slotNode = est.createNode(new int[] {quadSolid, quadFrame});
		}
		// At Begin all four corners equal the press point; the fill quad then copies the frame's
		// points.
		est.SetPoints(quadFrame, new Vector3Df[]{new Vector3Df(rect.x, rect.y, 0), new Vector3Df(cx, rect.y, 0), new Vector3Df(cx, cy, 0), new Vector3Df(rect.x, cy, 0)});
		est.setPointsTo(quadSolid, quadFrame);

		if (enableSelectionToolDrag)
		{
			est.Add(slotNode, est.VIEWPORT_LINE);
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

		// The frame spans from the mapper's point, created at the press position, to the cursor;
		// rect keeps width and height 0 until End.
		mapper.update(est, cx, cy);
		rect.x = (int) mapper.getX();
		rect.y = (int) mapper.getY();

		this.setSelectionCursor(options, options.getSelectionMode());

		est.SetPoints(quadFrame, new Vector3Df[]{new Vector3Df(rect.x, rect.y, 0), new Vector3Df(cx, rect.y, 0), new Vector3Df(cx, cy, 0), new Vector3Df(rect.x, cy, 0)});
		est.setPointsTo(quadSolid, quadFrame);
		est.RedrawScene();

		return true;
	  }

	  internal override bool End(int cx, int cy, ToolOptions options)
	  {
		if (enableSelectionToolDrag)
		{
		  est.Remove(slotNode, est.VIEWPORT_LINE);
		}
		else
		{
		  //"simple" single click
		  rect.x = cx;
		  rect.y = cy;
		  rect.width = 1;
		  rect.height = 1;
		}

		quadFrame = est.dispose(quadFrame, false);
		quadSolid = est.dispose(quadSolid, false);
		slotNode = est.dispose(slotNode, false);

		// extend small frustum to minimal picking size
		ITargetTool_SelectionMode mode = getOverrideMode(options, options.getSelectionMode());
	

		// Start x before the union: if the release x differs, a rectangle selection follows,
		// otherwise a click; in click mode rect.x was just set to cx, so it is always a click.
		int cxClosedRectCompensation = rect.x;
		// Press (10,20) and release (50,60) give (10,20,40,40); dragging left or up also works
		// because add keeps the smaller corner.
		rect.add(new Rectangle(cx, cy, 0, 0));

		// Too small in either dimension, so a PICKING_RECT_SIZE square offset by
		// PICKING_RECT_SIZE2 from the release point is unioned in.
		if (rect.width < est.PICKING_RECT_SIZE || rect.height < est.PICKING_RECT_SIZE)
		{
			rect.add(new Rectangle(cx - est.PICKING_RECT_SIZE2, cy - est.PICKING_RECT_SIZE2, est.PICKING_RECT_SIZE, est.PICKING_RECT_SIZE));
		}

		float[][] frustum = est.getPickFrustum(rect.x, rect.y, rect.width, rect.height);
		float[] frustumMat = est.getPickMatrix(rect.x, rect.y, rect.width, rect.height);

		if (cx != cxClosedRectCompensation)
		{
			// rectangle selection
			IC3DIntersectableObject_IntersectionMode im = Editor3DState.getIntersectionMode(cx, cxClosedRectCompensation);
			ICollection<ISelectable> sel = est.getC3DObjectSet().getIntersection(frustum, frustumMat, im, CESnapper.PASS_ALL);
			est.SetModelSelection(sel, mode);
			est.RedrawScene();
			return true;
		}
		else
		{
			// simple click selection
			IC3DIntersectableObject_IntersectionModeRay ir = Editor3DState.getRayIntersectionMode(options.isDoubleClick() || isAssignableFrom(typeof(C3DBufferGeometry.Component),filter)); //explicit component selection is never supported by clickSelection..
			IC3DIntersectableObject result = clickSelection(est, cx, cy, ir, frustum, frustumMat,filter);
			if (result != null)
			{
				est.SetModelSelection(CollectionUtilities.Singleton<ISelectable>(result), mode);
			}
			else
			{
				// A miss still calls SetModelSelection, with an empty set and the same mode.
				est.SetModelSelection(CollectionUtilities.emptySet<ISelectable>(), mode);
			}
			est.RedrawScene();
			return true;
		}
	  }

	  /// <summary>
	  /// True when some filter type is cls or a base of it, so an instance of cls passes the
	  /// filter.
	  /// </summary>
	  private static bool isAssignableFrom(Type[] filter, Type cls)
		{
		  foreach (Type c in filter)
		  {
				if (c.IsAssignableFrom(cls))
				{
					return true;
				}
		  }

		  return false;
		}

	  /// <summary>
	  /// Reverse test: true when some filter type is cls or derives from it, i.e. the filter asks
	  /// for cls.
	  /// </summary>
	  private static bool isAssignableFrom(Type cls, Type[] filter)
		{
		  foreach (Type c in filter)
		  {
				if (cls.IsAssignableFrom(c))
				{
					return true;
				}
		  }

		  return false;
		}

	  /// <summary>
	  /// Casts the view ray through (x,y) and returns one hit or null. Only objects under the
	  /// smallest map key at or above 0 are considered; a one-face ToolShape stands in as its face,
	  /// the type must pass filter, the buffer index provider with the lowest beginIdx wins, and a
	  /// non-provider is taken only while nothing is chosen.
	  /// </summary>
	  internal static IC3DIntersectableObject clickSelection(Editor3DState est, int x, int y, IC3DIntersectableObject_IntersectionModeRay mode, float[][] frustum, float[] frustumMat, params Type[] filter)
	  {
		Vector3Df p0 = new Vector3Df();
		Vector3Df p1 = new Vector3Df();

		est.getViewRay(x, y, p0, p1);

		// Super objects of selected components are added to s, which is passed to the intersection
		// map query.
		ISet<ISelectable> s = est.Selection;
		ISet<ISelectable> s2 = new HashSet<ISelectable>();
		foreach (ISelectable o in s)
		{
			//Also include the super objects of selected component objects
			if (o is IC3DComponentObject)
			{
				s2.Add((ISelectable) ((IC3DComponentObject)o).getSuperObject());
			}
		}
		s.AddAll(s2);

		SortedFloatMultiMap<IC3DIntersectableObject> map = est.getC3DObjectSet().getRayIntersectionMap(frustum, frustumMat, mode, p0, p1, CESnapper.PASS_ALL, true, s);
		IC3DIntersectableObject ret = null;
		int off = int.MaxValue;

		float d = map.getEqualOrNextKey(0);
		foreach (IC3DIntersectableObject o in map.getAll(d))
		{
			IC3DIntersectableObject o2 = o;

			//special treatment for shapes
			if (o2 is ToolShape && o2.FaceCount == 1)
			{
				//Don't overdo this. Only Shapes with one Face get this special treatment.
				o2 = ((ToolShape)o2).GetFace(0);
			}

			if (isAssignableFrom(filter,o2.GetType()))
			{
				//API is somewhat inconsistent here. We know that an IC3DComponentObject is also an IC3DBufferIndexProvider. 
				if (o2 is IC3DBufferIndexProvider)
				{
					int oof = ((IC3DBufferIndexProvider) o2).beginIdx();
					if (oof < off)
					{
						off = oof;
						ret = o2;
					}
				}
				else if (ret == null)
				{
					ret = o2;
				}
			}
		}

		return ret;
	  }

	  /// <summary>
	  /// A mode outside the four cases leaves the cursor unchanged.
	  /// </summary>
	  internal void setSelectionCursor(ToolOptions options, ITargetTool_SelectionMode mode)
	  {
		  switch (getOverrideMode(options, mode))
		  {
		  case com.esri.tool.ITargetTool_SelectionMode.REPLACE:
				  est.setCursor(ToolCursor.SELECTION);
				  break;
		  case com.esri.tool.ITargetTool_SelectionMode.ADD:
				  est.setCursor(ToolCursor.SELECTION_ADD);
				  break;
		  case com.esri.tool.ITargetTool_SelectionMode.SUBTRACT:
				  est.setCursor(ToolCursor.SELECTION_SUB);
				  break;
		  case com.esri.tool.ITargetTool_SelectionMode.INVERT:
				  est.setCursor(ToolCursor.SELECTION_INV);
				  break;
		  }
	  }

	  /// <summary>
	  /// If the generic selection mode is not overridden (i.e. selected in the selection tool options), the argument mode is returned.
	  /// </summary>
	  internal static ITargetTool_SelectionMode getOverrideMode(ToolOptions options, ITargetTool_SelectionMode overrideMode)
	  {
		// E.g. options in ADD with argument SUBTRACT give ADD; options in REPLACE with argument
		// INVERT give INVERT.
		ITargetTool_SelectionMode ret = options.getSelectionMode();
		if (ret == ITargetTool_SelectionMode.REPLACE)
		{
			return overrideMode;
		}
		else
		{
			return ret;
		}
	  }

	  internal bool getAndSetHoverSelection(bool enabled)
	  {
		bool ret = hoverSelection;
		hoverSelection = enabled;
		return ret;
	  }

	  internal void handleHoverSelection(int cx, int cy)
	  {
		if (hoverSelection)
		{
		  // Hover always picks a fixed PICKING_RECT_SIZE square around the cursor.
		  Rectangle rect = new Rectangle(cx - est.PICKING_RECT_SIZE2, cy - est.PICKING_RECT_SIZE2, est.PICKING_RECT_SIZE, est.PICKING_RECT_SIZE);
		  float[][] frustum = est.getPickFrustum(rect.x, rect.y, rect.width, rect.height);
		  float[] frustumMat = est.getPickMatrix(rect.x, rect.y, rect.width, rect.height);

		  // first search shapes as whole objects (e.g. edges midpoints must not 'block' a shape)
		  IC3DIntersectableObject hover = clickSelection(est, cx, cy, IC3DIntersectableObject_IntersectionModeRay.OBJECT, frustum, frustumMat, typeof(com.esri.shape.ToolShape));
		  // A generated ToolShape hit is kept whole; any other result, including null, triggers a
		  // second component pick through the tool's filter.
		  if (!(hover is com.esri.shape.ToolShape) || !(ShapeOperationsUtils.IsGenerated((com.esri.shape.ToolShape)hover)))
		  {
				hover = clickSelection(est, cx, cy, IC3DIntersectableObject_IntersectionModeRay.COMPONENTS, frustum, frustumMat, filter);
				// With nothing selected and a filter not asking for components, a hovered
				// component is raised to its container; a component of a generated container is
				// raised in any case.
				if (est.SelectedMutableObjects.Count == 0 && hover is C3DBufferGeometry.Component && !isAssignableFrom(typeof(C3DBufferGeometry.Component), filter))
				{
					hover = ((C3DBufferGeometry.Component)hover).getContainer();
				}
				else if ((hover is C3DBufferGeometry.Component) && ShapeOperationsUtils.IsGenerated(((C3DBufferGeometry.Component)hover).getContainer()))
				{
					hover = ((C3DBufferGeometry.Component)hover).getContainer();
				}
		  }
		  est.setHoverObject(hover, cx, cy);
		  est.RedrawScene();
		}
	  }

	  /// <summary>
	  /// Enabling drag turns hover off and disabling it turns hover on.
	  /// </summary>
	  internal void setSelectionToolDragEnable(bool enableDrag)
	  {
		enableSelectionToolDrag = enableDrag;
		hoverSelection = !enableDrag;
	  }
	}

}
