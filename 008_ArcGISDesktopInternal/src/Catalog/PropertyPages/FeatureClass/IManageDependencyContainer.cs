/*
 * Async seam behind the feature class property pages. It reads manage properties for datasets,
 * feature datasets and file geodatabases. It runs geodatabase registration and file geodatabase
 * compression, both returning geoprocessing results, and answers relationship class questions by
 * name.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    internal interface IManageDependencyContainer 
    {
        Task<INativePropertySet> GetManageDatasetProperties(ItemInfoValue iiv);

        Task<INativePropertySet> GetManageFeatureDatasetProperties(ItemInfoValue iiv);

        Task<INativePropertySet> GetManageFileGDBProperties(ItemInfoValue iiv);

        Task<IGPResult> RegisterWithGdb(IDatabaseItem dbi);

        /// <summary>
        /// Compression takes a lossless flag; uncompression needs no option and returns the same
        /// result type.
        /// </summary>
        Task<IGPResult> CompressFileGeodatabaseData(Item item, bool lossless);

        Task<IGPResult> UncompressFileGeodatabaseData(Item item);

        Task<bool> IsAttributedRelationshipClass(ItemInfoValue iiv, string name);

        Task<bool> IsMxNRelationshipClass(ItemInfoValue iiv, string name);

        Task<CIMDataConnection> GetCIMDataConnectionFromItemInfoValue(ItemInfoValue iiv);
    }
}
