/*
 * Checks HtmlTextItem in two ways: how it rewrites an encoded field token and marks itself edited,
 * and how it wraps text that has no markup. Also checks that a pop-up properties source turns its
 * property list into fields, keeping their order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class PopupTextItemTests
  {
    [Fact]
    public void RenamingAnExpressionRewritesTheTextAndMarksItEdited()
    {
      var item = new HtmlTextItem("<b>{expression/expr0}</b> of {NAME}");
      Assert.False(item.IsDirty);
      // Replacing a token the text does not contain returns false and leaves the item clean.
      Assert.False(item.ReplaceFieldName("{expression/other}", "{expression/x}"));
      Assert.False(item.IsDirty);
      Assert.True(item.ReplaceFieldName("{expression/expr0}", "{expression/area}"));
      Assert.Equal("<b>{expression/area}</b> of {NAME}", item.Encoded);
      // Plain is the same text with the markup removed.
      Assert.Equal("{expression/area} of {NAME}", item.Plain);
      Assert.True(item.IsDirty);
    }

    [Fact]
    public void TextWithoutMarkupIsStoredAsANormalParagraph()
    {
      // Bare text is wrapped in div, p and span tags. Text that already has markup is kept as it
      // is. An empty paragraph gives an empty string.
      Assert.Equal("<div><p><span>{NAME}</span></p></div>", new HtmlTextItem("{NAME}").EncodedWhenFormatted);
      Assert.Equal("<b>{NAME}</b>", new HtmlTextItem("<b>{NAME}</b>").EncodedWhenFormatted);
      Assert.Equal(string.Empty, new HtmlTextItem("<p></p>").EncodedWhenFormatted);
    }

    /// <summary>
    /// A minimal concrete source. Its preview completes with null.
    /// </summary>
    private class Source : PopupOptionsPropertiesSource
    {
      public Source(List<PopupOptionsPropertiesSourcePropertyInfo> properties) : base(properties) { }
      public override Task<string> GeneratePreview(CIMMediaInfo mediaInfo) => Task.FromResult<string>(null);
    }

    [Fact]
    public void APropertiesSourceOffersItsPropertiesAsFields()
    {
      var source = new Source(new List<PopupOptionsPropertiesSourcePropertyInfo>
      {
        new("name", "Name", esriFieldType.esriFieldTypeString),
        new("since", "Since", esriFieldType.esriFieldTypeDate),
      });
      // Each property becomes a field that carries its name, its alias and its field type.
      var fields = source.GetPropertiesAsFields().FieldArray;
      Assert.Equal(new[] { "name", "since" }, System.Array.ConvertAll(fields, f => f.Name));
      Assert.Equal("Since", fields[1].AliasName);
      Assert.Equal(esriFieldType.esriFieldTypeDate, fields[1].Type);
    }
  }
}
