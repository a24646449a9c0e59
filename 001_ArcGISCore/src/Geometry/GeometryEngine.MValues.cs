using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Linq;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using Marshal = System.Runtime.InteropServices.Marshal;
using NE = ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Geometry
{
	public sealed partial class GeometryEngine : IGeometryEngine
	{
		#region methods
		/// <summary>
		/// Returns a multipart with two-point polyline parts representing the straight lines that link the specified points (interpolated points) between two points on a multipart.
		/// </summary>
		/// <param name="multipart">The multipart containing the part-point interval you want generated.</param>
		/// <param name="fromPart">The part index of the first point in the interval.</param>
		/// <param name="fromPoint">The point index of the first point in the interval.</param>
		/// <param name="toPart">The part index of the second point in the interval.</param>
		/// <param name="toPoint">The point index of the second point in the interval.</param>
		public Multipart InterpolateMsBetween(Multipart multipart, int fromPart, int fromPoint, int toPart, int toPoint)
		{
			// Null, M-awareness and index checks are done by the shared interval validator.
			CheckMultipartMAndIndices(multipart, fromPart, fromPoint, toPart, toPoint);

			var sref = multipart.SpatialReference;
			ThrowIfImageSpatialReference(sref);
			try
			{
				// The native handle is created with an unknown spatial reference. The real spatial
				// reference is attached again when the result is rebuilt.
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(multipart))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEInterpolateMsBetween(handle1.GetIntPtr(), fromPart, fromPoint, toPart, toPoint)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), sref) as Multipart;
					}
				}
			}
			catch (COMException e)
			{
				// A native COM failure is turned into the library's own geometry exception.
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Linearly interpolates Ms over a multipart geometry given defined values occurring at the ends of the geometry.
		/// </summary>
		/// <param name="multipart">The multipart whose Ms are affected.</param>
		/// <param name="fromM">The value of M at the first vertex.</param>
		/// <param name="toM">The value of M at the last vertex.</param>
		/// <returns>A multipart with its M values set and interpolated between two values.</returns>
		public Multipart SetAndInterpolateMsBetween(Multipart multipart, double fromM, double toM)
		{
			ThrowIfNullGeometry(multipart);
			ThrowIfNotMAware(multipart);
			var sref = multipart.SpatialReference;
			ThrowIfImageSpatialReference(sref);

			//The returned multipart represents the result of applying SetAndInterpolateMsBetween to the base geometry.
			//If geometry is empty, the returned multipart will also be empty.
			if (multipart.IsEmpty)
				return multipart;
			
			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(multipart))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESetAndInterpolateMsBetween(handle1.GetIntPtr(), fromM, toM)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), sref) as Multipart;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Determines if the M values of the geometry are in simple form.
		/// </summary>
		/// <param name="geometry">The geometry to evaluate.</param>
		/// <returns>
		/// True if the geometry is m-aware and the M values of the geometry are in simple form.
		/// </returns>
		/// <exception cref="NotImplementedException">The geometry is a GeometryBag.</exception>
		public bool IsMSimple(Geometry geometry)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			if (!geometry.HasM)
			{
				// Clearing the flag here keeps a non-M geometry from ever being reported as
				// M-simple through the cached flag.
				geometry._knownMSimple = false; // sync the flag
				return false;
			}

			if (geometry._knownMSimple)
				return true;

			// An empty M-aware geometry has no NaN Ms, so it counts as M-simple.
			if (geometry.IsEmpty)
			{
				geometry._knownMSimple = true;
				return true;
			}

			GeometryType type = geometry.GeometryType;
			if (type == GeometryType.Point)
			{
				if (!Double.IsNaN(((MapPoint) geometry).M))
				{
					geometry._knownMSimple = true;
					return true;
				}

				return false;
			}

			if (type == GeometryType.Multipoint)
			{
				var mpBuilder = new MultipointBuilderEx((Multipoint) geometry);
				var ms = mpBuilder.Ms;
				int cnt = ms.Count;
				for (int i = 0; i < cnt; i++)
				{
					if (Double.IsNaN(ms[i]))
						return false;
				}

				geometry._knownMSimple = true;
				return true;
			}

			if (type == GeometryType.Envelope)
			{
				var envelope = geometry as Envelope;
				if (Double.IsNaN(envelope.MMin) || Double.IsNaN(envelope.MMax))
					return false;

				geometry._knownMSimple = true;
				return true;
			}

			// Every type that reaches this point is either a Multipart or a Multipatch. Point,
			// Multipoint, Envelope and GeometryBag have already been handled or rejected above.
			ReadOnlyPointCollection points;
			if (geometry.IsMultipart)
				points = ((Multipart) geometry).Points;
			else
				points = ((Multipatch) geometry).Points;

			foreach (var point in points)
			{
				if (Double.IsNaN(point.M))
					return false;
			}

			geometry._knownMSimple = true;
			return true;
		}

		/// <summary>
		/// Multiplies the M-values of the geometry by a specified factor.
		/// </summary>
		/// <param name="geometry">The geometry affected.</param>
		/// <param name="factor">The factor to multiply the M-values by.</param>
		/// <returns>The modified geometry.  If the factor is NaN or the geometry is empty, the geometry is returned unchanged.</returns>
		/// <exception cref="NotImplementedException">The geometry is a GeometryBag.</exception>
		/// <exception cref="InvalidOperationException">The geometry is not M-aware.</exception>
		public Geometry MultiplyMs(Geometry geometry, double factor)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);
			ThrowIfNotMAware(geometry);
			// A NaN factor would turn every M into NaN, so the geometry is returned unchanged
			// instead.
			if (Double.IsNaN(factor) || geometry.IsEmpty)
				return geometry;

			var geomType = geometry.GeometryType;

			if (geomType == GeometryType.Point)
			{
				var mp = new MapPointBuilderEx(geometry as MapPoint) {M = (geometry as MapPoint).M * factor};
				return mp.ToGeometry();
			}

			if (geomType == GeometryType.Multipoint)
			{
				var mb = new MultipointBuilderEx(geometry as Multipoint);
				var ms = mb.Ms;
				int cnt = ms.Count;
				for (int i = 0; i < cnt; i++)
				{
					ms[i] *= factor;
				}

				return mb.ToGeometry();
			}

			if (geomType == GeometryType.Envelope)
			{
				var env = geometry as Envelope;
				var eb = new EnvelopeBuilderEx(env);
				eb.SetMCoords(env.MMin * factor, env.MMax * factor);
				return eb.ToGeometry();
			}

			// Multipart and multipatch Ms are scaled in place in the shape buffer. The result is
			// rebuilt with the original simplicity flag, because scaling Ms does not move any
			// vertex.
			var shapeBuffer = geometry.ToEsriShape();
			ShapeBufferHelper.MultipartOrMultipatchMultiplyMs(shapeBuffer, factor);
			return Geometry.GeometryFromBuffer(shapeBuffer, geometry.SpatialReference, geometry.IsKnownSimple, false);
		}

		/// <summary>
		/// Adds a specified value to the M-values of the geometry.
		/// </summary>
		/// <param name="geometry">The geometry affected.</param>
		/// <param name="offset">The value to be added to the M-values.</param>
		/// <returns>The modified geometry.  If the offset is NaN or the geometry is empty, the geometry is returned unchanged.</returns>
		/// <exception cref="NotImplementedException">The geometry is a GeometryBag.</exception>
		/// <exception cref="InvalidOperationException">The geometry is not M-aware.</exception>
		public Geometry OffsetMs(Geometry geometry, double offset)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);
			ThrowIfNotMAware(geometry);
			// A NaN offset would make every M NaN, so the geometry is returned unchanged.
			if (Double.IsNaN(offset) || geometry.IsEmpty)
				return geometry;

			var geomType = geometry.GeometryType;

			if (geomType == GeometryType.Point)
			{
				var mp = new MapPointBuilderEx(geometry as MapPoint) { M = (geometry as MapPoint).M + offset };
				return mp.ToGeometry();
			}

			if (geomType == GeometryType.Multipoint)
			{
				var mb = new MultipointBuilderEx(geometry as Multipoint);
				var ms = mb.Ms;
				int cnt = ms.Count;
				for (int i = 0; i < cnt; i++)
				{
					ms[i] += offset;
				}

				return mb.ToGeometry();
			}

			if (geomType == GeometryType.Envelope)
			{
				var env = geometry as Envelope;
				var eb = new EnvelopeBuilderEx(env);
				eb.SetMCoords(env.MMin + offset, env.MMax + offset);
				return eb.ToGeometry();
			}

			// Ms are shifted in place in the shape buffer, and the simplicity flag is carried over
			// because x and y do not change.
			var shapeBuffer = geometry.ToEsriShape();
			ShapeBufferHelper.MultipartOrMultipatchOffsetMs(shapeBuffer, offset);
			return Geometry.GeometryFromBuffer(shapeBuffer, geometry.SpatialReference, geometry.IsKnownSimple, false);
		}

		/// <summary>
		/// Determines whether the end point with the smaller m-value is at the first point of the original polyline, or at the last point of the polyline.
		/// </summary>
		/// <param name="polyline">A polyline to orient.</param>
		/// <returns>A Polyline oriented so that the end point with the smaller M-value is at the first point of the polyline, unless the two M-values are the same (in which case the polyline is unchanged).</returns>
		public Polyline OrientByMs(Polyline polyline)
		{
			ThrowIfNullGeometry(polyline);
			ThrowIfNotMAware(polyline);
			if (polyline.IsEmpty)
				return polyline;

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(polyline))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEOrientByMs(handle1.GetIntPtr())))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), polyline.SpatialReference) as Polyline;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Determines the first and last M values of a polyline.
		/// </summary>
		/// <param name="polyline">The polyline.</param>
		/// <param name="firstM">Output parameter. Indicates the first value (closest to the first vertex in the polyline) that is not NaN. Double.NaN if no such value.</param>
		/// <param name="lastM">Output parameter. Indicates the first value (closest to the last vertex in the polyline) that is not NaN. Double.NaN if no such value.</param>
		public void QueryFirstLastM(Polyline polyline, out double firstM, out double lastM)
		{
			// The out values are set to NaN before validation so they are always assigned,
			// including when a check throws.
			firstM = lastM = Double.NaN;
			ThrowIfNullGeometry(polyline);
			ThrowIfNotMAware(polyline);

			int cnt = polyline.PointCount;
			ReadOnlyPointCollection points  = polyline.Points;
			int i = 0;
			bool foundFirst = false, foundLast = false;
			// Scans from both ends at once using the same counter i. The first non-NaN M taken
			// from the front is firstM, and the first non-NaN M taken from the back is lastM. The
			// loop stops once both are found or i reaches the point count. For example, with Ms
			// [NaN, 5, 7, NaN], firstM is 5 and lastM is 7. If every M is NaN, both stay NaN.
			while (!foundFirst || !foundLast)
			{
				if (i >= cnt)
					break;

				if (!foundFirst)
				{
					var mp = points[i];
					double m = mp.M;
					if (!Double.IsNaN(m))
					{
						foundFirst = true;
						firstM = m;
					}
				}

				if (!foundLast)
				{
					var m = points[cnt - 1 - i].M;
					if (!Double.IsNaN(m))
					{
						foundLast = true;
						lastM = m;
					}
				}

				i++;
			}
		}

		/// <summary>
		/// Reverses the M-Values in a multipart.
		/// </summary>
		/// <param name="multipart">The multipart affected.</param>
		/// <returns>The reversed multipart.</returns>
		public Multipart ReverseMs(Multipart multipart)
		{
			ThrowIfNullGeometry(multipart);
			ThrowIfNotMAware(multipart);
			if (multipart.IsEmpty)
				return multipart;

			// The reversal happens in place in the shape buffer, and the simplicity flag of the
			// input is kept.
			var shapeBuffer = multipart.ToEsriShape();
			ShapeBufferHelper.MultipartReverseMs(shapeBuffer);
			return Geometry.GeometryFromBuffer(shapeBuffer, multipart.SpatialReference, multipart.IsKnownSimple, false) as Multipart;
		}

		/// <summary>
		/// Snaps the M-values to a spatial reference. Applicable to a spatial reference with a positive M-scale factor (M-Precision).
		/// </summary>
		/// <param name="geometry">The geometry to snap.</param>
		/// <returns>A geometry with its M-values snapped.</returns>
		public Geometry SnapMsToSpatialReference(Geometry geometry)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfNotMAware(geometry);
			ThrowIfGeometryBag(geometry);
			var spatialReference = geometry.SpatialReference;
			// With no spatial reference there is nothing to snap to, so the geometry is returned
			// unchanged.
			if (geometry.IsEmpty || spatialReference == null)
				return geometry;

			var shapeType = geometry.GeometryType;
			// An envelope is turned into a polygon for the native snap. The extent of the result
			// is then returned, so the caller gets an envelope back.
			Geometry geom = shapeType == GeometryType.Envelope ? PolygonBuilderEx.CreatePolygon((Envelope) geometry, null) : geometry;
			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(geom))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GESnapMsToSpatialReference(handle1.GetIntPtr())))
					{
						var result = Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), spatialReference);
						if (shapeType == GeometryType.Envelope)
							return result.Extent;
						return result;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Updates all the m-values of the segments in the polyline based on the user's linear referencing inputs, splitting overlaps proportionately, while respecting gaps when ignoreGaps is false.
		/// </summary>
		/// <param name="polyline">A polyline.</param>
		/// <param name="origin">The starting m-value coordinate location.</param>
		/// <param name="scale">The target distance between measures in the optimal direction allowing for end point fixups.</param>
		/// <param name="offset">The measure origin value.</param>
		/// <param name="ignoreGaps">
		/// Value of true indicates that lengths of missing sections are ignored, and thus the gap sections contribute nothing to the distance measure. 
		/// As a result, sharp changes in angle may result. 
		/// The distances between the parts of the polyline are fixed. 
		/// Missing M-values at the first and last portions of the geometry may have error when the "from" measure is greater than the "to" measure.
		/// 
		/// Value of false indicates that lengths of the missing sections are respected as distance contributions.
		/// The orientation of the polylines is respected. 
		/// The distances between the parts of the polyline are normalized (no change in angle) since gaps are respected.N-Values that are far from the fit run, although finite, could introduce error.
		/// </param>
		/// <returns>A Polyline with its M-values calculated and updated proportionately.</returns>
		public Polyline UpdateAllMsByMs(Polyline polyline, Coordinate2D origin, double scale, double offset, bool ignoreGaps)
		{
			ThrowIfNullGeometry(polyline);
			ThrowIfNotMAware(polyline);
			if (polyline.IsEmpty)
				return polyline;

			// An empty origin coordinate is rejected with the NaN-argument message.
			if (origin.IsEmpty)
				throw new ArgumentException(GeometryResources.DoubleArgumentIsNaN);

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(polyline))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEUpdateAllMsByMs(handle1.GetIntPtr(), origin, scale, offset, ignoreGaps)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), polyline.SpatialReference) as Polyline;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Updates all the m-values of the segments in the polyline that are outside of a specific range in this geometry.
		/// </summary>
		/// <param name="polyline">A polyline.</param>
		/// <param name="fromPartIndex">The index of the part containing the start point.</param>
		/// <param name="fromPointIndex">The index of the start point of the range.</param>
		/// <param name="toPartIndex">The index of the part containing the end point.</param>
		/// <param name="toPointIndex">The index of the end point of the range.</param>
		/// <param name="fromM">The beginning measure value.</param>
		/// <param name="toM">The ending measure value.</param>
		/// <param name="updateMMethod">The linear referencing update measure method.</param>
		/// <param name="ignoreGaps">
		/// Value of true indicates that lengths of missing sections are ignored, and thus the gap sections contribute nothing to the distance measure. 
		/// As a result, sharp changes in angle may result. 
		/// The distances between the parts of the polyline are fixed. 
		/// Missing M-values at the first and last portions of the geometry may have error when the "from" measure is greater than the "to" measure.
		/// 
		/// Value of false indicates that lengths of the missing sections are respected as distance contributions.
		/// The orientation of the polylines is respected. 
		/// The distances between the parts of the polyline are normalized (no change in angle) since gaps are respected.N-Values that are far from the fit run, although finite, could introduce error.
		/// </param>
		/// <returns>A Polyline with its M-values outside of a specific range calculated and updated proportionately.</returns>
		public Polyline UpdateMsByDistance(Polyline polyline, int fromPartIndex, int fromPointIndex, int toPartIndex, int toPointIndex, double fromM, double toM, UpdateMMethod updateMMethod, bool ignoreGaps)
		{
			ThrowIfNullGeometry(polyline);
			ThrowIfNotMAware(polyline);
			var spatialReference = polyline.SpatialReference;
			ThrowIfImageSpatialReference(spatialReference);
			// An empty polyline is returned before the index check. Any indices are therefore
			// accepted for an empty input.
			if (polyline.IsEmpty)
				return polyline;

			CheckMultipartMAndIndices(polyline, fromPartIndex, fromPointIndex, toPartIndex, toPointIndex);

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(polyline))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEUpdateMsByDistance(handle1.GetIntPtr(), fromPartIndex, fromPointIndex, toPartIndex, toPointIndex, fromM, toM, (int) updateMMethod, ignoreGaps)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), spatialReference) as Polyline;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Updates all the m-values of the segments in the polyline that are outside of a specific range in this geometry.
		/// </summary>
		/// <param name="polyline">A polyline.</param>
		/// <param name="fromPartIndex">The index of the part containing the start point.</param>
		/// <param name="fromPointIndex">The index of the start point of the range.</param>
		/// <param name="toPartIndex">The index of the part containing the end point.</param>
		/// <param name="toPointIndex">The index of the end point of the range.</param>
		/// <param name="fromM">The beginning measure value.</param>
		/// <param name="toM">The ending measure value.</param>
		/// <param name="updateMMethod">Linear referencing update m method.</param>
		/// <returns>A Polyline with its M-values outside of a specific range calculated and updated proportionately.</returns>
		public Polyline UpdateMsByMs(Polyline polyline, int fromPartIndex, int fromPointIndex, int toPartIndex, int toPointIndex, double fromM, double toM, UpdateMMethod updateMMethod)
		{
			ThrowIfNullGeometry(polyline);
			ThrowIfNotMAware(polyline);
			var spatialReference = polyline.SpatialReference;
			ThrowIfImageSpatialReference(spatialReference);
			if (polyline.IsEmpty)
				return polyline;

			CheckMultipartMAndIndices(polyline, fromPartIndex, fromPointIndex, toPartIndex, toPointIndex);

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(polyline))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEUpdateMsByMs(handle1.GetIntPtr(), fromPartIndex, fromPointIndex, toPartIndex, toPointIndex, fromM, toM, (int) updateMMethod)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), spatialReference) as Polyline;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Fills in non-simple Zs of a Z-aware multipart, using defaultZValue where one is needed.
		/// An empty multipart is returned unchanged.
		/// </summary>
		public Multipart CalculateNonSimpleZs(Multipart multipart, double defaultZValue)
		{
			ThrowIfNullGeometry(multipart);
			if (!multipart.HasZ)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

			if (multipart.IsEmpty)
				return multipart;

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(multipart))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GECalculateNonSimpleZs(handle1.GetIntPtr(), defaultZValue)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), multipart.SpatialReference) as Multipart;
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Returns the geometry without z-aware.
		/// </summary>
		public Geometry DropZs(Geometry geometry)
		{
			return DropZs(geometry, false);
		}

		/// <summary>
		/// Returns the geometry without z-aware.
		/// </summary>
		public Geometry DropZs(Geometry geometry, bool allowNonZGeometry)
		{
			// allowNonZGeometry is passed through to DropAttribute along with the HasZ flag.
			return DropAttribute(geometry, allowNonZGeometry, AttributeFlags.HasZ);
		}

		public Geometry ReplaceNaNZs(Geometry geometry, double zValue)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			if (!geometry.HasZ)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

			var spatialReference = geometry.SpatialReference;
			if (geometry.IsEmpty)
				return geometry;

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(geometry))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEReplaceNaNZs(handle1.GetIntPtr(), zValue)))
					{
						return Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), geometry.SpatialReference);
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		public Multipart SetConstantZ(Multipart multipart, double zValue)
		{
			ThrowIfNullGeometry(multipart);
			ThrowIfNotZAware(multipart);

			if (multipart.IsEmpty)
				return multipart;

			// Every Z in the shape buffer is set to zValue. Only Z changes, so the simplicity flag
			// is kept.
			var shapeBuffer = multipart.ToEsriShape();
			ShapeBufferHelper.SetMultipartOrMultipatchAttributeValues(shapeBuffer, zValue, AttributeFlags.HasZ);
			return Geometry.GeometryFromBuffer(shapeBuffer, multipart.SpatialReference, multipart.IsKnownSimple, false) as Multipart;
		}

		/// <summary>
		/// Converts a multipart geometry into one or more single part geometries.
		/// </summary>
		/// <param name="geometry">Geometry (Multipoint, Polyline, Polygon, GeometryBag)</param>
		/// <returns>IReadOnlyList of Geometry</returns>
		public System.Collections.Generic.IReadOnlyList<Geometry> MultipartToSinglePart(Geometry geometry)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfMultipatch(geometry);

			var type = geometry.GeometryType;
			// A bag returns its existing member list, with no native call.
			if (type == GeometryType.GeometryBag)
				return ((GeometryBag)geometry).Geometries;

			// Points, envelopes and empty geometries are already single, so each is returned as a
			// one-item list.
			if (type == GeometryType.Point || type == GeometryType.Envelope || geometry.IsEmpty)
				return new List<Geometry> { geometry };

			if (type == GeometryType.Multipoint)
				return (geometry as Multipoint).Points.GetPointsInternal();

			if (type == GeometryType.Polyline || type == GeometryType.Polygon)
			{
				// A single-part polyline or polygon is returned as itself, which avoids the native
				// round trip.
				if (((Multipart) geometry).PartCount == 1)
					return new List<Geometry> {geometry};
			}

			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(geometry))
				{
					using (var handle2 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEMultipartToSinglePart(handle1.GetIntPtr())))
					{
						var result = Geometry.GeometryFromAOHandle(handle2.GetIntPtr(), geometry.SpatialReference) as GeometryBag;
						// Splitting a geometry does not change its simplicity, so the input's
						// known-simple flag is passed on to the parts. A non-bag result gives an
						// empty list.
						return result != null ? result.GetGeometries(geometry.IsKnownSimple) : new List<Geometry>();
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}
		}

		/// <summary>
		/// Reads at most one element to decide whether the sequence is empty. The enumerator is not
		/// disposed.
		/// </summary>
		private static bool IsNullOrEmpty(IEnumerable e)
		{
			if (e == null)
				return true;
			IEnumerator enumerator = e.GetEnumerator();
			int itemCount = 0;
			while (enumerator.MoveNext() && itemCount == 0)
			{
				itemCount++;
			}

			return itemCount == 0;
		}

		private static bool IsNullOrEmpty(Geometry geometry)
		{
			return geometry == null || geometry.IsEmpty;
		}

		private static void ThrowIfNullOrEmptyGeometry(Geometry geometry)
		{
			if (IsNullOrEmpty(geometry))
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
		}

		private static void ThrowIfNullGeometry(Geometry geometry, string paramName)
		{
			if (geometry == null)
				throw new ArgumentNullException(paramName, GeometryResources.RequiredGeometryIsNull);
		}

		private static void ThrowIfNullGeometry(Geometry geometry)
		{
			if (geometry == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);
		}

		private static void ThrowIfNullGeometries(Geometry geometry1, string param1Name, Geometry geometry2, string param2Name)
		{
			ThrowIfNullGeometry(geometry1, param1Name);
			ThrowIfNullGeometry(geometry2, param2Name);
		}

		private static void ThrowIfNullGeometries(Geometry geometry1, Geometry geometry2)
		{
			if (geometry1 == null || geometry2 == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);
		}

		private static void ThrowIfMultipatch(Geometry geometry)
		{
			// A null geometry passes through here. The null check is left to other guards.
			if (geometry != null && geometry.GeometryType == GeometryType.Multipatch)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "Multipatch"));
		}

		private static void ThrowIfGeometryBagOrMultipatch(Geometry geometry)
		{
			var geometryType = geometry.GeometryType;
			if (geometryType == GeometryType.GeometryBag)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "GeometryBag"));
			if (geometryType == GeometryType.Multipatch)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "Multipatch"));
		}

		private static void ThrowIfGeometryBagOrMultipatch(Geometry geometry1, Geometry geometry2)
		{
			var geometryType1 = geometry1.GeometryType;
			var geometryType2 = geometry2.GeometryType;
			if (geometryType1 == GeometryType.GeometryBag || geometryType2 == GeometryType.GeometryBag)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "GeometryBag"));
			if (geometryType1 == GeometryType.Multipatch || geometryType2 == GeometryType.Multipatch)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "Multipatch"));
		}

		private static void ThrowIfGeometryBag(Geometry geometry)
		{
			if (geometry.GeometryType == GeometryType.GeometryBag)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "GeometryBag"));
		}

		private static void ThrowIfGeometryBag(Geometry geometry1, Geometry geometry2)
		{
			if (geometry1.GeometryType == GeometryType.GeometryBag || geometry2.GeometryType == GeometryType.GeometryBag)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "GeometryBag"));
		}

		private static void ThrowIfImageSpatialReference(Geometry geometry)
		{
			var sr = geometry.SpatialReference;
			if (sr != null && sr.IsImage)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, GeometryResources.IcsString));
		}

		private static void ThrowIfImageSpatialReference(SpatialReference sr)
		{
			if (sr != null && sr.IsImage)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, GeometryResources.IcsString));
		}

		private static void ThrowIfImageSpatialReference(Geometry geometry1, Geometry geometry2)
		{
			var sr1 = geometry1.SpatialReference;
			var sr2 = geometry2.SpatialReference;
			if ((sr1 != null && sr1.IsImage) || (sr2 != null && sr2.IsImage))
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, GeometryResources.IcsString));
		}

		private static void ThrowIfGeometryHasCurves(Geometry geometry)
		{
			// Only multiparts can report curves, so other geometry types always pass.
			if (geometry.IsMultipart && (geometry as Multipart).HasCurves)
				throw new NotImplementedException(String.Format(GeometryResources.NotImplemented, "geometry with curves"));
		}


		/// <summary>
		/// A null geometry is let through. Callers run the null guard before this one.
		/// </summary>
		private static void ThrowIfNotMAware(Geometry geometry)
		{
			if (geometry != null && geometry.HasM == false)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotMAware);
		}

		private static void ThrowIfNotZAware(Geometry geometry)
		{
			if (geometry != null && geometry.HasZ == false)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);
		}

		/// <summary>
		/// Picks the spatial reference to use for a pair of geometries. The same instance is
		/// returned as is, and a null or unknown reference gives way to the other one. Two known
		/// references must be equal, ignoring the two flags passed as false, or an
		/// InvalidOperationException is thrown.
		/// </summary>
		private static SpatialReference CheckForEqualSpatialReferences(SpatialReference sr1, SpatialReference sr2)
		{
			if (ReferenceEquals(sr1, sr2))
				return sr1;

			// When both references are unknown, the second branch returns sr1.
			if (sr1 == null || (sr1.IsUnknown && sr2 != null))
				return sr2;
			if (sr2 == null || (sr2.IsUnknown))
				return sr1;

			if (!SpatialReference.AreEqual(sr1, sr2, false, false))
				throw new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
			return sr1;
		}

		private static void ThrowIfSRIsNull(SpatialReference sr)
		{
			if (sr == null)
				throw new ArgumentNullException(GeometryResources.SpatialReferenceIsNull);
		}

		/// <summary>
		/// Validates a part/point interval before it is passed to the native M routines. Negative
		/// indices, an end part before the start part, and a zero-length interval (same part and
		/// same point) are all rejected.
		/// </summary>
		private static void CheckMultipartMAndIndices(Multipart multipart, int startPartIndex, int startPointIndex, int endPartIndex, int endPointIndex)
		{
			ThrowIfNullGeometry(multipart);
			ThrowIfNotMAware(multipart);

			if (startPartIndex < 0 || startPointIndex < 0 || endPartIndex < 0 || endPointIndex < 0)
				throw new ArgumentException(GeometryResources.IndexNegative);

			if (endPartIndex < startPartIndex)
				throw new ArgumentException(GeometryResources.EndPartIndexLessThanStartPartIndex);

			// An interval whose two ends are the same point has nothing to interpolate across, so
			// it is refused.
			if (endPartIndex == startPartIndex && endPointIndex == startPointIndex)
				throw new ArgumentException(GeometryResources.InvalidExtrapolationRange);

			int cnt = multipart.PartCount;
			if (startPartIndex >= cnt)
				throw new ArgumentException(String.Format(GeometryResources.PartIndexOutOfRange, startPartIndex, cnt));
			if (endPartIndex >= cnt)
				throw new ArgumentException(String.Format(GeometryResources.PartIndexOutOfRange, endPartIndex, cnt));

			// Point indices are first checked against the total point count of the multipart. They
			// are then checked against the size of their own part.
			cnt = multipart.PointCount;
			if (startPointIndex >= cnt)
				throw new ArgumentException(String.Format(GeometryResources.PointIndexOutOfRange, startPointIndex, cnt));
			if (endPointIndex >= cnt)
				throw new ArgumentException(String.Format(GeometryResources.PointIndexOutOfRange, endPointIndex, cnt));

			// The per-part limit is the part's segment count plus one, which is its vertex count.
			// For example, a part with 3 segments allows point indices 0 to 3.
			cnt = multipart.Parts[startPartIndex].Count + 1;
			if (startPointIndex >= cnt)
				throw new ArgumentException(String.Format(GeometryResources.PointIndexOutOfRangeForPart, startPartIndex, cnt));

			cnt = multipart.Parts[endPartIndex].Count + 1;
			if (endPointIndex >= cnt)
				throw new ArgumentException(String.Format(GeometryResources.PointIndexOutOfRangeForPart, endPartIndex, cnt));
		}

		/// <summary>
		/// Calibrates Ms against a set of points, either by distance or by existing Ms. A polygon
		/// is handled as a polyline through the native call and rebuilt as a polygon afterwards. An
		/// empty input is returned as it is, before any conversion.
		/// </summary>
		private static Multipart CalibrateMs_(Multipart multipart, IEnumerable<MapPoint> points, UpdateMMethod updateMMethod,
			bool ignoreGaps, double cutOffDistance, bool byDistance)
		{
			ThrowIfNullGeometry(multipart);
			ThrowIfNotMAware(multipart);
			var spatialReference = multipart.SpatialReference;
			ThrowIfImageSpatialReference(spatialReference);
			if (multipart.IsEmpty)
				return multipart;

			bool isPolygon = false;
			Multipart lineMultipart = multipart;
			var polygon = multipart as Polygon;
			if (polygon != null)
			{
				isPolygon = true;
				lineMultipart = PolylineBuilderEx.CreatePolyline(polygon, null);
			}

			Multipart result;
			try
			{
				using (var handle1 = NE.GeometryHandle.CreateWithUnknownSR(lineMultipart))
				{
					// The points are wrapped in a multipoint with no spatial reference, which
					// matches the unknown-SR handle made for the multipart. Both handles are
					// disposed when the native call returns.
					using (var handle2 = NE.GeometryHandle.CreateWithUnknownSR(MultipointBuilderEx.CreateMultipoint(points, null)))
					{
						// The by-Ms branch does not pass ignoreGaps, so that flag only affects the
						// by-distance calibration.
						if (byDistance)
						{
							using (var handle3 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GECalibrateByDistance(handle1.GetIntPtr(), handle2.GetIntPtr(), (int) updateMMethod, ignoreGaps, cutOffDistance)))
							{
								result = Geometry.GeometryFromAOHandle(handle3.GetIntPtr(), spatialReference) as Multipart;
							}
						}
						else
						{
							using (var handle3 = NE.GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GECalibrateByMs(handle1.GetIntPtr(), handle2.GetIntPtr(), (int) updateMMethod, cutOffDistance)))
							{
								result = Geometry.GeometryFromAOHandle(handle3.GetIntPtr(), spatialReference) as Multipart;
							}
						}
					}
				}
			}
			catch (COMException e)
			{
				throw GeometryExceptionTranslator.TranslateException(e);
			}

			// A polygon result is rebuilt only when the native call returns a polyline. Any other
			// result, including null from a failed cast, is returned unchanged.
			if (isPolygon)
			{
				var polyline = result as Polyline;
				if (polyline != null)
				{
					return PolygonBuilderEx.CreatePolygon(polyline, null);
				}
			}
			return result;
		}
		#endregion
	}
}
