using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// An output that can be shared as an item of a catalog dataset.
    /// </summary>
    internal interface ICatalogable
    {
        /// <summary>
        /// The type of this <see cref="ICatalogable"/> to be shared with a catalog item
        /// </summary>
        CatalogableItemTypeEnum CatalogDatasetItemType { get; }

        /// <summary>
        /// The name of this <see cref="ICatalogable"/> as it will appear in the Catalog dataset
        /// </summary>
        string CatalogItemName { get; }

        /// <summary>
        /// The label of this <see cref="ICatalogable"/> as it will appear in the Catalog dataset
        /// </summary>
        string CatalogItemLabel { get; }

        /// <summary>
        /// A number indicating the draw order in which these <see cref="ICatalogable"/> will be added to a named set,
        /// which determines the order of these items in the catalog.
        /// <para>Higher numbers indicate higher priority</para>
        /// <para>Please see the ordering value for the set of all possible products in <see cref="ProjectProductTypeEnum"/></para>
        /// </summary>
        int DrawOrder { get; }
    }
}
