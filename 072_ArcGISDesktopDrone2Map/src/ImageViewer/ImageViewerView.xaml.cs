/*
 * Code-behind for the image viewer window, which pans the image by mouse drag and forwards wheel,
 * key and resize input to its view model. When the window loads, it takes the view model from
 * DataContext and hands it this window, the image and its border. A left-button press captures the
 * mouse and records the pointer start and the image's current offset. Moves then update the
 * image's translation, and release ends the drag.
 */
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Drone2Map.ImageViewer
{
  /// <summary>
  /// Interaction logic for ImageViewerView.xaml
  /// </summary>
  internal partial class ImageViewerView : MetroWindow
  {
    #region Private Fields

    private ImageViewerViewModel _vm;
    /// <summary>
    /// Set by a left-button press and cleared on release. Moves only pan while it is true.
    /// </summary>
    private bool _mouseDownDone = false;

    #endregion Private Fields

    #region ctor

    public ImageViewerView()
    {
      InitializeComponent();
      this.MouseWheel += MainWindow_MouseWheel;
      this.image.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(image_MouseLeftButtonDown);
      this.image.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(image_MouseLeftButtonUp);
      this.image.MouseMove += new System.Windows.Input.MouseEventHandler(image_MouseMove);
    }

    #endregion ctor

    #region Private Methods

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      _vm = (ImageViewerViewModel)this.DataContext;
      _vm.View = this;
      _vm.Image = this.image;
      _vm.Border = this.border;
    }

    private void image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.image.ReleaseMouseCapture();
      _mouseDownDone = false;
    }

    private void image_MouseMove(object sender, MouseEventArgs e)
    {
      if (!this.image.IsMouseCaptured) return;
      if (!_mouseDownDone)
        return;
      // No panning happens while the zoom percentage is 0.
      if (_vm.ZoomPercentage == 0)
        return;

      var tt = e.MouseDevice.GetPosition(this.border);
      Matrix m = this.image.RenderTransform.Value;
      // The new offset is the offset at press time plus the pointer's travel. With origin (10, 0),
      // start (100, 100) and the pointer at (130, 90), the offset becomes (40, -10).
      m.OffsetX = _vm.Origin.X + (tt.X - _vm.Start.X);
      m.OffsetY = _vm.Origin.Y + (tt.Y - _vm.Start.Y);

      this.image.RenderTransform = new MatrixTransform(m);
    }

    private void image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (this.image.IsMouseCaptured)
        return;
      this.image.CaptureMouse();
      _vm.Start = e.GetPosition(this.border);
      Point origin = _vm.Origin;
      // Point is a struct, so the copy is changed and then assigned back to store the offsets.
      origin.X = this.image.RenderTransform.Value.OffsetX;
      origin.Y = this.image.RenderTransform.Value.OffsetY;
      _vm.Origin = origin;
      _mouseDownDone = true;
    }

    private void MainWindow_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      // The zoom point is relative to the element that raised the event, or null when the source
      // is not an input element. A positive delta zooms in; zero or a negative delta zooms out.
      System.Windows.Point? pt = null;
      System.Windows.IInputElement isource = e.Source as System.Windows.IInputElement;

      if (isource != null)
      {
        pt = e.GetPosition(isource);
      }

      if (e.Delta > 0)
        _vm.ZoomIn(pt);
      else
        _vm.ZoomOut(pt);
    }

    #region EventHandlers

    private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Key and size events that arrive before Loaded has set the view model are ignored.
      if (_vm != null)
        _vm.HandlePreviewKeyDown(sender, e);
    }

    private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (_vm != null)
        _vm.HandleResize(sender, e);
    }

    #endregion EventHandlers

    #endregion Private Methods

  }
}
