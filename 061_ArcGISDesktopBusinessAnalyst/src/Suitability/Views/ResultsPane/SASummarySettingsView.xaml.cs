/*
 * Code-behind for the summary settings view in the Suitability results pane; the constructor only
 * loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.ResultsPane
{
    /// <summary>
    /// Interaction logic for SASummarySettingsView.xaml
    /// </summary>
    public sealed partial class SASummarySettingsView : UserControl
    {
        public SASummarySettingsView()
        {
            InitializeComponent();
        }
    }
}
