using System;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Image.Model
{
    /// <summary>
    /// An image of a drone project: its id in the project, its state and its position in the
    /// source image coordinate system.
    /// </summary>
    internal class ProjectImageInfo : DroneProjectImage, IEnableDisableProjectImage
    {
        private static readonly string[] SupportedExtensions = { ".jpg", ".jpeg", ".tif", ".tiff" };

        [JsonProperty("id")]
        public long D2MImageId { get; set; }

        /// <summary>
        /// The image's item id in the project's mosaic dataset; null until the engine added it.
        /// </summary>
        [JsonProperty("itemId")]
        public long? ItemId { get; set; }

        [JsonProperty("status")]
        public ImageStatusEnum Status { get; set; } = ImageStatusEnum.Enabled;

        [JsonIgnore]
        public bool IsEnabled => Status != ImageStatusEnum.Disabled;

        /// <summary>True when processing dropped the image.</summary>
        [JsonIgnore]
        public bool IsDropped => Status == ImageStatusEnum.Dropped;

        /// <summary>True when the user turned the image off or it was filtered out as oblique.</summary>
        [JsonIgnore]
        public bool IsDisabledOrFiltered => Status == ImageStatusEnum.Disabled || Status == ImageStatusEnum.Oblique;

        [JsonProperty("x")]
        public double X { get; set; } = double.NaN;

        [JsonProperty("y")]
        public double Y { get; set; } = double.NaN;

        [JsonProperty("z")]
        public double Z { get; set; } = double.NaN;

        [JsonConverter(typeof(Json.Converters.SpatialReferenceJsonConverter))]
        [JsonProperty("sr")]
        public SpatialReference SpatialReference { get; set; }

        /// <summary>
        /// The processing engine takes the image formats that drones write.
        /// </summary>
        [JsonIgnore]
        public bool IsSupportedImage => !string.IsNullOrWhiteSpace(Path) &&
            Array.Exists(SupportedExtensions, x => string.Equals(x, System.IO.Path.GetExtension(Path), StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The image's GPS position projected from WGS84 to the spatial reference; without a spatial
        /// reference the position as the image gives it (longitude, latitude, altitude). Null when
        /// the image has no position.
        /// </summary>
        public Task<MapPoint> ProjectMapPointAsync(SpatialReference spatialReference)
        {
            return QueuedTask.Run(() =>
            {
                if (!HasGps)
                    return null;
                if (spatialReference == null)
                    return MapPointBuilderEx.CreateMapPoint(Longitude, Latitude, Altitude);
                var point = MapPointBuilderEx.CreateMapPoint(Longitude, Latitude, Altitude, SpatialReferences.WGS84);
                if (SpatialReference.AreEqual(spatialReference, point.SpatialReference, false, false))
                    return point;
                return GeometryEngine.Instance.Project(point, spatialReference) as MapPoint;
            });
        }

        /// <summary>
        /// Keeps the point as the image's coordinate.
        /// </summary>
        public void SetCoordinate(MapPoint point)
        {
            if (point == null)
                return;
            X = point.X;
            Y = point.Y;
            Z = point.HasZ ? point.Z : Altitude;
            SpatialReference = point.SpatialReference;
        }
    }
}
