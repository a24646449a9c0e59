/*
 * Code-behind for a MetroWindow dialog whose constructor builds the window from its XAML markup.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for ImportGCPsView.xaml
    /// </summary>
    internal partial class ImportGCPsView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ImportGCPsView()
        {
            // Controls declared in the XAML, and any named fields for them, exist only after this
            // call.
            InitializeComponent();
        }
    }
}
