using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Pastes what the clipboard holds into an element view's container, in the forms that the paste special
  /// dialog offers: elements, plain text, rich text, HTML as plain text, a metafile or a bitmap. Text and
  /// pictures are placed at the center of the view.
  /// </summary>
  internal static class ClipboardUtil
  {
    private const string LayoutElementFormat = "ArcGIS Layout Element";
    private const string MapGraphicsFormat = "ArcGIS Map Graphics";

    /// <summary>Whether elements can be pasted: the clipboard holds layout elements or map graphics, or elements were copied.</summary>
    internal static bool CanPasteElements =>
      Clipboard.ContainsData(LayoutElementFormat) || Clipboard.ContainsData(MapGraphicsFormat) || LayoutsModule.HasCopiedElements;

    /// <summary>Pastes the copied elements into the view's container.</summary>
    internal static Task PasteElements(Mapping.View view) =>
      view?.ElementContainer == null ? Task.CompletedTask : LayoutsModule.PasteElementsAsync();

    /// <summary>Pastes the clipboard's text as a point text element.</summary>
    internal static Task PasteText(Mapping.View view) =>
      PasteAsText(view, Clipboard.ContainsText() ? Clipboard.GetText() : null);

    /// <summary>Pastes the clipboard's rich text as a point text element, its formatting as text tags.</summary>
    internal static Task PasteRtf(Mapping.View view)
    {
      var rtf = Clipboard.GetData(DataFormats.Rtf) as string;
      if (string.IsNullOrEmpty(rtf) || RichTextUtil.ContainsUnsupportedCommands(rtf))
        return Task.CompletedTask;
      return PasteAsText(view, new RichTextUtil.RtfToTagConverter().Convert(rtf));
    }

    /// <summary>Pastes the clipboard's HTML fragment as plain text.</summary>
    internal static Task PasteHtml(Mapping.View view) =>
      PasteAsText(view, HtmlToPlainText(Clipboard.GetData(DataFormats.Html) as string));

    /// <summary>Pastes the clipboard's bitmap as a picture element (kept in a PNG file of the temporary folder).</summary>
    internal static Task PasteBitmap(Mapping.View view)
    {
      var image = Clipboard.ContainsImage() ? Clipboard.GetImage() : null;
      if (image == null)
        return Task.CompletedTask;
      var path = NewPicturePath();
      var encoder = new PngBitmapEncoder();
      encoder.Frames.Add(BitmapFrame.Create(image));
      using (var stream = File.Create(path))
        encoder.Save(stream);
      return PasteAsPicture(view, path);
    }

    /// <summary>Pastes the clipboard's enhanced metafile as a picture element (drawn into a PNG file of the temporary folder).</summary>
    internal static Task PasteMetafile(Mapping.View view)
    {
      if (System.Windows.Forms.Clipboard.GetData(System.Windows.Forms.DataFormats.EnhancedMetafile) is not System.Drawing.Imaging.Metafile metafile)
        return Task.CompletedTask;
      var path = NewPicturePath();
      using (metafile)
        metafile.Save(path, System.Drawing.Imaging.ImageFormat.Png);
      return PasteAsPicture(view, path);
    }

    /// <summary>The text of a CF_HTML clipboard entry's fragment, without its markup.</summary>
    internal static string HtmlToPlainText(string html)
    {
      if (string.IsNullOrEmpty(html))
        return null;
      int start = html.IndexOf("<!--StartFragment-->", StringComparison.OrdinalIgnoreCase);
      int end = html.IndexOf("<!--EndFragment-->", StringComparison.OrdinalIgnoreCase);
      if (start >= 0 && end > start)
        html = html.Substring(start + "<!--StartFragment-->".Length, end - start - "<!--StartFragment-->".Length);
      html = Regex.Replace(html, @"<\s*br\s*/?\s*>|</\s*(p|div|li|tr|h[1-6])\s*>", Environment.NewLine, RegexOptions.IgnoreCase);
      return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty)).Trim();
    }

    private static Task PasteAsText(Mapping.View view, string text)
    {
      var container = view?.ElementContainer;
      if (container == null || string.IsNullOrEmpty(text))
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
        ElementFactory.Instance.CreateTextGraphicElement(container, TextType.PointText, ViewCenter(view), null, text));
    }

    private static Task PasteAsPicture(Mapping.View view, string path)
    {
      var container = view?.ElementContainer;
      if (container == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
        ElementFactory.Instance.CreatePictureGraphicElement(container, ViewCenter(view), new Uri(path).AbsoluteUri));
    }

    private static MapPoint ViewCenter(Mapping.View view)
    {
      var extent = view.Extent as EnvelopeN;
      return extent == null ? MapPointBuilderEx.CreateMapPoint(0, 0)
        : MapPointBuilderEx.CreateMapPoint((extent.XMin + extent.XMax) / 2, (extent.YMin + extent.YMax) / 2);
    }

    private static string NewPicturePath() => Path.Combine(Path.GetTempPath(), "Paste_" + Guid.NewGuid().ToString("N") + ".png");
  }
}
