/*
 * Geodesic, geodetic, graphic and side buffers, plus clip, convex hull, cut, overlay (difference,
 * intersection, symmetric difference, union) and simplification, all done by native geometry
 * engine calls. Each method validates its inputs and answers empty or trivial cases in managed
 * code, turning an Envelope input into a Polygon where the native call needs one. It then wraps
 * the inputs in native handles, calls the matching Interop.GeometryEngine function and rebuilds a
 * managed Geometry from the returned handle with a spatial reference chosen on the managed side.
 * Collection overloads return the parts of the resulting GeometryBag. COMExceptions from native
 * code are rethrown through GeometryExceptionTranslator, and the simplicity methods record their
 * results in the geometry's _knownSimple and _knownSimpleOgc flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry.Exceptions;
using static ArcGIS.Core.Internal.Interop;
using COMException = System.Runtime.InteropServices.COMException;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Provides methods for performing operations on geometry objects.
	/// </summary>
	public sealed partial class GeometryEngine : IGeometryEngine
	{
		#region IE100x0 Extensions

		#region Bufferers

		
		/// <summary>
		/// A null unit, or one whose ConversionFactor equals that of meters, leaves the distance as
		/// given; any other unit is converted to meters first. The actual buffering is delegated to
		/// Buffer_ with its flag set to true.
		/// </summary>
		public Geometry GeodesicBuffer(IEnumerable<Geometry> geometries, double distance, LinearUnit distanceUnit)
		{
			if ((distanceUnit != null) && (distanceUnit.ConversionFactor != LinearUnit.Meters.ConversionFactor))
				distance = distanceUnit.ConvertToMeters(distance);
			return Buffer_(geometries, distance, true);
		}

		/// <summary>
		/// Validation runs first: a null geometry, a GeometryBag or Multipatch, a null or image
		/// spatial reference, and a NaN or infinite distance all throw before any empty or zero
		/// shortcut is taken.
		/// </summary>
		public Geometry GeodeticBuffer(Geometry geometry, double distance, LinearUnit distanceUnit, double maxDeviation, GeodeticCurveType curveType)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			SpatialReference sr = geometry.SpatialReference;
			ThrowIfSRIsNull(sr);
			ThrowIfImageSpatialReference(sr);

			if (double.IsNaN(distance) || double.IsInfinity(distance))
				throw new ArgumentException(GeometryResources.InvalidBufferDistance);

			GeometryType geometryType = geometry.GeometryType;

			// A polyline with distance 0 or -5 yields an empty polygon here, while a polygon or
			// envelope with -5 goes on to the native call. Any empty input also yields an empty
			// polygon.
			if ((distance <= 0 && geometryType != GeometryType.Polygon && geometryType != GeometryType.Envelope) || geometry.IsEmpty)
				// Return an empty polygon with the same Z, M, and ID awareness as the input
				return (new PolygonBuilderEx(sr) {HasZ = geometry.HasZ, HasM = geometry.HasM, HasID = geometry.HasID}).ToGeometry();

			// Only a Polygon or an Envelope reaches this branch with zero distance. A Polygon is
			// returned as the same instance, not a copy, and an Envelope is turned into its
			// polygon.
			if (distance == 0)
			{
				if (geometryType == GeometryType.Envelope)
					return PolygonBuilderEx.CreatePolygon((Envelope)geometry);
				else
					return geometry;
			}

			// we must use meters
			if ((distanceUnit != null) && (distanceUnit.ConversionFactor != LinearUnit.Meters.ConversionFactor))
				distance = distanceUnit.ConvertToMeters(distance);

			// only geodetic buffer the geometry sent in

			try
			{
				// CreateWithSR hands the native call the geometry together with its spatial
				// reference, unlike the graphic and side buffers, which pass an unknown one.
				using (GeometryHandle buffer = GeometryHandle.CreateWithSR(geometry))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeodeticBuffer(
					buffer.GetIntPtr(),
					distance,
					maxDeviation,
					(int)curveType)))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// A null sequence throws, as does an empty distance sequence, and an empty geometry
		/// sequence returns an empty list. The geometries are enumerated twice, once by Count and
		/// once by foreach, so the sequence must yield the same items on both passes.
		/// </summary>
		public IReadOnlyList<Geometry> GeodeticBuffer(IEnumerable<Geometry> geometries, IEnumerable<double> distances, LinearUnit distanceUnit, double maxDeviation, GeodeticCurveType curveType, bool unionResult)
		{
			if (geometries == null || distances == null)
				throw new ArgumentNullException();
			if (distances.Count() == 0)
				throw new ArgumentException(GeometryResources.NoDistances);
			int count = geometries.Count();
			if (count == 0)
				return new List<Geometry>();

			double[] distancesArray = distances.ToArray();
			double[] distancesInMeters;

			// Only as many distances as there are geometries are converted. With 3 geometries and
			// 5 distances in feet, distancesInMeters holds 3 values and the last two distances are
			// dropped; without conversion the whole array is passed on.
			if (distanceUnit != null && distanceUnit.ConversionFactor != LinearUnit.Meters.ConversionFactor)
			{
				int size = Math.Min(distancesArray.Length, count);
				distancesInMeters = new double[size];

				for (int i = 0; i < size; ++i)
				{
					double distance = distancesArray[i];
					if (double.IsNaN(distance) || double.IsInfinity(distance))
						throw new ArgumentException(GeometryResources.InvalidBufferDistance);
					distancesInMeters[i] = distanceUnit.ConvertToMeters(distance);
				}
			}
			else
				distancesInMeters = distancesArray;

			// The spatial reference comes from the inputs: the first non-null one is taken and is
			// replaced by any later non-null one while it is unknown. For inputs with null,
			// unknown and then known references, the known one is used.
			SpatialReference sr = null;
			IntPtr[] aoGeometries = new IntPtr[count];
			// Holds the managed wrappers whose handles fill aoGeometries, keeping them reachable
			// for the native call.
			CoreObjectsBase[] csharpGeoms = new CoreObjectsBase[count];
			{
				int index = 0;
				foreach (Geometry geometry in geometries)
				{
					ThrowIfNullGeometry(geometry);
					ThrowIfGeometryBagOrMultipatch(geometry);
					var csharpGeometry = geometry.ToCoreObjectsBase();
					csharpGeoms[index] = csharpGeometry;
					aoGeometries[index++] = csharpGeometry.Handle;
					if (geometry.SpatialReference != null && (sr == null || sr.IsUnknown))
						sr = geometry.SpatialReference;
				}
			}
			ThrowIfSRIsNull(sr);
			ThrowIfImageSpatialReference(sr);

			try
			{
				using (SpatialReferenceHandle spatialReference = SpatialReferenceHandle.Create(sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGeodeticBufferArray(
					aoGeometries,
					spatialReference.GetIntPtr(),
					distancesInMeters,
					maxDeviation,
					(int)curveType,
					unionResult)))
				{
					// These assignments come after the native call, so both arrays, and the
					// wrappers that own the handles the native code reads, remain in use until
					// that call has returned.
					aoGeometries = null;
					csharpGeoms = null;
					GeometryBag bag = Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr) as GeometryBag;

					// Each part of the bag is cast to Polygon, and Cast throws if any part is not
					// one. A result that is not a GeometryBag gives an empty list.
					if (bag != null)
						return bag.GetGeometries(bag.IsKnownSimple).Cast<Polygon>().ToList<Polygon>();
					else
						return new List<Geometry>();
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// Parameters are checked by CheckGraphicBufferParameters_ before the empty test, so
		/// invalid parameters throw even for an empty input, which otherwise yields an empty
		/// polygon in the input's spatial reference.
		/// </summary>
		public Geometry GraphicBuffer(Geometry geometry, double distance, LineJoinType joinType, LineCapType capType, double miterLimit, double maxDeviation, int maxVerticesInFullCircle)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			CheckGraphicBufferParameters_(distance, joinType, miterLimit, maxDeviation);
			SpatialReference sr = geometry.SpatialReference;
			if (geometry.IsEmpty)
				return PolygonBuilderEx.CreatePolygon(sr);
			try
			{
				// The handle is built with an unknown spatial reference, and the input's reference
				// is attached only to the rebuilt result.
				using (GeometryHandle aoGeometry = GeometryHandle.CreateWithUnknownSR(geometry))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGraphicBuffer(
					aoGeometry.GetIntPtr(),
					distance,
					(int)joinType,
					(int)capType,
					miterLimit,
					maxDeviation,
					maxVerticesInFullCircle)))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// Unlike the single overload, this one has no empty-collection shortcut and does not check
		/// the chosen spatial reference before the native call. The reference is picked as in the
		/// geodetic collection buffer: the first non-null one, replaced by any later non-null one
		/// while it is unknown.
		/// </summary>
		public IReadOnlyList<Geometry> GraphicBuffer(IEnumerable<Geometry> geometries, double distance, LineJoinType joinType, LineCapType capType, double miterLimit, double maxDeviation, int maxVerticesInFullCircle)
		{
			#region VALIDATE PARAMS
			CheckGraphicBufferParameters_(distance, joinType, miterLimit, maxDeviation);
			#endregion

			SpatialReference sr = null;
			int count = geometries.Count();
			IntPtr[] aoGeometries = new IntPtr[count];
			CoreObjectsBase[] csharpGeoms = new CoreObjectsBase[count];
			int index = 0;
			foreach (Geometry geometry in geometries)
			{
				ThrowIfNullGeometry(geometry);
				ThrowIfGeometryBagOrMultipatch(geometry);
				var csharpGeometry = geometry.ToCoreObjectsBase();
				csharpGeoms[index] = csharpGeometry;
				aoGeometries[index++] = csharpGeometry.Handle;
				if (geometry.SpatialReference != null && (sr == null || sr.IsUnknown))
					sr = geometry.SpatialReference;
			}
			try
			{
				using (SpatialReferenceHandle spatialReference = SpatialReferenceHandle.Create(sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEGraphicBufferArray(
					aoGeometries,
					spatialReference.GetIntPtr(),
					distance,
					(int)joinType,
					(int)capType,
					miterLimit,
					maxDeviation,
					maxVerticesInFullCircle)))
				{
					// Used after the call so that the wrapper array, and the handles it owns, stay
					// reachable while native code works on aoGeometries.
					aoGeometries = null;
					csharpGeoms = null;
					GeometryBag bag = Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr) as GeometryBag;
					// The bag's parts are returned as they are, with no cast, so the list may hold
					// whatever geometry types the native buffer produced.
					if (bag != null)
						return bag.GetGeometries(bag.IsKnownSimple);
					else
						return new List<Geometry>();
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// The distance must be finite and not negative; zero is accepted. A Square cap throws as
		/// not implemented, and an empty polyline gives an empty polygon in its spatial reference.
		/// </summary>
		public Geometry SideBuffer(Polyline polyline, double distance, LeftOrRightSide side, LineCapType capType)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometry(polyline);
			if (double.IsNaN(distance) || double.IsInfinity(distance) || distance < 0)
				throw new ArgumentException(GeometryResources.InvalidDistance);
			if (capType == LineCapType.Square)
				throw new ArgumentException(string.Format(GeometryResources.NotImplemented, "LineCapType.Square"));
			#endregion

			SpatialReference sr = polyline.SpatialReference;
			if (polyline.IsEmpty)
				return PolygonBuilderEx.CreatePolygon(sr);
			try
			{
				// The cap type is mapped through ConvertLineCapToEsriEndOption instead of being
				// cast to int as in the graphic buffers.
				using (GeometryHandle handle = GeometryHandle.CreateWithUnknownSR(polyline))
				using (GeometryHandle output = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESideBuffer(
					handle.GetIntPtr(),
					distance,
					(int)side,
					ConvertLineCapToEsriEndOption(capType))))
				{
					return Geometry.GeometryFromAOHandle(output.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// The same distance and cap rules apply as in the single overload. The polylines and the
		/// shared spatial reference are gathered by CoreObjectArrayFromCollection.
		/// </summary>
		public IReadOnlyList<Geometry> SideBuffer(IEnumerable<Polyline> polylines, double distance, LeftOrRightSide side, LineCapType capType)
		{
			#region VALIDATE PARAMS
			if (double.IsNaN(distance) || double.IsInfinity(distance) || distance < 0)
				throw new ArgumentException(GeometryResources.InvalidDistance);
			if (capType == LineCapType.Square)
				throw new ArgumentException(string.Format(GeometryResources.NotImplemented, "LineCapType.Square"));
			#endregion

			SpatialReference sr;
			var csharpPolylines = ArcGIS.Core.Internal.Utilities.CoreObjectArrayFromCollection(polylines, out sr, false, false, false, false, false);
			// Collects the native handles of the wrappers; the wrappers themselves stay referenced
			// by csharpPolylines until after the native call.
			IntPtr[] apolylines = new IntPtr[csharpPolylines.Count()];
			for (int i = 0; i < csharpPolylines.Count(); i++)
				apolylines[i] = csharpPolylines[i].Handle;
			try
			{
				using (SpatialReferenceHandle spatialReference = SpatialReferenceHandle.Create(sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESideBufferArray(
					apolylines,
					spatialReference.GetIntPtr(),
					distance,
					(int)side,
					ConvertLineCapToEsriEndOption(capType))))
				{
					apolylines = null;
					csharpPolylines = null;
					GeometryBag bag = Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr) as GeometryBag;
					if (bag != null)
						return bag.GetGeometries(bag.IsKnownSimple);
					else
						return new List<Geometry>();
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		#endregion Bufferers

		#region Clip, ConvexHull, Cut

		/// <summary>
		/// A null input, a GeometryBag or an empty envelope throws. An empty geometry is returned
		/// as the same instance, without going to native code.
		/// </summary>
		public Geometry Clip(Geometry geometry, Envelope envelope)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(geometry, "geometry", envelope, "envelope");
			ThrowIfGeometryBag(geometry);
			if (envelope.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsEmpty);
			#endregion

			if (geometry.IsEmpty)
				return geometry;
			SpatialReference sr = AOSpatialReferencesAreEqual(geometry.SpatialReference, envelope.SpatialReference);
			// An Envelope to be clipped is first made into a polygon in the agreed spatial
			// reference; other types are passed unchanged.
			Geometry g = geometry.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry, sr) : geometry;
			try
			{
				using (GeometryHandle aoGeom = GeometryHandle.CreateWithUnknownSR(g, sr))
				using (GeometryHandle aoEnv = GeometryHandle.CreateWithUnknownSR(envelope, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEClip(aoGeom.GetIntPtr(), aoEnv.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// An empty input gives an empty polygon, and an Envelope gives its own polygon directly,
		/// since an envelope's hull is itself; only other types go to native code.
		/// </summary>
		public Geometry ConvexHull(Geometry geometry)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			if (geometry.IsEmpty)
				return PolygonBuilderEx.CreatePolygon(geometry.SpatialReference);
			if (geometry.GeometryType == GeometryType.Envelope)
				return PolygonBuilderEx.CreatePolygon((Envelope)geometry);
			try
			{
				using (GeometryHandle aoGeom = GeometryHandle.CreateWithUnknownSR(geometry))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEConvexHull(aoGeom.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), geometry.SpatialReference);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// Delegates with considerTouch set to true.
		/// </summary>
		public IReadOnlyList<Geometry> Cut(Multipart multipart, Polyline cutter)
		{
			return Cut(multipart, cutter, true);
		}

		public IReadOnlyList<Geometry> Cut(Multipart multipart, Polyline cutter, bool considerTouch)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(multipart, "multipart", cutter, "cutter");
			#endregion

			// The spatial reference is settled before the empty check, so
			// AOSpatialReferencesAreEqual runs even when the result is an empty list.
			SpatialReference sr = AOSpatialReferencesAreEqual(multipart.SpatialReference, cutter.SpatialReference);
			if (multipart.IsEmpty || cutter.IsEmpty)
				return new List<Geometry>();
			try
			{
				using (GeometryHandle multipartGeom = GeometryHandle.CreateWithUnknownSR(multipart, sr))
				using (GeometryHandle cutterPolyline = GeometryHandle.CreateWithUnknownSR(cutter, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GECut(
					multipartGeom.GetIntPtr(),
					cutterPolyline.GetIntPtr(),
					considerTouch)))
				{
					GeometryBag bag = Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr) as GeometryBag;
					// A non-bag result gives an empty list, and the bag's parts are copied into a
					// new list.
					return (bag != null) ? bag.GetGeometries(bag.IsKnownSimple).ToList<Geometry>() : new List<Geometry>();
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		#endregion Clip, ConvexHull, Cut

		#region Difference, Intersection, SymmetricDifference, Union
		/// <summary>
		/// If either input is empty, geometry1 is returned unchanged, so subtracting an empty
		/// geometry leaves the first one as it was. Envelopes become polygons before the native
		/// call.
		/// </summary>
		public Geometry Difference(Geometry geometry1, Geometry geometry2)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(geometry1, geometry2);
			ThrowIfGeometryBag(geometry1, geometry2);
			#endregion

			SpatialReference sr = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);
			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return geometry1;
			Geometry g1 = geometry1.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry1) : geometry1;
			Geometry g2 = geometry2.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry2) : geometry2;
			try
			{
				using (GeometryHandle aoGeom1 = GeometryHandle.CreateWithUnknownSR(g1, sr))
				using (GeometryHandle aoGeom2 = GeometryHandle.CreateWithUnknownSR(g2, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEDifference(aoGeom1.GetIntPtr(), aoGeom2.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		public Geometry Intersection(Geometry geometry1, Geometry geometry2)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);
			#endregion

			SpatialReference sr = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);
			GeometryType t1 = geometry1.GeometryType;
			GeometryType t2 = geometry2.GeometryType;

			// The result type for an empty input follows the lower dimension of the two. An empty
			// polyline with a polygon gives an empty polyline; a point with a multipoint gives an
			// empty MapPoint because one is a Point; two envelopes give an empty envelope.
			if (geometry1.IsEmpty || geometry2.IsEmpty)
			{
				switch (Math.Min(geometry1.Dimension, geometry2.Dimension))
				{
					case 0:
						if (t1 == GeometryType.Point || t2 == GeometryType.Point)
							return MapPointBuilderEx.CreateMapPoint(sr);
						else
							return MultipointBuilderEx.CreateMultipoint(sr);
					case 1:
						return PolylineBuilderEx.CreatePolyline(sr);
					// At dimension 2 with neither input a Polygon and not both Envelopes, the
					// remaining case is treated as a Multipatch.
					case 2:
						if (t1 == GeometryType.Envelope && t2 == GeometryType.Envelope)
							return EnvelopeBuilderEx.CreateEnvelope(sr);
						else if (t1 == GeometryType.Polygon || t2 == GeometryType.Polygon)
							return PolygonBuilderEx.CreatePolygon(sr);
						else
							return MultipatchBuilderEx.CreateMultipatch(sr);
				}
			}

			Geometry g1 = t1 == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry1) : geometry1;
			Geometry g2 = t2 == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry2) : geometry2;

			try
			{
				// As in the other overlays, the agreed spatial reference is passed in here and
				// also attached to the result.
				using (GeometryHandle aoGeom1 = GeometryHandle.CreateWithUnknownSR(g1, sr))
				using (GeometryHandle aoGeom2 = GeometryHandle.CreateWithUnknownSR(g2, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEIntersection(aoGeom1.GetIntPtr(), aoGeom2.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// This overload has no empty-input shortcut: empty inputs also go to the native call,
		/// together with the requested result dimension type.
		/// </summary>
		public Geometry Intersection(Geometry geometry1, Geometry geometry2, GeometryDimensionType resultDimensionType)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);
			#endregion

			SpatialReference sr = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);
			// Envelopes are converted in the agreed spatial reference here, while the first
			// Intersection overload converts them without one.
			Geometry g1 = geometry1.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry1, sr) : geometry1;
			Geometry g2 = geometry2.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry2, sr) : geometry2;
			try
			{
				using (GeometryHandle aoGeom1 = GeometryHandle.CreateWithUnknownSR(g1, sr))
				using (GeometryHandle aoGeom2 = GeometryHandle.CreateWithUnknownSR(g2, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEIntersectionWithDimension(aoGeom1.GetIntPtr(), aoGeom2.GetIntPtr(), resultDimensionType)))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// Both this method and GetNonSimpleReason call IsSimpleAsFeature_. This one passes false
		/// as the last argument and discards the reason; GetNonSimpleReason passes true and returns
		/// it.
		/// </summary>
		public bool IsSimpleAsFeature(Geometry geometry, bool forceIsSimple)
		{
			NonSimpleReason nonSimpleReason;
			return IsSimpleAsFeature_(geometry, forceIsSimple, out nonSimpleReason, false);
		}
		public bool GetNonSimpleReason(Geometry geometry, out NonSimpleReason nonSimpleReason, bool forceIsSimple)
		{
			return IsSimpleAsFeature_(geometry, forceIsSimple, out nonSimpleReason, true);
		}
		public bool IsSimpleOgc(Geometry geometry, out NonSimpleReason nonSimpleReason, bool forceIsSimple)
		{
			bool isKnownSimple;
			// GetIsKnownSimpleFromParams_ can settle the answer from the parameters or cached
			// state; only when it returns false is the native check run.
			if (GetIsKnownSimpleFromParams_(geometry, forceIsSimple, out nonSimpleReason, out isKnownSimple, true, true))
				return isKnownSimple;

			try
			{
				using (GeometryHandle handle = GeometryHandle.CreateWithUnknownSR(geometry))
				{
					int nsr;
					isKnownSimple = ArcGIS.Core.Internal.Interop.GeometryEngine.GEIsSimpleOGC(handle.GetIntPtr(), forceIsSimple, out nsr);
					nonSimpleReason = (NonSimpleReason)nsr;
					// Cache the results if applicable
					geometry._knownSimpleOgc = isKnownSimple;
					if (isKnownSimple)
						geometry._knownSimple = true;
					return isKnownSimple;
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// Only GeometryBag inputs are rejected here; Multipatch is allowed, unlike in SimplifyOgc.
		/// </summary>
		public Geometry SimplifyAsFeature(Geometry geometry, bool forceSimplify)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			GeometryType gType = geometry.GeometryType;
			// Empty geometries, points, and geometries already known simple when not forced are
			// returned as the same instance, after being flagged as simple.
			if (geometry.IsEmpty || gType == GeometryType.Point || (!forceSimplify && geometry.IsKnownSimple))
			{
				geometry._knownSimple = true;
				return geometry;
			}

			if (gType == GeometryType.Envelope)
			{
				// Envelopes are simplified in managed code through Envelope.Simplify, with no
				// native call.
				return Envelope.Simplify((Envelope)geometry);
			}

			try
			{
				using (GeometryHandle handle = GeometryHandle.CreateWithUnknownSR(geometry))
				using (GeometryHandle outHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESimplifyAsFeature(handle.GetIntPtr(), forceSimplify)))
				{
					return Geometry.GeometryFromAOHandle(outHandle.GetIntPtr(), geometry.SpatialReference);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}
		public Geometry SimplifyOgc(Geometry geometry, bool forceSimplify)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			GeometryType gType = geometry.GeometryType;
			// Empty geometries and points are returned as the same instance, flagged simple under
			// both the feature and OGC rules.
			if (geometry.IsEmpty || gType == GeometryType.Point)
			{
				geometry._knownSimple = geometry._knownSimpleOgc = true;
				return geometry;
			}
			// When not forced, a geometry already known to be OGC simple is returned as it is,
			// without touching its flags.
			if (!forceSimplify && geometry.IsKnownSimpleOgc)
				return geometry;

			if (gType == GeometryType.Envelope)
			{
				return Envelope.Simplify((Envelope)geometry);
			}
			try
			{
				using (GeometryHandle hSeed = GeometryHandle.CreateWithUnknownSR(geometry))
				using (GeometryHandle hOut = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESimplifyOGC(hSeed.GetIntPtr(), forceSimplify)))
				{
					Geometry g = Geometry.GeometryFromAOHandle(hOut.GetIntPtr(), geometry.SpatialReference);
					// Only the OGC flag is set on the result; _knownSimple is left to be computed
					// later if needed.
					g._knownSimpleOgc = true;
					return g;
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}
		public Polyline SimplifyPolyline(Polyline polyline, SimplifyType simplifyType, bool forceSimplify)
		{
			ThrowIfNullGeometry(polyline);

			// An empty polyline gives a clone flagged simple, not the same instance, unlike the
			// empty case in SimplifyAsFeature.
			if (polyline.IsEmpty)
			{
				Polyline p = polyline.Clone() as Polyline;
				p._knownSimple = true;
				return p;
			}

			try
			{
				using (GeometryHandle handle = GeometryHandle.CreateWithUnknownSR(polyline))
				using (GeometryHandle outHandle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESimplifyPolyline(
					handle.GetIntPtr(),
					(int)simplifyType,
					forceSimplify)))
				{
					Geometry g = Geometry.GeometryFromAOHandle(outHandle.GetIntPtr(), polyline.SpatialReference);
					// The as cast yields null if the native result is not a Polyline.
					return g as Polyline;
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// The dimensions must match, so a polyline with a polygon throws InvalidParameterException
		/// carrying the given error code. Image spatial references are also rejected.
		/// </summary>
		public Geometry SymmetricDifference(Geometry geometry1, Geometry geometry2)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(geometry1, geometry2);
			ThrowIfGeometryBag(geometry1, geometry2);
			ThrowIfImageSpatialReference(geometry1, geometry2);
			if (geometry1.Dimension != geometry2.Dimension)
				throw new InvalidParameterException(-2147188951, null);
			#endregion

			SpatialReference sr = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);
			// Envelopes are converted before the empty checks, so an empty polygon with an
			// envelope returns the envelope's polygon rather than the envelope itself.
			Geometry g1 = geometry1.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry1, sr) : geometry1;
			Geometry g2 = geometry2.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry2, sr) : geometry2;

			if (geometry1.IsEmpty)
				return g2;
			if (geometry2.IsEmpty)
				return g1;

			try
			{
				using (GeometryHandle aoGeom1 = GeometryHandle.CreateWithUnknownSR(g1, sr))
				using (GeometryHandle aoGeom2 = GeometryHandle.CreateWithUnknownSR(g2, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESymmetricDifference(aoGeom1.GetIntPtr(), aoGeom2.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}

		/// <summary>
		/// The same dimension and image spatial reference rules apply as for SymmetricDifference,
		/// but the empty checks come before any conversion. An empty input therefore returns the
		/// other input untouched, even when that input is an Envelope.
		/// </summary>
		public Geometry Union(Geometry geometry1, Geometry geometry2)
		{
			#region VALIDATE PARAMS
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);
			ThrowIfImageSpatialReference(geometry1, geometry2);
			if (geometry1.Dimension != geometry2.Dimension)
				throw new InvalidParameterException(-2147188951, null);
			#endregion

			if (geometry1.IsEmpty)
				return geometry2;
			if (geometry2.IsEmpty)
				return geometry1;
			// The spatial reference is settled only after the empty shortcuts, so for an empty
			// input AOSpatialReferencesAreEqual is never called.
			SpatialReference sr = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);
			Geometry g1 = geometry1.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry1, sr) : geometry1;
			Geometry g2 = geometry2.GeometryType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope)geometry2, sr) : geometry2;
			try
			{
				using (GeometryHandle aoGeom1 = GeometryHandle.CreateWithUnknownSR(g1, sr))
				using (GeometryHandle aoGeom2 = GeometryHandle.CreateWithUnknownSR(g2, sr))
				using (GeometryHandle handle = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEUnion(aoGeom1.GetIntPtr(), aoGeom2.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(handle.GetIntPtr(), sr);
				}
			}
			catch (COMException cexception)
			{
				throw GeometryExceptionTranslator.TranslateException(cexception);
			}
		}
		#endregion Difference, Intersection, SymmetricDifference, Union
		#endregion IE100x0 Extensions
	}
}
