/*
 * Holds a polygon mesh as flat arrays: xyz vertex floats, per-corner vertex indices, a corner
 * count per face, optional texture coordinates with their own indices, optional hole markers, and
 * material names with the first face of each material's run. The constructors and Set overloads
 * fill these arrays from geometry containers, single faces with holes, other mesh interfaces or
 * raw arrays. SetMaterials sets up the material part so that a mesh without materials carries a
 * single null name. The VertexAttr, Indices and Faces properties lazily pack the flat arrays into
 * layered views, which are cached until a Set call replaces or clears them. The nested Builder
 * collects 1-based vertices, texture coordinates, normals, faces, groups and materials one by one,
 * and Build turns each Group into its own compacted mesh.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace com.esri.prt {
	using System.Collections.Generic;
	using com.esri.lib3d.buffers;
	using collections;
	using shape;
	using util;

	using IMaterial = tool.MultipatchMaterial;

	internal sealed class MeshWrapper : filegdb.IGeometryAcceess, IC3DGeometryContainer,
		IMeshWrapper {
		internal string name;
		internal float[] vertices;
		internal int[] indices;
		internal float[] texCoords;
		internal int[] tcIndices;
		/// <summary>
		/// Corner count of each face, so its length is the face count; the single-face constructor
		/// gives each ring its own entry.
		/// </summary>
		internal int[] counts;
		internal string[] materialNames;
		/// <summary>
		/// First face index of each material's run, parallel to materialNames; FaceToMaterialIdx
		/// expands it into a per-face table.
		/// </summary>
		internal int[] materialsStartFaces;
		internal int[] holes;
		private IMaterial[] mpMaterials;
		/// <summary>
		/// Cache filled by GetTriangles and dropped by the static Set.
		/// </summary>
		private float[][] triangles;
		/// <summary>
		/// Layered views: layer 0 holds geometry, layer 1 holds texture coordinates, texture
		/// indices or material start faces, and counts layer 2 holds the holes; the getters below
		/// build them on demand.
		/// </summary>
		internal float[][] vertexAttr2;
		internal int[][] indices2;
		internal int[][] counts2;
		/// <summary>
		/// Built from materialNames on the first read of Materials, or kept as passed to
		/// SetMaterials.
		/// </summary>
		C3DMaterial[] materials;

		internal MeshWrapper() {
		}

		internal MeshWrapper(string name) {
			this.name = name;
		}

		internal MeshWrapper(IC3DGeometryContainer geom) : this(geom, false) {
		}

		internal MeshWrapper(IC3DGeometryContainer geom, bool triangualte) {
			var hasTextures = geom.HasTextures;
			this.name = geom.Name;
			if (hasTextures) {
				this.texCoords = geom.VertexAttr[1];
				this.tcIndices = geom.Indices[1];
			}

			if (geom.Materials != null && geom.Materials.Length > 0) {
				this.materialNames = new string[geom.Materials.Length];
				for (var i = geom.Materials.Length; --i >= 0;) {
					this.materialNames[i] = geom.Materials[i].ToString();
				}

				// Run starts come from the container's second face layer; the triangulating path
				// below rewrites them in place, so the clone leaves the container's own array
				// unchanged.
				this.materialsStartFaces = (int[])geom.Faces[1]?.Clone();
			} else {
				// Without materials the mesh gets the placeholder of one null name and a one-entry
				// start table, which HasMaterials reads as no materials.
				this.materialNames = new string[1];
				this.materialsStartFaces = ArrayUtilities.CountUp(1);
			}

			if (triangualte) {
				var vertices = new FloatList();
				var texCoords = new FloatList();
				if (hasTextures) {
					var m = 0;
					var count = 0;
					// Each entry holds the triangles of one source face at 8 floats per corner;
					// the position is taken from offsets 0 to 2 and the texture coordinate from
					// offsets 6 and 7.
					foreach (var face in geom.GetTriangles(true, true)) {
						// When the source face counter reaches the next material's start, that
						// start is rewritten as the number of triangles emitted so far, at 9
						// position floats per triangle. Example: with starts {0, 2}, face 0 yields
						// 2 triangles and face 1 yields 1, giving 27 floats before face 2, so the
						// second start becomes 3.
						if (m < materialsStartFaces.Length && count == materialsStartFaces[m]) {
							materialsStartFaces[m] = vertices.Count / 9;
							m++;
						}

						for (var i = 0; i < face.Length; i += 8) {
							vertices.Add(face[i]);
							vertices.Add(face[i + 1]);
							vertices.Add(face[i + 2]);
							texCoords.Add(face[i + 6]);
							texCoords.Add(face[i + 7]);
						}

						count++;
					}
				} else {
					var m = 0;
					var count = 0;
					// Without textures each entry is copied whole as position floats, 9 per
					// triangle.
					foreach (var face in geom.GetTriangles(false, false)) {
						if (m < materialsStartFaces.Length && count == materialsStartFaces[m]) {
							materialsStartFaces[m] = vertices.Count / 9;
							m++;
						}

						vertices.AddRange(face);
						count++;
					}
				}

				this.vertices = vertices.ToArray();
				// Output corners are unshared, so the indices just count up through every vertex
				// and every face is a triangle.
				this.indices = ArrayUtilities.CountUp(this.vertices.Length / 3);
				this.counts = new int[this.vertices.Length / 9];
				ArrayUtilities.Fill(this.counts, 3);

				if (hasTextures) {
					this.texCoords = texCoords.ToArray();
					this.tcIndices =
						ArrayUtilities.CountUp(this.texCoords.Length / 2);
				}
			} else {
				// Without triangulation the container's arrays are shared, not copied, and a third
				// face layer supplies the holes.
				this.vertices = geom.VertexAttr[0];
				this.indices = geom.Indices[0];
				this.counts = geom.Faces[0];
				this.holes = geom.Faces.Length > 2
					? geom.Faces[2]
					: null;
			}

			Invariant();
		}


		/// <summary>
		/// Wraps one polygon: every vertex is a corner, in order, and the single face uses all of
		/// them.
		/// </summary>
		internal MeshWrapper(string name, float[] vertices) {
			this.name = name;
			this.vertices = vertices;
			this.indices = ArrayUtilities.CountUp(vertices.Length / 3);
			this.counts = new[] {vertices.Length / 3};
		}

		/// <summary>
		/// Builds a mesh from one face and its holes. A null material falls back to the material
		/// the face's container assigns to the face's absolute index, which requires the container
		/// to be a ToolShape.
		/// </summary>
		internal MeshWrapper(C3DBufferGeometry.Face face, C3DMaterial material) {
			if (material == null) {
				var shape = (ToolShape)face.Container;
				var materials = shape.Materials;
				if (materials != null) {
					material = materials[shape.MaterialIndex(face.AbsoluteIndex)];
				}
			}

			this.name = face.Container.Name;
			// The outer ring comes first, followed by each hole ring, and the vertices of all
			// rings are concatenated in that order.
			var outer = new List<C3DBufferGeometry.Face>(face.Holes);
			outer.Insert(0, face);
			var vertexCount = 0;
			foreach (var f in outer) {
				vertexCount += f.VertexCount;
			}

			this.vertices = new float[3 * vertexCount];
			this.indices = ArrayUtilities.CountUp(vertexCount);
			this.counts = new int[outer.Count];
			var x = 0;
			vertexCount = 0;
			foreach (var f in outer) {
				// Each ring writes at its running offset. For example, rings of 4 and 3 vertices
				// fill floats 0 to 11 and 12 to 20, and counts becomes {4, 3}.
				f.CopyVertices(this.vertices, vertexCount * 3);
				var n = f.VertexCount;
				this.counts[x++] = n;
				vertexCount += n;
			}

			// Hole markers exist only when there is at least one hole ring: one entry per ring
			// plus one more, the last of which is set to -1.
			if (outer.Count > 1) {
				this.holes = ArrayUtilities.CountUp(outer.Count + 1);
				this.holes[this.holes.Length - 1] = -1;
			}

			if (material != null) {
				this.texCoords = new float[2 * vertexCount];
				// Texture coordinates follow the same corner order, so the vertex index array also
				// serves as the texture index array.
				this.tcIndices = this.indices;
				vertexCount = 0;
				foreach (var f in outer) {
					f.CopyTexcoords(this.texCoords, vertexCount * 2);
					var n = f.VertexCount;
					vertexCount += n;
				}
			} else {
				this.texCoords = null;
				this.tcIndices = null;
			}

			// A null material yields the placeholder of one null name, which HasMaterials treats
			// as no materials.
			this.materialNames = new[] {material?.ToString()};
			this.materialsStartFaces = ArrayUtilities.CountUp(1);
			Invariant();
		}

		/// <summary>
		/// Takes layered arrays as they are: layer 0 is geometry, layer 1 of each holds texture
		/// data or material start faces, and a third counts layer supplies the holes.
		/// </summary>
		internal MeshWrapper(string name, float[][] vertexAttr, int[][] indices,
			int[][] counts,
			C3DMaterial[] materials) {
			this.name = name;
			this.vertexAttr2 = vertexAttr;
			this.indices2 = indices;
			this.counts2 = counts;
			this.vertices = vertexAttr[0];
			this.indices = indices[0];
			this.counts = counts[0];
			this.holes = counts.Length > 2 ? counts[2] : null;
			SetMaterials(vertexAttr.Length > 1 ? vertexAttr[1] : null,
				indices.Length > 1 ? indices[1] : null, counts.Length > 1 ? counts[1] : null,
				materials);
		}

		/// <summary>
		/// Replaces the geometry with raw arrays and drops all material and texture data. With
		/// holes, the counts view gets an empty middle layer so the holes stay at layer 2.
		/// </summary>
		public void Set(float[] vertices, int[] indices, int[] counts, int[] holes) {
			this.vertexAttr2 = new[] {vertices};
			this.indices2 = new[] {indices};
			this.counts2 = holes == null ? new[] {counts} : new[] {counts, Array.Empty<int>(), holes};
			this.vertices = vertices;
			this.indices = indices;
			this.counts = counts;
			this.holes = holes;
			SetMaterials(null, null, null, null);
		}

		public void Set(float[][] vertexAttr, int[][] indices, int[][] counts,
			C3DMaterial[] materials) {
			this.vertexAttr2 = vertexAttr;
			this.indices2 = indices;
			this.counts2 = counts;
			this.vertices = vertexAttr[0];
			this.indices = indices[0];
			this.counts = counts[0];
			this.holes = counts.Length > 2 ? counts[2] : null;
			SetMaterials(vertexAttr.Length > 1 ? vertexAttr[1] : null,
				indices.Length > 1 ? indices[1] : null, counts.Length > 1 ? counts[1] : null,
				materials);
		}

		/// <summary>
		/// Texture arrays and start faces are kept only when at least one material is given.
		/// Otherwise texture data is discarded even if supplied, and the no-materials placeholder
		/// is set.
		/// </summary>
		void SetMaterials(float[] texCoords, int[] tcIndices, int[] matrialsStartFaces,
			C3DMaterial[] materials) {
			if (materials != null && materials.Length > 0) {
				this.materials = materials;
				this.texCoords = texCoords;
				this.tcIndices = tcIndices;
				this.materialNames = new string[materials.Length];
				for (var i = materials.Length; --i >= 0;) {
					this.materialNames[i] = materials[i].ToString();
				}

				this.materialsStartFaces = matrialsStartFaces;
			} else {
				this.texCoords = null;
				this.tcIndices = null;
				this.materialNames = new string[1];
				this.materialsStartFaces = ArrayUtilities.CountUp(1);
			}

			Invariant();
		}

		/// <summary>
		/// The texture arrays assigned here are overwritten by SetMaterials, which clears them when
		/// materials is null or empty.
		/// </summary>
		internal MeshWrapper(string name, float[] vertices, int[] indices,
			float[] texCoords,
			int[] tcIndices, int[] counts, int[] holes, C3DMaterial[] materials,
			int[] materialStartFaces) {
			this.name = name;
			this.vertices = vertices;
			this.indices = indices;
			this.texCoords = texCoords;
			this.tcIndices = tcIndices;
			this.counts = counts;
			this.holes = holes;
			SetMaterials(texCoords, tcIndices, materialStartFaces, materials);
		}

		/// <summary>
		/// Copies an interface mesh by reference, except the name array, which is cloned because
		/// its entries are rewritten below.
		/// </summary>
		internal MeshWrapper(IMeshWrapper mesh) {
			this.name = mesh.Name;
			this.vertices = mesh.Vertices;
			this.indices = mesh.VIndices;
			this.texCoords = mesh.TexCoords;
			this.tcIndices = mesh.TcIndices;
			this.counts = mesh.Counts;
			this.holes = mesh.Holes;
			this.materialNames = (string[])mesh.MaterialNames?.Clone();
			this.materialsStartFaces = mesh.MaterialStartFaces;
			// for backwards compatibility, need to check material names
			if (this.materialNames != null) {
				for (var i = 0; i < this.materialNames.Length; i++) {
					// Each stored name that GetMaterial finds a material for is replaced by the
					// MaterialId string of that material.
					this.materialNames[i] = IMaterial.GetMaterial(this.materialNames[i])
						?.MaterialId.ToString() ?? this.materialNames[i];
				}
			}

			Invariant();
		}

		/// <summary>
		/// Allocates zero-filled arrays for a caller to fill. Texture arrays exist only when nTCs
		/// and nTCIndices are both non-zero; if either is zero, both must be zero and nTextures
		/// must be 1, otherwise null is returned. Example: (4, 6, 0, 0, 2, 1, 0) gives an
		/// untextured mesh whose names array is the single-null placeholder, while (4, 6, 0, 5, 2,
		/// 1, 0) gives null.
		/// </summary>
		internal static MeshWrapper CreateEmptyMeshWrapper(int nVertices,
			int nIndices, int nTCs,
			int nTCIndices, int nCounts, int nTextures, int holeEntriesCount) {
			var hasTextures = true;
			if (nTCs == 0 || nTCIndices == 0) {
				hasTextures = false;
				if (nTCs != 0 || nTCIndices != 0 || nTextures != 1) {
					return null;
				}
			}

			var mw = new MeshWrapper {
				vertices = new float[nVertices * 3],
				indices = new int[nIndices],
			};
			mw.texCoords = !hasTextures ? null : new float[nTCs * 2];
			mw.tcIndices = !hasTextures ? null : new int[nTCIndices];
			mw.counts = new int[nCounts];
			mw.holes = new int[holeEntriesCount];
			mw.materialNames = new string[nTextures];
			mw.materialsStartFaces = new int[nTextures];
			mw.Invariant();
			return mw;
		}

		/// <summary>
		/// Combines the inputs into a fresh empty mesh that carries the given name.
		/// </summary>
		internal static MeshWrapper MergeMeshWrappers(string name,
			params MeshWrapper[] input) {
			return CombineFacesState.CombineFaces(input.ToList(), null, null,
				new MeshWrapper(name, Array.Empty<float>()));
		}

		public int[] FaceCounts => this.counts;

		public int FaceCount => this.counts.Length;

		public string Name => this.name;

		/// <summary>
		/// Names that cannot be resolved map to the default material's id; copy is passed through
		/// to C3DGeometryData.
		/// </summary>
		internal static C3DGeometryData GetGeometryData(MeshWrapper mesh, bool copy = false) {
			return new C3DGeometryData(mesh.Vertices, mesh.TexCoords, mesh.VIndices,
				mesh.TcIndices, mesh.Counts, mesh.Holes, mesh.MaterialStartFaces,
				ToMaterials(mesh.MaterialNames), copy);
		}

		private static C3DMaterial[] ToMaterials(string[] materials) {
			var mats = new C3DMaterial[materials.Length];
			for (var i = 0; i < materials.Length; i++) {
				mats[i] = (IMaterial.GetMaterial(materials[i]) ?? IMaterial.DEFAULT).MaterialId;
			}

			return mats;
		}

		/// <summary>
		/// Installs new geometry data on an existing mesh. Clearing the layered views and the
		/// triangle cache first makes VertexAttr, Indices, Faces and GetTriangles rebuild from the
		/// new arrays instead of returning the old ones.
		/// </summary>
		internal static void Set(MeshWrapper mesh, C3DGeometryData gd) {
			mesh.vertexAttr2 = null;
			mesh.indices2 = null;
			mesh.counts2 = null;
			mesh.triangles = null;
			mesh.Vertices = gd.VertexAttr[0];
			mesh.VIndices = gd.Indices[0];
			mesh.Counts = gd.Faces[0];
			mesh.MaterialStartFaces = gd.Faces[1];
			// Texture layers are taken from the data only when the mesh already had texture
			// coordinates.
			if (mesh.TexCoords != null) {
				mesh.TexCoords = gd.VertexAttr[1];
				mesh.TcIndices = gd.Indices[1];
			}
		}

		public string[] MaterialNames => this.materialNames;

		public bool HasTextures => this.texCoords != null;

		/// <summary>
		/// The array is allocated once when materials exist, but every read resolves each name
		/// again, falling back to the default material.
		/// </summary>
		public tool.MultipatchMaterial[] MultipatchMaterials {
			get {
				if (this.mpMaterials == null && this.HasMaterials) {
					this.mpMaterials = new IMaterial[this.materialNames.Length];
				}

				if (this.mpMaterials != null) {
					for (var i = 0; i < this.mpMaterials.Length; i++) {
						var m = IMaterial.GetMaterial(this.materialNames[i]);
						this.mpMaterials[i] = m ?? IMaterial.DEFAULT;
					}
				}

				return this.mpMaterials;
			}
		}

		public int[] FaceToMaterialIdx {
			get {
				// Expands run starts into a per-face material index, with Int32.MaxValue as a
				// sentinel after the last start. Example: starts {0, 2, 2, 5} over 6 faces give
				// {0, 0, 2, 2, 2, 3}, and the empty run 1 is skipped because face 2 passes both
				// equal starts.
				var result = new int[this.FaceCount];
				var idx = ArrayUtilities.CopyOf(this.materialsStartFaces,
					this.materialsStartFaces.Length + 1);
				idx[idx.Length - 1] = Int32.MaxValue;
				var j = 1;
				for (var i = 0; i < result.Length; i++) {
					while (i >= idx[j]) {
						// Advances past every material that starts at or before this face, so empty
						// runs (equal start faces) are skipped.
						j = Math.Min(idx.Length, j + 1);
					}

					result[i] = j - 1;
				}

				return result;
			}
		}

		/**
		 * Adds material if does not exist
		 */
		public int GetMultipatchMaterialIndex(IMaterial mm, bool add) {
			// Matches by MaterialId; without materials the search set is empty.
			var all = this.MultipatchMaterials ?? Array.Empty<IMaterial>();
			for (var i = 0; i < all.Length; i++) {
				if (all[i].MaterialId.Equals(mm.MaterialId)) {
					return i;
				}
			}

			if (add) {
				// When the mesh had only the placeholder, the null name is dropped, so the added
				// material becomes index 0.
				this.materialNames =
					ArrayUtilities.Append(this.HasMaterials ? this.materialNames : Array.Empty<string>(),
						mm.MaterialId.ToString());
				this.mpMaterials = ArrayUtilities.Append(all, mm);
				Invariant();
				return this.mpMaterials.Length - 1;
			}

			return -1;
		}

		public bool HasMultipatchMaterials {
			get {
				// True when any name resolves to something other than the default material.
				if (this.MultipatchMaterials != null) {
					foreach (var m in this.MultipatchMaterials) {
						if (!m.Equals(IMaterial.DEFAULT)) {
							return true;
						}
					}
				}

				return false;
			}
		}

		public float[][] GetTriangles(bool normals, bool uvs) {
			// Triangulates through a C3DBufferGeometry on the first call and caches the result.
			// Later calls get the same arrays whatever flags they pass, until the static Set
			// clears the cache.
			if (this.triangles == null) {
				this.triangles = new C3DBufferGeometry(new C3DGeometryData(this, false))
					.GetTriangles(normals, uvs);
			}

			return this.triangles;
		}

		public float[][] VertexAttr {
			get {
				// Built once and cached. The texture layer is included when HasMaterials is true,
				// not when texture coordinates alone exist.
				if (this.vertexAttr2 == null) {
					this.vertexAttr2 = this.HasMaterials
						? new[] {this.vertices, this.texCoords}
						: new[] {this.vertices};
				}

				return this.vertexAttr2;
			}
		}

		public int[][] Indices {
			get {
				if (this.indices2 == null) {
					this.indices2 = this.HasMaterials
						? new[] {this.indices, this.tcIndices}
						: new[] {this.indices};
				}

				return this.indices2;
			}
		}

		public int[][] Faces {
			get {
				// Hole markers always sit at layer 2, so without materials layer 1 is a null
				// spacer.
				if (this.counts2 == null) {
					if (this.HasHoles) {
						this.counts2 = this.HasMaterials
							? new[] {this.counts, this.materialsStartFaces, this.holes}
							: new[] {this.counts, null, this.holes};
					} else {
						this.counts2 = this.HasMaterials
							? new[] {this.counts, this.materialsStartFaces}
							: new[] {this.counts};
					}
				}

				return this.counts2;
			}
		}

		public C3DMaterial[] Materials {
			get {
				if (this.materials == null) {
					// preserve compatibility, which allowed for a single null material, to be treated
					// as default materials.
					this.materials = new C3DMaterial[this.HasMaterials
						? this.materialNames.Length
						: 0];
					for (var i = 0; i < this.materials.Length; i++) {
						this.materials[i] = new(this.materialNames[i]);
					}
				}

				return this.materials;
			}
		}

		/// <summary>
		/// False for a null name array or for exactly one null name, which is the placeholder set
		/// when no materials are given.
		/// </summary>
		public bool HasMaterials => this.materialNames != null &&
		                            (this.materialNames.Length != 1 ||
		                             this.materialNames[0] != null);

		public void Update() {
		}

		public void Refresh() {
		}

		public bool HasHoles => this.holes != null && this.holes.Length > 0;

		public float[] TexCoords {
			get => this.texCoords;
			set => this.texCoords = value;
		}

		public int[] VIndices {
			get => this.indices;
			set => this.indices = value;
		}

		public int[] TcIndices {
			get => this.tcIndices;
			set => this.tcIndices = value;
		}

		public int[] Holes => this.holes;

		public int[] MaterialStartFaces {
			get => this.materialsStartFaces;
			set => this.materialsStartFaces = value;
		}

		public float[] Vertices {
			get => this.vertices;
			set => this.vertices = value;
		}

		public int[] Counts {
			get => this.counts;
			set => this.counts = value;
		}

		/// <summary>
		/// Three floats per vertex.
		/// </summary>
		public int VertexCount => this.vertices.Length / 3;

		/// <summary>
		/// Each index is one corner, so this counts corners across all faces.
		/// </summary>
		public int EdgeCount => this.indices.Length;


		/// <summary>
		/// An instance that is already a MeshWrapper is returned itself, so the caller shares state
		/// with the argument.
		/// </summary>
		internal static MeshWrapper Convert(IMeshWrapper mesh) {
			if (mesh == null) {
				return null;
			}

			if (mesh is MeshWrapper wrapper) {
				return wrapper;
			}

			return new(mesh);
		}

		internal enum MergeFlags {
			NO_CLEANUP = 1,
			MERGE_COPLANAR = 2,
			CLEANUP_VERTICES = 3,
			UNIFY = 4
		}

		internal static MeshWrapper Merge(com.esri.tool.Editor3DState est, string name,
			MeshWrapper[] mws, System.Collections.Generic.HashSet<MergeFlags> flags) {
			// A single input is returned itself, not copied, and the rename below therefore
			// applies to the caller's own mesh.
			var ret1 = mws.Length == 1 ? mws[0] : MergeMeshWrappers(name, mws);

			// Cleanup runs only with more than one input and one of MERGE_COPLANAR, UNIFY or
			// CLEANUP_VERTICES. CLEANUP_VERTICES sets exactness to 0.001 instead of 0, flatness is
			// 0.1, and NO_CLEANUP zeros both and disables cleanup.
			var cleanup = (flags.Contains(MergeFlags.MERGE_COPLANAR) ||
			               flags.Contains(MergeFlags.UNIFY) ||
			               flags.Contains(MergeFlags.CLEANUP_VERTICES)) && mws.Length > 1;
			var exactness = flags.Contains(MergeFlags.CLEANUP_VERTICES) ? 0.001f : 0f;
			var flatness = 0.1f;
			if (flags.Contains(MergeFlags.NO_CLEANUP)) {
				exactness = 0;
				flatness = 0;
				cleanup = false;
			}

			var ret = cleanup
				? est.Cleanup(ret1, exactness, flatness, flags.Contains(MergeFlags.UNIFY))
				: ret1;
			ret.name = name;
			return ret;
		}

		/// <summary>
		/// Removes one run from the start faces and names, and from materials if they were built;
		/// the multipatch cache is reset so the next read rebuilds it from the remaining names.
		/// </summary>
		public void RemoveMaterial(int idx) {
			this.materialsStartFaces =
				ArrayUtilities.Remove(this.materialsStartFaces, idx);
			this.materialNames = ArrayUtilities.Remove(this.materialNames, idx);
			this.materials = this.materials == null ? null : ArrayUtilities.Remove(this.materials, idx);
			this.mpMaterials = null;
		}

		void Invariant() {
		}

		public override string ToString() {
			return $"name:{name}," +
			       $"vs:{TextUtilities.ToString(this.vertices)}," +
			       $"indices:{TextUtilities.ToString(this.indices)}," +
			       $"texCoords:{TextUtilities.ToString(this.texCoords)}," +
			       $"tcIndices:{TextUtilities.ToString(this.tcIndices)}," +
			       $"counts:{TextUtilities.ToString(this.counts)}," +
			       $"materials:{TextUtilities.ToString(this.materialNames)}," +
			       $"materialStartFaces:{TextUtilities.ToString(this.materialsStartFaces)}," +
			       $"holes:{TextUtilities.ToString(this.holes)}";
		}

		/// <summary>
		/// A named range of builder faces from firstFace up to, but not including, lastFace, both
		/// 1-based.
		/// </summary>
		internal class Group {
			private string name;
			private int firstFace;

			private float[] vertices;
			private float[] textureCoords;
			private int[][] tcIndices;
			private int[] indexes;
			private int[] counts;

			internal string Name => this.name;

			internal Group(string name, int firstFace) {
				this.Set(name, firstFace);
			}

			private void Set(string name, int firstFace) {
				this.name = name;
				this.firstFace = firstFace;
			}

			internal void SetName(string name) {
				this.name = name;
			}

			/// <summary>
			/// Stays -1 until Close is called; GetLastFace then treats the group as running to the
			/// builder's last face.
			/// </summary>
			private int lastFace = -1;

			internal void Close(int lastFace) {
				this.lastFace = lastFace;
			}

			/// <summary>
			/// The result has no materials or textures: null materials make SetMaterials set the
			/// placeholder.
			/// </summary>
			internal MeshWrapper ToMeshWrapper(Builder mesh) {
				this.Compact(mesh);
				return new(this.name, new[] {this.vertices}, new[] {this.indexes},
					new[] {this.counts, new int[0]}, null);
			}

			int GetLastFace(Builder mesh) {
				if (this.lastFace < 0) {
					// Faces are 1-based, so numFaces + 1 is one past the last face.
					this.lastFace = mesh.numFaces + 1;
				}

				return this.lastFace;
			}

			int GetFirstFace() => this.firstFace;

			//compacts vertices to remove unused vertices
			void Compact(Builder mesh) {
				// map holds each builder vertex's new index plus one, so 0 means not yet seen; its
				// size covers 1-based indices up to numVertices.
				var map = new int[mesh.numVertices + 1];
				var counts = new int[this.GetLastFace(mesh) - this.GetFirstFace()];
				var numVertices = 0;
				var m = 0;
				var lastFace = this.GetLastFace(mesh);
				int[] faceVertices;

				for (var i = this.GetFirstFace(); i < lastFace; i++) {
					faceVertices = mesh.faceVertices[i];
					counts[m++] = faceVertices.Length;
					numVertices += faceVertices.Length;
				}

				this.counts = counts;

				// New indices follow first use. Example: faces using vertices 7, 3, 7 and 9 set
				// map[7]=1, map[3]=2 and map[9]=3, giving indexes 0, 1, 0, 2 over three vertices.
				var u = 0;
				for (var i = this.GetFirstFace(); i < lastFace; i++) {
					faceVertices = mesh.faceVertices[i];
					for (m = 0; m < faceVertices.Length; m++) {
						var idx = faceVertices[m];
						if (map[idx] == 0) {
							map[idx] = ++u;
						}
					}
				}

				var indexes = new int[numVertices];
				var vertices = new float[u * 3];
				u = 0;

				var v = mesh.vertices;
				for (var i = this.GetFirstFace(); i < lastFace; i++) {
					faceVertices = mesh.faceVertices[i];
					for (m = 0; m < faceVertices.Length; m++) {
						var idx = faceVertices[m];
						var newIdx = map[idx] - 1;
						indexes[u++] = newIdx;
						vertices[newIdx * 3] = v[idx * 3];
						vertices[newIdx * 3 + 1] = v[idx * 3 + 1];
						vertices[newIdx * 3 + 2] = v[idx * 3 + 2];
					}
				}

				this.indexes = indexes;
				this.vertices = vertices;
				lastFace = this.GetLastFace(mesh);
				this.textureCoords = mesh.textures;

				// The texture array keeps its initial length of 3 only while no texture coordinate
				// has been added, since the first AddTexture grows it to 12.
				if (this.textureCoords.Length == 3) {
					// (0, 0, 0) default value
					this.tcIndices = Array.Empty<int[]>();
					return;
				}

				this.tcIndices = new int[lastFace - this.GetFirstFace()][];
				var j = 0;
				for (var i = this.GetFirstFace(); i < lastFace; i++) {
					var textures = mesh.faceTextures[i];
					// A single face without texture indices discards texture indices for the whole
					// group.
					if (textures == null) {
						this.tcIndices = Array.Empty<int[]>();
						return;
					}

					this.tcIndices[j] = textures;
					j++;
				}
			}
		}

		/// <summary>
		/// Collects elements with 1-based numbering: slot 0 of each array stays unused, so each
		/// counter equals the last used index and is returned as the new element's index.
		/// </summary>
		internal class Builder {
			internal int numVertices;
			int numNormals;
			int numTextures;
			internal int numFaces;
			internal int numLines;
			int numPoints;

			/// <summary>
			/// Starts with one default group, which the first Group call renames instead of
			/// closing.
			/// </summary>
			internal LinkedList<Group> groups = new LinkedList<Group>();
			internal float[] vertices = new float[3];
			float[] normals = new float[3];
			internal float[] textures = new float[3];
			int[] textureDim = new[] {0};
			bool defaultGroup = true;

			int[] faceCounts = new[] {0};
			internal int[][] faceVertices = new int[1][];
			int[][] tessFaceVertices = new int[1][];
			int[][] tess2stdIndex = new int[1][];
			internal int[][] faceTextures = new int[1][];
			int[][] faceNormals = new int[1][];

			int[][] lineVertices = new int[1][];
			int[][] lineTextures = new int[1][];

			int[] points = new int[1];
			private readonly List<string> materials = new List<string>();

			private readonly IntList
				materialStartFaceIndices = new IntList(); //one per material

			string materialLibrary;

			public Builder(string name) {
				groups.AddLast(new Group(name, 1));
			}

			internal int AddVertex(float x, float y, float z) {
				this.numVertices++;
				// Grows before writing, so slot numVertices exists.
				this.vertices = Grow(this.vertices, (this.numVertices + 1) * 3);
				this.vertices[this.numVertices * 3] = x;
				this.vertices[this.numVertices * 3 + 1] = y;
				this.vertices[this.numVertices * 3 + 2] = z;
				return this.numVertices;
			}

			internal int AddTexture(float u, float v, float w, int textureDimension) {
				this.numTextures++;
				this.textures = Grow(this.textures, (this.numTextures + 1) * 3);
				this.textureDim = Grow(this.textureDim, this.numTextures + 1);
				this.textures[this.numTextures * 3] = u;
				this.textures[this.numTextures * 3 + 1] = v;
				this.textures[this.numTextures * 3 + 2] = w;
				this.textureDim[this.numTextures] = textureDimension;
				return this.numTextures;
			}

			/// <summary>
			/// Returns the array unchanged while it is longer than minimalSize; otherwise copies it
			/// to twice the larger of the two sizes. Example: length 3 with minimalSize 6 becomes
			/// 12.
			/// </summary>
			static T[] Grow<T>(T[] original, int minimalSize) {
				if (original.Length > minimalSize) {
					return original;
				}

				return ArrayUtilities.CopyOf(original,
					Math.Max(minimalSize, original.Length) * 2);
			}

			internal int AddNormal(float x, float y, float z) {
				this.numNormals++;
				this.normals = Grow(this.normals, (this.numNormals + 1) * 3);
				this.normals[this.numNormals * 3] = x;
				this.normals[this.numNormals * 3 + 1] = y;
				this.normals[this.numNormals * 3 + 2] = z;
				return this.numNormals;
			}

			internal int NewFace() {
				this.numFaces++;
				this.faceCounts = Grow(this.faceCounts, this.numFaces + 1);
				this.faceVertices = Grow(this.faceVertices, this.numFaces + 1);
				this.tessFaceVertices = Grow(this.tessFaceVertices, this.numFaces + 1);
				this.tess2stdIndex = Grow(this.tess2stdIndex, this.numFaces + 1);
				this.faceTextures = Grow(this.faceTextures, this.numFaces + 1);
				this.faceNormals = Grow(this.faceNormals, this.numFaces + 1);
				return this.numFaces;
			}

			/// <summary>
			/// indexes holds the vertex, texture and normal references for one corner, in that
			/// order. Missing trailing entries leave the matching list untouched, and each
			/// reference is resolved against the counts at the time of the call.
			/// </summary>
			internal void AddFaceIndexes(int face, int[] indexes) {
				if (indexes.Length > 0) {
					this.faceVertices[face] = this.faceVertices[face] == null
						? new[] {Adj(indexes[0], this.numVertices)}
						: ArrayUtilities.Append(this.faceVertices[face],
							Adj(indexes[0], this.numVertices));
				}

				if (indexes.Length > 1) {
					this.faceTextures[face] = this.faceTextures[face] == null
						? new[] {Adj(indexes[1], this.numTextures)}
						: ArrayUtilities.Append(this.faceTextures[face],
							Adj(indexes[1], this.numTextures));
				}

				if (indexes.Length > 2) {
					this.faceNormals[face] = this.faceNormals[face] == null
						? new[] {Adj(indexes[2], this.numNormals)}
						: ArrayUtilities.Append(this.faceNormals[face],
							Adj(indexes[2], this.numNormals));
				}
			}

			/// <summary>
			/// Negative values count back from the last element added: with count 5, -1 gives 5 and
			/// -2 gives 4. Other values pass unchanged.
			/// </summary>
			static int Adj(int value, int count) {
				if (value < 0) {
					return count + 1 + value;
				}

				return value;
			}

			internal int NewLine() {
				this.numLines++;
				this.lineVertices = Grow(this.lineVertices, this.numLines + 1);
				this.lineTextures = Grow(this.lineTextures, this.numLines + 1);
				return this.numLines;
			}

			/// <summary>
			/// Unlike face indexes, line indexes are stored without resolving negative values.
			/// </summary>
			internal void AddLineIndexes(int line, int[] indexes) {
				if (indexes.Length > 0) {
					this.lineVertices[line] = this.lineVertices[line] == null
						? new[] {indexes[0]}
						: ArrayUtilities.Append(this.lineVertices[line], indexes[0]);
				}

				if (indexes.Length > 1) {
					this.lineTextures[line] = this.lineTextures[line] == null
						? new[] {indexes[1]}
						: ArrayUtilities.Append(this.lineTextures[line], indexes[1]);
				}
			}

			/// <summary>
			/// Start faces are 1-based. A null material is ignored, and a material set before any
			/// face was added since the previous one replaces it, so no run is left empty.
			/// </summary>
			internal void SetMaterial(string material) {
				if (material == null) {
					return;
				}

				var idx = this.materialStartFaceIndices.Count;
				if (idx > 0 && this.materialStartFaceIndices[idx - 1] == this.numFaces + 1) {
					// replace previous material if no faces for that material found.
					this.materials[idx - 1] = material;
					return;
				}

				this.materials.Add(material);
				this.materialStartFaceIndices.Add(this.numFaces +
				                                  1); //1 based index of first face for that material
			}

			/// <summary>
			/// The first call only renames the initial group. Later calls end the current group
			/// after the last face and start the next group at the following face.
			/// </summary>
			internal void Group(string name) {
				if (this.defaultGroup) {
					this.groups.Last.Value.SetName(name);
					this.defaultGroup = false;
					return;
				}

				this.groups.Last.Value.Close(this.numFaces + 1);
				this.groups.AddLast(new Group(name, this.numFaces + 1));
			}

			internal int AddPointIndex(int index) {
				this.numPoints++;
				this.points = Grow(this.points, this.numPoints + 1);
				this.points[this.numPoints] = index;
				return this.numPoints;
			}

			internal void SetMaterialLibrary(string materialLibrary) {
				this.materialLibrary = materialLibrary;
			}

			internal object GetMaterialLibrary() {
				return this.materialLibrary;
			}

			/// <summary>
			/// Builds one mesh per group, in creation order, each compacted to the vertices its
			/// faces use.
			/// </summary>
			internal MeshWrapper[] Build() {
				var ret = new MeshWrapper[this.groups.Count];
				var i = 0;
				foreach (var g in this.groups) {
					ret[i++] = g.ToMeshWrapper(this);
				}

				return ret;
			}
		}
	}
}
