/*
 * Exposes a lazily created single instance whose two public add methods forward to the inherited
 * check-then-add routine, running on whatever thread calls them.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.MosaicDataset
{
	/// <summary>
	/// Mosaic dataset support that focuses on Raster Type-based mosaic datasets.
	/// </summary>
	internal class RasterDatasetMosaicDatasetSupport : RasterTypeMosaicDatasetSupport
	{
		#region Singleton 
		internal static RasterDatasetMosaicDatasetSupport Instance => _instance.Value;

		/// <summary>
		/// With its default mode, System.Lazy builds the instance only once, even when several
		/// threads first read Instance at the same time.
		/// </summary>
		private static readonly System.Lazy<RasterDatasetMosaicDatasetSupport> _instance =
			 new(() => new RasterDatasetMosaicDatasetSupport());
		private RasterDatasetMosaicDatasetSupport()
		{
		}
		#endregion

		public Task<bool> AddRasterAsync(IDroneProject project, string mdPath, object[] parameters)
		{
			return AddRasterAsyncInternal(project, mdPath, parameters);
		}

		/// <summary>
		/// Both public methods pass an empty parallel processing factor, so they take the same add
		/// path.
		/// </summary>
		public Task<bool> AddRastersAsync(IDroneProject project, string mdPath, object[] parameters)
		{
			return AddRastersAsyncInternal(project, mdPath, parameters);
		}
	}
}
