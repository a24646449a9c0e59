using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
	internal sealed partial class MappingModule
	{
		/// <summary>
		/// Computes the full statistics and histogram of the raster layer (every pixel sampled) on
		/// the worker thread, under the progressor.
		/// </summary>
		internal static Task ComputeStatsHistogramAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
		{
			return QueuedTask.Run(() => Current.RasterLayerService.ComputeStatsHist(repositoryID, mapPath, layerPath, 1, 1, string.Empty), progressor);
		}
	}
}
