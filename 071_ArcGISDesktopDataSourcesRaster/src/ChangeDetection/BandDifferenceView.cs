/*
 * WPF user control whose constructor only loads the control's markup-defined layout.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    /// <summary>
    /// Interaction logic for BandDifferenceView.xaml
    /// </summary>
    internal partial class BandDifferenceView : UserControl
    {
        public BandDifferenceView()
        {
            // Builds the visual tree from the markup; named elements are null before this call.
            InitializeComponent();
        }
    }
}
