using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Drone2Map.Elevation
{
    /// <summary>
    /// An elevation profile of the project: its line feature (object id and geometry), its name,
    /// the surface it was taken from, its colour and symbol, and the elevations and length along
    /// it.
    /// </summary>
    internal class ElevationProfile
    {
        public long ID { get; set; }

        public ArcGIS.Core.Geometry.Geometry Geometry { get; set; }

        public string Name { get; set; }

        public string Source { get; set; }

        public CIMColor ColorCIM { get; set; }

        public CIMSymbolReference Symbol { get; set; }

        public double MinElevation { get; set; }

        public double MaxElevation { get; set; }

        public double AveElevation { get; set; }

        public double Distance { get; set; }
    }
}
