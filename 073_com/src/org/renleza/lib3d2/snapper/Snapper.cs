/*
 * Builds and queries snapping data for a 3D editor. Subclasses fill orderedSnapResults when snap
 * is called, and the getters read its first entry as the winning snap. The static helpers turn
 * points, edges and tangents into SnapFeature guide lines. Each guide is split into two long
 * half-lines from an anchor point, and setSnapFeatures stores a copy of a feature set with
 * overlapping lines removed. A shared NULL_SNAPPER gives a no-op snapper that never finds
 * anything.
 */
using IKVM.Attributes;

using org.renleza.ui.hid;
using org.renleza.math;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;

using com.esri.tool.@internal;

using com.procedural.cemodel;

using java.util;
using java.lang;

namespace org.renleza.lib3d2.snapper
{
	public abstract class Snapper : Object, IC3DDisposable
	{
		/// <summary>
		/// Entry 0 counts as the primary snap. This getter and the other single-result getters
		/// return null when there are no results.
		/// </summary>
		[LineNumberTable(66)]
		public IC3DIntersectableObject getSnapObject()
		{
			return orderedSnapResults.isEmpty() ? null : ((SnapResult)orderedSnapResults.get(0)).getSnapObject();
		}

		[LineNumberTable(new byte[]
		{
			159, 130, 130, 127, 15
		})]
		public Vector3Df getSnapPosition ()
		{
			// A forced snap from the options wins over any result. The position comes from the
			// options' coordinates, not from the result list. getOptions may be null, for example
			// on a NullSnapper before its first snap call.
			if (this.getOptions() != null && this.getOptions().forceSnap()) {
				return new Vector3Df (this.getOptions ().xyz ());
			}
			return this.orderedSnapResults.isEmpty() ? null : ((SnapResult)this.orderedSnapResults.get(0)).getSnapPosition();
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 103, 66, 105, 136, 105,
			109, 107, 170
		})]
		public static C3DBufferGeometry.Face isFace(IC3DIntersectableObject o)
		{
			// A null argument fails both type tests and yields null.
			bool flag = o is C3DBufferGeometry.Face;
			C3DBufferGeometry.Face result;
			if (flag)
			{
				result = (C3DBufferGeometry.Face)o;
			}
			else
			{
				bool flag2 = o is IShape;
				if (flag2)
				{
					// A shape counts as a face only when its components hold exactly one face.
					// Shapes with zero or several faces give null.
					C3DBufferGeometry.Components components = ((IShape)o).getComponents();
					bool flag3 = components.getFaces().Length == 1;
					if (flag3)
					{
						result = components.getFaces()[0];
						return result;
					}
				}
				result = null;
			}
			return result;
		}

		[LineNumberTable(188)]
		public virtual bool snap(float x, float y, Vector3Df snapPositionFilter, Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, IToolOptions options)
		{
			// The filter position, length origin and length are not passed on, so this overload
			// acts exactly like the four-argument snap.
			return snap(x, y, st, options);
		}

		[LineNumberTable(new byte[]
		{
			159, 100, 98, 116
		})]
		public void setSnapAngle(double snapAngleDeg)
		{
			// Converts degrees to radians. For example, 90 becomes 1.5708, the same value the
			// constructor sets as the default.
			this.snapAngle = snapAngleDeg * 0.017453292519943295;
		}

		[LineNumberTable(70)]
		public List getSnapResults()
		{
			// Returns the live list, not a copy, so callers see later snap calls and can change
			// it.
			return this.orderedSnapResults;
		}

		[LineNumberTable(new byte[]
		{
			159, 99, 98, 111, 122
		})]
		public IShape getSnappedGeometry()
		{
			return (this.orderedSnapResults.size() > 0) ? Snapper.getSnappedGeometry((SnapResult)this.orderedSnapResults.get(0)) : null;
		}

		[LineNumberTable(63)]
		public IC3DIntersectableObject getSnapFace()
		{
			return this.orderedSnapResults.isEmpty() ? null : ((SnapResult)this.orderedSnapResults.get(0)).getSnapFace();
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 54, 161, 67, 135, 124,
			105, 127, 8, 131, 141, 99
		})]
		public static List getAllSnappedEdgeComponents(List snapResults, bool filterResults)
		{
			// When filtering is on, only edge components whose snap position lies within 0.001 of
			// the first result's position are kept. The first result is read only when some result
			// has an edge component, so an empty list never reaches get(0).
			int num = filterResults ? 1 : 0;
			ArrayList arrayList = new ArrayList();
			Iterator iterator = snapResults.iterator();
			for (;;)
			{
				bool flag = !iterator.hasNext();
				if (flag)
				{
					break;
				}
				SnapResult snapResult = (SnapResult)iterator.next();
				bool flag2 = snapResult.getSnapEdgeComponent() == null;
				if (!flag2)
				{
					bool flag3 = num == 0 || snapResult.getSnapPosition().distance(((SnapResult)snapResults.get(0)).getSnapPosition()) <= 0.001f;
					if (flag3)
					{
						// Results with no edge component were skipped above; the rest go through
						// CollectionUtilities.addIfUnique into the new list.
						CollectionUtilities.addIfUnique(arrayList, snapResult.getSnapEdgeComponent());
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Default does nothing; subclasses that build snapping features override it.
		/// </summary>
		[LineNumberTable(140)]
		public virtual void createSnappingFeatures(Set faces, List firstSnappedEdges, Vector3Df firstSnappedPosition, Vector3Df currentPoint, Vector3Df drawingPlaneNormal)
		{
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 94, 66, 100, 131, 136,
			105, 104
		})]
		public static IShape getSnappedGeometry(SnapResult result)
		{
			bool flag = result == null;
			IShape result2;
			if (flag)
			{
				result2 = null;
			}
			else
			{
				// Only containers that are IShape count as snapped geometry. Other containers give
				// null, the same as a null result.
				IC3DSuperGeometryContainer snappedContainer = result.getSnappedContainer();
				bool flag2 = snappedContainer is IShape;
				if (flag2)
				{
					result2 = (IShape)snappedContainer;
				}
				else
				{
					result2 = null;
				}
			}
			return result2;
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 106, 98, 100, 124, 109,
			100, 99, 131
		})]
		public static C3DBufferGeometry.Face getFirstSnappedFace(List snapResults)
		{
			// A null list is allowed and gives null. Otherwise the first result whose snap object
			// resolves through isFace wins, in list order.
			bool flag = snapResults != null;
			if (flag)
			{
				Iterator iterator = snapResults.iterator();
				while (iterator.hasNext())
				{
					SnapResult snapResult = (SnapResult)iterator.next();
					C3DBufferGeometry.Face face = Snapper.isFace(snapResult.getSnapObject());
					bool flag2 = face != null;
					if (flag2)
					{
						return face;
					}
				}
			}
			return null;
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 58, 65, 67, 103, 105, 131, 115, 125, 116, 120, 131,
			234, 60, 227, 70, 106, 131
		})]
		public static List findSnapObjectsIgnoreFacesnap(List snapResults, IShape g, bool filterDistancebased)
		{
			int num = filterDistancebased ? 1 : 0;
			ArrayList arrayList = new ArrayList();
			// An empty input returns null, and so does the case where nothing matches, so callers
			// must check for null rather than an empty list.
			bool flag = snapResults.size() == 0;
			List result;
			if (flag)
			{
				result = null;
			}
			else
			{
				Vector3Df snapPosition = ((SnapResult)snapResults.get(0)).getSnapPosition();
				Iterator iterator = snapResults.iterator();
				while (iterator.hasNext())
				{
					SnapResult snapResult = (SnapResult)iterator.next();
					// Geometry is compared by reference, and results that snapped to a face are
					// left out. If g is null, results whose container is not an IShape match.
					bool flag2 = Snapper.getSnappedGeometry(snapResult) == g && snapResult.getSnapFace() == null;
					if (flag2)
					{
						// When filtering, results farther than 0.001 from the first result's
						// position are dropped.
						bool flag3 = num != 0 && snapPosition.distance(snapResult.getSnapPosition()) > 0.001f;
						if (!flag3)
						{
							arrayList.add(snapResult);
						}
					}
				}
				result = ((arrayList.size() > 0) ? arrayList : null);
			}
			return result;
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 61, 98, 124, 105, 109,
			99, 100, 227, 60, 227, 70
		})]
		public static SnapResult findFirstSnapObjectIgnoreFacesnap(List snapResults, IShape g)
		{
			Iterator iterator = snapResults.iterator();
			while (iterator.hasNext())
			{
				SnapResult snapResult = (SnapResult)iterator.next();
				// Face snaps are skipped. With a null g the first non-face result is returned;
				// otherwise it must also belong to g by reference.
				bool flag = snapResult.getSnapFace() == null;
				if (flag)
				{
					bool flag2 = g != null && Snapper.getSnappedGeometry(snapResult) == g;
					if (flag2)
					{
						return snapResult;
					}
					bool flag3 = g == null;
					if (flag3)
					{
						return snapResult;
					}
				}
			}
			return null;
		}

		[LineNumberTable(60)]
		public IC3DIntersectableObject getSnapEdge()
		{
			return this.orderedSnapResults.isEmpty() ? null : ((SnapResult)this.orderedSnapResults.get(0)).getSnapEdge();
		}

		[LineNumberTable(57)]
		public IC3DIntersectableObject getSnapVertex()
		{
			return this.orderedSnapResults.isEmpty() ? null : ((SnapResult)this.orderedSnapResults.get(0)).getSnapVertex();
		}

		/// <summary>
		/// The ad hoc guide hooks below are no-ops by default, for subclasses to override.
		/// </summary>
		[LineNumberTable(141)]
		public virtual void toggleAdHocGuide()
		{
		}

		[LineNumberTable(138)]
		public virtual void findAdHocGuideCandidate(float x, float y, SnapTargets snapTargets, IToolOptions options)
		{
		}

		[LineNumberTable(139)]
		public virtual void createFeaturesOfAdHocGuides(Collection features, object @object)
		{
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 86, 98, 100, 127, 5,
			159, 7
		})]
		public static void addGlobalAxes(Collection features, Vector3Df p, Editor3DState ctx)
		{
			bool flag = p != null;
			if (flag)
			{
				// Adds guides along the x axis and the z axis through p. A null p adds nothing.
				Snapper.addSnappingFeature(features, new Vector3Df(1f, 0f, 0f), p, p, null, SnapFeature.SnapFeatureType.GLOBAL_AXIS, ctx);
				Snapper.addSnappingFeature(features, new Vector3Df(0f, 0f, 1f), p, p, null, SnapFeature.SnapFeatureType.GLOBAL_AXIS, ctx);
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 114, 98, 109, 105
		})]
		public void setSnapFeatures(Collection features)
		{
			// Copies the features into a new ArrayList, so removing duplicates does not change the
			// caller's collection.
			this.snapFeatures = new ArrayList(features);
			this.removeDuplicateSnappingFeatures();
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 80, 162, 107, 116
		})]
		public static void addAngled(Collection features, Vector3Df p, Vector3Df v1, Vector3Df v2, Vector3Df n, Editor3DState ctx, double angle)
		{
			// The guide runs perpendicular to the v1 to v2 direction within the plane with normal
			// n. It passes through p and is tagged ANGLED.
			Vector3Df direction = Snapper.calcOrthogonalVector(v1, v2, n);
			Snapper.addSnappingFeature(features, direction, p, p, v2, SnapFeature.SnapFeatureType.ANGLED, ctx);
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 79, 162, 110, 159, 3, 100, 116
		})]
		public static void addExtensionLineAndParallel(Collection features, Vector3Df p, Vector3Df v1, Vector3Df v2, Editor3DState ctx)
		{
			// For example, v1 (2,0,0) and v2 (0,0,0) give direction (1,0,0). The extension line is
			// anchored at the midpoint (1,0,0), and the parallel line runs through p only when p
			// is given.
			Vector3Df direction = v1.sub(v2).normalize();
			Snapper.addSnappingFeature(features, direction, v1.add(v2).mul(0.5f), v1, v2, SnapFeature.SnapFeatureType.LINE_EXTENSION, ctx);
			bool flag = p != null;
			if (flag)
			{
				Snapper.addSnappingFeature(features, direction, p, v1, v2, SnapFeature.SnapFeatureType.PARALLEL, ctx);
			}
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 84, 162, 111, 111, 109,
			119
		})]
		public static void addNinetyDegree(Collection features, Vector3Df p, C3DBufferGeometry.Edge e, Editor3DState ctx)
		{
			// Passes the edge's two vertices and its face normal, so the guide through p is
			// perpendicular to the edge within the face's plane.
			Vector3Df position = e.getVertex(0).getPosition(null);
			Vector3Df position2 = e.getVertex(1).getPosition(null);
			Vector3Df normal = e.getFace().getNormal();
			Snapper.addAngled(features, p, position, position2, normal, ctx, 1.5707963267948966);
		}

		[LineNumberTable(new byte[]
		{
			159, 98, 162, 127, 2, 105, 138,
			99
		})]
		public IC3DIntersectableObject getFirstSnapObjectIgnoreVertex()
		{
			// Returns the snap object of the first result without a vertex, so edge or face snaps
			// are reached past vertex hits.
			Iterator iterator = this.orderedSnapResults.iterator();
			while (iterator.hasNext())
			{
				SnapResult snapResult = (SnapResult)iterator.next();
				bool flag = snapResult.getSnapVertex() == null;
				if (flag)
				{
					return snapResult.getSnapObject();
				}
			}
			return null;
		}

		[LineNumberTable(142)]
		public virtual void updateEdgeUIHack(Vector3Df point, Vector3Df direction)
		{
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 92, 162, 100, 147
		})]
		public static void addLocalAxes(Editor3DState ctx, Collection features, Vector3Df p, Vector3Df dir)
		{
			bool flag = p != null;
			if (flag)
			{
				// Adds a guide along the given direction through p, tagged with the same
				// GLOBAL_AXIS type as the global axes. A null p adds nothing.
				Snapper.addSnappingFeature(features, dir, p, p, null, SnapFeature.SnapFeatureType.GLOBAL_AXIS, ctx);
			}
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 85, 162, 121
		})]
		public static void addNinetyDegree(Collection features, Vector3Df p, Vector3Df v1, Vector3Df v2, Vector3Df n, Editor3DState ctx)
		{
			Snapper.addAngled(features, p, v1, v2, n, ctx, 1.5707963267948966);
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 81, 130, 112, 114
		})]
		public static void addTangentParallelAndNinetyDegree(Collection features, Vector3Df lineStart, Vector3Df lineDir, Vector3Df tangentStart, Vector3Df tangentEnd, Vector3Df normalPlane, Editor3DState ctx)
		{
			// Adds the 90-degree tangent guides first, then the parallel tangent guides, into the
			// same collection.
			Snapper.addTangentNinetyDegree(features, lineStart, lineDir, tangentStart, tangentEnd, normalPlane, ctx);
			Snapper.addTangentParallel(features, lineStart, lineDir, tangentStart, tangentEnd, normalPlane, ctx);
		}

		[LineNumberTable(367)]
		public virtual List getAdhocGuides()
		{
			// Collections.emptyList is immutable; overrides supply real guides.
			return Collections.emptyList();
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 77, 130, 146, 100, 116
		})]
		public static void addExtensionLineAndParallelPoint(Collection features, Vector3Df p, Vector3Df v1, Vector3Df dir, Editor3DState ctx)
		{
			// The extension line is anchored at v1 itself, not at a midpoint. The parallel line
			// through p is added only when p is given.
			Snapper.addSnappingFeature(features, dir, v1, v1, null, SnapFeature.SnapFeatureType.LINE_EXTENSION, ctx);
			bool flag = p != null;
			if (flag)
			{
				Snapper.addSnappingFeature(features, dir, p, v1, v1, SnapFeature.SnapFeatureType.PARALLEL, ctx);
			}
		}

		[LineNumberTable(74)]
		public SnapResult getFirstSnapResult()
		{
			return this.orderedSnapResults.isEmpty() ? null : ((SnapResult)this.orderedSnapResults.get(0));
		}

		[Modifiers(Modifiers.Private)]
		[LineNumberTable(new byte[]
		{
			159, 123, 130, 135, 135, 118,
			115, 110, 134, 137, 120, 117,
			111, 134, 138, 159, 5, 127,
			4, 234, 54, 236, 57, 234,
			87, 110
		})]
		private void removeDuplicateSnappingFeatures()
		{
			// Features to drop are collected first and removed together after the loops, so the
			// indexes stay valid while scanning.
			HashSet hashSet = new HashSet();
			IntersectionUtilities.SegmentSegment3DResult segmentSegment3DResult = new IntersectionUtilities.SegmentSegment3DResult();
			// Each non-vertex feature i is compared with every later one j. Matches mark the later
			// feature. Lists with fewer than two features skip the loop.
			for (int i = 0; i < this.snapFeatures.size() - 1; i++)
			{
				SnapFeature snapFeature = (SnapFeature)this.snapFeatures.get(i);
				bool flag = snapFeature.snapType == SnapFeature.SnapFeatureType.VERTEX;
				if (!flag)
				{
					Line3Df line3Df = snapFeature.line;
					for (int j = i + 1; j < this.snapFeatures.size(); j++)
					{
						SnapFeature snapFeature2 = (SnapFeature)this.snapFeatures.get(j);
						bool flag2 = snapFeature2.snapType == SnapFeature.SnapFeatureType.VERTEX;
						if (!flag2)
						{
							Line3Df line3Df2 = snapFeature2.line;
							// The same result object is passed back in and reused for every pair.
							segmentSegment3DResult = IntersectionUtilities.segmentSegment3D(line3Df.getV0(), line3Df.getV1(), line3Df2.getV0(), line3Df2.getV1(), segmentSegment3DResult);
							bool flag3 = segmentSegment3DResult.isBelowTreshhold() && segmentSegment3DResult.type == IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR || segmentSegment3DResult.type == IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL;
							if (flag3)
							{
								hashSet.add(snapFeature2);
							}
						}
					}
				}
			}
			this.snapFeatures.removeAll(hashSet);
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 90, 98, 105, 127, 17,
			105, 105, 137, 105, 115, 105,
			115
		})]
		private static void addSnappingFeature(Collection features, Vector3Df direction, Vector3Df p0, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeature.SnapFeatureType type, Editor3DState ctx)
		{
			direction = new Vector3Df(direction);
			// The copy keeps the caller's vector unchanged. Its length becomes the larger of the
			// viewport-mapped scale at p0 and 3000. The scale is found from viewport[2] minus
			// viewport[0].
			direction.mulEq(Math.max(ctx.mapViewportToRenderScale(p0, (float)ctx.viewport[2] - (float)ctx.viewport[0]), 3000f));
			Vector3Df p2 = direction.negate(null);
			Vector3Df p3 = p0.add(direction);
			Vector3Df p4 = p0.add(p2);
			// Each guide is stored as two half-lines from p0. For example, direction (1,0,0) at
			// length 3000 gives p0 to p0+(3000,0,0) and p0 to p0-(3000,0,0).
			Line3Df line3Df = new Line3Df(p0, p3);
			features.add(new SnapFeature(line3Df, sourceObjPos1, sourceObjPos2, type));
			line3Df = new Line3Df(p0, p4);
			features.add(new SnapFeature(line3Df, sourceObjPos1, sourceObjPos2, type));
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 64, 130, 111, 105, 138, 147,
			106, 117
		})]
		public static void addTangentNinetyDegree(Collection features, Vector3Df lineStart, Vector3Df lineDir, Vector3Df tangentStart, Vector3Df tangentEnd, Vector3Df normalPlane, Editor3DState ctx)
		{
			// Averages the line direction with the tangent direction and turns it 45 degrees about
			// the plane normal. A second guide is added 90 degrees further on, so the two guides
			// are at right angles.
			Vector3Df dir = tangentStart.sub(tangentEnd).normalize();
			Vector3Df bestAverage = Snapper.getBestAverage(lineDir, dir);
			Vector3Df rotated = Snapper.getRotated45(bestAverage, normalPlane);
			Snapper.addSnappingFeature(features, rotated, lineStart, tangentStart, tangentEnd, SnapFeature.SnapFeatureType.NINETY_DEGREE_TANGENT, ctx);
			Vector3Df rotated2 = Snapper.getRotated90(rotated, normalPlane);
			Snapper.addSnappingFeature(features, rotated2, lineStart, tangentStart, tangentEnd, SnapFeature.SnapFeatureType.NINETY_DEGREE_TANGENT, ctx);
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 72, 66, 111, 105, 138, 147,
			111, 106, 149
		})]
		public static void addTangentParallel(Collection features, Vector3Df lineStart, Vector3Df lineDir, Vector3Df tangentStart, Vector3Df tangentEnd, Vector3Df normalPlane, Editor3DState ctx)
		{
			Vector3Df dir = tangentStart.sub(tangentEnd).normalize();
			Vector3Df bestAverage = Snapper.getBestAverage(lineDir, dir);
			Vector3Df rotated = Snapper.getRotated90(bestAverage, normalPlane);
			Snapper.addSnappingFeature(features, rotated, lineStart, tangentStart, tangentEnd, SnapFeature.SnapFeatureType.PARALLEL_TANGENT, ctx);
			// The second guide is added only when the tangent and the line direction differ by
			// more than about 8 degrees, that is, when their dot product is below 0.99. Turning 90
			// degrees twice about a unit normal perpendicular to the average gives the average
			// direction reversed, and it is drawn both ways.
			bool flag = dir.dot(lineDir) < 0.99f;
			if (flag)
			{
				Vector3Df rotated2 = Snapper.getRotated90(rotated, normalPlane);
				Snapper.addSnappingFeature(features, rotated2, lineStart, tangentStart, tangentEnd, SnapFeature.SnapFeatureType.PARALLEL_TANGENT, ctx);
			}
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 75, 98, 110, 106
		})]
		private static Vector3Df calcOrthogonalVector(Vector3Df p1, Vector3Df p2, Vector3Df normal)
		{
			// Crossing the normalized p1 to p2 direction with the normal gives a vector
			// perpendicular to both, which lies in the plane for an in-plane edge.
			Vector3Df vector3Df = p2.sub(p1).normalize();
			return vector3Df.cross(normal, null);
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 67, 66, 111, 176
		})]
		private static Vector3Df getBestAverage(Vector3Df dir1, Vector3Df dir2)
		{
			// If the directions point apart, dir2 is flipped before averaging, so the result stays
			// between them. For example, (1,0,0) and (0,1,0) give (0.707,0.707,0).
			bool flag = dir1.dot(dir2) >= 0f;
			Vector3Df result;
			if (flag)
			{
				result = dir1.add(dir2).normalize();
			}
			else
			{
				result = dir1.sub(dir2).normalize();
			}
			return result;
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(293)]
		private static Vector3Df getRotated90(Vector3Df dir, Vector3Df n)
		{
			// dir × n. For example, dir (1,0,0) and n (0,0,1) give (0,-1,0).
			return dir.cross(n, null);
		}

		[LineNumberTable(new byte[]
		{
			159, 68, 66, 105
		})]
		private static Vector3Df getRotated45(Vector3Df dir, Vector3Df n)
		{
			// Adds dir and its 90-degree turn, then normalizes. For example, (1,0,0) about (0,0,1)
			// gives (0.707,-0.707,0).
			Vector3Df rotated = Snapper.getRotated90(dir, n);
			return dir.add(rotated).normalize();
		}

		[LineNumberTable(new byte[]
		{
			159, 132, 130, 233, 58, 108,
			172, 177, 104
		})]
		public Snapper(Editor3DState ctx)
		{
			// Results and features start empty, so every getter returns null until a subclass
			// snaps. The default snap angle is π/2, that is, 90 degrees.
			this.orderedSnapResults = new ArrayList();
			this.snapFeatures = new ArrayList();
			this.snapAngle = 1.5707963267948966;
			this.est = ctx;
		}

		[LineNumberTable(new byte[]
		{
			159, 115, 98, 108
		})]
		public void clearSnapFeatures()
		{
			// Replaces the list rather than clearing it, so a list handed out earlier keeps its
			// contents.
			this.snapFeatures = new ArrayList();
		}

		public abstract bool snap(float f, float f2, SnapTargets st, IToolOptions ito);

		public abstract void unsnap();

		[LineNumberTable(118)]
		public virtual void dispose()
		{
		}

		protected internal abstract IToolOptions getOptions();

		[LineNumberTable(120)]
		static Snapper()
		{
			// Built with a null context; its methods never use the context.
			Snapper.NULL_SNAPPER = new Snapper.NullSnapper(null);
		}

		[Modifiers(Modifiers.Static)]
		[LineNumberTable(new byte[]
		{
			159, 87, 130, 119
		})]
		public static void addVertex(Collection features, Vector3Df v, Editor3DState ctx)
		{
			// A zero direction makes both half-lines collapse onto v. The duplicate removal skips
			// VERTEX features, so they are always kept.
			Snapper.addSnappingFeature(features, Vector3Df.ZERO, v, v, v, SnapFeature.SnapFeatureType.VERTEX, ctx);
		}

		public static Snapper NULL_SNAPPER;

		public const int SNAPPING_AREA_SIZE = 14;

		/// <summary>
		/// The "2" constants equal half of their paired sizes, 14 and 10.
		/// </summary>
		public const int SNAPPING_AREA_SIZE2 = 7;

		public const int SNAPPING_RECT_SIZE = 10;

		public const int SNAPPING_RECT_SIZE2 = 5;

		[Signature("Ljava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;")]
		protected internal List orderedSnapResults;

		[Signature("Ljava/util/ArrayList<Lorg/renleza/lib3d2/snapper/SnapFeature;>;")]
		protected internal ArrayList snapFeatures;

		[Modifiers(Modifiers.Protected)]
		protected internal Editor3DState est;

		/// <summary>
		/// In radians; setSnapAngle converts from degrees.
		/// </summary>
		protected internal double snapAngle;

		[EnclosingMethod(null, null, null)]
		internal sealed class NullSnapper : Snapper
		{
			[LineNumberTable(120)]
			internal NullSnapper(Editor3DState ctx) : base(ctx)
			{
			}

			[LineNumberTable(new byte[]
			{
				159, 111, 98, 105
			})]
			public override bool snap(float x, float y, SnapTargets snapTargets, IToolOptions options)
			{
				// Keeps the options only so getOptions can return them. No results are ever
				// produced, so getSnapPosition gives null unless these options force a snap.
				this.options = options;
				return false;
			}

			[LineNumberTable(130)]
			public override void unsnap()
			{
			}

			[LineNumberTable(134)]
			protected internal override IToolOptions getOptions()
			{
				return this.options;
			}

			private IToolOptions options;
		}
	}
}
