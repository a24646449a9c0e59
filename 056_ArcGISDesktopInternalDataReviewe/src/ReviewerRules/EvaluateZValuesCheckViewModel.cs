/*
 * Backs the settings panel for a rule that evaluates Z values, keeping a unit choice, an
 * evaluation goal and three elevation limits in sync with the string dictionary CheckParameters.
 * Limits are stored in a base unit and converted through the selected UnitVM on every read and
 * write, so switching units changes only the displayed numbers. The constructor reads the saved
 * parameters, normalises them and writes them back. After asynchronous initialisation, a
 * PropertyChanged handler keeps the unit and limit entries current. Validation adds a required
 * evaluation goal to the base checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class EvaluateZValuesCheckViewModel : BaseCheckViewModel
    {
        /// <summary>
        /// Built once and shared by all instances. The tree is nested through collection
        /// initializers, and the filter types decide how the levels combine.
        /// </summary>
        private static IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return
              new RunDataCheckBasicFilter()
              {
                new HasVCSFilter()
                {
                  new ZAwareFilter()
                  {
                    new PolygonFilter(),
                    new LineFilter(),
                    new PointFilter()
                  }
                }
              };
        }

        /// <summary>
        /// Read-only and shared, and the first entry is the default unit. The list holds a null
        /// entry, so lookups use unit?.Key. Factors for the other units come from
        /// LinearUnit.CreateLinearUnit.
        /// </summary>
        public static IEnumerable<UnitVM> UnitList { get; } = new List<UnitVM>()
        {
            new UnitVM(ReviewerRulesRes.UnitMeter, "meter", 1),
            null,
            new UnitVM(ReviewerRulesRes.UnitFeet, "foot", LinearUnit.CreateLinearUnit(9002).ConversionFactor),
            new UnitVM(ReviewerRulesRes.UnitUSFeet, "foot_us", LinearUnit.CreateLinearUnit(9003).ConversionFactor)
        }.AsReadOnly();

        private UnitVM _selectedUnit;
        public UnitVM SelectedUnit
        {
            get => _selectedUnit;
            set
            {
                // Only a real change re-raises the limit properties, because their getters convert
                // the unchanged stored values into the new unit.
                if (SetProperty(ref _selectedUnit, value, nameof(SelectedUnit)))
                {
                    NotifyPropertyChanged(nameof(ValueLimit));
                    NotifyPropertyChanged(nameof(UpperLimit));
                    NotifyPropertyChanged(nameof(LowerLimit));
                }
            }
        }

        private string _evaluationGoal;
        public string EvaluationGoal
        {
            get => _evaluationGoal;
            set
            {
                // Raising SelectedUnit here lets the PropertyChanged handler, once subscribed,
                // rewrite the unit and limit entries whenever the goal changes.
                if (SetProperty(ref _evaluationGoal, value, nameof(EvaluationGoal)))
                {
                    CheckParameters["evaluationgoal"] = _evaluationGoal;
                    NotifyPropertyChanged(nameof(SelectedUnit));
                }
            }
        }

        private double _valueLimitMeters;
        public double ValueLimit
        {
            // With no unit selected, the stored value is returned unconverted, and the setter
            // likewise stores the raw value.
            get => _selectedUnit?.ConvertFromBase(_valueLimitMeters) ?? _valueLimitMeters;
            set => SetProperty(ref _valueLimitMeters, _selectedUnit?.ConvertToBase(value) ?? value, nameof(ValueLimit));
        }

        private double _upperLimitMeters;
        public double UpperLimit
        {
            get => _selectedUnit?.ConvertFromBase(_upperLimitMeters) ?? _upperLimitMeters;
            set => SetProperty(ref _upperLimitMeters, _selectedUnit?.ConvertToBase(value) ?? value, nameof(UpperLimit));
        }

        private double _lowerLimitMeters;
        public double LowerLimit
        {
            get => _selectedUnit?.ConvertFromBase(_lowerLimitMeters) ?? _lowerLimitMeters;
            set => SetProperty(ref _lowerLimitMeters, _selectedUnit?.ConvertToBase(value) ?? value, nameof(LowerLimit));
        }

        private bool _evaluationGoalHasError;
        public bool EvaluationGoalHasError
        {
            get => _evaluationGoalHasError;
            set
            {
                // NotifyErrorChanged runs on every assignment, even when the value is unchanged.
                SetProperty(ref _evaluationGoalHasError, value);
                NotifyErrorChanged();
            }
        }

        public EvaluateZValuesCheckViewModel(
          RunDataCheckRule rule,
          MapViewInternal mapView)
          : base(
              rule,
              ReviewerRuleType.EvaluateZValues,
              mapView)
        {
            // Matches the saved "unit" key case-insensitively. A missing or unknown key falls back
            // to the first entry.
            _selectedUnit = UnitList.FirstOrDefault(unit => string.Equals(unit?.Key, CheckParameters.GetValueOrDefault("unit"), StringComparison.OrdinalIgnoreCase))
                            ?? UnitList.FirstOrDefault();
            CheckParameters["unit"] = _selectedUnit.Key;
            _evaluationGoal = CheckParameters.GetValueOrDefault("evaluationgoal");
            CheckParameters["evaluationgoal"] = _evaluationGoal;

            // Commas become dots before invariant parsing, so "2,5" reads as 2.5. Missing or
            // unparsable text leaves the stored limit at 0, which is then written back as "0". The
            // saved number is taken to be in the selected unit.
            if (double.TryParse(CheckParameters.GetValueOrDefault("elevationvaluelimit")?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double valueLimit))
            {
                _valueLimitMeters = _selectedUnit.ConvertToBase(valueLimit);
            }
            // Writes the value back in the selected unit with invariant formatting, so the
            // dictionary holds a dot-decimal string.
            CheckParameters["elevationvaluelimit"] = ValueLimit.ToString(CultureInfo.InvariantCulture);

            if (double.TryParse(CheckParameters.GetValueOrDefault("elevationupperlimit")?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double upperLimit))
            {
                _upperLimitMeters = _selectedUnit.ConvertToBase(upperLimit);
            }
            CheckParameters["elevationupperlimit"] = UpperLimit.ToString(CultureInfo.InvariantCulture);

            if (double.TryParse(CheckParameters.GetValueOrDefault("elevationlowerlimit")?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double lowerLimit))
            {
                _lowerLimitMeters = _selectedUnit.ConvertToBase(lowerLimit);
            }
            CheckParameters["elevationlowerlimit"] = LowerLimit.ToString(CultureInfo.InvariantCulture);

            // Not awaited, so the constructor returns before initialisation finishes, which is why
            // it writes CheckParameters itself.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async System.Threading.Tasks.Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // Subscribed only after base initialisation, so the handler does not mirror earlier
            // changes into CheckParameters.
            PropertyChanged += EvaluateZValuesCheckViewModel_PropertyChanged;
            SetInitialized();
        }

        private void EvaluateZValuesCheckViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedUnit) ||
                e.PropertyName == nameof(ValueLimit) ||
                e.PropertyName == nameof(UpperLimit) ||
                e.PropertyName == nameof(LowerLimit))
            {
                // A change to any one of the four properties refreshes all four entries, and a
                // null unit is stored as an empty string.
                CheckParameters["unit"] = _selectedUnit?.Key ?? "";
                CheckParameters["elevationvaluelimit"] = ValueLimit.ToString(CultureInfo.InvariantCulture);
                CheckParameters["elevationupperlimit"] = UpperLimit.ToString(CultureInfo.InvariantCulture);
                CheckParameters["elevationlowerlimit"] = LowerLimit.ToString(CultureInfo.InvariantCulture);
            }
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter
        {
            get
            {
                return _ruleResourceFilter;
            }
        }

        /// <summary>
        /// An empty goal makes the rule invalid even when EvaluationGoalHasError is false.
        /// </summary>
        public override bool HasError => base.HasError || string.IsNullOrEmpty(EvaluationGoal) || EvaluationGoalHasError;

        /// <summary>
        /// Only EvaluationGoal gets its own message, and only while it is empty. Every other
        /// column, and a filled goal, defers to the base indexer.
        /// </summary>
        public override string this[string columnName] => columnName switch
        {
            nameof(EvaluationGoal) when !string.IsNullOrEmpty(EvaluationGoal) => base[columnName],
            nameof(EvaluationGoal) => "Evaluation goal is not selected",
            _ => base[columnName],
        };
    }
}
