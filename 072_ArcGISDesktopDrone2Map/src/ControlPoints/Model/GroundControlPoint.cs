using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// A surveyed point on the ground (a ground control point or a check point).
    /// </summary>
    internal class GroundControlPoint : SpatialControlPoint
    {
        [JsonConstructor]
        internal GroundControlPoint(double lat = 0d, double lon = 0d, double altitude = 0d, SpatialReference sr = null)
          : base(lat, lon, altitude, sr)
        {
        }

        /// <summary>
        /// The paths of the point's control photos (swatches), in the order they were added.
        /// </summary>
        [JsonProperty("swatches")]
        public List<string> ImageSwatches { get; set; } = new List<string>();

        /// <summary>
        /// Adds a control photo; a path the point has already is not added again.
        /// </summary>
        public void AddImageSwatch(string swatchPath)
        {
            ImageSwatches ??= new List<string>();
            if (!string.IsNullOrWhiteSpace(swatchPath) && !ImageSwatches.Contains(swatchPath, StringComparer.OrdinalIgnoreCase))
                ImageSwatches.Add(swatchPath);
        }

        /// <summary>
        /// Removes a control photo from the point (its file stays).
        /// </summary>
        public void RemoveImageSwatch(string swatchPath)
        {
            ImageSwatches?.RemoveAll(x => string.Equals(x, swatchPath, StringComparison.OrdinalIgnoreCase));
        }
    }
}
