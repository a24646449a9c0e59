/*
 * Code-behind for the scatterplot tab settings view in the Suitability results pane; the
 * constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.ResultsPane
{
    /// <summary>
    /// Interaction logic for SAScatterplotTabSettingsView.xaml
    /// </summary>
    public sealed partial class SAScatterplotTabSettingsView : UserControl
    {
        public SAScatterplotTabSettingsView()
        {
            InitializeComponent();
        }
    }
}
