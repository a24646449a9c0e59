/*
 * Builds a flat list for picking one feature out of groups of associated features, where each
 * group is a layer header row followed by one row per feature. SetContainerSelection stores the
 * groups and the current map selection, then rebuilds the list and records the last row whose
 * feature is in that selection. Checking a feature row replaces the map selection with just that
 * feature and flashes it. GetSelectedItem maps a row back to its layer and its source feature.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class SelectFeatureListViewModel : ViewModelBase, IDisposable
    {
        #region Variables
        private ObservableCollection<SelectedItemViewModel> _selectedItemsList;
        private bool _isSelected;
        #endregion

        internal SelectFeatureListViewModel()
        {
        }

        #region Command Methods
        internal void SetContainerSelection(List<Tuple<FeatureLayer, List<AssociatedMapFeature>>> containerSelection, SelectionSetInternal mapSelection)
        {
            // Reset before rebuilding, so no index from an earlier selection survives when none of
            // the new features is selected.
            CurrentItemIndex = -1;
            CurrentMapSelection = mapSelection;
            CurrentContainerSelection = containerSelection;

            CreateItemsList();
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
        }
        #endregion

        #region Properties
        private List<Tuple<FeatureLayer, List<AssociatedMapFeature>>> CurrentContainerSelection { get; set; }

        private SelectionSetInternal CurrentMapSelection { get; set; }

        private int CurrentItemIndex { get; set; }

        public ObservableCollection<SelectedItemViewModel> SelectedItemsList
        {
            get { return _selectedItemsList; }
            private set
            {
                if (SetProperty(ref _selectedItemsList, value, () => SelectedItemsList))
                {
                    // Replacing the list also makes bindings re-read IsSelected.
                    NotifyPropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
            }
        }
        #endregion

        #region Commands
        public void FlashFeature(object dataContext)
        {
            var item = dataContext as SelectedItemViewModel;
            if (item != null && !item.IsLayer)
            {
                // The layer is cast to IInternalMapMember to get the layer ID the map view's
                // FlashFeature takes.
                NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.FlashFeature(((IInternalMapMember)item.Layer).ID, item.OID);
            }
        }

        internal Tuple<FeatureLayer, AssociatedMapFeature> GetSelectedItem(object dataContext)
        {
            var item = dataContext as SelectedItemViewModel;
            if (item != null && !item.IsLayer)
            {
                foreach (Tuple<FeatureLayer, List<AssociatedMapFeature>> tuple in CurrentContainerSelection)
                {
                    // Layers match by reference, then features by OID and display name using
                    // string.Compare, which is culture-aware. Header rows, objects that are not
                    // rows, and unmatched rows give null.
                    if (ReferenceEquals(tuple.Item1, item.Layer))
                    {
                        foreach (AssociatedMapFeature feature in tuple.Item2)
                        {
                            if (feature.OID == item.OID && string.Compare(feature.displayName, item.DisplayName) == 0)
                            {
                                return new Tuple<FeatureLayer, AssociatedMapFeature>(item.Layer, feature);
                            }
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region Private methods

        private void CreateItemsList()
        {
            SelectedItemsList = SelectedItems();
        }

        private ObservableCollection<SelectedItemViewModel> SelectedItems()
        {
            ObservableCollection<SelectedItemViewModel> items = new ObservableCollection<SelectedItemViewModel>();

            // Index of the row just added, so the DisplayName below lands on it. Example: a layer
            // with two features fills rows 0 (header), 1 and 2, and the next layer's header is row
            // 3.
            int itemIndex = 0;

            foreach (Tuple<FeatureLayer, List<AssociatedMapFeature>> tuple in CurrentContainerSelection)
            {
                FeatureLayer layer = tuple.Item1;
                List<AssociatedMapFeature> contents = tuple.Item2;

                var isContainer = true;
                // Header rows get OID -1, which PerformSelection never selects.
                items.Add(new SelectedItemViewModel(this, layer, -1, isContainer));
                itemIndex++;

                int count = contents.Count();
                for (int i = 0; i < count; i++)
                {
                    var id = Convert.ToInt32(contents[i].OID);
                    items.Add(new SelectedItemViewModel(this, layer, id, !isContainer));
                    items[itemIndex++].DisplayName = contents[i].displayName;
                    if (CurrentMapSelection.Contains(tuple.Item1, contents[i].OID))
                    {
                        // Keeps the last matching row, so with several selected features the index
                        // points to the final one.
                        CurrentItemIndex = items.Count() - 1;
                    }
                }
            }

            return items;
        }
        #endregion

        #region Nested classes
        public sealed class SelectedItemViewModel : ViewModelBase
        {
            #region Variables
            private readonly SelectFeatureListViewModel _parent;
            private readonly int _oid;
            private readonly FeatureLayer _layer;
            private readonly bool _isLayer;
            private bool _isSelected;
            private string _displayName;
            #endregion

            public SelectedItemViewModel(SelectFeatureListViewModel parent, FeatureLayer layer, int oid, bool isLayer)
            {
                _layer = layer;
                _isLayer = isLayer;
                // Runs before _parent is set. Because the field already holds false, no change is
                // reported, and PerformSelection, which needs _parent, is not reached.
                IsSelected = false;

                _parent = parent;
                _oid = oid;
            }

            #region Properties
            public int OID
            {
                get { return _oid; }
            }

            public FeatureLayer Layer
            {
                get { return _layer; }
            }

            public bool IsLayer
            {
                get { return _isLayer; }
            }

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    // Only feature rows react to a change; header rows just store the value.
                    if (SetProperty(ref _isSelected, value, () => IsSelected) && !_isLayer)
                    {
                        NotifyPropertyChanged(() => IsSelected);
                        PerformSelection();
                    }
                }
            }

            public string DisplayName
            {
                get { return _displayName; }
                set
                {
                    SetProperty(ref _displayName, value, () => DisplayName);
                }
            }

            public string DisplayItem
            {
                get
                {
                    if (_isLayer)
                    {
                        return Layer.Name;
                    }
                    return DisplayName;
                }
            }
            #endregion

            #region Private Methods
            private void PerformSelection()
            {
                // Unchecking does nothing to the map, and rows with OID -1 are skipped.
                if (IsSelected && _oid != -1)
                {
                    var builder = new SelectionSetBuilder(_parent.CurrentMapSelection.Map);
                    builder.Add(_layer, _oid);
                    builder.Set(false, false);
                    // The parent keeps the new one-feature set as its current map selection.
                    _parent.CurrentMapSelection = builder.ToSelectionSet();

                    // Flash
                    _parent.FlashFeature(this);
                }
            }
            #endregion
        }
        #endregion

        #region COntrol
        public FrameworkElement Control
        {
            get { return _control; }
            set
            {
                SetProperty(ref _control, value, () => Control);
            }
        }
        #endregion

        #region Variables
        private FrameworkElement _control;
        #endregion
    }
}
