/*
 * Declares three COM interfaces through which managed code reaches native geometry operations,
 * coordinate transformations and geometry construction, each bound by its interface GUID and
 * called through IUnknown. Native objects cross the boundary as pointer-sized handles (IntPtr or
 * nint). Geometry data travels as byte buffers paired with a knownSimple flag, as strings, as
 * coordinate structs, or as parallel arrays of wkids, wkts and direction flags. Spatial references
 * go in as a SpatialReferenceTiny plus WKT strings and come back as SpatialReferenceProperties.
 * With ComImport, each member binds to a vtable slot by its declaration order, so that order is a
 * contract with the native side.
 */
using System;
using System.ComponentModel;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using System.Runtime.Versioning;

namespace ArcGIS.Core.Internal
{
    #region IGeographicTransformationIOP Interface
    /// <summary>
    /// EditorBrowsable Never hides the interface from IntelliSense, and with no access modifier it
    /// is internal. The Guid must match an IID that the native object answers in QueryInterface;
    /// otherwise casting the COM object to this interface throws InvalidCastException. No member
    /// sets PreserveSig, so the marshaler turns a failing HRESULT into an exception, and the
    /// declared return value is the native call's final [out, retval] argument.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3B7F9DC7-D998-4C89-8766-92F0939C44F5")]
    interface IGeographicTransformationIOP
    {
        /// <summary>
        /// Handles go in and out as raw IntPtr. The runtime never AddRefs, releases or frees a raw
        /// IntPtr, so each handle returned here has to be released under whatever rule the native
        /// side defines.
        /// </summary>
        Int32 GetDTTypeFromHandle(IntPtr dtHandle);
        /// <summary>
        /// CreateGT and CreateHV take a WKT string and a wkid in the same call. By default, COM
        /// interop marshals strings as BSTR, and a null string arrives as a null BSTR.
        /// </summary>
        IntPtr CreateGT(String wkt, Int32 wkid);
        IntPtr CreateHV(String wkt, Int32 wkid);
        /// <summary>
        /// Each of these calls gives back one handle as its return value and one or more handles
        /// through out IntPtr parameters. The forward flag picks which direction the handles are
        /// read for.
        /// </summary>
        IntPtr GetSRFromGT(IntPtr gtHandle, Boolean forward, out IntPtr srIn);
        IntPtr GetSRFromHV(IntPtr gtHandle, Boolean forward, out IntPtr srIn, out IntPtr srOut, out IntPtr vcsIn);
        Int32 GetDTElementCount(IntPtr dtHandle);
        /// <summary>
        /// The Int32 here is the method's declared result, not the HRESULT. The element itself
        /// comes back through outDTElement, and its step argument is read against the same dtHandle
        /// that GetDTElementCount inspects.
        /// </summary>
        Int32 GetDTElement(IntPtr dtHandle, Int32 step, out IntPtr outDTElement);
        /// <summary>
        /// The three out strings come back as BSTRs that the marshaler copies into managed strings
        /// and frees. The caller only ever sees managed copies.
        /// </summary>
        Int32 GetDTInfoFromHandle(IntPtr aoHandle, out String name, out String wkt, out String gridName);
        String GetGridNameFromHandle(IntPtr aoHandle);
        /// <summary>
        /// dthandles is marked LPArray and [In], so it goes over as a C-style pointer to a block of
        /// handles and is never copied back. forwards has no MarshalAs and goes over as a
        /// SAFEARRAY, the default for arrays on COM interface methods. count is passed alongside
        /// explicitly.
        /// </summary>
        IntPtr CreateCGT(IntPtr SRIn, IntPtr SROut, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IntPtr[] dthandles, Int32 count, Boolean[] forwards);
        IntPtr CreateCHV(IntPtr SRIn, IntPtr SROut, IntPtr VCSIn, IntPtr VCSOut, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IntPtr[] dthandles, Int32 count, Boolean[] forwards);

        /// <summary>
        /// GetGTInfoFromWkid and GetGTInfoFromWkt mirror each other. One takes a wkid and returns
        /// name and wkt; the other takes a wkt and returns name and wkid. Both return the input and
        /// output spatial reference properties for the direction that transformForward selects.
        /// </summary>
        void GetGTInfoFromWkid(Int32 wkid, Boolean transformForward, out String name, out String wkt, out SpatialReferenceProperties inSrProps, out SpatialReferenceProperties outSrProps);
        void GetGTInfoFromWkt(String wkt, Boolean transformForward, out String name, out Int32 wkid, out SpatialReferenceProperties inSrProps, out SpatialReferenceProperties outSrProps);
        void GetGTSRInfo(Int32 gtWkid, String gtWkt, Boolean transformForward, out SpatialReferenceProperties inSrProps, out SpatialReferenceProperties outSrProps);
        /// <summary>
        /// Both spatial references are passed as a SpatialReferenceTiny plus WKT, and the single
        /// result comes back as a WKT string.
        /// </summary>
        void GetGTInfoForNull(SpatialReferenceTiny srTinyInput, String wktInput,
            SpatialReferenceTiny srTinyOutput, String wktOutput, Boolean transformForward, out String wkt);
        /// <summary>
        /// wkids, wkts and isForwards marshal as three separate SAFEARRAYs with no count argument.
        /// The native side learns each length only from the array bounds, so callers must keep the
        /// three aligned index by index.
        /// </summary>
        void GetCompositeGTSpatialReferences(Int32[] wkids, String[] wkts, Boolean[] isForwards,
            out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);
        /// <summary>
        /// extentOfInterest is a geometry byte buffer with its extentIsKnownSimple flag, the same
        /// buffer-plus-flag convention the geometry engine calls use. The four out arrays come back
        /// as new managed arrays copied from native SAFEARRAYs.
        /// </summary>
        void GetTransformInfoFromSpatialReferences(SpatialReferenceTiny srTiny1, String wkt1, String vWkt1,
            SpatialReferenceTiny srTiny2, String wkt2, String vWkt2, Int32 transformType, Byte[] extentOfInterest, Boolean extentIsKnownSimple, out String[] wkts, out String[] names, out Int32[] wkids, out Boolean[] isForwards);
        /// <summary>
        /// This is the handle-based counterpart of the call above. It takes native spatial
        /// reference handles, receives the extent as four doubles instead of a buffer, and returns
        /// the transformation through transOut.
        /// </summary>
        Int32 GetTransformationFromSpatialReferences(IntPtr srIn, IntPtr srOut, Int32 transformType,
            Double xmin, Double ymin, Double xmax, Double ymax, out IntPtr transOut);

        /// <summary>
        /// These mirror the two calls above, with no extent argument.
        /// </summary>
        void GetTransformInfoFromEnvironment(SpatialReferenceTiny srTiny1, String wkt1, String vWkt1,
            SpatialReferenceTiny srTiny2, String wkt2, String vWkt2, Int32 transformType, out String[] wkts, out String[] names, out Int32[] wkids, out Boolean[] isForwards);
        Int32 GetTransformationFromEnvironment(IntPtr srIn, IntPtr srOut, Int32 transformType, out IntPtr transOut);
        /// <summary>
        /// numResults and the extent buffer are passed in, and the results come back only as
        /// strings in wkidStrings.
        /// </summary>
        void GetTransformWkidStringList(SpatialReferenceTiny srTiny1, String wkt1, String vWkt1,
            SpatialReferenceTiny srTiny2, String wkt2, String vWkt2, Int32 transformType, Int32 numResults, Byte[] extentOfInterest, Boolean extentIsKnownSimple,
            out String[] wkidStrings);

        /// <summary>
        /// These HV calls repeat the GT info pattern: a wkid-or-wkt lookup in each direction, plus
        /// a composite call built from parallel arrays.
        /// </summary>
        void GetHVDatumInfoFromWkid(Int32 wkid, Boolean transformForward, out String name, out String wkt,
            out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);
        void GetHVDatumInfoFromWkt(String wkt, Boolean transformForward, out String name, out Int32 wkid,
            out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);
        void GetHVCompositeSpatialReferences(Int32[] hvWkids, String[] hvWkts, Boolean[] isForwards,
            out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);

        /// <summary>
        /// HVCompositeToXML also takes the input and output spatial references, each as tiny, WKT
        /// and vertical WKT. HVCompositeToXMLNoSR takes only the three parallel arrays.
        /// </summary>
        String HVCompositeToXML(Int32[] hvWkids, String[] hvWkts, Boolean[] isForwards,
            SpatialReferenceTiny inputSRTiny, String inputWkt, String inputVCSWkt,
            SpatialReferenceTiny outputSRTiny, String outputWkt, String outputVCSWkt);
        String HVCompositeToXMLNoSR(Int32[] hvWkids, String[] hvWkts, Boolean[] isForwards);

        /// <summary>
        /// This is the reverse of the XML export. It returns the same parallel arrays plus names
        /// and both sets of spatial reference properties.
        /// </summary>
        void XMLToHVComposite(string xml, out int[] hvWkids, out string[] hvWkts, out string[] hvNames,
            out bool[] isForward, out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);
        /// <summary>
        /// The vertical coordinate systems are given here as a wkid plus WKT, not as a
        /// SpatialReferenceTiny.
        /// </summary>
        String VerticalTransformToXML(Int32[] hvWkids, String[] hvWkts, Boolean[] isForwards,
            Int32 inputVCSWkid, String inputVCSWkt, Int32 outputVCSWkid, String outputVCSWkt);

        /// <summary>
        /// The export call takes an isVertical flag. The import call has no such flag, and reports
        /// through its Boolean result instead of a void return.
        /// </summary>
        String DatumTransformationToJson(
            Int32[] wkids, String[] wkts, Boolean[] isForwards, Boolean isVertical);
        Boolean DatumTransformationFromJson(
            String json, out Int32[] wkids, out String[] wkts, out String[] names, out Boolean[] isForward,
            out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);
        /// <summary>
        /// The stream is passed as a COM IStream. A managed object implementing
        /// System.Runtime.InteropServices.ComTypes.IStream reaches the native side through a COM
        /// callable wrapper. Loading reports isComposite, while saving also takes isVertical and
        /// both spatial references.
        /// </summary>
        Boolean LoadDatumTransformationFromStream(
            [MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream stream,
            out Int32[] wkids, out String[] wkts, out String[] names, out Boolean[] isForward, out Boolean isComposite,
            out SpatialReferenceProperties inputSRProps, out SpatialReferenceProperties outputSRProps);
        void SaveDatumTransformationToStream(Int32[] wkids, String[] wkts, Boolean[] isForwards, Boolean isComposite,
            SpatialReferenceTiny inputSRTiny, String inputWKT, String inputVWKT, 
            SpatialReferenceTiny outputSRTiny, String outputWKT, String outputVWKT, Boolean isVertical,
            [MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream stream);

        /// <summary>
        /// This takes the transformation name, grid file name, type and both spatial references. It
        /// returns the result as WKT, alongside an Int32 result value.
        /// </summary>
        Int32 GetGridTransformationInfo(
            String name, String gridFileName, Int32 transformationType,
            SpatialReferenceTiny inputSRTiny, String inputWKT, String inputVWKT,
            SpatialReferenceTiny outputSRTiny, String outputWKT, String outputVWKT, Boolean transformForward, out String wkt);
    }

    #endregion // IGeographicTransformationIOP
    #region IGeometryEngineIOP Interface
    /// <summary>
    /// This interface is explicitly internal and uses nint for handles. nint and IntPtr are the
    /// same pointer-sized type at run time, so handles from the other interfaces can be passed here
    /// unchanged; nothing in the type system separates one kind of handle from another.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B2BC7A76-3C40-4587-B682-E66447FB8CD8")]
    internal interface IGeometryEngineIOP
    {
        /// <summary>
        /// Most methods take geometry handles and return either a new handle (nint) or a value
        /// result: a Double, a Boolean (marshaled as VARIANT_BOOL by default in COM interop), or a
        /// Coordinate struct returned by value.
        /// </summary>
        Double GEArea(nint geometry);
        nint GEAutoComplete(nint geometryHandle1, nint geometryHandle2);
        nint GEBoundary(nint geometryHandle);
        nint GEBuffer(nint geometryHandle, Double distance);
        /// <summary>
        /// The Array variants pass handles as nint[] with no MarshalAs, so they travel as a
        /// SAFEARRAY. The spatial reference travels as its own handle beside them.
        /// </summary>
        nint GEBufferArray(nint[] geometryHandles, nint srHandle, Double distance);
        nint GECalculateNonSimpleMs(nint geometryHandle, Double defaultMValue);
        nint GECalculateNonSimpleZs(nint geometryHandle, Double defaultZValue);
        nint GECalibrateByDistance(nint inHandle, nint multipointHandle, Int32 updateHow, Boolean ignoreGaps, Double cutOffDistance);
        nint GECalibrateByMs(nint inHandle, nint multipointHandle, Int32 updateHow, Double cutOffDistance);
        Coordinate GECentroid(nint geometryHandle);
        nint GEClip(nint geometryHandle1, nint geometryHandle2);
        nint GEConstructGeodesicEllipse(Int32 outputType, nint srHandle, Coordinate2D centerPt, Double semiAxis1, Double semiAxis2, Double majorAxisDirection, UInt32 pointCount);
        nint GEConstructGeodesicSector(Int32 outputType, nint srHandle, Coordinate2D centerPt, Double semiAxis1, Double semiAxis2, Double majorAxisDirection, Double startDirection,
            Double sweepAngle, UInt32 arcPointCount, UInt32 radiusPointCount);
        nint GEConstructGeodeticLineFromDistance(Int32 geodeticLineType, Coordinate fromCoord, nint srHandle, Double length,
            Double azimuth, Int32 unitId, Int32 densifyMethod, Double densificationFactor);
        nint GEConstructGeodeticLineFromPoints(Int32 geodeticLineType, Coordinate fromCoord, Coordinate toCoord,
            nint srHandle, Int32 unitId, Int32 densifyMethod, Double densificationFactor);
        nint GEConstructMultipatchExtrude(nint geometryHandle, Double zOffset, Boolean isAbsolute);
        nint GEConstructMultipatchExtrudeAlongLine(nint geometryHandle, Coordinate3D fromCoord, Coordinate3D toCoord);
        nint GEConstructMultipatchExtrudeAlongVector3D(nint geometryHandle, Coordinate3D coord);
        nint GEConstructMultipatchExtrudeFromToZ(nint geometryHandle, Double fromZ, Double toZ);
        nint GEConstructPolygonsFromPolylines(nint[] handles, nint srHandle);
        /// <summary>
        /// Argument order is significant for the asymmetric predicates such as GEContains and
        /// GEWithin: the first handle is tested against the second.
        /// </summary>
        Boolean GEContains(nint aoGeometry1, nint aoGeometry2);
        nint GEConvexHull(nint geometryHandle);
        Boolean GECrosses(nint aoGeometry1, nint aoGeometry2);
        nint GECut(nint cutteeHandle, nint cutterHandle, Boolean considerTouch);
        nint GEDensifyByAngle(nint geometryHandle, Double maxAngleDeviation);
        nint GEDensifyByDeviation(nint geometryHandle, Double maxDeviation);
        nint GEDensifyByLength(nint geometryHandle, Boolean use3D, Double maxSegmentLength);
        nint GEDifference(nint geometryHandle1, nint geometryHandle2);
        Boolean GEDisjoint(nint aoGeometry1, nint aoGeometry2);
        Boolean GEDisjoint3D(nint geometryHandle1, nint geometryHandle2);
        Double GEDistance(nint geometryHandle1, nint geometryHandle2);
        Double GEDistance3D(nint geometryHandle1, nint geometryHandle2);
        Boolean GEEquals(nint aoGeometry1, nint aoGeometry2);
        /// <summary>
        /// GEExportToEsriShape returns the bytes directly, and GEGetEsriShapeSize reports a size
        /// for the same exportFlags and handle. GEExportToWKB works on a geometry buffer, not a
        /// handle. Its outBuffer is a ref SAFEARRAY, so the marshaler passes the caller's array in
        /// and copies back whatever array the native side leaves.
        /// </summary>
        Byte[] GEExportToEsriShape(Int32 exportFlags, nint geometryHandle);
        String GEExportToJSON(nint geometryHandle, Boolean skipSR);
        void GEExportToWKB(Int32 exportFlags, Byte[] inBuffer, Boolean knownSimple, Boolean isEnv, ref Byte[] outBuffer);
        String GEExportToWKT(Int32 exportFlags, nint geometryHandle);
        nint GEExtend(nint geometryHandle1, nint geometryHandle2, Int32 extendFlags);
        nint GEExtrapolateMs(nint geometryHandle, Int32 extrapolateStyle, Int32 fromPart, Int32 fromPoint, Int32 toPart, Int32 toPoint);
        nint GEGeneralize(nint geometryHandle, Boolean use3D, Double maxDeviation, Boolean removeDegenerateParts, Boolean preserveCurves);
        nint GEGeodesicBuffer(nint geometryHandle, Double distance);
        nint GEGeodesicBufferArray(nint[] handles, nint srHandle, Double distance);
        nint GEGeodesicDensify(nint geometryHandle, Double maxSegmentLength);
        Double GEGeodeticArea(nint geometryHandle, Int32 curveType);
        nint GEGeodeticBuffer(nint geometryHandle, Double distance, Double maxDeviation, Int32 curveType);
        nint GEGeodeticBufferArray(nint[] handles, nint srHandle, Double[] distances, Double maxDeviation, Int32 curveType, Boolean unionResult);
        nint GEGeodeticDensify(nint geometryHandle, Double maxLenOrDev, Int32 curveType, Int32 densifyMethod);
        Double GEGeodeticDistance(nint geometryHandle1, nint geometryHandle2, Int32 curveType);
        Double GEGeodeticDistanceAndAzimuth(Coordinate coord1, Coordinate coord2, nint srHandle, Int32 curveType, out Double azimuth12, out Double azimuth21);
        Double GEGeodeticLength(nint geometryHandle, Int32 curveType);
        nint GEGeodeticMove(nint geometryHandle, Double distance, Double azimuth, Int32 curveType);
        /// <summary>
        /// Returns false or true as its result, with the buffer and its knownSimple flag coming
        /// back through out parameters.
        /// </summary>
        Boolean GEGeometryToBuffer(nint aoGeometry, out Byte[] buffer, out Boolean knownSimple);
        void GEGetCoordinateSystemList(Int32 typeFilter, out Int32[] wkids, out String[] names, out String[] categories);
        Double[] GEGetDistancesAtM(nint geometryHandle, Boolean asRatio, Double m);
        Int32 GEGetEsriShapeSize(Int32 exportFlags, nint geometryHandle);
        void GEGetGeographicTransformationList(out String[] names, out Int32[] wkids, out Int32[] fromSRWkids, out Int32[] toSRWkids);
        /// <summary>
        /// These M queries take a geometry buffer and its knownSimple flag, not a handle.
        /// </summary>
        void GEGetMinMaxM(Byte[] inBuffer, Boolean knownSimple, out Double minM, out Double maxM);
        Int32 GEGetMMonotonic(Byte[] inBuffer, Boolean knownSimple);
        Int32 GEGetMMonotonicity(Byte[] inBuffer, Boolean knownSimple);
        void GEGetMsAtDistance(nint geometryHandle, double distance, bool asRatio, out double m1, out double m2);
        Boolean GEGetNonSimpleReason(nint geometryHandle, Boolean forceIsSimple, out Int32 reason);
        nint GEGetNormalsAtM(nint geometryHandle, Double m, Double length);
        nint GEGetPointsAtM(nint geometryHandle, Double m, Double offset);
        nint GEGetSubCurve3D(nint geometryHandle, Double fromDistance, Double toDistance, Boolean isRatio);
        nint GEGetSubCurve(nint geometryHandle, Double fromDistance, Double toDistance, Boolean isRatio);
        nint GEGetSubCurveBetweenMs(nint geometryHandle, Double fromM, Double toM);
        /// <summary>
        /// This is the Ex form of GEGetSubCurveBetweenMs. It also reports an Int32 detail code for
        /// each end through out parameters.
        /// </summary>
        nint GEGetSubCurveBetweenMsEx(nint geometryHandle, Double fromM, Double toM, out Int32 fromMDetails, out Int32 toMDetails);
        Int32 GEGetWKBSize(Int32 exportFlags, Byte[] inBuffer, Boolean isKnowSimple, Boolean isEnv);
        nint GEGraphicBuffer(nint geometryHandle, Double distance, Int32 joins, Int32 caps, Double miterLimit, Double maxDeviation, Int32 maxVerticesInFullCircle);
        nint GEGraphicBufferArray(nint[] handles, nint srHandle, Double distance, Int32 joins, Int32 caps, Double miterLimit, Double maxDeviation, Int32 maxVerticesInFullCircle);
        nint GEImportFromEsriShape(Int32 importFlags, Byte[] inBuffer);
        /// <summary>
        /// The import calls return a byte buffer plus the knownSimple flag for it, and JSON import
        /// also reports srProps and isEnv. These are the values that later buffer-based calls such
        /// as GEExportToWKB and GEGetWKBSize take back in.
        /// </summary>
        Byte[] GEImportFromJSON(String jsonString, out SpatialReferenceProperties srProps, out Boolean isEnv, out Boolean isKnownSimple);
        Byte[] GEImportFromWKB(Int32 importFlags, Byte[] inBuffer, out Boolean outKnownSimple);
        Byte[] GEImportFromWKT(Int32 importFlags, String wktString, out Boolean isKnownSimple);
        nint GEInsertMAtDistance(nint geometryHandle, Double m, Double distance, Boolean asRatio, Boolean createPart, out Boolean splitHappened, out Int32 newPartIndex, out Int32 newSegmentIndex);
        nint GEInterpolateMsBetween(nint geometryHandle, Int32 fromPart, Int32 fromPoint, Int32 toPart, Int32 toPoint);
        nint GEIntersection(nint geometryHandle1, nint geometryHandle2);
        /// <summary>
        /// GeometryDimensionType is an enum, so it crosses as its underlying integer value.
        /// </summary>
        nint GEIntersectionWithDimension(nint geometryHandle1, nint geometryHandle2, GeometryDimensionType resultDimension);
        Boolean GEIsSimpleAsFeature(nint geometryHandle, Boolean forceIsSimple);
        Boolean GEIsSimpleOGC(nint geometryHandle, Boolean forceIsSimple, out Int32 reason);
        Coordinate GELabelPoint(nint geometryHandle);
        Double GELength3D(nint geometryHandle);
        nint GEMove(nint geometryHandle, Double dx, Double dy);
        nint GEMove3D(nint geometryHandle, Double dx, Double dy, Double dz);
        Coordinate GEMovePointAlongLineWithExtension(nint geometryHandle, Double distanceAlong, Boolean asRatio, Double offset, Int32 extension);
        Coordinate GEMovePointAlongLine3D(nint geometryHandle, Double distanceAlong, Boolean asRatio, Int32 extension);
        nint GEMultipartToSinglePart(nint geometryHandle);
        /// <summary>
        /// Besides the nearest coordinate, this reports the distance, the path and segment indexes,
        /// and the side through out parameters.
        /// </summary>
        Coordinate GENearestPoint(nint geometryHandle, Coordinate point, Boolean is3D,  out Double distance, out Int32 pathIndex, out Int32 segmentIndex, out Boolean isRightSide);
        Coordinate GENearestVertex(nint geometryHandle, Coordinate point, out Double distance, out Int32 pathIndex, out Int32 pointIndex);
        nint GENormalize(nint geometryHandle);
        nint GEOffset(nint geometryHandle, Double distance, Int32 offsetType, Double bevelRatio);
        nint GEOrientByMs(nint geometryHandle);
        Boolean GEOverlaps(nint aoGeometry1, nint aoGeometry2);
        nint GEProject(nint geometry, nint outSr);
        /// <summary>
        /// GEProjectEx takes a transformation handle along with the direction flag and the
        /// isHVTransform flag. GEProject takes only the output spatial reference.
        /// </summary>
        nint GEProjectEx(nint geometry, nint outSr, nint datumTrans, Boolean forward, Boolean isHVTransform);
        nint GEQueryNormal(nint geometryHandle, Int32 extension, Double distanceAlongCurve, Boolean asRatio, Double length);
        Coordinate GEQueryPoint(nint geometryHandle, Int32 extension, Double distanceAlongCurve, Boolean asRatio);
        nint GEQueryPoints(nint geometryHandle, Int32 extension, Double[] distancesAlongCurve, Boolean asRatio);
        /// <summary>
        /// The segment queries take a segment byte buffer with explicit start and end coordinates
        /// and a spatial reference handle, not a geometry handle.
        /// </summary>
        Coordinate GEQueryPointAndDistance(nint geometryHandle, Boolean use3D, Int32 extension, Coordinate inPoint, Boolean asRatio,
            out Double distanceAlongCurve, out Double distanceFromCurve, out Boolean onRightSide);
        Coordinate GEQuerySegmentPoint(byte[] segmentBuffer, Coordinate startCoord, Coordinate endCoord, nint srHandle, Int32 extension, Double distanceAlongCurve, Boolean asRatio);
        nint GEQuerySegmentPoints(byte[] segmentBuffer, Coordinate startCoord, Coordinate endCoord, nint srHandle, Int32 extension, Double[] distancesAlongCurve, Boolean asRatio);
        Coordinate GEQuerySegmentPointAndDistance(byte[] segmentBuffer, Coordinate startCoord, Coordinate endCoord, Boolean use3D, nint srHandle, Int32 extension, Coordinate inPoint, Boolean asRatio,
            out Double distanceAlongCurve, out Double distanceFromCurve, out Boolean onRightSide);
        void GEQueryTangent(nint geometryHandle, Int32 extension, Double distanceAlongCurve, Boolean asRatio, Double length,
            out Coordinate outLineStart, out Coordinate outLineEnd);
        nint GEReflectAboutLine(nint geometryHandle, Coordinate startCoord, Coordinate endCoord);
        /// <summary>
        /// This takes and returns a 3D object handle alongside the geometry. The returned buffer,
        /// outIsKnownSimple and outC3dhandle match the inputs of
        /// IGeometryIOP.HandleFromBufferWith3DObjectHandle.
        /// </summary>
        Byte[] GEReflectAboutLine3DObject(nint geometryHandle, nint c3dhandle, Coordinate startCoord, Coordinate endCoord, out Boolean outIsKnownSimple, out nint outC3dhandle);
        /// <summary>
        /// The Boolean result and the exceptionMsg string both come back from the single native
        /// call.
        /// </summary>
        Boolean GERelate(nint geometryHandle1, nint geometryHandle2, String relateString, out String exceptionMsg);
        nint GEReplaceNaNZs(nint geometryHandle, Double zValue);
        /// <summary>
        /// reshapeHappened comes back through an out parameter next to the returned handle.
        /// </summary>
        nint GEReshape(nint geometryHandle, nint reshaperHandle, out Boolean reshapeHappened);
        nint GEReverseOrientation(nint geometryHandle);
        nint GERotate(nint geometryHandle, Coordinate2D point, Double rotationAngle);
        nint GEScale(nint geometryHandle, Coordinate2D origin, Double sx, Double sy);
        nint GEScale3D(nint geometryHandle, Coordinate3D origin, Double sx, Double sy, Double sz);
        nint GESetAndInterpolateMsBetween(nint geometryHandle, Double fromM, Double toM);
        nint GESetMsAsDistance(nint geometryHandle, Boolean asRatio);
        nint GESetMsAsDistanceWithScaleOffset(nint geometryHandle, Coordinate2D origin, Double scale, Double offset, Boolean ignoreGaps);
        nint GESideBuffer(nint geometryHandle, Double distance, Int32 sideOption, Int32 caps);
        nint GESideBufferArray(nint[] handles, nint srHandle, Double distance, Int32 sideOption, Int32 caps);
        nint GESimplifyAsFeature(nint geometryHandle, Boolean forceSimplify);
        nint GESimplifyOGC(nint geometryHandle, Boolean forceSimplify);
        nint GESimplifyPolyline(nint geometryHandle, Int32 simplifyType, Boolean forceSimplify);
        nint GESlicePolygonIntoBlocks(nint geometryHandle, Int32 numParts, Double angle);
        nint GESlicePolygonIntoStrips(nint geometryHandle, Int32 numParts, Double angle, Double remainderArea);
        nint GESmooth(nint geometryHandle, Double maxDeviation);
        nint GESnapMsToSpatialReference(nint geometryHandle);
        /// <summary>
        /// The split result is reported through out parameters: whether a split happened, plus the
        /// part and segment indexes, next to the returned handle.
        /// </summary>
        nint GESplitAtPoint(nint multipartHandle, nint pointHandle, Boolean projectOnto, Boolean createPart, out Boolean outSplitHappened, out Int32 outPartIndex, out Int32 outSegmentIndex);
        nint GESymmetricDifference(nint geometryHandle1, nint geometryHandle2);
        Boolean GETouches(nint aoGeometry1, nint aoGeometry2);
        /// <summary>
        /// inCoordinates is an LPArray without SizeParamIndex, so the whole managed array is
        /// marshaled as a C pointer and inCoordinatesSize tells the native side how many to read.
        /// outCoordinates is [In][Out] with SizeParamIndex 1, which is inCoordinatesSize. For
        /// example, with 3 input coordinates and inCoordinatesSize 3, outCoordinates needs at least
        /// 3 elements so the copy-back fits.
        /// </summary>
        int GETransform2D([MarshalAs(UnmanagedType.LPArray)] Coordinate2D[] inCoordinates, Int32 inCoordinatesSize, Boolean removeClippedCoordinates,
            nint inputSRHandle, nint outputSRHandle, Int32[] wkids, String[] wkts, Boolean[] forward, [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] Coordinate2D[] outCoordinates);
        /// <summary>
        /// This is the 3D form of GETransform2D, with the same array rules plus a hasVCS flag.
        /// </summary>
        int GETransform3D([MarshalAs(UnmanagedType.LPArray)] Coordinate3D[] inCoordinates, Int32 inCoordinatesSize, Boolean removeClippedCoordinates,
            nint inputSRHandle, nint outputSRHandle, Int32[] wkids, String[] wkts, Boolean[] forward, Boolean hasVCS, [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] Coordinate3D[] outCoordinates);
        nint GEUnion(nint geometryHandle1, nint geometryHandle2);
        /// <summary>
        /// The handles are unioned as a SAFEARRAY and share the single srHandle passed with them.
        /// </summary>
        nint GEUnionArray(nint[] handles, nint srHandle);
        nint GEUpdateAllMsByMs(nint geometryHandle, Coordinate2D origin, Double scale, Double offset, Boolean ignoreGaps);
        /// <summary>
        /// A range is given as a start part and point plus an end part and point, with fromM and
        /// toM and an Int32 updateHow.
        /// </summary>
        nint GEUpdateMsByDistance(nint geometryHandle, Int32 fromPartIndex, Int32 fromPointIndex, Int32 toPartIndex, Int32 toPointIndex, Double fromM, Double toM, Int32 updateHow, Boolean ignoreGaps);
        nint GEUpdateMsByMs(nint geometryHandle, Int32 fromPartIndex, Int32 fromPointIndex, Int32 toPartIndex, Int32 toPointIndex, Double fromM, Double toM, Int32 updateHow);
        nint GEWeed(nint geometryHandle, Double maxDeviation);
        Boolean GEWithin(nint aoGeometry1, nint aoGeometry2);
    }

    #endregion IGeometryEngineIOP Interface

    #region IGeometryIOP Interface
    /// <summary>
    /// This interface has no access modifier, so it is internal, and it handles geometry as IntPtr
    /// values. Its members build, inspect and change native geometries in place, and convert
    /// between handles and byte buffers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("8DDA17F7-BC96-42BF-BEB9-89D6B323D5BB")]
    interface IGeometryIOP
    {
        /// <summary>
        /// GeometryBufferToXML takes a buffer plus its spatial reference as tiny, WKT and vertical
        /// WKT. XMLToGeometryBuffer returns the buffer with srProps, knownSimple and isEnv.
        /// </summary>
        String GeometryBufferToXML(Byte[] buffer, Boolean binary, SpatialReferenceTiny srTiny, String wkt, String vWkt, Boolean isEnv);
        Int32 GetGeometryType(IntPtr handle);
        Byte[] XMLToGeometryBuffer(String XMLString, out SpatialReferenceProperties srProps, out Boolean knownSimple, out Boolean isEnv);
        /// <summary>
        /// The three HandleFromBuffer forms differ only in how the spatial reference is attached:
        /// tiny plus WKT strings, none at all, or an existing native spatial reference handle.
        /// outGeometryType is a plain Int32 chosen by the caller.
        /// </summary>
        IntPtr HandleFromBuffer(Byte[] buffer, SpatialReferenceTiny srTiny, String wkt, String vWkt, Int32 outGeometryType, Boolean knownSimple, Boolean setDefaultZ);
        IntPtr HandleFromBufferWithoutSR(Byte[] buffer, Int32 outGeometryType, Boolean knownSimple, Boolean setDefaultZ);
        IntPtr HandleFromBufferWithNativeSR(Byte[] buffer, IntPtr srAOHandle, Int32 outGeometryType, Boolean knownSimple, Boolean setDefaultZ);
        /// <summary>
        /// This is the reverse of HandleFromBuffer. The buffer comes back with its knownSimple flag
        /// and, in the first form, the spatial reference properties.
        /// </summary>
        Byte[] BufferFromHandle(IntPtr handle, out SpatialReferenceProperties srProps, out Boolean knownSimple);
        Byte[] BufferFromHandleWithoutSR(IntPtr handle, out Boolean knownSimple);
        /// <summary>
        /// A 3D object handle is attached when building from a buffer, and Get3DObjectHandle reads
        /// it back from an existing geometry handle.
        /// </summary>
        IntPtr HandleFromBufferWith3DObjectHandle(Byte[] buffer, IntPtr c3dhandle, SpatialReferenceTiny srTiny, String wkt, String vWkt, Boolean knownSimple, Boolean setDefaultZ);
        IntPtr Get3DObjectHandle(IntPtr handle);
        /// <summary>
        /// The stream is passed as a COM IStream, as in the transformation stream calls.
        /// </summary>
        IntPtr LoadFromStream([MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream stream);
        void SaveToStream(IntPtr handle, [MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream stream);
        /// <summary>
        /// The Set and Get pairs change or read flags on the native geometry in place, so the void
        /// setters return nothing to check.
        /// </summary>
        void SetZAware(IntPtr handle, Boolean zaware);
        Boolean GetZAware(IntPtr handle);
        void SetMAware(IntPtr handle, Boolean maware);
        Boolean GetMAware(IntPtr handle);
        void SetIDAware(IntPtr handle, Boolean idAware);
        Boolean GetIDAware(IntPtr handle);
        Boolean IsEmpty(IntPtr handle);
        void SetEmpty(IntPtr handle);
        void SetSpatialReference(IntPtr handle, SpatialReferenceTiny srTiny, String wkt, String vWkt);
        void GetSpatialReference(IntPtr handle, out SpatialReferenceProperties srProps);
        /// <summary>
        /// These members edit a geometry handle in place. Parts, geometries and segments are added
        /// by handle, with the target index given explicitly.
        /// </summary>
        void AddPart(IntPtr handle, Int32 partIndex, IntPtr partHandle);
        void AddGeometries(IntPtr handle, IntPtr[] geometryHandles, IntPtr srHandle);
        void InsertGeometries(IntPtr handle, Int32 index, IntPtr[] geometryHandles);
        void SetValuesForMapPoint(IntPtr handle, Double x, Double y, Double z, Double m, Int32 id, Boolean hasZ, Boolean hasM, Boolean hasID);
        void ConstructPointForMultipoint(IntPtr handle, Int32 beforePointIndex, Coordinate point);
        /// <summary>
        /// The point arrays are LPArrays with no SizeParamIndex: the marshaler passes the whole
        /// managed array and the native side reads pointArraySize elements. pointArraySize must not
        /// exceed the array's length.
        /// </summary>
        void ConstructPointsForMultipoint(IntPtr handle, Int32 beforePointIndex, [MarshalAs(UnmanagedType.LPArray)] Coordinate[] pointArray, Int32 pointArraySize);
        void Construct2DPointsForMultipoint(IntPtr handle, Int32 beforePointIndex, [MarshalAs(UnmanagedType.LPArray)] Coordinate2D[] pointArray, Int32 pointArraySize);
        void Construct3DPointsForMultipoint(IntPtr handle, Int32 beforePointIndex, [MarshalAs(UnmanagedType.LPArray)] Coordinate3D[] pointArray, Int32 pointArraySize);
        void ConstructPathsWithMultiparts(IntPtr handle, IntPtr[] multipartHandles);
        void ConstructPathWithPoints(IntPtr handle, Int32 pathIndex, [MarshalAs(UnmanagedType.LPArray)] Coordinate[] pointArray, Int32 pointArraySize);
        void ConstructPathWithCoordinate2DArray(IntPtr handle, Int32 pathIndex, [MarshalAs(UnmanagedType.LPArray)] Coordinate2D[] pointArray, Int32 pointArraySize);
        void ConstructPathWithCoordinate3DArray(IntPtr handle, Int32 pathIndex, [MarshalAs(UnmanagedType.LPArray)] Coordinate3D[] pointArray, Int32 pointArraySize);
        void ConstructPathWithSegments(IntPtr handle, Int32 pathIndex, IntPtr[] segmentHandles);
        void ConstructSegmentFromHandle(IntPtr handle, Int32 pathIndex, Int32 beforeSegmentIndex, IntPtr segmentHandle, Boolean startNewPart);
        void UpdateCoordinate2D(IntPtr handle, Int32 index, Coordinate2D coordinate);
        void UpdateCoordinate3D(IntPtr handle, Int32 index, Coordinate3D coordinate);
        void UpdatePoint(IntPtr handle, Int32 index, Coordinate coordinate);
        void RemovePointFromMultipoint(IntPtr handle, Int32 pointIndex);
        /// <summary>
        /// RemovePart returns an Int32 result, and RemoveSegment lets closeGap choose what happens
        /// to the neighbouring segments.
        /// </summary>
        Int32 RemovePart(IntPtr handle, Int32 partIndex);
        void RemoveSegment(IntPtr handle, Int32 pathIndex, Int32 segmentIndex, Boolean closeGap);
        Int32 GetCountOfPointsFromMultipoint(IntPtr handle);
        Int32 GetCountOfParts(IntPtr handle);
        Int32 GetCountOfSegments(IntPtr handle, Int32 partIndex);
        /// <summary>
        /// Besides the segment handle, this reports the segment builder type as an Int32 and a
        /// circular flag.
        /// </summary>
        IntPtr GetSegmentHandleFromMultipart(IntPtr handle, Int32 pathIndex, Int32 segmentIndex, out Int32 segmentBuilderType, out Boolean circular);
        Coordinate GetMapPointFromMultipoint(IntPtr handle, Int32 pointIndex);
        /// <summary>
        /// The index of any new path comes back through newpathIndex, alongside an Int32 result.
        /// </summary>
        Int32 SplitAtDistance(IntPtr handle, Int32 pathIndex, Double distance, Boolean asRatio, Boolean createPart, out Int32 newpathIndex);
        void ReverseOrientation(IntPtr handle);
        /// <summary>
        /// The clothoid is built from a start point, tangent, the start and end curvatures,
        /// direction, and length or angle. The handle form also takes a spatial reference; the
        /// buffer form takes none.
        /// </summary>
        IntPtr ConstructClothoidHandle(Coordinate startPoint, Double startTangent, Double startCurvature, Double endCurvature, Boolean isClockwise,
            Boolean byLength, Double lengthOrAngle, Int32 densifyMethod, Double density, SpatialReferenceTiny srTiny, String wkt, String vWkt);
        Byte[] ConstructClothoidBuffer(Coordinate startPoint, Double startTangent, Double startCurvature, Double endCurvature, Boolean isClockwise,
            Boolean byLength, Double lengthOrAngle, Int32 densifyMethod, Double density);
        /// <summary>
        /// This takes the same clothoid definition plus a query point and spatial reference. It
        /// returns the point on the path and the curvature, tangent direction, length and angle
        /// computed there.
        /// </summary>
        void QueryClothoidByPoint(Coordinate queryPoint, Coordinate startPoint, Double startTangentDirection, Double startCurvature, Double endCurvature, Boolean isClockwise,
            Boolean byLength, Double lengthOrAngle, SpatialReferenceTiny srTiny, String wkt, String vWkt,
            out Coordinate pointOnPath, out Double curvatureCalculated, out Double tangentDirectionCalculated, out Double lengthCalculated, out Double angleCalculated);
    }

#endregion // IGeometryIOP
}
