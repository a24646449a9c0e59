using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.GeoProcessing.BDC.MetroWindows
{
    /// <summary>
    /// Interaction logic for PreviewDatasetPopup.xaml
    /// </summary>
    public partial class PreviewDatasetPopup : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        private PreviewBDCFloatingViewModel _viewModel;

        internal PreviewDatasetPopup(BDCDatasetProperties dataset, string csv_path)
        {
            this._viewModel = new PreviewBDCFloatingViewModel(dataset, csv_path);
            // The view model becomes the DataContext before InitializeComponent, so XAML bindings
            // already have it when they are first evaluated.
            this.DataContext = this._viewModel;
            InitializeComponent();
            this.Title = $"{BDCResources.BDC_PreviewDataset}: {dataset.Name}";
        }

      
        private void dataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            var textColumn = new DataGridTextColumn()
            {
                Width = 100,
                Header = e.PropertyName,
                Binding = new Binding("[" + e.PropertyName + "]"),
                SortMemberPath = e.PropertyName,
            };
            e.Column = textColumn;
        }
    }
}
