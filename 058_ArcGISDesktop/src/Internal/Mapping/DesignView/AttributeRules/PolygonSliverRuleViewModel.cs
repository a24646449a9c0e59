/*
 * Edits the settings of a polygon sliver reviewer rule: a thinness ratio, a maximum area and an
 * area unit. Every constructor fills the fixed area-unit list, picks a starting unit from the
 * source table's tolerance unit, and writes all values into the CheckParameters dictionary.
 * Constructors that load an existing rule then read back the saved values. Property setters
 * validate their input, keep the dictionary in step and raise the change notifications that drive
 * IsRuleValid. When the pane loads, a command fills in the rule's script expression.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    using ArcGIS.Core.Data;
    using ArcGIS.Core.Geometry;
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Internal.DesktopService;
    using ArcGIS.Desktop.Internal.Framework.Utilities;
    using ArcGIS.Desktop.Mapping;
    using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using static ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerAttributeRulesViewModel;

    /// <summary>
    /// The view model for PolygonSliverAttributeRule.
    /// </summary>
    internal class PolygonSliverRuleViewModel : BaseReviewerAttributeRuleViewModel
    {
        /// <summary>
        /// Holds the rule's error code, the factory codes used to build the area units, and the
        /// indexes of entries in _checkParameterKeys.
        /// </summary>
        private class Const
        {
            public const int POLYGON_SLIVER_ERROR_CODE = 182;

            // area unit factory codes
            public const int HECTARES = 109401;
            public const int ACRES = 109402;
            public const int SQUARE_METERS = 109404;
            public const int SQUARE_FEET = 109405;
            public const int SQUARE_FEET_US = 109406;
            public const int SQUARE_KILOMETERS = 109414;
            public const int SQUARE_MILES = 109439;
            public const int SQUARE_YARDS = 109442;

            /// <summary>
            /// Positions in _checkParameterKeys; index 0, "InputFilters", is not referenced by this
            /// class.
            /// </summary>
            public static int thinnessRatio = 1;
            public static int maximumArea = 2;
            public static int areaUnit = 3;
            public static int ruleType = 4;
        }

        /// <summary>
        /// Key names under which values are stored in CheckParameters.Parameters and read back in
        /// LoadProperties, picked by the index fields of Const.
        /// </summary>
        private static string[] _checkParameterKeys = new string[] { "InputFilters", "thinnessratio", "maxpolygonarea", "areaunit", "ReviewerRuleType" };
        private string _scriptExpression;
        private List<AreaUnit> _areaUnits = new List<AreaUnit>();
        private AreaUnit _selectedAreaUnit;
        /// <summary>
        /// Starts at 0, so a new rule begins valid for thinness, and with the default area of 0 it
        /// needs no unit to pass IsRuleValid.
        /// </summary>
        private double? _thinnessRatio = 0;
        private double _maximumArea;

        private bool _isInitialized = false;
        private ICommand _paneLoadedCmd;

        private bool _thinnessRatioInvalid = false;
        private bool _maximumAreaInvalid = false;

        #region Public properties

        /// <summary>
        /// Gets the area units.
        /// </summary>
        /// <value>
        /// The area units.
        /// </value>
        public List<AreaUnit> AreaUnits
        {
            get
            {
                return _areaUnits;
            }
        }

        /// <summary>
        /// Gets or sets the selected area unit.
        /// </summary>
        public AreaUnit SelectedAreaUnit
        {
            get
            {
                return _selectedAreaUnit;
            }
            set
            {
                // A null unit counts as factor 1, so choosing a unit for the first time or
                // clearing it scales the area by the other factor alone.
                double oldThreshold = _selectedAreaUnit?.ConversionFactor ?? 1;
                if (SetProperty(ref _selectedAreaUnit, value, () => SelectedAreaUnit))
                {
                    SetAreaUnits(CheckParameters.Parameters, value);
                    double newThreshold = value?.ConversionFactor ?? 1;
                    if (oldThreshold > 0 && newThreshold > 0)
                    {
                        // convert old to new area units for same extent
                        _maximumArea = _maximumArea * oldThreshold / newThreshold;
                    }
                    // The field is written directly, so the MaximumArea setter and its negative
                    // check are skipped; the dictionary and the binding are therefore updated
                    // here.
                    SetMaximumArea(CheckParameters.Parameters, _maximumArea);
                    NotifyPropertyChanged(() => MaximumArea);
                }
            }
        }

        /// <summary>
        /// Gets or sets the thinness ratio, between 0 and 1.
        /// </summary>
        public double? ThinnessRatio
        {
            get
            {
                return _thinnessRatio;
            }
            set
            {
                if (SetProperty(ref _thinnessRatio, value, () => ThinnessRatio))
                {
                    // An out-of-range value such as 1.5 stays in the field and shows the error
                    // flag, but the check parameter keeps the last value that passed. A null value
                    // passes this test and is stored.
                    if (_thinnessRatio < 0 || _thinnessRatio > 1)
                    {
                        ThinnessRatioInvalid = true;
                        return;
                    }
                    ThinnessRatioInvalid = false;
                    SetThinnessRatio(CheckParameters.Parameters, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum area, in the selected spatial units.
        /// </summary>
        public double MaximumArea
        {
            get
            {
                return _maximumArea;
            }
            set
            {
                if (SetProperty(ref _maximumArea, value, () => MaximumArea))
                {
                    // A negative area is kept for display but not written, so the check parameter
                    // still holds the last non-negative value.
                    if (_maximumArea < 0)
                    {
                        MaximumAreaInvalid = true;
                        return;
                    }
                    MaximumAreaInvalid = false;
                    SetMaximumArea(CheckParameters.Parameters, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets if this Rule is first time initialized
        /// </summary>
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
        }

        /// <summary>
        /// Gets or sets the pane loaded command.
        /// </summary>
        public ICommand PaneLoadedCommand
        {
            get
            {
                // Created once on first access; each pane load runs InitializeAsync, which does
                // nothing after initialization has succeeded.
                if (_paneLoadedCmd == null)
                {
                    _paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => true, true, true);
                }

                return _paneLoadedCmd;
            }
        }

        public override bool IsRuleValid
        {
            get
            {
                if (!base.IsRuleValid)
                {
                    return false;
                }

                // A null ratio is rejected here although the ThinnessRatio setter accepts it
                // without raising ThinnessRatioInvalid.
                if (!_thinnessRatio.HasValue || _thinnessRatio < 0 || _thinnessRatio > 1)
                {
                    return false;
                }

                // A unit is needed only when the area is above zero: an area of 0 with no unit
                // passes, while 5 with no unit fails.
                if (_maximumArea < 0 || (_maximumArea > 0 && _selectedAreaUnit == null))
                {
                    return false;
                }

                return true;
            }
        }
        public bool NameIsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(this.Name);
            }

            // The value assigned is ignored; setting the property only raises refresh
            // notifications for NameIsEmpty and IsRuleValid.
            set
            {
                NotifyPropertyChanged(() => this.NameIsEmpty);
                NotifyPropertyChanged(() => this.IsRuleValid);
            }
        }

        public bool ThinnessRatioInvalid
        {
            get
            {
                return _thinnessRatioInvalid;
            }
            set
            {
                if (SetProperty(ref _thinnessRatioInvalid, value, () => ThinnessRatioInvalid))
                    NotifyPropertyChanged(() => IsRuleValid);
            }
        }

        public bool MaximumAreaInvalid
        {
            get
            {
                return _maximumAreaInvalid;
            }
            set
            {
                if (SetProperty(ref _maximumAreaInvalid, value, () => MaximumAreaInvalid))
                    NotifyPropertyChanged(() => IsRuleValid);
            }
        }
        #endregion

        public PolygonSliverRuleViewModel(WorkspaceViewModel parentWorkspace, string key)
            : base(parentWorkspace, key)
        {
            // A brand-new rule gets default naming, flags and a category of -1 before the shared
            // setup steps run.
            EditState = DesignViewEditState.New;

            Name = LocalResources.ReviewerViewRes.NewPolygonSliverRuleName;
            Exclude = false;
            Batch = false;
            Severity = -1;
            AttributeRuleCategory = -1;

            SetErrorDescriptionAndNumber();
            // PopulateAreaUnits must run before LoadFeatureClassProperties and LoadProperties,
            // which look units up in _areaUnits with First and would throw on an empty list.
            PopulateAreaUnits();
            LoadFeatureClassProperties();
            // Runs after the tolerance unit has been picked, so the saved unit token matches the
            // starting selection.
            SetCheckParameters();
            // The handler is attached last, so the setup above does not mark the rule as modified.
            this.PropertyChanged += OnPropertyChanged;
        }

        public PolygonSliverRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key)
            : base(type, parentWorkspace, key)
        {
            EditState = DesignViewEditState.New;
            Name = LocalResources.ReviewerViewRes.NewPolygonSliverRuleName;
            Exclude = false;
            Batch = false;
            Severity = -1;
            // The category comes from the rule type: 6 for Constraint, 9 for Validation, otherwise
            // -1.
            AttributeRuleCategory = type == AttributeRuleType.Constraint ? 6 : type == AttributeRuleType.Validation ? 9 : -1;
            SetErrorDescriptionAndNumber();
            PopulateAreaUnits();
            LoadFeatureClassProperties();
            SetCheckParameters();
            this.PropertyChanged += OnPropertyChanged;
        }

        public PolygonSliverRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, WorkspaceViewModel parentWorkspace, string key)
            : this(type, reviewerRuleType, false, string.Empty, parentWorkspace, key)
        {
        }

        public PolygonSliverRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, bool isCompositeRule, string compositeRuleName, WorkspaceViewModel parentWorkspace, string key)
            : base(type, isCompositeRule, compositeRuleName, parentWorkspace, key)
        {
            EditState = DesignViewEditState.New;
            this.ReviewerRuleType = reviewerRuleType;
            Name = LocalResources.ReviewerViewRes.NewPolygonSliverRuleName;
            Exclude = false;
            Batch = false;
            AttributeRuleCategory = type == AttributeRuleType.Constraint ? 6 : type == AttributeRuleType.Validation ? 9 : -1;
            SetErrorDescriptionAndNumber();
            PopulateAreaUnits();
            LoadFeatureClassProperties();
            SetCheckParameters();
            this.PropertyChanged += OnPropertyChanged;
        }

        public PolygonSliverRuleViewModel(IAttributeRuleInterop interop, WorkspaceViewModel parentWorkspace, string key)
            : base(interop, parentWorkspace, key)
        {
            // An existing rule keeps the name and edit state set by the base class; only the
            // category is derived here.
            AttributeRuleCategory = Type == AttributeRuleType.Constraint ? 6 : Type == AttributeRuleType.Validation ? 9 : -1;
            PopulateAreaUnits();
            LoadFeatureClassProperties();
            SetCheckParameters();
            // Saved values are applied through the property setters after the defaults have been
            // written, so they overwrite the tolerance-based unit and the zero defaults.
            LoadProperties(interop.GetCheckParameters());
            this.PropertyChanged += OnPropertyChanged;
        }

        public PolygonSliverRuleViewModel(AttributeRule attributeRule, WorkspaceViewModel parentWorkspace, string key)
            : base(attributeRule, parentWorkspace, key)
        {
            AttributeRuleCategory = Type == AttributeRuleType.Constraint ? 6 : Type == AttributeRuleType.Validation ? 9 : -1;
            PopulateAreaUnits();
            LoadFeatureClassProperties();
            SetCheckParameters();
            LoadProperties(attributeRule.CheckParameters);
            this.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            // Base-class properties are ignored, apart from Name and the four trigger and filter
            // properties, so they neither refresh validity nor change EditState.
            if (!propertyName.Equals("Name") && !propertyName.Equals("Insert") && !propertyName.Equals("Update")
                && !propertyName.Equals("Delete") && !propertyName.Equals("Filter") && this.IsBaseProperty(propertyName))
            {
                return;
            }

            switch (propertyName)
            {
                case "Name":
                    NotifyPropertyChanged(() => this.NameIsEmpty);
                    // Returns early, so a change to Name alone does not move EditState to Modified
                    // here.
                    return;
                case "ThinnessRatio":
                    NotifyPropertyChanged(() => this.IsRuleValid);
                    NotifyPropertyChanged(() => this.ThinnessRatioInvalid);
                    break;
                case "MaximumArea":
                    NotifyPropertyChanged(() => this.IsRuleValid);
                    NotifyPropertyChanged(() => this.MaximumAreaInvalid);
                    break;
                case "SelectedAreaUnit":
                    NotifyPropertyChanged(() => this.IsRuleValid);
                    break;
                case "Insert":
                case "Update":
                case "Delete":
                case "Filter":
                    NotifyPropertyChanged(() => this.IsRuleValid);
                    break;
            }

            // Only a rule in the None state becomes Modified; a New rule stays New.
            if (EditState == DesignViewEditState.None) EditState = DesignViewEditState.Modified;
        }

        private async Task InitializeAsync()
        {
            if (!IsInitialized)
            {
                // The script is fetched only once and cached; later loads reuse the cached text.
                if (string.IsNullOrEmpty(_scriptExpression))
                {
                    _scriptExpression = await DesignViewUtil.GetReviewerArcadeScriptExpressionAsync(ReviewerRuleType.PolygonSliverRule, Type);
                }

                // The comparison ignores case. IsInitialized is set only when the expression is
                // replaced, so if the two already match the flag stays false and the next load
                // compares again.
                if (string.Compare(Expression, _scriptExpression, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    Expression = _scriptExpression;

                    IsInitialized = true;
                }
            }
        }

        private void LoadFeatureClassProperties()
        {
            var qpvm = RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key);
            if (qpvm != null)
            {
                var unit = qpvm.SourceTableProperties.ToleranceUnit;
                // An area tolerance unit is matched by factory code against the list; if no entry
                // matches, the selection becomes null.
                if (unit is AreaUnit a_unit)
                {
                    _selectedAreaUnit = _areaUnits.FirstOrDefault(x => x.FactoryCode == a_unit?.FactoryCode);
                }
                else
                {
                    if (qpvm.SourceTableProperties.ToleranceUnit is LinearUnit l_unit)
                    {
                        // A linear tolerance unit with one of these codes selects a fixed entry
                        // from the list. Any other code leaves the selection unchanged, which in
                        // the constructors means no unit.
                        switch (l_unit.FactoryCode)
                        {
                            case 9001:
                                _selectedAreaUnit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_METERS);
                                break;
                            case 9061:
                                _selectedAreaUnit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_FEET);
                                break;
                            case 109031:
                                _selectedAreaUnit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_KILOMETERS);
                                break;
                            case 9093:
                                _selectedAreaUnit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_MILES);
                                break;
                            case 109002:
                                _selectedAreaUnit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_YARDS);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the eight units in a fixed order that is also the order exposed by AreaUnits.
        /// Every unit code in Const appears here, so the First lookups elsewhere always find a
        /// match.
        /// </summary>
        private void PopulateAreaUnits()
        {
            var hectares = AreaUnit.CreateAreaUnit(Const.HECTARES);
            var acres = AreaUnit.CreateAreaUnit(Const.ACRES);
            var squareMeters = AreaUnit.CreateAreaUnit(Const.SQUARE_METERS);
            var squareFeet = AreaUnit.CreateAreaUnit(Const.SQUARE_FEET);
            var squareFeetUS = AreaUnit.CreateAreaUnit(Const.SQUARE_FEET_US);
            var squareKilometers = AreaUnit.CreateAreaUnit(Const.SQUARE_KILOMETERS);
            var squareMiles = AreaUnit.CreateAreaUnit(Const.SQUARE_MILES);
            var squareYards = AreaUnit.CreateAreaUnit(Const.SQUARE_YARDS);

            _areaUnits.Add(hectares);
            _areaUnits.Add(acres);
            _areaUnits.Add(squareMeters);
            _areaUnits.Add(squareFeet);
            _areaUnits.Add(squareFeetUS);
            _areaUnits.Add(squareKilometers);
            _areaUnits.Add(squareMiles);
            _areaUnits.Add(squareYards);
        }

        private void SetCheckParameters()
        {
            // Writes every key, even when a value is null, so the dictionary always holds the area
            // unit, thinness, area and rule-type entries.
            SetAreaUnits(CheckParameters.Parameters, SelectedAreaUnit);
            SetThinnessRatio(CheckParameters.Parameters, ThinnessRatio);
            SetMaximumArea(CheckParameters.Parameters, MaximumArea);
            SetRuleType(CheckParameters.Parameters, ReviewerRuleType.PolygonSliverRule);
        }

        private bool TryParseUnit(string val, out AreaUnit unit)
        {
            // The tokens are the same strings that SetAreaUnits writes, so a saved unit reads back
            // to the same list entry. The match is case-sensitive.
            switch (val)
            {
                case "hectare":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.HECTARES);
                    return true;
                case "acre":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.ACRES);
                    return true;
                case "square-meter":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_METERS);
                    return true;
                case "square-foot":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_FEET);
                    return true;
                case "square-foot-us":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_FEET_US);
                    return true;
                case "square-kilometer":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_KILOMETERS);
                    return true;
                case "square-mile":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_MILES);
                    return true;
                case "square-yard":
                    unit = _areaUnits.First(x => x.FactoryCode == Const.SQUARE_YARDS);
                    return true;
            }

            unit = null;
            return false;
        }

        private void LoadProperties(INativePropertySet properties)
        {
            // An unknown unit token leaves the current selection in place. The unit is set
            // before the area, which is saved in that unit and so is not converted.
            if (properties.GetValue(_checkParameterKeys[Const.areaUnit]) is string unit && TryParseUnit(unit, out AreaUnit selectedUnit))
            {
                SelectedAreaUnit = selectedUnit;
            }

            // Commas become dots and the text is parsed with the invariant culture, so "0,5" and
            // "0.5" both read as 0.5. A missing or unparsable value leaves the default in place.
            if (properties.GetValue(_checkParameterKeys[Const.maximumArea]) is string maximumArea && double.TryParse(maximumArea.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double areaVal))
            {
                MaximumArea = areaVal;
            }

            if (properties.GetValue(_checkParameterKeys[Const.thinnessRatio]) is string thinnessRatio && double.TryParse(thinnessRatio.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double thinnessVal))
            {
                // Set through the property, so a stored value outside 0 to 1 raises
                // ThinnessRatioInvalid instead of being discarded.
                ThinnessRatio = thinnessVal;
            }
        }

        private static void SetAreaUnits(Dictionary<string, object> properties, AreaUnit value)
        {
            string object_value = null;
            // A null unit, or one whose code is not listed, stores a null token under the area
            // unit key.
            switch (value?.FactoryCode)
            {
                case Const.HECTARES:
                    object_value = "hectare";
                    break;
                case Const.ACRES:
                    object_value = "acre";
                    break;
                case Const.SQUARE_METERS:
                    object_value = "square-meter";
                    break;
                case Const.SQUARE_FEET:
                    object_value = "square-foot";
                    break;
                case Const.SQUARE_FEET_US:
                    object_value = "square-foot-us";
                    break;
                case Const.SQUARE_KILOMETERS:
                    object_value = "square-kilometer";
                    break;
                case Const.SQUARE_MILES:
                    object_value = "square-mile";
                    break;
                case Const.SQUARE_YARDS:
                    object_value = "square-yard";
                    break;
            }

            properties[_checkParameterKeys[Const.areaUnit]] = object_value;
        }

        private static void SetThinnessRatio(Dictionary<string, object> properties, double? value)
        {
            properties[_checkParameterKeys[Const.thinnessRatio]] = value;
        }

        private static void SetMaximumArea(Dictionary<string, object> properties, double value)
        {
            properties[_checkParameterKeys[Const.maximumArea]] = value;
        }

        private static void SetRuleType(Dictionary<string, object> properties, ReviewerRuleType value)
        {
            // The rule type is stored as its integer value, not as the enum.
            properties[_checkParameterKeys[Const.ruleType]] = (int)value;
        }

        private void SetErrorDescriptionAndNumber()
        {
            // Every constructor that creates a new rule sets the fixed sliver error code and the
            // localized message.
            ErrorNumber = Const.POLYGON_SLIVER_ERROR_CODE;
            ErrorMessage = LocalResources.ReviewerViewRes.PolygonSliverRuleErrorMessage;
        }
    }
}
