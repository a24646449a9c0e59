/*
 * Code-behind for a WPF user control; its constructor only loads the content declared in the
 * matching XAML.
 */
using System.Windows.Controls;

using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for SatelliteImageCollectionView.xaml
    /// </summary>
    internal partial class SatelliteImageCollectionView : UserControl
    {
        public SatelliteImageCollectionView()
        {
            InitializeComponent();
        }
    }
}
