/*
 * Keeps a shape's own state: its geometry, name, vertex attributes, indices, faces, materials,
 * multipatch materials, editor state, native handle and enabled flag. It also converts the shape
 * into a multipatch shape buffer through MultipatchUtilities. A geodatabase error during that
 * conversion makes the caller's buffer the result. A static initializer sets the empty arrays NONE
 * and NO_MAT.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

using com.esri.tool;
using com.esri.tool.@internal;
using com.esri.filegdb;
using com.procedural.cemodel;
using org.renleza.lib3d2;
using org.renleza.lib3d2.trans;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.util;

namespace com.procedural.ceshape
{
    [Implements(new string[] {"com.procedural.cemodel.IShape", "org.renleza.lib3d2.IC3DDisposable", "com.esri.filegdb.IGeometryAcceess"})]
    [Modifiers(Modifiers.Super, true)]
    internal partial class ToolShape : Shape, IShape, org.renleza.lib3d2.buffers.IC3DBufferObject, org.renleza.lib3d2.IC3DIntersectableObject, org.renleza.lib3d2.IC3DObject, org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer, org.renleza.lib3d2.IC3DMutableObject, org.renleza.lib3d2.IC3DVertexProvider, org.renleza.lib3d2.trans.IC3DBasisProvider, org.renleza.lib3d2.buffers.IC3DGeometryContainer, org.renleza.lib3d2.IC3DDisposable, IGeometryAcceess
    {
        // Being static, one listener serves every instance; its signature types it as a listener
        // of IShape objects.
        [Signature("Lcom/esri/tool/internal/IObjectListener<Lcom/procedural/cemodel/IShape;>;")]
        public static IObjectListener listener;
        // Its modifier attribute marks it private and final, as for est and nativeHandle.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private C3DBufferGeometry g;
        private string name;
        private float[][] vertexAttr;
        private int[][] indices;
        private int[][] faces;
        private IC3DMaterial[] materials;
        private MultipatchMaterial[] mpMaterials;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Editor3DState est;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private long nativeHandle;
        private bool enabled;

        [LineNumberTable(new byte[] {
            159, 27, 98, 126, 98
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ShapeBufferWrapper fillMultipatchShapeBuffer(ShapeBufferWrapper buffer)
        {
            // If a geodatabase conversion error happens, the buffer passed in is returned
            // unchanged instead of passing the exception on.
            ShapeBufferWrapper result;
            try
            {
                // The conversion is handed this shape itself and the buffer to fill; its return
                // value, not the argument, becomes the result.
                result = MultipatchUtilities.toMultipatch(this, buffer);
            }
            catch (GeodatabaseException)
            {
                result = buffer;
            }
            // A single exit, so both the converted and the fallback buffer leave by the same
            // return.
            return result;
        }

        // These shared empty arrays are never written to, so all instances can share them.
        [LineNumberTable(new byte[] { 159, 134, 98, 99, 236, 160, 138 })]
        static ToolShape()
        {
            NONE = new int[0];
            NO_MAT = new IC3DMaterial[0];
        }
    }
}
