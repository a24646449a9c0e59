/*
 * Code-behind for the contour dialog window; its constructor only loads the XAML layout.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    public partial class CreateContoursView : MetroWindow
    {
        public CreateContoursView()
        {
            InitializeComponent();
        }
    }
}
