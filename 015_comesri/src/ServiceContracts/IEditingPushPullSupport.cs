/*
 * COM contract through which the push/pull editor drives a native 3D view. Every call names its
 * view by viewerID, except SetSnapOverlay, which takes a mapViewID. Start takes a layer and an
 * oid, while Stop takes only the viewer. Handles, lines and shapes are created under a
 * caller-supplied shapeID, and later calls pass that same ID to update, style, enable or destroy
 * them. The remaining calls read the camera, convert between client and world coordinates, set
 * materials and colors, snap, and manage a per-viewer Z-plane history.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using com.esri.tool;

namespace ServiceContracts
{
  /// <summary>
  /// ComImport with InterfaceIsIUnknown makes the runtime call these members through native vtable
  /// slots in declaration order, so reordering, inserting or removing a member shifts every later
  /// slot and misroutes calls; EditorBrowsable Never hides the interface from IntelliSense.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("EF02DB3A-71BB-449B-8714-2E225F3DB79B")]
  internal interface IEditingPushPullSupport
  {
    void Start(int viewerID, int layerID, long oid);
    void Stop(int viewerID);
    void SetHandleScale(int viewerID, float scale);
    void CreateHandle(int viewerID, long shapeID, float x, float y, float z, float s);
    void CreateLine(int viewerID, long shapeID, int style, int numPoints);
    void CreateShape(int viewerID, long shapeID);
    void Destroy(int viewerID, long shapeID);
    /// <summary>
    /// Returns the viewport size, three xyz triples, the near and far planes and the field of view
    /// as out parameters, and the callee supplies the transform array.
    /// </summary>
    void GetCamera(int viewerID, out int width, out int height, out double x, out double y, out double z, out double ux, out double uy, out double uz, out double ax, out double ay, out double az, out double near, out double far, out double fov, out double[] cameraTransform);
    void SetEnabled(int viewerID, long shapeID, bool enabled);
    void SetHandle(int viewerID, long shapeID, float x, float y, float z, float s);
    void SetPoints(int viewerID, long shapeID, float[] floats);

    /// <summary>
    /// Geometry, triangles, per-face material ids and the selected face, edge and vertex indices
    /// all cross in one call as flat arrays.
    /// </summary>
    void SetShape(int viewerID, long shapeID, int[] indexes, float[] edges, float[] positions, int[] faceTriangles, float[] triangles, int[] materialIDs, bool hasUVs, bool closedPolygon, int[] selectedFaceIndices, int[] selectedEdgeIndices, int[] selectedVertexIndices, bool updateForSnapping);
    
    void SetStyle(int viewerID, long shapeID, int style);
    void SetMaterial(int viewerID, int materialID, byte[] textureBuffer, int width, int height, int bpp, bool isJPEG);
    void SetMaterialColor(int viewerID, int materialID, int red255, int green255, int blue255, int alpha100);
    void SnapClientToWorld(int viewerID, double x, double y, out double[] snapResult);
    /// <summary>
    /// coords is marshalled in and out as a SAFEARRAY of doubles, so the converted values come back
    /// in the caller's own array; passing true for the flag requests global Z-up to local Y-up.
    /// </summary>
    void TransformCoords(int viewerID, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] coords, bool globalZUp2localYUp);
    void SetMultipatchLocation(int viewerID, double x, double y, double z);
    void SetColor(int viewerID, string color, string edgeColor);
    double ConvertDistanceToMapUnits(int viewerID, double x, double y, double z, double dist);
    void IsStereoMode(int viewerID, out bool isStereoMode);
    void WorldToClient(int viewerID, double worldX, double worldY, double worldZ, out int cx, out int cy);
    void ClientToWorld(int viewerID, int cx, int cy, out double worldX, out double worldY, out double worldZ);

    /// <summary>
    /// This explicit get_/put_ pair follows COM accessor naming and acts as a property that also
    /// takes a viewer id.
    /// </summary>
    internal bool get_ZPlaneHistoryEnabled(int viewerID);
    internal void put_ZPlaneHistoryEnabled(int viewerID, bool enabled);

    internal void ClearZPlaneHistory(int viewerID);

    void SetSnapOverlay(int mapViewID, System.Windows.Point client, SnapType snapType);
  }
}
