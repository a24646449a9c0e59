/*
 * Checks the two pop-up HTML sanitizers. PopupsSanitizer keeps script elements and event
 * attributes, and PopupsSanitizerDisableJS removes them but keeps formatting. Both tests of
 * PopupsSanitizer show it dropping form and object elements, javascript links and style
 * expressions. Also checks the clean plain text of HtmlTextItem and how PopupUri.SafeCreate
 * handles blank, encoded-field and padded input.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Mapping.Popups.Html.HtmlSanitizer;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class PopupsSanitizerTests
  {
    [Fact]
    public void ScriptsStayForTheAuthorButGoWhenJavaScriptIsBlocked()
    {
      const string html = "<div onclick=\"steal()\"><script>run()</script><b>Name</b></div>";
      string kept = PopupsSanitizer.Sanitize(html);
      Assert.Contains("<script>", kept);
      Assert.Contains("onclick", kept);

      string blocked = PopupsSanitizerDisableJS.Sanitize(html);
      Assert.DoesNotContain("script", blocked);
      Assert.DoesNotContain("onclick", blocked);
      Assert.Contains("<b>Name</b>", blocked);
    }

    [Fact]
    public void LinksWithSchemesPopupsDoNotOpenAreDroppedAndFormsFlattened()
    {
      // The javascript: link loses its href. The https link and the relative link keep theirs. The
      // form wrapper is removed.
      string html = PopupsSanitizer.Sanitize(
        "<form action=\"https://site.example/post\"><a href=\"javascript:alert(1)\">x</a><a href=\"https://site.example\">y</a><a href=\"images/a.png\">z</a></form><object data=\"a.swf\">o</object>");
      Assert.DoesNotContain("form", html);
      Assert.DoesNotContain("javascript", html);
      Assert.Contains("href=\"https://site.example\"", html);
      Assert.Contains("href=\"images/a.png\"", html);
      Assert.DoesNotContain("object", html);
    }

    [Fact]
    public void StylesThatRunScriptAreDropped()
    {
      // Only the style declaration that uses expression( is dropped. Plain declarations stay.
      string html = PopupsSanitizer.Sanitize("<p style=\"width: expression(alert(1))\">a</p><p style=\"color: red\">b</p>");
      Assert.DoesNotContain("expression", html);
      Assert.Contains("color: red", html);
    }

    [Fact]
    public void CleanPlainTextHasNoTagsOrScripts()
    {
      // With bSanitizePlain set, CleanPlain decodes the entity and drops the script's text along
      // with the tags.
      var item = new HtmlTextItem("<b>Parcel &amp; owner</b><script>x()</script>", bSanitizePlain: true);
      Assert.Equal("Parcel & owner", item.CleanPlain);
    }

    [Fact]
    public void SafeCreateKeepsEncodedFieldsOnlyWhenAsked()
    {
      // Blank input gives null. The braced field token is accepted only when the second argument
      // is true, and then gets the encoded-field scheme. The surrounding spaces do not prevent the
      // https address from parsing.
      Assert.Null(PopupUri.SafeCreate("  ", false));
      Assert.Equal(PopupUtilities.EncodedFieldScheme, PopupUri.SafeCreate("{URL}", true).Scheme);
      Assert.Null(PopupUri.SafeCreate("{URL}", false));
      Assert.Equal("https", PopupUri.SafeCreate(" https://site.example/{ID} ", true).Scheme);
    }
  }
}
