using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.Geometry;
using System.Runtime.InteropServices;
using static ArcGIS.Core.Internal.Interop;
using System.Collections;
using Utilities = ArcGIS.Core.Internal.Utilities;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A utility object that contains methods for performing operations on geometry types.
  /// </summary>
  /// <remarks><para>All geometry types define their own topology as a 2-dimensional space.</para>
  /// <para>
  /// Except Envelopes, geometries can be singlepart or multipart.
  /// </para>
  /// </remarks>
  public sealed partial class GeometryEngine : IGeometryEngine
  {
    #region DLLImports

    [DllImport("CoreInterop.dll", EntryPoint = "g_SpatialReferencesAreEqualIgnoreVCS", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    private static extern int g_SpatialReferencesAreEqualIgnoreVCS(IntPtr srHandle1, 
        /* [In]*/ IntPtr srHandle2);


    #endregion

    /// <summary>
    /// HRESULT raised by Offset when the input is zero-dimensional, since points and multipoints
    /// have no outline to offset. It goes into GeometryObjectException with no inner exception.
    /// </summary>
    private const int InvalidDimensionHResult = unchecked((int)0x80047F0A);

    private static readonly GeometryEngine _instance = new GeometryEngine();

    #region Public Methods

    /// <summary>
    /// Completes a topologically inconsistent polygon using a polyline argument.
    /// </summary>
    /// <param name="inputPolygon">The polygon to complete</param>
    /// <param name="completionLine">The polyline to use as completion curves. The completion curves should not overlap inputPolygon.</param>
    /// <returns>A new polygon built by filling in a small part of inputPolygon using the provided completion polyline. Null if either input is empty.</returns>
    /// <remarks>
    /// <para>An open or inconsistent polygon may occur from data collection or digitizing.</para>
    /// <para>This method does its best to close the polygon by inserting just that part of the completion polyline required to close the polygon. If the completion polyline actually passes through a neighboring inconsistent polygon, the act of passing through the other polygon may act to halt the completion process. For example, firing AutoComplete with inputPolygon of ABC, with a completion polyline of: DEFGA (i.e., just stopping one segment short of closing the polygon) will complete such that ABCDEFG is done. Then if another pass is attempted to try to close the area to G by firing: GHIA, nothing will be added to inputPolygon.</para>
    /// <para>
    /// The AutoComplete command will gracefully terminate in situations such as the
    /// Polyline and/or Polygon not being inconsistent, the Polyline being an
    /// inconsistent loop traveling in a path other than the one necessary to
    /// complete the Polygon, or the Polyline being too complicated for the function
    /// to know which part to use in completing the Polygon.
    /// </para>
    /// </remarks>
    public Polygon AutoComplete(Polygon inputPolygon, Polyline completionLine)
    {
      ThrowIfNullGeometries(inputPolygon, nameof(inputPolygon), completionLine, nameof(completionLine));

      SpatialReference sr = inputPolygon.SpatialReference;
      ThrowIfSRIsNull(sr);

      // The null and spatial reference checks run first, so an empty input with no spatial
      // reference still throws instead of returning null.
      if (inputPolygon.IsEmpty || completionLine.IsEmpty)
        return null;

      try
      {
        // Both inputs are wrapped with the polygon's spatial reference, so the completion line is
        // read in the polygon's coordinate space whatever reference it carries itself.
        using (var inputPolyginGeom = GeometryHandle.CreateWithUnknownSR(inputPolygon, sr))
        using (var completionLineGeom = GeometryHandle.CreateWithUnknownSR(completionLine, sr))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEAutoComplete(inputPolyginGeom.GetIntPtr(), completionLineGeom.GetIntPtr())))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Polygon;
      }
      catch (COMException ex)
      {
        // COM failures from the native engine are translated into geometry exceptions; other
        // exception types pass through unchanged.
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Creates an ellipse.
    /// </summary>
    /// <param name="parameter">Contains all of the geodesic ellipse creation properties.</param>
    /// <param name="spatialReference">The spatial reference used to interpret the parameter's semiAxis lengths. The resulting ellipse will have this spatial reference assigned.</param>
    /// <returns>An ellipse as a polygon or multipatch with vertices spaced at equal eccentric angles.</returns>
    public Geometry GeodesicEllipse(GeodesicEllipseParameter parameter, SpatialReference spatialReference)
    {
      if (parameter == null || spatialReference == null)
        throw new ArgumentNullException();

      ThrowIfImageSpatialReference(spatialReference);

      // NaN lengths and direction are rejected here, before unit conversion and before the native
      // call. VertexCount is not checked here.
      if (double.IsNaN(parameter.AxisDirection) ||
        double.IsNaN(parameter.SemiAxis1Length) ||
        double.IsNaN(parameter.SemiAxis2Length))
        throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);

      double smA1 = parameter.SemiAxis1Length;
      double smA2 = parameter.SemiAxis2Length;

      // The native engine takes semi-axis lengths in meters. Other units are converted first; for
      // example, 1 kilometre becomes 1000. When the unit's factory code is already 9001 the
      // lengths are passed through unchanged.
      if (parameter.LinearUnit.FactoryCode != /* Meters*/ 9001)
      {
        smA1 = parameter.LinearUnit.ConvertToMeters(parameter.SemiAxis1Length);
        smA2 = parameter.LinearUnit.ConvertToMeters(parameter.SemiAxis2Length);
      }

      var elType = Utilities.GeomTypeToESRIGeomType(parameter.OutGeometryType);

      try
      {
        using (var spatialReferenceHandle = SpatialReferenceHandle.Create(spatialReference))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructGeodesicEllipse(
                                      elType, spatialReferenceHandle.GetIntPtr(),
                                      parameter.Center, smA1, smA2, parameter.AxisDirection, parameter.VertexCount)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), spatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Creates a sector, pie, or wedge.
    /// </summary>
    /// <param name="parameter">Contains all of the properties needed to create the geodesic circular sector.</param>
    /// <param name="spatialReference">The spatial reference used to interpret the parameter's semiAxis lengths. The resulting ellipse will have this spatial reference assigned.</param>
    /// <returns>A Polygon, Polyline or Multipatch that represents the circular sector.</returns>
    public Geometry GeodesicSector(GeodesicSectorParameter parameter, SpatialReference spatialReference)
    {
      if (parameter == null || spatialReference == null)
        throw new ArgumentNullException();

      ThrowIfImageSpatialReference(spatialReference);

      // All five double inputs are checked for NaN, so the native call never sees NaN. Infinite
      // values are not rejected here.
      if (double.IsNaN(parameter.AxisDirection) ||
        double.IsNaN(parameter.SemiAxis1Length) ||
        double.IsNaN(parameter.SemiAxis2Length) ||
        double.IsNaN(parameter.SectorAngle) ||
        double.IsNaN(parameter.StartDirection))
        throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);

      double smA1 = parameter.SemiAxis1Length;
      double smA2 = parameter.SemiAxis2Length;

      // As in GeodesicEllipse, the semi-axis lengths are converted to meters unless the unit is
      // already meters. The start direction and sector angle are passed through unchanged.
      if (parameter.LinearUnit.FactoryCode != /* Meters*/ 9001)
      {
        smA1 = parameter.LinearUnit.ConvertToMeters(parameter.SemiAxis1Length);
        smA2 = parameter.LinearUnit.ConvertToMeters(parameter.SemiAxis2Length);
      }

      var shapeType = Utilities.GeomTypeToESRIGeomType(parameter.OutGeometryType);

      try
      {
        using (var spatialReferenceHandle = SpatialReferenceHandle.Create(spatialReference))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructGeodesicSector(
                                      shapeType, spatialReferenceHandle.GetIntPtr(),
                                      parameter.Center, smA1, smA2, parameter.AxisDirection,
                                      parameter.StartDirection, parameter.SectorAngle, parameter.ArcVertexCount, parameter.RadiusVertexCount)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), spatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Determines the location of an area geometry's centroid.
    /// </summary>
    /// <remarks>Returns the true centroid of an area geometry (area-weighted center of mass). If the area is defined with inconsistent geometry, Centroid fails only in unrecoverable situations such as the effect of a crossing segment on the centroid calculation.
    /// <para>Centroids may lie outside the geometry.</para></remarks>
    public MapPoint Centroid(Geometry geometry)
    {
      // Null and empty are both rejected, so unlike most methods here there is no empty result.
      // Geometry bags are rejected next.
      ThrowIfNullOrEmptyGeometry(geometry);
      ThrowIfGeometryBag(geometry);

      try
      {
        // The handle is built with no explicit spatial reference, and the centroid gets the
        // input's spatial reference afterwards.
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
          return new MapPoint(ArcGIS.Core.Internal.Interop.GeometryEngine.GECentroid(geomHandle.GetIntPtr()), geometry.SpatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Extracts a polyline based on the provided from and to distances.
    /// </summary>
    /// <param name="multipart">A Polyline or Multipatch subject to extraction.</param>
    /// <param name="fromDistance">The distance along the curve from which to begin extraction.</param>
    /// <param name="toDistance">The distance along the curve at which to end extraction.</param>
    /// <param name="asRatioOrLength">A value of 'AsRatio' or 'AsLength'.</param>
    /// <returns>A Polyline.</returns>
    /// <remarks>NaN is considered an empty distance.
    /// <para>When fromDistance or toDistance are NaN, an empty polyline will be returned.</para></remarks>
    public Polyline GetSubCurve(Multipart multipart, double fromDistance, double toDistance, AsRatioOrLength asRatioOrLength)
    {
      return GetSubCurve_(multipart, fromDistance, toDistance, asRatioOrLength, false);
    }

    /// <summary>
    /// Extracts a 3-dimensional polyline based on the provided from and to distances.
    /// </summary>
    /// <param name="multipart">A Polyline or Multipatch subject to extraction.</param>
    /// <param name="fromDistance">The distance along the curve from which to begin extraction.</param>
    /// <param name="toDistance">The distance along the curve at which to end extraction.</param>
    /// <param name="asRatioOrLength">A value of 'AsRatio' or 'AsLength'.</param>
    /// <returns>A Z-aware Polyline.</returns>
    /// <remarks>
    /// The GetSubCurve3D function also works on m-enabled geometries.
    /// <para>
    /// NaN is considered an empty distance. Thus, calling this method will an empty polyline when either fromDistance or toDistance are NaN.
    /// </para>
    /// </remarks>
    public Polyline GetSubCurve3D(Multipart multipart, double fromDistance, double toDistance, AsRatioOrLength asRatioOrLength)
    {
      ThrowIfNullGeometry(multipart, nameof(multipart));
      // A 3D sub-curve needs Z values. The null check runs before the HasZ check, so a null input
      // reports null rather than a Z error.
      if (!multipart.HasZ)
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

      return GetSubCurve_(multipart, fromDistance, toDistance, asRatioOrLength, true);
    }

    /// <summary>
    /// Extracts a polyline between the provided from and to m values.
    /// </summary>
    /// <param name="multipart">A Polyline or Multipatch subject to extraction.</param>
    /// <param name="fromM">The m value from which to begin extraction.</param>
    /// <param name="toM">The m value from which to end extraction.</param>
    /// <returns>A polyline.</returns>
    /// <remarks>
    /// NaN is considered an empty distance.
    /// <para>When passing in a MultiPath of type Polygon or MultiPatch, <see cref="GetSubCurveBetweenMs"/> works on the ordered parts of the input.
    /// To retrieve a subcurve that exactly matches the geometry type of the input, make use of the <see cref="PolylineBuilderEx.CreatePolyline(Polygon, SpatialReference)"/> method.</para>
    /// </remarks>
public Polyline GetSubCurveBetweenMs(Multipart multipart, double fromM, double toM)
{            
      ThrowIfNullGeometry(multipart);
      ThrowIfNotMAware(multipart);

      var sr = multipart.SpatialReference;
      ThrowIfImageSpatialReference(sr);

      // NaN bounds return an empty polyline with HasM set, so callers still get an M-aware result.
      // NaN is tested before emptiness, and both give the same result.
      if (double.IsNaN(fromM) || double.IsNaN(toM))
            return CreateEmptyMPolyline(sr);

      if (multipart.IsEmpty)
        return CreateEmptyMPolyline(sr);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetSubCurveBetweenMs(geomHandle.GetIntPtr(), fromM, toM)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Polyline;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
}

        /// <summary>
        /// Extracts a polyline between the provided from and to m values, indicating the validity of the provided fromM and toM values.
        /// </summary>
        /// <param name="multipart">A Polyline or Multipatch subject to extraction.</param>
        /// <param name="fromM">The m value from which to begin extraction.</param>
        /// <param name="toM">The m value from which to end extraction.</param>
        /// <param name="fromMDetail">Output parameter indicating the relation of the fromM value to the provided geometry's m Range.</param>
        /// <param name="toMDetail">Output parameter indicating the relation of the toM value to the provided geometry's m Range.</param>
        /// <returns>A polyline.</returns>
        /// <remarks>
        /// NaN is considered an empty distance, in which case the fromMDetail and toMDetail are set accordingly.
        /// <para>When passing in a MultiPath of type Polygon or MultiPatch, <see cref="GetSubCurveBetweenMsEx"/> works on the ordered parts of the input.
        /// To retrieve a subcurve that exactly matches the geometry type of the input, make use of the <see cref="PolylineBuilderEx.CreatePolyline(Polygon, SpatialReference)"/> method.</para>
        /// </remarks>
        public Polyline GetSubCurveBetweenMsEx(Multipart multipart, double fromM, double toM,
            out MSubCurveRelation fromMDetail, out MSubCurveRelation toMDetail)
        {
            ThrowIfNullGeometry(multipart);
            ThrowIfNotMAware(multipart);

            var sr = multipart.SpatialReference;
            ThrowIfImageSpatialReference(sr);
            // Out parameters must be set on every path. They start as default so that a throw from
            // the native call or the result conversion still leaves both defined.
            toMDetail = fromMDetail = default(MSubCurveRelation);

            bool isFromMNaN = double.IsNaN(fromM);
            bool isToMNaN = double.IsNaN(toM);
            // NaN is handled here and never sent to the native engine. Only the NaN end is marked
            // MRelationMIsNaN and the other end keeps its default. For example, fromM = NaN with
            // toM = 5 returns an empty M-aware polyline whose fromMDetail is MRelationMIsNaN.
            if (isFromMNaN || isToMNaN)
            {
                if (isFromMNaN)
                    fromMDetail = MSubCurveRelation.MRelationMIsNaN;
                if (isToMNaN)
                    toMDetail = MSubCurveRelation.MRelationMIsNaN;

                return CreateEmptyMPolyline(sr);
            }

            // An empty input is only detected after the NaN check, so NaN takes priority: NaN
            // bounds on an empty input report MRelationMIsNaN, not MRelationSubCurveEmpty.
            if (multipart.IsEmpty)
            {
                fromMDetail = MSubCurveRelation.MRelationSubCurveEmpty;
                toMDetail = MSubCurveRelation.MRelationSubCurveEmpty;

                return CreateEmptyMPolyline(sr);
            }

            // Polygons are turned into polylines before the native M extraction, so the native
            // call only ever gets a polyline. Any other type is cast straight to Polyline, so a
            // multipatch input throws InvalidCastException here and never reaches the native call.
            Geometry multipartInput = (multipart.GeometryType == GeometryType.Polygon) ? 
                                        PolylineBuilderEx.CreatePolyline((Polygon)multipart) : (Polyline)multipart;
            try
            {
                using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipartInput))
                {
                    // The native call gives one relation code for each end. They are cast straight
                    // to MSubCurveRelation, so the enum values must match the native codes one for
                    // one.
                    int fromErr, toErr;
                    using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetSubCurveBetweenMsEx(geomHandle.GetIntPtr(), fromM, toM, out fromErr, out toErr)))
                    {
                        fromMDetail = (MSubCurveRelation)fromErr;
                        toMDetail = (MSubCurveRelation)toErr;
                        return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Polyline;
                    }
                    
                }
            }
            catch (COMException ex)
            {
                throw GeometryExceptionTranslator.TranslateException(ex);
            }
        }

    /// <summary>
    /// Returns a point located inside of the provided polygon or envelope.
    /// </summary>
    /// <param name="geometry">The multipart geometry for which to determine the point inside.</param>
    /// <returns>A point inside of the provided geometry.</returns>
    /// <remarks>
    /// <para>This method does its best to find a point inside the provided geometry that is close to the centroid.</para>
    ///   <para>When the centroid itself lies inside the geometry LabelPoint will return that centroid.</para>
    ///   <para>The returned point is not guaranteed to be within the optimal inner circle of the geometry.</para>
    ///   <para>LabelPoint points are ideal for positioning text labels and symbols in a map but might be sub-optimal for other requirements such as geodetic analysis because of the optimization towards label placement.</para>
    /// </remarks>
    public MapPoint LabelPoint(Geometry geometry)
    {
      ThrowIfNullGeometry(geometry);
      ThrowIfGeometryBag(geometry);

      GeometryType geomType = geometry.GeometryType;
      // Only polygons and envelopes are accepted. Emptiness is checked after the type check, so an
      // empty polyline gets a wrong-type error rather than an empty-geometry error.
      if (geomType != GeometryType.Polygon && geomType != GeometryType.Envelope)
        throw new ArgumentException(GeometryResources.GeometryWrongType);

      Utilities.ThrowGeometryObjectExceptionIfEmpty(geometry);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
          return new MapPoint(ArcGIS.Core.Internal.Interop.GeometryEngine.GELabelPoint(geomHandle.GetIntPtr()), geometry.SpatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Performs an offset operation on the provided geometry.
    /// </summary>
    /// <param name="geometry">The geometry to do the offset operation on.</param>
    /// <param name="distance">The distance to offset from the input geometry.  Positive distances offset geometries such that they are kept on the left looking in the direction of progression of the coordinates that makes up the geometry, if negative, on the right.</param>
    /// <param name="offsetType"> The type that determines how to infill gaps created by angles that are convex on the offset side.</param>
    /// <param name="bevelRatio">The ratio of the length of miter or beveled buffer ends taken from the distance.  Ignored for round ends.  Default is 1.2.</param>
    /// <returns>The resulting geometry of the same type as the input geometry.</returns>
    /// <remarks>
    ///<para>NOTE: The offset operation has been optimized to serve the 90% case. For cartographic offset and for geometries that have many curve patches and for large offset distances the results might become inaccurate. If those cases are important then geodetic buffering should be used instead.</para> <para>The offset operation is not a CAD parallel copy operation.</para> <para>The offset operation can generate geometries that deviate substantially but typically not more than 1 - 2 percent of the distance. However, because the primary use case is cartographic, there is no deviation of the geometry lines if those are within 1e-4 of the callers specified accuracy, which is POINT_EQUAL_RELATIVE_EPS_LARGE or approximately 100 times the connect accuracy of the engine.</para> <para>Offset operations are not resilient against input that contains invalid geometries, for example when a polygon ring is duplicated. In that case the result might be unpredictable and rings might get dropped.</para></remarks>
    public Geometry Offset(Geometry geometry, double distance, OffsetType offsetType, double bevelRatio)
    {
      ThrowIfNullGeometry(geometry);
      ThrowIfGeometryBagOrMultipatch(geometry);

      // Dimension is checked before IsEmpty, so an empty point or multipoint still throws instead
      // of being returned unchanged.
      if (geometry.Dimension == 0)
        throw new GeometryObjectException(InvalidDimensionHResult, null);

      // An empty input is returned as the same instance and no new geometry is built, so callers
      // may get their own object back.
      if (geometry.IsEmpty)
        return geometry;

      // The native offset takes an integer join code, not the managed enum. Any OffsetType not
      // listed falls back to the mitered code, the same as Miter.
      int offsetTypeInt;
      switch (offsetType)
      {
        case OffsetType.Bevel:
          offsetTypeInt = 4/*BEVELED*/;
          break;
        case OffsetType.Miter:
          offsetTypeInt = 2/*MITERED*/;
          break;
        case OffsetType.Round:
          offsetTypeInt = 8/*ROUNDED*/;
          break;
        default:
          offsetTypeInt = 2/*MITERED*/;
          break;
      }
      // An envelope goes to the native offset as a polygon. The result is still given the spatial
      // reference of the original input.
      Geometry workingGeom = (geometry.GeometryType == GeometryType.Envelope) ? PolygonBuilderEx.CreatePolygon((Envelope)geometry) : geometry;

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(workingGeom))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEOffset(geomHandle.GetIntPtr(), distance, offsetTypeInt, bevelRatio)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), geometry.SpatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Reshapes a multipart.
    /// </summary>
    /// <param name="multipart">The polygon to be reshaped.</param>
    /// <param name="reshaper">
    /// The reshaping polyline.
    /// Note that only the first part of the polyline is used
    /// for reshaping.
    /// </param>
    /// <returns>The reshaped multipart. Null if no reshaping was done.</returns>
    /// <remarks><para>An implicit connection is made at the start/end of the reshape polyline to the reshaped polygon.</para> <para>Reshape operations can fail with a null result if the geometry is already consistent and one or both of the following conditions exist:</para> <list type="bullet">    
    ///<item>The reshape polyline does not cross the polygon to be reshaped and neither of its endpoints is contained within the polygon</item>
    ///<item>There is ambiguity with respect to what portion of the polygon should be reshaped as a polyline reshapes more than one portion of the polygon. This situation can be fixed simply by adding another reshape---(ex: Reshape(Reshape(Poly1,polyline1),polyline1))</item>
    /// </list></remarks>
    public Multipart Reshape(Multipart multipart, Polyline reshaper)
    {
      ThrowIfNullGeometries(multipart, nameof(multipart), reshaper, nameof(reshaper));
      // Both inputs must have the same spatial reference. The returned reference is the one used
      // for both native handles and for the result.
      SpatialReference sr = AOSpatialReferencesAreEqual(multipart.SpatialReference, reshaper.SpatialReference);

      // Only a reshaper with exactly one part is accepted; a multipart or empty reshaper is
      // rejected before any native work. This check runs before the emptiness test, so an empty
      // multipart with a bad reshaper still throws.
      if (reshaper.PartCount != 1)
        throw new ArgumentException(GeometryResources.WrongNumberOfParts);

      if (multipart.IsEmpty)
        return null;

      try
      {
        using (var opHandle = GeometryHandle.CreateWithUnknownSR(multipart, sr))
        using (var reshaperHandle = GeometryHandle.CreateWithUnknownSR(reshaper, sr))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEReshape(opHandle.GetIntPtr(), reshaperHandle.GetIntPtr(), out bool modified)))
        {
          // The native call reports whether anything changed. When nothing changed the result
          // handle is still disposed but null is returned instead of an unchanged copy.
          if (!modified)
            return null;
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Multipart;
        }
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Constructs a Multipatch by extruding lines to a certain height, where the base and top of the multipatch have explicit height values.
    /// </summary>
    /// <param name="multipart">The geometry to build an extruded multipatch from. it can either be a polygon or a polyline, if it is a polyline, then the extrusion will result in one-sided walls.</param>
    /// <param name="zOffset">A Z-offset value to extrude the multipart by. This offset is relative to the Z-values on each point of the input geometry.</param>
    /// <returns>The constructed 3D multipatch.</returns>
    /// <remarks><para>Multipatch "solids" are always built in a clockwise order, whereas polygon exteriors are built counterclockwise. The only way to have a multipatch that has a shared exterior face on both sides of the patch, is to use the <see cref="ConstructMultipatchExtrudeFromToZ"/> method and set the parameters to different values.</para></remarks>
    public Multipatch ConstructMultipatchExtrude(Multipart multipart, double zOffset)
    {
      return ConstructMultipatchExtrude_(multipart, zOffset, false);
    }

    /// <summary>
    /// Constructs a Multipatch by extruding lines to a certain height, where the base of the multipatch is the flattened input geometry at zero height.
    /// </summary>
    /// <param name="multipart">The geometry to build an extruded multipatch from. it can either be a polygon or a polyline, if it is a polyline, then the extrusion will result in one-sided walls.</param>
    /// <param name="toZ">The absolute Z-value to extrude the multipart to. Extrusions only work upwards towards positive z values.</param>
    /// <remarks><para>Multipatch "solids" are always built in a clockwise order, whereas polygon exteriors are built counterclockwise. The only way to have a multipatch that has a shared exterior face on both sides of the patch, is to use the <see cref="ConstructMultipatchExtrudeFromToZ"/> method and set the parameters to different values.</para></remarks>
    public Multipatch ConstructMultipatchExtrudeToZ(Multipart multipart, double toZ)
    {
      return ConstructMultipatchExtrude_(multipart, toZ, true);
    }

    /// <summary>
    /// Constructs a Multipatch by extruding lines to a certain height, where the base and top of the multipatch have explicit absolute height values.
    /// </summary>
    /// <param name="multipart">The geometry to build an extruded multipatch from. it can either be a polygon or a polyline, if it is a polyline, then the extrusion will result in one-sided walls.</param>
    /// <param name="fromZ">The absolute Z-value to extrude the multipart from.</param>
    /// <param name="toZ">The absolute Z-value to extrude the multipart to. Extrusions only work upwards towards positive z values.</param>
    /// <remarks><para>Multipatch "solids" are always built in a clockwise order, whereas polygon exteriors are built counterclockwise. The only way to have a multipatch that has a shared exterior face on both sides of the patch, is to set the parameters to different values.</para>
    /// <para>The extruded multipatch, including the base and top of the multipatch may intersect each other. </para>
    /// <para>If the Z values of the input geometry are equal to fromZ and toZ the extruded multipatch will be flat.</para></remarks>
    public Multipatch ConstructMultipatchExtrudeFromToZ(Multipart multipart, double fromZ, double toZ)
    {
      ThrowIfNullOrEmptyGeometry(multipart);
      if (!multipart.HasZ)
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructMultipatchExtrudeFromToZ(geomHandle.GetIntPtr(), fromZ, toZ)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), multipart.SpatialReference) as Multipatch;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Constructs a Multipatch by extruding lines along a vector that starts at the from coordinate and ends at the provided to coordinate.
    /// </summary>
    /// <param name="multipart">The geometry to build an extruded multipatch from. it can either be a polygon or a polyline, if it is a polyline, then the extrusion will result in one-sided walls.</param>
    /// <param name="fromCoordinate">The coordinate where the extrusion should start.</param>
    /// <param name="toCoordinate">The coordinate where the extrusion should end.</param>
    /// <returns>The constructed 3D multipatch.</returns>
    /// <remarks><para>Multipatch "solids" are always built in a clockwise order, whereas polygon exteriors are built counterclockwise. The only way to have a multipatch that has a shared exterior face on both sides of the patch, is to use the <see cref="ConstructMultipatchExtrudeFromToZ"/> method and set the parameters to different values.</para></remarks>
    public Multipatch ConstructMultipatchExtrudeAlongLine(Multipart multipart,
        Coordinate3D fromCoordinate, Coordinate3D toCoordinate)
    {
      ThrowIfNullOrEmptyGeometry(multipart);
      if (!multipart.HasZ)
        throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructMultipatchExtrudeAlongLine(
                                      geomHandle.GetIntPtr(), fromCoordinate, toCoordinate)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), multipart.SpatialReference) as Multipatch;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Constructs a Multipatch by extruding lines along the provided coordinate vector, where the base of the multipatch is derived from the polylines with Z-values set to 0.
    /// </summary>
    /// <param name="multipart">The geometry to build an extruded multipatch from. it can either be a polygon or a polyline, if it is a polyline, then the extrusion will result in one-sided walls.</param>
    /// <param name="coordinate">The 3D vector to extrude the multipart with.</param>
    /// <returns>The constructed 3D multipatch.  </returns>
    /// <remarks><para>Multipatch "solids" are always built in a clockwise order, whereas polygon exteriors are built counterclockwise. The only way to have a multipatch that has a shared exterior face on both sides of the patch, is to use the <see cref="ConstructMultipatchExtrudeFromToZ"/> method and set the parameters to different values.</para>
    ///<para>The extruded multipatch, including the base and top of the multipatch may intersect each other. In fact, it's likely that the top and base will overlap due to the flattening of the Z values of the base geometry to create the base. The same applies when extruding the top and base to itself. However, that would only occur if the extrusion vector was equal to zero which implies a flat geometry, not a 3-dimensional solid. Of course, if the input geometry were to flare and the vector was moving down (negative Z) and left, the extruded multipatch along a 3D vector would actually be valid, providing a valid delta.</para>
    ///<para>When the Z value is set to 0 for all axis of the 3D vector, the resulting multipatch is a 3D geometry representing a flat 2.5D extrusion.</para></remarks>
    public Multipatch ConstructMultipatchExtrudeAlongVector3D(Multipart multipart, Coordinate3D coordinate)
    {
      ThrowIfNullOrEmptyGeometry(multipart);
      ThrowIfNotZAware(multipart);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructMultipatchExtrudeAlongVector3D(geomHandle.GetIntPtr(), coordinate)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), multipart.SpatialReference) as Multipatch;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Constructs polygons from the input polyline based upon topological relationships.
    /// </summary>
    /// <param name="polylines">The input polylines from which to construct polygons.</param>
    /// <returns>A collection of constructed polygons.  </returns>
    public IReadOnlyList<Polygon> ConstructPolygonsFromPolylines(IEnumerable<Polyline> polylines)
    {
      if (polylines == null)
        throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      SpatialReference sr;
      // The collection is turned into core objects, and one shared spatial reference is read from
      // it at the same time. That reference is used both for the native call and for the returned
      // polygons.
      var polylineList = Utilities.CoreObjectArrayFromCollection(polylines, out sr, false, false, false, false, false);

      int polylineCount = polylineList.Count();
      // An empty collection returns an empty list without calling the native engine.
      if (polylineCount == 0)
        return new List<Polygon>();

      IntPtr[] polylineHandles = new IntPtr[polylineCount];
      for (int i = 0; i < polylineCount; i++)
      {
        polylineHandles[i] = polylineList[i].Handle;
      }

      try
      {
        using (var spatialReferenceHandle = SpatialReferenceHandle.Create(sr))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructPolygonsFromPolylines(
                                      polylineHandles, spatialReferenceHandle.GetIntPtr())))
        {
          // The handle array and the object list are both cleared once the native call has
          // returned. The clearing sits inside the using block, so it only runs when the call did
          // not throw.
          polylineHandles = null;
          polylineList = null;

          GeometryBag result = Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as GeometryBag;
          // A result that is not a geometry bag gives an empty list, not null.
          if (result != null)
          {
            // Every member of the bag is cast to Polygon. If any member is of another type,
            // InvalidCastException is thrown.
            return result.GetGeometries(result.IsKnownSimple).Cast<Polygon>().ToList();
          }
          else
            return new List<Polygon>();
        }
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Constructs a 'displaced point' based on a reference point and an object's displacement from that point.
    /// </summary>
    /// <param name="inputPoint">Point for which to measure from.</param>
    /// <param name="angle">Direction from inputPoint to measure - Angle in Radians.</param>
    /// <param name="distance">Distance from inputPoint to measure - Distance in map units.</param>
    /// <param name="spatialReference">The spatial reference to be attached to the constructed point.</param>
    /// <returns>A new point that has been displaced based on the provided angle and distance.</returns>
    /// <remarks>
    /// The displaced point will only have X, Y coordinates.
    /// </remarks>
    public MapPoint ConstructPointFromAngleDistance(MapPoint inputPoint, double angle, double distance, SpatialReference spatialReference = null)
    {
      // Null and empty points both throw ArgumentException, not ArgumentNullException.
      if (inputPoint == null || inputPoint.IsEmpty)
        throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      if (distance < 0)
        throw new ArgumentException(GeometryResources.InvalidDistance2);

      // A zero distance returns a copy of the input built with the given spatial reference, so any
      // Z or M the copy carries is kept. Other distances return only X and Y.
      if (distance == 0)
        return MapPointBuilderEx.CreateMapPoint(inputPoint, spatialReference);

      // The angle is measured counterclockwise from the positive X axis in radians. For example, a
      // point at (10, 0) with angle π/2 and distance 5 gives (10, 5).
      double x = inputPoint.X + distance * Math.Cos(angle);
      double y = inputPoint.Y + distance * Math.Sin(angle);

      // The new point gets the spatialReference argument, not the input's, so when that argument
      // is left out it has none.
      return new MapPoint(new Coordinate(x, y), spatialReference);
    }

    /// <summary>
    /// Slices a polygon into an equal number of parts based on the provided slice angle and the number of desired parts and the slicing type.
    /// </summary>
    /// <param name="polygon">The polygon to be sliced.</param>
    /// <param name="numParts">The number of parts to cut the provided polygon. Must be an integer greater than 1.</param>
    /// <param name="angle">The slicing angle in radians to be used for slicing the polygon.</param>
    /// <param name="sliceType">The type of slicing to be performed.</param>
    /// <returns>The sliced polygons.</returns>
    /// <remarks>
    /// Slicing operations onto a polygon with holes is not supported. In that case, this method will return an empty collection.
    /// </remarks>
    public IReadOnlyList<Polygon> SlicePolygonIntoEqualParts(Polygon polygon, int numParts, double angle, SliceType sliceType)
    {
      ThrowIfNullGeometry(polygon);

      // At least two parts are needed; 0, 1 and negative counts are rejected before any emptiness
      // check.
      if (numParts <= 1)
        throw new ArgumentException(GeometryResources.InvalidNumberOfParts_SlicePolygon);

      SpatialReference sr = polygon.SpatialReference;

      // An empty polygon gives a one-item list holding an empty polygon. This differs from a null
      // native result, which gives an empty list.
      if (polygon.IsEmpty)
        return new List<Polygon>() { PolygonBuilderEx.CreatePolygon(sr) };

      GeometryBag results;
      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(polygon))
        {
          //block slicing is the default method
          if (sliceType == SliceType.Strips)
          {
            using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESlicePolygonIntoStrips(
                                          geomHandle.GetIntPtr(), numParts, angle, 0)))
              results = Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as GeometryBag;
          }
          else
          {
            using (var reshaperHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESlicePolygonIntoBlocks(
                                                geomHandle.GetIntPtr(), numParts, angle)))
              results = Geometry.GeometryFromAOHandle(reshaperHandle.GetIntPtr(), sr) as GeometryBag;
          }
        }
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }

      if (results != null)
      {
        return results.GetGeometries(results.IsKnownSimple).Cast<Polygon>().ToList();
      }
      else
        return new List<Polygon>();
    }

    /// <summary>
    /// Constructs a densified Geodesic (great elliptic) curve between the input two points.
    /// </summary>
    /// <param name="curveType">Specifies that the type of Geodesic curve.</param>
    /// <param name="fromPoint">Specifies that from point of the Geodesic curve.</param>
    /// <param name="toPoint">Specifies that to point of the Geodesic curve.</param>
    /// <param name="linearUnit">Specifies the linear unit used for the curve's densify parameter.</param>
    /// <param name="densifyMode">The method used to densify the Geodesic curve.</param>
    /// <param name="densifyParameter">Specifies the max angle used in updating the search ray during the search of the vertices of the Geodesic curve.</param>
    /// <returns></returns>
    public Polyline ConstructGeodeticLineFromPoints(GeodeticCurveType curveType,
                                                  MapPoint fromPoint, MapPoint toPoint,
                                                  LinearUnit linearUnit,
                                                  CurveDensifyMethod densifyMode,
                                                  double densifyParameter)
    {
      if (fromPoint == null || toPoint == null)
        throw new ArgumentNullException();

      if (fromPoint.IsEmpty || toPoint.IsEmpty)
        throw new ArgumentException(GeometryResources.ConstructGeodetic_InvalidPoint);

      if (double.IsNaN(densifyParameter))
        throw new ArgumentException(string.Format(GeometryResources.ConstructGeodetic_NanParameter, "densifyParameter"));

      // Densifying by angle is rejected before the spatial reference check, so this mode never
      // reaches the native engine.
      if (densifyMode == CurveDensifyMethod.ByAngle)
        throw new ArgumentException(GeometryResources.ConstructGeodetic_DensifyByAngle);

      // The two points must have the same spatial reference. The matching reference is used for
      // the native call and for the result.
      var sr = AOSpatialReferencesAreEqual(fromPoint.SpatialReference, toPoint.SpatialReference);

      // When no linear unit is given, the factory code for meters, 9001, is sent.
      var lUnit = (null != linearUnit) ? linearUnit.FactoryCode : /* Meters*/ 9001;

      try
      {
        using (var spatialReferenceHandle = SpatialReferenceHandle.Create(sr))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructGeodeticLineFromPoints((int)curveType,
                                             fromPoint.Coordinate, toPoint.Coordinate, spatialReferenceHandle.GetIntPtr(),
                                              lUnit, (int)densifyMode, densifyParameter)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Polyline;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Constructs a densified Geodesic (great elliptic) curve between the input two points.
    /// </summary>
    /// <param name="curveType">Specifies that the type of Geodesic curve.</param>
    /// <param name="fromPoint">Specifies that from point of the Geodesic curve.</param>
    /// <param name="length">Specifies that length of the Geodesic curve.</param>
    /// <param name="azimuth">Specifies that azimuth of the Geodesic curve.</param>
    /// <param name="linearUnit">Specifies the linear unit used for the curve's densify parameter.</param>
    /// <param name="densifyMode">The method used to densify the Geodesic curve.</param>
    /// <param name="densifyParameter">Specifies the max angle used in updating the search ray during the search of the vertices of the Geodesic curve.</param>
    /// <returns></returns>
    public Polyline ConstructGeodeticLineFromDistance(GeodeticCurveType curveType,
                                                  MapPoint fromPoint, double length, double azimuth,
                                                  LinearUnit linearUnit,
                                                  CurveDensifyMethod densifyMode,
                                                  double densifyParameter)
    {
      if (fromPoint == null)
        throw new ArgumentNullException();

      if (fromPoint.IsEmpty)
        throw new ArgumentException(GeometryResources.ConstructGeodetic_InvalidPoint);

      if (double.IsNaN(densifyParameter))
        throw new ArgumentException(string.Format(GeometryResources.ConstructGeodetic_NanParameter, "densifyParameter"));

      if (double.IsNaN(length))
        throw new ArgumentException(string.Format(GeometryResources.ConstructGeodetic_NanParameter, "length"));


      if (double.IsNaN(azimuth))
        throw new ArgumentException(string.Format(GeometryResources.ConstructGeodetic_NanParameter, "azimuth"));


      if (densifyMode == CurveDensifyMethod.ByAngle)
        throw new ArgumentException(GeometryResources.ConstructGeodetic_DensifyByAngle);

      // When no linear unit is given, meters are used, as in ConstructGeodeticLineFromPoints. The
      // from point's spatial reference is used directly because there is no second point to
      // compare it with.
      var lUnit = (null != linearUnit) ? linearUnit.FactoryCode : /* Meters*/ 9001;

      try
      {
        using (var spatialReferenceHandle = SpatialReferenceHandle.Create(fromPoint.SpatialReference))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructGeodeticLineFromDistance((int)curveType,
                                             fromPoint.Coordinate, spatialReferenceHandle.GetIntPtr(),
                                             length, azimuth,
                                              lUnit, (int)densifyMode, densifyParameter)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), fromPoint.SpatialReference) as Polyline;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    #endregion //Public Methods


    #region Internal

    private static Polyline GetSubCurve_(Multipart multipart, double fromDistance, double toDistance, AsRatioOrLength asRatioOrLength, bool is3D)
    {
      ThrowIfNullGeometry(multipart);

      var sr = multipart.SpatialReference;

      // An empty input returns an empty polyline with the input's spatial reference. NaN distances
      // are passed on to the native engine, not handled here.
      if (multipart.IsEmpty)
        return PolylineBuilderEx.CreatePolyline(sr);

      // Any value other than AsRatio is treated as a length. With AsRatio, from 0 and to 0.5
      // select the first half of the curve.
      bool asRatio = asRatioOrLength == AsRatioOrLength.AsRatio;

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        {
          // The 3D branch returns from inside its own using block, so the 2D call below only runs
          // when is3D is false.
          if (is3D)
          {
            using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetSubCurve3D(geomHandle.GetIntPtr(), fromDistance, toDistance, asRatio)))
              return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Polyline;
          }
          using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetSubCurve(geomHandle.GetIntPtr(), fromDistance, toDistance, asRatio)))
            return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr) as Polyline;
        }
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    /// <summary>
    /// Shared by the offset and absolute-Z extrusions. isAbsolute tells the native engine whether z
    /// is added to each vertex Z or is the target height.
    /// </summary>
    private Multipatch ConstructMultipatchExtrude_(Multipart multipart, double z, bool isAbsolute)
    {
      ThrowIfNullOrEmptyGeometry(multipart);
      ThrowIfNotZAware(multipart);

      try
      {
        // This helper builds the handle with its spatial reference attached, unlike the other
        // native calls here, which use CreateWithUnknownSR.
        using (var geomHandle = GeometryHandle.CreateWithSR(multipart))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConstructMultipatchExtrude(geomHandle.GetIntPtr(), z, isAbsolute)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), multipart.SpatialReference) as Multipatch;
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }

    private Polyline CreateEmptyMPolyline(SpatialReference sr)
    {
      var pb = new PolylineBuilderEx(sr);
      // HasM is set so that empty results from the M methods match the M-awareness of a real
      // result.
      pb.HasM = true;

      return pb.ToGeometry();
    }

    /// <summary>
    /// Adds vertices so that no tangent direction or normal direction is greater than the provided angle.
    /// </summary>
    /// <param name="multipart">The multipart to be densified.</param>
    /// <param name="maxAngleDeviation">The maximum deviation in radians of any segment (both vertical and horizontal) of the destination geometry from a sphere (great circle).</param>
    /// <returns>The densified geometry.</returns>
    public Geometry DensifyByAngle(Multipart multipart, double maxAngleDeviation)
    {
      ThrowIfNullGeometry(multipart);

      // An empty input is returned as the same instance. maxAngleDeviation is passed on without
      // any range or NaN check.
      if (multipart.IsEmpty)
        return multipart;

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEDensifyByAngle(geomHandle.GetIntPtr(), maxAngleDeviation)))
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), multipart.SpatialReference);
      }
      catch (COMException ex)
      {
        throw GeometryExceptionTranslator.TranslateException(ex);
      }
    }
    #endregion //Internal
  }
}
