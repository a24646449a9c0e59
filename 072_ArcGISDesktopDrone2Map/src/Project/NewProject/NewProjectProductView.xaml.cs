/*
 * Code-behind for the product-choice window, a MetroWindow whose constructor only loads the layout
 * defined in XAML.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Internal.Framework.Metro;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{
    /// <summary>
    /// Interaction logic for NewProjectProductView.xaml
    /// </summary>
    internal partial class NewProjectProductView : MetroWindow
    {
        public NewProjectProductView()
        {
            InitializeComponent();
        }
    }
}
