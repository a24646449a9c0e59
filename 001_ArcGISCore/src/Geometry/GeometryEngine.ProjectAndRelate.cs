using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.Geometry;
using static ArcGIS.Core.Internal.Interop;
namespace ArcGIS.Core.Geometry
{
	public sealed partial class GeometryEngine : IGeometryEngine
	{

		#region Methods				

		/// <summary>
		/// Removes Z or M values by setting them to NaN, while keeping the geometry aware of that
		/// attribute. If allowNonAwareGeometry is false, the geometry must already have the
		/// attribute, or this throws.
		/// </summary>
		private Geometry DropAttribute(Geometry geometry, bool allowNonAwareGeometry, AttributeFlags attribute)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			if (!allowNonAwareGeometry && attribute == AttributeFlags.HasZ)
				ThrowIfNotZAware(geometry);
			if (!allowNonAwareGeometry && attribute == AttributeFlags.HasM)
				ThrowIfNotMAware(geometry);

			// In strict mode an empty geometry is returned as it is. When non-aware input is
			// allowed, empties continue so the attribute awareness is still switched on.
			if (geometry.IsEmpty && !allowNonAwareGeometry)
				return geometry;

			var geometryType = geometry.GeometryType;

			if (geometryType == GeometryType.Point)
			{
				// if the given point is empty, we can't ask it for its Z or M (because these aren't real
				// values), so we just set the awareness of the requested attribute
				var mpb = new MapPointBuilderEx((MapPoint)(object)geometry);
				// An empty point has no real Z or M to overwrite, so it only gains awareness of
				// the attribute.
				if (geometry.IsEmpty)
				{
					if (attribute == AttributeFlags.HasM)
						mpb.HasM = true;
					else if (attribute == AttributeFlags.HasZ)
						mpb.HasZ = true;
				}
				else
				{
					if (attribute == AttributeFlags.HasM)
						mpb.M = Double.NaN;
					else if (attribute == AttributeFlags.HasZ)
						mpb.Z = Double.NaN;
				}
				return mpb.ToGeometry();
			}

			if (geometryType == GeometryType.Multipoint)
			{
				var mpb = new MultipointBuilderEx((Multipoint)(object)geometry);
				if (geometry.IsEmpty)
				{
					if (attribute == AttributeFlags.HasM)
						mpb.HasM = true;
					else if (attribute == AttributeFlags.HasZ)
						mpb.HasZ = true;
				}
				else
				{
					// One NaN per point. For example, a 3-point multipoint gets Ms = {NaN, NaN,
					// NaN}.
					int n = geometry.PointCount;
					if (attribute == AttributeFlags.HasM)
					{
						List<double> vals = new List<double>(n);
						for (int i = 0; i < n; i++)
							vals.Add(Double.NaN);
						mpb.Ms = vals;
						mpb.HasM = true;
					}
					else if (attribute == AttributeFlags.HasZ)
					{
						List<double> vals = new List<double>(n);
						for (int i = 0; i < n; i++)
							vals.Add(Double.NaN);
						mpb.Zs = vals;
						mpb.HasZ = true;
					}
				}
				return mpb.ToGeometry();
			}

			if (geometryType == GeometryType.Envelope)
			{
				var eb = new EnvelopeBuilderEx((Envelope)(object)geometry);
				if (geometry.IsEmpty)
				{
					if (attribute == AttributeFlags.HasM)
						eb.HasM = true;
					else if (attribute == AttributeFlags.HasZ)
						eb.HasZ = true;
				}
				else
				{
					if (attribute == AttributeFlags.HasM)
					{
						eb.HasM = true;
						// Both the minimum and the maximum are set to NaN, so neither bound of the
						// envelope keeps an old value.
						eb.SetMCoords(Double.NaN, Double.NaN);
					}
					else if (attribute == AttributeFlags.HasZ)
					{
						eb.HasZ = true;
						eb.SetZCoords(Double.NaN, Double.NaN);
					}
				}
				return eb.ToGeometry();
			}
			Geometry source = geometry;
			// False when the requested attribute is not yet on the geometry. The shape buffer then
			// has no Z or M values to overwrite, so the attribute is added on a copy first.
			bool canSurfaceAttribute = !(attribute == AttributeFlags.HasM && !geometry.HasM) && !(attribute == AttributeFlags.HasZ && !geometry.HasZ);
			if (!canSurfaceAttribute)
			{
				//The geometry doesn't have an M or Z
				//Surface the attribute on a copy first.
				if (geometryType == GeometryType.Polyline)
				{
					PolylineBuilderEx pb = new PolylineBuilderEx((Polyline)(object)geometry);
					if (attribute == AttributeFlags.HasM)
						pb.HasM = true;
					else if (attribute == AttributeFlags.HasZ)
						pb.HasZ = true;
					source = pb.ToGeometry();
				}
				else if (geometryType == GeometryType.Polygon)
				{
					PolygonBuilderEx pb = new PolygonBuilderEx((Polygon)(object)geometry);
					if (attribute == AttributeFlags.HasM)
						pb.HasM = true;
					else if (attribute == AttributeFlags.HasZ)
						pb.HasZ = true;
					source = pb.ToGeometry();
				}
				else
				{
					// Every type other than polyline and polygon reaching this point is handled as
					// a multipatch. Only HasM is set here, so a Z request passes the source
					// through unchanged.
					MultipatchBuilderEx pb = new MultipatchBuilderEx((Multipatch)(object)geometry);
					if (attribute == AttributeFlags.HasM)
						pb.HasM = true;
					//Multipatch doesn't have a Z
					source = pb.ToGeometry();
				}
			}
			// A copy that has just gained the attribute can still be empty; there are no values in
			// it to clear.
			if (source.IsEmpty)
				return source;

			// Z or M is cleared by writing NaN straight into the shape buffer. This handles every
			// part and vertex of multipart and multipatch shapes in one pass.
			byte[] buffer = source.ToEsriShape();

			ShapeBufferHelper.SetMultipartOrMultipatchAttributeValues(
				buffer,
				Double.NaN, //Drop
				attribute);

			// The result keeps the input's spatial reference and known-simple flag, because only
			// attribute values change, not coordinates.
			return Geometry.GeometryFromBuffer(buffer, geometry.SpatialReference, geometry.IsKnownSimple, false);
		}

		// if the given sr1 and sr2 are the same, return sr1 (note: if they're the same, not just equal, one of them will be sr1);
		// if they're equal (but not the same), return whichever is unknown or highest res
		// if neither is unknown and the differ in other ways, it's an exception
		/// <summary>
		/// Picks the spatial reference two geometries share, or throws InvalidOperationException if
		/// they differ. Used by the relational tests before they build native handles.
		/// </summary>
		private static SpatialReference AOSpatialReferencesAreEqual(SpatialReference sr1, SpatialReference sr2)
		{
			SpatialReference spatialReference;
			if (ReferenceEquals(sr1, sr2))
			{
				spatialReference = sr1;
				return spatialReference;
			}
			// When one side has no spatial reference, the other one is used as is and no equality
			// check is made.
			if (sr1 == null || sr2 == null)
			{
				spatialReference = ((sr1 != null) ? sr1 : sr2);
				return spatialReference;
			}
			// Check if the two sr are equal, ignoring z tolerance (but not xy tolerance)
			bool ignoreVCS = false;
			int equals = -1;
			if (sr1.IsProjected || sr2.IsProjected)
			{
				// Two projected references go on to the native check, which compares them ignoring
				// the vertical coordinate system; a projected paired with a non-projected
				// reference is a mismatch.
				equals = (sr1.IsProjected == sr2.IsProjected ? -1 : 0);
				ignoreVCS = equals == -1;
			}
			else if (sr1.IsGeographic || sr2.IsGeographic)
			{
				equals = (sr1.IsGeographic == sr2.IsGeographic ? -1 : 0);
				ignoreVCS = equals == -1;
			}
			else if (sr1.IsUnknown || sr2.IsUnknown)
			{
				// Two unknown references count as equal at once; this branch never reaches the
				// native or managed comparison.
				equals = (sr1.IsUnknown == sr2.IsUnknown ? 1 : 0);
			}
			else if (sr1.IsImage || sr2.IsImage)
			{
				equals = (sr1.IsImage == sr2.IsImage ? -1 : 0);
			}
			else
			{
				// A pair where neither reference is projected, geographic, unknown or image has no
				// comparison path and is rejected here.
				throw new Exception("Not implemented");
			}

			if (ignoreVCS)
			{
				using (SpatialReferenceHandle sr1h = SpatialReferenceHandle.Create(sr1))
				using (SpatialReferenceHandle sr2h = SpatialReferenceHandle.Create(sr2))
				{
					var ret = g_SpatialReferencesAreEqualIgnoreVCS(sr1h.GetIntPtr(), sr2h.GetIntPtr());
					equals = ret != 0 ? 1 : 0;
					// A native result of 2 means the references are equal and sr2 is the one to
					// keep, so sr2 is returned in place of sr1.
					if (ret == 2)
					{
						sr1 = sr2;
					}
				}
			}
			else if (equals == -1)
			{
				//Hit for image SR's.
				equals = SpatialReference.AreEqual(sr1, sr2, false, false) ? 1 : 0;
			}

			// Only a result of 0 is a mismatch; a result of 1 returns sr1, which may by now hold
			// sr2.
			if (equals == 0)
			{
				throw new System.InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
			}
			else
			{
				spatialReference = sr1;
				return spatialReference;
			}
		}

		/// <summary>
		/// Projects geometry to output spatial reference.
		/// If the geometry and output spatial reference are on the same datum (i.e. do not have any geographic operations),
		/// this method will return full message of projected coordinates.
		/// If the geometry has a vertical coordinate system (VCS), it will also project the vertical values taking into account the output VCS.
		/// </summary>
		/// <param name="geometry">The geometry to project.</param>
		/// <param name="outputSpatialReference">The output spatial reference to project to.</param>
		/// <exception cref="ArcGIS.Core.Geometry.GeometryTransformValueException">
		///		At least one coordinate was outside the valid range for the output spatial reference <see cref="ArcGIS.Core.Geometry.SpatialReference">SpatialReference</see>.
		/// </exception>
		/// <returns>A new projected geometry. Always returns a meaningful geometry.</returns>
		public Geometry Project(Geometry geometry, SpatialReference outputSpatialReference)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);            
			if (geometry.SpatialReference == null || outputSpatialReference == null)
				throw new ArgumentNullException(GeometryResources.SpatialReferenceIsNull);       

			// An empty input returns an empty geometry of the same type in the output reference,
			// with no attributes kept; no native call is made.
			if (geometry.IsEmpty)
				return CreateEmptyGeometry(geometry, outputSpatialReference);
			           
			try
			{
				using (GeometryHandle h = GeometryHandle.CreateWithSR(geometry))
				using (SpatialReferenceHandle srh = SpatialReferenceHandle.Create(outputSpatialReference))
				using (var gh = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEProject(h.GetIntPtr(), srh.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(gh.GetIntPtr(), outputSpatialReference);
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Projects geometry to output spatial reference using the most appropriate transformation method. 
		/// If the projection transformation is invalid or under-specified an attempt is made to choose the most appropriate transformation.
		/// The GetTransformList() function can be used to determine valid transformations for a geometry.
		/// If the geometry and output spatial reference are on the same datum (i.e. do not have any geographic operations), this method will return full message of projected coordinates.
		/// If the geometry has a vertical coordinate system (VCS), it will also project the vertical values taking into account the output VCS.
		/// </summary>
		/// <param name="geometry">The geometry to project.</param>
		/// <param name="projTransformation">A projection transformation object describing input and output spatial reference, and forward and inverse methods.</param>
		/// <exception cref="ArcGIS.Core.Geometry.GeometryProjectingException">
		///		At least one coordinate was outside the valid range for the output spatial reference <see cref="ArcGIS.Core.Geometry.SpatialReference">SpatialReference</see>.
		/// </exception>
		/// <returns>A new projected geometry. The returned geometry could be empty.</returns>
		public Geometry ProjectEx(Geometry geometry, ProjectionTransformation projTransformation)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			if (projTransformation == null)
				throw new ArgumentNullException(GeometryResources.ProjectionTransformationIsNull);

			// An empty input gives an empty result of the same type in the output reference, with
			// no attributes carried over.
			if (geometry.IsEmpty)
				return CreateEmptyGeometry(geometry, projTransformation.OutputSpatialReference);

			SpatialReference inputSpatialReference = projTransformation.InputSpatialReference;
			SpatialReference outputSpatialReference = projTransformation.OutputSpatialReference;
			DatumTransformation geodetic = projTransformation.Transformation;

			// Composite horizontal and vertical transformations ask the native project call for an
			// affine vertical transformation.
			bool useAffineVerticalTransformation = geodetic is CompositeHVDatumTransformation;

			try
			{
				// The input handle uses the transformation's input spatial reference, not the
				// geometry's own.
				using (GeometryHandle h = GeometryHandle.Create(geometry, projTransformation.InputSpatialReference))
				using (SpatialReferenceHandle srh = SpatialReferenceHandle.Create(outputSpatialReference))
				using (DatumTransformationHandle geodh = DatumTransformationHandle.Create(geodetic))
				{                        
					// A null datum transformation counts as forward.
					bool forward = geodetic == null || geodetic.Forward;

					using (var gh = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEProjectEx(h.GetIntPtr(), srh.GetIntPtr(), geodh.GetIntPtr(), forward, useAffineVerticalTransformation)))
					{
						return Geometry.GeometryFromAOHandle(gh.GetIntPtr(), outputSpatialReference);                        
					}                                
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}            
		}

		/// <summary>
		/// Normalizes the input geometry within the input's Spatial reference.
		/// The Normalize method is called automatically by SpatialOperators.Project and SpatialOperators.ProjectXY.
		/// It centers the part to be the first occurring part and moves all subsequent parts to maintain proximity within 180 degrees. 
		/// Only non-empty SR's will need to be normalized. 
		/// This also includes SR's with z-information.
		/// If the SR is non-existent or an Unknown SR, there will be no movement.
		/// </summary>
		/// <param name="geometry">The geometry to normalize.</param>
		/// <exception cref="ArgumentNullException">Geometry is null.</exception>
		/// <exception cref="ArcGIS.Core.Geometry.UnsupportedGeometryTypeException">Cannot check point membership for a geometry of multipatch or image type.</exception>
		/// <returns>Normalized Geometry that is always meaningful.</returns>
		public Geometry NormalizeCentralMeridian(Geometry geometry)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBagOrMultipatch(geometry);
			
			SpatialReference sr = geometry.SpatialReference;
			ThrowIfSRIsNull(sr);              
			ThrowIfImageSpatialReference(sr);

			// An empty geometry is returned as the same instance, not a copy. The spatial
			// reference checks above still apply to it.
			if (geometry.IsEmpty) //no worries
				return geometry;

			try
			{
				using (GeometryHandle h = GeometryHandle.CreateWithSR(geometry))
				using (GeometryHandle gh = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GENormalize(h.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(gh.GetIntPtr(), sr);
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}       
		}

		/// <summary>
		/// Gets a list of the coordinate systems which have been defined by Esri and are available for use.
		/// </summary>
		/// <param name="filter">A bitmask to filter the specific types of Spatial References that should be returned.</param>
		/// <returns>A list of SpatialReferences that contains an id, name and WKT.</returns>
		public IReadOnlyList<CoordinateSystemListEntry> GetPredefinedCoordinateSystemList(CoordinateSystemFilter filter)
		{
			List<CoordinateSystemListEntry> returnList = new List<CoordinateSystemListEntry>();
			int[] coordSysIds = null;
			string[] names = null;
			string[] wkts = null;

			// None of the geographic, projected or vertical flags are set, so no native call is
			// made and an empty list is returned.
			if ((filter & (CoordinateSystemFilter.GeographicCoordinateSystem |
				CoordinateSystemFilter.ProjectedCoordinateSystem |
				CoordinateSystemFilter.VerticalCoordinateSystem)) == 0)
			{
				return returnList;
			}
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetCoordinateSystemList((int)filter, out coordSysIds, out names, out wkts);
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}

			// If the native call returns no arrays, the result is an empty list. The entries are
			// built by index, so all three arrays are read up to the length of the id array.
			if ((coordSysIds != null) && (names != null) && (wkts != null))
			{
				for (int i = 0; i < coordSysIds.Length; i++)
				{
					returnList.Add(new CoordinateSystemListEntry(coordSysIds[i], names[i], wkts[i]));
				}
			}

			return returnList;
		}

		/// <summary>
		/// Gets a list of the predefined (built-in) geographic coordinate transformations.
		/// </summary>
		/// <returns>A list of GeographicTransformations.</returns>
		public IReadOnlyList<GeographicTransformationListEntry> GetPredefinedGeographicTransformationList()
		{
			List<GeographicTransformationListEntry> returnList = new List<GeographicTransformationListEntry>();
			string[] names = null;
			int[] transIds = null;
			int[] srFrom = null;
			int[] srTo = null;
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryEngine.GEGetGeographicTransformationList(out names, out transIds, out srFrom, out srTo);
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}

			// The names, from and to arrays are indexed up to the length of the id array.
			if (transIds != null && names != null && srFrom != null && srTo != null)
			{
				for (int i = 0; i < transIds.Length; i++)
				{
					returnList.Add(new GeographicTransformationListEntry(names[i], transIds[i], srFrom[i], srTo[i]));
				}
			}

			return returnList;
		}

		/// <summary>
		/// Performs 2-D datum or projection transformation. This function can transform multiple coordinates in one call.
		/// </summary>
		/// <param name="inCoordinates">Input coordinates. Required parameter.</param>
		/// <param name="projectionTransformation">
		/// ProjectionTransformation object. Required parameter. Transformation from InSpatialReference to
		/// OutSpatialReference with a datum transformation object.
		/// </param>
		/// <param name="outCoordinates">
		/// Output coordinates. Optional. Coordinates transformed from the spatial reference InSpatialReference to the spatial reference OutSpatialReference.
		/// If RemoveClippedCoordinates is True, then the parameter can be passed with the InCoordinates as the same array.
		/// </param>
		/// <param name="removeClippedCoordinates">
		/// Optional. True (default) - Removes any coordinates (input and output coordinates) that are close to the back side of the projection.
		/// False - All coordinates will be transformed.
		/// </param>
		/// <returns>The number of coordinates that have been transformed.</returns>
		public int Transform2D(Coordinate2D[] inCoordinates, ProjectionTransformation projectionTransformation, ref Coordinate2D[] outCoordinates, bool removeClippedCoordinates = true)
		{
			if (inCoordinates == null)
				throw new System.ArgumentNullException(nameof(inCoordinates), System.String.Format(GeometryResources.RequiredParameterIsNull, inCoordinates));
			if (projectionTransformation == null)
				throw new System.ArgumentNullException(nameof(projectionTransformation), GeometryResources.ProjectionTransformationIsNull);
			int numCoords = inCoordinates.Length;
			// An empty input returns 0. A non-null caller array is then kept at its current
			// length, not trimmed.
			if (numCoords == 0)
			{
				if (outCoordinates == null)
					outCoordinates = new Coordinate2D[0];
				return 0;
			}
			// A caller array is reused only if it is large enough. Otherwise it is replaced, so
			// the caller's reference can change.
			if (outCoordinates == null || outCoordinates.Length < numCoords)
				outCoordinates = new Coordinate2D[numCoords];
			int[] transformIds = null;
			string[] inCoordSystemStr = null, outCoordSystemStr = null;
			bool[] forward = null;
			projectionTransformation.GetTransformationProperties(ref transformIds, ref inCoordSystemStr, ref outCoordSystemStr, ref forward);
			try
			{
				using (SpatialReferenceHandle isr = SpatialReferenceHandle.Create(projectionTransformation.InputSpatialReference), osr = SpatialReferenceHandle.Create(projectionTransformation.OutputSpatialReference))
				{
					int numTransformed = ArcGIS.Core.Internal.Interop.GeometryEngine.GETransform2D(inCoordinates, numCoords, removeClippedCoordinates, isr.GetIntPtr(), osr.GetIntPtr(), transformIds, inCoordSystemStr, forward, outCoordinates);
					// With clipping on, the output is cut to the number actually transformed. For
					// example, 10 inputs with 2 clipped leave an array of length 8.
					if (removeClippedCoordinates && numTransformed < numCoords)
						Array.Resize(ref outCoordinates, numTransformed);
					return numTransformed;
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Performs 3-D datum or projection transformations. This function can transform multiple coordinates in one call.
		/// </summary>
		/// <param name="inCoordinates">Input coordinates. Required parameter.</param>
		/// <param name="projectionTransformation">
		/// ProjectionTransformation object. Required parameter. Transformation from InSpatialReference to
		/// OutSpatialReference with a datum transformation object.
		/// </param>
		/// <param name="outCoordinates">
		/// Output coordinates. Optional. Coordinates transformed from the spatial reference InSpatialReference to the spatial reference OutSpatialReference.
		/// If RemoveClippedCoordinates is True, then the parameter can be passed with the InCoordinates as the same array.
		/// </param>
		/// <param name="removeClippedCoordinates">
		/// Optional. True (default) - Removes any coordinates (input and output coordinates) that are close to the back side of the projection.
		/// False - All coordinates will be transformed.
		/// </param>
		/// <returns>The number of coordinates that have been transformed.</returns>
		public int Transform3D(Coordinate3D[] inCoordinates, ProjectionTransformation projectionTransformation, ref Coordinate3D[] outCoordinates, bool removeClippedCoordinates = true)
		{
			if (inCoordinates == null)
				throw new System.ArgumentNullException(nameof(inCoordinates), System.String.Format(GeometryResources.RequiredParameterIsNull, inCoordinates));
			if (projectionTransformation == null)
				throw new System.ArgumentNullException(nameof(projectionTransformation), GeometryResources.ProjectionTransformationIsNull);
			int numCoords = inCoordinates.Length;
			if (numCoords == 0)
			{
				if (outCoordinates == null)
					outCoordinates = new Coordinate3D[0];
				return 0;
			}
			if (outCoordinates == null || outCoordinates.Length < numCoords)
				outCoordinates = new Coordinate3D[numCoords];
			SpatialReference inSpatialReference = projectionTransformation.InputSpatialReference;
			SpatialReference outSpatialReference = projectionTransformation.OutputSpatialReference;
			// Vertical values are transformed only when both the input and output references have
			// a vertical coordinate system.
			bool transformedToVertical = inSpatialReference.HasVcs && outSpatialReference.HasVcs;
			int[] transformIds = null;
			string[] inCoordSystemStr = null, outCoordSystemStr = null;
			bool[] forward = null;
			projectionTransformation.GetTransformationProperties(ref transformIds, ref inCoordSystemStr, ref outCoordSystemStr, ref forward);
			try
			{
				using (SpatialReferenceHandle isr = SpatialReferenceHandle.Create(inSpatialReference), osr = SpatialReferenceHandle.Create(outSpatialReference))
				{
					int numTransformed = ArcGIS.Core.Internal.Interop.GeometryEngine.GETransform3D(inCoordinates, numCoords, removeClippedCoordinates, isr.GetIntPtr(), osr.GetIntPtr(), transformIds, inCoordSystemStr, forward, transformedToVertical, outCoordinates);
					// The same trim as the 2D case: the array length matches the returned count
					// only when clipping is on.
					if (removeClippedCoordinates && numTransformed < numCoords)
						Array.Resize(ref outCoordinates, numTransformed);
					return numTransformed;
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		// create an empty geometry of the same type as the given geometry
		// note: this doesn't keep attributes
		private Geometry CreateEmptyGeometry(Geometry geometry, SpatialReference sr)
		{
			switch (geometry.GeometryType)
			{
				case GeometryType.Point:
					return new MapPoint(sr);
				case GeometryType.Multipoint:
					return MultipointBuilderEx.CreateMultipoint(sr);
				case GeometryType.Polyline:
					return PolylineBuilderEx.CreatePolyline(sr);
				case GeometryType.Polygon:
					return PolygonBuilderEx.CreatePolygon(sr);
				case GeometryType.Envelope:
					return EnvelopeBuilderEx.CreateEnvelope(sr);
				case GeometryType.Multipatch:
					return MultipatchBuilderEx.CreateMultipatch(sr);
			}
			// Geometry bags and any other type not listed here are rejected.
			throw new ArgumentException(GeometryResources.GeometryWrongType);
		}    

		/// <summary>
		/// Returns True if one geometry contains another.
		/// Boundaries do not overlap.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if <i>geometry1</i> contains <i>geometry2</i>, otherwise false.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Contains(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			// An empty geometry contains nothing and is in nothing. The spatial references are
			// still checked first, so a mismatch throws even when a geometry is empty.
			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return false;

			bool containsResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					containsResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GEContains(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return containsResult;
		}

		/// <summary>
		/// Determines if two geometry cross each other or not.
		/// Returns True of the two geometries have some duplicate interior points, but not all of them.
		/// For instance, when a line crosses a polygon or when two lines intersect at a point.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if <i>geometry1</i> crosses <i>geometry2</i>, otherwise false.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Crosses(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return false;

			bool crossesResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					crossesResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GECrosses(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return crossesResult;
		}

		/// <summary>
		/// Returns True if two geometries do not spatially overlap at any point.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if <i>geometry1</i> and <i>geometry2</i> are disjoint, i.e. do not spatially overlap at any point, otherwise false.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Disjoint(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			// Empty geometries are always disjoint, so Intersects, which negates this result,
			// returns false for them.
			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return true;

			bool disjointResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					disjointResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GEDisjoint(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return disjointResult;
		}

		/// <summary>
		/// Checks whether the geometries are disjoint in 3D (e.g. point above the polygon, above the point, etc.).
		/// Also available as part of OperatorDisjoint.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>
		///		True if <i>geometry1</i> and <i>geometry2</i> are disjoint in 3D, i.e. are not intersected, touching or within,
		///		otherwise false.
		/// </returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Disjoint3D(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Both inputs must be Z-aware; this check runs before the spatial reference
			// comparison.
			if (!geometry1.HasZ || !geometry2.HasZ)
				throw new InvalidOperationException(GeometryResources.InvalidOperationGeometryNotZAware);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			// Empty inputs count as disjoint in 3D as well.
			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return true;

			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					return ArcGIS.Core.Internal.Interop.GeometryEngine.GEDisjoint3D(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				// Unlike the 2D tests, a mismatch error here is not turned into
				// InvalidOperationException.
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Determines whether two geometries could be considered equal within a tolerance.
		/// A tolerance is used to take insignificant vertex and boundary orderings into consideration.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if <i>geometry1</i> and <i>geometry2</i> are considered equal.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		/// <returns>True if the geometries are considered equal, otherwise false.</returns>
		public bool Equals(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Geometries of different types, or one empty and one not, are unequal before any
			// spatial reference check is made.
			if (geometry1.GeometryType != geometry2.GeometryType || geometry1.IsEmpty != geometry2.IsEmpty)
				return false;

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);
			
			// Do not use AreEqual as then empty geometries would always be equal.
			if (geometry1.IsEmpty && geometry2.IsEmpty)
				return false;

			bool equalityResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					equalityResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GEEquals(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return equalityResult;
		}

		/// <summary>
		/// Determines whether one geometry spatially intersects another.
		/// + If an input is an empty geometry, "False" is returned.
		/// + If an input is of a geometry type that is not supported, an exception is returned.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		/// <returns>True if <i>geometry1</i> and <i>geometry2</i> are spatially indistinct, otherwise false.</returns>
		public bool Intersects(Geometry geometry1, Geometry geometry2)
		{
			// Goes through the interface, so any explicit Disjoint implementation is the one
			// called.
			return (!((IGeometryEngine)this).Disjoint(geometry1, geometry2));
		}

		/// <summary>
		/// Indicates whether the interiors of the input geometries intersect (excluding boundary interaction).
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if the interiors of geometries intersect, otherwise false.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Overlaps(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return false;

			bool overlapsResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					overlapsResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GEOverlaps(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return overlapsResult;
		}

		/// <summary>
		/// Indicates whether or not two geometries intersect in their boundaries.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if the boundaries of the input geometries intersect, otherwise false.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Touches(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			// Do not use AreEqual as then empty geometries would always "touch".
			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return false;

			bool touchesResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					touchesResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GETouches(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return touchesResult;
		}

		/// <summary>
		/// Indicates whether one geometry is within another.
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <returns>True if <i>geometry1</i> is within <i>geometry2</i>, otherwise false.</returns>
		/// <exception cref="ArgumentNullException"><i>geometry1</i> or <i>geometry2</i> is null.</exception>
		/// <exception cref="UnsupportedGeometryTypeException">One of the two geometries is of bag type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		public bool Within(Geometry geometry1, Geometry geometry2)
		{
			ThrowIfNullGeometries(geometry1, "geometry1", geometry2, "geometry2");
			ThrowIfGeometryBag(geometry1, geometry2);

			// Check if the spatial references of the two geometries are the same
			// This will throw an exception otherwise
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			if (geometry1.IsEmpty || geometry2.IsEmpty)
				return false;

			bool withinResult = false;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference), g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					withinResult = ArcGIS.Core.Internal.Interop.GeometryEngine.GEWithin(g1.GetIntPtr(), g2.GetIntPtr());
				}
			}
			catch (COMException comExc)
			{
				throw TranslateExceptionForRelOp(comExc);
			}
			return withinResult;
		}

		/// <summary>
		/// Checks whether the spatial relationship between two geometries described by a Relate string.
		/// See Section 2.1.13.2 of the OpenGIS Features Specification for information regarding the SQL MM Relate spatial operations and matrix, 
		/// and "Determining Overlap by Using the Relate Operator" for capabilities that can be accomplished by using this method. 
		/// </summary>
		/// <param name="geometry1">The first geometry.</param>
		/// <param name="geometry2">The second geometry.</param>
		/// <param name="relateString">Evaluated sequence of intersection as described by the SQL-MM standards in a 9 character string.</param>
		/// <exception cref="ArgumentNullException">Geometry1 or Geometry2 is null.</exception>
		/// <exception cref="ArgumentException">The relateString is null or not a valid SQL MM Relate string.</exception>
		/// <exception cref="ArcGIS.Core.Geometry.UnsupportedGeometryTypeException">Cannot check point membership for a geometry of multipatch or image type.</exception>
		/// <exception cref="InvalidOperationException">
		///		If there is a mismatch between the spatial references of the geometries.
		///		Geometries are considered on the same SpatialReference if they are equal excluding XYResolution.
		/// </exception>
		/// <returns>True if the two geometries are related to one another as specified by the Relate String, otherwise returns false.</returns>
		public bool Relate(Geometry geometry1, Geometry geometry2, string relateString)
		{
			ThrowIfNullGeometries(geometry1, geometry2);
			ThrowIfGeometryBagOrMultipatch(geometry1, geometry2);

			if (relateString == null)
				throw new ArgumentException(GeometryResources.StringIsNull);

			// An SQL-MM relate matrix has exactly 9 characters; any other length is rejected
			// before the geometries are touched.
			if (relateString.Length != 9)
				throw new ArgumentException(GeometryResources.InvalidString);

			ThrowIfImageSpatialReference(geometry1, geometry2);
			SpatialReference spatialReference = AOSpatialReferencesAreEqual(geometry1.SpatialReference, geometry2.SpatialReference);

			string badCharacters = null;
			try
			{
				using (GeometryHandle g1 = GeometryHandle.CreateWithUnknownSR(geometry1, spatialReference),
									  g2 = GeometryHandle.CreateWithUnknownSR(geometry2, spatialReference))
				{
					bool ret = ArcGIS.Core.Internal.Interop.GeometryEngine.GERelate(g1.GetIntPtr(), g2.GetIntPtr(), relateString, out badCharacters);
					// The native call reports invalid matrix characters through badCharacters
					// instead of an HRESULT, so this is checked even when the call succeeds.
					if (badCharacters != null)
						throw new ArgumentException(badCharacters);
					return ret;
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Returns an accelerated version of the geometry.
		/// Acceleration can use any combination of internal caching, indexing structures, 
		/// and sorting to speed up the operations being performed on a geometry.
		/// </summary>
		/// <param name="geometry">The geometry to accelerate.</param>
		public Geometry AccelerateForRelationalOperations(Geometry geometry)
		{
			// if the geomety is acceleratable, get a copy, accelerate it, and return it
			if (geometry.CanBeAcceleratedForRelOps())
			{
				// Get a copy first because we don't want to accelerate the original.
				// Don't use Clone because that tries to accelerate the original,
				// which would cause an infinite loop.
				Geometry accelerated = geometry.FullCloneInternal();
				// Only the copy is accelerated; the caller's geometry is left unchanged.
				accelerated.Accelerate();
				return accelerated;
			}
			// Geometries that cannot be accelerated are returned as the same instance.
			return geometry;
		}

		private System.Exception TranslateExceptionForRelOp(COMException comExc)
		{
			// This HRESULT signals a spatial reference mismatch. It is mapped to the same
			// InvalidOperationException that the managed comparison throws.
			if ((uint)comExc.HResult == 0x80047F15) //spatial reference mismatch
				return new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
			return GeometryExceptionTranslator.TranslateException(comExc);
		}

		/// <summary>
		/// Creates a new geometry based on the input geometry's boundaries. 
		/// If the geometry a multipoint, the returned geometry is also a multipoint.
		/// For a single or multipart polygon, or an envelope the returned geometry is a polyline. 
		/// If the boundary contains contiguous parts across multiple geometries, those are connected boundaries are returned as a single geometry.
		/// </summary>
		/// <param name="geometry">The geometry to use as input.</param>
		/// <returns>The resultant geometry. Always returns a meaningful geometry.</returns>
		public Geometry Boundary(Geometry geometry)
		{
			ThrowIfNullGeometry(geometry);
			ThrowIfGeometryBag(geometry);

			GeometryType geomTypeOrig = geometry.GeometryType;
			SpatialReference spatialReference = geometry.SpatialReference;
			// Points and multipoints have no boundary, so an empty multipoint is always returned,
			// even when the input is not empty.
			if (geomTypeOrig == GeometryType.Point || geomTypeOrig == GeometryType.Multipoint)
				return MultipointBuilderEx.CreateMultipoint(spatialReference);

			bool isEnvelope = (geomTypeOrig == GeometryType.Envelope);
			if (geometry.IsEmpty)
			{
				if (geomTypeOrig == GeometryType.Polyline)
					return MultipointBuilderEx.CreateMultipoint(spatialReference);

				// An empty polygon or envelope has an empty polyline as its boundary.
				if (isEnvelope || (geomTypeOrig == GeometryType.Polygon))
					return PolylineBuilderEx.CreatePolyline(spatialReference);
			}
			if (isEnvelope)
				return PolylineBuilderEx.CreatePolyline(Envelope.Simplify((Envelope)(object)geometry), spatialReference);

			try
			{
				using (GeometryHandle h = GeometryHandle.CreateWithUnknownSR(geometry))
				using (GeometryHandle gh = GeometryHandle.Create(ArcGIS.Core.Internal.Interop.GeometryEngine.GEBoundary(h.GetIntPtr())))
				{
					return Geometry.GeometryFromAOHandle(gh.GetIntPtr(), spatialReference);
				}
			}
			catch (COMException comExc)
			{
				throw GeometryExceptionTranslator.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Creates a new polygon, polyline, or polypoint geometry that covers a specified planar distance around the input geometry. 
		/// The type of input geometry determines the geometry type of the output.
		/// </summary>
		/// <param name="geometry">The geometry to use as input.</param>		
		/// <param name="distance">
		/// The distance used to create the returned output. If the unit of distance is not the same as the input spatialReference's linear unit, 
		/// the distance will be converted using the linear unit of the input SR. This can be modified by using Buffer(geometry, spatialReference, distance)
		/// </param>
		/// <returns>The resultant geometry.</returns>
		public Geometry Buffer(Geometry geometry, double distance)
		{
			return Buffer_(geometry, distance, false);
		}

		/// <summary>
		/// Creates planar buffer for each geometry in the input enumeration, and then performs a union of the resulting buffers.  
		/// Buffer unioning is performed before any surface or ring orientation checks.
		/// The units of the distance used to create the buffer are specified by the input geometries' spatial reference object.
		/// </summary>
		/// <param name="geometries">The geometries to use as input.</param>		
		/// <param name="distance">
		/// The distance used to create the returned output. If the unit of distance is not the same as the input spatialReference's linear unit, 
		/// the distance will be converted using the linear unit of the input SR. This can be modified by using Buffer(geometry, spatialReference, distance)
		/// </param>
		/// <returns>The resultant geometry.</returns>
		public Geometry Buffer(IEnumerable<Geometry> geometries, double distance)
		{
			return Buffer_(geometries, distance, false);
		}

		/// <summary>
		/// Creates a new polygon, polyline, or polypoint geometry that covers a specified Geodesic distance around the input geometry.
		/// The type of input geometry determines the geometry type of the output.
		/// </summary>
		/// <param name="geometry">The geometry to use as input.</param>		
		/// <param name="distance">The distance used to create the returned output. The unit is specified by LinearUnit.
		/// If no unit is provided, the units is obtained from the input geometry's spatial reference.</param>
		/// <returns>The resultant geometry.</returns>
		public Geometry GeodesicBuffer(Geometry geometry, double distance)
		{
			ThrowIfNullGeometry(geometry);

			// For multipatch the distance is taken as meters.
			if (geometry.GeometryType == GeometryType.Multipatch)
				return Buffer_(geometry, distance, true);

			return GeodeticBuffer(geometry, distance, LinearUnit.Meters, 0, GeodeticCurveType.Geodesic);
		}

		/// <summary>
		/// Creates a new polygon, polyline, or polypoint geometry that covers a specified Geodesic distance around the input geometry.
		/// The type of input geometry determines the geometry type of the output.
		/// </summary>
		/// <param name="geometry">The geometry to use as input.</param>		
		/// <param name="distance">The distance used to create the returned output. The unit is specified by the second argument</param>
		/// <param name="distanceUnit">The unit of the given distance</param>
		/// <returns>The resultant geometry.</returns>
		public Geometry GeodesicBuffer(Geometry geometry, double distance, LinearUnit distanceUnit)
		{
			ThrowIfNullGeometry(geometry);

			if (geometry.GeometryType == GeometryType.Multipatch)
			{
				// Multipatch distances are passed in meters, so any other unit is converted first.
				// For example, 1 km becomes 1000.
				if (distanceUnit != null && distanceUnit.ConversionFactor != LinearUnit.Meters.ConversionFactor)
					distance = distanceUnit.ConvertToMeters(distance);
				return Buffer_(geometry, distance, true);
			}

			return GeodeticBuffer(geometry, distance, distanceUnit, 0, GeodeticCurveType.Geodesic);
		}

		/// <summary>
		/// Creates buffer for the aggregate geometry of the input geometries with the specified geodesic distance. 
		/// The units of the distance used to generate the geodesic buffer are specified by the input geometries' spatial reference object.
		/// </summary>
		/// <param name="geometries">The geometries to use as input.</param>		
		/// <param name="distance">
		/// The distance used to create the returned output. The distance must have the same units as the input spatial reference's linear unit, 
		/// </param>
		/// <returns>The resultant geometry.</returns>
		public Geometry GeodesicBuffer(IEnumerable<Geometry> geometries, double distance)
		{
			return Buffer_(geometries, distance, true);
		}
		#endregion
	}
}
