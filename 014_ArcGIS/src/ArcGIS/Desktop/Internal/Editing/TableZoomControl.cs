using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// Zoom of a table's view, as a percentage (100 shows it at its own size).
  /// </summary>
  public class TableZoomControlViewModel : PropertyChangedBase
  {
    private int zoomLevel = 100;

    public int ZoomLevel
    {
      get => zoomLevel;
      set => SetProperty(ref zoomLevel, value, () => ZoomLevel);
    }
  }

  /// <summary>
  /// Shows its content scaled by ZoomLevel, a percentage.
  /// </summary>
  public class TableZoomControl : ContentControl
  {
    public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
      nameof(ZoomLevel), typeof(int), typeof(TableZoomControl), new PropertyMetadata(100, OnZoomLevelChanged));

    public int ZoomLevel
    {
      get => (int)GetValue(ZoomLevelProperty);
      set => SetValue(ZoomLevelProperty, value);
    }

    private static void OnZoomLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      double scale = (int)e.NewValue / 100.0;
      ((TableZoomControl)d).LayoutTransform = new ScaleTransform(scale, scale);
    }
  }
}
