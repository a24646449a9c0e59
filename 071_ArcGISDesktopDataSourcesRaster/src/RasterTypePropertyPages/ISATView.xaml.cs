/*
 * Tracks validation errors raised by this control's error-validation text boxes and sets the view
 * model's IsValid flag when the error count drops to zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// Interaction logic for ISATView.xaml
  /// </summary>
  internal partial class ISATView : UserControl
  {

    /// <summary>
    /// Net number of live errors: incremented when one is Added and decremented when one is
    /// Removed.
    /// </summary>
    private int _errorCount;

    public ISATView()
    {
      InitializeComponent();
    }

    private void HandleValidationError(object sender, ValidationErrorEventArgs e)
    {
      if (sender is ErrorValidationTextBox)
      {
        ISATViewModel vm = this.DataContext as ISATViewModel;
        if (e.Action == ValidationErrorEventAction.Added)
          _errorCount++;
        else if (e.Action == ValidationErrorEventAction.Removed)
          _errorCount--;

        // With two errors added and one removed, the count is 1, so IsValid is false.
        vm.IsValid = _errorCount <= 0;
      }
    }
  }
}
