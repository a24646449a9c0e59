/*
 * Gathers every document a Lucene search matches, with its score, into one list instead of keeping
 * only top hits. SetNextReader stores each segment's base so ids become index-wide, and reset
 * empties the list between searches.
 */
using System.Collections.Generic;
using Lucene.Net.Index;
using Lucene.Net.Search;

namespace ArcGIS.Desktop.Framework
{
    internal class  AllDocCollector : Collector
    {
        public override bool AcceptsDocsOutOfOrder
        {
            get { return false; }
        }
        public override void SetNextReader(IndexReader reader, int docBase)
        {
            this.docBase = docBase;
        }

        public override void SetScorer(Scorer scorer)
        {
            this.scorer = scorer;
        }

        public override void Collect(int doc)
        {
            // The scorer comes from SetScorer, so SetScorer must be called before Collect.
            docs.Add(new ScoreDoc(doc + docBase, scorer.Score()));
        }

        public void reset()
        {
            docs.Clear();
        }

        public List<ScoreDoc> getHits()
        {
            return docs;
        }

        List<ScoreDoc> docs = new List<ScoreDoc>();
     
        Scorer scorer = null;
        int docBase = 0;
    };
}
