using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A multiband raster whose bands can be composited (the orthomosaic: its band combinations and
    /// indices). Its pyramids are JPEG compressed like imagery.
    /// </summary>
    internal abstract class CompositableRasterOutput : RasterOutput
    {
        protected CompositableRasterOutput()
        {
            Flags |= ProjectOutputFlags.SetRasterLayerSymbology;
        }

        /// <summary>
        /// Whether the raster has bands enough to composite (three or more).
        /// </summary>
        public async Task<bool> IsCompositableAsync() => await GetBandCountAsync() >= 3;

        public override string GetPyramidCompression(Project.IDroneProject droneProject) => "JPEG";
    }

    /// <summary>
    /// A raster of one band (an orthomosaic of a single band camera); its pyramids are compressed
    /// without loss.
    /// </summary>
    internal abstract class SingleBandRasterOutput : RasterOutput
    {
        public override string GetPyramidCompression(Project.IDroneProject droneProject) => "LZ77";

        [JsonIgnore]
        public int BandCount => 1;
    }
}
