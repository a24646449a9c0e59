/*
 * Maps a tracker status to a small round icon. On the first request, it builds on the UI thread a
 * dictionary of 16×16 bitmaps: gray for deleted or removed, green for tracking, yellow for
 * searching, and a red outline with a transparent fill for lost. Later requests are plain
 * dictionary lookups. CreateCircle renders one filled or outlined circle into a bitmap and can
 * also save it as PNG.
 */
using ArcGIS.Desktop.Internal.Mapping;

using System;
using System.Collections.Generic;
using System.IO;

using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
    class VideoObjectTrackerStatusIcon
    {
        /// <summary>
        /// Set only at the end of the UI-thread callback, after every icon has been stored.
        /// </summary>
        private static bool _initialized = false;
        private static Dictionary<VideoObjectTrackerStatus, ImageSource> _statusIconDictionary;

        public static ImageSource GetStatusIcon(VideoObjectTrackerStatus status)
        {
            try
            {
                // Create objects on UI thread for use with dependency properties.
                if (!_initialized)
                {
                    ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
                    {
                        _statusIconDictionary = new Dictionary<VideoObjectTrackerStatus, ImageSource>();

                        // Brushes.White is frozen, so a clone is needed before its Opacity can be
                        // set to 0.
                        Brush transparent = Brushes.White.Clone();
                        transparent.Opacity = 0;
                        // A default Pen has no brush, so these circles are drawn filled with no
                        // outline.
                        _statusIconDictionary[VideoObjectTrackerStatus.Deleted] = VideoObjectTrackerStatusIcon.CreateCircle(Brushes.Gray, new Pen());
                        _statusIconDictionary[VideoObjectTrackerStatus.Removed] = VideoObjectTrackerStatusIcon.CreateCircle(Brushes.Gray, new Pen());
                        _statusIconDictionary[VideoObjectTrackerStatus.Tracking] = VideoObjectTrackerStatusIcon.CreateCircle(Brushes.Green, new Pen());
                        _statusIconDictionary[VideoObjectTrackerStatus.Searching] = VideoObjectTrackerStatusIcon.CreateCircle(Brushes.Yellow, new Pen());
                        _statusIconDictionary[VideoObjectTrackerStatus.Lost] = VideoObjectTrackerStatusIcon.CreateCircle(transparent, new Pen(Brushes.Red, 1.5));

                        _initialized = true;
                    });
                }

                // A status with no entry throws KeyNotFoundException, which falls through to the
                // gray Deleted icon.
                return _statusIconDictionary[status];
            }
            catch (Exception)
            {
                return _statusIconDictionary[VideoObjectTrackerStatus.Deleted];
            }
        }

        internal static RenderTargetBitmap CreateCircle(Brush b, Pen p, string savePath = "")
        {
            try
            {
                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                // A radius of 7 around (8,8) leaves 1 px free on each side. The lost icon's 1.5
                // pen spreads 0.75 outward to radius 7.75, which still fits in 16 px.
                drawingContext.DrawEllipse(b, p, new System.Windows.Point(8, 8), 7, 7);

                drawingContext.Close();

                // At 96 DPI, one device-independent unit equals one pixel, so the circle
                // coordinates map directly onto the 16×16 bitmap.
                RenderTargetBitmap targetRenderBmp = new RenderTargetBitmap(16, 16, 96d, 96d, PixelFormats.Pbgra32);
                targetRenderBmp.Render(drawingVisual);

                // A PNG is written only when a save path is given; icons used on screen pass none.
                if (!string.IsNullOrEmpty(savePath))
                {
                    // create png file
                    using (var filestream = new FileStream(savePath, FileMode.Create))
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(targetRenderBmp));
                        encoder.Save(filestream);
                        filestream.Close();
                    }
                }

                return targetRenderBmp;
            }
            catch
            {
                // Any render or file error returns null instead of a bitmap, so a failed PNG save
                // also loses the icon.
                return null;
            }
        }
    }
}
