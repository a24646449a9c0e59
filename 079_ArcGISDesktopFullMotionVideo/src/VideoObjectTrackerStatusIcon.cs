/*
 * Supplies a small round status icon for each VideoObjectTrackerStatus, drawn once on the UI
 * thread and cached in a static dictionary. On first use, GetStatusIcon builds all five icons
 * through SaveVideoObjectTrackerStatusIconToFile, which renders a 16x16 ellipse and also writes it
 * as a PNG when given a path; the empty paths used here mean no file is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.FullMotionVideo
{
	internal class VideoObjectTrackerStatusIcon
	{
		private static bool _initialized;
		private static Dictionary<VideoObjectTrackerStatus, ImageSource> _statusIconDictionary;

		public static ImageSource GetStatusIcon(VideoObjectTrackerStatus status)
		{
			try
			{
				if (!_initialized)
				{
					Internal.Mapping.Utilities.RunOnUIThread(() =>
					{
						_statusIconDictionary = new Dictionary<VideoObjectTrackerStatus, ImageSource>();
						var clearBrush = System.Windows.Media.Brushes.White.Clone();
						// A fully transparent fill makes the Deleted icon a red ring only.
						clearBrush.Opacity = 0;
						_statusIconDictionary[VideoObjectTrackerStatus.Deleted] = SaveVideoObjectTrackerStatusIconToFile(clearBrush, new Pen(Brushes.Red, 1.5), "");
						_statusIconDictionary[VideoObjectTrackerStatus.StronglyTracking] = SaveVideoObjectTrackerStatusIconToFile(Brushes.Green, new Pen(), "");
						_statusIconDictionary[VideoObjectTrackerStatus.WeaklyTracking] = SaveVideoObjectTrackerStatusIconToFile(Brushes.Yellow, new Pen(), "");
						_statusIconDictionary[VideoObjectTrackerStatus.Searching] = SaveVideoObjectTrackerStatusIconToFile(Brushes.Red, new Pen(), "");
						_statusIconDictionary[VideoObjectTrackerStatus.Lost] = SaveVideoObjectTrackerStatusIconToFile(Brushes.Gray, new Pen(), "");
						_initialized = true;
					});
				}
				// A status missing from the dictionary throws KeyNotFoundException, and the catch
				// then returns the Deleted icon instead.
				return _statusIconDictionary[status];
			}
			catch (Exception)
			{
				return _statusIconDictionary[VideoObjectTrackerStatus.Deleted];
			}
		}
		public VideoObjectTrackerStatusIcon() { }
		internal static RenderTargetBitmap SaveVideoObjectTrackerStatusIconToFile(Brush brush, Pen p, string savePath)
		{
			try
			{
				DrawingVisual drawingVisual = new DrawingVisual();
				DrawingContext drawingContext = drawingVisual.RenderOpen();
				// A centre of (8,8) with radius 7 fits the 16x16 bitmap with a one-pixel margin;
				// at 96 DPI one device-independent unit equals one pixel.
				System.Windows.Point startPoint = new System.Windows.Point(8, 8);
				double dRadiusX = 7;
				double dRadiusY = 7;
				drawingContext.DrawEllipse(brush, p, startPoint, dRadiusX, dRadiusY);
				drawingContext.Close();
				RenderTargetBitmap targetBitmap = new RenderTargetBitmap(16, 16, 96, 96, PixelFormats.Pbgra32);
				targetBitmap.Render(drawingVisual);

				if (!string.IsNullOrEmpty(savePath))
				{
					using (FileStream outStream = new FileStream(savePath, FileMode.Create))
					{
						PngBitmapEncoder encoder = new PngBitmapEncoder();
						encoder.Frames.Add(BitmapFrame.Create(targetBitmap));
						encoder.Save(outStream);
						outStream.Close();
					}
				}
				return targetBitmap;
			}
			catch
			{
				// Any drawing or file error yields null, and that null is what gets cached for the
				// status.
				return null;
			}
		}
	}
}
