/*
 * Finds the point an editing tool should snap to near a cursor position and shows gizmos for what
 * was hit. Snap picks scene components in a small square around the cursor and adds hits on guide
 * lines kept in snapFeatures. It then filters and orders those hits and picks one winner, roughly
 * vertex before edge before guide line before face. The winner and compatible hits go into
 * orderedSnapResults, where their positions are refined and crossing guide lines can be merged
 * into one point. CreateSnappingFeatures must build the guide lines beforehand; they stay in
 * snapFeatures until ClearSnappingFeatures disposes them. The UI handles are created lazily on the
 * first Snap and hidden again at the start of every call; Unsnap and Dispose tear them down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.esri.lib3d.buffers;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;

namespace com.esri.lib3d.snapper
{
	internal sealed class PushPullSnapper : Snapper
	{
		/// <summary>
		/// Full width in pixels of the pick square; the code itself works with the half size
		/// SNAPPING_AREA_SIZE2 and doubles it.
		/// </summary>
		internal const int SNAPPING_AREA_SIZE = 14;

		/// <summary>
		/// Full width in pixels of the snap rectangle; SnapRect draws it as ±SNAPPING_RECT_SIZE2
		/// around the projected point.
		/// </summary>
		internal const int SNAPPING_RECT_SIZE = 10;

		/// <summary>
		/// Half of SNAPPING_AREA_SIZE; it also sets the edge-centre threshold and the sizes of the
		/// centre and vertex glyphs.
		/// </summary>
		internal static readonly int SNAPPING_AREA_SIZE2 = 7;

		internal static readonly int SNAPPING_RECT_SIZE2 = 5;

		/// <summary>
		/// Static scratch vectors shared by every instance; a value written into one must be used
		/// or copied before the next call writes into it.
		/// </summary>
		private static readonly Vector3Df[] tmpVecs = new Vector3Df[3] {new Vector3Df(), new Vector3Df(), new Vector3Df()};

		/// <summary>
		/// Integer handles handed out by est; 0 means not yet created, and uiSnapRect alone is
		/// tested to decide whether all of them exist. Each *Root is the node that gets added to or
		/// removed from a render layer.
		/// </summary>
		private int uiSnapRectRoot;

		private int uiSnapLineRoot;

		private int uiSnapRect;

		private int uiSnapLine;

		private int uiFeatureSnapLine1;

		private int uiFeatureSnapLine2;

		private int uiFeatureSnapLine1Root;

		private int uiFeatureSnapLine2Root;

		private int uiFeatureCenterRoot;

		private int uiFeatureEdgeRoot;

		private int uiFeatureVertex;

		private int uiFeatureVertexRoot;

		/// <summary>
		/// Index 0 belongs to the winner's guide line and index 1 to the second line found by
		/// CombineSnapResults.
		/// </summary>
		private readonly int[] uiFeatureArcs = new int[2];

		private readonly int[] uiFeatureArcsRoot = new int[2];

		/// <summary>
		/// Two nodes of four lines each, drawn by InitParallelGlyph as two short bars at each end.
		/// </summary>
		private readonly int[] uiFeatureSnapParallel = new int[2];

		/// <summary>
		/// Options from the most recent Snap call, exposed through Options.
		/// </summary>
		private ToolOptions options;

		internal PushPullSnapper(Editor3DState est) : base(est)
		{
		}

		/// <summary>
		/// No position filter and no preserved length; the NaN length is never read because the
		/// origin is null.
		/// </summary>
		internal override bool Snap(float x, float y, SnapTargets snapTargets, ToolOptions options)
		{
			return Snap(x, y, null, null, float.NaN, snapTargets, options);
		}

		/// <summary>
		/// Returns true when a target is chosen; on false every gizmo stays hidden because
		/// Initialize has already cleared them.
		/// </summary>
		internal override bool Snap(float x, float y, Vector3Df snapPositionFilter, Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, ToolOptions options)
		{
			// Initialize must run before anything else, as it creates the UI on the first call and
			// discards results and gizmos from the previous call.
			this.options = options;
			Initialize();
			// With ALLOW_DISABLE set, the alternative option turns snapping off for this call.
			if (st.IsSnappingTo(SnapTargets.SnapTarget.ALLOW_DISABLE) && options.IsAlternative)
			{
				return false;
			}

			// pick components
			int x0 = (int) x - SNAPPING_AREA_SIZE2;
			// Top-left corner of the pick square, e.g. cursor (100.6, 50.2) gives (93, 43) and a
			// square reaching (107, 57).
			int y0 = (int) y - SNAPPING_AREA_SIZE2;
			// Components, frustum and pick matrix all use the same square, so the later
			// intersection tests agree with the pick.
			RayIntersectionResult rir = est.PickComponents(x0, y0, SNAPPING_AREA_SIZE2 * 2, SNAPPING_AREA_SIZE2 * 2);
			float[][] frustum = est.GetPickFrustum(x0, y0, SNAPPING_AREA_SIZE2 * 2, SNAPPING_AREA_SIZE2 * 2);
			float[] frustumMat = est.GetPickMatrix(x0, y0, SNAPPING_AREA_SIZE2 * 2, SNAPPING_AREA_SIZE2 * 2);
			Vector3Df viewOrigin = new Vector3Df();
			Vector3Df viewDirection = new Vector3Df();
			// The view ray runs through the exact float cursor position, not the rounded square
			// corner.
			est.GetViewRay(x, y, viewOrigin, viewDirection);
			// Guide lines are intersected one by one against the view ray with the pick matrix,
			// all into the shared rirf. The hits then go through CheckAgainstFrustum with the pick
			// frustum before being appended to rir.
			if (snapFeatures != null && st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES))
			{
				RayIntersectionResult rirf = new RayIntersectionResult();
				foreach (SnapFeature f in snapFeatures)
				{
					est.GetRayIntersection(f.obj, frustumMat, IntersectionModeRay.OBJECT, viewOrigin, viewDirection, rirf);
				}
				C3DObjectSet.CheckAgainstFrustum(frustum, rirf);
				rir.data.AddRange(rirf.data);
			}

			// only snap to center if mouse click on edge
			IList<C3DBufferGeometry.Edge> edgesSnappingToCenter = new List<C3DBufferGeometry.Edge>();
			// For each edge hit, the edge midpoint is compared with the hit point. If it lies
			// within SNAPPING_AREA_SIZE2 pixels mapped to world size at the hit, the hit moves to
			// the midpoint and the edge is recorded. E.g. edge (0,0,0)-(2,0,0), hit (1.05,0,0),
			// threshold 0.1: distance 0.05 < 0.1, so the hit becomes (1,0,0).
			if (st.IsSnappingTo(SnapTargets.SnapTarget.CENTER))
			{
				foreach (RayIntersectionResult.Entry e in rir.data)
				{
					C3DBufferGeometry.Edge edge = e.obj as C3DBufferGeometry.Edge;
					if (edge != null)
					{
						// Sum of both endpoints, halved on the next line.
						Vector3Df edgeCenter = edge.GetVertex(0).GetPosition(tmpVecs[0]).Add(edge.GetVertex(1).GetPosition(tmpVecs[1]), tmpVecs[2]);
						edgeCenter.Mul(0.5f, edgeCenter);
						float threshold = est.MapViewportToRenderScale(e.isect, SNAPPING_AREA_SIZE2);
						if (e.isect.Distance(edgeCenter) < threshold)
						{
							// The entry is changed in place, so every later step sees the centre
							// as this edge's hit point.
							e.isect.Set(edgeCenter);
							// Remembered so the centre glyph appears if this edge ends up as the
							// winner.
							edgesSnappingToCenter.Add(edge);
						}
					}
				}
			}

			//Remove entries that are not aligned to the mouse cursor
			if (snapPositionFilter != null)
			{
				// Keeps only hits within 0.001 of snapPositionFilter. Removals are collected first
				// so rir.data is not changed while it is being enumerated.
				HashSet<RayIntersectionResult.Entry> entriesToRemove = new HashSet<RayIntersectionResult.Entry>();
				foreach (RayIntersectionResult.Entry e in rir.data)
				{
					if (e.isect.Distance(snapPositionFilter) > 0.001f)
					{
						entriesToRemove.Add(e);
					}
				}
				rir.data.RemoveAll(entriesToRemove);
			}

			// Sorting by the view ray must run before the feature sort; the feature sort is stable,
			// so entries of equal rank keep their view-ray order.
			rir.SortEntries(viewOrigin, viewDirection, false);
			if (snapFeatures != null && st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES)) // Order elements according to their snappingFeature type
			{
				// Guide-line hits move ahead of all others, ranked by snapType; the list is
				// refilled in place because later steps read rir.data.
				List<RayIntersectionResult.Entry> sortedEntries = rir.data.OrderBy(e => e, new ComparatorAnonymousInnerClass(this)).ToList();
				rir.data.Clear();
				rir.data.AddRange(sortedEntries);
			}

			//Remove components that would break a preserved length constraint
			if (preserveLengthOrigin != null)
			{
				// May drop entries and may move edge hits onto the sphere of radius
				// preserveLength, so it runs before the winner is chosen.
				PreserveLength(rir, preserveLengthOrigin, preserveLength, frustumMat);
			}
			// Filter returns its argument unchanged, so winningRir is rir itself.
			RayIntersectionResult winningRir = Filter(rir);
			SnapResult snapResultHighestPrio = GetHighestPrioritySnapObject(winningRir, st);
			if (snapResultHighestPrio != null)
			{
				// The winner goes in first, so orderedSnapResults[0] is the winner; the others
				// skip the winner's object. The cast requires orderedSnapResults to hold a
				// List<SnapResult> at run time.
				orderedSnapResults.Add(snapResultHighestPrio);
				((List<SnapResult>) orderedSnapResults).AddRange(GetAllValidSnapObject(winningRir, snapResultHighestPrio.SnapObject, st));

				if (snapFeatures != null && st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES))
				{
					// check for combined snapping feature and update the UI if any
					IC3DIntersectableObject edgeLock2 = CombineSnapResults(snapResultHighestPrio, preserveLengthOrigin, preserveLength);

					// A handle of 0 means "no line", which InitFeatureGizmos skips.
					bool RenderFeature1 = false;
					bool RenderFeature2 = false;
					int lineSnapFeature0 = 0;
					int lineSnapFeature1 = 0;
					if (est.IsLine(Editor3DState.ToHandle(snapResultHighestPrio.SnapEdge)))
					{
						int line1 = Editor3DState.ToHandle(snapResultHighestPrio.SnapEdge);
						lineSnapFeature0 = line1;
						RenderFeature1 = true;
						est.SetPointsTo(uiFeatureSnapLine1, line1);
					}
					// A second guide line exists only when CombineSnapResults found a crossing
					// with the winner.
					if (est.IsLine(Editor3DState.ToHandle(edgeLock2)))
					{
						int line2 = Editor3DState.ToHandle(edgeLock2);
						lineSnapFeature1 = line2;
						RenderFeature2 = true;
						est.SetPointsTo(uiFeatureSnapLine2, line2);
					}
					InitFeatureGizmos(lineSnapFeature0, lineSnapFeature1, snapResultHighestPrio.SnapPosition);
					SetUIFeatureSnapLines(RenderFeature1, RenderFeature2);

					// center line intersection
					if (CollectionsExtension.ContainsObject<C3DBufferGeometry.Edge>(edgesSnappingToCenter, snapResultHighestPrio.SnapEdge))
					{
						// Draws an X whose arms reach 14 viewport pixels from the projected point
						// in each direction.
						InitCenterGlyph(snapResultHighestPrio.SnapPosition, SNAPPING_AREA_SIZE2 * 2);
						UIFeatureGizmosCenter = true;
					}
					else
					{
						// The centre glyph is off here; the edge glyph is shown only for mesh
						// edges, so for guide lines it stays hidden as Initialize left it.
						UIFeatureGizmosCenter = false;

						// show edge 
						if (snapResultHighestPrio.SnapEdge is C3DBufferGeometry.Edge)
						{
							// Edge direction is normalised before InitEdgeGlyph scales it.
							InitEdgeGlyph(snapResultHighestPrio.SnapPosition, ((C3DBufferGeometry.Edge) snapResultHighestPrio.SnapEdge).GetDirection(null).Normalize(), est.NegatedViewVector);
							UIFeatureGizmosEdge = true;
						}
					}
				}

				// get current position from the highest priority snap result
				Vector3Df p = snapResultHighestPrio.SnapPosition;

				// override the SnappingResult's position if the cursor is hovering a vertex or edge for more precision
				Vector3Df v = est.TaldaFenViewport(p);
				// The new ray runs through the winner's projected position rather than the cursor.
				// Face and edge results each take the first hit of that ray against their own
				// object, which puts them under the winner. p keeps the winner's earlier position,
				// because the loop replaces SnapPosition instead of changing the vector p refers
				// to.
				est.GetViewRay(v.c[0], v.c[1], viewOrigin, viewDirection);
				// Vertex results match neither branch and keep their positions.
				foreach (SnapResult sr in orderedSnapResults)
				{
					if (sr.SnapFace != null)
					{
						RayIntersectionResult pickResult = new RayIntersectionResult();
						sr.SnapFace.GetRayIntersection(frustumMat, IntersectionModeRay.OBJECT, viewOrigin, viewDirection,
							pickResult);
						if (pickResult.data.Count > 0)
						{
							sr.SnapPosition = pickResult.data[0].isect;
						}
					}
					else if (sr.SnapEdge != null)
					{
						RayIntersectionResult pickResult = new RayIntersectionResult();
						sr.SnapEdge.GetRayIntersection(frustumMat, IntersectionModeRay.COMPONENTS, viewOrigin,
							viewDirection, pickResult);
						if (pickResult.data.Count > 0)
						{
							sr.SnapPosition = pickResult.data[0].isect;
						}
					}
				}

				// remove inconsistent snapping results based on new snapping positions
				for (int i = 1; i < orderedSnapResults.Count; i++)
				{
					// Index 0, the winner, is never tested; any other result more than 0.01 from p
					// is dropped. i-- rechecks the entry that shifted into slot i. E.g. distances
					// 0.005 and 0.2 keep the first and drop the second.
					if (p.Distance(orderedSnapResults[i].SnapPosition) > 0.01f)
					{
						orderedSnapResults.RemoveAt(i);
						i--;
					}
				}

				// If snapping to a corner, add the arc
				if (orderedSnapResults[0].SnapVertex != null)
				{
					// Arc around the projected vertex with a radius of 14 viewport pixels.
					InitVertexGlyph(snapResultHighestPrio.SnapPosition, SNAPPING_AREA_SIZE2 * 2);
					UIFeatureGizmosVertex = true;
				}
				else
				{
					UIFeatureGizmosVertex = false;
				}

				// update UI
				SnapRect = snapResultHighestPrio.SnapPosition;
				// The rectangle is always positioned, but it is only visible after
				// SetUIObjects(true, …), which only the guide-line branch of
				// GetHighestPrioritySnapObject calls. Its colour depends on whether the winner's
				// SnapObject is set.
				est.SetStyle(uiSnapRect, snapResultHighestPrio.SnapObject != null ? Style.COL_HIGHLIGHT : Style.COL_HOVER_INVALID);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the same instance untouched; Snap relies on that only for the variable it
		/// assigns.
		/// </summary>
		internal static RayIntersectionResult Filter(RayIntersectionResult rir)
		{
			return rir;
		}


		/// <summary>
		/// Everything is created once, guarded by uiSnapRect == 0; Dispose sets it back to 0, so
		/// the next call creates the elements again. The part after the guard runs on every call
		/// and hides all results.
		/// </summary>
		private void Initialize()
		{
			if (uiSnapRect == 0)
			{
				// VIEWPORT style: SnapRect gives this quad viewport coordinates with z = 0.
				uiSnapRect = est.CreateQuad(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.VIEWPORT));
				uiSnapLine = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT));
				uiSnapRectRoot = est.CreateNode(uiSnapRect);
				uiSnapLineRoot = est.CreateNode(uiSnapLine);

				uiFeatureSnapLine1 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.WIDE, Style.DASH));
				uiFeatureSnapLine2 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.WIDE, Style.DASH));
				uiFeatureSnapLine1Root = est.CreateNode(uiFeatureSnapLine1);
				uiFeatureSnapLine2Root = est.CreateNode(uiFeatureSnapLine2);

				uiFeatureArcs[0] = est.CreateArc(StyleUtils.Set(Style.COL_HIGHLIGHT));
				uiFeatureArcs[1] = est.CreateArc(StyleUtils.Set(Style.COL_HIGHLIGHT));
				uiFeatureArcsRoot[0] = est.CreateNode(uiFeatureArcs[0]);
				uiFeatureArcsRoot[1] = est.CreateNode(uiFeatureArcs[1]);

				// InitParallelGlyph reads children 0 and 1 for one end and children 2 and 3 for
				// the other.
				for (int i = 0; i < 2; i++)
				{
					int line1 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT));
					int line2 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT));
					int line3 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT));
					int line4 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT));
					uiFeatureSnapParallel[i] = est.CreateNode(line1, line2, line3, line4);
				}

				// Two viewport lines that InitCenterGlyph crosses into an X.
				int center1 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.VIEWPORT));
				int center2 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.VIEWPORT));
				uiFeatureCenterRoot = est.CreateNode(center1, center2);

				// Two wide lines that InitEdgeGlyph places on either side of the edge.
				int edge1 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.WIDE));
				int edge2 = est.CreateLine(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.WIDE));
				uiFeatureEdgeRoot = est.CreateNode(edge1, edge2);

				uiFeatureVertex = est.CreateArc(StyleUtils.Set(Style.COL_HIGHLIGHT, Style.VIEWPORT));
				uiFeatureVertexRoot = est.CreateNode(uiFeatureVertex);
			}

			// Results and gizmos from the previous call are discarded here.
			orderedSnapResults.Clear();
			UIFeatureGizmosCenter = false;
			UIFeatureGizmosVertex = false;
			UIFeatureGizmosEdge = false;
			est.Remove(uiSnapRectRoot, est.VIEWPORT_LINE);
			est.Remove(uiSnapLineRoot, est.RENDER_LINE);
			SetUIFeatureSnapLines(false, false);
			SetUIFeatureGizmos(false, false, false, false);
		}


		/// <summary>
		/// Does nothing before the first Snap. Unlike Initialize it also clears the guide lines, so
		/// CreateSnappingFeatures must run again before feature snapping works.
		/// </summary>
		internal override void Unsnap()
		{
			if (uiSnapRect == 0)
			{
				return;
			}
			est.Remove(uiSnapRectRoot, est.VIEWPORT_LINE);
			est.Remove(uiSnapLineRoot, est.RENDER_LINE);
			SetUIFeatureSnapLines(false, false);
			ClearSnappingFeatures();
			orderedSnapResults.Clear();
			SetUIFeatureGizmos(false, false, false, false);
			UIFeatureGizmosCenter = false;
			UIFeatureGizmosVertex = false;
			UIFeatureGizmosEdge = false;
		}

		/// <summary>
		/// Collects every other hit that IsValidObject accepts, that yields a result and whose kind
		/// is enabled, in rir.data order. The winner's object is skipped by reference comparison.
		/// </summary>
		private IList<SnapResult> GetAllValidSnapObject(RayIntersectionResult rir, object objToIgnore, SnapTargets st)
		{
			IList<SnapResult> result = new List<SnapResult>();
			foreach (RayIntersectionResult.Entry e in rir.data)
			{
				IC3DIntersectableObject o = e.obj;
				if (o != objToIgnore && st.IsValidObject(o))
				{
					SnapResult r = GetSnapResultFromObject(o, e.isect, st);
					if (r != null && IsValid(st, o))
					{
						result.Add(r);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// An object counts only if its kind is enabled: faces with FACES, vertices and edges with
		/// SHAPE, guide lines with FEATURES.
		/// </summary>
		internal bool IsValid(SnapTargets st, IC3DIntersectableObject o)
		{
			return st.IsSnappingTo(SnapTargets.SnapTarget.FACES) && IsFace(o) != null || st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE) && o is C3DBufferGeometry.Vertex || st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE) && o is C3DBufferGeometry.Edge || st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES) && est.IsLine(Editor3DState.ToHandle(o));
		}

		/// <summary>
		/// Keeps only hits consistent with lying preserveLength away from preserveLengthOrigin.
		/// Single-vertex hits must be within 0.001 of that distance; e.g. length 2 keeps 2.0005 and
		/// drops 2.01. Two-vertex objects must cross the sphere at a point that passes the clip
		/// test. Providers with other vertex counts, and objects that are not vertex providers, are
		/// left alone.
		/// </summary>
		private static void PreserveLength(RayIntersectionResult rir, Vector3Df preserveLengthOrigin, float preserveLength, float[] frustumMat)
		{
			// Remove entries that break a preserved screen scaling constraint
			HashSet<RayIntersectionResult.Entry> toRemove = new HashSet<RayIntersectionResult.Entry>();
			foreach (RayIntersectionResult.Entry e in rir.data)
			{
				if (e.obj is IC3DVertexProvider vp)
				{
					if (vp.VertexCount == 1)
					{
						if (Math.Abs(e.isect.Distance(preserveLengthOrigin) - preserveLength) > 0.001)
						{
							toRemove.Add(e);
						}
					}
					else if (vp.VertexCount == 2)
					{
						float[] vertexData = new float[vp.VertexCount * 3];
						vp.CopyVertices(vertexData, 0);
						Vector3Df p0 = new(vertexData[0], vertexData[1], vertexData[2]);
						Vector3Df p1 = new(vertexData[3], vertexData[4], vertexData[5]);
						bool snapped = false;
						// check segment-sphere intersection first
						IntersectionUtilities.SegmentSphereResult segmentIsect = IntersectionUtilities.SegmentSphere3D(p0, p1, preserveLengthOrigin, preserveLength);
						if (segmentIsect.type != IntersectionUtilities.SegmentSphereResult.Type.NONE)
						{
							foreach (Vector3Df p in segmentIsect.intersecions)
							{
								// need to project to clip space
								float[] p_clip = new float[3];
								// The crossing counts only if OverlapUtilities.PointBox3D accepts
								// the point, transformed by the pick matrix, against pos (all
								// zero) and size (all one).
								Utilities3D.ApplyMatrix(frustumMat, p.c, 0, p_clip);
								float[] pos = new float[3];
								float[] size = new[] { 1f, 1f, 1f };
								if (OverlapUtilities.PointBox3D(pos, size, p_clip))
								{
									// Moves the hit onto the first accepted crossing so later
									// steps snap there.
									e.isect.Set(p);
									snapped = true;
									break;
								}
							}
						}
						if (!snapped)
						{
							toRemove.Add(e);
						}
					}
				}
			}
			rir.data.RemoveAll(toRemove);
		}

		/// <summary>
		/// Three passes over the ordered hits. The first records the earliest face and may return a
		/// vertex. The second may return an edge and the third a guide line, but only if no face
		/// was seen, or the object belongs to that face, or it is not behind the face in the order.
		/// Otherwise the face wins, and null means nothing qualified. Each return also sets the
		/// rectangle and line visibility.
		/// </summary>
		private SnapResult GetHighestPrioritySnapObject(RayIntersectionResult rir, SnapTargets st)
		{
			C3DBufferGeometry.Face snappedFace = null;
			Vector3Df faceIntPnt = null;
			int faceIdx = -1;
			// iterate to get priority for faces
			foreach (RayIntersectionResult.Entry e in rir.data)
			{
				IC3DIntersectableObject o = e.obj;
				if (st.IsValidObject(o))
				{
					// Only the first valid face is kept, together with its index in the list.
					if (st.IsSnappingTo(SnapTargets.SnapTarget.FACES) && snappedFace == null)
					{
						snappedFace = IsFace(o);
						if (snappedFace != null)
						{
							faceIntPnt = e.isect;
							faceIdx = rir.data.IndexOf(e);
						}
					} if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
					{
						// A vertex wins at once if no face came before it or it belongs to that
						// face. The face test above also runs on the same entry.
						if (o is C3DBufferGeometry.Vertex v)
						{
							if (snappedFace == null || HasFaceVertex(snappedFace, v))
							{
								SetUIObjects(false, false);
								// GetSnapResultFromObject uses v.Position for vertices, so the
								// scratch vector tmpVecs[0] is not kept.
								return GetSnapResultFromObject(o, v.GetPosition(tmpVecs[0]), st);
							}
						}
					}
				}
			}

			// edges
			foreach (RayIntersectionResult.Entry e in rir.data)
			{
				IC3DIntersectableObject o = e.obj;
				if (st.IsValidObject(o) && st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
				{
					if (o is C3DBufferGeometry.Edge edge)
					{
						// E.g. with the face at index 3, an edge at index 2 qualifies whatever its
						// face, but an edge at index 5 only if it lies on that face.
						if (snappedFace == null || edge.Face == snappedFace || rir.data.IndexOf(e) <= faceIdx)
						{
							C3DBufferGeometry.Edge edge0 = edge;
							float[] p0 = edge0.GetVertex(0).Position.c;
							float[] p1 = edge0.GetVertex(1).Position.c;
							// Lays the highlight line along the edge in world space, coloured by
							// IsValidSnap.
							SetLine(uiSnapLine, p0[0], p0[1], p0[2], p1[0], p1[1], p1[2]);
							est.SetStyle(uiSnapLine, st.IsValidSnap(o) ? Style.COL_HIGHLIGHT : Style.COL_HOVER_INVALID);
							SetUIObjects(false, true);
							return GetSnapResultFromObject(o, e.isect, st);
						}
					}
				}
			}

			// snap to features
			foreach (RayIntersectionResult.Entry e in rir.data)
			{
				IC3DIntersectableObject o = e.obj;
				if (st.IsValidObject(o) && st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES) && est.IsLine(Editor3DState.ToHandle(o)))
				{
					// A guide line must not be behind the recorded face in the order.
					if (snappedFace == null || rir.data.IndexOf(e) <= faceIdx)
					{
						SetUIObjects(true, false);
						return GetSnapResultFromObject(o, e.isect, st);
					}
				}
			}

			// No vertex, edge or guide line qualified, so the face is the fallback.
			if (faceIntPnt != null)
			{
				SetUIObjects(false, false);
				return GetSnapResultFromObject(snappedFace, faceIntPnt, st);
			}

			return null;
		}

		//Merge every snapping results with current position into one
		internal IC3DIntersectableObject CombineSnapResults(SnapResult highestPriority, Vector3Df preserveLengthOrigin, float preserveLength)
		{
			// If there is no matching snap at all, no point in continuing then
			if (orderedSnapResults.Count < 2)
			{
				return null;
			}

			// Check for null and type
			IC3DIntersectableObject faceToRestrictTo = orderedSnapResults[0].SnapEdge;
			if (faceToRestrictTo == null || !(faceToRestrictTo is IC3DVertexProvider) || highestPriority == null || (highestPriority.SnapEdge == null))
			{
				return null;
			}

			// Check if its a line
			IC3DVertexProvider vertexProv = (IC3DVertexProvider) faceToRestrictTo;
			// Only two-vertex providers are segments that can cross another segment.
			if (vertexProv.VertexCount != 2)
			{
				return null;
			}

			// Get first edges vertices
			float[] vertexData = new float[vertexProv.VertexCount * 3];
			vertexProv.CopyVertices(vertexData, 0);
			Vector3Df v0 = new(vertexData[0], vertexData[1], vertexData[2]);
			Vector3Df v1 = new(vertexData[3], vertexData[4], vertexData[5]);
			Vector3Df recVector0;
			Vector3Df recVector1;
			IntersectionUtilities.SegmentSegment3DResult rec = new IntersectionUtilities.SegmentSegment3DResult();

			// Find a single match
			for (int i = 1; i < orderedSnapResults.Count; i++)
			{
				IC3DIntersectableObject snapLockEdge = orderedSnapResults[i].SnapEdge;

				if (snapLockEdge != null && snapLockEdge is IC3DVertexProvider providerToCheck &&
				    providerToCheck.VertexCount == 2)
				{
					float[] vertexChecker = new float[providerToCheck.VertexCount * 3];
					providerToCheck.CopyVertices(vertexChecker, 0);
					recVector0 = new Vector3Df(vertexChecker[0], vertexChecker[1], vertexChecker[2]);
					recVector1 = new Vector3Df(vertexChecker[3], vertexChecker[4], vertexChecker[5]);

					// if the lines are not parallel, find the closest point on both lines
					if (!(Math.Abs(v0.Sub(v1).Normalize().Dot(recVector0.Sub(recVector1).Normalize())) > 0.9f))
					{
						IntersectionUtilities.SegmentSegment3D(v0, v1, recVector0, recVector1, rec);
						// The segments must meet within 0.001 somewhere other than at a shared
						// vertex; rec is reused across iterations.
						if (rec.IsBelowTreshhold(0.001f) && rec.type != IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX)
						{
							// With a preserved length, the crossing must also lie at that distance
							// within 0.001.
							if (preserveLengthOrigin == null || !(Math.Abs(rec.p0.Distance(preserveLengthOrigin) - preserveLength) > 0.001))
							{
								// The copy is made before the loop reassigns SnapPosition on
								// orderedSnapResults[0], so every result is compared with the same
								// point.
								Vector3Df initialLockedPosition = new(orderedSnapResults[0].SnapPosition);
								//Interpolate the point between the two lines
								foreach (SnapResult snap in orderedSnapResults)
									if (snap.SnapPosition.Distance(initialLockedPosition) < 0.001f)
										snap.SnapPosition = rec.p0;
								//Return the other edge
								return (IC3DIntersectableObject) snapLockEdge;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a result by object kind, tested in order vertex, edge, face, guide line, and
		/// returns null for anything else. A vertex takes its own Position and ignores isect. The
		/// object is stored only when IsValidSnap accepts it, so a result can carry a position with
		/// no object.
		/// </summary>
		internal SnapResult GetSnapResultFromObject(IC3DIntersectableObject o, Vector3Df isect, SnapTargets st)
		{
			if (o is C3DBufferGeometry.Vertex v)
			{
				SnapResult n = new SnapResult();
				n.SnapPosition = v.Position;
				n.SnapVertex = st.IsValidSnap(o) ? o : null;
				return n;
			}
			if (o is C3DBufferGeometry.Edge)
			{
				SnapResult n = new SnapResult();
				n.SnapPosition = new Vector3Df(isect);
				if (n.SnapPosition == null)
				{
					return null;
				}
				n.SnapEdge = st.IsValidSnap(o) ? o : null;
				return n;
			}
			C3DBufferGeometry.Face f = IsFace(o);
			if (f != null)
			{
				SnapResult n = new SnapResult();
				n.SnapPosition = new Vector3Df(isect);
				n.SnapFace = st.IsValidSnap(f) ? f : null;
				return n;
			}
			if (est.IsLine(Editor3DState.ToHandle(o)))
			{
				SnapResult sr = new SnapResult();
				sr.SnapEdge = st.IsValidSnap(o) ? o : null;
				sr.SnapPosition = new Vector3Df(isect);
				return sr;
			}
			return null;
		}

		/// <summary>
		/// Vertex indices only mean something within one object, so differing SuperObjects end the
		/// check.
		/// </summary>
		private static bool HasFaceVertex(C3DBufferGeometry.Face f, C3DBufferGeometry.Vertex v)
		{
			if (f.SuperObject != v.SuperObject)
			{
				return false;
			}
			return f.HasVertexIdx(v.Index);
		}

		/// <summary>
		/// Draws a 10-pixel square around the projected point, e.g. (200,120) gives corners
		/// (195,115), (205,115), (205,125) and (195,125) at z 0.
		/// </summary>
		private Vector3Df SnapRect
		{
			set
			{
				Vector3Df @in = est.TaldaFenViewport(value);
				est.SetPoints(uiSnapRect, @in.c[0] - SNAPPING_RECT_SIZE2, @in.c[1] - SNAPPING_RECT_SIZE2, 0, @in.c[0] + SNAPPING_RECT_SIZE2, @in.c[1] - SNAPPING_RECT_SIZE2, 0, @in.c[0] + SNAPPING_RECT_SIZE2, @in.c[1] + SNAPPING_RECT_SIZE2, 0, @in.c[0] - SNAPPING_RECT_SIZE2, @in.c[1] + SNAPPING_RECT_SIZE2, 0);
			}
		}

		/// <summary>
		/// The rectangle lives in the VIEWPORT_LINE layer and the edge line in RENDER_LINE.
		/// </summary>
		internal void SetUIObjects(bool enableRect, bool enableLine)
		{
			if (enableRect)
			{
				est.Add(uiSnapRectRoot, est.VIEWPORT_LINE);
			}
			else
			{
				est.Remove(uiSnapRectRoot, est.VIEWPORT_LINE);
			}
			if (enableLine)
			{
				est.Add(uiSnapLineRoot, est.RENDER_LINE);
			}
			else
			{
				est.Remove(uiSnapLineRoot, est.RENDER_LINE);
			}
		}


		/// <summary>
		/// The dashed guide-line overlays use the RENDER layer.
		/// </summary>
		private void SetUIFeatureSnapLines(bool enableLine1, bool enableLine2)
		{
			if (enableLine1)
			{
				est.Add(uiFeatureSnapLine1Root, est.RENDER);
			}
			else
			{
				est.Remove(uiFeatureSnapLine1Root, est.RENDER);
			}
			if (enableLine2)
			{
				est.Add(uiFeatureSnapLine2Root, est.RENDER);
			}
			else
			{
				est.Remove(uiFeatureSnapLine2Root, est.RENDER);
			}
		}

		/// <summary>
		/// Write-only toggle that adds the centre glyph to the viewport layer or removes it.
		/// </summary>
		private bool UIFeatureGizmosCenter
		{
			set
			{
				if (value)
				{
					est.Add(uiFeatureCenterRoot, est.VIEWPORT_LINE);
				}
				else
				{
					est.Remove(uiFeatureCenterRoot, est.VIEWPORT_LINE);
				}
			}
		}

		private bool UIFeatureGizmosEdge
		{
			set
			{
				if (value)
				{
					est.Add(uiFeatureEdgeRoot, est.RENDER_LINE);
				}
				else
				{
					est.Remove(uiFeatureEdgeRoot, est.RENDER_LINE);
				}
			}
		}

		private bool UIFeatureGizmosVertex
		{
			set
			{
				if (value)
				{
					est.Add(uiFeatureVertexRoot, est.VIEWPORT_LINE);
				}
				else
				{
					est.Remove(uiFeatureVertexRoot, est.VIEWPORT_LINE);
				}
			}
		}

		/// <summary>
		/// Each flag adds or removes one node, so passing all false hides every arc and parallel
		/// glyph.
		/// </summary>
		private void SetUIFeatureGizmos(bool enableArc1, bool enableArc2, bool enableParallel1, bool enableParallel2)
		{
			if (enableArc1)
			{
				est.Add(uiFeatureArcsRoot[0], est.RENDER_LINE);
			}
			else
			{
				est.Remove(uiFeatureArcsRoot[0], est.RENDER_LINE);
			}
			if (enableArc2)
			{
				est.Add(uiFeatureArcsRoot[1], est.RENDER_LINE);
			}
			else
			{
				est.Remove(uiFeatureArcsRoot[1], est.RENDER_LINE);
			}
			if (enableParallel1)
			{
				est.Add(uiFeatureSnapParallel[0], est.RENDER_LINE);
			}
			else
			{
				est.Remove(uiFeatureSnapParallel[0], est.RENDER_LINE);
			}
			if (enableParallel2)
			{
				est.Add(uiFeatureSnapParallel[1], est.RENDER_LINE);
			}
			else
			{
				est.Remove(uiFeatureSnapParallel[1], est.RENDER_LINE);
			}
		}

		/// <summary>
		/// Handle 0 and lines not found in snapFeatures are skipped. ANGLED lines get an arc and
		/// PARALLEL lines a parallel glyph; other types get nothing. All four flags are applied
		/// together, so gizmos that were not requested are hidden.
		/// </summary>
		private void InitFeatureGizmos(int l1, int l2, Vector3Df snapPosition)
		{
			bool enableArc1 = false;
			bool enableArc2 = false;
			bool enableParallel1 = false;
			bool enableParallel2 = false;

			for (int i = 0; i < 2; i++)
			{
				int line = i == 0 ? l1 : l2;
				if (line == 0)
				{
					continue;
				}
				SnapFeature snapping = FindSnappingFeature(line);
				if (snapping == null)
				{
					continue;
				}
				else if (snapping.snapType == SnapFeature.SnapFeatureType.ANGLED)
				{
					if (i == 0)
					{
						enableArc1 = true;
					}
					else
					{
						enableArc2 = true;
					}
					float radius = est.MapViewportToRenderScale(snapping.sourceObjPos1, 16f);
					// The arc sits at sourceObjPos1 with a radius of 16 pixels mapped to world
					// size. It spans from the guide line's direction (point 1 minus point 0) to
					// the source edge's direction.
					est.SetArc(uiFeatureArcs[i], radius, snapping.sourceObjPos1, est.GetPoint(line, 1).Sub(est.GetPoint(line, 0)).Normalize(), snapping.sourceObjPos2.Sub(snapping.sourceObjPos1).Normalize(), false);

				}
				else if (snapping.snapType == SnapFeature.SnapFeatureType.PARALLEL)
				{
					// The glyph marks the midpoint of the source edge and the midpoint between the
					// guide line's start and the snap position.
					if (i == 0)
					{
						enableParallel1 = true;
					}
					else
					{
						enableParallel2 = true;
					}
					// Mid point direction, line direction
					InitParallelGlyph(uiFeatureSnapParallel[i], snapping.sourceObjPos1.Add(snapping.sourceObjPos2).Mul(0.5f), new Vector3Df(est.GetPoint(line, 0)).Add(snapPosition).Mul(0.5f), est.GetPoint(line, 1).Sub(est.GetPoint(line, 0)).Normalize());
				}
			}

			SetUIFeatureGizmos(enableArc1, enableArc2, enableParallel1, enableParallel2);
		}

		private void SetLine(int line, Vector3Df p0, Vector3Df p1)
		{
			SetLine(line, p0.c[0], p0.c[1], p0.c[2], p1.c[0], p1.c[1], p1.c[2]);
		}

		/// <summary>
		/// Both overloads end in est.SetPoints with one segment.
		/// </summary>
		private void SetLine(int line, float x0, float y0, float z0, float x1, float y1, float z1)
		{
			est.SetPoints(line, x0, y0, z0, x1, y1, z1);
		}

		/// <summary>
		/// (dir × u) × dir equals u with its dir component removed, for unit dir. E.g. dir (1,0,0)
		/// and u (0.6,0.8,0) give (0,0.8,0), normalised to (0,1,0). At each end one bar of
		/// half-length size crosses the line, and a second is shifted by size/5 along dir, e.g. by
		/// 0.2 for size 1.
		/// </summary>
		private void InitParallelGlyph(int n, Vector3Df p1, Vector3Df p2, Vector3Df dir)
		{
			int[] lines = est.GetChildren(n);
			Vector3Df perpToThatSnapRaySurfaceToMouse = dir.Cross(p1.Sub(p2).Normalize(), null).Cross(dir, null).Normalize();
			for (int i = 0; i < 2; i++)
			{
				Vector3Df position = i == 0 ? p1 : p2;
				float size = est.MapViewportToRenderScale(position, SNAPPING_RECT_SIZE2 * 2);
				Vector3Df sideVect = perpToThatSnapRaySurfaceToMouse.Scale(size, null);
				int l1 = lines[i * 2];
				int l2 = lines[i * 2 + 1];
				SetLine(l1, position.Sub(sideVect), position.Add(sideVect));
				Vector3Df dirP = position.Add(dir.Scale(size / 5, null));
				SetLine(l2, dirP.Sub(sideVect), dirP.Add(sideVect));
			}
		}

		/// <summary>
		/// p = dir × viewDir is perpendicular to both the edge and the view. The two lines sit 5
		/// pixels to either side, mapped to world size at p1, and reach 15 pixels
		/// (SNAPPING_AREA_SIZE2*2+1) along dir each way.
		/// </summary>
		private void InitEdgeGlyph(Vector3Df p1, Vector3Df dir, Vector3Df viewDir)
		{
			int[] lines = est.GetChildren(uiFeatureEdgeRoot);
			Vector3Df p = dir.Cross(viewDir, null).Normalize();
			float size = est.MapViewportToRenderScale(p1, SNAPPING_AREA_SIZE2 * 2 + 1);
			float offset = est.MapViewportToRenderScale(p1, SNAPPING_RECT_SIZE2);
			Vector3Df pDist = p.Scale(offset, null);
			Vector3Df dirDist = dir.Scale(size, null);
			int ldir1 = lines[0];
			int ldir2 = lines[1];
			Vector3Df tmp = p1.Add(pDist);
			SetLine(ldir1, tmp.Sub(dirDist), tmp.Add(dirDist));
			tmp = p1.Sub(pDist);
			SetLine(ldir2, tmp.Sub(dirDist), tmp.Add(dirDist));
		}

		private void InitCenterGlyph(Vector3Df pos, float sRef)
		{
			// Both diagonals are set in viewport coordinates at z 0, meeting at the projected
			// point.
			int[] lines = est.GetChildren(uiFeatureCenterRoot);
			int l1 = lines[0];
			int l2 = lines[1];
			float offset = sRef;
			Vector3Df n = est.TaldaFenViewport(pos);
			SetLine(l1, n.c[0] - offset, n.c[1] - offset, 0, n.c[0] + offset, n.c[1] + offset, 0);
			SetLine(l2, n.c[0] + offset, n.c[1] - offset, 0, n.c[0] - offset, n.c[1] + offset, 0);
		}

		private void InitVertexGlyph(Vector3Df pos, float sRef)
		{
			Vector3Df n = est.TaldaFenViewport(pos);
			// The arc of radius sRef is drawn around the projected point, from (0,1,0) to (1,0,0).
			est.SetArc(uiFeatureVertex, sRef, n, new Vector3Df(0, 1, 0), new Vector3Df(1, 0, 0), true);
		}

		/// <summary>
		/// Rotates the unit direction p1→p2 by angleRad around normal: sin·(dir×normal) + cos·dir.
		/// E.g. dir (1,0,0) and normal (0,1,0) give dir×normal = (0,0,1), so 90° yields (0,0,1) and
		/// 0 yields (1,0,0).
		/// </summary>
		private static Vector3Df CalcAngledVector(Vector3Df p1, Vector3Df p2, Vector3Df normal, double angleRad)
		{
			Vector3Df dir = p2.Sub(p1).Normalize();
			return dir.Cross(normal, null).Scale((float) Math.Sin(angleRad), null).Add(dir.Scale((float) Math.Cos(angleRad), null));
		}

		/// <summary>
		/// Linear search by handle that returns the first match, or null.
		/// </summary>
		internal SnapFeature FindSnappingFeature(int o)
		{
			foreach (SnapFeature s in snapFeatures)
			{
				if (s.obj == o)
				{
					return s;
				}
			}
			return null;
		}

		/// <summary>
		/// The direction is copied so the scaling on the next line works on the copy and not on the
		/// caller's vector. The length is the viewport width mapped to world size at p0, but at
		/// least 3000. Two lines leave p0 in opposite directions, and each becomes its own
		/// SnapFeature with the same sources and type.
		/// </summary>
		private void AddSnappingFeature(Vector3Df direction, Vector3Df p0, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeature.SnapFeatureType type)
		{
			// for better visibility
			direction = new Vector3Df(direction);
			direction.Scale(Math.Max(est.MapViewportToRenderScale(p0, est.ViewportWidth()), 3000));
			Vector3Df direction2 = direction.Negate(null);
			Vector3Df p1 = p0.Add(direction);
			Vector3Df p1_ = p0.Add(direction2);
			int gLine = est.CreateLine(StyleUtils.Set(Style.COL_HOVER));
			SetLine(gLine, p0, p1);
			snapFeatures.Add(new SnapFeature(gLine, sourceObjPos1, sourceObjPos2, type));
			gLine = est.CreateLine(StyleUtils.Set(Style.COL_HOVER));
			SetLine(gLine, p0, p1_);
			snapFeatures.Add(new SnapFeature(gLine, sourceObjPos1, sourceObjPos2, type));
		}

		/// <summary>
		/// Only the grid's X and Z directions become guide lines; dirY is read but not used.
		/// </summary>
		private void AddGlobalAxes(Vector3Df p0, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeature.SnapFeatureType type)
		{
			Vector3Df dirX = new Vector3Df();
			Vector3Df dirY = new Vector3Df();
			Vector3Df dirZ = new Vector3Df();
			est.GetGridBasis(dirX, dirY, dirZ);
			AddSnappingFeature(dirX, p0, sourceObjPos1, sourceObjPos2, type);
			AddSnappingFeature(dirZ, p0, sourceObjPos1, sourceObjPos2, type);
		}

		/// <summary>
		/// Disposes each guide-line handle, then replaces the list, so FindSnappingFeature sees an
		/// empty list afterwards.
		/// </summary>
		internal void ClearSnappingFeatures()
		{
			foreach (SnapFeature s in snapFeatures)
			{
				est.Dispose(s.obj, false);
			}

			snapFeatures = new List<SnapFeature>();
		}

		/// <summary>
		/// Rebuilds every guide line. With no faces, the global axes pass through currentPoint.
		/// Open faces get angled lines at their ends, and each face edge gets an extension line
		/// plus, with currentPoint, a parallel through it. Each first snapped edge adds an angled
		/// line from firstSnappedPosition. Duplicates are removed at the end.
		/// </summary>
		internal override void CreateSnappingFeatures(ISet<C3DBufferGeometry.Face> faces, IList<C3DBufferGeometry.Edge> firstSnappedEdges, Vector3Df firstSnappedPosition, Vector3Df currentPoint, Vector3Df drawingPlaneNormal)
		{
			ClearSnappingFeatures();

			if (faces == null || faces.Count == 0)
			{
				if (currentPoint != null)
				{
					AddGlobalAxes(currentPoint, currentPoint, null, SnapFeature.SnapFeatureType.GLOBAL_AXIS);
				}
			}
			IList<Vector3Df> alreadyAccountedForFeatures = new List<Vector3Df>();
			if (faces != null)
			{
				foreach (C3DBufferGeometry.Face surface in faces)
				{
					IList<Vector3Df> verts = surface.VerticesList;
					Vector3Df normal = surface.Normal;
					// Faces with at most two vertices take the drawing-plane normal, and any
					// normal shorter than 0.01 becomes (0,1,0).
					if (verts.Count <= 2)
					{
						normal = drawingPlaneNormal;
					}
					if (normal.Length < 0.01)
					{
						normal = new Vector3Df(0, 1, 0);
					}

					// Angle snapping with the 2 end lines of the current face
					if (!surface.Geometry.IsClosedPolygon && verts.Count > 1)
					{
						Vector3Df v = CalcAngledVector(verts[0], verts[1], normal, snapAngle);
						alreadyAccountedForFeatures.Add(v);
						AddSnappingFeature(v, verts[0], verts[0], verts[1], SnapFeature.SnapFeatureType.ANGLED);
						Vector3Df vertn = verts[verts.Count - 1];
						Vector3Df vertn2 = verts[verts.Count - 2];
						v = CalcAngledVector(vertn, vertn2, normal, snapAngle);
						alreadyAccountedForFeatures.Add(v);
						AddSnappingFeature(v, vertn, vertn, vertn2, SnapFeature.SnapFeatureType.ANGLED);
						v = CalcAngledVector(vertn, vertn2, normal, -snapAngle);
						alreadyAccountedForFeatures.Add(v);
						AddSnappingFeature(v, vertn, vertn, vertn2, SnapFeature.SnapFeatureType.ANGLED);

					}

					// Snapping lines and parallels
					for (int i = 0; i < verts.Count - (surface.Geometry.IsClosedPolygon ? 0 : 1); i++)
					{
						// Closed polygons also use the last-to-first edge through the modulo, open
						// ones do not: e.g. 4 vertices give 4 edges when closed and 3 when open.
						Vector3Df p0 = verts[i];
						Vector3Df p1 = verts[(i + 1) % verts.Count];
						Vector3Df dirEdge = p0.Sub(p1).Normalize();
						// The extension line is centred on the edge midpoint and runs both ways.
						AddSnappingFeature(dirEdge, p0.Add(p1).Mul(0.5f), p0, p1, SnapFeature.SnapFeatureType.LINE_EXTENSION);

						if (currentPoint != null)
						{
							AddSnappingFeature(dirEdge, currentPoint, p0, p1, SnapFeature.SnapFeatureType.PARALLEL);
						}
					}
				}
			}

			// Angle snapping with the first lock edges
			if (firstSnappedEdges != null && firstSnappedPosition != null)
			{
				foreach (C3DBufferGeometry.Edge firstSnappedEdge in firstSnappedEdges)
				{
					Vector3Df p0 = firstSnappedEdge.GetVertex(0).Position;
					Vector3Df p1 = firstSnappedEdge.GetVertex(1).Position;
					Vector3Df v = CalcAngledVector(p0, p1, firstSnappedEdge.Face.Normal, snapAngle);
					alreadyAccountedForFeatures.Add(v);
					AddSnappingFeature(v, firstSnappedPosition, firstSnappedPosition, p1, SnapFeature.SnapFeatureType.ANGLED);
				}
			}
			RemoveDuplicateSnappingFeatures();
		}

		/// <summary>
		/// Compares every pair once. Feature j is dropped, and its line disposed at once, when the
		/// pair tests COLINEAR within 0.001, or whenever the type is EQUAL. The set keeps a feature
		/// from being listed twice.
		/// </summary>
		internal void RemoveDuplicateSnappingFeatures()
		{
			HashSet<SnapFeature> toRemove = new HashSet<SnapFeature>();
			IntersectionUtilities.SegmentSegment3DResult result = new IntersectionUtilities.SegmentSegment3DResult();
			for (int i = 0; i < snapFeatures.Count - 1; i++)
			{
				int line1 = snapFeatures[i].obj;
				for (int j = i + 1; j < snapFeatures.Count; j++)
				{
					SnapFeature f = snapFeatures[j];
					int line2 = f.obj;
					if (est.IsLine(line1) && est.IsLine(line2))
					{
						result = IntersectionUtilities.SegmentSegment3D(est.GetPoint(line1, 0), est.GetPoint(line1, 1), est.GetPoint(line2, 0), est.GetPoint(line2, 1), result);
						if (result.IsBelowTreshhold(0.001f) && result.type == IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR || result.type == IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL)
						{
							// We can safely remove it
							toRemove.Add(f);
							est.Dispose(f.obj, false);
						}
					}
				}
			}
			snapFeatures.RemoveAll(toRemove);
		}

		/// <summary>
		/// Per-element handles are disposed with false and the centre and edge roots with true.
		/// Resetting uiSnapRect to 0 makes the next Snap create everything again.
		/// </summary>
		public override void Dispose()
		{
			if (uiSnapRect != 0)
			{
				est.Dispose(uiSnapRect, false);
				est.Dispose(uiSnapLine, false);
				foreach (int i in uiFeatureArcs)
				{
					est.Dispose(i, false);
				}
				est.Dispose(uiFeatureVertex, false);
				est.Dispose(uiFeatureSnapLine1, false);
				est.Dispose(uiFeatureSnapLine2, false);
				foreach (int i in uiFeatureSnapParallel)
				{
					est.Dispose(i, false);
				}
				est.Dispose(uiFeatureCenterRoot, true);
				est.Dispose(uiFeatureEdgeRoot, true);
			}
			ClearSnappingFeatures();
			uiSnapRect = 0;
		}

		/// <summary>
		/// Collects the face indices around each component (edge or vertex) plus any given face,
		/// then keeps the indices present in both lists without duplicates. E.g. {0,2} and {2,3}
		/// give {2}.
		/// </summary>
		internal static com.esri.collections.IntList FindCommonFaces(C3DBufferGeometry.Edge edge1, C3DBufferGeometry.Vertex vertex1, C3DBufferGeometry.Face f1, C3DBufferGeometry.Edge edge2, C3DBufferGeometry.Vertex vertex2, C3DBufferGeometry.Face f2)
		{
			// copy face indices into separate array each
			com.esri.collections.IntList faces1 = GetFaceIdx(edge1, vertex1);
			com.esri.collections.IntList faces2 = GetFaceIdx(edge2, vertex2);

			if (f1 != null)
			{
				faces1.AddIfUnique(f1.Index);
			}
			if (f2 != null)
			{
				faces2.AddIfUnique(f2.Index);
			}

			// write some faces to separate list
			com.esri.collections.IntList facelist = new com.esri.collections.IntList();
			for (int i1 = 0; i1 < faces1.Count; i1++)
			{
				for (int i2 = 0; i2 < faces2.Count; i2++)
				{
					if (faces1[i1] == faces2[i2])
					{
						facelist.AddIfUnique(faces1[i1]);
					}
				}
			}
			return facelist;
		}

		/// <summary>
		/// An edge takes precedence over a vertex, and neither gives an empty list. For a vertex,
		/// faces are consecutive runs in the part 0 index buffer, with facesPerPart[f] giving each
		/// run's length. E.g. {3,4} means indices 0–2 belong to face 0 and 3–6 to face 1. Add is
		/// used, so a vertex listed twice in one face adds that face twice.
		/// </summary>
		internal static com.esri.collections.IntList GetFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
		{
			com.esri.collections.IntList faceIdx = new com.esri.collections.IntList();
			if (edge != null)
			{
				faceIdx.AddRange(C3DBufferGeometry.FindFacesFromEdge(edge.Geometry, edge.GetVertexIndex(0), edge.GetVertexIndex(1)));
			}
			else if (vertex != null)
			{
				C3DBufferGeometry container = vertex.Geometry;
				int[] indices = container.Container.Indices[0];
				int[] facesPerPart = container.Container.Faces[0];
				int vertexPrimitivesOffsetIdx = vertex.Index;
				int totalPrimitivesCount = 0;
				for (int f = 0; f < facesPerPart.Length; f++)
				{
					int primitivesCountPerFace = facesPerPart[f];
					int end = totalPrimitivesCount + primitivesCountPerFace;
					while (totalPrimitivesCount < end)
					{
						if (vertexPrimitivesOffsetIdx == indices[totalPrimitivesCount])
						{
							faceIdx.Add(f);
						}
						totalPrimitivesCount++;
					}
				}
			}
			return faceIdx;
		}

		/// <summary>
		/// Guide lines found in snapFeatures rank before everything else and among themselves by
		/// snapType. All other pairs compare equal, so the stable OrderBy keeps their view-ray
		/// order.
		/// </summary>
		internal sealed class ComparatorAnonymousInnerClass : IComparer<RayIntersectionResult.Entry>
		{
			private readonly PushPullSnapper outerInstance;

			public ComparatorAnonymousInnerClass(PushPullSnapper outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			public int Compare(RayIntersectionResult.Entry e0, RayIntersectionResult.Entry e1)
			{
				SnapFeature snapType0 = null;
				SnapFeature snapType1 = null;
				// first sort by snapType, then for snapLock
				if (outerInstance.est.IsLine(Editor3DState.ToHandle(e0.obj)))
				{
					snapType0 = outerInstance.FindSnappingFeature(Editor3DState.ToHandle(e0.obj));
				}
				if (outerInstance.est.IsLine(Editor3DState.ToHandle(e1.obj)))
				{
					snapType1 = outerInstance.FindSnappingFeature(Editor3DState.ToHandle(e1.obj));
				}
				if (snapType0 != null && snapType1 != null)
				{
					return snapType0.snapType.CompareTo(snapType1.snapType);
				}
				if (snapType0 != null && snapType1 == null)
				{
					return -1;
				}
				if (snapType0 == null && snapType1 != null)
				{
					return 1;
				}
				return 0;
			}
		}

		/// <summary>
		/// Null until the first Snap stores its options.
		/// </summary>
		internal override ToolOptions Options
		{
			get
			{
				return options;
			}
		}
	}
}
