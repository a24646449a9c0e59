using System.Linq;
using System.Xml;
using ArcGIS.Desktop.Internal.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class BookmarkDescriptionTests
  {
    // Job: a bookmark's description written in the default format is shown as its plain text; one
    // with a style of its own or several pieces of text stays as written.
    [Fact]
    public void DefaultFormattedDescriptionsBecomePlainText()
    {
      Assert.Equal("Harbor view", BookmarkUtilities.CleanDescription(string.Format(BookmarkUtilities.LeftAlignedDescFmt, "Harbor view")));

      string styled = "<DIV STYLE=\"color:red\"><P><SPAN>Harbor view</SPAN></P></DIV>";
      Assert.Equal(styled, BookmarkUtilities.CleanDescription(styled));
      Assert.Equal("<p>a</p><p>b</p>", BookmarkUtilities.CleanDescription("<p>a</p><p>b</p>"));
    }

    // Job: the description's HTML becomes flow content: its blocks paragraphs with their
    // alignment, its bold text and links inlines, sizes left to the document unless asked for.
    [Fact]
    public void HtmlBecomesParagraphsWithTheirAlignmentAndInlines()
    {
      string html = "<pre><DIV STYLE=\"text-align:Right;font-size:12pt\"><P>Go <b>now</b> to <a href=\"https://example.com/a\">the site</a></P></DIV></pre>";
      XmlElement section = new HtmlToXamlConverter().ConvertHtmlToXaml(html, false, false);

      Assert.Equal("Section", section.LocalName);
      var ns = new XmlNamespaceManager(section.OwnerDocument.NameTable);
      ns.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
      var right = (XmlElement)section.SelectSingleNode("//x:Section[@TextAlignment='Right']", ns);
      Assert.NotNull(right);
      Assert.False(right.HasAttribute("FontSize"));
      var paragraph = (XmlElement)right.SelectSingleNode("x:Paragraph", ns);
      Assert.Equal(new[] { "Run", "Bold", "Run", "Hyperlink" }, paragraph.ChildNodes.Cast<XmlElement>().Select(e => e.LocalName));
      Assert.Equal("https://example.com/a", ((XmlElement)paragraph.LastChild).GetAttribute("NavigateUri"));
      Assert.Equal("Go now to the site", paragraph.InnerText);
    }
  }
}
