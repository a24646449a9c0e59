using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Turns bookmark descriptions stored as HTML into FlowDocuments with working hyperlinks, or into
  /// plain text.
  /// </summary>
  public class BookmarkUtilities
  {
    internal BookmarkUtilities() { }

    /// <summary>
    /// Creates a flow document from html text
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public static FlowDocument CreateFlowDocumentFromHtml(string document)
    {
      //Create a Flow doc from the HTML for the description pane
      FlowDocument flowDocument = new FlowDocument();
      if (flowDocument != null)
      {
        // The implicit style is keyed by the Paragraph type, so it applies to every paragraph
        // loaded into this document.
        Style style = new Style(typeof(Paragraph));
        style.Setters.Add(new Setter(Paragraph.MarginProperty, new Thickness(0)));
        style.Setters.Add(new Setter(Paragraph.FontSizeProperty, 12.0));
        style.Setters.Add(new Setter(Paragraph.FontFamilyProperty, new FontFamily("Segoe UI"))); // Change the Font here
        flowDocument.Resources.Add(typeof(Paragraph), style);

        flowDocument.PagePadding = new Thickness(0, 0, 0, 0);
        // TryFindResource returns null when the key is absent. In that case the default foreground
        // is kept.
        var brush = Application.Current.TryFindResource("Esri_Gray220_Brush") as Brush;
        if (brush != null)
          flowDocument.Foreground = brush;
        // A null or empty description yields the styled but empty document.
        if (String.IsNullOrEmpty(document))
          return flowDocument;

        // ideally, we'd call IsValidHtml to see if document is valid html,
        // but that ends up being too restrictive so we'll test if the 
        // text is html using IsHtmlText which is less restrictive
        if (!IsHtmlText(document))
          document = string.Format(LeftAlignedDescFmt, document);

        // Note: non html descriptions are surrounded with a <span> above.
        document = @"<pre>" + document + @"</pre>";

        HtmlToXamlConverter htmlToXamlConverter = new HtmlToXamlConverter();
        // If the converter returns null, or its XML is empty, the empty styled document is
        // returned.
        string xamlText = htmlToXamlConverter.ConvertHtmlToXaml(document, false, false)?.OuterXml;
        if (String.IsNullOrEmpty(xamlText))
          return flowDocument;

        // The range spans the whole document, so Load replaces all of its content.
        TextRange textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
        using (MemoryStream memStream = new MemoryStream(new UTF8Encoding().GetBytes(xamlText)))
        {
          try
          {
            // A parse failure is swallowed, leaving the styled document as it was.
            textRange.Load(memStream as Stream, DataFormats.Xaml);
          }
          catch
          {
          }
        }
      }
      return flowDocument;
    }

    /// <summary>
    /// Subscribe (wire-up) to all Hyperlinks in the FlowDocument
    /// </summary>
    /// <param name="flowDocument"></param>
    public static void SubscribeToAllHyperlinks(FlowDocument flowDocument)
    {
      // Each call adds another handler. Calling this twice on the same document opens a link
      // twice.
      foreach (Hyperlink link in GetVisuals(flowDocument).OfType<Hyperlink>())
      {
        link.RequestNavigate += link_RequestNavigate;
      }
    }

    /// <summary>
    /// Depth-first, pre-order walk of the logical tree, produced lazily. Recursion depth equals
    /// tree depth.
    /// </summary>
    public static IEnumerable<DependencyObject> GetVisuals(DependencyObject root)
    {
      foreach (DependencyObject child in LogicalTreeHelper.GetChildren(root).OfType<DependencyObject>())
      {
        yield return child;
        foreach (DependencyObject descendants in GetVisuals(child))
          yield return descendants;
      }
    }

    /// <summary>
    /// Lauches the URI when the user clicks a Hyperlink in the FlowDocument (BookmarkDescription)
    /// </summary>
    public static void link_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
      try
      {
        // UseShellExecute must be true for the URI to open in its default handler. On .NET it
        // defaults to false. Launch errors are swallowed.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
      }
      catch (Exception)
      {
      }
      // Set even when the launch fails, so the navigation is not processed any further.
      e.Handled = true;
    }


    /// <summary>
    /// Left Aligned Style
    /// </summary>
    public static string LeftAlignedStyle { get; } = @"text-align:Left;font-size:12pt";

    /// <summary>
    /// Right Aligned Style
    /// </summary>
    public static string RightAlignedStyle { get; } = @"text-align:Right;font-size:12pt";

    /// <summary>
    /// Left Aligned Div format used to wrap descriptions that are not html text.
    /// </summary>
    public static string LeftAlignedDescFmt { get; } =
        @"<DIV STYLE=""text-align:Left;font-size:12pt""><P><SPAN>{0}</SPAN></P></DIV>";
                
    /// <summary>
    /// Determine if text is html
    /// </summary>
    public static bool IsHtmlText(string text)
    {
      if (string.IsNullOrWhiteSpace(text))
        return false;
      try
      {
        HtmlDocument doc = new HtmlDocument();
        doc.LoadHtml(text);
        // Text counts as HTML when parsing changes it. For example, "<b>x</b>" has InnerText "x",
        // so it is HTML; "plain" stays "plain", so it is not.
        return doc.DocumentNode != null && doc.DocumentNode.InnerText != text;
      }
      catch (Exception)
      {
      }
      return false;
    }

    /// <summary>
    /// Attempts to remove html tags from text.
    /// Sets hasCustomStyle when any embedded custom style attributes are found.    
    /// </summary>
    /// <param name="node">html node to check, required</param>
    /// <param name="plainText">updated with new line in between node text, required</param>
    /// <param name="hasCustomStyle">set to true when style attribute is not default</param>
    private static void DropDefaultDescriptionFormat(HtmlNode node, ref string plainText, ref bool hasCustomStyle)
    {
      if (node == null)
        return;

      if (node.HasAttributes)
      {
        // see if there is a custom style (this will cover fonts, sizes, etc)
        HtmlAttribute attrib = null;
        foreach (HtmlAttribute a in node.Attributes)
        {
          // Case-insensitive match; only the first style attribute is examined.
          if (a.Name.ToLower() == "style")
          {
            attrib = a;
            break;
          }
        }
        if (!String.IsNullOrWhiteSpace(attrib?.Value))
        {
          // Only exact matches of the two default style strings count as default. Any difference
          // in order, spacing or case counts as custom.
          if (attrib.Value != BookmarkUtilities.LeftAlignedStyle && attrib.Value != BookmarkUtilities.RightAlignedStyle)
            hasCustomStyle = true;
        }
      }
        
      if (!node.HasChildNodes)
      {
        // add new line in between each node
        if (!String.IsNullOrEmpty(plainText))
        {
          // A second non-empty text leaf also counts as custom formatting. For example,
          // "<p>a</p><p>b</p>" gives "a\nb" and the original is returned.
          hasCustomStyle = true;
          plainText += "\n";
        }
        plainText += node.InnerText;
        return;
      }

      foreach (var childNode in node.ChildNodes)
        DropDefaultDescriptionFormat(childNode, ref plainText, ref hasCustomStyle);
    }

    /// <summary>
    /// Returns the plain text of an html description, or the original description when it has custom formatting.
    /// </summary>
    public static string CleanDescription(string desc)
    {
      // Plain text comes back only for a single text leaf with default styles. For example,
      // LeftAlignedDescFmt wrapped around "Hi" returns "Hi".
      bool hasCustomStyle = false;
      string cleaned = desc;
      try
      {
        HtmlDocument hd = new HtmlDocument();
        hd.LoadHtml(desc);
        // Cleared so that the first text leaf is not preceded by a newline.
        cleaned = string.Empty;

        // pass in cleaned by ref
        DropDefaultDescriptionFormat(hd.DocumentNode, ref cleaned, ref hasCustomStyle);
      }
      catch (Exception)
      {
        // restore cleaned, possibly without escapes
        cleaned = desc;
      }

      // if cleaned html text is the same, just return it;
      if (!hasCustomStyle)
        return cleaned;

      // otherwise, return with original desc text
      return desc;
    }
  }
}
