/*
 * Code-behind for a Metro window used to create a new file geodatabase; its layout and bindings
 * come from the matching XAML. The constructor only calls InitializeComponent to load that markup,
 * and the class adds no fields, handlers or other logic.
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
    /// Interaction logic for CreateNewFGDBView.xaml
    /// </summary>
    internal partial class CreateNewFGDBView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {

        public CreateNewFGDBView()
        {
            InitializeComponent();
        }
    }
}
