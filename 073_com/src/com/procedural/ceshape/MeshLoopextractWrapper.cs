using System;

namespace com.procedural.ceshape
{
    using IC3DGeometryContainer = org.renleza.lib3d2.buffers.IC3DGeometryContainer;
    using IC3DSuperGeometryContainer = org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer;
    using C3DBufferGeometry = org.renleza.lib3d2.buffers.C3DBufferGeometry;
    using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;
    using C3DGeometryData = org.renleza.lib3d2.buffers.C3DGeometryData;
    using IC3DGeometryContainerUtils = org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils;
    using C3DMaterialUtilities = org.renleza.lib3d2.buffers.C3DMaterialUtilities;
    using BasisUtilities = org.renleza.math.BasisUtilities;
    using MathUtilities = org.renleza.math.MathUtilities;
    using Matrix4x4f = org.renleza.math.Matrix4x4f;
    using Vector3Df = org.renleza.math.Vector3Df;
    using ArrayUtilities = org.renleza.util.ArrayUtilities;
    using ArrayList = java.util.ArrayList;
    using Iterator = java.util.Iterator;
    using List = java.util.List;

    using IdentityHashSet = org.renleza.collections.IdentityHashSet;
    using IntList = com.esri.collections.IntList;
    using SortedIntMap = org.renleza.collections.SortedIntMap;
    using FastLoopExtractor = org.renleza.graph.utilities.FastLoopExtractor;
    using HashMap = java.util.HashMap;
    using IGMEdge = org.renleza.graph.IGMEdge;
    using IGMNode = org.renleza.graph.IGMNode;
	using INodePositionDelegate = org.renleza.graph.utilities.FastLoopExtractor.INodePositionDelegate;

	/// <summary>
	/// The MeshLoopextractWrapper is an intermediate class used to convert a JME <code>Mesh</code> into a graph structure implemented by the <code>IGMNode</code> 
	/// and <code>IGMEdge</code> interfaces. The methods defined are <code>buildGraphStructure</code> and <code>splitColinearPolygons</code>.
	/// 
	/// to better understand the split method the following figure can be of help:
	/// 
	/// <p>
	/// <pre>
	///    ^  n1
	///    |\     #######  n4
	///    | \    #     ## |
	///    |  \  #       # |
	///    |   \ #       **|
	///    |    \#       * |
	/// n2 O-----* n3     * |
	///    |    *        * |
	///    |   * #       # |
	///    |  *   ##     #  |
	///    | *      #####   |
	///    |**               v
	/// n5 *       #######  n6
	///    |      #     ## |
	///    |     #       # |
	///    |     #       # |
	///    |     #       # |
	///    |     #########v 
	/// n8 O------------->+ n7
	/// </pre>
	/// </p>
	/// let       # be the outer part of an input mesh and           
	///       * be the inner part of an input mesh.
	/// 
	/// Note: the method addToMarkedSet is used to collect common marked edges by planes into <code>MarkedSetPlanes</code>. So, only edges belonging to a plane (normal, distance) run interior-exterior there! 
	/// If colinear polylines are to be splitted the edges running from a common plane annotation causes incorrectness. Therefore, every plane (normal, distance) shows its own marks required from the exterior and interior loopfinder algorithm. 
	/// 
	/// first procedure is to create all edges as shown in above ascii-art
	/// then setMarks of equal direction belonging to the source mesh w.r.t. the same plane (normal, distance) 
	/// 
	/// as a second step the loops of the edges are extracted as shown:
	/// <p>
	/// <pre>
	/// external loop   ( n1, n2, n3, n5, n8, n7, n6, n4 )
	/// external loop   ( n1, n2, n3, n4 )
	/// internal loop   ( n3, n5, n8, n7, n6 )
	/// 
	/// for every external loop
	///     somehow assign the internal loop's texcoords and material index
	///     create a new poly  
	///  
	/// assign the marks to left and right loop.
	/// </pre>	
	/// </p>
	/// </summary>
	internal class MeshLoopextractWrapper : Object
	{
		/// <summary>
		/// Mesh being rewritten in place; splitColinearPolygons removes and inserts faces in this
		/// container, so face indices shift while it runs.
		/// </summary>
		private IC3DSuperGeometryContainer c;
		private MeshPositions meshPosDelegate;
		private ArrayList edgesFromPolygons;
		private ArrayList nodeInfos;
		private IntList materialIdx;
		private ArrayList nodesFromVertices;
		private Vector3Df[] normals;
		private ArrayList markedSets;

		/// <summary>
		/// <code>false</code> is no debug :-)
		/// </summary>
		private const bool DBG = false;

		/// <param name="c"> the container data of a mesh. </param>
		public MeshLoopextractWrapper(IC3DSuperGeometryContainer c)
		{
			// The position delegate reads positions through this wrapper's container on every
			// call, so it always sees the current vertex positions of c.
			meshPosDelegate = new MeshPositions(this);
			this.c = c;
			nodeInfos = new ArrayList();
			markedSets = new ArrayList();
		}

		/// <summary>
		/// prepare the mesh <code>c</code> for the graph structure `<code>buildGraphStructure</code>`. Fix NPE's occuring because of 
		/// broken geometry if <code>fixDonuts</code> is <code>true</code> </p>
		/// Hint: the first tree forces introducing a new vertex to faces causing a hole, the following tree is devoted to the second problem. </p>
		/// <p>
		/// <pre>
		///        ******* ######
		///        *    * #    #
		///        *    * #  * #
		///         ****   #  # 
		///                #### </pre>
		/// </summary>
		/// <param name="faceFilter"> </param>
		/// <param name="fixDonuts"> </param>
		/// <param name="notClosedFaces"> </param>
		/// <param name="eps"> </param>
		public virtual void buildGraphStructure(IntList faceFilter, bool fixDonuts, IntList notClosedFaces, float eps)
		{
			//check one plane
			normals = IC3DGeometryContainerUtils.calcNormals(c);
			// Faces whose normal ends up null here get no edges below and keep their original
			// polygon when the mesh is split.
			IC3DGeometryContainerUtils.setNonplanarToNull(normals, c, eps);

			if (notClosedFaces != null)
			{
				for (int i = 0; i < notClosedFaces.size(); ++i)
				{
					// Open faces get a fixed normal of (0,1,0) so that they are not skipped as
					// non-planar; their closing edge is left out below.
					normals[notClosedFaces.get(i)] = new Vector3Df(0f,1f,0f);
				}
			}

			// the following variables are defined for convenience only
			float[] vertexAttr = c.getVertexAttr()[0];
			int[] vertexIdxs = c.getIndices()[0];
			// Texcoord indices are optional; with only one index array every NodeInfo keeps
			// texIndex 0.
			int[] texcoordIdxs = c.getIndices().Length <= 1 ? null : c.getIndices()[1];
			int[] meshFaces = c.getFaces()[0];
			int[] materialIndices = c.getFaces()[1];

			// Despite the name, this counts polygons of any vertex count; meshFaces holds one
			// vertex count per face.
			int numTris = meshFaces.Length;
			nodesFromVertices = new ArrayList(vertexAttr.Length / 3);
			edgesFromPolygons = new ArrayList(numTris);
			materialIdx = new IntList();
			for (int i = 0; i < vertexAttr.Length / 3; i++)
			{
				nodesFromVertices.add(new MeshNode(i));
			}

			int currentPolyStartIndex = 0;
			for (int face = 0; face < numTris; face++)
			{
				// the number of vertices of the current polygon
				int numVerticesInPoly = meshFaces[face];
				ArrayList edgesOfCurrentFace = new ArrayList(numVerticesInPoly);
				// Every face gets an edge list and a node-info list, even skipped ones, so both
				// lists stay indexed by face number.
				edgesFromPolygons.add(edgesOfCurrentFace);
				ArrayList nodeInfosCurrent = new ArrayList();
				nodeInfos.add(nodeInfosCurrent);
				materialIdx.add(C3DMaterialUtilities.getMaterialIndex(materialIndices, face));

				// Filtered or non-planar faces still advance the start index, otherwise every
				// later face would read the wrong vertex indices.
				if (normals[face] == null || (faceFilter != null && !faceFilter.contains(face)))
				{
					currentPolyStartIndex += numVerticesInPoly;
					continue;
				}

				// For a face listed in notClosedFaces the loop runs one step short, so the edge
				// from the last vertex back to the first is never built.
				for (int poly5v = 0; poly5v < meshFaces[face] - (notClosedFaces != null && notClosedFaces.contains(face) ? 1 : 0); ++poly5v)
				{
					NodeInfo current = new NodeInfo();
					int firstfirst = vertexIdxs[currentPolyStartIndex + poly5v];
					// The next vertex wraps around to the first; for a 4-gon, step 3 connects
					// vertex 3 to vertex 0.
					int firstsecond = vertexIdxs[currentPolyStartIndex + ((poly5v + 1) % numVerticesInPoly == 0 ? 0 : (poly5v + 1) % numVerticesInPoly)];
					if (texcoordIdxs != null)
					{
						current.texIndex = texcoordIdxs[currentPolyStartIndex + poly5v];
					}
					IGMNode firstFirstNode = (IGMNode) nodesFromVertices.get(firstfirst);
					IGMNode firstSecondNode = (IGMNode) nodesFromVertices.get(firstsecond);
					current.firstNode = firstFirstNode;
					nodeInfosCurrent.add(current);

					// An edge shared by two faces is created only once, in either direction, so
					// both faces refer to the same MeshEdge object and fromFace names the first
					// face that built it.
					IGMEdge removeMeEdge = connectedTo(firstFirstNode, firstSecondNode);
					if (removeMeEdge == null)
					{
						MeshEdge new_potentially_double_edge = new MeshEdge();
						new_potentially_double_edge.@from = firstFirstNode;
						new_potentially_double_edge.to = firstSecondNode;
						new_potentially_double_edge.fromFace = face;

						edgesOfCurrentFace.add(new_potentially_double_edge);
						new_potentially_double_edge.@from.addOut(new_potentially_double_edge);
						new_potentially_double_edge.to.addIn(new_potentially_double_edge);
					}
					else
					{
						// A reused edge can point against this face's winding; its from and to
						// stay as the first face set them.
						edgesOfCurrentFace.add((MeshEdge) removeMeEdge);
					}
				}
				currentPolyStartIndex += meshFaces[face];
			}

			//evil hack to annotate all edges
			for (int i = 0; i < numTris; ++i)
			{
				// Marked sets can only be built once all edges exist, because each face's plane is
				// found from its first edge's start node.
				addToMarkedSets(i);
			}
		}

		/// <summary>
		/// Split a buffer.
		/// </summary>
		/// <param name="faceFilter"> </param>
		/// <param name="facesToSkip"> </param>
		/// <param name="eps"> precision double </param>
		/// <param name="angleTol"> tolerance in degree double </param>
		/// <param name="intersectAffected"> </param>
		/// <param name="faceMapOutToIn"> </param>
		public virtual void splitColinearPolygons(IntList faceFilter, IntList facesToSkip, float eps, float angleTol, IntList intersectAffected, HashMap faceMapOutToIn)
		{
			if (c == null)
			{
				return;
			}

			// The angle tolerance is turned into the cosine of its complement; for angleTol 1 this
			// is cos(89°), about 0.0175.
			float cosAngle = (float) Math.Cos(MathUtilities.deg2rad(90f - (float)angleTol));

			// With zero or one face there is nothing to split against, and the mesh is left
			// unchanged.
			if (c.getFaces()[0].Length <= 1)
			{
				return;
			}

			//copy old mesh
			C3DGeometryData copyData = new C3DGeometryData((IC3DGeometryContainer) c);
			// Texcoords are interpolated on this deep copy because faces of c are removed and
			// reinserted inside the loop.
			copyData.deepCopyArrays();
			C3DBufferGeometry bg = new C3DBufferGeometry(copyData);

			//prepare vars
			IntList appendMatIdx = new IntList();
			IC3DGeometryContainerUtils.HoleHelper hhOld = !copyData.hasHoles() ? null : new IC3DGeometryContainerUtils.HoleHelper(copyData.getFaces()[2]);
			IC3DGeometryContainerUtils.HoleHelper hhNew = new IC3DGeometryContainerUtils.HoleHelper();
			// Offset maps an original face index to its current index in c: it grows by the number
			// of new faces inserted so far minus the faces removed.
			int offset = 0;

			SortedIntMap newFacesOfCurrentFace = new SortedIntMap();

			for (int currentFace = 0; currentFace < edgesFromPolygons.size(); currentFace++)
			{
				ArrayList infos = (ArrayList) nodeInfos.get(currentFace);
				ArrayList edges_of_current_face = (ArrayList) edgesFromPolygons.get(currentFace);
				appendMatIdx.add(materialIdx.get(currentFace));

				// A face without edges keeps its index; it is neither removed nor replaced below.
				if (edges_of_current_face.size() == 0)
				{
					// extrem degenerated face
					newFacesOfCurrentFace.put(currentFace, new IntList(new int[] {offset + currentFace}));
					continue;
				}

				ArrayList newEdgesPerCurrentFace = new ArrayList();
				ArrayList newMappingOutIn = (faceMapOutToIn == null ? null : new ArrayList());
				ArrayList loopTexcoordPerCurrentFace = new ArrayList();

				//at start, the exterior path is true. after the first path is found, the exterior will be fixed
				Vector3Df currentNormal = normals[currentFace];
				// Unfilled holes keep no loops, so they are removed and nothing is reinserted in
				// their place.
				int isHole = hhOld != null && hhOld.isUnfilledHole(currentFace) ? 1 : 0;

				// Loops are traced with the marks of this face's plane only, so edges of other
				// planes do not interfere.
				MarkedSetPlane mplane = getMarkedSet(currentFace);

				if (facesToSkip == null || !facesToSkip.contains(currentFace))
				{
					if (isHole == 0)
					{
						for (int edge = 0; edge < edges_of_current_face.size(); edge++)
						{
							// Each loop starts from the edge before the current one, paired with
							// the current node info's first node.
							MeshEdge mne = (MeshEdge)edges_of_current_face.get(MathUtilities.moduloSymmetric(edge - 1, edges_of_current_face.size()));
							
							//combine with colinear polys!
							ArrayList toFaces = faceMapOutToIn == null ? null : new ArrayList(); //outter ring faces
							ArrayList newLoop = FastLoopExtractor.extractLoop(mne,mplane.markedLeft,mplane.markedRight,false, -1.0f, meshPosDelegate,mplane.planeTrafo, ((NodeInfo) infos.get(edge)).firstNode, cosAngle, currentNormal, toFaces);

							if (newLoop != null)
							{
								newEdgesPerCurrentFace.add(newLoop);
								if(faceMapOutToIn != null)
								{
									IntList toFacesInt = new IntList();
									Iterator itToFaces = toFaces.iterator();
									while (itToFaces.hasNext())
									{
										IGMEdge @object = (IGMEdge) itToFaces.next();
										// A loop can pass through edges of several original faces;
										// each source face is recorded once.
										toFacesInt.addIfUnique(((MeshEdge) @object).fromFace);
									}
									newMappingOutIn.add(toFacesInt);
								}
								ArrayList texcoordIdxLoop = new ArrayList();

								for (int i = 0; i < newLoop.size(); i++)
								{
									LoopTextureInfo texInfo = new LoopTextureInfo();
									IGMNode gmNode = (IGMNode) newLoop.get(i);
									// check if the node is really an old one and then get the texIndex

									int hasFoundNode = 0;
									// Nodes of the original face reuse that face's texcoord index.
									for (int oldNodeIt = 0; oldNodeIt < infos.size(); ++oldNodeIt)
									{
										NodeInfo current = (NodeInfo) infos.get(oldNodeIt);
										if (current.firstNode == gmNode)
										{
											texInfo.texIndex = current.texIndex;
											hasFoundNode = 1;
											break;
										}
									}
									// if we have not found an old node then the old edge lies
									// inside the new polygon and therefore the texture index
									// has to be computed via interpolation

									//only do this if there are texcoords!!!
									if (hasFoundNode == 0 && c.getVertexAttr().Length > 1)
									{
										Face face = bg.getFace(currentFace);
										texInfo.texcoordInterpolated = face.interpolateTexcoord(meshPosDelegate.getPosition(gmNode));
									}
									texcoordIdxLoop.add(texInfo);
								}
								loopTexcoordPerCurrentFace.add(texcoordIdxLoop);
							}
						}
					}
				}

				// remove original face from the current container
				IC3DGeometryContainerUtils.removeFace(currentFace + offset, c);
				// The material of the removed face is dropped and pushed again once per new face
				// below.
				appendMatIdx.remove(appendMatIdx.size() - 1);

				// add the new faces to the current container
				IntList newFaceIdxsToCurrentFaceIdx = new IntList();
				for (int testIter = 0; testIter < newEdgesPerCurrentFace.size(); testIter++)
				{
					ArrayList newPolyPerCurrentPoly = (ArrayList) newEdgesPerCurrentFace.get(testIter);
					// The texcoords for this loop are stored at the same position as the loop
					// itself.
					ArrayList newTexIdxsPerCurrentPoly = (ArrayList) loopTexcoordPerCurrentFace.get(newEdgesPerCurrentFace.indexOf(newPolyPerCurrentPoly));

					int[] tst_int = new int[newPolyPerCurrentPoly.size()];
					int[] tex_tst_int = new int[newPolyPerCurrentPoly.size()];
					for (int i = 0; i < newPolyPerCurrentPoly.size(); i++)
					{
						tst_int[i] = ((MeshNode) newPolyPerCurrentPoly.get(i)).vertexIndex;

						Vector3Df texcoordInterpolate = ((LoopTextureInfo) newTexIdxsPerCurrentPoly.get(i)).texcoordInterpolated;
						if (texcoordInterpolate == null)
						{
							tex_tst_int[i] = ((LoopTextureInfo) newTexIdxsPerCurrentPoly.get(i)).texIndex;
						}
						else
						{
							// Each interpolated texcoord is appended as a new (u, v) pair and the
							// face indexes that last pair.
							c.getVertexAttr()[1] = ArrayUtilities.append(c.getVertexAttr()[1], new float[] {texcoordInterpolate.c[0], texcoordInterpolate.c[1]});
							tex_tst_int[i] = (c.getVertexAttr()[1].Length / 2) - 1;
						}
					}

					// New faces are inserted at the removed face's index, one after another, so
					// they keep the original face order.
					IC3DGeometryContainerUtils.insertFace(tst_int, tex_tst_int, currentFace + offset, c);
					newFaceIdxsToCurrentFaceIdx.add(currentFace + offset);
					if (faceMapOutToIn != null)
					{
						faceMapOutToIn.put(java.lang.Integer.valueOf(offset + currentFace), newMappingOutIn.get(testIter));
					}
					offset++;
					appendMatIdx.add(materialIdx.get(currentFace));
				}
				newFacesOfCurrentFace.put(currentFace, newFaceIdxsToCurrentFaceIdx);
				// Cancels the removal: a face split into three leaves offset two higher than
				// before.
				offset--;
			}
			// Material face starts are rebuilt: entry i becomes the first face with material i, or
			// the face count if none uses it.
			c.getFaces()[1][0] = 0;
			for (int i = 1; i < c.getFaces()[1].Length; i++)
			{
				int take = 0;
				for (int j = 0; j < appendMatIdx.size(); j++)
				{
					if (appendMatIdx.get(j) == i)
					{
						take = 1;
						c.getFaces()[1][i] = j;
						break;
					}
				}
				if (take == 0)
				{
					c.getFaces()[1][i] = appendMatIdx.size();
				}
			}

			// Hole relations are rebuilt because face indices changed; only inner faces outside
			// faceFilter are carried over.
			if (c.getFaces().Length > 2)
			{
				for (int nfi = 0; nfi < edgesFromPolygons.size(); nfi++)
				{
					if (faceFilter == null || !faceFilter.contains(nfi))
					{
						if (hhOld != null && hhOld.isInner(nfi) && ((IntList) newFacesOfCurrentFace.get(nfi)).size() > 0)
						{
							// An inner face is expected to map to a single new face; its first new
							// index is used.
							int innerIdx = ((IntList) newFacesOfCurrentFace.get(nfi)).get(0);
							List innerInnerPositions = IC3DGeometryContainerUtils.getFacePositions(innerIdx, c);
							Vector3Df nInner = IC3DGeometryContainerUtils.calcNormal(c, innerIdx);
							IntList outerOuter = (IntList) newFacesOfCurrentFace.get(hhOld.getParentOuter(nfi));

							for (int outerIt = 0; outerIt < outerOuter.size(); outerIt++)
							{
								int outerIdx = outerOuter.get(outerIt);
								List outerOuterPositions = IC3DGeometryContainerUtils.getFacePositions(outerIdx, c);
								Vector3Df nOuter = IC3DGeometryContainerUtils.calcNormal(c, outerIdx);

								// A hole relation is kept only for new outer faces nearly parallel
								// to the inner face and containing its outline.
								if (nInner.dotAbs(nOuter) > 0.999f)
								{
									if (IC3DGeometryContainerUtils.isPolylineInsideFace(innerInnerPositions, outerOuterPositions, nInner,false))
									{
										hhNew.setHoleRelation(outerIdx, innerIdx, hhOld.isFilledHole(nfi));
									}
								}
							}
						}
					}
				}
				c.getFaces()[2] = hhNew.createArray();
			}
		}

		// ////////////////////////
		// some internal methods //
		// ////////////////////////

		private static IGMEdge connectedTo(IGMNode n1, IGMNode n2)
		{
			// Both in and out edges are searched, so an edge is found whatever its direction.
			for (int e = 0; e < n1.getIn().Length; e++)
			{
				IGMEdge inE = n1.getIn()[e];
				if (inE.getFromGMNode() == n2 || inE.getToGMNode() == n2)
				{
					return inE;
				}
			}
			for (int e = 0; e < n1.getOut().Length; e++)
			{
				IGMEdge inE = n1.getOut()[e];
				if (inE.getFromGMNode() == n2 || inE.getToGMNode() == n2)
				{
					return inE;
				}
			}
			return null;
		}

		private void addToMarkedSets(int face)
		{
			ArrayList edgesOfCurrentFace = (ArrayList) edgesFromPolygons.get(face);
			Vector3Df n = normals[face];
			if (edgesOfCurrentFace.size() == 0 || n == null)
			{
				return;
			}
			Vector3Df edgeptA = meshPosDelegate.getPosition(((MeshEdge) edgesOfCurrentFace.get(0)).getFromGMNode());
			// Plane distance is measured from the first edge's start node along the face normal.
			float wDist = n.dot(edgeptA);
			MarkedSetPlane fSetPlane = null;
			Iterator itMarkedSets = markedSets.iterator();

			while (itMarkedSets.hasNext())
			{
				MarkedSetPlane msp = (MarkedSetPlane) itMarkedSets.next();
				// should be fine to check only normals and pointDist
				if (Math.Abs(msp.d - wDist) < 0.01f && Math.Abs(n.dot(msp.normal)) > 0.9998)
				{
					fSetPlane = msp;
					fSetPlane.faces.add(face);
					break;
				}
			}
			if (fSetPlane == null)
			{
				fSetPlane = new MarkedSetPlane();
				fSetPlane.normal = n;
				fSetPlane.d = wDist;
				fSetPlane.faces = new IntList();
				fSetPlane.faces.add(face);
				fSetPlane.planeTrafo = BasisUtilities.createPlaneTransformation(n, edgeptA);
				markedSets.add(fSetPlane);
			}
		}

		private MarkedSetPlane getMarkedSet(int face)
		{
			Iterator itMarkedSets = markedSets.iterator();
			while (itMarkedSets.hasNext())
			{
				MarkedSetPlane msp = (MarkedSetPlane) itMarkedSets.next();
				// Returns the first set containing the face, or null if the face was never added.
				if (msp.faces.contains(face))
				{
					return msp;
				}
			}
			return null;
		}

		internal class LoopTextureInfo : Object
		{
			internal int texIndex = 0;
			internal Vector3Df texcoordInterpolated = null;
		}
		internal class MarkedSetPlane : Object
		{
			internal IdentityHashSet markedLeft;
			internal IdentityHashSet markedRight;
			internal Vector3Df normal;
			internal float d;
			internal IntList faces;
			internal Matrix4x4f planeTrafo;
			internal MarkedSetPlane()
			{
				markedLeft = new IdentityHashSet();
				markedRight = new IdentityHashSet();
			}
		}

		internal class MeshEdge : Object, IGMEdge
		{

			internal int fromFace;
            internal IGMNode from, to;

			public virtual IGMNode getFromGMNode()
			{
                return from;
			}

			public virtual IGMNode getToGMNode()
			{
                return to;
			}
		}

		internal class MeshNode : Object, IGMNode
		{
			public int vertexIndex;
			/// <summary>
			/// Edge arrays start empty and grow by one element on each add.
			/// </summary>
			IGMEdge[] @in = new IGMEdge[0];
            IGMEdge[] @out = new IGMEdge[0];

			public MeshNode(int idx)
			{
				vertexIndex = idx;
			}

            public virtual IGMEdge[] getIn()
            {
                return @in;
            }

            public virtual IGMEdge[] getOut()
            {
                return @out;
            }

			public virtual void addOut(IGMEdge edge)
			{
                @out = (IGMEdge[]) org.renleza.util.ArrayUtilities.append(@out, edge);
			}

			public virtual void addIn(IGMEdge edge)
			{
                @in = (IGMEdge[]) org.renleza.util.ArrayUtilities.append(@in, edge);
			}
		}

        /// <summary>
        /// outer helper class jme pos to IGMNodePos 
        /// </summary>
        internal class MeshPositions : Object, INodePositionDelegate
        {
            internal MeshLoopextractWrapper wrapper;

            internal MeshPositions(MeshLoopextractWrapper mlw)
            {
                this.wrapper = mlw;
            }

            public virtual Vector3Df getPosition(IGMNode n)
            {
                return IC3DGeometryContainerUtils.getVertexPosition(((MeshNode) n).vertexIndex, wrapper.c.getVertexAttr()[0]);
            }

            /// <summary>
            /// Positions are read-only; setting a position does nothing.
            /// </summary>
            public virtual void setPosition(IGMNode n, Vector3Df pos)
            {
            }
        }

        internal class NodeInfo : Object
        {
            internal IGMNode firstNode;
            internal int texIndex;
        }
	}
}
