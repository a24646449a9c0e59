/*
 * Keeps an element's translation, rotation in degrees and scale, plus an origin and basis for its
 * local frame, and combines them lazily into 4x4 matrices. Every setter stores its argument
 * through set on a field object and raises update. The matrix getters call setupMatrices, which
 * rebuilds all matrices only while update is set. The t(), r(), s(), getOrigin, getBasis and
 * getInverseBasis getters return the field objects themselves. Changing those objects directly
 * does not raise update, so the cached matrices are not rebuilt.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using ikvm.runtime;
using java.lang;
using org.renleza.math;
using com.esri.tool.@internal;

namespace org.renleza.lib3d2.trans
{

    [Modifiers(Modifiers.Public | Modifiers.Final)]
    public sealed class C3DUI3DTransform : java.lang.Object
    {
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Vector3Df origin;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Matrix4x4f basis;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Matrix4x4f inverseBasis;

        /// <summary>
        /// Local-to-render matrix: translation to origin combined with basis.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Matrix4x4f tL2RSpace;

        /// <summary>
        /// Render-to-local matrix: inverse basis combined with translation by -origin.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Matrix4x4f tR2LSpace;

        /// <summary>
        /// Combined element matrix, rebuilt from tL2RSpace, trn, rot, scl and tR2LSpace.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Matrix4x4f tElement;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Vector3Df trn;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Vector3Df rot;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Vector3Df scl;

        /// <summary>
        /// 16 floats written column-first from tL2RSpace on each rebuild.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private float[] tLocalSpaceA;

        /// <summary>
        /// Dirty flag cleared by setupMatrices; every setter sets it again.
        /// </summary>
        [Modifiers(Modifiers.Private)]
        private bool update;

        [Modifiers(Modifiers.Private)]
        private bool snapToGrid;

        /// <summary>
        /// Source of grid intersections when snapToGrid is on.
        /// </summary>
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Editor3DState est;

        [LineNumberTable(new byte[]
        {
            159, 131, 65, 67, 99,
            104
        })]
        public bool setSnapToGrid(bool snapToGrid)
        {
            // The returned value is the argument just stored.
            int result = (snapToGrid ? 1 : 0);
            int previous = result;
            this.snapToGrid = (snapToGrid);
            return previous != 0;
        }

        [LineNumberTable(100)]
        public Vector3Df t()
        {
            return this.trn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 121, 130, 103
		})]
		public Matrix4x4f getLocalToRenderSpaceTransform()
		{
			this.setupMatrices();
			return this.tL2RSpace;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 120, 162, 103
		})]
		public Matrix4x4f getRenderToLocalSpaceTransform()
		{
			this.setupMatrices();
			return this.tR2LSpace;
		}

		[LineNumberTable(74)]
		public Vector3Df getOrigin()
		{
			return this.origin;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 130, 130, 105, 127, 4,
			143, 110, 104
		})]
        public void t(int cx, int cy, Vector3Df t, Vector3Df dir)
        {
            if (snapToGrid)
            {
                // Snapping works in absolute coordinates: origin + t is snapped to the nearest
                // grid intersection for (cx, cy) along dir, then origin is subtracted to give an
                // offset again. Only the local parameter t is reassigned.
                t = est.findNearestGridIntersection(cx, cy, this.origin.add(t), this.origin, dir).sub(this.origin);
            }

            this.trn.set(t);
            this.update = true;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 125, 98, 110, 104
		})]
		public void t(Vector3Df t)
		{
			this.trn.set(t);
			this.update = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"java.lang.Exception"
		})]
		[LineNumberTable(new byte[]
		{
			159, 133, 130, 109, 115, 104
		})]
		public void setBasis(Matrix4x4f basis)
		{
			this.basis.set(basis);
			// The inverse is kept next to the basis, so setupMatrices can build the
			// render-to-local matrix without inverting anything.
			this.basis.createInverse(this.inverseBasis);
			this.update = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 134, 98, 110, 104
		})]
		public void setOrigin(Vector3Df origin)
		{
			this.origin.set(origin);
			this.update = true;
		}

		[LineNumberTable(101)]
		public Vector3Df r()
		{
			return this.rot;
		}

		[LineNumberTable(102)]
		public Vector3Df s()
		{
			return this.scl;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 118, 66, 103
		})]
		public Matrix4x4f getElementTransform()
		{
			this.setupMatrices();
			return this.tElement;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 115, 66, 108, 104, 127,
			21, 115, 147, 114, 159, 29,
			114, 127, 26, 127, 37, 127,
			37, 127, 37, 127, 26, 147
		})]
		private void setupMatrices()
		{
			// Skipped while update is false, so repeated getter calls reuse the last matrices.
			if (this.update)
			{
				this.update = false;
				this.tL2RSpace.setTranslate(this.origin.c[0], this.origin.c[1], this.origin.c[2]);
				this.tL2RSpace.multiply(this.basis);
				this.tL2RSpace.toArrayColumnFirst(this.tLocalSpaceA);
				this.tR2LSpace.set(this.inverseBasis);
				this.tR2LSpace.translate(-this.origin.c[0], -this.origin.c[1], -this.origin.c[2], this.tmpMatrix);
				this.tElement.set(this.tL2RSpace);
				this.tElement.translate(this.trn.c[0], this.trn.c[1], this.trn.c[2], this.tmpMatrix);
				// Rotations are stored in degrees: pi * deg / 180 converts them, so 90 becomes
				// about 1.5708 radians. They apply about x, then y, then z.
				this.tElement.rotate(3.1415926535897931 * this.rot.c[0] / 180.0, 1f, 0f, 0f, this.tmpMatrix);
				this.tElement.rotate(3.1415926535897931 * this.rot.c[1] / 180.0, 0f, 1f, 0f, this.tmpMatrix);
				this.tElement.rotate(3.1415926535897931 * this.rot.c[2] / 180.0, 0f, 0f, 1f, this.tmpMatrix);
				this.tElement.scale(this.scl.c[0], this.scl.c[1], this.scl.c[2], this.tmpMatrix);
				// Ending with tR2LSpace places the element's translate, rotate and scale between
				// the two space changes, so they act in the local frame given by origin and basis.
				this.tElement.multiply(this.tR2LSpace);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 135, 66, 233, 45, 108,
			108, 140, 108, 140, 140, 108,
			108, 155, 110, 232, 160, 82,
			236, 159, 180, 104
		})]
		public C3DUI3DTransform(Editor3DState est)
		{
			this.origin = new Vector3Df();
			// The basis and its inverse start as identity and the scale as (1, 1, 1), so an
			// untouched transform changes only by whatever origin and trn hold.
			this.basis = Matrix4x4f.identity();
			this.inverseBasis = Matrix4x4f.identity();
			this.tL2RSpace = new Matrix4x4f();
			this.tR2LSpace = new Matrix4x4f();
			this.tElement = new Matrix4x4f();
			this.trn = new Vector3Df();
			this.rot = new Vector3Df();
			this.scl = new Vector3Df(1f, 1f, 1f);
			this.tLocalSpaceA = new float[16];
			// update starts true, so the first matrix getter builds every matrix.
			this.update = true;
			this.tmpMatrix = new Matrix4x4f();
			this.est = est;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 128, 162, 110, 104
		})]
		public void r(Vector3Df r)
		{
			this.rot.set(r);
			this.update = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 126, 66, 110, 104
		})]
		public void s(Vector3Df s)
		{
			this.scl.set(s);
			this.update = true;
		}

		[LineNumberTable(78)]
		public Matrix4x4f getBasis()
		{
			return this.basis;
		}

		[LineNumberTable(82)]
		public Matrix4x4f getInverseBasis()
		{
			return this.inverseBasis;
		}

		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private Matrix4x4f tmpMatrix;
	}
}
