/*
 * WPF user control whose content is defined in its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

internal partial class OrthoProdMeshesView : UserControl
{
    public OrthoProdMeshesView()
    {
        // Loads the XAML content; named elements are unset before this runs.
        InitializeComponent();
    }
}
