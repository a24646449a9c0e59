/*
 * Checks that RFxXprsnTokenTaggerProvider returns one tagger per document and that this tagger
 * splits a raster expression into tokens classified by the supplied Kinds. The stubs give each
 * classification a readable name and hold the document's text.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Languages.RFxXprsn;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using QuaneniaSoftware.Text.Utility;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RFxXprsnTaggerTests
  {
    /// <summary>
    /// Tags are checked by reading this name back, since Kinds hands out one Kind per
    /// classification.
    /// </summary>
    class Kind : IClassificationType
    {
      public string Name;
      public Kind(string name) { Name = name; }
    }

    class Kinds : IRFxXprsnClassificationTypeProvider
    {
      public IClassificationType Delimiter { get; } = new Kind("Delimiter");
      public IClassificationType Identifier { get; } = new Kind("Identifier");
      public IClassificationType Keyword { get; } = new Kind("Keyword");
      public IClassificationType Number { get; } = new Kind("Number");
      public IClassificationType Operator { get; } = new Kind("Operator");
      public IClassificationType String { get; } = new Kind("String");
    }

    class Document : ICodeDocument
    {
      public string Text { get; set; }
      public PropertyDictionary Properties { get; } = new PropertyDictionary();
    }

    // An expression's tokens are tagged by the tagger the provider keeps with the document.
    [Fact]
    public void ExpressionTokensAreTagged()
    {
      var doc = new Document { Text = "Con(B1 >= 2.5e3, 'hot', B2) and not x" };
      var provider = new RFxXprsnTokenTaggerProvider(new Kinds());
      var tagger = provider.GetTagger<ITokenTag>(doc);
      Assert.Same(tagger, provider.GetTagger<ITokenTag>(doc));

      var tags = tagger.GetTags(new TextRange(0, doc.Text.Length)).ToList();
      // Each tag becomes its covered text plus the name of its kind; for example, offset 0 with
      // length 3 gives "Con:Identifier".
      var seen = tags.Select(t => doc.Text.Substring(t.Range.StartOffset, t.Range.Length) + ":" + ((Kind)t.ClassificationType).Name);
      // The expected list shows that spaces get no tag, ">=" is one operator, "2.5e3" is one
      // number, and a string keeps its quotes.
      Assert.Equal(new[] { "Con:Identifier", "(:Delimiter", "B1:Identifier", ">=:Operator", "2.5e3:Number", ",:Delimiter",
        "'hot':String", ",:Delimiter", "B2:Identifier", "):Delimiter", "and:Keyword", "not:Keyword", "x:Identifier" }, seen);
    }
  }
}
