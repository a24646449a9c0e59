using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// Provides results of a <see cref="UtilityNetwork.TraceAggregatedGeometry"/> trace.
	/// </summary>
	public class AggregatedGeometryResult : Result
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly ArcGIS.Core.Geometry.Geometry _point;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly ArcGIS.Core.Geometry.Geometry _line;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly ArcGIS.Core.Geometry.Geometry _polygon;

		/// <summary>
		/// The public properties go through the virtual Core members, so a derived class can supply
		/// its own geometries instead of the stored ones.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal AggregatedGeometryResult(ArcGIS.Core.Geometry.Geometry point, ArcGIS.Core.Geometry.Geometry line, ArcGIS.Core.Geometry.Geometry polygon, NearestNeighborResult nearestNeighborResult)
			: base(nearestNeighborResult)
		{
			// Each geometry is stored as given. This constructor does not reject null.
			_point = point;
			_line = line;
			_polygon = polygon;
		}

		/// <summary>
		/// The union of all the point geometries of the results of the trace.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Point => PointCore;

		/// <summary>
		/// The union of all the line geometries of the results of the trace.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Line => LineCore;

		/// <summary>
		/// The union of all the polygon geometries of the results of the trace.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Polygon => PolygonCore;

		/// <summary>
		/// Overridable property for returning the union of all the point geometries of the results of the trace.
		/// </summary>
		protected virtual ArcGIS.Core.Geometry.Geometry PointCore => _point;

		/// <summary>
		/// Overridable property for returning the union of all the line geometries of the results of the trace.
		/// </summary>
		protected virtual ArcGIS.Core.Geometry.Geometry LineCore => _line;

		/// <summary>
		/// Overridable property for returning the union of all the polygon geometries of the results of the trace.
		/// </summary>
		protected virtual ArcGIS.Core.Geometry.Geometry PolygonCore => _polygon;
	}
}
