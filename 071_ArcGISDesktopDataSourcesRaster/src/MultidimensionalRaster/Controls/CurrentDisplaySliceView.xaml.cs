/*
 * Code-behind for a WPF user control whose layout comes entirely from its XAML, loaded in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    /// <summary>
    /// Interaction logic for CurrentDisplaySliceView.xaml
    /// </summary>
    internal partial class CurrentDisplaySliceView : UserControl
    {
        public CurrentDisplaySliceView()
        {
            // Named elements from the XAML stay null until this call runs.
            InitializeComponent();
        }
    }
}
