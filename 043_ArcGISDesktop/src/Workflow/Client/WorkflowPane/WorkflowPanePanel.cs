/*
 * Header for one saved-search panel in the workflow pane. The constructor takes the header text
 * from the search name and starts the panel visible and unselected, IsCustomSearch follows
 * PanelType, and GetQuery passes the search's query through.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    internal class WorkflowPanePanel : PanelHeader
    {
        public SearchPanelType panelType;
        public SavedSearch SavedSearch { get; set; }
        public bool IsCustomSearch { get => PanelType == SearchPanelType.Custom; }
        public bool IsSelected { get; set; }
        public SearchPanelType PanelType { get => panelType; set => SetProperty(ref panelType, value, () => PanelType); }

        public WorkflowPanePanel(SavedSearch savedSearch, SearchPanelType panelType, bool canDismiss = false)
        {
            Text = savedSearch.Name;
            IsVisible = true;
            IsSelected = false;
            PanelType = panelType;
            SavedSearch = savedSearch;
        }

        public string GetQuery => SavedSearch.SearchQuery;

        /// <summary>
        /// A panel counts as valid only when it has a saved search whose query is neither null nor
        /// empty.
        /// </summary>
        public bool IsValidSavedSearch()
        {
            return SavedSearch != null && !string.IsNullOrEmpty(SavedSearch.SearchQuery);
        }
    }
}
