/*
 * Code-behind for the scatterplot tab settings view; its constructor calls InitializeComponent to
 * build the controls declared in the matching XAML partial.
 */
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Views
{
    /// <summary>
    /// Interaction logic for BCScatterplotTabSettingsView.xaml
    /// </summary>
    public partial class BCScatterplotTabSettingsView 
    {
        public BCScatterplotTabSettingsView()
        {
            InitializeComponent();
        }
    }
}
