/*
 * Picks the WPF template for a catalog list entry: PROJECT catalogs get ProjectItemTemplate and
 * every other catalog type gets PortalItemTemplate. Objects of other types also get the project
 * template, and null gets no template.
 */
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Resources
{
    internal class CatalogItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProjectItemTemplate { get; set; }
        public DataTemplate PortalItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return null;

            if(item is CatalogDetails detailsItem)
            {
                if (detailsItem.CatalogType != ServiceContracts.CatalogDatasetType.PROJECT) return PortalItemTemplate;
                return ProjectItemTemplate;
            }

            if (item is CatalogDatasetSharingDetails shareItem)
            {
                // CatalogType is cast here because on this type it is not already the
                // ServiceContracts enum.
                if ((ServiceContracts.CatalogDatasetType)shareItem.CatalogType != ServiceContracts.CatalogDatasetType.PROJECT) return PortalItemTemplate;
                return ProjectItemTemplate;
            }
            return ProjectItemTemplate;
        }
    }
}
