/*
 * Works out what the cursor should snap to in a 3D editor view and shows the choice with gizmos.
 * snap builds a small pick region around the cursor and gathers ray hits from the scene's object
 * set. It adds hits on snap features, edge midpoints and shape components, then filters and sorts
 * them. chooseSnapResults picks one winner through getHighestPrioritySnapObject and fills the
 * inherited orderedSnapResults list, which updateUI reads. Ad-hoc guides are separate state:
 * findAdHocGuideCandidate picks a line under the cursor, toggleAdHocGuide adds or removes it from
 * a list that toggling keeps at two or fewer, and updateAdHocGuidesUI redraws them.
 */
using IKVM.Attributes;
using IKVM.Runtime;
namespace org
{
	namespace renleza
	{
		namespace lib3d2
		{
			namespace snapper
			{
				/// <summary>
				/// Snapper used by the editor tools. Each snap call rebuilds orderedSnapResults
				/// from scratch. The ad-hoc guide list and candidate persist between calls until
				/// toggled or cleared.
				/// </summary>
				[Modifiers(Modifiers.Final | Modifiers.Super, true)]
				internal sealed class CESnapper : Snapper
				{
					
					/// <summary>
					/// Filter whose include accepts every object. It is passed to the object-set
					/// ray queries, so those queries drop nothing, and the snap targets are applied
					/// afterwards.
					/// </summary>
					[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
					public static global::org.renleza.lib3d2.IC3DIntersectionFilter PASS_ALL;
					
					/// <summary>
					/// Owns the snap and guide gizmos. The constructor creates it and dispose
					/// releases it.
					/// </summary>
					[Modifiers(Modifiers.Private | Modifiers.Final)]
					private global::org.renleza.lib3d2.snapper.SnapperUI ui;
					/// <summary>
					/// Line currently under the cursor that toggleAdHocGuide would add or remove;
					/// null when no candidate. updateAdHocGuidesUI draws it only while it is not
					/// already in adHocGuidesCurrent.
					/// </summary>
					private global::org.renleza.lib3d2.Line3Df adHocGuideCandidate;
					/// <summary>
					/// Live list of active ad-hoc guides. getAdhocGuides hands out this same list,
					/// and toggleAdHocGuide trims it to two entries, dropping the oldest first.
					/// </summary>
					[Modifiers(Modifiers.Private | Modifiers.Final)]
					[Signature("Ljava/util/List<Lorg/renleza/lib3d2/Line3Df;>;")]
					private global::java.util.List adHocGuidesCurrent;
					/// <summary>
					/// Static, so all instances share it. Each constructor replaces it with targets
					/// that snap only to SHAPE. findAdHocGuideCandidate uses it so guides come only
					/// from shape vertices and edges.
					/// </summary>
					private static global::org.renleza.lib3d2.snapper.SnapTargets adHocGuideSnapTargets;
					
					/// <summary>
					/// Set only by the four-argument snap overload and returned by getOptions. The
					/// seven-argument overload never writes it.
					/// </summary>
					private global::org.renleza.ui.hid.IToolOptions options;
					/// <summary>
					/// Three scratch vectors shared by every instance. snapToCenters overwrites
					/// them for each edge it tests.
					/// </summary>
					[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
					private static global::org.renleza.math.Vector3Df[] tmpVecs;
					
					/// <summary>
					/// Creates the pass-all filter and the scratch vectors once for the class.
					/// </summary>
					[LineNumberTable(new byte[] { 
					159, 132, 167, 235, 162, 26})]
					static CESnapper()
					{
						PASS_ALL = new global::org.renleza.lib3d2.snapper.CESnapper.PassAllFilter();
						tmpVecs = new global::org.renleza.math.Vector3Df[3]
						          {
						                  new global::org.renleza.math.Vector3Df(),
						                  new global::org.renleza.math.Vector3Df(),
						                  new global::org.renleza.math.Vector3Df()
						          };
					}
					
					/// <summary>
					/// Needs the editor state, which is passed to the base class and to the gizmo
					/// UI.
					/// </summary>
					[LineNumberTable(new byte[] { 
					159, 128, 98, 234, 58, 104, 237, 70, 109, 113, 
					122})]
					public CESnapper(global::com.esri.tool.@internal.Editor3DState ctx) : base(ctx)
					{
						this.adHocGuideCandidate = null;
						// Starts with no guides; the capacity of two matches the limit
						// toggleAdHocGuide keeps.
						this.adHocGuidesCurrent = (java.util.List)new java.util.ArrayList(2);
						this.ui = new org.renleza.lib3d2.snapper.SnapperUI(@ctx);
						// Builds an empty target set, then enables only SHAPE on it. This
						// overwrites the shared static field for every existing instance.
						adHocGuideSnapTargets = new org.renleza.lib3d2.snapper.SnapTargets(new org.renleza.lib3d2.snapper.SnapTargets.SnapTarget[0]);
						adHocGuideSnapTargets.snapTo(new org.renleza.lib3d2.snapper.SnapTargets.SnapTarget[1]
						               {
						                       global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE
						               });
					}
					
					/// <summary>
					///<para>Get all the faces that are connected to the vertex/edge that a snap result have</para>
					///<para>@param snapResults</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 7, 98, 135, 127, 0, 105, 104, 180, 105, 
					105, 182, 105, 142, 102})]
					public static global::java.util.Set getAllIndirectlySnappedFaces(global::java.util.List snapResults)
					{
						// Collects faces touching each snap result. Faces are found from the
						// vertex component and from the edge component through the buffer
						// geometry. A face component is added directly. Using a set means a face
						// reached from several results appears once, and an empty input gives an
						// empty set.
						global::java.util.Set set = (global::java.util.Set)new java.util.HashSet();
						java.util.Iterator iterator = snapResults.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.snapper.SnapResult snapResult = (global::org.renleza.lib3d2.snapper.SnapResult)iterator.next();
							if (snapResult.getSnapVertexComponent() != null)
							{
								global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex vertex = snapResult.getSnapVertexComponent();
								set.addAll((java.util.Collection)org.renleza.lib3d2.buffers.C3DBufferGeometry.findFacesFromVertex(vertex.getGeometry(), vertex));
							}
							if (snapResult.getSnapEdgeComponent() != null)
							{
								global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = snapResult.getSnapEdgeComponent();
								set.addAll((java.util.Collection)org.renleza.lib3d2.buffers.C3DBufferGeometry.findFacesFromEdge(edge.getGeometry(), edge));
							}
							if (snapResult.getSnapFaceComponent() != null)
								set.add((object)snapResult.getSnapFaceComponent());
						}
						return set;
					}
					
					/// <summary>
					///<para>Get all the vertices that are snapped</para>
					///<para>@param snapResults</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 10, 130, 135, 124, 105, 142, 99})]
					public static global::java.util.List getAllSnappedVertexComponents(global::java.util.List snapResults)
					{
						// Keeps only results that have a vertex component, in input order. A
						// vertex hit by several results appears once per result.
						global::java.util.List list = (global::java.util.List)new java.util.ArrayList();
						java.util.Iterator iterator = snapResults.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.snapper.SnapResult snapResult = (global::org.renleza.lib3d2.snapper.SnapResult)iterator.next();
							if (snapResult.getSnapVertexComponent() != null)
								list.add((object)snapResult.getSnapVertexComponent());
						}
						return list;
					}
					
					/// <summary>
					///<para>Find edges that are connected to vertex v in shape</para>
					///<para>@param shape</para>
					///<para>@param v</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 195, 161, 67, 103, 111, 117, 107, 109, 131, 
					127, 2, 234, 58, 42, 234, 75})]
					public static global::java.util.Set findEdgesFromVertex(global::org.renleza.lib3d2.buffers.C3DBufferGeometry shape, global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex v, bool noDegenerates)
					{
						// Scans every edge of every face of the shape and keeps the edges whose
						// endpoint index equals v's index. Edges are matched by vertex index only.
						// When noDegenerates is true, edges reported as degenerate are skipped.
						// The set removes an edge only if the returned edge objects compare equal.
						int num = noDegenerates ? 1 : 0;
						global::java.util.Set set = (global::java.util.Set)new java.util.HashSet();
						int num1 = 0;
						while (true)
						{
							if (num1 >= shape.getFaceCount())
								break;
							int num2 = 0;
							while (true)
							{
								// The first face array holds one corner count per face. Face num1
								// is asked for that many edges.
								if (num2 >= shape.getContainer().getFaces()[0][num1])
									break;
								org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = shape.getEdge(num1, num2);
								if (num == 0 || !edge.isDegenerate())
								{
									if (edge.getVertexIndex(0) == v.getIndex() || edge.getVertexIndex(1) == v.getIndex())
										set.add((object)edge);
								}
								num2++;
							}
							num1++;
						}
						return set;
					}
				
					/// <summary>
					///<para>Get the indices of the faces in edge/vertex</para>
					///<para>@param edge</para>
					///<para>@param vertex</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 191, 162, 103, 99, 100, 127, 7, 103, 104, 
					111, 111, 105, 100, 106, 106, 103, 105, 137, 233, 
					58, 233, 74})]
					public static global::com.esri.collections.IntList getFaceIdx(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge, global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex vertex)
					{
						// An edge takes precedence. If edge is non-null its faces come from the
						// geometry's edge lookup and vertex is ignored. If both are null the list
						// is empty.
						global::com.esri.collections.IntList intList = new global::com.esri.collections.IntList();
						global::org.renleza.lib3d2.buffers.C3DBufferGeometry c3DBufferGeometry = (global::org.renleza.lib3d2.buffers.C3DBufferGeometry)null;
						if (edge != null)
						{
							intList.addAll(org.renleza.lib3d2.buffers.C3DBufferGeometry.findFacesFromEdge(edge.getGeometry(), edge.getVertexIndex(0), edge.getVertexIndex(1)));
						}
						else if (vertex != null)
						{
							c3DBufferGeometry = vertex.getGeometry();
							// The index array is flat, with each face's corners stored back to
							// back. The face array gives each face's corner count. Example: faces
							// [3,4] and indices [0,1,2, 2,3,4,0] put vertex 0 in face 0 at
							// position 0 and in face 1 at position 6, giving [0,1].
							int[] numArray1 = c3DBufferGeometry.getContainer().getIndices()[0];
							int[] numArray2 = c3DBufferGeometry.getContainer().getFaces()[0];
							int index = vertex.getIndex();
							int num1 = 0;
							int index1 = 0;
							while (index1 < numArray2.Length)
							{
								int num2 = num1 + numArray2[index1];
								while (num1 < num2)
								{
									// A face that lists the vertex twice adds its index twice.
									if (index == numArray1[num1])
										intList.add(index1);
									num1++;
								}
								index1++;
							}
						}
						return intList;
					}
				
					/// <summary>
					///<para>Find the intersection vertex component and intersection edge component of the given 2 snapping result</para>
					///<para>Prepare them to call PushPullSnapper.findCommonFaces</para>
					///<para>@param sr1</para>
					///<para>@param sr2</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 185, 162, 103, 103, 127, 0, 127, 4, 127, 
					16, 114, 108, 107, 131, 102, 105, 104, 106, 105, 
					106, 234, 53, 236, 78, 230, 48, 230, 81})]
					public static global::java.util.List findSnapresultCommonFaces(global::java.util.List sr1, global::java.util.List sr2)
					{
						// Tests every pair of one result from sr1 and one from sr2, so the work is
						// |sr1| times |sr2|. Each face index is recorded once, with the first pair
						// that produced it. Negative indices are dropped.
						global::java.util.List list = (global::java.util.List)new java.util.ArrayList();
						global::com.esri.collections.IntList intList = new global::com.esri.collections.IntList();
						java.util.Iterator iterator1 = sr1.iterator();
						while (true)
						{
							if (!iterator1.hasNext())
								break;
							global::org.renleza.lib3d2.snapper.SnapResult snapResult1 = (global::org.renleza.lib3d2.snapper.SnapResult)iterator1.next();
							java.util.Iterator iterator2 = sr2.iterator();
							while (true)
							{
								if (!iterator2.hasNext())
									break;
								global::org.renleza.lib3d2.snapper.SnapResult snapResult2 = (global::org.renleza.lib3d2.snapper.SnapResult)iterator2.next();
								global::com.esri.collections.IntList intList1 = global::org.renleza.lib3d2.snapper.PushPullSnapper.findCommonFaces(snapResult1.getSnapEdgeComponent(), snapResult1.getSnapVertexComponent(), snapResult1.getSnapFaceComponent(), snapResult2.getSnapEdgeComponent(), snapResult2.getSnapVertexComponent(), snapResult2.getSnapFaceComponent());
								int num = 0;
								while (true)
								{
									if (num >= intList1.size())
										break;
									int index = intList1.get(num);
									// The seen-list check means later pairs sharing an
									// already-found face add nothing for that face.
									if (!intList.contains(index) && index >= 0)
									{
										intList.add(index);
										com.procedural.ceshape.ShapeOperationsUtils.FindCommonFacesResult commonFacesResult = new com.procedural.ceshape.ShapeOperationsUtils.FindCommonFacesResult();
										commonFacesResult.faceIdx = index;
										commonFacesResult.s1 = snapResult1;
										commonFacesResult.s2 = snapResult2;
										list.add((object)commonFacesResult);
									}
									num++;
								}
							}
						}
						return list;
					}
					
					/// <summary>
					///<para>Get the first available face idx</para>
					///<para>It can be a face in the given edge/vertex</para>
					///<para>@param edge</para>
					///<para>@param vertex</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 197, 162, 105, 106, 139})]
					public static int getFirstFaceIdx(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge, global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex vertex)
					{
						// Returns the first index getFaceIdx yields. That is the first face found
						// from the edge when edge is given, otherwise the lowest-numbered face
						// using the vertex. Returns -1 when there is none, including when both
						// arguments are null.
						global::com.esri.collections.IntList faceIdx = global::org.renleza.lib3d2.snapper.CESnapper.getFaceIdx(edge, vertex);
						if (faceIdx.size() > 0)
							return faceIdx.get(0);
						return -1;
					}
					
					/// <summary>
					///<para>@param o</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 201, 130, 127, 2, 106, 35, 131})]
					private global::org.renleza.lib3d2.snapper.SnapFeature findSnappingFeature(global::org.renleza.lib3d2.IC3DIntersectableObject o)
					{
						// Compares by reference, so only the exact line object stored in a feature
						// matches. The first matching feature is returned, or null if none match.
						java.util.Iterator iterator = this.snapFeatures.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.snapper.SnapFeature snapFeature = (global::org.renleza.lib3d2.snapper.SnapFeature)iterator.next();
							if ((object)snapFeature.line == (object)o)
								return snapFeature;
						}
						return (global::org.renleza.lib3d2.snapper.SnapFeature)null;
					}
					
					/// <summary>
					///<para>@param x</para>
					///<para>@param y</para>
					///<para>@param snapPositionFilter</para>
					///<para>@param preservedLengthOrigin</para>
					///<para>@param preservedLength Could be NaN</para>
					///<para>@param st</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 123, 162, 108, 118, 140, 115, 131, 107, 107, 
					100, 132, 116, 148, 104, 104, 148, 142, 158, 159, 
					3, 104, 156, 100, 137, 191, 1, 153, 101, 147, 
					115, 137, 101, 159, 1, 135})]
					public override bool snap(float x, float y, global::org.renleza.math.Vector3Df snapPositionFilter, global::org.renleza.math.Vector3Df preservedLengthOrigin, float preservedLength, global::org.renleza.lib3d2.snapper.SnapTargets st, global::org.renleza.ui.hid.IToolOptions options)
					{
						// Results and gizmos are reset before the early exit. A disabled snap
						// therefore leaves nothing shown and nothing selected, and returns false.
						this.orderedSnapResults.clear();
						this.ui.initialize(java.util.EnumSet.of((java.lang.Enum)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT));
						this.ui.setAllGizmosInvisible();
						if (st.isDisableAllowed() && options.isAlternative())
							return false;
						// Centres a 14 by 14 pick square on the cursor. Example: x = 100.6
						// truncates to 100, so the square spans 93 to 107.
						int num1 = ByteCodeHelper.f2i(x) - 7;
						int num2 = ByteCodeHelper.f2i(y) - 7;
						int referenceWidth = 14;
						int referenceHeight = 14;
						float[][] pickFrustum = this.est.getPickFrustum(num1, num2, referenceWidth, referenceHeight);
						float[] pickMatrix = this.est.getPickMatrix(num1, num2, referenceWidth, referenceHeight);
						org.renleza.math.Vector3Df rayOrigin = new org.renleza.math.Vector3Df();
						org.renleza.math.Vector3Df rayDirection = new org.renleza.math.Vector3Df();
						this.est.getViewRay(x, y, rayOrigin, rayDirection);
						global::org.renleza.lib3d2.C3DObjectSet c3DObjectSet = this.est.getC3DObjectSet();
						// Collects component hits within the pick frustum from every object in the
						// scene set. PASS_ALL excludes nothing here, and snap targets are applied
						// later.
						global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rayIntersection = c3DObjectSet.getRayIntersection(pickFrustum, pickMatrix, global::org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, rayOrigin, rayDirection, global::org.renleza.lib3d2.snapper.CESnapper.PASS_ALL, false, null);
						// The steps must run in this order because each edits the same hit list.
						// Feature hits are added first. Edge midpoints are then tested on edges
						// from the object-set query only, since shape components are added
						// afterwards by snapToShapes. After that come the position filter, shape
						// expansion, sorting, length preservation and the final choice.
						global::org.renleza.lib3d2.snapper.CESnapper.snapToFeatures(rayIntersection, pickFrustum, pickMatrix, rayOrigin, rayDirection, this.snapFeatures, st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FEATURES));
						java.util.ArrayList arrayList = new java.util.ArrayList();
						// Collects the edges whose hit was moved to their midpoint. updateUI later
						// uses this to show a centre gizmo instead of an edge gizmo.
						global::org.renleza.lib3d2.snapper.CESnapper.snapToCenters(rayIntersection, this.est, (java.util.List)arrayList, st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.CENTER));
						if (snapPositionFilter != null)
							global::org.renleza.lib3d2.snapper.CESnapper.filterSnapResults(rayIntersection, snapPositionFilter);
						global::org.renleza.lib3d2.snapper.CESnapper.snapToShapes(rayIntersection, this.est, pickMatrix, rayOrigin, rayDirection, st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE));
						this.sortSnapResults(rayIntersection, rayOrigin, rayDirection, st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FEATURES));
						// preservedLength may be NaN here. With a NaN length, every distance
						// comparison in preserveLength is false, so single-vertex hits are all
						// kept.
						if (preservedLengthOrigin != null)
							global::org.renleza.lib3d2.snapper.CESnapper.preserveLength(rayIntersection, preservedLengthOrigin, preservedLength, pickMatrix, rayOrigin, rayDirection);
						// chooseSnapResults also overwrites rayOrigin and rayDirection with a ray
						// through the chosen snap position.
						global::org.renleza.lib3d2.IC3DIntersectableObject obj = this.chooseSnapResults(rayIntersection, pickMatrix, rayOrigin, rayDirection, st);
						global::org.renleza.lib3d2.snapper.SnapResult firstSnapResult = this.getFirstSnapResult();
						// The style and gizmos come from the first ordered result and the object
						// that was chosen.
						if (firstSnapResult != null)
							this.updateUI(preservedLengthOrigin, preservedLength, st, firstSnapResult, obj, arrayList.contains((object)firstSnapResult.getSnapEdge()));
						// Guide gizmos are redrawn on every successful pass, even when nothing was
						// snapped.
						this.updateAdHocGuidesUI();
						return (firstSnapResult != null ? 1 : 0) != 0;
					}
					
					/// <summary>
					///<para>Clear ad hoc guide candidate</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 92, 162, 104, 105})]
					public void clearAdHocGuideCandidate()
					{
						// Forgets the candidate without touching the active guide list, then
						// redraws so the candidate gizmo disappears.
						this.adHocGuideCandidate = (global::org.renleza.lib3d2.Line3Df)null;
						this.updateAdHocGuidesUI();
					}
					
					/// <summary>
					///<para>Snap to features</para>
					///<para>@param rir</para>
					///<para>@param frustum</para>
					///<para>@param frustumMat</para>
					///<para>@param rayOrig</para>
					///<para>@param rayDir</para>
					///<para>@param snapFeatures</para>
					///<para>@param snapToFeatures</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 42, 65, 68, 100, 130, 103, 127, 1, 110, 
					104, 123, 127, 4, 120, 99, 119, 102, 104, 115})]
					private static void snapToFeatures(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, float[][] frustum, float[] frustumMat, global::org.renleza.math.Vector3Df rayOrig, global::org.renleza.math.Vector3Df rayDir, global::java.util.List snapFeatures, bool snapToFeatures)
					{
						// Does nothing unless feature snapping is on.
						int num = snapToFeatures ? 1 : 0;
						if (num == 0)
							return;
						// Feature hits go into a separate result first, so the frustum check
						// touches only them before they are appended to rir.
						org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rayIntersectionResult = new org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
						java.util.Iterator iterator = snapFeatures.iterator();
						while (true)
						{
							if (iterator.hasNext())
							{
								global::org.renleza.lib3d2.snapper.SnapFeature snapFeature = (global::org.renleza.lib3d2.snapper.SnapFeature)iterator.next();
								if (snapFeature.snapType == global::org.renleza.lib3d2.snapper.SnapFeature.SnapFeatureType.VERTEX)
								{
									global::org.renleza.math.Vector3Df vec = new org.renleza.math.Vector3Df();
									// A vertex feature counts as hit when its position, projected
									// by the pick matrix, lands inside the unit box. It is then
									// recorded at a fixed distance of 0.1 with the feature's line
									// as the object.
									org.renleza.math.Utilities3D.applyMatrix(frustumMat, snapFeature.sourceObjPos1.c, 0, vec.c);
									if (org.renleza.math.OverlapUtilities.pointBox3D(global::org.renleza.math.Vector3Df.ZERO.c, global::org.renleza.math.Vector3Df.ONE.c, vec.c))
										rayIntersectionResult.add((global::org.renleza.lib3d2.IC3DIntersectableObject)snapFeature.line, snapFeature.sourceObjPos1, 0.1f);
								}
								else
									snapFeature.line.getRayIntersection(frustumMat, global::org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.OBJECT, rayOrig, rayDir, rayIntersectionResult);
							}
							else
								break;
						}
						global::org.renleza.lib3d2.C3DObjectSet.checkAgainstFrustum(frustum, rayIntersectionResult);
						rir.data.addAll((java.util.Collection)rayIntersectionResult.data);
					}
					
					/// <summary>
					///<para>Call the shapeOps snap to centerpoints method</para>
					///<para>@param rir</para>
					///<para>@param ctx</para>
					///<para>@param centerSnaps</para>
					///<para>@param snapToCenters</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 38, 129, 67, 100, 130, 127, 5, 113, 109, 
					118, 118, 115, 144, 148, 114, 111, 169, 102})]
					private static void snapToCenters(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, global::com.esri.tool.@internal.Editor3DState ctx, global::java.util.List centerSnaps, bool snapToCenters)
					{
						// For each edge hit, computes the edge midpoint in the shared scratch
						// vectors. If the hit lies within 7 viewport units of it, converted to
						// render scale at the hit, the hit is moved onto the midpoint. Example:
						// edge (0,0,0)-(2,0,0) has midpoint (1,0,0). A hit at (1.05,0,0) with
						// scale 0.1 is 0.05 away, so it snaps and the edge is recorded in
						// centerSnaps.
						int num1 = snapToCenters ? 1 : 0;
						if (num1 == 0)
							return;
						java.util.Iterator iterator = rir.data.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
							if (entry.@object is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
							{
								global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = (global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)entry.@object;
								global::org.renleza.math.Vector3Df position1 = edge.getVertex(0).getPosition(global::org.renleza.lib3d2.snapper.CESnapper.tmpVecs[0]);
								global::org.renleza.math.Vector3Df position2 = edge.getVertex(1).getPosition(global::org.renleza.lib3d2.snapper.CESnapper.tmpVecs[1]);
								global::org.renleza.math.Vector3Df vector3Df = position1.add(position2, global::org.renleza.lib3d2.snapper.CESnapper.tmpVecs[2]);
								vector3Df.mul(0.5f, vector3Df);
								int num2 = 7;
								float viewportToRenderScale = ctx.mapViewportToRenderScale(entry.isect, (float)num2);
								if ((double)entry.isect.distance(vector3Df) < (double)viewportToRenderScale)
								{
									entry.isect.set(vector3Df);
									centerSnaps.add((object)edge);
								}
							}
						}
					}
					
					/// <summary>
					///<para>Filter the snapping result</para>
					///<para>@param rir</para>
					///<para>@param snapPositionFilter</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 32, 66, 103, 127, 2, 116, 41, 131, 110})]
					private static void filterSnapResults(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, global::org.renleza.math.Vector3Df snapPositionFilter)
					{
						// Keeps only hits lying within 0.001 of snapPositionFilter and removes the
						// rest. The doomed entries are gathered first and removed after the loop,
						// so the iterator is not invalidated.
						global::java.util.Set set = (global::java.util.Set)new java.util.HashSet();
						java.util.Iterator iterator = rir.data.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
							if (entry.isect.distance(snapPositionFilter) > 0.001f)
								set.add((object)entry);
						}
						rir.data.removeAll((java.util.Collection)set);
					}
					
					/// <summary>
					///<para>Snap to shape using C3DObjectSet</para>
					///<para>@param rir</para>
					///<para>@param ctx</para>
					///<para>@param frustumMat</para>
					///<para>@param rayOrig</para>
					///<para>@param rayDir</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 46, 65, 68, 100, 162, 103, 103, 127, 3, 
					111, 106, 29, 195, 115, 110})]
					private static void snapToShapes(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, global::com.esri.tool.@internal.Editor3DState ctx, float[] frustumMat, global::org.renleza.math.Vector3Df rayOrig, global::org.renleza.math.Vector3Df rayDir, bool snapToShapes)
					{
						// Replaces each whole-shape hit with the shape's own component hits, such
						// as vertices, edges and faces, found with the same pick matrix and ray.
						// Does nothing unless shape snapping is on.
						int num1 = snapToShapes ? 1 : 0;
						if (num1 == 0)
							return;
						org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult intersectionResult = new org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
						java.util.Set set = (java.util.Set)new java.util.HashSet();
						java.util.Iterator iterator = rir.data.iterator();
						org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry;
						while (true)
						{
							if (!iterator.hasNext())
								break;
							entry = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
							if (entry.@object is com.procedural.cemodel.IShape)
							{
								set.add((object)entry);
								((global::com.procedural.cemodel.IShape)entry.@object).getRayIntersectionComponent(frustumMat, global::org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, rayOrig, rayDir, intersectionResult);
							}
						}
						// Component hits are appended before the shape entries are removed.
						// removeAll drops only the collected shape entries, not the new ones.
						rir.data.addAll((java.util.Collection)intersectionResult.data);
						rir.data.removeAll((java.util.Collection)set);
					}
					
					/// <summary>
					///<para>Sort the snapping result</para>
					///<para>@param rir</para>
					///<para>@param rayOrig</para>
					///<para>@param rayDir</para>
					///<para>@param snapToFeatures</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 30, 97, 68, 170, 100, 244, 85})]
					private void sortSnapResults(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, bool snapToFeatures)
					{
						int num = snapToFeatures ? 1 : 0;
						// Always sorts by position along the ray first. When features are on, a
						// second sort reorders by feature type. Java's list sort is stable, so
						// entries without a feature keep their distance order among themselves.
						rir.sortEntries(rayOrig, rayDir, false);
						if (num == 0)
							return;
						java.util.Collections.sort(rir.data, (java.util.Comparator)new global::org.renleza.lib3d2.snapper.CESnapper.CompareSnapObj(this));
					}
					
					/// <summary>
					///<para>Move snapped point to preserved length</para>
					///<para>@param rir</para>
					///<para>@param preservedLengthOrigin</para>
					///<para>@param preservedLength</para>
					///<para>@param frustumMat</para>
					///<para>@param rayOrig</para>
					///<para>@param rayDir</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 252, 66, 135, 127, 5, 113, 141, 106, 127, 
					6, 110, 173, 112, 138, 121, 153, 111, 114, 159, 
					7, 105, 114, 126, 111, 166, 166, 169, 102, 142})]
					private static void preserveLength(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, org.renleza.math.Vector3Df preservedLengthOrigin, float preservedLength, float[] frustumMat, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir)
					{
						// Keeps only hits that honour a required distance from
						// preservedLengthOrigin. A single-vertex provider survives only within
						// 0.001 of the length. A two-vertex provider is treated as a segment and
						// moved onto a point where it meets the sphere of that radius. Other
						// providers and non-providers pass through unchanged.
						global::java.util.Set set1 = (global::java.util.Set)new java.util.HashSet();
						java.util.Iterator iterator = rir.data.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
							if (entry.@object is org.renleza.lib3d2.IC3DVertexProvider)
							{
								global::org.renleza.lib3d2.IC3DVertexProvider provider = (global::org.renleza.lib3d2.IC3DVertexProvider)entry.@object;
								if (provider.getVertexCount() == 1)
								{
									// Example: origin at (0,0,0) and length 5. A point hit at
									// (3,4,0) is 5 away and kept. A hit at (3,4,1) is about 5.099
									// away and removed.
									if ((double)java.lang.Math.abs((float)((double)entry.isect.distance(preservedLengthOrigin) - (double)preservedLength)) > 1.0 / 1000.0)
										set1.add((object)entry);
								}
								else if (provider.getVertexCount() == 2)
								{
									float[] vertices = new float[provider.getVertexCount() * 3];
									provider.copyVertices(vertices, 0);
									global::org.renleza.math.Vector3Df vector3Df1 = new global::org.renleza.math.Vector3Df(vertices[0], vertices[1], vertices[2]);
									global::org.renleza.math.Vector3Df vector3Df2 = new global::org.renleza.math.Vector3Df(vertices[3], vertices[4], vertices[5]);
									global::org.renleza.math.IntersectionUtilities.SegmentSphereResult segmentSphereResult = global::org.renleza.math.IntersectionUtilities.segmentSphere3D(vector3Df1, vector3Df2, preservedLengthOrigin, preservedLength);
									bool moved = false;
									// The first sphere crossing whose projection falls inside the
									// pick box replaces the hit position. A segment whose
									// crossings all lie outside the pick region, or that misses
									// the sphere, is removed.
									if (segmentSphereResult.type != global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING)
									{
										java.util.Iterator iterator2 = segmentSphereResult.intersecions.iterator();
										while (iterator2.hasNext())
										{
											global::org.renleza.math.Vector3Df point = (global::org.renleza.math.Vector3Df)iterator2.next();
											float[] projected = new float[3];
											org.renleza.math.Utilities3D.applyMatrix(frustumMat, point.c, 0, projected);
											if (org.renleza.math.OverlapUtilities.pointBox3D(global::org.renleza.math.Vector3Df.ZERO.c, global::org.renleza.math.Vector3Df.ONE.c, projected))
											{
												entry.isect.set(point);
												moved = true;
												break;
											}
										}
									}
									if (!moved)
										set1.add((object)entry);
								}
							}
						}
						rir.data.removeAll((java.util.Collection)set1);
					}
					
					/// <summary>
					///<para>User may be trying to slide an existing object</para>
					///<para>we need to remove that object first</para>
					///<para>Choose between local-snap result and object-snap result</para>
					///<para>@param rir</para>
					///<para>@param frustumMat</para>
					///<para>@param rayOrig</para>
					///<para>@param rayDir</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 23, 130, 135, 127, 2, 115, 131, 112, 124, 
					104, 143, 255, 4, 69, 106, 112, 127, 2, 159, 
					9, 106, 104, 153, 112, 127, 0, 108, 104, 153, 
					112, 159, 0, 166, 117, 115, 127, 4, 111, 231, 
					61, 233, 71, 168})]
					private global::org.renleza.lib3d2.IC3DIntersectableObject chooseSnapResults(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, float[] frustumMat, org.renleza.math.Vector3Df rayOrig, org.renleza.math.Vector3Df rayDir, global::org.renleza.lib3d2.snapper.SnapTargets st)
					{
						// Copies every hit into a fresh result. getHighestPrioritySnapObject can
						// then strip invalid objects from the copy without changing rir.
						global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult intersectionResult = new global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
						java.util.Iterator iterator1 = rir.data.iterator();
						while (true)
						{
							if (!iterator1.hasNext())
								break;
							org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry = (org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)iterator1.next();
							intersectionResult.add(entry.@object, entry.isect);
						}
						org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry highestPrioritySnapObject = global::org.renleza.lib3d2.snapper.CESnapper.getHighestPrioritySnapObject(this.est, intersectionResult, st);
						// No result is produced when nothing qualifies, and then null is returned
						// with orderedSnapResults left empty.
						global::org.renleza.lib3d2.snapper.SnapResult snapResultFromObject = highestPrioritySnapObject == null ? (global::org.renleza.lib3d2.snapper.SnapResult)null : global::org.renleza.lib3d2.snapper.CESnapper.getSnapResultFromObject(highestPrioritySnapObject.@object, highestPrioritySnapObject.isect, st);
						if (snapResultFromObject != null)
						{
							this.orderedSnapResults.add((object)snapResultFromObject);
							// The winner goes first. It is followed by every other valid hit
							// matching an enabled target, excluding the winner's own object.
							this.orderedSnapResults.addAll((java.util.Collection)global::org.renleza.lib3d2.snapper.CESnapper.getAllValidSnapObject(snapResultFromObject.getSnapPosition(), intersectionResult, snapResultFromObject.getSnapObject(), st));
							global::org.renleza.math.Vector3Df snapPosition = snapResultFromObject.getSnapPosition();
							// The first two components returned by taldaFenViewport for the snap
							// position serve as the screen x and y for a new view ray. This
							// replaces the caller's ray vectors.
							global::org.renleza.math.Vector3Df vector3Df = this.est.taldaFenViewport(snapPosition);
							this.est.getViewRay(vector3Df.c[0], vector3Df.c[1], rayOrig, rayDir);
							java.util.Iterator iterator = this.orderedSnapResults.iterator();
							global::org.renleza.lib3d2.snapper.SnapResult snapResult;
							while (true)
							{
								if (!iterator.hasNext())
									break;
								snapResult = (global::org.renleza.lib3d2.snapper.SnapResult)iterator.next();
								// Re-intersects face and edge results with the new ray so their
								// positions lie on the line of sight through the winner. A result
								// keeps its old position if the new ray misses it.
								if (snapResult.getSnapFace() != null)
								{
									global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rayIntersectionResult = new global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
									snapResult.getSnapFace().getRayIntersection(frustumMat, global::org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.OBJECT, rayOrig, rayDir, rayIntersectionResult);
									if (rayIntersectionResult.data.size() > 0)
										snapResult.setSnapPosition(((global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)rayIntersectionResult.data.get(0)).isect);
								}
								else if (snapResult.getSnapEdge() != null)
								{
									global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rayIntersectionResult = new global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
									snapResult.getSnapEdge().getRayIntersection(frustumMat, global::org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, rayOrig, rayDir, rayIntersectionResult);
									if (rayIntersectionResult.data.size() > 0)
										snapResult.setSnapPosition(((global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)rayIntersectionResult.data.get(0)).isect);
								}
							}
							// Drops results more than 10 viewport units, at render scale, from the
							// winner. The loop starts at 1 so the winner itself always stays. The
							// decrement keeps the index on the element that shifted into the
							// removed slot.
							float num = this.est.mapViewportToRenderScale(snapPosition, 10f);
							int index = 1;
							while (index < this.orderedSnapResults.size())
							{
								if ((double)snapPosition.distance(((global::org.renleza.lib3d2.snapper.SnapResult)this.orderedSnapResults.get(index)).getSnapPosition()) > (double)num)
								{
									this.orderedSnapResults.remove(index);
									--index;
								}
								++index;
							}
							return highestPrioritySnapObject.@object;
						}
						return (global::org.renleza.lib3d2.IC3DIntersectableObject)null;
					}
					
					/// <summary>
					///<para>Update Gizmos UI</para>
					///<para>@param preserveLengthOrigin</para>
					///<para>@param preserveLength</para>
					///<para>@param st</para>
					///<para>@param firstObj</para>
					///<para>@param object</para>
					///<para>@param centerSnap</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 73, 97, 68, 152, 145, 99, 106, 144, 134, 
					111, 111, 164, 105, 105, 165, 145, 100, 117, 106, 
					106, 223, 13, 106, 121, 120, 118, 106, 127, 22})]
					private void updateUI(global::org.renleza.math.Vector3Df preserveLengthOrigin, float preserveLength, global::org.renleza.lib3d2.snapper.SnapTargets st, global::org.renleza.lib3d2.snapper.SnapResult firstObj, global::org.renleza.lib3d2.IC3DIntersectableObject @object, bool centerSnap)
					{
						// The highlight style is used when the snapped object is a valid snap for
						// st, otherwise the warning style.
						int num1 = centerSnap ? 1 : 0;
						global::org.renleza.lib3d2.ui.tools.IToolCallback.Style style = !st.isValidSnap(@object) ? global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_WARN : global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT;
						// With features on, up to two feature lines are drawn. One is the first
						// result's own line, and the other is a crossing line found by
						// combineSnapResults, which may also move result positions to the
						// crossing.
						if (st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FEATURES))
						{
							IC3DIntersectableObject ic3DIntersectableObject = (IC3DIntersectableObject)null;
							if (firstObj.getSnapEdge() != null)
								ic3DIntersectableObject = global::org.renleza.lib3d2.snapper.CESnapper.combineSnapResults(this.orderedSnapResults, preserveLengthOrigin, preserveLength);
							global::org.renleza.lib3d2.Line3Df localLine1 = (global::org.renleza.lib3d2.Line3Df)null;
							global::org.renleza.lib3d2.Line3Df localLine2 = (global::org.renleza.lib3d2.Line3Df)null;
							if (firstObj.getSnapEdge() is global::org.renleza.lib3d2.Line3Df)
							{
								global::org.renleza.lib3d2.Line3Df line3Df = (global::org.renleza.lib3d2.Line3Df)firstObj.getSnapEdge();
								localLine1 = line3Df;
							}
							if (ic3DIntersectableObject is global::org.renleza.lib3d2.Line3Df)
							{
								global::org.renleza.lib3d2.Line3Df line3Df = (global::org.renleza.lib3d2.Line3Df)ic3DIntersectableObject;
								localLine2 = line3Df;
							}
							this.initFeatureGizmos(localLine1, localLine2, firstObj.getSnapPosition());
							// A midpoint snap shows the centre gizmo. Otherwise a buffer edge
							// shows an edge gizmo oriented by its normalised direction and the
							// negated view vector.
							if (num1 != 0)
							{
								this.ui.setupGizmoCenter(firstObj.getSnapPosition());
							}
							else if (@object is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
							{
								global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = (global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)@object;
								this.ui.setupGizmoEdge(firstObj.getSnapPosition(), edge.getDirection((global::org.renleza.math.Vector3Df) null).normalize(), this.est.getNegatedViewVector(), (global::org.renleza.lib3d2.ui.tools.IToolCallback.Style) style);
							}
						}
						// The object type picks the marker. A vertex gets a vertex gizmo. A valid
						// Line3Df gets a rectangle. A buffer edge gets a line between its two
						// endpoints. Other types get no marker here.
						if (@object is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)
							this.ui.setupGizmoVertex(firstObj.getSnapPosition(), style);
						else if (@object is org.renleza.lib3d2.Line3Df && ((org.renleza.lib3d2.Line3Df) @object).isValidLine())
							this.ui.setupGizmoRect(firstObj.getSnapPosition(), style);
						else if (@object is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
							this.ui.setupGizmoLine(((org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)@object).getVertex(0).getPosition((global::org.renleza.math.Vector3Df) null), ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)@object).getVertex(1).getPosition((global::org.renleza.math.Vector3Df) null), (global::org.renleza.lib3d2.ui.tools.IToolCallback.Style) style);
					}
					
					/// <summary>
					///<para>Update ad-hoc guide gizmos</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 90, 66, 124, 114, 114, 110, 131, 140, 140, 
					99, 127, 3, 111, 111, 113, 101, 99})]
					private void updateAdHocGuidesUI()
					{
						// The candidate gizmo is shown only when the candidate is not already an
						// active guide. Hovering an active guide therefore shows it only as a
						// guide.
						if (this.adHocGuideCandidate != null && !this.adHocGuidesCurrent.contains((object)this.adHocGuideCandidate))
						{
							org.renleza.math.Vector3Df vec0 = this.adHocGuideCandidate.getV0().vec();
							global::org.renleza.math.Vector3Df vec1 = this.adHocGuideCandidate.getV1().vec();
							this.ui.setupGizmoAdHocGuideCandidate(vec0, vec1);
						}
						else
							this.ui.removeAdHocGuideCandidateGizmo();
						// All guide gizmos are removed and rebuilt from the list, numbered from 0
						// in list order. This keeps gizmo slots in step after guides are removed.
						this.ui.removeAllAdHocGuidesGizmo();
						int index = 0;
						java.util.Iterator iterator = this.adHocGuidesCurrent.iterator();
						while (true)
						{
							if (iterator.hasNext())
							{
								global::org.renleza.lib3d2.Line3Df line3Df = (global::org.renleza.lib3d2.Line3Df)iterator.next();
								org.renleza.math.Vector3Df vec0 = line3Df.getV0().vec();
								org.renleza.math.Vector3Df vec1 = line3Df.getV1().vec();
								this.ui.setupGizmoAdHocGuide(index, vec0, vec1);
								++index;
							}
							else
								break;
						}
					}
					
					/// <summary>
					///<para>Get ad-hoc guides</para>
					/// </summary>

					[LineNumberTable(193)]
					public override global::java.util.List getAdhocGuides()
					{
						// Returns the internal list itself, not a copy, so changes by callers
						// affect this snapper.
						return this.adHocGuidesCurrent;
					}
					
					[LineNumberTable(new byte[] { 
					158, 242, 162, 99, 163, 103, 127, 3, 106, 107, 
					106, 99, 142, 142, 113, 127, 6, 106, 105, 100, 
					105, 112, 131, 163, 145, 127, 9, 138, 119, 127, 
					5, 134, 100, 166, 127, 9, 138, 119, 127, 5, 
					134, 132, 198, 113, 127, 6, 138, 106, 117, 131, 
					132, 163, 100, 176})]
					private static global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry getHighestPrioritySnapObject(global::com.esri.tool.@internal.Editor3DState ctx, global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, global::org.renleza.lib3d2.snapper.SnapTargets st)
					{
						// Picks one hit by priority over rir, which must already be sorted. Hits
						// whose objects st rejects are removed from rir first. Then the first face
						// found marks a cut-off index in the list. Vertices, edges and feature
						// lines are accepted only if they come before that cut-off or belong to
						// that face. Shape vertices beat shape edges, which beat feature lines,
						// and the face is the fallback.
						org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) null;
						org.renleza.math.Vector3Df face_isect = (org.renleza.math.Vector3Df) null;
						global::java.util.Set set = (global::java.util.Set)new java.util.HashSet();
						java.util.Iterator iterator1 = rir.data.iterator();
						global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry1;
						global::org.renleza.lib3d2.IC3DIntersectableObject ic3DIntersectableObject1;
						while (true)
						{
							if (!iterator1.hasNext())
								break;
							entry1 = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry) iterator1.next();
							ic3DIntersectableObject1 = entry1.@object;
							if (!st.isValidObject(ic3DIntersectableObject1))
								set.add((object) entry1);
						}
						rir.data.removeAll((java.util.Collection) set);
						// Without a face, the cut-off equals the list size, so no later index test
						// can exclude anything.
						int num = rir.data.size();
						if (st.isSnappingTo(org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FACES))
						{
							java.util.Iterator iterator2 = rir.data.iterator();
							while (true)
							{
								if (!iterator2.hasNext())
									break;
								global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry2 = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry) iterator2.next();
								global::org.renleza.lib3d2.IC3DIntersectableObject ic3D2 = entry2.@object;
								face = global::org.renleza.lib3d2.snapper.Snapper.isFace(ic3D2);
								if (face != null)
								{
									face_isect = entry2.isect;
									num = rir.data.indexOf((object) entry2);
									break;
								}
							}
						}
						if (st.isSnappingTo(org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE))
						{
							java.util.Iterator iterator2 = rir.data.iterator();
							global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry2;
							global::org.renleza.lib3d2.IC3DIntersectableObject ic3D2;
							while (true)
							{
								if (!iterator2.hasNext())
									break;
								entry2 = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry) iterator2.next();
								ic3D2 = entry2.@object;
								if (st.isSnappingTo(org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE) && ic3D2 is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)
								{
									// Example: sorted [edge e at index 0 on another face, face f
									// at index 1, vertex v at index 2 not on f]. v is skipped
									// because it lies past f and not on it. The edge loop then
									// returns e, since index 0 is before the cut-off.
									if (face != null && !global::org.renleza.lib3d2.snapper.CESnapper.hasFaceVertex(face, (org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) ic3D2) && rir.data.indexOf((object) entry2) > num)
										continue;
									return entry2;
								}
							}
							java.util.Iterator iterator3 = rir.data.iterator();
							while (true)
							{
								if (!iterator3.hasNext())
									break;
								global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry3 = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry) iterator3.next();
								global::org.renleza.lib3d2.IC3DIntersectableObject ic3D3 = entry3.@object;
								if (st.isSnappingTo(org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE) && ic3D3 is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
								{
									// An edge is judged by whether getFace returns the same face
									// object, compared by reference.
									if (face != null && (object) ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) ic3D3).getFace() != (object) face && rir.data.indexOf((object) entry3) > num)
										continue;
									return entry3;
								}
							}
						}
						if (st.isSnappingTo(org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FEATURES))
						{
							java.util.Iterator iterator2 = rir.data.iterator();
							while (true)
							{
								if (!iterator2.hasNext())
									break;
								global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry2 = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry) iterator2.next();
								global::org.renleza.lib3d2.IC3DIntersectableObject ic3D2 = entry2.@object;
								if (ic3D2 is global::org.renleza.lib3d2.Line3Df)
								{
									if (face != null && rir.data.indexOf((object) entry2) > num)
										continue;
									return entry2;
								}
							}
						}
						if (face_isect != null)
							return new global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry((global::org.renleza.lib3d2.IC3DIntersectableObject) face, face_isect, 0f);
						return (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry) null;
					}
					
					/// <summary>
					///<para>Retrieve SnapResult from object</para>
					///<para>@param o</para>
					///<para>@param isect</para>
					///<para>@param st</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 223, 66, 99, 121, 101, 113, 136, 134, 99, 
					105, 105, 105, 105, 105, 105, 105, 110, 137, 167, 
					134, 99, 105, 144, 136, 127, 31, 105})]
					private static global::org.renleza.lib3d2.snapper.SnapResult getSnapResultFromObject(global::org.renleza.lib3d2.IC3DIntersectableObject o, global::org.renleza.math.Vector3Df isect, global::org.renleza.lib3d2.snapper.SnapTargets st)
					{
						// Converts a hit into a SnapResult. Vertices, buffer edges and Line3Df
						// objects are used as they are. Faces and whole shapes are resolved to a
						// face through isFace. Any other type, or a shape with no face, gives
						// null.
						object obj1 = (object)null;
						if (o is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex || o is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge || o is org.renleza.lib3d2.Line3Df)
						{
							obj1 = (object)o;
						}
						else
						{
							if (!(o is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) && !(o is com.procedural.cemodel.IShape))
								return (global::org.renleza.lib3d2.snapper.SnapResult)null;
							obj1 = (object)global::org.renleza.lib3d2.snapper.Snapper.isFace(o);
						}
						if (obj1 == null)
							return (global::org.renleza.lib3d2.snapper.SnapResult)null;
						global::org.renleza.lib3d2.snapper.SnapResult.SnapType snapType = (global::org.renleza.lib3d2.snapper.SnapResult.SnapType)null;
						if (obj1 is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)
						{
							snapType = global::org.renleza.lib3d2.snapper.SnapResult.SnapType.Vertex;
						}
						else
						{
							if (obj1 is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
								snapType = global::org.renleza.lib3d2.snapper.SnapResult.SnapType.Edge;
							else if (obj1 is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
							{
								snapType = global::org.renleza.lib3d2.snapper.SnapResult.SnapType.Face;
							}
							else
							{
								if (obj1 is org.renleza.lib3d2.Line3Df)
								{
									// A Line3Df counts as an edge snap only when it is a valid
									// line. Otherwise it is treated as a vertex snap.
									if (((org.renleza.lib3d2.Line3Df)o).isValidLine())
										snapType = global::org.renleza.lib3d2.snapper.SnapResult.SnapType.Edge;
									else
										snapType = global::org.renleza.lib3d2.snapper.SnapResult.SnapType.Vertex;
								}
							}
						}
						if (snapType == null)
							return (global::org.renleza.lib3d2.snapper.SnapResult)null;
						org.renleza.math.Vector3Df vector3Df;
						// A vertex snaps to its own position. Every other type snaps to the ray
						// hit point.
						if (obj1 is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)
							vector3Df = ((org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)obj1).getPosition((global::org.renleza.math.Vector3Df) null);
						else
							vector3Df = isect.vec();
						IC3DIntersectableObject snapObject = (IC3DIntersectableObject)obj1;
						// When st rejects the object as a snap, the result still carries type and
						// position but its snap object is null.
						global::org.renleza.lib3d2.snapper.SnapResult snapResult = new global::org.renleza.lib3d2.snapper.SnapResult(st.isValidSnap(snapObject) ? snapObject : (IC3DIntersectableObject)null, snapType);
						snapResult.setSnapPosition(vector3Df);
						return snapResult;
					}
					
					/// <summary>
					///<para>@param obj</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 85, 66, 124, 136, 99, 99, 105, 104, 111, 
					111, 99, 105, 104, 109, 173, 103, 131, 138, 127, 
					6, 108, 100, 99})]
					private global::org.renleza.lib3d2.Line3Df findOrCreateAdHocGuide(org.renleza.lib3d2.IC3DIntersectableObject obj)
					{
						// An argument that is already an active guide is returned as it is.
						if (obj is org.renleza.lib3d2.Line3Df && this.adHocGuidesCurrent.contains((object)(org.renleza.lib3d2.Line3Df)obj))
							return (org.renleza.lib3d2.Line3Df)obj;
						global::org.renleza.math.Vector3Df v0 = (global::org.renleza.math.Vector3Df)null;
						global::org.renleza.math.Vector3Df v1 = (global::org.renleza.math.Vector3Df)null;
						if (obj is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
						{
							org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge edge = (org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) obj;
							v0 = edge.getVertex(0).getPosition((global::org.renleza.math.Vector3Df)null);
							v1 = edge.getVertex(1).getPosition((global::org.renleza.math.Vector3Df)null);
						}
						else if (obj is org.renleza.lib3d2.Line3Df)
						{
							org.renleza.lib3d2.Line3Df line3Df = (org.renleza.lib3d2.Line3Df) obj;
							v0 = line3Df.getV0().vec();
							v1 = line3Df.getV1().vec();
						}
						// Objects other than buffer edges and Line3Df, including null, give no
						// guide.
						if (v0 == null || v1 == null)
							return (org.renleza.lib3d2.Line3Df)null;
						org.renleza.lib3d2.Line3Df line3Df1 = new org.renleza.lib3d2.Line3Df(v0, v1);
						java.util.Iterator iterator = this.adHocGuidesCurrent.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							org.renleza.lib3d2.Line3Df line3Df2 = (org.renleza.lib3d2.Line3Df)iterator.next();
							// If an active guide has the same geometry as the new line, that
							// stored instance is returned. toggleAdHocGuide's indexOf then finds
							// it and removes it instead of adding a duplicate.
							if (line3Df2.geomEquals(line3Df1))
								return line3Df2;
						}
						return line3Df1;
					}
					
					/// <summary>
					///<para>Find a snapped line that crosses the first snapped line (closest snap result)</para>
					///<para>and move the snap results at the first position to the crossing point</para>
					///<para>Lines that are nearly parallel to the first one are skipped</para>
					///<para>@param snapResults</para>
					///<para>@param preserveLengthOrigin</para>
					///<para>@param preserveLength</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 62, 162, 106, 131, 147, 108, 131, 136, 106, 
					131, 111, 137, 117, 150, 136, 113, 149, 116, 138, 
					107, 134, 113, 139, 121, 185, 127, 14, 134, 144, 
					158, 127, 7, 134, 158, 127, 1, 118, 47, 163, 
					228, 32, 236, 100})]
					private static global::org.renleza.lib3d2.IC3DIntersectableObject combineSnapResults(global::java.util.List snapResults, org.renleza.math.Vector3Df preserveLengthOrigin, float preserveLength)
					{
						// Looks for a later result whose edge crosses the first result's edge.
						// Both edges must be two-vertex providers. When a crossing is accepted,
						// every result at the first result's position is moved to the crossing,
						// and the crossing edge is returned. Returns null with fewer than two
						// results or no accepted crossing.
						if (snapResults.size() < 2)
							return (global::org.renleza.lib3d2.IC3DIntersectableObject)null;
						global::org.renleza.lib3d2.IC3DIntersectableObject snapEdge = ((global::org.renleza.lib3d2.snapper.SnapResult)snapResults.get(0)).getSnapEdge();
						if (snapEdge == null || !(snapEdge is global::org.renleza.lib3d2.IC3DVertexProvider))
							return (global::org.renleza.lib3d2.IC3DIntersectableObject)null;
						global::org.renleza.lib3d2.IC3DVertexProvider icVertexProvider1 = (global::org.renleza.lib3d2.IC3DVertexProvider)snapEdge;
						if (icVertexProvider1.getVertexCount() != 2)
							return (global::org.renleza.lib3d2.IC3DIntersectableObject)null;
						float[] vertices = new float[icVertexProvider1.getVertexCount() * 3];
						icVertexProvider1.copyVertices(vertices, 0);
						global::org.renleza.math.Vector3Df vector3Df1 = new global::org.renleza.math.Vector3Df(vertices[0], vertices[1], vertices[2]);
						global::org.renleza.math.Vector3Df vector3Df2 = new global::org.renleza.math.Vector3Df(vertices[3], vertices[4], vertices[5]);
						global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult segmentSegmentResult = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult();
						for (int index = 1; index < snapResults.size(); ++index)
						{
							global::org.renleza.lib3d2.IC3DIntersectableObject snapEdge1 = ((global::org.renleza.lib3d2.snapper.SnapResult)snapResults.get(index)).getSnapEdge();
							if (snapEdge1 != null && snapEdge1 is global::org.renleza.lib3d2.IC3DVertexProvider)
							{
								global::org.renleza.lib3d2.IC3DVertexProvider icVertexProvider2 = (global::org.renleza.lib3d2.IC3DVertexProvider)snapEdge1;
								if (icVertexProvider2.getVertexCount() != 2)
									continue;
								float[] numArray = new float[icVertexProvider2.getVertexCount() * 3];
								icVertexProvider2.copyVertices(numArray, 0);
								global::org.renleza.math.Vector3Df vector3Df3 = new global::org.renleza.math.Vector3Df(numArray[0], numArray[1], numArray[2]);
								global::org.renleza.math.Vector3Df vector3Df4 = new global::org.renleza.math.Vector3Df(numArray[3], numArray[4], numArray[5]);
								// Skips near-parallel pairs whose unit directions have an absolute
								// dot product over 0.9, which is an angle under about 25.8
								// degrees. Example: directions (1,0,0) and (0.95,0.312,0) give
								// about 0.95 and are skipped.
								if (java.lang.Math.abs(vector3Df1.sub(vector3Df2).normalize().dot(vector3Df3.sub(vector3Df4).normalize())) > 0.9f)
									continue;
								org.renleza.math.IntersectionUtilities.segmentSegment3D(vector3Df1, vector3Df2, vector3Df3, vector3Df4, segmentSegmentResult);
								// Segments that merely share an endpoint are not treated as a
								// crossing.
								if (segmentSegmentResult.isBelowTreshhold() && segmentSegmentResult.type != org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX)
								{
									// With a length constraint, the crossing must lie within 0.001
									// of the preserved length from its origin. A NaN length never
									// fails this test.
									if (preserveLengthOrigin != null && (double)java.lang.Math.abs((float)(segmentSegmentResult.p0.distance(preserveLengthOrigin) - preserveLength)) > 1.0 / 1000.0)
										continue;
									// Holds the first result's starting position in its own
									// vector. The distance test reads this vector rather than the
									// first result, which the loop moves.
									global::org.renleza.math.Vector3Df localOriginalFirstObjPos = new global::org.renleza.math.Vector3Df(((global::org.renleza.lib3d2.snapper.SnapResult)snapResults.get(0)).getSnapPosition());
									java.util.Iterator iterator = snapResults.iterator();
									while (true)
									{
										if (!iterator.hasNext())
											break;
										global::org.renleza.lib3d2.snapper.SnapResult snapResult = (global::org.renleza.lib3d2.snapper.SnapResult)iterator.next();
										if (snapResult.getSnapPosition().distance(localOriginalFirstObjPos) < 0.001f)
											snapResult.setSnapPosition(segmentSegmentResult.p0);
									}
									return (global::org.renleza.lib3d2.IC3DIntersectableObject)snapEdge1;
								}
							}
						}
						return (global::org.renleza.lib3d2.IC3DIntersectableObject)null;
					}
					
					/// <summary>
					///<para>@param l1</para>
					///<para>@param l2</para>
					///<para>@param snapPosition</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 211, 162, 106, 137, 100, 134, 153, 105, 100, 
					166, 110, 127, 5, 110, 127, 5, 60, 139, 145, 
					120, 112, 144, 119, 112, 151, 150, 121, 127, 12, 
					126, 253, 31, 234, 100})]
					private void initFeatureGizmos(global::org.renleza.lib3d2.Line3Df l1, global::org.renleza.lib3d2.Line3Df l2, org.renleza.math.Vector3Df snapPosition)
					{
						// Slot 0 is drawn from l1 and slot 1 from l2, and either may be null. Each
						// line gets an extra-line gizmo, plus a gizmo chosen by the type of the
						// feature that produced it. Tangent types also use slots index+2 for a
						// second extra line.
						int index = 0;
						while (index < 2)
						{
							global::org.renleza.lib3d2.Line3Df line3Df = index != 0 ? l2 : l1;
							if (line3Df != null)
							{
								this.ui.setupGizmoExtraLine(index, line3Df.getV0(), line3Df.getV1());
								global::org.renleza.lib3d2.snapper.SnapFeature snapFeature = this.findSnappingFeature(line3Df);
								if (snapFeature != null)
								{
									if (snapFeature.snapType == global::org.renleza.lib3d2.snapper.SnapFeature.SnapFeatureType.ANGLED)
										this.ui.setupGizmoOrtho(index, snapFeature.sourceObjPos1, snapFeature.sourceObjPos2, line3Df.getDir());
									else if (snapFeature.snapType == global::org.renleza.lib3d2.snapper.SnapFeature.SnapFeatureType.PARALLEL)
										this.ui.setupGizmoParallel(index, snapFeature.sourceObjPos1.add(snapFeature.sourceObjPos2).mul(0.5f), line3Df.getV0().add(snapPosition).mulEq(0.5f), line3Df.getDir());
									else if (snapFeature.snapType == global::org.renleza.lib3d2.snapper.SnapFeature.SnapFeatureType.NINETY_DEGREE_TANGENT)
									{
										// Finds the foot of the perpendicular from the snap
										// position to the source line. It then draws the
										// right-angle marker there, the perpendicular to the snap
										// position, and the piece of source line up to the foot.
										global::org.renleza.math.Vector3Df vector3Df = snapFeature.sourceObjPos1.sub(snapFeature.sourceObjPos2).normalize();
										global::org.renleza.math.Vector3Df pt = global::org.renleza.math.GeometryUtilities.closestPointOnLine(snapFeature.sourceObjPos1, vector3Df, snapPosition);
										global::org.renleza.math.Vector3Df vector3Df1 = snapPosition.sub(pt).normalize();
										this.ui.setupGizmoOrtho(index, pt, snapFeature.sourceObjPos2, vector3Df1);
										this.ui.setupGizmoExtraLine(index, pt, snapPosition);
										this.ui.setupGizmoExtraLine(index + 2, snapFeature.sourceObjPos1, pt);
									}
									else if (snapFeature.snapType == global::org.renleza.lib3d2.snapper.SnapFeature.SnapFeatureType.PARALLEL_TANGENT)
									{
										global::org.renleza.math.Vector3Df vector3Df = snapFeature.sourceObjPos1.sub(snapFeature.sourceObjPos2).normalize();
										this.ui.setupGizmoParallel(index, snapFeature.sourceObjPos1.add(snapFeature.sourceObjPos2).mul(0.5f), snapPosition, vector3Df);
										// Draws a copy of the source segment centred on the snap
										// position. Example: source (0,0,0) to (4,0,0) gives a
										// half vector of (-2,0,0), so a segment of length 4 runs
										// from snap-2 to snap+2 along x.
										global::org.renleza.math.Vector3Df vector3Df1 = snapFeature.sourceObjPos1.sub(snapFeature.sourceObjPos2).mul(0.5f);
										this.ui.setupGizmoExtraLine(index, snapPosition.add(vector3Df1), snapPosition.sub(vector3Df1));
									}
								}
							}
							++index;
						}
					}
					
					/// <summary>
					///<para>Collect snap results of all the valid objects except the one to ignore</para>
					///<para>@param firstObjPosition</para>
					///<para>@param rir</para>
					///<para>@param objToIgnore</para>
					///<para>@param st</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 2, 162, 135, 127, 5, 136, 110, 131, 144, 
					104, 127, 54, 138, 102})]
					private static global::java.util.List getAllValidSnapObject(org.renleza.math.Vector3Df firstObjPosition, global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rir, object objToIgnore, global::org.renleza.lib3d2.snapper.SnapTargets st)
					{
						// Hits on objToIgnore, compared by reference, are left out, as are objects
						// st rejects. The rest are kept only when they can become a SnapResult and
						// match an enabled target. The targets are faces for FACES, buffer
						// vertices or edges for SHAPE, and Line3Df for FEATURES. Hit order is
						// kept.
						global::java.util.ArrayList arrayList = new java.util.ArrayList();
						java.util.Iterator iterator = rir.data.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry = (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)iterator.next();
							global::org.renleza.lib3d2.IC3DIntersectableObject ic3D = entry.@object;
							if ((object)ic3D == objToIgnore)
							{
							}
							else if (!st.isValidObject(ic3D))
							{
							}
							else
							{
								global::org.renleza.lib3d2.snapper.SnapResult resultFromObject = global::org.renleza.lib3d2.snapper.CESnapper.getSnapResultFromObject(ic3D, entry.isect, st);
								if (resultFromObject != null && (st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FACES) && global::org.renleza.lib3d2.snapper.Snapper.isFace(ic3D) != null || (st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE) && ic3D is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex || (st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.SHAPE) && ic3D is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge || st.isSnappingTo(global::org.renleza.lib3d2.snapper.SnapTargets.SnapTarget.FEATURES) && ic3D is org.renleza.lib3d2.Line3Df))))
									arrayList.add((object)resultFromObject);
							}
						}
						return (global::java.util.List)arrayList;
					}
					
					/// <summary>
					///<para>@param f</para>
					///<para>@param v</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 213, 162, 111, 131})]
					private static bool hasFaceVertex(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face f, global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex v)
					{
						// A vertex belongs to the face only if both come from the same super
						// object, compared by reference, and the face lists the vertex's index.
						if ((object)f.getSuperObject() != (object)v.getSuperObject())
							return false;
						return f.hasVertexIdx(v.getIndex());
					}
					
					
					/// <summary>
					///<para>@param x</para>
					///<para>@param y</para>
					///<para>@param snapTargets</para>
					///<para>@param options</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 126, 98, 105})]
					public override bool snap(float x, float y, org.renleza.lib3d2.snapper.SnapTargets snapTargets, org.renleza.ui.hid.IToolOptions options)
					{
						// Stores options for getOptions, then snaps with no position filter and no
						// length constraint, using a NaN length.
						this.options = options;
						return this.snap(x, y, (org.renleza.math.Vector3Df) null, (org.renleza.math.Vector3Df) null, float.NaN, snapTargets, options);
					}
					
					[LineNumberTable(new byte[] { 
					159, 125, 162, 103, 108, 108, 105})]
					public override void unsnap()
					{
						// Clears the snap features and results, hides every gizmo, then drops the
						// guide candidate. Active guides are kept.
						this.clearSnapFeatures();
						this.orderedSnapResults.clear();
						this.ui.setAllGizmosInvisible();
						this.clearAdHocGuideCandidate();
					}
					
					/// <summary>
					///<para>Try to find a shape for creating ad-hoc guide</para>
					///<para>@param x</para>
					///<para>@param y</para>
					///<para>@param st</para>
					///<para>@param options</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 110, 162, 104, 159, 1, 107, 107, 100, 132, 
					116, 148, 104, 104, 148, 104, 127, 6, 119, 105, 
					105, 130, 131, 110, 158, 149, 141, 117, 159, 3, 
					101, 180, 105})]
					public override void findAdHocGuideCandidate(float x, float y, org.renleza.lib3d2.snapper.SnapTargets st, org.renleza.ui.hid.IToolOptions options)
					{
						// The candidate is always reset first, so a pass that finds nothing leaves
						// no candidate. The guide gizmos are still redrawn at the end.
						this.adHocGuideCandidate = (org.renleza.lib3d2.Line3Df)null;
						if (!st.isDisableAllowed() || !options.isAlternative())
						{
							if (st.areAdHocGuidesAllowed())
							{
								// Uses the same 14 by 14 pick square and view ray as snap.
								int num1 = ByteCodeHelper.f2i(x) - 7;
								int num2 = ByteCodeHelper.f2i(y) - 7;
								int referenceWidth = 14;
								int referenceHeight = 14;
								float[][] pickFrustum = this.est.getPickFrustum(num1, num2, referenceWidth, referenceHeight);
								float[] pickMatrix = this.est.getPickMatrix(num1, num2, referenceWidth, referenceHeight);
								org.renleza.math.Vector3Df rayOrigin = new org.renleza.math.Vector3Df();
								org.renleza.math.Vector3Df rayDirection = new org.renleza.math.Vector3Df();
								this.est.getViewRay(x, y, rayOrigin, rayDirection);
								org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult intersectionResult = new org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult();
								java.util.Iterator iterator = this.adHocGuidesCurrent.iterator();
								while (true)
								{
									if (iterator.hasNext())
									{
										global::org.renleza.lib3d2.Line3Df line3Df = (org.renleza.lib3d2.Line3Df)iterator.next();
										// An active guide under the cursor wins at once and the
										// scene is not queried. The first guide in list order that
										// the ray hits becomes the candidate.
										if (line3Df.getRayIntersection(pickMatrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, rayOrigin, rayDirection, intersectionResult))
										{
											this.adHocGuideCandidate = line3Df;
											this.updateAdHocGuidesUI();
											return;
										}
									}
									else
										break;
								}
								org.renleza.lib3d2.C3DObjectSet c3DObjectSet = this.est.getC3DObjectSet();
								// Queries the scene, expands whole shapes into components with
								// shape snapping forced on, and sorts by ray distance. Choosing
								// with the SHAPE-only shared targets gives vertices priority over
								// edges.
								org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult rayIntersection = c3DObjectSet.getRayIntersection(pickFrustum, pickMatrix, org.renleza.lib3d2.IC3DIntersectableObject.IntersectionModeRay.COMPONENTS, rayOrigin, rayDirection, global::org.renleza.lib3d2.snapper.CESnapper.PASS_ALL, false, null);
								global::org.renleza.lib3d2.snapper.CESnapper.snapToShapes(rayIntersection, this.est, pickMatrix, rayOrigin, rayDirection, true);
								rayIntersection.sortEntries(rayOrigin, rayDirection, false);
								org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry highestPrioritySnapObject =
									global::org.renleza.lib3d2.snapper.CESnapper.getHighestPrioritySnapObject(this.est, rayIntersection, adHocGuideSnapTargets);
								global::org.renleza.lib3d2.snapper.SnapResult snapResultFromObject = highestPrioritySnapObject == null
											? (org.renleza.lib3d2.snapper.SnapResult) null : global::org.renleza.lib3d2.snapper.CESnapper.getSnapResultFromObject(highestPrioritySnapObject.@object,
													highestPrioritySnapObject.isect, adHocGuideSnapTargets);
								// The candidate is built from the result's snap edge. It stays
								// null when findOrCreateAdHocGuide cannot make a line from that
								// edge.
								if (snapResultFromObject != null)
									this.adHocGuideCandidate = this.findOrCreateAdHocGuide(snapResultFromObject.getSnapEdge());
							}
						}
						this.updateAdHocGuidesUI();
					}
					
					/// <summary>
					///<para>Toggle ad hoc guide</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 99, 130, 105, 174, 115, 101, 176, 115, 111, 
					176, 105})]
					public override void toggleAdHocGuide()
					{
						// With no candidate, toggling clears every active guide.
						if (this.adHocGuideCandidate == null)
						{
							this.adHocGuidesCurrent.clear();
						}
						else
						{
							// A candidate that is already active is removed. Otherwise it is
							// appended, and the oldest guides are dropped until two remain.
							// Example: [A,B] plus C becomes [A,B,C] and then [B,C].
							int index = this.adHocGuidesCurrent.indexOf((object)this.adHocGuideCandidate);
							if (index != -1)
							{
								this.adHocGuidesCurrent.remove(index);
							}
							else
							{
								this.adHocGuidesCurrent.add((object)this.adHocGuideCandidate);
								while (true)
								{
									if (this.adHocGuidesCurrent.size() > 2)
										this.adHocGuidesCurrent.remove(0);
									else
										break;
								}
							}
						}
						this.updateAdHocGuidesUI();
					}
					
					/// <summary>
					///<para>Clear ad hoc guides</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 93, 98, 104, 108, 105})]
					public void clearAdHocGuide()
					{
						// Drops both the candidate and all active guides, then redraws.
						this.adHocGuideCandidate = (global::org.renleza.lib3d2.Line3Df)null;
						this.adHocGuidesCurrent.clear();
						this.updateAdHocGuidesUI();
					}
					
					/// <summary>
					///<para>@param features</para>
					///<para>@param currentPos</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 78, 98, 127, 5, 109, 109, 173, 110, 174, 
					120, 184, 112, 102})]
					public void createFeaturesOfAdHocGuides(global::java.util.Collection features, org.renleza.math.Vector3Df currentPos)
					{
						// Adds snap features for each active guide, in list order. Each guide gets
						// two endpoint vertices, an angled feature at each end using the Y axis
						// vector, and an extension and parallel feature relative to currentPos.
						java.util.Iterator iterator = this.adHocGuidesCurrent.iterator();
						while (true)
						{
							if (iterator.hasNext())
							{
								global::org.renleza.lib3d2.Line3Df line3Df = (org.renleza.lib3d2.Line3Df)iterator.next();
								global::org.renleza.math.Vector3Df vec0 = line3Df.getV0().vec();
								global::org.renleza.math.Vector3Df vec1 = line3Df.getV1().vec();
								global::org.renleza.math.Vector3Df vector3Df = global::org.renleza.math.Vector3Df.Y.vec();
								global::org.renleza.lib3d2.snapper.Snapper.addVertex(features, vec0, this.est);
								global::org.renleza.lib3d2.snapper.Snapper.addVertex(features, vec1, this.est);
								global::org.renleza.lib3d2.snapper.Snapper.addAngled(features, vec0, vec0, vec1, vector3Df, this.est, this.snapAngle);
								global::org.renleza.lib3d2.snapper.Snapper.addAngled(features, vec1, vec1, vec0, vector3Df, this.est, this.snapAngle);
								global::org.renleza.lib3d2.snapper.Snapper.addExtensionLineAndParallel(features, currentPos, vec0, vec1, this.est);
							}
							else
								break;
						}
					}
					
					/// <summary>
					///<para>@param pos</para>
					///<para>@param dir</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					159, 63, 98, 108, 124})]
					public override void updateEdgeUIHack(org.renleza.math.Vector3Df pos, org.renleza.math.Vector3Df dir)
					{
						// Replaces the centre gizmo with an edge gizmo at pos along dir, facing
						// the negated view vector and passing a null style.
						this.ui.removeCenterGizmo();
						this.ui.setupGizmoEdge(pos, dir, this.est.getNegatedViewVector(), null);
					}

					/// <summary>
					///<para>@param snapResults</para>
					///<para>@param obj</para>
					///<para>@return</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 214, 66, 124, 106, 35, 131})]
					public static bool containsSnapObject(global::java.util.List snapResults, global::org.renleza.lib3d2.IC3DIntersectableObject obj)
					{
						// Compares by reference and returns true at the first result whose snap
						// object is obj. Returns false for an empty list.
						java.util.Iterator iterator = snapResults.iterator();
						while (true)
						{
							if (!iterator.hasNext())
								break;
							global::org.renleza.lib3d2.snapper.SnapResult snapResult = (global::org.renleza.lib3d2.snapper.SnapResult)iterator.next();
							if ((object)snapResult.getSnapObject() == (object)obj)
								return true;
						}
						return false;
					}
					
					/// <summary>
					///<para>@param features</para>
					///<para>@param v1</para>
					///<para>@param v2</para>
					///<para>@param ctx</para>
					/// </summary>

					[LineNumberTable(new byte[] { 
					158, 199, 98, 109})]
					public static void addExtensionLine(global::java.util.Collection features, org.renleza.math.Vector3Df v1, org.renleza.math.Vector3Df v2, global::com.esri.tool.@internal.Editor3DState ctx)
					{
						// Passes a null current position, which the base helper receives in place
						// of a point for the parallel feature.
						org.renleza.lib3d2.snapper.Snapper.addExtensionLineAndParallel(features, (global::org.renleza.math.Vector3Df) null, v1, v2, ctx);
					}
					
					[LineNumberTable(new byte[] { 
					158, 198, 130, 108, 105})]
					public override void dispose()
					{
						// Releases the gizmo UI before the base class disposes its own state.
						this.ui.dispose();
						base.dispose();
					}
					
					/// <summary>
					///<para>@return the options</para>
					/// </summary>

					[LineNumberTable(880)]
					protected internal override global::org.renleza.ui.hid.IToolOptions getOptions()
					{
						// Null until the four-argument snap overload has run.
						return this.options;
					}
					
					/// <summary>
					/// Filter that includes every object it is asked about.
					/// </summary>
					internal sealed class PassAllFilter : java.lang.Object, global::org.renleza.lib3d2.IC3DIntersectionFilter
					{
						[LineNumberTable(43)]
						internal PassAllFilter()
						{
						}
						
						[LineNumberTable(46)]
						public bool include(global::org.renleza.lib3d2.IC3DIntersectableObject obj)
						{
							return true;
						}
					}
					
					/// <summary>
					/// Orders hit entries by feature. Entries whose object is a Line3Df backed by a
					/// snap feature come first, in the declaration order of the feature type enum.
					/// All other entries compare equal, so a stable sort leaves them in their
					/// earlier order.
					/// </summary>
					internal class CompareSnapObj : java.lang.Object, java.util.Comparator
					{
						/// <summary>
						/// Used to look up the feature behind each line.
						/// </summary>
						private readonly global::org.renleza.lib3d2.snapper.CESnapper snapper;
						
						[LineNumberTable(453)]
						internal CompareSnapObj(global::org.renleza.lib3d2.snapper.CESnapper snapper)
						{
							this.snapper = snapper;
						}
						
						[LineNumberTable(new byte[] { 
						159, 28, 98, 101, 110, 115, 110, 147, 103, 149, 
						103, 99, 103, 99})]
						public virtual int compare(global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry0, global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry entry1)
						{
							global::org.renleza.lib3d2.snapper.SnapFeature feature0 = (global::org.renleza.lib3d2.snapper.SnapFeature)null;
							global::org.renleza.lib3d2.snapper.SnapFeature feature1 = (global::org.renleza.lib3d2.snapper.SnapFeature)null;
							// Only Line3Df objects are looked up. For every other object the
							// feature stays null.
							if (entry0.@object is global::org.renleza.lib3d2.Line3Df)
								feature0 = this.snapper.findSnappingFeature(entry0.@object);
							if (entry1.@object is global::org.renleza.lib3d2.Line3Df)
								feature1 = this.snapper.findSnappingFeature(entry1.@object);
							if (feature0 != null && feature1 != null)
								return feature0.snapType.compareTo((java.lang.Enum)feature1.snapType);
							// An entry with a feature sorts before one without.
							if (feature0 == null && feature1 != null)
								return 1;
							if (feature0 != null && feature1 == null)
								return -1;
							return 0;
						}
						
						[LineNumberTable(453)]
						public virtual int compare(object obj1, object obj2)
						{
							// Untyped entry point used by the Java sort. The casts require every
							// element to be a hit entry.
							return this.compare((global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)obj1, (global::org.renleza.lib3d2.IC3DIntersectableObject.RayIntersectionResult.Entry)obj2);
						}
						
						bool java.util.Comparator.equals(object obj) => java.lang.Object.instancehelper_equals((object)this, obj);
					}
				}
			}
		}
	}
}
