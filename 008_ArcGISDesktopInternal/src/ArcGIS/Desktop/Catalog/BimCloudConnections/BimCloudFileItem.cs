/*
 * Abstract catalog item built from an ItemInfoValue passed to its base; each subclass must
 * download its file into a given directory and return the resulting Item.
 */
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Catalog.BimCloudConnections
{
	public abstract class BimCloudFileItem : ProjectItemInfoCrawl
	{
		public abstract Core.Item DownloadItem(string directoryPath);

		internal BimCloudFileItem(ItemInfoValue iiv) : base(iiv)
		{
		}
	}
}
