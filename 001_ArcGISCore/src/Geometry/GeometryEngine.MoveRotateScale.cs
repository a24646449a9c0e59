using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ComAlias = ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Contains a variety of methods used for performing operations on geometries.
  /// </summary>
  public sealed partial class GeometryEngine : IGeometryEngine
  {
    /// <summary>
    /// Determines the combined area enclosed by the input geometries. The resulting geometry is calculated by performing a Boolean union of the inputs.
    /// </summary>
    /// <param name="geometries">The list of input geometries from one of the geometry classes. Any number of geometries can be provided, including the empty set; however, some combinations of geometry will produce empty results or will fail with an exception, such as lists containing a mix of dimensionalities.</param>
    /// <returns>The union of the input geometries.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    /// <remarks>
    /// <para>Union is, effectively, addition. Similarly, Difference is subtraction.</para>
    /// </remarks>
    public Geometry Union(IEnumerable<Geometry> geometries)
    {
      // Null and empty collections are rejected together, so the native union is never asked to
      // combine zero geometries.
      if (IsNullOrEmpty(geometries))
        throw new System.ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      SpatialReference sr = null;
      // The helper also reports the spatial reference it settled on; that reference is used both
      // to build the native spatial reference and to tag the result.
      CoreObjectsBase[] coreObjects = ArcGIS.Core.Internal.Utilities.CoreObjectArrayFromCollection(geometries, out sr, true, false, false, true, true);

      // Image spatial references are refused before any native handle is built.
      ThrowIfImageSpatialReference(sr);
      // The native call takes raw handles, so the core objects are flattened into a handle array,
      // one entry per input in the same order.
      IntPtr[] handles = new IntPtr[coreObjects.Count()];
      for (int i = 0; i < coreObjects.Count(); i++)
      {
        handles[i] = coreObjects[i].Handle;
      }//end for

      try
      {
        using (var srHandle = SpatialReferenceHandle.Create(sr))
        {
          using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEUnionArray(handles, srHandle.GetIntPtr())))
          {
            // Both locals are cleared once the native union has returned, which lets the arrays go
            // before the result geometry is wrapped.
            handles = null;
            coreObjects = null;
            return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr);
          }
        }
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Splits a polyline or polygon geometry at a specified point geometry, returning the resulting geometry or geometries and a little more info.
    /// </summary>
    /// <param name="multipart">The multipart to split; must be a polyline or polygon.</param>
    /// <param name="splitPoint">The map point geometry at which to split the input geometry.</param>
    /// <param name="projectOnto">Whether to project the split point onto the input geometry before splitting.</param>
    /// <param name="createPart">Whether to return the input geometry unsplit if the split point coincides with a segment endpoint; the default value is true. only valid for polyline geometry.</param>
    /// <param name="splitOccurred">Whether the input was split.</param>
    /// <param name="partIndex">The 0-based index of the resulting part on which the input geometry was split.</param>
    /// <param name="segmentIndex">The 0-based index of the resulting segment on which the input geometry was split.</param>
    /// <returns>The resulting geometry; this is the input geometry if it was not split.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    /// <remarks>
    /// <para>The input point is projected to the nearest of the segments of the input geometry; likely it is not exactly on a segment. This point is then used as if it were the input geometry.</para>
    /// <para>If the input point is already exactly coincident with a segment endpoint, and createPart is true, the input geometry is returned unsplit.</para>
    /// <para>If the input geometry is currently simple, and stays simple after splitting, the ArcGIS.Core.Geometry.NonSimpleReason of the resulting geometry will be ArcGIS.Core.Geometry.NonSimpleReason.IsSimple.</para>
    /// </remarks>
    public Multipart SplitAtPoint(Multipart multipart, MapPoint splitPoint, bool projectOnto, bool createPart, out bool splitOccurred,
      out int partIndex, out int segmentIndex)
    {
      // Both inputs must be non-null and the multipart non-empty before the polygon and createPart
      // rule below is checked.
      ThrowIfNullGeometry(multipart);
      ThrowIfNullGeometry(splitPoint);
      ArcGIS.Core.Internal.Utilities.ThrowGeometryObjectExceptionIfEmpty(multipart);

      // Keeping a part unsplit is only meaningful for polylines, so a polygon with createPart set
      // is rejected rather than passed to the native call.
      if (multipart is Polygon && createPart)
        throw new System.ArgumentException(GeometryResources.CreatePartMustBeFalseForPolygon);

      // An empty split point has no location to split at, so it is rejected with a fixed error
      // code.
      if (splitPoint.IsEmpty)
        throw new InvalidParameterException(-2147188964, null);

      // The two spatial references must agree; the agreed reference is used for both handles and
      // for the result.
      var srAo = AOSpatialReferencesAreEqual(multipart.SpatialReference, splitPoint.SpatialReference);

      try
      {
        using (var multipartAOHandle = GeometryHandle.CreateWithUnknownSR(multipart, srAo))
        using (var splitPointAOHandle = GeometryHandle.CreateWithUnknownSR(splitPoint, srAo))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESplitAtPoint(
                                                     multipartAOHandle.GetIntPtr(),
                                                     splitPointAOHandle.GetIntPtr(),
                                                     projectOnto,
                                                     createPart,
                                                     out splitOccurred,
                                                     out partIndex,
                                                     out segmentIndex)))
        {
          // When no split happened the caller gets back the same multipart instance, not a copy.
          // The part and segment indexes still come from the native call.
          return (splitOccurred) ? Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), srAo) as Multipart : multipart;
        }
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Checks the buffer distance for a single geometry and returns the result polygon
    /// when no buffer operation is needed.
    /// </summary>
    /// <param name="geometry">The geometry to buffer.</param>
    /// <param name="distance">The distance to buffer.</param>
    /// <returns>The result polygon, or null if the buffer operation must be performed.</returns>
    private Polygon CheckBufferDistanceArgument_(Geometry geometry, double distance)
    {
      // NaN and infinite distances are rejected here, before the sign tests below, because both
      // comparisons would give misleading answers for them.
      if (double.IsNaN(distance) || double.IsInfinity(distance))
        throw new System.ArgumentException(GeometryResources.InvalidBufferDistance);

      // Only distances of zero or less can be answered without the native buffer. A null return
      // means the real buffer must still be computed.
      if (distance <= 0)
      {
        // A negative distance on a polygon or envelope falls through to null, because shrinking an
        // area still needs the native buffer.
        if (geometry.GeometryType == GeometryType.Polygon)
        {
          // A zero buffer of a polygon is the polygon itself, rebuilt as a new Polygon in the same
          // spatial reference.
          if (distance == 0)
            return PolygonBuilderEx.CreatePolygon((Polygon)geometry, geometry.SpatialReference);
        }
        else if (geometry.GeometryType == GeometryType.Envelope)
        {
          // A zero buffer of an envelope is its rectangle as a polygon.
          if (distance == 0)
            return PolygonBuilderEx.CreatePolygon((Envelope)geometry, geometry.SpatialReference);
        }
        else
        {
          //points and lines have no area to keep or shrink
          return PolygonBuilderEx.CreatePolygon(geometry.SpatialReference);
        }
      }

      // Reached for any positive distance, and for a negative distance on a polygon or envelope.
      return null;
    }

    /// <summary>
    /// Computes the buffer of a collection of geometries with a distance of zero.
    /// </summary>
    /// <param name="geometries">The geometries.</param>
    /// <param name="throwIfNullSR">Whether to throw if no spatial reference is found.</param>
    /// <returns>The union of the polygon and envelope inputs.</returns>
    private Polygon GetZeroDistanceBuffer_(IEnumerable<Geometry> geometries, bool throwIfNullSR)
    {
      List<Polygon> polygons = new List<Polygon>();
      SpatialReference sr = null;

      // Points and lines are checked and count toward the spatial reference, but are not added to
      // the list because they have no area at zero distance.
      foreach (Geometry geometry in geometries)
      {
        ThrowIfNullGeometry(geometry);
        ThrowIfGeometryBag(geometry);

        if (geometry.SpatialReference != null)
        {
          // The first non-null reference wins, but an unknown one can still be replaced by a
          // later, real reference.
          if (sr == null || SpatialReference.AreEqual(SpatialReferences.UnknownCS, sr, false, false))
            sr = geometry.SpatialReference;
        }

        GeometryType type = geometry.GeometryType;
        if (type == GeometryType.Polygon)
          polygons.Add(PolygonBuilderEx.CreatePolygon((Polygon)geometry, sr));
        else if (type == GeometryType.Envelope)
          polygons.Add(PolygonBuilderEx.CreatePolygon((Envelope)geometry, sr));
      }

      // The null check comes only after the whole collection has been walked, so any input can
      // supply the reference.
      if (throwIfNullSR && sr == null)
        throw new System.ArgumentNullException(GeometryResources.SpatialReferenceIsNull);

      int count = polygons.Count;
      // No polygons or envelopes means an empty polygon in the found reference, which may be null.
      if (count == 0)
        return PolygonBuilderEx.CreatePolygon(sr);

      if (count == 1)
      {
        Polygon polygon = polygons.ElementAt(0);
        // The result of this call is discarded. It only fills the simplicity cache on the single
        // polygon before it is returned.
        Instance.IsSimpleAsFeature(polygon, false);
        return polygon;
      }

      // With two or more areas, overlaps are merged through Union, which also rejects an empty
      // list.
      return Instance.Union(polygons) as Polygon;
    }

    /// <summary>
    /// Computes the buffer of a geometry with a specified distance value.
    /// </summary>
    /// <param name="geometry">The geometry to buffer.</param>
    /// <param name="distance">The distance to buffer.</param>
    /// <param name="useGeodesic">True to use geodesics and false not use geodesics.</param>
    /// <returns>The resulting buffered polygon.</returns>
    private Geometry Buffer_(Geometry geometry, double distance, bool useGeodesic)
    {
      ThrowIfNullGeometry(geometry);
      ThrowIfGeometryBag(geometry);

      // The shortcut check runs before the empty test, so zero and negative distances are handled
      // even for empty geometries.
      Polygon poly = CheckBufferDistanceArgument_(geometry, distance);
      if (poly != null)
        return poly;

      SpatialReference sr = geometry.SpatialReference;
      if (geometry.IsEmpty)
        return PolygonBuilderEx.CreatePolygon(sr);

      // An envelope is turned into a polygon before the native buffer. It is built with a null
      // reference because the reference is passed separately below.
      Geometry input = geometry.GeometryType == GeometryType.Envelope
        ? PolygonBuilderEx.CreatePolygon((Envelope)geometry, (SpatialReference)null)
        : geometry;

      try
      {
        if (useGeodesic)
        {
          // The geodesic path needs the real spatial reference on the handle. The planar path
          // below works with an unknown reference and re-applies sr to the result.
          using (var geomHandle = GeometryHandle.Create(input, sr))
          using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeodesicBuffer(geomHandle.GetIntPtr(), distance)))
          {
            return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr);
          }
        }

        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(input))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEBuffer(geomHandle.GetIntPtr(), distance)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr);
        }
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Collects the polygon and envelope inputs of a buffer with a negative distance.
    /// </summary>
    /// <param name="geometries">The geometries.</param>
    /// <param name="throwIfNullSR">Whether to throw if no spatial reference is found.</param>
    /// <param name="sr">The spatial reference of the geometries.</param>
    /// <returns>The core objects of the polygons and envelopes, or null if there are none.</returns>
    private CoreObjectsBase[] GetCoreObjectsForNegBufferDistance_(IEnumerable<Geometry> geometries, bool throwIfNullSR, out SpatialReference sr)
    {
      CoreObjectsBase[] arrCoreObj = null;
      SpatialReference foundSR = null;
      List<CoreObjectsBase> coreObjects = new List<CoreObjectsBase>();

      foreach (Geometry geometry in geometries)
      {
        ThrowIfNullGeometry(geometry);
        ThrowIfGeometryBag(geometry);

        // Same rule as the zero-distance case: the first reference is kept unless it is unknown.
        if (geometry.SpatialReference != null)
        {
          if (foundSR == null || foundSR.IsUnknown)
            foundSR = geometry.SpatialReference;
        }

        GeometryType type = geometry.GeometryType;
        // Only areas can shrink under a negative buffer, so points and lines are left out.
        if (type == GeometryType.Polygon || type == GeometryType.Envelope)
          coreObjects.Add(geometry.ToCoreObjectsBase());
      }

      sr = foundSR;
      if (throwIfNullSR && sr == null)
        throw new System.ArgumentNullException(GeometryResources.SpatialReferenceIsNull);

      // Null, not an empty array, signals that there was nothing to shrink; the caller checks for
      // this.
      if (coreObjects.Count > 0)
        arrCoreObj = coreObjects.ToArray();

      return arrCoreObj;
    }

    /// <summary>
    /// Compute the buffer of an array of geometries with a specified distance value.
    /// </summary>
    /// <param name="geometries">The geometries.</param>
    /// <param name="distance">The distance to buffer.</param>
    /// <param name="useGeodesic">True to use geodesics and false not use geodesics.</param>
    /// <returns>The resulting buffered polygon.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">Thrown when a problem happens in the operation of the geometry during buffering.</exception>
    private Geometry Buffer_(IEnumerable<Geometry> geometries, double distance, bool useGeodesic)
    {
      SpatialReference sr;
      Geometry poly;
      // When a result is already known, the returned array may be null and must not be used.
      var coreObjects = CheckBufferParameters_(geometries, distance, useGeodesic, out sr, out poly);
      if (poly != null)
      {
        coreObjects = null;
        return poly;
      }

      if (useGeodesic)
      {
        // Only the geodesic path rejects image spatial references; the planar path goes ahead with
        // them.
        ThrowIfImageSpatialReference(sr);
      }

      IntPtr[] geomCoreHandles = new IntPtr[coreObjects.Count()];
      for (int i = 0; i < coreObjects.Count(); i++)
        geomCoreHandles[i] = coreObjects[i].Handle;

      try
      {
        if (useGeodesic)
        {
          using (var srHandle = SpatialReferenceHandle.Create(sr))
          using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeodesicBufferArray(
                                                   geomCoreHandles,
                                                   srHandle.GetIntPtr(),
                                                   distance)))
          {
            geomCoreHandles = null;
            coreObjects = null;
            return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr);
          }
        }
          
        // The planar buffer is given the reference through CreateUCS, unlike the geodesic branch,
        // which uses Create.
        using (var srHandle = SpatialReferenceHandle.CreateUCS(sr))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEBufferArray(
                                                 geomCoreHandles,
                                                 srHandle.GetIntPtr(),
                                                 distance)))
        {
          geomCoreHandles = null;
          coreObjects = null;
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr);
        }
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Compute the buffer of an array of geometries with a specified distance value and spatial reference.
    /// </summary>
    /// <param name = "geometries">The geometries.</param>
    /// <param name = "distance">The distance to buffer.</param>
    /// <param name = "throwIfNullSR">Whether to throw if the spatial reference is null.</param>
    /// <param name = "sr">The spatial reference of the geometries.</param>
    /// <param name = "zeroNegDistancePoly">The result polygon if the distance is zero, or if it is negative and there are no polygons to buffer.</param>
    /// <returns>Core objects needed to perform the buffer operation.</returns>
    private CoreObjectsBase[] CheckBufferParameters_(IEnumerable<Geometry> geometries, double distance, bool throwIfNullSR, out SpatialReference sr, out Geometry zeroNegDistancePoly)
    {
      zeroNegDistancePoly = null;
      sr = null;
      if (double.IsNaN(distance) || double.IsInfinity(distance))
        throw new System.ArgumentException(GeometryResources.InvalidBufferDistance);

      CoreObjectsBase[] arrCoreObj = null;
      // At zero distance sr is left null, because the zero buffer already carries its own
      // reference.
      if (distance == 0) //0 distance buffer is a special case and treated as such. Its not intuitive with the geodesic buffer function.
        zeroNegDistancePoly = GetZeroDistanceBuffer_(geometries, throwIfNullSR);
      else if (distance < 0)
      {
        arrCoreObj = GetCoreObjectsForNegBufferDistance_(geometries, throwIfNullSR, out sr);
        if (arrCoreObj == null)
        {
          // A negative distance with no areas gives an empty polygon, not an error.
          zeroNegDistancePoly = PolygonBuilderEx.CreatePolygon(sr);

        }
      }
      else
      {
        // Positive distances pass every geometry type to the native buffer. The flags decide how
        // strictly the collection is checked.
        arrCoreObj = ArcGIS.Core.Internal.Utilities.CoreObjectArrayFromCollection(geometries, out sr, false, throwIfNullSR, false, false, false);
      }

      return arrCoreObj;
    }

    /// <summary>
    /// Validates the parameters of a graphic buffer operation.
    /// </summary>
    /// <param name="distance">The distance to buffer.</param>
    /// <param name="joins">The line join strategy.</param>
    /// <param name="miterLimit">The miter limit. When the LineJoinType is set to Miter, any spikes produced in the buffer geometry in excess of the distance multiplied by the miter limit will be truncated. The miter limit must be finite and positive.</param>
    /// <param name="maxDeviation">Max deviation is an optional parameter which specifies the maximum distance that the created curves may deviate from the true position.</param>
    private void CheckGraphicBufferParameters_(double distance, LineJoinType joins, double miterLimit, double maxDeviation)
    {
      if (double.IsNaN(distance) || double.IsInfinity(distance))
        throw new System.ArgumentException(GeometryResources.InvalidBufferDistance);

      // The miter limit is only checked for miter joins; other join types ignore its value.
      if (joins == LineJoinType.Miter)
      {
        // NaN fails every comparison, so it is tested on its own; otherwise a NaN limit would pass
        // the <= 0 check.
        if (double.IsNaN(miterLimit) || double.IsInfinity(miterLimit) || miterLimit <= 0)
          throw new System.ArgumentException("miterLimit must be greater than zero");
      }

      // A maxDeviation of zero is accepted. Only negative values are rejected.
      if (maxDeviation < 0)
        throw new System.ArgumentException("maxDeviation must not be less than zero");
    }

    /// <summary>
    /// Butt caps map to 0 and every other cap type maps to 1.
    /// </summary>
    private int ConvertLineCapToEsriEndOption(LineCapType cap)
    {
      if (cap == LineCapType.Butt)
        return 0;

      return 1;
    }

    /// <summary>
    /// Cached answers are used where possible. Otherwise the native check runs and its answer is
    /// stored in the geometry's cache.
    /// </summary>
    private bool IsSimpleAsFeature_(Geometry geometry, bool forceIsSimple, out NonSimpleReason reason, bool getNonSimpleResult)
    {
      bool isSimple;
      if (GetIsKnownSimpleFromParams_(geometry, forceIsSimple, out reason, out isSimple, getNonSimpleResult, false))
      {
        // When a reason is wanted, a cached non-simple geometry with an undetermined reason falls
        // through so the native call can find the reason.
        if (!getNonSimpleResult || reason != NonSimpleReason.Undetermined)
        {
          return isSimple;
        }
      }

      try
      {
        using (var geometryHandle = GeometryHandle.CreateWithUnknownSR(geometry))
        {
          //We need to call this function to either set
          //nonSimpleReason or knownSimple
          if (getNonSimpleResult)
          {
            int reasonInt;
            isSimple = ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetNonSimpleReason(geometryHandle.GetIntPtr(), forceIsSimple, out reasonInt);
            reason = (NonSimpleReason)reasonInt;
            geometry._nonSimpleReason = reason;
          }
          else
          {
            isSimple = ArcGIS.Core.Internal.Interop.GeometryEngine.GEIsSimpleAsFeature(geometryHandle.GetIntPtr(), forceIsSimple);
          }

        }
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }

      // Both flags are written together so they never both claim the same state.
      geometry._knownSimple = isSimple;
      geometry._knownNonSimple = !isSimple;
      return isSimple;
    }


    /// <summary>
    /// Checks the input parameters of the IsSimpleAsFeature_ and IsGeodesicSimpleAsFeature_
    /// methods and returns the input parameters in local out parameters. Returns true
    /// if the geometry is known to be simple and the cached information can be used and
    /// false if the results of the complete geometry operation need to be used.
    /// </summary>
    /// <param name="geometry">The input geometry.</param>
    /// <param name="forceIsSimple">Whether to force the evaluation of the
    /// simplicity or use cached results.</param>
    /// <param name="reason">The local copy of the reason output parameter.</param>
    /// <param name="isSimple">The local copy of the simple output parameter.</param>
    /// <param name="getNonSimpleResult">Whether to retrieve the reason if
    /// the geometry is not simple.</param>
    /// <param name="ogc">If true, the method was called from an Ogc method and should not
    /// throw exceptions if the geometry is a bag or is a multipatch.</param>
    /// <returns>True if the cached information can be used and false if
    /// the geometry operation needs to performed.</returns>
    private bool GetIsKnownSimpleFromParams_(Geometry geometry,
      bool forceIsSimple, out NonSimpleReason reason, out bool isSimple, bool getNonSimpleResult, bool ogc)
    {
      ThrowIfNullGeometry(geometry);
      if (ogc)
      {
        ThrowIfGeometryBagOrMultipatch(geometry);
      }
      else
      {
        ThrowIfGeometryBag(geometry);
      }

      // isSimple starts false, so the cached non-simple branch below returns false.
      reason = NonSimpleReason.IsSimple;
      isSimple = false;

      GeometryType type = geometry.GeometryType;

      //If the geometry is empty or is a point, set the cached value 
      //to simple and return that the geometry is simple without any
      //further checks
      if (geometry.IsEmpty
        || type == GeometryType.Point)
      {
        // Empty geometries and points are always simple, so both the plain and the OGC caches are
        // set.
        geometry._knownSimple = geometry._knownSimpleOgc = true;

        isSimple = true;
        return true;
      }

      //Use the cached information if forceIsSimple is set to false
      //and the geometry has cached information that is valid
      if ((!ogc && !forceIsSimple && geometry.IsKnownSimple)
        || (ogc && !forceIsSimple && geometry.IsKnownSimpleOgc))
      {
        isSimple = true;
        return true;
      }

      // Envelopes decide their simplicity locally and never reach the native call.
      if (type == GeometryType.Envelope)
      {
        isSimple = ((Envelope)geometry).IsSimple(out reason);
        return true;
      }

      // A cached non-simple answer is reused only outside OGC mode and only when a recheck is not
      // forced.
      if (!ogc && !forceIsSimple && geometry._knownNonSimple)
      {
        reason = geometry._nonSimpleReason;
        return true;
      }

      return false;
    }


    /// <summary>
    /// Extends polyline based on one or more target polyline geometries.
    /// </summary>
    /// <param name="polyline">Line to extend, polyline type.</param>
    /// <param name="extender">The target polyline to extend to.</param>
    /// <param name="extendFlags">Options used when extending a polyline to a target geometry.</param>
    /// <returns>The resulting polyline, or null if either input is empty.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Polyline Extend(Polyline polyline, Polyline extender, ExtendFlags extendFlags)
    {
      ThrowIfNullGeometries(polyline, "polyline", extender, "extender");

      // An empty input returns null rather than throwing.
      if (polyline.IsEmpty || extender.IsEmpty)
        return null;

      // KeepEndAttributes and NoEndAttributes contradict each other, so setting both is rejected.
      if ((extendFlags & (ExtendFlags.KeepEndAttributes | ExtendFlags.NoEndAttributes)) == (ExtendFlags.KeepEndAttributes | ExtendFlags.NoEndAttributes)) // Illegal flags combination
        throw new InvalidOperationException(GeometryResources.InvalidFlags);

      var srAo = AOSpatialReferencesAreEqual(polyline.SpatialReference, extender.SpatialReference);

      try
      {
        using (var polylineAOHandle = GeometryHandle.CreateWithUnknownSR(polyline, srAo))
        using (var extenderAOHandle = GeometryHandle.CreateWithUnknownSR(extender, srAo))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEExtend(polylineAOHandle.GetIntPtr(),
                                           extenderAOHandle.GetIntPtr(),
                                           (int)extendFlags)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), srAo) as Polyline;
        }
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }
    }

    /// <summary>
    /// Returns the MapPoint which is at a specified distance along a geometry.
    /// </summary>
    /// <param name="multipart">The input multipart geometry.</param>
    /// <param name="distanceAlong">The distance along the geometry at which to find the MapPoint.</param>
    /// <param name="asRatio">Whether the distanceAlong is a ratio (between 0.0 to 1.0) or a length. Default is false.</param>
    /// <param name="offset">Distance from the end of the input geometry along a possible extended line, which can be in positive or negative direction, to where the interpolated point lies.</param>
    /// <param name="extensionType">Flag to indicate whether the curve can be extended for measuring. Default is NoExtension.</param>
    /// <returns>The resulting point.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">GeometryObjectException Empty geometry.</exception>
    /// <remarks>
    /// <para>If the geometry has a 2D length of zero but a non-zero 3D length, the point is computed along the 3D line.</para>
    /// </remarks>
    public MapPoint MovePointAlongLine(Multipart multipart, double distanceAlong, bool asRatio, double offset,
                                SegmentExtensionType extensionType)
    {
      ThrowIfNullGeometry(multipart);
      ArcGIS.Core.Internal.Utilities.ThrowGeometryObjectExceptionIfEmpty(multipart);

      SpatialReference sr = multipart.SpatialReference;

      ComAlias.Coordinate coord;
      var is3DCase = false;

      // A line with no 2D length cannot be measured in the plane. With Z values it is measured
      // along its 3D length instead.
      if (multipart.Length == 0)
      {
        if (multipart.HasZ)
        {
          // When there is no length in any dimension, every ratio lands on the first vertex.
          if (multipart.Length3D == 0 && asRatio)
            return MapPointBuilderEx.CreateMapPoint(multipart.Points[0], multipart.SpatialReference);

          is3DCase = true;
        }
        else if (asRatio)
        {
          // Without Z values, a zero-length line returns its first point for any ratio. A
          // length-based distance is still passed on to the native call.
          return MapPointBuilderEx.CreateMapPoint(multipart.Points[0], multipart.SpatialReference);
        }
      }

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
        {
          if (is3DCase)
            coord = ArcGIS.Core.Internal.Interop.GeometryEngine.GEMovePointAlongLine3D(geomHandle.GetIntPtr(), distanceAlong, asRatio, (int)extensionType);
          else
            coord = ArcGIS.Core.Internal.Interop.GeometryEngine.GEMovePointAlongLineWithExtension(geomHandle.GetIntPtr(), distanceAlong, asRatio, offset,
              (int)extensionType);
        }//end using geomHandle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }

      return new MapPoint(coord, sr);
    }

    /// <summary>
    /// Moves a geometry in a specified horizontal direction.
    /// </summary>
    /// <param name="geometry">The geometry to move.</param>
    /// <param name="dx">The change in the x direction.</param>
    /// <param name="dy">The change in the y direction.</param>
    /// <returns>The resulting geometry.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Geometry Move(Geometry geometry, double dx, double dy)
    {
      ThrowIfNullGeometry(geometry);
      ThrowIfGeometryBag(geometry);

      // An empty geometry is returned as the same instance, not a copy.
      if (geometry.IsEmpty)//return if empty
        return geometry;
      try
      {
        using (GeometryHandle inputGeomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEMove(inputGeomHandle.GetIntPtr(), dx, dy)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), geometry.SpatialReference);
        }//end using GeometryHandle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch
    }

    /// <summary>
    /// Moves a geometry in a specified horizontal and vertical direction.
    /// </summary>
    /// <param name="geometry">The geometry to move.</param>
    /// <param name="dx">The change in the x direction.</param>
    /// <param name="dy">The change in the y direction.</param>
    /// <param name="dz">The change in the z direction.</param>
    /// <returns>The resulting geometry.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Geometry Move(Geometry geometry, double dx, double dy, double dz)
    {
      ThrowIfNullGeometry(geometry);
      ThrowIfGeometryBag(geometry);
      // A 3D move needs Z values, so this check comes before the empty shortcut, even for empty
      // input.
      ThrowIfNotZAware(geometry);

      if (geometry.IsEmpty)//return if empty
        return geometry;
      try
      {
        using (GeometryHandle inputGeomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEMove3D(inputGeomHandle.GetIntPtr(), dx, dy, dz)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), geometry.SpatialReference);
        }//end using GeometryHandle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch
    }

    /// <summary>
    /// Computes the geodetic location of the shifted points based on the start points, shift distance, and angle.
    /// </summary>
    /// <param name="points">The points to move.</param>
    /// <param name="spatialReference">The desired spatial reference system of the geodetic shift operation.</param>
    /// <param name="distance">The geodetic shift distance, in the unit given by distanceUnit.</param>
    /// <param name="distanceUnit">The linear unit for the geodetic shift distance.</param>
    /// <param name="azimuth">The azimuth angle for the geodetic shift.</param>
    /// <param name="curveType">The desired curve type for the geodetic shift operation.</param>
    /// <returns>The list of ending points.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public IReadOnlyList<MapPoint> GeodeticMove(IEnumerable<MapPoint> points, SpatialReference spatialReference, double distance, LinearUnit distanceUnit, double azimuth, GeodeticCurveType curveType)
    {
      if (IsNullOrEmpty(points))
        throw new System.ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);

      ThrowIfSRIsNull(spatialReference);
      ThrowIfImageSpatialReference(spatialReference);

      // The native geodetic move works in meters. For example, 2 kilometers becomes 2000.
      var d = distanceUnit.ConvertToMeters(distance);
      var af = AttributeFlags.AllAttributes;
      
      // create a multipoint geometry for input points
      var multiPoint = MultipointBuilderEx.CreateMultipoint(points, af, spatialReference);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithSR(multiPoint))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeodeticMove(geomHandle.GetIntPtr(), d, azimuth, (int)curveType)))
        {
          var outputMultipoint = Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), spatialReference) as Multipoint;
          return outputMultipoint.Points.GetPointsInternal();
        }//end using geom handle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch();
    }

    /// <summary>
    /// Rotates a geometry about an origin point.
    /// </summary>
    /// <param name="geometry">The geometry to rotate.</param>
    /// <param name="origin">The point about which to rotate.</param>
    /// <param name="rotationAngle">The rotation angle.</param>
    /// <returns>The new geometry.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Geometry Rotate(Geometry geometry, MapPoint origin, double rotationAngle)
    {
      ThrowIfNullGeometries(geometry, "geometry", origin, "origin");
      ThrowIfGeometryBag(geometry);

      SpatialReference inputSpRef = AOSpatialReferencesAreEqual(geometry.SpatialReference, origin.SpatialReference);

      if (geometry.IsEmpty)//return if empty
      {
        // An empty envelope still comes back as a polygon, matching the non-empty case, where the
        // rotated envelope is always a polygon.
        if (geometry.GeometryType == GeometryType.Envelope)
          return PolygonBuilderEx.CreatePolygon(((Envelope)geometry), inputSpRef);

        return geometry;
      }

      // A rotated rectangle is no longer axis-aligned, so the envelope is turned into a polygon
      // first.
      if (geometry.GeometryType == GeometryType.Envelope)
        geometry = PolygonBuilderEx.CreatePolygon(((Envelope)geometry), geometry.SpatialReference);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry, inputSpRef))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GERotate(geomHandle.GetIntPtr(), origin.Coordinate2D, rotationAngle)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), inputSpRef);
        }//end using geom handle

      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch
    }


    /// <summary>
    /// Get a two-dimensional scaled version of the geometry from a given origin.
    /// </summary>
    /// <param name="geometry">The geometry to scale.</param>
    /// <param name="origin">The origin from which the scaling is done.</param>
    /// <param name="sx">The scale factor in the x direction.</param>
    /// <param name="sy">The scale factor in the y direction.</param>
    /// <returns>The new geometry.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Geometry Scale(Geometry geometry, MapPoint origin, double sx, double sy)
    {
      ThrowIfNullGeometries(geometry, "geometry", origin, "origin");
      ThrowIfGeometryBag(geometry);

      // Unlike Rotate, an empty envelope here is returned as an envelope.
      if (geometry.IsEmpty)//return if empty
        return geometry;

      SpatialReference inputSpRef = AOSpatialReferencesAreEqual(geometry.SpatialReference, origin.SpatialReference);

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry, inputSpRef))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEScale(geomHandle.GetIntPtr(), origin.Coordinate2D, sx, sy)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), inputSpRef);
        }//end using geom handle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch
    }

    /// <summary>
    /// Get a three-dimensional scaled version of the geometry from a given origin.
    /// </summary>
    /// <param name="geometry">The geometry to scale.</param>
    /// <param name="origin">The origin from which the scaling is done.</param>
    /// <param name="sx">The scale factor in the x direction.</param>
    /// <param name="sy">The scale factor in the y direction.</param>
    /// <param name="sz">The scale factor in the z direction.</param>
    /// <returns>The new geometry.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Geometry Scale(Geometry geometry, MapPoint origin, double sx, double sy, double sz)
    {
      ThrowIfNullGeometries(geometry, "geometry", origin, "origin");
      ThrowIfGeometryBag(geometry);
      ThrowIfNotZAware(geometry);
      ThrowIfNotZAware(origin);
      ThrowIfImageSpatialReference(geometry, origin);

      if (geometry.IsEmpty)//return if empty
        return geometry;

      SpatialReference inputSpRef = AOSpatialReferencesAreEqual(geometry.SpatialReference, origin.SpatialReference);

      try
      {
        // This handle is built without the agreed reference, unlike the 2D Scale; the result is
        // still tagged with inputSpRef.
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEScale3D(geomHandle.GetIntPtr(), origin.Coordinate3D, sx, sy, sz)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), inputSpRef);
        }//end using geom handle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch
    }

    /// <summary>
    /// Creates a copy of the Envelope expanded in the x and y directions of the center of the envelope. 
    /// The distance, dx, must be non-negative.
    /// </summary>
    /// <param name="envelope">The envelope to expand.</param>
    /// <param name="dx">An x-coordinate value to expand.</param>
    /// <param name="dy">A y-coordinate value to expand.</param>
    /// <param name="asRatio">Whether dx and dy are a ratio of the envelope.</param>
    /// <returns>The new expanded envelope.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">if the envelope is empty or will break sanity if expanded.</exception>
    public Envelope Expand(Envelope envelope, double dx, double dy, bool asRatio)
    {
      ThrowIfNullGeometry(envelope);
      ArcGIS.Core.Internal.Utilities.ThrowGeometryObjectExceptionIfEmpty(envelope);

      EnvelopeBuilderEx envBuilder = new EnvelopeBuilderEx(envelope);

      envBuilder.Expand(dx, dy, asRatio);

      return envBuilder.ToGeometry();
    }

    /// <summary>
    /// Creates a copy of the Envelope expanded in the x,y, and z directions of the center of the envelope.
    /// The distance, dx, must be non-negative.
    /// </summary>
    /// <param name="envelope">The envelope to expand.</param>
    /// <param name="dx">An x-coordinate value to expand.</param>
    /// <param name="dy">A y-coordinate value to expand.</param>
    /// <param name="dz">A z-coordinate value to expand.</param>
    /// <param name="asRatio">Whether dx and dy are a ratio of the envelope.</param>
    /// <returns>The new expanded envelope.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">if the envelope is empty or will break sanity if expanded.</exception>
    public Envelope Expand(Envelope envelope, double dx, double dy, double dz, bool asRatio)
    {
      ThrowIfNullGeometry(envelope);
      ThrowIfNotZAware(envelope);
      ArcGIS.Core.Internal.Utilities.ThrowGeometryObjectExceptionIfEmpty(envelope);

      //Initialize the expanded envelope to have a Z-aware part because the input is Z-aware
      EnvelopeBuilderEx envBuilder = new EnvelopeBuilderEx(envelope) { HasZ = envelope.HasZ };

      envBuilder.Expand(dx, dy, dz, asRatio);

      return envBuilder.ToGeometry();
    }

    /// <summary>
    /// Creates a copy of the Envelope but with new centre coordinates.
    /// </summary>
    /// <param name="envelope">The envelope to move.</param>
    /// <param name="x">The x-coordinate of the new center.</param>
    /// <param name="y">The y-coordinate of the new center.</param>
    /// <returns>The new centered envelope.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Envelope CenterAt(Envelope envelope, double x, double y)
    {
      ThrowIfNullGeometry(envelope);
      // Only the center moves; the width and height are kept.
      EnvelopeBuilderEx envBuilder = new EnvelopeBuilderEx(envelope) { CenterCoordinate = new Coordinate2D(x, y) };
      return envBuilder.ToGeometry();
    }
    /// <summary>
    /// Returns the reflection of a geometry about a line.
    /// </summary>
    /// <param name="geometry">The geometry to reflect.</param>
    /// <param name="reflectionLine">The reflection line.</param>
    /// <returns>The resulting geometry.</returns>
    /// <exception cref="ArcGIS.Core.Geometry.Exceptions.GeometryException">base class for exceptions thrown due to improper usage of geometry objects or operations. Note this may wrap further exceptions from Esri geometry libraries.</exception>
    public Geometry ReflectAboutLine(Geometry geometry, LineSegment reflectionLine)
    {
      ThrowIfNullGeometry(geometry);

      if (reflectionLine == null)
        throw new System.ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

      // A reflected envelope would not stay axis-aligned, so envelopes are rejected rather than
      // converted.
      if (geometry.GeometryType == GeometryType.Envelope)
        throw new System.ArgumentException(GeometryResources.GeometryWrongType);

      SpatialReference sr = AOSpatialReferencesAreEqual(geometry.SpatialReference, reflectionLine.SpatialReference);

      //Handle multipatch separately
      ArcGIS.Core.Internal.Interop.C3DObjectHandle objectHandle = ArcGIS.Core.Internal.Utilities.GetC3DObjectHandleFromGeometry(geometry);
      // A non-null 3D object handle marks a multipatch-style geometry, which is reflected through
      // the 3D call first.
      if (objectHandle != null)
      {
        try
        {
          using (var geomInputHandle = GeometryHandle.CreateWithUnknownSR(geometry))
          {
            IntPtr pDest;
            bool resultFlag;
            byte[] byteArray = ArcGIS.Core.Internal.Interop.GeometryEngine.GEReflectAboutLine3DObject(geomInputHandle.GetIntPtr(),
                                                       objectHandle.GetIntPtr(),
                                                       reflectionLine.StartCoordinate,
                                                       reflectionLine.EndCoordinate,
                                                       out resultFlag, out pDest);


            // When no 3D object comes back, the result is built from the byte buffer alone.
            if (pDest == IntPtr.Zero)
            {
              return Geometry.GeometryFromBuffer(byteArray, sr, resultFlag, false);
            }

            return new Multipatch(byteArray, C3DObjectHandle.Create(pDest), sr, resultFlag);
          }
        }
        catch
        {
          //Do nothing; will use the alternative geometry
        }
      }

      try
      {
        using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
        using (var resultHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEReflectAboutLine(geomHandle.GetIntPtr(),
                               reflectionLine.StartCoordinate, reflectionLine.EndCoordinate)))
        {
          return Geometry.GeometryFromAOHandle(resultHandle.GetIntPtr(), sr);
        }//end using geom handle
      }
      catch (COMException comException)
      {
        // translate the exception
        throw GeometryExceptionTranslator.TranslateException(comException);
      }//end catch

    }
  }
}
