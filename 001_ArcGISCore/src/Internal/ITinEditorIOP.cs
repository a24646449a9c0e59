/*
 * Declares a COM interface for building and editing a TIN through a native editor handle. An
 * editor handle can be initialized with an envelope buffer and a spatial reference, or a new one
 * can be created from an existing TIN handle. It then receives points, geometries or feature class
 * contents, along with node, edge and triangle edits addressed by integer index. StartEditing and
 * StopEditing each return a bool, and edits are persisted through SaveEdits or SaveTinToFile.
 */
using ArcGIS.Core.Internal.Geometry;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("CE3A475C-1BDB-4C8F-8FDC-14903A514218")]
  internal interface ITinEditorIOP
  {
    /// <summary>
    /// The SpatialReferenceTiny, wkt and vWkt triple recurs in SetSpatialReference, AddPointZ and
    /// AddGeometry, so each call that takes coordinates carries its own spatial reference.
    /// </summary>
    void TinEditor_Init(IntPtr tinEditorHandle, byte[] envelopeBuffer, bool envIsKnownSimple, SpatialReferenceTiny srTiny,
       string wkt, string vWkt);
    IntPtr TinEditor_CreateFromTin(IntPtr tinHandle);
    void TinEditor_SetSpatialReference(IntPtr tinEditorHandle, SpatialReferenceTiny srTiny, string wkt, string vWkt);
    void TinEditor_SetToConstrainedDelaunay(IntPtr tinEditorHandle);
    /// <summary>
    /// The source rows, height field and tag field are all given as handles, and the surface type
    /// is passed as a plain int.
    /// </summary>
    void TinEditor_AddFromFeatureClass(IntPtr tinEditorHandle, IntPtr featureClassHandle, IntPtr queryFilterHandle,
       IntPtr heightFieldHandle, IntPtr tagFieldHandle, int tinSurfaceType);
    int TinEditor_AddPointZ(IntPtr tinEditorHandle, Coordinate coordinate, SpatialReferenceTiny srTiny, string wkt, string vWkt, int tagValue);
    /// <summary>
    /// Geometry arrives as a serialized byte buffer, described by the isEnv and isKnownSimple
    /// flags. The z value and the addShapeZ flag are passed alongside the tag value.
    /// </summary>
    void TinEditor_AddGeometry(IntPtr tinEditorHandle, byte[] geometryBuffer, SpatialReferenceTiny srTiny, string wkt,
       string vWkt, bool isEnv, bool isKnownSimple, int tinSurfaceType, int tagValue, double z, bool addShapeZ);
    void TinEditor_SetEdgeTagValue(IntPtr tinEditorHandle, int index, int tagValue);
    void TinEditor_SetEdgeType(IntPtr tinEditorHandle, int index, int edgeType);
    void TinEditor_DeleteEdgeTagValues(IntPtr tinEditorHandle);
    void TinEditor_SetTriangleTagValue(IntPtr tinEditorHandle, int index, int tagValue);
    void TinEditor_DeleteTriangleTagValues(IntPtr tinEditorHandle);
    void TinEditor_SetTriangleInsideDataArea(IntPtr tinEditorHandle, int index);
    void TinEditor_SetTriangleOutsideDataArea(IntPtr tinEditorHandle, int index);
    void TinEditor_SetNodeTagValue(IntPtr tinEditorHandle, int index, int tagValue);
    void TinEditor_SetNodeZ(IntPtr tinEditorHandle, int index, double zValue);
    void TinEditor_DeleteNode(IntPtr tinEditorHandle, int index);
    void TinEditor_DeleteNodesOutsideDataArea(IntPtr tinEditorHandle);
    void TinEditor_DeleteNodeTagValues(IntPtr tinEditorHandle);
    bool TinEditor_StartEditing(IntPtr tinEditorHandle);
    /// <summary>
    /// The out flag throwTinException is a second result, separate from the bool return value, so a
    /// wrapper has to inspect both.
    /// </summary>
    bool TinEditor_StopEditing(IntPtr tinEditorHandle, bool saveEdits, out bool throwTinException);
    void TinEditor_SaveEdits(IntPtr tinEditorHandle);
    void TinEditor_SaveTinToFile(IntPtr tinEditorHandle, string outputTinPath, bool overwrite);
  }
}
