/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Interaction logic for STACConnectionView.xaml
    /// </summary>
    internal partial class STACConnectionView : UserControl
    {
        public STACConnectionView()
        {
            InitializeComponent();
        }
    }
}
