/*
 * Plain data holder for one search hit: identifiers, display text, file name and a float score,
 * starting as null strings and zero score.
 */
namespace ArcGIS.Desktop.Framework
{
    internal class SearchResult
    {
        public string ID { get; set; }
        public string fullID { get; set; }

        public string Caption { get; set; }
        public string Tooltip { get; set; }

        public string Title { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }

        public float Score { get; set; }

        public SearchResult()
        {
        }
    }
}
