/*
 * Builds the small images and combo-box option lists used by chart settings controls: theme
 * preview tiles, dash-pattern strips, marker icons, a mixed-color swatch, a checkerboard brush and
 * sort choices. The image builders draw with WPF and freeze what they return so one instance can
 * be shared. The Task-returning builders finish synchronously and report errors as faulted tasks
 * rather than by throwing. The line-style and point-style lists are built once and kept in static
 * collections, so later calls get the same instance. Point-style entries also depend on marker
 * files found next to the running executable and on the application theme.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>
    /// Draws a 32x32 preview tile for a chart theme, showing its background, grid line color and
    /// title font. The work runs synchronously and is wrapped in a completed Task, so callers can
    /// await it the same way as other icon builders.
    /// </summary>
    public static Task<BitmapSource> CreateThemeIcon(ChartTheme themeStyle)
    {
      try
      {
        // An invalid theme gets a 2x2 image whose palette has only a transparent entry, so the
        // caller still receives a usable, invisible bitmap instead of an error.
        if (!themeStyle.isValid())
        {
          BitmapSource dummyImage = BitmapSource.Create(2, 2, 96, 96, PixelFormats.Indexed1, new BitmapPalette(new List<Color>() { System.Windows.Media.Colors.Transparent }), new byte[] { 0, 0, 0, 0 }, 1);
          return Task.FromResult(dummyImage);
        }

        var visual = new DrawingVisual();
        // Everything drawn inside this using block is committed to the visual when the context is
        // disposed, so the visual must not be rendered until after the block ends.
        using (var dc = visual.RenderOpen())
        {
          // Aliased edges keep the 1-unit border and the grid line crisp at this tiny size instead
          // of blurring them across pixel boundaries.
          System.Windows.Media.RenderOptions.SetEdgeMode(visual, System.Windows.Media.EdgeMode.Aliased);

          // background
          dc.DrawRectangle(ChartTheme.FromCIMColorToBrush(themeStyle.Background.Color), new Pen(System.Windows.Media.Brushes.LightGray, 1.0), new System.Windows.Rect(0, 0, 32, 32));
          // The grid line sits near the bottom of the tile, and the title text is placed relative
          // to it.
          var yOffset = 25;
          dc.DrawLine(ChartTheme.FromLinePropertiesToPen(themeStyle.GridLines, 2.0), new Point(1, yOffset), new Point(31, yOffset));

          // draw Aa text to reflect title text
          var text = new FormattedText("Aa", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                                        ChartTheme.FromTextPropertiesToTypeface(themeStyle.TitleText),
                                        themeStyle.TitleText.FontSize * 0.8, ChartTheme.FromCIMColorToBrush(themeStyle.TitleText.FontFillColor));
          // Places the text so its bottom is 3 units above the grid line. For example, a text
          // height of 16 gives 25 - 16 - 3 = 6.
          var textYOffset = yOffset - text.Height - 3;
          dc.DrawText(text, new Point(3, textYOffset));
        }
        int width = 32;
        int height = 32;
        // At 96 DPI one WPF unit maps to one pixel, so the 32x32 drawing fills the 32x32 bitmap
        // exactly.
        var rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        rtb.Render(visual);
        // Freezing makes the bitmap read-only, so it can be used from threads other than the one
        // that rendered it.
        rtb.Freeze();
        return Task.FromResult((BitmapSource)rtb);
      }
      catch (Exception e)
      {
        // Any drawing failure is returned as a faulted task, so the exception surfaces when the
        // caller awaits rather than at the call.
        return Task.FromException<BitmapSource>(e);
      }
    }

    /// <summary>
    /// Builds a 32x2 one-bit-per-pixel strip that previews a dash style, drawn in a color chosen by
    /// the application theme.
    /// </summary>
    public static Task<BitmapSource> CreateLineStyleIcon(ChartLineDashStyle dashStyle)
    {
      try
      {
        if (!Enum.IsDefined(typeof(ChartLineDashStyle), dashStyle) && !dashStyle.ToString().Contains(","))
        {
          BitmapSource dummyImage = BitmapSource.Create(2, 2, 96, 96, PixelFormats.Indexed1, new BitmapPalette(new List<Color>() { System.Windows.Media.Colors.Transparent }), new byte[] { 0, 0, 0, 0 }, 1);
          return Task.FromResult(dummyImage);
        }

        int width = 32;
        int height = 2;
        // With one bit per pixel, a row of 32 pixels needs 32 / 8 = 4 bytes. Each 8-byte table
        // below therefore covers the 2 rows of the image.
        int stride = width / 8; // line stride in bytes.

        byte[] bitmapData = null;
        // Each case supplies the raw bits for one style. A set bit selects palette entry 1 (the
        // line color) and a clear bit selects entry 0 (transparent).
        switch (dashStyle)
        {
          case ChartLineDashStyle.Solid:
            bitmapData = new byte[] // pattern 11111111 11111111 11111111 11111111
                    {
                        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
                    };
            break;
          case ChartLineDashStyle.Dot:
            bitmapData = new byte[] // pattern 11001100 11001100 11001100 11001100
                    {
                        0xCC, 0xCC, 0xCC, 0xCC, 0xCC, 0xCC, 0xCC, 0xCC,
                    };
            break;
          case ChartLineDashStyle.Dash:
            bitmapData = new byte[] // pattern 11110000 11110000 11110000 11110000 
                    {
                        0xF0, 0xF0, 0xF0, 0xF0, 0xF0, 0xF0, 0xF0, 0xF0
                    };
            break;
          case ChartLineDashStyle.DashDot:
            bitmapData = new byte[] // pattern 11110011 00111100 11001111 00110011 
                    {
                        0xF3, 0x3C, 0xCF, 0x33, 0xF3, 0x3C, 0xCF, 0x33
                    };
            break;
          case ChartLineDashStyle.LongDash:
            bitmapData = new byte[] // pattern 11111100 00001111 11000000 11111100 
                    {
                        0xFC, 0x0F, 0xC0, 0xFC, 0xFC, 0x0F, 0xC0, 0xFC
                    };
            break;
          case ChartLineDashStyle.LongDashDot:
            bitmapData = new byte[] // pattern 11111100 11001111 11001100 11111100 
                    {
                        0xFC, 0xCF, 0xCC, 0xFC, 0xFC, 0xCF, 0xCC, 0xFC
                    };
            break;
        }
        if (bitmapData == null)
          return null;
        // Selects one fixed opaque color when the application uses the Dark theme and a different
        // one otherwise, so the strip stays visible against either background.
        var ic = ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? System.Windows.Media.Color.FromArgb((byte)255, (byte)209, (byte)209, (byte)209) : System.Windows.Media.Color.FromArgb((byte)255, (byte)76, (byte)76, (byte)76);
        // Palette order matters: index 0 must be transparent and index 1 the line color, to match
        // how the bit tables are read.
        BitmapPalette myPalette = new BitmapPalette(new List<Color>() { Colors.Transparent, ic });
        
#pragma warning disable CA1416
        // will always be available
        var img = BitmapSource.Create(width, height, 96, 96, PixelFormats.Indexed1, myPalette, bitmapData, stride);
        img.Freeze();
        return Task.FromResult(img);
#pragma warning restore CA1416
        
      }
      catch (Exception e)
      {
        return Task.FromException<BitmapSource>(e);
      }
    }

#pragma warning disable CA1416 // Validate platform compatibility
    /// <summary>
    /// Draws a vector swatch used to stand for mixed colors. With isRect true it is a 16x16
    /// bordered square with a horizontal line at y=8 from x=3 to x=13. With isRect false it is only
    /// a 16x4 bordered strip.
    /// </summary>
    public static ImageSource MixedColorIcon(bool isRect = true)
    {
      //Drawing it manually so that theme colors are taken into account
      LineGeometry line = new LineGeometry(new System.Windows.Point(3, 8), new System.Windows.Point(13, 8));
      var rectangle = new RectangleGeometry();
      rectangle.Rect = isRect ? new System.Windows.Rect(0, 0, 16, 16) : new System.Windows.Rect(0, 0, 16, 4);

      var lineDrawing = new GeometryDrawing();
      lineDrawing.Geometry = line;
      // The pen brushes are looked up in application resources, so the swatch follows the current
      // theme colors instead of fixed ones.
      lineDrawing.Pen = new System.Windows.Media.Pen(System.Windows.Application.Current.FindResource("Esri_Gray145") as SolidColorBrush, 2);

      var rectangleDrawing = new GeometryDrawing();
      rectangleDrawing.Geometry = rectangle;
      rectangleDrawing.Pen = new System.Windows.Media.Pen(System.Windows.Application.Current.FindResource("Esri_BorderBrush") as SolidColorBrush, 1);

      var drawingGroup = new DrawingGroup();
      if (isRect)
      {
        drawingGroup.Children.Add(lineDrawing);
      }
      drawingGroup.Children.Add(rectangleDrawing);
      // The DrawingImage is frozen before it is returned, so it can be shared and cannot be
      // changed afterwards.
      var img = new DrawingImage(drawingGroup);
      img.Freeze();
      return img;
    }

    /// <summary>
    /// Returns a tiling checkerboard brush, typically drawn behind colors so that transparency
    /// shows through. The brush is created on the first call and stored in
    /// CheckerboardBackgroundBrush, and every later call returns that same instance.
    /// </summary>
    public static Brush GetCheckerboardBrush()
    {
      if (CheckerboardBackgroundBrush == null)
      {
        // A 100x100 white square forms the base. Two 50x50 gray squares at opposite corners then
        // make a 2x2 checker pattern.
        GeometryDrawing wdrawing = new GeometryDrawing(Brushes.White, null, new RectangleGeometry(new Rect(0.0, 0.0, 100.0, 100.0)));
        GeometryGroup gg = new GeometryGroup();
        gg.Children.Add(new RectangleGeometry(new Rect(0.0, 0.0, 50.0, 50.0)));
        gg.Children.Add(new RectangleGeometry(new Rect(50.0, 50.0, 50.0, 50.0)));

        GeometryDrawing gdrawing = new GeometryDrawing(new System.Windows.Media.SolidColorBrush { Color = System.Windows.Media.Color.FromArgb((byte)255, (byte)204, (byte)204, (byte)204) }, null, gg);

        DrawingGroup checkers = new DrawingGroup();
        checkers.Children.Add(wdrawing);
        checkers.Children.Add(gdrawing);

        DrawingBrush db = new DrawingBrush { Drawing = checkers };
        // The 100x100 drawing is scaled into an 8x8 absolute viewport and repeated, so each
        // checker cell appears 4x4 units on screen whatever the size of the target.
        db.Viewport = new Rect(0, 0, 8, 8);
        db.ViewportUnits = BrushMappingMode.Absolute;
        db.TileMode = TileMode.Tile;
        CheckerboardBackgroundBrush = db;
      }
      return CheckerboardBackgroundBrush;
    }
#pragma warning restore CA1416

    /// <summary>
    /// Builds the list of sort choices for a chart's sort combo box, with an icon and a localized
    /// label on each entry. Entries are added in this order: X-axis pair, Y-axis pair, the extra
    /// entries for specialSort, and finally the custom entry when xAxisAllowed is true. For
    /// example, xAxisAllowed false, yAxisAllowed true and "Pie" give the Y ascending and descending
    /// entries followed by the four pie entries, with no custom entry.
    /// </summary>
    internal static ObservableCollection<ComboBoxOption<SortType>> GetSortOptionsCollection(bool xAxisAllowed = true, bool yAxisAllowed = true, string specialSort = "")
    {
      ObservableCollection<ComboBoxOption<SortType>> sortTypes = new ObservableCollection<ComboBoxOption<SortType>>();

      if (xAxisAllowed)
      {
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_XASC, System.Windows.Application.Current.FindResource("SortAZ16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortXAxisAsc));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_XDSC, System.Windows.Application.Current.FindResource("SortZA16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortXAxisDsc));
      }
      if (yAxisAllowed)
      {
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_YASC, System.Windows.Application.Current.FindResource("GenericSortHorizontalAscendingBars16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortYAxisAsc));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_YDSC, System.Windows.Application.Current.FindResource("GenericSortHorizontalDescendingBars16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortYAxisDsc));
      }
      // specialSort is compared by exact, case-sensitive string match. Any other value, including
      // the empty default, adds no extra entries.
      if (specialSort == "Boxplot")
      {
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_MEANASC, System.Windows.Application.Current.FindResource("GenericSortHorizontalAscendingBars16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortMeanAsc));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_MEANDSC, System.Windows.Application.Current.FindResource("GenericSortHorizontalDescendingBars16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortMeanDsc));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_MEDIANASC, System.Windows.Application.Current.FindResource("GenericSortHorizontalAscendingBars16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortMedianAsc));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_MEDIANDSC, System.Windows.Application.Current.FindResource("GenericSortHorizontalDescendingBars16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortMedianDsc));
      }
      if (specialSort == "MatrixHeat")
      {
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_XASC, System.Windows.Application.Current.FindResource("SortAZ16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortAscending));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_XDSC, System.Windows.Application.Current.FindResource("SortZA16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortDescending));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_CUSTOM, System.Windows.Application.Current.FindResource("SortCustomHorizontal16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortCustom, "", LocalResources.ChartPaneRes.CustomSortDisabledDesc));
      }
      if (specialSort == "Pie")
      {
        // Pie options reuse the Y (value) and X (label) sort types but present them as
        // counterclockwise or clockwise ordering.
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_YDSC, System.Windows.Application.Current.FindResource("SortCounterClockwise16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortValueCCW));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_YASC, System.Windows.Application.Current.FindResource("SortClockwise16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortValueCW));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_XDSC, System.Windows.Application.Current.FindResource("SortCounterClockwise16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortLabelCCW));
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_XASC, System.Windows.Application.Current.FindResource("SortClockwise16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortLabelCW));
      }
      if (xAxisAllowed)
      {
        // The custom entry carries a description for when custom sorting is disabled, shown
        // through the option's extra text.
        sortTypes.Add(new ComboBoxOption<SortType>(SortType.enumSortType_CUSTOM, System.Windows.Application.Current.FindResource("SortCustomHorizontal16") as System.Windows.Media.ImageSource, LocalResources.ChartPaneRes.SortCustom, "", LocalResources.ChartPaneRes.CustomSortDisabledDesc));
      }

      return sortTypes;
    }

    /// <summary>
    /// Returns the six line-style options with their dash-strip icons, in a fixed order from Solid
    /// to LongDashDot. The collection is built on the first call and stored in
    /// _lineStyleItemCollection, and every later call returns that same instance.
    /// </summary>
    internal static async Task<ObservableCollection<ComboBoxOption<ChartLineDashStyle>>> GetLineStyleOptionsCollectionAsync()
    {
      if (_lineStyleItemCollection != null)
      {
        return _lineStyleItemCollection;
      }

      _lineStyleItemCollection = new ObservableCollection<ComboBoxOption<ChartLineDashStyle>>();

      // Each icon is awaited in turn. If an icon task faults, the exception propagates out of this
      // method after the field has already been assigned, so later calls get the partly filled
      // collection.
      _lineStyleItemCollection.Add(new ComboBoxOption<ChartLineDashStyle>(ChartLineDashStyle.Solid, await CreateLineStyleIcon(ChartLineDashStyle.Solid), LocalResources.Local.LineStyleSolid));
      _lineStyleItemCollection.Add(new ComboBoxOption<ChartLineDashStyle>(ChartLineDashStyle.Dot, await CreateLineStyleIcon(ChartLineDashStyle.Dot), LocalResources.Local.LineStyleDot));
      _lineStyleItemCollection.Add(new ComboBoxOption<ChartLineDashStyle>(ChartLineDashStyle.Dash, await CreateLineStyleIcon(ChartLineDashStyle.Dash), LocalResources.Local.LineStyleDash));
      _lineStyleItemCollection.Add(new ComboBoxOption<ChartLineDashStyle>(ChartLineDashStyle.DashDot, await CreateLineStyleIcon(ChartLineDashStyle.DashDot), LocalResources.Local.LineStyleDashDot));
      _lineStyleItemCollection.Add(new ComboBoxOption<ChartLineDashStyle>(ChartLineDashStyle.LongDash, await CreateLineStyleIcon(ChartLineDashStyle.LongDash), LocalResources.Local.LineStyleLongDash));
      _lineStyleItemCollection.Add(new ComboBoxOption<ChartLineDashStyle>(ChartLineDashStyle.LongDashDot, await CreateLineStyleIcon(ChartLineDashStyle.LongDashDot), LocalResources.Local.LineStyleLongDashDot));

      return _lineStyleItemCollection;
    }

    /// <summary>
    /// Returns the point-marker options, each with an icon that matches the theme. The collection
    /// is built once and stored in _pointStyleItemCollection, and it is returned as is afterwards,
    /// even if it ended up empty.
    /// </summary>
    internal static async Task<ObservableCollection<ComboBoxOption<ChartMarkerSymbolStyle>>> GetPointStyleOptionsCollectionAsync()
    {
      if (_pointStyleItemCollection != null)
      {
        return _pointStyleItemCollection;
      }

      _pointStyleItemCollection = new ObservableCollection<ComboBoxOption<ChartMarkerSymbolStyle>>();
      try
      {
        // The styles folder is found by going one directory up from the folder of the running
        // executable, then down into Resources/Charts/styles.
        string commonAppDataPath = System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName)).FullName;
        string basePath = System.IO.Path.Combine(commonAppDataPath, "Resources", "Charts", "styles");
        _pointStyleItemCollection.Clear();

        var markerFolder = System.IO.Path.Combine(basePath, "PointMarker");
        if (Directory.Exists(markerFolder))
        {
          var directoryInformation = new DirectoryInfo(markerFolder);
          // A marker is offered only if its .svg file exists in the PointMarker folder. The icon
          // shown, however, is the matching .png packed inside this assembly.
          if (File.Exists(System.IO.Path.Combine(markerFolder, "circle.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.Circle, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/circle.png"), LocalResources.ChartPaneRes.PointStyleCircle));
          }

          if (File.Exists(System.IO.Path.Combine(markerFolder, "square.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.Square, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/square.png"), LocalResources.ChartPaneRes.PointStyleSquare));
          }

          if (File.Exists(System.IO.Path.Combine(markerFolder, "diamond.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.Diamond, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/diamond.png"), LocalResources.ChartPaneRes.PointStyleDiamond));
          }

          if (File.Exists(System.IO.Path.Combine(markerFolder, "triangle_up.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.Triangle, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/triangle_up.png"), LocalResources.ChartPaneRes.PointStyleTriangle));
          }

          if (File.Exists(System.IO.Path.Combine(markerFolder, "star_fourpoint.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.FourPointStar, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/star_fourpoint.png"), LocalResources.ChartPaneRes.PointStyleFourPointStar));
          }

          if (File.Exists(System.IO.Path.Combine(markerFolder, "star_fivepoint.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.FivePointStar, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/star_fivepoint.png"), LocalResources.ChartPaneRes.PointStyleFivePointStar));
          }

          if (File.Exists(System.IO.Path.Combine(markerFolder, "cross.svg")))
          {
            _pointStyleItemCollection.Add(new ComboBoxOption<ChartMarkerSymbolStyle>(ChartMarkerSymbolStyle.Cross, GetThemeBasedIcon("pack://application:,,,/ArcGIS.Desktop.Charts;component/LocalResources/MarkerSymbols/cross.png"), LocalResources.ChartPaneRes.PointStyleCross));
          }
        }
      }
      catch (Exception e)
      {
        // Any failure while probing the file system ends the scan early and returns whatever
        // entries were added so far.
        return _pointStyleItemCollection;
      }

      return _pointStyleItemCollection;
    }

    /// <summary>
    /// Loads a packed image resource as an ImageSource. With the Default application theme the
    /// image is returned unchanged. With any other theme every pixel's red, green and blue values
    /// are inverted while alpha is kept, so dark icons become light.
    /// </summary>
    private static ImageSource GetThemeBasedIcon(string imgSourcePath)
    {
      if (ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme == ArcGIS.Desktop.Framework.ApplicationTheme.Default)
      {
        return new BitmapImage(new System.Uri(imgSourcePath));
      }
      System.Drawing.Bitmap invertImg = null;
      using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(System.Windows.Application.GetResourceStream(new System.Uri(imgSourcePath)).Stream))
      {
        invertImg = new System.Drawing.Bitmap(image.Width, image.Height);
        for (Int32 x = 0; x < image.Width; x++)
        {
          for (Int32 y = 0; y < image.Height; y++)
          {
            System.Drawing.Color pixelColor = image.GetPixel(x, y);
            // Example: a pixel (A=255, R=10, G=20, B=30) becomes (255, 245, 235, 225). Transparent
            // areas stay transparent because alpha is copied unchanged.
            System.Drawing.Color newColor = System.Drawing.Color.FromArgb(pixelColor.A, 255 - pixelColor.R, 255 - pixelColor.G,
                                        255 - pixelColor.B);
            invertImg.SetPixel(x, y, newColor);
          }
        }
      }
      BitmapImage bitmap;
      using (invertImg)
      using (MemoryStream ms = new MemoryStream())
      {
        // The inverted GDI+ bitmap is encoded as PNG into memory, so that WPF can decode it into a
        // BitmapImage.
        invertImg.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
        // The stream is rewound to 0 after writing, otherwise the decoder would start reading at
        // the end of the data.
        ms.Position = 0;
        bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.StreamSource = ms;
        // OnLoad makes WPF read the whole stream during EndInit. This allows the memory stream to
        // be disposed when the using block ends.
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.EndInit();
        bitmap.Freeze();
      }
      return bitmap;
    }
  }
}
