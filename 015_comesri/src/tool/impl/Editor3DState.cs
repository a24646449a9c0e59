/*
 * Keeps the working state of a 3D editor: a handle-indexed scene of lines, arcs, handles and group
 * nodes drawn through IToolSupport, the camera matrices used for picking and projection, the
 * selection and hover highlights, the grid, and the link to the undo history. Camera data is
 * fetched again from the tool support by MatSetup on each projection query, and the matrices it
 * builds feed GetPickFrustum, GetPickMatrix, GetViewRay and Project/UnProject. Shape updates go
 * through Refresh and SetShape, which may run PRT generation per face before sending the shape
 * natively. ShieldUpdates and FlushUpdates must be called in pairs; between them, shape refreshes
 * and hover highlights are queued and applied once by the outermost flush. Undo and redo
 * deactivate the active tool around each history step and reactivate it afterwards.
 */
using System;
using System.Collections.Generic;
using com.esri.cga;
using com.esri.collections;
using com.esri.filegdb;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.prt;
using com.esri.shape;
using com.esri.util;
using static com.esri.lib3d.buffers.C3DBufferGeometry;
namespace com.esri.tool.impl
{

/// <summary>
/// Shares scratch buffers between calls (frustumA, mat4Tmp1/2, tmpResult, lastTerrainMap), so
/// results held in them are overwritten by the next query of the same kind.
/// </summary>
sealed class Editor3DState
{
    /// <summary>
    /// Rule file passed to every PRT job in Cleanup and Convexify; the start rule given with it
    /// ("Cleanup" or "Convexify") picks the part that runs.
    /// </summary>
    internal const string RULE_FILE = "__editor3d__.cgb";

    /// <summary>
    /// Vertical axis of the ground plane in CalculateTerrainCursor; ground points get their Y
    /// component set to the height.
    /// </summary>
    internal static readonly Vector3Df Y_UP = new Vector3Df(0, 1, 0);

    /// <summary>
    /// Shared empty array assigned to a disposed node's children, so later traversals see no
    /// children without allocating.
    /// </summary>
    private static readonly SceneNode[] EMPTY_ScenNodeA = Array.Empty<SceneNode>();

    /// <summary>
    /// SetArc splits every sweep into N_ARC_POINTS - 1 = 16 segments and emits 17 points; for a
    /// full circle the 17th point lands back on the first.
    /// </summary>
    internal const int N_ARC_POINTS = 17;

    internal readonly OperationHistory history;

    private readonly ToolStack toolStack = new ToolStack();

    /// <summary>
    /// Side length in pixels of the picking rectangle, taken from the config.
    /// </summary>
    internal readonly int PICKING_RECT_SIZE;

    /// <summary>
    /// Half the picking rectangle by integer division, e.g. 7 gives 3.
    /// </summary>
    internal readonly int PICKING_RECT_SIZE2;

    private readonly UI3DRoot uiRoot;

    /// <summary>
    /// Current hover target; together with hoverShape it tells SetHoverObject which highlight to
    /// clear when the hover moves.
    /// </summary>
    private IC3DIntersectableObject hoverObj;

    private ToolShape hoverShape;

    private Vector3Df gridOrigin;

    private Matrix4x4f gridBasis;

    private Vector3Df gridBasisLength;

    private Vector3Df lockedCoordSystemOrigin;

    internal readonly ToolMaterial material;

    /// <summary>
    /// Handle of the most recent CreateHandle node; the Cursor setter restyles only this one
    /// handle.
    /// </summary>
    private int lastHandle;

    /// <summary>
    /// Last position passed to CursorPos; RoofTypeIndex reuses it when it finishes the roof tool.
    /// </summary>
    internal int lastCursorX;

    internal int lastCursorY;

    private readonly Editor3DConfig config;

    private readonly float handleSize;

    private readonly IToolSupport ts;

    private readonly C3DObjectSet objectSet = new C3DObjectSet();

    private readonly Editor3D.IAttributes attrs;

    /// <summary>
    /// A node shows up under a root only after Add; Dispose disables a node in both roots.
    /// </summary>
    internal readonly SceneRoot VIEWPORT_LINE;

    internal readonly SceneRoot RENDER_LINE;

    internal readonly SceneRoot RENDER;

    /// <summary>
    /// Set whenever a child list changes; RedrawScene refreshes the roots only while it is set,
    /// then clears it.
    /// </summary>
    private bool sceneRootsDirty = false;

    /// <summary>
    /// NaN means no explicit default height, so DefaultHeight falls back to the grid origin or the
    /// tool support elevation.
    /// </summary>
    private float defaultHeight = Single.NaN;

    private int roofTypeIdx;

    private readonly List<Editor3D.RoofInfo> roofTypes = new List<Editor3D.RoofInfo>();

    private bool extrudeToGround;

    private int id = 0;

    /// <summary>
    /// Every creation method registers its node here; lookups with an unknown handle return null,
    /// which most methods treat as a silent no-op.
    /// </summary>
    private readonly SortedIntMap<SceneNode> h2node = new SortedIntMap<SceneNode>();

    const string NULL = "<null>";

    private ToolCursor currentCursor = ToolCursor.NONE;

    /// <summary>
    /// Viewport as x, y, width, height, filled by MatSetup.
    /// </summary>
    internal readonly int[] viewport = new int[4];

    /// <summary>
    /// Model-view and projection matrices as 16 doubles in column-major OpenGL order, rebuilt on
    /// each MatSetup.
    /// </summary>
    private readonly double[] mvMat = new double[16];

    private readonly double[] projMat = new double[16];

    /// <summary>
    /// Eight frustum corners reused by every GetPickFrustum call; a caller must copy them before
    /// the next pick.
    /// </summary>
    private readonly float[][] frustumA = ArrayUtilities.RectangularFloatArray(8, 3);

    /// <summary>
    /// Filled by the tool support: 0-2 eye, 3-5 target, 6 field of view in degrees (zero or
    /// negative means orthographic, with the negated value as view width), 7 near, 8 far, 9-11 the
    /// vector MatSetup passes to LookAt as up.
    /// </summary>
    private readonly float[] camParams = new float[3 * 4];

    /// <summary>
    /// Optional view rectangle x1, y1, x2, y2; all zeros tells MatSetup to build the frustum from
    /// field of view and aspect instead.
    /// </summary>
    private readonly double[] viewRect = new double[4];

    private bool m_perspective;

    /// <summary>
    /// Scratch result shared by both ray-plane methods; each copies the hit point into a new vector
    /// before returning.
    /// </summary>
    private readonly IntersectionUtilities.RayPlane3DResult tmpResult = new IntersectionUtilities.RayPlane3DResult();

    /// <summary>
    /// Last successful terrain mapping; TaldaFenTerrain returns this same instance, so it still
    /// holds the previous point when mapping fails.
    /// </summary>
    private readonly Vector3Df lastTerrainMap = new Vector3Df();

    /// <summary>
    /// Codes for deferredHoverFace: -1 means no face, -2 highlight the edge in deferredEdge, -3
    /// highlight the vertex in deferredVertex; a non-negative value is a face index.
    /// </summary>
    private const int NONE = -1;

    private const int DEFERRED_EDGE = -2;

    private const int DEFERRED_VERTEX = -3;

    /// <summary>
    /// Vertex index pair of the hovered edge; it and deferredVertex are passed straight to
    /// SetSelected as highlight arrays and rewritten on the next hover.
    /// </summary>
    private readonly int[] deferredEdge = new int[2];

    private readonly int[] deferredVertex = new int[1];

    /// <summary>
    /// Non-null only while updates are shielded; Refresh and UpdateAll collect shapes here instead
    /// of sending them.
    /// </summary>
    private ISet<ToolShape> deferredShapeSet;

    private ToolShape deferredHoverShape;

    private int deferredHoverFace;

    /// <summary>
    /// Nesting depth of ShieldUpdates; only the FlushUpdates that brings it back to zero applies
    /// the deferred work.
    /// </summary>
    internal int shieldUpdateLvl;

    /// <summary>
    /// Identity set: distinct instances that compare equal by Equals are still kept apart.
    /// </summary>
    private readonly IdentityHashSet<ISelectable> selection = new IdentityHashSet<ISelectable>();

    /// <summary>
    /// Scratch arrays for Project and UnProject; MapWinToObjCoords uses elements 0-7 of the second
    /// one.
    /// </summary>
    private readonly double[] mat4Tmp1 = new double[16];

    private readonly double[] mat4Tmp2 = new double[16];

    /// <summary>
    /// Last cursor-info phase other than ACTIVATED or DEACTIVATED; END means no drag or move is in
    /// progress.
    /// </summary>
    private com.esri.lib3d.ui.ToolState lastState = com.esri.lib3d.ui.ToolState.END;

    private Vector3Df lastPosition = Vector3Df.C_ZERO;

    private Vector3Df lastDisplacement = Vector3Df.C_ZERO;

    private readonly C3DIntersectionInfo terrainCursor = new C3DIntersectionInfo();

    /// <summary>
    /// Buffer objects taken out of the object set during an interaction;
    /// MoveAllDynamicBufferObjectsToStatic puts them back, and ModifyScene drops any shape it adds
    /// or removes.
    /// </summary>
    private readonly ISet<IC3DIntersectableObject> bufferObjToMove = new IdentityHashSet<IC3DIntersectableObject>();

    private ISelectable leadObject;

    private AbstractTool activeTool;

    private AbstractTool prevTool, nextTool;

    private AbstractTool materialModifierTool;

    private float lastRelAngle;

    private CESnapper snapper;

    private bool snapToGrid;

    private bool gridEnabled;

    internal Editor3DState(IToolSupport toolSupport, Editor3D.IAttributes attrs, Editor3DConfig config)
    {
        // The roots are registered under -1 and -2, while nodes created later get ids from NextId,
        // which start at 1, so the two never collide.
        this.VIEWPORT_LINE = (SceneRoot) this.ToNode(this.AddNode(new SceneRoot(this, -1)));
        this.RENDER = (SceneRoot) this.ToNode(this.AddNode(new SceneRoot(this, -2)));
        // Line geometry and rendered geometry share one root.
        this.RENDER_LINE = this.RENDER;
        this.config = config;
        this.ts = toolSupport;
        this.history = new OperationHistory(this);
        this.handleSize = config.handleSize;
        this.PICKING_RECT_SIZE = config.pickingRectSize;
        this.PICKING_RECT_SIZE2 = config.pickingRectSize / 2;
        this.uiRoot = new UI3DRoot(this);
        this.material = new ToolMaterial(this);
        this.attrs = attrs;
        // Starts with a unit grid at the origin along the world axes; this also makes gridOrigin
        // non-null, which DefaultHeight relies on.
        this.SetGrid(new Vector3Df(), new Vector3Df(1, 0, 0), new Vector3Df(0, 1, 0), new Vector3Df(0, 0, 1));
    }

    /// <summary>
    /// Stores the node under its handle, replacing any node already under that handle, and returns
    /// the handle as the caller's reference.
    /// </summary>
    private int AddNode(SceneNode node)
    {
        this.h2node[node.handle] = node;
        return node.handle;
    }

    /// <summary>
    /// Pre-increment, so the first id handed out is 1.
    /// </summary>
    private int NextId()
    {
        return ++id;
    }

    internal void Severe(String msg)
    {
        this.ts.Log(IToolSupport.Level.Severe, msg != null ? msg : NULL);
    }

    internal void Warning(String msg)
    {
        this.ts.Log(IToolSupport.Level.Warning, msg != null ? msg : NULL);
    }

    internal void Warning(Exception t)
    {
        Warning("Excpetion in editor 3D:" + TextUtilities.ToString(t));
    }

    internal void Severe(Exception t)
    {
        Severe("Error in editor 3D:" + TextUtilities.ToString(t));
    }

    internal void Info(String msg)
    {
        this.ts.Log(IToolSupport.Level.Info, msg != null ? msg : NULL);
    }

    /// <summary>
    /// Creates a two-point line; the style set is packed into one int for both the native line and
    /// the node, which SetColorTo later reads.
    /// </summary>
    internal int CreateLine(ISet<Style> style)
    {
        return this.AddNode(new SceneNode
            (this, this.NextId(),
                this.ts.CreateLine
                (StyleUtils.StylesToInt(style), 2), SceneNode.Type.LINE, StyleUtils.StylesToInt(style), 2));
    }

    /// <summary>
    /// Like CreateLine but with four points; the native side still creates it through CreateLine.
    /// </summary>
    internal int CreateQuad(ISet<Style> style)
    {
        return this.AddNode(new SceneNode(this, this.NextId(), this.ts.CreateLine(StyleUtils.StylesToInt(style), 4),
            SceneNode.Type.QUAD, StyleUtils.StylesToInt(style), 4));
    }

    /// <summary>
    /// Allocates a line with one point per vertex, then uploads the points through SetPoints so the
    /// node's cached coordinates match the native ones.
    /// </summary>
    internal int CreatePolyline(ISet<Style> style, Vector3Df[] points)
    {
        int nodeHandle = this.AddNode(new SceneNode(this, this.NextId(),
            this.ts.CreateLine(StyleUtils.StylesToInt(style), points.Length), SceneNode.Type.POLYLINE,
            StyleUtils.StylesToInt(style), points.Length));
        this.SetPoints(nodeHandle, points);
        return nodeHandle;
    }

    internal int CreateArc(ISet<Style> style)
    {
        return this.CreateArc(style, N_ARC_POINTS, false);
    }

    /// <summary>
    /// The native line gets the point count negated when the arc is open and positive when closed;
    /// the node always records the positive count.
    /// </summary>
    internal int CreateArc(ISet<Style> style, int numPoints, bool closed)
    {
        return this.AddNode(new SceneNode(this, this.NextId(),
            this.ts.CreateLine(StyleUtils.StylesToInt(style), closed ? numPoints : -numPoints), SceneNode.Type.ARC,
            StyleUtils.StylesToInt(style), numPoints));
    }

    /// <summary>
    /// Remembers the new handle so later cursor changes restyle it, and styles it at once from the
    /// current cursor.
    /// </summary>
    internal int CreateHandle(Vector3Df position, float s)
    {
        this.lastHandle = this.AddNode(new SceneNode(this, this.NextId(),
            this.ts.CreateHandle(position.c[0], position.c[1], position.c[2], s), SceneNode.Type.HANDLE, 0, 1));
        this.SetStyle(this.lastHandle, CursorToStyle(this.currentCursor));
        return this.lastHandle;
    }

    /// <summary>
    /// Creates a group node whose children are looked up from the given handles; an unknown handle
    /// becomes a null child.
    /// </summary>
    internal int CreateNode(params int[] children)
    {
        SceneNode[] childNodes = new SceneNode[children.Length];
        for (int i = 0; i < children.Length; i++) {
            childNodes[i] = this.ToNode(children[i]);
        }
        return this.AddNode(new SceneNode(this, this.NextId(), childNodes));
    }

    internal SceneNode ToNode(int handle)
    {
        return this.h2node.GetOrDefault(handle);
    }

    /// <summary>
    /// Copies each child's Id into a new array; a missing parent or child list gives a shared empty
    /// array that callers must not modify.
    /// </summary>
    internal int[] GetChildren(int parent)
    {
        SceneNode pN = this.ToNode(parent);
        if (pN == null) {
            return ClassUtilities.EMPTY_intA;
        }
        SceneNode[] cN = pN.Children;
        if (cN == null) {
            return ClassUtilities.EMPTY_intA;
        }
        int[] result = new int[cN.Length];
        for (int i = 0; i < result.Length; i++) {
            result[i] = cN[i].Id;
        }
        return result;
    }

    /// <summary>
    /// Both handles must resolve; the child is then taken out of the parent's array and the roots
    /// are marked dirty for the next RedrawScene.
    /// </summary>
    internal void RemoveChild(int parent, int child)
    {
        SceneNode p = this.ToNode(parent);
        if (p == null) {
            return;
        }
        SceneNode c = this.ToNode(child);
        if (c == null) {
            return;
        }
        p.children = ArrayUtilities.Remove(this.ToNode(parent).children, this.ToNode(child));
        this.sceneRootsDirty = true;
    }

    /// <summary>
    /// Only the parent is checked; the child lookup is appended as it comes, null included.
    /// </summary>
    internal void AddChild(int parent, int child)
    {
        SceneNode p = this.ToNode(parent);
        if (p == null) {
            return;
        }
        p.children = ArrayUtilities.Append(p.children, this.ToNode(child));
        this.sceneRootsDirty = true;
    }

    internal int GetChildrenCount(int parent)
    {
        SceneNode p = this.ToNode(parent);
        if (p == null) {
            return 0;
        }
        SceneNode[] c = p.Children;
        return c != null ? c.Length : 0;
    }

    /// <summary>
    /// Unknown nodes and disposed ones (native handle 0) are skipped silently.
    /// </summary>
    internal void SetStyle(int handle, Style style)
    {
        SceneNode node = this.ToNode(handle);
        if (node == null) {
            return;
        }
        if (node.nativeHandle == 0) {
            return;
        }
        this.ts.SetStyle(node.nativeHandle, StyleUtils.StyleToToolConst(style));
    }

    /// <summary>
    /// Copies the source node's style onto the destination and sends only its low four bits to the
    /// native object; both nodes must exist and still own native objects.
    /// </summary>
    internal void SetColorTo(int dst, int src)
    {
        SceneNode sn = this.ToNode(dst);
        if (sn == null || sn.nativeHandle == 0) {
            return;
        }
        SceneNode sr = this.ToNode(src);
        if (sr == null || sr.nativeHandle == 0) {
            return;
        }
        sn.setColor(sr.Style);
        this.ts.SetStyle(sn.nativeHandle, sr.Style & 15);
    }

    /// <summary>
    /// Reads the node's cached coordinates, three floats per point: index 2 reads elements 6, 7 and
    /// 8. Unknown or disposed nodes give a zero vector.
    /// </summary>
    internal Vector3Df GetPoint(int handle, int idx)
    {
        SceneNode node = this.ToNode(handle);
        if (node == null) {
            return new Vector3Df();
        }
        if (node.nativeHandle == 0) {
            return new Vector3Df();
        }
        idx *= 3;
        return new Vector3Df(node.points[idx], node.points[idx + 1], node.points[idx + 2]);
    }

    /// <summary>
    /// Updates the local cache first so GetPoint and SetPointsTo see the new values, then pushes
    /// the same array natively; the positions must fit the node's point buffer.
    /// </summary>
    internal void SetPoints(int handle, params float[] positions)
    {
        SceneNode node = this.ToNode(handle);
        if (node == null) {
            return;
        }
        if (node.nativeHandle == 0) {
            return;
        }
        Array.Copy(positions, 0, node.points, 0, positions.Length);
        this.ts.SetPoints(node.nativeHandle, positions);
    }

    /// <summary>
    /// Flattens the vectors into consecutive x, y, z triples before the float overload runs its
    /// checks.
    /// </summary>
    internal void SetPoints(int handle, params Vector3Df[] points)
    {
        float[] coords = new float[points.Length * 3];
        for (int i = 0; i < points.Length; i++) {
            Array.Copy(points[i].c, 0, coords, i * 3, 3);
        }
        this.SetPoints(handle, coords);
    }

    /// <summary>
    /// Copies the source's cached coordinates; the destination's checks in SetPoints still apply.
    /// </summary>
    internal void SetPointsTo(int dst, int src)
    {
        SceneNode sr = this.ToNode(src);
        if (sr == null || sr.nativeHandle == 0) {
            return;
        }
        this.SetPoints(dst, sr.points);
    }

    /*
     * --- Arcs - Circles --- ///
     */

    internal void SetArc(int handle, float radius, Vector3Df center, Vector3Df normal)
    {
        // Passing the normal as dirStart with no dirEnd makes it the rotation axis, which yields a
        // full circle in the plane perpendicular to it.
        SetArc(handle, radius, center, normal, null, true);
    }

    internal void SetArc(int handle, float radius, Vector3Df center, Vector3Df dirStart, Vector3Df dirEnd,
        bool fullCircle)
    {
        // 16 segments for 17 points.
        int segments = N_ARC_POINTS - 1;
        // Step size: a full circle gives 2π/16 ≈ 0.393 rad (22.5°); an arc between two
        // perpendicular directions gives 90°/16 = 5.625°.
        float angleStep = dirEnd == null ? (float) (2 * Math.PI / segments) : dirStart.Angle(dirEnd) / segments;
        // Without an end direction dirStart itself is the axis; otherwise the axis is dirStart ×
        // dirEnd, the normal of the plane both directions span.
        Vector3Df rotVec = dirEnd == null ? dirStart : dirStart.Cross(dirEnd, null);
        // fullCircle overrides the step even when dirEnd is given, so the sweep then covers 360°
        // about the cross-product axis, starting from dirStart.
        if (fullCircle) {
            angleStep = (float) (2 * Math.PI / segments);
        }
        Matrix4x4f rot = new Matrix4x4f();
        rot.SetRotate(angleStep, rotVec.c[0], rotVec.c[1], rotVec.c[2]);
        // For a circle around a normal, the radius vector is some vector orthogonal to that normal
        // scaled to the radius; otherwise it is dirStart scaled to the radius.
        Vector3Df startVec =
            fullCircle && dirEnd == null ? rotVec.Orthogonal.ToLength(radius) : dirStart.ToLengthCopy(radius);
        float[] points = new float[3 * (segments + 1)];
        // Each point is center plus the current radius vector, which is then rotated one step;
        // point i sits at i steps, so the last sits at 16.
        for (int i = 0; i <= segments; i++) {
            Vector3Df outerPolY = new Vector3Df(center);
            startVec.Add(outerPolY, outerPolY);
            points[i * 3] = outerPolY.c[0];
            points[i * 3 + 1] = outerPolY.c[1];
            points[i * 3 + 2] = outerPolY.c[2];
            startVec = rot.Multiply3v(startVec, startVec);
        }
        this.SetPoints(handle, points);
    }

    internal void SetHandle(int handle, float x, float y, float z, float s)
    {
        SceneNode node = this.ToNode(handle);
        if (node == null) {
            return;
        }
        // Only handle nodes are moved; calls on other node types are ignored.
        if (node.type != SceneNode.Type.HANDLE) {
            return;
        }
        this.ts.SetHandle(node.nativeHandle, x, y, z, s);
    }

    /// <summary>
    /// Returns 0 for anything that isn't a SceneNode, null included.
    /// </summary>
    internal static int ToHandle(Object o)
    {
        if (!(o is SceneNode node)) {
            return 0;
        }
        return node.handle;
    }

    /// <summary>
    /// Attaches an existing node to a root; unknown handles are ignored.
    /// </summary>
    internal void Add(int handle, SceneRoot root)
    {
        if (this.ToNode(handle) == null) {
            return;
        }
        this.AddChild(root.handle, handle);
    }

    internal void Remove(int handle, SceneRoot root)
    {
        if (this.ToNode(handle) == null) {
            return;
        }
        this.RemoveChild(root.handle, handle);
    }

    /// <summary>
    /// Depth-first: children are disposed before the parent, whose child list is then emptied. If
    /// it still owns a native object, it is disabled in both roots and destroyed, and the native
    /// handle is reset to 0 so later SetStyle, SetPoints and GetPoint calls become no-ops. Always
    /// returns 0.
    /// </summary>
    internal int Dispose(int handle, bool recursive)
    {
        SceneNode node = this.ToNode(handle);
        if (node == null) {
            return 0;
        }
        foreach (int child in this.GetChildren(handle)) {
            this.Dispose(child, recursive);
        }
        node.children = EMPTY_ScenNodeA;
        this.sceneRootsDirty = true;
        if (node.nativeHandle != 0) {
            this.RENDER.Disable(node);
            this.VIEWPORT_LINE.Disable(node);
            this.ts.Destroy(node.nativeHandle);
            node.nativeHandle = 0;
        }
        node.Dispose();
        return 0;
    }

    internal ToolCursor Cursor {
        get {
            return this.currentCursor;
        }
        // No-op when the cursor is unchanged; otherwise the tool support gets the new cursor and
        // the last created handle, if it still exists, is restyled to match.
        set {
            ToolCursor cursor = value;
            if (cursor == this.currentCursor)
                return;
            this.ts.SetCursor(ToolConst.Cursor(cursor));
            if (this.ToNode(this.lastHandle) != null)
                this.SetStyle(this.lastHandle, CursorToStyle(cursor));
            currentCursor = value;
        }
    }

    /// <summary>
    /// HANDLE gives the hover style, the moving, rotating and scaling cursors give the drag style,
    /// and every other cursor the normal style.
    /// </summary>
    private static Style CursorToStyle(ToolCursor cursor)
    {
        switch (cursor) {
            case ToolCursor.HANDLE:
                return Style.HANDLE_HOVER;
            case ToolCursor.MOVE:
            case ToolCursor.ROTATE:
            case ToolCursor.OFFSET:
            case ToolCursor.PLUS:
            case ToolCursor.RADIUS:
            case ToolCursor.SCALE_UNIFORM:
            case ToolCursor.SCALE:
                return Style.HANDLE_DRAG;
            default:
                return Style.HANDLE_NORMAL;
        }
    }

    internal bool IsLine(int handle)
    {
        SceneNode node = this.ToNode(handle);
        return node != null && node.type == SceneNode.Type.LINE;
    }

    /// <summary>
    /// Rebuilds camera state on every call: viewport, camParams and viewRect from the tool support,
    /// then the projection and model-view matrices. Every method that reads mvMat or projMat calls
    /// this first.
    /// </summary>
    private void MatSetup()
    {
        this.ts.GetCamera(this.viewport, this.camParams, this.viewRect);
        double camFOV = this.camParams[6];
        double dmin = this.camParams[7];
        double dmax = this.camParams[8];
        this.m_perspective = true;
        // A non-zero view rectangle gives an off-center frustum taken from its extents.
        if (viewRect[0] != 0 || viewRect[1] != 0 || viewRect[2] != 0 || viewRect[3] != 0) {
            if (camFOV > 0) {
                PerspectiveArcGIS(viewRect, dmin, dmax, this.projMat);
            }
            else {
                OrthoArcGIS(viewRect, dmin, dmax, this.projMat);
                this.m_perspective = false;
            }
        }
        else {
            // Otherwise the frustum is symmetric, with aspect = viewport width / height.
            double aspect = ((float) this.viewport[2]) / this.viewport[3];
            if (camFOV > 0) {
                Perspective(camFOV, aspect, dmin, dmax, this.projMat);
            }
            else {
                // The negated field of view is the orthographic view width; e.g. -100 with an
                // 800x400 viewport gives aspect 2, half width 50 and half height 25.
                double widthOrtho = -camFOV / 2;
                double heightOrtho = widthOrtho / aspect;
                Ortho(-widthOrtho, widthOrtho, -heightOrtho, heightOrtho, dmin, dmax, this.projMat);
                this.m_perspective = false;
            }
        }
        // Elements 9-11 are passed to LookAt as its up vector.
        Vector3Df camPos = new Vector3Df(this.camParams[9], this.camParams[10], this.camParams[11]);
        LookAt(new Vector3Df(this.camParams), new Vector3Df(this.camParams[3], this.camParams[4], this.camParams[5]),
            camPos, this.mvMat);
    }

    /// <summary>
    /// Near-plane corners (depth 0) go to indices 0-3 and far-plane corners (depth 1) to 4-7, each
    /// as top-left, top-right, bottom-right, bottom-left on screen. Y is flipped because screen y
    /// counts from the top while UnProject expects a bottom-left origin: with viewport height 600,
    /// y 100 and height 10 map to window rows 500 and 490.
    /// </summary>
    internal float[][] GetPickFrustum(int x, int y, int width, int height)
    {
        this.MatSetup();
        int left = x;
        int right = x + width;
        int bot = y;
        int top = y + height;
        float[][] result = this.frustumA;
        this.UnProject(left, this.viewport[3] - top, 0, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[0], 0);
        this.UnProject(right, this.viewport[3] - top, 0, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[1],
            0);
        this.UnProject(right, this.viewport[3] - bot, 0, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[2],
            0);
        this.UnProject(left, this.viewport[3] - bot, 0, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[3],
            0);
        this.UnProject(left, this.viewport[3] - top, 1, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[4],
            0);
        this.UnProject(right, this.viewport[3] - top, 1, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[5],
            0);
        this.UnProject(right, this.viewport[3] - bot, 1, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[6],
            0);
        this.UnProject(left, this.viewport[3] - bot, 1, this.mvMat, 0, this.projMat, 0, this.viewport, 0, result[7],
            0);
        return result;
    }

    /// <summary>
    /// Builds a matrix that enlarges the pick rectangle to fill clip space, multiplies it with
    /// projection × model-view and returns the product column-major. With viewport 0,0,800,600 and
    /// rectangle 100,100,10,10: centerX 105, centerY 495, scale 80 and 60, translation 59 and -39.
    /// </summary>
    internal float[] GetPickMatrix(int x, int y, int width, int height)
    {
        this.MatSetup();
        // Integer division: an odd width of 5 moves the center by 2, not 2.5.
        float centerX = x + width / 2;
        float centerY = this.viewport[3] - y - height / 2;
        float scaleX = (float) this.viewport[2] / width;
        float scaleY = (float) this.viewport[3] / height;

        float translX = (this.viewport[2] + 2 * (this.viewport[0] - centerX)) / width;
        float translY = (this.viewport[3] + 2 * (this.viewport[1] - centerY)) / height;
        Matrix4x4f pickMatrix4x4 = new Matrix4x4f
        (scaleX, 0, 0, translX
            , 0, scaleY, 0, translY
            , 0, 0, 1, 0
            , 0, 0, 0, 1);
        float[] projMatF = new float[16];
        for (int i = 0; i < 16; i++) {
            projMatF[i] = (float) this.projMat[i];
        }
        Matrix4x4f projMatF4x4 = new Matrix4x4f(projMatF);
        float[] mvMatF = new float[16];
        for (int i = 0; i < 16; i++) {
            mvMatF[i] = (float) this.mvMat[i];
        }
        Matrix4x4f mvMat4x4F = new Matrix4x4f(mvMatF);
        Matrix4x4f mat = pickMatrix4x4.Multiply(projMatF4x4.Multiply(mvMat4x4F));
        float[] result = new float[16];
        mat.ToArrayColumnFirst(result);
        return result;
    }

    /// <summary>
    /// Unprojects the same pixel at depth 0 and depth 1; origin is the near-plane point and
    /// direction the normalized difference.
    /// </summary>
    internal void GetViewRay(float x, float y, Vector3Df origin, Vector3Df dir)
    {
        this.MatSetup();
        float[] res = new float[2 * 3];
        this.UnProject(x, this.viewport[3] - y, (float) 0, this.mvMat, 0, this.projMat, 0, this.viewport, 0, res, 0);
        this.UnProject(x, this.viewport[3] - y, (float) 1, this.mvMat, 0, this.projMat, 0, this.viewport, 0, res, 3);
        origin.Set(res[0], res[1], res[2]);
        dir.Set(res[3] - res[0], res[4] - res[1], res[5] - res[2]);
        dir.Normalize();
    }

    /// <summary>
    /// Same as the float overload, with the positions still computed through a float buffer.
    /// </summary>
    internal void GetViewRay(double x, double y, Vector3D origin, Vector3D dir)
    {
        this.MatSetup();
        float[] res = new float[2 * 3];
        this.UnProject(x, this.viewport[3] - y, 0, this.mvMat, 0, this.projMat, 0, this.viewport, 0, res, 0);
        this.UnProject(x, this.viewport[3] - y, 1, this.mvMat, 0, this.projMat, 0, this.viewport, 0, res, 3);
        origin.Set(res[0], res[1], res[2]);
        dir.Set(res[3] - res[0], res[4] - res[1], res[5] - res[2]);
        dir.Normalize();
    }

    /// <summary>
    /// Converts a length in pixels to a world length at the reference point. Orthographic: full
    /// view width over viewport width; half width 50, viewport 800 and 10 px give 1.25.
    /// </summary>
    internal float MapViewportToRenderScale(Vector3Df reference, float scale)
    {
        this.MatSetup();
        if (this.UseOrtho) {
            return scale * 2 * this.GetHalfWidth() / this.viewport[2];
        }
        /*
         * w = 2 tan ( fov / 2 ) * dist { distance: distance from eye to the plane, perpendicular to the viewing
         * direction at the reference point}
         */
        double tanFov = MathUtilities.ToRadians(this.camParams[6] / 2.0);
        // Perspective: a 90° field of view gives tan 45° = 1, so at distance 10 the view is 20
        // wide; 10 px of an 800 px viewport then give 0.25.
        float viewWidthM = 2 * reference.Distance(new Vector3Df(this.camParams)) *
                           (float) System.Math.Tan(tanFov);
        return scale * viewWidthM / this.viewport[2];
    }

    /// <summary>
    /// Reads camParams without calling MatSetup, so it uses the last camera query. Orthographic
    /// returns -fov/2, a positive half width; perspective multiplies tan(|fov|/2) by a distance
    /// that MathUtilities.Interpolate takes between near and the eye-target distance.
    /// </summary>
    internal float GetHalfWidth()
    {
        if (this.UseOrtho) {
            return (float) this.camParams[6] / -2;
        }
        float near = this.camParams[7];
        float dist = this.CamPosition.Distance(
            (float) this.camParams[3],
            (float) this.camParams[4],
            (float) this.camParams[5]);
        float far = (float) MathUtilities.Interpolate(near, dist, this.UseOrtho ? 1 : 0);
        return (float) (System.Math.Tan(MathUtilities.ToRadians(System.Math.Abs(this.camParams[6])) * 0.5) * far);
    }

    /// <summary>
    /// Casts the view ray through the pixel onto the plane given by n and d. Perspective rays start
    /// at the eye; orthographic rays start near units behind the near-plane point. Returns null
    /// unless the ray-plane result is INTERSECTING or BACK.
    /// </summary>
    internal Vector3Df TaldaFenRenderCoordinatesPlanar(double viewportX, double viewportY, Vector3Df n, float d)
    {
        this.MatSetup();
        Vector3D origin = new Vector3D();
        Vector3D dir = new Vector3D();
        this.GetViewRay(viewportX, viewportY, origin, dir);
        if (!this.UseOrtho) {
            origin.Set(this.CamPosition.c);
        }
        else {
            origin.Subtract(dir.Multed(this.camParams[7]), origin);
        }

        IntersectionUtilities.RayPlane(new C3DPickRay(origin, dir), n, d, this.tmpResult);
        if (this.tmpResult.type != IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING && this.tmpResult.type !=
            IntersectionUtilities.RayPlane3DResult.Type.BACK) {
            return null;
        }
        return new Vector3Df(this.tmpResult.point);
    }

    /// <summary>
    /// Field of view zero or negative means orthographic, as of the last MatSetup.
    /// </summary>
    private bool UseOrtho =>
        this.camParams[6] <= 0;


    /// <summary>
    /// On success the shared lastTerrainMap is updated and the cursor set to EDIT; on failure it is
    /// left alone and the cursor becomes SELECTION, or, when warnIfMapFails is set, a message is
    /// logged and the cursor kept. Either way the shared instance comes back.
    /// </summary>
    internal Vector3Df TaldaFenTerrain(int cx, int cy, bool warnIfMapFails)
    {
        Vector3Df cursorPos = this.CalculateTerrainCursor(cx, cy);
        if (cursorPos != null) {
            this.lastTerrainMap.Set(cursorPos);
            this.Cursor = ToolCursor.EDIT;
        }
        else if (warnIfMapFails) {
            this.ts.Log(IToolSupport.Level.Info,
                "Cannot map mouse cursor to terrain or X-Z plane. Try to adjust camera.");
        }
        else {
            this.Cursor = ToolCursor.SELECTION;
        }
        return this.lastTerrainMap;
    }

    internal Vector3Df TaldaFenViewport(Vector3Df point)
    {
        return this.TaldaFenViewport(point, null);
    }

    /// <summary>
    /// Projects the point, then flips y to the top-left screen origin; z is depth in 0..1. A new
    /// vector is allocated when result is null.
    /// </summary>
    internal Vector3Df TaldaFenViewport(Vector3Df point, Vector3Df result)
    {
        this.MatSetup();
        if (result == null) {
            result = new Vector3Df();
        }
        this.Project(point.c[0], point.c[1], point.c[2], this.mvMat, 0, this.projMat, 0, this.viewport, 0, result.c, 0);
        result.c[1] = this.viewport[3] - result.c[1];
        return result;
    }

    /// <summary>
    /// Intersects the view ray with the horizontal plane at DefaultHeight and sets Y to exactly
    /// that height afterwards; null when the ray misses.
    /// </summary>
    internal Vector3Df CalculateTerrainCursor(float cx, float cy)
    {
        float groundLevel = this.DefaultHeight;
        Vector3Df result = this.TaldaFenRenderCoordinatesPlanar(cx, cy, Y_UP, -groundLevel);
        if (result != null) {
            result.c[1] = groundLevel;
        }
        return result;
    }

    internal float DefaultHeight {
        get {
            if (!this.HasDefaultHeight()) {
                return (this.gridOrigin != null) ? this.gridOrigin.c[1] : this.ts.DefaultElevation;
            }
            return this.defaultHeight;
        }
        set {
            float v = value;
            this.defaultHeight = v;
        }
    }

    internal bool HasDefaultHeight()
    {
        return !float.IsNaN(this.defaultHeight);
    }

    /// <summary>
    /// Unit vector from the camera target to the eye, after refreshing the camera.
    /// </summary>
    internal Vector3Df NegatedViewVector {
        get {
            this.MatSetup();
            return this.CamPosition.Sub(new Vector3Df(this.camParams[3], this.camParams[4], this.camParams[5]))
                .Normalize();
        }
    }

    /// <summary>
    /// Orthographic views give the same vector everywhere; perspective gives eye minus position,
    /// not normalized, so its length is the point's distance to the eye.
    /// </summary>
    internal Vector3Df GetNegatedViewVectorRelative(float[] position)
    {
        this.MatSetup();
        if (this.camParams[6] <= 0) {
            return this.NegatedViewVector;
        }
        Vector3Df r = new Vector3Df();
        r.Set(position);
        return this.CamPosition.Sub(r, r);
    }

    internal float ViewportWidth()
    {
        this.MatSetup();
        return this.viewport[2];
    }

    /// <summary>
    /// Delegates to the node; false for an unknown handle.
    /// </summary>
    internal bool GetRayIntersection(int handle, float[] matrix, IntersectionModeRay mode, Vector3Df rayOrig,
        Vector3Df rayDir, RayIntersectionResult result)
    {
        SceneNode node = this.ToNode(handle);
        if (node == null) {
            return false;
        }
        return node.GetRayIntersection(matrix, mode, rayOrig, rayDir, result);
    }

    /// <summary>
    /// While shielded, the shape is queued in an identity set so it is sent once per flush;
    /// otherwise it is sent at once, but only when enabled.
    /// </summary>
    internal void Refresh(ToolShape shape)
    {
        if (this.deferredShapeSet != null) {
            this.deferredShapeSet.Add(shape);
        }
        else if (shape.Enabled) {
            this.SetShape(shape.NativeHandle, shape);
        }
    }

    /// <summary>
    /// Sends the shape natively as it is, bypassing both deferral and the PRT generation in
    /// SetShape.
    /// </summary>
    internal void Redraw(ToolShape shape)
    {
        if (shape.Enabled) {
            this.ts.SetShape(shape.NativeHandle, shape);
        }
    }

    /// <summary>
    /// Only the outermost call creates the queue; each call must be matched by a FlushUpdates.
    /// </summary>
    internal void ShieldUpdates()
    {
        if (this.shieldUpdateLvl++ == 0) {
            this.deferredShapeSet = new IdentityHashSet<ToolShape>();
        }
    }

    internal void FlushUpdates()
    {
        if (--this.shieldUpdateLvl <= 0) {
            // The queue is detached before replaying so the Refresh calls below go straight to
            // SetShape instead of back into the queue.
            ISet<ToolShape> shapes = this.deferredShapeSet;
            this.deferredShapeSet = null;
            this.shieldUpdateLvl = 0;
            foreach (ToolShape shape in shapes) {
                this.Refresh(shape);
            }
            // Applies the hover highlight that SetHoverObject recorded while shielded, after the
            // queued shapes are updated.
            if (this.deferredHoverShape != null) {
                switch (this.deferredHoverFace) {
                    case DEFERRED_VERTEX:
                        this.deferredHoverShape.SetSelected
                            (HL_NONE, HL_NONE, this.deferredVertex);
                        break;
                    case DEFERRED_EDGE:
                        this.deferredHoverShape.SetSelected
                            (HL_NONE, this.deferredEdge, HL_NONE);
                        break;
                    default:
                        // A non-negative code highlights that face; -1 clears the shape's
                        // highlight.
                        this.deferredHoverShape.SetSelected
                            (this.deferredHoverFace < 0 ? HL_NONE : new int[]{this.deferredHoverFace},
                                HL_NONE, HL_NONE);
                        break;
                }
                this.deferredHoverShape = null;
            }
            this.RedrawScene();
        }
    }

    /// <summary>
    /// Linear search over the object set; only the first shape with the handle is refreshed, and no
    /// match does nothing.
    /// </summary>
    internal void Refresh(long nativeHandle)
    {
        foreach (IC3DIntersectableObject shape in this.objectSet.AllObjects) {
            if (shape is ToolShape s) {
                if (s.NativeHandle == nativeHandle) {
                    ToolShape s2 = s;
                    this.SetShape(s2.NativeHandle, s2);
                    return;
                }
            }
        }
    }

    internal void RedrawScene()
    {
        if (this.sceneRootsDirty) {
            this.RENDER.Refresh();
            this.VIEWPORT_LINE.Refresh();
            this.sceneRootsDirty = false;
        }
    }

    /// <summary>
    /// Replaces the selection and recomputes the highlights of every shape, then notifies
    /// listeners.
    /// </summary>
    internal void SetSelection(ISet<ISelectable> newSelection, ISelectable leadObject)
    {


        this.selection.Clear();
        // Only mutable objects enter the stored selection, but all of newSelection drives the
        // highlights below.
        foreach (ISelectable s in newSelection) {
            if (s is IC3DMutableObject m) {
                this.selection.Add(m);
            }
        }
        // Keeps the old lead if it is still selected; otherwise a null lead with a non-empty
        // selection takes the first element, else the given lead is used.
        this.leadObject =
            newSelection.Contains(this.leadObject) ? this.leadObject :
            leadObject == null && newSelection.Count != 0 ? CollectionUtilities.GetFirst(newSelection) : leadObject;

        /*
         * Map from shape to highlighted ids. If the selected object is the shape, then the list has a single -1. If
         * the selected object is a face, edge or vertex, then these ids are added to mapped list. On both cases all
         * shapes must have entries.
         */
        IDictionary<ToolShape, Highlights> hl = new IdentityHashMap<ToolShape, Highlights>();
        // Every shape gets an entry, so shapes left out of the new selection have their highlights
        // cleared below.
        foreach (IC3DIntersectableObject o in this.objectSet.AllObjects) {
            if (o is ToolShape) {
                hl[(ToolShape) o] = new Highlights();
            }
        }
        this.TraverseSelection(newSelection, hl);
        foreach (KeyValuePair<ToolShape, Highlights> e in hl) {
            Highlights h = e.Value;
            // A whole-shape selection highlights every face index 0..FaceCount-1.
            if (h.ShapeSelected) {
                e.Key.SetSelected(ArrayUtilities.CountUp(e.Key.FaceCount), HL_NONE, HL_NONE);
            }
            else {
                e.Key.SetSelected(h.faces.ToArray(), h.edges.ToArray(), h.vertices.ToArray());
            }
        }
        // Handlers receive the live selection set, not a copy.
        SelectionChanged?.Invoke(this, selection);
    }
    /// <summary>
    /// Shared empty array meaning no highlighted ids.
    /// </summary>
    static readonly int[] HL_NONE = Array.Empty<int>();

    internal delegate void SelectionChangedEventHandler(Object sender, ISet<ISelectable> selection);

    internal event SelectionChangedEventHandler SelectionChanged;

    /// <summary>
    /// A fresh copy each time, so callers may modify it freely.
    /// </summary>
    internal ISet<ISelectable> Selection {
        get {
            return new IdentityHashSet<ISelectable>(this.selection);
        }
    }

    internal ISelectable LeadSelection {
        get {
            return this.leadObject;
        }
    }

    /// <summary>
    /// The live set; changing it changes the editor's selection without updating highlights.
    /// </summary>
    internal ISet<ISelectable> SelectedMutableObjects {
        get {
            return this.selection;
        }
    }

    /// <summary>
    /// Collects the face, edge and vertex ids to highlight on one shape.
    /// </summary>
    internal sealed class Highlights
    {
        internal readonly IntList faces = new IntList();

        internal readonly IntList edges = new IntList();

        internal readonly IntList vertices = new IntList();

        /// <summary>
        /// Faces are skipped once the whole shape is selected; an edge adds its two vertex indices;
        /// other component types are ignored.
        /// </summary>
        internal void Add(IC3DComponentObject o)
        {
            if (o is Face f) {
                if (!this.ShapeSelected) {
                    this.faces.Add(f.Index);
                }
            }
            else if (o is Edge e) {
                this.edges.Add(e.GetVertexIndex(0));
                this.edges.Add(e.GetVertexIndex(1));
            }
            else if (o is Vertex v) {
                this.vertices.Add(v.Index);
            }
        }

        /// <summary>
        /// The whole shape is marked by a faces list holding just -1.
        /// </summary>
        internal bool ShapeSelected {
            get {
                return this.faces.Count == 1 && this.faces[0] == -1;
            }
        }

        public override string ToString()
        {
            return "Highlights #faces:" + this.faces.Count + ",#edges:" + this.edges.Count +
                   ",#vertices" + this.vertices.Count;
        }
    }

    /// <summary>
    /// Recurses into collections; a shape replaces its entry with the whole-shape marker, so a
    /// shape selected together with its own faces is highlighted whole.
    /// </summary>
    private void TraverseSelection(Object selection, IDictionary<ToolShape, Highlights> hl)
    {
        if (selection is ICollection<ISelectable> selectionObjs) {
            foreach (Object el in selectionObjs) {
                this.TraverseSelection(el, hl);
            }
            return;
        }

        if (selection is ToolShape s) {
            Highlights h =
                CollectionsExtension.GetValueOrNull(hl, selection);
            h.faces.Clear();
            h.faces.Add(-1);
            return;
        }

        // Components count only when their owning object is a shape.
        if (selection is IC3DComponentObject c) {
            IC3DMutableObject sh = c.SuperObject;
            if (sh is ToolShape ts) {
                CollectionsExtension.GetValueOrNull(hl, ts).Add(c);
            }
        }
    }

    /// <summary>
    /// Each overload allocates a native shape first and hands its handle to the new ToolShape.
    /// </summary>
    internal ToolShape CreateShape
        (string name, float[] vertices, float[] texcoords,
            C3DMaterial material)
    {
        return new ToolShape(this, this.ts.CreateShape(), name, vertices, texcoords, material);
    }

    internal ToolShape CreateShape(string name, float[] vertices)
    {
        return new ToolShape(this, this.ts.CreateShape(), name, vertices);
    }

    internal ToolShape CreateShape
        (String name, float[] vertices, int[] indices, int[] counts,
            int[] holes)
    {
        return new ToolShape(this, this.ts.CreateShape(), name, vertices, indices, counts, holes);
    }

    internal ToolShape CreateShape
        (String name, float[][] vertexAttr, int[][] indices,
            int[][] faces, C3DMaterial[] materials)
    {
        return new ToolShape(this, this.ts.CreateShape(), name, vertexAttr, indices, faces, materials);
    }

    internal ToolShape CreateShape
        (String name, C3DGeometryData geometryData)
    {
        return new ToolShape(this, this.ts.CreateShape(), name, geometryData);
    }

    internal AbstractShapeOperationState Commit
        (AbstractShapeOperationState state)
    {
        return this.Commit(state, CommitType.COMMIT);
    }

    /// <summary>
    /// Records the state in the history and returns the same state for chaining.
    /// </summary>
    internal AbstractShapeOperationState Commit
        (AbstractShapeOperationState state, CommitType commit)
    {
        this.history.Commit(state, commit);
        return state;
    }

    /// <summary>
    /// Clears the selection first; tools with their own undo handle it themselves, otherwise the
    /// history is undone.
    /// </summary>
    internal void UndoCurrentTool()
    {

        this.ClearSelection();
        ICustomUndoRedo cur = this.activeTool as ICustomUndoRedo;
        if (cur == null) {
            this.Undo();
            return;
        }
        cur.Undo();
    }

    internal void RedoCurrentTool()
    {
        this.ClearSelection();
        ICustomUndoRedo cur = this.activeTool as ICustomUndoRedo;
        if (cur == null) {
            this.Redo();
            return;
        }
        cur.Redo();
    }

    internal void Undo()
    {
        this.Undo(false);
    }

    internal void Undo(AbstractShapeOperationState state)
    {
        this.history.Undo(state);
    }

    /// <summary>
    /// With no active tool or a transient undo, the history is stepped directly. Otherwise the tool
    /// is deactivated, the step runs, and the tool is reactivated only if Deactivate returned true.
    /// Exceptions are logged as Severe and swallowed.
    /// </summary>
    internal void Undo(bool transient)
    {
        try {
            if (this.activeTool == null | transient) {
                this.history.Undo(transient);
            }
            else {
                AbstractTool tool = this.activeTool;
                bool deactivated = this.activeTool.Deactivate();
                this.history.Undo(transient);
                if (deactivated) {
                    tool.Activate();
                }
            }
        }
        catch (Exception t) {
            this.Severe(t.ToString());
        }
    }

    /// <summary>
    /// Same pattern as Undo, without the transient path.
    /// </summary>
    internal void Redo()
    {
        try {
            if (this.activeTool == null) {
                this.history.Redo();
            }
            else {
                AbstractTool tool = this.activeTool;
                bool deactivated = this.activeTool.Deactivate();
                this.history.Redo();
                if (deactivated) {
                    tool.Activate();
                }
            }
        }
        catch (Exception t) {
            this.Severe(t.ToString());
        }
    }

    internal void SetUndoMark()
    {
        this.history.Mark();
    }

    internal void SetUndoMark(int mark)
    {
        this.history.SetMark(mark);
    }

    internal void UndoResetToMark(bool revert)
    {
        this.history.ResetToMark(revert);
    }

    /// <summary>
    /// Snapshot of the shape's vertex attributes, indices, faces and materials.
    /// </summary>
    internal static C3DGeometryData CreateGeometryData(ToolShape shape)
    {
        return new C3DGeometryData(shape.VertexAttr, shape.Indices, shape.Faces, shape.Materials);
    }

    internal void SetHoverObject(IC3DIntersectableObject newHoverObject, int cx, int cy)
    {
        // Temporary shapes and their components are never hovered; the previous hover stays in
        // place.
        if (newHoverObject is ToolShape shape && shape.IsTemporary) {
            return;
        }
        if (newHoverObject is C3DBufferGeometry.Component component) {
            if (component.Shape.IsTemporary)
                return;
        }
        // Runs only when the hover target changes, compared both ways with Equals.
        if ((this.hoverObj != null && !this.hoverObj.Equals(newHoverObject)) ||
            (newHoverObject != null && !newHoverObject.Equals(this.hoverObj))) { // If they are different
            // Clears the previous face highlight when that face's container isn't the tracked
            // hover shape.
            if (this.hoverObj is Face) { // Deselect previous face
                if (((Face) this.hoverObj).Container != this.hoverShape) {
                    this.DeselectHoverFace();
                }
            }
            // Hovering nothing clears the whole highlight of the last hover shape.
            if (newHoverObject == null) { // Deselect previous hover object
                if (this.hoverShape != null) {
                    this.hoverShape.SetSelected(HL_NONE, HL_NONE, HL_NONE);
                    this.hoverShape = null;
                    this.hoverObj = null;
                }
            }
            // Hovering a whole shape highlights all of its faces.
            if (newHoverObject is ToolShape) {
                this.hoverObj = (ToolShape) newHoverObject;
                this.hoverShape = (ToolShape) newHoverObject;
                this.hoverShape.SetSelected(ArrayUtilities.CountUp(this.hoverShape.FaceCount), HL_NONE, HL_NONE);
            }
            else if (newHoverObject is Face) { // one face is selected
                this.hoverShape = ((Face) newHoverObject).Shape;
                // While shielded, only the shape and face are recorded; FlushUpdates applies them.
                // An index beyond FaceCount is recorded as -1, which clears.
                if (this.deferredShapeSet != null) {
                    this.deferredHoverShape = this.hoverShape;
                    this.deferredHoverFace = ((Face) newHoverObject).Index < this.hoverShape.FaceCount
                        ? ((Face) newHoverObject).Index
                        : -1;
                }
                else {
                    // Clears the old face's shape first when the hover moves to a face of another
                    // shape.
                    if (this.hoverObj is Face && ((Face) this.hoverObj).Shape != this.hoverShape) {
                        ((Face) this.hoverObj).Shape.SetSelected(HL_NONE, HL_NONE, HL_NONE);
                    }
                    this.hoverShape.SetSelected(((Face) newHoverObject).Index < this.hoverShape.FaceCount
                        ? new int[]{((Face) newHoverObject).Index}
                        : HL_NONE, HL_NONE, HL_NONE);
                }
                this.hoverObj = newHoverObject;
            }
            else if (newHoverObject is Edge) { // one edge is selected
              // The edge's vertex pair is written into the shared deferredEdge array, which is
              // also what gets highlighted.
              this.deferredEdge[0] = ((Edge) newHoverObject).GetVertexIndex(0);
                this.deferredEdge[1] = ((Edge) newHoverObject).GetVertexIndex(1);
                this.DeselectHoverFace();
                this.hoverShape = ((Edge) newHoverObject).Shape;
                if (this.deferredShapeSet != null) {
                    this.deferredHoverShape = this.hoverShape;
                    // With cx equal to DEFER_COMPONENT the edge becomes the hover target without
                    // being highlighted; while shielded that is recorded as -1, which clears.
                    this.deferredHoverFace = cx == DEFER_COMPONENT ? -1 : DEFERRED_EDGE;
                }
                else {
                    if (cx != DEFER_COMPONENT) {
                        this.hoverShape.SetSelected(HL_NONE, this.deferredEdge, HL_NONE);
                    }
                }
                this.hoverObj = newHoverObject;
            }
            else if (newHoverObject is Vertex) { // one vertex is selected
              // Vertices are tracked only when their container is a shape; otherwise the hover
              // stays unchanged.
              this.deferredVertex[0] = ((Vertex) newHoverObject).Index;
                IC3DMutableObject v = ((Vertex) newHoverObject).Container;
                if (v is ToolShape) {
                    this.DeselectHoverFace();
                    this.hoverShape = (ToolShape) v;
                    if (this.deferredShapeSet != null) {
                        this.deferredHoverShape = this.hoverShape;
                        this.deferredHoverFace = cx == DEFER_COMPONENT ? -1 : DEFERRED_VERTEX;
                    }
                    else {
                        if (cx != DEFER_COMPONENT) {
                            this.hoverShape.SetSelected(HL_NONE, HL_NONE, this.deferredVertex);
                        }
                    }
                    this.hoverObj = newHoverObject;
                }
            }
        }
    }

    /// <summary>
    /// Passed as cx to SetHoverObject to track an edge or vertex hover without highlighting it.
    /// </summary>
    internal static readonly int DEFER_COMPONENT = int.MaxValue;

    /// <summary>
    /// Acts only when the hover is a face of a shape: it clears that shape's highlight and forgets
    /// the hover.
    /// </summary>
    private void DeselectHoverFace()
    {
        if (this.hoverObj is Face) {
            IC3DMutableObject cont = ((Face) this.hoverObj).Container;
            if (cont is ToolShape) {
                ((ToolShape) cont).SetSelected(HL_NONE, HL_NONE, HL_NONE);
                this.hoverShape = null;
                this.hoverObj = null;
            }
        }
    }


    internal ISelectable HoverObj {
        get {
            return this.hoverObj;
        }
    }

    /*
     * UTILITES
     */
    internal bool Project
        (float objx, float objy, float objz, double[] modelMatrix,
            int modelMatrix_offset, double[] projMatrix, int projMatrix_offset,
            int[] viewport, int viewport_offset, float[] win_pos, int win_pos_offset)
    {
        // Uses this instance's scratch arrays, so results are written to win_pos only.
        bool result = MapObjToWinCoords
            (objx, objy, objz, modelMatrix, modelMatrix_offset,
                projMatrix, projMatrix_offset, viewport, viewport_offset, win_pos,
                win_pos_offset, this.mat4Tmp1, this.mat4Tmp2);
        return result;
    }

    /// <summary>
    /// Object-to-window mapping in the manner of gluProject: model-view, then projection, then
    /// perspective divide and viewport mapping. Returns false and leaves win_pos untouched when
    /// clip w is 0.
    /// </summary>
    internal static bool MapObjToWinCoords
        (float objx, float objy, float objz, double[] modelMatrix,
            int modelMatrix_offset, double[] projMatrix, int projMatrix_offset,
            int[] viewport, int viewport_offset, float[] win_pos, int win_pos_offset,
            double[] vec4Tmp1, double[] vec4Tmp2)
    {
        /* transform to eye coordinates */

        vec4Tmp1[0] = objx;
        vec4Tmp1[1] = objy;
        vec4Tmp1[2] = objz;
        vec4Tmp1[3] = 1.0;
        Matrix4x4.MultMatrixVec(modelMatrix, modelMatrix_offset, vec4Tmp1, 0, vec4Tmp2, 0);

        Matrix4x4.MultMatrixVec(projMatrix, projMatrix_offset, vec4Tmp2, 0, vec4Tmp1, 0);

        if (vec4Tmp1[3] == 0.0) return false;

        /* map x, y to range 0-1 */
        vec4Tmp1[3] = (1.0 / vec4Tmp1[3]) * 0.5;
        // Combines the divide with the 0..1 remap: v/w × 0.5 + 0.5, so x/w of -1 gives 0 and 1
        // gives 1; z becomes depth in 0..1.
        vec4Tmp1[0] = vec4Tmp1[0] * (vec4Tmp1[3]) + 0.5;
        vec4Tmp1[1] = vec4Tmp1[1] * (vec4Tmp1[3]) + 0.5;
        vec4Tmp1[2] = vec4Tmp1[2] * (vec4Tmp1[3]) + 0.5;

        /* map x,y to viewport */
        win_pos[win_pos_offset] = (float) (vec4Tmp1[0] * viewport[2 + viewport_offset] + viewport[viewport_offset]);
        // Y keeps the bottom-left origin; callers such as TaldaFenViewport flip it.
        win_pos[1 + win_pos_offset] =
            (float) (vec4Tmp1[1] * viewport[3 + viewport_offset] + viewport[1 + viewport_offset]);
        win_pos[2 + win_pos_offset] = (float) vec4Tmp1[2];

        return true;
    }

    /// <summary>
    /// Thin wrapper over MapWinToObjCoords using this instance's scratch arrays.
    /// </summary>
    internal bool UnProject
        (double winx, double winy, double winz, double[] modelMatrix,
            int modelMatrix_offset, double[] projMatrix,
            int projMatrix_offset, int[] viewport, int viewport_offset,
            float[] obj_pos, int obj_pos_offset)
    {

        return MapWinToObjCoords
            (winx, winy, winz, modelMatrix, modelMatrix_offset, projMatrix,
                projMatrix_offset, viewport, viewport_offset, obj_pos, obj_pos_offset,
                this.mat4Tmp1, this.mat4Tmp2);
    }

    /*
     * expects winx, winy with (0, 0) being lower left corner
     */
    internal static bool MapWinToObjCoords
        (double winx, double winy, double winz, double[] modelMatrix,
            int modelMatrix_offset, double[] projMatrix,
            int projMatrix_offset, int[] viewport, int viewport_offset,
            float[] obj_pos, int obj_pos_offset, double[] mat4Tmp1, double[] mat4Tmp2)
    {

        // Inverts projection × model-view in place; a singular matrix makes the mapping fail.
        Matrix4x4.MultMatrix(projMatrix, projMatrix_offset, modelMatrix, modelMatrix_offset, mat4Tmp1, 0);


        if (Matrix4x4.InvertMatrix(mat4Tmp1, mat4Tmp1) == null) {
            return false;
        }

        /* Transformation of normalized coordinates between -1 and 1 */
        mat4Tmp2[0] = winx;
        mat4Tmp2[1] = winy;
        mat4Tmp2[2] = winz;
        mat4Tmp2[3] = 1.0;
        /* Map x and y from window coordinates */
        mat4Tmp2[0] = (mat4Tmp2[0] - viewport[viewport_offset]) / viewport[2 + viewport_offset];
        // Window to 0..1 and then to -1..1: viewport width 800 and winx 600 give 0.75, then 0.5.
        mat4Tmp2[1] = (mat4Tmp2[1] - viewport[1 + viewport_offset]) / viewport[3 + viewport_offset];

        /* Map to range -1 to 1 */
        mat4Tmp2[0] = mat4Tmp2[0] * 2 - 1;
        mat4Tmp2[1] = mat4Tmp2[1] * 2 - 1;
        mat4Tmp2[2] = mat4Tmp2[2] * 2 - 1;

        // The result goes to elements 4-7 so the input in 0-3 stays intact during the multiply;
        // the array needs at least 8 elements.
        Matrix4x4.MultMatrixVec(mat4Tmp1, 0, mat4Tmp2, 0, mat4Tmp2, 4);

        // A zero w has no object-space point.
        if (mat4Tmp2[7] == 0.0)
            return false;

        mat4Tmp2[7] = 1.0 / mat4Tmp2[7];

        obj_pos[obj_pos_offset] = (float) (mat4Tmp2[4] * mat4Tmp2[7]);
        obj_pos[1 + obj_pos_offset] = (float) (mat4Tmp2[5] * mat4Tmp2[7]);
        obj_pos[2 + obj_pos_offset] = (float) (mat4Tmp2[6] * mat4Tmp2[7]);
        return true;
    }

    /// <summary>
    /// Picks components under a rectangle using its frustum, its pick matrix and a ray through its
    /// center, with the half sizes taken by integer division.
    /// </summary>
    internal RayIntersectionResult PickComponents(int x, int y, int w, int h)
    {
        float[][] frustum = this.GetPickFrustum(x, y, w, h);
        float[] matrix = this.GetPickMatrix(x, y, w, h);
        Vector3Df rayOrig = new Vector3Df();
        Vector3Df rayDir = new Vector3Df();
        this.GetViewRay(x + w / 2, y + h / 2, rayOrig, rayDir);
        return this.GetRayIntersection(frustum, matrix, IntersectionModeRay.COMPONENTS,
            rayOrig, rayDir, false);
    }

    /// <summary>
    /// Tests every object against the ray, in component mode for selected objects when forced; then
    /// discards hits outside the frustum and sorts the rest along the ray. The selection is copied
    /// once per call.
    /// </summary>
    internal RayIntersectionResult GetRayIntersection(float[][] frustum, float[] matrix,
        IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, bool forceComponentmodeIfSelected)
    {
        ISet<ISelectable> selection = this.Selection;
        RayIntersectionResult result = new RayIntersectionResult();
        foreach (IC3DIntersectableObject o in this.objectSet.AllObjects) {
            IntersectionModeRay m = mode;
            if (forceComponentmodeIfSelected && selection.Contains((ISelectable) o)) {
                m = IntersectionModeRay.COMPONENTS;
            }
            o.GetRayIntersection(matrix, m, rayOrig, rayDir, result);
        }
        C3DObjectSet.CheckAgainstFrustum(frustum, result);
        result.SortEntries(rayOrig, rayDir, true);
        return result;
    }
    /*
     * MATRIX UTILITIES
     */


    private static void PerspectiveArcGIS(double[] view, double dmin, double dmax, double[] dst)
    {
        // Off-center perspective in the manner of glFrustum, with the view rectangle as near-plane
        // extents; the array is zeroed first because only the non-zero entries are written.
        // Elements 8 and 9 shift the center, and 11 = -1 makes w the negated eye depth.
        ArrayUtilities.Fill(dst, 0.0);
        double w = Width(view);
        double h = Height(view);
        dst[0] = 2.0f * dmin / w;
        dst[5] = 2.0f * dmin / h;
        dst[10] = -(dmax + dmin) / (dmax - dmin);
        dst[14] = -2 * dmax * dmin / (dmax - dmin);
        dst[11] = -1.0;
        dst[8] = (X1(view) + X2(view)) / w;
        dst[9] = (Y1(view) + Y2(view)) / h;
    }

    /// <summary>
    /// Off-center orthographic projection over the view rectangle in the manner of glOrtho,
    /// translation in elements 12-14 and 1 in element 15.
    /// </summary>
    private static void OrthoArcGIS(double[] view, double dmin, double dmax, double[] dst)
    {
        /*
         * Scale factor: 1 / length Translation: 0.5 * X1 [ x2/w + x1 / w ] => 1 / length * 0.5 * Center.X Remainder
         * 0.5
         */
        ArrayUtilities.Fill(dst, 0.0);
        double w = Width(view);
        double h = Height(view);
        dst[0] = 2 / w;
        dst[12] = -(X1(view) + X2(view)) / w;
        dst[5] = 2 / h;
        dst[13] = -(Y1(view) + Y2(view)) / h;
        dst[10] = -2 / (dmax - dmin);
        dst[14] = (dmax + dmin) / (dmin - dmax);
        dst[15] = 1f;
    }

    /// <summary>
    /// X1, Y1, X2 and Y2 read indices 0-3 of the rectangle; Width and Height are X2-X1 and Y2-Y1.
    /// </summary>
    private static double X1(double[] r)
    {
        return r[0];
    }

    private static double Y1(double[] r)
    {
        return r[1];
    }

    private static double X2(double[] r)
    {
        return r[2];
    }

    private static double Y2(double[] r)
    {
        return r[3];
    }

    private static double Width(double[] r)
    {
        return X2(r) - X1(r);
    }

    private static double Height(double[] r)
    {
        return Y2(r) - Y1(r);
    }

    /* perspective projection */
    internal static double[] Perspective(double fov, double aspect, double near, double far, double[] result)
    {
        // Symmetric perspective in the manner of gluPerspective, fov being the full angle in
        // degrees. Fov 90 gives a half angle of 45° and cot 1; aspect 2 then gives m0 = 0.5 and m5
        // = 1.
        double angle = MathUtilities.ToRadians(fov / 2);
        double sine = System.Math.Sin(angle);

        double deltaZ = far - near;
        // Zero depth range, zero sine or zero aspect would divide by zero, so they throw instead.
        if ((deltaZ == 0) ||
            (sine == 0) ||
            (aspect == 0))
        {
            throw new ArgumentException("illegal arguments (fovy=" + fov + " aspect=" + aspect + " near=" + near +
                                        " far=" + far);
        }

        // Values pass through float, so they carry float precision.
        double cot = (float) (System.Math.Cos(angle) / sine);


        double m0 = (float) (cot / (aspect));
        double m5 = (float) cot;
        // An infinite far plane takes the limits of the two depth terms: -1 and -2·near.
        double m10 = far == double.PositiveInfinity ? -1 : -(far + near) / deltaZ;
        double m11 = -1;
        double m14 = far == double.PositiveInfinity ? -2 * near : -2 * near * far / deltaZ;

        result[0] = m0;
        result[1] = 0;
        result[2] = 0;
        result[3] = 0;
        result[4] = 0;
        result[5] = m5;
        result[6] = 0;
        result[7] = 0;
        result[8] = 0;
        result[9] = 0;
        result[10] = m10;
        result[11] = m11;
        result[12] = 0;
        result[13] = 0;
        result[14] = m14;
        result[15] = 0;
        return result;
    }

    /* orthogonal projection */
    internal static double[] Ortho(double left, double right, double bottom, double top, double near, double far,
        double[] result)
    {
        // Standard glOrtho terms: left -50, right 50 give m0 = 0.02 and no x translation.
        double rl = right - left;
        double tb = top - bottom;
        double fn = far - near;
        double tx = -1 * (right + left) / (rl);
        double ty = -1 * (top + bottom) / (tb);
        double tz = -1 * (far + near) / (fn);
        double m0 = (2.0f / (rl));
        double m5 = (2.0f / (tb));
        double m10 = (-2.0f / (fn));
        double m12 = tx;
        double m13 = ty;
        double m14 = tz;
        double m15 = 1.0f;

        result[0] = m0;
        result[1] = 0;
        result[2] = 0;
        result[3] = 0;
        result[4] = 0;
        result[5] = m5;
        result[6] = 0;
        result[7] = 0;
        result[8] = 0;
        result[9] = 0;
        result[10] = m10;
        result[11] = 0;
        result[12] = m12;
        result[13] = m13;
        result[14] = m14;
        result[15] = m15;
        return result;
    }

    /* viewing transformation */
    internal static double[] LookAt(Vector3Df position, Vector3Df target, Vector3Df up, double[] result)
    {
        // View matrix in the manner of gluLookAt: forward f, side s = f × up, true up t = s × f,
        // stored as rows s, t, -f in column-major order with translation R·(-eye). If up is
        // parallel to the view direction the side vector is zero.
        up = up.Normalize();
        Vector3Df f = target.Sub(position).Normalize();
        Vector3Df s = f.Cross(up, null).Normalize();
        Vector3Df t = s.Cross(f, null);
        Vector3Df p = position.Scale(-1, null);


        result[0] = s.c[0];
        result[1] = t.c[0];
        result[2] = -f.c[0];
        result[3] = 0;
        result[4] = s.c[1];
        result[5] = t.c[1];
        result[6] = -f.c[1];
        result[7] = 0;
        result[8] = s.c[2];
        result[9] = t.c[2];
        result[10] = -f.c[2];
        result[11] = 0;
        result[12] = s.c[0] * p.c[0] + s.c[1] * p.c[1] + s.c[2] * p.c[2];
        result[13] = t.c[0] * p.c[0] + t.c[1] * p.c[1] + t.c[2] * p.c[2];
        result[14] = -f.c[0] * p.c[0] - f.c[1] * p.c[1] - f.c[2] * p.c[2];
        result[15] = 1;
        return result;
    }

    /// <summary>
    /// Same layout as LookAt, but up isn't normalized beforehand and the translation is computed
    /// directly from dot products with the eye.
    /// </summary>
    internal static double[] LookAtEsri(Vector3Df eye, Vector3Df target, Vector3Df up, double[] result)
    {
        Vector3Df f = new Vector3Df();
        target.Sub(eye, f);
        Vector3Df center = new Vector3Df();
        f.Add(eye, center);

        Vector3Df s = new Vector3Df();
        f.Cross(up, s);
        s.Normalize();
        f.Normalize();
        Vector3Df u = new Vector3Df();
        s.Cross(f, u);

        result[0] = s.c[0];
        result[1] = u.c[0];
        result[2] = -f.c[0];
        result[3] = 0;
        result[4] = s.c[1];
        result[5] = u.c[1];
        result[6] = -f.c[1];
        result[7] = 0;
        result[8] = s.c[2];
        result[9] = u.c[2];
        result[10] = -f.c[2];
        result[11] = 0;
        result[12] = -s.Dot(eye);
        result[13] = -u.Dot(eye);
        result[14] = f.Dot(eye);
        result[15] = 1;
        return result;
    }

    internal void RunOnEventThread(Action r)
    {
        this.ts.RunOnEventThread(r);
    }

    /// <summary>
    /// Adds shapes to the scene, enabling them natively and locally, and removes shapes by
    /// disposing or disabling them.
    /// </summary>
    internal void ModifyScene(ICollection<ToolShape> toAdd, ICollection<ToolShape> toRemove, bool dispose)
    {
        if (toAdd != null) {
            // Shapes being added or removed are dropped from the pending buffer objects, so
            // MoveAllDynamicBufferObjectsToStatic won't put them back.
            CollectionUtilities.RemoveAll(this.bufferObjToMove, toAdd);
            foreach (ToolShape s in toAdd) {
                ToolShape ts2 = s;
                {
                    // The Contains check keeps a shape from entering the object set twice.
                    this.ts.SetEnabled(ts2.NativeHandle, true);
                    ts2.Enabled = true;
                };
                if (!this.objectSet.Contains(ts2)) {
                    this.objectSet.AddRange(CollectionUtilities.Singleton(s));
                }
            }
        }
        if (toRemove != null) {
            CollectionUtilities.RemoveAll(this.bufferObjToMove, toRemove);
            this.objectSet.RemoveAll(toRemove);
            // With dispose the native object is destroyed; otherwise the shape is only disabled
            // and can be enabled again through ModifyScene.
            foreach (ToolShape s in toRemove) {
                if (dispose) {
                    this.ts.Destroy(s.NativeHandle);
                    s.Dispose();
                    continue;
                }
                this.ts.SetEnabled(s.NativeHandle, false);
                s.Enabled = false;
            }
        }
    }

    internal void ConvertToComposite()
    {
        this.history.ConvertToComposite();
    }

    internal void Remove(AbstractShapeOperationState op)
    {
        this.history.Remove(op);
    }

    /// <summary>
    /// Counts only non-temporary shapes, the same ones GetShapes returns.
    /// </summary>
    internal int ShapeCount {
        get {
            int count = 0;
            foreach (IC3DIntersectableObject o in this.objectSet.AllObjects) {
                if (!(o is ToolShape s)) {
                    continue;
                }
                ToolShape ts = s;
                if (!ts.IsTemporary) {
                    ++count;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Fills the array with non-temporary shapes, baking PRT materials first and recording each
    /// bake as a transient history step. Stops once the array is full; slots beyond the shape count
    /// stay unfilled.
    /// </summary>
    internal void GetShapes(Shape[] shapes)
    {
        int count = 0;
        foreach (IC3DIntersectableObject o in this.objectSet.AllObjects) {
            if (!(o is ToolShape s)) {
                continue;
            }
            ToolShape ts = s;
            if (ts.IsTemporary) {
                continue;
            }
            if (ts.HasPRTMaterials) {
                ReplaceShapeGeometryState state = new ReplaceShapeGeometryState(this, ts, ts.BakePRTMaterials());
                if (!state.IsEmpty) {
                    this.Commit(state, CommitType.TRANSIENT_IGNORE_TRANS_OP);
                }
            }
            shapes[count++] = ts;
            if (count >= shapes.Length)
                return;
        }
    }

    /// <summary>
    /// Every slot is read, so the array must be no longer than ShapeCount.
    /// </summary>
    internal void GetShapes(long[] shapeHandles)
    {
        Shape[] ss = new Shape[shapeHandles.Length];
        this.GetShapes(ss);
        for (int i = 0; i < ss.Length; i++) {
            shapeHandles[i] = ss[i].NativeHandle;
        }
    }

    /// <summary>
    /// Each shape is taken at most once, even when its handle is listed twice; then all are
    /// disposed through ModifyScene.
    /// </summary>
    internal void DisposeShapes(params  long[] shapeHandles)
    {
        IList<ToolShape> shapes = new List<ToolShape>();
        foreach (IC3DIntersectableObject o in this.objectSet.AllObjects) {
            if (!(o is ToolShape s)) {
                continue;
            }
            ToolShape ts = s;
            foreach (long sh in shapeHandles) {
                if (ts.NativeHandle == sh) {
                    shapes.Add(ts);
                    break;
                }
            }
        }
        this.ModifyScene(null, shapes, true);
    }

    internal AbstractShapeOperationState LastOperation {
        get {
            return this.history.LastOperation;
        }
    }

    internal void DeleteOperation(AbstractShapeOperationState op)
    {
        this.history.DeleteOperation(op);
    }

    internal AbstractShapeOperationState[] RedoHistory()
    {
        return this.history.RedoHistory;
    }

    /// <summary>
    /// Reports the state with zero position and displacement, then logs the tool name with the
    /// state in lower case.
    /// </summary>
    internal void ToolCursorInfo(AbstractTool tool, ToolState state)
    {
        this.ToolCursorInfo(tool, Vector3Df.C_ZERO, Vector3Df.C_ZERO, 0, state);
        this.Info(tool.Name + " tool " + state.ToString().ToLower(TextUtilities.EN_US));
    }

    /// <summary>
    /// The reporting tool comes from the tool stack, queried with the active tool.
    /// </summary>
    internal void ToolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, ToolState state)
    {
        this.ToolCursorInfo(this.toolStack.Peek(this.activeTool), position, displacement, relAngleDeg, state);
    }

    /// <summary>
    /// Keeps the BEGIN/END bracketing consistent before forwarding each phase to the tool support.
    /// </summary>
    private void ToolCursorInfo
        (AbstractTool tool, Vector3Df position, Vector3Df displacement, float relAngleDeg, ToolState state)
    {
        // Move tools give displacement in grid coordinates; it is converted to world as x·bx +
        // y·by + z·bz, so with a grid x axis of (0,0,1) a displacement of (2,0,0) becomes (0,0,2).
        if (tool is AbstractMoveTool) {
            Vector3Df xB = new Vector3Df(), yB = new Vector3Df(), zB = new Vector3Df();
            this.GetGridBasisNormalized(xB, yB, zB);
            xB.Mul(displacement.c[0], xB);
            yB.Mul(displacement.c[1], yB);
            zB.Mul(displacement.c[2], zB);
            displacement = xB.Add(yB).Add(zB);
        }
        switch (state) {
            case com.esri.lib3d.ui.ToolState.ACTIVATED:
                this.toolStack.Push(tool);
                break;
            case com.esri.lib3d.ui.ToolState.DEACTIVATED:
                // Closes an open drag or move with END before the tool is popped.
                if (this.lastState != com.esri.lib3d.ui.ToolState.END) {
                    this.ToolCursorInfoEnd();
                }
                this.toolStack.Pop(tool);
                break;
            case com.esri.lib3d.ui.ToolState.DRAG:
            case com.esri.lib3d.ui.ToolState.MOVE:
                // A drag or move with no open interaction emits BEGIN first.
                if (this.lastState == com.esri.lib3d.ui.ToolState.END) {
                    this.ts.ToolCursorInfo
                        (tool, position.c[0], position.c[1], position.c[2], displacement.c[0], displacement.c[1],
                            displacement.c[2], relAngleDeg, Editor3DState.ToolState(com.esri.lib3d.ui.ToolState.BEGIN));
                }
                break;
            case com.esri.lib3d.ui.ToolState.END:
                // A second END is suppressed entirely and leaves the last values untouched.
                if (this.lastState == com.esri.lib3d.ui.ToolState.END) {
                    return;
                }
                break;
            case com.esri.lib3d.ui.ToolState.BEGIN:
                // A BEGIN while an interaction is still open emits END first.
                if (this.lastState != com.esri.lib3d.ui.ToolState.END) {
                    this.ts.ToolCursorInfo
                        (tool, position.c[0], position.c[1], position.c[2], displacement.c[0], displacement.c[1],
                            displacement.c[2], relAngleDeg, Editor3DState.ToolState(com.esri.lib3d.ui.ToolState.END));
                }
                break;
        }
        // Activation phases don't change lastState, so they never open or close an interaction.
        if (state != com.esri.lib3d.ui.ToolState.ACTIVATED && state != com.esri.lib3d.ui.ToolState.DEACTIVATED) {
            this.lastState = state;
        }
        this.lastPosition = position;
        this.lastDisplacement = displacement;
        this.lastRelAngle = relAngleDeg;
        this.ts.ToolCursorInfo
            (tool, position.c[0], position.c[1], position.c[2], displacement.c[0], displacement.c[1],
                displacement.c[2], relAngleDeg, Editor3DState.ToolState(state));
    }

    /// <summary>
    /// Repeats the last position, displacement and angle with END, then forces lastState to END.
    /// </summary>
    internal void ToolCursorInfoEnd()
    {
        this.ToolCursorInfo(this.lastPosition, this.lastDisplacement, this.lastRelAngle, com.esri.lib3d.ui.ToolState.END);
        this.lastState = com.esri.lib3d.ui.ToolState.END;
    }

    /// <summary>
    /// Integer codes the tool support expects: BEGIN 1, DRAG 2, MOVE 3, END 4, ACTIVATED 5,
    /// DEACTIVATED 6, anything else 0.
    /// </summary>
    private static int ToolState(ToolState state)
    {
        switch (state) {
            case com.esri.lib3d.ui.ToolState.BEGIN:
                return 1;
            case com.esri.lib3d.ui.ToolState.DRAG:
                return 2;
            case com.esri.lib3d.ui.ToolState.MOVE:
                return 3;
            case com.esri.lib3d.ui.ToolState.END:
                return 4;
            case com.esri.lib3d.ui.ToolState.ACTIVATED:
                return 5;
            case com.esri.lib3d.ui.ToolState.DEACTIVATED:
                return 6;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Clears the hover, removes the objects from the selection and reapplies it, then records the
    /// deletion in the history.
    /// </summary>
    internal void DeleteObjects(IList<ISelectable> objects)
    {
        this.SetHoverObject(null, -1, -1);
        this.selection.ExceptWith(objects);
        this.SetSelection(this.Selection, null);
        this.Commit(new DeleteSelectionState(this, objects));
    }


    internal float HandleSize {
        get {
            return this.handleSize;
        }
    }

    /// <summary>
    /// Linear search over the object set; null when no shape has the handle.
    /// </summary>
    internal ToolShape GetShape(long nativeShapeHandle)
    {
        foreach (IC3DIntersectableObject o in this.objectSet.AllObjects) {
            if (!(o is ToolShape s)) continue;
            if (s.NativeHandle == nativeShapeHandle) {
                return s;
            }
        }
        return null;
    }

    internal Vector3Df TaldaFenViewplane(int viewportX, int viewportY)
    {
        Vector3Df n = this.NegatedViewVector;
        Vector3Df eye = this.CamPosition;
        Vector3Df target = new Vector3Df(this.camParams[3], this.camParams[4], this.camParams[5]);
        // d works out to -n·target, the same form CalculateTerrainCursor uses (-groundLevel with
        // Y_UP), so the plane passes through the camera target and faces the camera.
        float d = eye.Distance(target) - n.Dot(eye);
        return this.TaldaFenRenderCoordinatesPlanar(viewportX, viewportY, n, d);
    }

    internal void RunWithLocalObjects(ICollection<ISelectable> selection, Action a)
    {
        IdentityHashSet<ISelectable> save = new IdentityHashSet<ISelectable>(this.selection);
        this.selection.Clear();
        this.selection.AddRange(selection);
        bool s = this.SnapToGrid;
        this.SnapToGrid = false;
        try {
            a();
        }
        finally {
            this.SnapToGrid = s;
            // The saved selection replaces whatever the action left.
            // Snapping is off only while the action runs.
            this.selection.Clear();
            this.selection.AddRange(save);
        }
    }

    /// <summary>
    /// A basis only while snapping to the grid, null otherwise.
    /// </summary>
    internal Matrix4x4f LockedCoordSystemBasis {
        get { return this.SnapToGrid ? this.gridBasis : null; }
    }

    internal Vector3Df LockedCoordSystemOrigin {
        get {
            return this.lockedCoordSystemOrigin;
        }
        set {
            this.lockedCoordSystemOrigin = value;
        }
    }

    internal AbstractTool ActiveTool {
        get {
            return this.activeTool;
        }
        // The previous tool is deactivated and remembered as PreviousTool only when Deactivate
        // returns true; the new tool is stored but not activated here.
        set {
            if (ReferenceEquals(value, this.activeTool))
                return;
            AbstractTool prevactiveTool = this.activeTool;
            this.activeTool = value;
            if (prevactiveTool != null) {
                if (prevactiveTool.Deactivate()) {
                    this.prevTool = prevactiveTool;
                }
            }
            this.activeTool = value;
        }
    }

    internal AbstractTool PreviousTool {
        get {
            return this.prevTool;
        }
    }

    internal AbstractTool NextTool {
        set {
            this.nextTool = value;
        }
    }

    /// <summary>
    /// One-shot: the queued tool is activated once and then forgotten.
    /// </summary>
    internal void HandleNextTool()
    {
        if (this.nextTool != null) {
            this.nextTool.Activate();
            this.nextTool = null;
        }
    }

    internal AbstractTool MaterialModifierTool {
        get {
            return this.materialModifierTool;
        }
        set {
            this.materialModifierTool = value;
        }
    }

    /// <summary>
    /// Dragging right gives containment of components, dragging left or not at all gives object
    /// intersection; x 120 from start 100 gives CONTAINS_COMPONENTS.
    /// </summary>
    internal static IntersectionMode GetIntersectionMode(int x, int startX)
    {
        return x > startX
            ? IntersectionMode.CONTAINS_COMPONENTS
            : IntersectionMode.INTERSECTS_OBJECT;
    }

    internal static IntersectionModeRay GetRayIntersectionMode(bool components)
    {
        return components
            ? IntersectionModeRay.COMPONENTS
            : IntersectionModeRay.OBJECT;
    }

    internal C3DObjectSet GetC3DObjectSet()
    {
        return this.objectSet;
    }

    /// <summary>
    /// Builds the new selection and lead object for the pick mode, then applies both through
    /// SetSelection.
    /// </summary>
    internal void SetModelSelection(ICollection<ISelectable> pickedObjects, SelectionMode mode)
    {
        ISet<ISelectable> newSelection = new IdentityHashSet<ISelectable>();
        switch (mode) {
            case SelectionMode.REPLACE:
                // A single pick becomes the lead; otherwise the old lead survives only if it was
                // picked again.
                this.leadObject = pickedObjects.Count == 1
                    ? CollectionUtilities.GetFirst(pickedObjects)
                    : pickedObjects.Contains(this.leadObject)
                        ? this.leadObject
                        : null;
                CollectionUtilities.AddRange(newSelection, pickedObjects);
                break;
            case SelectionMode.ADD:
                // A single pick becomes the lead; otherwise the lead stays.
                this.leadObject = pickedObjects.Count == 1
                    ? CollectionUtilities.GetFirst(pickedObjects)
                    : this.leadObject;
                /*
                 * Set of object that are contained in the selection, this affects also shapes that contain
                 * components
                 */
                ICollection<ISelectable> curColl = this.Selection;
                CollectionUtilities.AddRange(newSelection, curColl);
                CollectionUtilities.AddRange(newSelection, pickedObjects);
                break;
            case SelectionMode.SUBTRACT:
                // The lead is dropped if it was picked.
                this.leadObject = pickedObjects.Contains(this.leadObject)
                    ? null
                    : this.leadObject;
                var curSel = this.Selection;
                CollectionUtilities.AddRange(newSelection, curSel);
                CollectionUtilities.RemoveAll(newSelection, pickedObjects);
                // Also drops components whose owning object was picked.
                Editor3DState.SubtractComponents(newSelection, pickedObjects);
                break;
            case SelectionMode.INVERT:
                // Symmetric difference: current {A,B} with picked {B,C} gives {A,C}; a picked lead
                // is dropped.
                this.leadObject = pickedObjects.Contains(this.leadObject)
                    ? null
                    : this.leadObject;
                ISet<ISelectable> cur = this.Selection;
                ISet<ISelectable> invertedSelection = new IdentityHashSet<ISelectable>(cur);
                invertedSelection.RetainRange(pickedObjects);
                CollectionUtilities.AddRange(newSelection, cur);
                CollectionUtilities.AddRange(newSelection, pickedObjects);
                CollectionUtilities.RemoveAll(newSelection, invertedSelection);
                break;
        }
        this.SetSelection(newSelection, this.leadObject);
    }

    /**
     * Subtracts components as a whole.
     */
    private static void SubtractComponents(ISet<ISelectable> newSelection, ICollection<ISelectable> pickedObjects)
    {
        // Collects first and removes afterwards, since the set can't change during its own
        // enumeration.
        List<ISelectable> toRemove = new List<ISelectable>();

        foreach (var s in newSelection) {
            if (s is C3DBufferGeometry.Component c) {
                if (pickedObjects.Contains(c.SuperObject)) {
                    toRemove.Add(c);
                }
            }
        }

        CollectionUtilities.RemoveAll(newSelection, toRemove);
    }


    /// <summary>
    /// Refreshes the camera before answering.
    /// </summary>
    internal bool IsCamPerspective {
        get {
            this.MatSetup();
            return this.m_perspective;
        }
    }

    /// <summary>
    /// A new vector from the last camera query; no MatSetup.
    /// </summary>
    internal Vector3Df CamPosition => new Vector3Df(this.camParams[0], this.camParams[1], this.camParams[2]);

    internal UI3DRoot UIRoot => this.uiRoot;

    internal Matrix4x4 ModelView {
        get {
            this.MatSetup();
            return new Matrix4x4(this.mvMat);
        }
    }

    /// <summary>
    /// Cleans the shape's mesh through PRT and replaces its geometry only when cleanup produced a
    /// result.
    /// </summary>
    internal void Cleanup(ToolShape shape, float vertexTolerance, float minMergeAngleDegrees, bool triangulate)
    {
        MeshWrapper wrp =
            this.Cleanup(new MeshWrapper(shape, triangulate), vertexTolerance, minMergeAngleDegrees);
        if (wrp != null) {
            shape.Set(MeshWrapper.GetGeometryData(wrp));
        }
    }

    /// <summary>
    /// Rebuilds the shape from a triangulated mesh wrapper.
    /// </summary>
    internal static void Triangulate(ToolShape shape)
    {
        MeshWrapper wrp =
            new MeshWrapper(shape, true);
        shape.Set(MeshWrapper.GetGeometryData(wrp));
    }

    /// <summary>
    /// Runs the "Cleanup" rule on the mesh. No results give null, one result gives its mesh,
    /// several are merged into one. Exceptions are logged and give null.
    /// </summary>
    internal MeshWrapper Cleanup(IMeshWrapper mesh, float vertexTolerance, float minMergeAngleDegrees)
    {
        MeshWrapper wrp;
        try {
            PRTJob job = new PRTJob(mesh, RULE_FILE, "Cleanup");
            job[CGAUtilities.RULE_PREFIX + "cleanupVertices"] = vertexTolerance;
            // Edge and face thresholds receive a tenth of the angle, e.g. 5° becomes 0.5.
            job[CGAUtilities.RULE_PREFIX + "cleanupEdges"] = minMergeAngleDegrees / 10f;
            job[CGAUtilities.RULE_PREFIX + "cleanupFaces"] = minMergeAngleDegrees / 10f;
            PRTResult[] results = PRTGenerator.RunPRT(this, job);
            if (results == null || results.Length == 0) {
                return null;
            }
            if (results.Length == 1) {
                return results[0].mesh;
            }
            wrp = MeshWrapper.Merge(this, mesh.Name,
                CGAUtilities.GetGeometry(results), true);
        }
        catch (Exception t) {
            this.Error(new ToolOptions(), t);
            return null;
        }
        return wrp;
    }

    /// <summary>
    /// Places 2D points on the XZ plane with Y 0, runs the "Convexify" rule, and reads X and Z
    /// back. On a null result or an exception the input is returned unchanged.
    /// </summary>
    internal float[] Convexify(float[] vertices2D)
    {
        try {
            int numVert = vertices2D.Length / 2;
            float[] verticesXYZ = new float[numVert * 3];
            for (int i = 0; i < numVert; i++) {
                // Y stays 0; 2D y becomes world Z.
                verticesXYZ[(i * 3)] = vertices2D[(i * 2)];
                verticesXYZ[(i * 3) + 2] = vertices2D[(i * 2) + 1];
            }
            PRTJob job = new PRTJob
                (new MeshWrapper("Convexify", verticesXYZ), RULE_FILE, "Convexify");
            PRTResult[] res = PRTGenerator.RunPRT
                (this, job);
            if (res != null) {
                verticesXYZ = MeshWrapper.Merge(this, "Convexify", CGAUtilities.GetGeometry(res), true).Vertices;
                /* Convert to 2D */
                numVert = verticesXYZ.Length / 3;
                vertices2D = new float[numVert * 2];
                for (int i = 0; i < numVert; i++) {
                    vertices2D[(i * 2)] = verticesXYZ[(i * 3)];
                    vertices2D[(i * 2) + 1] = verticesXYZ[(i * 3) + 2];
                }
            }
            return vertices2D;
        }
        catch (Exception) {
            return vertices2D;
        }
    }

    /// <summary>
    /// Logs the exception type, message and formatted exception as Severe.
    /// </summary>
    internal void Error(ToolOptions a, Exception t)
    {
        this.Severe("Error in editor 3D:" + t.GetType().FullName + "/" + t.Message + TextUtilities.ToString(t));
    }


    /// <summary>
    /// Stores each axis length before normalizing, so GetGridBasis can restore the scaled axes;
    /// exceptions are logged and leave the remaining fields unchanged.
    /// </summary>
    internal void SetGrid(Vector3Df o, Vector3Df x, Vector3Df y, Vector3Df z)
    {
        try {
            this.gridBasisLength = new Vector3Df(x.Length, y.Length, z.Length);
            this.gridBasis = BasisUtilities.CreateBasis(x.Normalize(), y.Normalize(), z.Normalize());
            this.gridOrigin = new Vector3Df(o);
        }
        catch (Exception t) {
            this.Error(new ToolOptions(), t);
        }
    }

    internal Vector3Df GridOrigin => this.gridOrigin;

    internal Matrix4x4f GridBasis => this.gridBasis;

    /**
     * Returns a copy of the given point moved to the nearest grid location.
     */
    internal Vector3Df FindNearestGridIntersection(int cx, int cy, Vector3Df point, Vector3Df start,
        Vector3Df dir)
    {
        // The tool support moves the copy's coordinates in place; the input point stays unchanged.
        Vector3Df gridPoint = new Vector3Df(point);
        this.ts.FindNearestGridIntersection
            (gridPoint.c, cx, cy, start.c[0], start.c[1], start.c[2], dir.c[0], dir.c[1], dir.c[2]);
        return gridPoint;
    }

    /// <summary>
    /// Reads the normalized axes from basis columns and scales them back: SetGrid with x = (2,0,0)
    /// returns (2,0,0) here.
    /// </summary>
    internal void GetGridBasis(Vector3Df x, Vector3Df y, Vector3Df z)
    {
        x.Set(this.gridBasis.m00 * this.gridBasisLength.c[0], this.gridBasis.m10 * this.gridBasisLength.c[0],
            this.gridBasis.m20 * this.gridBasisLength.c[0]);
        y.Set(this.gridBasis.m01 * this.gridBasisLength.c[1], this.gridBasis.m11 * this.gridBasisLength.c[1],
            this.gridBasis.m21 * this.gridBasisLength.c[1]);
        z.Set(this.gridBasis.m02 * this.gridBasisLength.c[2], this.gridBasis.m12 * this.gridBasisLength.c[2],
            this.gridBasis.m22 * this.gridBasisLength.c[2]);
    }

    /// <summary>
    /// Columns 0, 1 and 2 of the basis are the x, y and z axes.
    /// </summary>
    internal void GetGridBasisNormalized(Vector3Df x, Vector3Df y, Vector3Df z)
    {
        x.Set(this.gridBasis.m00, this.gridBasis.m10, this.gridBasis.m20);
        y.Set(this.gridBasis.m01, this.gridBasis.m11, this.gridBasis.m21);
        z.Set(this.gridBasis.m02, this.gridBasis.m12, this.gridBasis.m22);
    }

    /// <summary>
    /// Angle between a direction and the nearest grid axis, opposite directions counted alike: 135°
    /// to an axis folds to 45°. Axis lengths don't affect the angles.
    /// </summary>
    internal float MinGridAngle(Vector3Df dir)
    {
        Vector3Df dx = new Vector3Df(), dy = new Vector3Df(), dz = new Vector3Df();
        this.GetGridBasis(dx, dy, dz);
        float pi = (float) Math.PI;
        float halfPi = pi / 2;
        float a1 = dir.Angle(dx);
        if (a1 > halfPi) {
            a1 = pi - a1;
        }
        float a2 = dir.Angle(dy);
        if (a2 > halfPi) {
            a2 = pi - a2;
        }
        float a3 = dir.Angle(dz);
        if (a3 > halfPi) {
            a3 = pi - a3;
        }
        return (float) Math.Min(Math.Min(a1, a2), a3);
    }

    internal delegate void GrabberEventHandler
        (Object sender, Event e);

    internal event GrabberEventHandler EventGrabber;

    /// <summary>
    /// Forwards a key release to the event grabber, if any.
    /// </summary>
    internal void KeyUp(int keyCode)
    {
        this.EventGrabber?.Invoke(this, new Event(keyCode, true));
    }

    internal void Wheel(int delta)
    {
        this.EventGrabber?.Invoke
            (this, new Event(37, delta));
    }

    /// <summary>
    /// Created on first use and reused afterwards.
    /// </summary>
    internal Snapper Snapper {
        get {
            return this.snapper ?? (this.snapper = new CESnapper(this));
        }
    }

    /// <summary>
    /// Casts the view ray through the pixel and intersects it with the terrain.
    /// </summary>
    internal void CalculateTerrainIntersection
        (float x, float y, bool defaultToBB, bool withNormal, C3DIntersectionInfo result)
    {
        Vector3Df rayOrig = new Vector3Df();
        Vector3Df rayDir = new Vector3Df();
        this.GetViewRay(x, y, rayOrig, rayDir);
        this.CalculateTerrainIntersection(rayOrig, rayDir, defaultToBB, withNormal, result);
    }

    /// <summary>
    /// Only the default-height plane is tested; without defaultToBB the result is left untouched.
    /// </summary>
    internal void CalculateTerrainIntersection
        (Vector3Df rayOrig, Vector3Df rayDir, bool defaultToBB, bool withNormal,
            C3DIntersectionInfo result)
    {
        Vector3D ro = rayOrig.ToVector3D();
        Vector3D rd = rayDir.ToVector3D();
        bool hitFound = false;
        if (defaultToBB) {
            float v = this.DefaultHeight;
            Vector3Df p = this.TaldaFenRenderCoordinatesPlanar(ro, rd, Vector3Df.C_Y, -v);
            if (p != null) {
                p.c[1] = v;
                float d = p.Distance(rayOrig);
                // A hit replaces the result only when it is closer than the distance already
                // stored.
                if (d >= 0 && d < result.distance) {
                    result.pos = p;
                    result.distance = d;
                    result.obj = null;
                    hitFound = true;
                }
            }
        }
        // The normal is set only for a new hit and is always straight up.
        if (hitFound & withNormal) {
            result.normal = Vector3Df.C_Y;
        }
        return;
    }


    /// <summary>
    /// Unlike the public overload, only an INTERSECTING result counts; BACK gives null.
    /// </summary>
    private Vector3Df TaldaFenRenderCoordinatesPlanar(Vector3D rayOrig, Vector3D rayDir, Vector3Df n, float d)
    {
        Vector3D origin = new Vector3D(rayOrig);
        Vector3D dir = new Vector3D(rayDir);
        // IsCamPerspective calls MatSetup, so CamPosition and Near reflect the current camera.
        if (this.IsCamPerspective) {
            origin.Set(this.CamPosition.ToVector3D());
        }
        else {
            origin.Sub(dir.Mul(this.Near), origin);
        }
        IntersectionUtilities.RayPlane(new C3DPickRay(origin, dir), n, d, this.tmpResult);
        if (this.tmpResult.type != IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING) {
            return null;
        }
        return new Vector3Df(this.tmpResult.point);
    }

    /// <summary>
    /// Near and SceneNear both read the same camera parameter.
    /// </summary>
    internal float Near => this.camParams[7];

    internal float SceneNear => this.camParams[7];

    internal float Far => this.camParams[8];

    internal Vector3Df TerrainCursor => this.terrainCursor.pos;

    internal Vector3Df TerrainNormal => this.terrainCursor.normal;

    /// <summary>
    /// Stores the cursor and recomputes the terrain cursor from scratch, so a hit from the previous
    /// position can't block the new one.
    /// </summary>
    internal void CursorPos(int cx, int cy)
    {
        this.lastCursorX = cx;
        this.lastCursorY = cy;
        this.terrainCursor.Reset();
        this.CalculateTerrainIntersection
            (cx, cy, true, true, this.terrainCursor);
    }

    internal void ResetTerrainCursor()
    {
        this.terrainCursor.Reset();
    }

    /// <summary>
    /// Takes the object out of the object set until MoveAllDynamicBufferObjectsToStatic adds it
    /// back.
    /// </summary>
    internal void MoveBufferObjectToDynamic(IC3DIntersectableObject geometry)
    {
        this.objectSet.RemoveAll(CollectionUtilities.Singleton(geometry));
        this.bufferObjToMove.Add(geometry);
    }

    internal void MoveAllDynamicBufferObjectsToStatic()
    {
        this.objectSet.AddRange(this.bufferObjToMove);
        this.ClearAllDynamicBufferObjects();
    }

    internal void ClearAllDynamicBufferObjects()
    {
        this.bufferObjToMove.Clear();
    }

    /// <summary>
    /// While shielded, all shapes are queued; otherwise enabled ones are sent at once and disabled
    /// ones skipped.
    /// </summary>
    internal void UpdateAll(ICollection<ToolShape> shapes)
    {
        if (this.deferredShapeSet != null) {
            this.deferredShapeSet.AddRange(shapes);
            return;
        }
        foreach (ToolShape s in shapes)
            if (s.Enabled) {
                this.SetShape(s.NativeHandle, s);
            }
    }

    /// <summary>
    /// Shapes that aren't generated and carry PRT materials or child shapes get geometry generated
    /// per face before the shape is sent natively.
    /// </summary>
    private void SetShape(long nativeHandle, ToolShape shape)
    {
        if (!ShapeOperationsUtils.IsGenerated(shape)) {
            if (shape.HasPRTMaterials || shape.HasChildShapes) {
                MultipatchMaterial[] mmpts =
                    shape.MultipatchMaterials;
                SortedIntMap<MeshWrapper> newGeometry =
                    new SortedIntMap<MeshWrapper>();
                SortedIntMap<IDictionary<string, IList<object>>> attribs =
                    new SortedIntMap<IDictionary<string, IList<object>>>();
                // The pre and post calls bracket generation; the post call runs in finally so it
                // happens even when generation throws.
                BitSet mmptFaces = shape.SetFaceToMeshPre();
                try {
                    // Shields updates so refreshes triggered during generation are queued and
                    // flushed once at the end.
                    this.ShieldUpdates();
                    for (int i = 0; i < mmpts.Length; i++) {
                        // We have a PRT material and a face is defined for it
                        // => generate geometry here
                        PRTParams prtParams = mmpts[i].PRTParams;
                        if (prtParams != null) {
                            var faces = shape.GetFacesForMaterial(i);
                            var face = faces.NextSetBit(0);
                            while (face >= 0) {
                                var f = shape.GetFace(face);
                                // Faces with area of 0.001 or less are skipped.
                                if (f.Area > 0.001f) {
                                    IDictionary<String, IList<Object>> attrMap =
                                        new Dictionary<string, IList<Object>>();
                                    MeshWrapper[] gen = prtParams.Generate
                                        (this, f, mmpts[i].GetXMaterialId, attrMap);
                                    newGeometry[face] = MeshWrapper.MergeMeshWrappers("__tmp_generated__", gen);
                                    attribs[face] = attrMap;
                                }
                                face = faces.NextSetBit(face + 1);
                            }
                        }
                    }
                }
                finally {
                    shape.SetFaceToMeshPost(newGeometry, attribs, mmptFaces);
                    this.FlushUpdates();
                }
            }
        }
        // Sent in every case, generated or not.
        this.ts.SetShape(nativeHandle, shape);
    }

    /// <summary>
    /// Purges multipatch utilities and then the history.
    /// </summary>
    internal void Purge()
    {
        MultipatchUtilities.Purge();
        this.history.Purge();
    }

    internal Editor3DConfig Config {
        get {
            return this.config;
        }
    }

    /// <summary>
    /// Same as selecting an empty set with no lead.
    /// </summary>
    internal void ClearSelection()
    {
        this.SetSelection(new HashSet<ISelectable>(), null);
    }

    internal IToolSupport ToolSupport {
        get {
            return this.ts;
        }
    }

    /// <summary>
    /// Keeps a point only if its depth along the view direction lies strictly between near and far;
    /// null input, or a point outside, gives null.
    /// </summary>
    internal static Vector3Df CheckWorldPoint(Editor3DState est, Vector3Df pos)
    {
        if (pos == null) {
            return null;
        }
        Vector3Df p = pos;
        Vector3Df c = est.CamPosition;
        Vector3Df camToPt = p.Sub(c);
        // Projection of camera-to-point onto the forward direction gives the point's depth.
        float proj = est.NegatedViewVector.Negate(null).Dot(camToPt);
        float n = est.IsCamPerspective ? est.Near : est.SceneNear;
        return proj > n && proj < est.Far ? pos : null;
    }

    /// <summary>
    /// Snaps at the cursor and makes the snapped face the hover target.
    /// </summary>
    private static void Snap
        (Editor3DState est, int x, int y, SnapTargets snapTargets, ToolOptions options)
    {
        Snapper snapper = est.Snapper;
        snapper.Snap(x, y, snapTargets, options);
        est.SetHoverObject(snapper.SnapFace, -1, -1);
    }

    /// <summary>
    /// Releases the snap and clears the hover.
    /// </summary>
    internal static void Unsnap(Editor3DState est)
    {
        Snapper snapper = est.Snapper;
        if (snapper != null) {
            snapper.Unsnap();
        }
        est.SetHoverObject(null, -1, -1);
    }

    /// <summary>
    /// Snaps, then prefers the snap position and otherwise falls back to the terrain cursor from
    /// the last CursorPos.
    /// </summary>
    internal static Vector3Df ScreenToWorldPoint
        (Editor3DState est, int x, int y, SnapTargets snapTargets, ToolOptions options)
    {
        Snapper snapper = est.Snapper;
        Snap(est, x, y, snapTargets, options);
        Vector3Df snapPoint = snapper.SnapPosition;
        return snapPoint != null ? snapPoint : est.TerrainCursor;
    }

    /// <summary>
    /// Same as ScreenToWorldPoint, then drops points outside the near/far range.
    /// </summary>
    internal static Vector3Df CheckedScreenToWorldPoint
        (Editor3DState est, int x, int y, SnapTargets snapTargets, ToolOptions options)
    {
        Vector3Df p = ScreenToWorldPoint(est, x, y, snapTargets, options);
        return CheckWorldPoint(est, p);
    }

    /// <summary>
    /// Passes the roof overhangs, angles and heights from the PRT parameters to the attribute
    /// interface.
    /// </summary>
    internal void UpdatePRTAttributes(PRTParams prtParams)
    {
        this.attrs.SetEdgeAttributes(prtParams.GetFloats("roofOverhangs"), prtParams.GetFloats("roofAngles"),
            prtParams.GetFloats("roofHeights"));
    }

    internal event Editor3D.AttrbutesChangedEventHandler AttributesChangedHandler;

    /**
     * Updates the interface with the current new values.
     */
    internal void AttributesChanged(Editor3D.IAttributes attributes)
    {
        this.AttributesChangedHandler?.Invoke(attributes);
    }

    /**
     * Retrieves all stored roof types.
     */
    internal List<Editor3D.RoofInfo> RoofTypes => this.roofTypes;

    /**
     * Gets or sets the current active roof type.
     */
    internal int RoofTypeIndex {
        set {
            // Wraps into range: with 4 roof types, -5 becomes 1 and 8 becomes 0.
            value = Math.Abs(value) % this.roofTypes.Count;
            if (value == this.roofTypeIdx) {
                return;
            }
            this.roofTypeIdx = value;
            // Switching to index 0 finishes an active roof tool at the last cursor position.
            if (this.roofTypeIdx == 0) {
                RoofTool roofTool = this.materialModifierTool as RoofTool;
                if (roofTool != null) {
                    roofTool.Finish(this.lastCursorX, this.lastCursorY, 0, 0, 0, 0, 0);
                }
            }
        }
        get {
            return this.roofTypeIdx;
        }
    }

    /**
     * Returns true if the faces of the last roof are extruded to the ground.
     */
    internal bool ExtrudeToGround {
        // Forwards the new value to the material modifier tool when it is a roof tool.
        set {
            this.extrudeToGround = value;
            RoofTool roofTool = this.materialModifierTool as RoofTool;
            if (roofTool != null) {
                roofTool.ExtrudeToGround(value);
            }
        }
        get {
            return this.extrudeToGround;
        }
    }

    /**
     * Returns to currently selected snapping state.
     */
    internal bool SnapToGrid {
        // Read by LockedCoordSystemBasis; RunWithLocalObjects turns it off only while its action
        // runs.
        set {
            this.snapToGrid = value;
        }
        get {
            return this.snapToGrid;
        }
    }

    internal bool GridEnabled {
        set {
            this.gridEnabled = value;
        }
        get {
            return this.gridEnabled;
        }
    }

    /**
     * Returns the maximum of the minimum distance to the terrain (this.z < 0) or to the top-most height (z >= 0) over
     * all points of the given list.
     */
    internal float MaxDistanceToGround(float[] xyzs)
    {
        return this.ts.MaxDistanceToGround(xyzs);
    }
}

}
