using ArcGIS.Core.CIM;
using ServiceContracts;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// Read-only view of a catalog item for the dashboard grid; state changes only through
    /// SetExistsInCatalog and SetDateAsync.
    /// </summary>
    internal interface ICatalogableItem
    {
        #region External Properties        
        /// <summary>
        /// Application independent name of the dataset.
        /// </summary>
        string ItemName { get; }

        /// <summary>
        /// The name identified by the user for this item.
        /// This could be as simple as the ItemName, or be user-defined.
        /// </summary>
        string ItemTitle { get; }

        /// <summary>
        /// The shape type of the item, provided by ArcGIS .. an enum.
        /// </summary>
        mitaDorType ShapeType { get; }
        
        /// <summary>
        /// Enum, based on input: FEATURE_CLASS, TIN, 
        /// </summary>
        CatalogDatasetItemType ItemType { get; }
        
        /// <summary>
        /// A type that can be displayed to the user in the catalog item grid summary
        /// display this value, not the enum, ItemType
        /// </summary>
        string DisplayType { get; }

        /// <summary>
        /// A date, this could be created date, published date, last updated.. or a custom
        /// date that allows tracking when the data item was created (and the product from it)
        /// </summary>
        DateOnly ItemDate { get; }

        /// <summary>
        /// The identified source name (example, shared or project)
        /// </summary>
        string ItemSource { get; }
        
        /// <summary>
        /// The absolute path that can be used by a consumer to work with the item from 
        /// the identified location
        /// </summary>
        string ItemPath { get; }
        
        /// <summary>
        /// The draw order when displaying in the scene.. -1 is invalid and not used. This
        /// is only for the user visible layer in the scene.
        /// </summary>
        int DrawOrder { get; }
        
        /// <summary>
        /// Current status of the item.
        /// </summary>
        CatalogDatasetItemStatus Status { get; }

        /// <summary>
        /// Return the extent of this item as a well-known-text (WKT) string.
        /// Note: WKT strings are in parenthesis with matching parenthesis to 
        /// properly separate extent coordinates from subsequent fields/data.
        /// </summary>
        /// <returns></returns>
        Task<string> GetExtentAsync();

        /// <summary>
        /// Tracks whether the item is already listed in the catalog, so it is not added twice.
        /// </summary>
        bool ExistsInCatalog { get; }

        /// <summary>
        /// The only setter for ExistsInCatalog; callers update membership through this method.
        /// </summary>
        void SetExistsInCatalog(bool exists);

        /// <summary>
        /// Based on the item type, asynchronously determine the datetime stamp that 
        /// indicates when the data was last written / updated to disk. Date should
        /// be local date/time.
        /// </summary>
        /// <returns></returns>
        Task SetDateAsync();
        #endregion
    }
}
