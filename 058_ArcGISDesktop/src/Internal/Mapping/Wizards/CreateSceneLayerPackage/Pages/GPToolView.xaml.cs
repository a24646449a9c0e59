/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage.Pages
{
    internal partial class GPToolView : UserControl
    {
        public GPToolView()
        {
            InitializeComponent();
        }
    }
}
