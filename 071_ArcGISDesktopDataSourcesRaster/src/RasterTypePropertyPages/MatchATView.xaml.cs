/*
 * Code-behind for a user control that counts the validation errors raised by its error-validating
 * text boxes. After each change it sets the view model's IsValid flag to whether that count is
 * zero or less.
 */
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// Interaction logic for MatchATView.xaml
  /// </summary>
  internal partial class MatchATView : UserControl
  {
    public MatchATView()
    {
      InitializeComponent();
    }

    private int _errorCount = 0;
    private void HandleValidationError(object sender, ValidationErrorEventArgs e)
    {
      // Errors from other senders are ignored, so only these text boxes affect validity.
      if (sender is ArcGIS.Desktop.Internal.Framework.Controls.ErrorValidationTextBox)
      {
        MatchATViewModel viewModel = this.DataContext as MatchATViewModel;
        if (e.Action == ValidationErrorEventAction.Added)
          _errorCount++;
        else if (e.Action == ValidationErrorEventAction.Removed)
          _errorCount--;

        viewModel.IsValid = _errorCount <= 0;
      }
    }
  }
}
