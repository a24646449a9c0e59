/*
 * Wraps a native push-pull editing service for one map view, layer and object, all read from the
 * parent MultipatchToolInterop, so every forwarded call carries the parent's map view ID. Handles,
 * lines and shapes get increasing numbers from one counter, and the live ones are tracked so
 * Cleanup can destroy them before stopping the service. SetShape registers each material once,
 * triangulates the shape and passes everything, with a deferred model builder, to the parent.
 * ToolCursorInfo turns cursor reports from the tools into the parent's pull distance, sketch
 * state, angle and vertex display. The nested PushPullService resolves the native interface lazily
 * and reshapes data such as camera arrays, triangle strips and snap masks.
 */
using com.esri.math;
using com.esri.shape;
using com.esri.tool;
using com.esri.util;
using com.esri.lib3d.snapper;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
    internal sealed class ToolSupport
    {
        /// <summary>
        /// Numbers handed out by GetNextHandle and not yet passed to Destroy; Cleanup destroys
        /// whatever is still here.
        /// </summary>
        private readonly HashSet<long> _outstandingObjects = new();
        /// <summary>
        /// Next number to hand out; it starts at 1, so the first handle is 1, then 2, and so on.
        /// </summary>
        private long _counter = 1;

        private PushPullService _pushPullService;

        /// <summary>
        /// Created on first use. Dispose on it only drops its native reference, so a later call
        /// through this property keeps the same wrapper and resolves the native service again.
        /// </summary>
        private PushPullService Service
        {
            get
            {
                return this._pushPullService ?? (this._pushPullService = new PushPullService());
            }
        }

        /// <summary>
        /// Source of the map view, layer, object ID, colours, grid settings, editor state and tool
        /// thread used by every call below.
        /// </summary>
        internal readonly MultipatchToolInterop _parent;

        internal ToolSupport(MultipatchToolInterop parent)
        {
            this._parent = parent;
        }

        private int MapViewID
        {
            get { return _parent._mapViewID; }
        }

        private int LayerID
        {
            get { return _parent._layerID; }
        }

        private long OID
        {
            get { return _parent._oid; }
        }

        /// <summary>
        /// Destroys each still-tracked handle first, then stops the view and drops the native
        /// reference; the tracking set itself is not cleared.
        /// </summary>
        internal void Cleanup()
        {
            foreach (long k in EditUtil.Safe(_outstandingObjects))
            {
                Service.Destroy(MapViewID, k);
            }
            Service.Stop(MapViewID);
            Service.Dispose();
        }

        /// <summary>
        /// The service is started and coloured before anything else. When a 2D cursor is known, one
        /// snap is made with snap types 0 and its result is discarded.
        /// </summary>
        internal void Startup(InitialState state)
        {
            Service.Startup(MapViewID, LayerID, OID, _parent._color, _parent._edgeColor);
            if (state.cursor2D != null)
            {
                Service.SnapClientToWorld(null, MapViewID, (System.Windows.Point)state.cursor2D, 0);
            }
        }

        /// <summary>
        /// Cached answer; the first query's result is kept for the lifetime of this object, so
        /// later mode changes are not seen here.
        /// </summary>
        private bool? isStereoMode = null;
        internal bool IsStereoMode
        {
            get
            {
                this.isStereoMode ??= this.Service.IsStereoMode(this.MapViewID);
                return (bool)this.isStereoMode;
            }
        }

        internal void UpdateColor()
        {
            Service.UpdateColor(MapViewID, _parent._color, _parent._edgeColor);
        }

        internal void Stop()
        {
            Service.Stop(MapViewID);
        }

        internal void SetHandleScale(float scale)
        {
            Service.SetHandleScale(MapViewID, scale);
        }
        /// <summary>
        /// Post-increment returns the current value, so successive calls give 1, 2, 3, and each
        /// value is registered for Cleanup before the native object exists.
        /// </summary>
        private long GetNextHandle()
        {
            long ret = _counter++;
            _outstandingObjects.Add(ret);
            return ret;
        }

        internal long CreateHandle(float x, float y, float z, float s)
        {
            long handle = GetNextHandle();
            Service.CreateHandle(MapViewID, handle, x, y, z, s);
            return handle;
        }

        internal long CreateLine(int style, int numPoints)
        {
            long handle = GetNextHandle();
            Service.CreateLine(MapViewID, handle, style, numPoints);
            return handle;
        }

        internal long CreateShape()
        {
            long handle = GetNextHandle();
            Service.CreateShape(MapViewID, handle);
            return handle;
        }

        /// <summary>
        /// Removing first keeps Cleanup from destroying the same handle a second time.
        /// </summary>
        internal void Destroy(long handle)
        {
            _outstandingObjects.Remove(handle);
            Service.Destroy(MapViewID, handle);
        }

        /// <summary>
        /// The arrays are filled in place by PushPullService.GetCamera; see there for the slot
        /// layout.
        /// </summary>
        internal void GetCamera(int[] vp, float[] cam, double[] transform)
        {
            Service.GetCamera(MapViewID, vp, cam, transform);
        }

        internal float DefaultElevation
        {
            get { return (float)_parent.DefaultElevation; }
        }

        internal bool IsGridSnapping
        {
            get
            {
                return _parent._gridSnapping;
            }
        }

        internal Vector3D GridOrigin
        {
            get
            {
                return _parent._gridOrigin;
            }
        }

        internal double GridSpacing
        {
            get
            {
                return _parent._gridSpacing;
            }
        }

        internal double GridAngleRad
        {
            get
            {
                return _parent._gridAngleRad;
            }
        }

        /// <summary>
        /// True only when the editor has a current handle and the parent's callback reports an open
        /// context menu; no parent, no editor or no callback result gives false.
        /// </summary>
        internal bool PreventHandleDeactivation
        {
            get
            {
                return this._parent?._editor3D?.CurrentHandle != null && this._parent?._cb.IsContextMenuShowing?.Invoke() == true;
            }
        }

        /// <summary>
        /// Runs r directly when already on the push-pull thread, which also avoids waiting on a
        /// queue that only this thread would drain. Otherwise r is queued to that thread and the
        /// caller blocks until it has run.
        /// </summary>
        internal void RunOnToolThreadSync(System.Action r)
        {
            if (Thread.CurrentThread == _parent._pushPullThread)
            {
                r();
                return;
            }

            // The queued path needs the tool thread to exist; without it nothing would ever run
            // the action.
            Debug.Assert(this._parent._pushPullThread != null);

            var sync = new AutoResetEvent(false);
            // sync.Set runs once the action has finished, so the caller waits until r has returned
            // or thrown.
            this._parent.AddActionAsync(action: () =>
            {
                try
                {
                    r?.Invoke();
                }
                finally
                {
                    sync.Set();
                }
            }
            );
            // An exception thrown by r on the tool thread is not rethrown to this caller; only the
            // wait is released.
            sync.WaitOne();
        }

        /// <summary>
        /// Last cursor set through this class; ToolCursorInfo reads it during a horizontal slide.
        /// </summary>
        private int _cursor;
        internal void SetCursor(int i)
        {
            _parent.SetCursor(i);
            _cursor = i;
        }

        internal void SetSnapOverlay(Point client, SnapType snapType)
        {
            Service.SetSnapOverlay(MapViewID, client, snapType);
        }


        internal void SetEnabled(long shapeHandle, bool b)
        {
            Service.SetEnabled(MapViewID, shapeHandle, b);
        }

        internal void SetHandle(
            long shapeHandle, float x, float y, float z, float s)
        {
            Service.SetHandle(MapViewID, shapeHandle, x, y, z, s);
        }

        internal void SetPoints(long shapeHandle, float[] pts)
        {
            Service.SetPoints(MapViewID, shapeHandle, pts);
        }

        /// <summary>
        /// Material IDs already sent to the service; each ID is sent once, so a later material with
        /// the same ID is not sent again.
        /// </summary>
        private readonly HashSet<long> _materialIndexes = new();

        /// <summary>
        /// Sends materials, triangles and selection for a shape to the parent. Materials go
        /// straight to the service, while the model buffer is wrapped in getModel so it is built
        /// only if the parent calls it.
        /// </summary>
        internal void SetShape(ToolShape shape, bool updateForSnapping)
        {
            var useTextures = shape.HasTextures;
            var hasMaterials = shape.HasMultipatchMaterials;
            if (hasMaterials)
            {
                foreach (var i in shape.MultipatchMaterials)
                {
                    // just a sanity check..
                    EditUtil.Assert(shape.GetMultipatchMaterialIndex((com.esri.tool.MultipatchMaterial)i, false) == i.GetMultipatchMaterialIndex(shape));

                    // Three cases follow for a new ID: PRT-parameter materials, texture-map
                    // materials and plain colour materials, checked in that order.
                    var id = i.MaterialId.Id;
                    if (!_materialIndexes.Contains(id))
                    {
                        _materialIndexes.Add(id);
                        // Materials with PRT parameters are sent as opaque white; the fourth
                        // argument is 100 here, on the same scale as the colour path's 100 minus
                        // transparency.
                        if (i.PRTParams != null)
                        {
                            Service.AddMaterial(MapViewID, (int)id, 255, 255, 255, 100);
                        }
                        else if (i.HasProperty((int)com.esri.filegdb.MaterialType.materialTextureMap))
                        {
                            // The texture bytes, size and bytes per pixel are passed as the
                            // material reports them.
                            byte[] arr = i.ColorMapAndAlpha;

                            var t = i.TextureTcType;
                            // Texture types 3 and 4 are flagged as JPEG; any other value is sent
                            // with isJpeg false.
                            var isJpeg = t == 3 || t == 4;
                            Service.AddMaterial(MapViewID, (int)id, arr, i.TextureWidth, i.TextureHeight, (int)i.TextureBpp, isJpeg);
                        }
                        else
                        {
                            // In stereo mode the stereo default's transparency replaces the
                            // material's own. Alpha is 100 minus transparency, so a transparency
                            // of 40 is sent as 60.
                            var transp = i.Transparency;
                            if (IsStereoMode)
                            {
                                transp = com.esri.tool.MultipatchMaterial.DEFAULT_STEREO.Transparency;
                            }

                            Service.AddMaterial(MapViewID, (int)id, i.Red, i.Green, i.Blue, 100 - transp);
                        }
                    }
                }
            }

            // One material ID per face, cast to int; null when the shape has no multipatch
            // materials.
            var textures = hasMaterials ? shape.FaceToMaterialId.Select(x => (int)x).ToArray() : null;

            Func<byte[]> getModel = null;
            if (_parent.Finishing)
            {
                // While finishing, triangles are built without texture coordinates, and the
                // parent's multipatch, when present, is filled instead of a new one.
                useTextures = false;

                // write multipatch properties.. so we don't get normals around multipatch
                if (_parent._multipatch != null)
                {
                    getModel = () => shape.FillMultipatchShapeBuffer(_parent._multipatch).Buffer;
                }
            }

            float[][] trianglesJagged = null;
            try
			{
                // A null strip is replaced by an empty array so it still counts as a zero-length
                // strip. Any exception from triangulation leaves the triangles null and the rest
                // of the call goes on.
                trianglesJagged = shape.GetTriangles(true,useTextures);
                for (int j = 0; j<trianglesJagged.Length; j++)
                {
                    if (trianglesJagged[j] == null)
                    {
                        trianglesJagged[j] = Array.Empty<float>();
                    }
                }
            }
			catch (Exception) 
			{
                trianglesJagged = null;
            }


            // Used when not finishing, or when finishing without a parent multipatch: fills a new
            // MultipatchInterop with -1 and the editor's mesh-triangulation setting.
            getModel ??= () => shape.FillMultipatchShapeBuffer(new MultipatchInterop(-1,
                       this, _parent._editor3D != null && _parent._editor3D.TriangulateMeshes)).Buffer;

            _parent.SetShape(shape.NativeHandle,
                shape.VertexIndices,
                shape.EdgesVerticesAndNormals,
                shape.Vertices,
                trianglesJagged,
                useTextures,
                textures,
                shape.IsClosedPolygon,
                shape.SelectedFaceIndices,
                shape.SelectedEdgeIndices,
                shape.SelectedVertexIndices,
                getModel,
                updateForSnapping);
        }

        internal void SplitDone()
        {
            _parent.SplitDone();
        }

        /// <summary>
        /// Receives the same data that SetShape passes to the parent and forwards it to the
        /// service.
        /// </summary>
        internal void SetShapeImpl(long shapeHandle, int[] indexes, float[] edges, float[] positions,
            float[][] trianglesJagged, bool hasTextures, int[] textures,
            bool closedPolygon,
            int[] selectedFaceIndices, int[] selectedEdgeIndices, int[] selectedVertexIndices, bool updateForSnapping)
        {
            // Each pass overwrites the same two parent fields, so the net effect is the shape
            // handle plus the last selected face index; with no selected faces the parent is left
            // unchanged.
            foreach (int faceId in selectedFaceIndices)
            {
                _parent._shapeHandle = shapeHandle;
                _parent._last_hover = faceId;
            }

            // In paint mode no face selection is sent, though the hover state above is still
            // updated.
            Service.SetShape(MapViewID, shapeHandle, indexes, edges, positions,
                trianglesJagged, textures, hasTextures, closedPolygon,
                this._parent._isPaint ? Array.Empty<int>() : selectedFaceIndices, selectedEdgeIndices, selectedVertexIndices, updateForSnapping);
        }

        /// <summary>
        /// Styles 0x4000 and 0xC000 also switch the parent's push-pull state on and off before the
        /// style is forwarded; any other style is only forwarded.
        /// </summary>
        internal void SetStyle(long shapeHandle, int styleID)
        {
            if (styleID == 0x4000)
            {
                _parent.SetPushPullState(true);
            }
            else if (styleID == 0xC000)
            {
                _parent.SetPushPullState(false);
            }
            Service.SetStyle(MapViewID, shapeHandle, styleID);
        }

        internal ViewSnapResult SnapClientToWorld(Editor3DState est, Point cursor2D, uint snapTypes, bool checkForNan)
        {
            // Bit 27 is added only while Z-plane history is enabled. PushPullService uses the mask
            // only to choose overlay types; the native snap call does not receive it.
            const uint SNAPPED_TO_ZPLANE = (uint)1 << 27;

            snapTypes |= (ZPlaneHistoryEnabled ? SNAPPED_TO_ZPLANE : 0);

            var a = Service.SnapClientToWorld(est, MapViewID, cursor2D, snapTypes);
            // In stereo mode a failed snap with a NaN cursor is invalidated. Otherwise, when
            // asked, a failed snap with a finite cursor is invalidated if the local snapper does
            // hit shapes or faces; est is dereferenced only once the earlier conditions hold.
            if (IsStereoMode)
            {
                if (a.DidSnap == false
                    && float.IsNaN(a.Cursor3D.X))
                {
                    a.InvalidateCursor3D();
                }
            }
            else
            {
                if (a.DidSnap == false && checkForNan
                   && !float.IsNaN(a.Cursor3D.X)
                   && est.Snapper.Snap(est.NewCursor2D(false, est.lastCursor, cursor2D),
                   SnapTargets.SHAPES_AND_FACES(est.lastCursor)))
                {
                    a.InvalidateCursor3D();
                }
            }
            return a;
        }

        internal void WorldToClient(double x, double y, double z, out int cx, out int cy)
        {
            Service.WorldToClient(MapViewID, x, y, z, out cx, out cy);
        }

        internal void ClientToWorld(int cx, int cy, out double worldX, out double worldY, out double worldZ)
        {
            Service.ClientToWorld(MapViewID, cx, cy, out worldX, out worldY, out worldZ);
        }

        internal void TransformCoords(double[] coords, bool globalZUp2localYUp)
        {
            Service.TransformCoords(MapViewID, coords, globalZUp2localYUp);
        }

        internal void SetMultipatchLocation(double x, double y, double z)
        {
            Service.SetMultipatchLocation(MapViewID, x, y, z);
        }

        /// <summary>
        /// Adapter over the native IEditingPushPullSupport. Every method takes the map view ID
        /// explicitly and mostly forwards unchanged; the interface is looked up through
        /// ServiceManager on first use and again after Dispose.
        /// </summary>
        internal sealed class PushPullService
        {
            internal void Dispose()
            {
                _nativeCodeService = null;
            }

            private ServiceContracts.IEditingPushPullSupport _nativeCodeService;

            private ServiceContracts.IEditingPushPullSupport Service
            {
                get
                {
                    return this._nativeCodeService ?? (this._nativeCodeService = ServiceManager.Find<ServiceContracts.IEditingPushPullSupport>());
                }
            }

            internal void CreateHandle(int mapViewID, long handle, float x, float y, float z, float s)
            {
                Service.CreateHandle(mapViewID, handle, x, y, z, s);
            }

            internal void CreateLine(int mapViewID, long handle, int style, int numPoints)
            {
                Service.CreateLine(mapViewID, handle, style, numPoints);
            }

            internal void CreateShape(int mapViewID, long handle)
            {
                Service.CreateShape(mapViewID, handle);
            }

            internal void Destroy(int mapViewID, long handle)
            {
                Service.Destroy(mapViewID, handle);
            }

            /// <summary>
            /// Start comes before SetColor, since the colour is applied to the view just started.
            /// </summary>
            internal void Startup(int mapViewID, int layerID, long oid, string color, string edgeColor)
            {
                Service.Start(mapViewID, layerID, oid);
                UpdateColor(mapViewID, color, edgeColor);
            }

            /// <summary>
            /// Stereo mode always overrides the supplied colours with the stereo defaults.
            /// Otherwise a null or empty string is replaced by the matching default, and a
            /// non-empty one is sent as given.
            /// </summary>
            internal void UpdateColor(int mapViewID, string color, string edgeColor)
            {
                Service.IsStereoMode(mapViewID, out var isStereo);

                if (isStereo)
                {
                    color = Editor3DConfig.COLOR_STEREO;
                    edgeColor = Editor3DConfig.EDGE_COLOR_STEREO;
                }
                else
                {
                    color = (color == null || color.Length == 0) ? Editor3DConfig.COLOR : color;
                    edgeColor = (edgeColor == null || edgeColor.Length == 0) ? Editor3DConfig.EDGE_COLOR : edgeColor;
                }
                Service.SetColor(mapViewID, color, edgeColor);
            }

            internal void Stop(int mapViewID)
            {
                Service.Stop(mapViewID);
            }

            /// <summary>
            /// Layout: vp is 0, 0, width, height; cam holds position in 0 to 2, look point in 3 to
            /// 5, WMax in 6, WMin in 7, field of view in 8 and up vector in 9 to 11. Note WMax
            /// comes before WMin.
            /// </summary>
            internal void GetCamera(int mapViewID, int[] vp, float[] cam, double[] transform)
            {
                Service.GetCamera(mapViewID, out var width, out var height, out var x,
                    out var y, out var z, out var upX, out var upY, out var upZ, out var lookX, out var lookY,
                    out var lookZ, out var WMin, out var fieldOfView, out var WMax, out var transform_);

                vp[0] = 0;
                vp[1] = 0;
                vp[2] = width;
                vp[3] = height;

                cam[0] = (float)x;
                cam[1] = (float)y;
                cam[2] = (float)z;

                cam[3] = (float)lookX;
                cam[4] = (float)lookY;
                cam[5] = (float)lookZ;

                cam[6] = (float)WMax;
                cam[7] = (float)WMin;
                cam[8] = (float)fieldOfView;

                cam[9] = (float)upX;
                cam[10] = (float)upY;
                cam[11] = (float)upZ;

                // Only the first four transform values are copied. When the service returns no
                // transform, the last one it did return is reused; before any has arrived,
                // transform is left untouched.
                if (transform_ != null)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        transform[j] = transform_[j];
                    }
                    _lastCameraTransform = transform_;
                }
                else if (_lastCameraTransform != null)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        transform[j] = _lastCameraTransform[j];
                    }
                }
            }

            private double[] _lastCameraTransform;

            internal void SetEnabled(int mapViewID, long shapeHandle, bool enabled)
            {
                Service.SetEnabled(mapViewID, shapeHandle, enabled);
            }

            internal void SetHandle(int mapViewID, long shapeHandle, float x, float y, float z, float s)
            {
                Service.SetHandle(mapViewID, shapeHandle, x, y, z, s);
            }

            internal void SetPoints(int mapViewID, long shapeHandle, float[] points)
            {
                Service.SetPoints(mapViewID, shapeHandle, points);
            }

            internal void AddMaterial(int mapViewID, int materialID, byte[] buffer, int width, int height, int bpp, bool isJPEG)
            {
                Service.SetMaterial(mapViewID, materialID, buffer, width, height, bpp, isJPEG);
            }

            internal void AddMaterial(int mapViewID, int id, int red255, int green255, int blue255, int alpha100)
            {
                Service.SetMaterialColor(mapViewID, id, red255, green255, blue255, alpha100);
            }

            internal void SetShape(int mapViewID, long shapeHandle, int[] indexes, float[] edges, float[] positions, float[][] trianglesJagged,
                int[] materials, bool hasTextureCoords, bool closedPolygon,
                int[] selectedFaceIndices, int[] selectedEdgeIndices, int[] selectedVertexIndices,bool updateForSnapping)
            {
                // Strip lengths in order, 0 for a null entry, plus all strip floats joined into
                // one array, so the receiver can split the merged array by these lengths. Strips
                // of 3, 0 and 6 floats give ranges 3, 0, 6 and 9 merged floats.
                var rangeTriStrips = EditUtil.Safe(trianglesJagged).Select(f => f != null ? f.Length : 0 ).ToArray();
                var trianglesMerged = EditUtil.SkipDefault(trianglesJagged).SelectMany(x => x).ToArray();

                Service.SetShape(mapViewID, shapeHandle, 
                    indexes, edges, positions, rangeTriStrips, trianglesMerged, 
                        materials, hasTextureCoords, closedPolygon,
                    selectedFaceIndices, selectedEdgeIndices, selectedVertexIndices,updateForSnapping);
            }

            internal void SetStyle(int mapViewID, long shapeHandle, int style)
            {
                Service.SetStyle(mapViewID, shapeHandle, style);
            }

            /// <summary>
            /// Only the cursor position reaches the native snap; snapTypes_ decides which snap
            /// types get an overlay.
            /// </summary>
            internal ViewSnapResult SnapClientToWorld(Editor3DState est, int mapViewID, Point cursor2D, uint snapTypes_)
            {
                Service.SnapClientToWorld(mapViewID, cursor2D.X, cursor2D.Y, out var data);

                // SHAPE and GUIDE always get an overlay.
                var snapTypesToOverlay = new HashSet<SnapType>(){SnapType.SHAPE,SnapType.GUIDE};
                foreach (SnapType k in Enum.GetValues<SnapType>().Cast<SnapType>())
                {
                    // A type is added when any of its bits is set in the mask; a type whose value
                    // is 0 can never be added by this test.
                    if ((snapTypes_ & (uint)(int)k) != 0)
                    {
                        snapTypesToOverlay.Add(k);
                    }
                }

                return new ViewSnapResult(est, data, snapTypesToOverlay);
            }

            internal void TransformCoords(int mapViewID, double[] flatCoords, bool globalZUp2localYUp)
            {
                Service.TransformCoords(mapViewID, flatCoords, globalZUp2localYUp);
            }

            internal void SetMultipatchLocation(int mapViewID, double x, double y, double z)
            {
                Service.SetMultipatchLocation(mapViewID, x, y, z);
            }

            internal double ConvertDistanceToMapUnits(int mapViewID, double xx, double yy, double zz, double pixelDistance)
            {
                return Service.ConvertDistanceToMapUnits(mapViewID, xx, yy, zz, pixelDistance);
            }

            internal void SetHandleScale(int mapViewID, float scale)
            {
                Service.SetHandleScale(mapViewID, scale);
            }

            internal bool IsStereoMode(int mapViewID)
            {
                Service.IsStereoMode(mapViewID, out var ret);
                return ret;
            }

            internal void WorldToClient(int mapViewID, double worldX, double worldY, double worldZ, out int cx, out int cy)
            {
                Service.WorldToClient(mapViewID, worldX, worldY, worldZ, out cx, out cy);
            }

            internal void ClientToWorld(int mapViewID, int cx, int cy, out double worldX, out double worldY, out double worldZ)
            {
                Service.ClientToWorld(mapViewID, cx, cy, out worldX, out worldY, out worldZ);
            }

            internal bool Get_ZPlaneHistoryEnabled(int mapViewID)
            {
                return Service.get_ZPlaneHistoryEnabled(mapViewID);
            }

            internal void Put_ZPlaneHistoryEnabled(int mapViewID, bool enabled)
            {
                Service.put_ZPlaneHistoryEnabled(mapViewID, enabled);
            }

            internal void ClearZPlaneHistory(int mapViewID)
            {
                Service.ClearZPlaneHistory(mapViewID);
            }

            internal void SetSnapOverlay(int mapViewID, Point client, SnapType snapType)
            {
                Service.SetSnapOverlay(mapViewID, client, snapType);
            }
        }

        /// <summary>
        /// Euclidean length of a vector; 3, 4, 0 gives 5.
        /// </summary>
        private static double Distance(double x, double y, double z)
        {
            return Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>
        /// Returns the sign of the largest-magnitude component, checking z, then y, then x, so ties
        /// go to z. For 1, -3, 3 the result is +1 from z; for 2, -5, 1 it is -1 from y. All zeros
        /// give 0, and the passed sign is returned only when no comparison matches, as with NaN
        /// input.
        /// </summary>
        private static float Calc_sign(double x, double y, double z, float sign)
        {
            double MAX = Math.Max(Math.Max(Math.Abs(x), Math.Abs(y)), Math.Abs(z));

            if (Math.Abs(z) == MAX)
            {
                return Math.Sign(z);
            }
            if (Math.Abs(y) == MAX)
            {
                return Math.Sign(y);
            }
            if (Math.Abs(x) == MAX)
            {
                return Math.Sign(x);
            }

            return sign;
        }

        private static float Calc_sign(Tuple<double, double, double> p, float sign)
        {
            return Calc_sign(p.Item1, p.Item2, p.Item3, sign);
        }

        /// <summary>
        /// Copies the point into an array, lets the service transform it in place and returns the
        /// three transformed values.
        /// </summary>
        private Tuple<double, double, double> Translate(double x, double y, double z, bool globalZUp2localYUp)
        {
            double[] coords = new double[] {x, y, z};

            TransformCoords(
                coords,
                globalZUp2localYUp);

            return Tuple.Create ( coords[0],coords[1],coords[2] );
            
        }


        private Tuple<double, double, double> Translate(float x, float y, float z, bool globalZUp2localYUp)
        {
            return this.Translate((double)x, (double)y, (double)z, globalZUp2localYUp);
        }

        /// <summary>
        /// Transformed end point recorded when a push-pull starts; the vertex display of a move
        /// starts from it.
        /// </summary>
        private Tuple<double, double, double> _lastBegin;

        /// <summary>
        /// Turns one cursor report from a tool into parent state: vertex display for moves, signed
        /// pull distance for horizontal slides, sketch distance while sketching, and the angle. Any
        /// exception is reported as a message instead of being thrown.
        /// </summary>
        internal void ToolCursorInfo(AbstractTool tool,
                        float x, float y, float z,
                        float dx, float dy, float dz,
                        float theta, int type)
        {
            try
            {
                // Both the start and the end point are transformed with globalZUp2localYUp false.
                var begin = Translate(x, y, z, false);

                {
                    if (this._parent == null)
                    {
                        return;
                    }

                    var mt = tool as MoveTool;
                    var isMove = mt != null;
                    _isMove = isMove;

                    {
                        var end = Translate(x + dx, y + dy, z + dz, false);

                        // The distance comes from the raw delta, not from the transformed points;
                        // a delta of 3, 4, 0 gives 5.
                        double distance = Distance(dx, dy, dz);
                        float deg = theta;

                        // The transformed end point of a start report is kept for later move
                        // handling.
                        if (type == Tool.TYPE_PUSH_PULL_START)
                        {
                            _lastBegin = end;
                        }

                        // Type 5 from a MoveTool, while not already updating, turns vertex display
                        // on. It returns early, so distance, sketch state and angle are not
                        // updated for this report.
                        if (isMove && (type == 5) && !_updatingShowVertices)
                        {
                              _parent._moveTool = mt;
                            _parent._updatingShowVertices = true;
                            _updatingShowVertices = true;

                            if (_lastBegin != null)
                            {
                                // r shows vertices at a point and passes r2 as the callback. When
                                // the parent calls back, a NaN coordinate keeps the previous
                                // value, the location is set and r re-arms at the new point; a
                                // callback of NaN, 5, 2 from 1, 1, 1 moves to 1, 5, 2.
                                void r(double x1, double y1, double z1)
                                {
                                    void r2(double x2, double y2, double z2)
                                    {
                                        double xf = df(x2, x1), yf = df(y2, y1), zf = df(z2, z1);
                                        _parent!.SetLocation(xf, yf, zf, x1, y1, z1);
                                        r(xf, yf, zf);
                                    }
                                    _parent.SetShowVertices(true, x1, y1, z1, r2);
                                }

                                 r(_lastBegin.Item1, _lastBegin.Item2, _lastBegin.Item3);
                            }
                            return;
                        }
                        else if (isMove && (type == Tool.TYPE_PUSH_PULL_MOVE_POSFEATURE))
                        {
                            _parent._updatingShowVertices = false;
                            _updatingShowVertices = false;
                            // Turns vertex display off with a callback that does nothing, and
                            // returns before the distance and state updates.
                            _parent.SetShowVertices(false, 0, 0, 0, (x, y, z) => { });
                            return;
                        }
                        else
                        {
                            // While vertex display is active, any nonzero move re-arms it at the
                            // new end point and then falls through to the updates below.
                            if (_updatingShowVertices && distance > 0)
                            {
                                void r(double x1, double y1, double z1)
                                {
                                    void r2(double x2, double y2, double z2)
                                    {
                                        double xf = df(x2, x1), yf = df(y2, y1), zf = df(z2, z1);
                                        _parent!.SetLocation(xf, yf, zf, x1, y1, z1);
                                        r(xf, yf, zf);
                                    }
                                    _parent.SetShowVertices(true, x1, y1, z1, r2);
                                }

                                r(end.Item1, end.Item2, end.Item3);
                            }
                        }

                        if (type == Tool.TYPE_PUSH_PULL_HORIZONTAL_SLIDE)
                        {
                            // The slide direction comes from the sign of theta, and a theta of 0
                            // counts as +1.
                            float sign = Math.Sign(theta);
                            if (sign == 0)
                            {
                                sign = 1;
                            }
                            // With the move cursor, the cursor is applied again only when the sign
                            // flips. Any other cursor resets the remembered sign to 0, so the next
                            // switch back to the move cursor re-applies it.
                            if (_cursor == Tool.CURSOR_PUSH_PULL_MOVE && _lastSign != sign)
                            {
                                SetCursor(_cursor);
                                _lastSign = sign;
                            }
                            else if (_cursor != Tool.CURSOR_PUSH_PULL_MOVE)
                            {
                                _lastSign = 0;
                            }
                            // For movement along an axis, the sign instead comes from the delta
                            // rotated by minus the grid angle. With a grid angle of pi/2, a delta
                            // of 0, 2, 0 rotates to 2, 0, 0, so the sign is +1.
                            if (_cursor == Tool.CURSOR_PUSH_PULL_MOVE_ALONG_AXIS)
                            {
                                var diff = Tuple.Create(end.Item1 - begin.Item1, end.Item2 - begin.Item2, end.Item3 - begin.Item3);

                                var rad = _parent._gridAngleRad;

                                var horizDist = Math.Sqrt(diff.Item1 * diff.Item1 + diff.Item2 * diff.Item2);

                                double cos = Math.Cos(-rad);
                                double sin = Math.Sin(-rad);

                                var diff2 = Tuple.Create(cos * diff.Item1 - sin * diff.Item2, sin * diff.Item1 + cos * diff.Item2, diff.Item3);

                                sign = Calc_sign(diff2, sign);
                            }
                            // The pull distance is signed; a distance of 5 pushed the other way is
                            // -5.
                            _parent._pullDistance = sign * distance;
                            _parent.SetPushPullState(true);
                            _sketching = false;
                        }
                        else
                        {
                            // Sketching starts at a start report and ends at an end report, so it
                            // persists across the reports in between. Outside a slide the pull
                            // distance is NaN and push-pull state is off.
                            if (type == Tool.TYPE_PUSH_PULL_START)
                            {
                                _sketching = true;
                            }
                            if (type == Tool.TYPE_PUSH_PULL_END)
                            {
                                _sketching = false;
                            }

                            _parent._pullDistance = Double.NaN;
                            _parent.SetPushPullState(false);
                        }

                        // NaN marks that no sketch distance is current.
                        if (_sketching)
                        {
                            _parent._currentDistance = distance;
                            _parent.SetSketchState(true);
                        }
                        else
                        {
                            _parent._currentDistance = Double.NaN;
                            _parent.SetSketchState(false);
                        }

                        _parent._currentAngle = deg;
                    }
                }
            }
            catch (Exception e)
            {
                // The message text is shown, and the remaining updates for this report are
                // skipped.
                EditUtil.MessageError(e.Message);
            }
        }

        private bool _sketching;
        private bool _updatingShowVertices;
        private bool _isMove;
        private float _lastSign;

        /// <summary>
        /// Input and result of the last ground-distance query, kept to skip repeat calls.
        /// </summary>
        private float lastDistanceToGround;
        private float[] lastDistanceToGroundLocals = Array.Empty<float>();

        /// <summary>
        /// Transformed maximum distance to ground for a flat coordinate array.
        /// </summary>
        internal float MaxDistanceToGround(float[] locals)
        {
            // When ArrayUtilities.Equals reports the input equal to the previous one, the cached
            // result is returned without calling the tool thread.
            if (ArrayUtilities.Equals(locals, this.lastDistanceToGroundLocals)) return this.lastDistanceToGround;

            float result = 0;
            // The transform and the parent's callback run on the tool thread, and this call blocks
            // until they finish; a missing callback gives 0.
            this.RunOnToolThreadSync(() =>
            {
                var coords = ArrayUtilities.ToDoubleArray(locals);
                this.TransformCoords(coords, false);

                result = (float)(this._parent._cb.MaxDistanceToGround?.Invoke(coords) ?? 0);
            });
            // Only the reference to locals is stored, and it is compared on the next call.
            this.lastDistanceToGroundLocals = locals;
            this.lastDistanceToGround = result;
            return result;
        }

        internal static void WriteLine(object a)
        {
        }

        internal static void Write(object a)
        {
        }

        /// <summary>
        /// With no parent, normals display falls back to -2 and normal length to 5; the same values
        /// are passed as the parent's defaults.
        /// </summary>
        internal void UpdateConfiguration(Editor3DState est)
        {
            est.ShowNormals = _parent?.GetConfig<int>(Editor3DConfigKey.SHOW_NORMALS, -2, false) ?? -2;
            est.NormalsLength = _parent?.GetConfig<float>(Editor3DConfigKey.NORMALS_LENGTH, 5f, false) ?? 5f;
        }

        /// <summary>
        /// With no parent the default is returned and reset has no effect.
        /// </summary>
        internal T GetConfig<T>(Editor3DConfigKey key, T defaultValue, bool reset)
        {
            return _parent != null ? _parent.GetConfig<T>(key, defaultValue, reset) : defaultValue;
        }

        /// <summary>
        /// Reads and writes go to the service each time; nothing is cached here.
        /// </summary>
        internal bool ZPlaneHistoryEnabled
        {
            get
            {
                return Service.Get_ZPlaneHistoryEnabled(MapViewID);
            }
            set
            {
                Service.Put_ZPlaneHistoryEnabled(MapViewID, value);
            }
        }

        internal void ClearZPlaneHistory()
        {
            Service.ClearZPlaneHistory(MapViewID);
        }

        /// <summary>
        /// Returns a unless it is NaN, in which case b; df of NaN and 3 is 3, df of 2 and 3 is 2.
        /// </summary>
        internal static double df(double a, double b)
        {
            return !double.IsNaN(a) ? a : b;
        }
    }
}
