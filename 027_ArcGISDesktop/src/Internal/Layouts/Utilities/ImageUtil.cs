/*
 * Provides two independent static helpers for layout UI. CreatePageIcon draws a small square
 * bitmap of a page with a folded top-right corner, sized to the page's proportions and coloured
 * for the dark or light theme. GetPictureURL builds a browse filter that groups one all-pictures
 * filter with one filter per format, shows the browse dialog, and returns the chosen file path. It
 * returns null if the user cancels.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Utility class for image functions
  /// </summary>
  internal class ImageUtil
  {
    /// <summary>
    /// Creates a page icon
    /// </summary>
    /// <param name="pixSize">Pixel size</param>
    /// <param name="maxSizeInches">Max inch size</param>
    /// <param name="widthInches">Width in inches</param>
    /// <param name="heightInches">Height in inches</param>
    /// <returns>Image source</returns>
    public static ImageSource CreatePageIcon(int pixSize, double maxSizeInches, double widthInches, double heightInches)
    {
      // Any exception raised while sizing, building rectangles or rendering makes the method
      // return null instead of an image, so callers must handle a missing icon.
      try
      {
        int pixWidth = 0, pixHeight = 0;
        // The longer side is scaled against maxSizeInches and the shorter side follows the aspect
        // ratio; square pages take the else branch. Example: pixSize 32, max 11, 11 by 8.5 inches
        // gives pixWidth (int)(32*1+0.5)=32 and pixHeight (int)(32*8.5/11)=24.
        if (heightInches < widthInches)
        {
          double scratchWidth = widthInches / maxSizeInches;
          // Adding 0.5 before the cast rounds the scaled side to the nearest pixel, while the
          // derived side on the next line is truncated.
          pixWidth = (int)(pixSize * scratchWidth + 0.5);
          pixHeight = (int)(pixWidth * heightInches / widthInches);
        }
        else
        {
          double scratchHeight = heightInches / maxSizeInches;
          pixHeight = (int)(pixSize * scratchHeight + 0.5);
          pixWidth = (int)(pixHeight * widthInches / heightInches);
        }
        Rect fullRect = new Rect(0, 0, pixSize, pixSize);
        // The page is centred by integer division, so the 32 by 24 example sits at (0,4).
        // Inflating by -0.5 moves each edge inward by half a unit, giving (0.5,4.5,31,23), so a
        // 1-unit stroke centred on an edge covers exactly one pixel row or column.
        Rect pageRect = new Rect((pixSize - pixWidth) / 2, (pixSize - pixHeight) / 2, pixWidth, pixHeight);
        pageRect.Inflate(-.5, -.5);

        // Sets the fold size to a third of the shorter page side, rounded: min(31,23)*0.33=7.59
        // becomes 8.
        double corner = Math.Round(Math.Min(pageRect.Width, pageRect.Height) * 0.33);

        DrawingVisual drawingVisual = new DrawingVisual();

        // Retrieves the DrawingContext in order to create new drawing content.
        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
        {
          // Draw the background
          Color pageColor;
          // All three colours are opaque; only the application theme chooses between the two sets.
          Color edgeColor;
          Color headerColor;
          if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark)
          {
            pageColor = new Color { A = 255, R = 51, G = 51, B = 51 };
            edgeColor = new Color { A = 255, R = 158, G = 158, B = 158 };
            headerColor = new Color { A = 255, R = 26, G = 72, B = 102 };
          }
          else
          {
            pageColor = new Color { A = 255, R = 248, G = 248, B = 248 };
            edgeColor = new Color { A = 255, R = 109, G = 110, B = 113 };
            headerColor = new Color { A = 255, R = 211, G = 234, B = 249 };
          }

          drawingContext.DrawRectangle(null, null, fullRect);

          // Draw the folded page shape
          StreamGeometry pageShape = new StreamGeometry();
          using (StreamGeometryContext ctx = pageShape.Open())
          {
            // The outline runs from bottom-right through bottom-left and top-left, then cuts the
            // top-right corner diagonally by corner units in each direction. The figure is filled
            // and closed.
            ctx.BeginFigure(pageRect.BottomRight, true, true);
            ctx.LineTo(pageRect.BottomLeft, true, true);
            ctx.LineTo(pageRect.TopLeft, true, true);
            ctx.LineTo(new Point(pageRect.Right - corner, pageRect.Top), true, true);
            ctx.LineTo(new Point(pageRect.Right, pageRect.Top + corner), true, true);
            ctx.LineTo(pageRect.BottomRight, true, true);
          }

          Brush bColor = new SolidColorBrush(pageColor);
          // The shape is filled with no pen because the edges are stroked separately below, so the
          // fold lines can use different widths.
          drawingContext.DrawGeometry(bColor, null, pageShape);

          Pen pen = new Pen(new SolidColorBrush(edgeColor), 1);
          drawingContext.DrawLine(pen, pageRect.BottomRight, pageRect.BottomLeft);
          drawingContext.DrawLine(pen, pageRect.BottomLeft, pageRect.TopLeft);
          drawingContext.DrawLine(pen, pageRect.TopLeft, new Point(pageRect.Right - corner, pageRect.Top));
          // These two lines draw the inner edges of the folded flap, down from the cut and across
          // to the right edge, forming a corner-sized square with the outline.
          drawingContext.DrawLine(pen, new Point(pageRect.Right - corner, pageRect.Top), new Point(pageRect.Right - corner, pageRect.Top + corner));
          drawingContext.DrawLine(pen, new Point(pageRect.Right - corner, pageRect.Top + corner), new Point(pageRect.Right, pageRect.Top + corner));
          drawingContext.DrawLine(pen, new Point(pageRect.Right, pageRect.Top + corner), pageRect.BottomRight);

          // The diagonal fold crease uses a thinner 0.7-unit pen than the 1-unit outline.
          pen = new Pen(new SolidColorBrush(edgeColor), 0.7);
          drawingContext.DrawLine(pen, new Point(pageRect.Right - corner, pageRect.Top), new Point(pageRect.Right, pageRect.Top + corner));

          int inlay = 2;
          // The header band is inset by two units from the top-left and stops at the flap: in the
          // example it is (2.5,6.5) with width 31-8-2=21 and height 8-2=6. On very small pages the
          // width can go negative, Rect then throws, and the method returns null.
          Rect headerRect = new Rect(pageRect.Left + inlay, pageRect.Top + inlay, pageRect.Width - corner - inlay, corner - inlay);
          drawingContext.DrawRectangle(new SolidColorBrush(headerColor), null, headerRect);
        }

        // Converts the Visual (DrawingVisual) into a BitmapSource
        RenderTargetBitmap bmp = new RenderTargetBitmap(pixSize, pixSize, 96, 96, PixelFormats.Default);
        // At 96 DPI one drawing unit maps to one pixel, so the coordinates above are pixel
        // positions in the pixSize-square bitmap.
        bmp.Render(drawingVisual);
        return bmp;
      }
      catch (Exception) { return null; }
    }

    /// <summary>
    /// Gets the picture URL
    /// </summary>
    /// <returns>Url of the picture</returns>
    public static string GetPictureURL()
    {
      // Create all the filters whether they are relevent or not
      BrowseProjectFilter allPicturesFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      // The root filter holds no extension of its own; it only groups the child filters added
      // below.
      allPicturesFilter.BrowsingFilesMode = true;
      allPicturesFilter.BlockAllFileIdentification = true;

      // The combined filter lists every supported extension, and its extension string also becomes
      // the browse environment's default below.
      BrowseProjectFilter allPicFilesFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      allPicFilesFilter.BrowsingFilesMode = true;
      allPicFilesFilter.Name = Resources.PictureFiles + " (*.bmp;*.emf;*.gif;*.jpg;*.jpeg;*.png;*.svg;*.tif;*.tiff;*.webp)";
      allPicFilesFilter.FileExtension = "*.bmp;*.emf;*.gif;*.jpg;*.jpeg;*.png;*.svg;*.tif;*.tiff;*.webp";
      allPicturesFilter.Filters.Add(allPicFilesFilter);

      // Each remaining child filter offers exactly one format, with the resource name followed by
      // its pattern.
      BrowseProjectFilter bmpFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      bmpFilter.BrowsingFilesMode = true;
      bmpFilter.Name = Resources.BMPFile + " (*.bmp)";
      bmpFilter.FileExtension = "*.bmp";
      allPicturesFilter.Filters.Add(bmpFilter);

      BrowseProjectFilter emfFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      emfFilter.BrowsingFilesMode = true;
      emfFilter.Name = Resources.EMFFile + " (*.emf)";
      emfFilter.FileExtension = "*.emf";
      allPicturesFilter.Filters.Add(emfFilter);

      BrowseProjectFilter gifFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      gifFilter.BrowsingFilesMode = true;
      gifFilter.Name = Resources.GIFFile + " (*.gif)";
      gifFilter.FileExtension = "*.gif";
      allPicturesFilter.Filters.Add(gifFilter);

      BrowseProjectFilter jGifFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      jGifFilter.BrowsingFilesMode = true;
      jGifFilter.Name = Resources.JPGFile + " (*.jpg;*.jpeg)";
      jGifFilter.FileExtension = "*.jpg;*.jpeg";
      allPicturesFilter.Filters.Add(jGifFilter);

      BrowseProjectFilter pngFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      pngFilter.BrowsingFilesMode = true;
      pngFilter.Name = Resources.PNGFile + " (*.png)";
      pngFilter.FileExtension = "*.png";
      allPicturesFilter.Filters.Add(pngFilter);

      BrowseProjectFilter svgFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      svgFilter.BrowsingFilesMode = true;
      svgFilter.Name = Resources.SVGFile + " (*.svg)";
      svgFilter.FileExtension = "*.svg";
      allPicturesFilter.Filters.Add(svgFilter);

      BrowseProjectFilter tifFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      tifFilter.BrowsingFilesMode = true;
      tifFilter.Name = Resources.TIFFFile + " (*.tif;*.tiff)";
      tifFilter.FileExtension = "*.tif;*.tiff";
      allPicturesFilter.Filters.Add(tifFilter);

      BrowseProjectFilter webpFilter = BrowseProjectFilter.GetFilter(@"esri_browseDialogFilters_browseFiles");
      webpFilter.BrowsingFilesMode = true;
      webpFilter.Name = Resources.WebPFile + " (*.webp)";
      webpFilter.FileExtension = "*.webp";
      allPicturesFilter.Filters.Add(webpFilter);

      // Single selection is enforced, so SelectedText holds at most one file name when the dialog
      // returns.
      BrowseEnvironment browseEnv = new BrowseEnvironment(allPicturesFilter)
      {
        Title = Resources.InsertPicture,
        IsMultipleSelect = false,
        InitialLocation = LayoutUtil.SafeCombine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)),
        SelectedText = "",
        FileExtension = allPicFilesFilter.FileExtension, // no need to update, but just in case we extend 
        IsSaveMode = false,
        SaveLocation = true
      };

      // ShowDialog returns a nullable bool; both false and null count as a cancel and yield null.
      if (BrowseDialog.ShowDialog(browseEnv) != true)
        return null;

      // The returned path joins the folder the dialog ended in with the selected file name.
      return LayoutUtil.SafeCombine(browseEnv.CurrentRootPath, browseEnv.SelectedText);
    }
  }
}
