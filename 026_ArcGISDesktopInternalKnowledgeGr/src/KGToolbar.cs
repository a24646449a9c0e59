/*
 * Ribbon and context-menu buttons for the knowledge graph search-and-filter pane, each a thin
 * forwarder to that pane's view model. Every button looks up the pane through DockPaneManager by
 * its ID, casts it to SearchAndFilterPaneVM, and in OnClick calls the matching filter or selection
 * method. OnUpdate is polled by the framework to set Enabled, and it disables the button whenever
 * the pane cannot be found. The clear-selection button stores the context-menu data context during
 * OnUpdate and reads it in OnClick. The dynamic menu builds its entries by reference ID, depending
 * on the pane's view mode.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Keeps only the matching values by passing Equal to DoFilter. It shares the CanFilter check
	/// with SAFP_FilterExclude, so both buttons are enabled together.
	/// </summary>
	internal class SAFP_Filter : Button
    {
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.DoFilter(FilterOperator.Equal);
        }

        /// <summary>
        /// If the pane is missing or is not a SearchAndFilterPaneVM, the null-conditional gives
        /// null and "?? false" disables the button.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanFilter() ?? false;
        }
    }

    /// <summary>
    /// Filters to connected items and is gated by CanFilterConnected rather than CanFilter, so it
    /// can be disabled while plain filtering is allowed.
    /// </summary>
    internal class SAFP_FilterConnected : Button
    {
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.DoFilterConnected();
        }

        protected override void OnUpdate()
        {
            Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanFilterConnected() ?? false;
        }
    }

    /// <summary>
    /// Same path as SAFP_Filter, but NotEqual excludes the chosen values instead of keeping them.
    /// </summary>
    internal class SAFP_FilterExclude : Button
    {
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.DoFilter(FilterOperator.NotEqual);
        }

        protected override void OnUpdate()
        {
            Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanFilter() ?? false;
        }
    }

    internal class SAFP_AddToSelection : Button
    {
        /// <summary>
        /// DoSelectionAsync is not awaited, so the click returns at once and the Add merge with the
        /// existing selection finishes later.
        /// </summary>
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.DoSelectionAsync(SelectionCombinationMethod.Add);
        }

        protected override void OnUpdate()
        {
            Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanUse() ?? false;
        }
    }

    internal class SAFP_Unselect : Button
    {
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.DoSelectionAsync(SelectionCombinationMethod.Subtract);
        }

        protected override void OnUpdate()
        {
            var safpvm = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM;
            if (safpvm is null) { Enabled = false; return; }
            // Subtracting needs something already selected. The "== true" comparison treats a null
            // result from SelectedItemsContainSelection as false.
            Enabled = safpvm.CanUse() && safpvm.SelectedItemsContainSelection() == true;
        }
    }

    internal class SAFP_SelectOnlyThis : Button
    {
        /// <summary>
        /// New replaces the current selection with the chosen items.
        /// </summary>
        protected override void OnClick()
        {
            (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.DoSelectionAsync(SelectionCombinationMethod.New);
        }

        protected override void OnUpdate()
        {
            Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanUse() ?? false;
        }
    }

    internal class SAFP_ClearSelection : Button
    {
        /// <summary>
        /// Holds the context captured in OnUpdate. OnClick relies on OnUpdate having run first so
        /// that this value reflects the menu that was opened.
        /// </summary>
        private object _context;

        protected override void OnClick()
        {
            // When the menu was opened on a histogram item, clearing goes straight through the
            // pane.
            if (_context is HistogramItem)
            {
                (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.ClearSelectionAsync();
                return;
            }

            var frameworkApp = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM;
            // This is null when the pane is missing. GetValueOrDefault turns that null into false,
            // so the code takes the else branch.
            var resultsHasSelectionFromSameService = frameworkApp?.ResultsHasSelectionFromSameService();
            
            if (resultsHasSelectionFromSameService.GetValueOrDefault())
            {
                frameworkApp?.ClearSelectionAsync();
            }
            else
            {
                // If selection is from different graphs clear selection in the Query Results only
                frameworkApp.QueryResultsMgr.ClearSelection();
            }
        }

        protected override void OnUpdate()
        {
            // The context is read at update time because that is when the menu's data context is
            // current.
            _context = FrameworkApplication.ContextMenuDataContext;

            if (_context is HistogramItem)
            {
                Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.HasSelection() ?? false;
                return;
            }

            var frameworkApp = FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM;
            var selectedItems = frameworkApp?.QueryResultsMgr?.SelectedItems;
            // If there is no results manager or no selection list, the value is null and the
            // button is disabled. Otherwise the button is enabled only when the list is non-empty.
            var selectionExists = selectedItems is not null ? !Utilities.IsEmpty(selectedItems) : (bool?)null;

            Enabled = selectionExists.GetValueOrDefault();
        }
    }

    internal class SAFP_SelectionDynamicMenu : DynamicMenu
    {
        protected override void OnPopup()
        {
            // The menu is only filled when the active window is the search-and-filter pane;
            // otherwise it stays empty.
            if (FrameworkApplication.ActiveWindow is not SearchAndFilterPaneVM searchAndFilterPaneVM)
            {
                return;
            }

            AddReference("esri_knowledgeGraph_SelectOnlyThistHistogramItem");
            // Add-to-selection is offered only in the eAllRecords view mode. The other three
            // entries are added every time, in this order.
            if (searchAndFilterPaneVM.QueryResultsMgr.ViewMode == TableViewMode.eAllRecords)
            {
               AddReference("esri_knowledgeGraph_AddToSelectionHistogramItem");
            }
            AddReference("esri_knowledgeGraph_UnselectHistogramItem");
            AddReference("esri_knowledgeGraph_ClearSelectionHistogram");
        }
    }
}
