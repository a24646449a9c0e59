/*
 * Window code-behind for creating a node set; it only loads its XAML.
 */
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Intelligence.Views
{
    internal partial class CreateNodeSetView : ProWindow
    {

        public CreateNodeSetView()
        {
            InitializeComponent();
        }
    }
}
