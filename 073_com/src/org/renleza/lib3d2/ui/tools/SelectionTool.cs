/*
 * Implements a viewport selection tool. begin records the press point and, if none exist, creates
 * a dashed frame quad and a translucent fill quad grouped under one node. drag reshapes those
 * quads only while drag is enabled. end disposes them, enlarges the rectangle to at least the
 * picking size, and then either selects everything in the pick frustum (when the x coordinate
 * changed) or picks a single object along the view ray. move updates the cursor and, if hover
 * selection is on, resolves a hover object with the same clickSelection ray pick, which the filter
 * classes restrict.
 */
namespace org.renleza.lib3d2.ui.tools
{
	using Editor3DState = com.esri.tool.@internal.Editor3DState;
	using IntersectionModeRay = org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay;
	using SelectionMode = org.renleza.ui.hid.ITargetTool.SelectionMode;
	using ToolShape = com.procedural.ceshape.ToolShape;
	using ShapeOperationsUtils = com.procedural.ceshape.ShapeOperationsUtils;

	/// <summary>
	/// Selection Tool
	/// </summary>
	internal class SelectionTool : AbstractTool
	{
		/// <summary>
		/// While false, drag returns early, the rectangle is never shown, and end treats the
		/// release as a point click; setSelectionToolDragEnable also sets hoverSelection to the
		/// opposite value.
		/// </summary>
		private bool enableSelectionToolDrag = false;

		/// <summary>
		/// Handling viewport changes during drag (zoom and/or resize)
		/// </summary>
		private AbstractTool.ViewportMapper mapper;

		/// <summary>
		/// Holds the press point from begin and is grown in end to include the release point before
		/// picking.
		/// </summary>
		private Rectangle rect = new Rectangle();
		/// <summary>
		/// Handles from est; begin creates the quads and node whenever quadFrame is zero, and end
		/// replaces all three with whatever est.dispose returns.
		/// </summary>
		private int quadFrame;
		private int quadSolid;
		private int slotNode;
		private bool hoverSelection;
		private readonly java.lang.Class[] filter;

		/// <param name="hoverSelection"> Whether to perform a hover selection during movements. </param>
		/// <param name="filter"> Selection filtering. Empty array equals filtering IC3DIntersectableObject </param>
		public SelectionTool(Editor3DState est, bool hoverSelection, params java.lang.Class[] filter) : base(est)
		{
			this.hoverSelection = hoverSelection;
			// An empty filter falls back to IC3DIntersectableObject, so clickSelection can accept
			// any intersectable hit.
			this.filter = filter.Length > 0 ? filter : new java.lang.Class[] { ikvm.@internal.ClassLiteral<IC3DIntersectableObject>.Value };
		}

		public override void activate(org.renleza.ui.hid.IToolOptions options)
		{
			setSelectionCursor(options, org.renleza.ui.hid.ITargetTool.SelectionMode.REPLACE);
		}

		public override void deactivate(org.renleza.ui.hid.IToolOptions options)
		{
			if (hoverSelection)
			{
				// Clears the hover object, passing -1 for both coordinates, before base
				// deactivation.
				est.setHoverObject(null, -1, -1);
			}
			base.deactivate(options);
		}

		public override bool begin(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// The mapper captures the press point so drag can re-map it after the viewport zooms
			// or resizes.
			mapper = new AbstractTool.ViewportMapper(est, cx, cy);
			rect.x = cx;
			rect.y = cy;
			rect.width = 0;
			rect.height = 0;

			// create selection quad and nodes (lazy)
			if (quadFrame == 0)
			{
				quadFrame = est.createQuad(java.util.EnumSet.of(IToolCallback.Style.COL_SELECTION, IToolCallback.Style.DASH, IToolCallback.Style.WIDE, IToolCallback.Style.VIEWPORT));
				quadSolid = est.createQuad(java.util.EnumSet.of(IToolCallback.Style.COL_SELECTION, IToolCallback.Style.SOLID, IToolCallback.Style.ALPHA20, IToolCallback.Style.VIEWPORT));
				
				slotNode = est.createNode(new int[]{quadSolid, quadFrame});
			}

			// At begin cx and cy equal the anchor, so all four corners coincide; drag later
			// stretches the quad through anchor, (cx, anchor y), cursor and (anchor x, cy).
			est.setPoints(quadFrame, new org.renleza.math.Vector3Df(rect.x, rect.y, 0), new org.renleza.math.Vector3Df(cx, rect.y, 0), new org.renleza.math.Vector3Df(cx, cy, 0), new org.renleza.math.Vector3Df(rect.x, cy, 0));
			est.setPointsTo(quadSolid, quadFrame);

			// The node is added to the viewport only in drag mode, so the rectangle is invisible
			// otherwise.
			if (enableSelectionToolDrag)
				est.add(slotNode, est.VIEWPORT_LINE);
			est.redrawScene();
			return true;
		}
		
		public override void end(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// remove selection quad but keep nodes and geometries
			if (enableSelectionToolDrag)
			{
				est.remove(slotNode, est.VIEWPORT_LINE);
			}
			else
			{
				// Without drag, the rectangle collapses to 1x1 at the release point, so cxBeg
				// equals cx and the single-object ray branch is taken.
				rect.x = cx;
				rect.y = cy;
				rect.width = 1;
				rect.height = 1;
			}
			quadFrame = est.dispose(quadFrame, false);
			quadSolid = est.dispose(quadSolid, false);
			slotNode = est.dispose(slotNode, false);

			// overrride selection mode
			org.renleza.ui.hid.ITargetTool.SelectionMode mode = getOverrideMode(options, options.getSelectionMode());

			// perform selection
			int cxBeg = rect.x;
			// Grows the rectangle to the bounding box of anchor and release; press (10,20) and
			// release (50,5) give x=10, y=5, width 40, height 15.
			rect.add(new Rectangle(cx, cy, 0, 0));

			// ensure rectangle cant be smaller than PICK RECT SIZE
			if (rect.width < est.PICKING_RECT_SIZE || rect.height < est.PICKING_RECT_SIZE)
			{
				// If either side is below PICKING_RECT_SIZE, the rectangle is unioned with a
				// PICKING_RECT_SIZE square starting PICKING_RECT_SIZE2 up and left of the release
				// point, so tiny drags still pick something.
				rect.add(new Rectangle(cx - est.PICKING_RECT_SIZE2, cy - est.PICKING_RECT_SIZE2, est.PICKING_RECT_SIZE, est.PICKING_RECT_SIZE));
			}

			float[][] frustum = est.getPickFrustum(rect.x, rect.y, rect.width, rect.height);
			float[] frustumMat = est.getPickMatrix(rect.x, rect.y, rect.width, rect.height);
			// A changed x means a rectangle drag; est picks the intersection mode from both x
			// values, and every intersecting object is passed with the resolved mode.
			if (cx != cxBeg)
			{
				IC3DIntersectableObject.IntersectionMode intersectionMode = est.getIntersectionMode(cx, cxBeg);
				java.util.Collection selection = est.getC3DObjectSet().getIntersection(frustum, frustumMat, intersectionMode, org.renleza.lib3d2.snapper.CESnapper.PASS_ALL);
				est.setModelSelection(selection, mode);
			}
			else
			{
				// Passes true to est when the click is a double click or the filter admits
				// buffer-geometry components.
				IC3DIntersectableObject.IntersectionModeRay viewMode = est.getRayIntersectionMode(options.isDoubleClick() || isAssignableFrom(ikvm.@internal.ClassLiteral<org.renleza.lib3d2.buffers.C3DBufferGeometry.Component>.Value, filter));
				IC3DIntersectableObject selected = clickSelection(est, cx, cy, viewMode, frustum, frustumMat, filter);
				if (selected != null)
				{
					est.setModelSelection(java.util.Collections.singleton(selected), mode);
				}
				else
				{
					// An empty set is still passed when nothing is hit, so the resolved mode is
					// applied to no objects.
					est.setModelSelection(java.util.Collections.emptySet(), mode);
				}
			}
			est.redrawScene();
		}

		public override bool move(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// The cursor is refreshed on every move so modifier changes show without pressing.
			setSelectionCursor(options, options.getSelectionMode());
			handleHoverSelection(cx, cy, options);
			return true;
		}

		public override void drag(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			if (!enableSelectionToolDrag)
			{
				return;
			}
			// check if viewport has been moved or zoomed...
			mapper.update(est, cx, cy);
			rect.x = (int)mapper.getX();
			rect.y = (int)mapper.getY();

			setSelectionCursor(options, options.getSelectionMode());

			est.setPoints(quadFrame, new org.renleza.math.Vector3Df(rect.x, rect.y, 0), new org.renleza.math.Vector3Df(cx, rect.y, 0), new org.renleza.math.Vector3Df(cx, cy, 0), new org.renleza.math.Vector3Df(rect.x, cy, 0));
			est.setPointsTo(quadSolid, quadFrame);
			est.redrawScene();
		}
		/// <summary>
		/// Set the enable drag value.
		/// </summary>
		/// <param name="enableDrag"> </param>
		public virtual void setSelectionToolDragEnable(bool enableDrag)
		{
			this.enableSelectionToolDrag = enableDrag;
			// Drag and hover are mutually exclusive: enabling drag disables hover and vice versa.
			hoverSelection = !enableDrag;
		}

		/// <summary>
		/// Sets hover selection and returns old state.
		/// </summary>
		public virtual bool getAndSetHoverSelection(bool enabled)
		{
			bool oldHoverSelection = hoverSelection;
			hoverSelection = enabled;
			return oldHoverSelection;
		}

		public virtual void handleHoverSelection(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			if (hoverSelection)
			{
				// Hover picking uses a PICKING_RECT_SIZE square around the cursor, matching the
				// minimum click area used in end.
				Rectangle pickRect = new Rectangle(cx - est.PICKING_RECT_SIZE2, cy - est.PICKING_RECT_SIZE2, (int)est.PICKING_RECT_SIZE, (int)est.PICKING_RECT_SIZE);
				float[][] frustum = est.getPickFrustum(pickRect.x, pickRect.y, pickRect.width, pickRect.height);
				float[] frustumMat = est.getPickMatrix(pickRect.x, pickRect.y, pickRect.width, pickRect.height);

				// prefer shape behind clipshape
				object hover = clickSelection(est, cx, cy, IC3DIntersectableObject.IntersectionModeRay.OBJECT, frustum, frustumMat, ikvm.@internal.ClassLiteral<ToolShape>.Value);
				// A first pass looks only for ToolShape; a generated ToolShape hit is kept, and
				// anything else triggers a second component-level pass with the tool's filter.
				if (!(hover is ToolShape) || !ShapeOperationsUtils.isGenerated((ToolShape) hover))
				{
					hover = clickSelection(est, cx, cy, IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, frustum, frustumMat, filter);
					// A component hit is lifted to its container when nothing mutable is selected
					// and the filter does not admit components, or when that container is
					// generated.
					if (est.getSelectedMutableObjects().isEmpty() && hover is org.renleza.lib3d2.buffers.C3DBufferGeometry.Component && !isAssignableFrom(ikvm.@internal.ClassLiteral<org.renleza.lib3d2.buffers.C3DBufferGeometry.Component>.Value, filter))
					{
						hover = ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Component) hover).getContainer();
					}
					else if (hover is org.renleza.lib3d2.buffers.C3DBufferGeometry.Component && ShapeOperationsUtils.isGenerated(((org.renleza.lib3d2.buffers.C3DBufferGeometry.Component) hover).getContainer()))
					{
						hover = ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Component) hover).getContainer();
					}
				}
				// hover may be null here, which passes no hover object to est.
				est.setHoverObject((IC3DIntersectableObject) hover, cx, cy);
				est.redrawScene();
			}
		}

		/// <summary>
		/// called on within begin/drag or move to indicate selection mode </summary>
		protected internal virtual void setSelectionCursor(org.renleza.ui.hid.IToolOptions options, org.renleza.ui.hid.ITargetTool.SelectionMode mode)
		{
			SelectionMode effectiveMode = getOverrideMode(options, mode);
			// Modes other than these four leave the cursor unchanged.
			if (effectiveMode == SelectionMode.REPLACE)
			{
				est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.SELECTION);
			}
			else if (effectiveMode == SelectionMode.ADD)
			{
				est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.SELECTION_ADD);
			}
			else if (effectiveMode == SelectionMode.SUBTRACT)
			{
				est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.SELECTION_SUB);
			}
			else if (effectiveMode == SelectionMode.INVERT)
			{
				est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.SELECTION_INV);
			}
		}

		/// <summary>
		/// allows to override selection mode </summary>
		public virtual org.renleza.ui.hid.ITargetTool.SelectionMode getOverrideMode(org.renleza.ui.hid.IToolOptions options, org.renleza.ui.hid.ITargetTool.SelectionMode overrideMode)
		{
			org.renleza.ui.hid.ITargetTool.SelectionMode toolMode = options.getSelectionMode();
			// The options mode wins unless it is REPLACE; options ADD with argument SUBTRACT gives
			// ADD, while options REPLACE with argument INVERT gives INVERT.
			return toolMode == org.renleza.ui.hid.ITargetTool.SelectionMode.REPLACE ? overrideMode : toolMode;
		}

		/// <summary>
		/// Passes cls first and each filter entry second to GWTHelper.isAssignableFrom; the
		/// overload below uses the opposite argument order.
		/// </summary>
		private static bool isAssignableFrom(java.lang.Class cls, java.lang.Class[] filter)
		{
			foreach (java.lang.Class candidate in filter)
			{
				if (org.renleza.util.GWTHelper.isAssignableFrom(cls, candidate))
				{
					return true;
				}
			}
			return false;
		}

		public static IC3DIntersectableObject clickSelection(Editor3DState est, int x, int y, IC3DIntersectableObject.IntersectionModeRay mode, float[][] frustum, float[] frustumMat, params java.lang.Class[] filter)
		{
			org.renleza.math.Vector3Df viewOrigin = new org.renleza.math.Vector3Df();
			org.renleza.math.Vector3Df viewNorm = new org.renleza.math.Vector3Df();
			// Fills viewOrigin and viewNorm with the ray through pixel (x, y).
			est.getViewRay(x, y, viewOrigin, viewNorm);

			// consider hierarchy - simple component hits add the container
			java.util.Set selection = est.getSelection();
			// Adds the super object of each selected component to the selection set handed to the
			// ray query, so the hierarchy of a component hit is considered.
			java.util.Set super = new java.util.HashSet();
			java.util.Iterator it = selection.iterator();
			while (it.hasNext())
			{
				object o = it.next();
				if (o is IC3DComponentObject)
				{
					super.add(((IC3DComponentObject) o).getSuperObject());
				}
			}
			selection.addAll(super);

			org.renleza.collections.SortedFloatMultiMap intersections = est.getC3DObjectSet().getRayIntersectionMap(frustum, frustumMat, mode, viewOrigin, viewNorm, org.renleza.lib3d2.snapper.CESnapper.PASS_ALL, true, selection);

			object selected = null;
			int minBufferIndex = int.MaxValue;

			// Only hits sharing the first key at or after 0 are examined, so objects at that same
			// key compete and farther hits are ignored.
			float key = intersections.getEqualOrNextKey(0);
			IC3DIntersectableObject[] hits = (IC3DIntersectableObject[]) intersections.getAll(key, new IC3DIntersectableObject[0]);
			foreach (IC3DIntersectableObject hit in hits)
			{
				object o = hit;
				// IShape handling!
				if (o is com.procedural.cemodel.IShape && ((IC3DIntersectableObject) o).getFaceCount() == 1)
				{
					o = ((com.procedural.cemodel.IShape) o).getFace(0);
				}
				// type handling
				if (isAssignableFrom(filter, ikvm.runtime.Util.getClassFromObject(o)))
				{
					// unique object handling
					if (o is org.renleza.lib3d2.buffers.IC3DBufferIndexProvider)
					{
						int bufferIndex = ((org.renleza.lib3d2.buffers.IC3DBufferIndexProvider) o).beginIdx();
						if (bufferIndex < minBufferIndex)
						{
							// min index hit
							minBufferIndex = bufferIndex;
							selected = o;
						}
					}
					else if (selected == null)
					{
						// no unique object - first hit
						selected = o;
					}
				}
			}
			return (IC3DIntersectableObject) selected;
		}

		private static bool isAssignableFrom(java.lang.Class[] filter, java.lang.Class cls)
		{
			foreach (java.lang.Class candidate in filter)
			{
				if (org.renleza.util.GWTHelper.isAssignableFrom(candidate, cls))
				{
					return true;
				}
			}
			return false;
		}

		public override bool execute(org.renleza.ui.hid.IToolOptions options, bool relative, bool angle, float[] args)
		{
			// With exactly one argument, each selected object with two vertices keeps its first
			// vertex and moves its second along the same direction to distance args[0]; p0
			// (0,0,0), p1 (3,4,0) and args 10 give a new end at (6,8,0).
			if (args.Length == 1)
			{
				// extend beams
				java.util.Set objects = est.getSelectedMutableObjects();
				float[] co = new float[6];
				java.util.Iterator it = objects.iterator();
				while (it.hasNext())
				{
					IC3DMutableObject mo = (IC3DMutableObject) it.next();
					if (mo.getVertexCount() == 2)
					{
						mo.copyVertices(co, 0);
						org.renleza.math.Vector3Df p0 = new org.renleza.math.Vector3Df(co[0], co[1], co[2]);
						org.renleza.math.Vector3Df l = new org.renleza.math.Vector3Df(co[3], co[4], co[5]);
						org.renleza.math.Vector3Df dir = l.sub(p0).normalize();
						dir.scale(args[0]);
						l = p0.add(dir);
						co[3] = l.c[0];
						co[4] = l.c[1];
						co[5] = l.c[2];
						mo.updateVertices(co, 0);
					}
				}
				return true;
			}
			else
			{
				// Any other argument count is rejected with false and changes nothing.
				return false;
			}
		}
	}
}
