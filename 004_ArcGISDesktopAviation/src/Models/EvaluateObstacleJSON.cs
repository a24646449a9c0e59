/*
 * Container whose Coordinates list starts empty rather than null, so a new instance can be added
 * to directly.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Models
{
    internal class EvaluateObstacleJSON
    {
        public EvaluateObstacleJSON()
        {
            Coordinates = new List<Coordinate>();
        }

        public List<Coordinate> Coordinates { get; set; }
    }
}
