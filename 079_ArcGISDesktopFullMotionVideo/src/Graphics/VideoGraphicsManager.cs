/*
 * Manages point graphics placed by clicking the video, each carrying a snapshot of the current
 * MISB metadata attributes sorted by LDS name. The graphics are mirrored on the map overlay and
 * drawn on the video overlay. Saving converts the given graphics to features in a feature class
 * named after the sanitized video name, and clears them only if every one converts. Burn-in
 * renders the given graphics into an offscreen overlay sized to the full video frame and draws it
 * onto a GDI surface. The key, pause and initialization hooks do nothing.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
  internal class VideoGraphicsManager : GraphicsManagerBase, IToolGraphicsManager, IBurnableGraphicsManager
  {
    public VideoGraphicsManager(VideoPaneViewModel videoPaneVM) : base(videoPaneVM)
    {
    }

    protected override Task UninitializeAsyncImpl() => RemoveAsyncImpl();

    protected override Task UpdateAsyncImpl(object data) => UpdateGraphicsOnVideoOverlay();

    /// <summary>
    /// A color change needs both the map overlay and the video overlay redrawn.
    /// </summary>
    protected override async Task UpdateColorAsyncImpl()
    {
      await UpdateGraphicsOnMapOverlay(null);
      await UpdateGraphicsOnVideoOverlay();
    }

    protected override async Task RemoveAsyncImpl()
    {
      await ResetOverlay();
      // Graphics are taken off the map overlay before the list is cleared.
      await BackgroundTask.Run(() =>
      {
        RemoveGraphicsFromMapOverlay(null);
        Graphics.Clear();
      });
    }

    protected override async Task SaveAsyncImpl(object data, List<Graphic> graphics)
    {
      try
      {
        // This call acts only as a guard: if it throws, the save is abandoned silently and nothing
        // is converted.
        VideoUtil.SanitizeVideoName(VideoPaneVM.Video);
      }
      catch
      {
        return;
      }
      FeatureClassParams featureClassParams = new FeatureClassParams
      {
        Name = string.Format(FMVResources.FMVFeatureClassName, VideoUtil.SanitizeVideoName(VideoPaneVM.Video)),
        GDBPath = string.Empty,
        AddToMap = true,
        FrameTime = (int)VideoPaneVM.Video.ElapsedTime.TotalMilliseconds,
        PrecisionTimeStamp = VideoPaneVM.Video.MISBMetadata.Timestamp?.ToOADate() ?? double.NaN,
        MapID = MapID,
        VideoID = VideoID,
        ProjectID = ProjectID,
        GraphicType = GraphicType.Video
      };

      try
      {
        // A partial conversion keeps all the graphics. Exceptions are reported, not rethrown.
        if (await ConvertGraphicsToFeaturesAsync(graphics, featureClassParams) == graphics.Count)
          await RemoveAsyncImpl();
      }
      catch (Exception ex)
      {
        GeneralUtil.NotifyOnException(ex);
      }
    }

    /// <summary>
    /// Graphics clicked before the map view was ready exist only in the list, so they are pushed to
    /// the map overlay once it initializes.
    /// </summary>
    protected override async void MapView_ViewerInitialized(object sender, EventArgs e)
    {
      base.MapView_ViewerInitialized(sender, e);
      await RunOutsideUpdateInternal(true, false, () => AddGraphicsToMapOverlay(Graphics));
    }

    Task IToolGraphicsManager.HandleClickAsync(MouseButtonEventArgs e, System.Windows.Point videoPoint, ArcGIS.Desktop.Internal.DesktopService.WKSPointZ mapCoord) => Task.CompletedTask;

    async Task IToolGraphicsManager.HandleClickAsyncImpl(MouseButtonEventArgs e, System.Windows.Point videoPoint, ArcGIS.Desktop.Internal.DesktopService.WKSPointZ mapCoord)
    {
      // The metadata is captured before the background task, so it reflects the moment of the
      // click.
      var clickMetadata = VideoPaneVM.Video.MISBMetadata.MetadataAttributes.Values.ToList();
      Graphic graphic = await BackgroundTask.Run(() => new Graphic(GraphicType.Video, mapCoord) { Metadata = clickMetadata.OrderBy(md => md.LDSName).ToList() });
      // Without an initialized map view, the graphic is kept for the later ViewerInitialized push.
      // If the view is initialized but the map overlay rejects the graphic, it is dropped.
      if (!IsMapViewInitialized() || await AddGraphicToMapOverlay(graphic))
      {
        Graphics.Add(graphic);
        await UpdateGraphicsOnVideoOverlay();
      }
    }

    Task IToolGraphicsManager.InitializeGraphicsAsync(bool active) => Task.CompletedTask;

    Task IToolGraphicsManager.InitializeGraphicsAsyncImpl() => Task.CompletedTask;

    Task IToolGraphicsManager.PauseAsync() => Task.CompletedTask;

    Task IToolGraphicsManager.PauseAsyncImpl() => Task.CompletedTask;

    Task IToolGraphicsManager.HandleKeyUpAsync(KeyEventArgs e) => Task.CompletedTask;

    Task IToolGraphicsManager.HandleKeyUpAsyncImpl(KeyEventArgs e) => Task.CompletedTask;

    Task IBurnableGraphicsManager.BurnInAsync(System.Drawing.Graphics gdiSurface) => Task.CompletedTask;

    Task IBurnableGraphicsManager.BurnInAsyncImpl(System.Drawing.Graphics gdiSurface, List<Graphic> graphics) => BackgroundTask.Run(() =>
    {
      // An empty list leaves the surface untouched.
      if (graphics.Count == 0)
        return;
      var overlay = CreateOverlay(VideoPaneVM.Video.Width, VideoPaneVM.Video.Height);
      var vvParams = VideoPaneVM.VideoPanZoomUtility.GetVideoViewParams();
      // The view size is set to the video frame size so the overlay matches the bitmap drawn on
      // the surface.
      vvParams.ViewWidth = VideoPaneVM.Video.Width;
      vvParams.ViewHeight = VideoPaneVM.Video.Height;
      try
      {
        overlay.Lock();
        System.IntPtr buffer = overlay.BackBuffer;
        using (var builder = new GeometryBagBuilder(WGS84))
        {
          var graphicTypes = new List<GraphicType>();
          foreach (Graphic graphic in graphics)
          {
            graphic.GetGeometry(builder);
            graphicTypes.Add(graphic.GraphicType);
          }
          // The handle is taken only after every geometry is added, and the builder is disposed
          // after the native call.
          System.IntPtr hGeometries = Interop.GetHandle(builder);
          VideoPaneVM.Video.CameraTransform.UpdateGraphicsOnVideoOverlay(ProjectID, MapID, VideoID, vvParams,
            graphicTypes.ToArray(), hGeometries, buffer, new string[0], new string[0],
            false);
        }

        // This Bitmap constructor wraps the back buffer memory directly, so it must be disposed
        // before the overlay is unlocked.
        using (var bitmap = new System.Drawing.Bitmap(overlay.PixelWidth, overlay.PixelHeight, overlay.BackBufferStride,
                  System.Drawing.Imaging.PixelFormat.Format32bppArgb, buffer))
        {
          gdiSurface.DrawImage(bitmap, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }
      }
      finally
      {
        // The unlock runs in the finally, so the overlay is released even if rendering throws.
        overlay.Unlock();
        overlay = null;
      }
    });
  }
}
