/*
 * Base class for tools that move, rotate or scale the selected mutable objects through an
 * on-screen transform component. The interaction runs in this order. Move picks and highlights a
 * handle. Begin snapshots the selection into a MutableObjectsState and computes bases. Drag lets
 * the handle update ui.Transform, rewrites the current vertices from the start vertices, and calls
 * state.Do. End commits to the editor, drops state and bases, and rebinds. Execute runs the same
 * bind, setup, transform and commit chain in one step, after ExecuteInternal handles numeric
 * input. In non-OBJECT mode with no locked basis, points are transformed about a centroid in a
 * per-object basis; otherwise one element matrix is applied to every vertex.
 */
using com.esri.lib3d;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.util;
using System;

namespace com.esri.tool
{
    abstract class AbstractUITransformTool : AbstractUITool
    {
        /// <summary>
        /// Handle currently under the cursor, or null when there is none. Only RefreshCurrentHandle
        /// changes it.
        /// </summary>
        protected internal UI3DAbstractHandle currentHandle = null;
        /// <summary>
        /// SetupTransform fills these only outside OBJECT mode and when no basis is locked;
        /// otherwise they stay as they were. ResetStateAndBases sets them to null.
        /// </summary>
        protected Matrix4x4f[] boundBases = null;
        protected Matrix4x4f[] boundInverseBases = null;
        /// <summary>
        /// Replaced by each BindTransform call and set to null after a commit.
        /// </summary>
        protected internal MutableObjectsState state = null;
        protected internal readonly UI3DAbstractComponent ui;
        /// <summary>
        /// Mode given at construction. CoordSysMode resolves EDITOR at read time.
        /// </summary>
        private readonly IC3DBasisProvider.CoordinateSystemMode coordSysMode;

        internal AbstractUITransformTool(Editor3DState est
            , UI3DAbstractComponent ui
            , IC3DBasisProvider.CoordinateSystemMode coordSysMode)
            : base(est)
        {
            this.ui = ui;
            this.coordSysMode = coordSysMode;
        }
        internal sealed override void Refresh()
        {
            RefreshInternal();
        }
        internal override void Activate(C3DCursor cursor)
        {
            ui.Activate();
            RefreshInternal();
            ui.Refresh(state, false, CoordSysMode);//needs to happen even when there is no handle set
        }
        internal override void Deactivate(C3DCursor cursor)
        {
            ui.Deactivate();
            // Passing null un-highlights any current handle and resets the cursor to SELECTION.
            RefreshCurrentHandle(null);
            RefreshInternal();
        }
        abstract internal bool ExecuteInternal(C3DCursor cursor, bool relative, float[] args);
        /// <summary>
        /// Keeps currentHandle and its Selected highlight in step with the picked handle, and
        /// returns whether a handle is now current. Null clears the handle, switching the cursor to
        /// SELECTION only if one was set. Re-picking the same handle does nothing. A different
        /// handle moves the highlight. A first handle also switches the cursor to HANDLE. The
        /// cursor stays HANDLE when switching between handles.
        /// </summary>
        private bool RefreshCurrentHandle(UI3DAbstractHandle handle)
        {
            if (handle == null)
            {
                if (currentHandle != null)
                {
                    currentHandle.Selected = false;
                    est.Cursor = ToolCursor.SELECTION;
                }
                currentHandle = null;
                return false;
            }
            if (currentHandle != null)
            {
                if (handle != currentHandle)
                {// operates on acetate
                    currentHandle.Selected = false;
                    currentHandle = handle;
                    currentHandle.Selected = true;
                }
            }
            else
            {
                currentHandle = handle;
                // operates on acetate
                currentHandle.Selected = true;
                est.Cursor = ToolCursor.HANDLE;
            }
            return true;
        }
        internal override bool Move(C3DCursor cursor)
        {
            // The UI is refreshed with true before picking, so the pick works on the refreshed
            // component. The result is true while the cursor is over a handle.
            ui.Refresh(state, true, CoordSysMode);
            return RefreshCurrentHandle(ui.PickHandle(cursor));
        }
        internal override bool Begin(C3DCursor cursor)
        {
            if (currentHandle == null)
            {// shouldn't happen
                return false;
            }
            // Order matters: BindTransform snapshots the selected objects, SetupTransform computes
            // bases for that snapshot, and only then does the handle start its gesture.
            BindTransform();
            SetupTransform(CoordSysMode);
            currentHandle.Begin(cursor);
            return true;
        }
        internal override bool Drag(C3DCursor cursor)
        {
            // Without a locked basis and outside OBJECT mode a drag needs the bases from
            // SetupTransform; without them nothing is changed.
            if (currentHandle == null
                  || cursor.ViewMode == IViewportSupport.Mode.STEREO
                  || (boundBases == null && est.LockedCoordSystemBasis == null
                      && CoordSysMode != IC3DBasisProvider.CoordinateSystemMode.OBJECT))
            { // shouldn't happen
                return false;
            }

            // The handle's drag updates ui.Transform, which DoTransform reads. Every drag
            // recomputes from the start vertices, so successive drags do not compound; state.Do is
            // called once the vertices are rewritten.
            currentHandle.Drag(cursor);
            DoTransform();
            state.Do();
            ui.Render();
            return true;
        }
        internal override bool End(C3DCursor cursor)
        {
            if (currentHandle == null)
            {// shouldn't happen
                return false;
            }
            // The commit happens before the handle ends. Refresh then rebinds a fresh state, since
            // CommitTransform set it to null.
            CommitTransform(cursor);
            currentHandle.End(cursor);
            Refresh();
            return true;
        }
        internal sealed override bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args)
        {
            // The result of ExecuteInternal is returned, but the transform chain runs either way.
            // BindTransform is called twice: first to snapshot for the transform, then again
            // because the commit set state to null and ui.Refresh needs a new one.
            bool result = ExecuteInternal(cursor, relative, args);
            BindTransform();
            SetupTransform(CoordSysMode);
            DoTransform();
            CommitTransform(cursor);
            BindTransform();
            ui.Refresh(state, false, CoordSysMode);//needs to happen even when there is no handle set
            est.RedrawScene();
            return result;
        }
        internal IC3DBasisProvider.CoordinateSystemMode CoordSysMode
        {
            get
            {
                // EDITOR is resolved on every read: WORLD when the grid is enabled, OBJECT when it
                // is not. Any other mode is returned unchanged.
                if( coordSysMode == IC3DBasisProvider.CoordinateSystemMode.EDITOR )
                {
                    if( !est.GridEnabled )
                        return IC3DBasisProvider.CoordinateSystemMode.OBJECT;
                    else return IC3DBasisProvider.CoordinateSystemMode.WORLD;
                }
                else return coordSysMode;
            }
        }
        /// Refresh state, then update UI and resulting geometry based on state
        internal virtual void RefreshInternal()
        {
            BindTransform();
            ui.Refresh(state, false, CoordSysMode);
        }
        internal virtual void BindTransform()
        {
            // Each call builds a new state from the current selection, discarding the previous
            // state without committing it.
            state = new MutableObjectsState(est.SelectedMutableObjects);
        }
        /// assumes that BindTransform has been applied
        internal void SetupTransform(IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            SetupTransform(est, state, ref boundBases, ref boundInverseBases, coordSysMode);
        }
        protected static void SetupTransform(Editor3DState est
            , MutableObjectsState state
            , ref Matrix4x4f[] boundBases
            , ref Matrix4x4f[] boundInverseBases
            , IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            // In OBJECT mode, or with a locked basis, the arrays are left untouched and
            // DoTransform uses ElementTransform instead.
            if (est.LockedCoordSystemBasis == null
                && coordSysMode != IC3DBasisProvider.CoordinateSystemMode.OBJECT)
            {
                IC3DMutableObject[] boundObjects = state.BoundObjects;
                boundBases = new Matrix4x4f[boundObjects.Length];
                boundInverseBases = new Matrix4x4f[boundObjects.Length];
                for (int i = 0; i < boundObjects.Length; i++)
                {
                    boundBases[i] = boundObjects[i].GetBasisTransformation(coordSysMode);
                    try
                    {
                        // If CreateInverse throws, a warning is logged and both the basis and its
                        // inverse become identity. The transform then applies with no change of
                        // basis for that entry.
                        boundInverseBases[i] = boundBases[i].CreateInverse();
                    }
                    catch (Exception)
                    {
                        Editor3DState.Warning("Noninvertible basis provided.");
                        boundInverseBases[i] = boundBases[i] = Matrix4x4f.Identity();
                    }
                }
            }
        }
        /// assumes that setupTransform has been applied
        virtual internal void DoTransform()
        {
            DoTransform(est, state, ui.Transform, boundBases, boundInverseBases, CoordSysMode);
        }

        internal static void DoTransform(
            Editor3DState est
            , MutableObjectsState state
            , C3DUI3DTransform uiTrans
            , Matrix4x4f[] boundBases
            , Matrix4x4f[] boundInverseBases
            , IC3DBasisProvider.CoordinateSystemMode coordSysMode
            )
        {
            // The start buffer is only read and the current buffer is overwritten. The result
            // therefore depends only on the start vertices and the present UI transform.
            var startBuf = state.StartVertices;
            var currBuf = state.CurrentVertices;
            float[] pstart = new float[3];
            float[] pout = new float[3];
            int[] counts = state.Counts;
            // Transformation logic copied from UI3DDefaultTransform.makeCurrentMatrix()
            if (est.LockedCoordSystemBasis == null
                && coordSysMode != IC3DBasisProvider.CoordinateSystemMode.OBJECT)
            {
                Vector3Df boundCenter = new Vector3Df();
                Matrix4x4f boundCurrent = new Matrix4x4f();
                Matrix4x4f tmp = new Matrix4x4f();
                int basePntIdx = 0;
                int boundPntsNum = 0;//size of points array of each of bound objects
                // idx advances by two, and counts and boundBases are read at that same idx. The
                // float range for each pass runs from basePntIdx up to boundPntsNum. For example,
                // with counts[0]=4 and counts[2]=2, the first pass covers floats 0 to 11 and the
                // second covers 12 to 17.
                for (int idx = 0; idx < state.BoundObjects.Length; idx++, idx++)
                {//ObjectsWithState has the objects as pairs of start+current so only need to process every other entry
                    boundPntsNum += 3 * counts[idx];
                    // The centroid is taken over this pass's start points and becomes the pivot
                    // for rotation and scale.
                    GeometryUtilities.Centroid3D(startBuf, basePntIdx, boundPntsNum, boundCenter.c);
                    //current = center * bases[idx] * START_TRANS * START_R * START_Scale * bases[idx] ** * -center;
                    Matrix4x4f bases = boundBases[idx];
                    Vector3Df Trans = uiTrans.T;
                    Vector3Df R = uiTrans.R;
                    Vector3Df Scale = uiTrans.S;
                    boundCurrent.SetTranslate(boundCenter.c[0], boundCenter.c[1], boundCenter.c[2]);
                    boundCurrent.Multiply(bases);
                    boundCurrent.Translate(Trans.c[0], Trans.c[1], Trans.c[2], tmp);
                    // Angles in uiTrans.R are in degrees and are converted to radians here; for
                    // example, 90 becomes π/2. tmp is scratch space shared by these calls.
                    boundCurrent.Rotate(Math.PI * R.c[0] / 180, 1, 0, 0, tmp);
                    boundCurrent.Rotate(Math.PI * R.c[1] / 180, 0, 1, 0, tmp);
                    boundCurrent.Rotate(Math.PI * R.c[2] / 180, 0, 0, 1, tmp);
                    boundCurrent.Scale(Scale.c[0], Scale.c[1], Scale.c[2], tmp);
                    boundCurrent.Multiply(boundInverseBases[idx]);
                    boundCurrent.Translate(-(boundCenter.c[0]), -(boundCenter.c[1]), -(boundCenter.c[2]), tmp);
                    for (; basePntIdx < boundPntsNum; basePntIdx += 3)
                    {
                        pstart[0] = startBuf[basePntIdx];
                        pstart[1] = startBuf[basePntIdx + 1];
                        pstart[2] = startBuf[basePntIdx + 2];
                        boundCurrent.Multiply3(pstart, pout);
                        currBuf[basePntIdx] = pout[0];
                        currBuf[basePntIdx + 1] = pout[1];
                        currBuf[basePntIdx + 2] = pout[2];
                    }
                }
            }
            else
            {
                // One element matrix is applied to every vertex, with no per-object centroid or
                // basis.
                Matrix4x4f elementTransform = uiTrans.ElementTransform;
                for (int idx = 0; idx < currBuf.Length; idx += 3)
                {
                    pstart[0] = startBuf[idx];
                    pstart[1] = startBuf[idx + 1];
                    pstart[2] = startBuf[idx + 2];
                    elementTransform.Multiply3(pstart, pout);
                    currBuf[idx] = pout[0];
                    currBuf[idx + 1] = pout[1];
                    currBuf[idx + 2] = pout[2];
                }
            }
        }

        internal virtual void CommitTransform(C3DCursor cursor)
        {
            // Hands the state to the editor and then drops state and bases, so the next gesture
            // must bind again.
            est.Commit(state);
            ResetStateAndBases();
        }
        internal virtual void ResetStateAndBases()
        {
            state = null;
            boundBases = null;
            boundInverseBases = null;
        }
        internal bool HasActiveHandle => currentHandle != null;

    }
}
