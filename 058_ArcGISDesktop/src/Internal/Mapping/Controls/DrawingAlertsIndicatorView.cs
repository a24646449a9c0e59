using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The drawing alerts indicator of a view's status bar: it shows its content (the indicator's button) while its data
  /// context, the pane's <see cref="DrawingAlertsIndicator"/>, has a view, and is collapsed otherwise.
  /// </summary>
  public class DrawingAlertsIndicatorView : ContentControl
  {
    public DrawingAlertsIndicatorView()
    {
      DataContextChanged += (s, e) => Update();
    }

    private void Update()
    {
      if (DataContext is DrawingAlertsIndicator indicator)
      {
        indicator.PropertyChanged -= Indicator_PropertyChanged;
        indicator.PropertyChanged += Indicator_PropertyChanged;
      }
      Visibility = (DataContext as DrawingAlertsIndicator)?.PaneView != null ? Visibility.Visible : Visibility.Collapsed;
    }

    private void Indicator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => Update();
  }
}
