/*
 * Code-behind for the Metro window used to edit a catalog dataset; its controls and bindings come
 * from the matching XAML. The constructor only runs InitializeComponent to build that markup, and
 * the class declares no further members.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using Path = System.IO.Path;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset
{
    /// <summary>
    /// Interaction logic for EditCatalogDatasetView.xaml
    /// </summary>
    public partial class EditCatalogDatasetView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {

        public EditCatalogDatasetView()
        {
            InitializeComponent();
        }
    }
}
