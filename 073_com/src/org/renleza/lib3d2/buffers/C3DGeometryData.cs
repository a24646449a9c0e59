using System;

namespace org.renleza.lib3d2.buffers {

	using ArrayUtilities = org.renleza.util.ArrayUtilities;

	/// <summary>
	/// Represents geometry data instatiable in super geometry tagging format.
	/// </summary>
	public sealed class C3DGeometryData : IC3DSuperGeometryContainer {

		/// <summary>
		/// Vertex Attributes index based. </summary>
		private float[][] vertexAttr;

		/// <summary>
		/// Indices: Vertex Indices | Vertex Attribute Indices </summary>
		private int[][] indices;

		/// <summary>
		/// Faces: Sizes of Faces | Unit material indices| Size of holes | Holes Offset per face
		/// </summary>
		private int[][] faces;

		/// <summary>
		/// Materials per unit. </summary>
		private IC3DMaterial[] materials;

		/// <summary>
		/// Texture coordinates and texture indices are optional, so the attribute and index arrays
		/// hold either one entry (vertices only) or two (vertices, then texture coordinates).
		/// </summary>
		public C3DGeometryData(float[] vertices, float[] txc, int[] indices, int[] indTxc, int[] counts, int[] holes, int[] mat2face, IC3DMaterial[] materials) {
			if (txc != null)
				this.vertexAttr = new float[][] {vertices, txc};
			else
				this.vertexAttr = new float[][] {vertices};
			if (indTxc != null)
				this.indices = new int[][] {indices, indTxc};
			else
				this.indices = new int[][] {indices};
			// The face array is laid out as counts, then material start offsets, then optionally
			// holes; without a material map a default from ArrayUtilities.countUp(1) is stored in
			// slot 1.
			if (holes == null) {
				if (mat2face == null)
					this.faces = new int[][] {counts, ArrayUtilities.countUp(1)};
				else
					this.faces = new int[][] {counts, mat2face};
			} else {
				if (mat2face == null)
					this.faces = new int[][] {counts, ArrayUtilities.countUp(1), holes};
				else
					this.faces = new int[][] {counts, mat2face, holes};
			}
			// The material array is kept by reference, not copied.
			this.materials = materials;
		}

		public float[][] getVertexAttr() {
			return vertexAttr;
		}

		public int[][] getIndices() {
			return indices;
		}

		public int[][] getFaces() {
			return faces;
		}

		/// <summary>
		/// Takes over all arrays of the specified container.
		/// </summary>
		/// <param name="c"> the container to take the data from </param>
		public C3DGeometryData(IC3DGeometryContainer c) {
			// All arrays are shared with the source container, so later changes through either
			// object are seen by both; call deepCopyArrays to detach.
			this.vertexAttr = c.getVertexAttr();
			this.indices = c.getIndices();
			this.faces = c.getFaces();
			this.materials = (IC3DMaterial[])c.getMaterials();
		}

		/// <summary>
		/// Replaces the vertex attribute, index and face arrays by copies of themselves.
		/// </summary>
		public void deepCopyArrays() {
			// Only the outer arrays and their int/float contents are copied; materials stay
			// shared.
			float[][] newVertexAttr = new float[vertexAttr.Length][];
			int[][] newIndices = new int[indices.Length][];
			int[][] newFaces = new int[faces.Length][];
			for (int i = 0; i < vertexAttr.Length; i++)
				newVertexAttr[i] = java.util.Arrays.copyOf(vertexAttr[i], vertexAttr[i].Length);
			for (int i = 0; i < indices.Length; i++)
				newIndices[i] = java.util.Arrays.copyOf(indices[i], indices[i].Length);
			for (int i = 0; i < faces.Length; i++) {
				// Face slots may be null (for example an absent holes array), so null entries are
				// carried over as null.
				if (faces[i] != null)
					newFaces[i] = java.util.Arrays.copyOf(faces[i], faces[i].Length);
				else
					newFaces[i] = null;
			}
			this.vertexAttr = newVertexAttr;
			this.indices = newIndices;
			this.faces = newFaces;
		}

		public IC3DMaterial[] getMaterials() {
			return materials;
		}

		/// <summary>
		/// Sets all fields.
		/// </summary>
		public void set(float[][] vertexAttr, int[][] indices, int[][] faces, IC3DMaterial[] materials) {
			this.vertexAttr = vertexAttr;
			this.indices = indices;
			this.faces = faces;
			this.materials = materials;
		}

		/// <summary>
		/// Sets the material properly.
		/// </summary>
		/// <param name="faces"> all new faces </param>
		/// <param name="materials"> the material the faces should have. </param>
		public void setMaterialsAndFaces(int[] faces, IC3DMaterial[] materials) {
			// Only slot 1 (the material start offsets) is replaced; counts and holes stay as they
			// are, so the new offsets must fit the existing face order.
			this.faces[1] = faces;
			this.materials = materials;
		}

		public C3DGeometryData(float[][] vertexAttr, int[][] indices, int[][] faces, IC3DMaterial[] materials) {
			this.vertexAttr = vertexAttr;
			this.indices = indices;
			this.faces = faces;
			this.materials = materials;
		}

		public void setTextureCoords(float[] txc) {
			// Assumes the attribute array already has a texture slot; with vertices only this
			// index is out of range.
			vertexAttr[1] = txc;
		}

		public void setTopology(IC3DSuperGeometryContainer shape, int count) {
			// Takes the other shape's vertex indices and, if present, its texture indices; vertex
			// attributes and materials of this object are kept.
			indices[0] = shape.getIndices()[0];

			if (shape.getIndices().Length > 1) {
				indices[1] = shape.getIndices()[1];
			}
			faces[0] = shape.getFaces()[0];
			faces[1] = shape.getFaces()[1];

		}

		/// <returns> <code>true</code> if any of the faces of this object has some holes. </returns>
		public bool hasHoles() {
			// Holes live in face slot 2, which may be missing, null or empty.
			return faces.Length > 2 && faces[2] != null && faces[2].Length != 0;
		}

		public void set(IC3DGeometryContainer shape) {
			faces = shape.getFaces();
			indices = shape.getIndices();
			materials = (IC3DMaterial[])shape.getMaterials();
			vertexAttr = shape.getVertexAttr();
		}

		/// <param name="vertices"> the vertices </param>
		/// <param name="indices"> the indices </param>
		/// <param name="counts"> the counts </param>
		/// <param name="holes"> the holes </param>
		/// <param name="materials"> all materials </param>
		public C3DGeometryData(float[] vertices, int[] indices, int[] counts, int[] holes, IC3DMaterial[] materials) {
			vertexAttr = new float[][] {vertices};
			this.indices = new int[][] {indices};
			// Always has a holes slot, even when holes is null, which hasHoles treats as no holes.
			this.faces = new int[][] {counts, ArrayUtilities.countUp(1), holes};
			this.materials = materials;
		}

		public int getFaceCount() {
			// The face count is the length of the counts array, one entry per face.
			return getFaces()[0].Length;
		}

		/// <seealso cref= org.renleza.lib3d2.IC3DObject#getName() </seealso>

		public string getName() {
			return null;
		}

		public void update() {
		}

		/// <seealso cref= org.renleza.lib3d2.IC3DObject#refresh() </seealso>

		public void refresh() {
		}

		/// <seealso cref= org.renleza.lib3d2.IC3DIntersectableObject#allFacesAreConvex() </seealso>

		public bool allFacesAreConvex() {
			return false;
		}

		public void updateVertices(float[] vertices, int offset) {
		}

		public int getVertexCount() {
			return 0;
		}

		public void copyVertices(float[] vertices, int offset) {
		}

		/// <seealso cref= org.renleza.lib3d2.trans.IC3DBasisProvider#getBasisTransformation(org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode) </seealso>

		public org.renleza.math.Matrix4x4f getBasisTransformation(org.renleza.lib3d2.trans.IC3DBasisProvider.CoordinateSystemMode mode) {
			return null;
		}

		/// <seealso cref= org.renleza.lib3d2.IC3DIntersectableObject#getIntersection(float[], org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode,
		///      java.util.Collection) </seealso>
		public bool getIntersection(float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionMode mode, java.util.Collection result) {
			return false;
		}

		/// <seealso cref= org.renleza.lib3d2.IC3DIntersectableObject#getRayIntersection(float[], org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay,
		///      org.renleza.math.Vector3Df, org.renleza.math.Vector3Df,
		///      org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult) </seealso>
		public bool getRayIntersection(float[] matrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay mode, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult toAdd) {
			return false;
		}

		/// <returns> the bounding box
		///  </returns>

		public C3DBoundingBox getBoundingBox() {
			return null;
		}

		/// <returns> <code>true</code> if the vertex attributes >1 (then it has texture coordinates)
		///  </returns>

		public bool hasTextures() {
			// A second attribute array means texture coordinates are present.
			return vertexAttr.Length > 1;
		}
	}

}
