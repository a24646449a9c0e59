/*
 * Backs a territory level settings dialog: one page edits the level's variables and their
 * attribute constraints, and the remaining classes are rows of the distance parameters page. The
 * variables page builds its rows in InitializeImplAsync from the level's variable list, keeping
 * only names that match a field on the level's primary layer, and attaches any stored constraints
 * to them. The Clear, Delete and selection commands edit those rows in memory, and deletions wait
 * in a name list. ApplyChanges then writes the deletions and constraints back to the solution. On
 * the distance side, a new network dataset path reloads the travel modes into the distance type
 * row, and a change of distance type swaps the measure units list offered by the parent page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping.Events;
using braroZo;
using seldaRex;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    /// <summary>
    /// Dialog page holding one VariableViewModel per kept level variable; nothing reaches the
    /// solution until ApplyChanges runs.
    /// </summary>
    public class ActiveLevelSettingsVariablesPageViewModel : ActiveLevelSettingsPageBase
    {
        /// <summary>
        /// Null until InitializeImplAsync assigns it; ShowNoVariables reports a null collection the
        /// same as an empty one.
        /// </summary>
        private ObservableCollection<VariableViewModel> _variables;

        CollectionBindingHelper _variablesBindingHelper =
            new Desktop.Internal.Framework.Utilities.CollectionBindingHelper();

        /// <summary>
        /// Handed together with Variables to the binding helper's EnableCollectionSynchronization
        /// in InitializeImplAsync, so collection changes and bound readers share one lock.
        /// </summary>
        private object _variablesCollectionLock = new object();

        /// <summary>
        /// Both flags are recomputed only by SelectedVariablesCommand from the rows' IsSelected
        /// state.
        /// </summary>
        private bool _hasSelection;
        private bool _hasSelectionWithConstraints;

        internal ActiveLevelSettingsVariablesPageViewModel(ActiveLevelSettingsDialogViewModel dialogVM) : base(dialogVM)
        {
        }

        public override string Title { get; } = LocalResources.ActiveLevelSettingsDialogViewRes.VariablesPageTitle;

        /// <summary>
        /// ShowNoVariables, Variables and IsBusy depend on whether loading has finished, so
        /// bindings are told to reread them whenever the flag actually changes.
        /// </summary>
        public override bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
            set
            {
                if (SetProperty(ref _isInitialized, value))
                {
                    NotifyPropertyChanged(nameof(ShowNoVariables));
                    NotifyPropertyChanged(nameof(Variables));
                    NotifyPropertyChanged(nameof(IsBusy));
                }
            }
        }

        /// <summary>
        /// Only the getter is overridden, so assignments such as IsDirty = true still go through
        /// the base setter; reading also reports true when any single row is dirty, for example
        /// after one row's Min is edited.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty || Variables.Any(x => x.IsDirty);
            }
        }

        public bool ShowNoVariables
        {
            get
            {
                return Variables == null || Variables.Count == 0;
            }
        }

        public ObservableCollection<VariableViewModel> Variables
        {
            get
            {
                return _variables;
            }
            set
            {
                SetProperty(ref _variables, value);
            }
        }

        public bool HasSelection
        {
            get
            {
                return _hasSelection;
            }
            set
            {
                SetProperty(ref _hasSelection, value);
            }
        }

        public bool HasSelectionWithConstraints
        {
            get
            {
                return _hasSelectionWithConstraints;
            }
            set
            {
                SetProperty(ref _hasSelectionWithConstraints, value);
            }
        }
        private static BalancedItem[] _balancedItems;
        /// <summary>
        /// Static and lazily built, so every page shares the same two-entry array, true first and
        /// then false.
        /// </summary>
        public static BalancedItem[] BalancedItems
        {
            get
            {
                return _balancedItems ?? (_balancedItems = new BalancedItem[] { new BalancedItem(true), new BalancedItem(false) });
            }
        }

        private RelayCommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                // The command can always execute, so with no rows selected it changes nothing but
                // still marks the page dirty; ToArray snapshots the selected rows before their
                // properties are reset.
                return _clearCommand ?? (_clearCommand = new RelayCommand(() =>
                {
                    foreach(var vm in Variables.Where(x => x.IsSelected).ToArray())
                    {
                        vm.Balanced = new BalancedItem(false);
                        vm.Min = vm.Max = vm.Ideal = vm.Weight = string.Empty;
                    }
                    IsDirty = true;
                    NotifyPropertyChanged(nameof(HasSelectionWithConstraints));
                }, () => { return true; }));
            }
        }

        private RelayCommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                // ToArray is needed because removing from Variables while a live Where query
                // enumerates it would throw; each removed FieldName is queued so ApplyChanges can
                // delete the variable and its constraint from the solution.
                return _deleteCommand ?? (_deleteCommand = new RelayCommand(() =>
                {                    
                    var selectedVMs = Variables.Where(x => x.IsSelected).ToArray();
                    foreach (var vm in selectedVMs)
                    {
                        _deletedVaraibles.Add(vm.FieldName);
                        Variables.Remove(vm);
                    }

                    IsDirty = selectedVMs.Any();
                    // Deleting the last rows can empty the collection, so the placeholder state is
                    // refreshed.
                    NotifyPropertyChanged(nameof(ShowNoVariables));
                }, () => { return true; }));
            }
        }
        private RelayCommand _selectedVariablesCommand;
        public ICommand SelectedVariablesCommand
        {
            get
            {
                // The parameter is the bound control's selected items; rows are matched by
                // FieldName through a HashSet, so selecting rows A and C sets IsSelected on A and
                // C and clears it on every other row.
                return _selectedVariablesCommand ?? (_selectedVariablesCommand = new RelayCommand((selectionObj) =>
                {
                    var selectedItems = selectionObj as IList<object>;
                    // A missing selection returns early and leaves the earlier selection flags as
                    // they were; an empty selection clears every row.
                    if (selectedItems == null) return;

                    var selectedItemsNames = new HashSet<string>(selectedItems.Select(x => (x as VariableViewModel).FieldName));
                    foreach(var vm in Variables)
                    {
                        vm.IsSelected = selectedItemsNames.Contains(vm.FieldName);
                    }
                    HasSelection = Variables.Any(x => x.IsSelected);
                    // True only when at least one selected row can take a constraint and has any
                    // of Min, Max, Ideal or Weight filled in; a selected row with all four empty
                    // does not count.
                    HasSelectionWithConstraints = Variables.Any(x => x.IsSelected && x.CanCreateConstraint && 
                        (!string.IsNullOrEmpty(x.Max) || !string.IsNullOrEmpty(x.Min) || !string.IsNullOrEmpty(x.Ideal) || !string.IsNullOrEmpty(x.Weight)));
                }, () => { return true; }));
            }
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. It throws with the
        /// broken-connection message when the primary level layer is missing, is not a FeatureLayer
        /// or is not connected.
        /// </summary>
        protected override Task InitializeImplAsync()
        {
            var solution = _dialogVM.ActiveSolution;
            var level = solution.ActiveLevel;
            var levelID = _dialogVM.ActiveLevelID;

            var layer = solution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, level) as FeatureLayer;
            // After this check the layer is known to be non-null, so the null-conditional calls
            // below never take their null branch.
            if(layer == null || layer.ConnectionStatus != Desktop.Mapping.ConnectionStatus.Connected)
            {
                throw new Exception(Desktop.Internal.Mapping.LocalResources.MapFindRes.DataSourceConnectionBroken);
            }
            // Both the feature class and its definition are disposed when the method returns,
            // after the field list has been read and used.
            using var featureClass = layer?.GetFeatureClass();
            using var featureClassDefinition = featureClass?.GetDefinition();
            var layerFields = featureClassDefinition?.GetFields();

            List<VariableViewModel> varsVMs = new List<VariableViewModel>();
            var vars = solution.GetLevelVariables(levelID);
            if (vars != null)
            {
                int count = vars.Count;
                for (int i = 0; i < count; i++)
                {
                    string varFieldName = vars[i];
                    // Names are compared exactly, so if the level lists X, Y and Z but the layer
                    // has only X and Z, two rows are built and Y is silently dropped.
                    var varField = layerFields?.FirstOrDefault(f => f.Name == varFieldName);
                    if (varField != null)
                    {
                        VariableViewModel varVM;
                        string expression;
                        // The value returned by get_Expression is passed as the third constructor
                        // argument, and the alias comes from the layer field rather than the
                        // variable list.
                        varVM = new VariableViewModel(varFieldName, varField.AliasName, vars.get_Expression(i, out expression));                        
                        varsVMs.Add(varVM);
                    }
                }
            }

            //init constraints
            var cons = solution.GetLevelBasicOptions(levelID).AttributeConstraints;
            // A null constraints array gives a count of zero, so the loop is skipped and every row
            // keeps its empty constraint.
            int consCount = cons?.Count ?? 0;
            for (int i = 0; i < consCount; i++)
            {
                var acon = cons[i];
                var aconstr = acon as ITDAttributeConstraint;
                // Constraints whose variable has no row, for example one whose field is gone from
                // the layer, are ignored and stay untouched in the stored options.
                var varVM = varsVMs.FirstOrDefault(v => v.FieldName == aconstr.VariableFieldName);
                if (varVM != null)
                {
                    varVM.InitConstraint(aconstr);
                }
            }

            // Synchronization and registration are bound to this collection instance, which is why
            // they follow its creation immediately.
            Variables = new ObservableCollection<VariableViewModel>(varsVMs);
            _variablesBindingHelper.EnableCollectionSynchronization(Variables, _variablesCollectionLock);
            RegisterCollection(Variables);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears each row's dirty flag before the base runs, so flags raised while the rows were
        /// filled in during initialization do not count as user edits.
        /// </summary>
        protected override void PostLoaded()
        {
            foreach (var vm in Variables)
            {
                vm.IsDirty = false;
            }

            base.PostLoaded();
        }

        /// <summary>
        /// Filled by DeleteCommand and read twice by ApplyChanges, first to delete the variables
        /// and then to decide whether the layer must be refreshed.
        /// </summary>
        List<string> _deletedVaraibles = new List<string>();
        /// <summary>
        /// Works in a fixed order: queued variables are deleted and their constraints dropped, then
        /// each remaining row updates, creates or removes its constraint, and finally the options
        /// are written back. The layer is refreshed only when something was deleted.
        /// </summary>
        internal override void ApplyChanges()
        {
            var solution = _dialogVM.ActiveSolution;
            var levelID = _dialogVM.ActiveLevelID;
            var level = _dialogVM.ActiveLevel;

            var basicOptions = solution.GetLevelBasicOptions(levelID);
            IArray constraints = basicOptions.AttributeConstraints;

            if (_deletedVaraibles?.Count > 0) //remove deleted variables
            {
                solution.DeleteLevelVariables(levelID, _deletedVaraibles.ToArray());

                foreach (var deletedVarName in _deletedVaraibles)
                {
                    // Each lookup rescans the array from the start, so removing by index never
                    // skips an entry even though later indices shift.
                    var foundCIndex = FindVariableConstraint(constraints, deletedVarName);
                    if (foundCIndex >= 0)
                    {
                        constraints.Remove(foundCIndex);
                    }
                }
            }

            foreach (var varVM in Variables)
            {
                // Rows that cannot hold a constraint are skipped entirely, so any stored
                // constraint for them is left as it was.
                if (varVM.CanCreateConstraint)
                {
                    var varName = varVM.FieldName;
                    ITDAttributeConstraint constraint = null;
                    var foundCIndex = FindVariableConstraint(constraints, varName);
                    if (varVM.IsEmptyConstraint)//we have an empty constraint  - remove it
                    {
                        if (foundCIndex >= 0)
                        {
                            constraints.Remove(foundCIndex);
                        }
                    }
                    else
                    {
                        if (foundCIndex >= 0)
                        {
                            constraint = constraints[foundCIndex] as ITDAttributeConstraint;
                        }
                        else
                        {
                            // A new constraint is a COM object created from its class ID through
                            // Marshal.GetTypeFromCLSID and Activator.CreateInstance; the array is
                            // created the same way, and only when the first new constraint needs a
                            // place to go.
                            constraint = (ITDAttributeConstraint)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("C61E9C44-CF25-416F-B840-09E0ADCBB0CF")));
                            constraint.VariableFieldName = varName;
                            if (constraints == null)
                            {
                                constraints = (braroZo.Array)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("8F2B6061-AB00-11D2-87F4-0000F8751720")));
                            }
                            constraints.Add(constraint);
                        }

                        double minimum;
                        // Text that is non-empty and parses with the current culture becomes the
                        // value; empty or unparsable text stores NaN. The same rule applies to Max
                        // and Ideal.
                        if (!string.IsNullOrEmpty(varVM.Min) && double.TryParse(varVM.Min, out minimum))
                        {
                            constraint.MinimumValue = minimum;
                        }
                        else
                        {
                            constraint.MinimumValue = Double.NaN;
                        }

                        double maximum;
                        if (!string.IsNullOrEmpty(varVM.Max) && double.TryParse(varVM.Max, out maximum))
                        {
                            constraint.MaximumValue = maximum;
                        }
                        else
                        {
                            constraint.MaximumValue = Double.NaN;
                        }

                        double ideal;
                        if (!string.IsNullOrEmpty(varVM.Ideal) && double.TryParse(varVM.Ideal, out ideal))
                        {
                            constraint.IdealValue = ideal;
                        }
                        else
                        {
                            constraint.IdealValue = Double.NaN;
                        }

                        double weight;
                        if (!string.IsNullOrEmpty(varVM.Weight) && double.TryParse(varVM.Weight, out weight))
                        {
                            // Weight is entered as a percentage and stored as a fraction, so "25"
                            // becomes 0.25; empty or unparsable text stores 0.
                            constraint.BalancingWeight = weight / 100;
                        }
                        else
                        {
                            constraint.BalancingWeight = 0;
                        }

                        // Balancing overrides any typed ideal value, so a row with Ideal "500" and
                        // Balanced true still stores NaN.
                        if (varVM.Balanced.Balanced)
                        {
                            constraint.IdealValue = Double.NaN;
                        }
                    }
                }
            }

            // Assigned back because constraints may be a newly created array; SetLevelBasicOptions
            // then writes the whole options object for the level.
            basicOptions.AttributeConstraints = constraints;
            solution.SetLevelBasicOptions(levelID, basicOptions);

            if (_deletedVaraibles?.Count > 0) //refresh layer in map because of calculated columns
            {
                var lyr = solution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, level);
                if(lyr != null)
                {
                    // Setting the layer's own data connection again, with true as the second
                    // argument, makes the map pick up the changed calculated columns; the change
                    // event is then published on the UI thread with a DataConnection hint.
                    lyr.SetDataConnection(lyr.GetDataConnection(), true);
                    Internal.Mapping.Utilities.RunOnUIThread(() => {
                        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new List<MapMemberEventHint>() { MapMemberEventHint.DataConnection }, new Layer[] { lyr }));
                    });
                }
                else //we will refresh solution layer when applying - otherwise it is saved cancelled changes
                {
                    // With no level layer, the dialog is told to refresh the solution layer when
                    // it applies.
                    _dialogVM.UpdateSolutionLayerOnApply = true;
                }
            }
        }        

        /// <summary>
        /// Linear scan that returns the index of the first constraint whose VariableFieldName
        /// equals the name exactly, or -1 when the array is null or has no match.
        /// </summary>
        private int FindVariableConstraint(IArray constraints, string varName)
        {
            if (constraints == null) return -1;

            int cCount = constraints.Count;
            for (int j = 0; j < cCount; j++)
            {
                if ((constraints[j] as ITDAttributeConstraint).VariableFieldName == varName)
                {
                    return j;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Base for the rows of the distance parameters page, giving each row a caption and a selection
    /// flag.
    /// </summary>
    public class NamedPropertryViewModel : TerritoryLevelSettingViewModel
    {
        private bool _isSelected;

        public string Name { get; set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }

        internal NamedPropertryViewModel(string propertyName)
        {
            Name = propertyName;
        }
    }

    /// <summary>
    /// Holds the number as text so that invalid input can be shown and validated; every real change
    /// validates the value and marks the row dirty.
    /// </summary>
    public class DistancePropertyDoubleViewModel : NamedPropertryViewModel
    {
        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (SetProperty(ref _value, value))
                {
                    ValidateProperty(nameof(Value));
                    IsDirty = true;
                }
            }
        }

        internal void SetValue(double? value)
        {
            // A null value becomes empty text, which validation accepts; other values are written
            // with the current culture, the same culture TryParse reads back.
            Value = value.HasValue ? value.Value.ToString() : string.Empty;
        }

        internal DistancePropertyDoubleViewModel(string distancePropertyName) : base(distancePropertyName)
        {
        }

        /// <summary>
        /// Empty text is valid; "abc" gives the not-a-number error; "0" and "-3" give the
        /// greater-than-zero error; "2.5" passes.
        /// </summary>
        protected override string GetErrorMessage(string propertyName)
        {
            if(propertyName == nameof(Value))
            {
                if (string.IsNullOrEmpty(Value))
                {
                    return string.Empty;
                }
                double value;
                if (!double.TryParse(Value, out value))
                {
                    return LocalResources.ActiveLevelSettingsDialogViewRes.NotANumberError;
                }
                if (value <= 0)
                {
                    return LocalResources.ActiveLevelSettingsDialogViewRes.DistancePropertyError_ValueGreatThanZero;
                }
            }
            return string.Empty;
        }
    }

    public class DistanceTypeItem : IEquatable<DistanceTypeItem>
    {
        /// <summary>
        /// With no travel mode the item is the straight-line choice, with empty JSON and not time
        /// based. Otherwise it takes the mode's JSON and name, and it counts as time based when the
        /// impedance attribute is the same as the time attribute.
        /// </summary>
        public DistanceTypeItem(ArcGIS.Core.CIM.NetworkTravelMode cimTravelMode = null)
        {
            if (cimTravelMode == null)
            {
                Name = LocalResources.ActiveLevelSettingsDialogViewRes.DistanceParametersStraightLineCaption;
                IsTimeBased = false;
                TravelModeJson = string.Empty;
            }
            else
            {
                TravelModeJson = cimTravelMode.ToJson();
                Name = cimTravelMode.Name;
                IsTimeBased = cimTravelMode.ImpedanceAttributeName == cimTravelMode.TimeAttributeName;
            }
        }

        public string Name { get; private set; }
        public string TravelModeJson { get; private set; }
        /// <summary>
        /// Equality and hashing use only Name, so a freshly loaded item equals the current
        /// selection when their names match, which is what the Contains check in
        /// _UpdateAvailableDistanceTypes depends on.
        /// </summary>
        public bool Equals(DistanceTypeItem other)
        {
            return other != null && Name.Equals(other.Name);
        }

        public override bool Equals(object obj) => Equals(obj as DistanceTypeItem);

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString()
        {
            return Name;
        }

        public bool IsTimeBased { get; private set; }
    }

    /// <summary>
    /// Row for the chosen travel mode; its choice decides whether the parent's measure units row
    /// offers distance or time units.
    /// </summary>
    public class DistancePropertyDistanceTypeViewModel : NamedPropertryViewModel
    {
        internal static IBATDHelperService BATDHelperService
        {
            get
            {
                // The service is looked up from ServiceManager on every access rather than cached.
                return ServiceManager.Find<IBATDHelperService>();
            }
        }

        private DistanceTypeItem _distanceType;
        private ObservableCollection<DistanceTypeItem> _availableDistanceTypes = new ObservableCollection<DistanceTypeItem>();
        /// <summary>
        /// Starts as a completed task and is replaced by each reload, so the network dataset row
        /// can chain its validation on whichever reload is the latest.
        /// </summary>
        internal Task DistanceTypesUpdate { get; private set; } = Task.CompletedTask;
        private static ObservableCollection<TDUnitItem> _distanceUnits;
        private static ObservableCollection<TDUnitItem> _timeUnits;

        private ActiveLevelSettingsDistanceParametersPageViewModel _parentVM;

        public DistanceTypeItem DistanceType
        {
            get
            {
                return _distanceType;
            }
            set
            {
                var oldDistanceType = _distanceType;
                if(SetProperty(ref _distanceType, value))
                {
                    // Units are recomputed only when the time-based flag flips or when either the
                    // old or new value is null, so switching between two time-based modes keeps
                    // the current unit list.
                    if(value == null || oldDistanceType == null || value.IsTimeBased != oldDistanceType.IsTimeBased)
                    {
                        UpdateAvailableMeasureUnits();
                    }
                    IsDirty = true;
                }
            }
        }

        public ObservableCollection<DistanceTypeItem> AvailableDistanceTypes
        {
            get
            {
                return _availableDistanceTypes;
            }
            set
            {
                SetProperty(ref _availableDistanceTypes, value);
            }
        }

        public static ObservableCollection<TDUnitItem> DistanceUnits
        {
            get
            {
                // Static and built once; Miles is the entry the measure units row falls back to
                // for distance.
                return _distanceUnits ?? (_distanceUnits = new ObservableCollection<TDUnitItem>(new TDUnitItem[] {
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Miles),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Kilometers),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Centimeters),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_DecimalDegrees),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Decimeters),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Feet),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Inches),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Meters),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_NauticalMiles),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Yards)
                }));
            }
        }

        public static ObservableCollection<TDUnitItem> TimeUnits
        {
            get
            {
                // Static and built once; Minutes is the entry the measure units row falls back to
                // for time.
                return _timeUnits ?? (_timeUnits = new ObservableCollection<TDUnitItem>(new TDUnitItem[] {
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Minutes),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Days),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Hours),
                    new TDUnitItem(ETDMeasureUnits.esriTDMeasureUnits_Seconds)
                }));
            }
        }

        internal DistancePropertyDistanceTypeViewModel(ActiveLevelSettingsDistanceParametersPageViewModel parentVM) : base(LocalResources.ActiveLevelSettingsDialogViewRes.DistanceParametersDistanceTypeCaption)
        {
            _parentVM = parentVM;
        }

        internal void UpdateAvailableDistanceTypes(string networkDatasourcePath, bool setDefaultDistanceType = true)
        {            
            // Starts the reload without awaiting it; the part before the first await runs at once,
            // so the parent is marked busy before this returns.
            DistanceTypesUpdate = _UpdateAvailableDistanceTypes(networkDatasourcePath, setDefaultDistanceType);
        }

        /// <summary>
        /// A non-empty path is decoded and its travel modes loaded: Item1 supplies the items and
        /// Item2 the default name, and any exception clears the list. A straight-line item is then
        /// put first. When setDefaultDistanceType is true and the current choice is not in the list
        /// by name, the default mode is chosen, or the straight-line item when no name matches.
        /// </summary>
        internal async Task _UpdateAvailableDistanceTypes(string networkDatasourcePath, bool setDefaultDistanceType = true)
        {
            _parentVM.IsBusy = true;
            string defaultDistanceType = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(networkDatasourcePath))
                {
                    networkDatasourcePath = DecodeNetworkString(networkDatasourcePath);
                    var travelModes = await NetworkDatasetUtils.GetCIMTravelModesAsync(networkDatasourcePath);
                    AvailableDistanceTypes = new ObservableCollection<DistanceTypeItem>(travelModes.Item1.Select(x => new DistanceTypeItem(x)));
                    defaultDistanceType = travelModes.Item2;
                }
            }
            catch
            {
                AvailableDistanceTypes.Clear();
            }
            AvailableDistanceTypes.Insert(0, new DistanceTypeItem()); //straight line
            if (setDefaultDistanceType)
            {
                if (!AvailableDistanceTypes.Contains(DistanceType))
                {
                    DistanceType = AvailableDistanceTypes.FirstOrDefault(x => x.Name == defaultDistanceType) ?? AvailableDistanceTypes[0];
                }
            }
            // Reached only after the catch, so a failed load still clears the busy state.
            _parentVM.IsBusy = false;
        }

        /// <summary>
        /// Text after the "BALocal:" prefix is handed to the helper service, which returns the
        /// street network path; for example "BALocal:abc" calls GetStreetNetworkPath("abc"). Any
        /// other text is returned unchanged.
        /// </summary>
        private string DecodeNetworkString(string networkString)
        {           
            int idx = networkString.IndexOf("BALocal:");
            if (idx >= 0)
            {
                string guid = networkString.Substring(idx + "BALocal:".Length);
                return BATDHelperService.GetStreetNetworkPath(guid);
            }
            return networkString;
        }

        /// <summary>
        /// Replaces the list on the parent's measure units row, whose setter then picks a matching
        /// unit.
        /// </summary>
        private void UpdateAvailableMeasureUnits()
        {
            if (_distanceType == null) return;
            if (_distanceType.IsTimeBased)
            {
                _parentVM.MeasureUnitsProp.AvailableMeasureUnits = TimeUnits;
            }
            else
            {
                _parentVM.MeasureUnitsProp.AvailableMeasureUnits = DistanceUnits;
            }
        }
    }

    public class DistancePropertyMeasureUnitsViewModel : NamedPropertryViewModel
    {
        private TDUnitItem _unitItem;
        private ObservableCollection<TDUnitItem> _availableMeasureUnits = new ObservableCollection<TDUnitItem>();

        public TDUnitItem Unit
        {
            get
            {
                return _unitItem;
            }
            set
            {
                if (SetProperty(ref _unitItem, value))
                {
                    IsDirty = true;
                }
            }
        }

        public ObservableCollection<TDUnitItem> AvailableMeasureUnits
        {
            get
            {
                return _availableMeasureUnits;
            }
            set
            {
                // When the list changes and the current unit is not in it, the first Miles or
                // Minutes entry is chosen; for example, a switch from Kilometers to the time list
                // selects Minutes. A list with neither leaves Unit null.
                if (SetProperty(ref _availableMeasureUnits, value) && !_availableMeasureUnits.Contains(Unit))
                {
                    Unit = _availableMeasureUnits.FirstOrDefault(u => u.Unit == ETDMeasureUnits.esriTDMeasureUnits_Miles || u.Unit == ETDMeasureUnits.esriTDMeasureUnits_Minutes);
                }                
            }
        }

        internal DistancePropertyMeasureUnitsViewModel() : base(LocalResources.ActiveLevelSettingsDialogViewRes.DistanceParametersMeasureUnitsCaption)
        {
        }
    }

    public class DistancePropertyNetworkDatasetViewModel : NamedPropertryViewModel
    {
        private string _networkDatasetPath;
        private RelayCommand _selectNetworkDatasetCommand;
        private ActiveLevelSettingsDistanceParametersPageViewModel _parentVM;

        public string NetworkDatasetPath
        {
            get
            {
                return _networkDatasetPath;
            }
            set
            {
                if(SetProperty(ref _networkDatasetPath, value))
                {
                    if (value != null)
                    {
                        // The parent's IsInitialized is passed as setDefaultDistanceType, so a
                        // default distance type is picked only after the page has loaded and not
                        // while the stored settings are being restored.
                        _parentVM.DistanceTypeProp.UpdateAvailableDistanceTypes(value, _parentVM.IsInitialized);
                        // Validation has to wait for the reload, because the error check counts
                        // the reloaded distance types.
                        _parentVM.DistanceTypeProp.DistanceTypesUpdate.ContinueWith((t) => ValidateProperty(nameof(NetworkDatasetPath)));
                        IsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// An empty path is valid; a list holding only the straight-line item means the dataset
        /// gave no travel modes and is reported as an error.
        /// </summary>
        protected override string GetErrorMessage(string propertyName)
        {
            if(propertyName == nameof(NetworkDatasetPath))
            {
                if (string.IsNullOrEmpty(NetworkDatasetPath))
                {
                    return string.Empty;
                }
                if (_parentVM.DistanceTypeProp.AvailableDistanceTypes.Count == 1)
                {
                    return LocalResources.ActiveLevelSettingsDialogViewRes.NoTravelModesError;
                }
            }
            return string.Empty;
        }

        public ICommand SelectNetworkDatasetCommand
        {
            get
            {

                // Opens a single-select browse dialog filtered to network datasets; cancelling or
                // picking nothing leaves the current path unchanged.
                return _selectNetworkDatasetCommand ?? (_selectNetworkDatasetCommand = new RelayCommand(() =>
                {
                    var bd = new BrowseEnvironment("esri_browseDialogFilters_geodatabaseItems_networkDataset");
                    bd.IsMultipleSelect = false;
                    BrowseDialog.ShowDialog(bd);
                    var path = bd.SelectedItems?.FirstOrDefault()?.Path;
                    if (!string.IsNullOrEmpty(path))
                    {
                        NetworkDatasetPath = path;
                    }
                }, () => { return true; }));
            }

        }

        internal DistancePropertyNetworkDatasetViewModel(ActiveLevelSettingsDistanceParametersPageViewModel parentVM) : base(LocalResources.ActiveLevelSettingsDialogViewRes.DistanceParametersNetworkDatasetCaption)
        {
            _parentVM = parentVM;
        }
    }
}
