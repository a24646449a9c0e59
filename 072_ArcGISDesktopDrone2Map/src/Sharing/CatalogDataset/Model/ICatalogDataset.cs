using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// A catalog dataset as the create dialog handles it: loaded, then given its shared storage
    /// folder and its type.
    /// </summary>
    internal interface ICatalogDataset
    {
        string CatalogPath { get; }

        Task InitializeAsync();

        Task<bool> SetSharedStorageFolderAsync(string sharedStoragePath);

        Task<bool> SetCatalogTypeAsync(CatalogDatasetTypeEnum catalogType);
    }

    internal partial class CatalogDataset
    {
        Task ICatalogDataset.InitializeAsync() => InitializeAsync();

        Task<bool> ICatalogDataset.SetSharedStorageFolderAsync(string sharedStoragePath) => SetSharedStorageFolderAsync(sharedStoragePath);

        Task<bool> ICatalogDataset.SetCatalogTypeAsync(CatalogDatasetTypeEnum catalogType) => SetCatalogTypeAsync(catalogType);
    }
}
