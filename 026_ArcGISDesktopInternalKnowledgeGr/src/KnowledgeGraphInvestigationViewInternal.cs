/*
 * Wraps a KnowledgeGraphViewVM and drives an investigation view through it. It covers search mode,
 * search scope and type filters, running searches or queries, and selecting records in the query
 * results, all by setting state on the view model, its SearchPanelManager and its
 * QueryResultsManager. The public KnowledgeGraphInvestigationView and KnowledgeGraphInvestigation
 * objects are created on first request and cached, so one wrapper always hands out the same
 * instances. Scope and type changes are ignored while the view is in query mode. Selection methods
 * read the current selection back from the view model and return it as an ID set keyed on the data
 * connection's service URI.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using Utilities = ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using System.Linq;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    #region KnowledgeGraphInvestigationView Internal

    /// <summary>
    /// Internal object wrapping <see cref="KnowledgeGraphInvestigationView"/>.
    /// This class is used to group methods that are exposed as public methods
    /// of <see cref="KnowledgeGraphInvestigationView"/>.
    /// </summary>
    internal class KnowledgeGraphInvestigationViewInternal
    {
        private KnowledgeGraphViewVM _vm;
        private KnowledgeGraphInvestigationView _investigationView;
        private KnowledgeGraphInvestigation _investigation;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vm"></param>
        internal KnowledgeGraphInvestigationViewInternal(KnowledgeGraphViewVM vm)
        {
            _vm = vm;
        }

        internal KnowledgeGraphViewVM VM
        {
            get
            {
                return _vm;
            }
        }

        /// <summary>
        /// Created on first call and reused afterwards, so each wrapper has exactly one public view
        /// object.
        /// </summary>
        internal KnowledgeGraphInvestigationView ToInvestigationView()
        {
            if (_investigationView == null)
            {
                _investigationView = new KnowledgeGraphInvestigationView(this);
            }
            return _investigationView;
        }

        /// <summary>
        /// Two wrappers are equal when they share the same view model instance. A null other, or
        /// another whose view model is null, is never equal, even when this wrapper's view model is
        /// also null.
        /// </summary>
        internal bool Equals(KnowledgeGraphInvestigationViewInternal other)
        {
            if (other?._vm == null)
                return false;
            if (_vm == other._vm)
                return true;
            return false;
        }

        internal bool IsInitialized
        {
            get { return _vm?.IsInitialized == true; }
        }

        /// <summary>
        /// Built from the view model on first access. Later reads refresh only the investigation
        /// name, while the graph name, CIM path and data connection stay as captured the first
        /// time.
        /// </summary>
        internal KnowledgeGraphInvestigation Investigation
        {
            get
            {
                if (_investigation == null)
                {
                    _investigation = new KnowledgeGraphInvestigation(_vm.GraphName, _vm.InvestigationCimPath, _vm.InvestigationName, _vm.DataConnection);
                }
                else
                {
                    _investigation.SetNameInternal(_vm.InvestigationName);
                }
                return _investigation;
            }
        }

        internal InvestigationSearchMode SearchMode
        {
            get
            {
                // A null search mode from the view model becomes the enum's default value.
                return VM.GetSearchMode().GetValueOrDefault();
            }
        }

        /// <summary>
        /// Advanced search sets the search flag and shows the advanced panel. Search hides the
        /// panel and sets the search flag. Query hides the panel and clears the search flag. For
        /// example, Query leaves IsSearchModeSelected false, ShowAdvancedSearch false and
        /// IsQueryModeSelected true.
        /// </summary>
        internal void SetSearchMode(InvestigationSearchMode searchMode)
        {
            if (searchMode == InvestigationSearchMode.AdvancedSearch)
            {
                VM.IsSearchModeSelected = true;
                VM.SearchPanelManager.ShowAdvancedSearch = true;
            }
            else
            {
                VM.SearchPanelManager.ShowAdvancedSearch = false;
                VM.IsSearchModeSelected = (searchMode == InvestigationSearchMode.Search);
            }

            VM.IsQueryModeSelected = (searchMode == InvestigationSearchMode.Query);
        }

        internal InvestigationSearchScope SearchScope
        {
            get
            {
                return VM.SearchScope;
            }
        }

        /// <summary>
        /// The scope argument is not consulted; only the current mode decides.
        /// </summary>
        internal bool CanSetSearchScope(InvestigationSearchScope searchScope)
        {
            return SearchMode != InvestigationSearchMode.Query;
        }

        internal void SetSearchScope(InvestigationSearchScope searchScope)
        {

            if (!CanSetSearchScope(searchScope))
                return;

            VM.SearchPanelManager.TypeFilter.SearchScope = searchScope;
        }

        internal List<string> SearchTypes
        {
            get
            {
                return VM.SearchPanelManager.GetTypeFilters().ToList();
            }
        }

        internal bool CanSetSearchTypes()
        {
            return SearchMode != InvestigationSearchMode.Query;
        }

        internal void SetSearchTypes(List<string> searchTypes)
        {
            if (!CanSetSearchTypes())
                return;

            // A null list becomes an empty set, and duplicate names collapse before the filter
            // receives them.
            HashSet<string> types = new HashSet<string>(searchTypes ?? Enumerable.Empty<string>());
            VM.SearchPanelManager.TypeFilter.SetSelectedTypes(types);
        }

        internal void SubmitSearch(string searchText)
        {
            // The mode is switched first so the search starts with the search panel state in
            // place; SubmitQuery does the same for query mode.
            SetSearchMode(InvestigationSearchMode.Search);
            VM.SearchPanelManager.StartSearch(searchText);
        }

        internal void SubmitQuery(string queryText)
        {
            SetSearchMode(InvestigationSearchMode.Query);
            VM.SearchPanelManager.StartQuery(queryText);
        }

        /// <summary>
        /// With a null ID set, New and And clear the current selection, since combining with
        /// nothing leaves nothing, while other methods leave it unchanged. When there is no
        /// QueryResultsManager, nothing is selected, but the current selection is still returned.
        /// </summary>
        internal KnowledgeGraphLayerIDSet SelectRecords(KnowledgeGraphLayerIDSet idSet, SelectionCombinationMethod method)
        {
            if (idSet == null)
            {
                if (method == SelectionCombinationMethod.New || method == SelectionCombinationMethod.And)
                {
                    ClearSelectedRecords();
                }
                return GetSelectedRecords();
            }

            var typedOIDs = idSet.ToOIDDictionary();
            VM.QueryResultsManager?.SelectResultItems(typedOIDs, method);

            return GetSelectedRecords();
        }

        internal void ClearSelectedRecords()
        {
            VM.QueryResultsManager?.ClearSelection();
        }

        internal KnowledgeGraphLayerIDSet GetSelectedRecords()
        {
            var typedOIDs = VM.QueryResultsManager?.GetSelectedItemsAsTypeOIDs();
            // The typed IDs are null when no QueryResultsManager exists and are passed on as they
            // are. The Uri constructor throws if the service URI is null or not a valid absolute
            // URI.
            return KnowledgeGraphLayerIDSet.FromDictionary(new Uri(Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(VM.DataConnection)), typedOIDs);
        }
    }
    #endregion
}
