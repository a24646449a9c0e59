/*
 * Wraps a saved search as a visible panel header titled with the search's name, and keeps its
 * panel type. Custom-search status is derived from that type, and the query is read straight from
 * the saved search.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// A panel header that represents a saved search in the workflow pane.
    /// </summary>
    internal class WorkflowPanePanel : PanelHeader
    {
        /// <summary>
        /// Backing field for PanelType. Assigning it directly skips SetProperty's change
        /// notification.
        /// </summary>
        public SearchPanelType panelType;

        public SavedSearch SavedSearch { get; set; }

        public bool IsCustomSearch
        {
            get { return PanelType == SearchPanelType.Custom; }
        }

        public bool IsSelected { get; set; }

        public SearchPanelType PanelType
        {
            get { return panelType; }
            set { SetProperty(ref panelType, value, () => PanelType); }
        }

        public WorkflowPanePanel(SavedSearch savedSearch, SearchPanelType panelType, bool canDismiss = false)
        {
            // The constructor reads savedSearch.Name, so it needs a non-null saved search.
            Text = savedSearch.Name;
            IsVisible = true;
            IsSelected = false;
            PanelType = panelType;
            SavedSearch = savedSearch;
        }

        public string GetQuery
        {
            // Throws if SavedSearch has since been set to null. Call IsValidSavedSearch first.
            get { return SavedSearch.SearchQuery; }
        }

        public bool IsValidSavedSearch()
        {
            // True only when a saved search is present and its query is non-empty.
            return SavedSearch != null && !string.IsNullOrEmpty(SavedSearch.SearchQuery);
        }
    }
}
