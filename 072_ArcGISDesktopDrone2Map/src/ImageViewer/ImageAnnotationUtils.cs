/*
 * Stores, loads and renders per-image annotations kept as XAML canvas files in the project's
 * annotation folder. An image resolves to a file name built from the project name, the image name
 * and its capture time, and that path is used to test for, delete or read annotations. Reading
 * parses the saved Canvas and clones each child so it can be placed in another panel, with text
 * anchored by its bottom edge. Exporting builds an off-screen canvas with the photo first and
 * scaled annotations on top, lays it out, renders it to a bitmap and writes BMP, JPEG with a
 * quality setting, or PNG.
 */
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Xml;

namespace ArcGIS.Desktop.Drone2Map.ImageViewer
{
  internal class ImageAnnotationUtils
  {
    #region Public Constants

    /// <summary>
    /// Base stroke, ellipse and font sizes. At export each is multiplied by the canvas width
    /// divided by 672, so a 1344-wide export draws a 4.0 stroke, a 10.0 point and 36.0 text.
    /// </summary>
    public const double DESIRED_BORDER_THICKNESS = 2.0;
    public const double DESIRED_POINT_SIZE = 5.0;
    public const double DESIRED_FONT_SIZE = 18.0;

    /// <summary>
    /// A fraction from 0 to 1. The JPEG path converts it to a percentage, so 0.75 becomes quality
    /// 75.
    /// </summary>
    public const double DEFAULT_JPEG_QUALITY = 0.75;
    #endregion Public Constants

    #region Constructor

    public ImageAnnotationUtils()
    {
    }

    #endregion Constructor

    #region Public Properties

    /// <summary>
    /// Returns the shared instance, which the Lazy field below creates on first read.
    /// </summary>
    public static ImageAnnotationUtils Instance
    {
      get
      {
        return _instance.Value;
      }
    }

    #endregion Public Properties

    #region Internal Methods

    /// <summary>
    /// True only when the image path resolves through the current project to a non-blank annotation
    /// path and that file exists. An unknown image or a missing project yields false.
    /// </summary>
    internal bool HasAnnotations(string imagePath)
    {
      var fullPath = this.GetImageAnnotationFullPath(imagePath);
      return !string.IsNullOrWhiteSpace(fullPath) && File.Exists(fullPath);
    }

    /// <summary>
    /// Deletes the annotation file for one image, using the current project when none is given. A
    /// null image or no project makes it a no-op.
    /// </summary>
    internal void ClearAnnotationsForImage(IDroneProject project, ProjectImageInfo projectImage)
    {
      try
      {
        if(project == null)
          project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;
        if ((projectImage == null) || (project == null))
          return;

        // Only the name that includes the capture-time ticks is deleted. A file saved under the
        // name without ticks is left in place.
        var oldFormat = false;//Use the new lenght compatible format
        string fullPathToAnnos = GetImageAnnotationFullPath(projectImage, project, oldFormat);

        if (File.Exists(fullPathToAnnos))
        {
          // Delete failures are logged at debug level and not rethrown, so callers cannot tell
          // whether the file was removed.
          try
          {
            File.Delete(fullPathToAnnos);
          }
          catch (Exception ex)
          {
            Drone2MapLogger.Debug(ex, nameof(ImageAnnotationUtils), nameof(ClearAnnotationsForImage), ApplicationLoggerType.Main);
          }
        }
      }
      catch (Exception exc)
      {
        Drone2MapLogger.Debug(exc, nameof(ImageAnnotationUtils), nameof(ClearAnnotationsForImage), ApplicationLoggerType.Main);
      }
    }

    /// <summary>
    /// Builds the annotation file path for an image and creates the annotation folder when needed.
    /// It returns an empty string if the folder cannot be created.
    /// </summary>
    internal string GetImageAnnotationFullPath(ImageInfo imgInfo, IDroneProject project, bool oldFormat = false)
    {
      var fileName = string.Empty;
      var annoDir = project.AnnotationPath;
      var projectName = project.Name;

      if (!File.Exists(annoDir))
      {
        try
        {
          // CreateDirectory does nothing when the folder already exists, so repeat lookups only
          // cost the call.
          System.IO.Directory.CreateDirectory(annoDir);
        }
        catch (UnauthorizedAccessException ex)
        {
          // A permissions failure is also written to the project log when the current project
          // supports it, not only to the application log.
          if (Drone2MapModule.Instance.D2MService.CurrentD2MProject is LoggingAndGpSupport loggingProject)
            loggingProject.Log($"Cannot create directory at location {annoDir}. Please check file system permissions.", ProjectWorkflowCategory.Misc, ProjectLogLevel.Basic, MessageType.Error);
          Drone2MapLogger.Error(ex, nameof(ImageAnnotationUtils), nameof(GetImageAnnotationFullPath), ApplicationLoggerType.Main);
          return string.Empty;
        }
        catch (Exception ex)
        {
          Drone2MapLogger.Error(ex, nameof(ImageAnnotationUtils), nameof(GetImageAnnotationFullPath), ApplicationLoggerType.Main);
          return string.Empty;
        }
      }

      // For project "P", image "DJI_0001.JPG" and capture ticks T, the new format gives
      // "P_DJI_0001_T_anno.xaml" and the old one gives "P_DJI_0001_anno.xaml". The ticks keep
      // apart two images that share a file name but have different capture times.
      var newFname = oldFormat ? $"{projectName}_{System.IO.Path.GetFileNameWithoutExtension(imgInfo.Name)}{_annoSuffix}" :
                                   $"{projectName}_{System.IO.Path.GetFileNameWithoutExtension(imgInfo.Name)}_{imgInfo.DateTaken.Ticks}{_annoSuffix}";
      fileName = newFname;
      var fullPath = string.Empty;
      if (annoDir != null)
        fullPath = Path.Combine(annoDir, fileName);

      return fullPath;
    }

    /// <summary>
    /// Looks up the project image whose Path equals imagePath exactly, falling back to the current
    /// project. It returns an empty string when the path is blank, there is no project, or no image
    /// matches.
    /// </summary>
    internal string GetImageAnnotationFullPath(string imagePath, IDroneProject project = null, bool oldFormat = false)
    {
      if(project == null)
        project = Drone2MapModule.Instance.D2MService.CurrentD2MProject;

      if (string.IsNullOrWhiteSpace(imagePath) || (project == null))
        return string.Empty;

      var pi = project.ProjectImages.FirstOrDefault(x => x.Path == imagePath);
      if (pi == null) return string.Empty;


      return this.GetImageAnnotationFullPath(pi, project, oldFormat);
    }

    /// <summary>
    /// Reads a saved annotation canvas and returns copies of its children. A missing file gives an
    /// empty list, and a file that fails to parse is logged and deleted.
    /// </summary>
    internal List<UIElement> RetrieveImageAnnotationsForImage(string annotationFile)
    {
      List<UIElement> annotationElements = new List<UIElement>();

      if (File.Exists(annotationFile))
      {
        using (FileStream fs = new FileStream(annotationFile, FileMode.Open, FileAccess.Read))
        {
          try
          {
            Canvas myCanvas = (XamlReader.Load(fs)) as Canvas;
            if (myCanvas != null)
            {
              foreach (var el in ((Panel)myCanvas).Children.OfType<UIElement>())
              {
                // Each child is cloned through a XAML save-and-load round trip, because a WPF
                // element can have only one parent and the originals still belong to the loaded
                // canvas.
                UIElement p = (UIElement)XamlReader.Load(System.Xml.XmlReader.Create(new StringReader(XamlWriter.Save(el))));
                if(p is TextBlock)
                {
                  TextBlock t = p as TextBlock;
                  // Text is measured and arranged first so that ActualHeight is known. The top is
                  // then set to the stored point's Y minus that height: with Y 100 and height 24,
                  // the text spans 76 to 100 and its bottom edge sits on the point.
                  t.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                  t.Arrange(new Rect(t.DesiredSize));
                  Canvas.SetLeft(t, (t.Tag as AnnotationSettings).OriginalLocation.X);
                  Canvas.SetTop(t, (t.Tag as AnnotationSettings).OriginalLocation.Y - t.ActualHeight);
                  t.InvalidateVisual();
                }
                annotationElements.Add(p);
              }
            }
          }
          catch (Exception exc)
          {
            Drone2MapLogger.Error(string.Format("Could not read the annotations file {0}: {1}", annotationFile, exc), "", "", ApplicationLoggerType.Main);
            
            try
            {
              // The stream is disposed before the delete so the open read handle does not block
              // it, and the later using disposal then has nothing left to release. Any delete
              // failure is ignored.
              fs.Dispose();
              File.Delete(annotationFile);
              Drone2MapLogger.Info($"There could be an older version of the annotations. The annotation file associated with this image has been deleted.", "", "", ApplicationLoggerType.Main);
            }
            catch { }
          }
        }
      }

      return annotationElements;
    }

    /// <summary>
    /// Resolves the image's annotation file through the current project and starts an export at the
    /// default JPEG quality. An image without a resolvable path exports nothing, and because the
    /// export is not awaited, this returns before the file is written.
    /// </summary>
    internal void ExportImageWithAnnotations1(string imagename, string imageFullPath, double height, double width, string outputPath)
    {
      var fullPathToAnnos = this.GetImageAnnotationFullPath(imageFullPath);
      if (string.IsNullOrWhiteSpace(fullPathToAnnos)) return;

      ExportImageWithAnnotations2Async(imageFullPath, height, width, fullPathToAnnos, outputPath, DEFAULT_JPEG_QUALITY);
    }

    /// <summary>
    /// Renders the image with its annotations and writes it to outputPath inside QueuedTask.Run. As
    /// an async void method it hands nothing back, and every failure inside the queued work is
    /// caught and logged.
    /// </summary>
    internal async void ExportImageWithAnnotations2Async(string imageFullPath, double height, double width, string annotationPath, string outputPath, double? quality = null)
    {

      await QueuedTask.Run(() =>
      {
        FrameworkElement imageWithOverlay = null;

        try
        {
          // At 96 DPI one device-independent unit is one pixel, so the bitmap has as many pixels
          // as the canvas has units in width and height. The int casts truncate any fraction.
          double desiredPixelsPerInch = 96.0;

          imageWithOverlay = CreateImageForExporting3(imageFullPath, height, width, annotationPath);
          if (imageWithOverlay == null)
            return;

          // The canvas is never shown in a window, so it must be measured, arranged and laid out
          // here. Otherwise the render would have no sizes or positions to draw.
          ModifyElementPosition(imageWithOverlay);

          var rtb = new RenderTargetBitmap((int)imageWithOverlay.Width, (int)imageWithOverlay.Height,
                                                                            desiredPixelsPerInch, desiredPixelsPerInch, System.Windows.Media.PixelFormats.Default);
          rtb.Render(imageWithOverlay);

          BitmapEncoder encoder = null;
          // The extension match is exact: only ".bmp", ".jpeg" and ".jpg" pick BMP or JPEG.
          // Anything else, including uppercase forms such as ".JPG", gets PNG.
          switch (Path.GetExtension(outputPath))
          {
            case ".bmp":
              encoder = new BmpBitmapEncoder();
              break;
            case ".jpeg":
              encoder = new JpegBitmapEncoder();
              break;
            case ".jpg":
              encoder = new JpegBitmapEncoder();
              break;
            default:
              encoder = new PngBitmapEncoder();
              break;
          }

          encoder.Frames.Add(BitmapFrame.Create(rtb));

          if (File.Exists(outputPath))
            File.Delete(outputPath);
          if (!File.Exists(outputPath))
          {
            EncoderParameters eps = null;
            ImageFormat format = null;
            if (encoder is BmpBitmapEncoder)
              format = ImageFormat.Bmp;
            else if (encoder is JpegBitmapEncoder)
            {
              format = ImageFormat.Jpeg;
              // Create an EncoderParameters object. 
              // An EncoderParameters object has an array of EncoderParameter 
              // objects. In this case, there is only one 
              // EncoderParameter object in the array.
              System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
              eps = new EncoderParameters(1);
              // Quality is clamped to 0..1 and scaled to a whole percent, so 1.4 becomes 100 and
              // 0.75 becomes 75. When no quality is given, the parameter slot is left unset.
              if (quality != null)
              {
                double qual = quality.Value;
                if (qual > 1.0)
                  qual = 1.0;
                if (qual < 0)
                  qual = 0;
                long percent = System.Convert.ToInt64(qual * 100);
                EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, percent);
                eps.Param[0] = myEncoderParameter;
              }
            }
            else
              format = ImageFormat.Png;
            var codecInfo = GetEncoder(format);

            // JPEG goes through GDI+: the WPF encoder writes to memory, and the bytes are reloaded
            // as a Bitmap and saved with the codec and quality parameters, which apply only to
            // that save. BMP and PNG are written directly by the WPF encoder.
            if (eps != null)
            {
              using (MemoryStream outStream = new MemoryStream())
              {
                encoder.Save(outStream);
                using (System.Drawing.Image exportImage = new Bitmap(outStream))
                {
                  exportImage.Save(outputPath, codecInfo, eps);
                }
              }
            }
            else
            {
              using (FileStream imageFile = File.Open(outputPath, FileMode.Create))
              {
                encoder.Save(imageFile);
              }
            }
          }
        }
        catch (Exception exc)
        {
          Drone2MapLogger.Error("could not export annotated project image: " + imageFullPath, "", "", ApplicationLoggerType.Main);
          Drone2MapLogger.Error(exc.Message + System.Environment.NewLine + exc.StackTrace, "", "", ApplicationLoggerType.Main);
        }
        finally
        {
          imageWithOverlay = null;
        }
      });
    }

    /// <summary>
    /// Rejects empty paths and otherwise delegates. Only empty strings are checked here; null is
    /// passed on.
    /// </summary>
    private FrameworkElement CreateImageForExporting3(string imageFullPath, double height, double width, string annotationPath)
    {
      if ((imageFullPath == "") || (annotationPath == ""))
        return null;

      //get image as canvas
      return CreateImageForExporting4(imageFullPath, height, width, annotationPath);
    }

    /// <summary>
    /// Builds the off-screen export canvas at the requested size, with the photo stretched to fill
    /// it. Each annotation is added after the photo, so annotations draw on top.
    /// </summary>
    private FrameworkElement CreateImageForExporting4(string imageFullPath, double height, double width, string annotationPath)
    {
      if ((imageFullPath == "") || (annotationPath == ""))
        return null;

      Canvas c = new Canvas();
      c.Height = height;
      c.Width = width;
      //image goes first
      System.Windows.Controls.Image im = new System.Windows.Controls.Image();
      im.Source = new BitmapImage(new Uri(imageFullPath));
      im.Width = width;
      im.Height = height;
      ((Panel)c).Children.Add(im);

      //annotations visual tree is second
      var annotationElements = RetrieveImageAnnotationsForImage(annotationPath);
      // Annotation sizes scale linearly with the export width relative to 672 units. A 336-wide
      // export halves them, giving an 18 font a size of 9.0.
      double multiplyer = c.Width / 672;
      foreach (var el in annotationElements)
      {
        if (el != null)
        {

          try
          {
            // Cloned again so that this canvas owns its own copies.
            UIElement p = (UIElement)XamlReader.Load(System.Xml.XmlReader.Create(new StringReader(XamlWriter.Save(el))));
            if (p is TextBlock)
            {
              TextBlock t = p as TextBlock;
              t.FontSize = (ImageAnnotationUtils.DESIRED_FONT_SIZE * multiplyer);
              t.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
              t.Arrange(new Rect(t.DesiredSize));
              Canvas.SetLeft(t, (t.Tag as AnnotationSettings).OriginalLocation.X);
              Canvas.SetTop(t, (t.Tag as AnnotationSettings).OriginalLocation.Y - t.ActualHeight);
              t.InvalidateVisual();
            }
            else
            {
              // Any element that is not a TextBlock is treated as a Shape. One that is neither
              // throws inside the try and is dropped without a log, as is any element that throws
              // while being adjusted.
              System.Windows.Shapes.Shape s = p as System.Windows.Shapes.Shape;
              s.StrokeThickness = (ImageAnnotationUtils.DESIRED_BORDER_THICKNESS * multiplyer);
              if (s is System.Windows.Shapes.Ellipse)
              {
                s.Width = (ImageAnnotationUtils.DESIRED_POINT_SIZE * multiplyer);
                s.Height = (ImageAnnotationUtils.DESIRED_POINT_SIZE * multiplyer);
              }
              s.InvalidateVisual();
            }
            ((Panel)c).Children.Add(p);
          }
          catch
          { }
        }
      }
      return c;
    }

    /// <summary>
    /// Returns the first installed decoder whose format id matches the requested format, or null
    /// when none matches.
    /// </summary>
    private ImageCodecInfo GetEncoder(ImageFormat format)
    {
      foreach (var codec in ImageCodecInfo.GetImageDecoders())
      {
        if (codec.FormatID == format.Guid)
        {
          return codec;
        }
      }
      return null;
    }

    /// <summary>
    /// Lays out the element at its own Width and Height. The infinite measure lets children report
    /// their natural sizes, the arrange fixes the root rectangle, and UpdateLayout completes the
    /// pass before rendering.
    /// </summary>
    private void ModifyElementPosition(FrameworkElement element)
    {
      if (element == null)
        return;

      var desiredSize = new System.Windows.Size(element.Width, element.Height);
      element.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
      element.Arrange(new Rect(desiredSize));
      element.UpdateLayout();
    }
    #endregion Internal Methods

    #region Private Fields

    /// <summary>
    /// Backing field for Instance. Lazy's default mode runs the factory once, even when several
    /// threads read it first at the same time.
    /// </summary>
    private static Lazy<ImageAnnotationUtils> _instance = new Lazy<ImageAnnotationUtils>(() =>
    { return new ImageAnnotationUtils(); });

    /// <summary>
    /// Ends every annotation file name in both the old and new formats.
    /// </summary>
    private string _annoSuffix = "_anno.xaml";

    #endregion Private Fields
  }
}
