/*
 * Code-behind for the manage-items view. Its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    /// <summary>
    /// Interaction logic for ManageItemsView.xaml
    /// </summary>
    public partial class ManageItemsView : UserControl
    {
        public ManageItemsView()
		{
            InitializeComponent();
		}
	}
}
