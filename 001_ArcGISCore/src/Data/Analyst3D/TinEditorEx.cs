using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal;


namespace ArcGIS.Core.Data.Analyst3D
{
	public partial class TinEditor : CoreObjectsBase
	{
		protected override Guid GetCLSID()
		{
			// Fixed class identifier of the native editor object that this wrapper creates;
			// changing it makes the wrapper create a different native object.
			return new Guid("73b80fc3-ff33-11d1-a549-0000f8774f0f");
		}
	}

	public partial class TinEditor
	{

		/// <summary>
		/// Builds a new, empty surface bounded by the extent. The editor is in edit mode as soon as
		/// construction succeeds, so no StartEditing call is needed.
		/// </summary>
		public TinEditor(Envelope extent)
		{
			// The null and empty checks run before Construct, so a bad extent fails without
			// creating a native object.
			if (extent == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

			if (extent.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsEmpty);

			Construct();

			// The spatial reference is split into the compact form plus the vertical system's name
			// and WKT, which the native call takes as separate arguments. The same split is
			// repeated before every native call that takes a spatial reference.
			var srTiny = Internal.Utilities.GetSRTinyAndWkt(extent.SpatialReference, out var vcsName, out var vcsWkt);

			try
			{
				Internal.Interop.TinEditor.TinEditor_Init(
					this.Handle,
					Internal.Utilities.BufferFromGeometry(extent),
					extent.IsKnownSimple,
					srTiny,
					vcsName,
					vcsWkt);
			}
			catch (COMException comEx)
			{
				// Native COM failures are rethrown as managed geodatabase exceptions, so callers
				// never see a raw COMException. Every native call in this file follows this
				// pattern.
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}

			// Set only after Init succeeds. If Init throws, the flag stays false and later edit
			// calls are refused.
			IsInEditMode = true;
		}

		/// <summary>
		/// Opens an existing TIN dataset for editing. The native side returns a new editor handle,
		/// which is attached to this wrapper.
		/// </summary>
		public TinEditor(TinDataset tinDataset)
		{
			if (tinDataset == null)
				throw new ArgumentNullException(Analyst3DResources.TinDatasetIsNull);

			// This constructor checks the thread itself, because it attaches a handle instead of
			// going through Construct.
			ValidateThread();

			var tinEditorHandle = IntPtr.Zero;
			try
			{
				tinEditorHandle = Internal.Interop.TinEditor.TinEditor_CreateFromTin(tinDataset.Handle);
			}
			catch (COMException comEx)
			{
				throw Core.Data.Exceptions.GeodatabaseExceptionUtil.TranslateException(comEx);
			}

			// Attach runs only after the native call succeeds, so a failed create never leaves a
			// half-attached wrapper.
			Attach(tinEditorHandle);
			// Like the extent constructor, a wrapped dataset starts in edit mode.
			IsInEditMode = true;
		}

		/// <summary>
		/// Creates the editor from the feature class's own extent, then loads its features in one
		/// step. queryFilter, heightField and tagField may be null.
		/// </summary>
		public static TinEditor CreateFromFeatureClass(FeatureClass featureClass, QueryFilter queryFilter, Field heightField, Field tagField, TinSurfaceType tinSurfaceType)
		{
			if (featureClass == null)
				throw new ArgumentNullException(Analyst3DResources.FeatureClassIsNull);

			var fcDef = featureClass.GetDefinition();
			// A missing definition means no extent is available, so creation cannot go on.
			if (fcDef == null)
				throw new InvalidOperationException();

			ValidateThread();

			// The editor is created before the features are added. If adding fails, the new editor
			// is disposed and the exception comes out of this method.
			var tinEditor = new TinEditor(fcDef.GetExtent());
			try
			{
				tinEditor.AddFromFeatureClass_(featureClass, queryFilter, heightField, tagField, tinSurfaceType);
			}
			catch
			{
				tinEditor.Dispose();
				throw;
			}
			return tinEditor;
		}

		/// <summary>
		/// Sets a custom spatial reference and vertical coordinate system for a new tin surface.
		/// <para>
		/// To know if your TIN supports 3D geometry must have vertical coordinate system setup and you can do it through this method
		/// or it is specified already as part of step: <see cref="CreateFromFeatureClass"/>
		/// </para>
		/// </summary>
		/// <param name="spatialReference"></param>
		public void SetSpatialReference(SpatialReference spatialReference)
		{
			// The handle is validated before any argument check, so a disposed editor fails first,
			// whatever the arguments.
			ValidateCall();

			if (spatialReference == null)
				throw new ArgumentNullException(GeometryResources.SpatialReferenceIsNull);

			// Both the spatial reference and the triangulation mode can only be changed while
			// editing.
			ThrowIfNotInEditMode();

			var srTiny = Internal.Utilities.GetSRTinyAndWkt(spatialReference, out var vcsName, out var vcsWkt);
			try
			{
				Internal.Interop.TinEditor.TinEditor_SetSpatialReference(this.Handle, srTiny, vcsName, vcsWkt);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Sets a Constrained Delaunay triangulation, in which edges are only allowed in areas specified by feature classes.
		/// </summary>
		public void SetToConstrainedDelaunay()
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetToConstrainedDelaunay(this.Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Adds features to a TIN from a <see cref="FeatureClass"/> as specified by a query filter object.
		/// </summary>
		/// <param name="featureClass">Input feature class for triangulation. Her geometry must be same type as tinSurfaceType. E.g. TinSurfaceType == Mass points then featureClass should be GeometryType.Multipoint</param>
		/// <param name="queryFilter">The query filter object (can be set as NULL). If you are setting in-memory database then is recommend to set the WhereClause property i.e. SQL where clause.</param>
		/// <param name="heightField">Height Field 'NULL' if NotSpecified.</param>
		/// <param name="tagField">Tag Field 'NULL' if NotSpecified</param>
		/// <param name="tinSurfaceType">Type of the TIN surface feature.</param>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPoints(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygonsZ"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylinesZ"/>
		public void AddFromFeatureClass(FeatureClass featureClass, QueryFilter queryFilter, Field heightField, Field tagField, TinSurfaceType tinSurfaceType)
		{
			// The public method and CreateFromFeatureClass share one implementation, so both apply
			// the same checks.
			AddFromFeatureClass_(featureClass, queryFilter, heightField, tagField, tinSurfaceType);
		}

		/// <summary>
		/// Adds a single Z-aware point and returns the value the native call gives back for it.
		/// Empty and non-Z points are rejected before the edit-mode check.
		/// </summary>
		public int AddPointZ(MapPoint point, int tagValue)
		{
			ValidateCall();

			if (point == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

			if (point.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsEmpty);

			if (!point.HasZ)
				throw new ArgumentException(GeometryResources.InvalidOperationGeometryNotZAware);

			ThrowIfNotInEditMode();

			var srTiny = Internal.Utilities.GetSRTinyAndWkt(point.SpatialReference, out var vcsName, out var vcsWkt);
			try
			{
				return Internal.Interop.TinEditor.TinEditor_AddPointZ(
					this.Handle,
					(Internal.Geometry.Coordinate)point,
					srTiny,
					vcsName,
					vcsWkt,
					tagValue);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Adds mass points to a TIN as specified by a sequence of 2D <see cref="MapPoint"/> objects.
		/// All mass points are assigned an associated tag value and z value.
		/// </summary>
		/// <param name="points">A sequence of <see cref="MapPoint"/> 2D geometries  to add to the Tin.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="z">A Z value for the TIN's height surface.</param>
		/// <param name="spatialReference">Spatial Reference object for geometry.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		public void AddMassPoints(IEnumerable<MapPoint> points, int tagValue, double z, SpatialReference spatialReference = null)
		{
			// Shares one path with AddMassPointsZ. Here addShapeZ is false, so every point takes
			// the single z given.
			AddMassPoints_(points, tagValue, z, false, spatialReference);
		}

		/// <summary>
		/// Adds mass points to a TIN as specified by a sequence of 3D <see cref="Coordinate3D"/> objects.
		/// <para>The geometry of <see cref="Coordinate3D"/> must be in the same horizontal and vertical coordinate system specified by the current TinSurface <see cref="HasVoidZ"/></para>
		/// </summary>
		/// <param name="coordinates"> A sequence of <see cref="Coordinate3D"/> to add to the Tin as Z mass points. </param>
		/// <param name="tagValue"> The tag value. </param>
		/// <param name="spatialReference"> Spatial Reference object for geometry.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPoints(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		public void AddMassPointsZ(IEnumerable<Coordinate3D> coordinates, int tagValue, SpatialReference spatialReference = null)
		{
			// Unlike the other bulk adders, the edit-mode check here runs before the empty check.
			// A non-editing editor therefore throws even for an empty sequence.
			if (coordinates == null)
				throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, "coordinates"));

			ThrowIfNotInEditMode();

			// An empty sequence is a no-op. Count() enumerates the sequence once, and
			// CreateMultipoint enumerates it again, so a lazy sequence is evaluated twice.
			if (coordinates.Count() == 0)
				return;

			var multipoint = MultipointBuilderEx.CreateMultipoint(coordinates, spatialReference);

			var srTiny = Internal.Utilities.GetSRTinyAndWkt(spatialReference, out var vcsName, out var vcsWkt);
			try
			{
				// z is NaN and addShapeZ is true, so each point keeps the Z from its own
				// coordinate. The surface type is always MassPoints, whatever the caller intends.
				Internal.Interop.TinEditor.TinEditor_AddGeometry(
					this.Handle,
					Internal.Utilities.BufferFromGeometry(multipoint),
					srTiny,
					vcsName,
					vcsWkt,
					false,
					multipoint.IsKnownSimple,
					(int)TinSurfaceType.MassPoint,
					tagValue,
					double.NaN,
					true);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Adds mass points to a TIN as specified by a sequence of 3D <see cref="MapPoint"/> objects.
		/// <para>
		/// <see cref="MapPoint"/> must have HasZ = true.
		/// </para>
		/// <para>The geometry of <see cref="MapPoint"/> must be in the same horizontal and vertical coordinate system specified by the current TinSurface <see cref="HasVoidZ"/></para>
		/// </summary>
		/// <param name="points"> A sequence of <see cref="MapPoint"/> to add to the Tin as Z mass points. </param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="spatialReference">Spatial Reference object for geometry. The spatial reference of the MapPoint geometry. If this geometry already has a spatial reference, it must be in the same horizontal and vertical coordinate system specified by<see cref="HasVoidZ"/>.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPoints(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		public void AddMassPointsZ(IEnumerable<MapPoint> points, int tagValue, SpatialReference spatialReference = null)
		{
			// NaN marks "no constant z": with addShapeZ true, heights come from each point's own
			// Z.
			AddMassPoints_(points, tagValue, double.NaN, true, spatialReference);
		}

		/// <summary>
		/// Adds polylines to a TIN as specified by a sequence of 2D <see cref="Polyline"/> objects.
		/// All geometries are assigned an associated z value.
		/// </summary>
		/// <param name="polylines">A sequence of <see cref="Polyline"/> to add to the Tin.</param>
		/// <param name="tinSurfaceType">The surface type of the input polylines to the Tin.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="z">Z value.</param>
		/// <param name="spatialReference">Spatial Reference object for geometry. The spatial reference of the Polygon geometry. If this geometry already has a spatial reference, it must be in the same horizontal and vertical coordinate system specified by<see cref="HasVoidZ"/>.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygonsZ"/>
		/// <seealso cref="AddPolylinesZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="TinSurfaceType"/>
		public void AddPolylines(IEnumerable<Polyline> polylines, TinSurfaceType tinSurfaceType, int tagValue, double z, SpatialReference spatialReference = null)
		{
			// With addShapeZ false, all polylines are merged into one polyline and take the
			// constant z given.
			AddPolylines_(polylines, tinSurfaceType, tagValue, z, false, spatialReference);
		}

		/// <summary>
		/// Adds polyline geometries to a TIN as specified by a sequence of 3D <see cref="Polyline"/> objects.
		/// <para>
		/// <see cref="Polyline"/> must have HasZ = true.
		/// </para>
		/// <para>The geometry of <see cref="Polyline"/> must be in the same horizontal and vertical coordinate system specified by the current TinSurface <see cref="HasVoidZ"/></para>
		/// </summary>
		/// <param name="polylines">A sequence of <see cref="Polyline"/> to add to the Tin.</param>
		/// <param name="tinSurfaceType">The surface type of the input polylines to the Tin.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="spatialReference">Spatial Reference object for geometry. The spatial reference of the Polygon geometry. If this geometry already has a spatial reference, it must be in the same horizontal and vertical coordinate system specified by<see cref="HasVoidZ"/>.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		public void AddPolylinesZ(IEnumerable<Polyline> polylines, TinSurfaceType tinSurfaceType, int tagValue, SpatialReference spatialReference = null)
		{
			// NaN with addShapeZ true means each vertex keeps its own Z.
			AddPolylines_(polylines, tinSurfaceType, tagValue, double.NaN, true, spatialReference);
		}

		/// <summary>
		/// Adds polygons to a TIN as specified by a sequence of 2D <see cref="Polygon"/> objects.
		/// All geometries are assigned an associated z value.
		/// </summary>
		/// <param name="polygons">A sequence of <see cref="Polygon"/> to add to the Tin.</param>
		/// <param name="tinSurfaceType">The surface type of the input polylines to the Tin.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="z">Z value.</param>
		/// <param name="spatialReference">Spatial Reference object for geometry. The spatial reference of the Polygon geometry. If this geometry already has a spatial reference, it must be in the same horizontal and vertical coordinate system specified by<see cref="HasVoidZ"/>.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPoints(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygonsZ"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylinesZ"/>
		/// <seealso cref="TinSurfaceType"/>
		public void AddPolygons(IEnumerable<Polygon> polygons, TinSurfaceType tinSurfaceType, int tagValue, double z, SpatialReference spatialReference = null)
		{
			// With addShapeZ false, all polygons are merged into one polygon and take the constant
			// z given.
			AddPolygons_(polygons, tinSurfaceType, tagValue, z, false, spatialReference);
		}

		/// <summary>
		/// Adds polygon geometries to a TIN as specified by a sequence of 3D <see cref="Polygon"/> objects.
		/// <para>
		/// <see cref="Polygon"/> must have HasZ = true.
		/// </para>
		/// <para>The geometry of <see cref="Polygon"/> must be in the same horizontal and vertical coordinate system specified by the current TinSurface <see cref="HasVoidZ"/></para>
		/// </summary>
		/// <param name="polygons">A sequence of <see cref="Polygon"/> to add to the Tin.</param>
		/// <param name="tinSurfaceType">The surface type of the input polylines to the Tin.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="spatialReference">Spatial Reference object for geometry. The spatial reference of the Polygon geometry. If this geometry already has a spatial reference, it must be in the same horizontal and vertical coordinate system specified by<see cref="HasVoidZ"/>.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylinesZ"/>
		public void AddPolygonsZ(IEnumerable<Polygon> polygons, TinSurfaceType tinSurfaceType, int tagValue, SpatialReference spatialReference = null)
		{
			// NaN with addShapeZ true means each vertex keeps its own Z.
			AddPolygons_(polygons, tinSurfaceType, tagValue, double.NaN, true, spatialReference);
		}

		/// <summary>
		/// Add one geometry to a TIN as specified by the geometry.
		/// <para>
		/// If <paramref name="tinSurfaceType"/> is MassPoints then geometry must be Multipoint.
		/// </para>
		/// <para>If the geometry has Z information, please use <see cref="TinSurfaceType.HardReplace"/> as the surface type to preserve those values.</para>
		/// <para>For breakline, any Z information on the geometry is ignored. Use the method <see cref="AddGeometryZ"/> instead.</para>
		/// <para>
		/// <see cref="TinSurfaceType.HardPolygon"/>: Any one ring in a polygon can have interior rings (inner rings) representing void areas. If the polygon has any interior rings then the void areas are preserved (the polygon behaves like a doughnut). Otherwise the polygon gets removed from the data set and in terms of the TIN, the area inside of the polygon is void.
		/// </para>
		/// <para>
		/// <see cref="TinSurfaceType.HardClip"/>: Any one ring in a polygon can have interior rings (inner rings) representing void areas. If the polygon has any interior rings then the void areas are preserved (the polygon behaves like a doughnut). Otherwise the polygon gets removed from the data set and in terms of the TIN, the area inside of the polygon is void.
		/// </para>
		/// </summary>
		/// <param name="geometry">Geometry cannot be empty.</param>
		/// <param name="tinSurfaceType">Type of the TIN surface feature.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <param name="z">Z value, when geometry does not have Z information.
		/// <para>For polygon, currently only accepts empty geometry.</para>
		/// </param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometryZ"/>
		/// <seealso cref="AddMassPoints(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygonsZ"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylinesZ"/>
		/// <seealso cref="TinSurfaceType"/>
		public void AddGeometry(ArcGIS.Core.Geometry.Geometry geometry, TinSurfaceType tinSurfaceType, int tagValue, double z)
        {
			// With addShapeZ false, z supplies the height, and Z values on the geometry are not
			// required.
			AddGeometry_(geometry, tinSurfaceType, tagValue, z, false);
		}

		/// <summary>
		/// Add one Z aware geometry to a TIN as specified by the geometry.
		/// <para>
		/// When setting a Z (hardpolygon, hardclip and hardreplace) is recommended a Custom vertical coordinate system that could be set already
		/// while constructing the editor: <see cref="TinEditor(Envelope)"/> or: <see cref="TinEditor.SetSpatialReference(SpatialReference)"/> right after constructing it.
		/// </para>
		/// <para>If <paramref name="tinSurfaceType"/> is MassPoints then geometry must be Multipoint.</para>
		/// <para>If the geometry has Z information, please use <see cref="TinSurfaceType.HardReplace"/> as the surface type to preserve those values.</para>
		/// <para>For breakline, any Z information on the geometry is ignored.</para>
		/// <para>
		/// <see cref="TinSurfaceType.HardPolygon"/>: Any one ring in a polygon can have interior rings (inner rings) representing void areas. If the polygon has any interior rings then the void areas are preserved (the polygon behaves like a doughnut). Otherwise the polygon gets removed from the data set and in terms of the TIN, the area inside of the polygon is void.
		/// </para>
		/// <para>
		/// <see cref="TinSurfaceType.HardClip"/>: Any one ring in a polygon can have interior rings (inner rings) representing void areas. If the polygon has any interior rings then the void areas are preserved (the polygon behaves like a doughnut). Otherwise the polygon gets removed from the data set and in terms of the TIN, the area inside of the polygon is void.
		/// </para>
		/// </summary>
		/// <param name="geometry">Geometry cannot be empty.</param>
		/// <param name="tinSurfaceType">Type of the TIN surface feature.</param>
		/// <param name="tagValue">Tag value.</param>
		/// <seealso cref="AddFromFeatureClass"/>
		/// <seealso cref="AddGeometry"/>
		/// <seealso cref="AddMassPoints(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Coordinate3D}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddMassPointsZ(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.MapPoint}, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygons(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polygon}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolygonsZ"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, double, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylines(System.Collections.Generic.IEnumerable{ArcGIS.Core.Geometry.Polyline}, TinSurfaceType, int, ArcGIS.Core.Geometry.SpatialReference)"/>
		/// <seealso cref="AddPolylinesZ"/>
		/// <seealso cref="TinSurfaceType"/>
		public void AddGeometryZ(ArcGIS.Core.Geometry.Geometry geometry, TinSurfaceType tinSurfaceType, int tagValue)
		{
			// addShapeZ true makes AddGeometry_ reject geometry without Z, and z is passed as NaN.
			AddGeometry_(geometry, tinSurfaceType, tagValue, double.NaN, true);
		}

		/// <summary>
		/// The index is passed straight to the native side. Range checks and out-of-range errors
		/// come from there, as in the other Set methods taking an index.
		/// </summary>
		public void SetEdgeTagValue(int index, int tagValue)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetEdgeTagValue(this.Handle, index, tagValue);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// The edge type crosses the boundary as its integer enum value, so the enum values must
		/// match what the native side expects.
		/// </summary>
		public void SetEdgeType(int index, TinEdgeType edgeType)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetEdgeType(
					this.Handle,
					index,
					(int)edgeType);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Clears tag values on all edges in one call. No per-index variant is offered here.
		/// </summary>
		public void DeleteEdgeTagValues()
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_DeleteEdgeTagValues(this.Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		public void SetTriangleTagValue(int index, int tagValue)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetTriangleTagValue(this.Handle, index, tagValue);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		public void DeleteTriangleTagValues()
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_DeleteTriangleTagValues(this.Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Changes whether the triangle counts as inside the data area; SetTriangleOutsideDataArea
		/// is the counterpart.
		/// </summary>
		public void SetTriangleInsideDataArea(int index)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetTriangleInsideDataArea(this.Handle, index);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		public void SetTriangleOutsideDataArea(int index)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetTriangleOutsideDataArea(this.Handle, index);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		public void SetNodeTagValue(int index, int tagValue)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetNodeTagValue(this.Handle, index, tagValue);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Sets the z value(s) for the node at the specified index
		/// </summary>
		/// <param name="index">Node index</param>
		/// <param name="zValue"></param>
		/// <exception cref="TinException">
		/// NAN value for zValue, can't set empty value, work w/Add method, instead.</exception>
		public void SetNodeZ(int index, double zValue)
		{
			// NaN is rejected with a TIN-specific error, not an ArgumentException, and this
			// happens before the edit-mode check. Removing a height needs the Add methods instead.
			ValidateCall();

			if (double.IsNaN(zValue))
				throw new Core.Data.Exceptions.TinException(Core.Data.Exceptions.GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(21539));

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SetNodeZ(this.Handle, index, zValue);
            }
            catch (COMException comEx)
			{
                throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Unlike the Set methods, this checks the index range in managed code, and only after the
		/// edit-mode check.
		/// </summary>
		public void DeleteNode(int index)
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			// Indexes below 1 are argument errors. Indexes 1 through 4 fail separately below with
			// a TIN error, so the first deletable node index is 5.
			if (index < 1)
				throw new ArgumentException(Analyst3DResources.IndexLessThan1);

			if (index < 5)
				throw new Core.Data.Exceptions.TinException(Core.Data.Exceptions.GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(21540));//TIN_E_DELETE NODES_0_TO_4_NOT SUPPORTED

			try
			{
				Internal.Interop.TinEditor.TinEditor_DeleteNode(this.Handle, index);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}

		}

		/// <summary>
		/// Removes, in bulk, every node the native side marks as outside the data area.
		/// </summary>
		public void DeleteNodesOutsideDataArea()
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_DeleteNodesOutsideDataArea(this.Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		public void DeleteNodeTagValues()
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_DeleteNodeTagValues(this.Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// The factor must be a non-zero number, and it is checked after the edit-mode check.
		/// Negative values and infinities pass through to the native call.
		/// </summary>
		public void SetZFactor(double zFactor)
		{
			ValidateCall();

			ThrowIfNotInEditMode();


			if (Double.IsNaN(zFactor))
            {
				throw new ArgumentException("Z factor cannot be NaN.");
            }

			if (zFactor == 0)
			{
				throw new ArgumentException("Z factor cannot be 0.");
			}

			try
			{ 
                // This calls the dataset-level interop function with the editor's own handle.
                Internal.Interop.TinDataset.TinDataset_SetZFactor(Handle, zFactor);
            }
			catch (COMException comEx)
            {
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
            }
		}

		/// <summary>
		/// Start an editing session.
		/// </summary>
		/// <returns><c>true</c>, if start editing successful (or already in edit, <c>false</c> otherwise.</returns>
		public bool StartEditing()
		{
			// Calling it while already editing returns true at once and makes no native call, so
			// repeated calls are harmless.
			ValidateCall();

			if (IsInEditMode)
				return true;

			bool startedEditing;
			try
			{
				startedEditing = Internal.Interop.TinEditor.TinEditor_StartEditing(Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}

			// The flag follows the native result. A false result leaves the editor out of edit
			// mode without throwing.
			IsInEditMode = startedEditing;

			return startedEditing;
		}

		/// <summary>
		/// Stop editing and optionally save changes.
		/// </summary>
		/// <param name="saveEdits">If <c>true</c> save changes otherwise don't.</param>
		/// <returns><c>true</c>, if stop editing was successful, <c>false</c> otherwise.</returns>
		public bool StopEditing(bool saveEdits)
		{
			ValidateCall();

			// Stopping requires an active session, so stopping twice throws TinException on the
			// second call.
			ThrowIfNotInEditMode();

			bool stoppedEditing, error;
			try
			{
				stoppedEditing = Internal.Interop.TinEditor.TinEditor_StopEditing(Handle, saveEdits, out error);
				// The mode flag is updated before the warning flag is checked. So when the
				// exception below is thrown, the session may already have ended, and IsInEditMode
				// shows that.
				IsInEditMode = !stoppedEditing;
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}

			// The native stop can succeed but report features with warnings. This is raised as a
			// TinException after the stop has taken effect.
			if (error)
				throw new Core.Data.Exceptions.TinException(Core.Data.Exceptions.GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(21512)); //TIN_W_FEATURS_WITH_WARNINGS

			return stoppedEditing;
		}

		/// <summary>
		/// Saves an editor's changes to the TIN.
		/// </summary>
		public void SaveEdits()
		{
			ValidateCall();

			ThrowIfNotInEditMode();

			try
			{
				// Saves without ending the session, so the editor stays in edit mode after this
				// call.
				Internal.Interop.TinEditor.TinEditor_SaveEdits(Handle);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Exports the TIN to a new file or workspace. The original TIN file is also updated.
		/// </summary>
		/// <param name="outputTinPath">Output TIN. File system path to a new file or workspace.</param>
		/// <param name="overwrite">true = If TIN exists it would be overridden. false = If TIN exists it would raise exception if not would be created the new tin.</param>
		public void SaveAs(string outputTinPath, bool overwrite)
		{
			ValidateCall();

			// Only null is rejected here. An empty or invalid path goes to the native call, and
			// its error comes back as a translated exception.
			if (outputTinPath == null)
				throw new ArgumentNullException();

			ThrowIfNotInEditMode();

			try
			{
				Internal.Interop.TinEditor.TinEditor_SaveTinToFile(Handle, outputTinPath, overwrite);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		/// <summary>
		/// Gets a value indicating whether or not the current <see cref="TinEditor"/> instance is in edit mode.
		/// <para><c>True</c> means that the Tin is in edit mode.</para>
		/// </summary>
		/// <value><c>true</c> if this instance is in edit mode; otherwise, <c>false</c>.</value>
		/// <seealso cref="StartEditing"/>
        public bool IsInEditMode { get; private set; }

		#region Private implementation


		/// <summary>
		/// Shared by CreateFromFeatureClass and AddFromFeatureClass. A null filter or a null field
		/// becomes a zero handle, which the native side treats as "not given".
		/// </summary>
		private void AddFromFeatureClass_(FeatureClass featureClass, QueryFilter queryFilter, Field heightField, Field tagField, TinSurfaceType tinSurfaceType)
		{
			ValidateCall();

			if (featureClass == null)
				throw new ArgumentNullException(Analyst3DResources.FeatureClassIsNull);

			ThrowIfNotInEditMode();

			var featureClassHandle = featureClass.Handle;

			var internalQueryFilter = IntPtr.Zero;
			InternalQueryFilter internalQueryFilterObject = null;
			if (queryFilter is not null)
			{
				// The internal query filter wrapper exists only for this call, and only its handle
				// is passed to the native side.
				internalQueryFilterObject = new InternalQueryFilter(queryFilter, (string)null);
				internalQueryFilter = internalQueryFilterObject.Handle;
			}

            var heightFieldHandle = heightField != null ? heightField.Handle : IntPtr.Zero;
			var tagFieldHandle = tagField != null ? tagField.Handle : IntPtr.Zero;

			try
			{
				Internal.Interop.TinEditor.TinEditor_AddFromFeatureClass(
					this.Handle,
					featureClassHandle,
					internalQueryFilter,
					heightFieldHandle,
					tagFieldHandle,
					(int)tinSurfaceType);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
			finally
			{
				internalQueryFilterObject?.Dispose();
			}
		}

		/// <summary>
		/// Shared path for AddGeometry and AddGeometryZ. With addShapeZ true, the geometry must
		/// have Z and z is ignored in favour of the geometry's own values.
		/// </summary>
		private void AddGeometry_(ArcGIS.Core.Geometry.Geometry geometry, TinSurfaceType tinSurfaceType, int tagValue, double z, bool addShapeZ)
        {
			ValidateCall();

			if (geometry == null)
				throw new ArgumentNullException(GeometryResources.RequiredGeometryIsNull);

			if (geometry.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsEmpty);

			if (addShapeZ && !geometry.HasZ)
				throw new ArgumentException(GeometryResources.InvalidOperationGeometryNotZAware);

			ThrowIfNotInEditMode();

			// The geometry's own spatial reference is used here. The bulk adders instead use the
			// spatialReference argument.
			var srTiny = Internal.Utilities.GetSRTinyAndWkt(geometry.SpatialReference, out var vcsName, out var vcsWkt);
			try
			{
				Internal.Interop.TinEditor.TinEditor_AddGeometry(
					this.Handle,
					Internal.Utilities.BufferFromGeometry(geometry),
					srTiny,
					vcsName,
					vcsWkt,
					geometry.GeometryType == GeometryType.Envelope,
					geometry.IsKnownSimple,
					(int)tinSurfaceType,
					tagValue,
					z,
					addShapeZ);

			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		private void AddPolylines_(IEnumerable<Polyline> polylines, TinSurfaceType tinSurfaceType, int tagValue, double z, bool addShapeZ, SpatialReference spatialReference = null)
		{
			ValidateCall();

			if (polylines == null)
				throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, "polylines"));

			// An empty sequence returns before the edit-mode check, so it succeeds even when the
			// editor is not editing.
			if (polylines.Count() == 0)
				return;

			ThrowIfNotInEditMode();

			// HasZ is requested only when shape Z values are kept, so that 2D input can still be
			// merged for the constant-z case.
			var geoFlags = addShapeZ ? AttributeFlags.HasZ : AttributeFlags.None;

			// All input polylines are merged into one geometry and added in a single native call,
			// sharing one tag value and one surface type.
			var polyline = Core.Geometry.PolylineBuilderEx.CreatePolyline(polylines, geoFlags, spatialReference);

			// Non-empty input can still produce an empty merged geometry, for example when every
			// element is empty. That case is rejected here.
			if (polyline == null || polyline.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);

			// Built from the spatialReference argument, which may be null, and not from the merged
			// geometry.
			var srTiny = Internal.Utilities.GetSRTinyAndWkt(spatialReference, out var vcsName, out var vcsWkt);
			try
			{
				Internal.Interop.TinEditor.TinEditor_AddGeometry(
					this.Handle,
					Internal.Utilities.BufferFromGeometry(polyline),
					srTiny,
					vcsName,
					vcsWkt,
					false,
					polyline.IsKnownSimple,
					(int)tinSurfaceType,
					tagValue,
					z,
					addShapeZ);

			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		private void AddPolygons_(IEnumerable<Polygon> polygons, TinSurfaceType tinSurfaceType, int tagValue, double z, bool addShapeZ, SpatialReference spatialReference = null)
		{
			ValidateCall();

			if (polygons == null)
				throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, "polygons"));

			// Like polylines, an empty sequence returns before the edit-mode check.
			if (polygons.Count() == 0)
				return;

			ThrowIfNotInEditMode();

			var geoFlags = addShapeZ ? AttributeFlags.HasZ : AttributeFlags.None;

			// All polygons are merged into one polygon, so the tag and surface type apply to the
			// whole set.
			var polygon = Core.Geometry.PolygonBuilderEx.CreatePolygon(polygons, geoFlags, spatialReference);

			if (polygon == null || polygon.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);

			var srTiny = Internal.Utilities.GetSRTinyAndWkt(spatialReference, out var vcsName, out var vcsWkt);
			try
			{
				Internal.Interop.TinEditor.TinEditor_AddGeometry(
					this.Handle,
					Internal.Utilities.BufferFromGeometry(polygon),
					srTiny,
					vcsName,
					vcsWkt,
					false,
					polygon.IsKnownSimple,
					(int)tinSurfaceType,
					tagValue,
					z,
					addShapeZ);

			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		private void AddMassPoints_(IEnumerable<MapPoint> points, int tagValue, double z, bool addShapeZ, SpatialReference spatialReference = null)
		{
			ValidateCall();

			if (points == null)
				throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, "points"));

			// An empty sequence returns before the edit-mode check.
			if (points.Count() == 0)
				return;

			ThrowIfNotInEditMode();

			var geoFlags = addShapeZ ? AttributeFlags.HasZ : AttributeFlags.None;

			// All points become one multipoint and are added in a single native call, always as
			// MassPoints.
			var multipoint = Core.Geometry.MultipointBuilderEx.CreateMultipoint(points, geoFlags, spatialReference);

			if (multipoint == null || multipoint.IsEmpty)
				throw new ArgumentException(GeometryResources.RequiredGeometryIsNullOrEmpty);

			var srTiny = Internal.Utilities.GetSRTinyAndWkt(spatialReference, out var vcsName, out var vcsWkt);
			try
			{
				Internal.Interop.TinEditor.TinEditor_AddGeometry(
					this.Handle,
					Internal.Utilities.BufferFromGeometry(multipoint),
					srTiny,
					vcsName,
					vcsWkt,
					false,
					multipoint.IsKnownSimple,
					(int)TinSurfaceType.MassPoint,
					tagValue,
					z,
					addShapeZ);
			}
			catch (COMException comEx)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comEx);
			}
		}

		#endregion

        /// <summary>
        /// Throws the <see cref="Core.Data.Exceptions.TinException"/> if the editing session has not been started.
        /// </summary>
        /// <seealso cref="StartEditing"/>
        /// <seealso cref="StopEditing"/>
        private void ThrowIfNotInEditMode()
		{
			// Every edit method calls this guard, so edits outside a session fail with a TIN error
			// before any native call is made.
			if (!IsInEditMode)
				throw new Core.Data.Exceptions.TinException(Core.Data.Exceptions.GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(21520)); //TIN_E_EDIT_NOT_SET
		}
    }
}
