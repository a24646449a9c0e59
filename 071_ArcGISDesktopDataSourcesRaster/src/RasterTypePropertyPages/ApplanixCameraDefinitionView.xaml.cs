/*
 * Tracks WPF validation errors raised by the control's ErrorValidationTextBox inputs and reports
 * the result to the view model's IsValid flag. It also defines a plain pair of radial distance and
 * distortion values.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// Interaction logic for ApplanixCameraDefinitionView.xaml
  /// </summary>
  internal partial class ApplanixCameraDefinitionView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Running count of outstanding errors, shared by every text box in this control.
    /// </summary>
    private int _errorCount = 0;
    public ApplanixCameraDefinitionView()
    {
      InitializeComponent();
    }

    private void HandleValidationError(object sender, ValidationErrorEventArgs e)
    {
      if (sender is Internal.Framework.Controls.ErrorValidationTextBox)
      {
        ApplanixCameraDefinitionViewModel viewModel = DataContext as ApplanixCameraDefinitionViewModel;
        // Events that arrive while DataContext is not this view model are not counted.
        if (viewModel != null)
        {
          if (e.Action == ValidationErrorEventAction.Added)
          {
            _errorCount++;
          }
          else if (e.Action == ValidationErrorEventAction.Removed)
          {
            _errorCount--;
          }
          // For example, two Added events then one Removed leave a count of 1, so IsValid is
          // false.
          viewModel.IsValid = _errorCount <= 0;
        }
      }
    }
  }
  /// <summary>
  /// Radial distance and distortion
  /// </summary>
  internal class RadialDistancesDistortions : object
  {
    public RadialDistancesDistortions() { }

    public double RadialDistance { get; set; }
    public double RadialDistortion { get; set; }
  }
}
