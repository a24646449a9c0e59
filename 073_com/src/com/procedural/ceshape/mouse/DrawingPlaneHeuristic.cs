/*
 * Keeps a drawing plane, a unit normal plus a distance term, for the first three points of a shape
 * being drawn, and maps mouse coordinates onto that plane or onto terrain. Two feeding paths
 * exist: newPointAdded (undone and redone by replacePoint) records snappedPositions and updates
 * planeNormal and planeDistance, while addNewPoint records pointPositions and pointSnapped and
 * updates only planeNormal; both advance the shared pointCount, and reset clears both. The first
 * point sets a plane from a snapped face normal or a horizontal plane, the second tilts it to
 * contain the drawn direction, and a third point with all three snapped fixes it through all
 * three. getPositionOnPlane and getPosition then turn screen coordinates into points, and
 * adjustPlaneToViewVector swaps the normal for the candidate axis that most faces the view.
 */
using IKVM.Attributes;
using IKVM.Runtime;
using System.Runtime.CompilerServices;
using java.lang;
using java.util;
using org.renleza.math;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using com.esri.tool.@internal;
using com.procedural.ceui.tools;
using com.procedural.cemodel;

namespace com.procedural.ceshape.mouse
{
	/// <summary>
	/// Per-drawing state lives in instance fields; UP_DOWN_DIR and lastTerrainMap are static and
	/// shared by every instance.
	/// </summary>
	[Modifiers(Modifiers.Super, true)]
	internal class DrawingPlaneHeuristic : Object
	{
		[LineNumberTable(75)]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public virtual Vector3Df getPositionOnPlane(float cx, float cy)
		{
			// In terrain mode the float coordinates are truncated to int by f2i and handed to
			// est.taldaFenTerrain; otherwise taldaFenPlane casts onto the stored plane and also
			// sets the cursor.
			if (!taldaFenTerrain)
			{
				return taldaFenPlane(cx, cy);
			}
			return est.taldaFenTerrain(ByteCodeHelper.f2i(cx), ByteCodeHelper.f2i(cy), false);
		}

		[LineNumberTable(new byte[]
		{
			159, 130, 130, 233, 52, 236, 69, 204, 232, 160,
			111, 236, 159, 149, 104, 105
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public DrawingPlaneHeuristic(Editor3DState est)
		{
			// Fields are built before reset runs because reset calls firstSnapResults.clear();
			// forceHorizontalPlane starts true and reset leaves it alone.
			this.planeNormal = new Vector3Df();
			this.firstSnapResults = new ArrayList();
			this.forceHorizontalPlane = true;
			this.lastPointOnPlane = new Vector3Df();
			this.est = est;
			this.reset();
		}

		[LineNumberTable(new byte[]
		{
			159, 121, 97, 70, 133, 99, 107, 143, 106, 130,
			108, 159, 0, 142, 108, 110, 114, 110, 100, 140,
			100, 159, 6, 149, 114, 125, 105, 115, 106, 100,
			127, 2, 101, 131, 127, 4, 104, 117, 105, 121,
			115, 101, 113, 113, 127, 3, 99, 159, 3, 121,
			115, 105, 137, 99, 105, 137, 102, 109, 127, 38,
			127, 16, 127, 16, 109, 111, 110, 223, 5, 111
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(ZFFLjava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;Lorg/renleza/math/Vector3Df;Z)V")]
		public virtual void newPointAdded(bool isAbstractEditTool, float cx, float cy, List snapResults, Vector3Df previousPoint, bool forcePointPosition)
		{
			// Calls from other tools are ignored completely, so pointCount does not advance for
			// them.
			if (!isAbstractEditTool)
			{
				return;
			}
			SnapResult snap = null;
			if (snapResults.size() > 0)
			{
				snap = (SnapResult)snapResults.@get(0);
			}
			// Only counts 0, 1 and 2 reach the plane logic; later calls return before
			// snappedPositions grows or pointCount is incremented, so the count stays at 3 and the
			// list holds at most 3 entries.
			if (this.pointCount > 2)
			{
				return;
			}
			// A null entry keeps snappedPositions indexed by point number, which the three-point
			// branch below depends on.
			if (snap != null && snap.getSnapPosition() != null)
			{
				this.snappedPositions.@add(new Vector3Df(snap.getSnapPosition()));
			}
			else
			{
				this.snappedPositions.@add(null);
			}
			if (this.pointCount == 0)
			{
				// A copy is kept so the second point can test whether it shares a face with the
				// first.
				this.firstSnapResults = new ArrayList(snapResults);
				Vector3Df terrainCursor = this.est.calculateTerrainCursor(cx, cy, false);
				float height = this.est.calcDefaultHeight();
				if (forcePointPosition)
				{
					// With forcePointPosition the default height becomes previousPoint's y, and
					// the terrain cursor is not passed on, so setInitialPlane builds a horizontal
					// plane at that height instead of entering terrain mode.
					height = previousPoint.c[1];
				}
				if (snap != null)
				{
					this.setInitialPlane(snap.getSnapFaceComponent(), snap.getSnapEdgeComponent(), snap.getSnapVertexComponent(), snap.getSnapPosition(), terrainCursor, height);
				}
				else
				{
					this.setInitialPlane(null, null, null, null, forcePointPosition ? null : terrainCursor, height);
				}
			}
			else if (this.pointCount == 1)
			{
				// The second point refits the plane only when the first point did not choose
				// terrain mode and this point snapped to a position.
				if (!this.taldaFenTerrain && snap != null && snap.getSnapPosition() != null)
				{
					// Saved so the plane can be put back if the refit fails or degenerates.
					float previousDistance = this.planeDistance;
					Vector3Df previousNormal = new Vector3Df(this.planeNormal);
					Set snappedFaces = CESnapper.getAllIndirectlySnappedFaces(snapResults);
					C3DBufferGeometry.Face face = null;
					Iterator iterator = snappedFaces.iterator();
					// Only the first face from the set's iterator is used, so the choice follows
					// the set's iteration order.
					if (iterator.hasNext())
					{
						face = (C3DBufferGeometry.Face)iterator.next();
					}
					// setInitialPlane resets planeNormal to Y and returns true only when it read a
					// nonzero face normal; with terrainPos null it cannot switch to terrain mode
					// here.
					if (this.setInitialPlane(face, snap.getSnapEdgeComponent(), snap.getSnapVertexComponent(), snap.getSnapPosition(), null, 0f))
					{
						Vector3Df direction = snap.getSnapPosition().sub(previousPoint).normalize();
						C3DBufferGeometry.Edge snapEdge = snap.getSnapEdgeComponent();
						// A face also hit by the first point holds both points, so its own normal
						// is taken unchanged.
						if (face != null && CESnapper.getAllIndirectlySnappedFaces(this.firstSnapResults).contains(face))
						{
							this.planeNormal = face.getNormal();
						}
						else if (snapEdge != null)
						{
							// On an edge, the normal is perpendicular to both the drawn direction
							// and the edge, so the plane contains both.
							Vector3Df position = snapEdge.getVertex(0).getPosition(null);
							Vector3Df position2 = snapEdge.getVertex(1).getPosition(null);
							this.planeNormal = direction.cross(position.sub(position2).normalize(), null).normalize();
						}
						else
						{
							// (d × n) × d strips from n its component along d, giving the normal
							// closest to n whose plane contains d; for d=(1,0,0), n=(0,1,0):
							// d×n=(0,0,1), then (0,0,1)×(1,0,0)=(0,1,0).
							this.planeNormal = direction.cross(this.planeNormal, null).cross(direction, null).normalize();
						}
						// The plane is normal·p + planeDistance = 0, so the distance is minus the
						// normal's dot with a point on it.
						this.planeDistance = -this.planeNormal.dot(snap.getSnapPosition());
						// A zero-length normal, for example from a direction parallel to the edge,
						// makes the earlier plane come back.
						if (this.planeNormal.length() == 0f)
						{
							this.planeNormal = previousNormal;
							this.planeDistance = previousDistance;
						}
					}
					else
					{
						this.planeNormal = previousNormal;
						this.planeDistance = previousDistance;
					}
				}
			}
			else if (this.pointCount == 2 && this.snappedPositions.size() == 3 && this.snappedPositions.@get(0) != null && this.snappedPositions.@get(1) != null && this.snappedPositions.@get(2) != null)
			{
				// With all three points snapped the normal is (p0−p1)×(p2−p1); p1=(0,0,0),
				// p0=(1,0,0), p2=(0,0,1) gives (0,−1,0) and distance −n·p0 = 0, the plane y=0.
				Vector3Df firstDirection = ((Vector3Df)this.snappedPositions.@get(0)).sub((Vector3Df)this.snappedPositions.@get(1)).normalize();
				Vector3Df secondDirection = ((Vector3Df)this.snappedPositions.@get(2)).sub((Vector3Df)this.snappedPositions.@get(1)).normalize();
				Vector3Df normal = firstDirection.cross(secondDirection, null);
				// Collinear or repeated points give a zero cross product and leave the plane as it
				// was.
				if (normal.length() > 0f)
				{
					this.planeNormal = normal.normalize();
					this.planeDistance = -this.planeNormal.dot((Vector3Df)this.snappedPositions.@get(0));
				}
			}
			// Incremented for every accepted call up to the third point, even when the plane did
			// not change.
			this.pointCount++;
		}

		[LineNumberTable(new byte[]
		{
			159, 126, 66, 104, 121, 121, 104, 123, 108, 108,
			110
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public virtual void reset()
		{
			this.pointCount = 0;
			// Three slots match the three-point limit enforced by addNewPoint.
			this.pointPositions = new Vector3Df[]
			{
				null,
				null,
				null
			};
			this.pointSnapped = new bool[]
			{
				false,
				false,
				false
			};
			this.taldaFenTerrain = false;
			// Back to a horizontal plane through the origin.
			this.planeNormal = new Vector3Df(0f, 1f, 0f);
			this.planeDistance = 0f;
			this.snappedPositions = new ArrayList();
			// firstSnapResults is always a list created in this class, so clearing it never
			// touches a caller's list.
			this.firstSnapResults.clear();
		}

		/// <summary>
		/// Returns the live field, so changes made by a caller alter the plane; addNewPoint also
		/// writes into it in place with set.
		/// </summary>
		[LineNumberTable(56)]
		public virtual Vector3Df getPlaneNormal()
		{
			return this.planeNormal;
		}

		/// <summary>
		/// Read by getPosition to decide between horizontal-plane projection with terrain offset
		/// and free-plane casting.
		/// </summary>
		[LineNumberTable(468)]
		public virtual bool forceHorizontalPlaneForTerrain()
		{
			return this.forceHorizontalPlane;
		}

		[LineNumberTable(new byte[]
		{
			159, 24, 65, 67, 104
		})]
		public virtual void forceHorizontalPlaneForTerrain(bool state)
		{
			this.forceHorizontalPlane = state;
		}

		[LineNumberTable(new byte[]
		{
			159, 65, 98, 100, 116, 106, 112, 106, 171, 124,
			127, 1, 100, 142, 176, 124, 116, 107
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public virtual DrawingPlaneHeuristic.PositionAndOffset getPosition(float x, float y, Vector3Df snapPos)
		{
			// A snapped position is used as is until a first point exists in horizontal mode;
			// after that it is dropped onto the drawing plane.
			if (snapPos != null)
			{
				Vector3Df positionOnPlane = (!this.forceHorizontalPlane || this.pointCount <= 0) ? snapPos : this.calcDrawingPlaneProjectionFromRendercoords(snapPos);
				// The terrain point under the plane position is computed only in horizontal mode
				// and may be null if no terrain is hit.
				Vector3Df positionOnTerrain = this.forceHorizontalPlane ? DrawingPlaneHeuristic.calcTerrainProjectionFromRendercoords(this.est, positionOnPlane) : null;
				return new DrawingPlaneHeuristic.PositionAndOffset(positionOnPlane, positionOnTerrain);
			}
			// Without a snap, in free-plane mode after a snapped first point, the mouse ray is
			// cast onto the plane; on a miss the previous hit is returned, and the returned vector
			// is the shared lastPointOnPlane object that later calls overwrite.
			if (!this.forceHorizontalPlane && this.pointCount > 0 && this.pointSnapped[0])
			{
				Vector3Df planePoint = this.est.taldaFenRenderCoordinatesPlanar((double)x, (double)y, this.getPlaneNormal(), -this.getPlaneDistance());
				if (planePoint != null)
				{
					this.lastPointOnPlane.set(planePoint);
				}
				return new DrawingPlaneHeuristic.PositionAndOffset(this.lastPointOnPlane, null);
			}
			// Fallback: the terrain point under the truncated mouse coordinates, projected onto
			// the plane in horizontal mode once a first point exists.
			Vector3Df terrainPoint = this.est.taldaFenTerrain(ByteCodeHelper.f2i(x), ByteCodeHelper.f2i(y), false);
			Vector3Df positionOnPlane2 = (this.forceHorizontalPlane && this.pointCount > 0) ? this.calcDrawingPlaneProjectionFromRendercoords(terrainPoint) : terrainPoint;
			Vector3Df positionOnTerrain2 = this.forceHorizontalPlane ? terrainPoint : null;
			return new DrawingPlaneHeuristic.PositionAndOffset(positionOnPlane2, positionOnTerrain2);
		}

		[LineNumberTable(new byte[]
		{
			159, 57, 66, 101, 130, 106, 115, 162, 189, 108,
			121, 177, 127, 4, 207, 105, 100, 141, 146, 110,
			104, 100, 141, 134, 173, 142, 104, 141, 100, 105,
			120, 176, 106, 104, 138, 125, 137, 127, 2, 117,
			101, 113, 113, 121, 99, 181, 111, 174, 134, 109,
			127, 6, 125, 157, 141, 111, 238, 69, 143
		})]
		[Signature("(ILorg/renleza/math/Vector3Df;Ljava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;)V")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void addNewPoint(int id, Vector3Df point, List snapResults)
		{
			// Ids of 3 or more are ignored without a warning and without changing pointCount.
			if (id >= 3)
			{
				return;
			}
			// Points must arrive in order 0, 1, 2; an out-of-order id only warns and leaves all
			// state unchanged.
			if (id != this.pointCount)
			{
				this.est.warning("Problem with the drawing plane heuristic");
				return;
			}
			SnapResult snap = null;
			if (snapResults != null && snapResults.size() > 0)
			{
				snap = (SnapResult)snapResults.@get(0);
			}
			if (snap != null && snap.getSnapPosition() != null)
			{
				// A snap position wins over the supplied point and marks the slot as snapped.
				this.pointPositions[this.pointCount] = snap.getSnapPosition().vec();
				this.pointSnapped[this.pointCount] = true;
			}
			else
			{
				// With no point given, the shared static lastTerrainMap supplies the position.
				this.pointPositions[this.pointCount] = ((point == null) ? DrawingPlaneHeuristic.getLastTerrainMap().vec() : point.vec());
				this.pointSnapped[this.pointCount] = false;
			}
			if (this.pointCount == 0)
			{
				if (snapResults != null)
				{
					// A null list keeps whatever firstSnapResults already held.
					this.firstSnapResults = new ArrayList(snapResults);
				}
				// The first point starts from a horizontal plane and takes the snapped face normal
				// only when one is found.
				this.planeNormal.set(Vector3Df.Y);
				if (this.pointSnapped[0])
				{
					float[] normal = DrawingPlaneHeuristic.findNormalFromSnap(snap);
					if (normal != null)
					{
						this.planeNormal.set(normal);
					}
				}
			}
			else if (this.pointCount == 1)
			{
				// Only a snapped second point tilts the plane; snap is then non-null, so
				// snap.getSnapEdgeComponent below cannot meet a null snap.
				if (this.pointSnapped[1])
				{
					Set snappedFaces = CESnapper.getAllIndirectlySnappedFaces(snapResults);
					Optional firstFace = ((Collection)snappedFaces).stream().findFirst();
					SnapResult faceSnap = snap;
					if (firstFace.isPresent())
					{
						// A face snap at the second point's position makes findNormalFromSnap read
						// that face's normal instead of the first face of an edge or vertex.
						faceSnap = new SnapResult((IC3DIntersectableObject)firstFace.@get(), SnapResult.SnapType.Face);
						faceSnap.setSnapPosition(this.pointPositions[1]);
					}
					float[] faceNormal = DrawingPlaneHeuristic.findNormalFromSnap(faceSnap);
					if (faceNormal != null)
					{
						Vector3Df normal = new Vector3Df(faceNormal);
						Vector3Df direction = this.pointPositions[1].sub(this.pointPositions[0]).normalize();
						C3DBufferGeometry.Edge snapEdge = snap.getSnapEdgeComponent();
						// Same choice as in newPointAdded: a face shared with the first point,
						// else the plane holding the edge and the direction, else the face normal
						// with its component along the direction removed.
						if (firstFace.isPresent() && CESnapper.getAllIndirectlySnappedFaces(this.firstSnapResults).contains(firstFace.@get()))
						{
							normal = ((C3DBufferGeometry.Face)firstFace.@get()).getNormal();
						}
						else if (snapEdge != null)
						{
							Vector3Df position = snapEdge.getVertex(0).getPosition(null);
							Vector3Df position2 = snapEdge.getVertex(1).getPosition(null);
							normal = direction.cross(position.sub(position2).normalize(), null);
						}
						else
						{
							normal = direction.cross(normal, null).cross(direction, null);
						}
						// Only the normal is stored; getPlaneDistance derives the distance from
						// pointPositions[0].
						if (normal.length() > 0f)
						{
							this.planeNormal = normal.normalize();
						}
					}
				}
			}
			else if (this.pointCount == 2 && this.pointSnapped[0] && this.pointSnapped[1] && this.pointSnapped[2])
			{
				// Three snapped points fix the plane through them, as in newPointAdded, unless
				// they are collinear.
				Vector3Df firstDirection = this.pointPositions[0].sub(this.pointPositions[1]).normalize();
				Vector3Df secondDirection = this.pointPositions[2].sub(this.pointPositions[1]).normalize();
				Vector3Df normal = firstDirection.cross(secondDirection, null);
				if (normal.length() > 0f)
				{
					this.planeNormal = normal.normalize();
				}
			}
			// Reached for every id that passed the order check, so the next expected id is one
			// higher.
			this.pointCount++;
		}

		[LineNumberTable(new byte[]
		{
			159, 102, 98, 127, 0, 100, 110, 147, 145
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		private Vector3Df taldaFenPlane(float x, float y)
		{
			// Uses the stored planeDistance field, not getPlaneDistance; a hit sets the EDIT
			// cursor, a miss the SELECTION cursor and returns the previous hit.
			Vector3Df planePoint = this.est.taldaFenRenderCoordinatesPlanar((double)x, (double)y, this.planeNormal, this.planeDistance);
			if (planePoint != null)
			{
				this.lastPointOnPlane.set(planePoint);
				this.est.setCursor(IToolCallback.Cursor.EDIT);
			}
			else
			{
				this.est.setCursor(IToolCallback.Cursor.SELECTION);
			}
			return this.lastPointOnPlane;
		}

		[LineNumberTable(new byte[]
		{
			159, 84, 98, 114, 103, 105, 105, 112, 104, 99,
			101, 139, 107, 104, 131, 112, 104, 106, 112, 104,
			131, 103, 117, 117, 127, 3, 108, 127, 22, 104,
			195, 100, 100, 100, 105, 139, 106, 100, 137, 100,
			169, 112, 106, 127, 18, 131, 125, 116, 131
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		private bool setInitialPlane(C3DBufferGeometry.Face snappedFace, C3DBufferGeometry.Edge snappedEdge, C3DBufferGeometry.Vertex snappedVertex, Vector3Df snappedPosition, Vector3Df terrainPos, float defaultY)
		{
			// Every false return below leaves the normal at Y; true is returned only after a
			// nonzero face normal was read.
			this.planeNormal.set(Vector3Df.Y);
			Vector3Df position = new Vector3Df();
			// Terrain but no snap: horizontal plane at the terrain height, in terrain mode.
			if (terrainPos != null && snappedPosition == null)
			{
				position = new Vector3Df(terrainPos);
				this.planeDistance = -position.c[1];
				this.taldaFenTerrain = true;
				return false;
			}
			if (snappedPosition != null)
			{
				position = new Vector3Df(snappedPosition);
			}
			else
			{
				// Neither snap nor terrain: horizontal plane at defaultY, outside terrain mode.
				this.planeDistance = -defaultY;
				this.taldaFenTerrain = false;
				return false;
			}
			this.planeDistance = -position.c[1];
			if (terrainPos != null)
			{
				Vector3Df terrainCursor = this.calcTerrainCursorFromRendercoords(snappedPosition);
				// A snap within 0.5 units of the terrain under the same screen pixel counts as
				// lying on terrain.
				if (terrainCursor != null && terrainCursor.distance(snappedPosition) < 0.5f)
				{
					this.taldaFenTerrain = true;
					return false;
				}
				if (snappedEdge != null)
				{
					Vector3Df terrainCursor0 = this.calcTerrainCursorFromRendercoords(snappedEdge.getVertex(0).getPosition(null));
					Vector3Df terrainCursor1 = this.calcTerrainCursorFromRendercoords(snappedEdge.getVertex(1).getPosition(null));
					float edgeLength = snappedEdge.getVertex(1).getPosition(null).distance(snappedEdge.getVertex(0).getPosition(null));
					// Tolerance is 20% of the edge length, so a 10-unit edge allows 2 units;
					// either end near the terrain selects terrain mode.
					float tolerance = edgeLength * 0.2f;
					if ((terrainCursor0 != null && snappedEdge.getVertex(0).getPosition(null).distance(terrainCursor0) < tolerance) || (terrainCursor1 != null && snappedEdge.getVertex(1).getPosition(null).distance(terrainCursor1) < tolerance))
					{
						this.taldaFenTerrain = true;
						return false;
					}
				}
			}
			// When no face is given, the index comes from the edge or vertex, and the vertex's
			// geometry overrides the edge's when both are set.
			int faceIndex = -1;
			C3DBufferGeometry geometry = null;
			if (snappedFace != null)
			{
				geometry = snappedFace.getGeometry();
				faceIndex = snappedFace.getIndex();
			}
			else
			{
				faceIndex = CESnapper.getFirstFaceIdx(snappedEdge, snappedVertex);
				if (snappedEdge != null)
				{
					geometry = snappedEdge.getGeometry();
				}
				if (snappedVertex != null)
				{
					geometry = snappedVertex.getGeometry();
				}
			}
			if (geometry != null && faceIndex >= 0)
			{
				float[] normals = geometry.getNormals();
				// Normals hold three floats per face, so face 4 reads entries 12 to 14; an
				// all-zero normal is rejected.
				if (normals[faceIndex * 3] == 0f && normals[faceIndex * 3 + 1] == 0f && normals[faceIndex * 3 + 2] == 0f)
				{
					return false;
				}
				this.planeNormal.set(Arrays.copyOfRange(normals, faceIndex * 3, faceIndex * 3 + 3));
				// The plane passes through the snapped position with the face normal.
				this.planeDistance = -this.planeNormal.dot(position);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Picks the candidate with the largest dot with ref, absolute when abs is set; the
		/// preferred vector, matched by reference, gets a 0.2 bonus, so 0.7 plus bonus beats 0.85;
		/// ties keep the earlier entry and an empty list gives null.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 88, 97, 67, 99, 103, 127, 1, 125, 103,
			140, 102, 100, 132, 102
		})]
		[Signature("(Ljava/util/List<Lorg/renleza/math/Vector3Df;>;Lorg/renleza/math/Vector3Df;ZLorg/renleza/math/Vector3Df;)Lorg/renleza/math/Vector3Df;")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual Vector3Df findMaxDotproduct(List vecs, Vector3Df @ref, bool abs, Vector3Df vecToPrefer)
		{
			Vector3Df best = null;
			float bestValue = -3.40282347E+38f;
			Iterator iterator = vecs.iterator();
			while (iterator.hasNext())
			{
				Vector3Df candidate = (Vector3Df)iterator.next();
				float value = abs ? Math.abs(candidate.dot(@ref)) : candidate.dot(@ref);
				if (candidate == vecToPrefer)
				{
					value = value + 0.2f;
				}
				if (value > bestValue)
				{
					bestValue = value;
					best = candidate;
				}
			}
			return best;
		}

		[LineNumberTable(new byte[]
		{
			159, 69, 66, 110, 126
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Vector3Df calcTerrainCursorFromRendercoords(Vector3Df pt)
		{
			// The point is projected to viewport coordinates and cast back onto terrain, giving
			// the terrain point under the same pixel.
			Vector3Df viewportPoint = this.est.taldaFenViewport(pt);
			return this.est.calculateTerrainCursor(viewportPoint.c[0], viewportPoint.c[1], false);
		}

		[LineNumberTable(464)]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public virtual Vector3Df calcDrawingPlaneProjectionFromRendercoords(Vector3Df pt)
		{
			// Uses getPlaneDistance, which is built from pointPositions, not the planeDistance
			// field.
			return GeometryUtilities.closestPointOnPlane(this.getPlaneNormal(), this.getPlaneDistance(), pt);
		}

		[LineNumberTable(new byte[]
		{
			159, 68, 162, 116, 104, 109, 106, 233, 60, 231,
			70
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public static Vector3Df calcTerrainProjectionFromRendercoords(Editor3DState est, Vector3Df pt)
		{
			// Looks up first, then down, from the point; the first hit wins and null means neither
			// ray found terrain.
			foreach (Vector3Df direction in DrawingPlaneHeuristic.UP_DOWN_DIR)
			{
				// A fresh info object per direction keeps a miss from reporting the previous
				// direction's hit.
				C3DIntersectionInfo info = new C3DIntersectionInfo();
				est.calculateTerrainIntersection(pt, direction, false, false, info);
				if (info.pos != null)
				{
					return info.pos;
				}
			}
			return null;
		}

		[LineNumberTable(460)]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public virtual float getPlaneDistance()
		{
			// Zero before any point; afterwards the normal's dot with the first point from
			// addNewPoint.
			return (this.pointCount <= 0) ? 0f : this.getPlaneNormal().dot(this.pointPositions[0]);
		}

		[LineNumberTable(336)]
		/// <summary>Forgets the shared terrain hit before a new drawing starts: it is back at the origin.</summary>
		internal static void md()
		{
			DrawingPlaneHeuristic.lastTerrainMap = new Vector3Df();
		}

		/// <summary>
		/// Hands out the shared static object itself.
		/// </summary>
		public static Vector3Df getLastTerrainMap()
		{
			return DrawingPlaneHeuristic.lastTerrainMap;
		}

		[LineNumberTable(new byte[]
		{
			159, 35, 98, 99, 131, 105, 104, 104, 104, 99,
			104, 105, 106, 100, 104, 101, 169, 104, 105, 159,
			15, 131, 147
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		private static float[] findNormalFromSnap(SnapResult snappedTo)
		{
			// Same face-normal lookup as the end of setInitialPlane, but the first face index
			// comes from ShapeOperationsUtils and nothing is stored.
			int faceIndex = -1;
			C3DBufferGeometry geometry = null;
			// snappedTo must not be null, since it is dereferenced at once.
			if (snappedTo.getSnapFaceComponent() != null)
			{
				C3DBufferGeometry.Face snapFaceComponent = snappedTo.getSnapFaceComponent();
				geometry = snapFaceComponent.getGeometry();
				faceIndex = snapFaceComponent.getIndex();
			}
			else
			{
				C3DBufferGeometry.Edge snapEdgeComponent = snappedTo.getSnapEdgeComponent();
				C3DBufferGeometry.Vertex snapVertexComponent = snappedTo.getSnapVertexComponent();
				faceIndex = ShapeOperationsUtils.getFirstFaceIdx(snapEdgeComponent, snapVertexComponent);
				if (snapEdgeComponent != null)
				{
					geometry = snapEdgeComponent.getGeometry();
				}
				if (snapVertexComponent != null)
				{
					geometry = snapVertexComponent.getGeometry();
				}
			}
			if (geometry != null && faceIndex >= 0)
			{
				float[] normals = geometry.getNormals();
				if (normals[faceIndex * 3] == 0f && normals[faceIndex * 3 + 1] == 0f && normals[faceIndex * 3 + 2] == 0f)
				{
					return null;
				}
				// A fresh three-float array is returned, so callers may keep it.
				return Arrays.copyOfRange(normals, faceIndex * 3, faceIndex * 3 + 3);
			}
			return null;
		}

		[LineNumberTable(60)]
		public virtual bool getTaldaFenTerrain()
		{
			return this.taldaFenTerrain;
		}

		[LineNumberTable(new byte[]
		{
			159, 123, 161, 67, 111, 122, 115
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		[Signature("(ZFFLjava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;Lorg/renleza/math/Vector3Df;)V")]
		internal virtual void replacePoint(bool isAbstractEditTool, float x, float y, List snapResults, Vector3Df previousPoint)
		{
			// Undoes the last accepted point and adds it again without forcePointPosition; with
			// snappedPositions empty the remove index is −1 and java.util.ArrayList throws.
			this.pointCount--;
			this.snappedPositions.@remove(this.snappedPositions.size() - 1);
			this.newPointAdded(isAbstractEditTool, x, y, snapResults, previousPoint, false);
		}

		[LineNumberTable(new byte[]
		{
			159, 99, 66, 103, 99, 127, 0, 113, 109, 103,
			127, 4, 107, 107, 103, 159, 5, 159, 3, 102,
			109, 120, 106, 127, 12, 142, 108, 120, 127, 13,
			127, 12, 147, 119, 119, 120, 127, 2, 122, 159,
			14, 127, 2, 159, 12, 142, 109, 105, 116
		})]
		[
			MethodImpl(MethodImplOptions.NoInlining)
		]
		public virtual void adjustPlaneToViewVector(Vector3Df viewVec, Vector3Df pointOnPlane, C3DBufferGeometry.Edge e, C3DBufferGeometry.Vertex v)
		{
			ArrayList candidates = new ArrayList();
			Vector3Df preferred = null;
			// A lone vertex on a shape uses the edge leaving it that points most along viewVec, by
			// signed dot.
			if (v != null && e == null && v.getContainer() is IShape)
			{
				Set edges = CESnapper.findEdgesFromVertex(v.getGeometry(), v, false);
				if (edges.size() > 0)
				{
					ArrayList edgeDirections = new ArrayList();
					Iterator iterator = edges.iterator();
					while (iterator.hasNext())
					{
						C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)iterator.next();
						C3DBufferGeometry.Vertex vertex = edge.getVertex(0);
						C3DBufferGeometry.Vertex vertex2 = edge.getVertex(1);
						if (vertex == v)
						{
							edgeDirections.add(vertex2.getPosition(null).sub(v.getPosition(null)).normalize());
						}
						else
						{
							edgeDirections.add(vertex.getPosition(null).sub(v.getPosition(null)).normalize());
						}
					}
					Vector3Df bestEdgeDirection = this.findMaxDotproduct(edgeDirections, viewVec, false, null);
					// Candidates: the current normal, the chosen edge direction, and their cross
					// product.
					candidates.add(new Vector3Df(this.planeNormal));
					candidates.add(bestEdgeDirection);
					candidates.add(((Vector3Df)candidates.get(0)).cross((Vector3Df)candidates.get(1), null).normalize());
					preferred = (Vector3Df)candidates.get(0);
				}
			}
			else if (e != null)
			{
				candidates.add(new Vector3Df(this.planeNormal));
				candidates.add(e.getVertex(0).getPosition(null).sub(e.getVertex(1).getPosition(null)).normalize());
				candidates.add(((Vector3Df)candidates.get(0)).cross((Vector3Df)candidates.get(1), null).normalize());
				preferred = (Vector3Df)candidates.get(0);
			}
			else
			{
				// Without edge or vertex, the candidates are the normal, normal×up and
				// normal×(normal×up).
				Vector3Df up = new Vector3Df(0f, 1f, 0f);
				Vector3Df right = new Vector3Df(1f, 0f, 0f);
				candidates.add(new Vector3Df(this.planeNormal));
				candidates.add(((Vector3Df)candidates.get(0)).cross(up, null).normalize());
				// A vertical normal makes normal×up zero, so right replaces up; the zero vector
				// stays in the list at index 1 and scores 0.
				if ((double)((Vector3Df)candidates.get(1)).length() != 0.0)
				{
					candidates.add(((Vector3Df)candidates.get(0)).cross((Vector3Df)candidates.get(1), null).normalize());
				}
				else
				{
					candidates.add(((Vector3Df)candidates.get(0)).cross(right, null).normalize());
					candidates.add(((Vector3Df)candidates.get(0)).cross((Vector3Df)candidates.get(2), null).normalize());
				}
				preferred = (Vector3Df)candidates.get(0);
			}
			// The current normal carries the 0.2 bonus, so it is replaced only by an axis facing
			// the view clearly more.
			Vector3Df best = this.findMaxDotproduct(candidates, viewVec, true, preferred);
			this.planeNormal = best;
			// The new plane goes through pointOnPlane.
			this.planeDistance = -this.planeNormal.dot(pointOnPlane);
		}

		[LineNumberTable(new byte[]
		{
			159, 68, 98, 252, 101
		})]
		static DrawingPlaneHeuristic()
		{
			// Up comes before down, so calcTerrainProjectionFromRendercoords prefers terrain above
			// the point.
			DrawingPlaneHeuristic.UP_DOWN_DIR = new Vector3Df[]
			{
				Vector3Df.Y,
				Vector3Df._Y
			};
			DrawingPlaneHeuristic.lastTerrainMap = new Vector3Df();
		}

		/// <summary>
		/// Unit normal of the plane normal·p + planeDistance = 0 used by newPointAdded,
		/// setInitialPlane and adjustPlaneToViewVector.
		/// </summary>
		private Vector3Df planeNormal;

		private float planeDistance;

		/// <summary>
		/// Set only by setInitialPlane; selects the terrain path in getPositionOnPlane and blocks
		/// the second-point refit.
		/// </summary>
		private bool taldaFenTerrain;

		/// <summary>
		/// Points accepted so far, shared by both feeding paths, at most 3.
		/// </summary>
		private int pointCount;

		/// <summary>
		/// One entry per point accepted by newPointAdded, null when that point did not snap.
		/// </summary>
		[Signature("Ljava/util/List<Lorg/renleza/math/Vector3Df;>;")]
		private List snappedPositions;

		/// <summary>
		/// Snap results of the first point, used to find faces the first and second point share.
		/// </summary>
		[Signature("Ljava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;")]
		private List firstSnapResults;

		/// <summary>
		/// Filled by addNewPoint only, one slot per id.
		/// </summary>
		private Vector3Df[] pointPositions;

		private bool[] pointSnapped;

		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private readonly Editor3DState est;

		private bool forceHorizontalPlane;

		/// <summary>
		/// One object updated in place and returned by casts onto the plane.
		/// </summary>
		private Vector3Df lastPointOnPlane;

		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		private static readonly Vector3Df[] UP_DOWN_DIR;

		/// <summary>
		/// Private, and assigned only by md and the static constructor.
		/// </summary>
		private static Vector3Df lastTerrainMap;

		/// <summary>
		/// positionOnTerrain is null whenever horizontal-plane mode is off.
		/// </summary>
		[InnerClass(null, Modifiers.Public | Modifiers.Static)]
		[Modifiers(Modifiers.Super, true)]
		internal class PositionAndOffset : Object
		{
			[LineNumberTable(new byte[]
			{
				159, 135, 130, 105, 104, 104
			})]
			[
				MethodImpl(MethodImplOptions.NoInlining)
			]
			public PositionAndOffset(Vector3Df positionOnPlane, Vector3Df positionOnTerrain)
			{
				this.positionOnPlane = positionOnPlane;
				this.positionOnTerrain = positionOnTerrain;
			}

			[Modifiers(Modifiers.Public | Modifiers.Final)]
			public readonly Vector3Df positionOnPlane;

			[Modifiers(Modifiers.Public | Modifiers.Final)]
			public readonly Vector3Df positionOnTerrain;
		}
	}
}
