using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.ImageViewer
{
  /// <summary>
  /// The image viewer window's view model: it shows the selected project image fitted to the window,
  /// zooms in steps around the mouse and keeps the pan origin that the view drags from. A zoom of 0
  /// percent is the fitted image, which is not panned.
  /// </summary>
  internal class ImageViewerViewModel : ViewModelBase
  {
    #region Private Fields

    private const double ZoomStep = 1.25;
    private double _zoomPercentage;
    private ProjectImageInfo _selectedImage;

    #endregion Private Fields

    #region Public Properties

    public ImageViewerView View { get; set; }

    public System.Windows.Controls.Image Image { get; set; }

    public Border Border { get; set; }

    /// <summary>Where the drag started, in the border's coordinates.</summary>
    public Point Start { get; set; }

    /// <summary>The image's offset when the drag started.</summary>
    public Point Origin { get; set; }

    /// <summary>How far the image is zoomed beyond its fitted size, in percent.</summary>
    public double ZoomPercentage
    {
      get => _zoomPercentage;
      private set => SetProperty(ref _zoomPercentage, value);
    }

    public ProjectImageInfo SelectedImage
    {
      get => _selectedImage;
      private set => SetProperty(ref _selectedImage, value);
    }

    #endregion Public Properties

    #region Internal Methods

    /// <summary>
    /// Shows the image's file, fitted; an image whose file can't be read leaves the viewer empty.
    /// </summary>
    internal void SetSelectedImage(ProjectImageInfo projectImage)
    {
      SelectedImage = projectImage;
      if (View != null)
        View.Title = Path.GetFileName(projectImage?.Path ?? string.Empty);
      if (Image == null)
        return;
      ResetZoom();
      try
      {
        Image.Source = projectImage != null && File.Exists(projectImage.Path)
          ? new BitmapImage(new Uri(projectImage.Path, UriKind.Absolute))
          : null;
      }
      catch (Exception ex)
      {
        Drone2MapLogger.Error(ex, this, nameof(SetSelectedImage));
        Image.Source = null;
      }
    }

    internal void ZoomIn(Point? center) => Zoom(ZoomStep, center);

    /// <summary>Zooms out, down to the fitted image at most.</summary>
    internal void ZoomOut(Point? center) => Zoom(1 / ZoomStep, center);

    /// <summary>Plus and minus zoom around the middle, Escape closes the viewer.</summary>
    internal void HandlePreviewKeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Add:
        case Key.OemPlus:
          ZoomIn(null);
          e.Handled = true;
          break;
        case Key.Subtract:
        case Key.OemMinus:
          ZoomOut(null);
          e.Handled = true;
          break;
        case Key.Escape:
          View?.Close();
          e.Handled = true;
          break;
      }
    }

    /// <summary>A resized window shows the image fitted again.</summary>
    internal void HandleResize(object sender, SizeChangedEventArgs e) => ResetZoom();

    #endregion Internal Methods

    #region Private Methods

    private void Zoom(double factor, Point? center)
    {
      if (Image == null)
        return;
      Matrix m = Image.RenderTransform.Value;
      double scale = m.M11 * factor;
      if (scale <= 1)
      {
        ResetZoom();
        return;
      }
      var at = center ?? new Point(Image.ActualWidth / 2, Image.ActualHeight / 2);
      m.ScaleAtPrepend(factor, factor, at.X, at.Y);
      Image.RenderTransform = new MatrixTransform(m);
      ZoomPercentage = Math.Round((m.M11 - 1) * 100);
    }

    private void ResetZoom()
    {
      if (Image != null)
        Image.RenderTransform = new MatrixTransform(Matrix.Identity);
      Origin = new Point();
      ZoomPercentage = 0;
    }

    #endregion Private Methods
  }
}
