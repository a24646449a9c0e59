/*
 * Shows a modal window that asks for details for a copy of a dataset. A DuplicateDatasetVM bound
 * as DataContext holds the entered values and decides validity. OK closes with a true result only
 * when that view model reports valid input, while Close and Escape dismiss it.
 */
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC.MetroWindows

{
    public partial class DuplicateDatasetPopup : MetroWindow
    {
        private DuplicateDatasetVM _viewModel;

        internal DuplicateDatasetPopup(BDCDatasetProperties originalDataset, bool propertiesOpenFromCatalog, List<string> datasetNamesList, object caller = null)
        {
            // The view model is set before InitializeComponent so that XAML bindings resolve
            // against it.
            _viewModel = new DuplicateDatasetVM(originalDataset, propertiesOpenFromCatalog, datasetNamesList, caller);
            DataContext = _viewModel;
            InitializeComponent();

            Title = $"{LocalResources.BDCResources.BDC_Duplicate}: {originalDataset.Name}";
            PreviewKeyDown += CloseOnEscape;
        }
        private void OK(object sender, RoutedEventArgs e)
        {
            // A null view model counts as invalid, so OK then does nothing and the window stays
            // open.
            if (_viewModel?.IsValid ?? false)
            {
                DialogResult = true;
                Close();
            }
        }
        private void Close(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, so Close() is not
            // called here.
            DialogResult = false;
        }

        private void CloseOnEscape(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Closing without setting DialogResult makes ShowDialog return false, the same
                // result as the Close button.
                Close();
            }
        }
    }
}
