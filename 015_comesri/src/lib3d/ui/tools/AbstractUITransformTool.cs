/*
 * Base for tools that move the selected objects with 3D handles. Move picks and highlights a
 * handle. Begin snapshots the selection into a MutableObjectsState and prepares per-object bases,
 * Drag rewrites the current vertices from the start vertices through ui.Transform, and End commits
 * them through est.Commit and clears the state. Execute runs the same bind, setup, transform and
 * commit steps without the pointer, after ExecuteInternal has applied the numeric arguments. When
 * the basis is not locked and the mode is not DEFAULT, each object is transformed about its own
 * centroid in its own basis; otherwise one ElementTransform is applied to every vertex.
 */
using System;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;

namespace com.esri.lib3d.ui.tools
{
    internal abstract class AbstractUITransformTool : AbstractUITool
    {
        protected internal IUI3DHandle currentHandle;
        protected internal MutableObjectsState state;
        protected internal readonly UI3DAbstractComponent ui;

        /// <summary>
        /// Set by SetupTransform only when no basis is locked and the mode is not DEFAULT;
        /// otherwise they keep their previous value, which ResetStateAndBases sets to null.
        /// </summary>
        private Matrix4x4f[] boundBases;
        private Matrix4x4f[] boundInverseBases;

        /// <summary>
        /// EDITOR means the mode is read from est.CoordSystemMode each time, through CoordSysMode.
        /// </summary>
        private readonly IC3DBasisProvider.CoordinateSystemMode coordSysMode;

        /// <summary>
        /// Scratch buffers for a single input vertex and its transformed result, reused for every
        /// vertex.
        /// </summary>
        private readonly float[] vs = new float[3], vc = new float[3];
        /// <summary>
        /// Last model-view matrix seen by Move; when it changes, the handles are refreshed with the
        /// true flag before picking.
        /// </summary>
        private readonly Matrix4x4 lastMV = new Matrix4x4();

        internal AbstractUITransformTool(Editor3DState est, UI3DAbstractComponent ui,
            IC3DBasisProvider.CoordinateSystemMode coordSysMode) : base(est)
        {
            this.ui = ui;
            this.coordSysMode = coordSysMode;
        }

        internal sealed override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
        {
            var changed = ExecuteInternal(options, relative, args);
            BindTransform(options);
            SetupTransform(CoordSysMode);
            DoTransform();
            CommitTransform(options);
            // CommitTransform sets state to null, so the state is bound again here before
            // ui.Refresh reads it.
            BindTransform(options);
            ui.Refresh(state, false, CoordSysMode);
            est.RedrawScene();
            return changed;
        }

        internal abstract bool ExecuteInternal(ToolOptions options, bool relative, float[] args);

        internal override void Activate(ToolOptions options)
        {
            ui.Activate();
            RefreshInternal(options);
            // RefreshInternal has just rebuilt state, so the cross shows only when at least one
            // object is bound.
            est.UIRoot.showCross(state.BoundObjects.Length > 0);
            ui.Refresh(state, false, CoordSysMode);
            est.RedrawScene();
        }

        internal override void Deactivate(ToolOptions options)
        {
            ui.Deactivate();
            RefreshInternal(options);
            est.UIRoot.showCross(false);
            est.RedrawScene();
        }

        internal sealed override void Refresh(ToolOptions options)
        {
            RefreshInternal(options);
            est.RedrawScene();
        }

        internal override bool Move(int cx, int cy, ToolOptions options)
        {
            if (!lastMV.Equals(est.getModelView()))
            {
                lastMV.set(est.getModelView());
                ui.Refresh(state, true, CoordSysMode);
            }
            var handle = ui.PickHandle(cx, cy);
            // The pointer is off every handle: the previous handle is deselected and the cursor
            // goes back to SELECTION. The method returns false.
            if (handle == null)
            {
                if (currentHandle != null)
                {
                    currentHandle.setSelected(false, options);
                    est.setCursor(ToolCursor.SELECTION);
                    est.RedrawScene();
                }
                currentHandle = null;
                return false;
            }
            if (currentHandle != null)
            {
                // Moving from one handle straight onto another swaps the highlight; the cursor is
                // already HANDLE, so it stays.
                if (!ReferenceEquals(handle, currentHandle))
                {
                    currentHandle.setSelected(false, options);
                    currentHandle = handle;
                    currentHandle.setSelected(true, options);
                    est.RedrawScene();
                }
            }
            else
            {
                currentHandle = handle;
                currentHandle.setSelected(true, options);
                est.setCursor(ToolCursor.HANDLE);
                est.RedrawScene();
            }
            return true;
        }

        internal override bool Begin(int cx, int cy, ToolOptions options)
        {
            // A drag can start only on a handle that Move picked first.
            if (currentHandle == null)
            {
                return false;
            }
            BindTransform(options);
            SetupTransform(CoordSysMode);
            currentHandle.Begin(cx, cy, options);
            return true;
        }

        internal override bool Drag(int cx, int cy, ToolOptions options)
        {
            if (currentHandle == null)
            {
                return false;
            }
            // SetSnapToGrid returns the previous setting, which is restored at the end, so
            // options.SnapToGrid affects only this drag step.
            var snap = ui.Transform.SetSnapToGrid(options.SnapToGrid);
            currentHandle.Drag(cx, cy, options);
            // The current vertices are always recomputed from the start vertices, so drag steps do
            // not build on each other.
            DoTransform();
            state.Do();
            ui.Render();
            est.RedrawScene();
            ui.Transform.SetSnapToGrid(snap);
            return true;
        }

        internal override bool End(int cx, int cy, ToolOptions options)
        {
            if (currentHandle == null)
            {
                return false;
            }
            // The commit runs before the handle's End; Refresh then binds a new state, because
            // CommitTransform set it to null.
            CommitTransform(options);
            currentHandle.End(cx, cy, options);
            Refresh(options);
            est.RedrawScene();
            return true;
        }

        internal virtual void RefreshInternal(ToolOptions options)
        {
            BindTransform(options);
            ui.Refresh(state, false, CoordSysMode);
        }

        internal IC3DBasisProvider.CoordinateSystemMode CoordSysMode =>
            (coordSysMode != IC3DBasisProvider.CoordinateSystemMode.EDITOR)
                ? coordSysMode
                : est.CoordSystemMode;

        internal virtual void BindTransform(ToolOptions options)
        {
            // Replaces any earlier state with a new snapshot of the current selection; nothing
            // carries over from the previous one.
            state = new MutableObjectsState(est.SelectedMutableObjects);
        }

        private void SetupTransform(IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            SetupTransform(est, state, ref boundBases, ref boundInverseBases, coordSysMode);
        }

        internal static void SetupTransform(Editor3DState est, MutableObjectsState state,
            ref Matrix4x4f[] boundBases, ref Matrix4x4f[] boundInverseBases,
            IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            // This test matches the one in DoTransform, so the bases exist exactly when the
            // per-object branch there uses them.
            if (est.LockedCoordSystemBasis == null && coordSysMode != IC3DBasisProvider.CoordinateSystemMode.DEFAULT)
            {
                var bound = state.BoundObjects;
                boundBases = new Matrix4x4f[bound.Length];
                boundInverseBases = new Matrix4x4f[bound.Length];
                for (var i = 0; i < bound.Length; i++)
                {
                    boundBases[i] = bound[i].getBasisTransformation(coordSysMode);
                    try
                    {
                        boundInverseBases[i] = boundBases[i].createInverse(null);
                    }
                    catch (Exception)
                    {
                        est.Warning("Noninvertible basis provided.");
                        boundBases[i] = boundInverseBases[i] = Matrix4x4f.Identity();
                    }
                }
            }
        }

        internal virtual void DoTransform()
        {
            DoTransform(est, state, ui.Transform, vs, vc, boundBases, boundInverseBases, CoordSysMode);
        }

        internal static void DoTransform(Editor3DState est, MutableObjectsState state, C3DUI3DTransform uiTrans,
            float[] vs, float[] vc,
            Matrix4x4f[] boundBases, Matrix4x4f[] boundInverseBases,
            IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            // Start and current vertices are flat x,y,z arrays with the objects' vertices stored
            // one object after another; counts gives the vertex count of each object.
            var start = state.StartVertices;
            var current = state.CurrentVertices;
            var counts = state.getCounts();
            if (est.LockedCoordSystemBasis == null && coordSysMode != IC3DBasisProvider.CoordinateSystemMode.DEFAULT)
            {
                var centroid = new Vector3Df();
                var aux = new Matrix4x4f();
                var aux2 = new Matrix4x4f();
                var si = 0;
                var ei = 0;
                for (var o = 0; o < state.BoundObjects.Length; o++)
                {
                    // Example: counts {4, 2} gives object 0 the indices 0 to 12 and object 1 the
                    // indices 12 to 18; si carries on from the previous ei.
                    ei += 3 * counts[o];
                    GeometryUtilities.centroid3D(start, si, ei, centroid.c);
                    var basis = boundBases[o];
                    var T = uiTrans.T;
                    var R = uiTrans.R;
                    var S = uiTrans.S;
                    // The matrix moves to the centroid, enters the object's basis, applies T, then
                    // R and S, leaves the basis and moves back. Rotation and scaling therefore
                    // pivot on the centroid along the object's own axes.
                    aux.setTranslate(centroid.c[0], centroid.c[1], centroid.c[2]);
                    aux.multiply(basis);
                    aux.translate(T.c[0], T.c[1], T.c[2], aux2);
                    // R is in degrees: 90 becomes π/2 radians. The rotations are applied about X,
                    // then Y, then Z.
                    aux.rotate((Math.PI / 180) * R.c[0], 1, 0, 0, aux2);
                    aux.rotate((Math.PI / 180) * R.c[1], 0, 1, 0, aux2);
                    aux.rotate((Math.PI / 180) * R.c[2], 0, 0, 1, aux2);
                    aux.scale(S.c[0], S.c[1], S.c[2], aux2);
                    aux.multiply(boundInverseBases[o]);
                    aux.translate(-centroid.c[0], -centroid.c[1], -centroid.c[2], aux2);
                    for (; si < ei; si += 3)
                    {
                        vs[0] = start[si + 0];
                        vs[1] = start[si + 1];
                        vs[2] = start[si + 2];
                        aux.multiply3(vs, vc);
                        current[si + 0] = vc[0];
                        current[si + 1] = vc[1];
                        current[si + 2] = vc[2];
                    }
                }
            }
            else
            {
                // A single matrix for every vertex, with no per-object pivot or basis.
                var M = uiTrans.ElementTransform;
                for (var i = 0; i < current.Length; i += 3)
                {
                    vs[0] = start[i];
                    vs[1] = start[i + 1];
                    vs[2] = start[i + 2];
                    M.multiply3(vs, vc);
                    current[i] = vc[0];
                    current[i + 1] = vc[1];
                    current[i + 2] = vc[2];
                }
            }
        }

        internal virtual void CommitTransform(ToolOptions options)
        {
            est.Commit(state);
            // After this, state and the bases are null until BindTransform and SetupTransform run
            // again.
            ResetStateAndBases();
        }

        internal virtual void ResetStateAndBases()
        {
            state = null;
            boundBases = null;
            boundInverseBases = null;
        }

        internal bool HasActiveHandle()
        {
            return currentHandle != null;
        }
    }
}
