/*
 * Code-behind for the new-catalog-dataset view; its constructor only loads the markup-defined
 * layout through InitializeComponent.
 */
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    internal partial class CreateNewCatalogDatasetView
    {
        
        public CreateNewCatalogDatasetView()
        {
            InitializeComponent();
        }
    }
}
