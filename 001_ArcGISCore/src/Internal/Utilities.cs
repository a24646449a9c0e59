using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.Geometry;
using System.ComponentModel;
using System.Runtime.InteropServices;

using EnvelopeBuilder = ArcGIS.Core.Geometry.EnvelopeBuilder;
using PolylineBuilder = ArcGIS.Core.Geometry.PolylineBuilder;
using PolygonBuilder = ArcGIS.Core.Geometry.PolygonBuilder;
using MultipointBuilder = ArcGIS.Core.Geometry.MultipointBuilder;
using MultipatchBuilder = ArcGIS.Core.Geometry.MultipatchBuilder;
using MapPointBuilder = ArcGIS.Core.Geometry.MapPointBuilder;
using GeometryBagBuilder = ArcGIS.Core.Geometry.GeometryBagBuilder;
using SegmentBuilder = ArcGIS.Core.Geometry.SegmentBuilder;
using LineBuilder = ArcGIS.Core.Geometry.LineBuilder;
namespace ArcGIS.Core.Internal
{
	internal static class Utilities
	{
		#region Geometry Conversion

		// <summary>
		// Converts a collection of geometries into an array of CoreObjectsBase-derived objects and returns the SR, if any.
		//
		// This method is typically used in geometry operations to prepare a homogeneous array of geometry objects
		// for processing while enforcing or querying validation rules (geometry type consistency, allowed multipatch
		// conversions, and spatial reference presence). The returned CoreObjectsBase[] is suitable for passing to
		// native geometry APIs that expect the native object model.
		//
		// Key behaviors
		// - Iterates the provided geometry collection and converts each geometry to its corresponding CoreObjectsBase
		//	 instance using an extension method.
		// - When convertEnvelopeToPolygon is true, any geometry whose GeometryType is Envelope is first converted to
		//	 a full Polygon geometry (using PolygonBuilderEx.CreatePolygon) before calling ToCoreObjectsBase().
		// - If checkGeomType is true, mixing Point and Multipoint is allowed only when acceptPointsAsMultipoints
		//	 is true, and a Polygon or Envelope following a geometry of another family results in an exception.
		// - If throwIfMultipatch is true, encountering a Multipatch geometry results in an exception.
		// - Determines the SpatialReference from the first non-null SR encountered in the collection (replacing it
		//	 while it is unknown) and returns it via the out parameter. If throwIfNullSR is true and no SR was found,
		//	 an exception is thrown.
		//
		// Exceptions
		// - ArgumentException: thrown when a null geometry is encountered, or when incompatible geometry types are
		//	 combined in the same collection.
		// - NotImplementedException: thrown when a GeometryBag is encountered, or when throwIfMultipatch is true
		//	 and a Multipatch geometry is encountered.
		// - ArgumentNullException: thrown when throwIfNullSR is true and no spatial reference could be determined.
		// </summary>
		//
		// <param name="enumGeometry">Enumerable collection of geometries to convert; each element must be a non-null ArcGIS.Core.Geometry.Geometry.</param>
		// <param name="sr">Output parameter that receives the spatial reference found in the input collection, or null if none.</param>
		// <param name="checkGeomType">When true, validates the geometry types of consecutive geometries in the collection.</param>
		// <param name="throwIfNullSR">When true, throws if the collection's geometries do not provide a non-null SpatialReference.</param>
		// <param name="throwIfMultipatch">When true, a Multipatch geometry in the collection will cause an exception.</param>
		// <param name="acceptPointsAsMultipoints">When true, allows mixing Point and Multipoint geometries in the same collection; when false, mixing them will cause an exception when checkGeomType is true.</param>
		// <param name="convertEnvelopeToPolygon">When true, Envelope geometries are converted to Polygon geometries prior to creating the CoreObjectsBase representation.</param>
		//
		// <returns>An array of CoreObjectsBase objects (one per input geometry, in the same order). -or- An empty array if the input enumerable contained no geometries.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static CoreObjectsBase[] CoreObjectArrayFromCollection(
			IEnumerable<ArcGIS.Core.Geometry.Geometry> enumGeometry,
			out SpatialReference sr,
			bool checkGeomType,
			bool throwIfNullSR,
			bool throwIfMultipatch,
			bool acceptPointsAsMultipoints,
			bool convertEnvelopeToPolygon = false)
		{
			// Count() enumerates the input once here and the foreach below enumerates it again, so
			// a lazy sequence must give the same items both times. An empty input yields an empty
			// array, and the spatial reference stays null.
			var retArr = new CoreObjectsBase[enumGeometry.Count()];
			int count = 0;
			SpatialReference theSR = null;
			GeometryType currentGeometryType = GeometryType.Unknown;
			foreach (ArcGIS.Core.Geometry.Geometry geom in enumGeometry)
			{
				if (geom == null)
					throw new ArgumentException(GeometryResources.RequiredGeometryIsNull);
				GeometryType gType = geom.GeometryType;
				if (gType == GeometryType.GeometryBag)
					throw new NotImplementedException(string.Format(GeometryResources.NotImplemented, "GeometryBag"));
				if (throwIfMultipatch && gType == GeometryType.Multipatch)
					throw new NotImplementedException(string.Format(GeometryResources.NotImplemented, "Multipatch"));
				if (geom.SpatialReference != null)
				{
					// The first non-null spatial reference wins, unless it is unknown. A later
					// known one then replaces it, so for [unknown, A, B] the result is A. Spatial
					// references are not compared with each other here.
					if (theSR == null || theSR.IsUnknown)
						theSR = geom.SpatialReference;
				}
				if (checkGeomType)
				{
					// Only adjacent geometries are compared, because currentGeometryType is reset
					// to each geometry's own type. A run like Polygon, Polyline, Polygon therefore
					// throws on the third item, while Polyline after Polygon passes.
					if (currentGeometryType != GeometryType.Unknown && currentGeometryType != gType)
					{
						if ((currentGeometryType == GeometryType.Point || currentGeometryType == GeometryType.Multipoint) &&
							(gType == GeometryType.Point || gType == GeometryType.Multipoint))
						{
							if (!acceptPointsAsMultipoints)
							    throw new ArgumentException(GeometryResources.GeometryWrongType);
						}
						else if ((currentGeometryType != GeometryType.Polygon && currentGeometryType != GeometryType.Envelope) &&
								  (gType == GeometryType.Polygon || gType == GeometryType.Envelope))
						{
							throw new ArgumentException(GeometryResources.GeometryWrongType);
						}
					}
					// This records the type of the geometry as it came in, before any
					// Envelope-to-Polygon conversion below. An Envelope and a Polygon therefore
					// still pass as neighbours.
					currentGeometryType = gType;
				}
				// The converted polygon is built from the envelope, so its spatial reference is
				// the one already captured for theSR above.
				if ((gType == GeometryType.Envelope) && convertEnvelopeToPolygon)
				{
					var polyGeom = PolygonBuilderEx.CreatePolygon((Envelope)geom);
					retArr[count++] = polyGeom.ToCoreObjectsBase();
				}
				else
				{
					retArr[count++] = geom.ToCoreObjectsBase();
				}
			}
			sr = theSR;
			// This check runs only after every geometry has been converted. A null spatial
			// reference is therefore reported only when no earlier geometry threw.
			if (throwIfNullSR && sr == null)
				throw new ArgumentNullException(GeometryResources.SpatialReferenceIsNull);
			return retArr;
		}

// Converts a GeometryType enumeration value into the ESRI geometry type identifier (int).
// 
// Purpose:
// - Provide a small, non-reflective mapping from an ArcGIS.Core.Geometry.GeometryType to the corresponding
//   ESRI geometry type code expected by interop / native layers.
// 
// Behavior:
// - For known geometry types the method returns the associated ESRI geometry type code as an int.
// - For unsupported or unknown geometry types (including GeometryType.Unknown and any unrecognized enum value)
//   the method throws an ArgumentException using GeometryResources.UnsupportedGeometryType.
// 
// Exceptions:
// - ArgumentException if geomType is unsupported (including GeometryType.Unknown).
// 
		internal static int GeomTypeToESRIGeomType(GeometryType geomType)
		{
			
			// These codes go to native layers that expect ESRI geometry type numbers. Changing one
			// breaks every caller that passes the result across interop.
			switch (geomType)
			{
				case GeometryType.Envelope:
					return 5; // mitaDorEnvelope
				case GeometryType.GeometryBag:
					return 17; // mitaDorBag
				case GeometryType.Multipatch:
					return 9; // mitaDorMultiPatch
				case GeometryType.Multipoint:
					return 2; // mitaDorMultipoint
				case GeometryType.Point:
					return 1; // mitaDorPoint
				case GeometryType.Polygon:
					return 4; // mitaDorPolygon
				case GeometryType.Polyline:
					return 3; // mitaDorPolyline
				// Unknown is listed so that it throws explicitly instead of falling to a code.
				case GeometryType.Unknown:
				default:
					throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
			}
		}

		/// <summary>
		/// Converts internal ArcGIS.Core.Geometry.GeometryType enum values to their ESRI AO geometry type
		/// representation (returned as an int).
		///
		/// Behavior:
		/// - Maps known geometry kinds to the appropriate ESRI geometry type code.
		/// - Throws ArgumentException when the input geometry type is unsupported (including GeometryType.Unknown)
		///   so callers can handle invalid inputs explicitly.
		/// </summary>
		/// <param name="geometry">
		/// The geometry instance whose ArcGIS.Core.Geometry.GeometryType will be converted.
		/// Callers should ensure the instance is non-null; if geometry.GeometryType is unsupported an
		/// ArgumentException will be thrown by the conversion routine.
		/// </param>
		/// <returns>
		/// An int holding the corresponding ESRI geometry type code (for example, mitaDorPoint,
		/// mitaDorPolyline, mitaDorPolygon, etc.).
		/// </returns>
		/// <exception cref="ArgumentException">
		/// Thrown when geometry.GeometryType is not one of the supported geometry types (e.g.,
		/// GeometryType.Unknown), indicating the type cannot be converted to an AO geometry type.
		/// </exception>
		internal static int GetMitaDorType(this ArcGIS.Core.Geometry.Geometry geometry)
		{ 
			// A null geometry gives a NullReferenceException here rather than an
			// ArgumentException.
			return GeomTypeToESRIGeomType(geometry.GeometryType);
		}

		#endregion Geometry Conversion

		#region Geometry Functions
		// see if a segment is a linear segment (as opposed to a curved type)
		internal static bool IsLineSegment(this Segment segment)
		{
			return segment.IsTypeOf<LineSegment>();
		}

		// see if a segment is a cubic Bezier segment
		internal static bool IsCubicBezier(this Segment segment)
		{
			return segment.IsTypeOf<CubicBezierSegment>();
		}

		// see if a segment is a circular or elliptic arc segment
		internal static bool IsEllipticArc(this Segment segment)
		{
			return segment.IsTypeOf<EllipticArcSegment>();
		}


		/// <summary>
		/// Determines whether the provided <see cref="Segment"/> is of the specified segment type <typeparamref name="T"/>.
		/// </summary>
		/// <remarks>This method uses generics to allow type-safe checks for specific segment types. It
		/// returns <see langword="false"/> if <paramref name="segment"/> is <see langword="null"/>.</remarks>
		/// <typeparam name="T">The type to compare with the segment's type. Must derive from <see cref="Segment"/>.</typeparam>
		/// <param name="segment">The segment to test. Can be <see langword="null"/>.</param>
		/// <returns><see langword="true"/> if <paramref name="segment"/> is not <see langword="null"/> and its type is
		/// <typeparamref name="T"/>; otherwise, <see langword="false"/>.</returns>
		internal static bool IsTypeOf<T>(this Segment segment) where T : Segment
		{
			// This is an "as" test, so a subclass of T also matches, not only the exact type T.
			return (segment as T) != null;
		}

		#endregion

		#region Buffer Functions

		// get a Geometry from an esri pGeometryHandle
		// we pass in the geometry as an external (managed) ref
		// so that it never gets deleted. COM objects don't like
		// their esri pGeometryHandle to be passed to the delete [] operator
		internal static ArcGIS.Core.Geometry.Geometry GeometryFromHandle(IntPtr handle, bool addRef = false)
		{
			// A zero handle gives a NullReferenceException, not an ArgumentException; callers rely
			// on this type.
			if (handle == IntPtr.Zero)
				throw new NullReferenceException();

			ArcGIS.Core.Geometry.Geometry geomRet = null;
            IDisposable disp = null;

            MitaDorType geometryType;

			try
			{
				// The type query is kept separate so that only its COM failures are translated.
				// Failures inside the builders below are not translated.
				geometryType = 
					(MitaDorType)Interop.Geometry.GetGeometryType(handle);

			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}

			// Each builder wraps the handle only long enough to produce a geometry and is disposed
			// in the finally block. disp tracks whichever builder was created.
			try
			{
				switch (geometryType)
				{
					case MitaDorType.esriEnvelope:
						{
							var builder = new EnvelopeBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
							break;
						}
					case MitaDorType.esriPoint:
						{
							var builder = new MapPointBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
							break;
						}
					case MitaDorType.esriPolyline:
						{
							var builder = new PolylineBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
							break;
						}
					case MitaDorType.esriPolygon:
						{
							var builder = new PolygonBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
							break;
						}
					case MitaDorType.esriMultipoint:
						{
							var builder = new MultipointBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
						}
							break;
					case MitaDorType.esriMultipatch:
						{
							var builder = new MultipatchBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
						}
							break;
					case MitaDorType.mitaDorBag:
						{
							var builder = new GeometryBagBuilder(handle);
							disp = builder;
							geomRet = builder.ToGeometry();
						}
							break;
					// A null geometry type returns null without a builder and without adding a
					// reference.
					case MitaDorType.esriNull:
						break;
					default:
						throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
				}
			}
			finally
			{
				// The reference is added only when a geometry was actually produced. For an
				// esriNull handle or a failed build, no count is added.
				if (addRef && geomRet != null)
				{
					try
					{
					    Interop.IncrementReference(handle);
                    }
					catch (Exception ex)
					{
					    // Disposing here and again at the end of the finally is intentional for
					    // the error path. The builder must still be released before the translated
					    // exception leaves.
					    disp?.Dispose();
						if (ex is COMException)
							throw GeometryExceptionTranslator.TranslateException(ex);
                        throw;
					}
				}
            
                // The builder is always disposed once the geometry has been taken from it, whether
                // or not a reference was added.
                disp?.Dispose();
            }

			return geomRet;
		}

		// get a Geometry from an esri pGeometryHandle
		// we pass in the geometry as an external (managed) ref
		// so that it never gets deleted. COM objects don't like
		// their esri pGeometryHandle to be passed to the delete [] operator
		internal static ArcGIS.Core.Geometry.Geometry GeometryFromHandle(IntPtr handle, SpatialReference sr)
		{
			// Unlike the overload above, this one wraps the handle directly in the geometry with
			// the given spatial reference. No builder is involved and no reference count is added.
			if (handle == IntPtr.Zero)
				throw new NullReferenceException();

			ArcGIS.Core.Geometry.Geometry geomRet = null;
			MitaDorType geometryType;

			try
			{
				geometryType =
					(MitaDorType)Interop.Geometry.GetGeometryType(handle);
			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}

			try
			{
				switch (geometryType)
				{
					case MitaDorType.esriEnvelope:
						geomRet = new Envelope(handle, sr);
						break;
					case MitaDorType.esriPoint:
						geomRet = new MapPoint(handle, sr);
						break;
					case MitaDorType.esriPolyline:
						geomRet = new Polyline(handle, sr);
						break;
					case MitaDorType.esriPolygon:
						geomRet = new Polygon(handle, sr);
						break;
					case MitaDorType.esriMultipoint:
						geomRet = new Multipoint(handle, sr);
						break;
					case MitaDorType.esriMultipatch:
						geomRet = Multipatch.CreateFromHandle(handle, sr);
						break;
					case MitaDorType.mitaDorBag:
						geomRet = new GeometryBag(handle, sr);
						break;
					// esriNull returns null and does not throw.
					case MitaDorType.esriNull:
						break;
					default:
						throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
				}
			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}
			return geomRet;
		}

    // Construct an ArcGIS.Core.Geometry.Geometry instance from native 3D handles.
    //
    // Validates the feature handle (throwing a NullReferenceException when it is missing) and
    // delegates the construction to Multipatch.CreateFrom3DFeatureHandle, which wraps the
    // 3D feature handle and the 3D geometry handle.
		internal static ArcGIS.Core.Geometry.Geometry GeometryFrom3DFeatureHandle(IntPtr feature3Dhandle, IntPtr geometry3Dhandle)
		{
			// Only the feature handle is checked. A zero geometry3Dhandle is passed on to
			// Multipatch.CreateFrom3DFeatureHandle as is.
			if (feature3Dhandle == IntPtr.Zero)
				throw new NullReferenceException();
			return Multipatch.CreateFrom3DFeatureHandle(feature3Dhandle, geometry3Dhandle);
		}

		/// <summary>
		/// Returns the 3D object handle only for a multipatch that holds a non-zero one; every
		/// other geometry gives null. A null g throws NullReferenceException.
		/// </summary>
		internal static Interop.C3DObjectHandle GetC3DObjectHandleFromGeometry(ArcGIS.Core.Geometry.Geometry g)
		{
			if (g.GeometryType == GeometryType.Multipatch)
			{
				var mp = (Multipatch)g;
				var oh = mp.Get3DObjectHandle();
				if (oh != null && oh.GetIntPtr() != IntPtr.Zero)
				{
					return oh;
				}
			}
			return null;
		}

		// get a List of Geometries from an array of IGeometry pointers
		// we pass in the geometry as an external (managed) ref
		// so that it never gets deleted. COM objects don't like
		// their esri pGeometryHandle to be passed to the delete [] operator
		// In order for this all to work, all geometries must be of the same type
		internal static List<ArcGIS.Core.Geometry.Geometry> GeometriesFromHandleArray(IntPtr[] handles, SpatialReference sr, bool addRef = false)
		{
			// A null spatial reference is rejected even for an empty array, because this check
			// runs before the empty-array shortcut.
			if (handles == null || sr == null)
				throw new NullReferenceException();

			var geomsRet = new List<ArcGIS.Core.Geometry.Geometry>();

			// An empty handle array returns an empty list without any native calls.
			if (handles.Count() == 0)
				return geomsRet; // this is legit

			MitaDorType geometryType = MitaDorType.esriNull;
			bool built = false;

			IDisposable disp = null;

			try
			{
				// first pass, make sure the geometry types are all the same
				bool first = true;
				foreach (var handle in handles)
				{
					if (first)
					{
						first = false;
						geometryType =
							(MitaDorType)Interop.Geometry.GetGeometryType(handle);
					}
					else
					{
						var gType = (MitaDorType)Interop.Geometry.GetGeometryType(handle);
						if (geometryType != gType)
							throw new GeometryObjectException(-2147188982, null);
					}
				}
			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}

			try
			{
				switch (geometryType)
				{
					case MitaDorType.esriEnvelope:
						// One builder per type is created from the first handle and re-attached to
						// each later handle. ToGeometry(sr) takes a geometry for each handle
						// before the next Attach.
						EnvelopeBuilder envelopeBuilder = null;
						foreach (var handle in handles)
						{
							if (envelopeBuilder == null)
							{
								envelopeBuilder = new EnvelopeBuilder(handle);
								disp = envelopeBuilder;
							}
							else
							{
								envelopeBuilder.Attach(handle);
							}
							geomsRet.Add(envelopeBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.esriPoint:
						MapPointBuilder mapPointBuilder = null;
						foreach (var handle in handles)
						{
							if (mapPointBuilder == null)
							{
								mapPointBuilder = new MapPointBuilder(handle);
								disp = mapPointBuilder;
							}
							else
							{
								mapPointBuilder.Attach(handle);
							}
							geomsRet.Add(mapPointBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.esriPolyline:
						PolylineBuilder polylineBuilder = null;
						foreach (var handle in handles)
						{
							if (polylineBuilder == null)
							{
								polylineBuilder = new PolylineBuilder(handle);
								disp = polylineBuilder;
							}
							else
							{
								polylineBuilder.Attach(handle);
							}
							geomsRet.Add(polylineBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.esriPolygon:
						PolygonBuilder polygonBuilder = null;
						foreach (var handle in handles)
						{
							if (polygonBuilder == null)
							{
								polygonBuilder = new PolygonBuilder(handle);
								disp = polygonBuilder;
							}
							else
							{
								polygonBuilder.Attach(handle);
							}
							geomsRet.Add(polygonBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.esriMultipoint:
						MultipointBuilder multipointBuilder = null;

						foreach (var handle in handles)
						{
							if (multipointBuilder == null)
							{
								multipointBuilder = new MultipointBuilder(handle);
								disp = multipointBuilder;
							}
							else
							{
								multipointBuilder.Attach(handle);
							}
							geomsRet.Add(multipointBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.esriMultipatch:
						MultipatchBuilder multipatchBuilder = null;

						foreach (var handle in handles)
						{
							if (multipatchBuilder == null)
							{
								multipatchBuilder = new MultipatchBuilder(handle);
								disp = multipatchBuilder;
							}
							else
							{
								multipatchBuilder.Attach(handle);
							}
							geomsRet.Add(multipatchBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.mitaDorBag:
						GeometryBagBuilder geometryBagBuilder = null;

						foreach (var handle in handles)
						{
							if (geometryBagBuilder == null)
							{
								geometryBagBuilder = new GeometryBagBuilder(handle);
								disp = geometryBagBuilder;
							}
							else
							{
								geometryBagBuilder.Attach(handle);
							}
							geomsRet.Add(geometryBagBuilder.ToGeometry(sr));
						}
						break;
					case MitaDorType.esriNull:
						break;
					default:
						throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
				}
				built = true;
			}

			finally
			{
				// References are added for every handle only if all geometries were built. If
				// IncrementReference fails part-way, the handles processed earlier keep their
				// added count.
				if (addRef && built && geomsRet.Count > 0)
				{
					try
					{
						foreach (var h in handles)
							Interop.IncrementReference(h);
					}
					catch (Exception ex)
					{
					    disp?.Dispose();
						if (ex is COMException)
							throw GeometryExceptionTranslator.TranslateException(ex);
                        throw;
					}
				}

			    disp?.Dispose();
            }

			return geomsRet;
		}



		// get the buffer of a geometry
		//
		// copy of buffer is passed back
		internal static byte[] BufferFromHandle(IntPtr handle, out SpatialReference spatialReference, out  bool knownSimple)
		{
			if (handle == IntPtr.Zero)
				throw new NullReferenceException();

			// get the bytes from the geometry
			SpatialReferenceProperties sprops;
			byte[] retArr;
			try
			{
				// The native call returns a copy of the buffer together with the spatial reference
				// properties. A SpatialReference is then created from those properties.
				retArr = Interop.Geometry.BufferFromHandle(handle, out sprops, out knownSimple);
			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}
			spatialReference = SpatialReference.Create(sprops);
			return retArr;
		}

		// create a geometry buffer from a 3D Feature
		// 2D geometry, and it's SR
		// also the 3D geometry data
		internal static byte[] BufferFrom3DFeatureHandle(IntPtr feature3Dhandle, IntPtr geometry3Dhandle, 
														out SpatialReference spatialReference, out Interop.C3DObjectHandle c3DObjectHandle,
														out bool knownSimple)
		{
			// Only the feature handle is checked. The buffer and spatial reference come from
			// geometry3Dhandle, and the 3D object handle comes from the feature handle.
			if (feature3Dhandle == IntPtr.Zero)
				throw new NullReferenceException();

			// get the bytes from the geometry
			SpatialReferenceProperties sprops;
			byte[] retArr;
			try
			{
				retArr = Interop.Geometry.BufferFromHandle(geometry3Dhandle, out sprops, out knownSimple);
				c3DObjectHandle = Interop.C3DObjectHandle.Create(Interop.C3DObjectFeature.I3DObjectFeature_GetHandle(feature3Dhandle));
			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}
			spatialReference = SpatialReference.Create(sprops);
			return retArr;
		}

		// get the buffer of a geometry
		// a copy of buffer is passed back
		internal static byte[] BufferFromHandle(IntPtr handle, out SpatialReference spatialReference)
		{
			// knownSimple is discarded by this overload.
			bool dummy;
			return BufferFromHandle(handle, out spatialReference, out dummy);
		}

		/// <summary>
		/// Get the buffer of the geometry from its pGeometryHandle.
		/// The buffer is a copy of the geometry buffer in the esri object.
		/// SpatialReference info is not part of this buffer.
		/// </summary>
		/// <param name="handle">IntPtr handle of the geometry to be converted to a buffer</param>
		/// <param name="knownSimple">true if the geometry is known to be simple</param>
		/// <returns>a copy of the buffer for the specified esri geometry</returns>
		internal static byte[] BufferFromHandle(IntPtr handle, out bool knownSimple)
		{
			if (handle == IntPtr.Zero)
				throw new NullReferenceException();

			try
			{
				// get the bytes from the geometry
				return Interop.Geometry.BufferFromHandleWithoutSR(handle, out knownSimple);
			}
			catch (COMException cex)
			{
				throw GeometryExceptionTranslator.TranslateException(cex);
			}
		}

		/// <summary>
		/// Get the buffer of the geometry from its pGeometryHandle.
		/// The buffer is a copy of the geometry buffer in the esri object.
		/// SpatialReference info is not part of this buffer.
		/// </summary>
		/// <param name="handle">IntPtr handle of the geometry to be converted to a buffer</param>
		/// <returns>a copy of the buffer for the specified esri geometry</returns>
		internal static byte[] BufferFromHandle(IntPtr handle)
		{
			bool dummy;
			return BufferFromHandle(handle, out dummy);
		}

		// attaches a segment handle
		// to a segment builder of the given type
		internal static SegmentBuilder SegmentBuilderFromHandle(
			IntPtr handle,
			SegmentBuilderType sbt,
			bool circular = false,
			bool addRef = false)
		{
			// An unlisted SegmentBuilderType leaves sRet null, so no reference is added and null
			// is returned.
			if (handle == IntPtr.Zero)
				throw new NullReferenceException();

			SegmentBuilder sRet = null;
			switch (sbt)
			{
				case SegmentBuilderType.Line:
					sRet = new LineBuilder();
					sRet.Attach(handle);
					break;
				case SegmentBuilderType.CubicBezier:
					sRet = new CubicBezierBuilder();
					sRet.Attach(handle);
					break;
				case SegmentBuilderType.EllipticArc:
					sRet = new EllipticArcBuilder();
					((EllipticArcBuilder)sRet).Attach(handle, circular);
					break;
			}
			// A reference is added only once a builder is attached, so the native segment outlives
			// the builder's release.
			if (addRef && sRet != null)
				Interop.IncrementReference(handle);
			return sRet;
		}


    // Returns a non-pooled geometry buffer.
    //
    // Behavior notes:
    // - Point and Envelope geometries are converted to their single-point/multipoint
    //	 buffer representations (without using pool allocation).
    // - Multipoint, multi-part geometries (polyline, polygon, multipatch) and geometry bags
    //	 are obtained from the geometry's Buffer property.
    // - Returns null for a null geometry and throws ArgumentException for unsupported geometry types.
		internal static byte[] BufferFromGeometry(this ArcGIS.Core.Geometry.Geometry geometry)
		{
			bool pooled;
			// With use_array_pool false, the point and envelope buffers are ordinary arrays, so
			// pooled is ignored.
			return PooledBufferFromGeometry(geometry, false, out pooled);
		}

		internal static byte[] PooledBufferFromGeometry(this ArcGIS.Core.Geometry.Geometry geometry, bool use_array_pool, out bool pooled)
		{
			// pooled is true only for Point and Envelope when use_array_pool is set. The other
			// types return the geometry's own Buffer property, which must never be returned to a
			// pool.
			pooled = false;
			if (geometry == null)
				return null;
			
			byte[] ret;
			switch (geometry.GeometryType)
			{
				case GeometryType.Point:
					// This "as" cast cannot give null here because GeometryType was already
					// matched to Point.
					ret = ShapeBufferHelper.CreateMapPointBuffer(geometry as MapPoint, true, use_array_pool);
					pooled = use_array_pool;
					break;
				case GeometryType.Envelope:
					// An envelope is written as a multipoint buffer, not as an envelope shape.
					ret = ShapeBufferHelper.CreateMultipointBufferFromEnvelope(geometry as Envelope, use_array_pool);
					pooled = use_array_pool;
                break;
				case GeometryType.Multipoint:
					ret = ((Multipoint)geometry).Buffer;
					break;
				case GeometryType.Polyline:
				case GeometryType.Polygon:
					ret = ((Multipart)geometry).Buffer;
					break;
				case GeometryType.Multipatch:
					ret = ((Multipatch)geometry).Buffer;
					break;
				case GeometryType.GeometryBag:
					ret = ((GeometryBag)geometry).Buffer;
					break;
				default:
					throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
			}
			return ret;
		}


		#endregion Buffer Functions

		#region Common Geometry Functions

		// get the SpatialReferenceTiny from a geometry
		// used for internal calls to native code
		internal static SpatialReferenceTiny SpatialReferenceTiny(this ArcGIS.Core.Geometry.Geometry geometry)
		{
			if (geometry != null)
				return GetSRTiny(geometry.SpatialReference);
			// A null geometry gives a default SpatialReferenceTiny.
			return new SpatialReferenceTiny();
		}

		// this is a specialized getter that fills up the SpatialReferenceTiny
		// and copies the WKT string in the wkt and the vertical WKT string in the vWkt
		internal static SpatialReferenceTiny GetSRTinyAndWkt(this SpatialReference sr, out string wkt, out string vWkt)
		{
			wkt = "";
			vWkt = "";
			// Both WKT outputs stay empty strings when the spatial reference is null or has no
			// properties.
			if (sr != null && sr.SpatialReferenceProps.HasValue)
			{
				var srTiny =sr.SpatialReferenceTiny;
                wkt = sr.Wkt;
				vWkt = sr.VcsWkt;
				// _isNotNull is set only on this path. GetSRTiny returns the stored value
				// unchanged.
				srTiny._isNotNull = 1;
                return srTiny;
            }
			return new SpatialReferenceTiny();
		}


		// get the SpatialReferenceTiny of a spatial reference
	    internal static SpatialReferenceTiny GetSRTiny(this SpatialReference sr)
		{
			if (sr != null && sr.SpatialReferenceProps.HasValue)
				return sr.SpatialReferenceTiny;
			return new SpatialReferenceTiny();
		}

		// no coordinate system info (ie. for 3D)
		internal static SpatialReferenceTiny GetSRTinyNoCoordSysInfo(SpatialReference sr)
		{
			var ret = GetSRTiny(sr);
			// The WKIDs and unit IDs are zeroed so that native 3D calls carry no coordinate
			// system, while the other fields are kept.
			ret._wkid = 0;
			ret._vWkid = 0;
			ret._xyUnitID = 0;
			ret._zUnitID = 0;
			return ret;
		}

		// get the WKT of a spatial reference
		internal static string GetSRWkt(SpatialReference sr)
		{
			var wkt = string.Empty;
			if (sr != null && sr.SpatialReferenceProps.HasValue)
			{
				wkt = sr.Wkt;
			}
			return wkt;
		}

		internal static string GetSRVWkt(SpatialReference sr)
		{
			var wkt = string.Empty;
			if (sr != null && sr.SpatialReferenceProps.HasValue)
			{
				wkt = sr.VcsWkt;
			}
			return wkt;
		}

		internal static void CheckSetEqualSpatialReferences(ref SpatialReference sr, SpatialReference sr2)
		{
			// A null second reference is ignored, so null never overrides or conflicts with a set
			// one.
			if (sr2 == null)
				return;

			if (sr == null)
			{
				sr = sr2;
				return;
			}

			// prefer a known spatial reference
			if (sr.IsUnknown && !sr2.IsUnknown)
			{
				sr = sr2;
				return;
			}

			// The mismatch surfaces as InvalidOperationException, not ArgumentException; the
			// public docs above list this type.
			if (!SpatialReference.AreEqual(sr, sr2, true, false))
				throw new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
		}

		/// <summary>
		/// Validates that two geometries share applicable spatial references. 
		/// </summary>
		/// <remarks>If one geometry has a spatial reference and the other does not, then the geometry with
		/// the spatial reference will be used to move forward.</remarks>
		/// <param name="geometry1">Represents a space filling shape and contains a spatial reference.</param>
		/// <param name="geometry2">Represents a space filling shape and contains a spatial reference.</param>
		/// <returns>A spatial reference.</returns>
		/// <exception cref="NullReferenceException">Thrown when the geometries are null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the geometries spatial references do not match.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(ArcGIS.Core.Geometry.Geometry geometry1, ArcGIS.Core.Geometry.Geometry geometry2)
		{
			// Null geometries raise NullReferenceException, matching the documented exception.
			if (geometry1 == null || geometry2 == null)
				throw new NullReferenceException();
			return CheckForEqualSpatialReferences(geometry1.SpatialReference, geometry2.SpatialReference);
		}

		/// <summary>
		/// Validates that two spatial references are equivalent. 
		/// </summary>
		/// <remarks>If one spatial reference is defined and the other is undefined, then the defined
		/// spatial reference will be returned to move forward.</remarks>
		/// <param name="sr1">Defines the coordinate reference system for a geometry.</param>
		/// <param name="sr2">Defines the coordinate reference system for a geometry.</param>
		/// <returns>A spatial references.</returns>
		/// <exception cref="InvalidOperationException">Thrown when the spatial references do not match.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(SpatialReference sr1, SpatialReference sr2)
		{
			var sr = sr1;
			CheckSetEqualSpatialReferences(ref sr, sr2);
			return sr;
		}

		/// <summary>
		/// Validates that an array of geometries share applicable spatial references. 
		/// </summary>
		/// <remarks>If one geometry has a spatial reference and another does not, then the geometry with
		/// the spatial reference will be used to move forward.</remarks>
		/// <param name="geometries">An array of geometries represent spaceilling shapes and contain spatial references.</param>
		/// <returns>A spatial reference.</returns>
		/// <exception cref="NullGeometryObjectException">Thrown when a geometry is null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the geometries have different spatial references.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(params ArcGIS.Core.Geometry.Geometry[] geometries)
        {
			SpatialReference sr = null;
	        // An empty array returns null. A null element throws NullGeometryObjectException
	        // before any comparison.
	        foreach (var geom in geometries)
	        {
		        if (geom == null)
			        throw new NullGeometryObjectException();
				CheckSetEqualSpatialReferences(ref sr, geom.SpatialReference);
			}
			return sr;
		}

		/// <summary>
		/// Validates that a collection of geometries share the same spatial reference. 
		/// </summary>
		/// <remarks>If one geometry has a spatial reference and another does not, then the geometry with
		/// the spatial reference will be used to move forward.</remarks>
		/// <param name="segments">A collection of geometries that have space filling shapes and a spatial reference.</param>
		/// <returns>A spatial reference.</returns>
		/// <exception cref="InvalidOperationException">Thrown when the geometries have different spatial references.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(IEnumerable<Segment> segments)
        {
			SpatialReference sr = null;
	        // Null segments are not checked here; a null element throws NullReferenceException
	        // when its SpatialReference is read.
	        foreach (var geom in segments)
	        {
				CheckSetEqualSpatialReferences(ref sr, geom.SpatialReference);
			}
			return sr;
		}

		/// <summary>
		/// Validates that a collection of geometries share the same spatial reference. 
		/// </summary>
		/// <remarks>If one geometry has a spatial reference and another does not, then the geometry with
		/// the spatial reference will be used to move forward.</remarks>
		/// <param name="geometries">A collection of geometries that have space filling shapes and a spatial reference.</param>
		/// <returns>A spatial reference.</returns>
		/// <exception cref="NullGeometryObjectException">Thrown when a geometry is null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when the geometries have different spatial references.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(IEnumerable<ArcGIS.Core.Geometry.Geometry> geometries)
		{
			// Unlike the other overloads, this one has no preference for a known reference. Every
			// non-null reference must equal the previous one under AreEqual.
			SpatialReference sr = null;
			foreach (var geom in geometries)
			{
				if (geom == null)
					throw new NullGeometryObjectException();
				if (geom.SpatialReference != null)
				{
					if (sr == null)
						sr = geom.SpatialReference;
					else
					{
						if (!SpatialReference.AreEqual(sr, geom.SpatialReference, true, false))
							throw new InvalidOperationException(GeometryResources.SpatialReferenceNotEqual);
						sr = geom.SpatialReference;
					}
				}
			}
			return sr;
		}

		/// <summary>
		/// Validates that a collection of collections of geometries share the same spatial reference. 
		/// </summary>
		/// <remarks>If one geometry has a spatial reference and another does not, then the geometry with
		/// the spatial reference will be used to move forward.</remarks>
		/// <param name="parts">A collection of a collection of geometries that have space filling shapes and a spatial reference.</param>
		/// <returns>A spatial reference.</returns>
		/// <exception cref="InvalidOperationException">Thrown when the geometries have different spatial references.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(IEnumerable<IEnumerable<Segment>> parts)
        {
			var srList = new List<SpatialReference>();
	        foreach (var geom in parts)
	        {
		        // Each part is reduced to one spatial reference first, and then the per-part
		        // results are compared. An empty part contributes null, which is ignored.
		        srList.Add(CheckForEqualSpatialReferences(geom));
			}
			return CheckForEqualSpatialReferences(srList);
		}

		/// <summary>
		/// Validates that a collection of spatial references are applicable. 
		/// </summary>
		/// <remarks>If one spatial reference is defined and another is undefined, then the defined spatial reference will be used to move forward.</remarks>
		/// <param name="spatialRefs">Defines the coordinate reference system for a geometry.</param>
		/// <returns>A spatial reference.</returns>
		/// <exception cref="InvalidOperationException">Thrown when the spatial references are different.</exception>
		internal static SpatialReference CheckForEqualSpatialReferences(IEnumerable<SpatialReference> spatialRefs)
		{
			SpatialReference sr = null;
			foreach (var sr2 in spatialRefs)
			{
				CheckSetEqualSpatialReferences(ref sr, sr2);
			}
			return sr;
		}


		// check for null geometry
		internal static void CheckForNullGeometry(ArcGIS.Core.Geometry.Geometry geometry)
		{
			if (geometry == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);
		}

		// check for null or empty geometry
		internal static void CheckForNullOrEmptyGeometry(ArcGIS.Core.Geometry.Geometry geometry)
		{
			if (geometry == null || geometry.IsEmpty)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNullOrEmpty);
		}

        // check for null segment
        internal static void CheckForNullSegment(Segment segment) 
        {
		    if (segment == null)
			    throw new ArgumentNullException(GeometryResources.RequiredSegmentIsNull);
	    }

        internal static void ThrowGeometryObjectExceptionIfEmpty(ArcGIS.Core.Geometry.Geometry geometry) 
        {
		    // A null geometry throws NullReferenceException here. The code -2147188990 is the
		    // native error for an empty geometry.
		    if (geometry.IsEmpty)
			    throw new GeometryObjectException(-2147188990, null);
	    }

        #endregion
        
        #region Xml
        // create a specialized geometry from Xml
	    internal static ArcGIS.Core.Geometry.Geometry FromXml(string geometryXml)
	    {
		    // An empty string is rejected as well as null.
		    if (string.IsNullOrEmpty(geometryXml))
			    throw new ArgumentNullException();

		    SpatialReferenceProperties sRefProps;
		    bool hasZ, hasM;
		    byte[] buf;
		    try
		    {
				buf = Interop.Geometry.XMLToGeometryBuffer(geometryXml, out sRefProps, out hasM, out hasZ);
		    }
		    catch (COMException cex)
		    {
			    throw GeometryExceptionTranslator.TranslateException(cex);
		    }
			// The buffer and its properties from native XML parsing choose the geometry type.
			return ArcGIS.Core.Geometry.Geometry.GeometryFromBuffer(buf, sRefProps, hasM, hasZ);
        }
        #endregion

        #region Stream Support

	    internal static ArcGIS.Core.Geometry.Geometry LoadGeometryFromStream(IStream stream)
	    {
		    IntPtr pPropSet;
		    try
		    {
				pPropSet = Interop.Geometry.LoadFromStream(stream);
		    }
		    catch (COMException cex)
		    {
			    throw GeometryExceptionTranslator.TranslateException(cex);
		    }
			// A stream that holds no geometry yields null instead of an exception.
			if (pPropSet == IntPtr.Zero)
				return null;

			// addRef defaults to false, so the returned handle's existing reference is the one the
			// geometry uses.
			return GeometryFromHandle(pPropSet);
        }

	    internal static void SaveGeometryToStream(ArcGIS.Core.Geometry.Geometry geometry, IStream stream)
        {
		    try
		    {
			    // A null geometry throws NullReferenceException before any native call.
			    Interop.Geometry.SaveToStream(geometry.Handle, stream);
		    }
		    catch (COMException cex)
		    {
			    throw GeometryExceptionTranslator.TranslateException(cex);
		    }
	    }

		#endregion

		#region Math Helpers
		    
	    // double precision values are almost equal if:
	    // 1) The absolute difference is less or equal than some small epsilon
	    // 2) The relative difference is less or equal than some epsilon times the larger value.

	    internal static bool AlmostEqual(double a, double b)
	    {
		    return AlmostEqual(a, b, 0.0, 1e-12);
	    }

	    internal static bool AlmostEqual(double a, double b, double absEpsilon, double relEpsilon)
	    {
		    double d = Math.Abs(a - b);
		    // The absolute test comes first so that values near zero compare equal; there the
		    // relative bound shrinks toward zero. For example, with absEpsilon 1e-9, the values 0
		    // and 1e-12 are equal.
		    if (d <= absEpsilon)
			    return true;
			// The relative bound uses the larger magnitude. For a=100, b=100.5 and relEpsilon
			// 0.01, d=0.5 is at most 1.005, so they are equal.
			return d <= ((Math.Abs(a) < Math.Abs(b))
                ? Math.Abs(b)
                : Math.Abs(a)) * relEpsilon;
        }

	    internal static bool DoublesAreEqualOrNaN(this double d1, double d2)
	    {
		    // NaN never equals itself with ==, so both-NaN is tested separately. This makes two
		    // unset Z or M values compare equal.
		    if (d1 == d2)
				return true;
	        return double.IsNaN(d1) && double.IsNaN(d2);
        }

		/// <summary>

		/// Clamp value function

		/// </summary>

		/// <param name="v">Double value to be clamped </param>

		/// <param name="lo">Lower limit </param>

		/// <param name="hi">Upper limit </param>

		/// <returns>Double Value =v, if lo &lt;= v &lt;=hi;

		/// lo, if v &lt; lo;

		/// hi, if v &gt; hi</returns> 

		internal static T Clamp<T>(T v, T lo, T hi) 
		{
			// Check if the value is less than the lower bound
			if (Comparer<T>.Default.Compare(v, lo) < 0)
				return lo;

			// Check if the value is greater than the upper bound
			if (Comparer<T>.Default.Compare(v, hi) > 0)
				return hi;
			// If lo > hi, a value below lo returns lo even though lo is above hi; the bounds are
			// not checked.
			return v;
		}
        #endregion

        #region GeometryEx Helpers

		// common flow routine for updating a list (such as M, or Z) based on its presence or not
		internal static bool UpdateAttributeList<T>(ref List<T> list, bool hasAttribute, int size, T defaultValue)
		{
			bool changed = false;
			// m attribute added?
			if (hasAttribute && list == null)
			{
				changed = true;
				SetListSize(ref list, size, defaultValue);
			}

			// m attribute removed
			if (!hasAttribute && list != null)
			{
				changed = true;
				list = null;
			}
			return changed;
		}

		// set the size of a list, to be extended if neeed
		// optionally, the capacity can be set
		// optionally, the list will be shrunk if too big
		// returns true if list was modified
		internal static bool SetListSize<T>(ref List<T> list, int numElements, T defaultValue, bool shrinkToFit = false, int capacity = -1)
		{
			bool changed = false;
			if (list == null)
			{
				// The initial capacity is numElements, and the loop below then fills the list with
				// defaultValue.
				list = new List<T>(numElements);
				changed = true;
			}

			var currentSize = list.Count;

			if (numElements > currentSize)
			{
				// Capacity is set only when growing and only when positive. A capacity below the
				// new count is still raised by Add.
				if (capacity > 0)
					list.Capacity = capacity;
				for (int i = currentSize; i < numElements; i++)
					list.Add(defaultValue);
				changed = true;
			}
			else if (shrinkToFit && (numElements < currentSize))
			{
				// this will shrink by the right amount
				list.RemoveRange(numElements, currentSize - numElements);
				changed = true;
			}
			return changed;
		}

		// create AttributeFlags based on what attributes are there
	    internal static AttributeFlags GetAttributeFlags(bool hasZ, bool hasM, bool hasID)
	    {
		    var atts = AttributeFlags.None;
		    if (hasZ)
			    atts |= AttributeFlags.HasZ;
		    if (hasM)
			    atts |= AttributeFlags.HasM;
		    if (hasID)
			    atts |= AttributeFlags.HasID;
		    return atts;
	    }

	    internal static AttributeFlags GetAttributeFlags(ArcGIS.Core.Geometry.Geometry geometry)
	    {
			return Utilities.GetAttributeFlags(geometry.HasZ, geometry.HasM, geometry.HasID);
		}

	    internal static AttributeFlags GetAttributeFlags(GeometryBuilderEx builder)
	    {
		    return Utilities.GetAttributeFlags(builder.HasZ, builder.HasM, builder.HasID);
	    }

	    internal static AttributeFlags GetAttributeFlags(Segment segment)
	    {
		    var start = segment.StartPoint;
		    var end = segment.EndPoint;
		    // An attribute counts as present if either endpoint has it.
		    return Utilities.GetAttributeFlags(start.HasZ || end.HasZ, start.HasM || end.HasM, start.HasID || end.HasID);
	    }

	    internal static AttributeFlags GetAttributeFlags(IEnumerable<Segment> segments)
	    {
		    AttributeFlags ret = AttributeFlags.None;
		    foreach (var segment in segments)
		    {
			    if (segment != null)
			    {
				    var start = segment.StartPoint;
				    var end = segment.EndPoint;
				    ret |= Utilities.GetAttributeFlags(start.HasZ || end.HasZ, start.HasM || end.HasM, start.HasID || end.HasID);
				}
			    // Scanning stops early once every flag is set, since more segments cannot add any.
			    if (ret == AttributeFlags.AllAttributes)
				    return ret;
		    }
		    return ret;
	    }

	    // for Multipart types = polylines and polygons
		internal static AttributeFlags GetAttributeFlagsAndSR(IEnumerable<IEnumerable<Segment>> parts, bool checkSR, out SpatialReference sr)
	    {
			sr = null;
			List<SpatialReference> srs = null;
		    if (checkSR)
			    srs = new List<SpatialReference>();
		    AttributeFlags ret = AttributeFlags.None;
			foreach (var part in parts)
		    {
			    if (part != null)
			    {
					ret |= Utilities.GetAttributeFlags(part);
				    if (checkSR)
					    srs.Add(CheckForEqualSpatialReferences(part));
				    // The early exit is skipped when checking spatial references, because every
				    // part must still be checked.
				    if (!checkSR && (ret == AttributeFlags.AllAttributes))
					    return ret;
			    }
		    }

		    if (checkSR)
			    sr = CheckForEqualSpatialReferences(srs);
		    return ret;
	    }

		/// <summary>
		/// The array is changed in place and also returned. Coordinate3D is modified through the
		/// array element, so the caller's values change.
		/// </summary>
		internal static Coordinate3D[] MoveVertices(this Coordinate3D[] vertices, MapPoint translate)
	    {
		    for (int i = 0; i < vertices.Length; i++)
		    {
			    vertices[i].X += translate.X;
			    vertices[i].Y += translate.Y;
			    vertices[i].Z += translate.Z;
		    }
		    return vertices;
	    }

	    internal static List<Coordinate3D> MoveVertices(this List<Coordinate3D> vertices, MapPoint translate)
	    {
		    for (int i = 0; i < vertices.Count; i++)
		    {
			    // List indexing returns a copy of the struct, so it is changed and written back.
			    // Without the write-back the list would stay unchanged.
			    var v = vertices[i];
			    v.X += translate.X;
			    v.Y += translate.Y;
			    v.Z += translate.Z;
			    vertices[i] = v;
		    }
		    return vertices;
	    }

	    // compare buffers of geometries for equality
	    internal static bool BuffersAreEqual(byte[] buffer1, byte[] buffer2)
	    {
		    // Two null buffers are equal. A null buffer and a non-null one are not.
		    if (buffer1 == null)
			    return buffer2 == null;
			// The same array reference skips the byte loop.
			if (buffer1 == buffer2)
				return true;

			var count = buffer1.Length;
		    if (buffer2 == null || buffer2.Length != count)
			    return false;

		    for (int i = 0; i < count; i++)
		    {
			    if (buffer1[i] != buffer2[i])
					return false;
		    }
			return true;
	    }


	    // calculate ratio along a Segment
	    internal static double GetSegmentRatio(Segment segment, double distance)
	    {
		    double len = segment.Length;
		    // A zero-length segment gives ratio 0 instead of dividing by zero. For length 4 and
		    // distance 1, the ratio is 0.25.
		    return (len == 0) ? 0 : distance / len;
	    }

	    internal static MapPoint CreatePointInterpolateAttributes(MapPoint startPoint, MapPoint endPoint, double x, double y, double t)
	    {
		    MapPointBuilderEx ret =
				new MapPointBuilderEx(x, y, null);

			if (startPoint.HasZ || endPoint.HasZ)
		    {
			    var z1 = startPoint.Z;
			    var z2 = endPoint.Z;
			    // Z is interpolated only when both ends have a value; if either is NaN, the result
			    // is NaN. With t=0.25, z1=0 and z2=8, Z is 2.
			    ret.Z = (!double.IsNaN(z1) && !double.IsNaN(z2)) ? (1.0 - t) * z1 + t * z2 : double.NaN;
		    }

			if (startPoint.HasM || endPoint.HasM)
			{
				var m1 = startPoint.M;
				var m2 = endPoint.M;
				ret.M = (!double.IsNaN(m1) && !double.IsNaN(m2)) ? (1.0 - t) * m1 + t * m2 : double.NaN;
			}

			if (startPoint.HasID || endPoint.HasID)
				ret.ID = ((int)Math.Round((1.0 - t) * startPoint.ID + t * endPoint.ID));

			return ret.ToGeometry();
        }

	    internal static int CloneBuffer(byte[] inputBuffer, ref byte[] outputBuffer) 
	    {
		    int size = inputBuffer.Length;
			// outputBuffer must already be at least as long as the input. Array.Copy throws if it
			// is too short and does not allocate; a longer buffer keeps its tail.
			Array.Copy(inputBuffer, outputBuffer, size);
			return size;
        }

        #endregion
    }
}
