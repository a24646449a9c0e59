using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// Base of the info overlays shown over a map view (the georeferencing info and the focused image info): a title and
  /// a detail text (its data context's InfoControlTitle and DetailedInfoText), shown over the view it is initialized
  /// with; the mouse drags it over the view.
  /// </summary>
  internal class MovableOverlayControl : UserControl
  {
    private MapViewInternal _mapView;
    private Point? _dragStart;
    private readonly TranslateTransform _offset = new TranslateTransform();

    public MovableOverlayControl()
    {
      HorizontalAlignment = HorizontalAlignment.Left;
      VerticalAlignment = VerticalAlignment.Top;
      RenderTransform = _offset;
    }

    /// <summary>The texts an overlay shows; its derived controls set them through the data context.</summary>
    internal class OverlayInfo : PropertyChangedBase
    {
      private string _infoControlTitle = string.Empty;
      private string _detailedInfoText = string.Empty;

      public string InfoControlTitle
      {
        get => _infoControlTitle;
        set => SetProperty(ref _infoControlTitle, value, () => InfoControlTitle);
      }

      public string DetailedInfoText
      {
        get => _detailedInfoText;
        set => SetProperty(ref _detailedInfoText, value, () => DetailedInfoText);
      }
    }

    protected void InitDataContext()
    {
      DataContext = new OverlayInfo();
    }

    /// <summary>Shows the control over the map view.</summary>
    internal void Initialize(MapViewInternal mapView)
    {
      _mapView = mapView;
      _mapView?.AddOverlayControl(this);
    }

    /// <summary>Takes the control off the view it was shown over.</summary>
    internal void Uninitialize()
    {
      var mapView = _mapView;
      _mapView = null;
      if (mapView != null)
        DataSourcesRasterUtils.RunOnUIThread(() => mapView.RemoveOverlayControl(this));
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      if (VisualTreeHelper.GetParent(this) is not UIElement parent)
        return;
      _dragStart = e.GetPosition(parent);
      CaptureMouse();
      e.Handled = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (_dragStart == null || !IsMouseCaptured || VisualTreeHelper.GetParent(this) is not UIElement parent)
        return;
      var position = e.GetPosition(parent);
      _offset.X += position.X - _dragStart.Value.X;
      _offset.Y += position.Y - _dragStart.Value.Y;
      _dragStart = position;
    }

    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonUp(e);
      _dragStart = null;
      if (IsMouseCaptured)
        ReleaseMouseCapture();
    }
  }
}
