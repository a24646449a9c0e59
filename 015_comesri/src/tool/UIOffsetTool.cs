/*
 * Implements an interactive face-offset tool. When a face is selected it places one offset handle
 * at the midpoint of the face's first edge. Dragging that handle, or moving the cursor when a
 * follow-up tool is set, recomputes the shape: the face is deleted, a PRT setback job runs on that
 * face's mesh, and the result is merged back into the shape. Each step undoes the previous
 * preview, recalculates with the new distance and applies a ReplaceShapeGeometryState in dynamic
 * buffers; End commits it and Cancel undoes it. With nothing selected and no follow-up tool,
 * Begin, Drag, End and Execute go to a generalized extrude tool, and Move hovers that tool over
 * snapped faces.
 */
using System;
using System.Collections.Generic;

namespace com.esri.tool
{

	using Vector3Df = com.esri.math.Vector3Df;
	using CGAUtilities = com.esri.cga.CGAUtilities;
	using C3DBufferGeometry = com.esri.lib3d.buffers.C3DBufferGeometry;
	using IC3DGeometryContainer = com.esri.lib3d.buffers.IC3DGeometryContainer;
	using IC3DIntersectableObject = com.esri.lib3d.IC3DIntersectableObject;
	using AbstractShapeOperationState = com.esri.lib3d.AbstractShapeOperationState;
	using AbstractUITool = com.esri.lib3d.ui.AbstractUITool;
	using Style = com.esri.lib3d.ui.Style;
	using UIMultiHandleTool = com.esri.lib3d.ui.UIMultiHandleTool;
	using IC3DBasisProvider = com.esri.lib3d.trans.IC3DBasisProvider;
	using SnapResult = com.esri.lib3d.snapper.SnapResult;
	using SnapTargets = com.esri.lib3d.snapper.SnapTargets;
	using Snapper = com.esri.lib3d.snapper.Snapper;
	using IHandleCreator = com.esri.lib3d.ui3d.IHandleCreator;
	using IUI3DHandle = com.esri.lib3d.ui3d.IUI3DHandle;
	using MoveSnapComponent = com.esri.lib3d.ui3d.MoveSnapComponent;
	using MoveSnapHandle = com.esri.lib3d.ui3d.MoveSnapHandle;
	using UI3DMoveAxis = com.esri.lib3d.ui3d.UI3DMoveAxis;
	using CollectionUtilities = com.esri.collections.CollectionUtilities;
	using IntList = com.esri.collections.IntList;
	using com.esri.shape;
	using com.esri.shape.mouse;
	using ReplaceShapeGeometryState = com.esri.shape.ReplaceShapeGeometryState;
	using ToolShape = com.esri.shape.ToolShape;
	using Editor3DState = com.esri.tool.impl.Editor3DState;
	using MeshWrapper = com.esri.prt.MeshWrapper;
	using PRTGenerator = com.esri.prt.PRTGenerator;
	using PRTJob = com.esri.prt.PRTJob;
	using PRTResult = com.esri.prt.PRTResult;
	using IMeshWrapper = com.esri.prt.IMeshWrapper;

	internal sealed class UIOffsetTool : UIMultiHandleTool
	{
		/// <summary>
		/// Handle of the highlight polyline drawn for positive offsets; 0 means none exists, and a
		/// nonzero handle is disposed before a new one is made and when state is cleared.
		/// </summary>
		private int outline = 0;
		/// <summary>
		/// When set, the tool runs in follow-up mode: the offset follows plain cursor movement from
		/// Activate onward, and End or Cancel hand control to this tool.
		/// </summary>
		private AbstractTool nextTool = null;
		/// <summary>
		/// Plane fitted to the selected face in Activate, only in follow-up mode; Move projects the
		/// cursor onto it.
		/// </summary>
		private DrawingPlaneHeuristic offsetFacePlane;
		/// <summary>
		/// Face center projected onto offsetFacePlane; together with initialCenterDistance it turns
		/// cursor distance into an offset in Move.
		/// </summary>
		private Vector3Df centerPoint;
		/// <summary>
		/// Distance on the plane from the center to the cursor at activation, so the follow-up
		/// offset starts at zero.
		/// </summary>
		private float initialCenterDistance;

		/// <summary>
		/// Move component that owns the single offset handle; the Z part of its transform's
		/// translation is read as the drag offset.
		/// </summary>
		private readonly MoveSnapComponent comp;

		/// <summary>
		/// Targets for the hover snapper in Move, accepting only buffer faces and tool shapes.
		/// </summary>
		private readonly SnapTargets snapTargets = new SnapTargetsAnonymousInnerClass();

		/// <summary>
		/// Preview replacement of the selected shape's geometry for the current offset; rebuilt on
		/// every recalculation and committed in End or Execute.
		/// </summary>
		private ReplaceShapeGeometryState replaceGeometryOp;
		/// <summary>
		/// Holds the face deletion only after the recalculation that performed it; later
		/// recalculations set it to null because Selection.DeleteFace deletes once, so UndoStates
		/// then undoes replaceGeometryOp instead.
		/// </summary>
		private DeleteSelectionState deleteOffsetFaceOp;

		/// <summary>
		/// True while an offset is in progress, set by Begin or by Activate in follow-up mode and
		/// reset by ClearState; it gates Drag and End and turns off extrude delegation.
		/// </summary>
		private bool started2 = false;

		private float currentOffset;

		/// <summary>
		/// Cast to int and passed to the PRT job as SETBACK_REMAINDER; negative offsets use ALL,
		/// others ONLY_SHAPE.
		/// </summary>
		internal enum RemainderMode
		{
			ONLY_SHAPE,
			ONLY_REMAINDER,
			ALL
		}

		/// <summary>
		/// Receives the input whenever EnableExtrudeTool holds.
		/// </summary>
		private readonly ShapeExtrudeTool extrudeTool;

		private Selection selection;

		/// <summary>
		/// Finds the hovered face in Move for the extrude tool.
		/// </summary>
		private readonly Snapper snapper;

		/// <summary>
		/// The handle creator is built before this instance exists, so its back reference is set
		/// here; the move component snaps to shapes, faces, features and centers but rejects
		/// components of tool shapes.
		/// </summary>
		internal UIOffsetTool(Editor3DState est) : base(est, new OffsetHandleCreator())
		{
			((OffsetHandleCreator)HandleCreator).offsetTool = this;

			SnapTargets sht = new SnapTargetsAnonymousInnerClass2();
			sht.SnapTo(new SnapTargets.SnapTarget[] {SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES, SnapTargets.SnapTarget.FEATURES, SnapTargets.SnapTarget.CENTER});

			comp = new MoveSnapComponent(est, sht, false);

			extrudeTool = new ShapeExtrudeToolGeneralized(est);
			snapper = new com.esri.lib3d.snapper.PushPullSnapper(est);
		}

		/// <summary>
		/// Setting it before Activate switches the tool to follow-up mode.
		/// </summary>
		internal AbstractTool NextTool
		{
			set => nextTool = value;
			get => nextTool;
		}

		private sealed class SnapTargetsAnonymousInnerClass : SnapTargets
		{
			public SnapTargetsAnonymousInnerClass() : base(new SnapTargets.SnapTarget[] {SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES})
			{
			}

			internal override bool IsValidObject(IC3DIntersectableObject obj)
			{
				return obj is C3DBufferGeometry.Face || obj is ToolShape;
			}
		}

		private sealed class SnapTargetsAnonymousInnerClass2 : SnapTargets
		{
			public SnapTargetsAnonymousInnerClass2() : base(Array.Empty<SnapTargets.SnapTarget>())
			{
			}

			/// <summary>
			/// Rejects any buffer component whose container is a tool shape, so moving the handle
			/// never snaps onto a tool shape's own parts; everything else is allowed.
			/// </summary>
			internal override bool IsValidSnap(IC3DIntersectableObject obj)
			{
				if (obj is C3DBufferGeometry.Component co && co.Container is ToolShape)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Places the handle at the midpoint of the selected face's first edge in the face's object
		/// basis, e.g. edge ends (0,0,0) and (2,0,0) put it at (1,0,0). It also stores the
		/// selection that Begin later relies on. Without a selected face all handles are removed
		/// and none are returned.
		/// </summary>
		private void CreateHandles(IList<IUI3DHandle> result)
		{
			selection = CurrentSelection;
			if (selection != null)
			{
				C3DBufferGeometry.Edge @base = selection.offsetFace.GetEdge(0);
				Vector3Df p0 = @base.GetVertex(0).Position;
				Vector3Df p1 = @base.GetVertex(1).Position;

				comp.SetPosition(p0.Add(p1).MulEq(0.5f), false);
				comp.SetBasis(selection.offsetFace.GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode.OBJECT), true);

				OffsetHandle h = new OffsetHandle(est, comp, UI3DMoveAxis.OFFSET);

				// Old handles are removed so the component holds only this one.
				comp.RemoveHandles();
				comp.AddHandle(h);

				result.Add(h);
			}
			else
			{
				comp.RemoveHandles();
			}
		}

		private sealed class OffsetHandleCreator : IHandleCreator
		{
			internal UIOffsetTool offsetTool;

			void IHandleCreator.Create(Vector3Df position, IList<IUI3DHandle> result, ToolOptions options)
			{
				offsetTool.CreateHandles(result);
			}
		}

		internal sealed class OffsetHandle : MoveSnapHandle
		{
			public OffsetHandle(Editor3DState est, MoveSnapComponent component, UI3DMoveAxis axis) : base(est, component, axis)
			{
			}
		}

		/// <summary>
		/// Captures one face pick: the face, its shape, the shape's mesh before editing, a mesh of
		/// only the face, and, once the face is deleted, the shape's remaining mesh.
		/// </summary>
		internal sealed class Selection
		{
			internal C3DBufferGeometry.Face offsetFace;
			internal MeshWrapper offsetFaceMesh;
			internal MeshWrapper offsetMesh = null;
			internal ToolShape offsetShape;
			internal MeshWrapper initialMesh;

			internal Selection(C3DBufferGeometry.Face face)
			{
				offsetFace = face;
				offsetShape = (ToolShape) offsetFace.Container;
				initialMesh = new MeshWrapper(offsetShape);
				offsetFaceMesh = new MeshWrapper(offsetFace, null);
			}

			/// <summary>
			/// Only the first call deletes the face, commits that deletion and captures the
			/// remaining mesh; later calls do nothing and return null.
			/// </summary>
			internal DeleteSelectionState DeleteFace(Editor3DState est)
			{
				DeleteSelectionState op = null;
				if (offsetMesh == null)
				{
					op = new DeleteSelectionState(est, CollectionUtilities.SingletonList<ISelectable>(offsetFace));
					est.Commit(op);
					offsetMesh = new MeshWrapper(offsetShape);
				}

				return op;
			}

			internal string Name
			{
				get { return offsetShape.Name; }
			}
		}

		/// <summary>
		/// With exactly one argument it cancels any live preview but keeps the selection,
		/// recalculates with that distance, commits, and clears selection and state. Any other
		/// argument count returns false.
		/// </summary>
		internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
		{
			if (EnableExtrudeTool)
			{
				return extrudeTool.Execute(options, relative, angle, args);
			}

			if (args.Length == 1)
			{
				// Cancel clears the selection through ClearState, so it is saved and restored
				// around the call.
				Selection s = selection;
				Cancel(options);
				selection = s;
				this.CalcGeometryStates(args[0]);
				CommitOperations();
				est.ClearSelection();
				ClearState();
				return true;
			}
			return false;
		}

		internal void CyclePushPullHandles(ToolOptions options, int cx, int cy, bool forward)
		{
			extrudeTool.CyclePushPullHandles(options, cx, cy, forward);
			Drag(cx, cy, options);
		}

		/// <summary>
		/// In follow-up mode the offset already started in Activate, so this returns true. Without
		/// a selected face only the extrude tool may start. After a successful base Begin, stale
		/// operations are dropped and the editor selection is cleared.
		/// </summary>
		internal override bool Begin(int cx, int cy, ToolOptions options)
		{
			if (nextTool != null)
			{
				return true;
			}
			if (selection == null)
			{
				return EnableExtrudeTool && extrudeTool.Begin(cx, cy, options);
			}
			bool bb = base.Begin(cx, cy, options);

			if (bb)
			{
				replaceGeometryOp = null;
				deleteOffsetFaceOp = null;
				started2 = true;
				est.ClearSelection();
			}

			return bb;
		}

		/// <summary>
		/// Reads the handle's translation with grid snapping forced on, undoes the previous preview
		/// and recalculates with the negated Z, e.g. a handle moved +0.5 along the face's Z gives
		/// offset -0.5 and RemainderMode.ALL. The replacement's shapes move to dynamic buffers
		/// before it is applied.
		/// </summary>
		internal override bool Drag(int cx, int cy, ToolOptions options)
		{
			if (EnableExtrudeTool)
			{
				return extrudeTool.Drag(cx, cy, options);
			}
			if (!started2)
			{
				return false;
			}

			bool oldSnap = comp.Transform.SetSnapToGrid(true);

			base.Drag(cx, cy, options);
			Vector3Df t = comp.Transform.T;

			// The previous preview is undone first so successive previews do not pile up on the
			// shape.
			UndoStates();
			CalcGeometryStates(-t.c[2]);

			comp.Transform.SetSnapToGrid(oldSnap);

			if (!replaceGeometryOp.IsEmpty)
			{
				foreach (ToolShape a in replaceGeometryOp.Geometries)
				{
					est.MoveBufferObjectToDynamic(a);
				}

				replaceGeometryOp.Do();
			}

			return true;
		}

		/// <summary>
		/// In follow-up mode the offset is -0.7 times the change in on-plane cursor distance from
		/// the projected center, e.g. 2 units farther than at activation gives -1.4. Otherwise the
		/// snapper looks for a face, and if the base move did not handle the event the extrude
		/// handle is placed there; in every other case the extrude handle is hidden and cancelled.
		/// </summary>
		internal override bool Move(int cx, int cy, ToolOptions options)
		{
			var b = base.Move(cx, cy, options);
			if (nextTool != null)
			{
				if (!started2)
				{
					return b;
				}

				// Set selection size using 2D motion. We move the face along its Z axis.
				base.Drag(cx, cy, options);

				UndoStates();
				Vector3Df p = offsetFacePlane.GetPositionOnPlane(cx, cy);
				CalcGeometryStates(-0.7f * (p.Sub(centerPoint).Length - initialCenterDistance));

				if (!replaceGeometryOp.IsEmpty)
				{
					foreach (ToolShape a in replaceGeometryOp.Geometries)
					{
						est.MoveBufferObjectToDynamic(a);
					}

					replaceGeometryOp.Do();
				}

				return true;
			}
			this.snapper.Snap(cx, cy, snapTargets, options);
			if (!b && this.EnableExtrudeTool && this.snapper.SnapObject is C3DBufferGeometry.Face)
			{
				this.extrudeTool.HandlePosition = this.snapper.SnapPosition;
				this.extrudeTool.HandleEnabled = true;
				this.extrudeTool.SetHoveredObject(this.snapper, options);
				return this.extrudeTool.Move(cx, cy, options);
			}
			this.extrudeTool.HandleEnabled = false;
			this.extrudeTool.Cancel(options);
			return b;
		}

		/// <summary>
		/// Reverts the newest preview step: the face deletion if the last recalculation performed
		/// it, otherwise a non-empty replacement through the editor's undo.
		/// </summary>
		private void UndoStates()
		{
			if (deleteOffsetFaceOp != null)
			{
				deleteOffsetFaceOp.Undo();
			}
			else if (replaceGeometryOp != null && !replaceGeometryOp.IsEmpty)
			{
				est.Undo(replaceGeometryOp);
			}
		}

		/// <summary>
		/// Negative offsets ask for RemainderMode.ALL, zero or positive ones for ONLY_SHAPE; the
		/// mesh becomes a new replacement for the selected shape that is not yet applied.
		/// </summary>
		private MeshWrapper CalcGeometryStates(float offset)
		{
			currentOffset = offset;
			MeshWrapper mw = CalcNewGeometry(currentOffset, offset < 0 ? RemainderMode.ALL : RemainderMode.ONLY_SHAPE);
			replaceGeometryOp = new ReplaceShapeGeometryState(est, selection.offsetShape, mw);
			return mw;
		}

		/// <summary>
		/// Moves dynamic buffers back to static, commits any preview, resets state, refreshes
		/// handles and, in follow-up mode, activates the next tool at the end position. In extrude
		/// mode it only ends the extrude tool and sets an undo mark.
		/// </summary>
		internal override bool End(int cx, int cy, ToolOptions options)
		{
			if (EnableExtrudeTool)
			{
				this.extrudeTool.End(cx, cy, options);
				est.SetUndoMark();
				return true;
			}
			if (!started2)
			{
				return false;
			}

			est.MoveAllDynamicBufferObjectsToStatic();

			base.End(cx, cy, options);

			if (replaceGeometryOp != null)
			{
				CommitOperations();
			}

			ClearState();
			Refresh(options);

			if (nextTool != null)
			{
				nextTool.Activate();
				nextTool.Move(cx, cy, options.X, options.Y, options.Z, 0);
			}

			return true;
		}

		private void ClearState()
		{
			currentHandle = null;
			replaceGeometryOp = null;
			deleteOffsetFaceOp = null;
			started2 = false;
			currentOffset = 0;
			selection = null;

			if (outline != 0)
			{
				est.Dispose(outline, true);
				outline = 0;
			}
		}

		/// <summary>
		/// Commits the replacement and converts to composite only when the replacement is not
		/// empty.
		/// </summary>
		private void CommitOperations()
		{
			if (replaceGeometryOp.IsEmpty)
			{
				return;
			}

			if (replaceGeometryOp != null)
			{
				est.Commit(replaceGeometryOp);
			}

			est.ConvertToComposite();
		}

		/// <summary>
		/// Wraps the first face met while iterating the editor selection, or returns null when
		/// there is none; each read builds a new Selection with new meshes.
		/// </summary>
		internal Selection CurrentSelection
		{
			get
			{
				foreach (ISelectable s in est.Selection)
				{
					if (s is C3DBufferGeometry.Face gf)
					{
						return new Selection(gf);
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Extrusion applies only outside follow-up mode, with nothing selected and no offset
		/// running.
		/// </summary>
		private bool EnableExtrudeTool => nextTool == null && est.Selection.Count == 0 && !started2;

		/// <summary>
		/// Undoes the live preview and clears state; in follow-up mode it then hands control to the
		/// next tool at the last cursor position without world coordinates.
		/// </summary>
		internal override void Cancel(ToolOptions options)
		{
			base.Cancel(options);
			extrudeTool.Cancel(options);
			est.MoveAllDynamicBufferObjectsToStatic();

			UndoStates();
			ClearState();

			if (nextTool != null)
			{
				nextTool.Activate();
				nextTool.Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, 0);
			}
		}

		/// <summary>
		/// In follow-up mode the offset starts at once: the plane is fitted to the selected face at
		/// the cursor, and the face center goes through TaldaFenViewport and is projected back onto
		/// that plane so it compares with projected cursor points. Without a selected face control
		/// passes straight to the next tool.
		/// </summary>
		internal override void Activate(ToolOptions options)
		{
			base.Activate(options);
			est.SelectionChanged += new Editor3DState.SelectionChangedEventHandler(this.Est_SelectionChanged);
			if (nextTool != null)
			{
				started2 = true;
				offsetFacePlane = new DrawingPlaneHeuristic(est);
				selection = CurrentSelection;
				if (selection == null)
				{
					nextTool.Activate();
					return;
				}
				offsetFacePlane.NewPointAdded(true, est.lastCursorX, est.lastCursorY, CollectionUtilities.SingletonList(new SnapResult(selection.offsetFace, SnapResult.SnapType.FACE)), null, false);
				centerPoint = selection.offsetFace.CenterPosition;
				centerPoint = est.TaldaFenViewport(centerPoint, null);
				centerPoint = new Vector3Df(offsetFacePlane.GetPositionOnPlane(centerPoint.X, centerPoint.Y));
				initialCenterDistance = centerPoint.Sub(offsetFacePlane.GetPositionOnPlane(est.lastCursorX, est.lastCursorY)).Length;
				return;
			}
			comp.Activate();
			comp.HandlesVisible = true;
			this.extrudeTool.Activate(options);
		}

		/// <summary>
		/// Refreshes handles on selection changes only while no offset runs, so an ongoing offset
		/// keeps its handle.
		/// </summary>
		private void Est_SelectionChanged(object sender, ISet<ISelectable> selection)
		{
			if (!this.started2)
			{
				Refresh(new ToolOptions());
				est.RedrawScene();
			}
		}

		/// <summary>
		/// The handle component and extrude tool are deactivated only outside follow-up mode,
		/// matching Activate.
		/// </summary>
		internal override void Deactivate(ToolOptions options)
		{
			base.Deactivate(options);
			this.snapper.Unsnap();
			est.SelectionChanged -= new Editor3DState.SelectionChangedEventHandler(this.Est_SelectionChanged);
			if (nextTool == null)
			{
				extrudeTool.Deactivate(options);
				comp.Deactivate();
			}
		}

		/// <summary>
		/// Deletes the face if not yet done, runs a PRT job on the face's mesh with start rule
		/// SETBACK_SAME and the remainder mode and dist as attributes, and merges the outputs under
		/// the shape's name. A positive dist with a result also draws an outline. The result, with
		/// holes added as faces, is merged with the shape's remaining mesh; with no PRT result the
		/// initial mesh is returned.
		/// </summary>
		private MeshWrapper CalcNewGeometry(float dist, RemainderMode remainder)
		{
			deleteOffsetFaceOp = selection.DeleteFace(est);

			PRTJob job = new PRTJob(selection.offsetFaceMesh, "__editor3d__.cgb");
			job[CGAUtilities.RULE_PREFIX + "SETBACK_REMAINDER"] = (int) remainder;
			job[CGAUtilities.RULE_PREFIX + "SETBACK_FACE"] = 0;
			job[CGAUtilities.RULE_PREFIX + "SETBACK_SAME_ATTR"] = dist;
			job.StartRule = "SETBACK_SAME";

			// The previous outline is disposed so at most one exists.
			if (outline != 0)
			{
				est.Dispose(outline, true);
				outline = 0;
			}

			PRTResult[] result = PRTGenerator.RunPRT(est, job);
			MeshWrapper mw = null;
			if (result != null)
			{
				MeshWrapper[] mws = CGAUtilities.GetGeometry(result);
				mw = MeshWrapper.Merge(est, selection.Name, mws, true);
			}

			if (dist > 0 && mw != null)
			{
				Vector3Df[] vs = GetPoints(mw);
				if (vs.Length >= 3)
				{
					outline = est.CreatePolyline(CollectionUtilities.Singleton(Style.COL_HIGHLIGHT), vs);
					est.Add(outline, est.RENDER);
					est.RedrawScene();
				}
			}

			if (mw != null)
			{
				return MeshWrapper.MergeMeshWrappers(selection.Name, new MeshWrapper[] {AddHolesAsFaces(mw), selection.offsetMesh});
			}
#pragma warning disable 612, 618
			return selection.initialMesh;
#pragma warning restore 612, 618
		}

		/// <summary>
		/// Collects the vertices indexed by every face after the first, reading indices from the
		/// end of the first face onward, and repeats the first point to close the loop; e.g. face
		/// counts {4, 4} give 4 points plus the repeat, 5 in all. Returns an empty array when those
		/// faces have 3 or fewer indices in total.
		/// </summary>
		private static Vector3Df[] GetPoints(MeshWrapper m)
		{
			float[] vertices = m.Vertices;
			int[] faceCounts = m.FaceCounts;
			int[] indices = m.Indices[0];
			int totalCount = 0;
			for (int i = 1; i < faceCounts.Length; i++)
			{
				totalCount += faceCounts[i];
			}

			if (totalCount > 3)
			{
				Vector3Df[] ret = new Vector3Df[totalCount + 1];
				for (int i = 0; i < ret.Length - 1; i++)
				{
					// Each index selects three consecutive floats of the vertex array.
					ret[i] = new Vector3Df(vertices, indices[faceCounts[0] + i] * 3);
				}
				ret[ret.Length - 1] = ret[0];
				return ret;
			}
			return Array.Empty<Vector3Df>();
		}

		/// <summary>
		/// For a mesh with holes, copies the holes array, appends each entry found by the scan
		/// followed by -1, and rebuilds the mesh with that list; a mesh without holes is returned
		/// unchanged.
		/// </summary>
		private static MeshWrapper AddHolesAsFaces(MeshWrapper mw)
		{
			if (mw.HasHoles)
			{
				int[] holes = mw.Holes;
#pragma warning disable 612, 618
				IntList h = new IntList(holes);
#pragma warning restore 612, 618
				for (int i = 0; i < holes.Length; i++)
				{
					while (holes[++i] != -1)
					{
						h.Add(holes[i]);
						h.Add(-1);
					}
				}
				return new MeshWrapper(mw.Name, mw.Vertices, mw.VIndices, mw.TexCoords, mw.TcIndices, mw.Counts, h.ToArray(), mw.Materials, mw.MaterialStartFaces);
			}
			return mw;
		}
	}
}
