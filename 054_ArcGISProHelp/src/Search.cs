/*
 * Runs full-text searches against the Lucene index in the help folder's Index subdirectory. The
 * query string is split on the keywords AND, OR and NOT into phrases, each tagged with an
 * operator. Each phrase is parsed into one clause of a BooleanQuery, and the top 100 hits become
 * SearchResults. Plain phrases search the stemmed fields with a language-specific analyzer, while
 * quoted or wildcard phrases use unstemmed fields and a StandardAnalyzer. _lastOp carries the
 * operator from one split to the next, so it is reset at the start of each search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.De;
using Lucene.Net.Analysis.En;
using Lucene.Net.Analysis.Es;
using Lucene.Net.Analysis.Fr;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Ru;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Index;
using Lucene.Net.Util;
using ArcGIS.Pro.Help.Properties;

namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// Search the lucene index
  /// </summary>
  internal class Search
  {
    #region Private Variables
    private string _indexLocation;
    private bool _isInitialized;
    private HelpModel _helpModel;
    /// <summary>
    /// Set only during the single retry after a ParseException, so a retry that fails again returns
    /// the parse-error result instead of recursing further.
    /// </summary>
    private bool _isSecondAttempt;
    /// <summary>
    /// Operator for the next phrase split off; it starts as AND so the first phrase of a query is
    /// required.
    /// </summary>
    private SearchOperator _lastOp = new SearchOperator("AND", 0);
    #endregion
    public Search(HelpModel helpModel)
    {
      _helpModel = helpModel;
      // Searching is enabled only if this folder exists when the object is constructed.
      _indexLocation = Path.Combine(_helpModel.HelpPath, "Index");
      if (System.IO.Directory.Exists(_indexLocation))
      {
            _isInitialized = true;
        }
    }

    /// <summary>
    /// Check if the index is actually usable.
    /// </summary>
    internal bool IsIndexValid
    {
      get
      {
        // Opens the directory and a reader only as a probe: any exception gives false, and the
        // directory is disposed in finally whether or not opening succeeded.
        Lucene.Net.Store.Directory d = null;
        bool b = false;
        try
        {
          d = FSDirectory.Open(_indexLocation);
          using (var r = DirectoryReader.Open(d))
            b = r != null;
        }
        catch { }
        finally
        {
          if (d != null)
          {
            d.Dispose();
            d = null; 
          }
        }
        return b;
      }
    }

    internal HashSet<SearchResult> SearchSomething(string searchString)
    {
      // Colons are escaped so the parser does not read "word:" as a field prefix; if the text
      // already has an escaped colon, nothing is replaced.
      if (searchString.Contains(':') && !searchString.Contains("\\:"))
        searchString = searchString.Replace(":", "\\:");
    // Reset so an operator left over from the previous query does not tag this query's first
    // phrase.
    _lastOp = new SearchOperator("AND", 0);
      if ((string.IsNullOrEmpty(searchString)) || !_isInitialized)
        return null;
      // SearchResult keeps reference equality, so the set never merges two hits, even when they
      // point to the same file.
      HashSet<SearchResult> results = new HashSet<SearchResult>();
      Analyzer analyzer = null;
      try
      {
        List<Tuple<string, SearchOperator>> phrases = new List<Tuple<string, SearchOperator>>();
        Parse(searchString, phrases);
        MultiFieldQueryParser m_parser = null;
        analyzer = GetAnalyzer();

        BooleanQuery booleanQuery = new BooleanQuery();
        Query bQuery = null;
        foreach (Tuple<string, SearchOperator> phrase in phrases)
        {
          string s = phrase.Item1.Trim();
          // A StandardAnalyzer from GetAnalyzer means an unsupported language, so unstemmed fields
          // are used. Quotes and wildcards also need them. Once replaced, analyzer stays a
          // StandardAnalyzer, so every later phrase in the same query takes this branch too.
          if (analyzer is StandardAnalyzer || s.Contains("\"") || (s.Contains("*")))
          {
            if (analyzer != null)
              analyzer.Dispose();
            analyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48);
                        m_parser = new MultiFieldQueryParser(LuceneVersion.LUCENE_48, new string[] { "body", "description", "title" }, analyzer);
          }
          else
          {
            m_parser = new MultiFieldQueryParser(LuceneVersion.LUCENE_48, new string[] { "bodyStem", "descriptionStem", "titleStem" }, analyzer);
          }
          // Terms within one phrase are all required, and a leading wildcard such as *tion is
          // accepted.
          m_parser.DefaultOperator = Operator.AND;
          m_parser.AllowLeadingWildcard = true;
          bQuery = m_parser.Parse(s);
          // A phrase that parses to an empty query, for example one made only of stop words, adds
          // no clause.
          if (!string.IsNullOrEmpty(bQuery.ToString()))
          {
            switch (phrase.Item2.Type)
            {
              case "NONE": break;
              case "AND":
                booleanQuery.Add(bQuery, Occur.MUST);
                break;
              case "OR":
                booleanQuery.Add(bQuery, Occur.SHOULD);
                break;
              case "NOT":
                booleanQuery.Add(bQuery, Occur.MUST_NOT);
                break;
            }
          }
        }
        if (analyzer != null)
          analyzer.Dispose();
        #region vacuum
        
        using (var dir = FSDirectory.Open(new DirectoryInfo(_helpModel.Index)))
        {
          using (var reader = DirectoryReader.Open(dir))
          {
            var searcher = new IndexSearcher(reader);
            List<SearchResult> resultsToBoost = new List<SearchResult>();
            // Only the 100 best-scoring hits are read; a hit whose stored fields cannot be read is
            // skipped silently.
            foreach (var match in searcher.Search(booleanQuery, 100).ScoreDocs)
            {
              try
              {
                int docId = match.Doc;
                var doc = searcher.Doc(docId);
                if (doc != null)
                {
                  string s = doc.Get(@"filename");
                  SearchResult sr = new SearchResult();
                  sr.Score = match.Score;
                  sr.FileName = s;
                  sr.Title = FixEntities(doc.Get(@"title"));
                  sr.Description = FixEntities(doc.Get(@"description"));
                  if (s.Contains(@"tool-errors-and-warnings") || s.Contains(@"analyzer-error-messages"))  // error message topics are added after the other results
                    resultsToBoost.Add(sr);
                  else
                    results.Add(sr);
                }
              } catch { }
            }
            foreach (SearchResult r in resultsToBoost)
            {
              results.Add(r);
            }
          }
        }
        #endregion
        analyzer.Dispose();
      }
      catch (ParseException pe)
      {
        // On a parse failure the whole query is retried once as a single quoted phrase, so a (b
        // becomes "a (b". A second failure returns one result with FileName "error" and the
        // parse-error text.
        if (!_isSecondAttempt )
        {
          _isSecondAttempt = true;
          HashSet<SearchResult> res = SearchSomething("\"" + searchString + "\"");
          _isSecondAttempt = false;
          return res;
        }
        if (analyzer != null)
          analyzer.Dispose();
        var result = new SearchResult()
        {
          Score = 0,
          FileName = "error"
        };
        result.Description = ArcGIS.Pro.Help.Properties.Resources.ParseError;
        results.Add(result);
        return results;
      }
      catch (Exception e)
      {
        if (analyzer != null)
          analyzer.Dispose();
        // Any other failure is reported the same way, with the exception's message and any inner
        // message appended to the description.
        var result = new SearchResult()
        {
          Score = 0,
          FileName = "error"
        };
        string message = e.InnerException?.Message;
        result.Description = ArcGIS.Pro.Help.Properties.Resources.SearchError + " " + e.Message + " " + message;
        results.Add(result);     
        return results;
      }
      return results;
    }

    /// <summary>
    /// Decode entities like &amp;lt;sup&amp;gt; into <sup>
    /// </summary>
    /// <param name="value">Text to be decoded</param>
    /// <returns>A decoded string</returns>
    private string FixEntities(string value)
    {
      // Decodes both the doubled and the single encoding of angle brackets, e.g. "&amp;lt;" and
      // "&lt;" both become "<".
      value = value.Replace(@"&'", "\"");
      value = value.Replace(@"&amp;lt;", "<");
      value = value.Replace(@"&amp;gt;", ">");
      value = value.Replace(@"&gt;", ">");
      value = value.Replace(@"&lt;", "<");
      return value;
    }

    /// <summary>
    /// Language to use
    /// </summary>
    /// <returns>Two letter ISO code language</returns>
    private static string GetLang()
    {
      string lang;
      lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

      return lang;
    }

    /// <summary>
    /// The language specific analyzer. Must be the same as the one used during indexing
    /// </summary>
    /// <returns>a "Stemming" language specific analyzer </returns>
    private static Analyzer GetAnalyzer()
    {
      Analyzer stemAnalyzer = null;
      string lang = GetLang();
      
      // Only en, fr, de, es and ru get a stemming analyzer. Any other language returns a plain
      // StandardAnalyzer, which makes SearchSomething use unstemmed fields for every phrase.
      switch (lang)
      {
        case "en":
          stemAnalyzer = new EnglishAnalyzer(LuceneVersion.LUCENE_48); break;
        case "fr":
          stemAnalyzer = new FrenchAnalyzer(LuceneVersion.LUCENE_48); break;
        case "de": 
          stemAnalyzer= new GermanAnalyzer(LuceneVersion.LUCENE_48); break;
        case "es": 
          stemAnalyzer = new SpanishAnalyzer(LuceneVersion.LUCENE_48); break;
        case "ru": 
          stemAnalyzer = new RussianAnalyzer(LuceneVersion.LUCENE_48); break;
        default:
          return new StandardAnalyzer(LuceneVersion.LUCENE_48);
      }
      Dictionary<string, Analyzer> analyzerPerField = new Dictionary<string, Analyzer>();//make sure to add all Stem fields
                                                                                         //to match the index vocab
      analyzerPerField.Add("bodyStem", stemAnalyzer);
      analyzerPerField.Add("titleStem", stemAnalyzer);
      analyzerPerField.Add("descriptionStem", stemAnalyzer);
      // The wrapper applies the stemmer only to the three Stem fields; every other field falls
      // back to the StandardAnalyzer.
      return new PerFieldAnalyzerWrapper(new StandardAnalyzer(LuceneVersion.LUCENE_48), analyzerPerField);
    }

    /// <summary>
    /// Split the complicated search phrase
    /// </summary>
    /// <param name="searchText">THe original tex including booleans</param>
    /// <param name="phrases"></param>
    private void Parse(string searchText, List<Tuple<string, SearchOperator>> phrases)
    {
        // Each call returns the text after the first keyword, or empty once no keyword remains, so
        // the loop consumes the query from left to right.
        for (string text = SplitOnKeywords(searchText, phrases); !string.IsNullOrEmpty(text); text = SplitOnKeywords(text, phrases))
        { }
        // An OR binds both sides: a phrase followed by an OR phrase becomes OR itself, unless it is a NOT phrase. For "a b OR
        // c" the phrases are "a b " and "c", and both end up SHOULD. Item2 instances are shared,
        // e.g. all words split from one chunk, so the change applies to every phrase holding that
        // instance.
        for (int i = 0; i < phrases.Count; i++)
        {
          if (phrases.Count > i + 1)
          {
            var t = phrases[i];
            if (phrases[i+1].Item2.Type.Equals("OR") && !t.Item2.Type.Equals("NOT"))
              t.Item2.Type = "OR";
          }
        }
    }
    /// <summary>
    /// split phrase based on boolean operators
    /// </summary>
    /// <param name="searchText">Phrase before split</param>
    /// <param name="phrases"></param>
    /// <returns>Rest of phrase</returns>
    private string SplitOnKeywords(string searchText, List<Tuple<string, SearchOperator>> phrases)
    {
      // Only upper-case keywords are matched, by plain substring search.
      int iAND = searchText.IndexOf("AND");
      int iOR = searchText.IndexOf("OR");
      int iNOT = searchText.IndexOf("NOT");
      SearchOperator[] indexes = new SearchOperator[]
      {
            new SearchOperator("AND",iAND),
            new SearchOperator("OR",iOR),
            new SearchOperator("NOT",iNOT)
      };
      // Absent keywords (-1) sort last, so indexes[0] is the earliest keyword present, or -1 if
      // there is none.
      Array.Sort(indexes, delegate (SearchOperator op1, SearchOperator op2)
      {
        if (op1.Index == -1) { return 1; }
        if (op2.Index == -1) { return -1; }
        return op1.Index.CompareTo(op2.Index);
      });
      SearchOperator op = indexes[0];
      string sub = string.Empty;
      // With no keyword left, unquoted text is split on spaces into one phrase per word, all
      // sharing the current operator; text starting with a quote stays one phrase.
      if (op.Index == -1)
      {
          string st = searchText.Trim();
          if (!st.StartsWith("\""))
          {
          string[] split = st.Split(" ");
          foreach (string spl in split)
          {
            phrases.Add(new Tuple<string, SearchOperator>(spl, _lastOp));
          }
        }
        else
        {
          sub = st;
          phrases.Add(new Tuple<string, SearchOperator>(sub, _lastOp));
        }
        return string.Empty;
      }
      else
      {
        // The text before the keyword takes the previous operator, and the keyword becomes the
        // operator for what follows. For "a AND b OR c" this gives "a " AND, " b " AND and "c" OR;
        // Parse then turns " b " into OR, so a is MUST while b and c are SHOULD.
        sub = searchText.Substring(0, op.Index);
        phrases.Add(new Tuple<string, SearchOperator>(sub, _lastOp));
      }
      _lastOp = op;// new search operator to be the marker for the next sub

      // Skips the keyword itself: three characters for AND and NOT, two for OR.
      int remainder = op.Type.Length;
      return searchText.Substring(op.Index + remainder);
    }

  }

  /// <summary>
  /// Simple operator class
  /// </summary>
  class SearchOperator
  {
    /// <summary>
    /// Type is AND, OR or NOT, and Index is where the keyword was found in the text being split, or
    /// -1. Phrases share instances, and Parse changes their Type in place.
    /// </summary>
    public string Type;
    public int Index;
    public SearchOperator(string Type, int Index)
    {
      this.Type = Type;
      this.Index = Index;
    }
  }
}
