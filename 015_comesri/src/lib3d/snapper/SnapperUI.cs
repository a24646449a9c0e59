/*
 * Builds and drives the scene nodes that show snapping feedback and user-placed guide lines.
 * Initialize asks est for one root node per Gizmo, with child lines, quads or arcs, and stores the
 * root ids in roots. Each Setup method then reads that root's children, sets their points, arcs or
 * style, and adds the root to the scene, so Initialize must run first. A second part keeps one
 * candidate guide and a short list of current guides: FindAdHocGuideCandidate picks the candidate,
 * ToggleAdHocGuid adds it to or removes it from the list, and UpdateAdHocGuidesUI redraws both.
 */
using System;
using System.Collections.Generic;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.snapper {
  /**
   * Snapper: part of push/pull
   * <p>
   * Cursor:: Snap to shapes (points, lines, arcs, devices)
   * </P><br>
   * <p>
   * A snapper takes a point (or offset to a given point) and a direction
   * </p>
   * and aligns the proposed point with an existing shape contained within the
   * Editor3DState.
   * 
   * <p>
   * The alignment can be: -) Arbitrary alignment to an existing shape
   * -) Aligning to another vertex -) Arbitrary orthogonal alignment to an
   * existing shape (parallel or perpendicular) -) Aligning orthogonal to another
   * vertex
   * </p>
   *
   */
  internal class SnapperUI : ISnapperUI, IDisposable {
    /// <summary>
    /// Matches the number of line children that Initialize creates under the ADHOC_GUIDE root;
    /// ToggleAdHocGuid trims the list to this size.
    /// </summary>
    internal const int MAX_ADHOC_GUIDES = 2;  // need to increase UI to handle more!
    private static Style ADHOC_GUIDE_COLOR = Style.COL_SNAP;
    private static Style GIZMO_COLOR = Style.COL_HIGHLIGHT;
    /// <summary>
    /// A valid snap is drawn in the gizmo color and an invalid one in the warning style.
    /// </summary>
    private static Style SnapColor(bool isValidSnap) {
      return isValidSnap ? GIZMO_COLOR : Style.COL_WARN;
    }

    internal enum Gizmo {
      RECT, LINE, EXTRA_LINE_0, EXTRA_LINE_1, EXTRA_LINE_2, EXTRA_LINE_3, ORTHO_0, ORTHO_1,
      PARALLEL_0, PARALLEL_1, CENTER, EDGE, VERTEX,
      ADHOC_GUIDE_CANDIDATE, ADHOC_GUIDE, FACE
    };

    private C3DLine adHocGuideCandidate = null;
    private readonly List<C3DLine> adHocGuidesCurrent = new List<C3DLine>(MAX_ADHOC_GUIDES);
    public List<C3DLine> AdhocGuides => adHocGuidesCurrent;
    private readonly SnapTargets adHocGuideSnapTargets;
    /// <summary>
    /// Holds one root scene node id per Gizmo, indexed by ordinal; a zero in slot 0, the RECT root,
    /// is read as "not yet built".
    /// </summary>
    private readonly int[] roots = new int[Enum.GetValues<Gizmo>().Length];

    protected readonly Editor3DState est;
    internal SnapperUI(Editor3DState est, bool debugColors) {
      this.est = est;
      // These colors are static, so debugColors also changes the colors of every SnapperUI whose
      // Initialize runs later.
      if (debugColors) {
        ADHOC_GUIDE_COLOR = Style.COL_Z_AXIS;
        GIZMO_COLOR = Style.COL_Z_AXIS;
      }
      // A null cursor skips the validity check, so this set always snaps to shapes alone.
      adHocGuideSnapTargets = new SnapTargets(null, SnapTargets.SnapTarget.SHAPE);
    }

    public void Initialize() {
      // Builds the nodes only while the RECT slot is still zero, so later calls do nothing once
      // the nodes exist.
      if (roots[0] == 0) {
        foreach (Gizmo g in Enum.GetValues<Gizmo>()) {
          int root = 0;
          switch (g) {
            case Gizmo.RECT: {   // 2D rectangle
                int quad = est.CreateQuad(GIZMO_COLOR);
                root = est.CreateNode(quad);
                break;
              }
            case Gizmo.LINE: {   // 3D line
                int line = est.CreateLine(GIZMO_COLOR);
                root = est.CreateNode(line);
                break;
              }
            case Gizmo.EXTRA_LINE_0:
            case Gizmo.EXTRA_LINE_1:
            case Gizmo.EXTRA_LINE_2:
            case Gizmo.EXTRA_LINE_3: {  // Especially useful for debugging
                int line = est.CreateLine(GIZMO_COLOR, Style.DASH, Style.WIDE);
                root = est.CreateNode(line);
                break;
              }
            case Gizmo.ORTHO_0:
            case Gizmo.ORTHO_1: {
                int arc = est.CreateArc(GIZMO_COLOR);
                root = est.CreateNode(arc);
                break;
              }
            case Gizmo.PARALLEL_0:  // Line Tick: 3D direction
            case Gizmo.PARALLEL_1: {  // Line Tick: 3D direction
                int line0 = est.CreateLine(GIZMO_COLOR);
                int line1 = est.CreateLine(GIZMO_COLOR);
                int line2 = est.CreateLine(GIZMO_COLOR);
                int line3 = est.CreateLine(GIZMO_COLOR);
                // Four lines give two tick marks at each end point; SetupGizmoParallel fills
                // children 0 and 1 for the first point and 2 and 3 for the second.
                root = est.CreateNode(line0, line1, line2, line3);
                break;
              }
            case Gizmo.CENTER: {  // Cross-Cursor: 2D cross
                int line0 = est.CreateLine(GIZMO_COLOR);
                int line1 = est.CreateLine(GIZMO_COLOR);
                root = est.CreateNode(line0, line1);
                break;
              }
            case Gizmo.EDGE: {   // Circle: 3D point on edge
                int circle = est.CreateArc(GIZMO_COLOR);
                root = est.CreateNode(circle);
                break;
              }
            case Gizmo.VERTEX: {   // Circle: 3D vertex
                int circle = est.CreateArc(GIZMO_COLOR);
                root = est.CreateNode(circle);
                break;
              }
            case Gizmo.ADHOC_GUIDE_CANDIDATE: {
                Style[] guideStyle = { GIZMO_COLOR, Style.DASH, ADHOC_GUIDE_COLOR };
                int s1 = est.CreateLine(guideStyle);
                int s2 = est.CreateLine(guideStyle);
                int gc = est.CreateLine(Style.COL_HIGHLIGHT);
                // The two dashed lines are the extensions past each end and the third is the
                // segment itself, as SetupGizmoAdHocGuideCandidate uses them by index.
                root = est.CreateNode(s1, s2, gc);
                break;
              }
            case Gizmo.ADHOC_GUIDE: {
                Style[] guideStyle = { GIZMO_COLOR, ADHOC_GUIDE_COLOR, Style.WIDE, };
                int[] ids = new int[MAX_ADHOC_GUIDES];
                for (int i = 0; i < MAX_ADHOC_GUIDES; ++i) {
                  ids[i] = est.CreateLine(guideStyle);
                }
                root = est.CreateNode(ids);
                break;
              }
          }
          roots[(int)g] = root;
        }
      }
    }

    public void Dispose() {
      // Releases each root only if Initialize has built them; est.Dispose takes each slot by
      // reference.
      if (roots[0] != 0) {
        for (int i = 0; i < roots.Length; ++i) {
          est.Dispose(ref roots[i]);
        }
      }
    }

    /// <summary>
    /// Every listed case adds the root node to the scene when enable is true and removes it
    /// otherwise.
    /// </summary>
    public virtual void SetGizmoVisibility(Gizmo g, bool enable) {
      switch (g) {
        case Gizmo.RECT:
        case Gizmo.CENTER:
        case Gizmo.EDGE:
        case Gizmo.VERTEX:
          if (enable) {
            est.AddSceneNode(roots[(int)g]);
          } else {
            est.RemoveSceneNode(roots[(int)g]);
          }
          break;
        case Gizmo.LINE:
        case Gizmo.ORTHO_0:
        case Gizmo.ORTHO_1:
        case Gizmo.PARALLEL_0:
        case Gizmo.PARALLEL_1:
          if (enable) {
            est.AddSceneNode(roots[(int)g]);
          } else {
            est.RemoveSceneNode(roots[(int)g]);
          }
          break;
        case Gizmo.EXTRA_LINE_0:
        case Gizmo.EXTRA_LINE_1:
        case Gizmo.EXTRA_LINE_2:
        case Gizmo.EXTRA_LINE_3:
        case Gizmo.ADHOC_GUIDE_CANDIDATE:
        case Gizmo.ADHOC_GUIDE:
          if (enable) {
            est.AddSceneNode(roots[(int)g]);
          } else {
            est.RemoveSceneNode(roots[(int)g]);
          }
          break;
      }
    }

    public virtual void SetAllGizmosInvisible() {
      foreach (Gizmo g in Enum.GetValues<Gizmo>()) {
        SetGizmoVisibility(g, false);
      }
    }

    private int[] GetRootChildren(Gizmo g) {
      return est.GetChildren(roots[(int)g]);
    }

    /// <summary>
    /// Assumes the root has at least one child, so the gizmo must have been built by Initialize.
    /// </summary>
    private int GetRootFirstChildAs(Gizmo g) {
      int[] Gchildren = est.GetChildren(roots[(int)g]);
      return Gchildren[0];
    }

    public void SetupGizmoRect(Vector3Df position, bool isValidSanp) {
      int quad = GetRootFirstChildAs(Gizmo.RECT);
      int r = est.SNAPPING_RECT_SIZE3.Pixel(position);
      // The eight values go in as four (x, y) offset pairs, the corners of a square with half-size
      // r in pixels around position.
      est.SetPoints(quad, est.TaldaFenViewplane(position, -r, -r, r, -r, r, r, -r, r));
      est.SetStyle(quad, SnapColor(isValidSanp));
      SetGizmoVisibility(Gizmo.RECT, true);
    }

    public void SetupGizmoLine(Vector3Df p0, Vector3Df p1, bool isValidSnap) {
      int line = GetRootFirstChildAs(Gizmo.LINE);
      est.SetPoints(line, p0, p1);
      est.SetStyle(line, SnapColor(isValidSnap));
      SetGizmoVisibility(Gizmo.LINE, true);
    }

    public void SetupGizmoExtraLine(int id, Vector3Df p0, Vector3Df p1) {
      // The id is added to the EXTRA_LINE_0 ordinal, so ids 0 to 3 select the four extra lines.
      Gizmo g = Gizmo.EXTRA_LINE_0 + id;
      int line = (int)GetRootFirstChildAs(g);
      est.SetPoints(line, p0, p1);
      SetGizmoVisibility(g, true);
    }

    public void SetupGizmoOrtho(int id, Vector3Df pos1, Vector3Df pos2, Vector3Df dir) {
      // Id 0 selects ORTHO_0 and any other value selects ORTHO_1.
      Gizmo g = id == 0 ? Gizmo.ORTHO_0 : Gizmo.ORTHO_1;
      int a = GetRootFirstChildAs(g);
      float handleLength = est.HANDLE_SIZE.World(pos1);
      // The arc radius is HANDLE_SIZE converted to world units at pos1, and its start direction
      // points from pos1 toward pos2.
      est.SetArc(a, handleLength, pos1, dir, pos2.Sub(pos1).Normalize());
      SetGizmoVisibility(g, true);
    }

    public void SetupGizmoParallel(int id, Vector3Df p1, Vector3Df p2, Vector3Df dir) {
      Gizmo ga = id == 0 ? Gizmo.PARALLEL_0 : Gizmo.PARALLEL_1;
      int[] Gchildren = GetRootChildren(ga);
      // (dir × u) × dir equals u minus its part along dir, for a unit dir, so vF is the segment
      // direction with its dir component removed. With dir = (0,0,1) and the segment along
      // (1,0,1), vF becomes (1,0,0), so the ticks lie across dir.
      Vector3Df vF = dir.Cross(p1.Sub(p2).Normalize()).Cross(dir).Normalize();
      for (int i = 0; i < 2; ++i) {
        Vector3Df p = i == 0 ? p1 : p2;
        // Each tick has half-length two thirds of HANDLE_SIZE, converted to world units at its own
        // point. With a length of 6, a tick spans 12 units and its twin is moved 1.2 units along
        // dir.
        var f = 2f * est.HANDLE_SIZE / 3f;
        float length = f.World(p);
        Vector3Df tickLength = vF.Mul(length);
        int line1 = Gchildren[i * 2 + 0];
        int line2 = Gchildren[i * 2 + 1];
        est.SetPoints(line1, p.Sub(tickLength), p.Add(tickLength));
        Vector3Df shifteP = p.Add(dir.Mul(length / 5f));
        est.SetPoints(line2, shifteP.Sub(tickLength), shifteP.Add(tickLength));
      }
      SetGizmoVisibility(ga, true);
    }

    public virtual void SetupGizmoEdge(Vector3Df p1, bool isValidSnap, bool uiHack) {
      int circle = GetRootFirstChildAs(Gizmo.EDGE);
      est.SetArc(circle, est.EDGE_CIRCLE_RADIUS.World(p1), p1, est.NegatedViewVector);
      // With uiHack the circle gets a one-element style array holding the snap color.
      if (uiHack) {
        Style[] styleArray = { SnapColor(isValidSnap) };
        est.SetStyle(circle, styleArray);
      } else {
        est.SetStyle(circle, SnapColor(isValidSnap));
      }
      SetGizmoVisibility(Gizmo.EDGE, true);
    }

    public virtual void SetupGizmoCenter(Vector3Df pos) {
      int[] Gchildren2 = GetRootChildren(Gizmo.CENTER);
      int line1 = Gchildren2[0];
      int line2 = Gchildren2[1];
      // The two diagonals from (-r,-r) to (r,r) and from (r,-r) to (-r,r) form an X with half-size
      // r in pixels.
      int r = est.MIDPOINT_CROSS_RADIUS.Pixel(pos);
      est.SetPoints(line1, est.TaldaFenViewplane(pos, -r, -r, r, r));
      est.SetPoints(line2, est.TaldaFenViewplane(pos, r, -r, -r, r));
      SetGizmoVisibility(Gizmo.CENTER, true);
    }

    public virtual void SetupGizmoVertex(Vector3Df pos, bool isValidSnap) {
      int circle = GetRootFirstChildAs(Gizmo.VERTEX);
      // The circle faces along the negated view vector and has the vertex radius converted to
      // world units at pos.
      est.SetArc(circle, est.VERTEX_CIRCLE_RADIUS.World(pos), pos, est.NegatedViewVector);
      est.SetStyle(circle, SnapColor(isValidSnap));
      SetGizmoVisibility(Gizmo.VERTEX, true);
    }

    public void SetupGizmoAdHocGuideCandidate(Vector3Df p0, Vector3Df p1) {
      int[] children = GetRootChildren(Gizmo.ADHOC_GUIDE_CANDIDATE);
      // With p0 = (0,0,0) and p1 = (1,0,0), gV is (1,0,0), so the first extension runs to (-3,0,0)
      // and the second from (1,0,0) to (4,0,0). The gizmo is shown only when the root has at least
      // two children.
      if (children.Length > 1) {
        Vector3Df gV = p1.Sub(p0);
        est.SetPoints(children[0], p0, p0.Sub(gV.Mul(3f)));
        est.SetPoints(children[1], p1, p1.Add(gV.Mul(3f)));
        SetGizmoVisibility(Gizmo.ADHOC_GUIDE_CANDIDATE, true);
      }
      if (children.Length > 2) {
        est.SetPoints(children[2], p0, p1);
      }
    }
    public void SetupGizmoAdHocGuide(int id, Vector3Df p0, Vector3Df p1) {
      int[] children = GetRootChildren(Gizmo.ADHOC_GUIDE);
      // The id indexes the root's children, so it must be below MAX_ADHOC_GUIDES, the number of
      // lines Initialize creates.
      int gizmoLine = children[id];
      est.SetPoints(gizmoLine, p0, p1);
      SetGizmoVisibility(Gizmo.ADHOC_GUIDE, true);
    }

    public void RemoveCenterGizmo() {
      SetGizmoVisibility(Gizmo.CENTER, false);
    }

    public void RemoveAdHocGuideCandidateGizmo() {
      SetGizmoVisibility(Gizmo.ADHOC_GUIDE_CANDIDATE, false);
    }

    public void RemoveAllAdHocGuidesGizmo() {
      // Returns at once if Initialize has not built this gizmo. Otherwise it hides the root and
      // also removes each child line node.
      if (roots[(int)Gizmo.ADHOC_GUIDE] == 0) {
        return;
      }
      SetGizmoVisibility(Gizmo.ADHOC_GUIDE, false);
      int[] children = GetRootChildren(Gizmo.ADHOC_GUIDE);
      foreach (int c in children) {
        est.RemoveSceneNode(c);
      }
    }

    public void UpdateAdHocGuidesUI() {
      // The candidate is drawn only when it is not already a current guide; a candidate that is
      // also a current guide is drawn only as a guide.
      if (adHocGuideCandidate != null && !adHocGuidesCurrent.Contains(adHocGuideCandidate)) {
        Vector3Df p0 = adHocGuideCandidate.V0.Clone();
        Vector3Df p1 = adHocGuideCandidate.V1.Clone();
        SetupGizmoAdHocGuideCandidate(p0, p1);
      } else {
        RemoveAdHocGuideCandidateGizmo();
      }

      // The guides are hidden and then redrawn in list order, so list index i always maps to child
      // line i.
      RemoveAllAdHocGuidesGizmo();
      int idx = 0;
      foreach (C3DLine l in adHocGuidesCurrent) {
        Vector3Df p0 = l.V0.Clone();
        Vector3Df p1 = l.V1.Clone();
        SetupGizmoAdHocGuide(idx, p0, p1);
        ++idx;
      }
    }

    public void ClearAdHocGuideCandidate() {
      adHocGuideCandidate = null;
      UpdateAdHocGuidesUI();
    }


    public void FindAdHocGuideCandidate(C3DCursor cursor, SnapTargets st) {
      adHocGuideCandidate = null;
      C3DRay viewRay = est.GetViewRay(cursor);

      // No search happens when disabling is allowed and the cursor has snapping turned off, or
      // when ad hoc guides are not allowed. In both cases the candidate stays null and only the
      // redraw runs.
      if (!st.IsDisableAllowed || !cursor.DisableSnapping) {
        if (st.AreAdHocGuidesAllowed) {
          float[][] frustumAndMatrix;
          if (cursor.vps is ViewportSupportCamera vpsCamera) {
            // The camera pick rectangle has its corner at the cursor minus SNAPPING_AREA_SIZE2
            // pixels on each axis and is SNAPPING_AREA_SIZE pixels wide and high.
            int x = (int)(cursor.cursor2D.X - est.SNAPPING_AREA_SIZE2.Pixel(cursor));
            int y = (int)(cursor.cursor2D.Y - est.SNAPPING_AREA_SIZE2.Pixel(cursor));
            frustumAndMatrix = vpsCamera.GetPickFrustumAndMatrix(x, y, est.SNAPPING_AREA_SIZE.Pixel(cursor), est.SNAPPING_AREA_SIZE.Pixel(cursor));
          } else {
            frustumAndMatrix = IntersectionUtilities.GetPickFrustumAndMatrix(est, cursor.SnapOrCursor3D, est.SNAPPING_AREA_SIZE, est.SNAPPING_AREA_SIZE, true);
          }

          // first see if any existing guide is near enough
          RayIntersectionResult ri = new RayIntersectionResult();
          // Existing guides are tested before scene objects, and the first one hit becomes the
          // candidate, so snapping to a current guide wins over a new shape.
          foreach (C3DLine line in adHocGuidesCurrent) {
            bool hasHit = line.GetRayIntersection(frustumAndMatrix[8], IntersectionModeRay.COMPONENT, viewRay, ri);
            if (hasHit) {
              adHocGuideCandidate = line; // we found one
              UpdateAdHocGuidesUI();
              return;
            }
          }

          // now check other snap targets
          RayIntersectionResult ri2 = est.ObjectSet.GetRayIntersection(frustumAndMatrix, IntersectionModeRay.COMPONENT, viewRay, false, null);
          AbstractSnapper.SnapToShapes(ri2, frustumAndMatrix[8], viewRay, true);
          ri2.Sort(viewRay, /* optWeigh */ false); //optWeigh is important
          // The snap targets allow only SHAPE, so only a shape snap can supply the line that
          // becomes a new candidate.
          RayIntersectionResult.Entry ri2e = AbstractSnapper.GetHighestPrioritySnapObject(ri2, adHocGuideSnapTargets);
          SnapResult sr = ri2e != null ? AbstractSnapper.GetSnapResultFromObject(ri2e.obj, ri2e.isect, adHocGuideSnapTargets) : null;
          if (sr != null) {
            adHocGuideCandidate = FindOrCreateAdHocGuide(sr.SnapLine);
          }
        }
      }

      UpdateAdHocGuidesUI();
    }

    private C3DLine FindOrCreateAdHocGuide(IC3DIntersectableObject obj) {

      // Returns a listed guide as the same object, so ToggleAdHocGuid can find it with IndexOf.
      if (obj is C3DLine line && adHocGuidesCurrent.Contains(line)) {
        return line;
      }

      Vector3Df v0 = null;
      Vector3Df v1 = null;

      if (obj is C3DBufferGeometry.Edge edge) {
        v0 = edge.GetVertex(0).Position;
        v1 = edge.GetVertex(1).Position;
      } else if (obj is C3DLine gline) {
        v0 = gline.V0.Clone();
        v1 = gline.V1.Clone();
      }
      // Any object that is neither an edge nor a line gives null, so no candidate is set.
      if (v0 == null || v1 == null) {
        return null;
      }
      C3DLine newGuide = new C3DLine(v0, v1);
      // A new line that matches a current guide's geometry is swapped for that guide, so toggling
      // it removes the guide instead of adding a duplicate.
      foreach (C3DLine cg in adHocGuidesCurrent) {
        if (cg.GeomEquals(newGuide)) {
          return cg; // found existing line in list
        }
      }
      // The returned line is not added to the list; only ToggleAdHocGuid adds it.
      return newGuide;  // tentative new line
    }


    public void ToggleAdHocGuid() {
      if (adHocGuideCandidate == null) { // don't need this anymore, toggle the whole thing off
        adHocGuidesCurrent.Clear();
      } else {
        int idx = adHocGuidesCurrent.IndexOf(adHocGuideCandidate);
        if (idx != -1) {
          adHocGuidesCurrent.RemoveAt(idx);  // we should remove this guy from list
        } else {  // otherwise, we're at risk of adding too many guides

          adHocGuidesCurrent.Add(adHocGuideCandidate);
          // The oldest guides are dropped first: with guides [A, B], adding C gives [A, B, C] and
          // then [B, C].
          while (adHocGuidesCurrent.Count > MAX_ADHOC_GUIDES) {
            adHocGuidesCurrent.RemoveAt(0);  // only keep the last N guides around for now
          }
        }
      }
      UpdateAdHocGuidesUI();
    }
  }
}
