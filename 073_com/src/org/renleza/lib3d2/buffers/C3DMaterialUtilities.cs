using System;

namespace org.renleza.lib3d2.buffers {
	using SortedIntSet = org.renleza.collections.SortedIntSet;
	using ArrayUtilities = org.renleza.util.ArrayUtilities;

	/// <summary>
	/// Utilities for handling materials of geometry data.
	///  
	/// </summary>
	internal class C3DMaterialUtilities {

		/// <summary>
		/// Computes the material index of the specified face. Faster than finding first index manually.
		/// </summary>
		/// <param name="mat2face"> the mapping of materials to faces </param>
		/// <param name="faceIndex"> the index of the face </param>
		/// <returns> the index of the material belonging to the face. </returns>
		public static int getMaterialIndex(int[] mat2face, int faceIndex) {
			// mat2face holds ascending start face indices per material; the last entry not greater
			// than faceIndex wins. For mat2face {0, 3, 5} and face 4 the result is 1; -1 means the
			// face lies before the first start.
			int di = -1; // default value if no result, first value should work
			for (int i = 0; i < mat2face.Length; i++) {
				if (mat2face[i] > faceIndex) // if node index is higher -> already outside.
					break;
				di = i;
			}
			return di;
		}

		/// <summary>
		/// Assigns a new material to the specified faces.
		/// </summary>
		/// <param name="data"> the buffer with the default faces and materials attached. </param>
		/// <param name="toAssign"> all faces to set all the new material to. </param>
		/// <param name="index"> the index of the material to set the faces to. </param>
		/// <returns> a new buffer object with the faces and material applied. </returns>
		public static C3DGeometryData assignMaterial(C3DGeometryData data, int[] toAssign, int index) {
			int[][] oldIndices = data.getIndices();
			int[] oldCounts = data.getFaces()[0];
			int[] oldMaps2F = data.getFaces()[1];

			// Indices and counts are rebuilt in a new order but keep the same total length, since
			// faces are only moved, never added or removed.
			int[][] newIndices = ArrayUtilities.deepClone(oldIndices);
			int[] newCounts = java.util.Arrays.copyOf(oldCounts, oldCounts.Length);
			int[] newMaps2F = java.util.Arrays.copyOf(oldMaps2F, oldMaps2F.Length);
			// Duplicate face indices in toAssign collapse here, so each face is moved at most
			// once.
			SortedIntSet toReplaceMaterial = new SortedIntSet(toAssign);

			int tf = 0;
			int tmi = 0;
			int ti = 0;
			int tvi = 0;
			// Each material keeps its own faces in their original order, skipping the faces being
			// moved; right after the faces of material index, all moved faces are appended in
			// ascending face order.
			for (int tm = 0; tm < oldMaps2F.Length; tm++) {
				// The material's new start is the output face position before its faces are
				// written. Example: counts for 4 faces, mat2face {0, 2}, move face 0 to material
				// 1: material 0 keeps face 1 at start 0, material 1 starts at 1 and holds faces 2,
				// 3, 0.
				newMaps2F[tm] = ti; // Fix map2faces
				// The last material runs up to the end of the face list.
				int mva = tm + 1 != oldMaps2F.Length ? oldMaps2F[tm + 1] : oldCounts.Length;
				while (tf < mva) {
					// tmi is the offset of face tf in the index arrays; adding its size gives the
					// end of its indices.
					int faces = tmi + oldCounts[tf];
					if (!toReplaceMaterial.contains(tf)) {
						newCounts[ti++] = oldCounts[tf];
						for (int tv = tmi; tv < faces; tv++) {
							copyInd(oldIndices, newIndices, tv, tvi++);
						}
					}
					tmi = faces;
					tf++;
				}

				if (tm == index) { // Add new material with the corresponding faces.
					int tnmi = 0;
					// A second pass over all faces finds the indices of the moved faces, as they
					// may belong to any material.
					for (int tf1 = 0; tf1 < oldCounts.Length; tf1++) {
						int faces = tnmi + oldCounts[tf1];
						if (toReplaceMaterial.contains(tf1)) {
							newCounts[ti++] = oldCounts[tf1];
							for (int tv = tnmi; tv < faces; tv++) {
								copyInd(oldIndices, newIndices, tv, tvi++);
							}
						}
						tnmi = faces;
					}
				}
			}
			// The result has only counts and material starts in its face array, so any holes of
			// the input are not carried over; vertex attributes and materials are shared with the
			// input.
			return new C3DGeometryData(data.getVertexAttr(), newIndices, new int[][] {newCounts, newMaps2F}, data.getMaterials());
		}

		/// <summary>
		/// Copies the vertex index and, if present, the texture index from the old to the new position.
		/// </summary>
		private static void copyInd(int[][] oldIndices, int[][] newIndices, int oldIdx, int newIdx) {
			newIndices[0][newIdx] = oldIndices[0][oldIdx];
			// Texture indices are copied only when a second index array exists.
			if (oldIndices.Length == 2) {
				//texture indices exist
				newIndices[1][newIdx] = oldIndices[1][oldIdx];
			}
		}

		/// <summary>
		/// Simple material that has only a wstexturepath as "material"
		///  
		/// </summary>
		internal class C3DSimpleMaterial : IC3DMaterial {

			private System.String id;

			public C3DSimpleMaterial(System.String id) {
				// A null id falls back to the default material id, so the id used for hashing and
				// equality is not null.
				this.id = id != null?id:com.esri.tool.MultipatchMaterial.defaultMaterial.id;
			}

			/// <seealso cref= org.renleza.lib3d2.buffers.IC3DMaterial#getWSTexturePath() </seealso>

			public virtual string getWSTexturePath() {
				return id;
			}

			/// <seealso cref= org.renleza.lib3d2.buffers.IC3DMaterial#getWSTexturePathShortened() </seealso>

			public virtual string getWSTexturePathShortened() {
				return id;
			}

			public virtual void dispose() {
			}

			public override string ToString() {
				return id;
			}

			public override int GetHashCode() {
				return id.GetHashCode();
			}

			public override bool Equals(object obj) {
				// Equality compares the id with any material's texture path, not only with other
				// simple materials.
				return obj is IC3DMaterial && id.Equals(((IC3DMaterial) obj).getWSTexturePath());
			}
		}

	}

}
