/*
 * Adds three private fields to a partial view-model class: two collection views and one untyped
 * object, each starting as null.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    internal partial class HostedImageryAddDataViewModel : ArcGIS.Desktop.DataSourcesRaster.HostedImagery.HostedImageryProviderBase, ArcGIS.Desktop.Internal.DesktopService._IRasterDatasetInfoCallback
    {
        private ICollectionView _fileCollectionCV = null;
        private ICollectionView _datasetCollectionCV = null;
        /// <summary>
        /// Typed as object, so it can hold any value, and code reading it must cast it before using
        /// specific members.
        /// </summary>
        private object _rasterTypeProps = null;
    }
}
