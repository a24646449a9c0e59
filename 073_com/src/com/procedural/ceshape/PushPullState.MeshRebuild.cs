/*
 * Rebuilds a shape's mesh after a push/pull edit and provides the geometric helpers that edit
 * relies on. addDuplicatedFaces copies selected existing faces into FaceModifyDesc entries on a
 * shared list. rebuildMesh sorts that list and rewrites the shape's vertex, index, face and
 * texture arrays from it, recording old-to-new face mappings in a RemappedFaces object.
 * cleanupMesh reads remappedFaces.in, which rebuildMesh sizes and fills, so it depends on a prior
 * rebuildMesh and may replace both mappings. The remaining helpers pick edges inside a face, walk
 * a fan of faces around a vertex, intersect three face planes, test for rotation events, and find
 * faces whose planes or normals match.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using ikvm.@internal;
using java.lang;
using java.lang.reflect;
using java.util;

namespace com.procedural.ceshape
{
	internal partial class PushPullState : IPushPullState
	{
		/// <summary>
		/// Builds one FaceModifyDesc per face index in facesWithoutOrthoface, copying its vertices
		/// and texture coordinates and its material index. Returns a map from each source face
		/// index to its descriptor's faceIdx. A descriptor is appended to faceModifiers only if it
		/// passes the vertex-count and plane test below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lcom/procedural/cemodel/IShape;Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/Planef;>;Lorg/renleza/collections/SortedIntSet;Ljava/util/List<Lcom/procedural/ceshape/PushPullState$FaceModifyDesc;>;Z)Lorg/renleza/collections/SortedIntMap<Ljava/lang/Integer;>;")]
		[LineNumberTable(new byte[]
		{
			157, 222, 97, 68, 103, 124, 107, 111, 106, 112,
			118, 100, 113, 113, 31, 0, 235, 69, 111, 113,
			31, 0, 233, 69, 109, 127, 2, 107, 104, 241,
			43, 236, 89
		})]
		private org.renleza.collections.SortedIntMap addDuplicatedFaces(com.procedural.cemodel.IShape shape, org.renleza.collections.SortedIntMap newFacePlanes, org.renleza.collections.SortedIntSet facesWithoutOrthoface, java.util.List faceModifiers, bool reverseInitialFace)
		{
			int num = (reverseInitialFace ? 1 : 0);
			org.renleza.collections.SortedIntMap sortedIntMap = new org.renleza.collections.SortedIntMap();
			// The set is copied to an array once, and the loop walks that snapshot.
			int[] array = facesWithoutOrthoface.toArray();
			int num2 = array.Length;
			int i = 0;
			while (true)
			{
				if (i >= num2)
				{
					break;
				}
				int num3 = array[i];
				org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = shape.getFace(num3);
				// The descriptor is constructed with the current size of faceModifiers, which is
				// the position it takes in the list if it is appended.
				PushPullState.FaceModifyDesc faceModifyDesc = new PushPullState.FaceModifyDesc(faceModifiers.size());
				java.util.ArrayList verticesList = face.getVerticesList();
				faceModifyDesc.materialIdx = shape.getMaterialIndex(num3);
				sortedIntMap.put(num3, java.lang.Integer.valueOf(faceModifyDesc.faceIdx));
				int num4;
				if (num != 0)
				{
					// Walking the vertices backwards reverses the winding, and with it the facing,
					// of the copy. For example, vertices a, b, c become c, b, a. Each texcoord is
					// fetched with the same index as its vertex, so the pairs stay together.
					num4 = ((java.util.List)verticesList).size() - 1;
					while (true)
					{
						if (num4 < 0)
						{
							break;
						}
						org.renleza.math.Vector3Df vector3Df = (org.renleza.math.Vector3Df)((java.util.List)verticesList).get(num4);
						faceModifyDesc.newVertexPositions.add((object)new PushPullState.VertexDesc(vector3Df, face.getTexcoord(num4, null)));
						num4 += -1;
					}
				}
				else
				{
					for (int j = 0; j < ((java.util.List)verticesList).size(); j++)
					{
						org.renleza.math.Vector3Df vector3Df2 = (org.renleza.math.Vector3Df)((java.util.List)verticesList).get(j);
						faceModifyDesc.newVertexPositions.add((object)new PushPullState.VertexDesc(vector3Df2, face.getTexcoord(j, null)));
					}
				}
				// Duplicates are removed before the count check, so a face that collapses to fewer
				// than three distinct vertices is dropped.
				removeDuplicates(faceModifyDesc.newVertexPositions);
				// A descriptor is kept only if it has at least three vertices and not every vertex
				// lies within 1e-5 of the plane getPlaneDescFromFace derives for the face from
				// newFacePlanes.
				if (faceModifyDesc.newVertexPositions.size() > 2 && !pointsOnPlane(face, faceModifyDesc.newVertexPositions, newFacePlanes))
				{
					faceModifiers.add((object)faceModifyDesc);
					if (DBGVERBOSE)
					{
						est.info("added closing face");
					}
				}
				i++;
			}
			return sortedIntMap;
		}

		/// <summary>
		/// Replaces the shape's geometry with one face per descriptor, in material-sorted order.
		/// Every vertex of every face gets its own new position, index and texcoord entry, so no
		/// vertex is shared between faces. Fills remappedFaces.out (new position to faceIdx) and
		/// remappedFaces.in (faceIdx to new position, -1 if absent). Materials that end up with no
		/// face are deleted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lcom/procedural/cemodel/IShape;Ljava/util/List<Lcom/procedural/ceshape/PushPullState$FaceModifyDesc;>;Lcom/procedural/ceshape/PushPullState$RemappedFaces;)V")]
		[LineNumberTable(new byte[]
		{
			157, 104, 162, 104, 104, 104, 104, 111, 111, 107,
			107, 43, 137, 114, 100, 110, 60, 137, 112, 112,
			111, 43, 169, 236, 73, 113, 112, 111, 141, 113,
			113, 111, 106, 106, 108, 112, 114, 100, 127, 10,
			107, 120, 120, 120, 103, 99, 99, 99, 108, 127,
			9, 159, 9, 103, 102, 106, 106, 100, 108, 236,
			31, 236, 100, 106, 106, 106, 100, 107, 139, 107,
			109, 121, 108, 107, 231, 59, 233, 72
		})]
		internal static void rebuildMesh(com.procedural.cemodel.IShape shape, java.util.List faceModifiers, PushPullState.RemappedFaces remappedFaces)
		{
			bool flag = shape.hasTextures();
			// All output arrays start empty and are grown with ArrayUtilities.append per face.
			// Texture arrays stay null when the shape has no textures.
			float[] array = new float[0];
			int[] array2 = new int[0];
			int[] array3 = new int[0];
			float[] array4 = (flag ? new float[0] : null);
			int[] array5 = (flag ? new int[0] : null);
			// getFaces()[1] holds one entry per material. Each entry is reset to int.MaxValue so
			// the loop below can keep the lowest new face position using that material. An entry
			// still at MaxValue afterwards marks an unused material.
			int[] array6 = shape.getFaces()[1];
			for (int i = 0; i < array6.Length; i++)
			{
				array6[i] = int.MaxValue;
			}
			remappedFaces.@out = new int[faceModifiers.size()];
			int num = 0;
			for (int j = 0; j < faceModifiers.size(); j++)
			{
				num = java.lang.Math.max(num, ((PushPullState.FaceModifyDesc)faceModifiers.get(j)).faceIdx);
			}
			// in must be large enough for both the old face count and the largest faceIdx. For
			// example, 10 faces and a largest faceIdx of 12 give a length of 13, with every slot
			// starting at -1.
			num = java.lang.Math.max(shape.getFaceCount(), num);
			remappedFaces.@in = new int[num + 1];
			for (int k = 0; k < remappedFaces.@in.Length; k++)
			{
				remappedFaces.@in[k] = -1;
			}
			// Sorting happens before positions are assigned, so l below is the face's index in the
			// sorted order, and both mappings refer to that order.
			java.util.Collections.sort(faceModifiers, new MaterialComparator());
			for (int l = 0; l < faceModifiers.size(); l++)
			{
				PushPullState.FaceModifyDesc faceModifyDesc = (PushPullState.FaceModifyDesc)faceModifiers.get(l);
				if (array6[faceModifyDesc.materialIdx] > l)
				{
					array6[faceModifyDesc.materialIdx] = l;
				}
				remappedFaces.@in[faceModifyDesc.faceIdx] = l;
				remappedFaces.@out[l] = faceModifyDesc.faceIdx;
				int size = faceModifyDesc.newVertexPositions.size();
				// getFaces()[0] receives the vertex count of each face, in the same order as the
				// faces.
				array3 = org.renleza.util.ArrayUtilities.append(array3, size);
				int[] array7 = new int[size];
				float[] array8 = new float[size * 3];
				int[] array9 = (flag ? new int[size] : null);
				float[] array10 = (flag ? new float[size * 2] : null);
				int num2 = 0;
				java.util.Iterator iterator = faceModifyDesc.newVertexPositions.iterator();
				while (true)
				{
					if (!iterator.hasNext())
					{
						break;
					}
					PushPullState.VertexDesc vertexDesc = (PushPullState.VertexDesc)iterator.next();
					// array2 already holds exactly one index per previously written vertex, so its
					// length is the next free vertex number. For example, with 12 indices written,
					// a 4-vertex face gets indices 12 to 15.
					array7[num2] = array2.Length + num2;
					array8[num2 * 3 + 0] = vertexDesc.position.c[0];
					array8[num2 * 3 + 1] = vertexDesc.position.c[1];
					array8[num2 * 3 + 2] = vertexDesc.position.c[2];
					if (flag)
					{
						// Texture indices are numbered the same way from the length of the texture
						// index array.
						array9[num2] = array5.Length + num2;
						// A vertex without texcoords gets (0, 0), so the texcoord array stays
						// parallel to the positions.
						array10[num2 * 2 + 0] = ((vertexDesc.txc == null) ? 0f : vertexDesc.txc.c[0]);
						array10[num2 * 2 + 1] = ((vertexDesc.txc == null) ? 0f : vertexDesc.txc.c[1]);
					}
					num2++;
				}
				array2 = org.renleza.util.ArrayUtilities.append(array2, array7);
				array = org.renleza.util.ArrayUtilities.append(array, array8);
				if (flag)
				{
					array5 = org.renleza.util.ArrayUtilities.append(array5, array9);
					array4 = org.renleza.util.ArrayUtilities.append(array4, array10);
				}
			}
			// The rebuilt arrays are written into the shape's slots only after every face is
			// processed. The texture slots are replaced only when the shape has textures.
			shape.getVertexAttr()[0] = array;
			shape.getIndices()[0] = array2;
			shape.getFaces()[0] = array3;
			if (flag)
			{
				shape.getVertexAttr()[1] = array4;
				shape.getIndices()[1] = array5;
			}
			for (int m = 0; m < array6.Length; m++)
			{
				// An entry still at MaxValue means no face uses that material, so the material and
				// its entry are removed together. m is stepped back so the entry that shifts into
				// slot m is checked too. For example, [0, MaxValue, 3] becomes [0, 3], and 3 is
				// examined next.
				if (array6[m] == 2147483647)
				{
					shape.setMaterialsNoRefresh((org.renleza.lib3d2.buffers.IC3DMaterial[])org.renleza.util.ArrayUtilities.remove((object[])shape.getMaterials(), m));
					array6 = org.renleza.util.ArrayUtilities.remove(array6, m);
					shape.getFaces()[1] = array6;
					m += -1;
				}
			}
		}

		/// <summary>
		/// Does nothing unless cleanup is set. With onlySimpleMerge, only vertex positions within
		/// 0.001 are merged, and remappedFaces is left as is. Otherwise ShapeCleanup runs on the
		/// affected faces, and its face mappings replace those in remappedFaces.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			157, 83, 97, 72, 100, 162, 132, 150, 162, 141,
			104, 143, 116, 102, 234, 60, 233, 72, 153, 110,
			110
		})]
		private void cleanupMesh(com.procedural.cemodel.IShape shape, bool cleanup, bool onlyCleanupMerge, bool onlySimpleMerge, PushPullState.RemappedFaces remappedFaces, com.esri.collections.IntList affectedFaces)
		{
			int num = (cleanup ? 1 : 0);
			int num2 = (onlySimpleMerge ? 1 : 0);
			int num3 = (onlyCleanupMerge ? 1 : 0);
			if (num != 0)
			{
				if (num2 != 0)
				{
					shape.getVertexAttr()[0] = org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils.mergeVertices((org.renleza.lib3d2.buffers.IC3DGeometryContainer)shape, (org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils.IntFilter)null, 0.001f, false);
				}
				else
				{
					com.procedural.ceshape.algos.ShapeCleanup shapeCleanup = new com.procedural.ceshape.algos.ShapeCleanup(est);
					com.esri.collections.IntList intList = new com.esri.collections.IntList();
					// affectedFaces holds face indices from before the rebuild, so each is
					// translated through remappedFaces.in. Faces mapped to -1 have no new face and
					// are skipped.
					for (int i = 0; i < affectedFaces.size(); i++)
					{
						int num4 = remappedFaces.@in[affectedFaces.get(i)];
						if (num4 != -1)
						{
							intList.add(num4);
						}
					}
					// onlyCleanupMerge is passed through unchanged to ShapeCleanup.
					shapeCleanup.cleanupShape(shape, remappedFaces.@in, remappedFaces.@out, intList, num3 != 0);
					remappedFaces.@in = shapeCleanup.getFaceMappingIn();
					remappedFaces.@out = shapeCleanup.getFaceMappingOut();
				}
			}
		}

		/// <summary>
		/// For a face with exactly two edges, the choice depends only on whether edge 0 starts at
		/// commonVertex and on eDir. Edge 0 is returned when those two agree, and edge 1 otherwise.
		/// For example, with eDir true and edge 0 starting at commonVertex, edge 0 is returned. For
		/// any other face, returns the first edge whose indices compareIndices matches with ref, or
		/// null if none match. In that case commonVertex is not used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158, 129, 65, 67, 106, 116, 139, 139, 108, 105,
			106, 227, 61, 231, 70
		})]
		private static org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge getCommonEdge(org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f, org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge @ref, int commonVertex, bool eDir)
		{
			int num = (eDir ? 1 : 0);
			if (f.getEdgeCount() == 2)
			{
				if ((f.getEdge(0).getVertexIndex(0) == commonVertex) != (num != 0))
				{
					return f.getEdge(1);
				}
				return f.getEdge(0);
			}
			for (int i = 0; i < f.getEdgeCount(); i++)
			{
				org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = f.getEdge(i);
				if (edge.compareIndices(@ref))
				{
					return edge;
				}
			}
			return null;
		}

		/// <summary>
		/// The two-edge case is identical to getCommonEdge. For other faces, returns the first edge
		/// that does not match ref by compareIndices but has commonVertex as either endpoint, or
		/// null if there is none.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			158, 125, 65, 67, 106, 116, 139, 139, 108, 105,
			126, 227, 61, 231, 70
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge getOtherEdge(org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f, org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge @ref, int commonVertex, bool eDir)
		{
			int num = (eDir ? 1 : 0);
			if (f.getEdgeCount() == 2)
			{
				if ((f.getEdge(0).getVertexIndex(0) == commonVertex) != (num != 0))
				{
					return f.getEdge(1);
				}
				return f.getEdge(0);
			}
			for (int i = 0; i < f.getEdgeCount(); i++)
			{
				org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = f.getEdge(i);
				if (!edge.compareIndices(@ref) && ((edge.getVertexIndex(0) == commonVertex) || (edge.getVertexIndex(1) == commonVertex)))
				{
					return edge;
				}
			}
			return null;
		}

		/// <summary>
		/// Walks from the left edge to the right edge around their shared vertex. Each step crosses
		/// into a neighbouring face through a matching edge and continues along another edge of
		/// that face. For each step it records the face, an orientation flag, and the far endpoints
		/// of the previous and current edge. Returns true if the walk gets stuck, and then vPlanes
		/// is left untouched. On success it appends one FaceFanElement per step and returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 67, 65, 67, 103, 103, 103, 104, 106, 100,
			106, 104, 105, 105, 132, 127, 6, 141, 139, 111,
			100, 114, 108, 107, 127, 0, 134, 111, 111, 114,
			108, 108, 131, 107, 113, 101, 101, 100, 227, 54,
			236, 56, 236, 87, 101, 100, 134, 122, 110, 99,
			108, 108, 106, 106, 102, 104, 110, 127, 20, 16,
			233, 69
		})]
		internal static bool findIntermFaces(com.procedural.cemodel.IShape shape, bool eDir, int eLeftIdx, int eRightIdx, com.esri.collections.IntList edges, PushPullState.FaceFan vPlanes, com.esri.collections.IntList faceFilter)
		{
			int num = (eDir ? 1 : 0);
			com.esri.collections.IntList intList = new com.esri.collections.IntList();
			java.util.ArrayList arrayList = new java.util.ArrayList();
			java.util.ArrayList arrayList2 = new java.util.ArrayList();
			org.renleza.collections.BooleanList booleanList = new org.renleza.collections.BooleanList();
			org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = shape.getEdge(eLeftIdx);
			org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge2 = null;
			org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge3 = shape.getEdge(eRightIdx);
			com.esri.collections.IntList intList2 = new com.esri.collections.IntList();
			intList2.add(eLeftIdx);
			intList2.add(eRightIdx);
			bool flag = false;
			int num2;
			// The pivot vertex is the endpoint of the left edge that the right edge also has. If
			// vertex 0 is not shared, vertex 1 is taken without checking, so the two edges are
			// expected to share a vertex.
			if ((edge.getVertexIndex(0) == edge3.getVertexIndex(0)) || (edge.getVertexIndex(0) == edge3.getVertexIndex(1)))
			{
				num2 = edge.getVertexIndex(0);
			}
			else
			{
				num2 = edge.getVertexIndex(1);
			}
			// Each successful step adds a new edge index from edges to the visited list, so the
			// walk ends after at most edges.size() steps.
			while (!edge.compareIndices(edge3))
			{
				int num3 = 0;
				for (int i = 0; i < edges.size(); i++)
				{
					int num4 = edges.get(i);
					org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge4 = shape.getEdge(num4);
					if (!intList2.contains(num4))
					{
						// A candidate must lie on a face outside faceFilter and have the same
						// vertex indices as the current edge, that is, be its counterpart in the
						// adjacent face.
						if (!faceFilter.contains(edge4.getFaceIndex()) && edge4.compareIndices(edge))
						{
							intList2.add(edge4.getAbsoluteIndex());
							// Within the face just entered, the first unvisited edge from edges
							// becomes the new current edge, and the old one is kept as edge2.
							for (int j = 0; j < edges.size(); j++)
							{
								int num5 = edges.get(j);
								if (!intList2.contains(num5))
								{
									org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge5 = shape.getEdge(num5);
									if (edge5.getFace() == edge4.getFace())
									{
										edge2 = edge;
										edge = edge5;
										num3 = 1;
										break;
									}
								}
							}
						}
					}
					if (num3 != 0)
					{
						break;
					}
				}
				if (num3 == 0)
				{
					flag = true;
					break;
				}
				// The flag is true when "the current edge starts at the pivot" differs from eDir.
				booleanList.add(!((edge.getVertexIndex(0) == num2) == (num != 0)));
				intList.add(edge.getFaceIndex());
				org.renleza.math.Vector3Df otherVertexPosition = edge2.getOtherVertexPosition(num2);
				org.renleza.math.Vector3Df otherVertexPosition2 = edge.getOtherVertexPosition(num2);
				arrayList.add((object)otherVertexPosition);
				arrayList2.add((object)otherVertexPosition2);
			}
			if (!flag)
			{
				for (int k = 0; k < intList.size(); k++)
				{
					PushPullState.FaceFanElement item = new PushPullState.FaceFanElement(intList.get(k), booleanList.get(k), (org.renleza.math.Vector3Df)arrayList.get(k), (org.renleza.math.Vector3Df)arrayList2.get(k));
					vPlanes.fanElements.add((object)item);
				}
			}
			return flag;
		}

		/// <summary>
		/// Intersects the P1 planes of the three faces in idxInt. If exactly two of those faces
		/// have tilting descriptors, their edge planes match within 0.001, vPos lies within 0.001
		/// of that edge plane, and the edge plane is parallel to neither face's plane, the first of
		/// those two planes is replaced by the edge plane. The result is whatever
		/// threePlaneIntersect3D returns for the three planes used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/PushPullState$FacePlanes;>;Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/PushPullState$PlaneTiltingDesc;>;Lorg/renleza/math/Vector3Df;[Ljava/lang/Integer;)Lorg/renleza/math/IntersectionUtilities$RayPlane3DResult;")]
		[LineNumberTable(new byte[]
		{
			158, 33, 66, 104, 125, 125, 125, 103, 103, 114,
			8, 231, 69, 109, 124, 125, 127, 94, 176, 104,
			159, 48, 127, 26
		})]
		private org.renleza.math.IntersectionUtilities.RayPlane3DResult intersectPlanesEdgedragAware(org.renleza.collections.SortedIntMap planes, org.renleza.collections.SortedIntMap newFacePlanesRotationDesc, org.renleza.math.Vector3Df vPos, java.lang.Integer[] idxInt)
		{
			Planef[] array = new Planef[3];
			array[0] = ((PushPullState.FacePlanes)planes.get(idxInt[0].intValue())).getP1();
			array[1] = ((PushPullState.FacePlanes)planes.get(idxInt[1].intValue())).getP1();
			array[2] = ((PushPullState.FacePlanes)planes.get(idxInt[2].intValue())).getP1();
			com.esri.collections.IntList intList = new com.esri.collections.IntList();
			for (int i = 0; i < 3; i++)
			{
				if (newFacePlanesRotationDesc.containsKey(idxInt[i].intValue()))
				{
					intList.add(i);
				}
			}
			if (intList.size() == 2)
			{
				PushPullState.PlaneTiltingDesc planeTiltingDesc = (PushPullState.PlaneTiltingDesc)newFacePlanesRotationDesc.get(idxInt[intList.get(0)].intValue());
				PushPullState.PlaneTiltingDesc planeTiltingDesc2 = (PushPullState.PlaneTiltingDesc)newFacePlanesRotationDesc.get(idxInt[intList.get(1)].intValue());
				if ((planeTiltingDesc.edgePlane != null) && (planeTiltingDesc2.edgePlane != null) && Planef.planesMatch(0.001f, planeTiltingDesc.edgePlane, planeTiltingDesc2.edgePlane) && (planeTiltingDesc.edgePlane.pointDistanceAbs(vPos) < 0.001f) && !Planef.planesParallel(planeTiltingDesc.edgePlane, array[intList.get(0)], 0.001f) && !Planef.planesParallel(planeTiltingDesc.edgePlane, array[intList.get(1)], 0.001f))
				{
					array[intList.get(0)] = planeTiltingDesc.edgePlane;
				}
			}
			if (DBGALGOVERBOSE)
			{
				est.info(new java.lang.StringBuilder().append("Intersecting planes ").append(idxInt[0].intValue()).append(", ").append
					(idxInt[1].intValue()).append(", and ").append(idxInt[2].intValue()).toString());
			}
			return org.renleza.math.IntersectionUtilities.threePlaneIntersect3D(array[0].normal, array[0].d, array[1].normal, array[1].d, array[2].normal, array[2].d, null);
		}

		/// <summary>
		/// Measures pos against the new plane p1 and the old plane p1Old using signed distances. An
		/// event requires pos to change sides between the two planes, lie more than 0.001 from the
		/// old plane, and have a measure smaller in magnitude than nearestEventDist. The measure is
		/// the old-plane distance, or for a tilting plane the angle from calcAngle. For example,
		/// with no desc, an old distance of 0.5, a new distance of -0.2 and nearestEventDist 1.0,
		/// it returns 0.5. It returns null if there is no event.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			157, 233, 98, 119, 119, 117, 131, 99, 104, 126,
			107, 127, 29, 191, 33, 124, 112, 104, 145, 170
		})]
		private java.lang.Float isNearestEvent(float nearestEventDist, Planef p1, Planef p1Old, PushPullState.PlaneTiltingDesc desc, org.renleza.math.Vector3Df pos)
		{
			float d = (float)(p1.normal.dot(pos) - p1.d);
			float d2 = (float)(p1Old.normal.dot(pos) - p1Old.d);
			// For a tilting plane, a point on the side opposite rotationDir is never an event.
			if ((desc != null) && java.lang.Math.signum(d2) != desc.rotationDir)
			{
				return null;
			}
			float num = d2;
			if (desc != null)
			{
				num = calcAngle(desc.vMaxDist, desc.axis, desc.dirPerp, pos);
				if (DBGEVENTSVERBOSE)
				{
					est.info(new java.lang.StringBuilder().append("    rotation angle ").append(num).append(" dir ").append(desc.rotationDir).toString());
					est.info(new java.lang.StringBuilder().append("    signum(distP1Old) ").append(java.lang.Math.signum(d2)).append(" signum(distP1) ").append(java.lang.Math.signum(d)).toString());
				}
			}
			if ((java.lang.Math.signum(d2) != java.lang.Math.signum(d)) && (java.lang.Math.abs(d2) > 0.001f) && (java.lang.Math.abs(num) < java.lang.Math.abs(nearestEventDist)))
			{
				if (DBGEVENTSVERBOSE)
				{
					est.info("    ####found nearest event");
				}
				return java.lang.Float.valueOf(num);
			}
			return null;
		}

		/// <summary>
		/// Returns the keys of newFacePlanes whose plane matches p within 0.0001, in key-set order.
		/// An empty map gives an empty list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lcom/procedural/ceshape/Planef;Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/Planef;>;)Lorg/renleza/collections/IntList;")]
		[LineNumberTable(new byte[]
		{
			157, 227, 130, 103, 114, 111, 122, 232, 61, 231,
			70
		})]
		internal static com.esri.collections.IntList findColinearFaces(Planef p, org.renleza.collections.SortedIntMap newFacePlanes)
		{
			com.esri.collections.IntList intList = new com.esri.collections.IntList();
			for (int i = 0; i < ((int[])newFacePlanes.keySet()).Length; i++)
			{
				int num = ((int[])newFacePlanes.keySet())[i];
				if (Planef.planesMatch(0.0001f, p, (Planef)newFacePlanes.get(num)))
				{
					intList.add(num);
				}
			}
			return intList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(1500)]
		internal static float calcAngle(org.renleza.math.Vector3Df axisOrign, org.renleza.math.Vector3Df axisDir, org.renleza.math.Vector3Df axisDirPerp, org.renleza.math.Vector3Df pt)
		{
			// Projects pt onto the axis line, takes the unit direction from that foot point to pt,
			// and measures its angle against axisDirPerp with angleRefplane.
			return axisDirPerp.angleRefplane(pt.sub(org.renleza.math.GeometryUtilities.closestPointOnLine(axisOrign, axisDir, pt)).normalize(), axisDirPerp);
		}

		/// <summary>
		/// Returns false as soon as any vertex is farther than 1e-5 from the plane
		/// getPlaneDescFromFace builds for f. An empty list returns true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;Ljava/util/ArrayList<Lcom/procedural/ceshape/PushPullState$VertexDesc;>;Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/Planef;>;)Z")]
		[LineNumberTable(new byte[]
		{
			157, 208, 98, 106, 124, 127, 7, 131, 99
		})]
		private static bool pointsOnPlane(org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f, java.util.ArrayList l, org.renleza.collections.SortedIntMap modifiedFaces)
		{
			Planef planeDescFromFace = getPlaneDescFromFace(f, modifiedFaces, false);
			java.util.Iterator iterator = l.iterator();
			while (iterator.hasNext())
			{
				PushPullState.VertexDesc vertexDesc = (PushPullState.VertexDesc)iterator.next();
				if (java.lang.Math.abs((float)(vertexDesc.position.dot(planeDescFromFace.normal) - planeDescFromFace.d)) > 1E-05f)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gives every hole face the plane np, replacing any existing entry in newFacePlanes. If
		/// rDesc and rotationDesc are both non-null, the hole also gets rDesc. A null holes list
		/// does nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lcom/procedural/cemodel/IShape;ILorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/Planef;>;Lcom/procedural/ceshape/Planef;Lorg/renleza/collections/IntList;Lorg/renleza/collections/SortedIntMap<Lcom/procedural/ceshape/PushPullState$PlaneTiltingDesc;>;Lcom/procedural/ceshape/PushPullState$PlaneTiltingDesc;)V")]
		[LineNumberTable(new byte[]
		{
			157, 25, 98, 110, 104, 112, 106, 127, 0, 100,
			100, 155, 107, 105, 236, 55, 234, 77
		})]
		private static void setPlaneToHoles(com.procedural.cemodel.IShape shape, int fOuterIdx, org.renleza.collections.SortedIntMap newFacePlanes, Planef np, com.esri.collections.IntList holes, org.renleza.collections.SortedIntMap rotationDesc, PushPullState.PlaneTiltingDesc rDesc)
		{
			org.renleza.math.Vector3Df normal = shape.getFace(fOuterIdx).getNormal();
			if (holes != null)
			{
				for (int i = 0; i < holes.size(); i++)
				{
					int num = holes.get(i);
					// A hole whose normal points away from the outer face's normal gets np with
					// both normal and d negated. This is the same geometric plane with the
					// opposite orientation. For example, outer (0,0,1) and hole (0,0,-1) give a
					// dot of -1, so the plane is flipped.
					int num2 = (shape.getFace(num).getNormal().dot(normal) < 0f) ? 1 : 0;
					Planef planef = np;
					if (num2 != 0)
					{
						planef = new Planef(np.normal.negate(null), -np.d);
					}
					newFacePlanes.put(num, planef);
					if (rDesc != null && rotationDesc != null)
					{
						rotationDesc.put(num, rDesc);
					}
				}
			}
		}

		/// <summary>
		/// Collects the faces directly adjacent to f across any edge except eToIgnore whose normal
		/// is within a 0.999 dot product of f's normal. Faces listed in facesToIgnore, f itself and
		/// repeats are excluded. Only immediate neighbours are returned, not faces reached through
		/// them.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			157, 21, 162, 103, 104, 111, 105, 109, 134, 109,
			112, 114, 127, 2, 127, 0, 131, 106, 127, 10,
			234, 57, 236, 57, 234, 82
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;Lorg/renleza/collections/IntList;Lcom/procedural/ceshape/PushPullState$Connectivity;)Ljava/util/ArrayList<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		internal static java.util.ArrayList findColinearFaces(org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f, org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge eToIgnore, com.esri.collections.IntList facesToIgnore, PushPullState.Connectivity conn)
		{
			java.util.ArrayList arrayList = new java.util.ArrayList();
			org.renleza.math.Vector3Df normal = f.getNormal();
			for (int i = 0; i < f.getEdgeCount(); i++)
			{
				org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = f.getEdge(i);
				if ((eToIgnore == null) || !eToIgnore.compareIndices(edge))
				{
					// Connectivity is determined for f before its edge-to-face list is read. The
					// call repeats for each edge with the same face index.
					conn.determineConnectivity(f.getIndex());
					java.util.List edges2Faces = conn.getEdges2Faces(f.getIndex(), i);
					for (int j = 0; j < edges2Faces.size(); j++)
					{
						PushPullState.Edge2Face item = (PushPullState.Edge2Face)edges2Faces.get(j);
						org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = f.getGeometry().getFace(item.fIdx);
						if ((facesToIgnore == null) || !facesToIgnore.contains(item.fIdx))
						{
							org.renleza.math.Vector3Df normal2 = face.getNormal();
							if (normal.dot(normal2) > 0.999f && f.getIndex() != face.getIndex() && !arrayList.contains((object)face))
							{
								arrayList.add((object)face);
							}
						}
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by the caller affect this state.
		/// </summary>
		[Signature("()Ljava/util/ArrayList<Lcom/procedural/ceshape/PushPullState$NewFaceDesc;>;")]
		[LineNumberTable((ushort)97)]
		public override java.util.ArrayList getNewZeroFaces()
		{
			return newZeroFaces;
		}

		[LineNumberTable((ushort)102)]
		public override int getRemappedIndex()
		{
			return objectIdxRemapped;
		}

		[LineNumberTable((ushort)106)]
		public virtual PushPullState.Connectivity getConnectivity()
		{
			return conn;
		}

		[Signature("()Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;")]
		[LineNumberTable((ushort)110)]
		public virtual org.renleza.lib3d2.buffers.C3DGeometryData getGeneratedData()
		{
			return generatedData;
		}
	}
}
