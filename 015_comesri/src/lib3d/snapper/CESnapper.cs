/*
 * Finds the point a 3D editor cursor should snap to, draws gizmos for it, and manages up to two
 * pinned guide lines. Snap builds a small pick frustum and a view ray at the cursor and collects
 * scene hits. It adds feature-line hits, moves edge hits to their midpoints, expands tool shapes
 * into their parts, filters and sorts the hits, then picks one by priority. The chosen hit goes
 * first into the inherited orderedSnapResults, followed by nearby valid hits, and UpdateUI draws
 * gizmos from that list. The guide methods share adHocGuideCandidate and AdHocGuidesCurrent, and
 * each change ends in UpdateAdHocGuidesUI, which redraws guides from those two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.shape;
using com.esri.tool;
using com.esri.tool.impl;

namespace com.esri.lib3d.snapper
{
	internal sealed class CESnapper : Snapper
	{
		/// <summary>
		/// Gizmo renderer for snap markers and guides; disposed before the base class in Dispose.
		/// </summary>
		private readonly SnapperUI ui;
		/// <summary>
		/// Guide under the cursor, set by FindAdHocGuideCandidate and used by ToggleAdHocGuide. It
		/// may or may not already be pinned; null means no candidate, and toggling with null clears
		/// every pinned guide.
		/// </summary>
		private Line3Df adHocGuideCandidate;
		/// <summary>
		/// Static, so every instance shares it and each constructor replaces it.
		/// FindAdHocGuideCandidate passes it instead of the caller's targets when choosing a guide.
		/// </summary>
		private static SnapTargets adHocGuideSnapTargets;
		/// <summary>
		/// Set only by the four-argument Snap and read through Options; the seven-argument overload
		/// does not update it.
		/// </summary>
		private ToolOptions options;
		/// <summary>
		/// Pinned guides in insertion order; ToggleAdHocGuide keeps at most two, dropping the
		/// oldest first.
		/// </summary>
		private readonly List<Line3Df> AdHocGuidesCurrent = new List<Line3Df>(2);

		internal CESnapper(Editor3DState ctx) : base(ctx)
		{
			this.ui = new SnapperUI(ctx);
			adHocGuideSnapTargets = new SnapTargets(Array.Empty<SnapTargets.SnapTarget>());
			adHocGuideSnapTargets.SnapTo(new SnapTargets.SnapTarget[1]);
		}

		/// <summary>
		/// Delegates with no position filter, no preserved-length origin and a NaN length, so both
		/// optional steps in the full overload are skipped.
		/// </summary>
		internal override bool Snap(float x, float y, SnapTargets snapTargets, ToolOptions options)
		{
			this.options = options;
			return Snap(x, y, null, null, float.NaN, snapTargets, options);
		}

		/// <summary>
		/// Drops results, gizmos and the candidate but keeps pinned guides; ClearAdHocGuide is the
		/// call that also empties the list.
		/// </summary>
		internal override void Unsnap()
		{
			ClearSnapFeatures();
			orderedSnapResults.Clear();
			this.ui.SetAllGizmosInvisible();
			ClearAdHocGuideCandidate();
		}

		internal override bool Snap(float x, float y, Vector3Df snapPositionFilter, Vector3Df preservedLengthOrigin, float preservedLength, SnapTargets st, ToolOptions options)
		{
			// Results and gizmos are reset first so a call that returns false leaves nothing from
			// the previous snap on screen.
			orderedSnapResults.Clear();
			this.ui.Initialize(StyleUtils.Set(new Style[] { Style.COL_HIGHLIGHT }));
			this.ui.SetAllGizmosInvisible();
			// With disabling allowed and the alternative option active, snapping is switched off;
			// this returns after the gizmos were hidden.
			if (st.IsDisableAllowed && options.IsAlternative)
			{
				return false;
			}

			// Top-left of the pick rectangle around the cursor; the cast truncates, so x = 100.7
			// gives 100 - SNAPPING_AREA_SIZE2.
			int left = (int)x - Snapper.SNAPPING_AREA_SIZE2;
			int top = (int)y - Snapper.SNAPPING_AREA_SIZE2;
			float[][] frustum = est.GetPickFrustum(left, top, 14, 14);
			float[] frustumMat = est.GetPickMatrix(left, top, 14, 14);
			Vector3Df rayOrig = new Vector3Df();
			Vector3Df rayDir = new Vector3Df();
			est.GetViewRay(x, y, rayOrig, rayDir);

			// Every object passes the PASS_ALL predicate here; validity against the snap targets
			// is checked later in GetHighestPrioritySnapObject.
			RayIntersectionResult rir = est.GetC3DObjectSet().GetRayIntersection(frustum, frustumMat, IntersectionModeRay.COMPONENTS, rayOrig, rayDir, PASS_ALL, false, null);
			SnapToFeatures(rir, frustum, frustumMat, rayOrig, rayDir, snapFeatures, st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES));
			IList<C3DBufferGeometry.Edge> centerSnaps = new List<C3DBufferGeometry.Edge>();
			// Runs before filtering and sorting so later steps see midpoint-adjusted positions;
			// centerSnaps records which edges were moved so UpdateUI can draw the center gizmo.
			SnapToCenters(rir, est, centerSnaps, st.IsSnappingTo(SnapTargets.SnapTarget.CENTER));
			if (snapPositionFilter != null)
			{
				FilterSnapResults(rir, snapPositionFilter);
			}
			// Tool shapes are expanded into component hits after the filter, so those component
			// hits are not checked against snapPositionFilter.
			SnapToShapes(rir, frustumMat, rayOrig, rayDir, st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE));
			SortSnapResults(rir, rayOrig, rayDir, st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES));
			if (preservedLengthOrigin != null)
			{
				// Applied after sorting, so the kept hits stay in distance order even where their
				// positions were moved onto the sphere.
				PreserveLength(rir, preservedLengthOrigin, preservedLength, frustumMat);
			}

			// Also overwrites rayOrig and rayDir with a ray through the chosen point, and fills
			// orderedSnapResults.
			IC3DIntersectableObject snapObject = ChooseSnapResults(rir, frustumMat, rayOrig, rayDir, st);
			SnapResult first = FirstSnapResult;
			if (first != null)
			{
				UpdateUI(preservedLengthOrigin, preservedLength, st, first, snapObject, CollectionsExtension.ContainsObject<C3DBufferGeometry.Edge>(centerSnaps, first.SnapEdge));
			}
			// Guide gizmos are rebuilt on every call, whether or not a snap was found.
			UpdateAdHocGuidesUI();
			return first != null;
		}

		internal override void FindAdHocGuideCandidate(float x, float y, SnapTargets st, ToolOptions options)
		{
			// The candidate is cleared up front, so every early exit below leaves no candidate
			// unless a guide was hit.
			adHocGuideCandidate = null;
			if (!st.IsDisableAllowed || !options.IsAlternative)
			{
				if (st.AreAdHocGuidesAllowed)
				{
					int left = (int)x - Snapper.SNAPPING_AREA_SIZE2;
					int top = (int)y - Snapper.SNAPPING_AREA_SIZE2;
					float[][] frustum = est.GetPickFrustum(left, top, 14, 14);
					float[] frustumMat = est.GetPickMatrix(left, top, 14, 14);
					Vector3Df rayOrig = new Vector3Df();
					Vector3Df rayDir = new Vector3Df();
					est.GetViewRay(x, y, rayOrig, rayDir);

					RayIntersectionResult guideHits = new RayIntersectionResult();
					// Pinned guides are tested before the scene, so hovering a pinned guide makes
					// it the candidate and a following toggle removes it.
					foreach (Line3Df guide in AdHocGuidesCurrent)
					{
						if (guide.GetRayIntersection(frustumMat, IntersectionModeRay.COMPONENTS, rayOrig, rayDir, guideHits))
						{
							adHocGuideCandidate = guide;
							UpdateAdHocGuidesUI();
							return;
						}
					}

					// No guide was hit; look for a scene edge or feature line to turn into a new
					// candidate, with shapes expanded into components.
					RayIntersectionResult rir = est.GetC3DObjectSet().GetRayIntersection(frustum, frustumMat, IntersectionModeRay.COMPONENTS, rayOrig, rayDir, PASS_ALL, false, null);
					SnapToShapes(rir, frustumMat, rayOrig, rayDir, true);
					rir.SortEntries(rayOrig, rayDir, false);
					RayIntersectionResult.Entry entry = GetHighestPrioritySnapObject(rir, adHocGuideSnapTargets);
					SnapResult result = entry != null ? GetSnapResultFromObject(entry.obj, entry.isect, adHocGuideSnapTargets) : null;
					if (result != null)
					{
						// SnapEdge may be null, for example for a vertex or face result;
						// FindOrCreateAdHocGuide then returns null and no candidate is set.
						adHocGuideCandidate = FindOrCreateAdHocGuide(result.SnapEdge);
					}
				}
			}
			UpdateAdHocGuidesUI();
		}

		internal override void ToggleAdHocGuide()
		{
			// Toggling with no candidate clears every pinned guide.
			if (adHocGuideCandidate == null)
			{
				AdHocGuidesCurrent.Clear();
			}
			else
			{
				int index = AdHocGuidesCurrent.IndexOf(adHocGuideCandidate);
				if (index != -1)
				{
					AdHocGuidesCurrent.RemoveAt(index);
				}
				else
				{
					AdHocGuidesCurrent.Add(adHocGuideCandidate);
					// Keeps the two newest guides. With [A, B], adding C gives [A, B, C], then
					// removing index 0 leaves [B, C].
					while (AdHocGuidesCurrent.Count > 2)
					{
						AdHocGuidesCurrent.RemoveAt(0);
					}
				}
			}
			UpdateAdHocGuidesUI();
		}

		/// <summary>
		/// Returns the live list, not a copy, so changes by callers alter the snapper's guides
		/// without a gizmo refresh.
		/// </summary>
		internal override List<Line3Df> AdhocGuides
		{
			get
			{
				return AdHocGuidesCurrent;
			}
		}

		/// <summary>
		/// Unlike ClearAdHocGuideCandidate, this also unpins every guide.
		/// </summary>
		internal void ClearAdHocGuide()
		{
			adHocGuideCandidate = null;
			AdHocGuidesCurrent.Clear();
			UpdateAdHocGuidesUI();
		}

		internal void ClearAdHocGuideCandidate()
		{
			adHocGuideCandidate = null;
			UpdateAdHocGuidesUI();
		}

		private void UpdateAdHocGuidesUI()
		{
			// A candidate that is already pinned gets no separate candidate gizmo; it is drawn
			// only as a pinned guide.
			if (adHocGuideCandidate != null && !AdHocGuidesCurrent.Contains(adHocGuideCandidate))
			{
				Vector3Df v0 = adHocGuideCandidate.V0.Clone();
				Vector3Df v1 = adHocGuideCandidate.V1.Clone();
				this.ui.SetupGizmoAdHocGuideCandidate(v0, v1);
			}
			else
			{
				this.ui.RemoveAdHocGuideCandidateGizmo();
			}

			// All pinned-guide gizmos are removed and rebuilt with slots 0..n-1 in list order, so
			// a removed guide leaves no stale gizmo behind.
			this.ui.RemoveAllAdHocGuidesGizmo();
			int index = 0;
			foreach (Line3Df guide in AdHocGuidesCurrent)
			{
				Vector3Df v0 = guide.V0.Clone();
				Vector3Df v1 = guide.V1.Clone();
				this.ui.SetupGizmoAdHocGuide(index, v0, v1);
				index++;
			}
		}

		/// <summary>
		/// Turns a snapped edge or line into a guide. A pinned line is returned as is, and a mesh
		/// edge becomes a new line through its two vertex positions. Any other object, including
		/// null, gives null. A new line that GeomEquals a pinned guide resolves to that pinned
		/// instance, so ToggleAdHocGuide's IndexOf finds it and removes it instead of adding a
		/// duplicate.
		/// </summary>
		private Line3Df FindOrCreateAdHocGuide(IC3DIntersectableObject obj)
		{
			Line3Df line = obj as Line3Df;
			if (line != null && AdHocGuidesCurrent.Contains(line))
			{
				return line;
			}

			Vector3Df v0 = null;
			Vector3Df v1 = null;
			C3DBufferGeometry.Edge edge = obj as C3DBufferGeometry.Edge;
			if (edge != null)
			{
				v0 = edge.GetVertex(0).Position;
				v1 = edge.GetVertex(1).Position;
			}
			else if (line != null)
			{
				v0 = line.V0.Clone();
				v1 = line.V1.Clone();
			}

			if (v0 == null || v1 == null)
			{
				return null;
			}

			Line3Df created = new Line3Df(v0, v1);
			foreach (Line3Df guide in AdHocGuidesCurrent)
			{
				if (guide.GeomEquals(created))
				{
					return guide;
				}
			}
			return created;
		}

		/// <summary>
		/// Chooses gizmos for the first result. The style is highlight or invalid depending on
		/// whether st accepts iObj as a snap. Feature gizmos come first when features are enabled.
		/// Then exactly one of vertex, rect (valid Line3Df) or line (mesh edge) is drawn, checked
		/// in that order. With features enabled, a mesh edge can get both the edge gizmo and the
		/// line gizmo.
		/// </summary>
		private void UpdateUI(Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, SnapResult firstObj, IC3DIntersectableObject iObj, bool centerSnap)
		{
			Style style = st.IsValidSnap(iObj) ? Style.COL_HIGHLIGHT : Style.COL_INVALID;
			if (st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES))
			{
				IC3DIntersectableObject combined = null;
				if (firstObj.SnapEdge != null)
				{
					// May move positions in orderedSnapResults to the intersection of the first
					// two edges before they are drawn below.
					combined = CombineSnapResults(orderedSnapResults, preserveLengthOrigin, preserveLength);
				}
				Line3Df firstLine = firstObj.SnapEdge as Line3Df;
				Line3Df secondLine = combined as Line3Df;
				InitFeatureGizmos(firstLine, secondLine, firstObj.SnapPosition);
				if (centerSnap)
				{
					this.ui.SetupGizmoCenter(firstObj.SnapPosition);
				}
				else if (iObj is C3DBufferGeometry.Edge)
				{
					this.ui.SetupGizmoEdge(firstObj.SnapPosition, style);
				}
			}

			if (iObj is C3DBufferGeometry.Vertex)
			{
				this.ui.SetupGizmoVertex(firstObj.SnapPosition, style);
				return;
			}

			Line3Df line = iObj as Line3Df;
			if (line != null && line.IsValidLine)
			{
				this.ui.SetupGizmoRect(firstObj.SnapPosition, style);
				return;
			}

			C3DBufferGeometry.Edge edge = iObj as C3DBufferGeometry.Edge;
			if (edge != null)
			{
				this.ui.SetupGizmoLine(edge.GetVertex(0).Position, edge.GetVertex(1).Position, style);
			}
		}

		/// <summary>
		/// Replaces any center marker with a plain edge marker at pos in Style.NULL.
		/// </summary>
		internal override void UpdateEdgeUIHack(Vector3Df pos, Vector3Df dir)
		{
			this.ui.RemoveCenterGizmo();
			this.ui.SetupGizmoEdge(pos, Style.NULL);
		}

		/// <summary>
		/// Looks for a second edge that crosses the first result's edge, so the snap can sit at the
		/// crossing point. Both edges must have two vertices. Pairs with |cos angle| &gt; 0.9 are
		/// skipped as nearly parallel. The segments must meet within 0.001 and not merely share a
		/// vertex. With a preserved length, the crossing must lie at that distance from the origin,
		/// within 0.001. Returns the first such edge in list order, or null.
		/// </summary>
		private static IC3DIntersectableObject CombineSnapResults(IList<SnapResult> snapResults, Vector3Df preserveLengthOrigin, float preserveLength)
		{
			if (snapResults.Count < 2)
			{
				return null;
			}

			IC3DIntersectableObject firstEdge = snapResults[0].SnapEdge;
			if (firstEdge == null || !(firstEdge is IC3DVertexProvider))
			{
				return null;
			}
			IC3DVertexProvider firstProvider = (IC3DVertexProvider)firstEdge;
			if (firstProvider.VertexCount != 2)
			{
				return null;
			}

			float[] firstVertices = new float[firstProvider.VertexCount * 3];
			firstProvider.CopyVertices(firstVertices, 0);
			Vector3Df p0 = new Vector3Df(firstVertices[0], firstVertices[1], firstVertices[2]);
			Vector3Df p1 = new Vector3Df(firstVertices[3], firstVertices[4], firstVertices[5]);
			IntersectionUtilities.SegmentSegment3DResult segResult = new IntersectionUtilities.SegmentSegment3DResult();

			for (int i = 1; i < snapResults.Count; i++)
			{
				IC3DIntersectableObject edge = snapResults[i].SnapEdge;
				if (edge == null)
				{
					continue;
				}
				IC3DVertexProvider provider = edge as IC3DVertexProvider;
				if (provider == null || provider.VertexCount != 2)
				{
					continue;
				}

				float[] vertices = new float[provider.VertexCount * 3];
				provider.CopyVertices(vertices, 0);
				Vector3Df q0 = new Vector3Df(vertices[0], vertices[1], vertices[2]);
				Vector3Df q1 = new Vector3Df(vertices[3], vertices[4], vertices[5]);
				// Example: first edge along x, candidate along y gives a dot product of 0, so it
				// is tested; a candidate along (1, 0.1, 0) gives about 0.995 and is skipped.
				if (Math.Abs(p0.Sub(p1).Normalize().Dot(q0.Sub(q1).Normalize())) > 0.9f)
				{
					continue;
				}

				IntersectionUtilities.SegmentSegment3D(p0, p1, q0, q1, segResult);
				if (segResult.IsBelowTreshhold(0.001f) && segResult.type != IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX)
				{
					if (preserveLengthOrigin == null || !(Math.Abs(segResult.p0.Distance(preserveLengthOrigin) - preserveLength) > 0.001))
					{
						Vector3Df firstPosition = new Vector3Df(snapResults[0].SnapPosition);
						// Every result sitting at the first result's position, within 0.001, is
						// moved to the crossing point, so results stacked there stay together;
						// this changes the caller's list in place.
						foreach (SnapResult result in snapResults)
						{
							if (result.SnapPosition.Distance(firstPosition) < 0.001f)
							{
								result.SnapPosition = segResult.p0;
							}
						}
						return edge;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces each tool-shape hit with hits on its components, so later steps see vertices,
		/// edges and faces rather than whole shapes. Removal is collected in a set and applied
		/// after the loop because a List must not change while it is enumerated. Only the original
		/// shape entries are removed, not the added component hits.
		/// </summary>
		private static void SnapToShapes(RayIntersectionResult rir, float[] frustumMat, Vector3Df rayOrig, Vector3Df rayDir, bool snapToShapes)
		{
			if (!snapToShapes)
			{
				return;
			}

			RayIntersectionResult shapeHits = new RayIntersectionResult();
			HashSet<RayIntersectionResult.Entry> toRemove = new HashSet<RayIntersectionResult.Entry>();
			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				ToolShape shape = entry.obj as ToolShape;
				if (shape != null)
				{
					toRemove.Add(entry);
					shape.GetRayIntersectionComponent(frustumMat, IntersectionModeRay.COMPONENTS, rayOrig, rayDir, shapeHits);
				}
			}
			rir.data.AddRange(shapeHits.data);
			CollectionsExtension.RemoveAll<RayIntersectionResult.Entry>(rir.data, toRemove);
		}

		/// <summary>
		/// Adds hits on the inherited snap features to rir. POINT features have no extent to
		/// ray-test, so their source point is projected with the pick matrix and counts as a hit
		/// when it falls inside the unit cube. Other features are ray-tested as whole lines. Only
		/// these new hits are checked against the frustum before merging.
		/// </summary>
		private static void SnapToFeatures(RayIntersectionResult rir, float[][] frustum, float[] frustumMat, Vector3Df rayOrig, Vector3Df rayDir, IList<SnapFeature> snapFeatures, bool snapToFeatures)
		{
			if (!snapToFeatures)
			{
				return;
			}

			RayIntersectionResult featureHits = new RayIntersectionResult();
			foreach (SnapFeature feature in snapFeatures)
			{
				if (feature.snapType == SnapFeature.SnapFeatureType.POINT)
				{
					Vector3Df projected = new Vector3Df();
					Utilities3D.ApplyMatrix(frustumMat, feature.sourceObjPos1.c, 0, projected.c);
					if (OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, projected.c))
					{
						featureHits.Add(feature.line, feature.sourceObjPos1, 0.1f);
					}
				}
				else
				{
					feature.line.GetRayIntersection(frustumMat, IntersectionModeRay.OBJECT, rayOrig, rayDir, featureHits);
				}
			}
			C3DObjectSet.CheckAgainstFrustum(frustum, featureHits);
			rir.data.AddRange(featureHits.data);
		}

		/// <summary>
		/// Moves an edge hit onto the edge's midpoint when it lies within SNAPPING_AREA_SIZE2
		/// viewport units, converted to render scale at the hit. Example: edge (0,0,0)-(2,0,0) has
		/// center (1,0,0); a hit at (1.05,0,0) with tolerance 0.1 is set to (1,0,0) and the edge is
		/// recorded. The midpoint math uses the static tmpVecs, which all instances share and each
		/// iteration overwrites.
		/// </summary>
		private static void SnapToCenters(RayIntersectionResult rir, Editor3DState ctx, IList<C3DBufferGeometry.Edge> centerSnaps, bool snapToCenters)
		{
			if (!snapToCenters)
			{
				return;
			}

			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				C3DBufferGeometry.Edge edge = entry.obj as C3DBufferGeometry.Edge;
				if (edge != null)
				{
					Vector3Df v0 = edge.GetVertex(0).GetPosition(tmpVecs[0]);
					Vector3Df v1 = edge.GetVertex(1).GetPosition(tmpVecs[1]);
					Vector3Df center = v0.Add(v1, tmpVecs[2]);
					center.Mul(0.5f, center);
					float tolerance = ctx.MapViewportToRenderScale(entry.isect, Snapper.SNAPPING_AREA_SIZE2);
					if (entry.isect.Distance(center) < tolerance)
					{
						entry.isect.Set(center);
						centerSnaps.Add(edge);
					}
				}
			}
		}

		/// <summary>
		/// Keeps only hits within 0.001 of snapPositionFilter, which pins the snap to a known
		/// point.
		/// </summary>
		private static void FilterSnapResults(RayIntersectionResult rir, Vector3Df snapPositionFilter)
		{
			HashSet<RayIntersectionResult.Entry> toRemove = new HashSet<RayIntersectionResult.Entry>();
			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				if (entry.isect.Distance(snapPositionFilter) > 0.001f)
				{
					toRemove.Add(entry);
				}
			}
			CollectionsExtension.RemoveAll<RayIntersectionResult.Entry>(rir.data, toRemove);
		}

		/// <summary>
		/// Sorts hits by their position along the view ray; the feature reordering below is applied
		/// only when feature snapping is on.
		/// </summary>
		private void SortSnapResults(RayIntersectionResult rir, Vector3Df rayOrig, Vector3Df rayDir, bool snapToFeatures)
		{
			rir.SortEntries(rayOrig, rayDir, false);
			if (snapToFeatures)
			{
				// A second sort after the distance sort. Feature lines move ahead of other
				// entries, ordered by snapType. The sort is stable, so the distance order among
				// equal keys survives.
				List<RayIntersectionResult.Entry> sortedEntries = rir.data.OrderBy(e => e, new ComparatorAnonymousInnerClass(this)).ToList();
				rir.data.Clear();
				rir.data.AddRange(sortedEntries);
			}
		}

		/// <summary>
		/// Picks the best hit, lists it first in orderedSnapResults and appends the other valid
		/// hits. The hits are copied into candidates first because GetHighestPrioritySnapObject
		/// removes entries from the collection it gets. Returns the chosen object, which is the
		/// face itself when the face fallback was used, or null when nothing converts to a result.
		/// </summary>
		private IC3DIntersectableObject ChooseSnapResults(RayIntersectionResult rir, float[] frustumMat, Vector3Df rayOrig, Vector3Df rayDir, SnapTargets st)
		{
			RayIntersectionResult candidates = new RayIntersectionResult();
			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				candidates.Add(entry.obj, entry.isect);
			}

			RayIntersectionResult.Entry best = GetHighestPrioritySnapObject(candidates, st);
			SnapResult bestResult = best != null ? GetSnapResultFromObject(best.obj, best.isect, st) : null;
			if (bestResult == null)
			{
				return null;
			}

			orderedSnapResults.Add(bestResult);
			((List<SnapResult>)orderedSnapResults).AddRange(GetAllValidSnapObject(candidates, bestResult.SnapObject, st));

			Vector3Df snapPosition = bestResult.SnapPosition;
			// The caller's rayOrig and rayDir are overwritten with the view ray through the chosen
			// point's screen position.
			Vector3Df viewportPosition = est.TaldaFenViewport(snapPosition);
			est.GetViewRay(viewportPosition.c[0], viewportPosition.c[1], rayOrig, rayDir);

			// Re-intersects each face or edge result with that ray, so every result lies under the
			// same screen point as the best one; a result keeps its old position when the ray
			// misses.
			foreach (SnapResult result in orderedSnapResults)
			{
				if (result.SnapFace != null)
				{
					RayIntersectionResult faceHits = new RayIntersectionResult();
					result.SnapFace.GetRayIntersection(frustumMat, IntersectionModeRay.OBJECT, rayOrig, rayDir, faceHits);
					if (faceHits.data.Count > 0)
					{
						result.SnapPosition = faceHits.data[0].isect;
					}
				}
				else if (result.SnapEdge != null)
				{
					RayIntersectionResult edgeHits = new RayIntersectionResult();
					result.SnapEdge.GetRayIntersection(frustumMat, IntersectionModeRay.COMPONENTS, rayOrig, rayDir, edgeHits);
					if (edgeHits.data.Count > 0)
					{
						result.SnapPosition = edgeHits.data[0].isect;
					}
				}
			}

			// Results more than 10 viewport units (at render scale) from the original best
			// position are dropped; index 0 is always kept, and i-- keeps the loop on the element
			// that shifted into the removed slot.
			float maxDistance = est.MapViewportToRenderScale(snapPosition, 10f);
			for (int i = 1; i < orderedSnapResults.Count; i++)
			{
				if (snapPosition.Distance(orderedSnapResults[i].SnapPosition) > maxDistance)
				{
					orderedSnapResults.RemoveAt(i);
					i--;
				}
			}
			return best.obj;
		}

		/// <summary>
		/// Vertex components of the results in list order, skipping results that have none.
		/// </summary>
		internal static IList<C3DBufferGeometry.Vertex> GetAllSnappedVertexComponents(IList<SnapResult> snapResults)
		{
			IList<C3DBufferGeometry.Vertex> vertices = new List<C3DBufferGeometry.Vertex>();
			foreach (SnapResult result in snapResults)
			{
				if (result.SnapVertexComponent != null)
				{
					vertices.Add(result.SnapVertexComponent);
				}
			}
			return vertices;
		}

		/// <summary>
		/// All faces touched by any result: faces around a snapped vertex, faces beside a snapped
		/// edge and snapped faces themselves, each face once.
		/// </summary>
		internal static ISet<C3DBufferGeometry.Face> GetAllIndirectlySnappedFaces(IList<SnapResult> snapResults)
		{
			ISet<C3DBufferGeometry.Face> faces = new HashSet<C3DBufferGeometry.Face>();
			foreach (SnapResult result in snapResults)
			{
				if (result.SnapVertexComponent != null)
				{
					C3DBufferGeometry.Vertex vertex = result.SnapVertexComponent;
					CollectionsExtension.AddRange<C3DBufferGeometry.Face, C3DBufferGeometry.Face>(faces, vertex.FindFaces());
				}
				if (result.SnapEdgeComponent != null)
				{
					C3DBufferGeometry.Edge edge = result.SnapEdgeComponent;
					CollectionsExtension.AddRange<C3DBufferGeometry.Face, C3DBufferGeometry.Face>(faces, C3DBufferGeometry.FindFacesFromEdge(edge.Geometry, edge));
				}
				if (result.SnapFaceComponent != null)
				{
					faces.Add(result.SnapFaceComponent);
				}
			}
			return faces;
		}

		/// <summary>
		/// Converts every other valid hit into a result, keeping only kinds whose snap target is
		/// enabled: faces for FACES, mesh vertices and edges for SHAPE, and feature lines for
		/// FEATURES. The comparison with objToIgnore is by reference.
		/// </summary>
		private static IList<SnapResult> GetAllValidSnapObject(RayIntersectionResult rir, object objToIgnore, SnapTargets st)
		{
			IList<SnapResult> results = new List<SnapResult>();
			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				IC3DIntersectableObject obj = entry.obj;
				if (obj != objToIgnore && st.IsValidObject(obj))
				{
					SnapResult result = GetSnapResultFromObject(obj, entry.isect, st);
					if (result != null)
					{
						if (st.IsSnappingTo(SnapTargets.SnapTarget.FACES) && Snapper.IsFace(obj) != null
							|| st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE) && obj is C3DBufferGeometry.Vertex
							|| st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE) && obj is C3DBufferGeometry.Edge
							|| st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES) && obj is Line3Df)
						{
							results.Add(result);
						}
					}
				}
			}
			return results;
		}

		/// <summary>
		/// Keeps only hits that lie at preservedLength from the origin. Single-vertex objects are
		/// kept when their hit is within 0.001 of that distance. Two-vertex segments are cut with
		/// the sphere of that radius, and the first crossing inside the pick volume becomes the hit
		/// position. Example: origin (0,0,0), length 5 and segment (3,-10,0)-(3,10,0) cross at
		/// (3,-4,0) and (3,4,0). Segments with no crossing in view, as well as single points off
		/// the sphere, are removed. Other objects are kept unchanged.
		/// </summary>
		private static void PreserveLength(RayIntersectionResult rir, Vector3Df preservedLengthOrigin, float preservedLength, float[] frustumMat)
		{
			HashSet<RayIntersectionResult.Entry> toRemove = new HashSet<RayIntersectionResult.Entry>();
			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				IC3DVertexProvider provider = entry.obj as IC3DVertexProvider;
				if (provider == null)
				{
					continue;
				}

				if (provider.VertexCount == 1)
				{
					if (Math.Abs(entry.isect.Distance(preservedLengthOrigin) - preservedLength) > 0.001)
					{
						toRemove.Add(entry);
					}
				}
				else if (provider.VertexCount == 2)
				{
					float[] vertices = new float[provider.VertexCount * 3];
					provider.CopyVertices(vertices, 0);
					Vector3Df v0 = new Vector3Df(vertices[0], vertices[1], vertices[2]);
					Vector3Df v1 = new Vector3Df(vertices[3], vertices[4], vertices[5]);
					IntersectionUtilities.SegmentSphereResult sphereResult = IntersectionUtilities.SegmentSphere3D(v0, v1, preservedLengthOrigin, preservedLength);
					bool found = false;
					if (sphereResult.type != IntersectionUtilities.SegmentSphereResult.Type.NONE)
					{
						foreach (Vector3Df point in sphereResult.intersecions)
						{
							float[] projected = new float[3];
							Utilities3D.ApplyMatrix(frustumMat, point.c, 0, projected);
							if (OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, projected))
							{
								entry.isect.Set(point);
								found = true;
								break;
							}
						}
					}
					if (!found)
					{
						toRemove.Add(entry);
					}
				}
			}
			CollectionsExtension.RemoveAll<RayIntersectionResult.Entry>(rir.data, toRemove);
		}

		/// <summary>
		/// Picks the hit to snap to from a distance-sorted list. Entries the targets reject are
		/// removed from rir in place. The first face in order marks a depth limit. Vertices come
		/// before edges, and edges before feature lines. Each is accepted only if no face was hit,
		/// it lies at or before that face in the list, or it belongs to that face. If none
		/// qualifies, a new entry for the face at its hit point is returned. Returns null when
		/// nothing remains.
		/// </summary>
		private static RayIntersectionResult.Entry GetHighestPrioritySnapObject(RayIntersectionResult rir, SnapTargets st)
		{
			C3DBufferGeometry.Face face = null;
			Vector3Df faceIsect = null;
			HashSet<RayIntersectionResult.Entry> invalid = new HashSet<RayIntersectionResult.Entry>();
			foreach (RayIntersectionResult.Entry entry in rir.data)
			{
				if (!st.IsValidObject(entry.obj))
				{
					invalid.Add(entry);
				}
			}
			CollectionsExtension.RemoveAll<RayIntersectionResult.Entry>(rir.data, invalid);

			// Defaults past the last index, so with no face every index satisfies the <= faceIndex
			// tests.
			int faceIndex = rir.data.Count;
			if (st.IsSnappingTo(SnapTargets.SnapTarget.FACES))
			{
				foreach (RayIntersectionResult.Entry entry in rir.data)
				{
					face = Snapper.IsFace(entry.obj);
					if (face != null)
					{
						faceIsect = entry.isect;
						faceIndex = rir.data.IndexOf(entry);
						break;
					}
				}
			}

			if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
			{
				foreach (RayIntersectionResult.Entry entry in rir.data)
				{
					if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
					{
						C3DBufferGeometry.Vertex vertex = entry.obj as C3DBufferGeometry.Vertex;
						if (vertex != null)
						{
							if (face == null || HasFaceVertex(face, vertex) || rir.data.IndexOf(entry) <= faceIndex)
							{
								return entry;
							}
						}
					}
				}
				foreach (RayIntersectionResult.Entry entry in rir.data)
				{
					if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
					{
						C3DBufferGeometry.Edge edge = entry.obj as C3DBufferGeometry.Edge;
						if (edge != null)
						{
							if (face == null || edge.Face == face || rir.data.IndexOf(entry) <= faceIndex)
							{
								return entry;
							}
						}
					}
				}
			}

			if (st.IsSnappingTo(SnapTargets.SnapTarget.FEATURES))
			{
				foreach (RayIntersectionResult.Entry entry in rir.data)
				{
					if (entry.obj is Line3Df)
					{
						if (face == null || rir.data.IndexOf(entry) <= faceIndex)
						{
							return entry;
						}
					}
				}
			}

			if (faceIsect != null)
			{
				return new RayIntersectionResult.Entry(face, faceIsect, 0f);
			}
			return null;
		}

		/// <summary>
		/// Builds a result with a VERTEX, EDGE or FACE type. Faces and tool shapes are resolved
		/// through Snapper.IsFace. A Line3Df counts as EDGE when IsValidLine holds and as VERTEX
		/// otherwise. A vertex snaps to its own Position rather than the ray hit. Other objects
		/// take the hit point through Clone. When st rejects the target as a snap, the result still
		/// has a type but a null object.
		/// </summary>
		private static SnapResult GetSnapResultFromObject(IC3DIntersectableObject o, Vector3Df isect, SnapTargets st)
		{
			IC3DIntersectableObject target = null;
			if (o is C3DBufferGeometry.Vertex || o is C3DBufferGeometry.Edge || o is Line3Df)
			{
				target = o;
			}
			else if (o is C3DBufferGeometry.Face || o is ToolShape)
			{
				target = Snapper.IsFace(o);
			}
			if (target == null)
			{
				return null;
			}

			SnapResult.SnapType type = SnapResult.SnapType.NONE;
			if (target is C3DBufferGeometry.Vertex)
			{
				type = SnapResult.SnapType.VERTEX;
			}
			else if (target is C3DBufferGeometry.Edge)
			{
				type = SnapResult.SnapType.EDGE;
			}
			else if (target is C3DBufferGeometry.Face)
			{
				type = SnapResult.SnapType.FACE;
			}
			else if (target is Line3Df)
			{
				if (((Line3Df)o).IsValidLine)
				{
					type = SnapResult.SnapType.EDGE;
				}
				else
				{
					type = SnapResult.SnapType.VERTEX;
				}
			}
			if (type == SnapResult.SnapType.NONE)
			{
				return null;
			}

			Vector3Df position;
			C3DBufferGeometry.Vertex vertex = target as C3DBufferGeometry.Vertex;
			if (vertex != null)
			{
				position = vertex.Position;
			}
			else
			{
				position = isect.Clone();
			}
			return new SnapResult(st.IsValidSnap(target) ? target : null, type) { SnapPosition = position };
		}

		/// <summary>
		/// Vertex indices are compared only when both belong to the same super object, so an index
		/// from another object cannot match.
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
		/// Draws the helper gizmos for up to two feature lines: slot 0 for the snapped line and
		/// slot 1 for the combined one. The tangent case also uses extra-line slot i + 2 for the
		/// segment along the source.
		/// </summary>
		private void InitFeatureGizmos(Line3Df l1, Line3Df l2, Vector3Df snapPosition)
		{
			for (int i = 0; i < 2; i++)
			{
				Line3Df line = i == 0 ? l1 : l2;
				if (line == null)
				{
					continue;
				}

				this.ui.SetupGizmoExtraLine(i, line.V0, line.V1);
				SnapFeature feature = FindSnappingFeature(line);
				if (feature == null)
				{
					continue;
				}

				if (feature.snapType == SnapFeature.SnapFeatureType.ANGLED)
				{
					this.ui.SetupGizmoOrtho(i, feature.sourceObjPos1, feature.sourceObjPos2, line.Direction);
				}
				else if (feature.snapType == SnapFeature.SnapFeatureType.PARALLEL)
				{
					// The parallel marker links the midpoint of the source segment with the
					// midpoint between the line's V0 and the snap position.
					this.ui.SetupGizmoParallel(i, feature.sourceObjPos1.Add(feature.sourceObjPos2).Mul(0.5f), line.V0.Add(snapPosition).MulEq(0.5f), line.Direction);
				}
				else if (feature.snapType == SnapFeature.SnapFeatureType.NINETY_DEGREE_TANGENT)
				{
					// Drops a perpendicular from the snap position onto the source line and marks
					// the right angle at its foot, closest.
					Vector3Df sourceDir = feature.sourceObjPos1.Sub(feature.sourceObjPos2).Normalize();
					Vector3Df closest = GeometryUtilities.ClosestPointOnLine(feature.sourceObjPos1, sourceDir, snapPosition);
					Vector3Df orthoDir = snapPosition.Sub(closest).Normalize();
					this.ui.SetupGizmoOrtho(i, closest, feature.sourceObjPos2, orthoDir);
					this.ui.SetupGizmoExtraLine(i, closest, snapPosition);
					this.ui.SetupGizmoExtraLine(i + 2, feature.sourceObjPos1, closest);
				}
				else if (feature.snapType == SnapFeature.SnapFeatureType.PARALLEL_TANGENT)
				{
					// Example: source (0,0,0)-(4,0,0) and snap (2,3,0) give halfSource (-2,0,0),
					// so the extra line runs (0,3,0)-(4,3,0), matching the source's length,
					// centred on the snap.
					Vector3Df sourceDir = feature.sourceObjPos1.Sub(feature.sourceObjPos2).Normalize();
					this.ui.SetupGizmoParallel(i, feature.sourceObjPos1.Add(feature.sourceObjPos2).Mul(0.5f), snapPosition, sourceDir);
					Vector3Df halfSource = feature.sourceObjPos1.Sub(feature.sourceObjPos2).Mul(0.5f);
					this.ui.SetupGizmoExtraLine(i, snapPosition.Add(halfSource), snapPosition.Sub(halfSource));
				}
			}
		}

		/// <summary>
		/// Linear scan by reference over the inherited features; returns the first match or null.
		/// The comparator calls it for every comparison.
		/// </summary>
		private SnapFeature FindSnappingFeature(IC3DIntersectableObject o)
		{
			foreach (SnapFeature feature in snapFeatures)
			{
				if ((object)feature.line == o)
				{
					return feature;
				}
			}
			return null;
		}

		public override void Dispose()
		{
			this.ui.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Returns the first face found by GetFaceIdx, or -1 when there is none.
		/// </summary>
		internal static int GetFirstFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
		{
			IntList faceIndices = GetFaceIdx(edge, vertex);
			if (faceIndices.Count > 0)
			{
				return faceIndices[0];
			}
			return -1;
		}

		/// <summary>
		/// Visits every edge of every face, where Faces[0][face] is the face's corner count.
		/// Collects edges that have v at either end, skipping degenerate edges when noDegenerates
		/// is true.
		/// </summary>
		internal static ISet<C3DBufferGeometry.Edge> FindEdgesFromVertex(C3DBufferGeometry shape, C3DBufferGeometry.Vertex v, bool noDegenerates)
		{
			ISet<C3DBufferGeometry.Edge> edges = new HashSet<C3DBufferGeometry.Edge>();
			for (int face = 0; face < shape.FaceCount; face++)
			{
				for (int i = 0; i < shape.Container.Faces[0][face]; i++)
				{
					C3DBufferGeometry.Edge edge = shape.GetEdge(face, i);
					if (!noDegenerates || !edge.IsDegenerate)
					{
						if (edge.GetVertexIndex(0) == v.Index || edge.GetVertexIndex(1) == v.Index)
						{
							edges.Add(edge);
						}
					}
				}
			}
			return edges;
		}

		/// <summary>
		/// An edge, when given, wins over the vertex; with both null the list is empty. For a
		/// vertex, the flat index array is walked with a running offset, since Faces[0] holds each
		/// face's corner count. Example: counts [3, 4] and indices [0,1,2, 2,3,4,0] give faces [0,
		/// 1] for vertex 2 and also for vertex 0. A face that lists the vertex twice appears twice.
		/// </summary>
		internal static IntList GetFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
		{
			IntList faceIndices = new IntList();
			if (edge != null)
			{
				faceIndices.AddRange(C3DBufferGeometry.FindFacesFromEdge(edge.Geometry, edge.GetVertexIndex(0), edge.GetVertexIndex(1)));
			}
			else if (vertex != null)
			{
				C3DBufferGeometry geometry = vertex.Geometry;
				int[] indices = geometry.Container.Indices[0];
				int[] faces = geometry.Container.Faces[0];
				int vertexIdx = vertex.Index;
				int idx = 0;
				for (int face = 0; face < faces.Length; face++)
				{
					for (int end = idx + faces[face]; idx < end; idx++)
					{
						if (vertexIdx == indices[idx])
						{
							faceIndices.Add(face);
						}
					}
				}
			}
			return faceIndices;
		}

		/// <summary>
		/// Compares every pair from the two result lists and reports each non-negative common face
		/// index once, tagged with the first pair that produced it.
		/// </summary>
		internal static IList<ShapeOperationsUtils.FindCommonFacesResult> FindSnapresultCommonFaces(IList<SnapResult> sr1, IList<SnapResult> sr2)
		{
			IList<ShapeOperationsUtils.FindCommonFacesResult> results = new List<ShapeOperationsUtils.FindCommonFacesResult>();
			IntList seen = new IntList();
			foreach (SnapResult s1 in sr1)
			{
				foreach (SnapResult s2 in sr2)
				{
					IntList common = PushPullSnapper.FindCommonFaces(s1.SnapEdgeComponent, s1.SnapVertexComponent, s1.SnapFaceComponent, s2.SnapEdgeComponent, s2.SnapVertexComponent, s2.SnapFaceComponent);
					for (int i = 0; i < common.Count; i++)
					{
						int faceIdx = common[i];
						if (!seen.Contains(faceIdx) && faceIdx >= 0)
						{
							seen.Add(faceIdx);
							ShapeOperationsUtils.FindCommonFacesResult result = new ShapeOperationsUtils.FindCommonFacesResult();
							result.faceIdx = faceIdx;
							result.s1 = s1;
							result.s2 = s2;
							results.Add(result);
						}
					}
				}
			}
			return results;
		}

		/// <summary>
		/// Null until the four-argument Snap has been called.
		/// </summary>
		internal override ToolOptions Options
		{
			get
			{
				return options;
			}
		}

		/// <summary>
		/// Accepts every object; passed to the scene ray query in Snap and FindAdHocGuideCandidate.
		/// </summary>
		internal static Predicate<IC3DIntersectableObject> PASS_ALL = obj => true;

		/// <summary>
		/// Scratch vectors for SnapToCenters, shared by all instances.
		/// </summary>
		private static readonly Vector3Df[] tmpVecs = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df() };

		internal sealed class ComparatorAnonymousInnerClass : IComparer<RayIntersectionResult.Entry>
		{
			private readonly CESnapper outerInstance;

			internal ComparatorAnonymousInnerClass(CESnapper outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			/// <summary>
			/// Feature lines that match a snap feature order by snapType and come before all other
			/// entries. Any other pair compares equal, so the stable OrderBy keeps their distance
			/// order.
			/// </summary>
			public int Compare(RayIntersectionResult.Entry e0, RayIntersectionResult.Entry e1)
			{
				SnapFeature f0 = null;
				SnapFeature f1 = null;
				if (e0.obj is Line3Df)
				{
					f0 = outerInstance.FindSnappingFeature(e0.obj);
				}
				if (e1.obj is Line3Df)
				{
					f1 = outerInstance.FindSnappingFeature(e1.obj);
				}
				if (f0 != null && f1 != null)
				{
					return f0.snapType.CompareTo(f1.snapType);
				}
				if (f0 == null && f1 != null)
				{
					return 1;
				}
				if (f0 != null && f1 == null)
				{
					return -1;
				}
				return 0;
			}
		}
	}
}
