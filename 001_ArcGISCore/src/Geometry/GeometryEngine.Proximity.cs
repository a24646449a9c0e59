/*
 * Wraps native geometry-engine operations behind a singleton: Esri shape import and export, planar
 * and geodetic densifying, generalizing, smoothing, weeding, nearest point and vertex searches,
 * and point, tangent and normal queries along segments and multiparts. A typical method first
 * checks its managed inputs and may return an empty input unchanged. It then builds a disposable
 * GeometryHandle (or, for a lone segment, a UCS SpatialReferenceHandle), calls the interop
 * function, and wraps the native result back into a managed geometry using the input's spatial
 * reference. A COMException raised in the native call is rethrown through
 * GeometryExceptionTranslator. Many public members only forward to a private helper that takes a
 * 3D flag or a densify method, so the validation for each family lives in one place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Geometry.Exceptions;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
using Utilities = ArcGIS.Core.Internal.Utilities;

namespace ArcGIS.Core.Geometry
{
	public sealed partial class GeometryEngine : IGeometryEngine
	{
	#region Constructors
		/// <summary>
		/// The constructor is private, so the static constructor is the only place an instance is
		/// created; EditorBrowsable hides it from editor completion lists.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private GeometryEngine()
		{
		}
		/// <summary>
		/// The runtime runs a static constructor once, before the type is first used, so _instance
		/// is set before Instance can be read, and that type initialization is thread-safe.
		/// </summary>
		static GeometryEngine()
		{
			_instance = new GeometryEngine();
		}
		#endregion

		#region Singleton Implementation
		/// <summary>
		/// Gets the singleton instance of the GeometryEngine.
		/// </summary>
		public static IGeometryEngine Instance
		{
			get
			{
				// Returns the object made in the static constructor, so every caller shares one
				// engine and no lazy creation happens here.
				return _instance;
			}
		}
		#endregion

		#region IGeometryEngine Members

		/// <summary>
		/// A null buffer returns null instead of throwing. The spatialReference argument is never
		/// passed to the native import; it is only attached to the managed geometry built from the
		/// returned handle.
		/// </summary>
		public Geometry ImportFromEsriShape(EsriShapeImportFlags importFlags, byte[] buffer, SpatialReference spatialReference)
		{
			if (null == buffer)
				return null;
			
			try
			{
				// The using block disposes the native handle when the block exits, including when
				// GeometryFromAOHandle throws.
				using (var geomH = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEImportFromEsriShape((int)importFlags, buffer)))
				{
					return Geometry.GeometryFromAOHandle(geomH.GetIntPtr(), spatialReference);
				}
			}
			catch (COMException e)
			{
				// Callers of this path see the exception chosen by the translator, not the raw
				// COMException.
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

        /// <summary>
        /// With the default flags the size is read from the geometry's own BufferSize without a
        /// native call; any other flag value goes through the native engine. Null geometries and
        /// geometry bags are rejected first in both cases.
        /// </summary>
        public int GetEsriShapeSize(EsriShapeExportFlags exportFlags, Geometry geometry)
        {
            ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);
			if (exportFlags == EsriShapeExportFlags.EsriShapeExportDefaults)
				return (int)geometry.BufferSize;
			try
			{
				// This handle is built with an unknown spatial reference, unlike the geodetic path
				// further down, which uses CreateWithSR.
				using (var handle = GeometryHandle.CreateWithUnknownSR(geometry))
				{
					return ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetEsriShapeSize((int)exportFlags, handle.GetIntPtr());
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
        }

        /// <summary>
        /// Default flags return the bytes from geometry.ToEsriShape() directly; other flags ask the
        /// native engine to produce the export.
        /// </summary>
        public byte[] ExportToEsriShape(EsriShapeExportFlags exportFlags, Geometry geometry)
        {
            ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);
			if (exportFlags == EsriShapeExportFlags.EsriShapeExportDefaults)
				return geometry.ToEsriShape();
			try
			{
				using (var handle = GeometryHandle.CreateWithUnknownSR(geometry))
				{
					return ArcGIS.Core.Internal.Interop.GeometryEngine.GEExportToEsriShape((int)exportFlags, handle.GetIntPtr());
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
        }

        /// <summary>
        /// Both the default and the native branch pass their bytes through Utilities.CloneBuffer
        /// with the caller's buffer by reference and return its int result. This overload differs
        /// from the array-returning one only in how the bytes reach the caller.
        /// </summary>
        public int ExportToEsriShape(EsriShapeExportFlags exportFlags, Geometry geometry, ref byte[] buffer)
        {
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);
			if (exportFlags == EsriShapeExportFlags.EsriShapeExportDefaults)
				return Utilities.CloneBuffer(geometry.ToEsriShape(), ref buffer);
			try
			{
				using (var handle = GeometryHandle.CreateWithUnknownSR(geometry))
				{
					return Utilities.CloneBuffer(ArcGIS.Core.Internal.Interop.GeometryEngine.GEExportToEsriShape((int)exportFlags, handle.GetIntPtr()), ref buffer);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// The checks run in order: null, then bag or multipatch, then point or multipoint, then
		/// empty. An empty Multipoint therefore throws instead of being returned.
		/// maxDeviationMeters is passed to the native call as given, with no unit conversion.
		/// </summary>
		public Geometry DensifyByDeviation(Geometry geometry, double maxDeviationMeters)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			GeometryType type = geometry.GeometryType;
			if (type == GeometryType.Point || type == GeometryType.Multipoint)
				throw new GeometryObjectException(-2147188982, null);
			// The same instance is returned for empty input, not a new geometry.
			if (geometry.IsEmpty)
				return geometry;

			try
			{
				using (var handle = GeometryHandle.CreateWithUnknownSR(geometry))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEDensifyByDeviation(handle.GetIntPtr(), maxDeviationMeters)))
				{
					// The handle carried no spatial reference, so the result takes the input's
					// spatial reference here.
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), geometry.SpatialReference);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		public Geometry DensifyByLength(Geometry geometry, double maxSegmentLength)
		{
			// Planar 2D densify; DensifyByLength3D differs only by passing true for use3D.
			return DensifyByLength_(geometry, maxSegmentLength, false);
		}

		public Geometry DensifyByLength3D(Geometry geometry, double maxSegmentLength)
		{
			return DensifyByLength_(geometry, maxSegmentLength, true);
		}

		public Geometry GeodeticDensifyByLength(Geometry geometry, double maxSegmentLength, LinearUnit lengthUnit, GeodeticCurveType curveType)
		{
			// Both geodetic entry points meet in GeodeticDensify_ and differ only in the
			// CurveDensifyMethod they pass, so the same number means a segment length here and a
			// deviation in the next method.
			return GeodeticDensify_(geometry, maxSegmentLength, lengthUnit, curveType, CurveDensifyMethod.ByLength);
		}

		public Geometry GeodeticDensifyByDeviation(Geometry geometry, double maxDeviation, LinearUnit deviationUnit, GeodeticCurveType curveType)
		{
			return GeodeticDensify_(geometry, maxDeviation, deviationUnit, curveType, CurveDensifyMethod.ByDeviation);
		}

		/// <summary>
		/// Unlike the planar densify, this path needs a non-null, non-image spatial reference, and
		/// it converts the caller's value into meters before the native call. The spatial reference
		/// is checked before the geometry type, so a point with no spatial reference fails on the
		/// spatial reference first.
		/// </summary>
		private static Geometry GeodeticDensify_(Geometry geometry, double lengthOrDeviation, LinearUnit lengthUnit, GeodeticCurveType curveType, CurveDensifyMethod densifyMethod)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);

			var sr = geometry.SpatialReference;
			ThrowIfSRIsNull(sr);
			ThrowIfImageSpatialReference(sr);

			GeometryType type = geometry.GeometryType;
			if (type == GeometryType.Point || type == GeometryType.Multipoint)
				throw new GeometryObjectException(-2147188982, null);
			if (geometry.IsEmpty)
				return geometry;
			
			// The conversion runs only after the empty check, so empty input returns without
			// touching lengthUnit. For example, 2 with a kilometer unit reaches the native call as
			// 2000.
			double lengthOrDeviationInMeter = lengthUnit.ConvertToMeters(lengthOrDeviation);
			try
			{
				// This handle carries the spatial reference, which matches the null and image
				// checks above; the result is given the same sr.
				using (var handle = GeometryHandle.CreateWithSR(geometry))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeodeticDensify(handle.GetIntPtr(), lengthOrDeviationInMeter, (int)curveType, (int)densifyMethod)))
				{
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), sr);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// The Z-awareness check comes before the type check, so a non-Z point in 3D mode raises
		/// InvalidOperationException rather than the point-type error. Curved multiparts are
		/// refused only in 3D mode. Empty input is returned unchanged only after every check
		/// passes.
		/// </summary>
		private static Geometry DensifyByLength_(Geometry geometry, double maxSegmentLength, bool use3D)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			if (use3D && !geometry.HasZ)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);
			GeometryType type = geometry.GeometryType;
			if (type == GeometryType.Point || type == GeometryType.Multipoint)
				throw new GeometryObjectException(-2147188982, null);
			// The cast to Multipart is reached only when IsMultipart is true, because &&
			// short-circuits.
			if (use3D && geometry.IsMultipart && ((Multipart)geometry).HasCurves)
				throw new OperationException(-2147188878, null);
			if (geometry.IsEmpty)
				return geometry;

			try
			{
				using (var handle = GeometryHandle.CreateWithUnknownSR(geometry))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEDensifyByLength(handle.GetIntPtr(), use3D, maxSegmentLength)))
				{
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), geometry.SpatialReference);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}
			
		public Geometry Generalize(Geometry geometry, double maxDeviation, bool removeDegenerateParts, bool preserveCurves)
		{
			// 2D generalize keeps the caller's removeDegenerateParts and preserveCurves choices.
			return Generalize_(geometry, maxDeviation, removeDegenerateParts, preserveCurves, false);
		}

		public Geometry Generalize3D(Geometry geometry, double maxDeviation)
		{
			// 3D generalize always passes false for removeDegenerateParts and preserveCurves, so
			// those options are never used in 3D.
			return Generalize_(geometry, maxDeviation, false, false, true);
		}

		/// <summary>
		/// Uses the same validation order as DensifyByLength_: null, bag or multipatch, Z-awareness
		/// when 3D, point type, curves when 3D, then empty.
		/// </summary>
		private static Geometry Generalize_(Geometry geometry, double maxDeviation,  bool removeDegenerateParts, bool preserveCurves, bool use3D)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			if (use3D && !geometry.HasZ)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);
			GeometryType type = geometry.GeometryType;
			if (type == GeometryType.Point || type == GeometryType.Multipoint)
				throw new GeometryObjectException(-2147188982, null);
			if (use3D && geometry.IsMultipart && ((Multipart)geometry).HasCurves)
				throw new OperationException(-2147188878, null);
			if (geometry.IsEmpty)
				return geometry;

			try
			{
				using (var handle = GeometryHandle.CreateWithUnknownSR(geometry))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeneralize(handle.GetIntPtr(), use3D, maxDeviation, removeDegenerateParts, preserveCurves)))
				{
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), geometry.SpatialReference);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Only null is checked before the native call; there is no bag or type check here. Empty
		/// input is returned as the same instance.
		/// </summary>
		public Multipart Smooth(Multipart multipart, double maxDeviation)
		{
			ThrowIfNullGeometry(multipart);

			if (multipart.IsEmpty)
				return multipart;
			try
			{
				using (var inputGeometry = GeometryHandle.CreateWithUnknownSR(multipart))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESmooth(inputGeometry.GetIntPtr(), maxDeviation)))
				{
					// The `as` cast yields null if the native result is not a Multipart, rather
					// than throwing.
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), multipart.SpatialReference) as Multipart;
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		public Multipart Weed(Multipart multipart, double maxDeviation)
		{
			ThrowIfNullGeometry(multipart);

			// NaN is rejected before the empty check, so an empty multipart with a NaN deviation
			// still throws.
			if (double.IsNaN(maxDeviation))
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);
			if (multipart.IsEmpty)
				return multipart;
			try
			{
				using (var inputGeometry = GeometryHandle.CreateWithUnknownSR(multipart))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEWeed(inputGeometry.GetIntPtr(), maxDeviation)))
				{
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), multipart.SpatialReference) as Multipart;
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		public ProximityResult NearestPoint(Geometry geometry, MapPoint point)
		{
			return NearestPoint_(geometry, point, false);
		}

		public ProximityResult NearestPoint3D(Geometry geometry, MapPoint point)
		{
			return NearestPoint_(geometry, point, true);
		}

		/// <summary>
		/// 3D mode needs Z on both the geometry and the point. The result spatial reference comes
		/// from AOSpatialReferencesAreEqual over both inputs and is computed before the empty
		/// check, so empty results carry it too.
		/// </summary>
		private static ProximityResult NearestPoint_(Geometry geometry, MapPoint point, bool is3D)
		{
			ThrowIfNullGeometries(geometry, "geometry", point, "point");
			ThrowIfGeometryBag(geometry);
			if (is3D)
			{
				if (!geometry.HasZ || !point.HasZ)
					throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);
			}

			SpatialReference sr = AOSpatialReferencesAreEqual(geometry.SpatialReference, point.SpatialReference);
			// An empty geometry or empty point produces a placeholder result with null indexes and
			// distance -1, not an exception.
			if (geometry.IsEmpty || point.IsEmpty)
				return CreateEmptyProximityResult(sr, false);
			// These starting values are overwritten through the out arguments of GENearestPoint
			// and never reach the result unchanged.
			double distanceAlongCurve = -1;
			int partIndex = -1;
			int index = -1;
			bool rightSide = false;
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
				{
					Coordinate coord = ArcGIS.Core.Internal.Interop.GeometryEngine.GENearestPoint(geomHandle.GetIntPtr(), point, is3D, out distanceAlongCurve, out partIndex, out index, out rightSide);
					//The index has the geometry index. For points and multipoints,
					//this is the point index. For all other multi-parts, it's
					//the segment index.
					var pResult = new ProximityResult();
					pResult._point = new MapPoint(coord, sr);
					pResult._distance = distanceAlongCurve;
					pResult._partIndex = partIndex;
					GeometryType type = geometry.GeometryType;
					// The one native index is routed by geometry type. For a multipoint, an index
					// of 3 becomes PointIndex 3 with a null SegmentIndex; for a polyline, the same
					// 3 becomes SegmentIndex 3 with a null PointIndex.
					if (type == GeometryType.Point || type == GeometryType.Multipoint)
					{
						pResult._segmentIndex = null;
						pResult._pointIndex = index;
					}
					else
					{
						pResult._segmentIndex = index;
						pResult._pointIndex = null;
					}

					// The side flag is copied as the native call reports it.
					pResult._rightSide = rightSide;
					return pResult;
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Has no 3D variant and takes the result spatial reference from the geometry alone. A
		/// vertex result always has a null segment index and rightSide false.
		/// </summary>
		public ProximityResult NearestVertex(Geometry geometry, MapPoint point)
		{
			ThrowIfNullGeometries(geometry, "geometry", point, "point");
			ThrowIfGeometryBag(geometry);

			SpatialReference sr = geometry.SpatialReference;
			// Empty input produces a placeholder with -1 for both the point and segment indexes,
			// whereas a found vertex has a real point index and a null segment index.
			if (geometry.IsEmpty || point.IsEmpty)
				return CreateEmptyProximityResult(sr, true);
			
			double distanceAlongCurve = -1;
			int partIndex = -1;
			int index = -1;
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(geometry))
				{
					Coordinate coord = ArcGIS.Core.Internal.Interop.GeometryEngine.GENearestVertex(geomHandle.GetIntPtr(), point, out distanceAlongCurve, out partIndex, out index);
					var pResult = new ProximityResult();
					pResult._point = new MapPoint(coord, sr);
					pResult._distance = distanceAlongCurve;
					pResult._partIndex = partIndex;
					pResult._segmentIndex = null;
					pResult._pointIndex = index;
					pResult._rightSide = false;
					return pResult;
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Builds the placeholder for empty input: distance and part index are -1, and the point is
		/// an empty MapPoint in sr. isNearestVertex picks -1 for both indexes, while false leaves
		/// both null.
		/// </summary>
		private static ProximityResult CreateEmptyProximityResult(SpatialReference sr, bool isNearestVertex)
		{
			var result = new ProximityResult();
			result._distance = -1;
			result._rightSide = false;
			result._partIndex = -1;
			result._point = MapPointBuilderEx.CreateMapPoint(sr);
			if (isNearestVertex)
			{
				result._pointIndex = -1;
				result._segmentIndex = -1;
			}
			else
			{
				result._pointIndex = null;
				result._segmentIndex = null;
			}

			return result;
		}

		public MapPoint QueryPointAndDistance(Segment segment, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, out LeftOrRightSide whichSide)
		{
			// Public 2D overloads forward with use3D false and return the side to the caller.
			return QueryPointAndDistance_(segment, extensionType, inPoint, asRatioOrLength, out distanceAlongCurve, out distanceFromCurve, out whichSide, false);
		}

		public MapPoint QueryPointAndDistance(Multipart multipart, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, out LeftOrRightSide whichSide)
		{
			return QueryPointAndDistance_(multipart, extensionType, inPoint, asRatioOrLength, out distanceAlongCurve, out distanceFromCurve, out whichSide, false);
		}

		public MapPoint QueryPointAndDistance3D(Multipart multipart, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve)
		{
			// The 3D overloads discard the side the helper returns, so callers of 3D queries never
			// get a left or right answer.
			LeftOrRightSide whichSide;
			return QueryPointAndDistance_(multipart, extensionType, inPoint, asRatioOrLength, out distanceAlongCurve, out distanceFromCurve, out whichSide, true);
		}

		public MapPoint QueryPointAndDistance3D(Segment segment, SegmentExtensionType extensionType, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve)
		{
			LeftOrRightSide whichSide;
			return QueryPointAndDistance_(segment, extensionType, inPoint, asRatioOrLength, out distanceAlongCurve, out distanceFromCurve, out whichSide, true);
		}

		/// <summary>
		/// An empty or zero-length multipart is rejected with the same exception type as a null
		/// one. The image spatial reference check applies only in 3D. AsRatio makes
		/// distanceAlongCurve a fraction of the length instead of a length.
		/// </summary>
		private static MapPoint QueryPointAndDistance_(Multipart multipart, SegmentExtensionType extension, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, out LeftOrRightSide whichSide, bool use3D)
		{
			ThrowIfNullGeometries(multipart, "multipart", inPoint, "inPoint");
			if (multipart.IsEmpty || multipart.Length == 0 || inPoint.IsEmpty)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			if (use3D && !multipart.HasZ)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

			SpatialReference sr = multipart.SpatialReference;
			if (use3D)
				ThrowIfImageSpatialReference(sr);
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
				{
					bool rightSide;
					Coordinate resultPoint = ArcGIS.Core.Internal.Interop.GeometryEngine.GEQueryPointAndDistance(geomHandle.GetIntPtr(), use3D, (int)extension, inPoint, useRatio, out distanceAlongCurve,
																				   out distanceFromCurve, out rightSide);
					// A rightSide of true becomes the enum value 1 and false becomes 0.
					whichSide = (LeftOrRightSide)(rightSide ? 1 : 0); //due to sense of isLeft parameter in AO method
					return new MapPoint(resultPoint, sr);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// For a lone segment there is no geometry handle. The segment's shape buffer, start point
		/// and end point are passed together with a UCS handle built from its spatial reference.
		/// Unlike the multipart overload, this path does not check Z-awareness in 3D mode.
		/// </summary>
		private MapPoint QueryPointAndDistance_(Segment segment, SegmentExtensionType extension, MapPoint inPoint, AsRatioOrLength asRatioOrLength, out double distanceAlongCurve, out double distanceFromCurve, out LeftOrRightSide whichSide, bool use3D)
		{
			if (segment == null || segment.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredSegmentIsNullOrEmpty);
			if (inPoint == null || inPoint.IsEmpty)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			SpatialReference sr = segment.SpatialReference;
			if (use3D)
				ThrowIfImageSpatialReference(sr);

			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			try
			{
				using (var ucsSrHandle = SpatialReferenceHandle.CreateUCS(sr))
				{
					bool rightSide;
					Coordinate result = ArcGIS.Core.Internal.Interop.GeometryEngine.GEQuerySegmentPointAndDistance(segment.ShapeBuffer, segment.StartPoint, segment.EndPoint, use3D, ucsSrHandle.GetIntPtr(), 
						(int)extension, inPoint, useRatio, out distanceAlongCurve, out distanceFromCurve, out rightSide);
					whichSide = (LeftOrRightSide)(rightSide ? 1 : 0);//due to sense of isLeft parameter in AO method
					return new MapPoint(result, sr);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// A null or zero-length segment throws. distanceAlongCurve is read as a ratio or a length
		/// depending on asRatioOrLength, and the result takes the segment's spatial reference.
		/// </summary>
		public MapPoint QueryPoint(Segment segment, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength)
		{
			if (segment == null || segment.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredSegmentIsNullOrEmpty);
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			try
			{
				using (var ucsSrHandle = SpatialReferenceHandle.CreateUCS(segment.SpatialReference))
				{
					Coordinate result = ArcGIS.Core.Internal.Interop.GeometryEngine.GEQuerySegmentPoint(segment.ShapeBuffer, segment.StartPoint, segment.EndPoint, ucsSrHandle.GetIntPtr(), (int)extensionType, distanceAlongCurve, useRatio);
					return new MapPoint(result, segment.SpatialReference);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Null, empty and zero-length multiparts are all rejected up front, so the native call
		/// always gets a multipart with some length.
		/// </summary>
		public MapPoint QueryPoint(Multipart multipart, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength)
		{
			if (multipart == null || multipart.IsEmpty || multipart.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
				{
					Coordinate result = ArcGIS.Core.Internal.Interop.GeometryEngine.GEQueryPoint(geomHandle.GetIntPtr(), (int)extensionType, distanceAlongCurve, useRatio);
					return new MapPoint(result, multipart.SpatialReference);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Null distances throw ArgumentNullException, and an empty sequence throws
		/// ArgumentException. The sequence is turned into an array because the native call takes
		/// double[].
		/// </summary>
		public IReadOnlyList<MapPoint> QueryPoints(Segment segment, SegmentExtensionType extensionType, IEnumerable<double> distancesAlongCurve, AsRatioOrLength asRatioOrLength)
		{
			if (segment == null || segment.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredSegmentIsNullOrEmpty);
			if (distancesAlongCurve == null)
				throw new ArgumentNullException("distancesAlongCurve");
			if (distancesAlongCurve.Count() == 0)
				throw new ArgumentException(GeometryResources.NoDistances);
			SpatialReference sr = segment.SpatialReference;
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			double[] temp = distancesAlongCurve.ToArray();
			try
			{
				using (var ucsSrHandle = SpatialReferenceHandle.CreateUCS(sr))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEQuerySegmentPoints(segment.ShapeBuffer, segment.StartPoint, segment.EndPoint, ucsSrHandle.GetIntPtr(), (int)extensionType, temp, useRatio)))
				{
					// Extract geometry from outputGeometry handle.
					// QueryPoints always returns a geometry as a series of points.
					// Multipoint works ok for this case, as opposed to creating a Polyline from segment.ShapeBuffer.
					return (Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), sr) as Multipoint).Points.ToList();
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Uses the same checks as the segment overload, but the native call works on a geometry
		/// handle instead of a shape buffer.
		/// </summary>
		public IReadOnlyList<MapPoint> QueryPoints(Multipart multipart, SegmentExtensionType extensionType, IEnumerable<double> distancesAlongCurve, AsRatioOrLength asRatioOrLength)
		{
			if (multipart == null || multipart.IsEmpty || multipart.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			if (distancesAlongCurve == null)
				throw new ArgumentNullException("distancesAlongCurve");
			if (distancesAlongCurve.Count() == 0)
				throw new ArgumentException(GeometryResources.NoDistances);
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			double[] temp = distancesAlongCurve.ToArray();
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEQueryPoints(geomHandle.GetIntPtr(), (int)extensionType, temp, useRatio)))
				{
					// The native output is read as a Multipoint and its points are returned as a
					// list in the multipart's spatial reference.
					return (Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), multipart.SpatialReference) as Multipoint).Points.ToList();
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// The segment is wrapped in a one-segment polyline and sent through the multipart
		/// overload. The first segment of the first part of the result is returned, and the `as`
		/// cast gives null if that segment is not a LineSegment.
		/// </summary>
		public LineSegment QueryTangent(Segment segment, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double tangentLength)
		{
			if (segment == null || segment.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredSegmentIsNullOrEmpty);
			//Copy into a multipart to facilitate the 'outer geometry' case
			var mp = PolylineBuilderEx.CreatePolyline(segment);//to facilitate 'outer geometry'
			return QueryTangent(mp, extensionType, distanceAlongCurve, asRatioOrLength, tangentLength).Parts[0][0] as LineSegment;
		}

		/// <summary>
		/// The native tangent call returns only two coordinates. They become points without a
		/// spatial reference, and the two-point polyline built from them is given the multipart's
		/// spatial reference.
		/// </summary>
		public Polyline QueryTangent(Multipart multipart, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double tangentLength)
		{
			if (multipart == null || multipart.IsEmpty || multipart.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
				{
					Coordinate inPoint, outPoint;
					//Get the start and endpoints
					ArcGIS.Core.Internal.Interop.GeometryEngine.GEQueryTangent(geomHandle.GetIntPtr(), (int)extensionType, distanceAlongCurve, useRatio, tangentLength, out inPoint, out outPoint);
					//make a line from start-endpoints
					return new Polyline(ShapeBufferHelper.CreateMultipartBufferFromPoints(new List<MapPoint>(){inPoint.ToMapPoint(null), outPoint.ToMapPoint(null)}, false), multipart.SpatialReference, false);
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Has no checks of its own; the null, empty and zero-length checks run in the multipart
		/// overload on the wrapped polyline.
		/// </summary>
		public LineSegment QueryNormal(Segment segment, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double normalLength)
		{
			//Copy into a multipart to facilitate the 'outer geometry' case
			var mp = PolylineBuilderEx.CreatePolyline(segment);
			return QueryNormal(mp, extensionType, distanceAlongCurve, asRatioOrLength, normalLength).Parts[0][0] as LineSegment;
		}

		/// <summary>
		/// Unlike QueryTangent, the native normal call returns a whole geometry handle. It is read
		/// back as a Polyline with the multipart's spatial reference, and the `as` cast yields null
		/// if it is not one.
		/// </summary>
		public Polyline QueryNormal(Multipart multipart, SegmentExtensionType extensionType, double distanceAlongCurve, AsRatioOrLength asRatioOrLength, double normalLength)
		{
			if (multipart == null || multipart.IsEmpty || multipart.Length == 0)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
			bool useRatio = asRatioOrLength == AsRatioOrLength.AsRatio;
			try
			{
				using (var geomHandle = GeometryHandle.CreateWithUnknownSR(multipart))
				using (var outputGeometry = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEQueryNormal(geomHandle.GetIntPtr(), (int)extensionType, distanceAlongCurve, useRatio, normalLength)))
				{
					return Geometry.GeometryFromAOHandle(outputGeometry.GetIntPtr(), multipart.SpatialReference) as Polyline;
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		#endregion
	}
}
