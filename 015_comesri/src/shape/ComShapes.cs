extern alias comlib;

using com.esri.lib3d.buffers;
using ComShape = comlib::com.procedural.ceshape.ToolShape;
using ComMaterial = comlib::org.renleza.lib3d2.buffers.IC3DMaterial;

namespace com.esri.shape
{
    /// <summary>
    /// Copies of shapes as shapes of com (073), so that com's shape operations run on them, and the
    /// way back. A material is known on both sides by its id.
    /// </summary>
    internal static class ComShapes
    {
        /// <summary>
        /// The editor of the copies: no view shows them.
        /// </summary>
        private static readonly comlib::com.esri.tool.@internal.Editor3DState editor =
            new(new NoView(), null, new comlib::com.esri.tool.Editor3DConfig());

        /// <summary>
        /// The host of com's editor without a view: it hands out handles and draws nothing, and runs
        /// what is meant for the event thread at once; like the tool support's, its log goes nowhere.
        /// </summary>
        private sealed class NoView : comlib::com.esri.tool.IToolSupport
        {
            private long handles;

            public override void log(int i, byte[] barr) { }
            public override long createLine(int i1, int i2) => ++handles;
            public override long createHandle(float f1, float f2, float f3, float f4) => ++handles;
            public override long createShape() => ++handles;
            public override void setStyle(long l, int i) { }
            public override void setPoints(long l, float[] farr) { }
            public override void setHandle(long l, float f1, float f2, float f3, float f4) { }
            public override void setShape(long l, comlib::com.esri.tool.Shape s) { }
            public override void setEnabled(long l, bool b) { }
            public override void destroy(long l) { }
            public override void setCursor(int i) { }
            public override void getCamera(int[] iarr, float[] farr, double[] darr) { }
            public override void runOnEventThread(comlib::com.esri.tool.IEventThreadFunction ietf) => ietf.onEventThread();
            public override void toolCursorInfo(comlib::com.esri.tool.ITool it, float f1, float f2, float f3, float f4, float f5, float f6, float f7, int i) { }
            public override void findNearestGridIntersection(float[] farr, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8) { }
        }

        internal static comlib::com.esri.tool.@internal.Editor3DState Editor => editor;

        /// <summary>
        /// A copy of the geometry as a shape of com.
        /// </summary>
        internal static ComShape Copy(IC3DGeometryContainer geometry)
        {
            var data = new C3DGeometryData(geometry, true);
            ComMaterial[] materials = data.Materials == null ? null : new ComMaterial[data.Materials.Length];
            for (int i = 0; materials != null && i < materials.Length; i++)
                if (data.Materials[i] != null)
                    materials[i] = new comlib::org.renleza.lib3d2.buffers.C3DMaterialUtilities.C3DSimpleMaterial(data.Materials[i].ToString());
            return new ComShape(editor, 0, data.Name, data.VertexAttr, data.Indices, data.Faces, materials);
        }

        /// <summary>
        /// Gives the shape the geometry of the copy.
        /// </summary>
        internal static void Set(ToolShape shape, ComShape copy)
        {
            ComMaterial[] materials = copy.getMaterials();
            C3DMaterial[] result = materials == null ? null : new C3DMaterial[materials.Length];
            for (int i = 0; result != null && i < materials.Length; i++)
                result[i] = materials[i] == null ? null : new C3DMaterial(materials[i].getWSTexturePath());
            shape.Set(copy.getVertexAttr(), copy.getIndices(), copy.getFaces(), result);
        }
    }
}
