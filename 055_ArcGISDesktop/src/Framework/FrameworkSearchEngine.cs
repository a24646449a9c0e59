/*
 * Looks up synonyms in an on-disk Lucene index and builds an analysis chain that applies them.
 * WordNetSynonymEngine opens the index and gathers every "syn" value from all documents whose
 * "word" field matches. SynonymAnalyzer tokenizes, lowercases, drops English stop words and hands
 * the remaining tokens to SynonymFilter with the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Analyzer = Lucene.Net.Analysis.Analyzer;
using Directory = Lucene.Net.Store.Directory;
using Version = Lucene.Net.Util.Version;

namespace ArcGIS.Desktop.Framework
{
    internal class WordNetSynonymEngine : SynonymEngine
    {
        private IndexSearcher searcher;
        private Directory fsDir = null;

        public WordNetSynonymEngine(string index)
        {
            fsDir = FSDirectory.Open(index);
            searcher = new IndexSearcher(fsDir);
        }

        public void Close()
        {
            searcher.Close();
        }

        public string[] getSynonyms(string word)
        {
            List<string> synonyms = new List<string>();

            // TermQuery is not analyzed, so the word must match the indexed text exactly,
            // including case.
            Query query = new TermQuery(new Term("word", word));
            var collector = new AllDocCollector();
            searcher.Search(query, collector);

            foreach (var d in collector.getHits())
            {
                foreach (string syn in searcher.Doc(d.Doc).GetValues("syn"))
                {
                    synonyms.Add(syn);
                }
            }

            // An unknown word yields an empty array, not null.
            return synonyms.ToArray();
        }
    }

    internal class SynonymAnalyzer : Analyzer
    {
        public SynonymEngine SynonymEngine { get; private set; }

        public SynonymAnalyzer(SynonymEngine engine)
        {
            this.SynonymEngine = engine;
        }

        public override TokenStream TokenStream(string fieldName, TextReader reader)
        {
            TokenStream result = new StandardTokenizer(Version.LUCENE_30, reader);
            result = new StandardFilter(result);
            result = new LowerCaseFilter(result);
            // Lowercasing first lets the lowercase stop-word set match capitalized words. The
            // false argument turns off position gaps for removed words.
            result = new StopFilter(false, result, Lucene.Net.Analysis.StopAnalyzer.ENGLISH_STOP_WORDS_SET);
            result = new SynonymFilter(result, SynonymEngine);
            return result;
        }
    }
}
