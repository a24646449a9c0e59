/*
 * Keeps the working state of a 3D editor: a scene graph of overlay nodes addressed by int handles,
 * the editable shapes and their native counterparts, selection and hover highlighting, undo
 * history, cursors and snapping, a grid basis, and a fixed set of tools with fallback tools. Host
 * calls such as AddShape, AddToSelection or DestroyShapes resolve native shape handles to
 * ToolShape objects by scanning cached shape arrays, then change the object set or selection.
 * Shape changes reach ToolSupport directly, or wait in a deferred set between ShieldUpdates and
 * FlushUpdates and are replayed once at the outermost flush. RedrawScene then drains the redraw
 * queue, applies snap highlights only around that drawing pass and pushes the snap overlay when it
 * changed. Slicing, cleanup, unify and convexify run PRTJob rules or a native merge and turn the
 * results back into meshes or multipatch buffers.
 */
using com.esri.lang;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using com.esri.cga;
using com.esri.collections;
using com.esri.filegdb;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.prt;
using com.esri.shape;
using com.esri.util;
using com.esri.texture;
using ArcGIS.Desktop.Internal.Editing.PushPull;

namespace com.esri.tool;

/// <summary>
/// Owns one editor instance; the constructor wires sizes, scene root, history, grid and tools in a
/// fixed order, and Dispose deactivates and disposes the seven main tools before the UI root.
/// </summary>
[CLSCompliant(false)]
internal sealed class Editor3DState : IDisposable
{
    /// <summary>
    /// Sentinel values for showNormals; the field starts at SHOW_NORMALS_NONE, and setting a
    /// different value makes every non-transient shape refresh and redraw.
    /// </summary>
    internal const int SHOW_NORMALS_NONE = -2;
    internal const int SHOW_NORMALS_CENTER = -1;

    /// <summary>
    /// Screen-space sizes bound to this state; all are set once in the constructor, most derived
    /// from PICKING_RECT_SIZE, so with its 12 pixels the snapping area is 12*14/6 = 28 and the
    /// snapping rect 12*10/6 = 20.
    /// </summary>
    internal readonly C3DSize
        PICKING_RECT_SIZE,
        HANDLE_SIZE,
        ONE_PIXEL,
        HANDLE_RADIUS,
        PICKING_RECT_SIZE2,
        SNAPPING_AREA_SIZE,
        SNAPPING_AREA_SIZE2,
        SNAPPING_RECT_SIZE,
        SNAPPING_RECT_SIZE2,
        SNAPPING_RECT_SIZE3,
        EDGE_CIRCLE_RADIUS,
        VERTEX_CIRCLE_RADIUS,
        MIDPOINT_CROSS_RADIUS;

    /// <summary>
    /// Geometry generators keyed by the full type name of each generator, so registering a second
    /// instance of the same type replaces the first; access is locked because the dictionary is
    /// static and shared by all editor states.
    /// </summary>
    internal static readonly Dictionary<string, IGeometryGenerator> generators;
    private readonly SelectTool st;
    private readonly MoveTool mt;
    private readonly PushPullTool ppt;
    private readonly MaterialTool tt;
    private readonly RectangleTool rt2;
    private readonly CircleTool ct;
    private readonly CGARuleTool cgat;
    /// <summary>
    /// Viewport support that builds cursors, view rays and projections, and supplies the view mode
    /// used to pick the snapper UI.
    /// </summary>
    internal IViewportSupport vps;
    /// <summary>
    /// CRSR_NONE sits at pixel (-1,-1) and CRSR_ZERO at (0,0), both with a NaN 3D position and no
    /// snap types; lastCursor starts as CRSR_NONE until NewCursor accepts a real cursor.
    /// </summary>
    internal readonly C3DCursor CRSR_ZERO, CRSR_NONE;
    private int showNormals = SHOW_NORMALS_NONE;
    private float normalsLength = 5f;
    internal readonly C3DObjectSet objectSet = new();
    /// <summary>
    /// Rule file name used by Slice and Convexify for their PRTJob runs.
    /// </summary>
    internal static string BUILT_IN_EDITOR_CGB = "__editor3d__.cgb";
    /// <summary>
    /// Points per arc: SetArc steps 16 times from the first point, and its 51-float buffer holds
    /// exactly these 17 points of three coordinates.
    /// </summary>
    internal const int N_ARC_POINTS = 17;
    /// <summary>
    /// Incremented at the end of each RedrawScene pass.
    /// </summary>
    internal long redrawCount;
    /// <summary>
    /// Nesting depth of ShieldUpdates calls; updates are deferred while it is above zero and
    /// replayed when FlushUpdates brings it back to zero.
    /// </summary>
    internal int shieldUpdateLvl;

    internal static List<ISelectable> EMPTY_SELECTION = new();
    internal readonly OperationHistory history;
    private readonly ToolSupport ts;
    private int id;
    private IC3DIntersectableObject hoverObj;
    private ToolShape hoverShape;
    private float defaultGroundElevation = float.NaN;
    /// <summary>
    /// Maps scene node handles to nodes; AddNode fills it and ToNode reads it, returning null for
    /// unknown handles.
    /// </summary>
    private readonly SortedIntMap<SceneNode> h2node = new();
    private ToolCursor currentCursor = ToolCursor.NONE;
    private int lastHandle = 0;
    private AbstractTool activeTool;
    private AbstractTool prevTool;
    private AbstractTool nextTool;
    private AbstractTool materialModifierTool;

    private readonly UI3DRoot uiRoot;
    private Vector3Df gridOrigin;
    private Matrix4x4f gridBasis;
    private Vector3Df gridBasisLength;
    private Vector3Df lockedCoordSystemOrigin;

    internal readonly ToolMaterial material;
    internal C3DCursor lastCursor;
    internal readonly SceneRoot sceneRoot;
    private readonly int[] crsr3Dhandle, crsr3DhandleViewport;
    private bool extrudeEnabled;
    internal object editor3D;
    private readonly com.esri.lib3d.snapper.Snapper verticalHighlighSnapper;
    private const int N_STEREO_HANDLE_POINTS = 8;
    private static readonly SceneNode[] EMPTY_ScenNodeA = Array.Empty<SceneNode>();
    /// <summary>
    /// Marker values for deferredHoverFace, which otherwise holds a face index of zero or more;
    /// NONE also marks a whole-shape selection when it is the only entry in Highlights.faces.
    /// </summary>
    private const int NONE = -1;
    private const int DEFERRED_EDGE = -2;
    private const int DEFERRED_VERTEX = -3;
    /// <summary>
    /// Reused index buffers: two vertex indices of the hovered edge and one index of the hovered
    /// vertex, handed straight to SetSelected now or at the next flush.
    /// </summary>
    private readonly int[] deferredEdge = new int[2];
    private readonly int[] deferredVertex = new int[1];
    /// <summary>
    /// Non-null only while updates are shielded; Refresh and UpdateAll add shapes here instead of
    /// regenerating them.
    /// </summary>
    private IdentityHashSet<ToolShape> deferredShapeSet;
    /// <summary>
    /// Shapes waiting to be pushed to ToolSupport by the next RedrawScene.
    /// </summary>
    private readonly IdentityHashSet<ToolShape> redrawQueue = new();
    /// <summary>
    /// Hover highlight recorded while updates are shielded; FlushUpdates applies it and clears the
    /// shape reference.
    /// </summary>
    private ToolShape deferredHoverShape;
    private int deferredHoverFace;
    internal static readonly int[] HL_NONE = Array.Empty<int>();
    /// <summary>
    /// Current selection, compared by identity; SetSelection only stores entries that are
    /// IC3DMutableObject.
    /// </summary>
    private readonly IdentityHashSet<ISelectable> selection = new();
    /// <summary>
    /// State and values of the last cursor info sent to the host; END means no info session is
    /// open, which drives the BEGIN and END insertion in ToolCursorInfo.
    /// </summary>
    private ToolState lastCursorInfoState = com.esri.tool.ToolState.END;
    private Vector3Df lastCursorInfoPosition = Vector3Df.C_ZERO;
    private Vector3Df lastCursroInfoDisplacement = Vector3Df.C_ZERO;
    /// <summary>
    /// Objects taken out of objectSet while they move, so intersection queries against the object
    /// set skip them until they are moved back or dropped.
    /// </summary>
    private readonly IdentityHashSet<IC3DIntersectableObject> bufferObjToMove = new();
    private readonly DefaultPlane defaultPlane;
    /// <summary>
    /// Lazily built arrays of shapes without and with transients; ModifyScene resets both to null
    /// so the next GetShapesRaw rebuilds them.
    /// </summary>
    private ToolShape[] shapeCache;
    private ToolShape[] shapeCacheWithTransients;
    /// <summary>
    /// Snap overlay position and type requested by SetSnapOverlay versus the ones last sent to the
    /// host; RedrawScene sends only on a difference.
    /// </summary>
    private System.Windows.Point lastSnapOverlayPosition;
    private SnapType lastSnapType;
    private System.Windows.Point currentSnapOverlayPosition;
    private SnapType currentSnapType;
    private bool hideSnapOverlay;
    /// <summary>
    /// Lead entry of the selection, kept by SetSelection and SetModelSelection when the selection
    /// changes.
    /// </summary>
    private ISelectable leadObject;
    private AbstractTool lastCurorInfoTool;
    private float lastRelAngle;
    /// <summary>
    /// Grid axes as given to SetGrid, lengths included; gridBasis holds the normalized directions
    /// and gridBasisLength the lengths.
    /// </summary>
    internal Vector3Df gridBasisX;
    internal Vector3Df gridBasisY;
    internal Vector3Df gridBasisZ;
    /// <summary>
    /// Created on first use of the Snapper property.
    /// </summary>
    private AbstractSnapper snapper;
    private bool snapToGrid;
    private bool gridEnabled;

    /// <summary>
    /// Registers the PRT generator once for all editor states, under its type full name.
    /// </summary>
    static Editor3DState()
    {
        generators = new Dictionary<string, IGeometryGenerator>();
        AddGenerator(new com.esri.prt.PRTGenerator());
    }

    /// <summary>
    /// Order matters: the sizes are set before anything can measure with them, the grid exists
    /// before any tool is built, and the tools exist before their fallback tools are assigned.
    /// </summary>
    internal Editor3DState(ToolSupport toolSupport, IViewportSupport viewSupport)
    {
        HANDLE_SIZE = new C3DSize(this, 24, C3DSize.Unit.PIXEL);
        PICKING_RECT_SIZE = new(this, 12, C3DSize.Unit.PIXEL);
        ONE_PIXEL = new C3DSize(this, 1, C3DSize.Unit.PIXEL);
        HANDLE_RADIUS = new C3DSize(this, 10, C3DSize.Unit.PIXEL);
        // Derived sizes are computed here from PICKING_RECT_SIZE through the C3DSize operators: 12
        // px gives 6 for the half size, 14 for SNAPPING_AREA_SIZE2 and about 6.67 for
        // SNAPPING_RECT_SIZE3.
        PICKING_RECT_SIZE2 = PICKING_RECT_SIZE/2f;
        SNAPPING_AREA_SIZE = PICKING_RECT_SIZE * 14 / 6;
        SNAPPING_AREA_SIZE2 = SNAPPING_AREA_SIZE/2f;
        SNAPPING_RECT_SIZE = PICKING_RECT_SIZE * 10 / 6;
        SNAPPING_RECT_SIZE2 = SNAPPING_RECT_SIZE/2f;
        SNAPPING_RECT_SIZE3 = SNAPPING_RECT_SIZE/3f;
        EDGE_CIRCLE_RADIUS = SNAPPING_AREA_SIZE2;
        VERTEX_CIRCLE_RADIUS = SNAPPING_AREA_SIZE2;
        MIDPOINT_CROSS_RADIUS = SNAPPING_AREA_SIZE2;
        // The root is registered through AddNode so its handle resolves like every other node,
        // then read back and cast.
        sceneRoot = (SceneRoot)ToNode(AddNode(new SceneRoot(this)));
        ts = toolSupport;
        vps = viewSupport;
        verticalHighlighSnapper = new Snapper(this, new NoSnapperUI());
        defaultPlane = new DefaultPlane(this);
        // Both fixed cursors carry empty snap type and snap info collections and click count zero.
        CRSR_ZERO = new C3DCursor(
            this, new ViewSnapResult(
                new System.Windows.Point(0, 0), Vector3Df.C_NaN, Vector3Df.C_NaN, [], []), 0, 0);
        CRSR_NONE = new C3DCursor(
            this, new ViewSnapResult(
                new System.Windows.Point(-1, -1), Vector3Df.C_NaN, Vector3Df.C_NaN, [], []), 0, 0);
        lastCursor = CRSR_NONE;
        history = new OperationHistory(this);
        uiRoot = new UI3DRoot(this);
        material = new ToolMaterial(this);
        // Starts with an identity grid at the origin, each axis of length 1.
        SetGrid(new Vector3Df(),
            new Vector3Df(1, 0, 0), new Vector3Df(0, 1, 0), new Vector3Df(0, 0, 1));
        st = new SelectTool(this, true);
        mt = new MoveTool(this);
        ppt = new PushPullTool(this);
        tt = new MaterialTool(this);
        rt2 = new RectangleTool(this);
        ct = new CircleTool(this);
        cgat = new CGARuleTool(this);
        // The move tool falls back to the shared select tool; the material and CGA rule tools get
        // their own select tools limited to faces, and the push-pull, rectangle and circle tools
        // each get their own move tool.
        mt.FallbackTool = SelectTool;
        tt.FallbackTool = new SelectTool(this, true, typeof(C3DBufferGeometry.Face));
        ppt.FallbackTool = new MoveTool(this);
        rt2.FallbackTool = new MoveTool(this);
        ct.FallbackTool = new MoveTool(this);
        cgat.FallbackTool = new SelectTool(this, true, typeof(C3DBufferGeometry.Face));
        MaterialModifierTool = cgat;
        // This is a static field, so the 1000 ms value applies to every sketch tool, not only to
        // this editor state.
        AbstractSketchTool.moveBackoffTimeMs = 1000L;
        // The first RedrawScene passes true to ToolSupport.SetShape; each redraw then resets the
        // flag to false.
        UpdateForSnapping = true;
    }

    internal PushPullTool PushPullTool => ppt;

    internal MoveTool MoveTool => mt;

    internal SelectTool SelectTool => st;

    internal MaterialTool MaterialTool => tt;

    internal RectangleTool RectangleTool => rt2;

    internal CircleTool CircleTool => ct;

    internal CGARuleTool CGARuleTool => cgat;

    /// <summary>
    /// Handles that match no shape are skipped; each lookup scans all shapes including transients,
    /// so the cost grows with handles times shapes.
    /// </summary>
    internal void CleanupShapes(long[] shapeHandles, float vertexTolerance, float minMergeAngleDegrees)
    {
        foreach (long shapeHandle in shapeHandles)
        {
            var cs = GetShape(shapeHandle);
            // Cleanup runs only when the two parameters add up to more than zero, so 0 and 0
            // leaves the shape untouched; it neither triangulates nor unifies.
            if (cs != null && (vertexTolerance + minMergeAngleDegrees > 0))
            {
                Cleanup(cs, vertexTolerance, minMergeAngleDegrees, false, false);
            }
        }
    }

    /// <summary>
    /// Converts a multipatch buffer into a new enabled shape in the scene and returns its native
    /// handle; nothing is committed to the undo history.
    /// </summary>
    internal long AddMultipatch(ShapeBufferWrapper multipatch, float vertexTolerance, float minMergeAngleDegrees, bool unify = false)
    {
        try
        {
            var shape = MultipatchUtilities.MultipatchToShape(this, multipatch);
            // Same threshold as CleanupShapes; with unify set, the cleanup also merges the shape's
            // parts.
            if (vertexTolerance + minMergeAngleDegrees > 0)
            {
                Cleanup(shape, vertexTolerance, minMergeAngleDegrees, false, unify);
            }
            // Enables the shape natively and adds it to the object set, which also clears the
            // shape caches.
            ModifyScene(CollectionUtilities.Singleton(shape), null, false);
            return shape.NativeHandle;
        }
        catch (Exception ex)
        {
            // Any failure in conversion or cleanup is logged, and 0 is returned in place of a
            // handle.
            Severe(ex);
            return 0L;
        }
    }

    /// <summary>
    /// Each AddShape overload builds a new native shape, enables it and adds it to the object set
    /// without a history entry, then returns its native handle.
    /// </summary>
    internal long AddShape(string name, float[] vertices)
    {
        var shape = CreateShape(name, vertices);
        ModifyScene(CollectionUtilities.Singleton(shape), null, false);
        return shape.NativeHandle;
    }

    internal long AddShape(string name, float[] vertices, int[] indices, int[] counts, int[] holes)
    {
        var shape = CreateShape(name, vertices, indices, counts, holes);
        ModifyScene(CollectionUtilities.Singleton(shape), null, false);
        return shape.NativeHandle;
    }

    internal long AddShape(string name, float[][] vertices, int[][] indices, int[][] counts, C3DMaterial[] materials)
    {
        var shape = CreateShape(name, vertices, indices, counts, materials);
        ModifyScene(CollectionUtilities.Singleton(shape), null, false);
        return shape.NativeHandle;
    }

    /// <summary>
    /// Queues the shapes without checking Enabled; RedrawScene still skips disposed or disabled
    /// ones while draining the queue.
    /// </summary>
    internal void ForceSetShapes(ToolShape[] shapes)
    {
        redrawQueue.AddRange(shapes);
        RedrawScene();
    }

    /// <summary>
    /// Destroys the native shapes and disposes the managed ones, bypassing the undo history.
    /// </summary>
    internal void DestroyShapes(long[] shapeHandles)
    {
        DisposeShapes(shapeHandles);
    }

    internal int[] OperationHistory => history.HistoryIds;

    /// <summary>
    /// Scans history from the end for the last operation and returns its 1-based position, or 0
    /// when the history is empty or lacks it; for history [a, b, c] with last operation b the
    /// result is 2.
    /// </summary>
    internal int LastOperationIndex
    {
        get
        {
            // Starts one past the end because the loop pre-decrements.
            int i = history.History.Length;
            var last = history.LastOperation;
            while (--i >= 0)
            {
                if (history.History[i] == last)
                {
                    return i + 1;
                }
            }         
            return 0;
        }
    }

    /// <summary>
    /// The getter returns a copy; a null value is ignored by the setter, and any other value
    /// replaces the selection.
    /// </summary>
    internal ISelectable[] Selection
    {
        get => SelectionSet.ToArray();
        set
        {
            if (value != null)
            {
                SetModelSelection(value, SelectionMode.REPLACE);
            }
        }
    }
    /// <summary>
    /// Adds faces of one shape to the selection; unknown handles do nothing, and face indices at or
    /// above FaceCount are dropped, so with 4 faces the list [1, 4, 7] selects only face 1.
    /// </summary>
    internal void AddToSelection(long shapeHandle, int[] faceIndices)
    {
        var toSelect = new IdentityHashSet<ISelectable>();
        var shape = GetShape(shapeHandle);
        if (shape != null)
        {
            var shapeField = shape;
            int count = shape.FaceCount;
            foreach (int fi in faceIndices)
            {
                // Only the upper bound is checked here.
                if (fi < count)
                {
                    toSelect.Add(shapeField.GetFace(fi));
                }
            }
            // ADD makes the picked face the lead object when exactly one face was collected.
            SetModelSelection(toSelect, SelectionMode.ADD);
        }
    }

    /// <summary>
    /// Removes faces of one shape from the selection with the same handle lookup and index bound as
    /// AddToSelection.
    /// </summary>
    internal void RemoveFromSelection(long shapeHandle, int[] faceIndices)
    {
        var toSelect = new IdentityHashSet<ISelectable>();
        var shape = GetShape(shapeHandle);
        if (shape != null)
        {
            var shapeField = shape;
            int count = shape.FaceCount;
            foreach (int fi in faceIndices)
            {
                if (fi < count)
                {
                    toSelect.Add(shapeField.GetFace(fi));
                }
            }
            // SUBTRACT also removes selected components whose SuperObject is one of the picked
            // faces.
            SetModelSelection(toSelect, SelectionMode.SUBTRACT);
        }
    }

    /// <summary>
    /// Reads the first value for the key from the first result only; a null or empty result array,
    /// a missing key or an empty list gives false.
    /// </summary>
    private static bool GetFirstBool(PRTResult[] results, string key)
    {
        if (results is not { Length: > 0 })
            return false;
        return results[0].bools.TryGetValue(key, out var v) && v.Count > 0 && v[0];
    }

    /// <summary>
    /// Same lookup as GetFirstBool, with NaN for every missing case.
    /// </summary>
    private static double GetFirstDouble(PRTResult[] results, string key)
    {
        if (results is not { Length: > 0 })
            return double.NaN;
        return results[0].doubles.TryGetValue(key, out var v) && v.Count > 0 ? v[0] : double.NaN;
    }

    /// <summary>
    /// Cuts a multipatch by the plane through (ox,oy,oz) with normal (nx,ny,nz) and returns bit
    /// flags for the parts written: 1 for front, 2 for back, 3 for both, 0 when nothing was
    /// written.
    /// </summary>
    internal static int Slice(
        ShapeBufferWrapper input,
        float ox, float oy, float oz,
        float nx, float ny, float nz,
        bool closeCut,
        ShapeBufferWrapper front, ShapeBufferWrapper back,
        IProgressListener progress)
    {
        try
        {
            // Progress reports 0, 25, 50, 75 and 100 percent; a listener that returns false raises
            // OperationCanceled, which leaves Slice after the finally block runs.
            Progress(progress, 0);
            var inputMesh = MultipatchUtilities.MultipatchToMeshWrappr(input);
            Progress(progress, 25);
            // The first run uses the SliceDistance rule to check whether the plane hits the
            // geometry and how far along it lies; the second run reuses the same job with the
            // Slice rule.
            var job = new PRTJob(inputMesh, BUILT_IN_EDITOR_CGB, "SliceDistance");
            job["posX"] = ox;
            job["posY"] = oy;
            job["posZ"] = oz;
            var origin = new Vector3Df(ox, oy, oz);
            // Only the direction of the normal matters, so it is normalized before the frame is
            // built.
            var normal = new Vector3Df(nx, ny, nz).Normalize();
            var picked = Vector3Df.C_ONE;
            // Picks a helper axis that is not the normal's own direction so the cross product
            // below is nonzero; for normal (0,0,1) the first test fails and C_Y is chosen, for
            // (1,0,0) C_Z is chosen.
            if (normal.c[0] != 0 || normal.c[1] != 0)
            {
                picked = Vector3Df.C_Z;
            }
            else if (normal.c[0] != 0 || normal.c[2] != 0)
            {
                picked = Vector3Df.C_Y;
            }
            else if (normal.c[1] != 0 || normal.c[2] != 0)
            {
                picked = Vector3Df.C_X;
            }
            // The helper, the normal and their cross product form the frame whose Euler angles, in
            // degrees, orient the cut for the rule.
            picked = normal.Cross(picked).Normalize();
            var perpendicular = picked.Cross(normal);
            var euler = MathUtilities.ExtractEulerAngles(picked, normal, perpendicular);
            job["xAngle"] = MathUtilities.ToDegrees(euler.c[0]);
            job["yAngle"] = MathUtilities.ToDegrees(euler.c[1]);
            job["zAngle"] = MathUtilities.ToDegrees(euler.c[2]);
            // The results of this first run are read only through the first result's outside flag
            // and distance value.
            var results = job.Generate();
            Progress(progress, 50);
            // An outside plane returns before either output buffer is written.
            if (GetFirstBool(results, "outside"))
            {
                return 0; // the slice is outside of the geometry
            }
            // The distance from the first run is handed to the second run, which performs the cut.
            job["distance"] = GetFirstDouble(results, "distance");
            job.StartRule = "Slice";
            results = job.Generate();
            Progress(progress, 75);
            // When the cut should stay open, the cap faces lying in the cut plane are stripped
            // from every result before conversion.
            if (!closeCut)
            {
                foreach (var r in results)
                {
                    RemoveClosing(r.mesh, origin, normal);
                }
            }
            // One result goes to back only if its mesh is named Back, otherwise to front; with two
            // results the first is front and the second back; any other count returns 0.
            switch (results.Length)
            {
                case 1:
                    if ("Back".Equals(results[0].mesh.Name, StringComparison.Ordinal))
                    {
                        MultipatchUtilities.ToMultipatch(results[0].mesh, back);
                        return 2;
                    }
                    MultipatchUtilities.ToMultipatch(results[0].mesh, front);
                    return 1;
                case 2:
                    MultipatchUtilities.ToMultipatch(results[1].mesh, back);
                    MultipatchUtilities.ToMultipatch(results[0].mesh, front);
                    return 3;
                default:
                    return 0;
            }
        }
        finally
        {
            Progress(progress, 100);
        }
    }

    /// <summary>
    /// Removes cap faces from the end of the face list: it walks backwards and stops at the first
    /// face that is not parallel to the plane or whose first vertex lies off it, so only a trailing
    /// run of such faces is removed.
    /// </summary>
    private static void RemoveClosing(MeshWrapper mesh, Vector3Df origin, Vector3Df normal)
    {
        // Used both as the cosine threshold for parallel normals and as the distance bound, in
        // model units, of a face's first vertex from the plane.
        const float tol = 0.999999f;
        int f = mesh.FaceCount;
        while (--f >= 0)
        {
            var n = C3DGeometryContainerUtils.CalcNormal(mesh, f);
            // Faces facing either way count, since the absolute value of the dot product is
            // compared.
            if (!(Math.Abs(n.Dot(normal)) > tol))
                break;
            // Only the first vertex of the face is tested; with the origin at height 0 and that
            // vertex at distance 0.5 the face is removed, at distance 2 the loop stops.
            int incomingIndex = mesh.Indices[0][C3DGeometryContainerUtils.GetFirstEdgeIndex(f, mesh)];
            var incoming = C3DGeometryContainerUtils.GetVertexPosition(incomingIndex, mesh.VertexAttr[0]);
            incoming.SubEq(origin);
            var t = Math.Abs(incoming.Dot(normal));
            if (!(t < tol))
                break;
            C3DGeometryContainerUtils.RemoveFace(f, mesh);
        }
    }

    /// <summary>
    /// Converts a percent to a fraction for the listener, so 75 becomes 0.75; a null listener is
    /// ignored.
    /// </summary>
    private static void Progress(IProgressListener progress, int percent)
    {
        if (progress != null)
        {
            // A false reply from the listener aborts the running operation through an exception.
            if (!progress.Progress(percent / 100f))
            {
                throw new OperationCanceled();
            }
        }
    }

    /// <summary>
    /// Builds the separation from a copy of the selection and commits it only when the state
    /// reports it can execute.
    /// </summary>
    internal void SeparateSelection()
    {
        var op = new SeparateFacesState(this, Selection, true);
        if (op.CanExecute)
        {
            Commit(op);
        }
    }

    /// <summary>
    /// Apply the current material to the selection.
    /// </summary>
    /// <param name="commit">if true, commit the oepration</param>
    internal void ApplyMaterialToSelection(bool commit)
    {
        material.ApplyMaterialToSelection(commit);
    }

    /// <summary>
    /// Apply the current material to the given objects.
    /// </summary>
    /// <param name="os">the objcts to apply the material to</param>
    /// <param name="commit">if true, commit the oepration</param>
    internal void ApplyMaterialToObjects(IdentityHashSet<ISelectable> os, bool commit)
    {
        material.ApplyMaterialToObjects(os, commit);
    }

    /// <summary>
    /// Set the default material to a color material.
    /// </summary>
    /// <param name="color">the color</param>
    internal void SetColorMaterial(System.Drawing.Color color)
    {
        material.SetColorMaterial(color);
    }

    /// <summary>
    /// Set the default material to a texture material.
    /// </summary>
    /// <param name="width">the width of the background texture</param>
    /// <param name="height">the height of the background new texture</param>
    /// <param name="colorMap">the data of the background texture</param>
    /// <param name="alpha">the data of the background texture</param>
    internal void SetColorMapMaterial(int width, int height, byte[] colorMap, byte[] alpha)
    {
        material.SetColorMapMaterial(width, height, colorMap, alpha);
    }

    internal void SetUVMapperParams(UVMapperParams uvParams)
    {
        material.UVMapperParams = uvParams;
    }

    /// <summary>
    /// Reads and writes the PRT parameters held by the tool material.
    /// </summary>
    internal PRTParams ProceduralMaterial
    {
        get => material.PRTParams;
        set => material.PRTParams = value;
    }

    internal void ResetMaterial()
    {
        material.ResetMaterial();
    }

    /// <summary>
    /// Called from the static constructor and possibly from elsewhere, hence the lock on the shared
    /// dictionary.
    /// </summary>
    internal static void AddGenerator(IGeometryGenerator generator)
    {
        lock (generators)
        {
            generators[generator.GetType().FullName] = generator;
        }    
    }

    /// <summary>
    /// A node whose handle is already registered replaces the earlier entry.
    /// </summary>
    private int AddNode(SceneNode node)
    {
        h2node[node.handle] = node;
        return node.handle;
    }

    /// <summary>
    /// Pre-increment makes the first id 1, so this counter never yields 0, the value ToHandle
    /// returns for non-nodes.
    /// </summary>
    private int NextId()
    {
        return ++id;
    }

    /// <summary>
    /// Each log helper prefixes a severity word and writes one line through ToolSupport.WriteLine.
    /// </summary>
    internal static void Severe(string msg)
    {
        ToolSupport.WriteLine("SEVERE: " + msg);
    }

    internal static void Warning(string msg)
    {
        ToolSupport.WriteLine("WARNING: " + msg);
    }

    internal static void Warning(Exception t)
    {
        Warning("Excpetion in editor 3D:" + TextUtilities.ToString(t));
    }

    internal static void Severe(Exception t)
    {
        Severe("Error in editor 3D:" + TextUtilities.ToString(t));
    }

    internal static void Info(string msg)
    {
        ToolSupport.WriteLine("INFO: " + msg);
    }

    /// <summary>
    /// Creates a two-point native line and registers its node; the node is not drawn in the scene
    /// until it is attached with AddSceneNode or AddChild.
    /// </summary>
    internal int CreateLine(params Style[] styles)
    {
        return AddNode(new SceneNode(
            this, NextId(), ts.CreateLine(StyleUtils.StylesToInt(styles), 2),
            SceneNode.Type.LINE, StyleUtils.StylesToInt(styles), 2));
    }

    /// <summary>
    /// A quad is a four-point native line with node type QUAD.
    /// </summary>
    internal int CreateQuad(params Style[] styles)
    {
        return AddNode(new SceneNode(
            this, NextId(), ts.CreateLine(StyleUtils.StylesToInt(styles), 4),
            SceneNode.Type.QUAD, StyleUtils.StylesToInt(styles), 4));
    }

    /// <summary>
    /// The point count goes to the native line as positive when closed and negative when open, so
    /// five open points pass -5; the points are set at once.
    /// </summary>
    internal int CreatePolyline(Vector3Df[] points, bool closed, params Style[] styles)
    {
        int h = AddNode(new SceneNode(
            this, NextId(), ts.CreateLine(StyleUtils.StylesToInt(styles), closed ? points.Length : -points.Length),
            SceneNode.Type.POLYLINE, StyleUtils.StylesToInt(styles), points.Length));
        SetPoints(h, points);
        return h;
    }

    internal int CreateArc(params Style[] styles)
    {
        return CreateArc(N_ARC_POINTS, false, styles);
    }

    /// <summary>
    /// Uses the same sign convention as CreatePolyline; the node holds numPoints points, which
    /// SetArc later fills with 17.
    /// </summary>
    internal int CreateArc(int numPoints, bool closed, params Style[] styles)
    {
        return AddNode(new SceneNode(
            this, NextId(), ts.CreateLine(StyleUtils.StylesToInt(styles), closed ? numPoints : -numPoints),
            SceneNode.Type.ARC, StyleUtils.StylesToInt(styles), numPoints));
    }

    internal int ViewportWidth => vps.ViewportWidth;

    /// <summary>
    /// Writes 8 points, 24 floats, into ps: an eight-pointed star in the horizontal plane at the
    /// position's height, alternating tips at 0.6*s on the axes and inner points at 0.18*s on the
    /// diagonals; with s = 10 the first two are (x+6, y, z) and (x+1.8, y, z+1.8).
    /// </summary>
    internal static void SetStereoHandlePoints(Vector3Df position, float s, float[] ps)
    {
        int i = 0;
        ps[i++] = position.c[0] + s * +0.6f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * 0.00f;

        ps[i++] = position.c[0] + s * +0.18f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * +0.18f;

        ps[i++] = position.c[0] + s * 0.00f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * 0.6f;

        ps[i++] = position.c[0] + s * -0.18f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * +0.18f;

        ps[i++] = position.c[0] + s * -0.6f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * 0.00f;

        ps[i++] = position.c[0] + s * -0.18f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * -0.18f;

        ps[i++] = position.c[0] + s * 0.00f;
        ps[i++] = position.c[1];
        ps[i++] = position.c[2] + s * -0.6f;

        ps[i++] = position.c[0] + s * +0.18f;
        ps[i++] = position.c[1];
        ps[i] = position.c[2] + s * -0.18f;
    }

    /// <summary>
    /// Records the new node in lastHandle and gives it the normal handle style.
    /// </summary>
    internal int CreateHandle(Vector3Df position, C3DSize size, bool moveHandle = false)
    {
        if (ViewMode == IViewportSupport.Mode.STEREO
            & moveHandle)
        {
            // In stereo view a move handle is an eight-point line whose star points stay unset
            // until SetHandle fills them.
            lastHandle = AddNode(new SceneNode(
                this, NextId(), ts.CreateLine(0, 8),
                SceneNode.Type.POLYLINE, 0, 8));
        }
        else
        {
            // Otherwise a native handle is sized by converting the pixel size to world units at
            // the handle's position.
            lastHandle = AddNode(new SceneNode(
                this, NextId(), ts.CreateHandle(position.c[0], position.c[1], position.c[2],
                    size.World(position)), SceneNode.Type.HANDLE, 0, 1));
        }
        SetStyle(lastHandle, Style.HANDLE_NORMAL);
        return lastHandle;
    }

    /// <summary>
    /// Builds a group node from existing handles; a handle that resolves to nothing becomes a null
    /// child.
    /// </summary>
    internal int CreateNode(params int[] children)
    {
        var c = new SceneNode[children.Length];
        for (int i = 0; i < children.Length; i++)
        {
            c[i] = ToNode(children[i]);
        }
        return AddNode(new SceneNode(this, NextId(), c));
    }

    internal SceneNode ToNode(int handle)
    {
        return h2node.GetOrDefault(handle);
    }

    /// <summary>
    /// Returns the Id of each child, or an empty array when the parent is unknown or has no
    /// children.
    /// </summary>
    internal int[] GetChildren(int parent)
    {
        var p = ToNode(parent);
        if (p == null)
            return ClassUtilities.EMPTY_intA;
        var ch = p.Children;
        if (ch == null)
            return ClassUtilities.EMPTY_intA;
        var r = new int[ch.Length];
        for (int i = 0; i < r.Length; i++)
            r[i] = ch[i].Id;
        return r;
    }

    /// <summary>
    /// The root is marked dirty only when a child was actually removed.
    /// </summary>
    internal void RemoveChild(SceneNode p, SceneNode c)
    {
        sceneRoot.dirty |= ArrayUtilities.Remove(ref p.children, c);
    }

    /// <summary>
    /// Appends without a duplicate check, so adding the same child twice lists it twice; the root
    /// is marked dirty.
    /// </summary>
    internal void AddChild(SceneNode p, SceneNode child)
    {
        p.children = ArrayUtilities.Append(p.children, child);
        sceneRoot.dirty = true;
    }

    /// <summary>
    /// Unknown parent or child handles make this a no-op.
    /// </summary>
    internal void RemoveChild(int parent, int child)
    {
        SceneNode p = ToNode(parent);
        if (p == null)
            return;
        var c = ToNode(child);
        if (c == null)
            return;
        RemoveChild(p, c);
    }

    internal void AddChild(int parent, int child)
    {
        SceneNode p = ToNode(parent);
        if (p == null)
            return;
        AddChild(p, ToNode(child));
    }

    /// <summary>
    /// Builds the mask from the same styles it sets, so only those style bits change.
    /// </summary>
    internal void SetStyle(int handle, params Style[] styles)
    {
        SetStyle(handle, StyleUtils.StylesToMask(styles), StyleUtils.StylesToInt(styles));
    }

    /// <summary>
    /// Clears the mask bits, then sets the new ones: style 0b1010 with mask 0b0011 and styles
    /// 0b0001 becomes 0b1001; unknown or already destroyed nodes are skipped.
    /// </summary>
    internal void SetStyle(int handle, int mask, int styles)
    {
        var p = ToNode(handle);
        if (p != null && p.nativeHandle != 0)
        {
            p.Style = (p.Style & ~mask) | styles;
        }
    }

    /// <summary>
    /// Copies the low four style bits of src into dst and keeps the rest of dst, so dst 0x35 with
    /// src 0x0A becomes 0x3A.
    /// </summary>
    internal void SetColorTo(int dst, int src)
    {
        var d = ToNode(dst);
        var s = ToNode(src);
        if (d != null && d.nativeHandle != 0
            && s != null && s.nativeHandle != 0)
        {
            d.Style = (d.Style & unchecked((int)~0x0000000F)) | (s.Style & 0x0000000F);
        }
    }

    /// <summary>
    /// idx counts points, not floats, so point 2 starts at float 6; unknown or destroyed nodes give
    /// a zero vector.
    /// </summary>
    internal Vector3Df GetPoint(int handle, int idx)
    {
        var p = ToNode(handle);
        if (p != null && p.nativeHandle != 0)
        {
            idx *= 3;
            return new Vector3Df(p.points[idx], p.points[idx + 1], p.points[idx + 2]);
        }
        return new Vector3Df();
    }

    /// <summary>
    /// Positions go into the node's own point array, which must be at least as long, and then to
    /// the native object.
    /// </summary>
    internal void SetPoints(int handle, params float[] positions)
    {
        var p = ToNode(handle);
        if (p != null && p.nativeHandle != 0)
        {
            // Keeping a managed copy lets GetPoint and SetPointsTo read points back without asking
            // the host.
            Array.Copy(positions, 0, p.points, 0, positions.Length);
            ts.SetPoints(p.nativeHandle, positions);
        }
    }

    /// <summary>
    /// Flattens the vectors into x,y,z triples and uses the float overload.
    /// </summary>
    internal void SetPoints(int handle, params Vector3Df[] points)
    {
        var p = new float[points.Length * 3];
        for (int i = 0; i < points.Length; i++)
        {
            Array.Copy(points[i].c, 0, p, i * 3, 3);
        }
        SetPoints(handle, p);
    }

    /// <summary>
    /// Same flattening for System.Numerics vectors.
    /// </summary>
    internal void SetPoints(int handle, params System.Numerics.Vector3[] points)
    {
        var coords = new float[points.Length*3];
        int k = 0;
        foreach (var v in points)
        {
            coords[k++] = v.X;
            coords[k++] = v.Y;
            coords[k++] = v.Z;
        }
        SetPoints(handle, coords);
    }

    /// <summary>
    /// Copies the full point array of src into dst when src is a live node.
    /// </summary>
    internal void SetPointsTo(int dst, int src)
    {
        var p = ToNode(src);
        if (p != null && p.nativeHandle != 0)
        {
            SetPoints(dst, p.points);
        }
    }

    /// <summary>
    /// Full circle around the normal: it is passed as dirStart with no end direction.
    /// </summary>
    internal void SetArc(int handle, float radius, Vector3Df center, Vector3Df normal)
    {
        SetArc(handle, radius, center, normal, null, true);
    }

    /// <summary>
    /// Fills the node's 17 arc points by rotating a radius vector around an axis 16 times from
    /// center; a partial arc runs from dirStart to dirEnd, a full circle covers 2*pi.
    /// </summary>
    internal void SetArc(int handle, float radius,
            Vector3Df center, Vector3Df dirStart, Vector3Df dirEnd, bool fullCircle = false)
    {
        const int n = N_ARC_POINTS - 1;
        // Partial arcs divide the angle between the two directions into 16 steps, so 90 degrees
        // gives 5.625 degrees per step.
        var angle = dirEnd == null ? MathF.PI * 2 / n : dirStart.Angle(dirEnd) / n;
        var axis = dirEnd == null ? dirStart : dirStart.Cross(dirEnd);
        if (fullCircle)
            angle = (MathF.PI * 2) / n;
        var rot = new Matrix4x4f();
        rot.SetRotate(angle, axis.c[0], axis.c[1], axis.c[2]);
        // Without an end direction the axis is dirStart itself, so the first point comes from a
        // vector orthogonal to it; with an end direction the arc starts along dirStart.
        var v = fullCircle && dirEnd == null ? axis.Orthogonal.ToLength(radius) : dirStart.ToLengthCopy(radius);
        // Sized for N_ARC_POINTS points of three floats.
        var poss = new float[51];
        for (int i = 0; i <= n; i++)
        {
            var pos = new Vector3Df(center);
            pos.Add(v, pos);
            poss[i * 3] = pos.c[0];
            poss[i * 3 + 1] = pos.c[1];
            poss[i * 3 + 2] = pos.c[2];
            // Rotates the radius vector in place for the next point; on a full circle the 17th
            // point lands back on the first.
            v = rot.Multiply3v(v, v);
        }
        SetPoints(handle, poss);
    }

    /// <summary>
    /// Moves a handle created by CreateHandle: native handles are repositioned and resized, and the
    /// stereo star line gets new points at the world size of the pixel size.
    /// </summary>
    internal void SetHandle(int handle, Vector3Df position, C3DSize size)
    {
        float w = size.World(position);
        var p = ToNode(handle);
        if (p != null)
        {
            if (p.nodeType == SceneNode.Type.HANDLE)
            {
                ts.SetHandle(p.nativeHandle, position.X, position.Y, position.Z, w);
            }
            else if (p.nodeType == SceneNode.Type.POLYLINE)
            {
                // Overwrites the node's managed point array before sending it to the host.
                SetStereoHandlePoints(position, w, p.points);
                ts.SetPoints(p.nativeHandle, p.points);
            }
        }
    }

    /// <summary>
    /// Returns 0 for any object that is not a SceneNode.
    /// </summary>
    internal static int ToHandle(object o)
    {
        return o is not SceneNode p ? 0 : p.handle;
    }

    /// <summary>
    /// The handle variants resolve the node and attach or detach it as a direct child of the scene
    /// root; unknown handles are ignored.
    /// </summary>
    internal void AddSceneNode(int handle)
    {
        var p = ToNode(handle);
        if (p != null)
        {
            AddSceneNode(p);
        }
    }

    internal void RemoveSceneNode(int handle)
    {
        var p = ToNode(handle);
        if (p != null)
        {
            RemoveSceneNode(p);
        }
    }

    internal void AddSceneNode(SceneNode n)
    {
        AddChild(sceneRoot, n);
    }

    internal void RemoveSceneNode(SceneNode n)
    {
        RemoveChild(sceneRoot, n);
    }

    /// <summary>
    /// Disposes a node and then sets the caller's handle to 0, also when the handle was unknown, so
    /// a stale value cannot be used again.
    /// </summary>
    internal void Dispose(ref int handle, bool recursive = false)
    {
        var p = ToNode(handle);
        if (p != null)
        {
            // Children are disposed first, with the same flag passed down.
            foreach (int c in GetChildren(handle))
            {
                var ci = c;
                Dispose(ref ci, recursive);
            }
            // The child list is emptied and the root marked dirty so the next refresh drops the
            // subtree.
            p.children = EMPTY_ScenNodeA;
            sceneRoot.dirty = true;
            // The native object is disabled in the scene, destroyed, and its handle zeroed, which
            // makes SetStyle, SetPoints and GetPoint skip the node afterwards.
            if (p.nativeHandle != 0)
            {
                sceneRoot.Disable(p);
                ts.Destroy(p.nativeHandle);
                p.nativeHandle = 0;
            }
            p.Dispose();
        }
        handle = 0;
    }

    /// <summary>
    /// Sends a new cursor to the viewport only when it differs from the current one.
    /// </summary>
    internal ToolCursor Cursor
    {
        get => currentCursor;
        set
        {
            if (value != currentCursor)
            {
                vps.SetCursor(ToolConst.Cursor(value));
                currentCursor = value;
            }
        }
    }

    /// <summary>
    /// Maps cursor kinds to one of three style values: HANDLE, the axis, plane and rotate group, or
    /// everything else.
    /// </summary>
    private static int CursorToStyle(ToolCursor cursor)
    {
        int styles = 0;
        switch (cursor)
        {
            case ToolCursor.HANDLE:
                styles |= 16384;
                break;
            case ToolCursor.AXIS_X:
            case ToolCursor.AXIS_Y:
            case ToolCursor.AXIS_Z:
            case ToolCursor.PLANE_XY:
            case ToolCursor.PLANE_XZ:
            case ToolCursor.PLANE_YZ:
            case ToolCursor.ROTATE:
                styles |= 32768;
                break;
            default:
                styles |= 49152;
                break;
        }
        return styles;
    }

    internal bool IsLine(int handle)
    {
        var p = ToNode(handle);
        return p != null && p.nodeType == SceneNode.Type.LINE;
    }

    internal DefaultPlane DefaultPlane => defaultPlane;

    /// <summary>
    /// While updates are shielded the shape is only recorded, even when disabled; otherwise an
    /// enabled shape is regenerated and queued for drawing.
    /// </summary>
    internal void Refresh(ToolShape shape)
    {
        if (deferredShapeSet != null)
        {
            deferredShapeSet.Add(shape);
        }
        else if (shape.Enabled)
        {
            SetShape(shape);
        }
    }

    /// <summary>
    /// Queues an enabled shape for the next RedrawScene without regenerating it.
    /// </summary>
    internal void Redraw(ToolShape shape)
    {
        if (shape.Enabled)
        {
            redrawQueue.Add(shape);
        }
    }

    /// <summary>
    /// Must be paired with FlushUpdates; only the outermost call creates the deferred set, so
    /// nested calls share it.
    /// </summary>
    internal void ShieldUpdates()
    {
        if (shieldUpdateLvl++ == 0) // enabled first time
        {
            deferredShapeSet = new IdentityHashSet<ToolShape>();
        }
    }

    /// <summary>
    /// Chooses the vertical snap point: the current handle in stereo view, else the snap point of a
    /// stereo cursor that snapped, else none; the source snap highlight follows the first snap when
    /// it has a source.
    /// </summary>
    internal void UpdateState()
    {
        if (lastCursor.IsStereo && CurrentHandle != null)
        {
            VerticalSnapHighlight = CurrentHandle.Position;
        }
        else if (lastCursor.IsStereo && lastCursor.DidSnap)
        {
            VerticalSnapHighlight = lastCursor.SnapOrCursor3D;
        }
        else
        {
            VerticalSnapHighlight = null;
        }
        if (lastCursor.DidSnap && lastCursor.FirstSnap.HasSourceSnap)
        {
            SourceSnapHighlight = lastCursor.FirstSnap;
        }
        else
        {
            SourceSnapHighlight = null;
        }
        vps.UpdateState(ts);
    }

    /// <summary>
    /// Refreshes the highlight state on every call, but replays deferred work only when the nesting
    /// level drops to zero.
    /// </summary>
    internal void FlushUpdates()
    {
        UpdateState();
        // The level is reset to 0 so extra flushes cannot leave it negative.
        if (--shieldUpdateLvl <= 0) // disabled first time
        {
            // The set is detached before replaying so that Refresh regenerates the shapes instead
            // of adding them back to it.
            var set = deferredShapeSet;
            deferredShapeSet = null;
            shieldUpdateLvl = 0;
            foreach (var s in set)
            {
                Refresh(s);
            }
            if (deferredHoverShape != null)
            {
                // Applies the hover recorded while shielded, reading the edge or vertex buffers as
                // they are at this moment.
                switch (deferredHoverFace)
                {
                    case DEFERRED_VERTEX:
                        deferredHoverShape.SetSelected(HL_NONE, HL_NONE, deferredVertex);
                        break;
                    case DEFERRED_EDGE:
                        deferredHoverShape.SetSelected(HL_NONE, deferredEdge, HL_NONE);
                        break;
                    default:
                        // A face index, or NONE which clears the highlight.
                        deferredHoverShape.SetSelected(deferredHoverFace < 0 ? HL_NONE : [deferredHoverFace], HL_NONE, HL_NONE);
                        break;
                }
                // Cleared so the same hover is not applied again by a later flush.
                deferredHoverShape = null;
            }
            RedrawScene();
        }
    }

    /// <summary>
    /// Rebuilds both caches from the object set when either is missing, keeping only ToolShape
    /// entries; callers receive the cached arrays themselves.
    /// </summary>
    internal ToolShape[] GetShapesRaw(bool includeTransients)
    {
        if (shapeCache == null || shapeCacheWithTransients == null)
        {
            var s = new List<ToolShape>();
            var st = new List<ToolShape>();
            foreach (var c in objectSet.AllObjects)
            {
                if (c is ToolShape cs)
                {
                    st.Add(cs);
                    if (!cs.IsTransient)
                    {
                        s.Add(cs);
                    }
                }
            }
            shapeCache = s.ToArray();
            shapeCacheWithTransients = st.ToArray();
        }
        // Transient shapes appear only in the array with transients.
        return includeTransients ? shapeCacheWithTransients : shapeCache;
    }

    /// <summary>
    /// Point used by RedrawScene to highlight geometry vertically aligned with the cursor;
    /// UpdateState sets or clears it.
    /// </summary>
    internal Vector3Df VerticalSnapHighlight { get; set; }

    internal SnapInfo SourceSnapHighlight { get; set; }

    /// <summary>
    /// Vertices match when they are the same object or have equal positions.
    /// </summary>
    private static bool MatchingVertex(C3DBufferGeometry.Vertex v0, C3DBufferGeometry.Vertex v1)
    {
        return ReferenceEquals(v0, v1) || v0.Position.Equals(v1.Position);
    }

    private static bool MatchingVertex(C3DBufferGeometry.Vertex v0, C3DBufferGeometry.Vertex[] vertices)
    {
        foreach (var v1 in vertices)
        {
            if (MatchingVertex(v0, v1))
                return true;
        }
        return false;
    }

    /// <summary>
    /// An edge matches when either endpoint matches one of the vertices.
    /// </summary>
    private static bool MatchingEdge(C3DBufferGeometry.Edge e0, C3DBufferGeometry.Vertex[] vertices)
    {
        foreach (var v in vertices)
        {
            if (MatchingVertex(e0.GetVertex(0), v) || MatchingVertex(e0.GetVertex(1), v))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Highlight indices of one shape, in the form SetSelected expects: face indices, vertex index
    /// pairs for edges, and vertex indices.
    /// </summary>
    internal sealed class Highlights
    {
        internal readonly IntList faces = new();
        internal readonly IntList edges = new();
        internal readonly IntList vertices = new();

        /// <summary>
        /// Faces are not added once the whole shape is marked selected; an edge adds both of its
        /// vertex indices.
        /// </summary>
        internal void Add(IC3DComponentObject o)
        {
            if (o is C3DBufferGeometry.Face f)
            {
                if (!ShapeSelected)
                {
                    faces.Add(f.Index);
                }
            }
            else if (o is C3DBufferGeometry.Edge e)
            {
                edges.Add(e.GetVertexIndex(0));
                edges.Add(e.GetVertexIndex(1));
            }
            else if (o is C3DBufferGeometry.Vertex v)
            {
                vertices.Add(v.Index);
            }
        }

        /// <summary>
        /// A single NONE entry is the whole-shape marker set by SelectionToHighlights.
        /// </summary>
        internal bool ShapeSelected => faces.Count == 1 && faces[0] == NONE;

        /// <summary>
        /// True when any list has entries.
        /// </summary>
        public bool HasHighlights => faces.Count + edges.Count + vertices.Count > 0;

        public override string ToString()
        {
            return "Highlights #faces:" + faces.Count + ",#edges:" + edges.Count + ",#vs" + vertices.Count;
        }
    }

    /// <summary>
    /// Adds a component to the entry of its container shape, creating the entry on first use;
    /// components of other containers are ignored.
    /// </summary>
    private static void AddHighlight(
        IdentityHashMap<ToolShape, Highlights> result, IC3DComponentObject highlight)
    {
        if(highlight.Container is ToolShape cs)
        {
            if (result.TryGetValue(cs, out Highlights value))
            {
                value.Add(highlight);
            }
            else
            {
                value = new Highlights();
                value.Add(highlight);
                result.Add(cs, value);
            }
        }
    }

    /// <summary>
    /// Adds edges and vertices that line up vertically with VerticalSnapHighlight, leaving out
    /// geometry that touches the highlighted point itself.
    /// </summary>
    private void AddVerticalSnapHighlighs(C3DCursor cursor,
        IdentityHashMap<ToolShape, Highlights> result)
    {
        // Runs only with a highlight point and when the cursor allows Z_HISTORY snapping.
        if (VerticalSnapHighlight == null || !cursor.snapTypes.Contains(SnapType.Z_HISTORY))
        {
            return;
        }
        var vertices = new IdentityHashSet<C3DBufferGeometry.Vertex>();
        var edges = new IdentityHashSet<C3DBufferGeometry.Edge>();
        var gather = new IdentityHashSet<C3DBufferGeometry.Vertex>();
        // The dedicated snapper searches shapes at the highlight point's height; the highlight
        // code below runs only when it reports a snap.
        if (verticalHighlighSnapper.Snap(cursor, VerticalSnapHighlight, null,
                float.NaN, SnapTargets.SHAPES(cursor), VerticalSnapHighlight.Y))
        {
            // Gathers every vertex of the faces, edges and vertices found in a small frustum at
            // the point, so geometry at the point itself is excluded later.
            foreach (var o in ObjectSet.GetIntersection(
                        IntersectionUtilities.GetPickFrustumAndMatrix(VerticalSnapHighlight, 0.1f, 0.1f, 0.1f),
                        IntersectionMode.INTERSECTS_COMPONENT))
            {
                if (o is C3DBufferGeometry.Face pick)
                {
                    foreach (var e in pick.EdgeComponents)
                    {
                        gather.Add(e.GetVertex(0));
                        gather.Add(e.GetVertex(1));
                    }
                }
                else if (o is C3DBufferGeometry.Vertex v)
                {
                    gather.Add(v);
                }
                else if (o is C3DBufferGeometry.Edge e)
                {
                    gather.Add(e.GetVertex(0));
                    gather.Add(e.GetVertex(1));
                }
            }
            // Snapped geometry is kept only when it shares no vertex with this gathered set.
            var matchingVertices = gather.ToArray();
            foreach (var sr in verticalHighlighSnapper.SnapResults)
            {
                // Results on shapes that have a selection are skipped so selection highlights are
                // not overridden.
                if (sr.SnapObject.Container is not ToolShape shape
                    || !shape.HasSelection)
                {
                    if (sr.SnapObject is C3DBufferGeometry.Vertex v
                        && !MatchingVertex(v, matchingVertices))
                    {
                        vertices.Add(v);
                    }
                    if (sr.SnapObject is C3DBufferGeometry.Edge e
                        && !MatchingEdge(e, matchingVertices))
                    {
                        edges.Add(e);
                    }
                    if (sr.SnapObject is C3DBufferGeometry.Face f)
                    {
                        foreach (var fe in f.EdgeComponents)
                        {
                            if (!MatchingEdge(fe, matchingVertices))
                            {
                                edges.Add(fe);
                            }
                        }
                    }
                    // For single-face shapes, edges of faces within about 8 degrees of horizontal
                    // are added.
                    if (sr.SnapObject is ToolShape s && s.FaceCount == 1)
                    {
                        foreach (var sf in s.FaceComponents)
                        {
                            if (Math.Abs(sf.Normal.Dot(Vector3Df.C_Y)) > 0.99f)
                            {
                                foreach (var se in sf.EdgeComponents)
                                {
                                    if (!MatchingEdge(se, matchingVertices))
                                    {
                                        edges.Add(se);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
        // A vertex that is an endpoint of a highlighted edge is dropped, since the edge already
        // covers it.
        foreach (var e in edges)
        {
            vertices.Remove(e.GetVertex(0));
            vertices.Remove(e.GetVertex(1));
            AddHighlight(result, e);
        }
        foreach (var v in vertices)
        {
            AddHighlight(result, v);
        }
    }

    /// <summary>
    /// Highlights the components named by the source snap, skipping shapes that have a selection.
    /// </summary>
    private void AddSourceSnapHighlight(IdentityHashMap<ToolShape, Highlights> result)
    {
        if (SourceSnapHighlight == null)
        {
            return;
        }
        foreach (var sr in SourceSnapHighlight.SourceSnap(this))
        {
            if (sr.SnapObject.Container is ToolShape shape
                && sr.SnapObject is IC3DComponentObject co)
            {
                // The shape test keeps snap highlights off shapes whose selection is already
                // shown.
                if (!shape.HasSelection)
                {
                    AddHighlight(result, co);
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh map on each redraw, so snap highlights last only for one drawing pass.
    /// </summary>
    private IdentityHashMap<ToolShape, Highlights> SnapHighlights(C3DCursor cursor)
    {
        var result = new IdentityHashMap<ToolShape, Highlights>();
        AddVerticalSnapHighlighs(cursor, result);
        AddSourceSnapHighlight(result);
        return result;
    }

    /// <summary>
    /// Handed to ToolSupport.SetShape during RedrawScene and reset to false afterwards, so only the
    /// first redraw after setting it passes true.
    /// </summary>
    internal bool UpdateForSnapping { get; set; }

    /// <summary>
    /// Pushes pending changes to the host: scene nodes first, then queued shapes drawn with snap
    /// highlights applied, then the snap overlay if it changed.
    /// </summary>
    internal void RedrawScene()
    {
        // Scene nodes are refreshed before any shape is sent.
        sceneRoot.Refresh();
        // Computed from the last accepted cursor, so the highlights match the latest snap.
        var snapHighlightedShapes = SnapHighlights(lastCursor);
        foreach (var ssh in snapHighlightedShapes)
        {
            var v = ssh.Value;
            if (v.HasHighlights)
            {
                ssh.Key.SetSelected(v.faces.ToArray(), v.edges.ToArray(), v.vertices.ToArray());
            }
        }
        // Loops until the queue is empty, so shapes queued during this pass are drawn as well.
        while (redrawQueue.Count > 0)
        {
            var shapes = redrawQueue.ToArray();
            redrawQueue.Clear();
            foreach (var s in shapes)
            {
                if (!s.IsDisposed && s.Enabled)
                {
                    ts.SetShape(s, UpdateForSnapping);
                }
            }
        }
        // these should be done after drawing to avoid flashing
        foreach (var ssh in snapHighlightedShapes)
        {
            if (ssh.Value.HasHighlights)
            {
                // make sure stuff is deselected again
                ssh.Key.SetSelected(HL_NONE, HL_NONE, HL_NONE);
            }
        }

        // The flag applies only to the pass that just ran.
        UpdateForSnapping = false;
        // The overlay is sent only when position or type changed; a pending hide sends NONE and is
        // then cleared.
        if (currentSnapOverlayPosition.X != lastSnapOverlayPosition.X
            || currentSnapOverlayPosition.Y != lastSnapOverlayPosition.Y
            || currentSnapType != lastSnapType)
        {
            ToolSupport.SetSnapOverlay(
                currentSnapOverlayPosition, hideSnapOverlay ? SnapType.NONE : currentSnapType);
            lastSnapOverlayPosition = currentSnapOverlayPosition;
            lastSnapType = currentSnapType;
            hideSnapOverlay = false;
        }
        redrawCount++;
    }

    /// <summary>
    /// Only records the request; RedrawScene sends it.
    /// </summary>
    internal void SetSnapOverlay(System.Windows.Point overlayPosition, SnapType snapType)
    {
        currentSnapOverlayPosition = overlayPosition;
        currentSnapType = snapType;
    }

    /// <summary>
    /// Sets the type to NONE and marks a hide for the next redraw that detects a change.
    /// </summary>
    internal void HideSnapOverlay()
    {
        currentSnapType = SnapType.NONE;
        hideSnapOverlay = true;
    }

    internal delegate void SelectionChangedEventHandler(
            object sender, ISet<ISelectable> selection);

    /// <summary>
    /// Raised by SetSelection with the live selection set, not a copy.
    /// </summary>
    internal event SelectionChangedEventHandler SelectionChanged;

    /// <summary>
    /// Replaces the selection and recomputes the highlights of every non-transient shape, so shapes
    /// that lost their selection are cleared too.
    /// </summary>
    internal void SetSelection(IdentityHashSet<ISelectable> newSelection, ISelectable leadObject)
    {
        selection.Clear();
        foreach (var o in newSelection)
        {
            // Entries that are not IC3DMutableObject are dropped from the stored selection, though
            // they still drive highlights below.
            if (o is IC3DMutableObject mo)
            {
                selection.Add(mo);
            }
        }
        // The current lead survives while it stays selected; otherwise the given lead is used, or
        // the first new entry when none is given and the selection is not empty.
        if (!newSelection.Contains(this.leadObject))
        {
            this.leadObject =
                leadObject == null && newSelection.Count != 0
                ? newSelection.GetFirst() : leadObject;
        }
        // Starting every shape with an empty entry makes SetSelected clear shapes that have
        // nothing selected.
        var hl = new IdentityHashMap<ToolShape, Highlights>();
        foreach (var s in GetShapesRaw(false))
        {
            hl[s] = new Highlights();
        }
        SelectionToHighlights(newSelection, hl);
        foreach (var shapeHL in hl)
        {
            var h = shapeHL.Value;
            // A whole-shape selection highlights every face index from 0 to FaceCount-1.
            if (h.ShapeSelected)
            {
                // shape selected
                shapeHL.Key.SetSelected(ArrayUtilities.CountUp(shapeHL.Key.FaceCount), HL_NONE, HL_NONE);
            }
            else
            {
                shapeHL.Key.SetSelected(h.faces.ToArray(), h.edges.ToArray(), h.vertices.ToArray());
            }
        }
        // Subscribers receive the live set.
        SelectionChanged?.Invoke(this, selection);
    }

    /// <summary>
    /// Returns a new identity set, so callers can change it without touching the selection.
    /// </summary>
    internal IdentityHashSet<ISelectable> SelectionSet
    {
        get
        {
            var copy = new IdentityHashSet<ISelectable>();
            foreach (var o in selection)
            {
                copy.Add(o);
            }
            return copy;
        }
    }

    internal ISelectable LeadSelection => leadObject;

    /// <summary>
    /// The live set; changes to it skip highlighting and the SelectionChanged event.
    /// </summary>
    internal IdentityHashSet<ISelectable> SelectedMutableObjects => selection;

    /// <summary>
    /// Walks collections recursively; a shape becomes the whole-shape marker and a component is
    /// added to its SuperObject shape; shapes missing from the map, such as transients, are
    /// ignored.
    /// </summary>
    private static void SelectionToHighlights(object selection, IdentityHashMap<ToolShape, Highlights> hl)
    {
        if (selection is ICollection<ISelectable> c)
        {
            foreach (var s in c)
            {
                SelectionToHighlights(s, hl);
            }
        }
        else if (selection is ToolShape s)
        {
            // The entry is cleared first so earlier face entries do not sit next to the marker.
            var h = hl.GetValueOrNull(s);
            if(h != null)
            {
                h.faces.Clear();
                h.faces.Add(NONE);
            }
        }
        else if (selection is IC3DComponentObject co
            && co.SuperObject is ToolShape shape)
        {
            var h = hl.GetValueOrNull(shape);
            h?.Add(co);
        }
    }

    /// <summary>
    /// Each overload allocates a new native shape; the shape joins the scene only through
    /// ModifyScene.
    /// </summary>
    internal ToolShape CreateShape(string name, float[] vertices, float[] texcoords, C3DMaterial material)
    {
        return new ToolShape(this, ts.CreateShape(),
            name, vertices, texcoords, material);
    }

    internal ToolShape CreateShape(string name, float[] vertices)
    {
        return new ToolShape(this, ts.CreateShape(), name, vertices);
    }

    internal ToolShape CreateShape(string name, float[] vertices, int[] indices, int[] counts, int[] holes)
    {
        return new ToolShape(this, ts.CreateShape(), name, vertices, indices, counts, holes);
    }

    internal ToolShape CreateShape(
        string name, float[][] vertexAttr, int[][] indices, int[][] faces, C3DMaterial[] materials)
    {
        return new ToolShape(this, ts.CreateShape(), name, vertexAttr, indices, faces, materials);
    }

    internal ToolShape CreateShape(string name, C3DGeometryData geometryData, bool transient = false)
    {
        return new ToolShape(this, ts.CreateShape(), name, geometryData, transient);
    }

    /// <summary>
    /// Commits a normal operation and returns the state for chaining.
    /// </summary>
    internal AbstractShapeOperationState Commit(AbstractShapeOperationState state)
    {
        return Commit(state, CommitType.COMMIT);
    }

    internal AbstractShapeOperationState Commit(AbstractShapeOperationState state, CommitType commit)
    {
        history.Commit(state, commit);
        return state;
    }

    /// <summary>
    /// Undoes through the active tool's custom undo when it has one, otherwise through history,
    /// then redraws.
    /// </summary>
    internal void Undo()
    {
        // The selection is captured and cleared before undoing; the history path restores the
        // parts that still exist.
        var s = Selection;
        ClearSelection();
        // A custom undo receives the captured selection by reference; its exceptions are logged
        // and not rethrown.
        if (activeTool is ICustomUndo cu)
        {
            try
            {
                cu.CustomUndo(ref s);
            }
            catch (Exception ex)
            {
                Severe(ex.ToString());
            }
        }
        else
        {
            UndoInternal(s, false);
        }
        // Redraws also after a failed undo, so cleared highlights reach the host.
        RedrawScene();
    }

    /// <summary>
    /// Mirrors Undo, with the active tool's custom redo when present.
    /// </summary>
    internal void Redo()
    {
        var s = Selection;
        ClearSelection();
        if (activeTool is ICustomRedo cr)
        {
            try
            {
                cr.CustomRedo(ref s);
            }
            catch (Exception ex)
            {
                Severe(ex.ToString());
            }
        }
        else
        {
            RedoInternal(s);
        }
        RedrawScene();
    }

    /// <summary>
    /// Undoes back through the given operation and returns the history's result.
    /// </summary>
    internal int UndoInternal(AbstractShapeOperationState state)
    {
        return history.Undo(state);
    }

    /// <summary>
    /// A transient undo skips restoring the selection, and so does an undo with no active tool.
    /// </summary>
    internal void UndoInternal(ISelectable[] beforeSelection, bool transient)
    {
        try
        {
            history.Undo(transient);
            // The tool parameter of RestoreSelection is passed but not read there.
            if(activeTool != null && !transient)
            {
                RestoreSelection(activeTool, beforeSelection);
            }
        }
        catch (Exception e)
        {
            Severe(e.ToString());
        }
    }

    /// <summary>
    /// With an active tool, it is deactivated around the redo and reactivated only when
    /// deactivation reported success.
    /// </summary>
    private void RedoInternal(ISelectable[] beforeSelection)
    {
        try
        {
            if (activeTool == null)
            {
                history.Redo();
            }
            else
            {
                var rt = activeTool;
                // The tool is kept in rt so it can be reactivated even though deactivation may
                // change activeTool.
                bool ok = activeTool.Deactivate();
                history.Redo();
                if (ok)
                {
                    rt.Activate();
                }
                RestoreSelection(rt, beforeSelection);
            }
        }
        catch (Exception e)
        {
            Severe(e.ToString());
        }
    }

    /// <summary>
    /// Restores shapes as they were, and components only while their shape is still in the object
    /// set and still lists them; when nothing qualifies the cleared selection stays.
    /// </summary>
    private void RestoreSelection(AbstractTool a, ISelectable[] beforeSelection)
    {
        if (beforeSelection == null)
        {
            return;
        }
        var newSelection = new IdentityHashSet<ISelectable>();
        foreach (var o in beforeSelection)
        {
            // Shapes are taken back without checking the object set.
            if (o is ToolShape)
            {
                newSelection.Add(o);
            }
            else
            {
                var s = MutableObjectsState.GetShape(o);
                // Components are resolved through their shape and looked up again among its
                // components.
                if (s != null && o is IC3DComponentObject co
                    && ObjectSet.Contains(s))
                {
                    co = s.Components.Contains(co);
                    if (co != null)
                        newSelection.Add(o);
                }
            }
        }
        // Nothing is set when no entry survived, which leaves the selection cleared by Undo or
        // Redo.
        if (newSelection.Count > 0)
        {
            SetSelection(newSelection, null);
        }
    }

    /// <summary>
    /// Marks the current history position; the int overload sets a given mark.
    /// </summary>
    internal void SetUndoMark()
    {
        history.Mark();
    }

    internal void SetUndoMark(int mark)
    {
        history.SetMark(mark);
    }

    /// <summary>
    /// Moves the hover highlight to a new shape, face, edge or vertex; transient shapes and
    /// components of transient shapes are ignored and the previous hover stays.
    /// </summary>
    internal void SetHoverObject(IC3DIntersectableObject newHoverObject, bool deferComponent = false)
    {
        // Transient objects are never hovered.
        if (newHoverObject is ToolShape cs && cs.IsTransient)
        {
            return;
        }
        else if (newHoverObject is C3DBufferGeometry.Component c3DBG && c3DBG.Shape.IsTransient)
        {
            return;
        }
        
        // Proceeds when the two objects differ in either direction of Equals; hovering the same
        // object again does nothing.
        if (!Equals(hoverObj, newHoverObject)
            || newHoverObject != null
            && !newHoverObject.Equals(hoverObj))
        {
            // A hovered face of a shape other than hoverShape is cleared before anything else
            // changes.
            if (hoverObj is C3DBufferGeometry.Face face
                && !ReferenceEquals(face.Container, hoverShape))
            {
                DeselectHoverFace();
            }
            if (newHoverObject == null && hoverShape != null)
            {
                hoverShape.SetSelected(HL_NONE, HL_NONE, HL_NONE);
                hoverShape = null;
                hoverObj = null;
            }
            if (newHoverObject is ToolShape shape)
            {
                hoverObj = shape;
                hoverShape = shape;
                shape.SetSelected(ArrayUtilities.CountUp(shape.FaceCount), HL_NONE, HL_NONE);
            }
            else if (newHoverObject is C3DBufferGeometry.Face cf)
            {
                hoverShape = cf.Shape;
                // While updates are shielded the face highlight is recorded and applied by
                // FlushUpdates.
                if (deferredShapeSet != null)
                {
                    deferredHoverShape = hoverShape;
                    // An index outside the shape's faces is recorded as NONE, which clears the
                    // highlight at flush.
                    deferredHoverFace = cf.Index < hoverShape.FaceCount ? cf.Index : NONE;
                }
                else
                {
                    if (hoverObj is C3DBufferGeometry.Face hf
                        && !ReferenceEquals(hf.Shape, hoverShape))
                    {
                        hf.Shape.SetSelected(HL_NONE, HL_NONE, HL_NONE);
                    }
                    // A face index at or above FaceCount highlights no face.
                    hoverShape.SetSelected(
                        cf.Index < hoverShape.FaceCount ? new int[] { cf.Index } : HL_NONE,
                        HL_NONE,
                        HL_NONE);
                }
                hoverObj = newHoverObject;
            }
            else if (newHoverObject is C3DBufferGeometry.Edge ce)
            {
                // The edge's vertex indices are stored first, because both the direct and the
                // deferred highlight read this buffer.
                deferredEdge[0] = ce.GetVertexIndex(0);
                deferredEdge[1] = ce.GetVertexIndex(1);
                DeselectHoverFace();
                hoverShape = ce.Shape;
                if (deferredShapeSet != null)
                {
                    deferredHoverShape = hoverShape;
                    // With deferComponent the hover is tracked but drawn as NONE, which clears the
                    // shape's highlight at flush.
                    deferredHoverFace = deferComponent ? NONE : DEFERRED_EDGE;
                }
                else
                {
                    if (!deferComponent)
                    {
                        hoverShape.SetSelected(HL_NONE, deferredEdge, HL_NONE);
                    }
                }
                hoverObj = newHoverObject;
            }
            else if (newHoverObject is C3DBufferGeometry.Vertex cv)
            {
                // Vertices whose container is not a ToolShape only update the index buffer; hover
                // state stays unchanged.
                deferredVertex[0] = cv.Index;
                if (cv.Container is ToolShape)
                {
                    DeselectHoverFace();
                    hoverShape = (ToolShape)cv.Container;
                    if (deferredShapeSet != null)
                    {
                        deferredHoverShape = hoverShape;
                        deferredHoverFace = deferComponent ? NONE : DEFERRED_VERTEX;
                    }
                    else if (!deferComponent)
                    {
                        hoverShape.SetSelected(HL_NONE, HL_NONE, deferredVertex);
                    }
                    hoverObj = newHoverObject;
                }
            }
        }
    }

    /// <summary>
    /// Clears the highlight only when the current hover is a face of a ToolShape, resetting both
    /// hover fields.
    /// </summary>
    private void DeselectHoverFace()
    {
        if (hoverObj is C3DBufferGeometry.Face hoverfaceObj
            && hoverfaceObj.Container is ToolShape hoverShape)
        {
            hoverShape.SetSelected(HL_NONE, HL_NONE, HL_NONE);
            this.hoverShape = null;
            hoverObj = null;
        }
    }

    internal ISelectable HoverObj => hoverObj;

    /// <summary>
    /// Adds and removes shapes in the object set and toggles them natively; removal either disables
    /// them, so they can come back, or destroys and disposes them.
    /// </summary>
    internal void ModifyScene(ICollection<ToolShape> toAdd, ICollection<ToolShape> toRemove, bool dispose)
    {
        if (toAdd != null)
        {
            // Shapes handled here leave the moving set so MoveAllDynamicBufferObjectsToStatic does
            // not put them back.
            bufferObjToMove.RemoveAll(toAdd);
            foreach (var a in toAdd)
            {
                var ac = a;
                ts.SetEnabled(ac.NativeHandle, true);
                ac.Enabled = true;
                if (!objectSet.Contains(ac))
                {
                    objectSet.AddRange(CollectionUtilities.Singleton(a));
                }
            }
        }
        if (toRemove != null)
        {
            bufferObjToMove.RemoveAll(toRemove);
            objectSet.RemoveAll(toRemove);
            foreach (var r in toRemove)
            {
                // dispose destroys the native shape and disposes the managed one; the shape cannot
                // return afterwards.
                if (dispose)
                {
                    ts.Destroy(r.NativeHandle);
                    r.Dispose();
                }
                else
                {
                    // Without dispose the shape is only disabled, keeping both objects alive.
                    ts.SetEnabled(r.NativeHandle, false);
                    r.Enabled = false;
                }
            }
        }
        // Resets both caches because the shape set changed.
        shapeCache = null;
        shapeCacheWithTransients = null;
    }

    internal void ConvertToComposite()
    {
        history.ConvertToComposite();
    }

    /// <summary>
    /// Replaces the generated PRT geometry of every non-transient shape with baked meshes,
    /// committing each replacement as its own transient history step.
    /// </summary>
    internal void BakeAllPRTMaterials()
    {
        foreach (var shape in GetShapesRaw(false))
        {
            if (shape.HasPRTMaterials)
            {
                // The baked mesh is read before the PRT materials are dropped from the shape.
                var mesh = shape.BakePRTMaterials();
                var bake = new ReplaceShapeGeometryState(shape.DropPRTMaterials(), mesh);
                // Empty replacements are not committed.
                if (!bake.IsEmpty)
                {
                    Commit(bake, CommitType.TRANSIENT_IGNORE_TRANS_OP);
                }
            }
        }
    }

    /// <summary>
    /// Merges all non-transient shapes, after baking their PRT materials, and deletes the inputs
    /// the merge consumed through an undoable delete.
    /// </summary>
    internal void UnifyShapes()
    {
        // Fewer than two shapes leave nothing to merge.
        var shapes = GetShapes(true);
        if (shapes.Length <= 1)
        {
            return;
        }
        var shapesToDispose = new List<ISelectable>();
        ModifyScene(UnifyShapes(shapesToDispose, shapes), null, false);
        // Inputs that came back unchanged were taken off the dispose list by the merge.
        DeleteObjects(shapesToDispose);
    }

    /// <summary>
    /// Merges the given shapes and returns the resulting list: inputs A and B merged into C give
    /// [C]; consumed inputs are disposed directly, without history.
    /// </summary>
    internal List<ToolShape> UnifyShapes(params ToolShape[] shapes)
    {
        var r = new List<ToolShape>(shapes);
        var shapeToDispose = new List<ISelectable>();
        r.AddRange(UnifyShapes(shapeToDispose, shapes));
        // Consumed inputs are removed from the list and disposed; inputs returned unchanged stay.
        foreach (var s in shapeToDispose)
        {
            if (s is ToolShape ss)
            {
                r.Remove(ss);
                ss.Dispose();
            }
        }
        return r;
    }

    /// <summary>
    /// Serializes all shapes into one little-endian buffer, runs the native merge and turns each
    /// changed output back into a cleaned shape; shapesToDisposeInOut ends up holding the inputs
    /// that were consumed.
    /// </summary>
    private List<ToolShape> UnifyShapes(
        List<ISelectable> shapesToDisposeInOut, params ToolShape[] shapes)
    {
        if (shapes.Length <= 1)
        {
            return new List<ToolShape>(shapes);
        }
        var result = new List<ToolShape>();
        using (var bax = new MemoryStream())
        {
            using (var o = new LittleEndianOutputStream(bax))
            {
                // Layout per shape: an 8-byte length placeholder, then the multipatch; with sizes
                // 100 and 60 the starts are 0 and 108, the terminator sits at 176 and the buffer
                // holds 184 bytes.
                var starts = new long[shapes.Length];
                var sizes = new long[shapes.Length];
                for (int i = 0; i < shapes.Length; i++)
                {
                    // Each start is recorded before its placeholder so the real size can be
                    // patched in later.
                    starts[i] = bax.Position;
                    o.WriteLong(0); // space for length
                    MultipatchUtilities.ToMultipatch(shapes[i], o);
                    // The size excludes the 8-byte placeholder.
                    sizes[i] = bax.Position - (starts[i] + 8);
                }
                // A zero length closes the list for the native reader.
                o.WriteLong(0); // end
                var bab = bax.ToArray();
                for (int i = 0; i < starts.Length; i++)
                {
                    // Sizes are known only after each shape is written, so they are patched into
                    // the finished byte array.
                    LittleEndianOutputStream.SetLong(bab, starts[i], sizes[i]);
                }
                // Every input is assumed consumed until an unchanged copy shows up in the output.
                shapesToDisposeInOut.AddRange(shapes);
                // The native result uses the same layout: an 8-byte length followed by that many
                // bytes, repeated until a length that is not positive.
                var res = PRTToolbox.PRTUtil_MultipatchEditorMerge(bab, true, false);
                if (res != IntPtr.Zero)
                {
                    var r = res;
                    // Reads each block's length; the walk ends at the first length of zero or
                    // less.
                    while (Marshal.ReadInt64(res) > 0)
                    {
                        int s = (int)Marshal.ReadInt64(res);
                        var sbw = new IdentityTransformSBW(res + 8, s);
                        bool take = true;
                        for (int i = 0; i < shapes.Length; i++)
                        {
                            // An output identical to an input segment means the input was not
                            // changed, so that input is kept instead of being rebuilt.
                            if (ArrayUtilities.Equals(sbw.Buffer, bab, starts[i] + 8, sizes[i]))
                            {
                                take = false;
                                shapesToDisposeInOut.RemoveIdentity(shapes[i]);
                                break;
                            }
                        }
                        if (take)
                        {
                            var shape = MultipatchUtilities.MultipatchToShape(this, sbw);
                            // New shapes are cleaned with a small vertex tolerance, a 0.5 degree
                            // merge angle and unify.
                            Cleanup(shape, 1e-6f, .5f, false, true);
                            result.Add(shape);
                        }
                        // Skips the 8-byte length and the block's bytes.
                        res += s + 8;
                    }
                    // Frees the native buffer from its start, kept in r because res has advanced.
                    PRTToolbox.PRTUtil_MultipatchEditorDispose_uint8_t_p(r);
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Returns a new array of the non-transient shapes, baking PRT materials first when asked.
    /// </summary>
    internal ToolShape[] GetShapes(bool bakePRTmaterials)
    {
        var shapes = new List<ToolShape>();
        if (bakePRTmaterials)
        {
            BakeAllPRTMaterials();
        }
        foreach (var shape in GetShapesRaw(false))
        {
            shapes.Add(shape);
        }
        return shapes.ToArray();
    }

    /// <summary>
    /// Native handles of the shapes from GetShapes, in the same order.
    /// </summary>
    internal long[] GetShapeIDs(bool bakePRTmaterials)
    {
        var shapes = GetShapes(bakePRTmaterials);
        var ids = new long[shapes.Length];
        for (int i = 0; i < shapes.Length; i++)
        {
            ids[i] = shapes[i].NativeHandle;
        }
        return ids;
    }

    /// <summary>
    /// Matches handles against all shapes including transients; unmatched handles are ignored and
    /// matched shapes are destroyed without history.
    /// </summary>
    internal void DisposeShapes(params long[] shapeHandles)
    {
        var dispose = new List<ToolShape>();
        foreach (var s in GetShapesRaw(true))
        {
            foreach (long handle in shapeHandles)
            {
                if (s.NativeHandle == handle)
                {
                    dispose.Add(s);
                    break;
                }
            }
        }
        ModifyScene(null, dispose, true);
    }

    /// <summary>
    /// Reports a state change at zero position and displacement and logs it as the tool name, the
    /// word tool and the state in lower case.
    /// </summary>
    internal void ToolCursorInfo(AbstractTool tool, ToolState state)
    {
        ToolCursorInfo(tool, Vector3Df.C_ZERO, Vector3Df.C_ZERO, 0, state);
        // Lower-casing uses the US English culture so the log text does not depend on the
        // machine's culture.
        Info(tool.Name + " tool " + state.ToString().ToLower(TextUtilities.EN_US));
    }

    /// <summary>
    /// Uses the tool recorded by the last ACTIVATED report.
    /// </summary>
    internal void ToolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, ToolState state)
    {
        ToolCursorInfo(lastCurorInfoTool, position, displacement, relAngleDeg, state);
    }

    /// <summary>
    /// Sends cursor info to the host, inserting BEGIN and END so the host sees balanced sessions: a
    /// DRAG or MOVE after END first sends BEGIN, a BEGIN during an open session first sends END,
    /// and a repeated END is dropped.
    /// </summary>
    private void ToolCursorInfo(
            AbstractTool tool, Vector3Df position,
            Vector3Df displacement, float relAngleDeg,
            ToolState state)
    {
        // Move displacements are given in grid coordinates and converted to world space with the
        // normalized grid axes; with the grid x axis along (0,0,1), a displacement of (2,0,0)
        // becomes (0,0,2).
        if (tool is MoveTool)
        {
            var x = new Vector3Df();
            var y = new Vector3Df();
            var z = new Vector3Df();
            GetGridBasisNormalized(x, y, z);
            x.Mul(displacement.c[0], x);
            y.Mul(displacement.c[1], y);
            z.Mul(displacement.c[2], z);
            displacement = x.Add(y).Add(z);
        }
        // ACTIVATED only records the tool; DEACTIVATED closes an open session through
        // ToolCursorInfoEnd before its own report.
        switch (state)
        {
            case com.esri.tool.ToolState.ACTIVATED:
                lastCurorInfoTool = tool;
                break;
            case com.esri.tool.ToolState.DEACTIVATED:
                if (lastCursorInfoState != com.esri.tool.ToolState.END)
                {
                    ToolCursorInfoEnd();
                }
                break;
            case com.esri.tool.ToolState.DRAG:
            case com.esri.tool.ToolState.MOVE:
                // Opens a session with BEGIN at the current values before the first DRAG or MOVE.
                if (lastCursorInfoState == com.esri.tool.ToolState.END)
                {
                    // start it
                    ts.ToolCursorInfo(tool,
                            position.c[0], position.c[1], position.c[2],
                            displacement.c[0], displacement.c[1], displacement.c[2],
                            relAngleDeg,
                            ToolState(com.esri.tool.ToolState.BEGIN));
                }
                break;
            case com.esri.tool.ToolState.END:
                // A second END in a row sends nothing and leaves the stored values unchanged.
                if (lastCursorInfoState == com.esri.tool.ToolState.END)
                {
                    return;
                }
                break;
            case com.esri.tool.ToolState.BEGIN:
                // Closes the previous session with END before a new BEGIN.
                if (lastCursorInfoState != com.esri.tool.ToolState.END)
                {
                    // end
                    ts.ToolCursorInfo(tool,
                            position.c[0], position.c[1], position.c[2],
                            displacement.c[0], displacement.c[1], displacement.c[2],
                            relAngleDeg,
                            ToolState(com.esri.tool.ToolState.END));
                }
                break;
        }
        // Activation events do not change the session state.
        if (state != com.esri.tool.ToolState.ACTIVATED && state != com.esri.tool.ToolState.DEACTIVATED)
        {
            lastCursorInfoState = state;
        }
        lastCursorInfoPosition = position;
        lastCursroInfoDisplacement = displacement;
        lastRelAngle = relAngleDeg;
        ts.ToolCursorInfo(tool,
            position.c[0], position.c[1], position.c[2],
            displacement.c[0], displacement.c[1], displacement.c[2],
            relAngleDeg,
            ToolState(state));
    }

    /// <summary>
    /// Repeats the last position, displacement and angle with END and marks the session closed.
    /// </summary>
    internal void ToolCursorInfoEnd()
    {
        ToolCursorInfo(lastCursorInfoPosition, lastCursroInfoDisplacement, lastRelAngle,
                com.esri.tool.ToolState.END);
        lastCursorInfoState = com.esri.tool.ToolState.END;
    }

    /// <summary>
    /// Integer codes of the states for the host: BEGIN 1 through DEACTIVATED 6, and 0 for any other
    /// value.
    /// </summary>
    private static int ToolState(ToolState state)
    {
        return state switch
        {
            com.esri.tool.ToolState.BEGIN => 1,
            com.esri.tool.ToolState.DRAG => 2,
            com.esri.tool.ToolState.MOVE => 3,
            com.esri.tool.ToolState.END => 4,
            com.esri.tool.ToolState.ACTIVATED => 5,
            com.esri.tool.ToolState.DEACTIVATED => 6,
            _ => 0,
        };
    }

    /// <summary>
    /// Clears hover, drops the objects from the selection and republishes it, then commits an
    /// undoable delete and redraws.
    /// </summary>
    internal void DeleteObjects(ICollection<ISelectable> objects)
    {
        // Hover is cleared first so no highlight stays on geometry being deleted.
        SetHoverObject(null, false);
        selection.ExceptWith(objects);
        SetSelection(SelectionSet, null);
        // The delete goes through history so Undo can bring the objects back.
        Commit(new DeleteSelectionState(this, objects));
        RedrawScene();
    }

    /// <summary>
    /// Deletes the selection plus one snapped face, edge or vertex under the cursor, in that order
    /// of preference, and calls postDeleteAction only when something was deleted.
    /// </summary>
    internal void Delete(C3DCursor cursor, SnapTargets snapTargets, Action<C3DCursor> postDeleteAction)
    {
        // Bit 256 is added to the modifiers while a face is hovered; snap types come from the
        // targets and the click count is reset to 0.
        cursor = NewCursorModifiersClickCount(
            cursor,
            cursor.modifiers | (HoverObj is C3DBufferGeometry.Face ? 256 : 0),
            C3DCursor.SnapTypesForSnapTargets(snapTargets),
            0);
        var res = cursor.Snap(this);
        // When the cursor itself gives no snap result, the shared snapper is run with the targets.
        if (res == null)
        {
            Snapper.Snap(cursor, snapTargets);
            res = Snapper.SnapResults;
        }
        // prefer selected objects to work with
        var toDeleteS = new IdentityHashSet<ISelectable>();
        foreach (var s in Selection)
        {
            toDeleteS.Add(s);
        }
        var toDelete = toDeleteS;
        // Only one snapped object is added: a face wins over an edge, and an edge over a vertex.
        var face = AbstractSnapper.SnapFace(res);
        if (face != null)
        {
            toDelete.Add(face);
        }
        else
        {
            var edge = AbstractSnapper.SnapEdge(res);
            if (edge != null)
            {
                toDelete.Add(edge);
            }
            else
            {
                var vertex = AbstractSnapper.SnapVertex(res);
                if (vertex != null)
                {
                    toDelete.Add(vertex);
                }
            }
        }
        // With no selection and nothing snapped, nothing is committed and the action is not
        // called.
        if (toDelete.Count > 0)
        {
            DeleteObjects(toDelete);
            postDeleteAction(cursor);
        }
    }

    /// <summary>
    /// Linear search over all shapes including transients; returns null when no shape has the
    /// handle.
    /// </summary>
    internal ToolShape GetShape(long nativeShapeHandle)
    {
        foreach (var s in GetShapesRaw(true))
        {
            if (s.NativeHandle == nativeShapeHandle)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// The selection is swapped out while the action runs, with grid snapping turned off. The old
    /// entries then replace the local ones, also when the action throws.
    /// </summary>
    internal void RunWithLocalObjects(ICollection<ISelectable> selection, Action a)
    {
        // The field is changed directly, so neither highlights nor SelectionChanged react to the
        // swap.
        var oldSel = new IdentityHashSet<ISelectable>(this.selection);
        this.selection.Clear();
        this.selection.AddRange(selection);
        bool oldS = SnapToGrid;
        SnapToGrid = false;
        try
        {
            a.Invoke();
        }
        finally
        {
            SnapToGrid = oldS;
            this.selection.Clear();
            this.selection.AddRange(oldSel);
        }
    }

    /// <summary>
    /// The grid basis locks the coordinate system only while snapping to the grid.
    /// </summary>
    internal Matrix4x4f LockedCoordSystemBasis => SnapToGrid ? gridBasis : null;

    internal Vector3Df LockedCoordSystemOrigin
    {
        get => lockedCoordSystemOrigin;
        set => lockedCoordSystemOrigin = value;
    }

    /// <summary>
    /// Switching tools deactivates the old one; the new one is not activated here.
    /// </summary>
    internal AbstractTool ActiveTool
    {
        get => activeTool;
        set
        {
            if (!ReferenceEquals(value, activeTool))
            {
                var old = activeTool;
                // The field is set before the old tool deactivates, so during its Deactivate the
                // new tool is already the active one.
                activeTool = value;
                // The old tool becomes the previous tool only when its deactivation returned true.
                if (old?.Deactivate() == true)
                {
                    prevTool = old;
                }
                activeTool = value;
            }
        }
    }

    internal AbstractTool PreviousTool => prevTool;

    internal AbstractTool NextTool
    {
        get => nextTool;
        set => nextTool = value;
    }

    /// <summary>
    /// Activates the queued tool once and clears the queue.
    /// </summary>
    internal void HandleNextTool()
    {
        if (nextTool != null)
        {
            nextTool.Activate();
            nextTool = null;
        }
    }

    internal AbstractTool MaterialModifierTool
    {
        get => materialModifierTool;
        set => materialModifierTool = value;
    }

    /// <summary>
    /// A drag whose end x is at or left of its start x intersects shapes, otherwise contained
    /// components; with startX 100, x 80 gives INTERSECTS_SHAPE.
    /// </summary>
    internal static IntersectionMode GetIntersectionMode(int x, int startX)
        => x <= startX ? IntersectionMode.INTERSECTS_SHAPE : IntersectionMode.CONTAINS_COMPONENT;

    internal static IntersectionModeRay GetRayIntersectionMode(bool components)
        => components ? IntersectionModeRay.COMPONENT : IntersectionModeRay.SHAPE;

    internal C3DObjectSet ObjectSet => objectSet;

    internal void SetModelSelection(ICollection<IC3DIntersectableObject> pickedObjects, SelectionMode mode)
    {
        SetModelSelection(new List<ISelectable>(pickedObjects), mode);
    }

    /// <summary>
    /// Combines picked objects with the current selection according to mode, updates the lead
    /// object, and hands the result to SetSelection.
    /// </summary>
    internal void SetModelSelection(ICollection<ISelectable> pickedObjects, SelectionMode mode)
    {
        var newSelection = new IdentityHashSet<ISelectable>();
        switch (mode)
        {
            case SelectionMode.REPLACE:
                // A single pick becomes the lead; a multi-pick keeps the lead only when it is
                // among the picks.
                if (pickedObjects.Count == 1)
                {
                    leadObject = pickedObjects.GetFirst();
                }
                else if(!pickedObjects.Contains(leadObject))
                {
                    leadObject = null;
                }
                newSelection.AddRange(pickedObjects);
                break;
            case SelectionMode.ADD:
                // A single added object becomes the lead; otherwise the lead is unchanged.
                if (pickedObjects.Count == 1)
                {
                    leadObject = pickedObjects.GetFirst();
                }
                var oldSelection = Selection;
                newSelection.AddRange(oldSelection);
                newSelection.AddRange(pickedObjects);
                break;
            case SelectionMode.SUBTRACT:
                // The lead is cleared when it is removed.
                if (pickedObjects.Contains(leadObject))
                {
                    leadObject = null;
                }
                var sel = SelectionSet;
                newSelection.AddRange(sel);
                newSelection.RemoveAll(pickedObjects);
                // Components of removed objects go as well, so removing a shape also removes its
                // selected faces.
                SubtractComponents(newSelection, pickedObjects);
                break;
            // Symmetric difference: previous {A, B} and picked {B, C} give {A, C}.
            case SelectionMode.INVERT:
                if (pickedObjects.Contains(leadObject))
                {
                    leadObject = null;
                }
                var prevSelection = SelectionSet;
                var toRemove = new IdentityHashSet<ISelectable>(prevSelection);
                toRemove.RetainRange(pickedObjects);
                newSelection.AddRange(prevSelection);
                newSelection.AddRange(pickedObjects);
                newSelection.RemoveAll(toRemove);
                break;
        }
        SetSelection(newSelection, leadObject);
    }

    /// <summary>
    /// Removes components whose SuperObject is among the picked objects, collecting them first
    /// because the set cannot change while being iterated.
    /// </summary>
    private static void SubtractComponents(ISet<ISelectable> newSelection, ICollection<ISelectable> pickedObjects)
    {
        var toRemove = new List<ISelectable>();
        foreach (var o in newSelection)
        {
            if (o is C3DBufferGeometry.Component co
                && pickedObjects.Contains(co.SuperObject))
            {
                toRemove.Add(co);
            }
        }
        newSelection.RemoveAll(toRemove);
    }

    internal UI3DRoot UIRoot => uiRoot;

    /// <summary>
    /// Cleans a shape in place through a mesh copy, optionally triangulated; when cleanup yields
    /// nothing the shape stays unchanged.
    /// </summary>
    internal void Cleanup(ToolShape shape, float vertexTolerance, float minMergeAngleDegrees, bool triangulate, bool unify)
    {
        var res = Cleanup(
            new MeshWrapper(shape, triangulate), vertexTolerance, minMergeAngleDegrees, unify);
        // The shape is only replaced when cleanup returned a mesh.
        if (res != null)
        {
            shape.Set(MeshWrapper.GetGeometryData(res, false), false);
        }
    }

    /// <summary>
    /// Runs the Cleanup rule on a mesh and merges multiple outputs coplanarly; with unify a second
    /// pass without unify runs on the first result; the result carries the input's name.
    /// </summary>
    internal MeshWrapper Cleanup(IMeshWrapper mesh, float vertexTolerance, float minMergeAngleDegrees, bool unify)
    {
        MeshWrapper result = null;
        try
        {
            // Edge and face tolerances are derived: a 0.5 degree angle becomes 0.05, and a vertex
            // tolerance of 1e-6 becomes a face tolerance of 1e-12.
            var job = new PRTJob(mesh, CGARuleTemplates.Cleanup.RPKURI, "Cleanup");
            job[CGAUtilities.RULE_PREFIX + "cleanupVertices"] = vertexTolerance;          // default: 1e-6f
            job[CGAUtilities.RULE_PREFIX + "cleanupEdges"] = minMergeAngleDegrees / 10f;  // default: 0.05f
            job[CGAUtilities.RULE_PREFIX + "cleanupFaces"] = vertexTolerance * vertexTolerance; // previous failed for too large spikes
            job[CGAUtilities.RULE_PREFIX + "cleanupUnify"] = unify;
            var mergeFlags = new HashSet<MeshWrapper.MergeFlags> { MeshWrapper.MergeFlags.MERGE_COPLANAR };
            if (unify)
            {
                mergeFlags.Add(MeshWrapper.MergeFlags.UNIFY);
            }
            var prtResults = job.Generate();
            // A single output is used as it is; several are merged, unified too when requested.
            if (prtResults != null && prtResults.Length != 0)
            {
                result = prtResults.Length == 1
                    ? prtResults[0].mesh
                    : MeshWrapper.Merge(this, mesh.Name, CGAUtilities.GetGeometry(prtResults), mergeFlags);
            }
            // The second pass keeps the same tolerances but merges only coplanar faces.
            if (result != null && unify)
            {
                job = new PRTJob(result, CGARuleTemplates.Cleanup.RPKURI, "Cleanup");
                job[CGAUtilities.RULE_PREFIX + "cleanupVertices"] = vertexTolerance;          // default: 1e-6f
                job[CGAUtilities.RULE_PREFIX + "cleanupEdges"] = minMergeAngleDegrees / 10f;  // default: 0.05f
                job[CGAUtilities.RULE_PREFIX + "cleanupFaces"] = vertexTolerance * vertexTolerance; // previous failed for too large spikes
                job[CGAUtilities.RULE_PREFIX + "cleanupUnify"] = false;
                prtResults = job.Generate();
                if (prtResults != null && prtResults.Length != 0)
                {
                    result = prtResults.Length == 1
                        ? prtResults[0].mesh
                        : MeshWrapper.Merge(this, mesh.Name, CGAUtilities.GetGeometry(prtResults), new HashSet<MeshWrapper.MergeFlags> { MeshWrapper.MergeFlags.MERGE_COPLANAR });
                }
            }

            // When no rule output exists and the input is already a MeshWrapper, it is returned so
            // callers still get a mesh.
            if (mesh is MeshWrapper mw && result == null)
            {
                result = mw;
            }
        }
        catch (Exception t)
        {
            Severe(t);
        }
        if (result != null)
        {
            // Outputs named by the rule are renamed back to the input's name.
            result.name = mesh.Name;
        }
        return result;
    }

    /// <summary>
    /// Runs the Convexify rule on a 2D polygon and returns the new outline; on null results or any
    /// exception the input array is returned unchanged.
    /// </summary>
    internal float[] Convexify(float[] vertices2D)
    {
        try
        {
            // Each (x, y) pair is placed in the horizontal plane as (x, 0, y), so [1, 2, 3, 4]
            // becomes [1, 0, 2, 3, 0, 4].
            int n = vertices2D.Length / 2;
            var vertices3D = new float[n * 3];
            for (int i = 0; i < n; i++)
            {
                vertices3D[i * 3] = vertices2D[i * 2];
                vertices3D[i * 3 + 2] = vertices2D[i * 2 + 1];
            }
            var job = new PRTJob(new MeshWrapper("Convexify", vertices3D), BUILT_IN_EDITOR_CGB, "Convexify");
            var results = job.Generate();
            // The outputs are merged and their x and z values read back as 2D pairs.
            if (results != null)
            {
                vertices3D = MeshWrapper.Merge(this, "Convexify",
                        CGAUtilities.GetGeometry(results),
                        new HashSet<MeshWrapper.MergeFlags>([MeshWrapper.MergeFlags.MERGE_COPLANAR]
                        )).Vertices;
                n = vertices3D.Length / 3;
                vertices2D = new float[n * 2];
                for (int i = 0; i < n; i++)
                {
                    vertices2D[i * 2] = vertices3D[i * 3];
                    vertices2D[i * 2 + 1] = vertices3D[i * 3 + 2];
                }
            }
            return vertices2D;
        }
        catch (Exception)
        {
            return vertices2D;
        }
    }

    /// <summary>
    /// Keeps the raw axes and their lengths, and builds the basis from the normalized axes;
    /// failures are logged rather than thrown.
    /// </summary>
    internal void SetGrid(Vector3Df o, Vector3Df x, Vector3Df y, Vector3Df z)
    {
        try
        {
            gridBasisX = x;
            gridBasisY = y;
            gridBasisZ = z;
            // Lengths are stored before normalizing so GetGridBasis can scale the basis columns
            // back.
            gridBasisLength = new Vector3Df(x.Length, y.Length, z.Length);
            gridBasis = BasisUtilities.CreateBasis(x.Normalize(), y.Normalize(), z.Normalize());
            gridOrigin = new Vector3Df(o);
        }
        catch (Exception e)
        {
            Severe(e);
        }
    }

    /// <summary>
    /// Text with the snap flag, origin and axes while the grid is enabled, otherwise Disabled.
    /// </summary>
    internal string GridText()
    {
        return GridEnabled 
            ? "S:" + SnapToGrid + " O:" + gridOrigin + " X:" + gridBasisX
                    + " Y:" + gridBasisY + " Z:" + gridBasisZ + " "
            : "Disabled";
    }

    internal Vector3Df GridOrigin => gridOrigin;

    internal Matrix4x4f GridBasis => gridBasis;

    internal Vector3Df GridMainAxis => gridBasisX;

    /// <summary>
    /// Rebuilds the axes from the basis columns. Each column is scaled by the length of its axis
    /// (x by length 0, y by length 1, z by length 2).
    /// </summary>
    internal void GetGridBasis(Vector3Df x, Vector3Df y, Vector3Df z)
    {
        x.Set(gridBasis.m00 * gridBasisLength.c[0],
                gridBasis.m10 * gridBasisLength.c[0],
                gridBasis.m20 * gridBasisLength.c[0]);
        y.Set(gridBasis.m01 * gridBasisLength.c[1],
                gridBasis.m11 * gridBasisLength.c[1],
                gridBasis.m21 * gridBasisLength.c[1]);
        z.Set(gridBasis.m02 * gridBasisLength.c[2],
                gridBasis.m12 * gridBasisLength.c[2],
                gridBasis.m22 * gridBasisLength.c[2]);
    }

    internal void GetGridBasisNormalized(Vector3Df x, Vector3Df y, Vector3Df z)
    {
        x.Set(gridBasis.m00, gridBasis.m10, gridBasis.m20);
        y.Set(gridBasis.m01, gridBasis.m11, gridBasis.m21);
        z.Set(gridBasis.m02, gridBasis.m12, gridBasis.m22);
    }

    /// <summary>
    /// Returns the smallest angle between the direction and any grid axis, folding each into [0,
    /// pi/2] so opposite directions count the same.
    /// </summary>
    internal float MinGridAngle(Vector3Df dir)
    {
        var gx = new Vector3Df();
        var gy = new Vector3Df();
        var gz = new Vector3Df();
        GetGridBasis(gx, gy, gz);
        const float PI = float.Pi;
        const float HALF_PI = float.Pi * 0.5f;
        // A direction 150 degrees from the x axis folds to 30 degrees.
        float ang1 = dir.Angle(gx);
        if (ang1 > HALF_PI)
            ang1 = PI - ang1;
        float ang2 = dir.Angle(gy);
        if (ang2 > HALF_PI)
            ang2 = PI - ang2;
        float ang3 = dir.Angle(gz);
        if (ang3 > HALF_PI)
            ang3 = PI - ang3;
        return Math.Min(Math.Min(ang1, ang2), ang3);
    }

    internal delegate void GrabberEventHandler(object sender, Event e);

    internal event GrabberEventHandler EventGrabber;

    /// <summary>
    /// Forwards key releases and wheel moves to whatever currently listens on EventGrabber.
    /// </summary>
    internal void KeyUp(int keyCode)
    {
        EventGrabber?.Invoke(this, new Event(keyCode, true));
    }

    internal void Wheel(int delta)
    {
        EventGrabber?.Invoke(this, new Event(Event.MouseVerticalWheel, delta));
    }

    /// <summary>
    /// The snapper UI is chosen by the view mode at first use: stereo or overlay; a later mode
    /// change keeps the snapper built first.
    /// </summary>
    internal AbstractSnapper Snapper
    {
        get
        {
            snapper ??= new Snapper(this, ViewMode switch
            {
                IViewportSupport.Mode.STEREO => new SnapperUIStereo(this),
                _ => new SnapperUIOverlay(this),
            });
            return snapper;
        }
    }

    /// <summary>
    /// Collects objects whose component intersects a small frustum at the point and whose snap type
    /// is requested.
    /// </summary>
    internal List<SnapResult> Snap(Vector3Df pt, HashSet<SnapType> snapTypes)
    {
        var res = new List<SnapResult>();
        const float FRUSTUM_SIZE = 0.1f;
        foreach (var o in ObjectSet.GetIntersection(
                IntersectionUtilities.GetPickFrustumAndMatrix(pt, FRUSTUM_SIZE, FRUSTUM_SIZE, FRUSTUM_SIZE),
                IntersectionMode.INTERSECTS_COMPONENT))
        {
            if (snapTypes.Contains(o.SnapType))
            {
                res.Add(new SnapResult(o, pt));
            }
        }
        // A stable sort by snap type keeps the intersection order among results of equal type.
        res.StableSort((r0, r1) => r0.SnapObject.SnapType.CompareTo(r1.SnapObject.SnapType));
        return res;
    }

    /// <summary>
    /// Positions three or four debug handles around a point: lines along x and z from the from to
    /// the to offset, an optional vertical line down to height 0, and a square at height 0.
    /// </summary>
    private void SetDebugCursor(int[] hs, float x, float y, float z, float from = -100, float to = 100)
    {
        if (hs == null)
            return;
        const float f = 4;
        // u is 4 pixels in world units at the point, so the square keeps its size on screen.
        float u = new C3DSize(this, f, C3DSize.Unit.PIXEL).World(new Vector3Df(x, y, z));
        // Three handles skip the vertical line; any other count needs at least four.
        if (hs.Length == 3)
        {
            SetPoints(hs[0],
                x + to, y, z,
                x + from, y, z);
            SetPoints(hs[1],
                x, y, z + to,
                x, y, z + from);
            SetPoints(hs[2],
                x - u, 0, z - u, x + u, 0, z - u, x + u, 0, z + u, x - u, 0, z + u);
        }
        else
        {
            SetPoints(hs[0],
                x + to, y, z,
                x + from, y, z);
            SetPoints(hs[1],
                x, y, z,
                x, 0, z);
            SetPoints(hs[2],
                x, y, z + to,
                x, y, z + from);
            SetPoints(hs[3],
                x - u, 0, z - u, x + u, 0, z - u, x + u, 0, z + u, x - u, 0, z + u);
        }

    }

    /// <summary>
    /// The NewCursor overloads fill missing parts from an existing cursor or from defaults and all
    /// end in the overload taking a ViewSnapResult.
    /// </summary>
    internal C3DCursor NewCursorModifiers(bool updateLastCursor, C3DCursor cursor, int modifiers)
    {
        return NewCursor(updateLastCursor, cursor, modifiers, cursor.clickCount);
    }

    /// <summary>
    /// A cursor with no 2D or 3D position; bit 2048 is added to the modifiers.
    /// </summary>
    internal C3DCursor NewCursor(int modifiers, uint snapType = 0)
    {
        return NewCursor(false,
            new System.Windows.Point(), Vector3Df.C_NaN,
            modifiers | 2048, snapType, 0);
    }

    /// <summary>
    /// Keeps the 2D position and drops the 3D one to NaN.
    /// </summary>
    internal C3DCursor NewCursor2D(bool updateLastCursor, C3DCursor cursor)
    {
        return NewCursor2D(updateLastCursor, cursor, cursor.cursor2D);
    }

    internal C3DCursor NewCursor2D(bool updateLastCursor, C3DCursor cursor, Vector2Df viewport)
    {
        return NewCursor2D(updateLastCursor, cursor, new System.Windows.Point(viewport.c[0], viewport.c[1]));
    }

    internal C3DCursor NewCursor2D(bool updateLastCursor, C3DCursor cursor, System.Windows.Point cursor2D)
    {
        return NewCursor(updateLastCursor, cursor2D, Vector3Df.C_NaN,
                cursor.modifiers, cursor.snapTypes, cursor.clickCount);
    }

    /// <summary>
    /// Keeps both positions, replaces modifiers, snap types and click count, and always updates the
    /// last cursor.
    /// </summary>
    internal C3DCursor NewCursorModifiersClickCount(C3DCursor cursor, int modifiers, uint snapTypes, int clickCount)
    {
        return NewCursor(true, cursor.cursor2D,
                cursor.Cursor3D, modifiers,
                snapTypes, clickCount);
    }

    internal C3DCursor NewCursorModifiersClickCount(C3DCursor cursor, int modifiers, HashSet<SnapType> snapTypes, int clickCount)
    {
        return NewCursor(true,
            new ViewSnapResult(
                cursor.cursor2D, cursor.Cursor3D, cursor.mainAxis,
                snapTypes, cursor.snapInfos),
            modifiers, clickCount);
    }

    internal C3DCursor NewCursor2DClickCount(C3DCursor cursor, int clickCount)
    {
        return NewCursor(true, cursor.cursor2D, Vector3Df.C_NaN,
            cursor.modifiers,
                cursor.snapTypes, clickCount);
    }

    internal C3DCursor NewCursor2DModifiersClickCount(C3DCursor cursor, int modifiers, uint snapTypes, int clickCount)
    {
        return NewCursor(true, cursor.cursor2D, Vector3Df.C_NaN,
            modifiers,
                snapTypes, clickCount);
    }

    internal C3DCursor NewCursor2DModifiersClickCount(C3DCursor cursor, int modifiers, HashSet<SnapType> snapTypes, int clickCount)
    {
        return NewCursor(true, cursor.cursor2D, Vector3Df.C_NaN,
            modifiers,
                snapTypes, clickCount);
    }

    /// <summary>
    /// Viewport coordinates are converted to ints through Xi and Yi, and a null 3D position becomes
    /// NaN coordinates.
    /// </summary>
    internal C3DCursor NewCursor(bool updateLastCursor, Vector2Df pos2D, Vector3Df pos3D, int modifiers, uint snapTypes, int clickCount)
    {
        return NewCursor(updateLastCursor, new System.Windows.Point(pos2D.Xi, pos2D.Yi),
                pos3D?.c[0] ?? float.NaN,
                pos3D?.c[1] ?? float.NaN,
                pos3D?.c[2] ?? float.NaN,
                modifiers,
                snapTypes, clickCount);
    }

    internal C3DCursor NewCursor(bool updateLastCursor, Vector2Df pos2D, Vector3Df pos3D, int modifiers, HashSet<SnapType> snapTypes, int clickCount)
    {
        return NewCursor(updateLastCursor, new System.Windows.Point(pos2D.Xi, pos2D.Yi),
                pos3D?.c[0] ?? float.NaN,
                pos3D?.c[1] ?? float.NaN,
                pos3D?.c[2] ?? float.NaN,
                modifiers,
                snapTypes, clickCount);
    }
    /// <summary>
    /// A new cursor where the last one stands, with its modifiers and snap types.
    /// </summary>
    internal C3DCursor NewCursor(bool updateLastCursor)
    {
        return NewCursor(updateLastCursor, lastCursor.cursor2D, lastCursor.Cursor3D,
                lastCursor.modifiers, lastCursor.snapTypes, lastCursor.clickCount);
    }

    internal C3DCursor NewCursor(bool updateLastCursor, System.Windows.Point cursor2D, Vector3Df pos3D, int modifiers = 0, uint snapTypes = 0, int clickCount = 0)
    {
        return NewCursor(updateLastCursor, cursor2D,
                pos3D?.c[0] ?? float.NaN,
                pos3D?.c[1] ?? float.NaN,
                pos3D?.c[2] ?? float.NaN,
                modifiers,
                snapTypes, clickCount);
    }

    internal C3DCursor NewCursor(bool updateLastCursor, System.Windows.Point cursor2D, Vector3Df pos3D, int modifiers, HashSet<SnapType> snapTypes, int clickCount)
    {
        return NewCursor(updateLastCursor, cursor2D,
                pos3D?.c[0] ?? float.NaN,
                pos3D?.c[1] ?? float.NaN,
                pos3D?.c[2] ?? float.NaN,
                modifiers,
                snapTypes, clickCount);
    }

    /// <summary>
    /// Uses the grid's main axis and an empty snap info list.
    /// </summary>
    internal C3DCursor NewCursor(bool updateLastCursor, System.Windows.Point cursor2D, float x, float y, float z, int modifiers, uint snapTypes, int clickCount)
    {
        return NewCursor(updateLastCursor, new ViewSnapResult(cursor2D, new Vector3Df(x, y, z), GridMainAxis,
            C3DCursor.SnapTypes(snapTypes), new List<SnapInfo>()), modifiers, clickCount);
    }

    internal C3DCursor NewCursor(bool updateLastCursor, System.Windows.Point cursor2D, float x, float y, float z, int modifiers, HashSet<SnapType> snapTypes, int clickCount)
    {
        return NewCursor(updateLastCursor, new ViewSnapResult(cursor2D, new Vector3Df(x, y, z), GridMainAxis,
            snapTypes, new List<SnapInfo>()), modifiers, clickCount);
    }

    /// <summary>
    /// Lets the viewport build the cursor and makes it the last cursor only when asked, when it is
    /// valid, and when its position or number of snap infos changed.
    /// </summary>
    internal C3DCursor NewCursor(bool updateLastCursor, ViewSnapResult snap, int modifiers, int clickCount)
    {
        var c = vps.NewCursor(this, snap, modifiers, clickCount);
        // NaN never compares equal, so a cursor with a NaN 3D coordinate counts as changed.
        if (updateLastCursor && !c.IsInvalid
            && (c.cursor2D.X != lastCursor.cursor2D.X
              || c.cursor2D.Y != lastCursor.cursor2D.Y
              || c.Cursor3D.X != lastCursor.Cursor3D.X
              || c.Cursor3D.Y != lastCursor.Cursor3D.Y
              || c.Cursor3D.Z != lastCursor.Cursor3D.Z
              || c.snapInfos.Count != lastCursor.snapInfos.Count))
        {
            lastCursor = c;
            DefaultPlane.SetLastMappedCursor(c);
        }
        return c;
    }

    /// <summary>
    /// Takes an object out of the object set into the moving set, so queries against ObjectSet skip
    /// it while it moves.
    /// </summary>
    internal void MoveBufferObjectToDynamic(IC3DIntersectableObject geometry)
    {
        objectSet.RemoveAll(CollectionUtilities.Singleton(geometry));
        bufferObjToMove.Add(geometry);
    }

    /// <summary>
    /// Returns all moving objects to the object set and clears the moving set.
    /// </summary>
    internal void MoveAllDynamicBufferObjectsToStatic()
    {
        objectSet.AddRange(bufferObjToMove);
        ClearAllDynamicBufferObjects();
    }

    /// <summary>
    /// Drops the moving set without putting its objects back.
    /// </summary>
    internal void ClearAllDynamicBufferObjects()
    {
        bufferObjToMove.Clear();
    }

    /// <summary>
    /// Batch form of Refresh: deferred while shielded, otherwise regenerates enabled shapes.
    /// </summary>
    internal void UpdateAll(ICollection<ToolShape> shapes)
    {
        if (deferredShapeSet != null)
        {
            deferredShapeSet.AddRange(shapes);
        }
        else
        {
            foreach (var s in shapes)
            {
                if (s.Enabled)
                {
                    SetShape(s);
                }
            }
        }
    }

    internal delegate void GeneratedHandler(ToolShape toolShape);
    
    /// <summary>
    /// Raised by FireGenerated with the shape given by the caller.
    /// </summary>
    internal event GeneratedHandler Generated;

    internal void FireGenerated(ToolShape toolShape)
    {
        Generated?.Invoke(toolShape);
    }

    /// <summary>
    /// Regenerates the PRT meshes of a shape that has PRT materials or child shapes, unless it is
    /// itself generated, and queues it for redraw.
    /// </summary>
    private void SetShape(ToolShape shape)
    {
        // Generated shapes skip regeneration and are only queued.
        if (!ShapeOperationsUtils.IsGenerated(shape))
        {
            // Nothing needs generating without PRT materials or child shapes.
            if (shape.HasPRTMaterials || shape.HasChildShapes)
            {
                // Extrusion to ground is used only when the CGA tool asks for it and every face of
                // the shape faces up.
                var extrude = cgat.ExtrudeToGround && IsValidForExtrudeToGround(shape);
                var materials = shape.MultipatchMaterials;
                var newFaceToMesh = new SortedIntMap<PRTMeshes>();
                // The previous face-to-mesh map is kept and passed back to SetFaceToMeshPost with
                // the new one.
                var old = shape.SetFaceToMeshesPre();
                try
                {
                    // Nested refreshes triggered while generating wait for the matching
                    // FlushUpdates in the finally block.
                    ShieldUpdates();
                    for (int mi = 0; mi < materials.Length; mi++)
                    {
                        var prtParams = materials[mi].PRTParams;
                        if (prtParams != null)
                        {
                            var fset = shape.GetFacesForMaterial(mi);
                            for (int i = fset.NextSetBit(0); i >= 0; i = fset.NextSetBit(i + 1))
                            {
                                var face = shape.GetFace(i);
                                // Faces with an area of 1e-3 or less are not generated.
                                if (face.Area > 1e-3f)
                                {
                                    var mis = new PRTMeshes(
                                        "__prt_generated__" + materials[mi].PRTParams.StartRule);
                                    if (extrude)
                                    {
                                        float dt = MaxDistanceToGround(face);
                                        // A distance within 0.1 of zero is not set; a distance
                                        // already present in the parameters then stays.
                                        if (Math.Abs(dt) > 0.1f)
                                        {
                                            prtParams.Put("distanceToGround", (double)dt);
                                        }
                                    }
                                    else
                                    {
                                        // Without extrusion the distance is removed so an earlier
                                        // value does not carry over.
                                        prtParams.Remove("distanceToGround");
                                    }
                                    mis.meshes = prtParams.Generate(
                                            this, face, materials[mi].XMaterialId, mis.reports);
                                    newFaceToMesh[i] = mis;
                                }
                            }
                        }
                    }
                }
                finally
                {              
                    // Runs even when generation throws, so the face-to-mesh map and the shield
                    // level stay consistent.
                    shape.SetFaceToMeshPost(newFaceToMesh, old);
                    FlushUpdates();
                }
            }
        }
        // Every shape reaching this method is queued, generated or not.
        redrawQueue.Add(shape);
    }

    /// <summary>
    /// True only when every face normal points up; a shape with no faces passes.
    /// </summary>
    private static bool IsValidForExtrudeToGround(ToolShape shape)
    {
        for (int i = 0; i < shape.FaceCount; i++)
        {
            var f = shape.GetFace(i);
            // requires upfacing faces
            if (f.Normal.Dot(Vector3Df.C_Y) <= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Meshes generated for one face, named from the rule's start rule, with the reports collected
    /// while generating.
    /// </summary>
    internal class PRTMeshes
    {
        internal readonly string name;
        internal MeshWrapper[] meshes;
        internal List<PRTReports> reports;

        public PRTMeshes(string name)
        {
            this.name = name;
            reports = new List<PRTReports>();
        }

        public override string ToString()
        {
            return TextUtilities.ToString(meshes);
        }
    }

    /// <summary>
    /// Purges multipatch data and history, then redraws.
    /// </summary>
    internal void Purge()
    {
        MultipatchUtilities.Purge();
        history.Purge();
        RedrawScene();
    }

    /// <summary>
    /// Clearing goes through SetSelection so highlights are reset and SelectionChanged is raised.
    /// </summary>
    internal void ClearSelection()
    {
        SetSelection(new IdentityHashSet<ISelectable>(), null);
    }

    internal ToolSupport ToolSupport => ts;

    internal bool ExtrudeToGround
    {
        get => cgat.ExtrudeToGround;
        set => cgat.ExtrudeToGround = value;
    }

    internal bool SnapToGrid
    {
        get => snapToGrid;
        set => snapToGrid = value;
    }

    internal bool GridEnabled
    {
        get => gridEnabled;
        set => gridEnabled = value;
    }

    /// <summary>
    /// Asks the host for the face's distance to the ground and falls back to the highest vertex
    /// above defaultGroundElevation when the host value is near 0 or NaN, or when a default
    /// elevation is set; a null face gives NaN.
    /// </summary>
    internal float MaxDistanceToGround(C3DBufferGeometry.Face face)
    {
        float r = float.NaN;
        if (face != null)
        {
            var vs = new float[face.VertexCount * 3];
            face.CopyVertices(vs, 0);
            r = ts.MaxDistanceToGround(vs);
            // With a default elevation of 0 and vertex heights 3, 5 and 4, the fallback gives 5.
            if (Math.Abs(r) < 0.1f || float.IsNaN(r) || !float.IsNaN(defaultGroundElevation))
            {
                r = float.MinValue;
                for (int i = 1; i < vs.Length; i += 3)
                {
                    r = MathF.Max(r, vs[i] - defaultGroundElevation);
                }
            }
            // Values beyond 10000 in either direction are treated as 0.
            if (MathF.Abs(r) > 10000f)
            {
                r = 0;
            }
        }
        return r;
    }

    /// <summary>
    /// Snaps the cursor, hovers the snapped face, or clears hover when there is none, and returns
    /// the snap position, else the last point mapped on the default plane.
    /// </summary>
    internal Vector3Df TaldaFenWorld(C3DCursor cursor, SnapTargets snapTargets)
    {
        Snapper.Snap(cursor, snapTargets);
        SetHoverObject(AbstractSnapper.SnapFace(Snapper.SnapResults));
        if (AbstractSnapper.SnapPosition(Snapper.SnapResults) != null)
        {
            return AbstractSnapper.SnapPosition(Snapper.SnapResults);
        }
        // Falls back to the default plane when nothing snapped.
        return DefaultPlane.LastMappedCursor.pos;
    }

    internal Vector3Df GetNegatedViewVectorRelative(Vector3Df pos)
    {
        return vps.GetNegatedViewVectorRelative(pos);
    }

    internal C3DRay GetViewRay(C3DCursor cursor)
    {
        return vps.GetViewRay(this, cursor);
    }

    internal Vector2Df TaldaFenViewport(Vector3Df pos)
    {
        return vps.TaldaFenViewport(ts, pos);
    }

    internal Vector3Df IntersectCursorRayWithPlane(C3DCursor cursor, Vector3Df planeNormal, float planeDistance)
    {
        return vps.TaldaFenWorldPlanar(vps.GetViewRay(this, cursor), planeNormal, planeDistance);
    }

    /// <summary>
    /// The fallback tool's handle wins while the fallback is active; otherwise the active tool's
    /// handle, or null without an active tool.
    /// </summary>
    internal UI3DAbstractHandle CurrentHandle
    {
        get
        {
            return ActiveTool?.FallbackTool == null || !ActiveTool.FallbackTool.active
                ? ActiveTool?.CurrentHandle
                : ActiveTool?.FallbackTool?.CurrentHandle;
        }
    }

    internal Vector3Df NegatedViewVector => vps.NegatedViewVector;

    public IViewportSupport.Mode ViewMode => vps.ViewMode;

    /// <summary>
    /// Maps pixel offset pairs to points, one per pair, so [5, 0, 0, 5] gives two points; with a
    /// position, offsets are relative to its projection and points lie on the plane through it
    /// facing the viewer.
    /// </summary>
    internal Vector3Df[] TaldaFenViewplane(Vector3Df position, params int[] pixelOffsetXY)
    {
        // An odd trailing offset is ignored.
        var results = new Vector3Df[pixelOffsetXY.Length / 2];
        var plane = position == null
            ? null : new Plane3D(NegatedViewVector, position);
        for (int i = 0; i < results.Length; i++)
        {
            results[i] = TaldaFenViewplane(
                    plane, position, pixelOffsetXY[i * 2], pixelOffsetXY[i * 2 + 1]);
        }
        return results;
    }

    /// <summary>
    /// Projects the position, shifts by the offset, and intersects a view ray with the plane;
    /// without a position or a hit, the viewport maps the pixel itself.
    /// </summary>
    private Vector3Df TaldaFenViewplane(Plane3D plane, Vector3Df position,
            int pixelOffsetX, int pixelOffsetY)
    {
        Vector3Df pt = null;
        if (position != null)
        {
            var pos = TaldaFenViewport(position);
            // The offset becomes an absolute pixel here; without a position it is used as an
            // absolute pixel directly.
            pixelOffsetX += pos.Xi;
            pixelOffsetY += pos.Yi;
            var ray = GetViewRay(vps.NewCursor(
                        this,
                        new ViewSnapResult(
                            new System.Windows.Point(pixelOffsetX, pixelOffsetY), Vector3Df.C_NaN, GridMainAxis,
                            lastCursor.snapTypes, new List<SnapInfo>()),
                        0, 0));
            var res = new IntersectionUtilities.RayPlane3DResult();
            // The plane distance is the negated dot product of the position with the plane normal,
            // so the plane passes through the position.
            IntersectionUtilities.RayPlane(ray, plane.Normal, -position.Dot(plane.Normal), res);
            // Hits in front of and behind the ray origin are both accepted.
            pt = res.type == IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING
                 || res.type == IntersectionUtilities.RayPlane3DResult.Type.BACK
                ? new Vector3Df(res.point) : null;
        }
        // The fallback uses the last cursor's snap types and the grid's main axis.
        return pt ?? vps.TaldaFenViewplane(
            this,
            vps.NewCursor(
                this,
                new ViewSnapResult(
                    new System.Windows.Point(pixelOffsetX, pixelOffsetY), Vector3Df.C_NaN, GridMainAxis,
                    lastCursor.snapTypes, new List<SnapInfo>()),
            0, 0));
    }

    /// <summary>
    /// Deactivates each main tool and disposes those that are disposable, then the UI root.
    /// </summary>
    public void Dispose()
    {
        foreach (var tool in new AbstractTool[]
            { st, mt, ppt, tt, rt2, ct, cgat })
        {
            tool.Deactivate();
            if (tool is IDisposable disposable)
                disposable.Dispose();
        }
        uiRoot.Dispose();
    }

    /// <summary>
    /// Multipatch buffer wrapper over native memory with no coordinate transform beyond swapping
    /// between z-up multipatch axes and the editor's y-up axes.
    /// </summary>
    internal sealed class IdentityTransformSBW : ShapeBufferWrapper
    {
        internal IdentityTransformSBW(IntPtr ptr, int size) : base(-1, ptr, size)
        {
        }

        protected override void TransformXYZ(Span<double> xyInOut, Span<double> zInOut)
        {
        }

        /// <summary>
        /// Maps multipatch (x, y, z) to editor (x, z, -y), so (1, 2, 3) becomes (1, 3, -2).
        /// </summary>
        internal override float[] Transform(double[] xy, double[] z)
        {
            var xyz = new float[z.Length * 3];
            int j = 0;
            for (int i = 0; i < z.Length; i++)
            {
                xyz[j++] = (float)xy[i * 2];
                xyz[j++] = (float)z[i];
                xyz[j++] = (float)-xy[i * 2 + 1];
            }
            return xyz;
        }

        /// <summary>
        /// Reverses the mapping: editor (1, 3, -2) becomes xy (1, 2) and z 3.
        /// </summary>
        internal override void Transform(float[] xyz, double[] xyInOut, double[] zInOut)
        {
            int j = 0;
            int k = 0;
            for (int i = 0; i < xyz.Length; i += 3)
            {
                xyInOut[j++] = xyz[i];
                xyInOut[j++] = -xyz[i + 2];
                zInOut[k++] = xyz[i + 1];
            }
        }
    }

    /// <summary>
    /// With a current handle and a tool that supports forcing, moves the handle to height y keeping
    /// its x and z; otherwise y becomes the default ground elevation used by MaxDistanceToGround.
    /// </summary>
    internal void ForceElevation(float y)
    {
        if (CurrentHandle != null && activeTool is IForcePosition fp)
        {
            var p = CurrentHandle.Origin;
            fp.ForcePosition(false, p.X, y, p.Z);
        }
        else
        {
            defaultGroundElevation = y;
        }
    }

    /// <summary>
    /// Switches tools only when they differ, and records the new tool as the CGA tool's BeforeTool.
    /// </summary>
    internal void ChangeTool(AbstractTool from, AbstractTool to)
    {
        if (!ReferenceEquals(from , to))
        {
            from?.Deactivate();
            to?.Activate();
            CGARuleTool.BeforeTool = to;
        }
    }

    internal double DefaultGroundElevation => defaultGroundElevation;

    /// <summary>
    /// Reports true only when enabled here and supported by the viewport.
    /// </summary>
    public bool EnableExtrude
    {
        get => extrudeEnabled && vps.SupportsExtrude;
        set => extrudeEnabled = value;
    }

    /// <summary>
    /// Each non-transient shape is refreshed and then force-queued so the redraw shows the new
    /// normals setting.
    /// </summary>
    public int ShowNormals
    {
        get => showNormals;
        set
        {
            if (showNormals != value)
            {
                showNormals = value;
                // Only non-transient shapes are updated.
                var shapes = GetShapes(false);
                foreach (var c in shapes)
                {
                   c.Refresh();
                }
                ForceSetShapes(shapes);
            }
        }
    }

    /// <summary>
    /// Same refresh path as ShowNormals, run only when the length changes.
    /// </summary>
    public float NormalsLength
    {
        get => normalsLength;
        set
        {
            if (normalsLength != value)
            {
                normalsLength = value;
                var shapes = GetShapes(false);
                foreach (var c in shapes)
                {
                    c.Refresh();
                }
                ForceSetShapes(shapes);
            }
        }
    }

    public bool TriangulateMeshes { get; set; }

    public bool MergeMeshes { get; set; }

    /// <summary>
    /// Generates meshes for one face from PRT parameters and appends reports to the given list.
    /// </summary>
    internal interface IGeometryGenerator
    {
        MeshWrapper[] Generate(Editor3DState est,
                C3DBufferGeometry.Face inputFace, C3DMaterial faceMaterialId,
                PRTParams prtParams, List<PRTReports> reports);
    }

    /// <summary>
    /// The line is closed when the first and last points are equal, so five points with p0 equal to
    /// p4 pass +5; the node is attached to the scene at once.
    /// </summary>
    internal IOverlay3D AddPolyline(int style, params System.Numerics.Vector3[] points)
    {
        var start = new SceneNode(
            this, NextId(), ts.CreateLine(
                style, points[0] == points[^1]? points.Length : -points.Length),
            SceneNode.Type.POLYLINE, style, points.Length);
        AddNode(start);
        SetPoints(start.handle, points);
        AddSceneNode(start);
        return start;
    }

    /// <summary>
    /// Creates a native handle sized in world units at the point and attaches it to the scene.
    /// </summary>
    internal IOverlay3D AddPoint(int style, System.Numerics.Vector3 point, C3DSize size)
    {
        var start = new SceneNode(
            this, NextId(), ts.CreateHandle(
                point.X, point.Y, point.Z, size.World(new Vector3Df(point.X, point.Y, point.Z))),
            SceneNode.Type.HANDLE, style, 1);
        AddNode(start);
        // Mask -1 replaces every style bit, with 49152 added to the given style.
        SetStyle(start.handle, -1, style | 49152);
        AddSceneNode(start);
        return start;
    }

    /// <summary>
    /// Returns the cursor unchanged unless it snapped to the type; otherwise returns a copy without
    /// that type's snap infos, leaving the last cursor as it was.
    /// </summary>
    internal C3DCursor NewCursorUnsnap(C3DCursor cursor, SnapType snapType)
    {
        if (!cursor.DidSnapTo(snapType))
        {
            return cursor;
        }
        var copy = new ViewSnapResult(cursor);
        copy.snapInfos.RemoveAll(item => item.snapType == snapType);
        return NewCursor(false, copy, cursor.modifiers, cursor.clickCount);
    }

    /// <summary>
    /// Changes the base picking size in place; the sizes derived from it in the constructor are not
    /// recomputed here.
    /// </summary>
    internal void SetSnapTolerance(C3DSize snapTolerance)
    {
        PICKING_RECT_SIZE.Set(snapTolerance);
    }
}
