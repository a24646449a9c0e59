/*
 * Code-behind for a MetroWindow dialog, whose constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Interaction logic for STACConnectionDialogView.xaml
    /// </summary>
    internal partial class STACConnectionDialogView : MetroWindow
    {
        public STACConnectionDialogView()
        {
            InitializeComponent();
        }
    }
}
