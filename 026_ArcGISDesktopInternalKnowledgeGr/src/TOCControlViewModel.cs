/*
 * Drives the knowledge graph contents tree: a non-selectable root holds an investigation node,
 * with a graph node and a collections node under it. The graph node holds the entity type,
 * relationship type and provenance group folders, and the collections node holds saved queries.
 * Init rebuilds the type children from the count dictionaries of those folders, sets visibility
 * from the selected view and the blocked state, and restores or sets the selection before handing
 * it to DoSelection. InitAsync hooks the module, portal and investigation events and calls
 * RefreshDataModel, which reloads data model names and asks each folder to rerun its get-all
 * query; GetAllQueryFinished then calls Init on the UI dispatcher with the stored folder and type
 * context. Data and data model changes that arrive while the view is hidden are deferred through
 * _refreshOnVisible, and Dispose cancels folder queries and drops the event subscriptions.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Search;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ICommand = System.Windows.Input.ICommand;
using TreeViewItemViewModel = ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Root of the tree. IsSelectable is false, and Init adds only the investigation node to its
    /// Children; the graph and collections nodes hang below that node through AddGraph.
    /// </summary>
    public class TOCControlViewModel : TreeViewItemViewModel,
        ArcGIS.Desktop.Internal.Framework.Utilities.ITreeViewRootNode,
        ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
    {
        /// <summary>
        /// Used by the TreeView
        /// </summary>
        internal KnowledgeGraphViewVM KnowledgeGraphViewVM;

        #region CommandAndContextMenu

        /// <summary>
        /// Computed again on every read. UpdateContextMenu raises a change notification for it so
        /// bindings fetch the menu that belongs to the current selection.
        /// </summary>
        public System.Windows.Controls.ContextMenu ContextMenu
        {
            get
            {
                return this.GetContextMenu();
            }
        }

        /// <summary>
        /// Gets the pop up menu for the current object
        /// </summary>
        protected virtual System.Windows.Controls.ContextMenu GetContextMenu()
        {
            // Only the first selected item counts, so with several items selected the menu is that
            // of the first one. When nothing is selected, or the item is not a
            // KnowledgeGraphTreeBaseViewModel, the result is null.
            var selectedItem = this.ItemSelection?.SelectedItems?.FirstOrDefault();
            var tvm = selectedItem as KnowledgeGraphTreeBaseViewModel;
            return tvm?.ContextMenu;
        }

        #endregion CommandAndContextMenu

        #region Counts

        /// <summary>
        /// Keyed by entity type name. While EntityVM is null, each read returns a fresh empty
        /// dictionary, so a value written into that fallback is not kept between reads.
        /// </summary>
        public Dictionary<string, CountInfo> EntitiesCount
        {
            get
            {
                return EntityVM?.ItemsCount ?? new Dictionary<string, CountInfo>();
            }
        }

        /// <summary>
        /// Keyed by relationship type name, with the same empty fallback while RelationshipVM is
        /// null.
        /// </summary>
        public Dictionary<string, CountInfo> RelationshipsCount
        {
            get
            {
                return this.RelationshipVM?.ItemsCount ?? new Dictionary<string, CountInfo>();
            }
        }

        /// <summary>
        /// Keyed by provenance grouping. Init reads each entry's Count, and reads its
        /// SpecialGroupingObject to find the property names of the group.
        /// </summary>
        public Dictionary<string, CountInfo> ProvenanceCount
        {
            get
            {
                return this.ProvenanceVM?.ItemsCount ?? new Dictionary<string, CountInfo>();
            }
        }

        /// <summary>
        /// Held by Init for the whole rebuild, so two Init calls cannot interleave their creation
        /// of folder nodes and type children.
        /// </summary>
        private object _vmLock = new object();

        private object _graphEntityTypesLock = new object();

        /// <summary>
        /// Taken by Parent_EntityTypeCountChangeUpdate around each per-type count reset, in both
        /// the entity loop and the relationship loop.
        /// </summary>
        private object _graphRelationshipTypesLock = new object();

        #endregion Counts

        #region Properties

        /// <summary>
        /// Drives visibility in Init. The DataModel view also lists zero-count types, while the
        /// Provenance view hides the entity and relationship folders and their types and shows only
        /// provenance groups.
        /// </summary>
        private KnowledgeGraphTOCType _selectedTocViewType;

        private string _errorMessage;

        /// <summary>
        /// Starts true, so TocBlocked stays false until some caller reports that the portal is
        /// signed out.
        /// </summary>
        private bool _portalSignedIn = true;

        /// <summary>
        /// True when any of the three flags signals a problem. Init reads it when setting the
        /// visibility of new folder nodes and of every type node it builds.
        /// </summary>
        public bool TocBlocked
        {
            get
            {
                return !PortalSignedIn || ServerIncompatible || IsServiceBroken;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, so when several conditions hold, sign-in wins over server
        /// incompatibility, which wins over a broken service. The result is null exactly when
        /// TocBlocked is false.
        /// </summary>
        public string BlockedMessage
        {
            get
            {
                if (!PortalSignedIn)
                {
                    return ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.SignIntoPortal;
                }
                if (ServerIncompatible)
                {
                    return ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.ServerIncompatible;
                }
                if (IsServiceBroken)
                {
                    return ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.ServiceBroken;
                }
                return null;
            }
        }

        public bool PortalSignedIn
        {
            get { return _portalSignedIn; }
            set
            {
                // TocBlocked and BlockedMessage have no backing fields and are computed from the
                // three flags, so each flag setter notifies both, even when the flag value did not
                // change.
                SetProperty(ref _portalSignedIn, value, () => PortalSignedIn);
                NotifyPropertyChanged(() => TocBlocked);
                NotifyPropertyChanged(() => BlockedMessage);
            }
        }

        public bool ServerIncompatible
        {
            get { return _serverIncompatible; }
            set
            {
                // Same pattern as PortalSignedIn: the two dependent properties are notified
                // unconditionally after SetProperty.
                SetProperty(ref _serverIncompatible, value, () => ServerIncompatible);
                NotifyPropertyChanged(() => TocBlocked);
                NotifyPropertyChanged(() => BlockedMessage);
            }
        }

        public bool IsServiceBroken
        {
            get { return _isServiceBroken; }
            set
            {
                // RefreshDataModel sets this flag to true when the data model request comes back
                // null, and to false when a data model is returned.
                SetProperty(ref _isServiceBroken, value, () => IsServiceBroken);
                NotifyPropertyChanged(() => TocBlocked);
                NotifyPropertyChanged(() => BlockedMessage);
            }
        }

        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The search runs only when SetProperty reports a change, so assigning the same
                // text again does not rerun it.
                if (SetProperty(ref _searchText, value, () => SearchText))
                {
                    DoSearchCmd(_searchText);
                }
            }
        }

        /// <summary>
        /// Takes an object argument; anything that is not a string becomes null and therefore
        /// clears the search.
        /// </summary>
        private void DoSearchCmd(object param)
        {
            // Writing the same text back through SearchText relies on SetProperty returning false
            // for an unchanged value; a true result would call this method again from the setter.
            this.SearchText = param as string;
            // Both null and empty text clear the search on the graph node; any other text,
            // including whitespace, is passed on to GraphVM.ApplySearch.
            if (string.IsNullOrEmpty(this.SearchText))
            {
                this.GraphVM.ClearSearch();
                return;
            }
            this.GraphVM.ApplySearch(this.SearchText);
        }

        private ICommand _sortCommand;
        /// <summary>
        /// Created lazily on first read and always executable, since CanDoSortCommand returns true.
        /// </summary>
        public ICommand SortCommand
        {
            get
            {
                if (_sortCommand == null)
                {
                    _sortCommand = new RelayCommand(DoSortCommand, CanDoSortCommand);
                }
                return _sortCommand;
            }
        }

        private bool CanDoSortCommand()
        {
            return true;
        }

        /// <summary>
        /// Null until DoSortCommand first receives a TocSortType. While it is null, query additions
        /// and renames in QueryDefinitionChanged leave the order of the queries as it is.
        /// </summary>
        internal TocSortType? _sortOrder = null;
        /// <summary>
        /// Any parameter that is not a TocSortType is ignored. The chosen order is kept so that
        /// later query changes can apply it again.
        /// </summary>
        private void DoSortCommand(object param)
        {
            if (param is TocSortType)
            {
                TocSortType newSortOrder = (TocSortType)param;
                _sortOrder = newSortOrder;

                EntityVM?.Sort(newSortOrder);
                RelationshipVM?.Sort(newSortOrder);
                // Queries carry no counts, so count orders map onto alphabetical ones:
                // CountAscending and AlphaAscending both give AlphaAscending, and any other value
                // gives AlphaDescending.
                QueriesVM?.Sort(
                    newSortOrder == TocSortType.CountAscending
                    || newSortOrder == TocSortType.AlphaAscending ? TocSortType.AlphaAscending
                    : TocSortType.AlphaDescending);
                ProvenanceVM?.Sort(newSortOrder);
            }
        }

        /// <summary>
        /// Init wires these as follows: InvestigationVM under this root; GraphVM and CollectionsVM
        /// under the investigation; EntityVM, RelationshipVM and ProvenanceVM under GraphVM;
        /// QueriesVM under CollectionsVM. This class never assigns ListsVM or SearchesVM; Dispose
        /// only cancels their queries when they are set.
        /// </summary>
        public KnowledgeGraphTreeInvestigationViewModel InvestigationVM { get; set; }
        public KnowledgeGraphTreeGraphViewModel GraphVM { get; set; }
        /// <summary>
        /// Same view model type as GraphVM, told apart by its CollectionsFolder dataset and its
        /// fixed resource name, which Init never changes after creation.
        /// </summary>
        public KnowledgeGraphTreeGraphViewModel CollectionsVM { get; set; }
        public KnowledgeGraphTreeNodeQueryViewModel EntityVM { get; set; }
        public KnowledgeGraphTreeNodeQueryViewModel RelationshipVM { get; set; }
        public KnowledgeGraphTreeNodeQueryViewModel ProvenanceVM { get; set; }
        public KnowledgeGraphTreeNodeQueryViewModel ListsVM { get; set; }
        public KnowledgeGraphTreeNodeQueryViewModel QueriesVM { get; set; }
        public KnowledgeGraphTreeNodeQueryViewModel SearchesVM { get; set; }

        /// <summary>
        /// Initializes the TOC that was used for payload
        /// </summary>
        /// <param name="selectedFolderContext">The selected folder context.</param>
        /// <param name="selectedTypeContext">The selected Type context.</param>
        /// <param name="refresh">Inform the parent VM to refresh</param>
        /// <param name="select">Select the item</param>
        internal void Init(string selectedFolderContext, string selectedTypeContext, bool refresh = true, bool select = true, bool syncToc = false)
        {
            // Existing container nodes are kept, not replaced: Clear empties the entity,
            // relationship and provenance children, and each container is created only while null
            // and otherwise just renamed. Type children are then recreated from the current count
            // dictionaries. selItem holds the node picked from the folder and type context;
            // syncToc also forces the graph node to be selected when nothing else is, and
            // refreshes command states at the end.
            object selItem = null;
            ErrorMessage = string.Empty;
            // Clear runs before the error check, so when the view has an error message the old
            // type nodes are still removed and only ErrorMessage is set.
            Clear();
            if (string.IsNullOrEmpty(KnowledgeGraphViewVM.ErrorMessage))
            {
                lock (_vmLock)
                {
                    // Created on the first successful Init and renamed on later ones; it is the
                    // only child this root ever gets.
                    if (InvestigationVM is null)
                    {
                        InvestigationVM = new KnowledgeGraphTreeInvestigationViewModel(
                            this,
                            this,
                            this,
                            false)
                        {
                            DisplayName = KnowledgeGraphViewVM.InvestigationName,
                            Dataset = KnowledgeGraphItemType.Investigation
                        };
                        this.Children.Add(InvestigationVM);
                    }
                    else
                        InvestigationVM.DisplayName = KnowledgeGraphViewVM.InvestigationName;

                    if (GraphVM is null)
                    {
                        // The dataset depends on _isFileKnowledgeGraph, which UpdateGraphType
                        // sets; when the graph type changes later, UpdateGraphType updates the
                        // Dataset of the existing node.
                        GraphVM = new KnowledgeGraphTreeGraphViewModel(
                       this,
                       InvestigationVM.Root,
                       InvestigationVM,
                       false)
                        {
                            Dataset = _isFileKnowledgeGraph ? KnowledgeGraphItemType.Geodatabase : KnowledgeGraphItemType.Graph,
                            DisplayName = KnowledgeGraphViewVM.GraphName
                        };
                        // Container visibility is set only at creation. A later change of
                        // TocBlocked does not change this node on the next Init, because the else
                        // branch only renames it.
                        GraphVM.IsVisible = !TocBlocked;
                        InvestigationVM.AddGraph(GraphVM);
                    }
                    else
                        GraphVM.DisplayName = KnowledgeGraphViewVM.GraphName;

                    if (CollectionsVM is null)
                    {
                        CollectionsVM = new KnowledgeGraphTreeGraphViewModel(
                       this,
                       InvestigationVM.Root,
                       InvestigationVM,
                       false)
                        {
                            Dataset = KnowledgeGraphItemType.CollectionsFolder,
                            DisplayName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Collections
                        };
                        CollectionsVM.IsVisible = !TocBlocked;
                        InvestigationVM.AddGraph(CollectionsVM);
                    }

                    // Built as the entities subtype under GraphVM. Like the other folders it
                    // survives later Init calls, and only its children and Count are rebuilt.
                    if (EntityVM is null)
                    {
                        EntityVM = new KnowledgeGraphTreeNodeQueryViewModel_Entities(
                        this,
                        GraphVM.Root,
                        GraphVM,
                        false);
                        GraphVM.AddNode(EntityVM);
                    }

                    // ToArray takes a snapshot, so the loop does not enumerate the live dictionary
                    // while type nodes are being built.
                    var entitiesCount = EntitiesCount.ToArray();
                    foreach (var item in entitiesCount)
                    {
                        Int64 itemCount = 0;

                        itemCount = item.Value.Count;

                        // The folder count becomes the sum of its type counts, e.g. types with 3
                        // and 5 rows give 8. Clear has already reset it to zero when the node
                        // existed before this call.
                        EntityVM.Count += itemCount;

                        bool hasDefaultSymbol = false;
                        // When no 16-pixel symbol image exists for the type, the generic entity
                        // image is used, and HasDefaultSymbol records that fallback.
                        if (!KnowledgeGraphViewVM.QueryResultsManager.ImageSourceHelper.TryGetImageSource(item.Key, 16, out var imageSource))
                        {
                            imageSource = Utilities.GetImage("Entity16");
                            hasDefaultSymbol = true;
                        }

                        // Visibility rule: a type is shown when the view is DataModel or it has
                        // rows, never in the Provenance view and never while blocked. For example,
                        // a count of 0 is hidden in any view other than DataModel and shown there,
                        // and a count of 7 is shown unless the view is Provenance or the tree is
                        // blocked.
                        KnowledgeGraphTreeTypeViewModel associatedType = new KnowledgeGraphTreeTypeViewModel(
                            this,
                            EntityVM.Root,
                            EntityVM,
                            false)
                        {
                            DisplayName = item.Key,
                            Count = itemCount,
                            IsEnabled = true,
                            IsExpanded = true,
                            Dataset = KnowledgeGraphItemType.Entity,
                            IsVisible = (_selectedTocViewType == KnowledgeGraphTOCType.DataModel || itemCount != 0) && _selectedTocViewType != KnowledgeGraphTOCType.Provenance && !TocBlocked,
                            CanDelete = !string.Equals(item.Key, DataModelDocumentTypeName),
                            CanSetSymbology = !string.Equals(item.Key, DataModelDocumentTypeName),
                            InDataModel = item.Value.InDataModel,
                            TypeImageSource = imageSource,
                            HasDefaultSymbol = hasDefaultSymbol,
                        };
                        EntityVM.AddTypes(associatedType);
                    }
                    // Unlike the graph and collections nodes, the folder's own visibility is
                    // recomputed on every Init, so switching to the Provenance view hides it on
                    // the next rebuild.
                    EntityVM.IsVisible = _selectedTocViewType != KnowledgeGraphTOCType.Provenance && !TocBlocked;

                    // re-select if the folder context was the same
                    if (string.Equals(selectedFolderContext, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.EntityTypes, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // With no type context, the folder itself becomes selected. IsSelected is
                        // set even when select is false, but the folder enters the tree selection
                        // through selItem only when select is true.
                        if (string.IsNullOrEmpty(selectedTypeContext))
                        {
                            GraphVM.IsExpanded = true;
                            EntityVM.IsSelected = true;
                            if (select)
                                selItem = EntityVM;
                        }
                        else
                        {
                            // app the item type context
                            var entityType = EntityVM.Children.FirstOrDefault(p =>
                            {
                                // Type nodes are matched on Name against the type context. When no
                                // node matches, nothing is expanded or selected and the previous
                                // selection is restored later.
                                return ((p as KnowledgeGraphTreeTypeViewModel).Name == selectedTypeContext);
                            });
                            if (entityType != null)
                            {
                                GraphVM.IsExpanded = true;
                                EntityVM.IsExpanded = true;
                                if (select)
                                {
                                    entityType.IsSelected = true;
                                    selItem = entityType;
                                }
                            }
                        }
                    }

                    // Built the same way as the entity folder, from RelationshipsCount, with the
                    // generic relationship image as the symbol fallback.
                    if (RelationshipVM is null)
                    {
                        RelationshipVM = new KnowledgeGraphTreeNodeQueryViewModel_Relationships(
                        this,
                        GraphVM.Root,
                        GraphVM,
                        false);
                        GraphVM.AddNode(RelationshipVM);
                    }

                    foreach (var item in RelationshipsCount.ToArray())
                    {
                        Int64 itemCount = 0;
                        itemCount = item.Value.Count;

                        RelationshipVM.Count += itemCount;

                        bool hasDefaultSymbol = false;
                        if (!KnowledgeGraphViewVM.QueryResultsManager.ImageSourceHelper.TryGetImageSource(item.Key, 16, out var imageSource))
                        {
                            imageSource = Utilities.GetImage("Relationship16");
                            hasDefaultSymbol = true;
                        }

                        // Only CanDelete is tied to a data model name here, the has-document
                        // relationship type; CanSetSymbology is not set for relationship types in
                        // this method.
                        KnowledgeGraphTreeTypeViewModel associatedType = new KnowledgeGraphTreeTypeViewModel(
                            this,
                            RelationshipVM.Root,
                            RelationshipVM,
                            false)
                        {
                            DisplayName = item.Key,
                            Count = itemCount,
                            IsEnabled = true,
                            IsExpanded = true,
                            Dataset = KnowledgeGraphItemType.Relationship,
                            IsVisible = (_selectedTocViewType == KnowledgeGraphTOCType.DataModel || itemCount != 0) && _selectedTocViewType != KnowledgeGraphTOCType.Provenance && !TocBlocked,
                            CanDelete = !string.Equals(item.Key, DataModelHasDocumentTypeName),
                            InDataModel = item.Value.InDataModel,
                            TypeImageSource = imageSource,
                            HasDefaultSymbol = hasDefaultSymbol,
                        };
                        RelationshipVM.AddTypes(associatedType);
                    }
                    // Recomputed on every Init, like the entity folder, so the Provenance view
                    // hides it.
                    RelationshipVM.IsVisible = _selectedTocViewType != KnowledgeGraphTOCType.Provenance && !TocBlocked;

                    // re-select if the folder context was the same
                    if (string.Equals(selectedFolderContext, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.RelationshipTypes, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Same context rule as for entity types: a folder match without a type
                        // selects the folder, and a match with a type selects that type node.
                        if (string.IsNullOrEmpty(selectedTypeContext))
                        {
                            GraphVM.IsExpanded = true;
                            RelationshipVM.IsSelected = true;
                            if (select)
                                selItem = RelationshipVM;
                        }
                        else
                        {
                            // app the item type context
                            var relationshipType = RelationshipVM.Children.FirstOrDefault(
                                    p => ((p as KnowledgeGraphTreeTypeViewModel).Name == selectedTypeContext));
                            if (relationshipType is not null)
                            {
                                GraphVM.IsExpanded = true;
                                RelationshipVM.IsExpanded = true;
                                if (select)
                                {
                                    relationshipType.IsSelected = true;
                                    selItem = relationshipType;
                                }
                            }
                        }
                    }

                    // clear selection for provenance -- otherwise, it will
                    // select all connected items as a side effect!!
                    var selItems = new List<TreeViewItemViewModel>(ItemSelection.SelectedItems);
                    // The selection is copied before clearing, so it can be put back after the
                    // provenance nodes are rebuilt; it is restored only when the context produced
                    // no item to select.
                    ItemSelection.ClearSelection();

                    // Created once under GraphVM; its children are rebuilt from ProvenanceCount on
                    // each Init, after the selection has been cleared.
                    if (this.ProvenanceVM is null)
                    {
                        ProvenanceVM = new KnowledgeGraphTreeNodeQueryViewModel_Provenance(
                            this,
                            GraphVM.Root,
                            GraphVM,
                            false);
                        GraphVM.AddNode(ProvenanceVM);
                    }

                    foreach (var item in ProvenanceCount.ToArray())
                    {
                        List<string> properties = new List<string>();
                        // A group without a grouping object uses its dictionary key as the single
                        // property name. A two-element tuple of strings yields two names, e.g. a
                        // connection name and a property name give that pair in order; any other
                        // shape leaves the list empty.
                        if (item.Value.SpecialGroupingObject is null)
                        {
                            properties.Add(item.Key);
                        }
                        else
                        {
                            if (item.Value.SpecialGroupingObject is ITuple tuple
                                && tuple.Length == 2)
                            {
                                if (tuple[0] is string dataConnectionName)
                                    if (tuple[1] is string propertyName)
                                    {
                                        properties.Add(dataConnectionName);
                                        properties.Add(propertyName);
                                    }
                            }
                        }

                        // The display name is the resource prefix followed by the key. Provenance
                        // groups are visible only in the Provenance view and while not blocked,
                        // whatever their count.
                        KnowledgeGraphTreeProvenanceByPropertyViewModel associatedType = new KnowledgeGraphTreeProvenanceByPropertyViewModel(
                            this,
                            ProvenanceVM.Root,
                            ProvenanceVM,
                            false)
                        {
                            DisplayName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.ProvenanceGroupingPrefix + item.Key.ToString(),
                            Count = item.Value.Count,
                            IsEnabled = true,
                            IsExpanded = true,
                            Dataset = KnowledgeGraphItemType.ProvenanceGroup,
                            IsVisible = _selectedTocViewType == KnowledgeGraphTOCType.Provenance && !TocBlocked,
                            InDataModel = true,
                            ProvenancePropertyNames = properties,
                            TypeImageSource = Utilities.GetImage("Provenance16"),
                        };
                        ProvenanceVM.AddTypes(associatedType);
                    }

                    // Created once and never cleared here; its children come from RefreshQueries
                    // and QueryDefinitionChanged, so a rebuild keeps the saved query nodes.
                    if (this.QueriesVM is null)
                    {
                        QueriesVM = new KnowledgeGraphTreeNodeQueryViewModel_Queries(
                           this,
                           CollectionsVM.Root,
                           CollectionsVM,
                           false);
                        QueriesVM.IsVisible = !TocBlocked;
                        CollectionsVM.AddNode(QueriesVM);
                    }

                    // Selection priority: the item chosen from the context first, then the copied
                    // previous selection, then the graph node, but only when syncToc is set.
                    if (selItem is not null)
                    {
                        this.ItemSelection.SelectItem(selItem as ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel, true);
                        // By the visibility rule above, only the DataModel view lists zero-count
                        // types, so selecting such a type switches the view to DataModel.
                        if (selItem is KnowledgeGraphTreeTypeViewModel ktvm
                            && ktvm.Count == 0)
                        {
                            //open data model tab
                            SelectedTocViewType = KnowledgeGraphTOCType.DataModel;
                        }
                    }
                    else
                        if (selItems is not null && selItems.Count > 0)
                    {
                        // Each previously selected node is selected again; these are the same
                        // objects, because folders are kept and only the provenance children were
                        // replaced.
                        foreach (var item in selItems)
                        {
                            this.ItemSelection.SelectItem(item, true);
                        }
                    }
                    else
                    {
                        if (syncToc)
                        {
                            // force selection of graph itself
                            this.ItemSelection.SelectItem(GraphVM, true);
                        }
                    }
                    // refresh is passed on as invokeEvent: true publishes a TOC selection change,
                    // while false only updates the query results manager directly.
                    DoSelection(refresh);
                    if (syncToc)
                    {
                        // Command states depend on the selection, so they are refreshed after the
                        // forced or restored selection is in place.
                        UpdateTOCStates();
                    }
                }
            }
            else
            {
                // Set only when the view reports an error; the tree then keeps its container nodes
                // but has no type children.
                ErrorMessage = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.ErrorMessage_ServiceUnreachable;
            }
        }

        /// <summary>
        /// Make sure to clear all child nodes
        /// </summary>
        private void Clear()
        {
            // Only the entity and relationship folder counts are reset, because Init sums into
            // them again; provenance groups take their count straight from the dictionary.
            if (EntityVM is not null)
            {
                EntityVM.DisposeAndClearChildren();
                EntityVM.Count = 0;
            }
            if (RelationshipVM is not null)
            {
                RelationshipVM.DisposeAndClearChildren();
                RelationshipVM.Count = 0;
            }
            if (ProvenanceVM is not null)
            {
                ProvenanceVM.DisposeAndClearChildren();
            }
        }

        /// <summary>
        /// ErrorMessage: used to populate the full view error message
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // Backs the full-view error message. Init sets it to empty first and then to the
                // unreachable-service text when the view has an error.
                SetProperty(ref _errorMessage, value, () => ErrorMessage);
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance of this class; nothing in this class assigns
        /// it.
        /// </summary>
        internal static TOCControlViewModel ActiveRoot { get; set; }

        /// <summary>
        /// Raised after every assignment of SelectedTocViewType, including one that does not change
        /// the value.
        /// </summary>
        public event EventHandler SelectedTocViewChanged;

        public KnowledgeGraphTOCType SelectedTocViewType
        {
            get { return _selectedTocViewType; }
            set
            {
                // The event fires even when the value is unchanged; afterwards a non-empty search
                // is run again through DoSearchCmd.
                SetProperty(ref _selectedTocViewType, value, () => SelectedTocViewType);
                SelectedTocViewChanged?.Invoke(this, EventArgs.Empty);

                if (!string.IsNullOrEmpty(SearchText))
                {
                    DoSearchCmd(SearchText);
                }
            }
        }

        #region IMultiSelectTreeViewModel

        /// <summary>
        /// Fixed answers for the multi-select tree contract: an empty caption override, no separate
        /// focus and ExpandAncestors true; the two state hooks below do nothing.
        /// </summary>
        public string CaptionOverride
        {
            get
            {
                return String.Empty;
            }
        }

        public void ActivateState(string state)
        {
        }

        public void DeactivateState(string state)
        {
        }

        public bool HasSeperateFocus
        {
            get
            {
                return false;
            }
        }

        public bool ExpandAncestors
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Created in the constructor before Init runs, because Init reads and changes the
        /// selection.
        /// </summary>
        public ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewSelection ItemSelection { get; set; }

        /// <summary>
        /// Raised by ClearSelection and at the start of DoSelection, so subscribers drop any
        /// selection they cached.
        /// </summary>
        internal event EventHandler ClearCachedSelectionInCodeBehindEvent;
        /// <summary>
        /// Clears the tree selection and tells subscribers; SelectedItemInTOC on the view is not
        /// changed here.
        /// </summary>
        public void ClearSelection()
        {
            ItemSelection.ClearSelection();
            ClearCachedSelectionInCodeBehindEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion IMultiSelectTreeViewModel

        /// <summary>
        /// A file knowledge graph is recognised by the Sql workspace factory, and the flag decides
        /// between the Geodatabase and Graph datasets. Calling this before Init affects the graph
        /// node Init creates; calling it later updates an existing node in place.
        /// </summary>
        public void UpdateGraphType()
        {
            this._isFileKnowledgeGraph = KnowledgeGraphViewVM.DataConnection.WorkspaceFactory == WorkspaceFactory.Sql;
            if (GraphVM is not null)
            {
                GraphVM.Dataset = _isFileKnowledgeGraph ? KnowledgeGraphItemType.Geodatabase : KnowledgeGraphItemType.Graph;
            }
        }

        internal KnowledgeGraphTOCType InitialSelectedTocViewType { get; private set; }

        #endregion Properties

        /// <summary>
        /// The order of steps matters: ItemSelection and Children must exist before Init, which
        /// adds the investigation node and reads the selection. Init runs synchronously with
        /// refresh false and syncToc true. Only QueryDefinitionChangedEvent is subscribed here; the
        /// other events are hooked in InitAsync.
        /// </summary>
        public TOCControlViewModel(KnowledgeGraphViewVM parent) : base(null, null, false)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("IKnowledgeGraphViewVM parent");
            }
            this.KnowledgeGraphViewVM = parent;
            this.ItemSelection = new ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewSelection();
            this.Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();
            this.KgTocDragDropHandler = new KgTocDragDropHandler(this);
            this.Init(null, null, refresh: false, syncToc: true);

            QueryDefinitionChangedEvent.Subscribe(QueryDefinitionChanged);
        }

        /// <summary>
        /// Handles additions, deletions, renames and updates of query definitions for this
        /// investigation only. All the work happens before it returns a completed task, including
        /// the dispatcher sorts, which run synchronously.
        /// </summary>
        private Task QueryDefinitionChanged(QueryDefinitionChangedEventArgs obj)
        {
            if (obj is null
                )
                return Task.CompletedTask;

            // The investigation is matched by comparing its CIM path with the event source; events
            // from other investigations are ignored.
            if (KnowledgeGraphViewVM.InvestigationCimPath.Equals(obj.Source))
            {
                if (this.QueriesVM is not null)
                {
                    //Get the most recent shown TOC selection in the treeview
                    if (ItemSelection.SelectedItems is not null)
                    {
                        obj.TargettedItems.Any(qd => this.ItemSelection.SelectedItems.Any(tvi =>
                        {
                            return tvi is KnowledgeGraphTreeQueryDefinitionViewModel selectedQuery && string.Compare(qd.Name, selectedQuery.Name) == 0;
                        }));
                    }

                   
                        // Query nodes are looked up by DisplayName, and the first node whose
                        // DisplayName equals the name is used.
                        switch (obj.Operation)
                        {
                            case CRUDOperation.Added:
                                //Find Bound Investigation and pull QueryDefintion into tree
                                foreach (var qd in obj.TargettedItems)
                                {
                                    // Each added definition gets a node with count 0 and
                                    // IsCounting true, and QueriesVM.Count rises by one for each
                                    // item.
                                    var qdvm =
                                        new KnowledgeGraphTreeQueryDefinitionViewModel(this, QueriesVM.Root, QueriesVM, false)
                                        {
                                            DisplayName = qd.Name,
                                            Count = 0,
                                            IsEnabled = true,
                                            IsExpanded = true,
                                            Dataset = KnowledgeGraphItemType.QueryDefinition,
                                            IsVisible = true,
                                            CanDelete = true,
                                            IsCounting = true,
                                            QueryDef = qd,
                                        };
                                    QueriesVM.AddQuery(qdvm);

                                    QueriesVM.Count++;

                                        // The sort is applied again on the UI dispatcher only when
                                        // a sort order was chosen earlier, using the same
                                        // count-to-alphabetical mapping as DoSortCommand.
                                        if (_sortOrder.HasValue)
                                            Application.Current.Dispatcher.Invoke(() =>
                                            {
                                                QueriesVM.Sort(_sortOrder == TocSortType.CountAscending || _sortOrder == TocSortType.AlphaAscending ? TocSortType.AlphaAscending : TocSortType.AlphaDescending);
                                            });
                                    
                                }
                                break;

                            // A name without a node is skipped and leaves Count unchanged. A
                            // removed node is also deselected through SelectItem with false, so
                            // the selection does not keep a node that is no longer in the tree.
                            case CRUDOperation.Deleted:
                                foreach (var qd in obj.TargettedItems)
                                {
                                    var viewmodel = QueriesVM.Children.FirstOrDefault(tvi =>
                                    {
                                        return (tvi as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName.Equals(qd.Name) ?? false;
                                    });
                                    if (viewmodel is not null)
                                    {
                                        this.QueriesVM.Children.Remove(viewmodel);
                                        QueriesVM.Count--;
                                        this.ItemSelection.SelectItem(viewmodel, false);
                                    }
                                }
                                break;

                            // The node is found by the name at index 0 and given the name at index
                            // 1, so the list holds the old definition first and the new one
                            // second; QueryDef itself is not replaced.
                            case CRUDOperation.Renamed:
                                var qdvmRename = QueriesVM.Children.FirstOrDefault(i => (i as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName.Equals(obj.TargettedItems[0].Name) ?? false);
                                if (qdvmRename is not null)
                                {
                                    (qdvmRename as KnowledgeGraphTreeQueryDefinitionViewModel).DisplayName = obj.TargettedItems[1].Name;
                                }
                                if (_sortOrder.HasValue)
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        QueriesVM.Sort(_sortOrder == TocSortType.CountAscending || _sortOrder == TocSortType.AlphaAscending ? TocSortType.AlphaAscending : TocSortType.AlphaDescending);
                                    });
                                break;

                            // Matched by the name of the first item, whose definition then
                            // replaces QueryDef; the display name stays the same.
                            case CRUDOperation.Updated:
                                var qdvmUpdate = QueriesVM.Children.FirstOrDefault(i => (i as KnowledgeGraphTreeQueryDefinitionViewModel)?.DisplayName.Equals(obj.TargettedItems[0].Name) ?? false);
                                if (qdvmUpdate is not null)
                                {
                                    (qdvmUpdate as KnowledgeGraphTreeQueryDefinitionViewModel).QueryDef = obj.TargettedItems[0];
                                }
                                break;
                        }
                    }
              
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// _hookedEvents makes both directions idempotent: subscribing twice adds each handler
        /// once, and unsubscribing when nothing is hooked returns at once, so Dispose can call it
        /// without checking.
        /// </summary>
        private void EventSubscription(bool subscribe)
        {
            if (subscribe)
            {
                if (_hookedEvents)
                {
                    return;
                }
                KnowledgeGraphModule.DataModelUpdateEvent += KnowledgeGraphModule_DataModelUpdateEvent;
                KnowledgeGraphModule.DataUpdateEvent += KnowledgeGraphModule_DataUpdateEvent;
                PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);
                InvestigationEvent.Subscribe(OnInvestigationEvent);
                this.KnowledgeGraphViewVM.IsVisibleChanged += KnowledgeGraphViewVM_IsVisibleChanged;
                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents)
                {
                    return;
                }
                KnowledgeGraphModule.DataModelUpdateEvent -= KnowledgeGraphModule_DataModelUpdateEvent;
                KnowledgeGraphModule.DataUpdateEvent -= KnowledgeGraphModule_DataUpdateEvent;
                PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
                InvestigationEvent.Unsubscribe(OnInvestigationEvent);
                this.KnowledgeGraphViewVM.IsVisibleChanged -= KnowledgeGraphViewVM_IsVisibleChanged;
                _hookedEvents = false;
            }
        }

        /// <summary>
        /// Set when a data or data model change arrives while the view is hidden. The next time
        /// this view becomes visible, the flag is cleared and RefreshDataModel runs once, however
        /// many changes were missed.
        /// </summary>
        private bool _refreshOnVisible = false;
        private bool _isLoading;
        private bool _isFileKnowledgeGraph;
        private bool _serverIncompatible;
        private bool _isServiceBroken;
        private bool _hookedEvents;

        /// <summary>
        /// Ignores events for another instance ID and events that hide the view. As an async void
        /// handler, its caller does not wait for the refresh.
        /// </summary>
        private async void KnowledgeGraphViewVM_IsVisibleChanged(object sender, IsVisibleChangedArgs e)
        {
            if (e.InstanceID != this.KnowledgeGraphViewVM.InstanceID || e.IsVisible == false)
            {
                return;
            }
            if (_refreshOnVisible)
            {
                _refreshOnVisible = false;
                await RefreshDataModel();
            }
        }

        /// <summary>
        /// Call after the selection changes so that the ContextMenu binding reads the menu of the
        /// new first selected item.
        /// </summary>
        internal void UpdateContextMenu()
        {
            NotifyPropertyChanged(() => ContextMenu);
        }

        /// <summary>
        /// The investigation node changes only after the connectivity check passes: when signed on
        /// it is expanded and not broken, and when signed off IsExpanded is false and IsBroken is
        /// true. Any exception is swallowed, so a failed check leaves the node as it was.
        /// </summary>
        private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
        {
            try
            {
                // a workaround for NOW: check whether the service is connectable first
                if (await Utilities.IsConnectedToPortalWithKGS(XmlUtil.ToXml(this.KnowledgeGraphViewVM?.DataConnection) ?? string.Empty, obj?.Portal?.PortalUri))
                {
                    InvestigationVM.IsExpanded = obj.IsSignedOn;
                    InvestigationVM.IsBroken = !obj.IsSignedOn;
                }
            }
            catch
            {
                // don't log
            }
        }

        /// <summary>
        /// A change without a data connection counts as a change to any service and starts a data
        /// model refresh that is not awaited; RefreshDataModel applies its own visibility check.
        /// </summary>
        private void KnowledgeGraphModule_DataUpdateEvent(object sender, DataUpdateEventArgs e)
        {
            if (e.DataConnection is null)
            {
                _ = RefreshDataModel();
                return;
            }

            // check whether the dataconnection for this view model is the same
            if (!(Utilities.DataConnectionHelper.IsSameService(e.DataConnection, KnowledgeGraphViewVM.DataConnection)))
            {
                // Changes to other services are ignored; IsSameService decides whether the event's
                // connection and this view's connection refer to the same service.
                return;
            }
            // delay if not visible
            if (!this.KnowledgeGraphViewVM.IsVisible)
            {
                // While the view is hidden, only the deferral flag is set; the counts are
                // recomputed when the view becomes visible.
                _refreshOnVisible = true;
                return;
            }

            // primitive check to see if updating counts is necessary
            if (!e.HasAdds() && !e.HasDeletes() && !e.HasUnknownChanges() && e.HasUpdates())
            {
                // An event with updates only, and no adds, deletes or unknown changes, is treated
                // as not changing entity or relationship counts, so only its meta types are passed
                // on. At most this recounts provenance; e.g. an update touching two meta types
                // gives null entity and relationship sets and those two types.
                HashSet<string> metaTypes = new HashSet<string>();
                if (e.Updates.MetaTypedIDs is not null)
                    metaTypes.UnionWith(e.Updates.MetaTypedIDs.Select(kvp => kvp.Key));
                else if (e.UnknownChanges?.MetaTypes is not null)
                    metaTypes.UnionWith(e.UnknownChanges.MetaTypes);

                Parent_EntityTypeCountChangeUpdate(sender, new(null, null, metaTypes));
                return;
            }

            // Reaching this test without adds, deletes or unknown changes also means there are no
            // updates, because the update-only case has already returned, so there is nothing to
            // recount.
            if (!e.HasAdds() && !e.HasDeletes() && !e.HasUnknownChanges())
            {
                return;
            }
            // Adds, deletes and unknown changes are merged into one set per kind; a type seen in
            // both adds and deletes is recounted once.
            HashSet<string> entities = new HashSet<string>();
            HashSet<string> relationships = new HashSet<string>();
            HashSet<string> metatypes = new HashSet<string>();

            if (e.Adds is not null)
            {
                if (e.Adds.EntityTypedIDs is not null)
                    entities.UnionWith(e.Adds.EntityTypedIDs.Select(kvp => kvp.Key));
                if (e.Adds.RelationshipTypedIDs is not null)
                    relationships.UnionWith(e.Adds.RelationshipTypedIDs.Select(kvp => kvp.Key));
                if (e.Adds.MetaTypedIDs is not null)
                    metatypes.UnionWith(e.Adds.MetaTypedIDs.Select(kvp => kvp.Key));
            }
            if (e.Deletes is not null)
            {
                if (e.Deletes.EntityTypedIDs is not null)
                    entities.UnionWith(e.Deletes.EntityTypedIDs.Select(kvp => kvp.Key));
                if (e.Deletes.RelationshipTypedIDs is not null)
                    relationships.UnionWith(e.Deletes.RelationshipTypedIDs.Select(kvp => kvp.Key));
                if (e.Deletes.MetaTypedIDs is not null)
                    metatypes.UnionWith(e.Deletes.MetaTypedIDs.Select(kvp => kvp.Key));
            }
            if (e.UnknownChanges is not null)
            {
                if (e.UnknownChanges.EntityTypes is not null)
                    entities.UnionWith(e.UnknownChanges.EntityTypes);
                if (e.UnknownChanges.RelationshipTypes is not null)
                    relationships.UnionWith(e.UnknownChanges.RelationshipTypes);
                if (e.UnknownChanges.MetaTypes is not null)
                    metatypes.UnionWith(e.UnknownChanges.MetaTypes);
            }
            // The sender is passed through unchanged; the sets are wrapped as entity, relationship
            // and meta type items in that order.
            Parent_EntityTypeCountChangeUpdate(sender, new(entities, relationships, metatypes));
        }

        /// <summary>
        /// Avoid memory leak
        /// </summary>
        public override void Dispose()
        {
            // The running queries of all six query folders are cancelled before the event
            // subscriptions are dropped and base disposal runs. The null-conditional calls let
            // this run even when Init never built the folders.
            EntityVM?.CancelAllQueries();
            RelationshipVM?.CancelAllQueries();
            ProvenanceVM?.CancelAllQueries();
            ListsVM?.CancelAllQueries();
            QueriesVM?.CancelAllQueries();
            SearchesVM?.CancelAllQueries();
            EventSubscription(false);
            QueryDefinitionChangedEvent.Unsubscribe(QueryDefinitionChanged);
            base.Dispose();
        }

        /// <summary>
        /// Only events for this investigation's CIM path are handled. SetDataSource expects a list
        /// whose first item is a CIMWorkspaceConnection and whose second is the graph name string;
        /// it then runs FullRefresh and keeps the current investigation name. Any other shape is
        /// ignored.
        /// </summary>
        private async Task OnInvestigationEvent(InvestigationEventArgs arg)
        {
            if (!KnowledgeGraphViewVM.InvestigationCimPath.Equals(arg.InvestigationPath))
            {
                return;
            }
            switch (arg.InvestigationEventAction)
            {
                case InvestigationEventAction.Rename:
                    InvestigationVM.DisplayName = (string)arg.EventValue;
                    break;
                case InvestigationEventAction.SetDataSource:
                    var kgFileData = arg.EventValue as List<object>;
                    if (kgFileData is not null && kgFileData.Count >= 2
                        && kgFileData[0] is CIMWorkspaceConnection
                        && kgFileData[1] is string extractName)
                        await FullRefresh(InvestigationVM.DisplayName, extractName);
                    break;
                case InvestigationEventAction.LoadTableProcessCompleted:
                    await this.RefreshDataModel();
                    break;
            }
        }

        /// <summary>
        /// Renames both nodes, reinitialises the entity, relationship, query and provenance folders
        /// one after another, then reloads the data model. GraphVM, EntityVM, RelationshipVM and
        /// QueriesVM must already exist.
        /// </summary>
        internal async Task FullRefresh(string investigationName, string graphName)
        {
            InvestigationVM.DisplayName = investigationName;
            GraphVM.DisplayName = graphName;
            await EntityVM.InitAsync();
            await RelationshipVM.InitAsync();
            await QueriesVM.InitAsync();
            await ProvenanceVM?.InitAsync();
            await RefreshDataModel();
        }

        /// <summary>
        /// Refresh count
        /// </summary>
        private void Parent_EntityTypeCountChangeUpdate(object sender, Tuple<HashSet<string>, HashSet<string>, HashSet<string>> changedTypes)
        {
            // Each changed type already in a count dictionary gets a count of 0, and its tree node
            // is updated to 0, before GetCountForTypes is asked for new counts. Types in a set but
            // not in the dictionary create no node here, but are still passed on.
            try
            {
                var entities = changedTypes.Item1;
                var relationships = changedTypes.Item2;
                var metatypes = changedTypes.Item3;

                if (entities is not null && entities.Any())
                {
                    foreach (var entityType in entities)
                    {
                        lock (_graphRelationshipTypesLock)
                        {
                            if (EntitiesCount.ContainsKey(entityType))
                            {
                                if (EntitiesCount.TryGetValue(entityType, out CountInfo count))
                                {
                                    count.Count = 0;
                                }
                                else
                                {
                                    EntitiesCount[entityType] = new CountInfo(0, false, null);
                                }
                                // Type nodes are matched on DisplayName here, while the context
                                // matching in Init uses Name.
                                if (EntityVM.Children.FirstOrDefault(t => (t as KnowledgeGraphTreeTypeViewModel).DisplayName.Equals(entityType)) is KnowledgeGraphTreeTypeViewModel toUpdate)
                                {
                                    toUpdate.UpdateCountAndVisibility(0);
                                }
                            }
                        }
                    }
                    EntityVM?.GetCountForTypes(entities);
                }
                if (relationships is not null && relationships.Any())
                {
                    foreach (var relationshipType in relationships)
                    {
                        lock (_graphRelationshipTypesLock)
                        {
                            if (RelationshipsCount.ContainsKey(relationshipType))
                            {
                                if (RelationshipsCount.TryGetValue(relationshipType, out CountInfo count))
                                {
                                    count.Count = 0;
                                }
                                else
                                {
                                    RelationshipsCount[relationshipType] = new CountInfo(0, false, null);
                                }

                                // Same reset as for entity types: the relationship node with that
                                // display name is set to a count of 0 and its visibility is
                                // updated.
                                if (RelationshipVM.Children.FirstOrDefault(t => (t as KnowledgeGraphTreeTypeViewModel).DisplayName.Equals(relationshipType)) is KnowledgeGraphTreeTypeViewModel toUpdate)
                                {
                                    toUpdate.UpdateCountAndVisibility(0);
                                }
                            }
                        }
                    }
                    RelationshipVM?.GetCountForTypes(relationships);
                }

                // Provenance is recounted only when the view supports it and meta types changed,
                // with null passed instead of the set; this checks the view's flag, not
                // IsProvenanceSupported on this class.
                if (KnowledgeGraphViewVM.IsProvenanceSupported && metatypes is not null && metatypes.Any())
                {
                    ProvenanceVM?.GetCountForTypes(null);
                }

                // Every exception is swallowed in the catch below, so a failure part way leaves
                // some counts reset to 0 without new ones requested.
                return;
            }
            catch (Exception)
            {         // Catches all exceptions to make sure add-in doesn't crash
            }
        }

        /// <summary>
        /// Fetched by RefreshDataModel; Init compares entity type names against it to block
        /// deleting and restyling that type.
        /// </summary>
        public string DataModelDocumentTypeName { get; private set; }

        /// <summary>
        /// Fetched by RefreshDataModel; Init compares relationship type names against it to block
        /// deleting that type.
        /// </summary>
        public string DataModelHasDocumentTypeName { get; private set; }

        /// <summary>
        /// Fetched by RefreshDataModel and copied into ProvenanceVM's DisplayName when provenance
        /// is supported.
        /// </summary>
        public string ProvenanceTypeName { get; private set; }

        private bool _isProvenanceSupported;
        /// <summary>
        /// Set only by RefreshDataModel; it also decides whether that method reruns the provenance
        /// folder's query.
        /// </summary>
        public bool IsProvenanceSupported
        {
            get => _isProvenanceSupported;
            private set
            {
                SetProperty(ref _isProvenanceSupported, value, () => IsProvenanceSupported);
            }
        }

        /// <summary>
        /// Set to true at the start of InitAsync.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, () => IsLoading);
        }

        /// <summary>
        /// A data model change is matched to this view by exact equality of connection strings; a
        /// change for a hidden view is deferred through _refreshOnVisible.
        /// </summary>
        private async void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection cimwsc)
        {
            if (cimwsc.WorkspaceConnectionString != KnowledgeGraphViewVM.DataConnection.WorkspaceConnectionString)
            {   // tell apart updates
                return;
            }
            if (!KnowledgeGraphViewVM.IsVisible)
            {   // tell apart updates
                _refreshOnVisible = true;
                return;
            }
            await RefreshDataModel();
        }

        /// <summary>
        /// Runs only when the view is visible or the active pane is the load table pane; otherwise
        /// it defers through _refreshOnVisible. It fetches the data model on QueuedTask, marks the
        /// service broken when the result is null, and fetches the document, has-document and
        /// provenance type names and provenance support. It then clears the selection and reruns
        /// each folder's get-all query, and any exception is only traced.
        /// </summary>
        private async Task RefreshDataModel(bool syncToc = false)
        {
            if (!(KnowledgeGraphViewVM.IsVisible || FrameworkApplication.Panes.ActivePane is LoadTableViewModel))
            {
                _refreshOnVisible = true;
                return;
            }
            try
            {
                quaraRel.IDEGraphDataModel eGDM = await QueuedTask.Run(() =>
                {
                    return DataModelHelper.GetDataModel(KnowledgeGraphViewVM.DataConnection);
                });
                IsServiceBroken = (eGDM is null);
                DataModelDocumentTypeName = await DataModelHelper.GetDocumentTypeNameAsync(KnowledgeGraphViewVM.DataConnection);
                DataModelHasDocumentTypeName = await DataModelHelper.GetHasDocumentTypeNameAsync(KnowledgeGraphViewVM.DataConnection);
                IsProvenanceSupported = await KnowledgeGraphModule.GetSupportsProvenanceAsync_IgnoreExceptions(XmlUtil.ToXml(this.KnowledgeGraphViewVM.DataConnection));
                ProvenanceTypeName = await DataModelHelper.GetProvenanceTypeNameAsync(KnowledgeGraphViewVM.DataConnection);
                // Clearing the selection here means a later Init has no previous selection to
                // restore, so it falls back to the stored folder and type context, or to the graph
                // node when syncToc is set.
                ItemSelection.ClearSelection();

                if (this.EntityVM is not null)
                    await EntityVM.DoGetAllQuery(syncToc);
                if (this.RelationshipVM is not null)
                    await RelationshipVM.DoGetAllQuery(syncToc);
                
                // The provenance folder is renamed to the fetched type name only when the name
                // differs, and it is queried only when provenance is supported.
                if (IsProvenanceSupported && ProvenanceVM is not null)
                {
                    if (!string.Equals(ProvenanceVM.DisplayName, ProvenanceTypeName))
                    {
                        ProvenanceVM.DisplayName = ProvenanceTypeName;
                    }
                    await ProvenanceVM.DoGetAllQuery(syncToc);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the tree on the UI dispatcher from the context stored by InitAsync, with
        /// refresh false so that DoSelection publishes no selection change, and then announces that
        /// the pane is initialised.
        /// </summary>
        internal void GetAllQueryFinished(bool syncToc = false)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.Init(_selectedFolderContext, _selectedTypeContext, refresh: false, select: true, syncToc); // don't refresh on purpose!!
                ActivePaneInitializedEvent.Publish(new ActivePaneInitializedEventArgs());
            });
        }

        /// <summary>
        /// These are used whenever the tree is initialized
        /// </summary>
        private string _selectedFolderContext;

        /// <summary>
        /// Type context paired with _selectedFolderContext; both stay null until InitAsync stores
        /// them.
        /// </summary>
        private string _selectedTypeContext;

        private RelayCommand _refreshCmd;

        public ICommand RefreshCmd
        {
            get
            {
                if (_refreshCmd == null)
                {
                    // First the module is asked to force a data model refresh; only when it
                    // returns false is RefreshDataModel started, without awaiting it. The command
                    // is disabled while the investigation node is broken.
                    _refreshCmd = new RelayCommand(
                        async () =>
                        {
                            if (!(await KnowledgeGraphModule.ForceDataModelRefresh(this.KnowledgeGraphViewVM.DataConnection)))
                                _ = RefreshDataModel();
                        },
                        () =>
                        {
                            return !this.InvestigationVM.IsBroken;
                        });
                }
                return _refreshCmd;
            }
        }

        /// <summary>
        /// Created in the constructor with this root, and never replaced.
        /// </summary>
        public KgTocDragDropHandler KgTocDragDropHandler { get; }
        public override bool IsSelectable => false;

        /// <summary>
        /// Replaces the whole selection with the given items in order, pushes it to the view and
        /// refreshes command states; an empty list leaves the selection cleared.
        /// </summary>
        internal void MakeSelection(List<KnowledgeGraphTreeBaseViewModel> items, bool invokeEvent = true)
        {
            this.ItemSelection.ClearSelection();
            foreach (var item in items)
            {
                this.ItemSelection.SelectItem(item, true);
            }
            this.DoSelection(invokeEvent);
            UpdateTOCStates();
        }

        /// <summary>
        /// Recomputes each TOC command availability on the module for this view; MakeSelection and
        /// an Init with syncToc call it after the selection changes.
        /// </summary>
        internal void UpdateTOCStates()
        {
            KnowledgeGraphModule.UpdateCanSetSymbology(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanRenameInvestigationTOC(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanRenameQueryTOC(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanCopyQueryToc(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanPasteQueryToc(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanDeleteQueryToc(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanCopyQueryToClipboardToc(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanConfigureOverviewToc(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanOpenInvestigationProperty(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanOpenGraphProperty(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanOpenTypeProperty(this.KnowledgeGraphViewVM);
            KnowledgeGraphModule.UpdateCanSaveDefaultPropertiesInvestigation(this.KnowledgeGraphViewVM);
        }

        /// <summary>
        /// Helper method to transfer selection changes to the overview
        /// </summary>
        internal async void DoSelection(bool invokeEvent)
        {
            // SelectedItemInTOC is rebuilt from scratch each time: the code-behind cache is
            // cleared, the list emptied and a cleared event published for this instance, then
            // every selected tree item is added. Because this is async void, Init and
            // MakeSelection continue before the sort update below finishes.
            if (KnowledgeGraphViewVM is not null)
            {
                //Clear the code behind cache
                ClearCachedSelectionInCodeBehindEvent?.Invoke(this, EventArgs.Empty);
                KnowledgeGraphViewVM.SelectedItemInTOC.Clear();
                InvestigationTocSelectionClearedEvent.Publish((uint)KnowledgeGraphViewVM.InstanceID);
                // this should only be the specific selected items
                foreach (TreeViewItemViewModel item in ItemSelection.SelectedItems)
                {
                    KnowledgeGraphViewVM.SelectedItemInTOC.Add(item as KnowledgeGraphTreeBaseViewModel);
                }
                // With invokeEvent, listeners get the full selection through the selection-changed
                // event; without it, only the query results manager is updated directly.
                if (invokeEvent)
                {
                    InvokeInvestigationViewTocSelectionChangedEvent(KnowledgeGraphViewVM.SelectedItemInTOC, (uint)KnowledgeGraphViewVM.InstanceID);
                }
                else
                {
                    try
                    {
                        if (this.KnowledgeGraphViewVM.QueryResultsManager is not null)
                        {
                            // True only for exactly one selected item that is an entity or
                            // relationship type; e.g. one entity type gives true, while two types
                            // or one query gives false.
                            this.KnowledgeGraphViewVM.QueryResultsManager.IsSingleTypeSelected = this.KnowledgeGraphViewVM.SelectedItemInTOC?.Count == 1 && this.KnowledgeGraphViewVM.SelectedItemInTOC.All(s => s.Dataset == KnowledgeGraphItemType.Entity || s.Dataset == KnowledgeGraphItemType.Relationship);
                            KnowledgeGraphTreeBaseViewModel selectedItem = this.KnowledgeGraphViewVM.SelectedItemInTOC?.FirstOrDefault();
                            if (selectedItem is not null)
                            {
                                // The sort property follows the first selected item's name and
                                // dataset; exceptions are traced and do not reach the caller.
                                await this.KnowledgeGraphViewVM.QueryResultsManager.UpdateSortPropertyAsync(selectedItem.DisplayName, selectedItem.Dataset);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for loading: hooks events, stores the contexts for later Init calls, checks
        /// sign-in against the portal URL of the data connection, and marks the investigation
        /// broken when not signed in. It then initialises the folders, refreshes the data model
        /// with syncToc and loads the saved queries. InvestigationVM must exist, so the
        /// constructor's Init must have passed its error check.
        /// </summary>
        internal async Task InitAsync(string selectedFolderContext, string selectedTypeContext)
        {
            IsLoading = true;
            EventSubscription(true);
            _selectedFolderContext = selectedFolderContext;
            _selectedTypeContext = selectedTypeContext;
            var portalUrlString = await QueuedTask.Run(() =>
            {
                try
                {
                    return KnowledgeGraphModule.KnowledgeGraphService.GetPortalURL(XmlUtil.ToXml(this.KnowledgeGraphViewVM.DataConnection));
                }
                catch { }
                // A failed portal lookup yields an empty URL, which is passed to the sign-in check
                // as it is.
                return string.Empty;
            });
            SignOn signOn = KnowledgeGraphModule.InternalCoreModule.GetSignOn();
            InvestigationVM.IsBroken = !signOn.GetIsSignedIn(portalUrlString, true);
            await EntityVM?.InitAsync();
            await RelationshipVM?.InitAsync();
            await ProvenanceVM?.InitAsync();
            await RefreshDataModel(syncToc: true);
            await RefreshQueries();
        }

        /// <summary>
        /// Needs an open project and an investigation path; otherwise it returns without changes.
        /// Names are read first and then the XML of each definition on QueuedTask, and a failure
        /// part way returns the definitions read so far.
        /// </summary>
        internal async Task RefreshQueries()
        {
            if (Project.Current is null || string.IsNullOrEmpty(this.KnowledgeGraphViewVM?.InvestigationCimPath))
            {
                return;
            }
            try
            {
                List<CIMKnowledgeGraphQueryDefinition> qds = await QueuedTask.Run(() =>
                {
                    List<CIMKnowledgeGraphQueryDefinition> queryDefinitions = new List<CIMKnowledgeGraphQueryDefinition>();
                    try
                    {
                        var qdNames = KnowledgeGraphModule.KnowledgeGraphService.GetAllQueryDefinitionNames(Project.Current.ID, this.KnowledgeGraphViewVM.InvestigationCimPath);
                        foreach (var qdName in qdNames)
                        {
                            var queryDefXml = KnowledgeGraphModule.KnowledgeGraphService.GetQueryDefinitionXML(Project.Current.ID, this.KnowledgeGraphViewVM.InvestigationCimPath, qdName);
                            var cimQueryDef = XmlUtil.FromXml<CIMKnowledgeGraphQueryDefinition>(queryDefXml);
                            queryDefinitions.Add(cimQueryDef);
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                    return queryDefinitions;
                });
                // Only a non-empty result replaces the query nodes; an empty one leaves the
                // existing nodes and Count as they are.
                if (qds is not null && qds.Any())
                {
                    if (this.QueriesVM is null)
                    {
                        QueriesVM = new KnowledgeGraphTreeNodeQueryViewModel_Queries(
                           this,
                           CollectionsVM.Root,
                           CollectionsVM,
                           false);
                    }
                    // Nodes added earlier by QueryDefinitionChanged are replaced by the stored
                    // definitions. This path adds them through AddTypes and sets Count once from
                    // the list size, e.g. 4 definitions give 4.
                    QueriesVM.Children.Clear();
                    foreach (var qd in qds)
                    {
                        KnowledgeGraphTreeQueryDefinitionViewModel associatedType = new KnowledgeGraphTreeQueryDefinitionViewModel(
                            this,
                            QueriesVM.Root,
                            QueriesVM,
                            false)
                        {
                            DisplayName = qd.Name,
                            Count = 0,
                            IsEnabled = true,
                            IsExpanded = true,
                            Dataset = KnowledgeGraphItemType.QueryDefinition,
                            IsVisible = true,
                            CanDelete = true,
                            IsCounting = true,
                            QueryDef = qd,
                        };
                        QueriesVM.AddTypes(associatedType);
                    }
                    QueriesVM.Count = qds.Count();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Publishes the selection list together with the view's instance ID, so listeners can tell
        /// which view's TOC changed.
        /// </summary>
        internal void InvokeInvestigationViewTocSelectionChangedEvent(List<KnowledgeGraphTreeBaseViewModel> selectedItemInTOC, uint instanceID)
        {
            InvestigationViewTocSelectionChangedEvent.Publish(
               selectedItemInTOC,
               instanceID);
        }

        /// <summary>
        /// Passes the type name to every entity and relationship type node; EntityVM and
        /// RelationshipVM must exist, and every child is cast to KnowledgeGraphTreeTypeViewModel.
        /// </summary>
        internal void UpdateSymbology(string typeName)
        {
            Utilities.ForEach(EntityVM.Children, t =>
            {
                (t as KnowledgeGraphTreeTypeViewModel).UpdateSymbology(typeName);
            });
            Utilities.ForEach(RelationshipVM.Children, t =>
            {
                (t as KnowledgeGraphTreeTypeViewModel).UpdateSymbology(typeName);
            });
        }

        internal void SelectGraphNode()
        {
            // Goes through MakeSelection with invokeEvent left at true, so the graph node becomes
            // the only selected item, a selection change is published and command states are
            // refreshed.
            MakeSelection([GraphVM]);
        }
    }
}
