/*
 * A CefSharp WPF browser that either lets the base control draw Chromium frames or copies each
 * painted frame into its own WriteableBitmap and draws that bitmap itself. On load, settings
 * fetched from the popup service through QueuedTask choose the mode and the bitmap scaling mode.
 * In custom mode the base control's child visuals are made transparent. Each Paint event copies
 * the frame on the UI thread and invalidates, and OnRender paints a theme background and then the
 * bitmap at device-pixel size.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using CefSharp;
using CefSharp.Wpf;
using ChromiumWebBrowser = CefSharp.Wpf.ChromiumWebBrowser;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  internal class ChromiumOverlay : ChromiumWebBrowser
  {
    /// <summary>
    /// Pbgra32 is 32 bits per pixel, so BytesPerPixel is 4.
    /// </summary>
    protected static readonly PixelFormat PixelFormat = PixelFormats.Pbgra32;
    protected static readonly int BytesPerPixel = (PixelFormat.BitsPerPixel / 8);
    /// <summary>
    /// Holds the latest copied frame; null until the first custom paint and after each settings
    /// load, and replaced when the frame size changes.
    /// </summary>
    protected WriteableBitmap ChromiumFrameBuffer { get; set; }
    public bool IsCustomBitmapDrawing { get; protected set; }

    public ChromiumOverlay() : base()
    {
      ChromiumFrameBuffer = null;

      Loaded += ChromiumOverlay_Loaded;
      Paint += Chromium_Paint;
    }

    private void ChromiumOverlay_Loaded(object sender, RoutedEventArgs e)
    {
      // Started from Loaded so that the child visuals which LoadCEFBitmapSettings walks are in
      // place.
      ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(async () =>
      {
        await LoadCEFBitmapSettings();
      });
    }

    public async Task LoadCEFBitmapSettings()
    {
      if (IsDisposed)
        return;

      var popupService = ServiceManager.Find<IPopupService>();
      // Without the service the defaults stay: IsCustomBitmapDrawing remains false and the base
      // control draws.
      if (popupService == null)
        return;

      bool customBitmapDrawing = false;
      int bitmapScalingMode = (int)BitmapScalingMode.NearestNeighbor;
      // The out values are written into the captured locals on the QueuedTask worker and read
      // after the await; the call's return value is ignored.
      await QueuedTask.Run(() =>
      {
        return popupService.GetCEFBitmapSettings(out customBitmapDrawing, out bitmapScalingMode);
      });

      IsCustomBitmapDrawing = customBitmapDrawing;
      // Only 0 to 3 are accepted as a BitmapScalingMode; a returned 7, for example, falls back to
      // NearestNeighbor.
      if (bitmapScalingMode < 0 || bitmapScalingMode > 3)
        bitmapScalingMode = (int)BitmapScalingMode.NearestNeighbor;

      RenderOptions.SetBitmapScalingMode(this, (BitmapScalingMode)bitmapScalingMode);
      int childCount = VisualTreeHelper.GetChildrenCount(this);
      // In custom mode the base control's own child visuals get opacity 0, so only the bitmap from
      // OnRender shows; otherwise their opacity is restored to 1.
      for (int i = 0; i < childCount; i++)
      {
        var vChromiumOverlay = VisualTreeHelper.GetChild(this, i) as UIElement;
        if (vChromiumOverlay != null)
          vChromiumOverlay.Opacity = IsCustomBitmapDrawing ? 0 : 1;
      }

      // Drops any old frame so the next paint allocates a bitmap at the current size.
      ChromiumFrameBuffer = null;
    }

    protected void Chromium_Paint(object sender, PaintEventArgs e)
    {
      // In default mode the event stays unhandled, so the base control renders the frame.
      if (!IsCustomBitmapDrawing)
        return;

      // Since we are drawing using a WriteableBitmap, rather than the
      // default CefSharp.Wpf.WritableBitmap, we need to catch the
      // OnPaint override and set the handled property.
      e.Handled = true;

      ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
      {
        try
        {
          // DPI is 96 times DpiScaleFactor; a factor of 1.5 gives 144 dpi on both axes.
          float dpiX = 96f * DpiScaleFactor;
          float dpiY = dpiX;
          int width = e.Width;
          int height = e.Height;

          // A bitmap is allocated only on a size change; going from 400x300 to 500x300 makes a new
          // one, while the same size reuses it.
          if (ChromiumFrameBuffer == null || ChromiumFrameBuffer.PixelWidth != width || ChromiumFrameBuffer.PixelHeight != height)
            ChromiumFrameBuffer = new WriteableBitmap(e.Width, e.Height, dpiX, dpiY, PixelFormat, null);

          // Lock holds the back buffer while the whole frame, stride times height bytes, is copied
          // from e.Buffer; only the dirty rectangle is marked, and Unlock lets WPF pick it up.
          ChromiumFrameBuffer.Lock();

          //Copy the pixels from the CEF framebuffer to the WriteableBitmap
          CefSharp.NativeMethodWrapper.MemoryCopy(ChromiumFrameBuffer.BackBuffer, e.Buffer, ChromiumFrameBuffer.BackBufferStride * ChromiumFrameBuffer.PixelHeight);
          ChromiumFrameBuffer.AddDirtyRect(new Int32Rect(e.DirtyRect.X, e.DirtyRect.Y, e.DirtyRect.Width, e.DirtyRect.Height));

          ChromiumFrameBuffer.Unlock();

          // Schedules OnRender so the new frame is drawn.
          InvalidateVisual();
        }
        catch (System.Exception)
        {
          //Eat them as this has no real impact on consumers
        }
      });
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      // The background is painted first in every mode: dark gray for the dark theme, light gray
      // otherwise.
      SolidColorBrush backgroundBrush = new SolidColorBrush(PopupUtilities.CurrentPopupTheme == PopupTheme.Dark ? Color.FromRgb(51, 51, 51) : Color.FromRgb(247, 248, 248));
      drawingContext.DrawRectangle(backgroundBrush, new Pen(Brushes.Transparent, 0), new Rect(0, 0, ActualWidth, ActualHeight));

      // Falls back to base rendering when custom drawing is off or no usable frame exists yet.
      if (!IsCustomBitmapDrawing || ChromiumFrameBuffer == null || ChromiumFrameBuffer.PixelWidth < 1 || ChromiumFrameBuffer.PixelHeight < 1)
      {
        base.OnRender(drawingContext);
        return;
      }

      try
      {
        // Determine location on the primary screen
        System.Windows.Point primaryScreenPoint = PointToScreen(new Point(0, 0));
        // The far corner is offset from the control's screen origin by the bitmap's pixel size,
        // and both corners are mapped back into control units, so each bitmap pixel covers one
        // device pixel; a 300x200 frame at 150% scaling gives a 200x133 unit rectangle.
        Point opposite = new Point(primaryScreenPoint.X + ChromiumFrameBuffer.PixelWidth, primaryScreenPoint.Y + ChromiumFrameBuffer.PixelHeight);

        // Find WPF equivalent relative to control
        var tl = PointFromScreen(primaryScreenPoint);
        var br = PointFromScreen(opposite);

        drawingContext.DrawImage(ChromiumFrameBuffer, new Rect(tl, br));
      }
      catch (System.Exception)
      {
        //Eat them as this has no real impact on consumers
      }
    }
  }
}
