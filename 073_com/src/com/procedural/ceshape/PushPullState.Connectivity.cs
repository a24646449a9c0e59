/*
 * Caches face, edge and vertex adjacency for a C3DBufferGeometry.Components mesh and answers
 * queries about neighbouring and coinciding faces. Connectivity fills its maps lazily:
 * determineConnectivity builds a face's per-edge neighbour lists and per-vertex outgoing edge
 * lists the first time that face is asked for. It relies on determineVertexConn for vertex-to-edge
 * lookups and on isCoinciding, which caches each pair's result in both directions. sortAdjFaces
 * can then reorder each edge's neighbour list by angle, and getFirstAdjFace and
 * getFirstAdjFaceFlipped read from the front of that list. reInit, which the constructor calls,
 * sets up the maps that every query needs and discards all cached results; small comparator,
 * data-holder and enum types used by PushPullState sit alongside.
 */
using IKVM.Attributes;
using java.lang;
using java.util;
using java.util.function;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using System.Runtime.CompilerServices;



namespace com.procedural.ceshape
{
	internal partial class PushPullState : IPushPullState
	{
		internal partial class IntegerComparator
			: Object, Comparator
		{
			/// <summary>
			/// Orders by natural ordering: o1 is cast to Comparable and its compareTo decides, so
			/// both arguments must be mutually comparable values.
			/// </summary>
			public virtual int compare(object o1, object o2)
			{
				return ((Comparable)o1).compareTo(o2);
			}

			/// <summary>
			/// The thenComparing*, reversed and equals members here and in the other comparators
			/// only forward to the shared Comparator helpers with this instance and hold no logic
			/// of their own.
			/// </summary>
			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public virtual Comparator thenComparingInt(ToIntFunction a)
			{
				return Comparator.__nb04b953c84fde04b7646fdaf(this, a);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public virtual Comparator thenComparingLong(ToLongFunction a)
			{
				return Comparator.__na9863834c1fecd6e3862a9ac(this, a);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public virtual Comparator thenComparingDouble(ToDoubleFunction a)
			{
				return Comparator.__nf585929e0bbd59de4c59f838(this, a);
			}

			bool java.util.Comparator.equals(object a)
			{
				return Object.instancehelper_equals(this, a);
			}
		}

		/// <summary>
		/// Comparator that orders FaceModifyDesc entries by material index alone, so a sort groups
		/// faces that share a material.
		/// </summary>
		[SpecialName]
		[Signature("Ljava/lang/Object;Ljava/util/Comparator<Lcom/procedural/ceshape/PushPullState$FaceModifyDesc;>;")]
		[EnclosingMethod(null, "rebuildMesh", "(Lcom.procedural.cemodel.IShape;Ljava.util.List;Lcom.procedural.ceshape.PushPullState$RemappedFaces;)V")]
		internal sealed class MaterialComparator
			: Object, Comparator
		{
			[LineNumberTable(2221)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal MaterialComparator()
			{
			}

			/// <summary>
			/// Ascending by materialIdx; for example indices 2 and 5 give -1, 5 and 2 give 1, and 3
			/// and 3 give 0, leaving other fields out of the comparison.
			/// </summary>
			[LineNumberTable(new byte[] { 157, 98, 66, 111, 148 })]
			public int compare(PushPullState.FaceModifyDesc o1, PushPullState.FaceModifyDesc o2)
			{
				if (o1.materialIdx != o2.materialIdx)
				{
					return (o1.materialIdx < o2.materialIdx) ? -1 : 1;
				}
				return 0;
			}

			/// <summary>
			/// Untyped Comparator entry point: casts both arguments to FaceModifyDesc and uses the
			/// typed compare, so passing any other type fails on the cast.
			/// </summary>
			[LineNumberTable(2221)]
			[Modifiers(Modifiers.Public | Modifiers.Synthetic | Modifiers.Bridge)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public int compare(object obj1, object obj2)
			{
				return this.compare((PushPullState.FaceModifyDesc)obj1, (PushPullState.FaceModifyDesc)obj2);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator thenComparing(Comparator a)
			{
				return Comparator.__n992a14a2cb15bee3f22bad92(this, a);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator reversed()
			{
				return Comparator.__n0fc25931f46fc65a052dbe47(this);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator thenComparing(Function a, Comparator b)
			{
				return Comparator.__n992a14a2cb15bee3f22bad92(this, a, b);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator thenComparing(Function a)
			{
				return Comparator.__n992a14a2cb15bee3f22bad92(this, a);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator thenComparingInt(ToIntFunction a)
			{
				return Comparator.__nb04b953c84fde04b7646fdaf(this, a);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator thenComparingLong(ToLongFunction a)
			{
				return Comparator.__na9863834c1fecd6e3862a9ac(this, a);
			}

			[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
			public Comparator thenComparingDouble(ToDoubleFunction a)
			{
				return Comparator.__nf585929e0bbd59de4c59f838(this, a);
			}

			bool java.util.Comparator.equals(object a)
			{
				return Object.instancehelper_equals(this, a);
			}
		}

		[InnerClass(null, Modifiers.Public | Modifiers.Static)]
		[Modifiers(Modifiers.Synchronized, true)]
		internal partial class Connectivity : Object
		{
			/// <summary>
			/// Mesh data every lookup reads faces, edges and vertices from; replaced only through
			/// reInit.
			/// </summary>
			internal C3DBufferGeometry.Components components;
			/// <summary>
			/// Face index to an ArrayList with one entry per edge of that face, each entry a list
			/// of Edge2Face neighbours sharing that edge; a key present here marks the face as
			/// already determined.
			/// </summary>
			internal SortedIntMap edges2faces;
			/// <summary>
			/// Face index to an ArrayList with one IntList per vertex of that face, holding
			/// absolute indices of edges at that vertex that belong to other faces and are not the
			/// face's own two edges there.
			/// </summary>
			internal SortedIntMap vertices2edges;
			/// <summary>
			/// Vertex index to the absolute indices of every edge touching that vertex, filled on
			/// demand by determineVertexConn.
			/// </summary>
			internal SortedIntMap vertices2edgesAll;
			/// <summary>
			/// Symmetric caches of isCoinciding results: each face maps to the faces found
			/// coinciding with it, or, in the next map, found not coinciding.
			/// </summary>
			internal SortedIntMap coincidingFaces;
			internal SortedIntMap notCoincidingFaces;

			/// <summary>
			/// Builds the empty caches through reInit, so queries can start right away; nothing is
			/// computed until a face is asked for.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[] { 157, 190, 162, 105, 106 })]
			public Connectivity(C3DBufferGeometry.Components components)
			{
				PushPullState.Connectivity connectivity = this;
				reInit(components);
			}

			/// <summary>
			/// Fills edges2faces and vertices2edges for one face, walking its vertices in order so
			/// list position i matches edge i and vertex i of the face.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				157, 155, 130, 111, 130,
				103, 103, 111, 111, 112,
				130, 111, 111, 106, 119,
				104, 106, 104, 114, 100,
				114, 118, 106, 108, 117,
				107, 99, 231, 57, 236,
				74, 104, 106, 111, 105,
				117, 111, 108, 113, 127,
				2, 234, 60, 236, 41,
				234, 95
			})]
			public virtual void determineConnectivity(int fIdx)
			{
				// Already determined faces return at once, which makes repeated calls from the
				// getters cheap.
				if (edges2faces.containsKey(fIdx))
				{
					return;
				}
				ArrayList arrayList = new ArrayList();
				ArrayList arrayList2 = new ArrayList();
				// The empty lists are stored before the range check, so an index past the face
				// array is remembered as determined and yields no neighbours rather than being
				// retried.
				edges2faces.put(fIdx, arrayList);
				vertices2edges.put(fIdx, arrayList2);
				if (components.getFaces().Length <= fIdx)
				{
					return;
				}
				C3DBufferGeometry.Face face = components.getFaces()[fIdx];
				for (int num = 0; num < face.getVertexCount(); num++)
				{
					C3DBufferGeometry.Edge edge3 = face.getEdge(num);
					// The edge before edge num, with num - 1 reduced by
					// MathUtilities.moduloSymmetric against the vertex count; together with edge3
					// these are the two edges of this face that meet at vertex num.
					C3DBufferGeometry.Edge edge2 = face.getEdge(MathUtilities.moduloSymmetric(num - 1, face.getVertexCount()));
					ArrayList arrayList3 = new ArrayList();
					arrayList.add(arrayList3);
					BooleanList booleanList = new BooleanList();
					// Returns every face on this edge and fills booleanList in step with it, one
					// flag per face, which becomes the Edge2Face flipped value.
					List list = C3DBufferGeometry.findFacesFromEdge(components, edge3, booleanList);
					int num2 = 0;
					for (int index = 0; index < list.size(); index++)
					{
						int num3 = ((C3DBufferGeometry.Face)list.get(index)).getIndex();
						// Only the first occurrence of the face itself is dropped; num2 counts
						// that, so any later occurrence of fIdx on the same edge is still listed
						// as a neighbour.
						if (num3 != fIdx || num2 != 0)
						{
							// Each call can add to coincidingFaces or notCoincidingFaces, which is
							// how getCoincidingFaces and the hole queries get their data.
							int num4 = (isCoinciding(fIdx, num3) ? 1 : 0);
							arrayList3.add(new Edge2Face(num3, booleanList.get(index), num4 != 0));
						}
						else
						{
							num2++;
						}
					}
					IntList intList = new IntList();
					arrayList2.add(intList);
					int index2 = face.getVertex(num).getIndex();
					// Guarantees vertices2edgesAll has this vertex before it is read on the next
					// line.
					determineVertexConn(index2);
					IntList intList2 = (IntList)vertices2edgesAll.get(index2);
					for (int index3 = 0; index3 < intList2.size(); index3++)
					{
						int num5 = intList2.get(index3);
						C3DBufferGeometry.Edge edge4 = components.getEdges()[num5];
						// Keeps edges of other faces that do not match either of this face's edges
						// at the vertex by compareIndices.
						if (edge4.getFaceIndex() != fIdx && !edge2.compareIndices(edge4) && !edge3.compareIndices(edge4))
						{
							intList.add(num5);
						}
					}
				}
			}

			/// <summary>
			/// Reads vertices2edges directly without determining the face first;
			/// determineConnectivity must already have run for face, and vIdx is the face-local
			/// vertex position.
			/// </summary>
			[LineNumberTable(2058)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal virtual IntList getVertex2OutgoingEdges(int face, int vIdx)
			{
				return (IntList)((ArrayList)vertices2edges.get(face)).get(vIdx);
			}

			/// <summary>
			/// Determines the face first so its shared-edge neighbours have been tested; the result
			/// is null when none of them coincided with it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[] { 157, 179, 130, 104, 115 })]
			public virtual IntList getCoincidingFaces(int fIdx)
			{
				determineConnectivity(fIdx);
				return (IntList)coincidingFaces.get(fIdx);
			}

			/// <summary>
			/// Neighbours across edge eIdx of face; an undetermined face gives a fresh empty list,
			/// while a determined face needs eIdx below its edge count.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[Signature("(II)Ljava/util/List<Lcom/procedural/ceshape/PushPullState$Edge2Face;>;")]
			[LineNumberTable(new byte[] { 157, 141, 98, 115 })]
			internal virtual List getEdges2Faces(int face, int eIdx)
			{
				ArrayList arrayList;
				return ((arrayList = (ArrayList)edges2faces.get(face)) != null) ? ((List)arrayList.get(eIdx)) : new ArrayList();
			}

			/// <summary>
			/// Flipped flag of the first non-coinciding neighbour in current list order, which
			/// depends on whether sortAdjFaces has run; false when every neighbour coincides or the
			/// list is empty.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				157, 133, 130, 106, 124,
				105, 131, 136
			})]
			internal virtual bool getFirstAdjFaceFlipped(int face, int eIdx)
			{
				List list = getEdges2Faces(face, eIdx);
				foreach (Edge2Face item in (ArrayList)list)
				{
					if (!item.isCoinciding)
					{
						return item.flipped;
					}
				}
				return false;
			}

			/// <summary>
			/// Among faces coinciding with fIdx, the first one the HoleHelper reports as inner
			/// decides the answer, namely that hole's parent outer face; -1 when no coinciding face
			/// is an inner one.
			/// </summary>
			[LineNumberTable(new byte[]
			{
				157, 177, 66, 104, 115,
				100, 131, 108, 105, 106,
				235, 61, 231, 70
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual int getCoincidingHoleParent(int fIdx, IC3DGeometryContainerUtils.HoleHelper h)
			{
				determineConnectivity(fIdx);
				IntList intList;
				if ((intList = (IntList)coincidingFaces.get(fIdx)) == null)
				{
					return -1;
				}
				int index = 0;
				while (index < intList.size())
				{
					int faceIdx;
					if (h.isInner(faceIdx = intList.get(index)))
					{
						return h.getParentOuter(faceIdx);
					}
					index++;
				}
				return -1;
			}

			/// <summary>
			/// Replaces only the edge and vertex maps with new SortedIntMap instances built from
			/// con's maps; components and both coincidence caches keep their current values.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[] { 157, 188, 66, 114, 114, 114 })]
			public virtual void copyFrom(Connectivity con)
			{
				edges2faces = new SortedIntMap(con.edges2faces);
				vertices2edges = new SortedIntMap(con.vertices2edges);
				vertices2edgesAll = new SortedIntMap(con.vertices2edgesAll);
			}

			/// <summary>
			/// Distinct face indices of all edges touching the vertex; for example edges at vertex
			/// 4 owned by faces 1, 1 and 6 give the list 1, 6.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				157, 138, 130, 104, 115,
				103, 108, 63, 0, 135
			})]
			internal virtual IntList getVertex2Faces(int vIdx)
			{
				determineVertexConn(vIdx);
				IntList intList;
				IntList intList2 = new IntList();
				for (int i = 0; i < (intList = (IntList)vertices2edgesAll.get(vIdx)).size(); i++)
				{
					intList2.addIfUnique(components.getEdges()[intList.get(i)].getFaceIndex());
				}
				return intList2;
			}

			/// <summary>
			/// For every determined face with an entry in planes, sorts each of its edges'
			/// neighbour lists by angle against that face's p1 normal; faces without planes keep
			/// their unsorted order.
			/// </summary>
			[Signature("(Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/PushPullState$FacePlanes;>;)V")]
			[LineNumberTable(new byte[]
			{
				157, 187, 130, 116, 116,
				110, 100, 134, 109, 116,
				111, 113, 16, 233, 56,
				234, 93
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void sortAdjFaces(SortedIntMap planes)
			{
				for (int i = 0; i < edges2faces.size(); i++)
				{
					// The key set is cast to an int array and indexed by position, walking keys in
					// the map's own order alongside size().
					int num = ((int[])edges2faces.keySet())[i];
					FacePlanes facePlanes;
					if ((facePlanes = (FacePlanes)planes.get(num)) == null)
					{
						continue;
					}
					Vector3Df normal = facePlanes.p1.normal;
					ArrayList arrayList = (ArrayList)edges2faces.get(num);
					for (int index = 0; index < arrayList.size(); index++)
					{
						ArrayList arrayList2 = (ArrayList)arrayList.get(index);
						// One comparator per face is built because the reference normal differs
						// from face to face.
						Collections.sort(arrayList2, new AdjFaceAngleComparator(this, planes, normal));
					}
				}
			}

			/// <summary>
			/// Index of the first non-coinciding neighbour across edge eIdx in current list order,
			/// or -1 when there is none.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				157, 136, 162, 106, 124,
				105, 131, 136
			})]
			internal virtual int getFirstAdjFace(int face, int eIdx)
			{
				List list = getEdges2Faces(face, eIdx);
				foreach (Edge2Face item in (ArrayList)list)
				{
					if (!item.isCoinciding)
					{
						return item.fIdx;
					}
				}
				return -1;
			}

			/// <summary>
			/// Switches to new mesh data and discards every cached result, since indices into the
			/// old components would no longer match.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				157, 192, 162, 104, 108,
				108, 108, 108, 108
			})]
			public virtual void reInit(C3DBufferGeometry.Components components)
			{
				this.components = components;
				edges2faces = new SortedIntMap();
				vertices2edges = new SortedIntMap();
				vertices2edgesAll = new SortedIntMap();
				coincidingFaces = new SortedIntMap();
				notCoincidingFaces = new SortedIntMap();
			}

			/// <summary>
			/// Looks up only by vIdx, a mesh vertex index; face is not read, and the result is null
			/// until determineVertexConn has run for that vertex.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(2062)]
			internal virtual IntList getVertex2Edges(int face, int vIdx)
			{
				return (IntList)vertices2edgesAll.get(vIdx);
			}

			/// <summary>
			/// Collects, without duplicates, every face coinciding with any hole of fIdx; the list
			/// is empty when the HoleHelper reports no holes.
			/// </summary>
			[LineNumberTable(new byte[]
			{
				157, 174, 162, 104, 103,
				105, 100, 131, 108, 105,
				104, 116, 101, 233, 59,
				231, 72
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual IntList getFacesCoincidingToHoles(int fIdx, IC3DGeometryContainerUtils.HoleHelper h)
			{
				determineConnectivity(fIdx);
				IntList intList = new IntList();
				IntList holes;
				if ((holes = h.getHoles(fIdx)) == null)
				{
					return intList;
				}
				for (int i = 0; i < holes.size(); i++)
				{
					int fIdx2;
					// Each hole is determined on its own, because coincidence data for a hole only
					// exists after its shared edges have been examined.
					determineConnectivity(fIdx2 = holes.get(i));
					IntList intList2;
					if ((intList2 = (IntList)coincidingFaces.get(fIdx2)) != null)
					{
						intList.addAllIfUnique(intList2);
					}
				}
				return intList;
			}

			/// <summary>
			/// Records f1 and f2 against each other in cf, creating either list when absent;
			/// addIfUnique keeps a repeated pair from adding duplicates.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[Signature("(Lorg/renleza/collections/SortedIntMap<Lorg/renleza/collections/IntList;>;II)V")]
			[LineNumberTable(new byte[]
			{
				157, 159, 162, 110, 100,
				103, 138, 110, 100, 103,
				138, 104, 106
			})]
			private void putInMap(SortedIntMap cf, int f1, int f2)
			{
				IntList intList;
				if ((intList = (IntList)cf.get(f1)) == null)
				{
					intList = new IntList();
					cf.put(f1, intList);
				}
				IntList intList2;
				if ((intList2 = (IntList)cf.get(f2)) == null)
				{
					intList2 = new IntList();
					cf.put(f2, intList2);
				}
				intList.addIfUnique(f2);
				intList2.addIfUnique(f1);
			}

			/// <summary>
			/// Two faces coincide when the container's face index arrays for both have the same
			/// length and every index of the first appears in the second; the answer is cached in
			/// both directions so later calls for either order return from the lookups above.
			/// </summary>
			[LineNumberTable(new byte[]
			{
				157, 169, 98, 115, 109,
				131, 115, 109, 131, 112,
				131, 116, 105, 105, 100,
				106, 100, 109, 103, 100,
				106, 103, 103, 100, 227,
				60, 233, 71, 101, 100,
				227, 52, 236, 80, 101,
				145, 143
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual bool isCoinciding(int f1Idx, int f2Idx)
			{
				IntList intList;
				if ((intList = (IntList)coincidingFaces.get(f1Idx)) != null && intList.contains(f2Idx))
				{
					return true;
				}
				if ((intList = (IntList)notCoincidingFaces.get(f1Idx)) != null && intList.contains(f2Idx))
				{
					return false;
				}
				// An f1Idx past the face array gives false without caching anything.
				if (components.getFaces().Length <= f1Idx)
				{
					return false;
				}
				IC3DSuperGeometryContainer container = components.getFaces()[f1Idx].getContainer();
				int[] faceIndices = IC3DGeometryContainerUtils.getFaceIndices(f1Idx, container);
				int[] faceIndices2 = IC3DGeometryContainerUtils.getFaceIndices(f2Idx, container);
				int num = 0;
				// For example {3, 5, 7} against {7, 3, 5} passes and coincides, while {3, 5}
				// against {3, 5, 7} fails the length test and is recorded as not coinciding.
				if (faceIndices.Length == faceIndices2.Length)
				{
					num = 1;
					int i = 0;
					while (true)
					{
						if (i >= faceIndices.Length)
						{
							break;
						}
						int num2 = faceIndices[i];
						int num3 = 0;
						for (int j = 0; j < faceIndices2.Length; j++)
						{
							int num4;
							if ((num4 = faceIndices2[j]) == num2)
							{
								num3 = 1;
								break;
							}
						}
						if (num3 == 0)
						{
							num = 0;
							break;
						}
						i++;
					}
				}
				if (num != 0)
				{
					putInMap(coincidingFaces, f1Idx, f2Idx);
				}
				else
				{
					putInMap(notCoincidingFaces, f1Idx, f2Idx);
				}
				return num != 0;
			}

			/// <summary>
			/// Computes the incident edges of a vertex once, storing their absolute indices; later
			/// calls for the same vertex do nothing.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				157, 144, 162, 114, 122,
				103, 124, 111, 143
			})]
			private void determineVertexConn(int vIdx)
			{
				if (!vertices2edgesAll.containsKey(vIdx))
				{
					Set set = C3DBufferGeometry.findEdgesFromVertex(components, components.getVertices()[vIdx]);
					IntList intList = new IntList();
					foreach (C3DBufferGeometry.Edge item in (Iterable)set)
					{
						intList.add(item.getAbsoluteIndex());
					}
					vertices2edgesAll.put(vIdx, intList);
				}
			}

			[SpecialName]
			[Signature("Ljava/lang/Object;Ljava/util/Comparator<Lcom/procedural/ceshape/PushPullState$Edge2Face;>;")]
			[EnclosingMethod(null, "sortAdjFaces", "(Lorg.renleza.collections.SortedIntMap;)V")]
			internal partial class AdjFaceAngleComparator : Object, Comparator
			{
				/// <summary>
				/// Reference normal of the face whose edge lists are being sorted; each neighbour's
				/// angle is measured against it.
				/// </summary>
				[Modifiers(Modifiers.Final | Modifiers.Synthetic)]
				internal Vector3Df normal;

				[Modifiers(Modifiers.Final | Modifiers.Synthetic)]
				internal PushPullState.Connectivity outer;

				/// <summary>
				/// Face planes keyed by face index, supplying each neighbour's p1 normal.
				/// </summary>
				private SortedIntMap planes;

				/// <summary>
				/// Sorts neighbours by a value derived from the angle between their normal and the
				/// reference: flipped neighbours use the angle as is, others use pi minus it, and
				/// larger values come first.
				/// </summary>
				[MethodImpl(MethodImplOptions.NoInlining)]
				[LineNumberTable(new byte[]
				{
					157, 184, 162, 127, 8,
					131, 127, 14, 127, 14,
					105, 138, 105, 138
				})]
				public virtual int compare(PushPullState.Edge2Face o1, PushPullState.Edge2Face o2)
				{
					// A neighbour without planes compares equal to everything, so it keeps no
					// defined place relative to the others.
					if (!planes.containsKey(o1.fIdx) || !planes.containsKey(o2.fIdx))
					{
						return 0;
					}
					float num2 = ((PushPullState.FacePlanes)planes.get(o1.fIdx)).p1.normal.angle(normal);
					float num3 = ((PushPullState.FacePlanes)planes.get(o2.fIdx)).p1.normal.angle(normal);
					// For example an unflipped neighbour at 0.5 rad scores about 2.64 and a
					// flipped one at 1.0 rad scores 1.0, so the unflipped one sorts ahead.
					if (!o1.flipped)
					{
						num2 = (float)(3.1415927f - num2);
					}
					if (!o2.flipped)
					{
						num3 = (float)(3.1415927f - num3);
					}
					if (num2 > num3)
					{
						return -1;
					}
					return (num2 < num3) ? 1 : 0;
				}

				[MethodImpl(MethodImplOptions.NoInlining)]
				[LineNumberTable(1880)]
				internal AdjFaceAngleComparator(PushPullState.Connectivity outer, SortedIntMap planes, Vector3Df normal)
				{
					this.outer = outer;
					this.planes = planes;
					this.normal = normal;
				}

				/// <summary>
				/// Untyped entry point used by Collections.sort; casts both arguments to Edge2Face
				/// and uses the typed compare.
				/// </summary>
				[MethodImpl(MethodImplOptions.NoInlining)]
				[Modifiers(Modifiers.Public | Modifiers.Synthetic | Modifiers.Bridge)]
				[LineNumberTable(1880)]
				public virtual int compare(object obj1, object obj2)
				{
					return this.compare((PushPullState.Edge2Face)obj1, (PushPullState.Edge2Face)obj2);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator thenComparing(Comparator a)
				{
					return Comparator.__n992a14a2cb15bee3f22bad92(this, a);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator reversed()
				{
					return Comparator.__n0fc25931f46fc65a052dbe47(this);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator thenComparing(Function a, Comparator b)
				{
					return Comparator.__n992a14a2cb15bee3f22bad92(this, a, b);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator thenComparing(Function a)
				{
					return Comparator.__n992a14a2cb15bee3f22bad92(this, a);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator thenComparingInt(ToIntFunction a)
				{
					return Comparator.__nb04b953c84fde04b7646fdaf(this, a);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator thenComparingLong(ToLongFunction a)
				{
					return Comparator.__na9863834c1fecd6e3862a9ac(this, a);
				}

				[HideFromJava(HideFromJavaFlags.Reflection | HideFromJavaFlags.StackWalk | HideFromJavaFlags.StackTrace)]
				public virtual Comparator thenComparingDouble(ToDoubleFunction a)
				{
					return Comparator.__nf585929e0bbd59de4c59f838(this, a);
				}

				bool java.util.Comparator.equals(object a)
				{
					return Object.instancehelper_equals(this, a);
				}
			}
		}

		/// <summary>
		/// One neighbouring face across an edge: its index, the flag findFacesFromEdge reported for
		/// it, and whether it coincides with the face the edge belongs to.
		/// </summary>
		internal class Edge2Face : Object
		{
			internal int fIdx;

			internal bool flipped;

			internal bool isCoinciding;

			[LineNumberTable(new byte[]
			{
				157, 128, 65, 69, 105,
				104, 104, 104
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Edge2Face(int fIdx, bool flipped, bool isCoinciding)
			{
				int num = (flipped ? 1 : 0);
				int num2 = (isCoinciding ? 1 : 0);
				PushPullState.Edge2Face edge2Face = this;
				this.fIdx = fIdx;
				this.flipped = num != 0;
				this.isCoinciding = num2 != 0;
			}
		}

		/// <summary>
		/// Plain holder of four vectors with no behaviour of its own; callers set and read the
		/// fields directly.
		/// </summary>
		internal class EdgeTrafo : Object
		{
			internal Vector3Df p1;

			internal Vector3Df p2;

			internal Vector3Df p1Old;

			internal Vector3Df p2Old;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(180)]
			internal EdgeTrafo()
			{
			}
		}

		[System.Serializable]
		[InnerClass(null, Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
		[Signature("Ljava/lang/Enum<Lcom/procedural/ceshape/PushPullState$EventType;>;")]
		[Modifiers(Modifiers.Final | Modifiers.Synchronized | Modifiers.Enum)]
		internal sealed partial class EventType : Enum
		{
			/// <summary>
			/// The three event constants and the allValues array follow the language's enum
			/// pattern; their values are assigned outside this part of the class.
			/// </summary>
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PushPullState.EventType NO_EVENT;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PushPullState.EventType BLOCKING_EVENT;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PushPullState.EventType COLLAPSE_EVENT;

			[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
			private static PushPullState.EventType[] allValues;
		}
	}
}
