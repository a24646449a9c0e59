/*
 * Code-behind for SpatialView; it only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataEngineering
{
    public partial class SpatialView : UserControl
    {
        public SpatialView()
        {
            InitializeComponent();
        }
    }
}
