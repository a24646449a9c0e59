/*
 * Abstract base for interactive transform tools: it turns handle picks and mouse drags, or direct
 * numeric input, into edits of the selected objects' vertices. It keeps a MutableObjectsState of
 * start and current vertex positions. bindTransform rebuilds that state from the current
 * selection, and setupTransform caches per-object basis matrices. doTransform then maps start
 * vertices to current vertices using the translate, rotate and scale values of the UI component's
 * root transform. commitTransform hands the state to est.commit and clears it. So a gesture runs
 * in the order begin, then drag any number of times, then end, and end's refresh rebinds a fresh
 * state for the next gesture.
 */
using System;

namespace org.renleza.lib3d2.ui.tools
{
    #pragma warning disable CS0109

    [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Abstract | global::IKVM.Attributes.Modifiers.Super, true)]
    internal abstract class AbstractTransformTool : global::org.renleza.lib3d2.ui.tools.AbstractTool
    {
        /// <summary>
        /// Handle currently under the pointer, chosen by move. While it is null, begin, drag and
        /// end do nothing.
        /// </summary>
        protected internal global::org.renleza.lib3d2.ui3d.IUI3DHandle currentHandle;
        [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
        private float[] vs;
        [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
        private float[] vc;
        /// <summary>
        /// Per-object basis matrices, indexed in parallel with state.getBoundObjects(). They are
        /// filled only when no basis is locked and the mode is not WORLD, and are nulled by
        /// resetStateAndBases.
        /// </summary>
        private global::org.renleza.math.Matrix4x4f[] boundBases;
        /// <summary>
        /// Inverses of boundBases at the same indices. An object whose basis cannot be inverted
        /// gets identity in both arrays.
        /// </summary>
        private global::org.renleza.math.Matrix4x4f[] boundInverseBases;
        /// <summary>
        /// Start and current vertices of the selected objects. It is replaced on every
        /// bindTransform and set to null after a commit.
        /// </summary>
        protected internal global::org.renleza.lib3d2.MutableObjectsState state;
        [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Protected | global::IKVM.Attributes.Modifiers.Final)]
        protected internal global::org.renleza.lib3d2.ui3d.UI3DAbstractComponent ui;

        /// <summary>
        /// Lets a subclass apply numeric arguments, such as typed values, before execute runs the
        /// transform pipeline. Its result becomes execute's return value.
        /// </summary>
        [global::IKVM.Attributes.Throws(new string[] { "java.lang.IllegalArgumentException" })]
        protected internal abstract bool executeInternal(float[] farr, global::org.renleza.ui.hid.IToolOptions ito);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 134, 98, 108, 104, 127, 1, 114, 110 })]
        public override void activate(global::org.renleza.ui.hid.IToolOptions options)
        {
            // The handle UI is activated before the state is bound, so the refresh below draws
            // against the activated component.
            this.ui.activate();
            this.refreshInternal(options);
            // The centre cross is shown only if the freshly bound state has at least one object.
            this.est.getUIRoot().showCross(this.state.getBoundObjects().Length > 0);
            this.ui.refresh(this.state);
            this.est.redrawScene();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 132, 130, 108, 104, 114, 110 })]
        public override void deactivate(global::org.renleza.ui.hid.IToolOptions options)
        {
            // The state is rebound on deactivation too, so the UI's last refresh reflects the
            // current selection rather than a stale one.
            this.ui.deactivate();
            this.refreshInternal(options);
            this.est.getUIRoot().showCross(false);
            this.est.redrawScene();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 122, 130, 107, 104, 104, 111 })]
        public override bool begin(int cx, int cy, global::org.renleza.ui.hid.IToolOptions options)
        {
            global::org.renleza.lib3d2.ui3d.IUI3DHandle theCurrentHandle = this.currentHandle;
            // Returning false with no handle under the pointer tells the caller that no drag
            // gesture starts.
            if (theCurrentHandle == null)
                return false;
            // The state must be bound before setupTransform, because setupTransform reads the
            // bound objects to size and fill the basis arrays.
            this.bindTransform(options);
            this.setupTransform(options);
            this.currentHandle.begin(cx, cy, options);
            return true;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 120, 162, 138, 120, 111, 104, 109, 108, 108, 120 })]
        public override void drag(int cx, int cy, global::org.renleza.ui.hid.IToolOptions options)
        {
            global::org.renleza.lib3d2.ui3d.IUI3DHandle theCurrentHandle = this.currentHandle;
            if (theCurrentHandle == null)
                return;

            // Snapping is forced on only for this drag step. The flag returned by the first call
            // is kept and passed back at the end, so the setting outside drag is left as it was.
            int obj = this.ui.getRoot().getTransform().setSnapToGrid(true) ? 1 : 0;
            // The handle updates the root transform from the pointer first, so doTransform reads
            // the new t, r and s values.
            this.currentHandle.drag(cx, cy, options);
            this.doTransform(options);
            // Applied after doTransform has written currentVertices, so the new positions are what
            // it acts on.
            this.state.dodo();
            this.ui.render();
            this.est.redrawScene();
            this.ui.getRoot().getTransform().setSnapToGrid(obj != 0);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 116, 66, 138, 104, 111, 104, 110 })]
        public override void end(int cx, int cy, global::org.renleza.ui.hid.IToolOptions options)
        {
            global::org.renleza.lib3d2.ui3d.IUI3DHandle theCurrentHandle = this.currentHandle;
            if (theCurrentHandle == null)
                return;
            // The commit comes before the handle's end call. commitTransform nulls state and the
            // bases, which is why refresh must rebind them afterwards.
            this.commitTransform(options);
            this.currentHandle.end(cx, cy, options);
            this.refresh(options);
            this.est.redrawScene();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[]
    {
        159, 128, 66, 111, 100, 105, 110, 140,
        104, 131, 105, 106, 110, 104, 110, 174,
        104, 110, 140
    })]
        public override bool move(int cx, int cy, global::org.renleza.ui.hid.IToolOptions options)
        {
            // Hover picking. The return value reports whether the pointer is over any handle, and
            // selection highlighting moves only when the picked handle changes.
            global::org.renleza.lib3d2.ui3d.IUI3DHandle pickedHandle = this.ui.pickHandle(cx, cy);

            if (pickedHandle != null)
            {
                if (this.currentHandle != null)
                {
                    global::org.renleza.lib3d2.ui3d.IUI3DHandle theCurrentHandle1 = this.currentHandle;
                    // If the same handle is still under the pointer, nothing changes and no redraw
                    // is requested.
                    if (pickedHandle != theCurrentHandle1)
                    {
                        this.currentHandle.setSelected(false, options);
                        this.currentHandle = pickedHandle;
                        this.currentHandle.setSelected(true, options);
                        this.est.redrawScene();
                    }
                }
                else
                {
                    this.currentHandle = pickedHandle;
                    this.currentHandle.setSelected(true, options);
                    this.est.redrawScene();
                }
                return true;
            }
            // The pointer is over no handle, so any previously highlighted handle is unselected
            // before being forgotten.
            if (this.currentHandle != null)
            {
                this.currentHandle.setSelected(false, options);
                this.est.redrawScene();
            }
            this.currentHandle = null;
            return false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.Throws(new string[] { "java.lang.IllegalArgumentException" })]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 114, 130, 107, 104, 104, 104, 109, 104, 104, 114, 108 })]
        public sealed override bool execute(global::org.renleza.ui.hid.IToolOptions options, bool relative, bool angle, float[] args)
        {
            // The subclass applies the arguments first; its boolean result is kept and returned at
            // the end. The relative and angle flags are not passed on.
            int obj = !this.executeInternal(args, options) ? 0 : 1;
            this.bindTransform(options);
            this.setupTransform(options);
            this.doTransform(options);
            this.state.dodo();
            this.commitTransform(options);
            // commitTransform has just set state to null. Rebinding here gives ui.refresh a
            // non-null state that reflects the committed selection.
            this.bindTransform(options);
            this.ui.refresh(this.state);
            this.est.redrawScene();
            return obj != 0;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 110, 98, 104, 116 })]
        private void refreshInternal(global::org.renleza.ui.hid.IToolOptions options)
        {
            this.bindTransform(options);
            this.ui.refresh(this.state);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 109, 130, 119 })]
        protected internal virtual void bindTransform(global::org.renleza.ui.hid.IToolOptions options)
        {
            // A new state is built from est's current selection each time, so any previous state
            // object is dropped rather than reused.
            this.state = new global::org.renleza.lib3d2.MutableObjectsState(this.est.getSelectedMutableObjects());
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[]
    {
        159, 108, 130, 127, 7, 109, 110, 110,
        107, 156, 223, 15, 227, 61, 98, 113,
        255, 5, 58, 234, 74
    })]
        private void setupTransform(global::org.renleza.ui.hid.IToolOptions options)
        {
            // Per-object bases are needed only in this case. The condition must stay identical to
            // the one in doTransform, which indexes boundBases under the same test.
            if (this.est.getLockedCoordSystemBasis() == null && this.est.getCoordSystemMode() != global::org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode.WORLD)
            {
                global::org.renleza.lib3d2.IC3DMutableObject[] i3DOs = this.state.getBoundObjects();
                this.boundBases = new global::org.renleza.math.Matrix4x4f[i3DOs.Length];
                this.boundInverseBases = new global::org.renleza.math.Matrix4x4f[i3DOs.Length];
                int i = 0;
                while (i < i3DOs.Length)
                {
                    this.boundBases[i] = i3DOs[i].getBasisTransformation(this.est.getCoordSystemMode());
                    try
                    {
                        // A null argument is passed to createInverse; the returned matrix is what
                        // gets stored.
                        this.boundInverseBases[i] = this.boundBases[i].createInverse((global::org.renleza.math.Matrix4x4f)null);
                    }
                    catch (global::System.Exception ex)
                    {
                        // Only exceptions that map to a Java exception are treated as a
                        // non-invertible basis. Anything else is rethrown unchanged.
                        global::java.lang.Exception jlEx = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(ex, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
                        if (jlEx == null)
                            throw;
                        this.est.warning("Noninvertible basis provided.");
                        // Falling back to identity for both matrices means this object is
                        // transformed about its centroid in world axes, and the loop continues
                        // with the next object.
                        this.boundBases[i] = (this.boundInverseBases[i] = global::org.renleza.math.Matrix4x4f.identity());
                    }
                    ++i;
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[]
    {
        159, 104, 162, 109, 109, 104, 136, 142,
        127, 7, 104, 104, 104, 100, 100, 119,
        109, 115, 140, 120, 120, 152, 127, 5,
        107, 127, 6, 127, 25, 127, 25, 127,
        25, 127, 6, 114, 159, 9, 106, 106,
        106, 106, 107, 106, 106, 234, 57, 236,
        73, 231, 36, 236, 94, 102, 120, 109,
        106, 106, 106, 107, 106, 106, 234, 57,
        236, 76
    })]
        protected internal virtual void doTransform(global::org.renleza.ui.hid.IToolOptions options)
        {
            // Vertices are packed as x, y, z triples in one flat array. Start positions are never
            // modified; every call recomputes the current positions from them, so repeated drags
            // don't accumulate error.
            float[] startVertices = this.state.getStartVertices();
            float[] currentVertices = this.state.getCurrentVertices();
            float[] vin = this.vs;
            float[] vout = this.vc;
            int[] counts = this.state.getCounts();
            // Local mode: each bound object is transformed in its own basis about its own
            // centroid.
            if (this.est.getLockedCoordSystemBasis() == null && this.est.getCoordSystemMode() != global::org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode.WORLD)
            {
                global::org.renleza.math.Vector3Df centroid = new global::org.renleza.math.Vector3Df();
                global::org.renleza.math.Matrix4x4f transform = new global::org.renleza.math.Matrix4x4f();
                global::org.renleza.math.Matrix4x4f temp = new global::org.renleza.math.Matrix4x4f();
                int start = 0;
                int end = 0;
                int obj = 0;
                while (obj < this.state.getBoundObjects().Length)
                {
                    // counts holds vertices per object, so each object's slice is [start, end) in
                    // floats. For example, counts {2, 1} gives floats 0 to 6 for object 0 and 6 to
                    // 9 for object 1. start is not reset, because the inner loop leaves it equal
                    // to the previous end.
                    end += 3 * counts[obj];
                    // The centroid is taken from the start positions, not the current ones, so the
                    // pivot stays fixed for the whole gesture.
                    global::org.renleza.math.GeometryUtilities.centroid3D(startVertices, start, end, centroid.c);
                    global::org.renleza.math.Matrix4x4f basis = this.boundBases[obj];
                    global::org.renleza.math.Vector3Df t = this.ui.getRoot().getTransform().t();
                    global::org.renleza.math.Vector3Df r = this.ui.getRoot().getTransform().r();
                    global::org.renleza.math.Vector3Df s = this.ui.getRoot().getTransform().s();
                    // The composed matrix is built as centroid translation, basis, user
                    // translation, X, Y and Z rotation, scale, inverse basis, and negative
                    // centroid translation. A vertex is thus moved to the origin, into basis
                    // space, transformed, and moved back.
                    transform.setTranslate(centroid.c[0], centroid.c[1], centroid.c[2]);
                    transform.multiply(basis);
                    transform.translate(t.c[0], t.c[1], t.c[2], temp);
                    // Rotation values are in degrees and converted to radians here. For example,
                    // r.c[0] = 90 gives π/2 about the X axis.
                    transform.rotate(global::System.Math.PI * r.c[0] / 180.0, 1f, 0f, 0f, temp);
                    transform.rotate(global::System.Math.PI * r.c[1] / 180.0, 0f, 1f, 0f, temp);
                    transform.rotate(global::System.Math.PI * r.c[2] / 180.0, 0f, 0f, 1f, temp);
                    transform.scale(s.c[0], s.c[1], s.c[2], temp);
                    transform.multiply(this.boundInverseBases[obj]);
                    transform.translate(-centroid.c[0], -centroid.c[1], -centroid.c[2], temp);
                    while (start < end)
                    {
                        vin[0] = startVertices[start + 0];
                        vin[1] = startVertices[start + 1];
                        vin[2] = startVertices[start + 2];
                        transform.multiply3(vin, vout);
                        currentVertices[start + 0] = vout[0];
                        currentVertices[start + 1] = vout[1];
                        currentVertices[start + 2] = vout[2];
                        start += 3;
                    }
                    obj++;
                }
            }
            else
            {
                // World or locked-basis mode: one element transform from the root is applied to
                // every vertex of every object, and no centroid or basis is involved.
                global::org.renleza.math.Matrix4x4f elementTransform = this.ui.getRoot().getTransform().getElementTransform();
                int i = 0;
                // The loop runs over the length of currentVertices, stepping by 3, and reads the
                // same indices from startVertices. The two arrays must therefore be at least the
                // same length.
                while (i < currentVertices.Length)
                {
                    vin[0] = startVertices[i + 0];
                    vin[1] = startVertices[i + 1];
                    vin[2] = startVertices[i + 2];
                    elementTransform.multiply3(vin, vout);
                    currentVertices[i + 0] = vout[0];
                    currentVertices[i + 1] = vout[1];
                    currentVertices[i + 2] = vout[2];
                    i += 3;
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 89, 162, 115, 105 })]
        protected internal virtual void commitTransform(global::org.renleza.ui.hid.IToolOptions options)
        {
            // The state is handed to est as an IShapeOperationState. Afterwards the tool drops its
            // reference, so getState returns null until the next bind.
            this.est.commit((global::org.renleza.lib3d2.IShapeOperationState)this.state);
            this.resetStateAndBases();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 130, 130, 104, 110 })]
        public sealed override void refresh(global::org.renleza.ui.hid.IToolOptions options)
        {
            // Rebinds the state and redraws. end relies on this after a commit has cleared the
            // state.
            this.refreshInternal(options);
            this.est.redrawScene();
        }

        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 87, 66, 104, 104, 104 })]
        protected internal virtual void resetStateAndBases()
        {
            this.state = (global::org.renleza.lib3d2.MutableObjectsState)null;
            // Both basis arrays are cleared together, so a later doTransform in local mode needs
            // setupTransform to run again first.
            this.boundBases = this.boundInverseBases = (global::org.renleza.math.Matrix4x4f[])null;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTable(new byte[] { 159, 136, 162, 234, 54, 109, 237, 74, 104 })]
        protected internal AbstractTransformTool(global::com.esri.tool.@internal.Editor3DState est, global::org.renleza.lib3d2.ui3d.UI3DAbstractComponent ui)
            : base(est)
        {
            // The scratch buffers are allocated once per tool, with exactly three floats for one
            // vertex's x, y and z.
            this.vs = new float[3];
            this.vc = new float[3];
            this.ui = ui;
        }

        [global::IKVM.Attributes.LineNumberTable((ushort)226)]
        protected internal virtual global::org.renleza.lib3d2.MutableObjectsState getState()
        {
            // Returns the live state object, which can be null after a commit or before any bind.
            return this.state;
        }
    }

    #pragma warning restore CS0109
}
