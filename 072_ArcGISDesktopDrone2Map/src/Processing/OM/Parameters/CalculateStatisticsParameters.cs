/*
 * Holds statistics settings, all hidden from JSON, and turns them into positional tool arguments.
 */
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    internal class CalculateStatisticsParameters : BaseProcessingParameters
    {
        [JsonIgnore]
        public string InRasterDataSet { get; set; }
        [JsonIgnore]
        public long XSkipFactor { get; set; } = 10;
        [JsonIgnore]
        public long YSkipFactor { get; set; } = 10;
        [JsonIgnore]
        public long IgnoreValues { get; set; } = -9999;
        [JsonIgnore]
        public string AreaOfInterest { get; set; } = "#";
        [JsonIgnore] 
        public bool SkipExisting { get; set; }
        
        public virtual object[] GetGpToolParameters()
        {
            // The order is positional. The skip factors go as numbers, an IgnoreValues of -9999
            // becomes "#", and SkipExisting picks SKIP_EXISTING or OVERWRITE. Because the method
            // is virtual, a subclass may replace the array.
            return new object[]
            {
                InRasterDataSet, XSkipFactor,YSkipFactor,
                IgnoreValues == -9999 ? "#" : $"{IgnoreValues}", SkipExisting ? "SKIP_EXISTING" : "OVERWRITE",
                AreaOfInterest,
            };
        }
    }
}
