/*
 * Wraps one catalog dataset feature for display in a grid. The engine item's values are read once
 * when the wrapper is built and kept in read-only properties. Only IsSelected changes later, and
 * it raises a property change so the grid follows the selection.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// A feature of a catalog dataset, as the engine reads it (GetCatalogDatasetFeatures), that the
    /// catalog's grid lists and selects.
    /// </summary>
    internal class CatalogDatasetItem : PropertyChangedBase
    {
        private bool _isSelected;

        public CatalogDatasetItem(ICatalogDatasetItemInterop item)
        {
            // The object id is written as invariant-culture text, so the same id gives the same
            // string whatever the user's locale.
            Id = item.GetObjectID().ToString(System.Globalization.CultureInfo.InvariantCulture);
            Label = item.GetItemName();
            ItemPath = item.GetItemSource();
            ItemType = item.GetItemType();
            D2MOutputItemType = item.GetD2MOutputItemType();
            D2MCDShareLocation = item.GetD2MCDShareLocation();
        }

        public string Id { get; }

        public string Label { get; }

        public string ItemPath { get; }

        public CatalogDatasetItemType ItemType { get; }

        public D2MOutputItemType D2MOutputItemType { get; }

        public D2MCDShareLocation D2MCDShareLocation { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
