/*
 * Code-behind for the terrain property page. It counts validation errors raised by its
 * ErrorValidationTextBox controls and reports to the TerrainViewModel in DataContext whether any
 * remain.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Windows;
using System.Windows.Controls;
using ErrorValidationTextBox = ArcGIS.Desktop.Internal.Framework.Controls.ErrorValidationTextBox;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    /// <summary>
    /// Interaction logic for TerrainView.xaml
    /// </summary>
    internal partial class TerrainView : UserControl
    {
        public TerrainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Number of outstanding validation errors: Added increments it and Removed decrements it.
        /// For example, two errors followed by one fix leave 1, so IsValid stays false.
        /// </summary>
        private int _errorCount = 0;

        private void HandleValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (sender is ErrorValidationTextBox)
            {
                TerrainViewModel vm = DataContext as TerrainViewModel;
                if (e.Action == ValidationErrorEventAction.Added)
                    _errorCount++;
                else if (e.Action == ValidationErrorEventAction.Removed)
                    _errorCount--;
                vm.IsValid = (_errorCount <= 0);
            }
        }
    }
}
