/*
 * Contracts for analyzer solutions. One runs asynchronously and then reports success or
 * cancellation. The other receives a repository ID, a map path and a footprint layer path.
 */
using ArcGIS.Desktop.DataSourcesRaster.MosaicDatasetAnalyzer;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.MosaicDatasetAnalyzer
{
    internal interface IAnalyzeSolutionExecute
    {
        string SolutionName { get; }
        string SolutionID { get; }
        Task ExecuteAsync();
        bool Succeeded { get; }
        bool Canceled { get; }
    }

    internal interface IAnalyzeSolutionSelectItems
    {
        void SetLayerInfo(int repositoryID, string mapPath, string footprintLayerPath);
    }
}
