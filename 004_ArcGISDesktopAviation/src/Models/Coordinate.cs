/*
 * Holds one obstacle coordinate checked against obstacle identification surfaces: its location
 * text, ground elevation, obstacle height, runway, and the elevation and surface layer sources
 * used, plus a list of the surfaces it intersects.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal class Coordinate : IEvaluateObstacleCoordinate
	{
		/// <summary>
		/// Leaves IntersectedSurfaces null; only the full constructor creates the list.
		/// </summary>
		public Coordinate() { }

		public Coordinate(string location, double z, double height, string runway, string elevationSource, string oisSource)
		{
			IntersectedSurfaces = new List<IIntersectedSurface>();

			CoordinateLocation = location;
			GroundZ = z;
			ObstacleHeight = height;
			RunwayDesignator = runway;
			ElevationLayerSource = elevationSource;
			OISLayerSource = oisSource;
		}

		public string CoordinateLocation { get; set; }
		public double GroundZ { get; set; }
		public double ObstacleHeight { get; set; }
		public string RunwayDesignator { get; set; }
		public string ElevationLayerSource { get; set; }
		public string OISLayerSource { get; set; }
		public List<IIntersectedSurface> IntersectedSurfaces { get; set; }
	}
}
