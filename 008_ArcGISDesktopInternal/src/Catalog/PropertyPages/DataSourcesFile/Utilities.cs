/*
 * Asks the data-sources-file service, on the QueuedTask worker, whether an item is supported. It
 * returns the supported type string and whether the item targets a road and rail alignment design
 * view. A missing service or any exception from the check yields an empty string and false.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	public class Utilities
	{
		public static Task<(string supportedType, bool isItemForRoadAndRailAlignmentDesignView)> IsItemSupportedAsync(ItemInfoValue infoValue)
		{
			return QueuedTask.Run(() =>
			{
				// Check if DataSourcesFileService is available
				if (DataSourcesFileService == null)
					return (string.Empty, false);
				
				try
				{
					var service = DataSourcesFileService;
					var info = infoValue;
					var supportedType = service.IsSupported(ref info, out bool isItemForRoadAndRailAlignmentDesignView);
					return (supportedType, isItemForRoadAndRailAlignmentDesignView);
				}
				catch
				{
					return (string.Empty, false);
				}
			});
		}

		/// <summary>
		/// This is filled on the first successful lookup. A null result from ServiceManager.Find is
		/// not cached, so later accesses look again.
		/// </summary>
		private static IDataSourcesFileService _dataSourcesFileService;

		/// <summary>
		/// DataSourcesFIleService that links FileInfoView (C# project) to AeDataSourcesFile COM object.
		/// </summary>
		public static IDataSourcesFileService DataSourcesFileService => _dataSourcesFileService ?? (_dataSourcesFileService = Framework.Utilities.ServiceManager.Find<IDataSourcesFileService>()); //find and store the value once
	}
}
