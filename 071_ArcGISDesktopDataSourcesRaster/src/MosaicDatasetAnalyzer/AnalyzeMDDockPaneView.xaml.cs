using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.MosaicDatasetAnalyzer;

/// <summary>
/// Interaction logic for AnalyzeMDDockPaneView.xaml
/// </summary>
internal partial class AnalyzeMDDockPaneView : UserControl
{
    /// <summary>
    /// Markup sets x:ClassModifier="internal" so this partial must also stay internal.
    /// </summary>
    public AnalyzeMDDockPaneView()
    {
        // Builds the element tree from the XAML, which has no content.
        InitializeComponent();
    }
}
