/*
 * Builds a small Lucene.Net 4.8 index of help topics in a temporary folder and searches it through
 * Search, with the UI culture set to en-US for each test and restored afterwards. A HelpModel is
 * made without running its constructor, and its help path and private _searchIndex field are set
 * by reflection, so Search opens the test index. WriteIndex picks the analyzer per field and
 * commits the documents when its writer is disposed, before any search opens the folder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using ArcGIS.Pro.Help;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.En;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Xunit;

namespace Tests.ArcGISProHelp
{
  public class HelpSearchTests
  {
    // The help's search index holds each topic's file name, title, description and body, plain and
    // stemmed; a search finds the topics whose words match, in the stemmed fields for plain words.
    [Fact]
    public void ASearchFindsTheHelpTopicsOfItsWords()
    {
      var culture = Thread.CurrentThread.CurrentUICulture;
      // The previous culture is saved first so finally can put it back for other tests on the same
      // thread.
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
      string helpPath = Path.Combine(Path.GetTempPath(), "help-search-" + Path.GetRandomFileName());
      try
      {
        WriteIndex(Path.Combine(helpPath, "Index"), new[]
        {
          ("help/analysis/buffer.htm", "Buffer", "Creates buffer polygons around features.", "Buffering features at a distance."),
          ("help/analysis/clip.htm", "Clip", "Extracts features that overlay the clip features.", "Clipping features with a polygon."),
          ("help/data/tool-errors-and-warnings/000117.htm", "000117", "Warning: the buffer distance is zero.", "Buffers of zero distance."),
        });

        // The model loads an installed help at start; here its help folder is the index's.
        var model = (HelpModel)RuntimeHelpers.GetUninitializedObject(typeof(HelpModel));
        model.HelpPath = helpPath;
        // With the constructor skipped, every other field keeps its default; only the help path
        // and the index folder are filled in.
        typeof(HelpModel).GetField("_searchIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, Path.Combine(helpPath, "Index"));
        var search = new Search(model);

        Assert.True(search.IsIndexValid);
        // "buffered" stems to "buffer", which matches "Buffering", "buffer" and "Buffers" in
        // buffer.htm and 000117.htm but no word in clip.htm.
        var found = search.SearchSomething("buffered").Select(result => result.FileName).ToList();
        // Error message topics come after the others.
        Assert.Equal(new[] { "help/analysis/buffer.htm", "help/data/tool-errors-and-warnings/000117.htm" }, found);
        // clip.htm mentions features and no form of buffer; buffer.htm has both words and is
        // excluded; 000117.htm lacks "features".
        Assert.Equal(new[] { "help/analysis/clip.htm" }, search.SearchSomething("features NOT buffers").Select(result => result.FileName));
      }
      finally
      {
        Thread.CurrentThread.CurrentUICulture = culture;
        if (System.IO.Directory.Exists(helpPath))
          System.IO.Directory.Delete(helpPath, true);
      }
    }

    [Fact]
    public void ANotPhraseBeforeAnOrPhraseStaysExcluded()
    {
      var culture = Thread.CurrentThread.CurrentUICulture;
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
      string helpPath = Path.Combine(Path.GetTempPath(), "help-search-" + Path.GetRandomFileName());
      try
      {
        WriteIndex(Path.Combine(helpPath, "Index"), new[]
        {
          ("help/analysis/buffer.htm", "Buffer", "Creates buffer polygons around features.", "Buffering features at a distance."),
          ("help/analysis/clip.htm", "Clip", "Extracts features that overlay the clip features.", "Clipping features with a polygon."),
        });
        var model = (HelpModel)RuntimeHelpers.GetUninitializedObject(typeof(HelpModel));
        model.HelpPath = helpPath;
        typeof(HelpModel).GetField("_searchIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, Path.Combine(helpPath, "Index"));

        // buffer.htm contains "features" but stays out, because the NOT still applies after the
        // OR; clip.htm matches.
        var found = new Search(model).SearchSomething("features NOT buffers OR clip").Select(result => result.FileName);

        Assert.Equal(new[] { "help/analysis/clip.htm" }, found);
      }
      finally
      {
        Thread.CurrentThread.CurrentUICulture = culture;
        if (System.IO.Directory.Exists(helpPath))
          System.IO.Directory.Delete(helpPath, true);
      }
    }

    /// <summary>
    /// PerFieldAnalyzerWrapper applies the English stemming analyzer to the three Stem fields and
    /// the standard analyzer to all others. filename is a StringField indexed as a single token.
    /// Only filename, title and description are stored, so those are the only values a search
    /// result can read back.
    /// </summary>
    static void WriteIndex(string path, IEnumerable<(string FileName, string Title, string Description, string Body)> topics)
    {
      var stem = new EnglishAnalyzer(LuceneVersion.LUCENE_48);
      var analyzer = new PerFieldAnalyzerWrapper(new StandardAnalyzer(LuceneVersion.LUCENE_48), new Dictionary<string, Analyzer>
      {
        { "bodyStem", stem }, { "titleStem", stem }, { "descriptionStem", stem },
      });
      using (var directory = FSDirectory.Open(path))
      using (var writer = new IndexWriter(directory, new IndexWriterConfig(LuceneVersion.LUCENE_48, analyzer)))
      {
        foreach (var topic in topics)
        {
          writer.AddDocument(new Document
          {
            new StringField("filename", topic.FileName, Field.Store.YES),
            new TextField("title", topic.Title, Field.Store.YES),
            new TextField("description", topic.Description, Field.Store.YES),
            new TextField("body", topic.Body, Field.Store.NO),
            new TextField("titleStem", topic.Title, Field.Store.NO),
            new TextField("descriptionStem", topic.Description, Field.Store.NO),
            new TextField("bodyStem", topic.Body, Field.Store.NO),
          });
        }
      }
    }
  }
}
