/*
 * Holds the editing state behind a 3D tool session and connects the tools to a native host reached
 * through ts. It owns the shape set used for picking, the selection and hover highlights, a
 * registry of overlay scene nodes keyed by integer handles, the undo history, the grid and the
 * camera math. Camera queries start with matSetup, which pulls viewport and camera values from ts
 * and rebuilds the column-major projection and model-view arrays that project, unProject, picking
 * and ray casting read afterwards. Shape edits reach the host through setShape. Between
 * shieldUpdates and flushUpdates, refreshes and hover highlights are queued and then replayed
 * once, followed by redrawScene. Selection changes rebuild per-shape Highlights and notify
 * listeners, and tool interaction states are normalized before they are forwarded to ts.
 */
namespace com.esri.tool.@internal
{
	public partial class Editor3DState : java.lang.Object, com.procedural.ceui.tools.IToolCallback, org.renleza.lib3d2.buffers.IC3DConvexifier, org.renleza.lib3d2.ui.tools.IToolCallback, com.procedural.ceshape.IShapeOperationsUtils
	{
		/// <summary>
		/// Up axis (0,1,0), set in the static constructor; calculateTerrainCursor uses it as the
		/// normal of the horizontal ground plane.
		/// </summary>
		public static org.renleza.math.Vector3Df Y_UP;

		/// <summary>
		/// Points per arc polyline. setArc divides the sweep into N_ARC_POINTS - 1 = 16 segments,
		/// so a full circle steps 22.5 degrees and its last point lands back on the first.
		/// </summary>
		internal const int N_ARC_POINTS = 17;

		private com.esri.tool.undoredo.OperationHistory history;

		private global::java.util.List selectionListeners;

		private com.esri.tool.IToolSupport ts;

		private global::org.renleza.lib3d2.IC3DIntersectableObject hoverObj;

		private com.esri.tool.ICEToolbox cetb;

		/// <summary>
		/// Handle of the most recently created handle node; setCursor restyles this one node
		/// whenever the cursor changes.
		/// </summary>
		private int lastHandle;

		private float handleSize;

		private com.esri.tool.ITool activeTool;

		private com.esri.tool.ITool prevTool;

		/// <summary>
		/// Tools are pushed on ACTIVATED and popped on DEACTIVATED; the public toolCursorInfo
		/// overload reports on the tool at its top, passing activeTool to peek.
		/// </summary>
		private com.esri.tool.@internal.ToolStack toolStack;

		public int PICKING_RECT_SIZE;

		/// <summary>
		/// Half the configured picking rectangle size by integer division, so a size of 9 gives 4.
		/// </summary>
		public int PICKING_RECT_SIZE2;

		private org.renleza.lib3d2.C3DObjectSet objectSet;

		private org.renleza.lib3d2.ui3d.UI3DRoot uiRoot;

		private org.renleza.math.Vector3Df gridOrigin;

		private org.renleza.math.Matrix4x4f gridBasis;

		/// <summary>
		/// Lengths of the axis vectors given to setGrid. gridBasis keeps only their directions, and
		/// getGridBasis multiplies the two back together.
		/// </summary>
		private org.renleza.math.Vector3Df gridBasisLength;

		private org.renleza.math.Vector3Df lockedCoordSystemOrigin;

		public com.esri.tool.@internal.ToolMaterial material;

		public int lastCursorX;

		public int lastCursorY;

		/// <summary>
		/// Ground height set by setDefaultHeight. It starts as NaN, which makes calcDefaultHeight
		/// fall back to the grid origin's y or to the host's default elevation.
		/// </summary>
		private float defaultHeight;

		private com.esri.tool.Editor3DConfig config;

		public com.esri.tool.@internal.SceneRoot VIEWPORT_LINE;

		public com.esri.tool.@internal.SceneRoot RENDER_LINE;

		public com.esri.tool.@internal.SceneRoot RENDER;

		/// <summary>
		/// Set whenever the child lists of scene nodes change; redrawScene refreshes the roots only
		/// while the flag is set and then clears it.
		/// </summary>
		private bool sceneRootsDirty;

		/// <summary>
		/// Logged in place of a null message, so the byte conversion in info, warning and severe
		/// has a string to work on.
		/// </summary>
		private const string NULL = "<null>";

		/// <summary>
		/// Last issued node id. nextId pre-increments it, so issued ids start at 1 and toHandle can
		/// use 0 for objects that are not nodes.
		/// </summary>
		private int id;

		private static int[] EMPTY_intA;

		private static com.esri.tool.@internal.SceneNode[] EMPTY_ScenNodeA;

		private com.procedural.ceui.tools.IToolCallback.Cursor currentCursor;

		/// <summary>
		/// Viewport x, y, width and height, as filled by ts.getCamera. Index 3 is used to flip a
		/// cursor y that is measured from the top into window coordinates that grow upward.
		/// </summary>
		public int[] viewport;

		/// <summary>
		/// Column-major 4x4 model-view and projection matrices, rebuilt by every matSetup call.
		/// </summary>
		private double[] mvMat;

		private double[] projMat;

		/// <summary>
		/// Eight corner points reused by every getPickFrustum call, so the array it returns is
		/// overwritten by the next call.
		/// </summary>
		private float[][] frustumA;

		/// <summary>
		/// Camera values from ts.getCamera. Indices 0-2 hold the position, 3-5 the target, 6 the
		/// field of view, 7 near, 8 far and 9-11 the up vector. A field of view of zero or less
		/// selects an orthographic view whose width is the negated value.
		/// </summary>
		private float[] camParams;

		/// <summary>
		/// View rectangle x1, y1, x2, y2 from the camera. When any entry is non-zero, matSetup
		/// builds an off-centre projection from it instead of from the field of view and aspect.
		/// </summary>
		private double[] viewRect;

		/// <summary>
		/// True after matSetup when the projection is perspective and false when it is
		/// orthographic; isCamPerspective refreshes it and returns it.
		/// </summary>
		private bool ic;

		/// <summary>
		/// Scratch result shared by both ray-plane helpers; each one reads it right after rayPlane
		/// fills it.
		/// </summary>
		private org.renleza.math.IntersectionUtilities.RayPlane3DResult tmpResult;

		/// <summary>
		/// Last successful mapping of the cursor onto the ground. taldaFenTerrain returns this same
		/// instance every time, including when the mapping misses.
		/// </summary>
		private org.renleza.math.Vector3Df lastTerrainMap;

		/// <summary>
		/// These codes are stored in deferredHoverFace while updates are shielded. NONE means no
		/// component highlight, and the two negative DEFERRED codes mean the edge in deferredEdge
		/// or the vertex in deferredVertex. A value of zero or more is a face index.
		/// </summary>
		private const int NONE = -1;

		private const int DEFERRED_EDGE = -2;

		private const int DEFERRED_VERTEX = -3;

		/// <summary>
		/// Passed as cx to setHoverObject to record a hovered edge or vertex without highlighting
		/// it.
		/// </summary>
		public const int DEFER_COMPONENT = int.MaxValue;

		/// <summary>
		/// Non-null only between the outermost shieldUpdates and its matching flushUpdates. While
		/// it exists, refresh and updateAll collect shapes here instead of pushing them to the
		/// host.
		/// </summary>
		private global::java.util.Set deferredShapeSet;

		private int deferredHoverFace;

		private com.procedural.ceshape.ToolShape hoverShape;

		private com.procedural.ceshape.ToolShape deferredHoverShape;

		/// <summary>
		/// Maps each integer node handle to its SceneNode; addNode fills it, and toNode reads it
		/// and gives null for unknown handles.
		/// </summary>
		private org.renleza.collections.SortedIntMap h2node;

		/// <summary>
		/// The vertex index pair of the hovered edge and the index of the hovered vertex. These
		/// arrays are passed directly as highlight arrays to setSelected.
		/// </summary>
		private int[] deferredEdge;

		private int[] deferredVertex;

		/// <summary>
		/// Nesting depth of shieldUpdates calls. Only the call that raises it from 0 creates
		/// deferredShapeSet, and only the flush that brings it back to 0 replays the queue.
		/// </summary>
		internal int shieldUpdateLvl;

		/// <summary>
		/// Shared empty index array passed to setSelected to clear face, edge or vertex highlights.
		/// </summary>
		private static int[] HL_NONE;

		/// <summary>
		/// Primary selected object; setSelection keeps it as long as it stays in the new selection.
		/// </summary>
		private object leadObject;

		/// <summary>
		/// Live identity set of selected mutable objects. getSelection hands out a copy of it,
		/// while getSelectedMutableObjects hands out the set itself.
		/// </summary>
		private global::org.renleza.collections.IdentityHashSet selection;

		/// <summary>
		/// Scratch arrays for project and unProject. Because every call on this instance shares
		/// them, two such calls must not run on the instance at the same time.
		/// </summary>
		private double[] mat4Tmp1;

		private double[] mat4Tmp2;

		/// <summary>
		/// Last interaction state forwarded for a tool, leaving out ACTIVATED and DEACTIVATED. It
		/// starts at END and drives the synthetic BEGIN and END messages in toolCursorInfo.
		/// </summary>
		private global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState lastState;

		private global::org.renleza.math.Vector3Df lastPosition;

		private global::org.renleza.math.Vector3Df lastDisplacement;

		private float lastRelAngle;

		protected internal global::org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode coordSystemMode;

		/// <summary>
		/// Event grabbers that keyUp and wheel forward events to, in registration order;
		/// addEventGrabber does not reject duplicates.
		/// </summary>
		private global::java.util.List grabbers;

		private global::org.renleza.lib3d2.snapper.CESnapper snapper;

		private global::org.renleza.lib3d2.C3DIntersectionInfo terrainCursor;

		/// <summary>
		/// Buffer objects taken out of objectSet by moveBufferObjectToDynamic. They wait here until
		/// moveAllDynamicBufferObjectsToStatic puts them back or clearAllDynamicBufferObjects drops
		/// them.
		/// </summary>
		private global::java.util.Set bufferObjToMove;

		/// <summary>
		/// Logs at level 2 through ts; warning uses level 1 and severe level 0. Each of them
		/// replaces a null message with "&lt;null&gt;" before converting it to bytes.
		/// </summary>
		public virtual void info(string msg)
		{
			if ((object) msg == null) msg = NULL;
			ts.log(2, java.lang.String.instancehelper_getBytes(msg));
		}

		public virtual void warning(string msg)
		{
			if ((object) msg == null) msg = NULL;
			ts.log(1, java.lang.String.instancehelper_getBytes(msg));
		}

		/// <summary>
		/// Each newShape overload first asks the host for a fresh native shape handle and then
		/// wraps it, with the given geometry, in a ToolShape. The new shape is not put into
		/// objectSet here; modifyScene does that.
		/// </summary>
		public virtual com.procedural.cemodel.IShape newShape(string name, float[][] vertexAttr, int[][] indices, int[][] faces, org.renleza.lib3d2.buffers.IC3DMaterial[] materials)
		{
			long nativeHandle = ts.createShape();
			return new com.procedural.ceshape.ToolShape(this, nativeHandle, name, vertexAttr, indices, faces, materials);
		}

		public virtual com.procedural.cemodel.IShape newShape(string name, float[] vertices, int[] indices, int[] counts, int[] holes)
		{
			long nativeHandle = ts.createShape();
			return new com.procedural.ceshape.ToolShape(this, nativeHandle, name, vertices, indices, counts, holes);
		}

		/// <summary>
		/// Returns a new factory on each call; the factory makes one simple material per texture
		/// name.
		/// </summary>
		public virtual com.esri.prt.clients.ce.IMaterialFactory materialResolver()
		{
			return new com.esri.tool.@internal.Editor3DState.SimpleMaterialFactory(this);
		}

		public virtual com.procedural.cemodel.IShape newShape(string name, org.renleza.lib3d2.buffers.C3DGeometryData generatedData)
		{
			long nativeHandle = ts.createShape();
			return new com.procedural.ceshape.ToolShape(this, nativeHandle, name, generatedData);
		}

		/// <summary>
		/// Runs a "Cleanup" job on the shape's mesh and writes the result back into the same shape.
		/// A tolerance or angle of zero or less leaves that option out of the job. The angle is
		/// divided by ten for both the edge and the face setting, so 30 degrees sends 3.0.
		/// Exceptions are logged through error and not rethrown.
		/// </summary>
		public virtual void cleanup(com.procedural.cemodel.IShape input, float vertexTolerance, float minMergeAngleDegrees)
		{
			try
			{
				com.esri.prt.clients.ce.MeshWrapper meshWrapper = com.esri.prt.clients.ce.MeshWrapper.convert(createMeshWrapper(input));
				com.esri.tool.@internal.PRTJob job = new com.esri.tool.@internal.PRTJob(cetb, meshWrapper, getEditorRPKURL(), "Cleanup");
				if (vertexTolerance > 0.0f) {
					job.put("/ce/rule/cleanupVertices", java.lang.Float.valueOf(vertexTolerance));
				}
				if (minMergeAngleDegrees > 0.0f) {
					job.put("/ce/rule/cleanupEdges", java.lang.Float.valueOf(minMergeAngleDegrees/10.0f));
					job.put("/ce/rule/cleanupFaces", java.lang.Float.valueOf(minMergeAngleDegrees/10.0f));
				}
				com.esri.tool.PRTResult[] prtResults = PRTGenerator.runPRT(job);
				// A null or empty result array leaves the input geometry as it was. Several
				// results are merged into one mesh, and a single result is used directly.
				if ((object) prtResults != null && prtResults.Length > 0) {
					input.set(com.esri.prt.clients.ce.MeshWrapper.getGeometryData((prtResults.Length != 1 ? (com.esri.prt.clients.ce.IMeshWrapper) com.esri.prt.clients.ce.MeshWrapper.merge(this, input.getName(), com.procedural.cga.CGAUtilities.getGeometry(prtResults), true) : (com.esri.prt.clients.ce.IMeshWrapper) prtResults[0].mesh), materialResolver()));
				}
			}
			catch (global::System.Exception e)
			{
				error(new Options(this), e);
			}
		}

		public virtual com.esri.prt.clients.ce.IMeshWrapper createMeshWrapper(com.procedural.cemodel.IShape c)
		{
			return cetb.createMeshWrapper(c);
		}

		/// <summary>
		/// Acts only when the cursor object differs from the current one, so repeating the same
		/// cursor costs nothing. Besides setting the host cursor, it restyles the most recently
		/// created handle: extrude cursors give HANDLE_DRAG, HANDLE gives HANDLE_HOVER and any
		/// other cursor gives HANDLE_NORMAL.
		/// </summary>
		public virtual void setCursor(com.procedural.ceui.tools.IToolCallback.Cursor cursor)
		{
			if ((object) cursor != (object) currentCursor) {
				ts.setCursor(cursor.cursor());
				com.esri.tool.@internal.SceneNode hNode = toNode(lastHandle);
				if ((object) hNode != null) {
					setStyle(lastHandle, cursorToStyle(cursor));
				}
				currentCursor = cursor;
			}
		}

		/// <summary>
		/// Refreshes the render and viewport-line roots only when node children changed since the
		/// last redraw. RENDER_LINE is the same object as RENDER, so it needs no refresh of its
		/// own.
		/// </summary>
		public virtual void redrawScene()
		{
			if (sceneRootsDirty) {
				RENDER.refresh();
				VIEWPORT_LINE.refresh();
				sceneRootsDirty = false;
			}
		}

		/// <summary>
		/// Returns the ids of a node's children. An unknown node, or one without children, gets the
		/// shared EMPTY_intA, so callers must not write into the returned array.
		/// </summary>
		public virtual int[] getChildren(int parent)
		{
			com.esri.tool.@internal.SceneNode p = toNode(parent);
			if ((object) p == null) return EMPTY_intA;
			com.esri.tool.@internal.SceneNode[] child = p.getChildren();
			if ((object) child == null) return EMPTY_intA;
			int[] r = new int[child.Length];
			for (int i = 0; i < r.Length; i++)
			{
				r[i] = child[i].getId();
			}
			return r;
		}

		public virtual float getHandleSize()
		{
			return handleSize;
		}

		/// <summary>
		/// Moves and scales a handle node on the host; nodes of any other type are ignored.
		/// </summary>
		public virtual void setHandle(int handle, float x, float y, float z, float s)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null && (object) n.type == (object) com.esri.tool.@internal.SceneNode.Type.HANDLE) ts.setHandle(n.nativeHandle, (float) x, (float) y, (float) z, (float) s);
		}

		/// <summary>
		/// Unknown child handles become null entries in the new node's child array. The new node is
		/// registered but not attached to any root.
		/// </summary>
		public virtual int createNode(params int[] children)
		{
			com.esri.tool.@internal.SceneNode[] c = new com.esri.tool.@internal.SceneNode[children.Length];
			for (int i = 0; i < children.Length; i++)
			{
				c[i] = toNode(children[i]);
			}
			return addNode(new com.esri.tool.@internal.SceneNode(this, nextId(), c));
		}

		/// <summary>
		/// Attaches a registered node under the given root through addChild; an unknown handle is
		/// ignored, and so does remove below.
		/// </summary>
		public virtual void add(int handle, com.esri.tool.@internal.SceneRoot root)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null) {
				addChild(root.handle, handle);
			}
		}

		public virtual void remove(int handle, com.esri.tool.@internal.SceneRoot root)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null) {
				removeChild(root.handle, handle);
			}
		}

		/// <summary>
		/// Disposes the children depth-first before the node itself, so one call takes down a whole
		/// subtree. The node keeps its entry in h2node, but its native object is disabled in both
		/// roots and destroyed, and its nativeHandle is set to 0. setStyle, setPoints and getPoint
		/// check for that 0 later. The method returns 0 in every case.
		/// </summary>
		public virtual int dispose(int handle, bool recursive)
		{
			bool r = recursive;
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null) {
				int[] children = getChildren(handle);
				int nChildren = children.Length;
				for (int i = 0; i < nChildren; i++)
				{
					int child = children[i];
					dispose(child, r);
				}
				// Empties the child list and marks the roots dirty, so the next redrawScene no
				// longer shows the subtree.
				n.children = EMPTY_ScenNodeA;
				sceneRootsDirty = true;
				if (n.nativeHandle != 0L) {
					RENDER.disable(n);
					VIEWPORT_LINE.disable(n);
					ts.destroy(n.nativeHandle);
					n.nativeHandle = 0L;
				}
				n.dispose();
			}
			return 0;
		}

		/// <summary>
		/// Appends the child to the parent's child array and marks the roots dirty; an unknown
		/// parent is ignored.
		/// </summary>
		public virtual void addChild(int parent, int child)
		{
			com.esri.tool.@internal.SceneNode p = toNode(parent);
			if ((object) p == null) return;
			p.children = (com.esri.tool.@internal.SceneNode[]) org.renleza.util.ArrayUtilities.append(((object[]) p.children), ((object) toNode(child)));
			sceneRootsDirty = true;
		}

		/// <summary>
		/// Replaces the selection, keeping only IC3DMutableObject entries in the field. It then
		/// recomputes the highlights of every ToolShape in objectSet and notifies the listeners.
		/// The lead survives if it is still selected. Otherwise it becomes the given lead, or, when
		/// that is null, the first element iterated from the new set, which is null for an empty
		/// set.
		/// </summary>
		public virtual void setSelection(global::java.util.Set newSelection, object leadObject)
		{
			this.selection.clear();
			global::java.util.Iterator it = newSelection.iterator();
			while (it.hasNext())
			{
				object o = it.next();
				if (o is org.renleza.lib3d2.IC3DMutableObject) {
					this.selection.add(((org.renleza.lib3d2.IC3DMutableObject) o));
				}
			}
			if (!newSelection.contains(this.leadObject)) {
				this.leadObject = (leadObject == null && !newSelection.isEmpty()) ? newSelection.iterator().next() : leadObject;
			}
			// Each ToolShape in objectSet first gets an empty Highlights, so shapes that dropped
			// out of the selection are cleared by the loop below. traverseSelection looks selected
			// shapes and component parents up in this map, so they are expected to be members of
			// objectSet.
			java.util.IdentityHashMap Map = new java.util.IdentityHashMap();
			org.renleza.lib3d2.IC3DIntersectableObject[] all = objectSet.getAll();
			int length = all.Length;
			for (int i = 0; i < length; i++)
			{
				org.renleza.lib3d2.IC3DIntersectableObject object2 = all[i];
				if (object2 is com.procedural.ceshape.ToolShape) {
					Map.put(((com.procedural.ceshape.ToolShape) object2), new com.esri.tool.@internal.Editor3DState.Highlights());
				}
			}
			traverseSelection(newSelection, Map);
			global::java.util.Iterator it2 = Map.entrySet().iterator();
			while (it2.hasNext())
			{
				global::java.util.Map.Entry entry = (global::java.util.Map.Entry) it2.next();
				com.esri.tool.@internal.Editor3DState.Highlights h = (com.esri.tool.@internal.Editor3DState.Highlights) entry.getValue();
				// A whole-shape selection highlights every face, using countUp over the face
				// count, and no edges or vertices. Otherwise the collected face, edge and vertex
				// indices are applied.
				if (h.shapeSelected()) {
					((com.procedural.ceshape.ToolShape) entry.getKey()).setSelected(org.renleza.util.ArrayUtilities.countUp((((com.procedural.ceshape.ToolShape) entry.getKey()).getFaceCount())), HL_NONE, HL_NONE);
				}
				else {
					((com.procedural.ceshape.ToolShape) entry.getKey()).setSelected(h.faces.toSimpleArray(), h.edges.toSimpleArray(), h.vertices.toSimpleArray());
				}
			}
			SelectionChangedEvent evt = new SelectionChangedEvent(selection);
			global::java.util.Iterator it3 = selectionListeners.iterator();
			while (it3.hasNext())
			{
				com.esri.tool.ISelectionChangedListener listener = (com.esri.tool.ISelectionChangedListener) it3.next();
				listener.selectionChanged(evt);
			}
		}

		/// <summary>
		/// Takes the object out of objectSet, so picking and shape queries no longer see it, and
		/// remembers it for moveAllDynamicBufferObjectsToStatic.
		/// </summary>
		public virtual void moveBufferObjectToDynamic(org.renleza.lib3d2.buffers.IC3DBufferObject geometry)
		{
			objectSet.removeAll(global::java.util.Collections.singleton(((object) geometry)));
			bufferObjToMove.add(((object) geometry));
		}

		public virtual void undo(org.renleza.lib3d2.IShapeOperationState state)
		{
			history.undo(state);
		}

		public virtual void setUndoMark()
		{
			history.mark();
		}

		/// <summary>
		/// Returns every remembered buffer object to objectSet and then empties the waiting set.
		/// </summary>
		public virtual void moveAllDynamicBufferObjectsToStatic()
		{
			objectSet.addAll(bufferObjToMove);
			clearAllDynamicBufferObjects();
		}

		/// <summary>
		/// Returns the committed state so the call can be chained; the history decides what
		/// committing means.
		/// </summary>
		public virtual org.renleza.lib3d2.IShapeOperationState commit(org.renleza.lib3d2.IShapeOperationState state)
		{
			history.commit(state);
			return state;
		}

		public virtual void convertToComposite()
		{
			history.convertToComposite();
		}

		public virtual void addSelectionChangedListener(com.esri.tool.ISelectionChangedListener listener)
		{
			selectionListeners.add(((object) listener));
		}

		/// <summary>
		/// Projects a world point to viewport coordinates with y measured from the top. project
		/// returns a y that grows upward, so that y is subtracted from the viewport height: with a
		/// height of 600, a projected y of 450 becomes 150. z keeps the window depth from project.
		/// A null result gets a new vector.
		/// </summary>
		public virtual org.renleza.math.Vector3Df taldaFenViewport(org.renleza.math.Vector3Df point, org.renleza.math.Vector3Df result)
		{
			matSetup();
			if ((object) result == null) result = new org.renleza.math.Vector3Df();
			project(point.c[0], point.c[1], point.c[2], mvMat, 0, projMat, 0, viewport, 0, result.c, 0);
			result.c[1] = (float) (viewport[3] - result.c[1]);
			return result;
		}

		public virtual void removeSelectionChangedListener(com.esri.tool.ISelectionChangedListener listener)
		{
			selectionListeners.remove(((object) listener));
		}

		public virtual com.esri.tool.ICEToolbox getCEToolbox()
		{
			return cetb;
		}

		public virtual string getEditorRPKURL()
		{
			return cetb.getEditorRPKURL();
		}

		/// <summary>
		/// Creates a native line with room for all the points, registers it and fills it at once.
		/// </summary>
		public virtual int createPolyline(global::java.util.EnumSet style, org.renleza.math.Vector3Df[] points)
		{
			int handle = addNode(new com.esri.tool.@internal.SceneNode(this, nextId(), ts.createLine(org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), points.Length), com.esri.tool.@internal.SceneNode.Type.POLYLINE, org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), points.Length));
			setPoints(handle, points);
			return handle;
		}

		/// <summary>
		/// Returns a copy, so callers can change it freely and then pass it to setSelection.
		/// </summary>
		public virtual global::java.util.Set getSelection()
		{
			return new org.renleza.collections.IdentityHashSet(((global::java.util.Collection) selection));
		}

		public virtual com.esri.tool.Editor3DConfig getConfig()
		{
			return config;
		}

		/// <summary>
		/// Builds a ray through window position (x, y), with y measured from the top, by
		/// unprojecting it at depth 0 (near plane) and at depth 1 (far plane). The origin is the
		/// near point, and the direction is the normalized near-to-far vector. With a viewport
		/// height of 600, a cursor y of 100 is unprojected at window y 500.
		/// </summary>
		public virtual void getViewRay(float x, float y, org.renleza.math.Vector3Df origin, org.renleza.math.Vector3Df dir)
		{
			matSetup();
			float[] result = new float[6];
			unProject(x, (viewport[3] - y), 0.0f, mvMat, 0, projMat, 0, viewport, 0, result, 0);
			unProject(x, (viewport[3] - y), 1.0f, mvMat, 0, projMat, 0, viewport, 0, result, 3);
			origin.set(result[0], result[1], result[2]);
			dir.set((float) (result[3] - result[0]), (float) (result[4] - result[1]), (float) (result[5] - result[2]));
			dir.normalize();
		}

		/// <summary>
		/// Returns the unit vector from the camera target toward the camera position, which is the
		/// reverse of the viewing direction.
		/// </summary>
		public virtual org.renleza.math.Vector3Df getNegatedViewVector()
		{
			matSetup();
			org.renleza.math.Vector3Df camPos = getCamPosition();
			org.renleza.math.Vector3Df eyeVector = new org.renleza.math.Vector3Df(camParams[3], camParams[4], camParams[5]);
			return camPos.sub(eyeVector).normalize();
		}

		/// <summary>
		/// Intersects the view ray through a viewport point with the plane given by normal n and
		/// offset d. In perspective the ray starts at the camera position; in orthographic mode the
		/// near-plane point is pulled back along the ray by the near distance. Returns null unless
		/// rayPlane reports INTERSECTING or BACK; the private Vector3D overload accepts only
		/// INTERSECTING.
		/// </summary>
		public virtual org.renleza.math.Vector3Df taldaFenRenderCoordinatesPlanar(double viewportX, double viewportY, org.renleza.math.Vector3Df n, float d)
		{
			matSetup();
			org.renleza.math.Vector3D rayOrig = new org.renleza.math.Vector3D();
			org.renleza.math.Vector3D rayDir = new org.renleza.math.Vector3D();
			getViewRay(viewportX, viewportY, rayOrig, rayDir);
			if (!useOrtho()) rayOrig.set(getCamPosition().c); else {
				rayOrig.subtract(rayDir.multed(camParams[7]), rayOrig);
			}
			org.renleza.lib3d2.C3DPickRay ray = new org.renleza.lib3d2.C3DPickRay(rayOrig, rayDir);
			org.renleza.lib3d2.C3DIntersection.rayPlane(ray, n, ((float) d), tmpResult);
			return (((object) tmpResult.type == (object) org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING || (object) tmpResult.type == (object) org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.BACK)) ? new org.renleza.math.Vector3Df(tmpResult.point) : null;
		}

		public virtual void setStyle(int handle, org.renleza.lib3d2.ui.tools.IToolCallback.Style style)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null && n.nativeHandle != 0L) {
				ts.setStyle(n.nativeHandle, style.style());
			}
		}

		/// <summary>
		/// Creates and registers a handle node, records it as lastHandle and gives it the style for
		/// the current cursor, which matches what setCursor would set.
		/// </summary>
		public virtual int createHandle(org.renleza.math.Vector3Df position, float s)
		{
			lastHandle = addNode(new com.esri.tool.@internal.SceneNode(this, nextId(), ts.createHandle(position.c[0], position.c[1], position.c[2], ((float) s)), com.esri.tool.@internal.SceneNode.Type.HANDLE, 0, 1));
			setStyle(lastHandle, cursorToStyle(currentCursor));
			return lastHandle;
		}

		/// <summary>
		/// Creates a two-point line node; its end points are set later through setPoints.
		/// </summary>
		public virtual int createLine(global::java.util.EnumSet style)
		{
			return addNode(new com.esri.tool.@internal.SceneNode(this, nextId(), ts.createLine(org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), 2), com.esri.tool.@internal.SceneNode.Type.LINE, org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), 2));
		}

		/// <summary>
		/// Flattens the points into x,y,z triples, so three points give a nine-float array, and
		/// forwards them to the float overload.
		/// </summary>
		public virtual void setPoints(int handle, params org.renleza.math.Vector3Df[] points)
		{
			float[] vertices = new float[points.Length*3];
			for (int i = 0; i < points.Length; i++)
			{
				global::System.Array.Copy(points[i].c, 0, vertices, i*3, 3);
			}
			setPoints(handle, vertices);
		}

		/// <summary>
		/// Removes the child from the parent's child array; an unknown parent or child handle
		/// leaves the tree unchanged.
		/// </summary>
		public virtual void removeChild(int parent, int child)
		{
			com.esri.tool.@internal.SceneNode p = toNode(parent);
			if ((object) p == null) return;
			com.esri.tool.@internal.SceneNode c = toNode(child);
			if ((object) c == null) return;
			p.children = (com.esri.tool.@internal.SceneNode[]) org.renleza.util.ArrayUtilities.remove(((object[]) toNode(parent).children), ((object) toNode(child)));
			sceneRootsDirty = true;
		}

		public static string toString(org.renleza.math.Vector3Df v)
		{
			return new java.lang.StringBuilder().append("(").append(v.c[0]).append(",").append(v.c[1]).append(",").append(v.c[2]).append(")").toString();
		}

		public virtual org.renleza.lib3d2.ui3d.UI3DRoot getUIRoot()
		{
			return uiRoot;
		}

		/// <summary>
		/// Commits with the trans flag passed on to the history; the one-argument commit calls a
		/// different history overload.
		/// </summary>
		public virtual org.renleza.lib3d2.IShapeOperationState commit(org.renleza.lib3d2.IShapeOperationState state, bool trans)
		{
			bool t = trans;
			history.commit(state, t);
			return state;
		}

		/// <summary>
		/// Registers the viewport-line root and then the render root in h2node before anything
		/// else, and makes RENDER_LINE another name for RENDER. Handle size and picking rectangle
		/// size come from config. The grid starts at the origin with unit x, y and z axes.
		/// </summary>
		public Editor3DState(com.esri.tool.IToolSupport toolSupport, com.esri.tool.ICEToolbox cetb, com.esri.tool.Editor3DConfig config)
		{
			{
				this.selectionListeners = new global::java.util.ArrayList();
				this.toolStack = new com.esri.tool.@internal.ToolStack();
				this.objectSet = new org.renleza.lib3d2.C3DObjectSet();
				// This bit pattern is a float NaN; calcDefaultHeight treats NaN as no explicit
				// height.
				this.defaultHeight = global::System.BitConverter.Int32BitsToSingle(unchecked((int) 0x7FC00000));
				this.h2node = new org.renleza.collections.SortedIntMap();
				this.viewport = new int[4];
				this.mvMat = new double[16];
				this.projMat = new double[16];
				this.frustumA = new float[8][];
				for (int i = 0; i < frustumA.Length; i++)
				{
					frustumA[i] = new float[3];
				}
				this.camParams = new float[12];
				this.viewRect = new double[4];
				this.tmpResult = new org.renleza.math.IntersectionUtilities.RayPlane3DResult();
				this.lastTerrainMap = new org.renleza.math.Vector3Df();
				this.deferredEdge = new int[2];
				this.deferredVertex = new int[1];
				this.selection = new org.renleza.collections.IdentityHashSet();
				this.mat4Tmp1 = new double[16];
				this.mat4Tmp2 = new double[16];
				this.lastState = org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END;
				this.lastPosition = org.renleza.math.Vector3Df.ZERO;
				this.lastDisplacement = org.renleza.math.Vector3Df.ZERO;
				this.coordSystemMode = org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode.WORLD;
				this.grabbers = new global::java.util.ArrayList();
				this.terrainCursor = new org.renleza.lib3d2.C3DIntersectionInfo();
				this.bufferObjToMove = new org.renleza.collections.IdentityHashSet();
				this.VIEWPORT_LINE = (com.esri.tool.@internal.SceneRoot) (toNode(addNode(new com.esri.tool.@internal.SceneRoot(this, toolSupport, -1))));
				this.RENDER = (com.esri.tool.@internal.SceneRoot) (toNode(addNode(new com.esri.tool.@internal.SceneRoot(this, toolSupport, -2))));
				this.RENDER_LINE = this.RENDER;
				this.config = config;
				this.ts = toolSupport;
				this.cetb = cetb;
				this.history = new com.esri.tool.undoredo.OperationHistory(this, toolSupport);
				this.handleSize = config.handleSize;
				this.PICKING_RECT_SIZE = config.pickingRectSize;
				// Integer division halves the picking rectangle, so an odd size loses its
				// remainder.
				this.PICKING_RECT_SIZE2 = (config.pickingRectSize/2);
				this.uiRoot = new org.renleza.lib3d2.ui3d.UI3DRoot(this);
				this.material = new com.esri.tool.@internal.ToolMaterial(this);
				// An identity basis with unit lengths makes grid coordinates equal to world
				// coordinates until setGrid is called again.
				setGrid(new org.renleza.math.Vector3Df(), new org.renleza.math.Vector3Df(1.0f, 0.0f, 0.0f), new org.renleza.math.Vector3Df(0.0f, 1.0f, 0.0f), new org.renleza.math.Vector3Df(0.0f, 0.0f, 1.0f));
			}
		}

		/// <summary>
		/// Linear search of objectSet for the ToolShape with the given native handle; returns null
		/// when no shape matches.
		/// </summary>
		public virtual com.procedural.cemodel.IShape getShape(long nativeShapeHandle)
		{
			org.renleza.lib3d2.IC3DIntersectableObject[] all = objectSet.getAll();
			int length = all.Length;
			for (int i = 0; i < length; i++)
			{
				org.renleza.lib3d2.IC3DIntersectableObject object2 = all[i];
				if (object2 is com.procedural.ceshape.ToolShape && ((com.procedural.ceshape.ToolShape) object2).getNativeHandle() == nativeShapeHandle) {
					return ((com.procedural.cemodel.IShape) object2);
				}
			}
			return null;
		}

		/// <summary>
		/// Adds and removes shapes, casting every element to ToolShape. Added shapes are enabled on
		/// both the host and the Java side and are put into objectSet once. Removed shapes leave
		/// objectSet and are either destroyed and disposed or only disabled, in which case they can
		/// be added back later. Both collections are also taken out of bufferObjToMove, so a later
		/// moveAllDynamicBufferObjectsToStatic cannot undo this change.
		/// </summary>
		public virtual void modifyScene(global::java.util.Collection toAdd, global::java.util.Collection toRemove, bool dispose)
		{
			bool dispose0 = dispose;
			if ((object) toAdd != null) {
				bufferObjToMove.removeAll(toAdd);
				global::java.util.Iterator it = toAdd.iterator();
				while (it.hasNext())
				{
					com.procedural.cemodel.IShape shape = (com.procedural.cemodel.IShape) it.next();
					com.procedural.ceshape.ToolShape toolShape = (com.procedural.ceshape.ToolShape) shape;
					ts.setEnabled(toolShape.getNativeHandle(), true);
					toolShape.setEnabled(true);
					if (!objectSet.contains(toolShape)) {
						objectSet.addAll(global::java.util.Collections.singleton(((object) shape)));
					}
				}
			}
			if ((object) toRemove != null) {
				bufferObjToMove.removeAll(toRemove);
				objectSet.removeAll(toRemove);
				global::java.util.Iterator it2 = toRemove.iterator();
				while (it2.hasNext())
				{
					com.procedural.cemodel.IShape shape2 = (com.procedural.cemodel.IShape) it2.next();
					com.procedural.ceshape.ToolShape toolShape2 = (com.procedural.ceshape.ToolShape) shape2;
					if (dispose0) {
						ts.destroy(toolShape2.getNativeHandle());
						toolShape2.dispose();
					}
					else {
						ts.setEnabled(toolShape2.getNativeHandle(), false);
						toolShape2.setEnabled(false);
					}
				}
			}
		}

		/// <summary>
		/// Logs at severe level a message made of the exception's class name, its message and its
		/// full stack trace, which is printed into an in-memory buffer first.
		/// </summary>
		public virtual void error(org.renleza.ui.hid.IToolOptions options, global::System.Exception t)
		{
			global::java.io.ByteArrayOutputStream os = new global::java.io.ByteArrayOutputStream();
			java.lang.Throwable.instancehelper_printStackTrace(t, new global::java.io.PrintStream(((global::java.io.OutputStream) os)));
			severe(new java.lang.StringBuilder().append("Error in editor 3D:").append(java.lang.Object.instancehelper_getClass((object)t).getName()).append("/").append(java.lang.Throwable.instancehelper_getMessage(t)).append(java.lang.String.newhelper(os.toByteArray())).toString());
		}

		public virtual com.procedural.cemodel.IShape newShape(string name, float[] vertices)
		{
			long nativeHandle = ts.createShape();
			return new com.procedural.ceshape.ToolShape(this, nativeHandle, name, vertices);
		}

		/// <summary>
		/// Counts every object in objectSet, whether or not it is a ToolShape.
		/// </summary>
		public virtual int getShapeCount()
		{
			return objectSet.getAll().Length;
		}

		/// <summary>
		/// Fills shapeHandles with the native handles of the ToolShapes in objectSet, in objectSet
		/// order, and stops once the array is full. When there are fewer ToolShapes than slots, the
		/// remaining entries keep their old values.
		/// </summary>
		public virtual void getShapes(long[] shapeHandles)
		{
			int i = 0;
			org.renleza.lib3d2.IC3DIntersectableObject[] all = objectSet.getAll();
			int length = all.Length;
			for (int j = 0; j < length; j++)
			{
				org.renleza.lib3d2.IC3DIntersectableObject object2 = all[j];
				if (object2 is com.procedural.ceshape.ToolShape) {
					shapeHandles[i++] = ((com.procedural.ceshape.ToolShape) object2).getNativeHandle();
					if (i >= shapeHandles.Length) return;
				}
			}
		}

		/// <summary>
		/// Pushes the matching shape to the host right away. It skips the shielding and the enabled
		/// check that refresh(IShape) applies, and an unknown handle does nothing.
		/// </summary>
		public virtual void refresh(long nativeHandle)
		{
			org.renleza.lib3d2.IC3DIntersectableObject[] all = objectSet.getAll();
			int length = all.Length;
			for (int i = 0; i < length; i++)
			{
				org.renleza.lib3d2.IC3DIntersectableObject object2 = all[i];
				if (object2 is com.procedural.ceshape.ToolShape && ((com.procedural.ceshape.ToolShape) object2).getNativeHandle() == nativeHandle) {
					com.procedural.ceshape.ToolShape shape = (com.procedural.ceshape.ToolShape) object2;
					setShape(shape.getNativeHandle(), shape);
					break;
				}
			}
		}

		/// <summary>
		/// Compares each ToolShape with every given handle, so the cost grows as shapes times
		/// handles. It then destroys the matches through modifyScene and skips unknown handles.
		/// </summary>
		public virtual void disposeShapes(params long[] shapeHandles)
		{
			global::java.util.ArrayList remove = new global::java.util.ArrayList();
			org.renleza.lib3d2.IC3DIntersectableObject[] all = objectSet.getAll();
			int length = all.Length;
			for (int i = 0; i < length; i++)
			{
				org.renleza.lib3d2.IC3DIntersectableObject obj = all[i];
				if (obj is com.procedural.ceshape.ToolShape) {
					long[] array = shapeHandles;
					int j = array.Length;
					for (int k = 0; k < j; k++)
					{
						long handle = array[k];
						if (((com.procedural.ceshape.ToolShape) obj).getNativeHandle() == handle) {
							remove.add(((com.procedural.ceshape.ToolShape) obj));
							break;
						}
					}
				}
			}
			modifyScene(null, remove, true);
		}

		/// <summary>
		/// Clears the selection and its highlights first. A tool with its own undo support then
		/// redoes by itself; any other tool falls back to the shared history through redo.
		/// </summary>
		public virtual void redoCurrentTool()
		{
			setSelection(global::java.util.Collections.emptySet(), null);
			if ((object) activeTool is ICustomUndoRedo) {
				((ICustomUndoRedo) activeTool).redo();
			}
			else {
				redo();
			}
		}

		/// <summary>
		/// Same pattern as redoCurrentTool, for the undo direction.
		/// </summary>
		public virtual void undoCurrentTool()
		{
			setSelection(global::java.util.Collections.emptySet(), null);
			if ((object) activeTool is ICustomUndoRedo) {
				((ICustomUndoRedo) activeTool).undo();
			}
			else {
				undo();
			}
		}

		public virtual int[] getOperationHistoryIds()
		{
			return history.getHistoryIds();
		}

		public virtual int getLastOperation()
		{
			return history.getLastOperation();
		}

		/// <summary>
		/// Reads the axis lengths before the normalize calls and keeps them in gridBasisLength.
		/// getGridBasis multiplies them back onto the basis columns: for x = (2,0,0) the stored
		/// length is 2 and the basis column is (1,0,0). Exceptions are logged through error.
		/// </summary>
		public virtual void setGrid(org.renleza.math.Vector3Df o, org.renleza.math.Vector3Df x, org.renleza.math.Vector3Df y, org.renleza.math.Vector3Df z)
		{
			try
			{
this.gridBasisLength = new org.renleza.math.Vector3Df(x.length(), y.length(), z.length());
gridBasis = org.renleza.math.BasisUtilities.createBasis(x.normalize(), y.normalize(), z.normalize());
				this.gridOrigin = new org.renleza.math.Vector3Df(o);
			}
			catch (global::System.Exception e)
			{
				error(new Options(this), e);
			}
		}

		public virtual org.renleza.math.Vector3Df getGridOrigin()
		{
			return gridOrigin;
		}

		/// <summary>
		/// Rebuilds the axis vectors given to setGrid by multiplying each basis column by its
		/// stored length, so an x of (2,0,0) comes back as (2,0,0).
		/// </summary>
		public virtual void getGridBasis(org.renleza.math.Vector3Df x, org.renleza.math.Vector3Df y, org.renleza.math.Vector3Df z)
		{
			x.set((float) (gridBasis.m00*gridBasisLength.c[0]), (float) (gridBasis.m10*gridBasisLength.c[0]), (float) (gridBasis.m20*gridBasisLength.c[0]));
			y.set((float) (gridBasis.m01*gridBasisLength.c[1]), (float) (gridBasis.m11*gridBasisLength.c[1]), (float) (gridBasis.m21*gridBasisLength.c[1]));
			z.set((float) (gridBasis.m02*gridBasisLength.c[2]), (float) (gridBasis.m12*gridBasisLength.c[2]), (float) (gridBasis.m22*gridBasisLength.c[2]));
		}

		/// <summary>
		/// Returns the unit axis directions, which are the basis columns without the lengths.
		/// </summary>
		public virtual void getGridBasisNormalized(org.renleza.math.Vector3Df x, org.renleza.math.Vector3Df y, org.renleza.math.Vector3Df z)
		{
			x.set(gridBasis.m00, gridBasis.m10, gridBasis.m20);
			y.set(gridBasis.m01, gridBasis.m11, gridBasis.m21);
			z.set(gridBasis.m02, gridBasis.m12, gridBasis.m22);
		}

		/// <summary>
		/// Computes the new selection from the picks and the mode, then applies it with
		/// setSelection; the lead starts as the first element of the old selection. REPLACE takes
		/// the picks. ADD joins the old selection and the picks. SUBTRACT also drops components
		/// whose parent was picked. INVERT toggles the picks, so old {A,B} with picks {B,C} gives
		/// {A,C}. A single pick leads in REPLACE and ADD, and removing or toggling the lead clears
		/// it.
		/// </summary>
		public virtual void setModelSelection(global::java.util.Collection pickedObjects, org.renleza.ui.hid.ITargetTool.SelectionMode mode)
		{
			global::java.util.Set oldSelection = getSelection();
			object leadSelection = !oldSelection.isEmpty() ? oldSelection.iterator().next() : null;
			org.renleza.collections.IdentityHashSet newSelection = new org.renleza.collections.IdentityHashSet();
			if ((object) mode == (object) org.renleza.ui.hid.ITargetTool.SelectionMode.REPLACE) {
				if (pickedObjects.size() == 1) leadSelection = pickedObjects.iterator().next(); else {
					if (!pickedObjects.contains(leadSelection)) leadSelection = null;
				}
				org.renleza.collections.CollectionUtilities.addAll(((global::java.util.Collection) newSelection), pickedObjects);
			}
			else if ((object) mode == (object) org.renleza.ui.hid.ITargetTool.SelectionMode.ADD) {
				if (pickedObjects.size() == 1) leadSelection = pickedObjects.iterator().next();
				global::java.util.Set oldSelection0 = getSelection();
				org.renleza.collections.CollectionUtilities.addAll(((global::java.util.Collection) newSelection), ((global::java.util.Collection) oldSelection0));
				org.renleza.collections.CollectionUtilities.addAll(((global::java.util.Collection) newSelection), pickedObjects);
			}
			else if ((object) mode == (object) org.renleza.ui.hid.ITargetTool.SelectionMode.SUBTRACT) {
				if (pickedObjects.contains(leadSelection)) leadSelection = null;
				global::java.util.Set oldSelection2 = getSelection();
				org.renleza.collections.CollectionUtilities.addAll(((global::java.util.Collection) newSelection), ((global::java.util.Collection) oldSelection2));
				org.renleza.collections.CollectionUtilities.removeAll(newSelection, pickedObjects);
				subtractComponents(((global::java.util.Set) newSelection), pickedObjects);
			}
			else if ((object) mode == (object) org.renleza.ui.hid.ITargetTool.SelectionMode.INVERT) {
				if (pickedObjects.contains(leadSelection)) leadSelection = null;
				global::java.util.Set oldSelection3 = getSelection();
				org.renleza.collections.IdentityHashSet intersection = new org.renleza.collections.IdentityHashSet(((global::java.util.Collection) oldSelection3));
				intersection.retainAll(pickedObjects);
				org.renleza.collections.CollectionUtilities.addAll(((global::java.util.Collection) newSelection), ((global::java.util.Collection) oldSelection3));
				org.renleza.collections.CollectionUtilities.addAll(((global::java.util.Collection) newSelection), pickedObjects);
				org.renleza.collections.CollectionUtilities.removeAll(newSelection, intersection);
			}
			setSelection(((global::java.util.Set) newSelection), leadSelection);
		}

		/// <summary>
		/// Maps a cursor position onto the ground plane at calcDefaultHeight. A hit updates
		/// lastTerrainMap and shows the EDIT cursor. A miss keeps the previous mapping, which is
		/// the origin at first, and either logs a hint or shows the SELECTION cursor, depending on
		/// warnIfMapFails. Callers that keep the returned instance see it change on later calls.
		/// </summary>
		public virtual org.renleza.math.Vector3Df taldaFenTerrain(int cx, int cy, bool warnIfMapFails)
		{
			bool printConversionWarning = warnIfMapFails;
			org.renleza.math.Vector3Df cursor = calculateTerrainCursor(cx, cy, true);
			if ((object) cursor != null) {
				lastTerrainMap.set(cursor);
				setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.EDIT);
			}
			else {
				if (printConversionWarning) {
					ts.log(2, java.lang.String.instancehelper_getBytes("Cannot map mouse cursor to terrain or X-Z plane. Try to adjust camera."));
				}
				else {
					setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.SELECTION);
				}
			}
			return lastTerrainMap;
		}

		/// <summary>
		/// Lets the host snap a copy of point to the nearest grid intersection along the given ray;
		/// the snapped copy is returned.
		/// </summary>
		public virtual org.renleza.math.Vector3Df findNearestGridIntersection(int cx, int cy, org.renleza.math.Vector3Df point, org.renleza.math.Vector3Df start, org.renleza.math.Vector3Df dir)
		{
			org.renleza.math.Vector3Df result = new org.renleza.math.Vector3Df(point);
			ts.findNearestGridIntersection(result.c, cx, cy, start.c[0], start.c[1], start.c[2], dir.c[0], dir.c[1], dir.c[2]);
			return result;
		}

		/// <summary>
		/// Converts a size in pixels to world units at the reference point. In perspective, the
		/// visible width at distance D is 2·D·tan(fov/2). With fov 90, D 10, a viewport 1000 pixels
		/// wide and a scale of 50, the result is 50·20/1000 = 1. In orthographic mode the visible
		/// width is twice getHalfWidth.
		/// </summary>
		public virtual float mapViewportToRenderScale(org.renleza.math.Vector3Df reference, float scale)
		{
			matSetup();
			if (!useOrtho()) {
				double fovRad = java.lang.Math.toRadians((camParams[6]/2.0));
				float distCam2P = 2.0f*((float) reference.distance(new org.renleza.math.Vector3Df(camParams)));
				float pickInvLength = distCam2P*((float) java.lang.Math.tan(fovRad));
				return ((float) (scale*pickInvLength)/((float) viewport[2]));
			}
			else {
				return ((float) (scale*(2.0f*getHalfWidth()))/((float) viewport[2]));
			}
		}

		public virtual object getLeadSelection()
		{
			return leadObject;
		}

		public virtual void purge()
		{
			com.esri.filegdb.MultipatchUtilities.purge();
			history.purge();
		}

		public virtual com.esri.tool.ITool getActiveTool()
		{
			return activeTool;
		}

		public virtual org.renleza.lib3d2.IC3DIntersectableObject getHoverObj()
		{
			return hoverObj;
		}

		/// <summary>
		/// Switches tools only when a different tool is given. activeTool already names the new
		/// tool while the old one deactivates, and the old tool becomes prevTool only when its
		/// deactivate returns true.
		/// </summary>
		public virtual void setActiveTool(com.esri.tool.ITool tool)
		{
			if ((object) tool != (object) activeTool) {
				com.esri.tool.ITool lastTool = activeTool;
				activeTool = tool;
				if ((object) lastTool != null && lastTool.deactivate()) {
					prevTool = lastTool;
				}
				activeTool = tool;
			}
		}

		public virtual void resetTerrainCursor()
		{
			terrainCursor.reset();
		}

		/// <summary>
		/// Clears the hover highlight and drops the objects from the selection. It then reapplies
		/// the remaining selection, so highlights and listeners follow, and records a
		/// DeleteSelectionState in the history.
		/// </summary>
		public virtual void deleteObjects(global::java.util.List objects)
		{
			setHoverObject(null, -1, -1);
			selection.removeAll(((global::java.util.Collection) objects));
			setSelection(getSelection(), null);
			commit(new com.procedural.ceshape.DeleteSelectionState(this, objects));
		}

		/// <summary>
		/// Forwards a key-up event to each grabber in registration order.
		/// </summary>
		public virtual void keyUp(int keyCode)
		{
			com.esri.tool.@internal.KeyEvent evt = new com.esri.tool.@internal.KeyEvent(keyCode, true);
			global::java.util.Iterator it = grabbers.iterator();
			while (it.hasNext())
			{
				org.renleza.ui.hid.IEventGrabber grabber = (org.renleza.ui.hid.IEventGrabber) it.next();
				grabber.handle(evt, evt.type);
			}
		}

		/// <summary>
		/// Wraps the wheel delta in an event and passes it to each grabber in registration order.
		/// </summary>
		public virtual void wheel(int delta)
		{
			com.esri.tool.@internal.Event evt = new com.esri.tool.@internal.Event(37, delta);
			global::java.util.Iterator it = grabbers.iterator();
			while (it.hasNext())
			{
				org.renleza.ui.hid.IEventGrabber grabber = (org.renleza.ui.hid.IEventGrabber) it.next();
				grabber.handle(evt);
			}
		}

		public virtual void addOperationHistoryListener(com.esri.tool.undoredo.IOperationHistoryListener listener)
		{
			history.addOperationHistoryListener(listener);
		}

		/// <summary>
		/// Remembers the cursor and recomputes the ground point and normal under it. The reset
		/// comes first because calculateTerrainIntersection accepts only hits closer than the
		/// distance already stored in terrainCursor.
		/// </summary>
		public virtual void cursorPos(int cx, int cy)
		{
			this.lastCursorX = cx;
			this.lastCursorY = cy;
			terrainCursor.reset();
			calculateTerrainIntersection((float) (cx), (float) (cy), true, true, terrainCursor);
		}

		public virtual void setDefaultHeight(float height)
		{
			this.defaultHeight = ((float) height);
		}

		/// <summary>
		/// Created on first use and reused afterwards.
		/// </summary>
		public virtual org.renleza.lib3d2.snapper.Snapper getSnapper()
		{
			if ((object) snapper == null) {
				snapper = new org.renleza.lib3d2.snapper.CESnapper(this);
			}
			return snapper;
		}

		/// <summary>
		/// Reports the state with zero position and displacement, then logs a line such as "Move
		/// tool activated" for a tool named Move.
		/// </summary>
		public virtual void toolCursorInfo(com.esri.tool.ITool tool, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState state)
		{
			toolCursorInfo(tool, org.renleza.math.Vector3Df.ZERO, org.renleza.math.Vector3Df.ZERO, 0.0f, state);
			info(new java.lang.StringBuilder().append(tool.getName()).append(" tool ").append(java.lang.String.instancehelper_toLowerCase(state.toString())).toString());
		}

		/// <summary>
		/// Registers a node under its own handle and returns that handle, so creation calls can be
		/// written as one expression.
		/// </summary>
		private int addNode(com.esri.tool.@internal.SceneNode node)
		{
			h2node.put(node.handle, node);
			return node.handle;
		}

		internal virtual com.esri.tool.@internal.SceneNode toNode(int handle)
		{
			return (com.esri.tool.@internal.SceneNode) h2node.get(handle);
		}

		public virtual void severe(string msg)
		{
			if ((object) msg == null) msg = NULL;
			ts.log(0, java.lang.String.instancehelper_getBytes(msg));
		}

		private int nextId()
		{
			return ++id;
		}

		/// <summary>
		/// Creates a line node with room for numPoints points. The count sent to the host is
		/// positive for a closed arc and negated for an open one: 17 open points are requested as
		/// -17, while the node itself records 17.
		/// </summary>
		public virtual int createArc(global::java.util.EnumSet style, int numPoints, bool closed)
		{
			bool closed0 = closed;
			return addNode(new com.esri.tool.@internal.SceneNode(this, nextId(), ts.createLine(org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), !closed0 ? -numPoints : numPoints), com.esri.tool.@internal.SceneNode.Type.ARC, org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), numPoints));
		}

		/// <summary>
		/// Only the listed extrude cursors and HANDLE change the handle's look; a null cursor, like
		/// any other cursor, gives the normal style.
		/// </summary>
		private org.renleza.lib3d2.ui.tools.IToolCallback.Style cursorToStyle(com.procedural.ceui.tools.IToolCallback.Cursor cursor)
		{
			if ((object) cursor != null) {
				if ((object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_HORIZ
					|| (object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_UP
					|| (object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_edge_along_face
					|| (object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_edge_avg_normal
					|| (object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_edge_up
					|| (object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_face_normal
					|| (object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.EXTRUDE_face_smart) {
					return org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_DRAG;
				}
				if ((object) cursor == (object) com.procedural.ceui.tools.IToolCallback.Cursor.HANDLE) {
					return org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_HOVER;
				}
			}
			return org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_NORMAL;
		}

		/// <summary>
		/// Copies the coordinates into the node's points cache, which getPoint and setPointsTo read
		/// back, and then sends them to the host. Unknown or disposed nodes are skipped. The cache
		/// was sized when the node was created, so a positions array longer than the cache makes
		/// Array.Copy throw.
		/// </summary>
		public virtual void setPoints(int handle, params float[] positions)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null && n.nativeHandle != 0L) {
				global::System.Array.Copy(positions, 0, n.points, 0, positions.Length);
				ts.setPoints(n.nativeHandle, positions);
			}
		}

		/// <summary>
		/// Fills an arc node with N_ARC_POINTS points around center at the given radius. With
		/// dirEnd, the sweep goes from dirStart to dirEnd about their cross product in 16 equal
		/// steps, so a 90-degree arc steps 5.625 degrees. Without dirEnd, dirStart serves as the
		/// rotation axis, and a full circle starts from a vector orthogonal to it.
		/// </summary>
		public virtual void setArc(int handle, float radius, org.renleza.math.Vector3Df center, org.renleza.math.Vector3Df dirStart, org.renleza.math.Vector3Df dirEnd, bool fullCircle)
		{
			bool fullCircle0 = fullCircle;
			int nSegments = N_ARC_POINTS - 1;
			float twoPi = (float) (2.0*global::System.Math.PI);
			float da;
			if ((object) dirEnd == null) {
				da = ((float) (twoPi/nSegments));
			}
			else {
				da = ((float) (dirStart.angle(dirEnd)/nSegments));
			}
			org.renleza.math.Vector3Df axis = (object) dirEnd != null ? dirStart.cross(dirEnd, null) : dirStart;
			// A full circle overrides the swept angle, even when dirEnd is given.
			if (fullCircle0) {
				da = (twoPi/nSegments);
			}
			org.renleza.math.Matrix4x4f atx = new org.renleza.math.Matrix4x4f();
			atx.setRotate(da, axis.c[0], axis.c[1], axis.c[2]);
			org.renleza.math.Vector3Df dir = (fullCircle0 && (object) dirEnd == null) ? axis.getOrthogonal().toLength((float) radius) : dirStart.toLengthCopy((float) radius);
			float[] pos = new float[(nSegments + 1)*3];
			for (int i = 0; i <= nSegments; i++)
			{
				org.renleza.math.Vector3Df v = new org.renleza.math.Vector3Df(center);
				v.add(dir, v);
				pos[i*3 + 0] = v.c[0];
				pos[i*3 + 1] = v.c[1];
				pos[i*3 + 2] = v.c[2];
				// Rotates the radius vector by one step for the next point; the rotation matrix is
				// built once, so each point costs one multiplication.
				dir = atx.multiply3v(dir, dir);
			}
			setPoints(handle, pos);
		}

		/// <summary>
		/// Fills a column-major perspective matrix for an off-centre rectangle view = (x1, y1, x2,
		/// y2). Entries 8 and 9 shift the frustum sideways: for view (0,-1,2,1) the width is 2 and
		/// entry 8 becomes (0+2)/2 = 1, while a centred view gives 0.
		/// </summary>
		private static void perspectiveArcGIS(double[] view, double dmin, double dmax, double[] dst)
		{
			global::java.util.Arrays.fill(dst, ((double) 0.0f));
			double width = (double) get_Width(view);
			double height = (double) get_Height(view);
			dst[0] = ((double) (2.0*dmin/width));
			dst[5] = ((double) (2.0*dmin/height));
			dst[10] = ((double) (-(dmax + dmin)/(dmax - dmin)));
			dst[14] = ((double) (-2.0*dmax*dmin/(dmax - dmin)));
			dst[11] = -1.0;
			dst[8] = ((double) ((x1(view) + x2(view))/width));
			dst[9] = ((double) ((y1(view) + y2(view))/height));
		}

		/// <summary>
		/// Column-major orthographic matrix for the rectangle view. For view (0,0,4,2), entry 0 is
		/// 2/4 = 0.5 and the x shift in entry 12 is -(0+4)/4 = -1, which maps x 0..4 onto -1..1.
		/// </summary>
		private static void orthoArcGIS(double[] view, double dmin, double dmax, double[] dst)
		{
			global::java.util.Arrays.fill(dst, ((double) 0.0f));
			double width = (double) get_Width(view);
			double height = (double) get_Height(view);
			dst[0] = ((double) (2.0/width));
			dst[12] = ((double) (-(x1(view) + x2(view))/width));
			dst[5] = ((double) (2.0/height));
			dst[13] = ((double) (-(y1(view) + y2(view))/height));
			dst[10] = ((double) (-2.0/(dmax - dmin)));
			dst[14] = ((double) ((dmax + dmin)/(dmin - dmax)));
			dst[15] = 1.0f;
		}

		/// <summary>
		/// Column-major symmetric perspective matrix from a full field of view in degrees. With fov
		/// 90, aspect 2, near 1 and far 3, the cotangent of 45 degrees is 1, so x = 0.5, y = 1, a =
		/// -4/2 = -2 and c = -2·1·3/2 = -3. An infinite far plane uses the limits a = -1 and c =
		/// -2·near.
		/// </summary>
		internal static double[] perspective(double fov, double aspect, double near, double far, double[] result)
		{
			double fovy = java.lang.Math.toRadians(fov/2.0);
			double sine = java.lang.Math.sin(fovy);
			double deltaZ = far - near;
			// A zero depth range, a zero sine or a zero aspect would divide by zero below, so
			// these inputs throw IllegalArgumentException instead.
			if (deltaZ == 0.0 || sine == 0.0 || aspect == 0.0) {
				throw new java.lang.IllegalArgumentException(new java.lang.StringBuilder().append("illegal arguments (fovy=").append(fov).append(" aspect=").append(aspect).append(" near=").append(near).append(" far=").append(far).toString());
			}
			// The float casts round the cotangent and the scales to single precision.
			double cotangent = (float) (java.lang.Math.cos(fovy) / sine);
			double x = (float) (cotangent / aspect);
			double y = (float) cotangent;
			double a = far >= double.PositiveInfinity ? -1.0 : (-(far + near) / deltaZ);
			double b = -1.0;
			double c = far >= double.PositiveInfinity ? -2.0 * near : (-2.0 * near * far / deltaZ);
			result[0] = x;
			result[1] = 0.0f;
			result[2] = 0.0f;
			result[3] = 0.0f;
			result[4] = 0.0f;
			result[5] = y;
			result[6] = 0.0f;
			result[7] = 0.0f;
			result[8] = 0.0f;
			result[9] = 0.0f;
			result[10] = a;
			result[11] = b;
			result[12] = 0.0f;
			result[13] = 0.0f;
			result[14] = c;
			result[15] = 0.0f;
			return result;
		}

		/// <summary>
		/// Column-major orthographic matrix. For left -2, right 2, bottom -1, top 1, near 1 and far
		/// 3, it gives scales 0.5, 1 and -1 and translations 0, 0 and -2. Equal bounds on an axis
		/// divide by zero in double arithmetic and give infinite or NaN entries rather than an
		/// exception.
		/// </summary>
		internal static double[] ortho(double left, double right, double bottom, double top, double near, double far, double[] result)
		{
			double deltaX = right - left;
			double deltaY = top - bottom;
			double deltaZ = far - near;
			double tx = -1.0 * (right + left) / deltaX;
			double ty = -1.0 * (top + bottom) / deltaY;
			double tz = -1.0 * (far + near) / deltaZ;
			double sx = 2.0 / deltaX;
			double sy = 2.0 / deltaY;
			double sz = -2.0 / deltaZ;
			result[0] = sx;
			result[1] = 0f;
			result[2] = 0f;
			result[3] = 0f;
			result[4] = 0f;
			result[5] = sy;
			result[6] = 0f;
			result[7] = 0f;
			result[8] = 0f;
			result[9] = 0f;
			result[10] = sz;
			result[11] = 0f;
			result[12] = tx;
			result[13] = ty;
			result[14] = tz;
			result[15] = 1f;
			return result;
		}

		/// <summary>
		/// Column-major view matrix. f is the unit direction to the target, s = f × up is the side
		/// axis and u = s × f is the corrected up. The rotation rows are s, u and -f, and the
		/// translation is that rotation applied to -position, so the camera position maps to the
		/// origin.
		/// </summary>
		internal static double[] lookAt(org.renleza.math.Vector3Df position, org.renleza.math.Vector3Df target, org.renleza.math.Vector3Df up, double[] result)
		{
			up = up.normalize();
			org.renleza.math.Vector3Df f = target.sub(position).normalize();
			org.renleza.math.Vector3Df s = f.cross(up, null).normalize();
			org.renleza.math.Vector3Df u = s.cross(f, null);
			org.renleza.math.Vector3Df position0 = position.scale(-1.0f, null);
			result[0] = s.c[0];
			result[1] = u.c[0];
			result[2] = -f.c[0];
			result[3] = 0.0f;
			result[4] = s.c[1];
			result[5] = u.c[1];
			result[6] = -f.c[1];
			result[7] = 0.0f;
			result[8] = s.c[2];
			result[9] = u.c[2];
			result[10] = -f.c[2];
			result[11] = 0.0f;
			result[12] = (float) (s.c[0]*position0.c[0] + s.c[1]*position0.c[1] + s.c[2]*position0.c[2]);
			result[13] = (float) (u.c[0]*position0.c[0] + u.c[1]*position0.c[1] + u.c[2]*position0.c[2]);
			result[14] = (float) (-f.c[0]*position0.c[0] - f.c[1]*position0.c[1] - f.c[2]*position0.c[2]);
			result[15] = 1.0f;
			return result;
		}

		/// <summary>
		/// Refreshes viewport, camParams and viewRect from the host and rebuilds projMat and mvMat;
		/// camera queries call it first so they use the latest camera. A non-zero viewRect selects
		/// the rectangle-based projections; otherwise the field of view and viewport aspect are
		/// used. A fov above zero means perspective; otherwise the view is orthographic and ic
		/// becomes false.
		/// </summary>
		private void matSetup()
		{
			this.ts.getCamera(viewport, camParams, viewRect);
			double fov = camParams[6];
			double near = camParams[7];
			double far = camParams[8];
			ic = true;
			if (viewRect[0] != 0.0f || viewRect[1] != 0.0f || viewRect[2] != 0.0f || viewRect[3] != 0.0f) {
				if (fov > 0.0f) {
					perspectiveArcGIS(viewRect, near, far, projMat);
				}
				else {
					orthoArcGIS(viewRect, near, far, projMat);
					ic = false;
				}
			}
			else {
				// Width over height: an 800 by 600 viewport gives about 1.333. In the orthographic
				// branch, fov -10 with aspect 2 gives bounds x -5..5 and y -2.5..2.5.
				double aspect = ((float) viewport[2]/ (float) viewport[3]);
				if (fov > 0.0f) {
					perspective(fov, aspect, near, far, projMat);
				}
				else {
					double XY = (-fov/2.0);
					ortho(-XY, XY, -XY/aspect, XY/aspect, near, far, projMat);
					ic = false;
				}
			}
			org.renleza.math.Vector3Df up = new org.renleza.math.Vector3Df(camParams[9], camParams[10], camParams[11]);
			org.renleza.math.Vector3Df pos = new org.renleza.math.Vector3Df(camParams);
			lookAt(pos, new org.renleza.math.Vector3Df(camParams[3], camParams[4], camParams[5]), up, mvMat);
		}

		/// <summary>
		/// Maps window to world through mapWinToObjCoords with this instance's scratch matrices.
		/// Returns false when the combined matrix is singular or w comes out as 0.
		/// </summary>
		public virtual bool unProject(double winx, double winy, double winz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] obj_pos, int obj_pos_offset)
		{
			return mapWinToObjCoords(((double) winx), ((double) winy), ((double) winz), modelMatrix, modelMatrix_offset, projMatrix, projMatrix_offset, viewport, viewport_offset, obj_pos, obj_pos_offset, mat4Tmp1, mat4Tmp2);
		}

		private bool useOrtho()
		{
			return (camParams[6] <= 0);
		}

		/// <summary>
		/// In orthographic mode this returns half the view width, -fov/2, so fov -10 gives 5. In
		/// perspective the interpolation factor is 0, which selects nearDist, so the result is
		/// tan(|fov|/2) times near; fov 90 with near 2 gives 2.
		/// </summary>
		public virtual float getHalfWidth()
		{
			if (useOrtho()) return (float) (camParams[6]/(-2.0f));
			float nearDist = camParams[7];
			float distToTarget = getCamPosition().distance(camParams[3], camParams[3], camParams[5]);
			float distForRay = org.renleza.math.LinearInterpolation.interpolate(nearDist, distToTarget, !useOrtho() ? (float) 0.0f : (float) 1.0f);
			return (float) (java.lang.Math.tan((org.renleza.math.MathUtilities.deg2rad(java.lang.Math.abs(camParams[6])) * 0.5))*distForRay);
		}

		/// <summary>
		/// Returns a new vector each time, so callers may change it.
		/// </summary>
		public virtual org.renleza.math.Vector3Df getCamPosition()
		{
			return new org.renleza.math.Vector3Df(camParams[0], camParams[1], camParams[2]);
		}

		/// <summary>
		/// Same as the float overload, but it writes Vector3D and rounds the differences to float
		/// before normalizing.
		/// </summary>
		public virtual void getViewRay(double x, double y, org.renleza.math.Vector3D origin, org.renleza.math.Vector3D dir)
		{
			matSetup();
			float[] result = new float[6];
			unProject(x, (viewport[3] - y), 0.0f, mvMat, 0, projMat, 0, viewport, 0, result, 0);
			unProject(x, (viewport[3] - y), 1.0f, mvMat, 0, projMat, 0, viewport, 0, result, 3);
			origin.set((double) result[0], (double) result[1], (double) result[2]);
			dir.set((double) (float) (result[3] - result[0]), (double) (float) (result[4] - result[1]), (double) (float) (result[5] - result[2]));
			dir.normalize();
		}

		/// <summary>
		/// Intersects the cursor ray with the horizontal plane at calcDefaultHeight h, passed as
		/// normal Y_UP with offset -h. It then sets y to exactly h to remove rounding error.
		/// Returns null when rayPlane reports neither INTERSECTING nor BACK.
		/// </summary>
		public virtual org.renleza.math.Vector3Df calculateTerrainCursor(float cx, float cy, bool defaultToBB)
		{
			org.renleza.math.Vector3Df cursor = null;
			float hTerrain = calcDefaultHeight();
			cursor = taldaFenRenderCoordinatesPlanar(cx, cy, Y_UP, -hTerrain);
			if ((object) cursor != null) cursor.c[1] = hTerrain;
			return cursor;
		}

		/// <summary>
		/// Maps world to window through mapObjToWinCoords with this instance's scratch arrays.
		/// Returns false when the clip w is 0.
		/// </summary>
		public virtual bool project(float objx, float objy, float objz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] win_pos, int win_pos_offset)
		{
			return mapObjToWinCoords(((float) objx), ((float) objy), ((float) objz), modelMatrix, modelMatrix_offset, projMatrix, projMatrix_offset, viewport, viewport_offset, win_pos, win_pos_offset, mat4Tmp1, mat4Tmp2);
		}

		/// <summary>
		/// Picks the ground height in this order: an explicit value from setDefaultHeight, then the
		/// grid origin's y, then the host's default elevation.
		/// </summary>
		public virtual float calcDefaultHeight()
		{
			float result;
			if (!global::java.lang.Float.isNaN(defaultHeight)) result = defaultHeight; else {
				if ((object) gridOrigin != null) result = gridOrigin.c[1];
				else {
					result = ts.getDefaultElevation();
				}
			}
			return result;
		}

		/// <summary>
		/// Pushes a shape's geometry to the host. For a shape that is not generated and has PRT
		/// materials, each face of a material with parameters is generated first. The meshes for
		/// one face are merged into one, and the meshes and per-face vertex attributes go to
		/// setFaceToMeshPost. shieldUpdates and flushUpdates wrap the generation, so shape
		/// refreshes it triggers are queued and replayed once.
		/// </summary>
		private void setShape(long nativeHandle, com.procedural.ceshape.ToolShape shape)
		{
			if (!com.procedural.ceshape.ShapeOperationsUtils.isGenerated(shape) && shape.hasPRTMaterials()) {
				com.esri.tool.MultipatchMaterial[] mms = shape.getMultipatchMaterials();
				org.renleza.collections.SortedIntMap faceQuadsMap = new org.renleza.collections.SortedIntMap();
				org.renleza.collections.SortedIntMap faceQuadsAttrS_Map = new org.renleza.collections.SortedIntMap();
				// setFaceToMeshPre returns a bit set that setFaceToMeshPost takes back after the
				// faces have been generated.
				global::java.util.BitSet setFaceToMeshPreRestore = shape.setFaceToMeshPre();
				try {
					shieldUpdates();
					for (int m = 0; m < mms.Length; m++)
					{
						com.esri.tool.PRTParams params0 = mms[m].getPRTParams();
						if ((object) params0 != null) {
							global::java.util.BitSet bSet = shape.getFacesForMaterial(m);
							// Walks the set bits of the material's face mask. For bits {2, 5} it
							// visits 2, then nextSetBit(3) gives 5, then nextSetBit(6) gives -1
							// and the loop ends.
							int faceIndex = bSet.nextSetBit(0);
							while (faceIndex >= 0)
							{
								org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = shape.getFace(faceIndex);
								global::java.util.HashMap vertexAttrP = new global::java.util.HashMap();
								com.esri.prt.clients.ce.MeshWrapper[] meshs = params0.generate(cetb, face, mms[m].getXMaterialId(), vertexAttrP);
								faceQuadsMap.put(faceIndex, com.esri.prt.clients.ce.MeshWrapper.mergeMeshWrappers("tmp", meshs));
								faceQuadsAttrS_Map.put(faceIndex, vertexAttrP);
								faceIndex = bSet.nextSetBit(faceIndex + 1);
							}
						}
					}
				}
				finally {
					// The finally block also runs when generate throws, so shieldUpdateLvl stays
					// balanced and the faces generated so far still reach the shape.
					shape.setFaceToMeshPost(faceQuadsMap, faceQuadsAttrS_Map, setFaceToMeshPreRestore);
					flushUpdates();
				}
			}
			ts.setShape(nativeHandle, shape);
		}

		/// <summary>
		/// Queues the shape while updates are shielded. Otherwise it pushes an enabled ToolShape to
		/// the host at once and skips disabled shapes and other IShape types.
		/// </summary>
		public virtual void refresh(com.procedural.cemodel.IShape shape)
		{
			if ((object) deferredShapeSet != null) {
				deferredShapeSet.add(((object) shape));
			}
			else {
				if (shape is com.procedural.ceshape.ToolShape) {
					com.procedural.ceshape.ToolShape toolShape = (com.procedural.ceshape.ToolShape) shape;
					if (toolShape.isEnabled()) {
						setShape(toolShape.getNativeHandle(), toolShape);
					}
				}
			}
		}

		/// <summary>
		/// Walks nested collections recursively. A whole ToolShape sets its faces list to the
		/// single marker -1, which Highlights.shapeSelected recognizes and which stops later face
		/// additions. Clearing first means faces added before the shape itself are discarded. A
		/// component adds its indices to the Highlights of its parent ToolShape; other objects are
		/// ignored.
		/// </summary>
		private void traverseSelection(object selection, global::java.util.Map hl)
		{
			if (selection is global::java.util.Collection) {
				global::java.util.Iterator it = ((global::java.util.Collection) selection).iterator();
				while (it.hasNext())
				{
					object child = it.next();
					traverseSelection(child, hl);
				}
			}
			else {
				if (selection is com.procedural.ceshape.ToolShape) {
					com.esri.tool.@internal.Editor3DState.Highlights h = (com.esri.tool.@internal.Editor3DState.Highlights) hl.get(selection);
					h.faces.clear();
					h.faces.add(-1);
				}
				else {
					if (selection is org.renleza.lib3d2.IC3DComponentObject) {
						org.renleza.lib3d2.IC3DMutableObject parent = ((org.renleza.lib3d2.IC3DComponentObject) selection).getSuperObject();
						if (parent is com.procedural.ceshape.ToolShape) {
							com.esri.tool.@internal.Editor3DState.Highlights h = (com.esri.tool.@internal.Editor3DState.Highlights) hl.get(parent);
							h.add(((com.procedural.ceshape.ToolShape) parent), (org.renleza.lib3d2.IC3DComponentObject) selection);
						}
					}
				}
			}
		}

		/// <summary>
		/// Undo through the history with trans set to false.
		/// </summary>
		public virtual void undo()
		{
			undo(false);
		}

		/// <summary>
		/// Redoes the next history entry. An active tool is deactivated first and is activated
		/// again afterwards only when deactivate returned true. Exceptions are logged by message at
		/// severe level and not rethrown.
		/// </summary>
		public virtual void redo()
		{
			try
			{
				if ((object) activeTool == null) {
					history.redo();
				}
				else {
					com.esri.tool.ITool currentTool = activeTool;
					bool toolRestored = activeTool.deactivate();
					history.redo();
					if (toolRestored) currentTool.activate();
				}
			}
			catch (global::System.Exception e)
			{
				severe(java.lang.Throwable.instancehelper_getMessage(e));
			}
		}

		/// <summary>
		/// With trans set, or with no active tool, the call goes straight to the history. Otherwise
		/// the tool is deactivated around the undo, as in redo, and exceptions are logged the same
		/// way.
		/// </summary>
		public virtual void undo(bool trans)
		{
			bool trans0 = trans;
			try
			{
				if ((object) activeTool == null || trans0) {
					history.undo(trans0);
				}
				else {
					com.esri.tool.ITool currentTool = activeTool;
					bool toolRestored = activeTool.deactivate();
					history.undo(trans0);
					if (toolRestored) currentTool.activate();
				}
			}
			catch (global::System.Exception e)
			{
				severe(java.lang.Throwable.instancehelper_getMessage(e));
			}
		}

		/// <summary>
		/// Clears every highlight of the shape that owns the hovered face and forgets the hover.
		/// Hovers that are not faces, or whose container is not a ToolShape, stay as they are.
		/// </summary>
		private void deselectHoverFace()
		{
			if (hoverObj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) {
				org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) hoverObj;
				org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer container = f.getContainer();
				if (container is com.procedural.ceshape.ToolShape) {
					((com.procedural.ceshape.ToolShape) container).setSelected(HL_NONE, HL_NONE, HL_NONE);
					hoverShape = null;
					hoverObj = null;
				}
			}
		}

		/// <summary>
		/// Maps a world point to window coordinates: model-view first, then projection. The two
		/// scratch arrays alternate, so multMatrixVec never writes the array it reads. Dividing by
		/// w and mapping -1..1 onto 0..1 happen in one step with the factor 0.5/w: clip x 1 with w
		/// 2 gives 0.75, which is 600 in a viewport at x 0 that is 800 wide.
		/// </summary>
		internal static bool mapObjToWinCoords(float objx, float objy, float objz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] win_pos, int win_pos_offset, double[] vec4Tmp1, double[] vec4Tmp2)
		{
			vec4Tmp1[0] = ((float) objx);
			vec4Tmp1[1] = ((float) objy);
			vec4Tmp1[2] = ((float) objz);
			vec4Tmp1[3] = 1.0f;
			multMatrixVec(modelMatrix, modelMatrix_offset, vec4Tmp1, 0, vec4Tmp2, 0);
			multMatrixVec(projMatrix, projMatrix_offset, vec4Tmp2, 0, vec4Tmp1, 0);
			if (vec4Tmp1[3] == 0.0f) {
				return false;
			}
			vec4Tmp1[3] = (((double) 1.0f) / vec4Tmp1[3]) * 0.5;
			vec4Tmp1[0] = vec4Tmp1[0] * vec4Tmp1[3] + 0.5;
			vec4Tmp1[1] = vec4Tmp1[1] * vec4Tmp1[3] + 0.5;
			vec4Tmp1[2] = vec4Tmp1[2] * vec4Tmp1[3] + 0.5;
			win_pos[0 + win_pos_offset] = (float) (vec4Tmp1[0] * viewport[2 + viewport_offset] + viewport[0 + viewport_offset]);
			win_pos[1 + win_pos_offset] = (float) (vec4Tmp1[1] * viewport[3 + viewport_offset] + viewport[1 + viewport_offset]);
			win_pos[2 + win_pos_offset] = (float) (vec4Tmp1[2]);
			return true;
		}

		/// <summary>
		/// Multiplies a column-major matrix by a 4-vector, where output i combines entries i, i+4,
		/// i+8 and i+12. v_out must not overlap v_in, because the first output is written before
		/// the later rows read the input.
		/// </summary>
		internal static double[] multMatrixVec(double[] m_in, int m_in_off, double[] v_in, int v_in_off, double[] v_out, int v_out_off)
		{
			v_out[0 + v_out_off] = (v_in[0 + v_in_off]*m_in[0 + m_in_off] + v_in[1 + v_in_off]*m_in[4 + m_in_off] + v_in[2 + v_in_off]*m_in[8 + m_in_off] + v_in[3 + v_in_off]*m_in[12 + m_in_off]);
			int i_off = 1 + m_in_off;
			v_out[1 + v_out_off] = (v_in[0 + v_in_off]*m_in[0 + i_off] + v_in[1 + v_in_off]*m_in[4 + i_off] + v_in[2 + v_in_off]*m_in[8 + i_off] + v_in[3 + v_in_off]*m_in[12 + i_off]);
			int i_off0 = 2 + m_in_off;
			v_out[2 + v_out_off] = (v_in[0 + v_in_off]*m_in[0 + i_off0] + v_in[1 + v_in_off]*m_in[4 + i_off0] + v_in[2 + v_in_off]*m_in[8 + i_off0] + v_in[3 + v_in_off]*m_in[12 + i_off0]);
			int i_off1 = 3 + m_in_off;
			v_out[3 + v_out_off] = (v_in[0 + v_in_off]*m_in[0 + i_off1] + v_in[1 + v_in_off]*m_in[4 + i_off1] + v_in[2 + v_in_off]*m_in[8 + i_off1] + v_in[3 + v_in_off]*m_in[12 + i_off1]);
			return v_out;
		}

		/// <summary>
		/// Inverts projection times model-view and maps window x and y onto -1..1; x 600 in a
		/// viewport at 0 that is 800 wide gives 0.5. Depth goes from 0..1 to -1..1. The product
		/// lands in slots 4 to 7 of the scratch array and is divided by w. Returns false for a
		/// singular matrix or a w of 0.
		/// </summary>
		internal static bool mapWinToObjCoords(double winx, double winy, double winz, double[] modelMatrix, int modelMatrix_offset, double[] projMatrix, int projMatrix_offset, int[] viewport, int viewport_offset, float[] obj_pos, int obj_pos_offset, double[] mat4Tmp1, double[] mat4Tmp2)
		{
			multMatrix(projMatrix, projMatrix_offset, modelMatrix, modelMatrix_offset, mat4Tmp1, 0);
			// invertMatrix can write into the array it reads, because it computes from a scaled
			// copy.
			if (null == invertMatrix(mat4Tmp1, mat4Tmp1)) {
				return false;
			}
			mat4Tmp2[0] = winx;
			mat4Tmp2[1] = winy;
			mat4Tmp2[2] = winz;
			mat4Tmp2[3] = 1.0f;
			mat4Tmp2[0] = (((winx - viewport[0 + viewport_offset]))/viewport[2 + viewport_offset]);
			mat4Tmp2[1] = (((winy - viewport[1 + viewport_offset]))/viewport[3 + viewport_offset]);
			mat4Tmp2[0] = mat4Tmp2[0] * 2.0 - 1.0;
			mat4Tmp2[1] = mat4Tmp2[1] * 2.0 - 1.0;
			mat4Tmp2[2] = mat4Tmp2[2] * 2.0 - 1.0;
			multMatrixVec(mat4Tmp1, 0, mat4Tmp2, 0, mat4Tmp2, 4);
			if (mat4Tmp2[7] == 0.0f) {
				return false;
			}
			mat4Tmp2[7] = (((double) 1.0f) / mat4Tmp2[7]);
			obj_pos[0 + obj_pos_offset] = (float) (mat4Tmp2[4]*mat4Tmp2[7]);
			obj_pos[1 + obj_pos_offset] = (float) (mat4Tmp2[5]*mat4Tmp2[7]);
			obj_pos[2 + obj_pos_offset] = (float) (mat4Tmp2[6]*mat4Tmp2[7]);
			return true;
		}

		/// <summary>
		/// Computes d = a × b for column-major 4x4 arrays. All of b is read into locals up front,
		/// and each row of a is read before that row of d is written, so d may be the same array as
		/// a or b.
		/// </summary>
		internal static double[] multMatrix(double[] a, int a_off, double[] b, int b_off, double[] d, int d_off)
		{
			double m_b00 = b[b_off + 0 + 0];
			double m_b10 = b[b_off + 1 + 0];
			double m_b20 = b[b_off + 2 + 0];
			double m_b30 = b[b_off + 3 + 0];
			double m_b01 = b[b_off + 0 + 4];
			double m_b11 = b[b_off + 1 + 4];
			double m_b21 = b[b_off + 2 + 4];
			double m_b31 = b[b_off + 3 + 4];
			double m_b02 = b[b_off + 0 + 8];
			double m_b12 = b[b_off + 1 + 8];
			double m_b22 = b[b_off + 2 + 8];
			double m_b32 = b[b_off + 3 + 8];
			double m_b03 = b[b_off + 0 + 12];
			double m_b13 = b[b_off + 1 + 12];
			double m_b23 = b[b_off + 2 + 12];
			double m_b33 = b[b_off + 3 + 12];
			double m_a00 = a[a_off + 0];
			double m_a01 = a[a_off + 4];
			double m_a02 = a[a_off + 8];
			double m_a03 = a[a_off + 12];
			d[d_off + 0] = (double) (m_a00*m_b00 + m_a01*m_b10 + m_a02*m_b20 + m_a03*m_b30);
			d[d_off + 4] = (double) (m_a00*m_b01 + m_a01*m_b11 + m_a02*m_b21 + m_a03*m_b31);
			d[d_off + 8] = (double) (m_a00*m_b02 + m_a01*m_b12 + m_a02*m_b22 + m_a03*m_b32);
			d[d_off + 12] = (double) (m_a00*m_b03 + m_a01*m_b13 + m_a02*m_b23 + m_a03*m_b33);
			m_a00 = a[a_off + 1 + 0];
			m_a01 = a[a_off + 1 + 4];
			m_a02 = a[a_off + 1 + 8];
			m_a03 = a[a_off + 1 + 12];
			d[d_off + 1 + 0] = (double) (m_a00*m_b00 + m_a01*m_b10 + m_a02*m_b20 + m_a03*m_b30);
			d[d_off + 1 + 4] = (double) (m_a00*m_b01 + m_a01*m_b11 + m_a02*m_b21 + m_a03*m_b31);
			d[d_off + 1 + 8] = (double) (m_a00*m_b02 + m_a01*m_b12 + m_a02*m_b22 + m_a03*m_b32);
			d[d_off + 1 + 12] = (double) (m_a00*m_b03 + m_a01*m_b13 + m_a02*m_b23 + m_a03*m_b33);
			m_a00 = a[a_off + 2 + 0];
			m_a01 = a[a_off + 2 + 4];
			m_a02 = a[a_off + 2 + 8];
			m_a03 = a[a_off + 2 + 12];
			d[d_off + 2 + 0] = (double) (m_a00*m_b00 + m_a01*m_b10 + m_a02*m_b20 + m_a03*m_b30);
			d[d_off + 2 + 4] = (double) (m_a00*m_b01 + m_a01*m_b11 + m_a02*m_b21 + m_a03*m_b31);
			d[d_off + 2 + 8] = (double) (m_a00*m_b02 + m_a01*m_b12 + m_a02*m_b22 + m_a03*m_b32);
			d[d_off + 2 + 12] = (double) (m_a00*m_b03 + m_a01*m_b13 + m_a02*m_b23 + m_a03*m_b33);
			m_a00 = a[a_off + 3 + 0];
			m_a01 = a[a_off + 3 + 4];
			m_a02 = a[a_off + 3 + 8];
			m_a03 = a[a_off + 3 + 12];
			d[d_off + 3 + 0] = (double) (m_a00*m_b00 + m_a01*m_b10 + m_a02*m_b20 + m_a03*m_b30);
			d[d_off + 3 + 4] = (double) (m_a00*m_b01 + m_a01*m_b11 + m_a02*m_b21 + m_a03*m_b31);
			d[d_off + 3 + 8] = (double) (m_a00*m_b02 + m_a01*m_b12 + m_a02*m_b22 + m_a03*m_b32);
			d[d_off + 3 + 12] = (double) (m_a00*m_b03 + m_a01*m_b13 + m_a02*m_b23 + m_a03*m_b33);
			return d;
		}

		/// <summary>
		/// Inverts by cofactors after dividing every entry by the largest absolute entry, which
		/// keeps the products in range. The cofactors then carry a factor ps_inv³ and the scaled
		/// determinant ps_inv⁴. Dividing that determinant by ps_inv leaves ps_inv³ on both sides,
		/// so the ratios form the inverse of the unscaled matrix. An all-zero matrix or a zero
		/// determinant gives null.
		/// </summary>
		internal static double[] invertMatrix(double[] msrc, double[] mres)
		{
			double ps = java.lang.Math.abs(((double) msrc[0]));
			for (int i = 1; i < 16; i++)
			{
				double ps2 = java.lang.Math.abs(((double) msrc[i]));
				if (ps2 > ps) ps = ps2;
			}
			if (0.0 == ps) {
				return null;
			}
			double ps_inv = ((double) 1.0f/ps);
			// From here on, msrc refers to a new scaled array, so mres may be the caller's source
			// array without corrupting later reads.
			msrc = (new double[]
			{
				msrc[0]*ps_inv, msrc[1]*ps_inv, msrc[2]*ps_inv, msrc[3]*ps_inv, msrc[4]*ps_inv, msrc[5]*ps_inv, msrc[6]*ps_inv, msrc[7]*ps_inv, msrc[8]*ps_inv, msrc[9]*ps_inv, msrc[10]*ps_inv, msrc[11]*ps_inv, msrc[12]*ps_inv, msrc[13]*ps_inv, msrc[14]*ps_inv, msrc[15]*ps_inv
			});
			double tmp_s01 = (msrc[10]*msrc[15] - msrc[14]*msrc[11]);
			double tmp_s02 = (msrc[9]*msrc[15] - msrc[13]*msrc[11]);
			double tmp_s03 = (msrc[9]*msrc[14] - msrc[13]*msrc[10]);
			double tmp_s04 = (msrc[6]*msrc[15] - msrc[14]*msrc[7]);
			double tmp_s05 = (msrc[5]*msrc[15] - msrc[13]*msrc[7]);
			double tmp_s06 = (msrc[5]*msrc[14] - msrc[13]*msrc[6]);
			double tmp_s07 = (msrc[6]*msrc[11] - msrc[10]*msrc[7]);
			double tmp_s08 = (msrc[5]*msrc[11] - msrc[9]*msrc[7]);
			double tmp_s09 = (msrc[5]*msrc[10] - msrc[9]*msrc[6]);
			double tmp_s10 = (msrc[2]*msrc[15] - msrc[14]*msrc[3]);
			double tmp_s11 = (msrc[1]*msrc[15] - msrc[13]*msrc[3]);
			double tmp_s12 = (msrc[1]*msrc[14] - msrc[13]*msrc[2]);
			double tmp_s13 = (msrc[2]*msrc[11] - msrc[10]*msrc[3]);
			double tmp_s14 = (msrc[1]*msrc[11] - msrc[9]*msrc[3]);
			double tmp_s15 = (msrc[1]*msrc[10] - msrc[9]*msrc[2]);
			double tmp_s16 = (msrc[2]*msrc[7] - msrc[6]*msrc[3]);
			double tmp_s17 = (msrc[1]*msrc[7] - msrc[5]*msrc[3]);
			double tmp_s18 = (msrc[1]*msrc[6] - msrc[5]*msrc[2]);
			double a1 = (msrc[5]*(tmp_s01) - msrc[9]*(tmp_s04) + msrc[13]*(tmp_s07));
			double b1 = -(msrc[1]*(tmp_s01) - msrc[9]*(tmp_s10) + msrc[13]*(tmp_s13));
			double c1 = (msrc[1]*(tmp_s04) - msrc[5]*(tmp_s10) + msrc[13]*(tmp_s16));
			double d1 = -(msrc[1]*(tmp_s07) - msrc[5]*(tmp_s13) + msrc[9]*(tmp_s16));
			double a2 = -(msrc[4]*(tmp_s01) - msrc[8]*(tmp_s04) + msrc[12]*(tmp_s07));
			double b2 = (msrc[0]*(tmp_s01) - msrc[8]*(tmp_s10) + msrc[12]*(tmp_s13));
			double c2 = -(msrc[0]*(tmp_s04) - msrc[4]*(tmp_s10) + msrc[12]*(tmp_s16));
			double d2 = (msrc[0]*(tmp_s07) - msrc[4]*(tmp_s13) + msrc[8]*(tmp_s16));
			double a3 = (msrc[4]*(tmp_s02) - msrc[8]*(tmp_s05) + msrc[12]*(tmp_s08));
			double b3 = -(msrc[0]*(tmp_s02) - msrc[8]*(tmp_s11) + msrc[12]*(tmp_s14));
			double c3 = (msrc[0]*(tmp_s05) - msrc[4]*(tmp_s11) + msrc[12]*(tmp_s17));
			double d3 = -(msrc[0]*(tmp_s08) - msrc[4]*(tmp_s14) + msrc[8]*(tmp_s17));
			double a4 = -(msrc[4]*(tmp_s03) - msrc[8]*(tmp_s06) + msrc[12]*(tmp_s09));
			double b4 = (msrc[0]*(tmp_s03) - msrc[8]*(tmp_s12) + msrc[12]*(tmp_s15));
			double c4 = -(msrc[0]*(tmp_s06) - msrc[4]*(tmp_s12) + msrc[12]*(tmp_s18));
			double d4 = (msrc[0]*(tmp_s09) - msrc[4]*(tmp_s15) + msrc[8]*(tmp_s18));
			double det = (double) (((msrc[0]*a1) + (msrc[4]*b1) + (msrc[8]*c1) + (msrc[12]*d1)) / ps_inv);
			if (0.0 == det) {
				return null;
			}
			mres[0] = ((double) (a1/det));
			mres[1] = ((double) (b1/det));
			mres[2] = ((double) (c1/det));
			mres[3] = ((double) (d1/det));
			mres[4] = ((double) (a2/det));
			mres[5] = ((double) (b2/det));
			mres[6] = ((double) (c2/det));
			mres[7] = ((double) (d2/det));
			mres[8] = ((double) (a3/det));
			mres[9] = ((double) (b3/det));
			mres[10] = ((double) (c3/det));
			mres[11] = ((double) (d3/det));
			mres[12] = ((double) (a4/det));
			mres[13] = ((double) (b4/det));
			mres[14] = ((double) (c4/det));
			mres[15] = ((double) (d4/det));
			return mres;
		}

		/// <summary>
		/// Unprojects the four corners of a pick rectangle (y measured from the top) at the near
		/// plane into entries 0 to 3 and at the far plane into entries 4 to 7, in the same corner
		/// order. The returned array is frustumA itself, so it changes on the next call.
		/// </summary>
		public virtual float[][] getPickFrustum(int x, int y, int width, int height)
		{
			matSetup();
			int right = x + width;
			int top = y + height;
			float[][] result = frustumA;
			unProject(x, (viewport[3] - top), 0.0f, mvMat, 0, projMat, 0, viewport, 0, result[0], 0);
			unProject(right, (viewport[3] - top), 0.0f, mvMat, 0, projMat, 0, viewport, 0, result[1], 0);
			unProject(right, (viewport[3] - y), 0.0f, mvMat, 0, projMat, 0, viewport, 0, result[2], 0);
			unProject(x, (viewport[3] - y), 0.0f, mvMat, 0, projMat, 0, viewport, 0, result[3], 0);
			unProject(x, (viewport[3] - top), 1.0f, mvMat, 0, projMat, 0, viewport, 0, result[4], 0);
			unProject(right, (viewport[3] - top), 1.0f, mvMat, 0, projMat, 0, viewport, 0, result[5], 0);
			unProject(right, (viewport[3] - y), 1.0f, mvMat, 0, projMat, 0, viewport, 0, result[6], 0);
			unProject(x, (viewport[3] - y), 1.0f, mvMat, 0, projMat, 0, viewport, 0, result[7], 0);
			return result;
		}

		/// <summary>
		/// Builds a pick matrix that enlarges the rectangle to fill the view and returns pick ×
		/// projection × model-view column-first. For an 800 by 600 viewport at 0 and a 20 by 20
		/// rectangle at (390, 290), the centre is (400, 300), the scales are 40 and 30, and both
		/// offsets are 0 because the rectangle sits at the centre. width/2 and height/2 use integer
		/// division.
		/// </summary>
		public virtual float[] getPickMatrix(int x, int y, int width, int height)
		{
			matSetup();
			float sx = x + width/2;
			float sy = viewport[3] - y - height/2;
			float pickX = ((float) viewport[2]/(float) width);
			float pickY = ((float) viewport[3]/(float) height);
			float left = ((float) (viewport[2] + (float) (2.0f*(viewport[0] - sx)))/(float) width);
			float bottom = ((float) (viewport[3] + (float) (2.0f*(viewport[1] - sy)))/(float) height);
			org.renleza.math.Matrix4x4f pickMatrix = new org.renleza.math.Matrix4x4f(pickX, 0.0f, 0.0f, left, 0.0f, pickY, 0.0f, bottom, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f);
			float[] result0 = new float[16];
			for (int i = 0; i < 16; i++)
			{
				result0[i] = (float) projMat[i];
			}
			org.renleza.math.Matrix4x4f projMatrix = new org.renleza.math.Matrix4x4f(result0);
			float[] result1 = new float[16];
			for (int i = 0; i < 16; i++)
			{
				result1[i] = (float) mvMat[i];
			}
			org.renleza.math.Matrix4x4f mvMatrix = new org.renleza.math.Matrix4x4f(result1);
			org.renleza.math.Matrix4x4f mul = pickMatrix.multiply(projMatrix.multiply(mvMatrix));
			float[] mulArray = new float[16];
			mul.toArrayColumnFirst(mulArray);
			return mulArray;
		}

		/// <summary>
		/// Collects the ray hits of every object in objectSet into one result. When the flag is
		/// set, objects in the selection are tested in component mode. Hits outside the pick
		/// frustum are then dropped, and the rest are sorted along the ray.
		/// </summary>
		public virtual org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult getRayIntersection(float[][] frustum, float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay mode, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, bool forceComponentmodeIfSelected)
		{
			bool b = forceComponentmodeIfSelected;
			global::java.util.Set selection = getSelection();
			org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult results = new org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
			org.renleza.lib3d2.IC3DIntersectableObject[] all = objectSet.getAll();
			int length = all.Length;
			for (int i = 0; i < length; i++)
			{
				org.renleza.lib3d2.IC3DIntersectableObject obj = all[i];
				org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay submode = mode;
				if (b && selection.contains(obj)) {
					submode = org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS;
				}
				obj.getRayIntersection(matrix, submode, rayOrig, rayDir, results);
			}
			org.renleza.lib3d2.C3DObjectSet.checkAgainstFrustum(frustum, results);
			results.sortEntries(rayOrig, rayDir, true);
			return results;
		}

		/// <summary>
		/// View rectangles are arrays x1, y1, x2, y2; these helpers name those slots.
		/// </summary>
		private static double get_Width(double[] r)
		{
			return x2(r) - x1(r);
		}

		private static double get_Height(double[] r)
		{
			return y2(r) - y1(r);
		}

		private static double x1(double[] r)
		{
			return r[0];
		}

		private static double x2(double[] r)
		{
			return r[2];
		}

		private static double y1(double[] r)
		{
			return r[1];
		}

		private static double y2(double[] r)
		{
			return r[3];
		}

		/// <summary>
		/// Normalizes tool interaction states before forwarding them to ts. ACTIVATED pushes the
		/// tool and DEACTIVATED pops it. The remaining checks insert missing BEGIN or END messages,
		/// so the host sees each interaction open and close once.
		/// </summary>
		private void toolCursorInfo(com.esri.tool.ITool tool, org.renleza.math.Vector3Df position, org.renleza.math.Vector3Df displacement, float relAngleDeg, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState state)
		{
			// A move tool reports displacement in grid axes. This turns it into world space as
			// dx·x + dy·y + dz·z, so (2,0,0) with grid x axis (0,0,1) becomes (0,0,2).
			if (tool is com.esri.tool.IMoveTool) {
				org.renleza.math.Vector3Df x = new org.renleza.math.Vector3Df();
				org.renleza.math.Vector3Df y = new org.renleza.math.Vector3Df();
				org.renleza.math.Vector3Df z = new org.renleza.math.Vector3Df();
				getGridBasisNormalized(x, y, z);
				x.mul(displacement.c[0], x);
				y.mul(displacement.c[1], y);
				z.mul(displacement.c[2], z);
				displacement = x.add(y).add(z);
			}
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED) {
				toolStack.push(tool);
			}
			else if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED) {
				// A tool that deactivates in the middle of an interaction first gets that
				// interaction closed with END.
				if ((object) lastState != (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END) {
					toolCursorInfoEnd();
				}
				toolStack.pop(tool);
			}
			else if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DRAG || (object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE) {
				// A drag or move with no open interaction sends a synthetic BEGIN first.
				if ((object) lastState == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END) {
					ts.toolCursorInfo(tool, position.c[0], position.c[1], position.c[2], displacement.c[0], displacement.c[1], displacement.c[2], ((float) relAngleDeg), toolState(org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.BEGIN));
				}
			}
			else if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END) {
				// A second END in a row is dropped entirely and nothing is sent.
				if ((object) lastState == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END) return;
			}
			else if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.BEGIN) {
				// A BEGIN while an interaction is still open sends END for the old one first.
				if ((object) lastState != (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END) {
					ts.toolCursorInfo(tool, position.c[0], position.c[1], position.c[2], displacement.c[0], displacement.c[1], displacement.c[2], ((float) relAngleDeg), toolState(org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END));
				}
			}
			// ACTIVATED and DEACTIVATED do not change lastState, so the interaction checks above
			// ignore them.
			if ((object) state != (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED && (object) state != (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED) {
				lastState = state;
			}
			lastPosition = position;
			lastDisplacement = displacement;
			lastRelAngle = relAngleDeg;
			ts.toolCursorInfo(tool, position.c[0], position.c[1], position.c[2], displacement.c[0], displacement.c[1], displacement.c[2], ((float) relAngleDeg), toolState(state));
		}

		/// <summary>
		/// Closes any open interaction with the last known position, displacement and angle,
		/// reported against the tool at the top of the stack.
		/// </summary>
		public virtual void toolCursorInfoEnd()
		{
			if ((object) lastState != null) {
				toolCursorInfo(lastPosition, lastDisplacement, lastRelAngle, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END);
				lastState = org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END;
			}
		}

		/// <summary>
		/// Integer codes for the host: BEGIN 1, DRAG 2, MOVE 3, END 4, ACTIVATED 5, DEACTIVATED 6,
		/// and 0 for anything else.
		/// </summary>
		private static int toolState(org.renleza.lib3d2.ui.tools.IToolCallback.ToolState state)
		{
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.BEGIN) return 1;
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DRAG) return 2;
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE) return 3;
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END) return 4;
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED) return 5;
			if ((object) state == (object) org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED) return 6;
			return 0;
		}

		public virtual void toolCursorInfo(org.renleza.math.Vector3Df position, org.renleza.math.Vector3Df displacement, float relAngleDeg, org.renleza.lib3d2.ui.tools.IToolCallback.ToolState state)
		{
			toolCursorInfo(toolStack.peek(activeTool), position, displacement, ((float) relAngleDeg), state);
		}

		/// <summary>
		/// Updates the hover highlight when the hovered object changes. A whole ToolShape
		/// highlights all its faces, and a face highlights only itself. An edge or vertex
		/// highlights that component unless cx is DEFER_COMPONENT. While updates are shielded, the
		/// choice is recorded in deferredHoverShape and deferredHoverFace for flushUpdates. Objects
		/// whose container is not a ToolShape leave hoverObj unchanged.
		/// </summary>
		public virtual void setHoverObject(org.renleza.lib3d2.IC3DIntersectableObject newHoverObject, int cx, int cy)
		{
			// True only when old and new hover differ; null to null, or the same object again,
			// does nothing.
			if (hoverObj != null && !java.lang.Object.instancehelper_equals(hoverObj, newHoverObject) || (newHoverObject != null && !java.lang.Object.instancehelper_equals(newHoverObject, hoverObj))) {
				if (hoverObj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) {
					org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) hoverObj;
					// A face hover whose container is no longer hoverShape is cleared before the
					// new target is handled.
					if ((object) f.getContainer() != (object) hoverShape) {
						deselectHoverFace();
					}
				}
				// Moving off all objects clears the highlight of the hovered shape.
				if (newHoverObject == null && (object) hoverShape != null) {
					hoverShape.setSelected(HL_NONE, HL_NONE, HL_NONE);
					hoverShape = null;
					hoverObj = null;
				}
				if (newHoverObject is com.procedural.ceshape.ToolShape) {
					com.procedural.ceshape.ToolShape s = (com.procedural.ceshape.ToolShape) newHoverObject;
					hoverObj = s;
					hoverShape = s;
					s.setSelected(org.renleza.util.ArrayUtilities.countUp(s.getFaceCount()), HL_NONE, HL_NONE);
				}
 else {
					if (newHoverObject is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) {
						org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) newHoverObject;
						if (f.getContainer() is com.procedural.ceshape.ToolShape) {
							hoverShape = (com.procedural.ceshape.ToolShape) f.getContainer();
							if ((object) deferredShapeSet != null) {
								deferredHoverShape = hoverShape;
								// Face indices at or beyond the face count are recorded as -1,
								// which flushUpdates applies as no face.
								deferredHoverFace = f.getIndex() >= hoverShape.getFaceCount() ? -1 : f.getIndex();
							}
							else {
								// When the hover moves to a face of a different ToolShape, the
								// previous shape's highlight is cleared first.
								if (hoverObj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face && (object) ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) hoverObj).getContainer() != (object) hoverShape && ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) hoverObj).getContainer() is com.procedural.ceshape.ToolShape) {
									((com.procedural.ceshape.ToolShape) ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) hoverObj).getContainer()).setSelected(HL_NONE, HL_NONE, HL_NONE);
								}
								hoverShape.setSelected(f.getIndex() >= hoverShape.getFaceCount() ? HL_NONE : new int[]{f.getIndex()}, HL_NONE, HL_NONE);
							}
							hoverObj = newHoverObject;
						}
					}
					else {
						if (newHoverObject is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) {
							org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge e = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) newHoverObject;
							deferredEdge[0] = e.getVertexIndex(0);
							deferredEdge[1] = e.getVertexIndex(1);
							if (e.getContainer() is com.procedural.ceshape.ToolShape) {
								deselectHoverFace();
								hoverShape = (com.procedural.ceshape.ToolShape) e.getContainer();
								if ((object) deferredShapeSet != null) {
									deferredHoverShape = hoverShape;
									// DEFER_COMPONENT records NONE here, so the flush clears the
									// shape's highlight instead of showing the edge; the vertex
									// branch below does the same.
									deferredHoverFace = cx != DEFER_COMPONENT ? DEFERRED_EDGE : NONE;
								}
								else {
									if (cx != DEFER_COMPONENT) {
										hoverShape.setSelected(HL_NONE, deferredEdge, HL_NONE);
									}
								}
								hoverObj = newHoverObject;
							}
						}
						else {
							if (newHoverObject is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) {
								org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex v = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) newHoverObject;
								deferredVertex[0] = v.getIndex();
								if (v.getContainer() is com.procedural.ceshape.ToolShape) {
									deselectHoverFace();
									hoverShape = (com.procedural.ceshape.ToolShape) v.getContainer();
									if ((object) deferredShapeSet != null) {
										deferredHoverShape = hoverShape;
										deferredHoverFace = cx != DEFER_COMPONENT ? DEFERRED_VERTEX : NONE;
									}
									else {
										if (cx != DEFER_COMPONENT) {
											hoverShape.setSelected(HL_NONE, HL_NONE, deferredVertex);
										}
									}
									hoverObj = newHoverObject;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops components whose parent object was among the picks, so subtracting a shape also
		/// removes its selected faces, edges and vertices.
		/// </summary>
		private static void subtractComponents(global::java.util.Set newSelection, global::java.util.Collection pickedObjects)
		{
			global::java.util.ArrayList compsToRemove = new global::java.util.ArrayList();
			global::java.util.Iterator it = newSelection.iterator();
			while (it.hasNext())
			{
				object obj = it.next();
				if (obj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Component) {
					org.renleza.lib3d2.buffers.C3DBufferGeometry.Component comp = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Component) obj;
					if (pickedObjects.contains(comp.getSuperObject())) {
						compsToRemove.add(comp);
					}
				}
			}
			org.renleza.collections.CollectionUtilities.removeAll(newSelection, compsToRemove);
		}

		/// <summary>
		/// Tests the ray against the ground plane only when defaultToBB is true. A hit counts only
		/// when it is closer than result.distance. It then stores the position and distance and a
		/// null object, which marks a ground hit rather than a shape. With withNormal, the normal
		/// is taken from calculateTerrainNormal, which returns +Y for every point.
		/// </summary>
		public virtual void calculateTerrainIntersection(org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, bool defaultToBB, bool withNormal, org.renleza.lib3d2.C3DIntersectionInfo result)
		{
			bool fromZeroToDefaultHeight = defaultToBB;
			bool withNormal0 = withNormal;
			org.renleza.math.Vector3D rayOrig1 = rayOrig.toVector3D();
			org.renleza.math.Vector3D rayDir1 = rayDir.toVector3D();
			bool hit = false;
			if (fromZeroToDefaultHeight) {
				float hTerrain = calcDefaultHeight();
				org.renleza.math.Vector3Df cursor = taldaFenRenderCoordinatesPlanar(rayOrig1, rayDir1, org.renleza.math.Vector3Df.Y, -hTerrain);
				if ((object) cursor != null) {
					cursor.c[1] = hTerrain;
					float distance = cursor.distance(rayOrig);
					if (distance >= 0 && distance < result.distance) {
						result.pos = cursor;
						result.distance = distance;
						result.@object = null;
						hit = true;
					}
				}
			}
			if (hit && withNormal0) {
				result.normal = calculateTerrainNormal(result.pos);
			}
		}

		/// <summary>
		/// Works like the public overload but takes a prepared ray. In perspective the origin
		/// becomes the camera position; in orthographic mode the origin moves back by the near
		/// distance. Only INTERSECTING counts as a hit.
		/// </summary>
		private org.renleza.math.Vector3Df taldaFenRenderCoordinatesPlanar(org.renleza.math.Vector3D rayOrig, org.renleza.math.Vector3D rayDir, org.renleza.math.Vector3Df n, float d)
		{
			org.renleza.math.Vector3D o = new org.renleza.math.Vector3D(rayOrig);
			org.renleza.math.Vector3D dir = new org.renleza.math.Vector3D(rayDir);
			if (isCamPerspective()) o.set(getCamPosition().toVector3D()); else {
				o.sub(dir.mul(getNear()), o);
			}
			org.renleza.lib3d2.C3DPickRay ray = new org.renleza.lib3d2.C3DPickRay(o, dir);
			org.renleza.lib3d2.C3DIntersection.rayPlane(ray, n, ((float) d), tmpResult);
			return (((object) tmpResult.type == (object) org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING)) ? new org.renleza.math.Vector3Df(tmpResult.point) : null;
		}

		private org.renleza.math.Vector3Df calculateTerrainNormal(org.renleza.math.Vector3Df terrainPos)
		{
			return org.renleza.math.Vector3Df.Y;
		}

		/// <summary>
		/// Calls matSetup so the flag matches the current camera; the result is true exactly when
		/// the field of view is above zero.
		/// </summary>
		public virtual bool isCamPerspective()
		{
			matSetup();
			return ic;
		}

		/// <summary>
		/// getNear, getSceneNear and getFar read values stored by the last matSetup and do not
		/// refresh the camera.
		/// </summary>
		public virtual float getNear()
		{
			return camParams[7];
		}

		public virtual void calculateTerrainIntersection(float x, float y, bool defaultToBB, bool withNormal, org.renleza.lib3d2.C3DIntersectionInfo result)
		{
			bool fromZeroToDefaultHeight = defaultToBB;
			bool withNormal0 = withNormal;
			org.renleza.math.Vector3Df rayOrig = new org.renleza.math.Vector3Df();
			org.renleza.math.Vector3Df rayDir = new org.renleza.math.Vector3Df();
			getViewRay(((float) x), ((float) y), rayOrig, rayDir);
			calculateTerrainIntersection(rayOrig, rayDir, fromZeroToDefaultHeight, withNormal0, result);
		}

		public virtual void clearAllDynamicBufferObjects()
		{
			bufferObjToMove.clear();
		}

		/// <summary>
		/// Enters one shielding level. Two nested calls leave the level at 2, and only the first
		/// call creates the queue.
		/// </summary>
		public virtual void shieldUpdates()
		{
			if (shieldUpdateLvl++ == 0) {
				deferredShapeSet = new org.renleza.collections.IdentityHashSet();
			}
		}

		/// <summary>
		/// Leaves one shielding level. Only when the level reaches zero does it replay: queued
		/// shapes are refreshed, the deferred hover highlight is applied and the scene is redrawn.
		/// With two nested shields, the first flush only lowers the level to 1. The level is forced
		/// back to 0 before replaying.
		/// </summary>
		public virtual void flushUpdates()
		{
			int lvl = --shieldUpdateLvl;
			if (lvl <= 0) {
				global::java.util.Set temp = deferredShapeSet;
				// The queue is detached before the replay, so the refresh calls below push shapes
				// straight to the host instead of queuing them again.
				deferredShapeSet = null;
				shieldUpdateLvl = 0;
				global::java.util.Iterator it = temp.iterator();
				while (it.hasNext())
				{
					com.procedural.cemodel.IShape s = (com.procedural.cemodel.IShape) it.next();
					refresh(s);
				}
				if ((object) deferredHoverShape != null) {
					// Applies the hover code recorded by setHoverObject. Vertex and edge codes use
					// the saved index arrays, a face index highlights that face, and NONE or -1
					// clears the highlight.
					switch (deferredHoverFace)
					{
					case DEFERRED_VERTEX:
						deferredHoverShape.setSelected(HL_NONE, HL_NONE, deferredVertex);
						break;
					case DEFERRED_EDGE:
						deferredHoverShape.setSelected(HL_NONE, deferredEdge, HL_NONE);
						break;
					default:
						deferredHoverShape.setSelected(deferredHoverFace >= 0 ? new int[]{deferredHoverFace} : HL_NONE, HL_NONE, HL_NONE);
						break;
					}
					deferredHoverShape = null;
				}
				redrawScene();
			}
		}

		/// <summary>
		/// Logs the exception's text form at warning level.
		/// </summary>
		public virtual void warning(global::System.Exception t)
		{
			warning(new java.lang.StringBuilder().append("Excpetion in editor 3D:").append(org.renleza.util.TextUtilities.toString(t)).toString());
		}

		/// <summary>
		/// Logs the exception's text form at severe level.
		/// </summary>
		public virtual void severe(global::System.Exception t)
		{
			severe(new java.lang.StringBuilder().append("Error in editor 3D:").append(org.renleza.util.TextUtilities.toString(t)).toString());
		}

		/// <summary>
		/// Four-point line node, filled later through setPoints.
		/// </summary>
		public virtual int createQuad(global::java.util.EnumSet style)
		{
			return addNode(new com.esri.tool.@internal.SceneNode(this, nextId(), ts.createLine(org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), 4), com.esri.tool.@internal.SceneNode.Type.QUAD, org.renleza.lib3d2.ui.tools.IToolCallback.Style.style(style), 4));
		}

		/// <summary>
		/// Open arc with N_ARC_POINTS points, matching the number of points setArc writes.
		/// </summary>
		public virtual int createArc(global::java.util.EnumSet style)
		{
			return createArc(style, N_ARC_POINTS, false);
		}

		public virtual int getChildrenCount(int parent)
		{
			com.esri.tool.@internal.SceneNode p = toNode(parent);
			if ((object) p == null) return 0;
			com.esri.tool.@internal.SceneNode[] child = p.getChildren();
			return child != null ? child.Length : 0;
		}

		/// <summary>
		/// Gives the destination the source's style as its colour and sends only the low four bits
		/// of that style to the host. Both nodes must exist and still have native objects.
		/// </summary>
		public virtual void setColorTo(int dst, int src)
		{
			com.esri.tool.@internal.SceneNode d = toNode(dst);
			com.esri.tool.@internal.SceneNode s = toNode(src);
			if ((object) d != null && d.nativeHandle != 0L && (object) s != null && s.nativeHandle != 0L) {
				d.setColor(s.getStyle());
				ts.setStyle(d.nativeHandle, s.getStyle() & 15);
			}
		}

		/// <summary>
		/// Reads point idx from the node's cache, three floats per point, so idx 2 reads entries 6
		/// to 8. An unknown or disposed node gives a zero vector.
		/// </summary>
		public virtual org.renleza.math.Vector3Df getPoint(int handle, int idx)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n != null && n.nativeHandle != 0L) {
				idx *= 3;
				return new org.renleza.math.Vector3Df(n.points[idx + 0], n.points[idx + 1], n.points[idx + 2]);
			}
			else {
				return new org.renleza.math.Vector3Df();
			}
		}

		/// <summary>
		/// Copies all cached points of src into dst through setPoints; nothing happens when src is
		/// unknown or disposed.
		/// </summary>
		public virtual void setPointsTo(int dst, int src)
		{
			com.esri.tool.@internal.SceneNode s = toNode(src);
			if ((object) s != null && s.nativeHandle != 0L) {
				setPoints(dst, s.points);
			}
		}

		/// <summary>
		/// Full circle about normal: the normal becomes the rotation axis, and the start vector is
		/// taken orthogonal to it.
		/// </summary>
		public virtual void setArc(int handle, float radius, org.renleza.math.Vector3Df center, org.renleza.math.Vector3Df normal)
		{
			setArc(handle, ((float) radius), center, normal, null, true);
		}

		/// <summary>
		/// Returns 0, which is not among the ids nextId issues from 1 upward, for anything that is
		/// not a SceneNode.
		/// </summary>
		public virtual int toHandle(object o)
		{
			return (o is com.esri.tool.@internal.SceneNode) ? ((com.esri.tool.@internal.SceneNode) o).handle : 0;
		}

		public virtual bool isLine(int handle)
		{
			com.esri.tool.@internal.SceneNode h = toNode(handle);
			return (object) h != null && (object) h.type == (object) com.esri.tool.@internal.SceneNode.Type.LINE;
		}

		public virtual org.renleza.math.Vector3Df taldaFenViewport(org.renleza.math.Vector3Df point)
		{
			return taldaFenViewport(point, null);
		}

		/// <summary>
		/// In orthographic mode every point shares the unit negated view direction. In perspective
		/// the result is the unnormalized vector from position to the camera.
		/// </summary>
		public virtual org.renleza.math.Vector3Df getNegatedViewVectorRelative(float[] position)
		{
			matSetup();
			if (camParams[6] <= 0) {
				return getNegatedViewVector();
			}
			else {
				org.renleza.math.Vector3Df tmp = new org.renleza.math.Vector3Df();
				tmp.set(position);
				return getCamPosition().sub(tmp, tmp);
			}
		}

		public virtual float getViewportWidth()
		{
			matSetup();
			return (float) viewport[2];
		}

		/// <summary>
		/// Delegates the ray test to a single scene node; an unknown handle reports no hit.
		/// </summary>
		public virtual bool getRayIntersection(int handle, float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay mode, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult result)
		{
			com.esri.tool.@internal.SceneNode n = toNode(handle);
			if ((object) n == null) return false;
			return n.getRayIntersection(matrix, mode, rayOrig, rayDir, result);
		}

		/// <summary>
		/// Returns the live set, so changes made through it alter the selection without rerunning
		/// highlights or listeners.
		/// </summary>
		public virtual global::java.util.Set getSelectedMutableObjects()
		{
			return ((global::java.util.Set) selection);
		}

		public virtual com.procedural.cemodel.IShape newShape(string name, float[] vertices, float[] texcoords, org.renleza.lib3d2.buffers.IC3DMaterial material)
		{
			long nativeHandle = ts.createShape();
			return new com.procedural.ceshape.ToolShape(this, nativeHandle, name, vertices, texcoords, material);
		}

		public virtual void setUndoMark(int mark)
		{
			history.setMark(mark);
		}

		public virtual void undoResetToMark(bool revert)
		{
			bool revert0 = revert;
			history.resetToMark(revert0);
		}

		/// <summary>
		/// Packs the shape's vertex attributes, indices, faces and materials into a geometry data
		/// object.
		/// </summary>
		public virtual org.renleza.lib3d2.buffers.C3DGeometryData createGeometryData(com.procedural.cemodel.IShape shape)
		{
			return new org.renleza.lib3d2.buffers.C3DGeometryData(shape.getVertexAttr(), shape.getIndices(), shape.getFaces(), shape.getMaterials());
		}

		/// <summary>
		/// Combines the frustum, the pick matrix and a ray through the rectangle centre, in
		/// component mode. For x 100 and width 21 the centre is 110, because w/2 uses integer
		/// division.
		/// </summary>
		public virtual org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult pickComponents(int x, int y, int w, int h)
		{
			float[][] frustum = getPickFrustum(x, y, w, h);
			float[] pickMatrix = getPickMatrix(x, y, w, h);
			org.renleza.math.Vector3Df rayOrig = new org.renleza.math.Vector3Df();
			org.renleza.math.Vector3Df rayDir = new org.renleza.math.Vector3Df();
			getViewRay((float) (x + w/2), (float) (y + h/2), rayOrig, rayDir);
			return getRayIntersection(frustum, pickMatrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, rayOrig, rayDir, false);
		}

		/// <summary>
		/// Same layout as lookAt, but the translation is written as dot products with eye:
		/// -side·eye, -up·eye and forward·eye.
		/// </summary>
		internal static double[] lookAtEsri(org.renleza.math.Vector3Df eye, org.renleza.math.Vector3Df target, org.renleza.math.Vector3Df up, double[] result)
		{
			org.renleza.math.Vector3Df forward = new org.renleza.math.Vector3Df();
			target.sub(eye, forward);
			org.renleza.math.Vector3Df camPos = new org.renleza.math.Vector3Df();
			forward.add(eye, camPos);
			org.renleza.math.Vector3Df side = new org.renleza.math.Vector3Df();
			forward.cross(up, side);
			side.normalize();
			forward.normalize();
			org.renleza.math.Vector3Df upVectorCorrected = new org.renleza.math.Vector3Df();
			side.cross(forward, upVectorCorrected);
			result[0] = side.c[0];
			result[1] = upVectorCorrected.c[0];
			result[2] = -forward.c[0];
			result[3] = 0.0f;
			result[4] = side.c[1];
			result[5] = upVectorCorrected.c[1];
			result[6] = -forward.c[1];
			result[7] = 0.0f;
			result[8] = side.c[2];
			result[9] = upVectorCorrected.c[2];
			result[10] = -forward.c[2];
			result[11] = 0.0f;
			result[12] = (float) (-side.dot(eye));
			result[13] = (float) (-upVectorCorrected.dot(eye));
			result[14] = ((float) forward.dot(eye));
			result[15] = 1.0f;
			return result;
		}

		/// <summary>
		/// Hands the function to the host wrapped in an EventThreadRunner.
		/// </summary>
		public virtual void runOnEventThread(com.procedural.ceui.tools.IEventThreadFunction r)
		{
			ts.runOnEventThread(new com.esri.tool.@internal.Editor3DState.EventThreadRunner(this, r));
		}

		public virtual void remove(org.renleza.lib3d2.IShapeOperationState op)
		{
			history.remove(op);
		}

		public virtual void removeOperationHistoryListener(com.esri.tool.undoredo.IOperationHistoryListener listener)
		{
			history.removeOperationHistoryListener(listener);
		}

		public virtual org.renleza.lib3d2.IShapeOperationState[] getOperationHistory()
		{
			return history.getHistory();
		}

		public virtual void deleteOperation(org.renleza.lib3d2.IShapeOperationState op)
		{
			history.deleteOperation(op);
		}

		public virtual org.renleza.lib3d2.IShapeOperationState[] getRedoHistory()
		{
			return history.getRedoHistory();
		}

		/// <summary>
		/// Intersects the cursor ray with a plane facing the camera. The normal is the negated view
		/// direction, and the offset comes from the camera-to-target distance minus that normal
		/// dotted with the camera position. Returns null on a miss.
		/// </summary>
		public virtual org.renleza.math.Vector3Df taldaFenViewplane(int viewportX, int viewportY)
		{
			org.renleza.math.Vector3Df camDir = this.getNegatedViewVector();
			org.renleza.math.Vector3Df camPos = this.getCamPosition();
			org.renleza.math.Vector3Df eyeVector = new org.renleza.math.Vector3Df(camParams[3], camParams[4], camParams[5]);
			float distOrigin = (float) (camPos.distance(eyeVector) - camDir.dot(camPos));
			return taldaFenRenderCoordinatesPlanar(viewportX, viewportY, camDir, distOrigin);
		}

		/// <summary>
		/// The locked coordinate system shares the grid basis; setGrid changes both.
		/// </summary>
		public virtual org.renleza.math.Matrix4x4f getLockedCoordSystemBasis()
		{
			return this.gridBasis;
		}

		public virtual org.renleza.math.Vector3Df getLockedCoordSystemOrigin()
		{
			return this.lockedCoordSystemOrigin;
		}

		public virtual void setLockedCoordSystemOrigin(org.renleza.math.Vector3Df lockedCoordSystemOrigin)
		{
			this.lockedCoordSystemOrigin = lockedCoordSystemOrigin;
		}

		public virtual org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode getCoordSystemMode()
		{
			return coordSystemMode;
		}

		public virtual com.esri.tool.ITool getPreviousTool()
		{
			return prevTool;
		}

		/// <summary>
		/// Chooses the rectangle-selection mode from the drag direction. A drag ending at or left
		/// of its start selects objects that intersect the rectangle; a drag to the right selects
		/// contained components. For startX 200, x 150 gives intersects and x 250 gives contains.
		/// </summary>
		public virtual org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode getIntersectionMode(int x, int startX)
		{
			return x <= startX ? org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode.INTERSECTS_OBJECT : org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS;
		}

		public virtual org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay getRayIntersectionMode(bool components)
		{
			return components ? org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS : org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.OBJECT;
		}

		public virtual org.renleza.lib3d2.C3DObjectSet getC3DObjectSet()
		{
			return objectSet;
		}

		public virtual org.renleza.math.Matrix4x4 getModelView()
		{
			matSetup();
			return new org.renleza.math.Matrix4x4(mvMat);
		}

		/// <summary>
		/// Lifts 2D (x, z) pairs into 3D with y set to 0, so [1,2, 3,4] becomes [1,0,2, 3,0,4]. It
		/// runs a "Convexify" job on a temporary shape and projects the merged result back to (x,
		/// z) pairs. A null result or an exception returns vertices2D as it stands at that moment.
		/// The temporary shape, once created, is destroyed on the host and disposed in the finally
		/// block.
		/// </summary>
		public virtual float[] convexify(float[] vertices2D)
		{
			com.procedural.cemodel.IShape inputShape = null;
			try
			{
				int nPoints = vertices2D.Length/2;
				float[] vertices = new float[nPoints*3];
				for (int i = 0; i < nPoints; i++)
				{
					vertices[i*3 + 0] = vertices2D[i*2 + 0];
					vertices[i*3 + 2] = vertices2D[i*2 + 1];
				}
				inputShape = newShape("Convexify", vertices);
				com.esri.prt.clients.ce.MeshWrapper mw = new com.esri.prt.clients.ce.MeshWrapper((org.renleza.lib3d2.buffers.IC3DGeometryContainer) inputShape);
				com.esri.tool.@internal.PRTJob job = new com.esri.tool.@internal.PRTJob(cetb, mw, getEditorRPKURL(), "Convexify");
				com.esri.tool.PRTResult[] results = PRTGenerator.runPRT(job);
				if (results != null) {
					com.esri.prt.clients.ce.MeshWrapper convexified = com.esri.prt.clients.ce.MeshWrapper.merge(this, "Convexify", com.procedural.cga.CGAUtilities.getGeometry(results), true);
					vertices = convexified.getVertices();
					nPoints = vertices.Length/3;
					vertices2D = new float[nPoints*2];
					for (int i = 0; i < nPoints; i++)
					{
						vertices2D[i*2 + 0] = vertices[i*3 + 0];
						vertices2D[i*2 + 1] = vertices[i*3 + 2];
					}
				}
				return vertices2D;
			}
			catch (global::System.Exception)
			{
			}
			finally
			{
				if (inputShape is com.procedural.ceshape.ToolShape) {
					ts.destroy(((com.procedural.ceshape.ToolShape) inputShape).getNativeHandle());
					((com.procedural.ceshape.ToolShape) inputShape).dispose();
				}
			}
			return vertices2D;
		}

		public virtual com.esri.prt.clients.ce.IMeshWrapper createMeshWrapper(com.esri.prt.clients.ce.MeshWrapper mesh)
		{
			return cetb.createMeshWrapper(mesh);
		}

		/// <summary>
		/// Returns the smallest angle between dir and any grid axis. Angles above 90 degrees are
		/// folded, so an axis and its opposite count the same: 150 degrees to x counts as 30.
		/// </summary>
		public virtual float minGridAngle(org.renleza.math.Vector3Df dir)
		{
			org.renleza.math.Vector3Df x = new org.renleza.math.Vector3Df();
			org.renleza.math.Vector3Df y = new org.renleza.math.Vector3Df();
			org.renleza.math.Vector3Df z = new org.renleza.math.Vector3Df();
			getGridBasis(x, y, z);
			float PI = (float) global::System.Math.PI;
			float halfPI = (float) (PI/2.0f);
			float xAngle = dir.angle(x);
			if (xAngle > halfPI) xAngle = PI - xAngle;
			float yAngle = dir.angle(y);
			if (yAngle > halfPI) yAngle = PI - yAngle;
			float zAngle = dir.angle(z);
			if (zAngle > halfPI) zAngle = PI - zAngle;
			return java.lang.Math.min(java.lang.Math.min(xAngle, yAngle), zAngle);
		}

		public virtual void addEventGrabber(org.renleza.ui.hid.IEventGrabber grabber)
		{
			grabbers.add(((object) grabber));
		}

		/// <summary>
		/// Removes every registered copy of the grabber, compared by identity. Removal goes through
		/// the iterator so the list can shrink during the loop.
		/// </summary>
		public virtual void removeEventGrabber(org.renleza.ui.hid.IEventGrabber grabber)
		{
			global::java.util.Iterator i = grabbers.iterator();
			while (i.hasNext())
			{
				if ((object) i.next() == (object) grabber) {
					i.remove();
				}
			}
		}

		public virtual float getSceneNear()
		{
			return camParams[7];
		}

		public virtual float getFar()
		{
			return camParams[8];
		}

		/// <summary>
		/// Position from the last cursorPos; the stored object itself is returned.
		/// </summary>
		public virtual org.renleza.math.Vector3Df getTerrainCursor()
		{
			return terrainCursor.pos;
		}

		public virtual org.renleza.math.Vector3Df getTerrainNormal()
		{
			return terrainCursor.normal;
		}

		/// <summary>
		/// Queues the shapes while updates are shielded; otherwise it pushes each enabled ToolShape
		/// to the host at once.
		/// </summary>
		public virtual void updateAll(global::java.util.Collection shapes)
		{
			if ((object) deferredShapeSet != null) {
				deferredShapeSet.addAll(shapes);
			}
			else {
				global::java.util.Iterator it = shapes.iterator();
				while (it.hasNext())
				{
					com.procedural.cemodel.IShape s = (com.procedural.cemodel.IShape) it.next();
					if (s is com.procedural.ceshape.ToolShape) {
						com.procedural.ceshape.ToolShape toolShape;
						if (((toolShape = (com.procedural.ceshape.ToolShape) s)).isEnabled()) {
							setShape(toolShape.getNativeHandle(), toolShape);
						}
					}
				}
			}
		}

		/// <summary>
		/// The empty arrays are created once and shared by every instance and caller.
		/// </summary>
		static Editor3DState()
		{
			Y_UP = new org.renleza.math.Vector3Df(0.0f, 1.0f, 0.0f);
			EMPTY_intA = new int[0];
			EMPTY_ScenNodeA = new com.esri.tool.@internal.SceneNode[0];
			HL_NONE = new int[0];
		}

		/// <summary>
		/// Makes one simple material per texture name, index for index; an empty name array gives
		/// an empty result.
		/// </summary>
		internal class SimpleMaterialFactory : java.lang.Object, com.esri.prt.clients.ce.IMaterialFactory
		{
			internal global::com.esri.tool.@internal.Editor3DState outer;

			internal SimpleMaterialFactory(global::com.esri.tool.@internal.Editor3DState outer)
			{
				this.outer = outer;
			}

			public virtual org.renleza.lib3d2.buffers.IC3DMaterial[] create(string[] textures)
			{
				org.renleza.lib3d2.buffers.IC3DMaterial[] materials = new org.renleza.lib3d2.buffers.IC3DMaterial[textures.Length];
				for (int i = 0; i < textures.Length; i++)
				{
					materials[i] = new org.renleza.lib3d2.buffers.C3DMaterialUtilities.C3DSimpleMaterial(textures[i]);
				}
				return materials;
			}
		}

		/// <summary>
		/// Implements both event-thread interfaces, so a tool-side function can be handed to
		/// ts.runOnEventThread; onEventThread only calls the wrapped function.
		/// </summary>
		internal class EventThreadRunner : java.lang.Object, com.esri.tool.IEventThreadFunction, com.procedural.ceui.tools.IEventThreadFunction
		{
			internal com.procedural.ceui.tools.IEventThreadFunction function;

			internal global::com.esri.tool.@internal.Editor3DState outer;

			internal EventThreadRunner(global::com.esri.tool.@internal.Editor3DState outer, com.procedural.ceui.tools.IEventThreadFunction ietf)
			{
				this.outer = outer;
				this.function = ietf;
			}

			public virtual void onEventThread()
			{
				function.onEventThread();
			}
		}

		/// <summary>
		/// Collects the face, edge and vertex indices to highlight on one ToolShape while
		/// setSelection walks the selection.
		/// </summary>
		internal class Highlights : java.lang.Object
		{
			internal com.esri.collections.IntList faces;

			internal com.esri.collections.IntList edges;

			internal com.esri.collections.IntList vertices;

			internal Highlights()
			{
{
					this.faces = new com.esri.collections.IntList();
					this.edges = new com.esri.collections.IntList();
					this.vertices = new com.esri.collections.IntList();
				}
			}

			/// <summary>
			/// A single -1 in faces marks the whole shape as selected.
			/// </summary>
			public virtual bool shapeSelected()
			{
				return faces.size() == 1 && faces.get(0) == -1;
			}

			/// <summary>
			/// Face indices are ignored once the shape is wholly selected. An edge adds its two
			/// vertex indices, so edges (3,4) and (4,7) give [3,4,4,7].
			/// </summary>
			public virtual void add(com.procedural.ceshape.ToolShape mo, org.renleza.lib3d2.IC3DComponentObject o)
			{
				if (o is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) {
					if (!shapeSelected()) {
						faces.add(((org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) o).getIndex());
					}
				}
				else {
					if (o is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) {
						edges.add(((org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) o).getVertexIndex(0));
						edges.add(((org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) o).getVertexIndex(1));
					}
 else {
						if (o is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) {
							vertices.add(((org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) o).getIndex());
						}
					}
				}
			}

			public override string toString()
			{
				return new java.lang.StringBuilder().append("Highlights #faces:").append(faces.size()).append(",#edges:").append(edges.size()).append(",#vertices").append(vertices.size()).toString();
			}
		}
	}
}
