using System.Collections.Generic;

namespace ArcGIS.Desktop.KnowledgeGraph
{
    /// <summary>
    /// Search options for a knowledge graph investigation
    /// </summary>
    public class SearchOptions
    {
        /// <summary>
        /// Constructor with default scope and filters
        /// </summary>
        /// <param name="searchMode">search mode of the investigation</param>
        public SearchOptions(InvestigationSearchMode searchMode)
        {
            // SearchScope and Filters keep their type defaults here, so Filters is null until set;
            // a null Filters still reaches the set step when these options are applied.
            SearchMode = searchMode;
        }

        /// <summary>
        /// Constructor with individual properties
        /// </summary>
        /// <param name="searchMode">search mode of the investigation</param>
        /// <param name="searchScope">search scope of the investigation</param>
        /// <param name="filters">set of filters the search is limited to</param>
        public SearchOptions(InvestigationSearchMode searchMode, InvestigationSearchScope searchScope, List<string> filters = null)
        {
            // Filters may be null when omitted; the list reference is stored as passed, so later
            // changes by the caller show up here.
            SearchMode = searchMode;
            SearchScope = searchScope;
            Filters = filters;
        }

        /// <summary>
        /// SearchMode of Investigation
        /// </summary>
        public InvestigationSearchMode SearchMode { get; set; }

        /// <summary>
        /// SearchScope of Investigation
        /// </summary>
        public InvestigationSearchScope SearchScope { get; set; }

        /// <summary>
        /// Currently selected filters of Investigation
        /// </summary>
        public List<string> Filters { get; set; }
    }
}
