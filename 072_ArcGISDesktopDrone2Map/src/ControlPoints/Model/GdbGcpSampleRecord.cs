using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The first feature of a feature class as the current field choices read it, shown before the
    /// import; a value the choices can't read stays null.
    /// </summary>
    internal class GdbGcpSampleRecord : PropertyChangedBase
    {
        private string _name;
        private double? _latitude;
        private double? _longitude;
        private double? _elevation;
        private double? _accuracyHorizontal;
        private double? _accuracyVertical;
        private string _imageSwatch;
        private SpatialReference _spatialReference;

        public string Name { get => _name; set => SetProperty(ref _name, value); }

        public double? Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }

        public double? Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }

        public double? Elevation { get => _elevation; set => SetProperty(ref _elevation, value); }

        public double? AccuracyHorizontal { get => _accuracyHorizontal; set => SetProperty(ref _accuracyHorizontal, value); }

        public double? AccuracyVertical { get => _accuracyVertical; set => SetProperty(ref _accuracyVertical, value); }

        /// <summary>
        /// The name of the attachment that would be the point's control photo.
        /// </summary>
        public string ImageSwatch { get => _imageSwatch; set => SetProperty(ref _imageSwatch, value); }

        public SpatialReference SpatialReference { get => _spatialReference; set => SetProperty(ref _spatialReference, value); }
    }
}
