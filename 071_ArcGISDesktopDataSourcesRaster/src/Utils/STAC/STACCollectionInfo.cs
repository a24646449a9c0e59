using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// What is known of a STAC collection when its items are read: the assets the collection
    /// itself lists, whose addresses the items' assets can be mapped to.
    /// </summary>
    class STACCollectionInfo
    {
        public List<STACItemAssetInfo> CollectionAssets { get; set; }
    }

    /// <summary>An asset that a STAC collection lists, by its address.</summary>
    class STACItemAssetInfo
    {
        public string Href { get; set; }
    }
}
