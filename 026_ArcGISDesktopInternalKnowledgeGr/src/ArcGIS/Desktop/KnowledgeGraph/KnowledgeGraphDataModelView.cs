using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.KnowledgeGraph
{
    /// <summary>
    /// Represents a Knowledge Graph Data Model view within ArcGIS Pro.
    /// </summary>
    public sealed class KnowledgeGraphDataModelView
    {
        /// <summary>
        /// May be null; every public member null-checks it and falls back to a default or does
        /// nothing instead of throwing.
        /// </summary>
        private KnowledgeGraphDataModelViewInternal _dataModelViewInternal;

        internal KnowledgeGraphDataModelView(KnowledgeGraphDataModelViewInternal dataModelView)
        {
            _dataModelViewInternal = dataModelView;
        }

        internal KnowledgeGraphDataModelViewInternal DataModelViewInternal => _dataModelViewInternal;

        /// <summary>
        /// Gets the currently active Knowledge Graph Data Model view, or <c>null</c> if no Data Model view is active.
        /// </summary>
        public static KnowledgeGraphDataModelView Active
        {
            get
            {
                KnowledgeGraphDataModelViewInternal activeDataModelView = 
                    KnowledgeGraphModule.GetActiveDataModelView();

                // Wraps the module's active internal view in a new public wrapper on every read,
                // so two reads can give different objects for the same view.
                return activeDataModelView?.ToDataModelView();
            }
        }

        #region Data Access Methods

        /// <summary>
        /// Gets the Knowledge Graph associated with this Data Model view.
        /// </summary>
        /// <returns>The Knowledge Graph instance, or <c>null</c> if the Data Model view is not initialized.</returns>
        public ArcGIS.Core.Data.Knowledge.KnowledgeGraph GetKnowledgeGraph()
        {
            return _dataModelViewInternal?.GetKnowledgeGraph();
        }

        /// <summary>
        /// Gets the Knowledge Graph service URI (CIM workspace connection URL) for this Data Model view.
        /// </summary>
        public string ServiceUri => _dataModelViewInternal?.ServiceUri;

        /// <summary>
        /// Gets a value indicating whether the Data Model view is ready to use.
        /// </summary>
        public bool IsReady => _dataModelViewInternal != null && _dataModelViewInternal.IsInitialized;

        #endregion Data Access Methods

        #region Selection Methods

        /// <summary>
        /// Selects entity types in the TOC and highlights them in the Data Model diagram.
        /// </summary>
        /// <param name="entities">The collection of entity type names to select.</param>
        public void SelectEntities(IReadOnlyCollection<string> entities)
        {
            if (DataModelViewInternal == null) { return; }

            // A single-item list limits the TOC selection to entity types, so a relationship with
            // a matching name is not selected.
            var itemTypes = new List<DataModelItemType>(1)
            {
                DataModelItemType.EntityType
            };

            // Passing true clears the current TOC selection first, so this replaces the selection
            // rather than adding to it.
            SelectModels(itemTypes, entities, true);
        }

        /// <summary>
        /// Gets the currently selected entity types from the TOC.
        /// </summary>
        /// <returns>A read-only list of selected entity type names, or <c>null</c> if not initialized.</returns>
        public IReadOnlyList<string> GetSelectedEntities()
        {
            DataModelDesignerViewModel vm = DataModelViewInternal?.VM;
            if (vm is null) { return null; }

            // Selected items that are not TocTreeViewItemInfo, or are of another item type, are
            // skipped; an empty list means nothing of this kind is selected, and null means there
            // is no view model.
            return vm.TocContent.SelectedDataModelItems
                .OfType<TocTreeViewItemInfo>()
                .Where(x => x.ItemType == DataModelItemType.EntityType)
                .Select(x => x.Caption)
                .ToList();
        }

        /// <summary>
        /// Selects relationship types in the TOC and highlights them in the Data Model diagram.
        /// </summary>
        /// <param name="relationships">The collection of relationship type names to select.</param>
        public void SelectRelationships(IReadOnlyCollection<string> relationships)
        {
            if (DataModelViewInternal == null) { return; }

            var itemTypes = new List<DataModelItemType>(1)
            {
                DataModelItemType.RelationshipType
            };

            SelectModels(itemTypes, relationships, true);
        }

        /// <summary>
        /// Gets the currently selected relationship types from the TOC.
        /// </summary>
        /// <returns>A read-only list of selected relationship type names, or <c>null</c> if not initialized.</returns>
        public IReadOnlyList<string> GetSelectedRelationships()
        {
            DataModelDesignerViewModel vm = DataModelViewInternal?.VM;
            if (vm is null) { return null; }

            return vm.TocContent.SelectedDataModelItems
                .OfType<TocTreeViewItemInfo>()
                .Where(x => x.ItemType == DataModelItemType.RelationshipType)
                .Select(x => x.Caption)
                .ToList();
        }

        /// <summary>
        /// Selects named object types (entities and relationships) in the TOC and highlights them in the Data Model diagram.
        /// </summary>
        /// <param name="namedObjectTypes">The collection of named object type names to select.</param>
        public void SelectNamedObjectTypes(IReadOnlyCollection<string> namedObjectTypes)
        {
            if (DataModelViewInternal == null) { return; }

            // Both relationship and entity types are listed, so a name is matched against either
            // kind.
            var itemTypes = new List<DataModelItemType>(2)
            {
                DataModelItemType.RelationshipType,
                DataModelItemType.EntityType
            };

            SelectModels(itemTypes, namedObjectTypes, true);
        }

        /// <summary>
        /// Selects all entities and relationships in the TOC and highlights them in the Data Model diagram.
        /// </summary>
        public void SelectAll()
        {
            // Checks the view model as well as the internal view, unlike the other selection
            // methods, which leave that check to the helper.
            if (DataModelViewInternal?.VM == null)
            {
                return;
            }

            var itemTypes = new List<DataModelItemType>(2)
            {
                DataModelItemType.RelationshipType,
                DataModelItemType.EntityType
            };

            // True clears the existing selection before every relationship and entity type is
            // selected.
            SelectAllModels(itemTypes, true);
        }

        /// <summary>
        /// Clears any TOC selection.
        /// </summary>
        public void ClearTOCSelection()
        {
            if (DataModelViewInternal == null)
            { 
                return; 
            }

            // Either the view model or its TOC content may be absent; then nothing happens.
            DataModelViewInternal.VM?.TocContent?.ClearSelection();
        }

        #endregion Selection Methods

        #region Zoom Methods

        /// <summary>
        /// Zooms into the diagram.
        /// </summary>
        public void ZoomInFixed()
        {
            DataModelViewInternal?.VM?.IncreaseZoom();
        }

        /// <summary>
        /// Zooms out the diagram.
        /// </summary>
        public void ZoomOutFixed()
        {
            DataModelViewInternal?.VM?.DecreaseZoom();
        }

        /// <summary>
        /// Fits the diagram to the content.
        /// </summary>
        public void FitToContent()
        {
            DataModelViewInternal?.VM?.FitToContent();
        }

        /// <summary>
        /// Zooms to the selected items.
        /// </summary>
        public void ZoomToSelected()
        {
            DataModelViewInternal?.VM?.ZoomToSelectedItems();
        }

        /// <summary>
        /// Gets the current zoom level (in percent).
        /// </summary>
        public int ZoomLevel => DataModelViewInternal?.VM?.ZoomPercentage ?? 100;

        /// <summary>
        /// Sets the zoom level (in percent).
        /// </summary>
        /// <param name="zoomLevel">The new zoom level in percentage.</param>
        public void SetZoomLevel(int zoomLevel)
        {
            // The value goes to the view model unchanged; any clamping or rejection of
            // out-of-range percentages happens there.
            DataModelViewInternal?.VM?.SetZoomPercentage(zoomLevel);
        }

        #endregion Zoom Methods

        #region Properties and Settings Methods

        /// <summary>
        /// Gets or sets a value indicating whether the properties grid is shown in the top left corner of the diagram.
        /// </summary>
        public bool ShowDetails
        {
            // Reports true when there is no view model, and setting the value then does nothing.
            get => DataModelViewInternal?.VM?.ShowDetails ?? true;
            set
            {
                if (DataModelViewInternal?.VM == null)
                {
                    return;
                }

                DataModelViewInternal.VM.ShowDetails = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether color coding is applied to entity types.
        /// </summary>
        public bool ColorCodeEntities
        {
            // Reports true when the view, view model or configuration is missing.
            get => DataModelViewInternal?.VM?.CurrentConfiguration?.ShowEntitiesColorCoded ?? true;
            set
            {
                if (DataModelViewInternal?.VM == null)
                {
                    return;
                }

                // UpdateColorCodedState takes both flags together, so the current relationship
                // state is read back and passed in unchanged.
                DataModelViewInternal.VM.UpdateColorCodedState(value, ColorCodeRelationships);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether color coding is applied to relationship types.
        /// </summary>
        public bool ColorCodeRelationships
        {
            get => DataModelViewInternal?.VM?.CurrentConfiguration?.ShowRelationshipsColorCoded ?? true;
            set
            {
                if (DataModelViewInternal?.VM == null)
                {
                    return;
                }

                // The current entity state is read back so that only the relationship flag
                // changes.
                DataModelViewInternal.VM.UpdateColorCodedState(ColorCodeEntities, value);
            }
        }

        /// <summary>
        /// Sets the node alignment in the Data Model diagram.
        /// </summary>
        /// <param name="alignment">The alignment to apply.</param>
        public void SetNodeAlignment(NodeAlignment alignment)
        {
            DataModelViewInternal?.VM?.SetNodeAlignment(alignment);
        }

        /// <summary>
        /// Refreshes the Data Model view contents.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        public Task RefreshAsync()
        {
            // Returns null, not a completed task, when there is no internal view, so awaiting this
            // then throws NullReferenceException.
            return DataModelViewInternal?.RefreshAsync();
        }

        #endregion Properties and Settings Methods

        #region Diagram Modes

        /// <summary>
        /// Gets the current mode of the Data Model diagram.
        /// </summary>
        public KnowledgeGraphDataModelMode Mode
        {
            // Reports Selection mode when there is no internal view.
            get => DataModelViewInternal?.Mode ?? KnowledgeGraphDataModelMode.Selection;
        }

        /// <summary>
        /// Sets the diagram mode.
        /// </summary>
        /// <param name="mode">The mode to apply.</param>
        public void SetMode(KnowledgeGraphDataModelMode mode)
        {
            DataModelViewInternal?.SetMode(mode);
        }

        #endregion Diagram Modes

        #region Private helper methods
        private void SelectAllModels(List<DataModelItemType> itemTypes, bool clearSelection)
        {
            // Uses the field without a null check; the public callers check for a null internal
            // view before calling.
            var vm = _dataModelViewInternal.VM;
            if (vm == null || vm.TocContent is null)
            {
                return;
            }

            vm.TocContent.SelectAllModels(itemTypes, clearSelection);
        }

        private void SelectModels(List<DataModelItemType> itemTypes, IReadOnlyCollection<string> itemNames,
            bool clearSelection)
        {
            // Callers check for a null internal view, and this helper then checks the view model
            // and TOC content.
            var vm = _dataModelViewInternal.VM;
            if (vm == null || vm.TocContent is null)
            {
                return;
            }

            vm.TocContent.SelectModels(itemTypes, itemNames, clearSelection);
        }

        #endregion Private helper methods
    }
}
