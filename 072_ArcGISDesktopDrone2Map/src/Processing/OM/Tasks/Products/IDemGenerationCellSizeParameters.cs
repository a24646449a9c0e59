/*
 * Exposes one double cell size for DEM generation parameters.
 */
namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
    internal interface IDemGenerationCellSizeParameters
    {
        double CellSize { get; }
    }
}
