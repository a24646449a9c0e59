/*
 * Holds a polygon mesh as flat arrays (xyz vertex floats, per-corner vertex indices, optional UV
 * floats with their own indices, per-face corner counts, hole groups, and texture paths with the
 * first face of each) and converts it between several geometry views. Constructors fill these
 * arrays from slot-indexed attribute arrays, from another IMeshWrapper, from an
 * IC3DGeometryContainer, or from a buffer face plus its holes. getVertexAttr, getIndices and
 * getFaces rebuild the slot layout on first use and cache it. mergeMeshWrappers joins meshes by
 * shifting each mesh's vertex, UV, face and hole indices past what earlier meshes contributed, and
 * merge then hands the joined mesh to an editor state for cleanup.
 */
using IKVM.Attributes;
using java.lang;
using java.util;
using com.esri.tool;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.util;
using System.Runtime.CompilerServices;

namespace com.esri.prt.clients.ce
{
	[Implements(new string[]
	{
		"com.esri.prt.clients.ce.IMeshWrapper",
		"com.esri.filegdb.IGeometryAcceess",
		"org.renleza.lib3d2.buffers.IC3DGeometryContainer"
	})]
	public sealed class MeshWrapper : java.lang.Object, IMeshWrapper, com.esri.filegdb.IGeometryAcceess, IC3DGeometryContainer
	{
		// Slot numbers for the outer arrays used by the array-of-arrays constructor and
		// getVertexAttr: slot 0 holds vertex positions and slot 1 holds UVs.
		public const int VTX_ATTR_VTX = 0;

		public const int VTX_ATTR_UV0 = 1;

		public const int VTX_ATTR_UV1 = 2;

		// Slot numbers for the outer index arrays used by the constructor and getIndices: slot 0
		// holds vertex indices and slot 1 holds UV indices.
		public const int IDX_ATTR_VTX = 0;

		public const int IDX_ATTR_UV0 = 1;

		public const int IDX_ATTR_UV1 = 2;

		// Slot numbers for the outer face arrays used by the constructor and getFaces: slot 0
		// holds per-face counts, slot 1 holds texture start faces and slot 2 holds holes.
		public const int FCS_ATTR_CNT = 0;

		public const int FCS_ATTR_M2F = 1;

		public const int FCS_ATTR_HLS = 2;

		public string name;

		// Three floats per vertex (x, y, z); mergeMeshWrappers divides a float position by 3 to
		// get a vertex number.
		public float[] vertices;

		// One vertex index per face corner, consumed face by face in the order given by counts.
		public int[] indices;

		// Two floats per UV; null when the mesh has no texture coordinates, which is what
		// hasTextures tests.
		public float[] texCoords;

		public int[] tcIndices;

		// Number of corners of each face, so its length is the face count and the sum of its
		// entries is the number of indices used.
		public int[] counts;

		// One texture path per material run; a single null entry means no materials, as
		// hasMaterials checks.
		public string[] textures;

		// Index of the first face of each entry in textures, kept parallel to it;
		// getFaceToMaterialIdx expands this into a per-face lookup.
		public int[] texturesStartFaces;

		// Face indices grouped into runs, each run ending with -1, as the copy loop in
		// mergeMeshWrappers reads them.
		public int[] holes;

		// Kept parallel to textures once built; getMultipatchMaterialIndex appends to both
		// together.
		private MultipatchMaterial[] mpMaterials;

		// Cached result of the first getTriangles call.
		private float[][] triangles;

		// Slot arrays given to the constructor or built lazily by getVertexAttr, getIndices and
		// getFaces; later setter calls do not rebuild them.
		internal float[][] vertexAttr2;

		internal int[][] indices2;

		internal int[][] counts2;

		private IC3DMaterial[] materials;

		[LineNumberTable(new byte[]
		{
			159, 109, 98, 105, 104, 104, 104, 105, 106, 106,
			107, 116, 110, 105, 106, 106, 111, 109, 116, 141,
			104, 104, 113, 141
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeshWrapper(string name, float[][] vertexAttr, int[][] indices, int[][] counts, IC3DMaterial[] materials)
		{
			this.name = name;
			vertexAttr2 = vertexAttr;
			indices2 = indices;
			counts2 = counts;
			vertices = vertexAttr[0];
			this.indices = indices[0];
			this.counts = counts[0];
			// Holes are present only when a third face slot exists.
			holes = ((counts.Length <= 2) ? null : counts[2]);
			// With materials, slot 1 of each array supplies UVs, UV indices and texture start
			// faces, and each material contributes its texture path.
			if (materials != null && materials.Length > 0)
			{
				this.materials = materials;
				texCoords = vertexAttr[1];
				tcIndices = indices[1];
				textures = new string[materials.Length];
				int i = materials.Length;
				while (true)
				{
					i--;
					if (i < 0)
					{
						break;
					}
					textures[i] = materials[i].getWSTexturePath();
				}
				texturesStartFaces = counts[1];
			}
			else
			{
				// Without materials the mesh gets one null texture and one start face, which
				// hasMaterials reports as no materials.
				texCoords = null;
				tcIndices = null;
				textures = new string[1];
				texturesStartFaces = ArrayUtilities.countUp(1);
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 103, 162, 105, 104, 104, 104, 105, 105, 105,
			105, 105, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeshWrapper(string name, float[] vertices, int[] indices, float[] texCoords, int[] tcIndices, int[] counts, int[] holes, string[] textures, int[] texturesStartFaces)
		{
			// Stores the given arrays by reference without copying them, so callers share them
			// with this wrapper.
			this.name = name;
			this.vertices = vertices;
			this.indices = indices;
			this.texCoords = texCoords;
			this.tcIndices = tcIndices;
			this.counts = counts;
			this.holes = holes;
			this.textures = textures;
			this.texturesStartFaces = texturesStartFaces;
		}

		[LineNumberTable(new byte[]
		{
			159, 132, 66, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeshWrapper()
		{
		}

		// A textures array of exactly one null entry counts as untextured, matching what the
		// constructors set when no material is given.
		[LineNumberTable(500)]
		private bool hasMaterials()
		{
			if (textures == null || (textures.Length == 1 && textures[0] == null))
			{
				return false;
			}
			return true;
		}

		[LineNumberTable(332)]
		public int getFaceCount()
		{
			// Counts entries in counts, so hole faces are included in the number.
			return counts.Length;
		}

		[LineNumberTable(new byte[]
		{
			159, 44, 130, 113, 147, 105, 109, 111, 20, 231,
			69
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MultipatchMaterial[] getMultipatchMaterials()
		{
			// Allocates the array only when real textures exist, so an untextured mesh returns
			// null.
			if (mpMaterials == null && hasMaterials())
			{
				mpMaterials = new MultipatchMaterial[textures.Length];
			}
			if (mpMaterials != null)
			{
				// Every call looks up each entry again from its texture string, so entries added
				// by getMultipatchMaterialIndex are looked up from their id strings on the next
				// call; unknown strings fall back to DEFAULT.
				for (int i = 0; i < mpMaterials.Length; i++)
				{
					MultipatchMaterial material = MultipatchMaterial.getMaterial(textures[i]);
					mpMaterials[i] = ((material != null) ? material : MultipatchMaterial.DEFAULT);
				}
			}
			return mpMaterials;
		}

		[LineNumberTable(521)]
		public bool hasHoles()
		{
			// An empty holes array counts the same as null.
			if (holes != null && holes.Length > 0)
			{
				return true;
			}
			return false;
		}

		[LineNumberTable(new byte[]
		{
			159, 99, 66, 105, 109, 109, 109, 109, 109, 109,
			109, 109, 109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeshWrapper(IMeshWrapper mesh)
		{
			// Takes each array reference from the source's getters; the slot caches stay null and
			// are rebuilt on demand.
			name = mesh.getName();
			vertices = mesh.getVertices();
			indices = mesh.getIndices_();
			texCoords = mesh.getTexCoords();
			tcIndices = mesh.getTcIndices();
			counts = mesh.getCounts();
			holes = mesh.getHoles();
			textures = mesh.getTextures();
			texturesStartFaces = mesh.getTexturesStartFaces();
		}

		[LineNumberTable(new byte[]
		{
			159, 91, 162, 102, 159, 43, 103, 104, 99, 107,
			101, 105, 99, 131, 111, 108, 99, 227, 61, 233,
			58, 234, 78, 136, 100, 100, 100, 100, 100, 100,
			100, 100, 109, 103, 110, 110, 110, 110, 122, 122,
			122, 106, 110, 106, 240, 52, 236, 78, 105, 103,
			107, 100, 164, 110, 110, 110, 110, 110, 110, 110,
			110, 100, 100, 100, 100, 100, 100, 100, 100, 100,
			105, 117, 149, 109, 103, 103, 112, 61, 137, 112,
			58, 137, 116, 112, 49, 174, 103, 112, 61, 137,
			112, 58, 169, 127, 7, 112, 58, 137, 112, 61,
			169, 112, 58, 137, 109, 115, 110, 127, 6, 191,
			6, 238, 32, 236, 98, 107, 122, 138, 106, 104,
			136
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MeshWrapper mergeMeshWrappers(string name, params MeshWrapper[] input)
		{
			// A single input is rewrapped under the new name, sharing all of its arrays.
			if (input.Length == 1)
			{
				return new MeshWrapper(name, input[0].vertices, input[0].indices, input[0].texCoords, input[0].tcIndices, input[0].counts, input[0].holes, input[0].textures, input[0].texturesStartFaces);
			}
			MeshWrapper result = new MeshWrapper();
			result.name = name;
			// Set when any input has no textures array or a null texture entry; those meshes then
			// get a shared placeholder UV.
			bool missingTexture = false;
			for (int i = 0; i < input.Length; i++)
			{
				MeshWrapper mesh = input[i];
				if (mesh.textures == null)
				{
					missingTexture = true;
					break;
				}
				for (int j = 0; j < mesh.textures.Length; j++)
				{
					if (mesh.textures[j] == null)
					{
						missingTexture = true;
						break;
					}
				}
				if (missingTexture)
				{
					break;
				}
			}
			// Collects every texture value, including nulls, to detect the case where all inputs
			// use one texture.
			HashSet distinctTextures = new HashSet();
			int faceCount = 0;
			int indexCount = 0;
			int tcIndexCount = 0;
			int texCoordCount = 0;
			int textureCount = 0;
			int startFaceCount = 0;
			int vertexCount = 0;
			int holeCount = 0;
			for (int k = 0; k < input.Length; k++)
			{
				MeshWrapper mesh = input[k];
				vertexCount += mesh.vertices.Length;
				indexCount += mesh.indices.Length;
				faceCount += mesh.counts.Length;
				// Sized from vertex indices because meshes without UV indices get one zero UV
				// index per vertex index; this assumes textured meshes have as many UV indices as
				// vertex indices.
				tcIndexCount += mesh.indices.Length;
				texCoordCount += ((mesh.texCoords != null) ? mesh.texCoords.Length : 0);
				textureCount += ((mesh.textures != null) ? mesh.textures.Length : 0);
				startFaceCount += ((mesh.texturesStartFaces != null) ? mesh.texturesStartFaces.Length : 0);
				if (mesh.holes != null)
				{
					holeCount += mesh.holes.Length;
				}
				if (mesh.textures != null)
				{
					CollectionUtilities.addAll(distinctTextures, mesh.textures);
				}
			}
			// Reserves room for one placeholder UV (two floats), only if some UV data exists at
			// all.
			if (missingTexture && texCoordCount > 0)
			{
				texCoordCount += 2;
			}
			// When only one distinct texture value appears, the result uses a single texture
			// starting at face 0 instead of concatenating the per-mesh lists.
			if (distinctTextures.size() == 1)
			{
				textureCount = 1;
				startFaceCount = 1;
			}
			result.vertices = new float[vertexCount];
			result.counts = new int[faceCount];
			result.indices = new int[indexCount];
			result.tcIndices = new int[tcIndexCount];
			result.texCoords = new float[texCoordCount];
			result.textures = new string[textureCount];
			result.texturesStartFaces = new int[startFaceCount];
			result.holes = new int[holeCount];
			int vertexPos = 0;
			int facePos = 0;
			int indexPos = 0;
			int tcIndexPos = 0;
			int texCoordPos = 0;
			int texturePos = 0;
			int startFacePos = 0;
			int holePos = 0;
			int faceOffset = 0;
			// The placeholder UV (0, 1) sits at UV index 0, which is where the zero UV indices of
			// untextured meshes point.
			if (missingTexture && texCoordCount > 0)
			{
				result.texCoords[texCoordPos++] = 0f;
				result.texCoords[texCoordPos++] = 1f;
			}
			for (int l = 0; l < input.Length; l++)
			{
				MeshWrapper mesh = input[l];
				// Vertex indices are copied before the vertices so vertexPos still counts only
				// earlier meshes; for example, after a first mesh with 8 vertices (24 floats), the
				// second mesh's indices are shifted by 8.
				int offset = vertexPos / 3;
				for (int m = 0; m < mesh.indices.Length; m++)
				{
					result.indices[indexPos++] = offset + mesh.indices[m];
				}
				for (int n = 0; n < mesh.vertices.Length; n++)
				{
					result.vertices[vertexPos++] = mesh.vertices[n];
				}
				if (mesh.tcIndices == null || mesh.tcIndices.Length == 0)
				{
					for (int t = 0; t < mesh.indices.Length; t++)
					{
						result.tcIndices[tcIndexPos++] = 0;
					}
				}
				else
				{
					// Shifts UV indices by the UVs already written, placeholder included; with the
					// placeholder and a first textured mesh of 4 UVs, texCoordPos is 10 and the
					// next mesh's offset is 5.
					offset = texCoordPos / 2;
					for (int t = 0; t < mesh.tcIndices.Length; t++)
					{
						result.tcIndices[tcIndexPos++] = offset + mesh.tcIndices[t];
					}
					for (int t = 0; t < mesh.texCoords.Length; t++)
					{
						result.texCoords[texCoordPos++] = mesh.texCoords[t];
					}
				}
				// Runs before the counts loop so facePos still equals the faces of earlier meshes;
				// a mesh whose start faces are [0, 3] placed after 5 faces contributes [5, 8].
				if (distinctTextures.size() != 1 && mesh.textures != null && mesh.texturesStartFaces != null)
				{
					for (int t = 0; t < mesh.textures.Length; t++)
					{
						result.textures[texturePos++] = mesh.textures[t];
					}
					for (int t = 0; t < mesh.texturesStartFaces.Length; t++)
					{
						result.texturesStartFaces[startFacePos++] = facePos + mesh.texturesStartFaces[t];
					}
				}
				for (int c = 0; c < mesh.counts.Length; c++)
				{
					result.counts[facePos++] = mesh.counts[c];
				}
				if (mesh.holes != null)
				{
					// Face indices up to each -1 terminator are shifted by the faces of earlier
					// meshes, and the terminator itself is copied unchanged.
					int h = 0;
					while (h < mesh.holes.Length)
					{
						while (mesh.holes[h] != -1)
						{
							result.holes[holePos++] = mesh.holes[h++] + faceOffset;
						}
						result.holes[holePos++] = mesh.holes[h++];
					}
				}
				faceOffset += mesh.counts.Length;
			}
			if (distinctTextures.size() == 1)
			{
				result.textures[0] = (string)distinctTextures.iterator().next();
				result.texturesStartFaces[0] = 0;
			}
			// If no UV data was written, both UV arrays are dropped so hasTextures reports false.
			if (result.texCoords.Length == 0)
			{
				result.texCoords = null;
				result.tcIndices = null;
			}
			return result;
		}

		[LineNumberTable(new byte[]
		{
			159, 57, 162, 98, 103, 103, 103, 103, 103, 103,
			103, 254, 56
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static C3DGeometryData getGeometryData(IMeshWrapper mesh, IMaterialFactory materialResolver)
		{
			// Passes the mesh arrays in slot order, and turns the texture paths into materials
			// through the factory only when the texture array is non-null.
			return new C3DGeometryData(mesh.getVertices(), mesh.getTexCoords(), mesh.getIndices_(), mesh.getTcIndices(), mesh.getCounts(), mesh.getHoles(), mesh.getTexturesStartFaces(), (mesh.getTextures() != null) ? materialResolver.create(mesh.getTextures()) : null);
		}

		[LineNumberTable(new byte[]
		{
			158, 253, 98, 102, 112
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MeshWrapper convert(IMeshWrapper mesh)
		{
			// Null stays null and an existing MeshWrapper is returned as the same object; any
			// other implementation is copied through its getters.
			if (mesh == null) return null;
			if ((object)mesh is MeshWrapper) return (MeshWrapper)(object)mesh;
			return new MeshWrapper(mesh);
		}

		[LineNumberTable(new byte[]
		{
			159, 131, 66, 105, 109, 111, 111, 111, 124, 108,
			111, 111, 115, 113, 120, 145, 104, 104, 113, 141
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeshWrapper(IC3DGeometryContainer mesh)
		{
			// Reads the container's slot arrays in the same layout the array-of-arrays constructor
			// uses, with holes only when a third face slot exists.
			name = mesh.getName();
			vertices = mesh.getVertexAttr()[0];
			indices = mesh.getIndices()[0];
			counts = mesh.getFaces()[0];
			holes = ((mesh.getFaces().Length <= 2) ? null : mesh.getFaces()[2]);
			// Decides on hasTextures rather than on the material count, then takes one texture
			// path per material.
			if (mesh.hasTextures())
			{
				texCoords = mesh.getVertexAttr()[1];
				tcIndices = mesh.getIndices()[1];
				textures = new string[mesh.getMaterials().Length];
				int i = mesh.getMaterials().Length;
				while (true)
				{
					i--;
					if (i < 0)
					{
						break;
					}
					textures[i] = mesh.getMaterials()[i].getWSTexturePath();
				}
				texturesStartFaces = mesh.getFaces()[1];
			}
			else
			{
				texCoords = null;
				tcIndices = null;
				textures = new string[1];
				texturesStartFaces = ArrayUtilities.countUp(1);
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 125, 66, 127, 12, 123, 123, 123, 123, 123,
			123, 123, 242, 56
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string toString()
		{
			// Builds a one-line dump of the name and every array for debugging.
			return new StringBuilder().append("name:").append(name).append(",vertices:").append(TextUtilities.toString(vertices))
				.append(",indices:")
				.append(TextUtilities.toString(indices))
				.append(",texCoords:")
				.append(TextUtilities.toString(texCoords))
				.append(",tcIndices:")
				.append(TextUtilities.toString(tcIndices))
				.append(",counts:")
				.append(TextUtilities.toString(counts))
				.append(",textures:")
				.append(TextUtilities.toString(textures))
				.append(",texturesStartFaces:")
				.append(TextUtilities.toString(texturesStartFaces))
				.append(",holes:")
				.append(TextUtilities.toString(holes))
				.toString();
		}

		[LineNumberTable(new byte[]
		{
			159, 122, 66, 105, 100, 109, 104, 100, 112, 204,
			114, 115, 138, 100, 127, 2, 143, 112, 110, 147,
			100, 100, 127, 2, 114, 106, 114, 104, 99, 107,
			117, 178, 103, 112, 109, 100, 127, 2, 114, 106,
			104, 133, 104, 136, 113, 109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MeshWrapper(C3DBufferGeometry.Face face, string material)
		{
			// With no material given, the face's material is looked up through its container's
			// material index for the face's absolute index; the container is cast to IShape, so
			// other container types are not expected here.
			if (material == null)
			{
				IC3DGeometryContainer container = face.getContainer();
				IC3DMaterial[] materials = ((com.procedural.cemodel.IShape)(object)container).getMaterials();
				if (materials != null)
				{
					IC3DMaterial faceMaterial = materials[((com.procedural.cemodel.IShape)(object)container).getMaterialIndex(face.getAbsoluteIndex())];
					if (faceMaterial != null)
					{
						material = faceMaterial.getWSTexturePath();
					}
				}
			}
			name = face.getContainer().getName();
			// Puts the outer face first and its holes after it, so counts, vertices and UVs all
			// follow that order.
			ArrayList allFaces = new ArrayList(face.getHoles());
			allFaces.add(0, face);
			int vertexCount = 0;
			Iterator sizeIterator = allFaces.iterator();
			while (sizeIterator.hasNext())
			{
				C3DBufferGeometry.Face current = (C3DBufferGeometry.Face)sizeIterator.next();
				vertexCount += current.getVertexCount();
			}
			// For example, an outer face with 4 vertices and one hole with 3 vertices gives 21
			// floats, 7 indices and counts [4, 3].
			vertices = new float[3 * vertexCount];
			indices = ArrayUtilities.countUp(vertexCount);
			counts = new int[allFaces.size()];
			int faceIndex = 0;
			vertexCount = 0;
			Iterator vertexIterator = allFaces.iterator();
			while (vertexIterator.hasNext())
			{
				C3DBufferGeometry.Face current = (C3DBufferGeometry.Face)vertexIterator.next();
				// Each face writes its vertices at three floats per vertex already written, so
				// faces stay contiguous.
				current.copyVertices(vertices, vertexCount * 3);
				int faceVertexCount = current.getVertexCount();
				counts[faceIndex++] = faceVertexCount;
				vertexCount += faceVertexCount;
			}
			if (allFaces.size() > 1)
			{
				// With holes, one group lists the faces, with its last entry replaced by the -1
				// terminator expected at group ends.
				holes = ArrayUtilities.countUp(allFaces.size() + 1);
				holes[holes.Length - 1] = -1;
			}
			if (material != null)
			{
				texCoords = new float[2 * vertexCount];
				// UV indices share the same array object as the vertex indices, since each vertex
				// has exactly one UV here.
				tcIndices = indices;
				vertexCount = 0;
				Iterator texCoordIterator = allFaces.iterator();
				while (texCoordIterator.hasNext())
				{
					C3DBufferGeometry.Face current = (C3DBufferGeometry.Face)texCoordIterator.next();
					current.copyTexcoords(texCoords, vertexCount * 2);
					int faceVertexCount = current.getVertexCount();
					vertexCount += faceVertexCount;
				}
			}
			else
			{
				texCoords = null;
				tcIndices = null;
			}
			// The single texture entry may be null, which leaves the mesh without materials.
			textures = new string[1]
			{
				material
			};
			texturesStartFaces = ArrayUtilities.countUp(1);
		}

		[LineNumberTable(new byte[]
		{
			159, 96, 130, 99, 103, 99, 108, 163, 103, 111,
			109, 117, 115, 110, 110, 110, 110
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MeshWrapper createEmptyMeshWrapper(int nVertices, int nIndices, int nTCs, int nTCIndices, int nCounts, int nTextures, int holeEntriesCount)
		{
			// Rejects inconsistent sizes with null: exactly one of nTCs and nTCIndices being zero,
			// or no UVs with nTextures other than 1; for example nTCs 0, nTCIndices 0, nTextures 2
			// returns null.
			bool withTexCoords = true;
			if (nTCs == 0 || nTCIndices == 0)
			{
				withTexCoords = false;
				if (nTCs != 0 || nTCIndices != 0 || nTextures != 1)
				{
					return null;
				}
			}
			MeshWrapper result = new MeshWrapper();
			// Counts are in elements, so vertex floats are three per vertex and UV floats two per
			// UV; all arrays start zeroed and texture entries start null.
			result.vertices = new float[nVertices * 3];
			result.indices = new int[nIndices];
			result.texCoords = (withTexCoords ? new float[nTCs * 2] : null);
			result.tcIndices = (withTexCoords ? new int[nTCIndices] : null);
			result.counts = new int[nCounts];
			result.holes = new int[holeEntriesCount];
			result.textures = new string[nTextures];
			result.texturesStartFaces = new int[nTextures];
			return result;
		}

		[LineNumberTable(326)]
		public int[] getFaceCounts()
		{
			return counts;
		}

		[LineNumberTable(338)]
		public string getName()
		{
			return name;
		}

		[LineNumberTable(new byte[]
		{
			159, 53, 66, 111, 111, 111, 111, 105, 111, 145
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void set(IMeshWrapper mesh, C3DGeometryData gd)
		{
			// Copies positions, indices, counts and start faces from the geometry data, and UVs
			// only when the mesh already has UVs; holes and textures stay as they are.
			mesh.setVertices(gd.getVertexAttr()[0]);
			mesh.setIndices(gd.getIndices()[0]);
			mesh.setCounts(gd.getFaces()[0]);
			mesh.setTexturesStartFaces(gd.getFaces()[1]);
			if (mesh.getTexCoords() != null)
			{
				mesh.setTexCoords(gd.getVertexAttr()[1]);
				mesh.setTcIndices(gd.getIndices()[1]);
			}
		}

		[LineNumberTable(369)]
		public string[] getTextures()
		{
			return textures;
		}

		[LineNumberTable(375)]
		public bool hasTextures()
		{
			// Depends only on UV data, unlike hasMaterials, which depends on texture entries.
			if (texCoords == null)
			{
				return false;
			}
			return true;
		}

		[LineNumberTable(381)]
		public float[] getVertices()
		{
			return vertices;
		}

		[LineNumberTable(387)]
		public int[] getCounts()
		{
			return counts;
		}

		[LineNumberTable(new byte[]
		{
			159, 40, 98, 109, 118, 140, 99, 104, 103, 108,
			231, 61, 231, 69
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int[] getFaceToMaterialIdx()
		{
			// Maps each face to the material whose start face it has reached. With start faces [0,
			// 3] and 5 faces, the extended list is [0, 3, MaxValue], so faces 0-2 map to 0 and
			// faces 3-4 map to 1. The index advances past every material that starts at or before
			// the face, so empty runs (equal start faces) are skipped.
			int[] result = new int[getFaceCount()];
			// Appends an int.MaxValue sentinel so the advance loop never reads past the last start
			// face.
			int[] startFaces = Arrays.copyOf(texturesStartFaces, texturesStartFaces.Length + 1);
			startFaces[startFaces.Length - 1] = int.MaxValue;
			// Starts at 1 because the first material is taken to begin at face 0, whatever its
			// stored start face is.
			int material = 1;
			for (int i = 0; i < result.Length; i++)
			{
				while (i >= startFaces[material])
				{
					material = java.lang.Math.min(startFaces.Length, material + 1);
				}
				result[i] = material - 1;
			}
			return result;
		}

		[LineNumberTable(new byte[]
		{
			159, 36, 97, 67, 104, 109, 118, 3, 199, 100,
			127, 3, 120, 139
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int getMultipatchMaterialIndex(MultipatchMaterial mm, bool add)
		{
			// Called for its effect of building mpMaterials before the search.
			getMultipatchMaterials();
			for (int i = 0; mpMaterials != null && i < mpMaterials.Length; i++)
			{
				// Matches on id, not on object identity.
				if (mpMaterials[i].getId() == mm.getId())
				{
					return i;
				}
			}
			if (add)
			{
				// Without materials, the texture list is replaced by a single entry holding the id
				// as a string, so the two arrays stay parallel.
				if (mpMaterials == null)
				{
					textures = new string[1] { Long.toString(mm.getId()) };
					mpMaterials = new MultipatchMaterial[1] { mm };
					return 0;
				}
				// Appends to textures and mpMaterials together so their indices keep matching, and
				// returns the new last index.
				textures = (string[])ArrayUtilities.append(textures, Long.toString(mm.getId()));
				mpMaterials = (MultipatchMaterial[])ArrayUtilities.append(mpMaterials, mm);
				return mpMaterials.Length - 1;
			}
			// -1 means not found and not added.
			return -1;
		}

		[LineNumberTable(new byte[]
		{
			159, 32, 98, 105, 117, 105, 3, 167
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool hasMultipatchMaterials()
		{
			// True only if some entry differs by reference from DEFAULT, that is, some texture
			// string resolved to a known material.
			if (getMultipatchMaterials() != null)
			{
				MultipatchMaterial[] multipatchMaterials = getMultipatchMaterials();
				int count = multipatchMaterials.Length;
				for (int i = 0; i < count; i++)
				{
					if (multipatchMaterials[i] != MultipatchMaterial.DEFAULT)
					{
						return true;
					}
				}
			}
			return false;
		}

		[LineNumberTable(new byte[]
		{
			159, 29, 65, 69, 105, 126
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float[][] getTriangles(bool normals, bool uvs)
		{
			if (triangles == null)
			{
				// Computes triangles once from this mesh viewed as a geometry container and caches
				// them, so only the first call's flags take effect.
				triangles = new C3DBufferGeometry(new C3DGeometryData((IC3DGeometryContainer)this)).getTriangles(normals, uvs);
			}
			return triangles;
		}

		[LineNumberTable(new byte[]
		{
			159, 27, 98, 105, 127, 25
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float[][] getVertexAttr()
		{
			if (vertexAttr2 == null)
			{
				// Adds the UV slot only when real textures exist; an untextured mesh yields a
				// single position slot.
				vertexAttr2 = ((!hasMaterials()) ? new float[1][]
				{
					vertices
				} : new float[2][]
				{
					vertices,
					texCoords
				});
			}
			return vertexAttr2;
		}

		[LineNumberTable(new byte[]
		{
			159, 25, 130, 105, 127, 25
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int[][] getIndices()
		{
			if (indices2 == null)
			{
				indices2 = ((!hasMaterials()) ? new int[1][]
				{
					indices
				} : new int[2][]
				{
					indices,
					tcIndices
				});
			}
			return indices2;
		}

		[LineNumberTable(new byte[]
		{
			159, 23, 162, 108, 127, 57, 159, 25
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int[][] getFaces()
		{
			if (counts2 == null)
			{
				// When holes exist, slot 1 is filled with null if there are no materials, so the
				// holes stay in slot 2.
				if (hasHoles())
                {
                    counts2 = (!hasMaterials()) ? new int[3][]
                    {
					counts,
					null,
					holes
                    } : new int[3][]
                    {
					counts,
					texturesStartFaces,
					holes
                    };
				}
                else
                {
                    counts2 = (!hasMaterials()) ? new int[1][]
                    {
					counts
                    } : new int[2][]
                    {
					counts,
					texturesStartFaces
                    };
				}
			}
			return counts2;
		}

		[LineNumberTable(new byte[]
		{
			159, 20, 130, 105, 126, 109, 54, 167
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IC3DMaterial[] getMaterials()
		{
			if (materials == null)
			{
				// Wraps each texture path in a simple material; an untextured mesh gets an empty
				// array, and the result is cached.
				materials = new IC3DMaterial[(!hasMaterials()) ? 0 : textures.Length];
				for (int i = 0; i < materials.Length; i++)
				{
					materials[i] = new C3DMaterialUtilities.C3DSimpleMaterial(textures[i]);
				}
			}
			return materials;
		}

		[LineNumberTable(506)]
		public void update()
		{
		}

		[LineNumberTable(510)]
		public void refresh()
		{
		}

		[LineNumberTable(515)]
		public bool allFacesAreConvex()
		{
			// Reports false for every mesh, so no caller may take faces as convex.
			return false;
		}

		[LineNumberTable(526)]
		public float[] getTexCoords()
		{
			return texCoords;
		}

		[LineNumberTable(531)]
		public int[] getIndices_()
		{
			return indices;
		}

		[LineNumberTable(536)]
		public int[] getTcIndices()
		{
			return tcIndices;
		}

		[LineNumberTable(541)]
		public int[] getHoles()
		{
			return holes;
		}

		[LineNumberTable(546)]
		public int[] getTexturesStartFaces()
		{
			return texturesStartFaces;
		}

		[LineNumberTable(new byte[]
		{
			159, 5, 162, 104
		})]
		public void setVertices(float[] fs)
		{
			// Replaces the array reference only; the cached slot arrays and triangles are not
			// updated.
			vertices = fs;
		}

		[LineNumberTable(new byte[]
		{
			159, 3, 66, 104
		})]
		public void setIndices(int[] @is)
		{
			indices = @is;
		}

		[LineNumberTable(new byte[]
		{
			159, 2, 98, 104
		})]
		public void setCounts(int[] @is)
		{
			counts = @is;
		}

		[LineNumberTable(new byte[]
		{
			159, 1, 130, 104
		})]
		public void setTexturesStartFaces(int[] @is)
		{
			texturesStartFaces = @is;
		}

		[LineNumberTable(new byte[]
		{
			159, 0, 162, 104
		})]
		public void setTexCoords(float[] fs)
		{
			texCoords = fs;
		}

		[LineNumberTable(new byte[]
		{
			158, 254, 66, 104
		})]
		public void setTcIndices(int[] @is)
		{
			tcIndices = @is;
		}

		[LineNumberTable(new byte[]
		{
			158, 251, 65, 67, 115, 117, 124
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MeshWrapper merge(com.esri.tool.@internal.Editor3DState est, string name, MeshWrapper[] mws, bool removeCoplanar)
		{
			// A single input is used as is, without a merge copy.
			MeshWrapper meshWrapper = ((mws.Length != 1) ? mergeMeshWrappers(name, mws) : mws[0]);
			com.procedural.cemodel.IShape shape = est.newShape(name, getGeometryData(meshWrapper, est.materialResolver()));
			float chordAngle = 0.001f;
			// The linear deflection passed to cleanup is 0.1 when coplanar removal is requested
			// and 0 otherwise, with a fixed chord angle of 0.001.
			float linearDeflection = ((!removeCoplanar) ? 0f : 0.1f);
			est.cleanup(shape, chordAngle, linearDeflection);
			// The cleaned shape is turned back into a MeshWrapper, reusing it when it already is
			// one.
			return convert(est.createMeshWrapper(shape));
		}

		[HideFromJava]
		[NameSig("<init>", "(Lorg.renleza.lib3d2.buffers.IC3DGeometryContainer;)V")]
		public MeshWrapper(object mesh) : this((IC3DGeometryContainer)mesh)
		{
		}

		[HideFromJava]
		[NameSig("<init>", "(Lorg.renleza.lib3d2.buffers.C3DBufferGeometry$Face;Ljava.lang.String;)V")]
		public MeshWrapper(object face, string material) : this((C3DBufferGeometry.Face)face, material)
		{
		}

		[HideFromJava]
		[NameSig("<init>", "(Ljava.lang.String;[[F[[I[[I[Lorg.renleza.lib3d2.buffers.IC3DMaterial;)V")]
		public MeshWrapper(string name, float[][] vertexAttr, int[][] indices, int[][] counts, object materials) : this(name, vertexAttr, indices, counts, (IC3DMaterial[])materials)
		{
		}

		[HideFromJava]
		[NameSig("getGeometryData", "(Lcom.esri.prt.clients.ce.IMeshWrapper;Lcom.esri.prt.clients.ce.IMaterialFactory;)Lorg.renleza.lib3d2.buffers.C3DGeometryData;")]
		public static object getGeometryDataObject(IMeshWrapper mesh, IMaterialFactory materialResolver)
		{
			// Forwards to getGeometryData, returning the result typed as object.
			return getGeometryData(mesh, materialResolver);
		}

		[HideFromJava]
		[NameSig("set", "(Lcom.esri.prt.clients.ce.IMeshWrapper;Lorg.renleza.lib3d2.buffers.C3DGeometryData;)V")]
		public static void set(IMeshWrapper mesh, object gd)
		{
			set(mesh, (C3DGeometryData)gd);
		}

		[HideFromJava]
		[NameSig("getMaterials", "()[Lorg.renleza.lib3d2.buffers.IC3DMaterial;")]
		public object getMaterialsObject()
		{
			// Forwards to getMaterials, returning the cached array typed as object.
			return getMaterials();
		}

		[HideFromJava]
		[NameSig("merge", "(Lcom.esri.tool.internal.Editor3DState;Ljava.lang.String;[Lcom.esri.prt.clients.ce.MeshWrapper;Z)Lcom.esri.prt.clients.ce.MeshWrapper;")]
		public static MeshWrapper merge(object est, string name, MeshWrapper[] mws, bool removeCoplanar)
		{
			// Casts the editor state and forwards to the typed merge.
			return merge((com.esri.tool.@internal.Editor3DState)est, name, mws, removeCoplanar);
		}
	}
}
