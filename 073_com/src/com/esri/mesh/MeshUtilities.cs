/*
 * Cuts a shape with a plane into up to two pieces and rebuilds each piece as a new shape. split
 * turns the shape's triangles into a mesh with one vertex per triangle corner and runs a Split
 * pass on a separate mesh.get() result for each side, flipping the plane between passes. When
 * closeCut is set, the edges returned by both passes are chained into closed rings by closePolys
 * and Poly and added to the pieces as cap faces. convert then writes each non-empty piece back out
 * through the editor state, keeping material runs when the source has multipatch materials.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.util;
namespace com.esri.mesh{
	[Modifiers(Modifiers.Super, true)]
	internal class MeshUtilities : java.lang.Object
	{
		/// <summary>
		/// Vertices closer than 1E-05 count as the same point; both chaining at a ring's ends and
		/// the ring-closed test in Poly rely on this tolerance rather than on identity.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Static | Modifiers.Final)]
		[LineNumberTable(164)]
		internal static bool eq(Vertex v0, Vertex v1)
		{
			return v0.distance(v1) < 1E-05;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Ljava/util/List<Lcom/esri/mesh/Edge;>;)Lcom/esri/mesh/Mesh;")]
		[LineNumberTable(new byte[]
		{
			159, 100, 66, 135, 108, 186, 99, 112,
			116, 99, 103, 131, 100, 111, 105, 102,
			104, 110, 100, 100, 127, 4, 112, 119,
			127, 7, 103, 102, 104, 109
		})]
		internal static Mesh closePolys(List edges)
		{
			// Consumes edges: each outer pass seeds a ring from the last remaining edge, then
			// keeps rescanning from the start, removing each edge that Poly.add accepts, until a
			// full scan accepts none.
			ArrayList arrayList = new ArrayList();
			while (!edges.isEmpty())
			{
				MeshUtilities.Poly poly = new MeshUtilities.Poly((Edge)edges.remove(edges.size() - 1));
				bool flag;
				do
				{
					flag = false;
					Iterator iterator = edges.iterator();
					while (iterator.hasNext())
					{
						// add returns false both when the edge touches neither end and when
						// attaching it has just closed the ring, so in either case the edge stays
						// in the list.
						if (poly.add((Edge)iterator.next()))
						{
							flag = true;
							iterator.remove();
							break;
						}
					}
				}
				while (flag);
				// A closed ring repeats its first vertex at the end, so a closed triangle already
				// holds four points and shorter chains are dropped; seeded with A-B, edges B-C
				// then C-A give [C, A, B, C].
				if (poly.points.size() > 3)
				{
					arrayList.add(poly);
				}
			}
			// All ring points go into one vertex list and each ring becomes a face indexing its
			// own consecutive slice; rings of 4 and 5 points give faces [0,1,2,3] and [4,5,6,7,8].
			ArrayList arrayList2 = new ArrayList();
			int[][] array = new int[arrayList.size()][];
			int i = 0;
			int num = 0;
			Iterator iterator2 = arrayList.iterator();
			while (iterator2.hasNext())
			{
				MeshUtilities.Poly poly2 = (MeshUtilities.Poly)iterator2.next();
				arrayList2.addAll(poly2.points);
				array[i] = new int[poly2.points.size()];
				for (int j = 0; j < array[i].Length; j++)
				{
					array[i][j] = num++;
				}
				i++;
			}
			Mesh mesh = new Mesh();
			// No per-face material indices are passed, so the cap faces carry none.
			mesh.create(arrayList2, array, null);
			return mesh;
		}

		/// <summary>
		/// Builds a shape from mesh faces, skipping faces with fewer than three vertices and
		/// writing every face corner as its own position and cc, cd pair, so the index lists are
		/// simply 0..n-1; consecutive faces with the same materialIdx form one run, and a negative
		/// index selects the default multipatch material.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 118, 98, 104, 103, 103, 103, 104,
			104, 137, 101, 124, 106, 107, 102, 108,
			127, 5, 110, 138, 110, 127, 2, 111,
			111, 111, 110, 110, 230, 48, 236, 82,
			108, 127, 6, 127, 30, 124, 159, 13
		})]
		private static com.procedural.ceshape.ToolShape convert(com.procedural.ceshape.ToolShape source, com.esri.tool.@internal.Editor3DState est, string name, Mesh mesh)
		{
			Face[] facesAsArray = mesh.getFacesAsArray();
			IntList intList = new IntList();
			FloatList floatList = new FloatList();
			FloatList vertexTexcoords = new FloatList();
			ArrayList arrayList = new ArrayList();
			IntList intList2 = new IntList();
			IC3DMaterial[] materials = source.getMaterials();
			// Starts at -2 rather than -1 because -1 is a real materialIdx (default material), so
			// the first kept face always opens a run.
			int num = -2;
			for (int i = 0; i < facesAsArray.Length; i++)
			{
				Face face = facesAsArray[i];
				List faceVertices = face.getFaceVertices();
				if (faceVertices.size() >= 3)
				{
					if (num != face.materialIdx)
					{
						arrayList.add((face.materialIdx >= 0) ? materials[face.materialIdx] : com.esri.tool.MultipatchMaterial.defaultMaterial);
						// Records the number of faces written so far as the run's first face;
						// materialIdx 2, 2, -1, 2 give runs materials[2], default, materials[2]
						// starting at faces 0, 2 and 3.
						intList2.add(intList.size());
						num = face.materialIdx;
					}
					intList.add(faceVertices.size());
					Iterator iterator = faceVertices.iterator();
					while (iterator.hasNext())
					{
						Vertex vertex = (Vertex)iterator.next();
						floatList.add((float)vertex.x);
						floatList.add((float)vertex.y);
						floatList.add((float)vertex.z);
						vertexTexcoords.add(vertex.cc);
						vertexTexcoords.add(vertex.cd);
					}
				}
			}
			// Coordinate and index arrays come in pairs, positions grouped by three and texcoords
			// by two, and the second count array carries the run starts that match the material
			// array.
			if (source.hasMultipatchMaterials())
			{
				float[][] coords = new float[][]
				{
					(float[])floatList.toSimpleArray(),
					(float[])vertexTexcoords.toSimpleArray()
				};
				int[][] indices = new int[][]
				{
					(int[])ArrayUtilities.countUp(floatList.size() / 3).Clone(),
					(int[])ArrayUtilities.countUp(vertexTexcoords.size() / 2).Clone()
				};
				int[][] faceVertexCounts = new int[][]
				{
					intList.toSimpleArray(),
					intList2.toSimpleArray()
				};
				return (com.procedural.ceshape.ToolShape)est.newShape(name, coords, indices, faceVertexCounts, (IC3DMaterial[])arrayList.toArray(new IC3DMaterial[arrayList.size()]));
			}
			// Without multipatch materials only positions and face sizes are passed, and the
			// texcoords and material runs are dropped.
			return (com.procedural.ceshape.ToolShape)est.newShape(name, (float[])floatList.toSimpleArray(), (int[])ArrayUtilities.countUp(floatList.size() / 3).Clone(), intList.toSimpleArray(), (int[])null);
		}

		/// <summary>
		/// Returns the pieces as back then front, named by the pass that produced them; an empty
		/// array means neither pass left any faces.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 137, 129, 68, 135, 111, 110, 104,
			100, 108, 109, 112, 63, 39, 44, 209,
			109, 109, 63, 31, 41, 204, 100, 105,
			104, 105, 106, 109, 45, 43, 233, 69,
			127, 23, 100, 107, 112, 112, 240, 61,
			233, 69, 249, 69, 191, 9, 104, 118,
			104, 113, 110, 100, 115, 146, 104, 113,
			107, 110, 100, 115, 146, 100, 111, 109,
			113, 109, 177, 121, 127, 15, 120, 123,
			120, 155
		})]
		public static com.procedural.ceshape.ToolShape[] split(com.esri.tool.@internal.Editor3DState est, com.procedural.ceshape.ToolShape shape, float ox, float oy, float oz, float nx, float ny, float nz, bool closeCut)
		{
			int num = closeCut ? 1 : 0;
			Mesh mesh = new Mesh();
			float[][] triangles = shape.getTriangles(false, shape.hasTextures());
			// With textures each triangle corner takes five floats (x, y, z and two texture
			// values), otherwise three; untextured vertices get 0 for both texture values.
			int num2 = shape.hasTextures() ? 5 : 3;
			ArrayList arrayList = new ArrayList();
			int num3 = 0;
			if (shape.hasTextures())
			{
				for (int i = 0; i < triangles.Length; i++)
				{
					for (int j = 0; j < triangles[i].Length; j += num2)
					{
						arrayList.add(new Vertex(num3++, (double)triangles[i][j], (double)triangles[i][j + 1], (double)triangles[i][j + 2], triangles[i][j + 3], triangles[i][j + 4]));
					}
				}
			}
			else
			{
				for (int i = 0; i < triangles.Length; i++)
				{
					for (int j = 0; j < triangles[i].Length; j += num2)
					{
						arrayList.add(new Vertex(num3++, (double)triangles[i][j], (double)triangles[i][j + 1], (double)triangles[i][j + 2], 0f, 0f));
					}
				}
			}
			IntList intList = null;
			// Stepping by num2 * 3 visits each triangle of group i once, so every triangle gets
			// faceToMaterialIdx[i]; a textured group of 30 floats yields two entries.
			if (shape.hasMultipatchMaterials())
			{
				intList = new IntList();
				int[] faceToMaterialIdx = shape.getFaceToMaterialIdx();
				for (int i = 0; i < triangles.Length; i++)
				{
					for (int j = 0; j < triangles[i].Length; j += num2 * 3)
					{
						intList.add(faceToMaterialIdx[i]);
					}
				}
			}
			// Corners are never shared: vertices 3k, 3k+1 and 3k+2 form face k, in the same
			// triangle order used for the material list.
			int[][] indices = new int[arrayList.size() / 3][];
			int num9 = 0;
			for (int k = 0; k < indices.Length; k++)
			{
				indices[k] = new int[] { num9++, num9++, num9++ };
			}
			mesh.create(arrayList, indices, (intList != null) ? intList.toSimpleArray() : null);
			Plane plane = new Plane(new Vector((double)ox, (double)oy, (double)oz), new Vector((double)nx, (double)ny, (double)nz));
			HashSet hashSet = new HashSet();
			// Each pass gets its own mesh.get() result, kept here so faces can be counted and caps
			// added after both passes.
			Mesh[] array4 = new Mesh[]
			{
				mesh.get(),
				null
			};
			Split split = new Split();
			split.setPlane(plane).setReverse(false);
			// When closeCut is set, the edges of the mesh returned by apply are gathered into
			// hashSet, which ignores edges equal to ones already added by either pass.
			Mesh mesh2 = split.apply(array4[0]);
			if (num != 0)
			{
				Iterator iterator = mesh2.eItr();
				while (iterator.hasNext())
				{
					hashSet.add(iterator.next());
				}
			}
			// Flipping the plane lets the same Split, again without reverse, act on the other side
			// for the second pass.
			plane.flipNormal();
			split.setPlane(plane).setReverse(false);
			array4[1] = mesh.get();
			mesh2 = split.apply(array4[1]);
			if (num != 0)
			{
				Iterator iterator = mesh2.eItr();
				while (iterator.hasNext())
				{
					hashSet.add(iterator.next());
				}
			}
			if (num != 0)
			{
				// closePolys empties the list built from hashSet; the resulting cap faces go only
				// to pieces that kept faces, so a side with nothing left gets no cap.
				mesh2 = MeshUtilities.closePolys(new ArrayList(hashSet));
				if (array4[0].numberOfFaces() > 0)
				{
					array4[0].addFaces(mesh2.getFacesAsList());
				}
				if (array4[1].numberOfFaces() > 0)
				{
					array4[1].addFaces(mesh2.getFacesAsList());
				}
			}
			if (array4[0].numberOfFaces() > 0 && array4[1].numberOfFaces() > 0)
			{
				com.procedural.ceshape.ToolShape[] array5 = new com.procedural.ceshape.ToolShape[2];
				array5[0] = MeshUtilities.convert(shape, est, "back", array4[0]);
				array5[1] = MeshUtilities.convert(shape, est, "front", array4[1]);
				return array5;
			}
			// Only one side holds faces; its name here matches the two-piece case.
			if (array4[0].numberOfFaces() > 0 && array4[1].numberOfFaces() == 0)
			{
				return new com.procedural.ceshape.ToolShape[]
				{
					MeshUtilities.convert(shape, est, "back", array4[0])
				};
			}
			if (array4[0].numberOfFaces() == 0 && array4[1].numberOfFaces() > 0)
			{
				return new com.procedural.ceshape.ToolShape[]
				{
					MeshUtilities.convert(shape, est, "front", array4[1])
				};
			}
			return new com.procedural.ceshape.ToolShape[0];
		}

		/// <summary>
		/// An open chain of vertices grown at either end by edges whose ends match within eq;
		/// points is a LinkedList because vertices are inserted at the front as well as the back.
		/// </summary>
		internal class Poly : java.lang.Object
		{
			[Signature("Ljava/util/List<Lcom/esri/mesh/Vertex;>;")]
			internal List points;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(159)]
			internal virtual bool isClosed()
			{
				return MeshUtilities.eq((Vertex)this.points.get(0), (Vertex)this.points.get(this.points.size() - 1));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159, 108, 66, 9, 172, 115, 110, 115
			})]
			internal Poly(Edge e)
			{
				// Holds only the start vertex when the edge's halfedge has no pair, otherwise both
				// of its ends.
				points = new LinkedList();
				points.add(0, e.getStartVertex());
				if (e.halfedge.pair != null)
				{
					points.add(e.getEndVertex());
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159, 107, 162, 113, 127, 0, 120, 127,
				0, 120, 127, 12, 117, 127, 12, 149,
				131
			})]
			internal virtual bool add(Edge e)
			{
				// An edge whose halfedge has no pair is never attached, yet still reports true
				// while the chain is open, so closePolys removes it; otherwise the front end is
				// checked before the back, and the edge's other vertex is added at the first end
				// it matches.
				if (e.halfedge.pair != null)
				{
					if (MeshUtilities.eq((Vertex)this.points.get(0), e.getStartVertex()))
					{
						this.points.add(0, e.getEndVertex());
					}
					else if (MeshUtilities.eq((Vertex)this.points.get(0), e.getEndVertex()))
					{
						this.points.add(0, e.getStartVertex());
					}
					else if (MeshUtilities.eq((Vertex)this.points.get(this.points.size() - 1), e.getStartVertex()))
					{
						this.points.add(e.getEndVertex());
					}
					else
					{
						if (!MeshUtilities.eq((Vertex)this.points.get(this.points.size() - 1), e.getEndVertex()))
						{
							return false;
						}
						this.points.add(e.getStartVertex());
					}
				}
				// Returns false once the first and last points coincide, which stops closePolys
				// growing this ring.
				return !this.isClosed();
			}
		}
	}
}
