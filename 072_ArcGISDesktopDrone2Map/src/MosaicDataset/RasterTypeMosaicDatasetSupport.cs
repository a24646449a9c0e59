/*
 * Puts every add or remove behind CanAddRastersAsync for the target mosaic dataset. Only if that
 * check passes does it hand geoprocessing parameters to the base add or remove routine. A failed
 * check returns false without running any tool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;


namespace ArcGIS.Desktop.Drone2Map.MosaicDataset
{
	/// <summary>
	/// Base class for support of Raster Type-based mosaic datasets.
	/// </summary>
	internal abstract class RasterTypeMosaicDatasetSupport : MosaicDatasetSupport
	{
		protected async Task<bool> AddRasterAsyncInternal(IDroneProject project, string mdPath, object[] parameters)
		{
			if (await CanAddRastersAsync(project, mdPath) == false)
				return false;

			return await AddRastersInternalAsync(project, parameters, "");
		}

		protected async Task<bool> AddRastersAsyncInternal(IDroneProject project, string mdPath, object[] parameters, string parallelProcessingFactor = "")
		{
			if (await CanAddRastersAsync(project, mdPath) == false)
				return false;

			return await AddRastersInternalAsync(project, parameters, parallelProcessingFactor);
		}

		protected async Task<bool> RemoveRastersAsyncInternal(IDroneProject project, string mdPath, IEnumerable<long> oids)
		{
			// Removal reuses the add check, so a dataset that cannot take rasters cannot have any
			// removed either.
			if (await CanAddRastersAsync(project, mdPath) == false)
				return false;

			// The OIDs become an OBJECTID where clause. The remove tool then gets just two values:
			// the dataset path and that clause.
			string whereClause = DatasetUtils.Instance.GetWhereClause("OBJECTID", oids, false);
			var parameters = Geoprocessing.MakeValueArray(
				mdPath, whereClause);

			return await RemoveRastersInternalAsync(project, parameters);
		}
	}
}
