/*
 * Saves a picture of one WPF element by rendering its parent into a bitmap, cutting out the
 * child's region and writing that region to the file the user picks as a PNG. The child's corners
 * are translated into the parent's coordinates first, so the crop rectangle and the rendered
 * bitmap share one coordinate space.
 */
using ArcGIS.Desktop.Intelligence.Common.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;


namespace ArcGIS.Desktop.Intelligence.Common.Models
{
    internal static class ExportFrameworkElement
    {
        /// <summary>
        /// The parent must be a FrameworkElement, because it is cast to read its ActualWidth and
        /// ActualHeight; any other UIElement throws InvalidCastException.
        /// </summary>
        internal static void ExportElement(FrameworkElement childFrameworkElement, UIElement parentUIElement, ISaveFileDialog saveFileDialog)
        {
            if (childFrameworkElement == null || parentUIElement == null || saveFileDialog == null) throw new ArgumentNullException();

            // ShowDialog returns bool?, so both cancel (false) and null skip the export and write
            // nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                //Get points (to be cropped against) 
                Point relativePoint = childFrameworkElement.TranslatePoint(new Point(0, 0), parentUIElement);
                // This is the child's bottom-right corner in parent coordinates; for a 100x50
                // child placed at (10,20) the two corners are (10,20) and (110,70).
                Point startPoint = childFrameworkElement.TranslatePoint(new Point(childFrameworkElement.ActualWidth, childFrameworkElement.ActualHeight), parentUIElement);
                // The parent's size is truncated to whole pixels, matching the bitmap size below.
                Int32Rect cropRectangle = DotNetHelper.GetCropRect(relativePoint, startPoint, (int)((FrameworkElement)parentUIElement).ActualWidth, (int)((FrameworkElement)parentUIElement).ActualHeight);

                //Get parent visual
                int width = (int)((FrameworkElement)parentUIElement).ActualWidth;
                int height = (int)((FrameworkElement)parentUIElement).ActualHeight;
                // At 96 DPI one bitmap pixel equals one device-independent unit, so the translated
                // points can be used directly as pixel offsets.
                RenderTargetBitmap targetBitmap = new RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                targetBitmap.Render(parentUIElement);

                //crop to get child visual image
                CroppedBitmap croppedBitmap = new CroppedBitmap(targetBitmap, cropRectangle);

                //Save to file
                using (var outStream = new FileStream(saveFileDialog.FileName, FileMode.Create))
                {
                    // FileMode.Create overwrites any existing file at the chosen path, and the PNG
                    // holds one frame.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(croppedBitmap));
                    encoder.Save(outStream);
                }
            }
        }
    }
}
