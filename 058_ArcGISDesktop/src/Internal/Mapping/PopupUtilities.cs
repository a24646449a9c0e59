/*
 * Static helpers for popups. They check links against a scheme whitelist and a file-extension
 * blacklist, turn web or disk images into base64 data URIs, open links and panorama windows, and
 * resolve the popup theme. They also sanitize HTML, quote and unquote font-family lists, walk
 * FlowDocument trees and resolve project-relative paths. OpenLink and LoadImageToBase64 share one
 * path: a relative link goes through IsRelativePath and RelativeToAbsolutePath against the current
 * project's home folder before it is checked or read. Two pieces of static state are shared: the
 * application theme captured on first theme read, and the image-prefix list, which is filled on
 * first access. A nested event type lets subscribers hear about popup theme changes.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using HtmlAgilityPack;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class PopupUtilities
  {
    /// <summary>
    /// Holds the ApplicationTheme as an int, with -1 meaning not yet read. CurrentPopupTheme fills
    /// it once, so the theme seen at first read stays in use for the rest of the process.
    /// </summary>
    private static int _startupApplicationTheme = -1;

    /// <summary>
    /// Because this is async void, callers cannot await it. The catch below swallows every failure,
    /// including the early returns for a non-absolute or unsafe URL, so nothing reaches the caller.
    /// Steps run in order: validate the URL, reduce the title to plain text, save the viewer
    /// template on the QueuedTask, then build the window on the UI thread.
    /// </summary>
    public static async void ShowPanorama(string imageUrl, string windowTitle)
    {
      try
      {
        if (!Uri.TryCreate(imageUrl, UriKind.Absolute, out var uri))
          return; // bad url
        if (!TableHyperlinkHelper.IsSafeUri(uri, true))
          return;

        // sanitize windowtitle
        var plainInfo = new HtmlTextItem(windowTitle, bSanitizePlain: true);
        // Only the CleanPlain form of the title reaches Window.Title, so markup in the caller's
        // title is not passed through.
        windowTitle = plainInfo.CleanPlain;

        // Save to disk
        var popupService = ServiceManager.Find<IPopupService>();
        // SavePanoramaToHtml runs on the QueuedTask. The address it returns is handed to the
        // viewer control along with the original image URL.
        var panoramaViewerHtmlTemplateUrl = await QueuedTask.Run(() => popupService.SavePanoramaToHtml(""));

        // WPF controls and windows must be created on the UI thread. Awaiting here also lets
        // exceptions from the lambda reach the surrounding catch.
        await Utilities.StartOnUIThread(() =>
        {
          // Show in a window
          var panoramaViewerControl = new PanoramaViewerControl();
          panoramaViewerControl.SetHtmlAddress(panoramaViewerHtmlTemplateUrl, imageUrl);

          var grid = new System.Windows.Controls.Grid();
          grid.Children.Add(panoramaViewerControl);

          var windowPanoramaViewer = new System.Windows.Window()
          {
            Title = windowTitle,
            Content = grid
          };
          windowPanoramaViewer.Show();
        });
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Checks run in a fixed order: the classic-styling setting wins, then a disabled honor-dark
    /// setting forces Light, and otherwise the startup theme decides. Example: with classic off and
    /// honor-dark on, a Dark startup theme gives Dark, while Light or any other theme gives Light.
    /// </summary>
    public static DesktopService.PopupTheme CurrentPopupTheme
    {
      get
      {
        // get the valid values for startup state
        if (_startupApplicationTheme == -1)
          _startupApplicationTheme = (int)FrameworkApplication.ApplicationTheme;

        var theme = (ApplicationTheme)_startupApplicationTheme;

        //The UseClassicStyling setting can be used by advanced users who prefer the classic look and do not want the new themed popups.
        if (Settings.Default.PopupUseClassicStyling)
          return DesktopService.PopupTheme.Classic;

        //Return  Light  if dark mode disabled
        if (!Settings.Default.PopupHonorDarkTheme)
          return DesktopService.PopupTheme.Light;

        //Explicitly matching only Dark right now until we add more dark mode popup themes.
        if (theme != ApplicationTheme.Dark)
          return DesktopService.PopupTheme.Light;

        return DesktopService.PopupTheme.Dark;
      }
    }

    /// <summary>
    /// Does nothing when the popup service is not registered, and ignores any exception from
    /// SetTheme. This method does not publish PopupThemeChangedEvent itself.
    /// </summary>
    public static void SetPopupTheme(DesktopService.PopupTheme newTheme)
    {
      // if host IS available set it
      var popupService = ServiceManager.Find<IPopupService>();
      if (popupService != null)
      {
        try
        {
          popupService.SetTheme(newTheme);
        }
        catch (Exception) { } // nop
      }
    }

    #region Base 64 Images

    // data:image/png;base64,

    private static List<string> _base64ImageFormats = new List<string>();
    /// <summary>
    /// The list is filled on the first read, when it is still empty. The png prefix must stay
    /// first, because IsBase64Image and StripBase64ImageHeader take their comparison length from
    /// First().
    /// </summary>
    public static IReadOnlyCollection<string> Base64ImageFormats
    {
      get
      {
        if (_base64ImageFormats.Count == 0)
        {
          _base64ImageFormats.Add("data:image/png;base64,");
          _base64ImageFormats.Add("data:image/jpg;base64,");
          _base64ImageFormats.Add("data:image/jpeg;base64,");
          _base64ImageFormats.Add("data:image/bmp;base64,");
          _base64ImageFormats.Add("data:image/tif;base64,");
          _base64ImageFormats.Add("data:image/gif;base64,");
          _base64ImageFormats.Add("data:image/svg;base64,");
          _base64ImageFormats.Add("data:image/webp;base64,");
        }
        return _base64ImageFormats.AsReadOnly();
      }
    }

    /// <summary>
    /// Compares only the first N characters, lower-cased, where N is the png prefix length 22 plus
    /// 2, so 24. That covers the longest prefixes, jpeg and webp at 23. Example:
    /// "DATA:IMAGE/PNG;BASE64,iVBOR" lowers to a match and returns true. Any string under 24
    /// characters returns false, and a null url throws.
    /// </summary>
    public static bool IsBase64Image(string url)
    {
      int length = Base64ImageFormats.First().Length + 2;
      if (url.Length < length)
        return false;

      var urlLower = url.Substring(0, length).ToLower();
      foreach (var format in Base64ImageFormats)
      {
        if (urlLower.StartsWith(format))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Uses the same 24-character, case-insensitive match and returns the payload after the matched
    /// prefix with its original case kept. Example: "data:image/jpeg;base64,/9j/4AAQ" fails the png
    /// and jpg prefixes, matches jpeg and returns "/9j/4AAQ". A short or unmatched input gives "".
    /// </summary>
    public static string StripBase64ImageHeader(string url)
    {
      int length = Base64ImageFormats.First().Length + 2;
      if (url.Length < length)
        return "";

      var urlLower = url.Substring(0, length).ToLower();
      foreach (var format in Base64ImageFormats)
      {
        if (urlLower.StartsWith(format))
        {
          return url.Substring(format.Length, url.Length - format.Length);
        }
      }
      return "";
    }

    /// <summary>
    /// Steps in order: an existing data URI is returned as is, a blank input gives "", and a
    /// relative path is resolved against the project home folder. The bytes are then read from the
    /// web or, failing that, from disk, and decoded to find the real image format for the prefix.
    /// Any failure along the way returns "".
    /// </summary>
    public static string LoadImageToBase64(string url)
    {
      if (IsBase64Image(url))
        return url;
      if (string.IsNullOrWhiteSpace(url))
        return "";
      if (IsRelativePath(url))
      {
        if (Project.Current is not null)
          url = RelativeToAbsolutePath(Project.Current.HomeFolderPath, url);
      }

      byte[] data = null;
      try
      {
        // first attempt to read as a web image
        try
        {
          // A download failure is swallowed on purpose, so a local path falls through to the file
          // read below.
          using (var webClient = new WebClient())
          {
            data = webClient.DownloadData(url);
          }
        }
        catch (Exception) { } // nop -- it's not a web image

        // It's not a web image
        if (data == null || data.Length == 0)
        {
          // FileShare.ReadWrite lets the read succeed while another process has the file open for
          // writing.
          using (var fileStream = new FileStream(url, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
          {
            data = new byte[fileStream.Length];
            // A zero-length file returns "" before any read is attempted.
            if (fileStream.Length == 0)
              return "";
            // The whole file is read with one Read call, with its length cast to int.
            fileStream.Read(data, 0, (int)fileStream.Length);
          }
        }

        if (data == null || data.Length == 0)
          return "";

        var prefix = "data:image/jpeg;base64,";
        var base64Img = "";
        using (var memoryStream = new MemoryStream(data))
        {
          // FromStream throws on bytes that are not a decodable image. The outer catch turns that
          // into "".
          System.Drawing.Image img = System.Drawing.Image.FromStream(memoryStream);
          var format = GetFilenameExtension(img.RawFormat);
          // The jpeg in the template is swapped for the detected extension. Example: PNG bytes map
          // to "*.PNG", giving "png" and the prefix "data:image/png;base64,". JPEG bytes map to
          // the first encoder extension, "*.JPG", which gives "data:image/jpg;base64,".
          prefix = prefix.Replace("jpeg", format);
          base64Img = prefix + System.Convert.ToBase64String(data);
          img.Dispose();
          data = null;
        }

        return base64Img;
      }
      catch (Exception ex)
      {
        return "";
      }
    }

    public static string GetFilenameExtension(ImageFormat format)
    {
      // Takes the first ";"-separated extension of the encoder whose FormatID matches, strips "*",
      // lower-cases it and drops the leading dot. First throws when no installed encoder matches,
      // and LoadImageToBase64 catches that.
      var extension = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == format.Guid).FilenameExtension.Split(';',
        StringSplitOptions.RemoveEmptyEntries).First().Trim('*').ToLower().Remove(0, 1);
      return extension;
    }

    #endregion

    #region [Internal Weblink]

    /// <summary>
    /// A null URI counts as unsafe. File URIs are checked against the extension blacklist only when
    /// checkSafeFile is true; every other case is decided by the scheme whitelist alone.
    /// </summary>
    public static bool IsSafeUri(Uri uri, bool checkSafeFile = false)
    {
      if (uri == null)
        return false;

      if (checkSafeFile && uri.IsFile)
        return CheckSafeFile(uri);

      return IsInvalidScheme(uri.Scheme) == false;
    }

    // Checks existance of encodedField in returning Uri.
    // SafeCreate will/can remove encoded fields.
    // In popup's case, the url itself contains encoded fields
    // which has to be retained. so, it needs to replace 
    // back the encoding and re-encode encoded-fields (if any)
    internal static bool IsSafeUrl(string url, PopupHierarchicalFieldMenuItem fieldsMenu)
    {
      // When the field menu reports an encoded field name in the URL, the URL is accepted without
      // building a Uri at all.
      if (fieldsMenu?.UrlIncludesEncodedFieldName(url) == true)
        return true;
      return CreateSafeUri(url) != null;
    }


    // Checks existance of encodedField in returning Uri.
    // SafeCreate will/can remove encoded fields.
    // In popup's case, the url itself contains encoded fields
    // which has to be retained. so, it needs to replace 
    // back the encoding and re-encode encoded-fields (if any)
    internal static Uri CreateSafeUri(string url, PopupHierarchicalFieldMenuItem fieldsMenu = null)
    {
      // The flag tells SafeCreate whether encoded field names are present. The resulting Uri must
      // still pass the scheme whitelist, or null is returned.
      var uri = PopupUri.SafeCreate(url, fieldsMenu?.UrlIncludesEncodedFieldName(url) ?? false);

      if (IsSafeUri(uri) == false)
        return null;

      return uri;
    }

    /// <summary>
    /// The whitelist array copies this value during static initialization, so assigning a new value
    /// later does not change which schemes are accepted.
    /// </summary>
    public static string EncodedFieldScheme = "proencodedfield";

    // WHITELIST
    //
    // ArcGIS Pro supported web schemes from OpenExternalLinkJSCommand.cs
    // that is also used by ArcGIS Pro mapview browser
    private static string[] _uriSchemeWhiteList = new string[]
    {
      "http",
      "https",
      "mailto",

      // added at 2.9
      "iform",

      // field maps, 2.9
      "tel",
      "flow",

      // mapview controller on IOS
      "lfmobile",

      // mapview in ArcGIS field apps
      "arcgis-navigator",
      "arcgis-appstudio-player",
      "arcgis-survey123",
      "arcgis-collector",
      "arcgis-workforce",
      "arcgis-explorer",
      "arcgis-trek2there",

      // was not in URI white list before 2.9, but san used to pass
      "mspbi",
      "ftp",
      "ftps",
      "file",

      // for encoded fields AKA $feature.field
      EncodedFieldScheme
    };
    /// <summary>
    /// The check ignores case through ToLower. Example: "HTTPS" becomes "https", is found, and
    /// returns false (valid), while "javascript" returns true. A null or empty scheme is treated as
    /// valid.
    /// </summary>
    public static bool IsInvalidScheme(string scheme)
    {
      if (!string.IsNullOrEmpty(scheme))
      {
        // All web-supported schemes are lowercase
        var s = scheme.ToLower();

        return _uriSchemeWhiteList.Contains(s) == false;
      }
      return false;
    }

    public static string[] FileExtBlackList = new string[]
  {
      ".bat",
      ".bin",
      ".cmd",
      ".com",
      ".cpl",
      ".exe",
      ".gadget",
      ".inf1",
      ".ins",
      ".inx",
      ".isu",
      ".job",
      ".jse",
      ".lnk",
      ".msc",
      ".msi",
      ".msp",
      ".mst",
      ".paf",
      ".pif",
      ".ps1",
      ".reg",
      ".rgs",
      ".scr",
      ".sct",
      ".shb",
      ".shs",
      ".u3p",
      ".vb",
      ".vbe",
      ".vbs",
      ".vbscript",
      ".ws",
      ".wsf",
      ".wsh",
  };

    public static bool CheckSafeFile(Uri uri)
    {
      if (uri == null || uri.IsFile == false)
        return false;

      try
      {
        var fileInfo = new FileInfo(uri.AbsolutePath);

        var fileName = fileInfo.Extension;
        if (string.IsNullOrWhiteSpace(fileName))
          return true;

        var file = fileName.ToLower();
        return FileExtBlackList.Contains(file) == false;
      }
      catch { } // nop
      return false;
    }

    /// <summary>
    /// An empty string counts as valid, and a value wrapped in or starting or ending with quotes is
    /// rejected. Text that does not parse as an absolute URI passes. A parsed URI with a scheme
    /// outside the whitelist passes only when allowBase64 is set and it is a data-image prefix,
    /// since "data" is not in the whitelist. File extensions are not checked here.
    /// </summary>
    public static bool IsValidURL(string url, bool allowBase64 = false)
    {
      if (string.IsNullOrEmpty(url))
        return true;

      if (url.StartsWith("\"") || url.StartsWith("'") || url.EndsWith("\"") || url.EndsWith("'"))
        return false;

      Uri uri = null;
      Uri.TryCreate(url, UriKind.Absolute, out uri);
      if (uri != null && IsSafeUri(uri) == false)
      {
        if (allowBase64 && IsBase64Image(url))
          return true;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns the input unchanged, or string.Empty when IsValidURL rejects it.
    /// </summary>
    public static string SanitizeImageUrl(string url, bool allowBase64 = false)
    {
      if (IsValidURL(url, allowBase64) == false)
        return string.Empty;
      return url;
    }

    /// <summary>
    /// Returns null for blank input or for text that is not an absolute URI.
    /// </summary>
    public static Uri CreateUri(string url)
    {
      Uri result = null;
      if (!string.IsNullOrWhiteSpace(url))
        Uri.TryCreate(url, UriKind.Absolute, out result);
      return result;
    }

    /// <summary>
    /// A link that CreateSafeUri accepts must also pass the extension blacklist when it is a file
    /// URI. Any exception returns false.
    /// </summary>
    public static bool IsSafeLink(string link)
    {
      try
      {
        var uri = CreateSafeUri(link);
        if (uri == null)
          return false;

        // file
        return uri.IsFile ? CheckSafeFile(uri) : true;
      }
      catch { } // nop
      return false;
    }

    /// <summary>
    /// Base64 image links are written to HTML by the popup service on the QueuedTask, and the saved
    /// path is opened instead. Other links are resolved against the project home folder and must be
    /// absolute and pass TableHyperlinkHelper.IsSafeUri with its file check. Every failure returns
    /// silently.
    /// </summary>
    public static async void OpenLink(string link)
    {
      if (string.IsNullOrWhiteSpace(link))
        return;


      try
      {
        if (IsBase64Image(link))
        {
          // use popup service
          var popupService = ServiceManager.Find<IPopupService>();
          var path = await QueuedTask.Run(() => popupService.SaveImageToHtml(link));
          if (string.IsNullOrWhiteSpace(path))
            return;
          link = path;
        }
        else
        {
          if (IsRelativePath(link))
          {
            if (Project.Current is not null)
              link = RelativeToAbsolutePath(Project.Current.HomeFolderPath, link);
          }

          Uri uri = null;
          if (!Uri.TryCreate(link, UriKind.Absolute, out uri))
            return;
          if (!TableHyperlinkHelper.IsSafeUri(uri, true))
            return;
        }

        // UseShellExecute lets the operating system open URLs and documents with their associated
        // handler, instead of treating the link as an executable to launch.
        Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
      }
      catch (Exception ex)
      {
      }
    }
    #endregion //[Internal Weblink]

    #region [Ranges]

    public static double PointToDIU(double points)
    {
      // Converts at 96 device-independent units per inch against 72 points per inch. Example: 12
      // pt gives 16 DIU.
      return points * (96.0 / 72.0);
    }

    public static double DIUToPoint(double dius)
    {
      // The inverse conversion. Example: 16 DIU gives 12 pt.
      return dius * (72.0 / 96.0);
    }
    #endregion //[Ranges]

    #region [Font family name]

    /// <summary>
    /// Returns the first comma-separated entry, trimmed, with any quotes kept. Example: "'Segoe
    /// UI', Arial" gives "'Segoe UI'". A null input throws.
    /// </summary>
    public static string GetPrimaryFontFamilyName(string fontFamilyNames, bool toLower = false)
    {
      var s = fontFamilyNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      if (s.Length < 1)
        return "";


      // first in the list
      var name = s[0].Trim();
      return toLower ? name.ToLower() : name;
    }

    /// <summary>
    /// Adds only the missing single quote at each end of an entry longer than 2 characters; entries
    /// of 1 or 2 characters stay as they are. Example: "Arial, 'Segoe UI', ab" gives "'Arial',
    /// 'Segoe UI', ab".
    /// </summary>
    public static string QuoteFontFamilyName(string fontFamilyNames)
    {
      var s = fontFamilyNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      if (s.Length < 1)
        return "";

      var result = "";

      for (int i = 0; i < s.Length; i++)
      {
        var font = s[i].Trim();

        if (string.IsNullOrWhiteSpace(font))
          continue;

        // if not A-OK add single quotes
        if (font.Length > 2)
        {
          if (font[0] != '\'')
            font = '\'' + font;
          if (font[font.Length - 1] != '\'')
            font += '\'';
        }

        result += font;
        if (i != (s.Length - 1))
          result += ", ";

      }

      // Needed when the last entry was skipped as whitespace, such as "Arial, ". That input builds
      // "'Arial', " before the trim removes the trailing separator.
      if (result.EndsWith(", "))
        result = result.Substring(0, result.Length - 2);

      return result;
    }

    /// <summary>
    /// Strips at most one leading and one trailing quote per entry and drops entries that end up
    /// empty. Example: "'Tahoma', 'Verdana'" gives "Tahoma, Verdana", and "''" is skipped.
    /// </summary>
    public static string UnquoteFontFamilyName(string fontFamilyNames)
    {
      var s = fontFamilyNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      if (s.Length < 1)
        return "";

      var result = "";

      for (int i = 0; i < s.Length; i++)
      {
        var font = s[i].Trim();
        if (string.IsNullOrWhiteSpace(font))
          continue;

        if (font[0] == '\'')
          font = font.Substring(1, font.Length - 1);

        if (font.Length > 0 && font[font.Length - 1] == '\'')
          font = font.Substring(0, font.Length - 1);

        if (font.Length < 1)
          continue;

        result += font;
        if (i != (s.Length - 1))
          result += ", ";

      }

      // if result = 'xyz', 
      if (result.EndsWith(", "))
        result = result.Substring(0, result.Length - 2);

      return result;
    }
    #endregion

    #region [HTML Sanitizer]

    /// <summary>
    /// blockJavaScript is an extra layer for Popups, not used by default because layer's author must decide if script loads or not.
    /// </summary>
    /// <param name="html"></param>
    /// <param name="blockJavaScript"> Applies the Popups's Sanitizer version which blocks JavaScript; reserved for popups.</param>
    /// <returns></returns>
    public static string SanitizeHtml(string html, bool blockJavaScript = false)
    {
      // DisableBehaviorTagP is a static HtmlAgilityPack flag. Its prior value is saved here and
      // restored in finally, so the change applies only while sanitizing and is set after LoadHtml
      // has parsed. A document with no child nodes, or any exception, gives null.
      bool reset = HtmlDocument.DisableBehaviorTagP;
      try
      {
        var xml = new HtmlDocument();
        xml.LoadHtml(html);

        if (xml.DocumentNode == null || xml.DocumentNode.ChildNodes.Count == 0)
          return null;

        HtmlDocument.DisableBehaviorTagP = true;

        if (blockJavaScript)
          return Popups.Html.HtmlSanitizer.PopupsSanitizerDisableJS.Sanitize(xml);

        return Popups.Html.HtmlSanitizer.PopupsSanitizer.Sanitize(xml);
      }
      catch (Exception ex)
      {
        return null;
      }
      finally
      {
        HtmlDocument.DisableBehaviorTagP = reset;
      }
    }
    #endregion //[HTML Sanitizer]

    #region [Flowdocument traverse]

    /// <summary>
    /// Walks the tree depth-first in pre-order. Each FrameworkContentElement is visited along with
    /// its parent, and then the current element becomes the parent for its children. Children are
    /// chosen by container type. A Table visits its columns before its row groups, BlockUIContainer
    /// content is never entered, and other inlines such as Run are leaves.
    /// </summary>
    public static void TraverseFlowdocumentElement<T>(T element, Action<FrameworkContentElement, FrameworkContentElement, Object> visitElement, FrameworkContentElement parent, Object param)
    {
      // terminate
      if (element == null)
        return;

      // deal current element
      if (element is FrameworkContentElement)
        visitElement(element as FrameworkContentElement, parent, param);

      parent = element as FrameworkContentElement;

      // traverse child elements
      if (element is FlowDocument)
      {
        TraverseFlowdocumentElements<Block>((element as FlowDocument).Blocks.AsEnumerable(), visitElement, parent, param);
        return;
      }

      if (element is BlockUIContainer)
        return;

      if (element is List)
      {
        TraverseFlowdocumentElements<ListItem>((element as List).ListItems.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is ListItem)
      {
        TraverseFlowdocumentElements<Block>((element as ListItem).Blocks.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is Paragraph)
      {
        TraverseFlowdocumentElements<Inline>((element as Paragraph).Inlines.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is Section)
      {
        TraverseFlowdocumentElements<Block>((element as Section).Blocks.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is System.Windows.Documents.Table)
      {
        TraverseFlowdocumentElements<TableColumn>((element as System.Windows.Documents.Table).Columns.AsEnumerable(), visitElement, parent, param);
        TraverseFlowdocumentElements<TableRowGroup>((element as System.Windows.Documents.Table).RowGroups.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is TableRowGroup)
      {
        TraverseFlowdocumentElements<TableRow>((element as TableRowGroup).Rows.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is TableRow)
      {
        TraverseFlowdocumentElements<TableCell>((element as TableRow).Cells.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is TableCell)
      {
        TraverseFlowdocumentElements<Block>((element as TableCell).Blocks.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is Hyperlink)
      {
        TraverseFlowdocumentElements<Inline>(((element as Hyperlink) as Span).Inlines.AsEnumerable(), visitElement, parent, param);
        return;
      }
      if (element is Span)
      {
        TraverseFlowdocumentElements<Inline>((element as Span).Inlines.AsEnumerable(), visitElement, parent, param);
        return;
      }
    }

    /// <summary>
    /// A null collection is ignored. T only fixes the element type that is passed on to
    /// TraverseFlowdocumentElement.
    /// </summary>
    public static void TraverseFlowdocumentElements<T>(IEnumerable<T> elements, Action<FrameworkContentElement, FrameworkContentElement, Object> visitElement, FrameworkContentElement parent, Object param)
    {
      if (elements == null)
        return;
      foreach (var element in elements)
        TraverseFlowdocumentElement<T>(element, visitElement, parent, param);
    }
    #endregion //[Flowdocument traverse]

    #region RelativePaths
    /// <summary>
    /// Null or text under 3 characters returns false, which also keeps the Substring below in range
    /// because the longest prefix is 3 characters. Text that parses as an absolute or UNC URI, such
    /// as "C:\a.png", returns false. Example: "..\img.png" matches "..\" and returns true.
    /// </summary>
    public static bool IsRelativePath(string path)
    {
      if (string.IsNullOrEmpty(path) || path.Length < 3)
        return false;

      if (Uri.TryCreate(path, UriKind.Absolute, out var uri))
      {
        if (uri.IsAbsoluteUri || uri.IsUnc)
          return false;
      }

      foreach (var prefix in RelativePathPrefixes)
      {
        if (path.Substring(0, prefix.Length) == prefix)
          return true;
      }

      return false;
    }

    /// <summary>
    /// The first match wins in RelativeToAbsolutePath, so longer forms come before their shorter
    /// tails: ".//" before "./", and "//" before "/".
    /// </summary>
    private static string[] RelativePathPrefixes = new string[]
    {
      "..\\",
      "../",
      ".\\",
      ".//",
      "./",
      "//",
      "\\",
      "/"
    };

    /// <summary>
    /// Input is returned unchanged when it is not relative or the root is empty. Otherwise slashes
    /// are normalized, the first matching prefix is stripped and the rest joined to the root, with
    /// ".." prefixes re-adding "../". Example: root "C:\Projects\Demo" and "..\img\a.png" give
    /// "C:\Projects\Demo\..\img\a.png", while "./a.png" gives "C:\Projects\Demo\a.png".
    /// </summary>
    public static string RelativeToAbsolutePath(string rootPath, string relativePath)
    {
      if (IsRelativePath(relativePath) == false || string.IsNullOrEmpty(rootPath))
        return relativePath;

      relativePath = relativePath.Replace('\\', '/');

      foreach (var prefix in RelativePathPrefixes)
      {
        var relPrefix = prefix.Replace('\\', '/');
        if (relativePath.Substring(0, relPrefix.Length) != relPrefix)
          continue;

        // The root is never empty at this point, so reading its last character is safe; a trailing
        // slash suppresses the extra separator.
        rootPath = rootPath.Replace('\\', '/');
        var optionalSlash = "/";
        if (rootPath[rootPath.Length - 1] == '/')
          optionalSlash = "";

        // work  : ../..
        // work  : ../
        // not > : ..
        if (relativePath[1] == '.')
        {
          relativePath = relativePath.Substring(relPrefix.Length, relativePath.Length - relPrefix.Length);
          relativePath = rootPath + optionalSlash + "../" + relativePath;
          break;
        }

        relativePath = relativePath.Substring(relPrefix.Length, relativePath.Length - relPrefix.Length);
        relativePath = rootPath + optionalSlash + relativePath;
        break;
      }

      // fix the slashes
      relativePath = relativePath.Replace('/', '\\');
      return relativePath;
    }
    #endregion

    #region constant theme values

    // extending Fontfamily ResourceName="IdentifyContentFont"
    public static FontFamily FontTahoma
    {
      get
      {
        // A new FontFamily is created on every read; the later names in the list act as fallbacks.
        return new FontFamily("Tahoma, Verdana, Geneva, Arial, Helvetica, Sans-Serif");
      }
    }

    // extending Fontfamily ResourceName="TooltipFontFamily"
    public static FontFamily FontVerdana
    {
      get
      {
        return new FontFamily("Verdana, Geneva, Arial, Helvetica, sans-serif");
      }
    }

    #endregion //constant theme values

    /// <summary>
    /// Static wrappers around the framework event aggregator. Subscribers register with an action,
    /// and keepSubscriberAlive is passed through to Register. They can unsubscribe by action or by
    /// the returned token. Publishing is internal to this assembly.
    /// </summary>
    public sealed class PopupThemeChangedEvent : CompositePresentationEvent<PopupThemeChangedEventArgs>
    {
      // register
      public static SubscriptionToken Subscribe(Action<PopupThemeChangedEventArgs> action, bool keepSubscriberAlive = false)
      {
        return FrameworkApplication.EventAggregator.GetEvent<PopupThemeChangedEvent>().Register(action, keepSubscriberAlive);
      }
      // unregister
      public static void Unsubscribe(Action<PopupThemeChangedEventArgs> action)
      {
        FrameworkApplication.EventAggregator.GetEvent<PopupThemeChangedEvent>().Unregister(action);
      }

      public static void Unsubscribe(SubscriptionToken token)
      {
        FrameworkApplication.EventAggregator.GetEvent<PopupThemeChangedEvent>().Unregister(token);
      }

      // publish
      internal static void Publish(PopupThemeChangedEventArgs popupThemeChangedEventArgs)
      {
        FrameworkApplication.EventAggregator.GetEvent<PopupThemeChangedEvent>().Broadcast(popupThemeChangedEventArgs);
      }
    }

    /// <summary>
    /// Carries the old and new theme, and both can only be set through the constructor.
    /// </summary>
    public class PopupThemeChangedEventArgs : EventArgs
    {
      public DesktopService.PopupTheme OldTheme { get;private set; }
      public DesktopService.PopupTheme NewTheme { get; private set; }
      public PopupThemeChangedEventArgs(DesktopService.PopupTheme oldTheme, DesktopService.PopupTheme newTheme)
      {
        OldTheme = oldTheme;
        NewTheme = newTheme;
      }
    }
  }
}
