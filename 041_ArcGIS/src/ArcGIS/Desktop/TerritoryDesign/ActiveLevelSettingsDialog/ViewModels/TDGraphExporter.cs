/*
 * View models for the feature classes page of a territory level settings dialog, plus a small
 * adjacency spatial relation view model. When the page initializes, it asks the active solution
 * for each of eight layer types on the active level and wraps every layer it finds in a
 * FeatureClassViewModel. The entry whose URI matches the level's primary layer is flagged as
 * primary. The selection command copies the view's selection into the IsSelected flags, and the
 * delete command moves the selected entries' types into a pending list that ApplyChanges later
 * deletes from the solution. The delete button is enabled only when the selection is not empty and
 * holds no primary entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class FeatureClassViewModel : PropertyChangedBase
    {
        private bool _isSelected;
        /// <summary>
        /// When primary is true, ClassType is not the raw caption but the caption formatted into
        /// the primary-layer resource template, so the list can mark that row differently.
        /// </summary>
        internal FeatureClassViewModel(string layerName, string classType, ETDTerritoryLayerType type, string layerURI, bool primary)
        {
            this.Type = type;
            this.Primary = primary;
            this.FeatureClassPath = layerURI;
            this.LayerName = layerName;
            this.ClassType = this.Primary ? string.Format(LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPagePrimaryLayerTemplate, classType) : classType;
        }

        /// <summary>
        /// The layer type acts as the entry's identity: selection matching and pending deletions
        /// both use it rather than the layer name or path.
        /// </summary>
        internal ETDTerritoryLayerType Type { get; }

        public string LayerName { get; }

        public string ClassType { get; }

        public bool Primary { get; }

        public string FeatureClassPath { get; }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this.SetProperty(ref this._isSelected, value, nameof(this.IsSelected)); }
        }
    }
    
    public class ActiveLevelSettingsFeatureClassesPageViewModel : ActiveLevelSettingsPageBase
    {
        /// <summary>
        /// The helper and the lock are handed the FeatureClasses collection in the constructor
        /// through EnableCollectionSynchronization, so bound views coordinate their access to it
        /// using this lock object.
        /// </summary>
        private CollectionBindingHelper _featureClassesBindingHelper = new CollectionBindingHelper();
        private object _featureClassesCollectionLock = new object();
        private ObservableCollection<FeatureClassViewModel> _featureClasses = new ObservableCollection<FeatureClassViewModel>();
        /// <summary>
        /// Layer types removed from the list but not yet deleted from the solution; ApplyChanges
        /// replays them in the order they were removed.
        /// </summary>
        private List<ETDTerritoryLayerType> _toDeleteFeatureClasses = new List<ETDTerritoryLayerType>();
        /// <summary>
        /// Drives the delete button; UpdateDeleteButtonState recomputes it after every selection
        /// change and every delete.
        /// </summary>
        private bool _hasRegularFeatureClassesSelected;
        private RelayCommand _deleteCommand = null;
        private RelayCommand _selectedFeatureClassesCommand = null;

        public ActiveLevelSettingsFeatureClassesPageViewModel(ActiveLevelSettingsDialogViewModel dialogVM) :
            base(dialogVM)
        {
            _featureClassesBindingHelper.EnableCollectionSynchronization(FeatureClasses, _featureClassesCollectionLock);
        }

        public override string Title => LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageTitle;

        public string FullTitle => LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageFullTitle;

        public string NoFeatureClassesCaption => LocalResources.ActiveLevelSettingsDialogViewRes.NoFeatureClassesCaption;

        /// <summary>
        /// The null-conditional yields a null count for a null collection, and null &gt; 0
        /// evaluates to false, so a missing collection reads as unavailable.
        /// </summary>
        public bool FeatureClassesAvailable => FeatureClasses?.Count > 0;

        public ObservableCollection<FeatureClassViewModel> FeatureClasses
        {
            get { return this._featureClasses; }
            set { SetProperty(ref this._featureClasses, value, nameof(this.FeatureClasses)); }
        }

        public bool HasRegularFeatureClassesSelected
        {
            get { return this._hasRegularFeatureClassesSelected; }
            set { SetProperty(ref this._hasRegularFeatureClassesSelected, value, nameof(this.HasRegularFeatureClassesSelected)); }
        }

        /// <summary>
        /// Created lazily on first access and cached. Removal only touches the list and the pending
        /// types, so nothing changes in the solution until ApplyChanges runs.
        /// </summary>
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new RelayCommand(() =>
        {
            // The selection is copied into an array first because removing items from
            // FeatureClasses while enumerating the live query would throw.
            var toDelete = FeatureClasses.Where(x => (x.IsSelected)).ToArray();
            foreach (var item in toDelete)
            {
                _toDeleteFeatureClasses.Add(item.Type);
                FeatureClasses.Remove(item);
            }
            // The page is marked dirty only when something was actually removed, so running the
            // command with nothing selected leaves it clean.
            if (toDelete.Any())
            {
                IsDirty = true;
            }
            this.UpdateDeleteButtonState();
        }, () => { return true; }, true, true));

        /// <summary>
        /// The parameter is expected to be the view's selected items as an IList&lt;object&gt; of
        /// FeatureClassViewModel entries.
        /// </summary>
        public ICommand SelectedFeatureClassesCommand => _selectedFeatureClassesCommand ?? (_selectedFeatureClassesCommand = new RelayCommand((selectionObj) =>
        {
            var selectedItems = selectionObj as IList<object>;
            // A missing selection returns early and leaves the flags as they were; an empty
            // selection clears every IsSelected flag.
            if (selectedItems == null)
                return;

            #region select layers
            // Matching is by layer type, which is unique here because InitializeImplAsync adds at
            // most one entry per type.
            var selectedNames = new HashSet<ETDTerritoryLayerType>(selectedItems.Select(x => (x as FeatureClassViewModel).Type));

            foreach (var item in this.FeatureClasses)
            {
                item.IsSelected = selectedNames.Contains(item.Type);
            }
            #endregion select layers

            this.UpdateDeleteButtonState();
        }, () => { return true; }, true, true));

        /// <summary>
        /// Deletes each pending class from the active level through the solution. The update flag
        /// is set whenever the list exists, and the constructor always creates it, so the flag is
        /// set even when nothing was removed.
        /// </summary>
        internal override void ApplyChanges()
        {
            if (this._toDeleteFeatureClasses != null)
            {
                foreach (var item in this._toDeleteFeatureClasses)
                {
                    _dialogVM.ActiveSolution.DeleteLevelClass(_dialogVM.ActiveLevelID, item);
                }
                _dialogVM.UpdateSolutionLayerOnApply = true;
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. The solution layer is refreshed before
        /// any lookup, and the fixed sequence of eight lookups sets the display order: boundaries,
        /// centers, base centers, base boundaries, seed points, line barriers, polygon barriers,
        /// restricted areas. Types with no layer on the level are skipped.
        /// </summary>
        protected override Task InitializeImplAsync()
        {
            var solution = this._dialogVM.ActiveSolution;
            var activeLevel = this._dialogVM.ActiveLevel;
            this._dialogVM.UpdateSolutionLayer();
            // This layer is used only for the URI comparison that marks one entry as primary; it
            // is never added as an entry itself.
            var primaryLayer = solution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, activeLevel);

            FeatureClassViewModel primaryEntry = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDTerritoryBoundariesLayer, primaryLayer);
            if (primaryEntry != null)
            {
                this.FeatureClasses.Add(primaryEntry);
            }
            FeatureClassViewModel primaryCenters = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDTerritoryCentersLayer, primaryLayer);
            if (primaryCenters != null)
            {
                this.FeatureClasses.Add(primaryCenters);
            }
            FeatureClassViewModel primaryBaseCenters = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDTerritoryPointClusterLayer, primaryLayer);
            if (primaryBaseCenters != null)
            {
                this.FeatureClasses.Add(primaryBaseCenters);
            }
            FeatureClassViewModel primaryBaseBoundaries = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDTerritoryPolygonClusterLayer, primaryLayer);
            if (primaryBaseBoundaries != null)
            {
                this.FeatureClasses.Add(primaryBaseBoundaries);
            }
            FeatureClassViewModel seeds = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDLevelSeedPointsLayer, primaryLayer);
            if (seeds != null)
            {
                this.FeatureClasses.Add(seeds);
            }
            FeatureClassViewModel lineBarrier = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDLevelLineBarriersLayer, primaryLayer);
            if (lineBarrier != null)
            {
                this.FeatureClasses.Add(lineBarrier);
            }
            FeatureClassViewModel polygonBarrier = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDLevelPolygonalBarriersLayer, primaryLayer);
            if (polygonBarrier != null)
            {
                this.FeatureClasses.Add(polygonBarrier);
            }
            FeatureClassViewModel restrictedArea = this.GetFeatureClassViewModel(ETDTerritoryLayerType.esriTDLevelRestrictedAreasLayer, primaryLayer);
            if (restrictedArea != null)
            {
                this.FeatureClasses.Add(restrictedArea);
            }
            // FeatureClassesAvailable is computed, and adding items does not raise a change for
            // it, so it is notified once after all additions.
            this.NotifyPropertyChanged(nameof(this.FeatureClassesAvailable));
            return Task.CompletedTask;
        }

        private FeatureClassViewModel GetFeatureClassViewModel(ETDTerritoryLayerType type, Layer primaryLayer)
        {
            // Returns null when the active level has no layer of this type, and the caller then
            // leaves that type out of the list.
            var layer = _dialogVM.ActiveSolution.GetLevelLayer(type, this._dialogVM.ActiveLevel);
            if (layer == null)
                return null;

            // For example, if the boundaries layer's URI equals the primary layer's URI, that
            // entry gets Primary true and its caption is shown through the primary template; the
            // delete button then stays disabled whenever that entry is selected.
            return new FeatureClassViewModel(layer.Name, this.GetClassType(type), type, this.GetLayerPath(type), primaryLayer?.URI == layer.URI);
        }

        private string GetLayerPath(ETDTerritoryLayerType layerType)
        {
            // The data source path is resolved for the active level's entry in the solution's
            // Levels list, with no progress reporting.
            return TerritoryDesignModule.Instance.GetLevelLayerDatasource(_dialogVM.ActiveSolution.Datasource, layerType, _dialogVM.ActiveSolution.Levels[_dialogVM.ActiveLevel], Progressor.None);
        }

        /// <summary>
        /// Covers exactly the eight types that InitializeImplAsync queries; any other type throws,
        /// so a type added to initialization needs a matching case here.
        /// </summary>
        private string GetClassType(ETDTerritoryLayerType type)
        {
            switch (type)
            {
                case ETDTerritoryLayerType.esriTDTerritoryBoundariesLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageTerritoryBoundariesCaption;
                case ETDTerritoryLayerType.esriTDTerritoryCentersLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageCentersCaption;
                case ETDTerritoryLayerType.esriTDTerritoryPointClusterLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageBaseCentersCaption;
                case ETDTerritoryLayerType.esriTDTerritoryPolygonClusterLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageBaseBoundariesCaption;
                case ETDTerritoryLayerType.esriTDLevelSeedPointsLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageSeedPointsCaption;
                case ETDTerritoryLayerType.esriTDLevelLineBarriersLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageLineBarrierCaption;
                case ETDTerritoryLayerType.esriTDLevelPolygonalBarriersLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPagePolygonBarrierCaption;
                case ETDTerritoryLayerType.esriTDLevelRestrictedAreasLayer:
                    return LocalResources.ActiveLevelSettingsDialogViewRes.FeatureClassesPageRestrictedAreaCaption;
                default:
                    throw new Exception("Incorrect layer type");
            }
        }

        /// <summary>
        /// Example: selecting only the seed points entry gives true; selecting it together with the
        /// primary boundaries entry gives false; selecting nothing gives false.
        /// </summary>
        private void UpdateDeleteButtonState()
        {
            var selected = this.FeatureClasses?.Where(x => (x.IsSelected));
            this.HasRegularFeatureClassesSelected = (selected != null) && selected.Any() && !selected.Any(x => x.Primary);

        }
    }
    
    /// <summary>
    /// Offers a single spatial relation choice, edge-only contiguity, which the constructor also
    /// makes the current value.
    /// </summary>
    public class AdjacencySpatialRelationViewModel : NamedPropertryViewModel
    {
        private string _spatialRelation = "";
        private ObservableCollection<string> _availableSpatialRelations = new ObservableCollection<string>();

        internal AdjacencySpatialRelationViewModel() : base(LocalResources.ActiveLevelSettingsDialogViewRes.FeatureAdjacencySpatialRelationCaption)
        {
            this._availableSpatialRelations.Add(LocalResources.ActiveLevelSettingsDialogViewRes.FeatureAdjacencySRContiguityEdgesOnly);
            this._spatialRelation = this._availableSpatialRelations[0];
        }

        /// <summary>
        /// Writes the backing field directly, bypassing SetProperty, so bindings are not notified
        /// of this change.
        /// </summary>
        internal void SetSpatialRelation(string spatialRelation)
        {
            this._spatialRelation = spatialRelation;
        }

        public string SpatialRelation
        {
            get { return this._spatialRelation; }
            set { SetProperty(ref this._spatialRelation, value, nameof(this.SpatialRelation)); }
        }

        public ObservableCollection<string> AvailableSpatialRelations
        {
            get { return this._availableSpatialRelations; }
            set { SetProperty(ref this._availableSpatialRelations, value, nameof(this.AvailableSpatialRelations)); }
        }
    }
}
