/*
 * Links a catalog item to a project output; SharedStorageFolder is the only settable member, and
 * the extent and existence checks run asynchronously.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using ServiceContracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal interface ICatalogableProjectItem
    {
        IProjectOutput Output { get; }

        D2MOutputItemType D2MOutputItemType { get; }

        string SharedStorageFolder { get; set; }

        CatalogDatasetItemStatus Status { get; }

        Task<string> GetExtentAsync();

        Task<bool> OutputsExist();
    }
}
