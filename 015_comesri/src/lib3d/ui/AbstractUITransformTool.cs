/*
 * Transforms the selected mutable objects by dragging handles of a UI3D component. Move picks and
 * highlights a handle. Begin snapshots the selection into a MutableObjectsState and builds
 * per-object bases. Each Drag lets the handle update ui.Transform, recomputes the current vertices
 * from the start vertices and applies them. End commits through the editor state and clears the
 * snapshot. Execute runs that whole sequence in one call for numeric input. The fields state,
 * boundBases and boundInverseBases carry data between these steps: BindTransform and
 * SetupTransform create them, DoTransform reads them, and ResetStateAndBases clears them.
 * Rectangle grows an integer rectangle to enclose another.
 */
using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;
using System;

namespace com.esri.lib3d.ui {

    internal abstract class AbstractUITransformTool : AbstractUITool
    {
        /// <summary>
        /// The handle under the pointer, set by Move and required by Begin, Drag and End. Null
        /// means no handle is hovered.
        /// </summary>
        protected internal IUI3DHandle currentHandle;

        /// <summary>
        /// Basis and inverse basis for each bound object, in the same order as state.BoundObjects.
        /// SetupTransform builds them and ResetStateAndBases clears them.
        /// </summary>
        private Matrix4x4f[] boundBases;
        private Matrix4x4f[] boundInverseBases;
        /// <summary>
        /// Scratch input and output vectors for per-vertex multiplication, reused so the drag loop
        /// does not allocate.
        /// </summary>
        private readonly float[] vs = new float[3];
        private readonly float[] vc = new float[3];
        /// <summary>
        /// The last model-view seen by Move, kept so the UI is refreshed only when the view has
        /// actually changed.
        /// </summary>
        private readonly Matrix4x4 lastMV = new Matrix4x4();

        /// <summary>
        /// Snapshot of the selected mutable objects. It is null after a commit until BindTransform
        /// runs again.
        /// </summary>
        protected internal MutableObjectsState state;
        protected internal readonly UI3DAbstractComponent ui;
        private readonly IC3DBasisProvider.CoordinateSystemMode coordSysMode;

        internal AbstractUITransformTool(Editor3DState est, UI3DAbstractComponent ui, IC3DBasisProvider.CoordinateSystemMode coordSysMode) : base(est)
        {
            this.ui = ui;
            this.coordSysMode = coordSysMode;
        }

        internal override void Activate(ToolOptions options)
        {
            ui.Activate();
            // RefreshInternal must come before showCross because it binds state. Without it,
            // state.BoundObjects would be read from null after an earlier commit.
            RefreshInternal(options);
            est.UIRoot.showCross(state.BoundObjects.Length > 0);
            ui.Refresh(state, false, CoordSysMode);
            est.RedrawScene();
        }

        internal abstract bool ExecuteInternal(ToolOptions options, bool relative, float[] args);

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
            if (!lastMV.Equals(est.ModelView))
            {
                lastMV.Set(est.ModelView);
                ui.Refresh(state, true, CoordSysMode);
            }

            var newHandle = ui.PickHandle(cx, cy);
            // The cursor becomes HANDLE when the pointer enters a handle from none and SELECTION
            // when it leaves all handles. Moving from one handle to another keeps the cursor and
            // only moves the highlight.
            if (newHandle == null)
            {
                if (currentHandle != null)
                {
                    currentHandle.SetSelected(false, options);
                    est.Cursor = ToolCursor.SELECTION;
                    est.RedrawScene();
                }
                currentHandle = null;
                return false;
            }
            else
            {
                if (currentHandle != null)
                {
                    if (newHandle != currentHandle)
                    {
                        currentHandle.SetSelected(false, options);
                        currentHandle = newHandle;
                        currentHandle.SetSelected(true, options);
                        est.RedrawScene();
                    }
                }
                else
                {
                    currentHandle = newHandle;
                    currentHandle.SetSelected(true, options);
                    est.Cursor = ToolCursor.HANDLE;
                    est.RedrawScene();
                }
                return true;
            }
        }

        internal override bool Begin(int cx, int cy, ToolOptions options)
        {
            if (currentHandle == null)
            {
                return false;
            }
            else
            {
                // Order matters: BindTransform creates state, SetupTransform reads its bound
                // objects, and only then does the handle start.
                BindTransform(options);
                SetupTransform(CoordSysMode);
                currentHandle.Begin(cx, cy, options);
                return true;
            }
        }

        internal override bool Drag(int cx, int cy, ToolOptions options)
        {
            if (currentHandle == null)
            {
                return false;
            }

            // SetSnapToGrid returns the previous setting, which is restored at the end so the
            // options' snapping applies only within this step.
            bool wasSnapping = ui.Transform.SetSnapToGrid(options.SnapToGrid);
            currentHandle.Drag(cx, cy, options);
            // Vertices are recomputed from the start vertices each time. ui.Transform therefore
            // holds the total change since Begin, and repeated drag events do not compound.
            DoTransform();
            state.Do();
            ui.Render();
            est.RedrawScene();
            ui.Transform.SetSnapToGrid(wasSnapping);

            return true;
        }

        internal override bool End(int cx, int cy, ToolOptions options)
        {
            if (currentHandle == null)
            {
                return false;
            }
            // Committing sets state and the bases to null. Refresh below rebinds state from the
            // current selection.
            CommitTransform(options);
            currentHandle.End(cx, cy, options);

            Refresh(options);
            est.RedrawScene();
            return true;
        }

        internal IC3DBasisProvider.CoordinateSystemMode CoordSysMode
        {
            get
            {
                // EDITOR resolves here to WORLD with the grid on and OBJECT with it off, while any
                // other mode passes through unchanged. This property therefore never returns
                // EDITOR.
                if (coordSysMode != IC3DBasisProvider.CoordinateSystemMode.EDITOR) return coordSysMode;
                else
                {
                    return !est.GridEnabled ? IC3DBasisProvider.CoordinateSystemMode.OBJECT : IC3DBasisProvider.CoordinateSystemMode.WORLD;
                }
            }
        }

        internal sealed override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
        {
            // ExecuteInternal runs before the transform steps, and its return value is passed back
            // unchanged.
            bool b = ExecuteInternal(options, relative, args);

            // Runs the whole Begin, Drag and End sequence in one call. The final BindTransform
            // re-snapshots the selection because CommitTransform set state to null, and ui.Refresh
            // below reads state.
            BindTransform(options);
            SetupTransform(CoordSysMode);
            DoTransform();
            CommitTransform(options);
            BindTransform(options);

            ui.Refresh(state, false, CoordSysMode);
            est.RedrawScene();
            return b;
        }

        internal virtual void RefreshInternal(ToolOptions options)
        {
            BindTransform(options);
            ui.Refresh(state, false, CoordSysMode);
        }

        internal virtual void BindTransform(ToolOptions options)
        {
            state = new MutableObjectsState(est.SelectedMutableObjects);
        }

        private void SetupTransform(IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            SetupTransform(est, state, ref boundBases, ref boundInverseBases, coordSysMode);
        }

        internal static void SetupTransform(Editor3DState est, MutableObjectsState state, ref Matrix4x4f[] boundBases, ref Matrix4x4f[] boundInverseBases, IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            // Bases are built only when no basis is locked and the mode is not EDITOR, the same
            // condition DoTransform uses before reading them. Otherwise the arrays are left
            // unchanged.
            if (est.LockedCoordSystemBasis == null && coordSysMode != IC3DBasisProvider.CoordinateSystemMode.EDITOR)
            {
                var boundObjects = state.BoundObjects;
                boundBases = new Matrix4x4f[boundObjects.Length];
                boundInverseBases = new Matrix4x4f[boundObjects.Length];

                for (int i = 0; i < boundObjects.Length; i++)
                {
                    boundBases[i] = boundObjects[i].GetBasisTransformation(coordSysMode);
                    // A noninvertible basis is reported, and both it and its inverse are replaced
                    // by identity. That object is then transformed in plain coordinates instead of
                    // failing.
                    try
                    {
                        boundInverseBases[i] = boundBases[i].CreateInverse(null);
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

        internal static void DoTransform(Editor3DState est, MutableObjectsState state, C3DUI3DTransform uiTrans, float[] vs, float[] vc,
            Matrix4x4f[] boundBases, Matrix4x4f[] boundInverseBases, IC3DBasisProvider.CoordinateSystemMode coordSysMode)
        {
            // sv and cv are flat x,y,z arrays. counts[i] is the vertex count of bound object i,
            // which fixes that object's slice.
            float[] sv = state.StartVertices;
            float[] cv = state.CurrentVertices;
            int[] counts = state.Counts;

            if (est.LockedCoordSystemBasis == null && coordSysMode != IC3DBasisProvider.CoordinateSystemMode.EDITOR)
            {
                var c = new Vector3Df();
                var M = new Matrix4x4f();
                var t0 = new Matrix4x4f();
                int j = 0;
                int k = 0;
                for (int i = 0; i < state.BoundObjects.Length; i++)
                {
                    // j to k spans the object's floats. With counts {4, 2}, object 0 uses indices
                    // 0 to 11 and object 1 uses 12 to 17.
                    k += 3 * counts[i];

                    // The pivot is the centroid of the start vertices, so it stays fixed while
                    // dragging.
                    GeometryUtilities.Centroid3D(sv, j, k, c.c);

                    Matrix4x4f Bi = boundBases[i];
                    Vector3Df t = uiTrans.T;
                    Vector3Df r = uiTrans.R;
                    Vector3Df s = uiTrans.S;
                    // The matrix is composed in call order: move to the centroid, enter the
                    // object's basis, apply the UI translation, rotate about X, Y and Z, scale,
                    // leave the basis, then undo the centroid shift. Rotation and scale thus act
                    // about c in the object's own axes.
                    M.SetTranslate(c.c[0], c.c[1], c.c[2]);
                    M.Multiply(Bi);
                    M.Translate(t.c[0], t.c[1], t.c[2], t0);
                    // UI rotations are in degrees and are converted here, so 90 becomes π/2
                    // radians.
                    M.Rotate(Math.PI * r.c[0] / 180, 1, 0, 0, t0);
                    M.Rotate(Math.PI * r.c[1] / 180, 0, 1, 0, t0);
                    M.Rotate(Math.PI * r.c[2] / 180, 0, 0, 1, t0);
                    M.Scale(s.c[0], s.c[1], s.c[2], t0);
                    M.Multiply(boundInverseBases[i]);
                    M.Translate(-c.c[0], -c.c[1], -c.c[2], t0);

                    for (; j < k; j += 3)
                    {
                        vs[0] = sv[j + 0]; vs[1] = sv[j + 1]; vs[2] = sv[j + 2];
                        M.Multiply3(vs, vc);
                        cv[j + 0] = vc[0]; cv[j + 1] = vc[1]; cv[j + 2] = vc[2];
                    }
                }
            }
            else
            {
                // With a locked basis or in EDITOR mode, one ElementTransform from the UI is
                // applied to every vertex of every object.
                Matrix4x4f M = uiTrans.ElementTransform;
                for (int j = 0; j < cv.Length; j += 3)
                {
                    vs[0] = sv[j + 0]; vs[1] = sv[j + 1]; vs[2] = sv[j + 2];
                    M.Multiply3(vs, vc);
                    cv[j + 0] = vc[0]; cv[j + 1] = vc[1]; cv[j + 2] = vc[2];
                }
            }
        }

        internal virtual void CommitTransform(ToolOptions options)
        {
            // After this call, state stays null until BindTransform runs again.
            est.Commit(state);
            ResetStateAndBases();
        }

        internal virtual void ResetStateAndBases()
        {
            state = null;
            boundBases = null;
            boundInverseBases = null;
        }

        internal bool HasActiveHandle
        {
            get { return currentHandle != null; }
        }
    }

    /// <summary>
    /// Integer rectangle in which a negative width or height marks it as invalid.
    /// </summary>
    internal sealed class Rectangle
    {
        internal int x;
        internal int y;
        internal int width;
        internal int height;

        internal Rectangle() : this(0, 0, 0, 0) { }

        internal Rectangle(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Grows this rectangle to the union with r. Long arithmetic keeps far edges from
        /// overflowing, and width and height are clamped to Int32.MaxValue. Example: (0,0,10,10)
        /// plus (5,5,10,10) gives right and bottom edges of 15, so the result is (0,0,15,15).
        /// </summary>
        internal void Add(Rectangle r)
        {
            long x1 = width;
            long y1 = height;

            // An OR of two values is negative exactly when either one is, so one test catches a
            // negative width or height.
            if ((x1 | y1) < 0L)
            {
                // We are adding to an invalid rect so set it.
                Reshape(r.x, r.y, r.width, r.height);
            }

            long x2 = r.width;
            long y2 = r.height;

            // An r with negative width or height adds nothing.
            if ((x2 | y2) < 0L)
            {
                return;
            }

            int tx1 = x;
            int ty1 = y;
            x1 += tx1;
            y1 += ty1;

            int tx2 = r.x;
            int ty2 = r.y;
            x2 += tx2;
            y2 += ty2;

            if (tx1 > tx2) tx1 = tx2;
            if (ty1 > ty2) ty1 = ty2;
            if (x1 < x2) x1 = x2;
            if (y1 < y2) y1 = y2;

            x1 -= tx1;
            y1 -= ty1;

            if (x1 > Int32.MaxValue) x1 = Int32.MaxValue;
            if (y1 > Int32.MaxValue) y1 = Int32.MaxValue;

            Reshape(tx1, ty1, (int)x1, (int)y1);
        }

        internal void Reshape(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
