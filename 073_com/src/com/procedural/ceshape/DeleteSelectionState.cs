/*
 * Builds an undoable delete operation from a mixed selection of whole shapes and shape components
 * (faces, edges, vertices). The constructor does all the geometry work up front. It sorts the
 * selection, and for each shape that has selected components it snapshots the old geometry and
 * computes the new arrays with deleteComponents. A shape that would be left with no faces is moved
 * into the whole-shape set instead. doInternal and undoInternal then only swap the precomputed
 * data in and out, so they depend on the constructor having run first.
 */
using System;

namespace com.procedural.ceshape
{
	using C3DBufferGeometry = org.renleza.lib3d2.buffers.C3DBufferGeometry;
	using C3DGeometryData = org.renleza.lib3d2.buffers.C3DGeometryData;
	using IC3DGeometryContainerUtils = org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils;
	using IC3DMaterial = org.renleza.lib3d2.buffers.IC3DMaterial;
	using IC3DComponentObject = org.renleza.lib3d2.IC3DComponentObject;
	using IC3DMutableObject = org.renleza.lib3d2.IC3DMutableObject;
	using IShapeOperationState = org.renleza.lib3d2.IShapeOperationState;
	using com.esri.tool.@internal;
	using com.procedural.cemodel;
	using java.util;
	using IdentityHashSet = org.renleza.collections.IdentityHashSet;
	using IntList = com.esri.collections.IntList;
	using SortedIntMap = org.renleza.collections.SortedIntMap;
	using MathUtilities = org.renleza.math.MathUtilities;
	using Utilities3D = org.renleza.math.Utilities3D;
	using ArrayUtilities = org.renleza.util.ArrayUtilities;

	/// <summary>
	/// Holds the two outcomes of the delete: shapes removed from the scene entirely, and shapes
	/// whose geometry is replaced in place.
	/// </summary>
	internal class DeleteSelectionState : IShapeOperationState
	{
		private bool currentlyDeleted;
		/// <summary>
		/// Shapes removed as a whole, keyed by identity rather than equality.
		/// </summary>
		private Set objects;
		/// <summary>
		/// Maps each partially edited shape, by identity, to its Components record; a shape never
		/// stays in both this map and objects once the constructor finishes.
		/// </summary>
		private Map components;
		private Editor3DState est;

		/// <summary>
		/// Per-shape record of the selected components, the geometry snapshot used for undo, and
		/// the replacement arrays filled in by deleteComponents.
		/// </summary>
		internal sealed class Components : System.Object
		{
			internal Set components;
			internal readonly C3DGeometryData oldData;
			internal float[] newVertices;
			internal int[] newIndices;
			internal int[] newCounts;
			internal int[] newHoles;
			internal int[] newIndicesTxc;
			internal float[] newTexcoords;
			internal int[] newMat2Face;
			internal IC3DMaterial[] newMaterials;
			internal IC3DMaterial[] materialsToDispose;

			internal Components(IShape shape) : base()
			{
				components = new IdentityHashSet();
				// The snapshot is taken when the first component of this shape is added, before
				// any change, so undo restores exactly this state.
				oldData = DeleteSelectionState.createGeometryData(shape);
			}
		}

		public DeleteSelectionState(Editor3DState est, List selection) : base()
		{
			currentlyDeleted = false;
			objects = new IdentityHashSet();
			components = new IdentityHashMap();
			this.est = est;
			// Shapes are collected before components so that the loop below can discard component
			// edits on shapes that are deleted whole anyway.
			for (Iterator shapeIt = selection.iterator(); shapeIt.hasNext();)
			{
				object item = shapeIt.next();
				if (item is IShape)
				{
					add((IShape) item);
				}
			}
			// Components whose super object is not an IShape are ignored inside add.
			for (Iterator componentIt = selection.iterator(); componentIt.hasNext();)
			{
				object item = componentIt.next();
				if (item is IC3DComponentObject)
				{
					add((IC3DComponentObject) item);
				}
			}
			// Removing through the iterator is required here; removing from the map directly while
			// iterating would break the iteration.
			for (Iterator entryIt = components.entrySet().iterator(); entryIt.hasNext();)
			{
				Map.Entry entry = (Map.Entry) entryIt.next();
				IShape shape = (IShape) entry.getKey();
				Components shapeComponents = (Components) entry.getValue();
				if (objects.contains(shape))
				{
					entryIt.remove();
				}
				else if (deleteComponents(shape, shapeComponents))
				{
					// deleteComponents returned true, meaning no face would survive, so the shape
					// is deleted as a whole instead of being left empty.
					entryIt.remove();
					add(shape);
				}
			}
		}

		public static C3DGeometryData createGeometryData(IShape geometry)
		{
			return new C3DGeometryData(geometry.getVertexAttr(), geometry.getIndices(), geometry.getFaces(), geometry.getMaterials());
		}

		private void add(IShape shape)
		{
			objects.add(shape);
		}

		/// <summary>
		/// Groups the component under its owning shape, creating that shape's Components record and
		/// geometry snapshot on first use.
		/// </summary>
		private void add(IC3DComponentObject component)
		{
			IC3DMutableObject superObject = component.getSuperObject();
			if (!(superObject is IShape))
			{
				return;
			}
			IShape shape = (IShape) superObject;
			Components shapeComponents = (Components) components.get(shape);
			if (shapeComponents == null)
			{
				shapeComponents = new Components(shape);
				components.put(shape, shapeComponents);
			}
			shapeComponents.components.add(component);
		}

		/// <summary>
		/// Computes the shape's geometry after removing the selected faces, edges and vertices and
		/// stores it in the Components record. It returns true without storing anything if no face
		/// would remain. Face corners are addressed by an absolute position into indices; faces are
		/// laid out consecutively, with faceCounts giving each face's length.
		/// </summary>
		private static bool deleteComponents(IShape shape, Components components)
		{
			float[] vertices = components.oldData.getVertexAttr()[0];
			int[] indices = components.oldData.getIndices()[0];
			int[] faceCounts = components.oldData.getFaces()[0];
			int[] mat2Face = components.oldData.getFaces()[1];
			// Hole and texture arrays are read only when the shape reports having them; otherwise
			// they stay null and every later step skips them.
			int[] holes = !shape.hasHoles() ? null : (int[]) components.oldData.getFaces()[2];
			IC3DMaterial[] materials = components.oldData.getMaterials();
			float[] texcoords = !shape.hasTextures() ? null : (float[]) components.oldData.getVertexAttr()[1];
			int[] texIndices = !shape.hasTextures() ? null : (int[]) components.oldData.getIndices()[1];
			IC3DGeometryContainerUtils.HoleHelper holeHelper = holes == null ? null : new IC3DGeometryContainerUtils.HoleHelper(holes);
			BitSet deletedFaces = new BitSet(shape.getFaceCount());
			BitSet selectedEdges = new BitSet(shape.getEdgeCount());
			BitSet selectedVertices = new BitSet(shape.getVertexCount());
			BitSet removedEdges = new BitSet(shape.getEdgeCount());

			for (Iterator componentIt = components.components.iterator(); componentIt.hasNext();)
			{
				IC3DComponentObject component = (IC3DComponentObject) componentIt.next();
				if (component is C3DBufferGeometry.Face)
				{
					int faceIndex = ((C3DBufferGeometry.Face) component).getIndex();
					// Selecting a face that fills a hole removes that outer relation rather than
					// deleting the face.
					if (holeHelper != null && holeHelper.isFilledHole(faceIndex))
					{
						holeHelper.removeOuter(faceIndex);
					}
					else
					{
						deletedFaces.set(faceIndex);
					}
				}
				else if (component is C3DBufferGeometry.Edge)
				{
					selectedEdges.set(((C3DBufferGeometry.Edge) component).getAbsoluteIndex());
				}
				else if (component is C3DBufferGeometry.Vertex)
				{
					selectedVertices.set(((C3DBufferGeometry.Vertex) component).getIndex());
				}
			}

			SortedIntMap insertedIndices = new SortedIntMap();
			SortedIntMap insertedTexIndices = new SortedIntMap();
			IdentityHashSet visitedEdges = new IdentityHashSet();
			IdentityHashMap mergedFaces = new IdentityHashMap();
			for (int edgeIndex = 0; edgeIndex < selectedEdges.size(); edgeIndex++)
			{
				if (!selectedEdges.get(edgeIndex))
				{
					continue;
				}
				C3DBufferGeometry.Edge edge = shape.getEdge(edgeIndex);
				if (visitedEdges.contains(edge))
				{
					continue;
				}
				// Every edge that joins the same two vertices is marked, so the selection covers
				// both sides of an edge shared by two faces.
				Set sharedEdges = C3DBufferGeometry.findEdgesFromVertices(shape.getGeometry(), edge.getVertex(0), edge.getVertex(1));
				for (Iterator markIt = sharedEdges.iterator(); markIt.hasNext();)
				{
					selectedEdges.set(((C3DBufferGeometry.Edge) markIt.next()).getAbsoluteIndex());
				}
				// Only an edge shared by exactly two edges, one from each of two faces, can merge
				// faces; border and non-manifold edges are simply removed.
				if (sharedEdges.size() != 2)
				{
					continue;
				}
				Iterator pairIt = sharedEdges.iterator();
				C3DBufferGeometry.Edge edge0 = (C3DBufferGeometry.Edge) pairIt.next();
				C3DBufferGeometry.Edge edge1 = (C3DBufferGeometry.Edge) pairIt.next();
				C3DBufferGeometry.Face face0 = edge0.getFace();
				C3DBufferGeometry.Face face1 = edge1.getFace();
				// Merges only distinct faces whose normals point almost the same way (dot product
				// above 0.9999). A face already used in an earlier merge, as either side, is
				// skipped, which keeps the index splices below from overlapping.
				if (face0 != face1 && face1.getEdgeCount() > 2 && face0.getNormal().dot(face1.getNormal()) > 0.9999f
					&& !mergedFaces.keySet().contains(face0) && !mergedFaces.keySet().contains(face1)
					&& !mergedFaces.values().contains(face0) && !mergedFaces.values().contains(face1))
				{
					deletedFaces.set(face1.getIndex());
					mergedFaces.put(face0, face1);
					IntList faceIndices = new IntList();
					IntList faceTexIndices = new IntList();
					int edgeCount = face1.getEdgeCount();
					int firstEdge = face1.getFirstEdgeIndex();
					// forward is true when the two faces run the shared edge in opposite
					// directions. That decides whether face1's remaining corners are read forward
					// or backward so they keep face0's winding.
					bool forward = edge0.getVertexIndex(0) == edge1.getVertexIndex(1);
					// Starts at the corner just past the shared edge. Example: with four edges and
					// edge1 at relative position 1, a forward walk starts at 3 and collects
					// corners 3 and 0, which are face1's corners other than the two on the shared
					// edge.
					int start = forward
						? (edge1.getRelativePositionInFace() + 2) % edgeCount
						: MathUtilities.moduloSymmetric(edge1.getRelativePositionInFace() - 1, edgeCount);
					for (int k = 0; k < edgeCount - 2; k++)
					{
						int pos = forward ? (start + k) % edgeCount : MathUtilities.moduloSymmetric(start - k, edgeCount);
						faceIndices.add(indices[firstEdge + pos]);
						if (texIndices != null)
						{
							faceTexIndices.add(texIndices[firstEdge + pos]);
						}
					}
					// The collected corners are spliced into face0 directly after edge0's start
					// corner, replacing the shared edge with face1's outline.
					insertedIndices.put(edge0.getAbsoluteIndex(), faceIndices);
					insertedTexIndices.put(edge0.getAbsoluteIndex(), faceTexIndices);
					// Clearing the bits keeps the shared edge's corners from being removed in the
					// next pass, since the merge already accounts for them.
					for (Iterator clearIt = sharedEdges.iterator(); clearIt.hasNext();)
					{
						selectedEdges.clear(((C3DBufferGeometry.Edge) clearIt.next()).getAbsoluteIndex());
					}
				}
				else
				{
					for (Iterator setIt = sharedEdges.iterator(); setIt.hasNext();)
					{
						selectedEdges.set(((C3DBufferGeometry.Edge) setIt.next()).getAbsoluteIndex());
					}
				}
			}

			int edgePos = 0;
			for (int face = 0; face < shape.getFaceCount(); face++)
			{
				int faceStart = edgePos;
				int faceEnd = edgePos + faceCounts[face];
				if (deletedFaces.get(face))
				{
					edgePos = faceEnd;
					continue;
				}
				for (; edgePos < faceEnd; edgePos++)
				{
					// A selected vertex removes only the corners that reference it, in each
					// surviving face.
					if (selectedVertices.get(indices[edgePos]))
					{
						removedEdges.set(edgePos);
					}
					if (selectedEdges.get(edgePos))
					{
						removedEdges.set(edgePos);
						// A selected edge removes both of its endpoint corners, wrapping the next
						// corner of the face's last edge back to faceStart.
						removedEdges.set(edgePos >= faceEnd - 1 ? faceStart : edgePos + 1);
					}
				}
			}

			int[] faceSizes = new int[shape.getFaceCount()];
			int indexCount = 0;
			edgePos = 0;
			for (int face = 0; face < shape.getFaceCount(); face++)
			{
				int faceEnd = edgePos + faceCounts[face];
				if (deletedFaces.get(face))
				{
					edgePos = faceEnd;
					continue;
				}
				int size = 0;
				bool hasRemovedEdge = false;
				for (; edgePos < faceEnd; edgePos++)
				{
					if (!removedEdges.get(edgePos))
					{
						indexCount++;
						size++;
						IntList inserted = (IntList) insertedIndices.get(edgePos);
						if (inserted != null)
						{
							size += inserted.size();
							indexCount += inserted.size();
						}
					}
					else
					{
						hasRemovedEdge = true;
					}
				}
				// Faces that shrink below three corners are dropped. A face of exactly two that
				// lost corners is degenerate, while an untouched two-corner face is kept. Its
				// counted indices are subtracted again so indexCount matches the arrays built
				// below.
				if (size < 2 || hasRemovedEdge && size == 2)
				{
					deletedFaces.set(face);
					indexCount -= size;
				}
				else
				{
					faceSizes[face] = size;
				}
			}

			// Every face deleted means the whole shape should go, so no arrays are built.
			int remainingFaces = shape.getFaceCount() - deletedFaces.cardinality();
			if (remainingFaces == 0)
			{
				return true;
			}
			int[] newIndices = new int[indexCount];
			int[] newTexIndices = texcoords == null ? null : new int[indexCount];
			int[] newCounts = new int[remainingFaces];
			int outFace = 0;
			int indexPos = 0;
			int texPos = 0;
			edgePos = 0;
			for (int face = 0; face < shape.getFaceCount(); face++)
			{
				int faceEnd = edgePos + faceCounts[face];
				if (deletedFaces.get(face))
				{
					edgePos = faceEnd;
					continue;
				}
				newCounts[outFace] = faceSizes[face];
				for (; edgePos < faceEnd; edgePos++)
				{
					if (removedEdges.get(edgePos))
					{
						continue;
					}
					newIndices[indexPos++] = indices[edgePos];
					// The output arrays are filled in the same face and corner order as the
					// counting pass, so indexPos ends exactly at indexCount.
					if (texIndices != null && newTexIndices != null)
					{
						newTexIndices[texPos++] = texIndices[edgePos];
					}
					IntList inserted = (IntList) insertedIndices.get(edgePos);
					if (inserted != null)
					{
						IntList insertedTex = (IntList) insertedTexIndices.get(edgePos);
						for (int k = 0; k < inserted.size(); k++)
						{
							newIndices[indexPos++] = inserted.get(k);
							if (texIndices != null && newTexIndices != null)
							{
								newTexIndices[texPos++] = insertedTex.get(k);
							}
						}
					}
				}
				outFace++;
			}

			// Each entry holds the first face index of a material, as the end computation below
			// shows. Shifting it down once per deleted earlier face renumbers it. Example: {0, 3}
			// with face 1 deleted becomes {0, 2}.
			int[] newMat2Face = Arrays.copyOf(mat2Face, mat2Face.Length);
			for (int face = 0; face < shape.getFaceCount(); face++)
			{
				if (!deletedFaces.get(face))
				{
					continue;
				}
				for (int k = 0; k < newMat2Face.Length; k++)
				{
					if (mat2Face[k] > face)
					{
						newMat2Face[k]--;
					}
				}
			}
			IntList emptyMaterials = new IntList();
			for (int material = 0; material < newMat2Face.Length; material++)
			{
				int first = newMat2Face[material];
				// A material's range ends where the next one begins, or at the new face count for
				// the last material; an empty or negative range means all its faces were deleted.
				int end = material >= newMat2Face.Length - 1 ? newCounts.Length : newMat2Face[material + 1];
				if (end - first <= 0)
				{
					emptyMaterials.add(material);
				}
			}
			IC3DMaterial[] disposeMaterials = new IC3DMaterial[0];
			IC3DMaterial[] newMaterials = (IC3DMaterial[]) Arrays.copyOf(materials, materials.Length);
			int offset = 0;
			// emptyMaterials is ascending, and each removal shifts later entries left by one,
			// which offset compensates for. Removed materials are collected in disposeMaterials.
			for (int k = 0; k < emptyMaterials.size(); k++)
			{
				int material = emptyMaterials.get(k);
				disposeMaterials = (IC3DMaterial[]) ArrayUtilities.insert(disposeMaterials, materials[material], 0);
				newMat2Face = ArrayUtilities.remove(newMat2Face, material + offset);
				newMaterials = (IC3DMaterial[]) ArrayUtilities.remove(newMaterials, material + offset);
				offset--;
			}
			int[] newHoles = null;
			if (holes != null)
			{
				// Hole relations are updated to the final set of deleted faces, including those
				// dropped for having too few corners.
				holeHelper.removeFaces(deletedFaces);
				newHoles = holeHelper.createArray();
			}
			// Vertex and texture coordinate arrays are passed through Utilities3D.cleanup together
			// with the new index arrays that reference them.
			components.newVertices = Utilities3D.cleanup(vertices, newIndices);
			components.newTexcoords = texcoords == null ? null : Utilities3D.cleanup(texcoords, newTexIndices, 2);
			components.newIndicesTxc = newTexIndices;
			components.newIndices = newIndices;
			components.newCounts = newCounts;
			components.newMat2Face = newMat2Face;
			components.newMaterials = newMaterials;
			components.materialsToDispose = disposeMaterials;
			components.newHoles = newHoles;
			// The selection set is released once the result is computed; it is not read after this
			// point.
			components.components = null;
			return false;
		}

		/// <summary>
		/// Reverses doInternal by passing the whole-shape set in the other argument position of
		/// modifyScene and restoring each edited shape from its snapshot.
		/// </summary>
		protected internal override IShapeOperationState undoInternal()
		{
			est.modifyScene(objects, null, false);
			for (Iterator entryIt = components.entrySet().iterator(); entryIt.hasNext();)
			{
				Map.Entry entry = (Map.Entry) entryIt.next();
				IShape shape = (IShape) entry.getKey();
				Components shapeComponents = (Components) entry.getValue();
				shape.set(shapeComponents.oldData);
			}
			return this;
		}

		/// <summary>
		/// Applies the precomputed result: whole shapes go to modifyScene and edited shapes receive
		/// their new arrays.
		/// </summary>
		protected internal override IShapeOperationState doInternal()
		{
			currentlyDeleted = true;
			est.modifyScene(null, objects, false);
			for (Iterator entryIt = components.entrySet().iterator(); entryIt.hasNext();)
			{
				Map.Entry entry = (Map.Entry) entryIt.next();
				IShape shape = (IShape) entry.getKey();
				Components shapeComponents = (Components) entry.getValue();
				// Untextured shapes get their materials disposed and are rebuilt without material
				// data. Textured shapes also get the new texture indices, material ranges and
				// materials.
				if (!shape.hasTextures())
				{
					shape.disposeMaterials();
					ToolShape.setNoVertexAttr(shape, shapeComponents.newVertices, shapeComponents.newIndices, shapeComponents.newCounts, shapeComponents.newHoles);
				}
				else
				{
					ToolShape.setNoVertexAttrTex(shape, shapeComponents.newVertices, shapeComponents.newTexcoords, shapeComponents.newIndices, 
						shapeComponents.newIndicesTxc, shapeComponents.newCounts, shapeComponents.newHoles, shapeComponents.newMat2Face, shapeComponents.newMaterials);
				}
			}
			return this;
		}
	}
}
