/*
 * Code-behind for a WPF UserControl; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Import
{
    /// <summary>
    /// Interaction logic for ImportGcpFromFeatureClassView.xaml
    /// </summary>
    public partial class ImportGcpFromFeatureClassView : UserControl
    {
        public ImportGcpFromFeatureClassView()
        {
            InitializeComponent();
        }
    }
}
