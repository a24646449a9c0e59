using System.Threading.Tasks;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Services the saved query selector relies on from its host: selection callback, save,
    /// save-as, clear, mode and refresh.
    /// </summary>
    public interface ISavedQuerySelectorManagerHelper
    {
        /// <summary>
        /// Callback when user changed the selected dropdown group item. (newQuery could be null)
        /// </summary>
        /// <param name="newQuery">Selected new saved query. Please check both for dataset name & query name</param>
        void SavedQuerySelectionChanged(SavedQueryGroupItem newQuery);

        /// <summary>
        /// Get all type of query. Used to calculate the enable/visibility of save query controls
        /// </summary>
        SavedQuerySelectorManager SavedQuerySelectorManager { get; }

        /// <summary>
        /// Clear the graph data and analysiz or recall saved queries, and then set to original query editor mode.
        /// </summary>
        /// <param name="queryString">Query string of last query. Will be populated as default.</param>
        void ClearOrSetToOriginalQueryEditor(string queryString);

        /// <summary>
        /// Save query (add/update) to database or RAM based on the mode.
        /// </summary>
        /// <param name="queryName">If not given, use the one on UI instead</param>
        /// <param name="useTempStorage">True for tab specific saved queries</param>
        Task DoSaveQueryCommand(string queryName = null, bool useTempStorage = false);

        /// <summary>
        /// Has the same useTempStorage default as DoSaveQueryCommand, so calling both without
        /// arguments checks and runs the same kind of save.
        /// </summary>
        bool CanDoSaveQueryCommand(bool useTempStorage = false);

        /// <summary>
        /// When query is a tab specific saved query, prompt a dialog for dataset store + query name to save it as global saved query.
        /// </summary>
        /// <returns>True if successfully saved.</returns>
        Task<bool> DoSaveQueryAsCommand();

        /// <summary>
        /// Get the search mode
        /// </summary>
        /// <returns>Given mode. Null if not valid.</returns>
        SearchMode? GetSearchMode();

        /// <summary>
        /// Settable, so the host can replace the conflict banner manager after construction.
        /// </summary>
        SavedQueryConflictBannerManager SavedQueryConflictBannerManager { get; set; }

        Task DoRefreshCommand();

    }
}
