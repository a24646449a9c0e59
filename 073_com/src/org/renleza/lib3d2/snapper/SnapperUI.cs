/*
 * Draws and hides the snapping feedback shapes of a 3D editor as a fixed set of gizmos, each a
 * node of lines, arcs or a quad held by the editor state object est. initialize builds one root
 * node per Gizmo value and stores its handle in roots by ordinal. The setup methods then move that
 * root's children to new positions, set styles, and attach the root to one of three layers of est,
 * while the remove methods detach it again. GizmoSwitchMap turns each Gizmo into a case number
 * that both initialize and setGizmoVisibility switch on, so the shape a gizmo is built with and
 * the layer it is shown on stay paired. dispose releases every root and clears roots so that
 * initialize can build them again.
 */
namespace org.renleza.lib3d2.snapper
{
    internal sealed class SnapperUI : java.lang.Object, IC3DDisposable
    {
        /// <summary>
        /// Radius of the circle around an edge snap point; setupGizmoEdge passes the same value 3
        /// as a literal.
        /// </summary>
        public const float EDGE_CIRCLE_RADIUS = 3.0f;
        /// <summary>
        /// Radius of the circle around a vertex snap point; setupGizmoVertex passes the same value
        /// 14 as a literal.
        /// </summary>
        public const float VERTEX_CIRCLE_RADIUS = 14.0f;
        /// <summary>
        /// Half the width of the center cross; setupGizmoCenter offsets each end by 14 on both
        /// axes.
        /// </summary>
        public const float MIDPOINT_CROSS_RADIUS = 14.0f;
        /// <summary>
        /// Extra style added to both ad hoc guide gizmos; initialize reads it only while building,
        /// so a change affects only gizmos built by a later initialize.
        /// </summary>
        public static org.renleza.lib3d2.ui.tools.IToolCallback.Style ADHOC_GUIDE_COLOR;
    
        static SnapperUI()
        {
            ADHOC_GUIDE_COLOR = org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SNAP;
        }
    
        /// <summary>
        /// Matches the two line children that initialize gives the ADHOC_GUIDE node, so 0 and 1 are
        /// the only ids setupGizmoAdHocGuide can index.
        /// </summary>
        public const int MAX_ADHOC_GUIDES = 2;
    
        /// <summary>
        /// Handle of each gizmo's root node, indexed by Gizmo ordinal, where zero means not built;
        /// entry 0 (RECT) stands as the built flag for the whole array in initialize and dispose.
        /// </summary>
        private int[] roots;
        private com.esri.tool.@internal.Editor3DState est;
    
    
        public SnapperUI(com.esri.tool.@internal.Editor3DState est)
            : base()
        {
            // One slot per Gizmo value, all zero until initialize runs.
            roots = new int[SnapperUI.Gizmo.values().Length];
            this.est = est;
        }
    
    
        /// <summary>
        /// Detaches every root from its layer without freeing any node, so later setup calls can
        /// show the same nodes again.
        /// </summary>
        public void setAllGizmosInvisible()
        {
            SnapperUI.Gizmo[] gizmos = SnapperUI.Gizmo.values();
            int count = gizmos.Length;
            for (int j = 0; j < count; j++)
            {
                SnapperUI.Gizmo gizmo = gizmos[j];
                setGizmoVisibility(gizmo, false);
            }
        }
    
    
        /// <summary>
        /// Builds every gizmo's node tree with the caller's style set as the base; the child counts
        /// chosen here are the ones the setup methods index into.
        /// </summary>
        public void initialize(java.util.EnumSet style)
        {
            // Runs only while RECT has no root, so repeated calls do nothing until dispose zeroes
            // the array.
            if (roots[0] == 0)
            {
                SnapperUI.Gizmo[] gizmos = SnapperUI.Gizmo.values();
                int count = gizmos.Length;
                for (int j = 0; j < count; j++)
                {
                    SnapperUI.Gizmo gizmo = gizmos[j];
                    int root = 0;
                    switch (GizmoSwitchMap.cases[gizmo.ordinal()])
                    {
                    case 1: 
                        {
                            // copyOf gives this gizmo its own set, so adding VIEWPORT changes
                            // neither the caller's set nor the other gizmos.
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT);
                            // RECT is one quad in viewport space, which setupGizmoRect later fills
                            // with four corners.
                            int quad = est.createQuad(styles);
                            root = est.createNode(new int[] { quad });
                            break;
                        }
    
                    case 2: 
                        {
                            // LINE is one line with the caller's style, positioned in render space
                            // by setupGizmoLine.
                            int line = est.createLine(style);
                            root = est.createNode(new int[] { line });
                            break;
                        }
    
                    case 3: 
                    case 4: 
                    case 5: 
                    case 6: 
                        {
                            // The four extra lines share one build: dashed and wide on top of the
                            // base style.
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.WIDE);
                            int line = est.createLine(styles);
                            root = est.createNode(new int[] { line });
                            break;
                        }
    
                    case 7: 
                    case 8: 
                        {
                            // Both ortho gizmos are a single arc that setupGizmoOrtho places in
                            // render space.
                            int arc = est.createArc(style);
                            root = est.createNode(new int[] { arc });
                            break;
                        }
    
                    case 9: 
                    case 10: 
                        {
                            // Parallel markers need four lines: setupGizmoParallel uses children 0
                            // and 1 at its first point and children 2 and 3 at its second.
                            int line0 = est.createLine(style);
                            int line1 = est.createLine(style);
                            int line2 = est.createLine(style);
                            int line3 = est.createLine(style);
                            root = est.createNode(new int[] { line0, line1, line2, line3 });
                            break;
                        }
    
                    case 11: 
                        {
                            // CENTER is two viewport lines that setupGizmoCenter crosses
                            // diagonally.
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT);
                            int line0 = est.createLine(styles);
                            int line1 = est.createLine(styles);
                            root = est.createNode(new int[] { line0, line1 });
                            break;
                        }
    
                    case 12: 
                        {
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT);
                            int arc = est.createArc(styles);
                            root = est.createNode(new int[] { arc });
                            break;
                        }
    
                    case 13: 
                        {
                            // VERTEX is built the same way as EDGE; only the radius and styling in
                            // the setup methods differ.
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT);
                            int arc = est.createArc(styles);
                            root = est.createNode(new int[] { arc });
                            break;
                        }
    
                    case 14: 
                        {
                            // The candidate guide is two dashed lines in the guide color, one
                            // beyond each end of the candidate segment.
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH);
                            styles.add(ADHOC_GUIDE_COLOR);
                            int line0 = est.createLine(styles);
                            int line1 = est.createLine(styles);
                            root = est.createNode(new int[] { line0, line1 });
                            break;
                        }
    
                    case 15: 
                        {
                            // ADHOC_GUIDE holds one wide line per guide id, two in total.
                            java.util.EnumSet styles = java.util.EnumSet.copyOf(style);
                            styles.add(ADHOC_GUIDE_COLOR);
                            styles.add(org.renleza.lib3d2.ui.tools.IToolCallback.Style.WIDE);
                            int[] children = new int[2];
                            for (int k = 0; k < 2; k++)
                            {
                                children[k] = est.createLine(styles);
                            }
                            root = est.createNode(children);
                            break;
                        }
                    }
                    // Stored by ordinal; a gizmo with no mapped case would keep root 0.
                    roots[gizmo.ordinal()] = root;
                }
            }
        }
    
    
        /// <summary>
        /// Shows the candidate guide as two rays pointing outward from the segment p0 to p1, each
        /// three times the segment's length.
        /// </summary>
        public void setupGizmoAdHocGuideCandidate(org.renleza.math.Vector3Df p0, org.renleza.math.Vector3Df p1)
        {
            int[] children = getRootChildren(SnapperUI.Gizmo.ADHOC_GUIDE_CANDIDATE);
            // Needs both line children; with fewer, nothing is placed or shown.
            if (children.Length > 1)
            {
                // Example: p0 = (0,0,0) and p1 = (1,0,0) give dir = (1,0,0), so child 0 runs from
                // (0,0,0) to (-3,0,0) and child 1 from (1,0,0) to (4,0,0).
                org.renleza.math.Vector3Df dir = p1.sub(p0);
                est.setPoints(children[0], new org.renleza.math.Vector3Df[]{p0, p0.sub(dir.mul(3.0f))});
                est.setPoints(children[1], new org.renleza.math.Vector3Df[]{p1, p1.add(dir.mul(3.0f))});
                setGizmoVisibility(SnapperUI.Gizmo.ADHOC_GUIDE_CANDIDATE, true);
            }
        }
    
    
        public void removeAdHocGuideCandidateGizmo()
        {
            setGizmoVisibility(SnapperUI.Gizmo.ADHOC_GUIDE_CANDIDATE, false);
        }
    
    
        /// <summary>
        /// Returns early when the guide node was never built, otherwise hides the node and then
        /// removes each guide line from the RENDER layer.
        /// </summary>
        public void removeAllAdHocGuidesGizmo()
        {
            if (roots[SnapperUI.Gizmo.ADHOC_GUIDE.ordinal()] == 0)
                return;
            setGizmoVisibility(SnapperUI.Gizmo.ADHOC_GUIDE, false);
            int[] children = getRootChildren(SnapperUI.Gizmo.ADHOC_GUIDE);
            foreach (int child in children)
            {
                est.remove(child, est.RENDER);
            }
        }
    
    
        /// <summary>
        /// id must be 0 or 1 to index one of the two guide lines; showing the node attaches the
        /// root, so both lines are attached even when only one was positioned.
        /// </summary>
        public void setupGizmoAdHocGuide(int id, org.renleza.math.Vector3Df p0, org.renleza.math.Vector3Df p1)
        {
            int[] children = getRootChildren(SnapperUI.Gizmo.ADHOC_GUIDE);
            int child0 = children[id];
            est.setPoints(child0, new org.renleza.math.Vector3Df[]{p0, p1});
            setGizmoVisibility(SnapperUI.Gizmo.ADHOC_GUIDE, true);
        }
    
    
        /// <summary>
        /// Draws an X of two diagonals around pos in viewport coordinates at z = 0. Example: a
        /// viewport point (100,50) gives one line from (86,36) to (114,64) and the other from
        /// (114,36) to (86,64).
        /// </summary>
        public void setupGizmoCenter(org.renleza.math.Vector3Df pos)
        {
            int[] children = getRootChildren(SnapperUI.Gizmo.CENTER);
            int child0 = children[0];
            int child1 = children[1];
            // Only the first two components of the value returned by est.taldaFenViewport are
            // used; depth is replaced by 0.
            org.renleza.math.Vector3Df p0 = est.taldaFenViewport(pos);
            est.setPoints(child0, new float[]{(float)(p0.c[0] - 14.0f), (float)(p0.c[1] - 14.0f), 0.0f, (float)(p0.c[0] + 14.0f), (float)(p0.c[1] + 14.0f), 0.0f});
            est.setPoints(child1, new float[]{(float)(p0.c[0] + 14.0f), (float)(p0.c[1] - 14.0f), 0.0f, (float)(p0.c[0] - 14.0f), (float)(p0.c[1] + 14.0f), 0.0f});
            setGizmoVisibility(SnapperUI.Gizmo.CENTER, true);
        }
    
    
        /// <summary>
        /// Places the small edge circle of radius 3 around the converted point, with Z as the arc
        /// axis.
        /// </summary>
        public void setupGizmoEdge(org.renleza.math.Vector3Df p1, org.renleza.math.Vector3Df dir, org.renleza.math.Vector3Df viewDir, org.renleza.lib3d2.ui.tools.IToolCallback.Style col)
        {
            int child = getRootFirstChildAs(SnapperUI.Gizmo.EDGE);
            org.renleza.math.Vector3Df p = est.taldaFenViewport(p1);
            est.setArc(child, 3.0f, p, org.renleza.math.Vector3Df.Z);
            // A null style leaves the circle with whatever style it already had.
            if (!object.ReferenceEquals(col, null))
                est.setStyle(child, col);
            setGizmoVisibility(SnapperUI.Gizmo.EDGE, true);
        }
    
    
        /// <summary>
        /// Like setupGizmoEdge but with radius 14, and the style is always applied.
        /// </summary>
        public void setupGizmoVertex(org.renleza.math.Vector3Df pos, org.renleza.lib3d2.ui.tools.IToolCallback.Style col)
        {
            int child = getRootFirstChildAs(SnapperUI.Gizmo.VERTEX);
            org.renleza.math.Vector3Df p = est.taldaFenViewport(pos);
            est.setArc(child, 14.0f, p, org.renleza.math.Vector3Df.Z);
            est.setStyle(child, col);
            setGizmoVisibility(SnapperUI.Gizmo.VERTEX, true);
        }
    
    
        /// <summary>
        /// Fills the quad with a 10 by 10 square around the converted point. Example: (100,50)
        /// gives the corners (95,45), (105,45), (105,55) and (95,55) in that order.
        /// </summary>
        public void setupGizmoRect(org.renleza.math.Vector3Df position, org.renleza.lib3d2.ui.tools.IToolCallback.Style color)
        {
            int child = getRootFirstChildAs(SnapperUI.Gizmo.RECT);
            org.renleza.math.Vector3Df p = est.taldaFenViewport(position);
            est.setPoints(child, new float[]{(float)(p.c[0] - 5.0f), (float)(p.c[1] - 5.0f), 0.0f, (float)(p.c[0] + 5.0f), (float)(p.c[1] - 5.0f), 0.0f, (float)(p.c[0] + 5.0f), (float)(p.c[1] + 5.0f), 0.0f, (float)(p.c[0] - 5.0f), (float)(p.c[1] + 5.0f), 0.0f});
            est.setStyle(child, color);
            setGizmoVisibility(SnapperUI.Gizmo.RECT, true);
        }
    
    
        /// <summary>
        /// The points are used as given, in render space, matching the RENDER_LINE layer this gizmo
        /// is shown on.
        /// </summary>
        public void setupGizmoLine(org.renleza.math.Vector3Df p0, org.renleza.math.Vector3Df p1, org.renleza.lib3d2.ui.tools.IToolCallback.Style color)
        {
            int child = getRootFirstChildAs(SnapperUI.Gizmo.LINE);
            est.setPoints(child, new org.renleza.math.Vector3Df[]{p0, p1});
            est.setStyle(child, color);
            setGizmoVisibility(SnapperUI.Gizmo.LINE, true);
        }
    
    
        public void removeCenterGizmo()
        {
            setGizmoVisibility(SnapperUI.Gizmo.CENTER, false);
        }
    
    
        public void setupGizmoExtraLine(int id, org.renleza.math.Vector3Df p0, org.renleza.math.Vector3Df p1)
        {
            // Picks the gizmo by ordinal offset from EXTRA_LINE_0, so id must be 0 to 3; larger
            // ids reach later Gizmo values.
            SnapperUI.Gizmo g = SnapperUI.Gizmo.values()[SnapperUI.Gizmo.EXTRA_LINE_0.ordinal() + id];
            int child = getRootFirstChildAs(g);
            est.setPoints(child, new org.renleza.math.Vector3Df[]{p0, p1});
            setGizmoVisibility(g, true);
        }
    
    
        /// <summary>
        /// id 0 selects ORTHO_0 and any other value selects ORTHO_1.
        /// </summary>
        public void setupGizmoOrtho(int id, org.renleza.math.Vector3Df pos1, org.renleza.math.Vector3Df pos2, org.renleza.math.Vector3Df dir)
        {
            SnapperUI.Gizmo g = (id == 0) ? SnapperUI.Gizmo.ORTHO_0 : SnapperUI.Gizmo.ORTHO_1;
            int child = getRootFirstChildAs(g);
            // The arc radius is the handle size mapped by est.mapViewportToRenderScale at pos1, so
            // the mark keeps its on-screen size.
            float radius = est.mapViewportToRenderScale(pos1, est.getHandleSize());
            // The arc is centred at pos1 around the axis dir, starting along the unit direction
            // toward pos2.
            est.setArc(child, radius, pos1, dir, pos2.sub(pos1).normalize(), false);
            setGizmoVisibility(g, true);
        }
    
    
        /// <summary>
        /// Marks p1 and p2 with a pair of short parallel ticks each; id 0 selects PARALLEL_0 and
        /// any other value selects PARALLEL_1.
        /// </summary>
        public void setupGizmoParallel(int id, org.renleza.math.Vector3Df p1, org.renleza.math.Vector3Df p2, org.renleza.math.Vector3Df dir)
        {
            SnapperUI.Gizmo g = (id == 0) ? SnapperUI.Gizmo.PARALLEL_0 : SnapperUI.Gizmo.PARALLEL_1;
            int[] children = getRootChildren(g);
            // By the double cross product, (dir × u) × dir is the part of u = unit(p1 − p2) that
            // is perpendicular to dir, so the ticks lie across dir in the plane of dir and the
            // segment.
            org.renleza.math.Vector3Df normal = dir.cross(p1.sub(p2).normalize(), null).cross(dir, null).normalize();
            for (int i = 0; i < 2; i++)
            {
                org.renleza.math.Vector3Df pos;
                if (i == 0)
                    pos = p1;
                else
                    pos = p2;
                // The tick half-length is two thirds of the handle size, mapped at each point; for
                // example, a handle size of 12 is mapped from 8.
                float widescale = est.mapViewportToRenderScale(pos, ((float)(2.0f * est.getHandleSize())) / 3.0f);
                org.renleza.math.Vector3Df side = normal.mul(widescale);
                int child0 = children[i * 2 + 0];
                int child1 = children[i * 2 + 1];
                est.setPoints(child0, new org.renleza.math.Vector3Df[]{pos.sub(side), pos.add(side)});
                // The second tick of each pair is moved along dir by one fifth of the half-length,
                // so the pair reads as two parallel strokes.
                org.renleza.math.Vector3Df shifted = pos.add(dir.mul((float)(widescale / 5.0f)));
                est.setPoints(child1, new org.renleza.math.Vector3Df[]{shifted.sub(side), shifted.add(side)});
            }
            setGizmoVisibility(g, true);
        }
    
    
        /// <summary>
        /// Guarded by the RECT slot like initialize. Every root is passed to est.dispose with true,
        /// and the array is zeroed so that a second call does nothing and initialize can rebuild.
        /// </summary>
        public void dispose()
        {
            if (roots[0] != 0)
            {
                foreach (int root in roots)
                {
                    est.dispose(root, true);
                }
                java.util.Arrays.fill(roots, 0);
            }
        }
    
    
        /// <summary>
        /// Attaches or detaches a root on the layer that matches how it was built: viewport-styled
        /// gizmos go to VIEWPORT_LINE, LINE, ORTHO and PARALLEL go to RENDER_LINE, and the dashed
        /// extra lines and both guides go to RENDER.
        /// </summary>
        private void setGizmoVisibility(SnapperUI.Gizmo g, bool enable)
        {
            switch (GizmoSwitchMap.cases[g.ordinal()])
            {
            case 1: 
            case 11: 
            case 12: 
            case 13: 
                if (enable)
                {
                    est.add(roots[g.ordinal()], est.VIEWPORT_LINE);
                }
                else
                {
                    est.remove(roots[g.ordinal()], est.VIEWPORT_LINE);
                }
                break;
    
            case 2: 
            case 7: 
            case 8: 
            case 9: 
            case 10: 
                if (enable)
                {
                    est.add(roots[g.ordinal()], est.RENDER_LINE);
                }
                else
                {
                    est.remove(roots[g.ordinal()], est.RENDER_LINE);
                }
                break;
    
            case 3: 
            case 4: 
            case 5: 
            case 6: 
            case 14: 
            case 15: 
                if (enable)
                {
                    est.add(roots[g.ordinal()], est.RENDER);
                }
                else
                {
                    est.remove(roots[g.ordinal()], est.RENDER);
                }
                break;
    
            }
        }
    
    
        /// <summary>
        /// Returns the first child of the gizmo's root, for gizmos built with a single shape.
        /// </summary>
        private int getRootFirstChildAs(SnapperUI.Gizmo g)
        {
            return est.getChildren(roots[g.ordinal()])[0];
        }
    
    
        /// <summary>
        /// Returns all children of the gizmo's root in the order initialize passed them to
        /// createNode.
        /// </summary>
        private int[] getRootChildren(SnapperUI.Gizmo g)
        {
            return est.getChildren(roots[g.ordinal()]);
        }
    
    
        /// <summary>
        /// Maps each Gizmo ordinal to the case number used by the switches in initialize and
        /// setGizmoVisibility. Each case here is the ordinal plus one. A new Gizmo needs an entry
        /// here, or its slot stays 0 and both switches skip it.
        /// </summary>
        internal class GizmoSwitchMap : java.lang.Object
        {
            internal static int[] cases;
    
            static GizmoSwitchMap()
            {
                cases = new int[SnapperUI.Gizmo.values().Length];
                cases[SnapperUI.Gizmo.RECT.ordinal()] = 1;
                cases[SnapperUI.Gizmo.LINE.ordinal()] = 2;
                cases[SnapperUI.Gizmo.EXTRA_LINE_0.ordinal()] = 3;
                cases[SnapperUI.Gizmo.EXTRA_LINE_1.ordinal()] = 4;
                cases[SnapperUI.Gizmo.EXTRA_LINE_2.ordinal()] = 5;
                cases[SnapperUI.Gizmo.EXTRA_LINE_3.ordinal()] = 6;
                cases[SnapperUI.Gizmo.ORTHO_0.ordinal()] = 7;
                cases[SnapperUI.Gizmo.ORTHO_1.ordinal()] = 8;
                cases[SnapperUI.Gizmo.PARALLEL_0.ordinal()] = 9;
                cases[SnapperUI.Gizmo.PARALLEL_1.ordinal()] = 10;
                cases[SnapperUI.Gizmo.CENTER.ordinal()] = 11;
                cases[SnapperUI.Gizmo.EDGE.ordinal()] = 12;
                cases[SnapperUI.Gizmo.VERTEX.ordinal()] = 13;
                cases[SnapperUI.Gizmo.ADHOC_GUIDE_CANDIDATE.ordinal()] = 14;
                cases[SnapperUI.Gizmo.ADHOC_GUIDE.ordinal()] = 15;
            }
        }
    
    
        /// <summary>
        /// Fixed set of gizmos with ordinals 0 to 14 in declaration order; those ordinals index
        /// roots and GizmoSwitchMap.cases.
        /// </summary>
        [global::System.Serializable]
        internal sealed class Gizmo : java.lang.Enum
        {
            public static SnapperUI.Gizmo RECT;
            public static SnapperUI.Gizmo LINE;
            public static SnapperUI.Gizmo EXTRA_LINE_0;
            public static SnapperUI.Gizmo EXTRA_LINE_1;
            public static SnapperUI.Gizmo EXTRA_LINE_2;
            public static SnapperUI.Gizmo EXTRA_LINE_3;
            public static SnapperUI.Gizmo ORTHO_0;
            public static SnapperUI.Gizmo ORTHO_1;
            public static SnapperUI.Gizmo PARALLEL_0;
            public static SnapperUI.Gizmo PARALLEL_1;
            public static SnapperUI.Gizmo CENTER;
            public static SnapperUI.Gizmo EDGE;
            public static SnapperUI.Gizmo VERTEX;
            public static SnapperUI.Gizmo ADHOC_GUIDE_CANDIDATE;
            public static SnapperUI.Gizmo ADHOC_GUIDE;
            private static SnapperUI.Gizmo[] allValues;
    
            static Gizmo()
            {
                RECT = new SnapperUI.Gizmo("RECT", 0);
                LINE = new SnapperUI.Gizmo("LINE", 1);
                EXTRA_LINE_0 = new SnapperUI.Gizmo("EXTRA_LINE_0", 2);
                EXTRA_LINE_1 = new SnapperUI.Gizmo("EXTRA_LINE_1", 3);
                EXTRA_LINE_2 = new SnapperUI.Gizmo("EXTRA_LINE_2", 4);
                EXTRA_LINE_3 = new SnapperUI.Gizmo("EXTRA_LINE_3", 5);
                ORTHO_0 = new SnapperUI.Gizmo("ORTHO_0", 6);
                ORTHO_1 = new SnapperUI.Gizmo("ORTHO_1", 7);
                PARALLEL_0 = new SnapperUI.Gizmo("PARALLEL_0", 8);
                PARALLEL_1 = new SnapperUI.Gizmo("PARALLEL_1", 9);
                CENTER = new SnapperUI.Gizmo("CENTER", 10);
                EDGE = new SnapperUI.Gizmo("EDGE", 11);
                VERTEX = new SnapperUI.Gizmo("VERTEX", 12);
                ADHOC_GUIDE_CANDIDATE = new SnapperUI.Gizmo("ADHOC_GUIDE_CANDIDATE", 13);
                ADHOC_GUIDE = new SnapperUI.Gizmo("ADHOC_GUIDE", 14);
                allValues = new SnapperUI.Gizmo[] { RECT, LINE, EXTRA_LINE_0, EXTRA_LINE_1, EXTRA_LINE_2, EXTRA_LINE_3, ORTHO_0, ORTHO_1, PARALLEL_0, PARALLEL_1, CENTER, EDGE, VERTEX, ADHOC_GUIDE_CANDIDATE, ADHOC_GUIDE };
            }
    
    
            /// <summary>
            /// Returns a copy, so callers cannot reorder or replace the entries in allValues.
            /// </summary>
            public static SnapperUI.Gizmo[] values()
            {
                return (SnapperUI.Gizmo[])allValues.Clone();
            }
    
    
            /// <summary>
            /// Passes the name and ordinal to the base enum, which values, valueOf and ordinal rely
            /// on.
            /// </summary>
            private Gizmo(string str, int i) : base(str, i)
            {
                global::System.GC.KeepAlive(this);
            }
    
    
            /// <summary>
            /// Looks up a gizmo by its exact constant name through java.lang.Enum.valueOf.
            /// </summary>
            public static SnapperUI.Gizmo valueOf(string name)
            {
                return (SnapperUI.Gizmo)java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<SnapperUI.Gizmo>.Value, name);
            }
        }
    }
}
