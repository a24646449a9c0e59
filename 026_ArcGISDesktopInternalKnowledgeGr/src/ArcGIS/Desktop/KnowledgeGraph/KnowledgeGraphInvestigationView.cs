using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.KnowledgeGraph
{
    /// <summary>
    /// Class <c>KnowledgeGraphInvestigationView</c> is a wrapper around the <c>KnowledgeGraphInvestigationViewInternal</c> used
    /// by the add-in model in order to restrict access to the APIs to sharing only and keep binary compatibility.
    /// </summary>
    public sealed class KnowledgeGraphInvestigationView
    {
        #region Private fields
        /// <summary>
        /// Null is tolerated throughout: every public member checks it and then returns null,
        /// false, defaults or does nothing, rather than throwing.
        /// </summary>
        private KnowledgeGraphInvestigationViewInternal _investigationViewInternal;
        #endregion

        #region Constructors
        internal KnowledgeGraphInvestigationView(KnowledgeGraphInvestigationViewInternal investigationView)
        {
            _investigationViewInternal = investigationView;
        }
        #endregion

        #region Internal properties
        internal KnowledgeGraphInvestigationViewInternal InvestigationViewInternal
        {
            get
            {
                return _investigationViewInternal;
            }
        }
        #endregion

        /// <summary>
        /// Gets the currently active investigation view.
        /// </summary>
        /// <remarks>
        /// Returns null when no investigation view is available.
        /// </remarks>
        public static KnowledgeGraphInvestigationView Active
        {
            get
            {
                // The internal view is wrapped on each read, so two reads can yield different
                // wrapper instances for the same view.
                return KnowledgeGraphModule.GetActiveInvestigationView()?.ToInvestigationView();
            }
        }

        /// <summary>
        /// Gets the Investigation content.
        /// </summary>
        public KnowledgeGraphInvestigation Investigation
        {
            get
            {
                return _investigationViewInternal?.Investigation;
            }
        }

        /// <summary>
        /// Indicates whether the investigation page is fully loaded and API can be used
        /// </summary>
        public bool IsReady
        {
            get
            {
                // Without a backing view the page counts as not ready, so callers can poll this
                // before using the other members.
                if (_investigationViewInternal == null)
                {
                    return false;
                }
                return _investigationViewInternal.IsInitialized;
            }
        }

        /// <summary>
        /// SelectEntities selects entities in the investigation view
        /// </summary>
        /// <param name="entities">entities to select</param>
        public void SelectEntities(IReadOnlyCollection<string> entities)
        {
            if (_investigationViewInternal == null)
                return;

            // Selection replaces rather than adds: the contents selection is cleared first, even
            // when none of the names match, which leaves nothing selected.
            ClearTOCSelection();
            SelectModels([KnowledgeGraphItemType.Entity], entities);
        }

        /// <summary>
        /// GetSelectedEntities gets currently selected entities in the investigation view
        /// </summary>
        /// <returns>returns a list of selected entities</returns>
        public IReadOnlyList<string> GetSelectedEntities()
        {
            var vm = _investigationViewInternal?.VM;
            // Only visible type nodes count; returns null, not an empty list, when there is no
            // view or view model.
            return vm?.SelectedItemInTOC
                .Where(x => x is KnowledgeGraphTreeTypeViewModel && x.Dataset == KnowledgeGraphItemType.Entity && x.IsVisible)
                .Select(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// SelectRelationships selects relationships in the investigation view
        /// </summary>
        /// <param name="relationships">relationships to select</param>
        public void SelectRelationships(IReadOnlyCollection<string> relationships)
        {
            if (_investigationViewInternal == null)
                return;

            ClearTOCSelection();
            SelectModels([KnowledgeGraphItemType.Relationship], relationships);
        }

        /// <summary>
        /// GetSelectedRelationships gets currently selected relationships in the investigation view
        /// </summary>
        /// <returns>returns a list of selected relationships</returns>
        public IReadOnlyList<string> GetSelectedRelationships()
        {
            var vm = _investigationViewInternal?.VM;
            return vm?.SelectedItemInTOC
                .Where(x => x is KnowledgeGraphTreeTypeViewModel && x.Dataset == KnowledgeGraphItemType.Relationship && x.IsVisible)
                .Select(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// SelectNamedObjectTypes selects types entity and relationship types in the investigation view
        /// </summary>
        /// <param name="namedObjectTypes">named object types to select</param>
        public void SelectNamedObjectTypes(IReadOnlyCollection<string> namedObjectTypes)
        {
            if (_investigationViewInternal == null)
                return;

            ClearTOCSelection();
            // Names are matched against relationship types first, then entity types; a name used
            // by both resolves to the relationship type.
            SelectModels([KnowledgeGraphItemType.Relationship, KnowledgeGraphItemType.Entity], namedObjectTypes);
        }

        /// <summary>
        /// ClearTOCSelection clears currently selected items such as entities and/or relationships
        /// </summary>
        public void ClearTOCSelection()
        {
            if (_investigationViewInternal == null)
                return;

            _investigationViewInternal.VM?.TocContent?.ClearSelection();
        }

        /// <summary>
        /// GetSearchOption gets search options of an investigation view.
        /// </summary>
        /// <returns>An extensible object</returns>
        public SearchOptions GetSearchOptions()
        {
            // With no backing view this reports Search mode, Entities scope and an empty filter
            // list rather than null.
            var searchMode = SearchMode;
            var searchScope = SearchScope;
            var searchTypes = SearchTypes;

            return new SearchOptions(searchMode, searchScope, searchTypes);
        }

        /// <summary>
        /// SetSearchOptions sets search options for an investigation view.
        /// </summary>
        /// <param name="searchOptions">An object can includes search mode, scope, types and etc.</param>
        public void SetSearchOptions(SearchOptions searchOptions)
        {
            if (searchOptions is null)
            {
                throw new ArgumentNullException(nameof(searchOptions));
            }

            // Mode is applied first and always; scope and filters are applied only when the view
            // accepts them, so a rejected scope or filter set is skipped silently with no error.
            SetSearchMode(searchOptions.SearchMode);

            if (CanSetSearchScope(searchOptions.SearchScope))
            {
                SetSearchScope(searchOptions.SearchScope);
            }

            if (CanSetSearchTypes(searchOptions.Filters))
            {
                SetSearchTypes(searchOptions.Filters);
            }
        }

        /// <summary>
        /// Triggers a search after setting searchText in the investigation view
        /// </summary>
        /// <param name="searchText">text to be searched</param>
        public void SubmitSearch(string searchText)
        {
            // Empty text is rejected here, but the query path below passes its text through
            // without checking.
            if(string.IsNullOrEmpty(searchText))
            {
                throw new ArgumentException("Search text cannot be null or empty");
            }

            _investigationViewInternal?.SubmitSearch(searchText);
        }
        
        /// <summary>
        /// Submits a query in the investigation view
        /// </summary>
        /// <param name="queryText">text of the query</param>
        public void SubmitQuery(string queryText)
        {
            _investigationViewInternal?.SubmitQuery(queryText);
        }

        /// <summary>
        /// Select Records in the investigation page
        /// </summary>
        /// <param name="idSet">records to select</param>
        /// <param name="method">how the records are combined with the current selection</param>
        /// <returns>the resulting selection</returns>
        public KnowledgeGraphLayerIDSet SetSelectedRecords(KnowledgeGraphLayerIDSet idSet, SelectionCombinationMethod method)
        {
            // Throws when called off the thread the interop layer requires; the null view check
            // comes after, so a wrong thread fails even without a view.
            Interop.ThrowOnWrongThread();

            // Returns null when there is no backing view.
            return _investigationViewInternal?.SelectRecords(idSet, method);
        }

        /// <summary>
        /// Get Selected records in the investigation page
        /// </summary>
        /// <returns>the currently selected records</returns>
        public KnowledgeGraphLayerIDSet GetSelectedRecords()
        {
            Interop.ThrowOnWrongThread();

            return _investigationViewInternal?.GetSelectedRecords();
        }

        /// <summary>
        /// Clears selection in the networked mode
        /// </summary>
        public void ClearSelectedRecords()
        {
            Interop.ThrowOnWrongThread();

            _investigationViewInternal?.ClearSelectedRecords();
        }

        #region Private methods

        private void SelectModels(List<KnowledgeGraphItemType> itemTypes, IReadOnlyCollection<string> itemNames)
        {
            var toc = _investigationViewInternal.VM?.TocContent;
            if (toc == null)
                return;

            // An empty name set leaves the earlier cleared selection as it is.
            if (itemNames.Count == 0)
                return;

            List<TreeViewItemViewModel> allItems = [];
            foreach (var itemType in itemTypes)
            {
                switch (itemType)
                {
                    case KnowledgeGraphItemType.Entity: 
                        // The cast assumes every child is a KnowledgeGraphTreeTypeViewModel; any
                        // other child becomes null and throws on the IsVisible read.
                        var entityItems = toc.EntityVM.Children.Where(item => (item as KnowledgeGraphTreeTypeViewModel).IsVisible);
                        allItems.AddRange(entityItems);
                        break;
                    case KnowledgeGraphItemType.Relationship:
                        var relationshipItems = toc.RelationshipVM.Children.Where(item => (item as KnowledgeGraphTreeTypeViewModel).IsVisible);
                        allItems.AddRange(relationshipItems);
                        break;
                }
            }

            if (allItems.Count <= 0)
                return;

            List<KnowledgeGraphTreeBaseViewModel> selectItems = [];
            foreach (var itemName in itemNames)
            {
                // Matching is exact and case-sensitive through string.Equals; unknown names are
                // skipped, and a name listed twice adds its node twice.
                var item = allItems.FirstOrDefault(item => (item as KnowledgeGraphTreeBaseViewModel).Name.Equals(itemName));
                if (item != null)
                {
                    selectItems.Add(item as KnowledgeGraphTreeBaseViewModel);
                }
            }

            if (selectItems.Count > 0)
            {
                // All matches go in one call, so the view applies a single selection change.
                toc.MakeSelection(selectItems, true);
            }
        }

        private InvestigationSearchMode SearchMode
        {
            get
            {
                // Falls back to Search mode when no view exists.
                return _investigationViewInternal?.SearchMode ?? InvestigationSearchMode.Search;
            }
        }

        private void SetSearchMode(InvestigationSearchMode searchMode)
        {
            _investigationViewInternal?.SetSearchMode(searchMode);
        }

        private InvestigationSearchScope SearchScope
        {
            get
            {
                // Falls back to Entities scope when no view exists.
                return _investigationViewInternal?.SearchScope ?? InvestigationSearchScope.Entities;
            }
        }

        private bool CanSetSearchScope(InvestigationSearchScope searchScope)
        {
            return _investigationViewInternal?.CanSetSearchScope(searchScope) ?? false;
        }

        private void SetSearchScope(InvestigationSearchScope searchScope)
        {
            _investigationViewInternal?.SetSearchScope(searchScope);
        }

        private List<string> SearchTypes
        {
            get
            {
                // A new empty list stands in when no view exists.
                return _investigationViewInternal?.SearchTypes ?? new List<string>();
            }
        }

        private bool CanSetSearchTypes(List<string> searchTypes)
        {
            // The candidate list is not passed on; the view decides only whether filters can be
            // set at all, whatever the list holds.
            return _investigationViewInternal?.CanSetSearchTypes() ?? false;
        }

        private void SetSearchTypes(List<string> searchTypes)
        {
            _investigationViewInternal?.SetSearchTypes(searchTypes);
        }

        #endregion
    }
}
