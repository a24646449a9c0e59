/*
 * Builds data source content for each pane; paneId links that content to the later close
 * notification.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using ArcGIS.Desktop.Core;
	using System.Windows;

	public interface IDataSourcesContentProvider
	{
		FrameworkElement GetDataSourcesContent(uint paneId, Item item);

        void OnCatalogViewClosed(uint paneId);
	}
}
