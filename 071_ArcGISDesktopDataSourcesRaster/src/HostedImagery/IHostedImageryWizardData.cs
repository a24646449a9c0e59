using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    /// <summary>
    /// Interface that defines the required properties for a Hosted Imagery Wizard
    /// </summary>
    internal interface IHostedImageryWizardData
    {
        /// <summary>
        /// Tiled and dynamic output can each be switched on; SelectedRasterTypeProperties holds a
        /// different kind of value for each.
        /// </summary>
        bool CreateTiledImageryLayer { get; set; }
        bool CreateDynamicImageryLayer { get; set; }
        bool StartNewDynamicImageCollectionWithOneImage { get; set; }
        esriWebImageryLayerInputType ImageryLayerInputType { get; set; }
        esriCollectionOfImagesProcessingMode CollectionOfImagesProcessingMode { get; set; }
        string SelectedRasterType { get; set; }
        /// <summary>
        /// When CreateTiledImageryLayer is true, this property contains the serialized string from the NativePropertySet corresponding to the selected raster type
        /// When CreateDynamicImageryLayer is true, this property contains the NativePropertySet corresponding to the selected Mosaicking method and value
        /// </summary>
        object SelectedRasterTypeProperties { get; set; }
        /// <summary>
        /// Totals of the files chosen for upload, shown to the user before publishing.
        /// </summary>
        int TotalFiles { get; set; }
        double TotalFileSize { get; set; }
        string SourceDataFilesToUpload { get; set; }
        string PreparedDynamicImageCollection { get; set; }
        IDictionary<string, object> TiledImageryLayerItemInfo { get; set; }
        IDictionary<string, object> DynamicImageryLayerItemInfo { get; set; }
        /// <summary>
        /// Raise this after changing several properties, so the UI updates once.
        /// </summary>
        void NotifyPropertyChanged();
    }
}
