using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using HtmlAgilityPack;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Turns the HTML of a description (bookmarks, ...) into flow content markup that a text range
  /// loads: paragraphs for the block elements (p, div, pre, headings, list items, table rows),
  /// Bold, Italic, Underline, Hyperlink, LineBreak and Span for the inline ones, with the
  /// alignment, colors and fonts of their style attributes.
  /// </summary>
  internal class HtmlToXamlConverter
  {
    private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

    private static readonly string[] BlockTags = { "p", "div", "pre", "h1", "h2", "h3", "h4", "h5", "h6", "li", "blockquote", "tr", "ul", "ol", "table", "tbody", "thead", "section", "center" };

    private XmlDocument _xaml;

    /// <summary>
    /// The markup of the HTML: a Section (or, asked for, a FlowDocument) holding its paragraphs.
    /// Sizes that the HTML's styles give are applied only when applyHtmlFontSizes is set, else
    /// the document's own paragraph style decides them.
    /// </summary>
    public XmlElement ConvertHtmlToXaml(string htmlString, bool asFlowDocument, bool applyHtmlFontSizes)
    {
      var html = new HtmlDocument();
      html.LoadHtml(htmlString ?? string.Empty);

      _xaml = new XmlDocument();
      XmlElement root = _xaml.CreateElement(asFlowDocument ? "FlowDocument" : "Section", XamlNamespace);
      root.SetAttribute("xml:space", "preserve");
      _xaml.AppendChild(root);

      XmlElement paragraph = null;
      AddChildren(html.DocumentNode, root, ref paragraph, applyHtmlFontSizes);
      return root;
    }

    /// <summary>
    /// The markup of the HTML as text, with the sizes of its styles applied (for a text block, which has no
    /// paragraph style of its own).
    /// </summary>
    public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
    {
      return new HtmlToXamlConverter().ConvertHtmlToXaml(htmlString, asFlowDocument, true)?.OuterXml;
    }

    private static bool IsBlock(HtmlNode node) => node.NodeType == HtmlNodeType.Element && BlockTags.Contains(node.Name.ToLowerInvariant());

    /// <summary>
    /// Adds the node's children to the block container: blocks become paragraphs of their own,
    /// the inline content between them goes into the open paragraph (opened when needed).
    /// </summary>
    private void AddChildren(HtmlNode node, XmlElement container, ref XmlElement paragraph, bool applyHtmlFontSizes)
    {
      foreach (HtmlNode child in node.ChildNodes)
      {
        if (IsBlock(child))
        {
          paragraph = null;
          bool hasBlocks = child.Descendants().Any(IsBlock);
          if (hasBlocks)
          {
            // A block that holds blocks (div around paragraphs, lists) passes its style on through a section.
            XmlElement section = _xaml.CreateElement("Section", XamlNamespace);
            ApplyStyle(child, section, applyHtmlFontSizes, true);
            container.AppendChild(section);
            XmlElement inner = null;
            AddChildren(child, section, ref inner, applyHtmlFontSizes);
          }
          else
          {
            XmlElement blockParagraph = _xaml.CreateElement("Paragraph", XamlNamespace);
            ApplyStyle(child, blockParagraph, applyHtmlFontSizes, true);
            if (child.Name.StartsWith("h", StringComparison.OrdinalIgnoreCase) && child.Name.Length == 2)
              blockParagraph.SetAttribute("FontWeight", "Bold");
            container.AppendChild(blockParagraph);
            AddInlines(child, blockParagraph, applyHtmlFontSizes);
          }
          paragraph = null;
          continue;
        }

        // Whitespace between blocks makes no paragraph of its own.
        if (paragraph == null && child.NodeType == HtmlNodeType.Text && string.IsNullOrWhiteSpace(HtmlEntity.DeEntitize(child.InnerText)))
          continue;
        if (child.NodeType == HtmlNodeType.Comment)
          continue;
        if (paragraph == null)
        {
          paragraph = _xaml.CreateElement("Paragraph", XamlNamespace);
          container.AppendChild(paragraph);
        }
        AddInline(child, paragraph, applyHtmlFontSizes);
      }
    }

    private void AddInlines(HtmlNode node, XmlElement parent, bool applyHtmlFontSizes)
    {
      foreach (HtmlNode child in node.ChildNodes)
        AddInline(child, parent, applyHtmlFontSizes);
    }

    private void AddInline(HtmlNode node, XmlElement parent, bool applyHtmlFontSizes)
    {
      if (node.NodeType == HtmlNodeType.Text)
      {
        string text = HtmlEntity.DeEntitize(node.InnerText);
        if (text.Length == 0)
          return;
        XmlElement run = _xaml.CreateElement("Run", XamlNamespace);
        run.InnerText = text;
        parent.AppendChild(run);
        return;
      }
      if (node.NodeType != HtmlNodeType.Element)
        return;

      string name;
      switch (node.Name.ToLowerInvariant())
      {
        case "br":
          parent.AppendChild(_xaml.CreateElement("LineBreak", XamlNamespace));
          return;
        case "b":
        case "strong":
          name = "Bold";
          break;
        case "i":
        case "em":
          name = "Italic";
          break;
        case "u":
          name = "Underline";
          break;
        case "a":
          name = "Hyperlink";
          break;
        case "script":
        case "style":
        case "head":
        case "title":
          return;
        default:
          name = "Span";
          break;
      }

      XmlElement inline = _xaml.CreateElement(name, XamlNamespace);
      if (name == "Hyperlink")
      {
        string href = node.GetAttributeValue("href", null);
        if (!string.IsNullOrEmpty(href) && Uri.TryCreate(href, UriKind.Absolute, out Uri uri))
          inline.SetAttribute("NavigateUri", uri.AbsoluteUri);
      }
      ApplyStyle(node, inline, applyHtmlFontSizes, false);
      parent.AppendChild(inline);
      AddInlines(node, inline, applyHtmlFontSizes);
    }

    /// <summary>Sets the element's properties from the node's style attribute (and a font tag's color and face).</summary>
    private static void ApplyStyle(HtmlNode node, XmlElement element, bool applyHtmlFontSizes, bool isBlock)
    {
      string fontColor = node.GetAttributeValue("color", null);
      if (fontColor != null && ToColor(fontColor) is string color)
        element.SetAttribute("Foreground", color);
      string face = node.GetAttributeValue("face", null);
      if (!string.IsNullOrWhiteSpace(face))
        element.SetAttribute("FontFamily", face.Trim());
      if (isBlock && node.GetAttributeValue("align", null) is string align && ToAlignment(align) is string alignment)
        element.SetAttribute("TextAlignment", alignment);

      string style = node.GetAttributeValue("style", null);
      if (string.IsNullOrWhiteSpace(style))
        return;
      foreach (string declaration in style.Split(';'))
      {
        int colon = declaration.IndexOf(':');
        if (colon <= 0)
          continue;
        string property = declaration.Substring(0, colon).Trim().ToLowerInvariant();
        string value = declaration.Substring(colon + 1).Trim();
        switch (property)
        {
          case "text-align":
            if (isBlock && ToAlignment(value) is string textAlignment)
              element.SetAttribute("TextAlignment", textAlignment);
            break;
          case "color":
            if (ToColor(value) is string foreground)
              element.SetAttribute("Foreground", foreground);
            break;
          case "background-color":
            if (ToColor(value) is string background)
              element.SetAttribute("Background", background);
            break;
          case "font-weight":
            if (value.Equals("bold", StringComparison.OrdinalIgnoreCase) || value == "700" || value == "800" || value == "900")
              element.SetAttribute("FontWeight", "Bold");
            break;
          case "font-style":
            if (value.Equals("italic", StringComparison.OrdinalIgnoreCase))
              element.SetAttribute("FontStyle", "Italic");
            break;
          case "font-family":
            if (value.Length > 0)
              element.SetAttribute("FontFamily", value.Replace("'", "").Replace("\"", ""));
            break;
          case "font-size":
            if (applyHtmlFontSizes && Regex.IsMatch(value, @"^\d+(\.\d+)?(pt|px)?$", RegexOptions.IgnoreCase))
              element.SetAttribute("FontSize", value.ToLowerInvariant());
            break;
        }
      }
    }

    private static string ToAlignment(string value)
    {
      switch (value.Trim().ToLowerInvariant())
      {
        case "left": return "Left";
        case "right": return "Right";
        case "center": return "Center";
        case "justify": return "Justify";
        default: return null;
      }
    }

    /// <summary>A color as the markup reads it (#RRGGBB or a known color's name); null for one it can't read.</summary>
    private static string ToColor(string value)
    {
      value = value.Trim();
      if (Regex.IsMatch(value, "^#([0-9a-fA-F]{3}|[0-9a-fA-F]{6}|[0-9a-fA-F]{8})$"))
      {
        // #RGB is written out in full, as the markup has no short form with three digits.
        return value.Length == 4 ? "#" + string.Concat(value.Skip(1).Select(c => new string(c, 2))) : value;
      }
      Match rgb = Regex.Match(value, @"^rgb\(\s*(\d{1,3})\s*,\s*(\d{1,3})\s*,\s*(\d{1,3})\s*\)$", RegexOptions.IgnoreCase);
      if (rgb.Success)
      {
        return "#" + string.Concat(Enumerable.Range(1, 3).Select(i =>
          Math.Min(255, int.Parse(rgb.Groups[i].Value, CultureInfo.InvariantCulture)).ToString("X2", CultureInfo.InvariantCulture)));
      }
      var known = System.Drawing.Color.FromName(value);
      return known.IsKnownColor ? known.Name : null;
    }
  }
}
