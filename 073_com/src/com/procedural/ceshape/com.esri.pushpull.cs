/*
 * Inserts a shared run of new vertices into one or more edges of a shape's index buffer as an
 * undoable operation. The constructors record each edge's face index and absolute index.
 * doInternal snapshots the geometry and then calls the static insertVertices, which appends the
 * new vertex positions and texcoords, shifts the index arrays to open gaps and writes the new
 * indices. undoInternal puts the snapshot back. IPushPullState only declares abstract members; it
 * has no behaviour of its own.
 */
using java.util;

using com.procedural.ceshape;

using com.procedural.cemodel;

using org.renleza.math;

using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;

using org.renleza.collections;

using org.renleza.util;







namespace  com.procedural.ceshape
{
	
	/// <summary>
	/// Declares abstract members only; each concrete push-pull state supplies the remapped index,
	/// extrusion and new-face queries.
	/// </summary>
	internal abstract class IPushPullState:IShapeOperationState
	{
		//--------------------
		//  abstract methods
		//--------------------

		public abstract int getRemappedIndex();
		public abstract void setReverseInitialFaces(bool b);
        public abstract void extrude(Vector3Df vd);
        public abstract ArrayList getNewZeroFaces();
        public abstract SortedIntMap getInitialNewFacePlane();
    }
	
	internal class InsertVerticesState:IShapeOperationState
	{
		internal IShape shape;
		
		internal C3DGeometryData data;
		/// <summary>
		/// Parallel to edgeIndex and reverse: entry i belongs to the i-th edge passed to the
		/// constructor.
		/// </summary>
		private IntList faceIndex;
		
		private IntList edgeIndex;
		
		internal java.util.List verticesToInsert;
		
		private java.util.List texcoords;
		
		/// <summary>
		/// One Boolean per edge; true writes the inserted vertices in reverse order along that
		/// edge.
		/// </summary>
		internal java.util.List reverse;
		
		internal bool merge = false;
		
        private IShapeOperationsUtils utils;
        /// <summary>
        /// Shared scratch vector that edge.interpolateTexcoords overwrites for every interpolated
        /// texcoord.
        /// </summary>
        internal static Vector3Df tmpTexcoord;
		
		public InsertVerticesState(IShapeOperationsUtils utils, java.util.List edges, java.util.List verticesToInsert, java.util.List reverse, java.util.List texcoords)
		{
			
			this.utils = utils;

			// With no reverse list given, every edge gets FALSE, so vertices go in list order.
			if (reverse == null)
			{
				reverse = new java.util.ArrayList();
				for (int i = edges.size() - 1; i >= 0; --i) reverse.add(java.lang.Boolean.FALSE);
			}
			
            // The shape comes only from the first edge's container, so all edges are expected to
            // belong to that shape.
            shape = (IShape)((C3DBufferGeometry.Edge)edges.get(0)).getContainer();
            this.reverse = (java.util.List)reverse;
            
				faceIndex = new IntList();
			
				edgeIndex = new IntList();
			
			for (java.util.Iterator it = edges.iterator(); it.hasNext(); )
			{
				C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge) it.next();
				
				faceIndex.add(edge.getFaceIndex());
				edgeIndex.add(edge.getAbsoluteIndex());
			}
			
            
				this.verticesToInsert = new java.util.ArrayList(verticesToInsert);
			
				this.texcoords = texcoords != null?new java.util.ArrayList(texcoords):null;

		}
		
		internal static int insertVertices(IShape shape, IntList faceIndexList, IntList edgeIndexList, java.util.List verticesToInsert, java.util.List reverse, java.util.List texcoords, bool merge)
		{
			
			// A nonzero value enables the vertex merge after insertion.
			int i = merge?1:0;
			
			

			float[] vertices = shape.getVertexAttr()[0];
			int[] referenceIndices = shape.getIndices()[0];
			int[] nofaces = shape.getFaces()[0];
			// pos is the index of the first appended vertex, because each vertex takes three
			// floats.
			int pos = vertices.Length / 3;
			int[] holeBatches = shape.hasHoles()?shape.getFaces()[2]:null;
			
			float[] texVertices = null;
			int[] referenceTexIndices = null;
			int pos2 = 0;
			
			if (shape.getVertexAttr().Length > 1)
			{
				texVertices = shape.getVertexAttr()[1];
				// Texcoords take two floats each, so pos2 is the index of the first appended
				// texcoord.
				pos2 = texVertices.Length / 2;
			}
			
			if (shape.getIndices().Length > 1)
			{
				referenceTexIndices = shape.getIndices()[1];
			}
			
			// Sorting puts edges in ascending index order so the running skew is valid;
			// faceIndexList and reverse are reordered with it so their entries stay matched.
			int[] order = sortedOrder(edgeIndexList);
			IntList sortedEdges = new IntList();
			IntList sortedFaces = new IntList();
			java.util.List sortedReverse = new java.util.ArrayList();
			for (int oi = 0; oi < order.Length; ++oi)
			{
				sortedEdges.add(edgeIndexList.get(order[oi]));
				sortedFaces.add(faceIndexList.get(order[oi]));
				sortedReverse.add(reverse.get(order[oi]));
			}
			edgeIndexList = sortedEdges;
			faceIndexList = sortedFaces;
			reverse = sortedReverse;
			
			bool fill = texVertices != null && referenceTexIndices != null;
			float[] extraVertices = null;
			int[] extraReferenceTexIndices = null;
			
			if (fill)
			{
				
                // Each edge gets its own block of texcoords, but positions are appended only once
                // and shared by all edges.
                extraVertices = new float[2 * verticesToInsert.size() * edgeIndexList.size()];
				extraReferenceTexIndices = new int[verticesToInsert.size() * edgeIndexList.size()];
			}
			float[] extraVerticesM = new float[verticesToInsert.size() * 3];
			int[] extraReferenceIndicesM = new int[verticesToInsert.size() * edgeIndexList.size()];
			
			int i3 = 0;
			
			for (java.util.Iterator verticesIt = verticesToInsert.iterator(); verticesIt.hasNext(); )
			{
				Vector3Df v = (Vector3Df) verticesIt.next();
				extraVerticesM[i3++] = v.c[0];
				extraVerticesM[i3++] = v.c[1];
				extraVerticesM[i3++] = v.c[2];
			}
			
			int k = 0;
			
			if (extraVertices != null)
			{
				for (int ei = 0; ei < edgeIndexList.size(); ++ei)
				{
					C3DBufferGeometry.Edge edge = shape.getComponents().getEdges()[edgeIndexList.get(ei)];
					
					int ti = 0;
					
					for (; ti < verticesToInsert.size(); ++ti)
					{
						if (texcoords == null)
						{
							Vector3Df t = (Vector3Df) verticesToInsert.get(ti);
							// Without explicit texcoords, each vertex's texcoord is interpolated
							// on its edge. Given texcoords are copied unchanged for every edge.
							edge.interpolateTexcoords(t, tmpTexcoord);

							extraVertices[k++] = tmpTexcoord.c[0];
							extraVertices[k++] = tmpTexcoord.c[1];
						}
						else
						{
							Vector3Df t = (Vector3Df) texcoords.get(ti);
							extraVertices[k++] = t.c[0];
							extraVertices[k++] = t.c[1];
						}
					}
				}
			}
			int vi = 0;
            for (; vi < extraReferenceIndicesM.Length; ++vi)
            {
                extraReferenceIndicesM[vi] = 0;
                if (extraReferenceTexIndices != null)
                {
                    extraReferenceTexIndices[vi] = 0;
                }
            }
			
            vertices = ArrayUtilities.append(vertices, extraVerticesM);
			// The appended zeros only reserve room; the shifting loop below moves existing indices
			// into it.
			referenceIndices = ArrayUtilities.append(referenceIndices, extraReferenceIndicesM);
			// Face vertex counts are edited on a clone so the shape's current array is left
			// unchanged until set.
			nofaces = (int[]) nofaces.Clone();
			
			if (fill)
			{
				texVertices = ArrayUtilities.append(texVertices, extraVertices);
				referenceTexIndices = ArrayUtilities.append(referenceTexIndices, extraReferenceTexIndices);
			}
			
			int skew = 0;
			
			for (int fc = 0; fc < edgeIndexList.size(); ++fc)
			{
				// skew adds the indices already inserted at earlier, lower edges. For example,
				// with edges sorted to 2 and 5 and two vertices each, the first run goes to 3..4,
				// and the second edge moves to 7 and fills 8..9.
				int index = edgeIndexList.get(fc) + skew;
				int faceIndex = faceIndexList.get(fc);
				int lastIndex = index;
				
				for (java.util.Iterator verticesIt = verticesToInsert.iterator(); verticesIt.hasNext(); )
				{
					Vector3Df v = (Vector3Df) verticesIt.next();
					// This runs once per inserted vertex, so each pass moves everything after
					// lastIndex right by one slot, opening the gap for the whole run.
					for (int ti = referenceIndices.Length - 1; ti > lastIndex; --ti)
					{
						referenceIndices[ti] = referenceIndices[ti - 1];
						if (referenceTexIndices != null)
						{
							referenceTexIndices[ti] = referenceTexIndices[ti - 1];
						}
					}
				}
				
                vi = 0;
				for (; vi < verticesToInsert.size(); ++vi)
				{
					// With n vertices, the forward order writes pos..pos+n-1 and the reversed
					// order writes pos+n-1 down to pos.
					int r = !((java.lang.Boolean) reverse.get(fc)).booleanValue()?pos + vi:pos + verticesToInsert.size() - 1 - vi;
					referenceIndices[lastIndex + 1 + vi] = r;
					if (referenceTexIndices != null)
					{
						r = !((java.lang.Boolean) reverse.get(fc)).booleanValue()?pos2 + vi:pos2 + verticesToInsert.size() - 1 - vi;
						// fc * n selects this edge's own texcoord block from those appended above.
						referenceTexIndices[lastIndex + 1 + vi] = r + fc * verticesToInsert.size();
					}
				}
                // The owning face grows by the number of inserted vertices.
                nofaces[faceIndex] += verticesToInsert.size();

				skew += verticesToInsert.size();
			}
			
			if (i != 0)
			{
				// Only the newly appended vertices, from pos to the end, are candidates for
				// merging within a tolerance of 0.0001.
				vertices = IC3DGeometryContainerUtils.mergeVertices(vertices, referenceIndices, nofaces, new IC3DGeometryContainerUtils.IntFilterRange(pos, vertices.Length / 3), 0.0001f, false);
			}
			
			if (!fill)
			{
				// Without both texcoord arrays, only positions, indices, face counts and hole
				// batches are written back.
				ToolShape.setNoVertexAttr(shape, vertices, referenceIndices, nofaces, holeBatches);
			}
			else
			{
				shape.set(new C3DGeometryData(vertices, texVertices, referenceIndices, referenceTexIndices, nofaces, holeBatches, shape.getFaces()[1], shape.getMaterials()));
			}
			
			// Returns the float offset of the last vertex's first coordinate in the final position
			// array.
			return vertices.Length - 3;
		}
		
		/// <summary>
		/// Stable insertion sort that returns index positions ordered by ascending key; it leaves
		/// keys unchanged.
		/// </summary>
		private static int[] sortedOrder(IntList keys)
		{
			int[] order = new int[keys.size()];
			for (int a = 0; a < order.Length; ++a) order[a] = a;
			for (int a = 1; a < order.Length; ++a)
			{
				int o = order[a];
				int b = a - 1;
				for (; b >= 0 && keys.get(order[b]) > keys.get(o); --b) order[b + 1] = order[b];
				order[b + 1] = o;
			}
			return order;
		}
		
		/// <summary>
		/// The stored flag is read by doInternal when it calls insertVertices.
		/// </summary>
		public virtual void  setMerge(bool merge)
		{
			int i = merge?1:0;
			this.merge = i != 0;
		}
		
		/// <summary>
		/// Convenience form for a single edge.
		/// </summary>
		public InsertVerticesState(IShapeOperationsUtils utils, C3DBufferGeometry.Edge edge, java.util.List verticesToInsert):this(utils, java.util.Collections.singletonList(edge), verticesToInsert, null, null)
		{
            
		}
		
		/// <summary>
		/// Convenience form for a single vertex inserted into each given edge.
		/// </summary>
		public InsertVerticesState(IShapeOperationsUtils utils, java.util.List edges, Vector3Df vertexToInsert):this(utils, edges, java.util.Collections.singletonList(vertexToInsert), null, null)
		{
            
		}
		
		protected internal override IShapeOperationState doInternal()
		{
			
			// The geometry is snapshotted before it changes, so undoInternal can restore it.
			data = utils.createGeometryData(shape);
			
			insertVertices(shape, faceIndex, edgeIndex, verticesToInsert, reverse, texcoords, merge);
			
			ShapeOperationsUtils.setSelectionIgnore(java.util.Collections.singleton(shape), shape);
			
			return this;
		}
		
		protected internal override IShapeOperationState undoInternal()
		{
			// Restores the geometry captured by the last doInternal; call doInternal first or data
			// is still unset.
			shape.set(data);
			return this;
		}
		
		static InsertVerticesState()
		{
			tmpTexcoord = new Vector3Df();
		}
	}
}
