/*
 * Wraps the inherited add and remove routines in QueuedTask.Run, so their checks and geoprocessing
 * calls start on the ArcGIS Pro queued worker thread. The only way in is a lazily built single
 * instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.MosaicDataset
{
	/// <summary>
	/// Mosaic dataset support that focuses on RFT-based mosaic datasets.
	/// </summary>
	internal class RftMosaicDatasetSupport : RasterTypeMosaicDatasetSupport
	{
		#region Singleton 
		internal static RftMosaicDatasetSupport Instance => _instance.Value;

		private static readonly System.Lazy<RftMosaicDatasetSupport> _instance =
			 new(() => new RftMosaicDatasetSupport());
		private RftMosaicDatasetSupport()
		{
		}
		#endregion

		public Task<bool> AddRastersAsync(IDroneProject project, string mdPath, object[] parameters,
			string parallelProcessingFactor = "")
		{
			// The lambda returns a Task<bool>, which QueuedTask.Run unwraps. The returned task
			// therefore finishes when the add finishes, not merely when it starts.
			return QueuedTask.Run(() =>
			{
				return AddRastersAsyncInternal(project, mdPath, parameters, parallelProcessingFactor);
			});
		}

		public Task<bool> RemoveRastersAsync(IDroneProject project, string mdPath, IEnumerable<long> oids)
		{
			return QueuedTask.Run(() =>
			{
				return RemoveRastersAsyncInternal(project, mdPath, oids);
			});
		}
	}
}
