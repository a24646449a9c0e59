/*
 * Contract for one obstacle evaluation: its location, runway, elevation and OIS layer sources,
 * ground and obstacle heights, and the surfaces it intersects.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface IEvaluateObstacleCoordinate
	{
		string CoordinateLocation { get; set; }
		string RunwayDesignator { get; set; }
		string ElevationLayerSource { get; set; }
		string OISLayerSource { get; set; }
		double GroundZ { get; set; }
		double ObstacleHeight { get; set; }
		List<IIntersectedSurface> IntersectedSurfaces { get; set; }
	}
}
