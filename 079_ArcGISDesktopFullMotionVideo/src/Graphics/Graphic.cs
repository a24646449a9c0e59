using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ACOMBase = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
	internal class Graphic
	{
		/// <summary>
		/// A graphic with no coordinates yet, of the given map geometry type (null: the type's own),
		/// which a sketch or measurement fills as it goes.
		/// </summary>
		public Graphic(ServiceContracts.GraphicType type, mitaDorType geomType = mitaDorType.mitaDorNull) : this(type, Enumerable.Empty<ACOMBase.WKSPointZ>(), geomType == mitaDorType.mitaDorNull ? GetMapGeometryType(type) : geomType) { }
		/// <summary>
		/// A single map coordinate is wrapped in a one-element sequence, so a point graphic takes
		/// the same path as a multi-vertex one.
		/// </summary>
		public Graphic(ServiceContracts.GraphicType type, ACOMBase.WKSPointZ mCoord, IEnumerable<ACOMBase.WKSPoint> vCoords = null) : this(type, new[] { mCoord }, vCoords) { }
		/// <summary>
		/// Both geometry types come from the graphic type. Only VMTI gets a video geometry, so for
		/// every other type the video coordinates are ignored.
		/// </summary>
		public Graphic(ServiceContracts.GraphicType type, IEnumerable<ACOMBase.WKSPointZ> mCoords, IEnumerable<ACOMBase.WKSPoint> vCoords = null) : this(type, mCoords, GetMapGeometryType(type), vCoords, GetVideoGeometryType(type)) { }
		#region Feature Layer Properties
		internal long GraphicID { get; set; } = -1;
		internal string Label { get; set; } = string.Empty;
		internal CIMColor Color { get; set; } = CIMColor.NoColor();
		#endregion

		#region Construction
		/// <summary>
		/// A null geometry type for a side leaves that side's geometry and point list unset. Later
		/// updates on that side then return false through the default switch branch.
		/// </summary>
		public Graphic(ServiceContracts.GraphicType type, IEnumerable<ACOMBase.WKSPointZ> mCoords, mitaDorType mapGT, IEnumerable<ACOMBase.WKSPoint> vCoords = null, mitaDorType videoGT = mitaDorType.mitaDorNull)
		{
			GraphicType = type;

			// The readonly geometry type is assigned inside the condition, so it is fixed before
			// the first update runs. The update switches need it.
			if ((_mapGT = mapGT) != mitaDorType.mitaDorNull)
				UpdateMapGeometry(mCoords);

			if ((_videoGT = videoGT) != mitaDorType.mitaDorNull)
				UpdateVideoGeometry(vCoords);
		}

		/// <summary>
		/// Gets the map geometry type for the graphic type passed in
		/// </summary>
		/// <param name="type">The graphic type of interest</param>
		/// <returns>The corresponding mitaDorType for the graphic type passed in</returns>
		private static mitaDorType GetMapGeometryType(ServiceContracts.GraphicType type)
		{
			// The switch lists no multipoint case, so these constructors never produce a
			// multipoint graphic. Unlisted types map to null and get no map geometry.
			switch (type)
			{
				case ServiceContracts.GraphicType.FrameCenter:
				case ServiceContracts.GraphicType.CameraPoint:
				case ServiceContracts.GraphicType.VMTI:
				case ServiceContracts.GraphicType.Video:
					return mitaDorType.mitaDorPoint;
				case ServiceContracts.GraphicType.CameraPointTrail:
				case ServiceContracts.GraphicType.FieldOfView:
				case ServiceContracts.GraphicType.MeasureLength:
					return mitaDorType.mitaDorPolyline;
				case ServiceContracts.GraphicType.FrameOutline:
				case ServiceContracts.GraphicType.MeasureArea:
					return mitaDorType.mitaDorPolygon;
			}

			return mitaDorType.mitaDorNull;
		}

		/// <summary>
		/// Gets the video geometry type for the graphic type passed in
		/// </summary>
		/// <param name="type">The graphic type of interest</param>
		/// <returns>The corresponding mitaDorType for the graphic type passed in</returns>
		private static mitaDorType GetVideoGeometryType(ServiceContracts.GraphicType type)
		{
			if (type == ServiceContracts.GraphicType.VMTI)
				return mitaDorType.mitaDorPolygon;
			return mitaDorType.mitaDorNull;
		}
		#endregion

		internal ServiceContracts.GraphicType GraphicType { get; private set; }

		#region Metadata
		internal IEnumerable<Metadata.MetadataAttribute> Metadata { get; set; }
		#endregion

		#region Map Coordinates Geometry
		private Geometry _mapGeometry;
		private List<MapPoint> _mapPoints;
		private readonly mitaDorType _mapGT;

		/// <summary>
		/// Creates a map point in the WGS84 spatial reference from the passed map coordinate.
		/// </summary>
		/// <param name="pt">The map coordinate.</param>
		/// <returns>A map point from the map coordinate.</returns>
		private MapPoint CreateMapPoint(ACOMBase.WKSPointZ pt)
		{
			// A NaN X or Y throws InvalidOperationException, which the update methods catch and
			// report as false. A NaN Z becomes 0 instead, so a coordinate with no height is still
			// accepted.
			if (double.IsNaN(pt.X) || double.IsNaN(pt.Y))
				throw new InvalidOperationException();

			var z = double.IsNaN(pt.Z) ? 0.0 : pt.Z;
			return MapPointBuilder.CreateMapPoint(pt.X, pt.Y, z, VideoUtil.GetWGS84SpatialReference());
		}

		/// <summary>
		/// Update the graphic's map geometry with the passed point. The map geometry is nownull depending on the map geometry type will be a
		/// map point, a multi mpint, a polyline, or a polygon.
		/// </summary>
		/// <param name="mCoord">The map coordinate to be added to the map geometry.</param>
		/// <returns>True if successful; otherwise; false.</returns>
		internal bool UpdateMapGeometry(ACOMBase.WKSPointZ mCoord)
		{
			try
			{
				var pt = CreateMapPoint(mCoord);
				switch (_mapGT)
				{
					case mitaDorType.mitaDorMultipoint:
						// Appending needs _mapPoints to exist already. Only the sequence overload
						// or a point update creates the list.
						_mapPoints.Add(pt);
						_mapGeometry = MultipointBuilder.CreateMultipoint(_mapPoints, VideoUtil.GetWGS84SpatialReference());
						break;
					case mitaDorType.mitaDorPoint:
						// A point graphic replaces its one point instead of appending, so the list
						// always holds exactly one point afterwards.
						_mapPoints = new List<MapPoint>(new[] { pt });
						_mapGeometry = pt;
						break;
					case mitaDorType.mitaDorPolyline:
						_mapPoints.Add(pt);
						_mapGeometry = PolylineBuilder.CreatePolyline(_mapPoints, VideoUtil.GetWGS84SpatialReference());
						break;
					case mitaDorType.mitaDorPolygon:
						_mapPoints.Add(pt);
						_mapGeometry = PolygonBuilder.CreatePolygon(_mapPoints, VideoUtil.GetWGS84SpatialReference());
						break;
					default:
						return false;
				}

				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		/// <summary>
		/// Update the graphic's map geometry with a sequence of map coordinates. The map geometry is nownull depending on the map geometry type will be a
		/// map point, a multi mpint, a polyline, or a polygon.
		/// </summary>
		/// <param name="mCoords">A sequence of map coordinates to be added to the map geometry.</param>
		/// <returns>True if successful; otherwise; false.</returns>
		internal bool UpdateMapGeometry(IEnumerable<ACOMBase.WKSPointZ> mCoords)
		{
			try
			{
				// A null sequence gives an empty list rather than failing. One NaN coordinate
				// throws while the list is built, and the method returns false without touching
				// _mapGeometry.
				_mapPoints = new List<MapPoint>((mCoords?.Select(mc => CreateMapPoint(mc))) ?? Enumerable.Empty<MapPoint>());
				switch (_mapGT)
				{
					case mitaDorType.mitaDorMultipoint:
						_mapGeometry = MultipointBuilder.CreateMultipoint(_mapPoints, VideoUtil.GetWGS84SpatialReference());
						break;
					case mitaDorType.mitaDorPoint:
						// With no points, the geometry is an empty WGS84 point rather than null.
						_mapGeometry = (_mapPoints.Count > 0) ? _mapPoints.First() : MapPointBuilder.CreateMapPoint(VideoUtil.GetWGS84SpatialReference());
						break;
					case mitaDorType.mitaDorPolyline:
						_mapGeometry = PolylineBuilder.CreatePolyline(_mapPoints, VideoUtil.GetWGS84SpatialReference());
						break;
					case mitaDorType.mitaDorPolygon:
						_mapGeometry = PolygonBuilder.CreatePolygon(_mapPoints, VideoUtil.GetWGS84SpatialReference());
						break;
					default:
						return false;
				}

				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the map geometry area using the specified spatial reference. An optional cursor coordinate can be passed in to be used as the next vertex during a geometry creation process.
		/// </summary>
		/// <param name="sRef">The spatial reference for the returned area.</param>
		/// <param name="cursorCoord">The optional, potential, next vertex during a geometry creation process.</param>
		/// <returns>The map geometry area using the specified spatial reference. An optional cursor coordinate can be passed in to be used as the next vertex during a geometry creation process.</returns>
		internal double GetMapGeometryArea(SpatialReference sRef, ACOMBase.WKSPointZ? cursorCoord)
		{
			// The cursor vertex goes only into this copy, so the stored vertices stay as they are.
			// Note that _mapGeometry is still rebuilt from the copy below and then includes the
			// cursor point.
			var pts = _mapPoints.ToList();   // MapPoints are immutable. it's ok to just copy this list.

			// `is var` always matches, so only the null check decides whether the cursor vertex is
			// added.
			if (cursorCoord is var wksCoord && wksCoord != null)
				pts.Add(CreateMapPoint(wksCoord.Value));

			if (_mapGT == mitaDorType.mitaDorPolygon)
			{
				_mapGeometry = PolygonBuilder.CreatePolygon(pts, VideoUtil.GetWGS84SpatialReference());
				// The area is taken after projecting into sRef, so its units follow that spatial
				// reference. Math.Abs makes the result non-negative whatever the ring orientation.
				return Math.Abs(((Polygon)GeometryEngine.Instance.Project(_mapGeometry, sRef)).Area);
			}
			// A result of -1 marks a graphic that is not a polygon, as opposed to a real area of
			// zero.
			return -1;
		}

		/// <summary>
		/// Gets the map geometry length using the specified spatial reference. An optional cursor coordinate can be passed in to be used as the next vertex during a geometry creation process.
		/// </summary>
		/// <param name="sRef">The spatial reference for the returned length.</param>
		/// <param name="cursorCoord">The optional, potential, next vertex during a geometry creation process.</param>
		/// <returns>The map geometry length using the specified spatial reference. An optional cursor coordinate can be passed in to be used as the next vertex during a geometry creation process.</returns>
		internal double GetMapGeometryLength(SpatialReference sRef, ACOMBase.WKSPointZ? cursorCoord)
		{
			var pts = _mapPoints.ToList();   // MapPoints are immutable. it's ok to just copy this list.

			if (cursorCoord is var wksCoord && wksCoord != null)
				pts.Add(CreateMapPoint(wksCoord.Value));

			switch (_mapGT)
			{
				case mitaDorType.mitaDorPolyline:
					_mapGeometry = PolylineBuilder.CreatePolyline(pts, VideoUtil.GetWGS84SpatialReference());
					return Math.Abs(((Polyline)GeometryEngine.Instance.Project(_mapGeometry, sRef)).Length);
				case mitaDorType.mitaDorPolygon:
					_mapGeometry = PolygonBuilder.CreatePolygon(pts, VideoUtil.GetWGS84SpatialReference());
					// For a polygon, Length is the perimeter of the closed ring, so it includes
					// the closing edge back to the first vertex.
					return Math.Abs(((Polygon)GeometryEngine.Instance.Project(_mapGeometry, sRef)).Length);
			}
			// A result of -1 marks a point graphic, which has no length.
			return -1;
		}
		#endregion

		#region Video Coordinates Geometry
		private Geometry _videoGeometry;
		private List<MapPoint> _videoPoints;
		private readonly mitaDorType _videoGT;

		/// <summary>
		/// Creates a map point in the no (null) spatial reference from the passed video coordinate.
		/// </summary>
		/// <param name="pt">The video coordinate.</param>
		/// <returns>A map point from the video coordinate.</returns>
		private MapPoint CreateVideoPoint(ACOMBase.WKSPoint pt)
		{
			if (double.IsNaN(pt.X) || double.IsNaN(pt.Y))
				throw new InvalidOperationException();

			// Video points have no spatial reference. Pixel X and Y are stored as plain planar
			// coordinates.
			return MapPointBuilder.CreateMapPoint(pt.X, pt.Y, null);
		}

		/// <summary>
		/// Update the graphic's video geometry with the passed point. The video geometry is nownull depending on the video geometry type will be a
		/// map point, a multi mpint, a polyline, or a polygon.
		/// </summary>
		/// <param name="vCoord">The video coordinate to be added to the video geometry.</param>
		/// <returns>True if successful; otherwise; false.</returns>
		internal bool UpdateVideoGeometry(ACOMBase.WKSPoint vCoord)
		{
			try
			{
				var pt = CreateVideoPoint(vCoord);
				switch (_videoGT)
				{
					case mitaDorType.mitaDorMultipoint:
						_videoPoints.Add(pt);
						_videoGeometry = MultipointBuilder.CreateMultipoint(_videoPoints);
						break;
					case mitaDorType.mitaDorPoint:
						// Indexing position 0 needs a non-empty list. With an empty list this
						// throws ArgumentOutOfRangeException, which the ArgumentException catch
						// turns into false.
						_videoPoints[0] = pt;
						_videoGeometry = pt;
						break;
					case mitaDorType.mitaDorPolyline:
						_videoPoints.Add(pt);
						_videoGeometry = PolylineBuilder.CreatePolyline(_videoPoints);
						break;
					case mitaDorType.mitaDorPolygon:
						_videoPoints.Add(pt);
						_videoGeometry = PolygonBuilder.CreatePolygon(_videoPoints);
						break;
					default:
						return false;
				}

				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		/// <summary>
		/// Update the graphic's video geometry with a sequence of video coordinates. The video geometry is nownull depending on the video geometry type will be a
		/// map point, a multi mpint, a polyline, or a polygon.
		/// </summary>
		/// <param name="vCoords">A sequence of video coordinates to be added to the video geometry.</param>
		/// <returns>True if successful; otherwise; false.</returns>
		internal bool UpdateVideoGeometry(IEnumerable<ACOMBase.WKSPoint> vCoords)
		{
			try
			{
				_videoPoints = new List<MapPoint>((vCoords?.Select(vc => CreateVideoPoint(vc))) ?? Enumerable.Empty<MapPoint>());
				switch (_videoGT)
				{
					case mitaDorType.mitaDorMultipoint:
						_videoGeometry = MultipointBuilder.CreateMultipoint(_videoPoints);
						break;
					case mitaDorType.mitaDorPoint:
						// With no points, the geometry is an empty point with no spatial reference
						// rather than null.
						_videoGeometry = (_videoPoints.Count > 0) ? _videoPoints.First() : MapPointBuilder.CreateMapPoint(null);
						break;
					case mitaDorType.mitaDorPolyline:
						_videoGeometry = PolylineBuilder.CreatePolyline(_videoPoints);
						break;
					case mitaDorType.mitaDorPolygon:
						_videoGeometry = PolygonBuilder.CreatePolygon(_videoPoints);
						break;
					default:
						return false;
				}

				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}
		#endregion

		#region API
		/// <summary>
		/// Adds the map or video geometry as a geometry to a geometry bag buttler. When using video geometry the passed geometry bag builder must have been created with
		/// a null spatial reference
		/// </summary>
		/// <param name="builder">The geometry bag buttler to which the geometry is added.</param>
		/// <param name="useVideoGeometry">True to add the video geometry; flase to add the map geometry.</param>
		/// <returns></returns>
		internal bool GetGeometry(GeometryBagBuilder builder, bool useVideoGeometry = false)
		{
			try
			{
				// Adding a video geometry to a builder that has a spatial reference, or adding a
				// geometry that was never built, lands in the catch and returns false.
				builder.AddGeometry(useVideoGeometry ? _videoGeometry : _mapGeometry);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the geometry as an XML string. The value passed to the sr parameter is the spatial reference of the returned XML string. That spatial reference is ignored if
		/// the video geometry is being exported. Note: useVideoGeometry is false by default, meaning the default behavioer is to export the map geometry. If the useVideoGeometry
		/// parameter is true spatial reference value in the call is map geometry is being exported with a spatial reference
		/// </summary>
		/// <param name="sr">The spatial reference of the returned XML geometry; which is ignored if the video geometry is being exported.</param>
		/// <param name="useVideoGeometry">True to export the video geometry; false (a default) to export the map geometry.</param>
		/// <returns>The geometry as an XML string.</returns>
		internal string GetGeometryXML(SpatialReference sr = null, bool useVideoGeometry = false)
		{
			try
			{
				// The spatial reference applies only to the map geometry. Without one, the map
				// geometry is written in WGS84, and any failure returns an empty string.
				return (useVideoGeometry ?
							_videoGeometry :
							((sr == null) ? _mapGeometry : GeometryEngine.Instance.Project(_mapGeometry, sr))).ToXml();
			}
			catch
			{
				return string.Empty;
			}
		}
		#endregion
	}
}
