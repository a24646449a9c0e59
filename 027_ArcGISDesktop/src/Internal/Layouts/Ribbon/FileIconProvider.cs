/*
 * Supplies gallery icons for export presets. Application resources are first loaded into
 * per-extension tables for layouts, maps and presentations, and each preset is then classified by
 * the first six characters of its file. InitIcons must run before GetImage fills anything from the
 * tables; until then every preset gets the default picture icon.
 */
using ArcGIS.Desktop.Framework;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class FileIconProvider
  {
    private Dictionary<string, ImageSource> _layoutIcons
       = new Dictionary<string, ImageSource>();
    private Dictionary<string, ImageSource> _mapIcons
       = new Dictionary<string, ImageSource>();
    private Dictionary<string, ImageSource> _presentationIcons
       = new Dictionary<string, ImageSource>();
    private ImageSource _defaultIconImage = null;

    public void InitIcons()
    {
       // A non-empty layout table marks a finished load, so repeated calls do nothing.
       if (_layoutIcons.Count > 0)
         return;

      var theme = FrameworkApplication.ApplicationTheme;
      // The two arrays are parallel by index, so "JPG" uses the JPEG resources and "TIF" the TIFF
      // ones; for example, index 2 looks up "ExportJPEGLayout32" and stores it under "JPG".
      string[] iconNames    // file extensions used as keys of the icon dictionaries
             = { "PDF", "PNG", "JPG", "BMP", "EMF", "AIX", "SVG", "SVGZ",
                "TIF", "TGA", "GIF", "EPS","TIFF","JPEG"};
      string[] cmdIds   // names of the icon resources ( prepended by Export and appended by Layout32 or Map32 )
             = { "PDF", "PNG", "JPEG", "BMP", "EMF", "AIX", "SVG", "SVGZ",
                "TIFF", "TGA", "GIF", "EPS","TIFF","JPEG"};

      for (int i = 0; i < cmdIds.Length; i++)
      {
         string iconName = "Export" + cmdIds[i] + "Layout32";
         ImageSource img = Application.Current.Resources[iconName] as ImageSource;
         _layoutIcons[iconNames[i]] = img;

         iconName = "Export" + cmdIds[i] + "Map32";
         _mapIcons[iconNames[i]] = Application.Current.Resources[iconName] as ImageSource;
      }
      // there are only three presentations types (mp4,avi,pdf)
      _presentationIcons["PDF"] = Application.Current.Resources["PresentationPDF32"] as ImageSource;
      _presentationIcons["MP4"] = Application.Current.Resources["ExportVideoPresentation32"] as ImageSource;
      _presentationIcons["AVI"] = Application.Current.Resources["ExportVideoPresentation32"] as ImageSource;
    }

    private ImageSource GetDefaultIconImage()
    {
       // The lookup is cached on first success; while the resource is absent, each call looks it
       // up again.
       if (_defaultIconImage != null)
         return _defaultIconImage;
       _defaultIconImage = Application.Current.Resources["Picture32"] as ImageSource;
       return _defaultIconImage;
    }

    public ImageSource GetImage(ExportPresetGalleryItem item)
    {
       StreamReader sr = System.IO.File.OpenText(item.FilePath);
       const int EXPORT_SETTINGS_SAVEFORMAT_CHARACTER_COUNT = 6;
       char[] cType = new char[EXPORT_SETTINGS_SAVEFORMAT_CHARACTER_COUNT];
       sr.Read(cType, 0, EXPORT_SETTINGS_SAVEFORMAT_CHARACTER_COUNT);
       sr.Close();
       var exportSettingsFormatHeading = new string(cType);
       // Only a file that starts with exactly "Layout" counts as a layout preset. Every other
       // preset is looked up among presentations first and then maps, so a non-layout PDF gets the
       // presentation icon. Keys are uppercase and compared case-sensitively with item.Ext.
       bool isLayout = (exportSettingsFormatHeading == "Layout");

       string ext = item.Ext;
       if (isLayout && _layoutIcons.ContainsKey(ext))
          return _layoutIcons[ext];
       if ((!isLayout) && _presentationIcons.ContainsKey(ext))
          return _presentationIcons[ext];
       if ((!isLayout) && _mapIcons.ContainsKey(ext))
          return _mapIcons[ext];
       return GetDefaultIconImage();
    }



  }
}
