using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
    /// <summary>
    /// Parameters used for building the DEM.
    /// </summary>
    internal class DemGenerationCellSizeParameters : IDemGenerationCellSizeParameters
    {
        /// <summary>
        /// The cell size.
        /// </summary>
        public double CellSize { get; set; } = 1;
    }
}
