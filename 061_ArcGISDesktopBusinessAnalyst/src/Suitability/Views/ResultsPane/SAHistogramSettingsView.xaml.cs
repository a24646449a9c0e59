/*
 * Code-behind for the histogram settings view in the Suitability results pane; the constructor
 * only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.ResultsPane
{
    /// <summary>
    /// Interaction logic for SAHistogramSettingsView.xaml
    /// </summary>
    public sealed partial class SAHistogramSettingsView : UserControl
    {
        public SAHistogramSettingsView()
        {
            InitializeComponent();
        }
    }
}
