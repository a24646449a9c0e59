/*
 * Loads, validates and saves a territory level's advanced options (compactness, random seed,
 * automatic extent fill) and its feature adjacency buffer tolerance. InitializeImplAsync reads
 * these from the active solution's level basic options into string and bool properties. The
 * PropertyChanged handler validates edits, and ApplyChanges writes the values back and stores the
 * options on the solution. The adjacency parameter items sit in a collection registered with the
 * base class, so their error state feeds HasErrors and their dirty flags feed IsDirty. PostLoaded
 * clears those item flags so that loaded values do not count as edits.
 */
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    /// <summary>
    /// Options view model
    /// </summary>
    public class ActiveLevelSettingsOptionsPageViewModel : ActiveLevelSettingsPageBase
    {
        public override string Title { get; } = TerritoryDesign.LocalResources.ActiveLevelSettingsDialogViewRes.OptionsPageTitle;

        #region fields
        /// <summary>
        /// Compactness and RandomSeed are kept as text so that empty and unparsable input can reach
        /// validation; empty text means the option is unset.
        /// </summary>
        private string _compactness;
        private string _randomSeed;
        private bool _fillExtentAutomatically;
        #endregion       

        #region COLLECTIONS
        private Internal.Framework.Utilities.CollectionBindingHelper _featureAdjacencyParametersBindingHelper = new Internal.Framework.Utilities.CollectionBindingHelper();
        private readonly object _featureAdjacencyParametersCollectionLock = new object();
        private ObservableCollection<NamedPropertryViewModel> _featureAdjacencyParameters = new ObservableCollection<NamedPropertryViewModel>();
        #endregion
        internal ActiveLevelSettingsOptionsPageViewModel(ActiveLevelSettingsDialogViewModel dialogVM) : base(dialogVM)
        {
            //feature adjacency parameters editing
            _featureAdjacencyParametersBindingHelper.EnableCollectionSynchronization(this.FeatureAdjacencyParameters, _featureAdjacencyParametersCollectionLock);
            // Registration comes before the two items are added, so the base class sees them
            // through CollectionChanged and subscribes to their error events if they report
            // errors.
            this.RegisterCollection(FeatureAdjacencyParameters);
            FeatureAdjacencyParameters.Add(_SpatialRelationProp);
            FeatureAdjacencyParameters.Add(_bufferToleranceProp);

            // Validation and dirty tracking for the two text properties happen in this handler
            // rather than in their setters.
            this.PropertyChanged += ActiveLevelSettingsOptionsPageViewModel_PropertyChanged;
        }

        #region Properties
        public string Compactness
        {
            get => _compactness;
            set => SetProperty(ref _compactness, value);
        }
        public string RandomSeed
        {
            get => _randomSeed;
            set => SetProperty(ref _randomSeed, value);
        }
        public bool FillExtentAutomatically
        {
            get => _fillExtentAutomatically;
            set
            {
                // Only a real change marks the page dirty, since the value is used only when
                // SetProperty reports that it changed.
                if (SetProperty(ref _fillExtentAutomatically, value))
                    IsDirty = true;
            }
        }
        #endregion

        #region Collections

        /// <summary>
        /// available parameters for the advanced options of feature adjacency policy
        /// </summary>
        public ObservableCollection<NamedPropertryViewModel> FeatureAdjacencyParameters
        {
            get => _featureAdjacencyParameters;
            set => SetProperty(ref _featureAdjacencyParameters, value);
        }

        #endregion

        #region advanced options of feature adjacency

        /// <summary>
        /// These two items are the only entries in FeatureAdjacencyParameters, and the internal
        /// properties below read and write through them.
        /// </summary>
        AdjacencySpatialRelationViewModel _SpatialRelationProp = new AdjacencySpatialRelationViewModel();
        LinearUnitViewModel _bufferToleranceProp = new LinearUnitViewModel(TerritoryDesign.LocalResources.ActiveLevelSettingsDialogViewRes.FeatureAdjacencyBufferToleranceCaption);
        internal string SpatialRelation
        {
            get => _SpatialRelationProp.SpatialRelation;
            set => _SpatialRelationProp.SetSpatialRelation(value);
        }
        internal double BufferTolerance
        {
            get
            {
                // Text that does not parse yields 0, because TryParse leaves the out value at its
                // default on failure.
                double.TryParse(_bufferToleranceProp.Value, out var bufferVal);
                return bufferVal;
            }
            set => _bufferToleranceProp.SetValue(value);
        }
        internal braroZo.esriUnits ToleranceBufferUnits
        {
            get => _bufferToleranceProp.Unit.Unit;
            set => _bufferToleranceProp.SetUnits(value);
        }
        #endregion
        /// <summary>
        /// The page is dirty when its own flag is set or when any adjacency parameter item reports
        /// a change.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (!base.IsDirty)
                    return FeatureAdjacencyParameters.Any(x => x.IsDirty);
                return true;
            }
        }

        #region validation
        /// <summary>
        /// An empty result means valid. Compactness must be an integer from 0 to 100, so "50"
        /// passes and "150" gets the range error. RandomSeed must be a non-negative integer. Empty
        /// text is valid for both.
        /// </summary>
        protected override string GetErrorMessage(string propertyName)
        {
            if (propertyName == nameof(Compactness))
            {
                if (string.IsNullOrEmpty(Compactness))
                    return string.Empty;
                else if (!int.TryParse(Compactness, out var value))
                    return TerritoryDesign.LocalResources.ActiveLevelSettingsDialogViewRes.NotANumberError;
                else if (value < 0 || value > 100)
                    return TerritoryDesign.LocalResources.ActiveLevelSettingsDialogViewRes.OptionsPageCompactnessError_Range;
            }
            else if (propertyName == nameof(RandomSeed))
            {
                if (string.IsNullOrEmpty(RandomSeed))
                    return string.Empty;
                else if (!int.TryParse(RandomSeed, out var value))
                    return TerritoryDesign.LocalResources.ActiveLevelSettingsDialogViewRes.NotANumberError;
                else if (value < 0)
                    return TerritoryDesign.LocalResources.ActiveLevelSettingsDialogViewRes.OptionsPageRandomSeedError_Range;
            }
            return string.Empty;
        }
        #endregion
        #region LOAD & CHANGE
        /// <summary>
        /// Values set here still raise PropertyChanged and can mark the page dirty; PostLoaded
        /// resets that afterwards.
        /// </summary>
        protected override Task InitializeImplAsync()
        {
            var solution = _dialogVM.ActiveSolution;
            var levelIndex = _dialogVM.ActiveLevelID;
            var Basics = solution.GetLevelBasicOptions(levelIndex);
            var advancedCompactness = Basics.AdvancedOptions.GetValue(seldaRex.ETDAdvancedOptionCode.esriTDAOCompactness);
            if (advancedCompactness != null)
            {
                // Compactness is stored as a fraction and shown as a whole percentage, so 0.29
                // becomes 29; the value is rounded rather than truncated.
                var compactness = (int)Math.Round((double)(advancedCompactness * 100));
                Compactness = compactness.ToString();
            }
            else
                Compactness = null;
            // A missing fill-extent value loads as false.
            FillExtentAutomatically = Basics.AdvancedOptions.GetValue(seldaRex.ETDAdvancedOptionCode.esriTDOFillExtentAutomatically) ?? false;
            var randomSeed = Basics.AdvancedOptions.GetValue(seldaRex.ETDAdvancedOptionCode.esriTDAORandomSeed);
            // A missing seed loads as null, which validates as empty.
            RandomSeed = randomSeed?.ToString();
            //feature adjacency parameters
            var options = Basics.FeatureAdjacencyOptions as ESRI.ArcGIS.TerritoryDesign.ITDPolyEdgesAdjacencyOptions;
            // The buffer value and units are read together and pushed into the tolerance item.
            options.GetBufferTolerance(out double bufferVal, out braroZo.esriUnits bufferUnits);
            _bufferToleranceProp.SetValue(bufferVal);
            _bufferToleranceProp.SetUnits(bufferUnits);
            return Task.CompletedTask;
        }
        /// <summary>
        /// Each item's dirty flag is cleared before the base resets the page flag, so IsDirty reads
        /// false right after loading.
        /// </summary>
        protected override void PostLoaded()
        {
            foreach (var param in FeatureAdjacencyParameters)
            {
                param.IsDirty = false;
            }
            base.PostLoaded();
        }
        private void ActiveLevelSettingsOptionsPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Validation runs on every change of either text property. The page becomes dirty only
            // for extended change args whose old and new text differ, so plain
            // PropertyChangedEventArgs never mark it dirty.
            if (e.PropertyName == nameof(Compactness) || e.PropertyName == nameof(RandomSeed))
            {
                ValidateProperty(e.PropertyName);
                if (e is PropertyChangedExtendedEventArgs<string> extE)
                {
                    if (extE.NewValue != extE.OldValue)
                        this.IsDirty = true;
                }
            }
        }
        private RelayCommand _selectedFeatureAdjacencyPropertyCommand;
        public ICommand SelectedFeatureAdjacencyPropertyCommand
        {
            get
            {
                return _selectedFeatureAdjacencyPropertyCommand ?? (_selectedFeatureAdjacencyPropertyCommand = new
                    RelayCommand(selectionObj =>
                {
                    // The parameter is treated as the list of selected items; anything else, or an
                    // empty list, is ignored.
                    var selectedItems = selectionObj as IList<object>;
                    if (selectedItems == null || selectedItems.Count == 0)
                        return;

                    //Create a set of unique names to avoid repeated lookups of the selected items
                    var selectedProperties = new HashSet<string>(selectedItems.Select(x=>(x as NamedPropertryViewModel).Name));
                    // Items are matched by Name, and any item not in the selection is deselected.
                    UpdateSelectedProperties(FeatureAdjacencyParameters, selectedProperties);
                }, () =>
                {
                    return true;
                }, true, true));
            }
        }
        private void UpdateSelectedProperties(ObservableCollection<NamedPropertryViewModel> props, HashSet<string> selectedProperties)
        {
            foreach(var prop in props)
            {
                prop.IsSelected = selectedProperties.Contains(prop.Name);
            }
        }
        /// <summary>
        /// Reverses the load conversion, so "29" is stored as 0.29. Empty text clears an option by
        /// storing null, while text that fails to parse leaves the stored value as it was.
        /// SetLevelBasicOptions at the end stores the modified options on the solution.
        /// </summary>
        internal override void ApplyChanges()
        {
            var solution = _dialogVM.ActiveSolution;
            var levelIndex = _dialogVM.ActiveLevelID;
            var Basics = solution.GetLevelBasicOptions(levelIndex);
            if (!string.IsNullOrEmpty(Compactness))
            {
                if (int.TryParse(Compactness, out var value))
                    Basics.AdvancedOptions.SetValue(seldaRex.ETDAdvancedOptionCode.esriTDAOCompactness, (double)value / 100);
            }
            else
                Basics.AdvancedOptions.SetValue(seldaRex.ETDAdvancedOptionCode.esriTDAOCompactness, null);

            Basics.AdvancedOptions.SetValue(seldaRex.ETDAdvancedOptionCode.esriTDOFillExtentAutomatically, FillExtentAutomatically);
            if (!string.IsNullOrEmpty(RandomSeed))
            {
                if (int.TryParse(RandomSeed, out var value))
                    Basics.AdvancedOptions.SetValue(seldaRex.ETDAdvancedOptionCode.esriTDAORandomSeed, value);
            }
            else
                Basics.AdvancedOptions.SetValue(seldaRex.ETDAdvancedOptionCode.esriTDAORandomSeed, null);

            //feature adjacency parameters
            var options = Basics.FeatureAdjacencyOptions as ESRI.ArcGIS.TerritoryDesign.ITDPolyEdgesAdjacencyOptions;
            // BufferTolerance reparses the item's text, so unparsable text is written as 0 with
            // the current units.
            options.SetBufferTolerance(BufferTolerance, ToleranceBufferUnits);
            solution.SetLevelBasicOptions(levelIndex, Basics);
        }

        #endregion
    }
}
