using com.esri.util;

namespace com.esri.lib3d.buffers
{
    /// <summary>
    /// Polygon geometry as plain arrays, detached from any shape: vertexAttr[0] positions (and
    /// [1] texture coordinates), indices[0] position indices (and [1] texture indices), faces[0]
    /// the vertex count of each face, faces[1] the first face of each material, faces[2] holes.
    /// </summary>
    internal sealed class C3DGeometryData : IC3DGeometryContainer
    {
        private float[][] vertexAttr;
        private int[][] indices;
        private int[][] faces;
        private C3DMaterial[] materials;
        private readonly string name;

        /// <summary>
        /// Texture coordinates and their indices are optional; without a material map one
        /// material starting at face 0 is assumed, and the holes slot is left out when null.
        /// </summary>
        internal C3DGeometryData(float[] vertices, float[] txc, int[] indices, int[] indTxc, int[] counts, int[] holes, int[] mat2face, C3DMaterial[] materials, bool copy)
        {
            vertexAttr = txc != null ? new float[][] { vertices, txc } : new float[][] { vertices };
            this.indices = indTxc != null ? new int[][] { indices, indTxc } : new int[][] { indices };
            int[] m2f = mat2face ?? ArrayUtilities.CountUp(1);
            faces = holes != null ? new int[][] { counts, m2f, holes } : new int[][] { counts, m2f };
            this.materials = materials;
            if (copy)
                DeepCopyArrays();
        }

        /// <summary>
        /// Takes the arrays of the container, or copies of them when copy is set.
        /// </summary>
        internal C3DGeometryData(IC3DGeometryContainer c, bool copy)
        {
            vertexAttr = c.VertexAttr;
            indices = c.Indices;
            faces = c.Faces;
            materials = c.Materials;
            name = c.Name;
            if (copy)
                DeepCopyArrays();
        }

        /// <summary>
        /// Takes the given arrays in place of the current ones (no copies).
        /// </summary>
        internal void Set(float[][] vertexAttr, int[][] indices, int[][] faces, C3DMaterial[] materials)
        {
            this.vertexAttr = vertexAttr;
            this.indices = indices;
            this.faces = faces;
            this.materials = materials;
        }

        /// <summary>
        /// New materials with the first face of each (faces[1]); the face counts and holes stay.
        /// </summary>
        internal void SetMaterialsAndFaces(int[] materialStartFaces, C3DMaterial[] materials)
        {
            faces = (int[][])faces.Clone();
            faces[1] = materialStartFaces;
            this.materials = materials;
        }

        /// <summary>
        /// Replaces the arrays by copies of themselves (null slots stay null); the materials stay
        /// shared.
        /// </summary>
        internal void DeepCopyArrays()
        {
            vertexAttr = Copy(vertexAttr);
            indices = Copy(indices);
            faces = Copy(faces);
            if (materials != null)
                materials = (C3DMaterial[])materials.Clone();
        }

        private static T[][] Copy<T>(T[][] a)
        {
            T[][] r = new T[a.Length][];
            for (int i = 0; i < a.Length; i++)
                r[i] = a[i] == null ? null : (T[])a[i].Clone();
            return r;
        }

        public float[][] VertexAttr => vertexAttr;

        public int[][] Indices => indices;

        public int[][] Faces => faces;

        public C3DMaterial[] Materials => materials;

        public string Name => name;

        internal int FaceCount => faces[0].Length;

        public bool HasTextures => vertexAttr.Length > 1 && vertexAttr[1] != null && indices.Length > 1 && indices[1] != null;

        public bool HasHoles => faces.Length > 2 && faces[2] != null && faces[2].Length > 0;

        /// <summary>
        /// Plain data has no display to rebuild.
        /// </summary>
        public void Update()
        {
        }

        public void Refresh()
        {
        }

        public float[][] GetTriangles(bool normals, bool uvs)
        {
            return new C3DBufferGeometry(this).GetTriangles(normals, uvs);
        }
    }
}
