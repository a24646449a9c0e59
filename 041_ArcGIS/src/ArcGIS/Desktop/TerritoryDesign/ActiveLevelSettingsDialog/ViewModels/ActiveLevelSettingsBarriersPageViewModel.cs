/*
 * Lists a level's barrier layers that hold features, lets the user mark them for deletion, and
 * deletes them only when the dialog applies its changes. InitializeImplAsync fills Barriers with
 * one BarrierViewModel per non-empty layer. SelectedBarriersCommand copies the view's selection
 * into the rows' IsSelected flags. DeleteCommand zeroes the chosen rows and queues their layer
 * types in _toDeleteBarriers, and ApplyChanges then sends each queued type to the active solution.
 * A boolean-to-visibility converter, which a binding parameter can invert, sits alongside for the
 * view.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    /// <summary>
    /// One row of the barriers list: a fixed caption and layer type, plus a count and selection
    /// flag that notify the view when they change, so zeroing Count after a delete updates the row
    /// at once.
    /// </summary>
    public class BarrierViewModel : PropertyChangedBase
    {
        private int _count = 0;
        private bool _isSelected = false;

        internal BarrierViewModel(string caption, ETDTerritoryLayerType type, int count)
        {
            Caption = caption;
            Type = type;
            Count = count;
        }

        internal ETDTerritoryLayerType Type { get; }

        public string Caption { get; }

        public int Count { get => _count; set => SetProperty(ref _count, value, nameof(Count)); }

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value, nameof(IsSelected)); }
    }

    public class ActiveLevelSettingsBarriersPageViewModel : ActiveLevelSettingsDialog.ViewModels.ActiveLevelSettingsPageBase
    {
        private RelayCommand _deleteCommand;
        private CollectionBindingHelper _barriersBindingHelper;
        private RelayCommand _selectedBarriersCommand;
        private object _featureClassesCollectionLock;
        private ObservableCollection<BarrierViewModel> _featureClasses;
        private bool _hasNonEmptyBarriersSelected;
        /// <summary>
        /// Layer types queued by DeleteCommand; nothing is deleted from the solution until
        /// ApplyChanges walks this list.
        /// </summary>
        private List<ETDTerritoryLayerType> _toDeleteBarriers = new();

        public ActiveLevelSettingsBarriersPageViewModel(ActiveLevelSettingsDialogViewModel dialogVM) : base(dialogVM)
        {
            _barriersBindingHelper = new CollectionBindingHelper();
            _featureClassesCollectionLock = new object();
            _featureClasses = new ObservableCollection<BarrierViewModel>();

            // Enable multithreaded collection access
            _barriersBindingHelper.EnableCollectionSynchronization(Barriers, _featureClassesCollectionLock);
        }

        public override string Title => ActiveLevelSettingsDialogViewRes.BarriersPageTitle;

        public ObservableCollection<BarrierViewModel> Barriers
        {
            get => _featureClasses;
            set => SetProperty(ref _featureClasses, value, nameof(Barriers));
        }

        public bool HasNonEmptyBarriersSelected
        {
            get => _hasNonEmptyBarriersSelected;
            set => SetProperty(ref _hasNonEmptyBarriersSelected, value, nameof(HasNonEmptyBarriersSelected));
        }

        /// <summary>
        /// Computed from the collection, so it raises no change notification of its own; code that
        /// changes the rows raises it by hand.
        /// </summary>
        public bool BarriersAvailable => Barriers.Count > 0;

        public ICommand DeleteCommand =>
            _deleteCommand ??= new RelayCommand(() =>
            {
                // Mark deleted barriers
                BarrierViewModel[] barriers = Barriers.Where(x => x.IsSelected && x.Count > 0).ToArray();
                // Only selected rows with features are taken, and each is zeroed once queued, so
                // pressing Delete again cannot queue the same type twice; e.g. with line (5) and
                // polygon (0) selected, only the line type is queued.
                foreach (var barrier in barriers)
                {
                    _toDeleteBarriers.Add(barrier.Type);
                    barrier.Count = 0;
                }

                // IsDirty is raised only when something was queued, so a Delete with nothing
                // eligible leaves the dialog clean.
                if (barriers.Any())
                    IsDirty = true;

                HasNonEmptyBarriersSelected = Barriers.Any(x => x.IsSelected && x.Count > 0);
                NotifyPropertyChanged(nameof(BarriersAvailable));
            }, () => true, true, true);

        public ICommand SelectedBarriersCommand =>
            _selectedBarriersCommand ??= new RelayCommand((object selectionObj) =>
            {
                // A non-list selection leaves the current IsSelected flags untouched.
                if (selectionObj is not IList<object> selection)
                    return;

                // Rows are matched by layer type rather than by reference, and every row missing
                // from the selection is cleared, so after a list selection the flags match it
                // exactly; the items are expected to be BarrierViewModel instances.
                var selectedTypes = new HashSet<ETDTerritoryLayerType>(selection.Select(x => (x as BarrierViewModel).Type));
                foreach (var barrierVM in Barriers)
                {
                    barrierVM.IsSelected = selectedTypes.Contains(barrierVM.Type);
                }

                HasNonEmptyBarriersSelected = Barriers.Any(x => x.IsSelected && x.Count > 0);
            }, () => true, true, true);

        /// <summary>
        /// Runs the deferred deletions in queue order against the dialog's active level ID.
        /// </summary>
        internal override void ApplyChanges()
        {
            if (_toDeleteBarriers != null)
            {
                foreach (var barrierType in _toDeleteBarriers)
                    _dialogVM.ActiveSolution.DeleteLevelClass(_dialogVM.ActiveLevelID, barrierType);
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. Layers are checked in a fixed order:
        /// line, polygon, then restricted area. A row is added only when its layer counts at least
        /// one feature, so an empty level yields an empty list and BarriersAvailable is false.
        /// </summary>
        protected override Task InitializeImplAsync()
        {
            // Query level layer barriers
            var activeSolution = _dialogVM.ActiveSolution;
            int activeLevel = _dialogVM.ActiveLevel;
            var lineBarriersLayer = activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDLevelLineBarriersLayer, activeLevel);
            int lineBarrierCount = GetFeatureCount(lineBarriersLayer);
            if (lineBarrierCount > 0)
                Barriers.Add(new BarrierViewModel(ActiveLevelSettingsDialogViewRes.BarriersPageLineBarrierCaption, ETDTerritoryLayerType.esriTDLevelLineBarriersLayer, GetFeatureCount(lineBarriersLayer)));

            var polygonBarriersLayer = activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDLevelPolygonalBarriersLayer, activeLevel);
            int polygonBarrierCount = GetFeatureCount(polygonBarriersLayer);
            if (polygonBarrierCount > 0)
                Barriers.Add(new BarrierViewModel(ActiveLevelSettingsDialogViewRes.BarriersPagePolygonBarrierCaption, ETDTerritoryLayerType.esriTDLevelPolygonalBarriersLayer, GetFeatureCount(polygonBarriersLayer)));

            var restrictedAreasLayer = activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDLevelRestrictedAreasLayer, activeLevel);
            int restrictedAreaCount = GetFeatureCount(restrictedAreasLayer);
            if (restrictedAreaCount > 0)
                Barriers.Add(new BarrierViewModel(ActiveLevelSettingsDialogViewRes.BarriersPageRestrictedAreaCaption, ETDTerritoryLayerType.esriTDLevelRestrictedAreasLayer, GetFeatureCount(restrictedAreasLayer)));

            // Needed because adding rows does not raise BarriersAvailable's change.
            NotifyPropertyChanged(nameof(BarriersAvailable));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns 0 for a null or non-feature layer and for a layer without a feature class;
        /// otherwise it returns the feature class row count cast to int. The using disposes the
        /// feature class once counted.
        /// </summary>
        private int GetFeatureCount(Layer lbLayer)
        {
            if (lbLayer is not FeatureLayer featureLayer)
                return 0;

            using FeatureClass featureClass = featureLayer.GetFeatureClass();
            if (featureClass is null) 
                return 0;

            return (int)featureClass.GetCount();
        }
    }

    #region Converters

    /// <summary>Converts boolean into visibility</summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    internal sealed class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Without a parameter, true maps to TrueVisibility and false to DefaultFalseVisibility;
        /// any non-blank parameter swaps them, e.g. true with parameter "Invert" gives Collapsed
        /// under the defaults. The value is cast straight to bool.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            bool b = (bool)value;
            string visibilities = (parameter as string) ?? parameter?.ToString();
            if (string.IsNullOrWhiteSpace(visibilities))
            {
                return b ? TrueVisibility : DefaultFalseVisibility;
            }
            else
                return b ? DefaultFalseVisibility : TrueVisibility;
        }

        /// <summary>
        /// Reverses Convert: only TrueVisibility counts as visible, so Hidden and Collapsed both
        /// give false, and a non-blank parameter flips the result.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            Visibility v = (Visibility)value;
            string visibilities = (parameter as string) ?? parameter?.ToString();
            if (string.IsNullOrWhiteSpace(visibilities))
                return v == TrueVisibility;
            else
                return v != TrueVisibility;
        }

        /// <summary>
        /// Returns or sets the visibility applied if the condition is false
        /// </summary>
        public Visibility DefaultFalseVisibility { get; set; }
            = Visibility.Collapsed;

        /// <summary>
        /// Returns or sets the visibility applied if the condition is true
        /// </summary>
        public Visibility TrueVisibility { get; set; }
            = Visibility.Visible;
    }
    #endregion
}
