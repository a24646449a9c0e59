using System.Linq;
using System.Text;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Layouts;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal static partial class LayoutUtil
  {
    /// <summary>Page units offered by default: inches, or millimetres where the region is metric (as the page's units are kept).</summary>
    internal static ArcGIS.Core.Internal.CIM.LinearUnit Inches => PageUtil.Inches;

    internal static ArcGIS.Core.Internal.CIM.LinearUnit Millimeters => PageUtil.Millimeters;

    /// <summary>The ids of the map series pages selected in the contents of the active layout view (none when it shows no pages).</summary>
    internal static long[] ExportSelectedTOCPages() =>
      LayoutsModule.ActiveLayoutView?.ContentsVM?.ItemSelection?.SelectedItems?.OfType<TOCMapSeriesPageViewModel>()
        .Select(page => page.PageID).ToArray() ?? new long[0];

    private static readonly Regex _tag = new Regex(@"<[^>]*>", RegexOptions.Compiled);
    private static readonly Regex _address = new Regex(@"\b(?:https?://|ftp://|mailto:|www\.)[^\s<>""]+", RegexOptions.Compiled | RegexOptions.IgnoreCase);

    /// <summary>
    /// The tagged text with each web address of its text (outside the tags and outside links it already holds)
    /// tagged as a link to itself; the text as it was when it holds none.
    /// </summary>
    internal static string ScanForHyperlinks(string taggedText)
    {
      if (string.IsNullOrEmpty(taggedText))
        return taggedText;
      var result = new StringBuilder();
      int linkDepth = 0;
      int position = 0;
      foreach (Match tag in _tag.Matches(taggedText))
      {
        AppendScanned(result, taggedText.Substring(position, tag.Index - position), linkDepth > 0);
        var name = tag.Value.ToUpperInvariant();
        if (name.StartsWith("<LINK"))
          linkDepth++;
        else if (name.StartsWith("</LINK") && linkDepth > 0)
          linkDepth--;
        result.Append(tag.Value);
        position = tag.Index + tag.Length;
      }
      AppendScanned(result, taggedText.Substring(position), linkDepth > 0);
      return result.ToString();
    }

    private static void AppendScanned(StringBuilder result, string text, bool inLink)
    {
      if (inLink)
        result.Append(text);
      else
        result.Append(_address.Replace(text, m => HyperlinkUtil.TagLink(m.Value, m.Value)));
    }
  }
}
