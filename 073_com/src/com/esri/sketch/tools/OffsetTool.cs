/*
 * Offsets one face of a shape. It runs a PRT job with a setback rule on that face, previews the
 * result and then commits it as a geometry replacement. The offset is set in one of three ways: by
 * dragging a single offset handle, by typed numeric input, or, when a next tool is set, by how far
 * the cursor moves from the face centre. While no face is selected and no offset is running, mouse
 * input and commands go to an embedded extrude tool instead. Each preview step undoes the previous
 * replace and delete states and rebuilds them from scratch. `end` commits the result and `cancel`
 * undoes it; both clear the shared state.
 */
namespace com.esri.sketch.tools
{
	using PRTJob = com.esri.tool.@internal.PRTJob;
	using PRTGenerator = com.esri.tool.@internal.PRTGenerator;
	using com.esri.prt.clients.ce;
	using java.lang;
	using java.util;
	using com.esri.sketch;
	using com.esri.sketch.ui3d;
	using com.esri.tool;
	using com.esri.tool.@internal;
	using com.procedural.cemodel;
	using com.procedural.ceshape;
	using com.procedural.ceshape.mouse;
	using com.procedural.cga;
	using org.renleza.collections;
	using org.renleza.lib3d2;
	using org.renleza.lib3d2.buffers;
	using org.renleza.lib3d2.snapper;
	using org.renleza.lib3d2.trans;
	using org.renleza.lib3d2.ui;
	using org.renleza.lib3d2.ui.tools;
	using org.renleza.lib3d2.ui3d;
	using org.renleza.math;
	using org.renleza.ui.hid;

	public sealed partial class OffsetTool : MultiHandleTool, ISelectionChangedListener
	{
		
		
		/// <summary>
		/// Handle of the highlight polyline drawn in calcNewGeometry. Zero means none was drawn.
		/// Any existing one is disposed before a new one is created and in clearState.
		/// </summary>
		private int outline;
		
		
		/// <summary>
		/// When set, the offset follows cursor movement alone, and control goes back to this tool
		/// after end, after cancel, or when activate finds no face.
		/// </summary>
		private ITool nextTool;
		
		
		private DrawingPlaneHeuristic offsetFacePlane;
		
		
		/// <summary>
		/// Face centre projected onto offsetFacePlane in activate; cursor distances in move are
		/// measured from it.
		/// </summary>
		private Vector3Df centerPoint;
		
		
		private float initialCenterDistance;
		
		
		private MoveSnapComponent comp;
		
		
		private ReplaceShapeGeometryState replaceGeometryOp;
		
		
		private DeleteSelectionState deleteOffsetFaceOp;
		
		
		/// <summary>
		/// True from a successful begin (or from activate in next-tool mode) until clearState. It
		/// gates drag and end, disables the extrude tool and stops selectionChanged from
		/// refreshing.
		/// </summary>
		private bool started2;
		
		
		private float currentOffset;
		
		
		/// <summary>
		/// Counts only the ends that had a replace state to commit.
		/// </summary>
		private int commitCount = 0;
		
		
		private ShapeExtrudeTool extrudeTool;
		
		
		private OffsetTool.Selection selection;
		
		
		private SnapTargets snapTargets;
		
		
		private Snapper snapper;
		
		/// <summary>
		/// Places the handle at the midpoint of the first edge of the selected face and orients it
		/// by the face's object basis. Example: edge vertices (0,0,0) and (2,0,0) give (1,0,0).
		/// Existing handles are removed first, so at most one offset handle exists.
		/// </summary>
		private void  createHandles(List result)
		{
			this.selection = this.getSelection();
			if (this.selection == null)
			{
				this.comp.removeHandles();
				return;
			}
			C3DBufferGeometry.Edge edge = this.selection.offsetFace.getEdge(0);
			Vector3Df pos = edge.getVertex(0).getPosition(null);
			Vector3Df pos2 = edge.getVertex(1).getPosition(null);
			this.comp.setPosition(pos.add(pos2).mulEq(0.5f), false);
			this.comp.setBasis(this.selection.offsetFace.getBasisTransformation(IC3DBasisProvider.CoordinateSystemMode.OBJECT), true);
			OffsetTool.OffsetHandle offsetHandle = new OffsetTool.OffsetHandle(this.est, this.comp, UI3DMoveAxis.OFFSET);
			this.comp.removeHandles();
			this.comp.addHandle(offsetHandle);
			result.add(offsetHandle);
		}
		
		/// <summary>
		/// Returns a Selection for the first face in the editor selection, skipping other objects,
		/// or null when there is none.
		/// </summary>
		private OffsetTool.Selection  getSelection()
		{
			Iterator iterator = this.est.getSelection().iterator();
			while (iterator.hasNext())
			{
				object value = iterator.next();
				if (value is C3DBufferGeometry.Face)
				{
					return new OffsetTool.Selection((C3DBufferGeometry.Face)value);
				}
			}
			return null;
		}
		
		private bool  enableExtrudeTool()
		{
			return this.nextTool == null && this.est.getSelection().isEmpty() && !this.started2;
		}
		
		/// <summary>
		/// Dynamic buffers go back to static before undoing. Undo must run before clearState,
		/// because clearState nulls the states that undoStates needs.
		/// </summary>
		public override void  cancel(IToolOptions options)
		{
			base.cancel(options);
			this.extrudeTool.cancel(options);
			this.est.moveAllDynamicBufferObjectsToStatic();
			this.undoStates();
			this.clearState();
			if (this.nextTool != null)
			{
				this.nextTool.activate();
				this.nextTool.move(this.est.lastCursorX, this.est.lastCursorY, float.NaN, float.NaN, float.NaN, 0);
			}
		}
		
		/// <summary>
		/// Only builds the replace state; callers apply it with dodo for a preview or commit for a
		/// final result.
		/// </summary>
		private MeshWrapper  calcGeometryStates(float offset)
		{
			this.currentOffset = offset;
			MeshWrapper meshWrapper = this.calcNewGeometry(this.currentOffset, OffsetTool.RemainderMode.ONLY_SHAPE);
			this.replaceGeometryOp = new ReplaceShapeGeometryState(this.est, this.selection.offsetShape, meshWrapper, "Offset Shape");
			return meshWrapper;
		}
		
		/// <summary>
		/// An empty replace state returns early without converting to composite.
		/// </summary>
		private void  commitOperations()
		{
			if (this.replaceGeometryOp.isEmpty())
			{
				return;
			}
			if (this.replaceGeometryOp != null)
			{
				this.est.commit(this.replaceGeometryOp);
			}
			this.est.convertToComposite();
		}
		
		private void  clearState()
		{
			base.currentHandle = null;
			this.replaceGeometryOp = null;
			this.deleteOffsetFaceOp = null;
			this.started2 = false;
			this.currentOffset = 0f;
			this.selection = null;
			if (this.outline != 0)
			{
				this.est.dispose(this.outline, true);
			}
		}
		
		/// <summary>
		/// Reverts the replaced geometry first, then restores the deleted face.
		/// </summary>
		private void  undoStates()
		{
			if (this.replaceGeometryOp != null && !this.replaceGeometryOp.isEmpty())
			{
				this.est.undo(this.replaceGeometryOp);
			}
			if (this.deleteOffsetFaceOp != null)
			{
				this.deleteOffsetFaceOp.undo();
			}
		}
		
		/// <summary>
		/// deleteFace commits the face deletion only on its first call for a selection; later calls
		/// return null. The job gets the remainder mode as its enum ordinal (ONLY_SHAPE is 0), face
		/// index 0 and the distance. If the generator returns null, the unchanged initial mesh is
		/// returned. Otherwise the generated mesh, with its holes added as faces, is merged with
		/// the shape mesh taken after the face was deleted.
		/// </summary>
		private MeshWrapper  calcNewGeometry(float dist, OffsetTool.RemainderMode remainder)
		{
			this.deleteOffsetFaceOp = this.selection.deleteFace(this.est);
			PRTJob pRTJob = new PRTJob(this.est.getCEToolbox(), this.selection.offsetFaceMesh, this.est.getEditorRPKURL());
			pRTJob.put("/ce/rule/SETBACK_REMAINDER", Integer.valueOf((int)remainder));
			pRTJob.put("/ce/rule/SETBACK_FACE", Integer.valueOf(0));
			pRTJob.put("/ce/rule/SETBACK_SAME_ATTR", Float.valueOf(dist));
			pRTJob.setStartRule("SETBACK_SAME");
			if (this.outline != 0)
			{
				this.est.dispose(this.outline, true);
			}
			PRTResult[] results = PRTGenerator.runPRT(pRTJob);
			MeshWrapper meshWrapper = null;
			if (results != null)
			{
				MeshWrapper[] geo = CGAUtilities.getGeometry(results);
				meshWrapper = MeshWrapper.merge(this.est, this.selection.getName(), geo, true);
			}
			// The outline is drawn only for positive distances.
			if (dist > 0.0 && meshWrapper != null)
			{
				Vector3Df[] points = this.getPoints(meshWrapper);
				if (points.Length >= 3)
				{
					this.outline = this.est.createPolyline(EnumSet.of(IToolCallback.Style.COL_HIGHLIGHT), points);
					this.est.add(this.outline, this.est.RENDER);
					this.est.redrawScene();
				}
			}
			if (meshWrapper != null)
			{
				return MeshWrapper.mergeMeshWrappers(this.selection.getName(), new MeshWrapper[]
				{
					OffsetTool.addHolesAsFaces(meshWrapper),
					this.selection.offsetMesh
				});
			}
			return this.selection.initialMesh;
		}
		
		/// <summary>
		/// Collects the vertices of every face after the first. It sums faceCounts from index 1 and
		/// reads that many indices, starting just past the first face's indices. It then closes the
		/// loop by repeating the first point. Example: faceCounts [4,4] gives count 4, which reads
		/// indices 4..7 and returns 5 points. A count of 3 or less returns an empty array.
		/// </summary>
		private Vector3Df[] getPoints(MeshWrapper m)
		{
			float[] vertices = m.getVertices();
			int[] faceCounts = m.getFaceCounts();
			int[] indices = m.getIndices()[0];
			int count = 0;
			for (int i = 1; i < faceCounts.Length; i++)
			{
				count += faceCounts[i];
			}
			if (count > 3)
			{
				Vector3Df[] points = new Vector3Df[count + 1];
				for (int j = 0; j < points.Length - 1; j++)
				{
					points[j] = new Vector3Df(vertices, indices[faceCounts[0] + j] * 3);
				}
				points[points.Length - 1] = points[0];
				return points;
			}
			return new Vector3Df[0];
		}
		
		/// <summary>
		/// Treats the holes array as groups ending in -1. The pre-increment skips the first entry
		/// of each group, and every later entry is appended followed by -1. Example: [0,1,2,-1]
		/// becomes [0,1,2,-1,1,-1,2,-1].
		/// </summary>
		private static MeshWrapper  addHolesAsFaces(MeshWrapper mw)
		{
			if (mw.hasHoles())
			{
				int[] holes = mw.getHoles();
				IntList intList = new IntList(holes);
				int num = 0;
				while (num < holes.Length)
				{
					while (holes[++num] != -1)
					{
						intList.add(holes[num]);
						intList.add(-1);
					}
					num++;
				}
				return new MeshWrapper(mw.getName(), mw.getVertices(), mw.getIndices_(), mw.getTexCoords(), mw.getTcIndices(), mw.getCounts(), intList.toSimpleArray(), mw.getTextures(), mw.getTexturesStartFaces());
			}
			return mw;
		}
		
		public override void  drag(int cx, int cy, IToolOptions options)
		{
			if (!this.enableExtrudeTool())
			{
				if (!this.started2)
				{
					return;
				}
				// Grid snapping is forced for the handle drag and restored afterwards.
				bool snapToGrid = this.comp.getRoot().getTransform().setSnapToGrid(true);
				base.drag(cx, cy, options);
				Vector3Df vector3Df = this.comp.getRoot().getTransform().t();
				this.undoStates();
				// The offset is the negated z translation of the handle, matching the sign flip in
				// OffsetHandle.echo.
				this.calcGeometryStates(-vector3Df.c[2]);
				this.comp.getRoot().getTransform().setSnapToGrid(snapToGrid);
				if (!this.replaceGeometryOp.isEmpty())
				{
					Iterator iterator = this.replaceGeometryOp.getGeometries().iterator();
					while (iterator.hasNext())
					{
						object value = iterator.next();
						// Preview geometry is moved to dynamic buffers before dodo; end moves them
						// back to static.
						this.est.moveBufferObjectToDynamic((IShape)value);
					}
					this.replaceGeometryOp.dodo();
				}
				return;
			}
			this.extrudeTool.drag(cx, cy, options);
		}
		
		public OffsetTool(Editor3DState est) : base(est, new OffsetTool.OffsetHandleCreator())
		{
			// Hovering snaps only to shapes and faces; this filter is used by move's snapper.
			this.snapTargets = new OffsetTool.ShapeFaceSnapTargets(new SnapTargets.SnapTarget[]
			{
				(SnapTargets.SnapTarget.SHAPE),
				(SnapTargets.SnapTarget.FACES)
			});
			((OffsetTool.OffsetHandleCreator)this.getHandleCreator()).offsetTool = this;
			OffsetTool.HandleSnapTargets handleTargets = new OffsetTool.HandleSnapTargets(new SnapTargets.SnapTarget[0]);
			handleTargets.snapTo(new SnapTargets.SnapTarget[]
			{
				(SnapTargets.SnapTarget.SHAPE),
				(SnapTargets.SnapTarget.FACES),
				(SnapTargets.SnapTarget.FEATURES),
				(SnapTargets.SnapTarget.CENTER)
			});
			this.comp = new MoveSnapComponent(est, handleTargets, false);
			this.extrudeTool = new ShapeExtrudeToolGeneralized(est);
			this.snapper = new PushPullSnapper(est);
		}
		
		/// <summary>
		/// Numeric entry, where a single argument is the offset distance. Any other count returns
		/// false.
		/// </summary>
		public override bool  execute(IToolOptions options, bool relative, bool angle, float[] args)
		{
			int num = relative ? 1 : 0;
			int num2 = angle ? 1 : 0;
			if (this.enableExtrudeTool())
			{
				return this.extrudeTool.execute(options, num != 0, num2 != 0, args);
			}
			if (args.Length == 1)
			{
				// The selection is saved because cancel clears it.
				OffsetTool.Selection selection = this.selection;
				this.cancel(options);
				this.selection = selection;
				this.calcGeometryStates(args[0]);
				this.commitOperations();
				this.est.setSelection(Collections.emptySet(), null);
				this.clearState();
				return true;
			}
			return false;
		}
		
		public override bool  begin(int cx, int cy, IToolOptions options)
		{
			// In next-tool mode, activate has already started the offset, so begin just reports
			// success.
			if (this.nextTool != null)
			{
				return true;
			}
			if (this.selection == null)
			{
				return this.enableExtrudeTool() && this.extrudeTool.begin(cx, cy, options);
			}
			int num = base.begin(cx, cy, options) ? 1 : 0;
			if (num != 0)
			{
				this.replaceGeometryOp = null;
				this.deleteOffsetFaceOp = null;
				this.started2 = true;
				// Clearing the selection here is why started2 must already be true: otherwise
				// selectionChanged would refresh the handles.
				this.est.setSelection(Collections.emptySet(), null);
			}
			return num != 0;
		}
		
		public override bool  move(int cx, int cy, IToolOptions options)
		{
			int num = base.move(cx, cy, options) ? 1 : 0;
			if (this.nextTool != null)
			{
				if (!this.started2)
				{
					return num != 0;
				}
				base.drag(cx, cy, options);
				this.undoStates();
				Vector3Df planePosition = this.offsetFacePlane.getPositionOnPlane(cx, cy);
				// Moving away from the face centre shrinks the offset. Example: initial distance 2
				// and current distance 3 give -0.7 × (3 − 2) = −0.7.
				this.calcGeometryStates(-0.7f * (planePosition.sub(this.centerPoint).length() - this.initialCenterDistance));
				if (!this.replaceGeometryOp.isEmpty())
				{
					Iterator iterator = this.replaceGeometryOp.getGeometries().iterator();
					while (iterator.hasNext())
					{
						object value = iterator.next();
						this.est.moveBufferObjectToDynamic((IShape)value);
					}
					this.replaceGeometryOp.dodo();
				}
				return true;
			}
			else
			{
				this.snapper.snap((float)cx, (float)cy, this.snapTargets, options);
				// The extrude tool previews only when the cursor is not on the offset handle and
				// the snapper hit a face.
				if (num == 0 && this.enableExtrudeTool() && this.snapper.getSnapObject() is C3DBufferGeometry.Face)
				{
					this.extrudeTool.setHandlePosition(this.snapper.getSnapPosition());
					this.extrudeTool.setHandleEnabled(true);
					this.extrudeTool.setHoveredObject(this.snapper, options);
					return this.extrudeTool.move(cx, cy, options);
				}
				this.extrudeTool.setHandleEnabled(false);
				this.extrudeTool.cancel(options);
				return num != 0;
			}
		}
		
		public override void  end(int cx, int cy, IToolOptions options)
		{
			if (this.enableExtrudeTool())
			{
				this.extrudeTool.end(cx, cy, options);
				this.est.setUndoMark();
				return;
			}
			if (!this.started2)
			{
				return;
			}
			this.est.moveAllDynamicBufferObjectsToStatic();
			base.end(cx, cy, options);
			if (this.replaceGeometryOp != null)
			{
				this.commitCount++;
				this.commitOperations();
			}
			this.clearState();
			this.refresh(options);
			if (this.nextTool != null)
			{
				this.nextTool.activate();
				// Hands the cursor and the option coordinates to the next tool so it continues
				// from this point.
				this.nextTool.move(cx, cy, options.x(), options.y(), options.z(), 0);
			}
		}
		
		public override void  activate(IToolOptions options)
		{
			base.activate(options);
			this.est.addSelectionChangedListener(this);
			if (this.nextTool != null)
			{
				// In next-tool mode the offset starts at once, without a begin.
				this.started2 = true;
				this.offsetFacePlane = new DrawingPlaneHeuristic(this.est);
				this.selection = this.getSelection();
				if (this.selection == null)
				{
					this.nextTool.activate();
					return;
				}
				this.offsetFacePlane.newPointAdded(true, this.est.lastCursorX, this.est.lastCursorY, Collections.singletonList(new SnapResult(this.selection.offsetFace, SnapResult.SnapType.Face)), null, false);
				this.centerPoint = this.selection.offsetFace.getCenterPosition();
				// The centre is converted to viewport coordinates and then projected onto the
				// plane, so it is compared with cursor positions on that same plane.
				this.centerPoint = this.est.taldaFenViewport(this.centerPoint, null);
				this.centerPoint = new Vector3Df(this.offsetFacePlane.getPositionOnPlane(this.centerPoint.x(), this.centerPoint.y()));
				this.initialCenterDistance = this.centerPoint.sub(this.offsetFacePlane.getPositionOnPlane(this.est.lastCursorX, this.est.lastCursorY)).length();
				return;
			}
			else
			{
				this.comp.activate();
				this.comp.setHandlesVisible(true);
				this.extrudeTool.activate(options);
				return;
			}
		}
		
		public override void  deactivate(IToolOptions options)
		{
			base.deactivate(options);
			this.snapper.unsnap();
			this.est.removeSelectionChangedListener(this);
			// The extrude tool and handle component are activated only when nextTool is null, so
			// they are deactivated only then.
			if (this.nextTool == null)
			{
				this.extrudeTool.deactivate(options);
				this.comp.deactivate();
			}
		}
		
		/// <summary>
		/// While idle, a selection change refreshes the tool, which can recreate the offset handle
		/// through the handle creator.
		/// </summary>
		public void  selectionChanged(SelectionChangedEvent @event)
		{
			if (!this.started2)
			{
				this.refresh(new Options(this.est));
				this.est.redrawScene();
			}
		}
		
		public int  getCommitCount()
		{
			return this.commitCount;
		}

		public void  cyclePushPullHandles(IToolOptions options, int cx, int cy, bool forward)
		{
			int num = forward ? 1 : 0;
			this.extrudeTool.cyclePushPullHandles(options, cx, cy, num != 0);
			// A drag call follows so the change of handle is applied at once.
			this.drag(cx, cy, options);
		}

		public void  setNextTool(ITool nextTool)
		{
			this.nextTool = nextTool;
		}

		
		internal class ShapeFaceSnapTargets : SnapTargets
		{
			
			internal ShapeFaceSnapTargets(params SnapTargets.SnapTarget[] targets) : base(targets)
			{
			}
			
			/// <summary>
			/// Hover snapping accepts only faces and shapes.
			/// </summary>
			public override bool  isValidObject(IC3DIntersectableObject @object)
			{
				return @object is C3DBufferGeometry.Face || @object is IShape;
			}
		}

		
		internal class HandleSnapTargets : SnapTargets
		{
			
			internal HandleSnapTargets(params SnapTargets.SnapTarget[] targets) : base(targets)
			{
			}
			
			/// <summary>
			/// Rejects components whose container is a shape, so the offset handle does not snap
			/// onto shape geometry.
			/// </summary>
			public override bool  isValidSnap(IC3DIntersectableObject @object)
			{
				if (@object is C3DBufferGeometry.Component && ((C3DBufferGeometry.Component)@object).getContainer() is IShape)
				{
					return false;
				}
				return true;
			}
		}

		
		internal sealed class OffsetHandle : MoveSnapHandle
		{
			
			public OffsetHandle(Editor3DState est, MoveSnapComponent component, UI3DMoveAxis axis) : base(est, component, axis)
			{
			}

			
			protected internal override void  echo(IToolCallback tcb, Vector3Df change, float distance, C3DUI3DTransform t, IToolCallback.ToolState state)
			{
				// The reported distance takes the opposite sign of the z change: a positive z
				// gives a negative distance, and a zero z gives zero.
				base.echo(tcb, change, distance * -java.lang.Math.signum(change.z()), t, state);
			}
		}

		
		internal sealed class OffsetHandleCreator : Object, IHandleCreator
		{
			
			
			internal OffsetTool offsetTool;
			
			internal OffsetHandleCreator()
			{
			}

			
			/// <summary>
			/// Ignores position and options; the handle comes from the current selection.
			/// </summary>
			public void  create(Vector3Df position, List result, IToolOptions options)
			{
				this.offsetTool.createHandles(result);
			}
		}

		
		/// <summary>
		/// Passed to the PRT job as its ordinal, so declaration order matters.
		/// </summary>
		internal enum RemainderMode
		{
			ONLY_SHAPE,
			ONLY_REMAINDER,
			ALL
		}

		
		internal sealed partial class Selection : Object
		{
			
			
			internal C3DBufferGeometry.Face offsetFace;
			
			
			/// <summary>
			/// Mesh of the selected face alone; it is the input of the PRT job.
			/// </summary>
			internal MeshWrapper offsetFaceMesh;
			
			
			/// <summary>
			/// Shape mesh taken after the face was deleted. It stays null until deleteFace runs,
			/// and that null check makes the deletion happen only once.
			/// </summary>
			internal MeshWrapper offsetMesh;
			
			
			internal IShape offsetShape;
			
			
			/// <summary>
			/// Mesh of the shape before any change; calcNewGeometry returns it when generation
			/// fails.
			/// </summary>
			internal MeshWrapper initialMesh;
			
			internal DeleteSelectionState deleteFace(Editor3DState est)
			{
				DeleteSelectionState deleteSelectionState = null;
				if (this.offsetMesh == null)
				{
					deleteSelectionState = new DeleteSelectionState(est, Collections.singletonList(this.offsetFace));
					est.commit(deleteSelectionState);
					this.offsetMesh = new MeshWrapper(this.offsetShape);
				}
				return deleteSelectionState;
			}
			
			internal string getName()
			{
				return this.offsetShape.getName();
			}
			
			internal Selection(C3DBufferGeometry.Face face)
			{
				this.offsetFace = face;
				// The face's container must be an IShape, or this cast throws.
				this.offsetShape = (IShape)this.offsetFace.getContainer();
				this.initialMesh = new MeshWrapper(this.offsetShape);
				this.offsetFaceMesh = new MeshWrapper(this.offsetFace, null);
			}
		}
	}
}
