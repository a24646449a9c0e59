/*
 * Edits the parameters of a polyline length check. The constructor reads the geometry, goal, unit
 * and limit strings from CheckParameters, converts each parsed limit into base units with the
 * selected unit, and then starts asynchronous initialization without awaiting it. Limits are
 * stored in base units and are converted to the selected unit only when read or written through
 * their properties, so switching units changes the displayed numbers but not the stored lengths.
 * After initialization, a PropertyChanged handler writes every parameter back into CheckParameters
 * whenever an editable property changes. The same handler refreshes the layer's XY tolerance,
 * shown as MinimumLimit, when the selected map layer changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class EvaluatePolylineLengthCheckViewModel : BaseCheckViewModel
    {
        private string _evaluationGeometry;
        private UnitVM _selectedLinearUnit;
        /// <summary>
        /// The three limit fields hold values in base units; only the ValueLimit, UpperLimit and
        /// LowerLimit properties convert them to and from the selected unit.
        /// </summary>
        private double _valueLimit;
        private double _upperLimit;
        private double _lowerLimit;
        private string _selectedEvaluationGoalKey;

        public EvaluatePolylineLengthCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.EvaluatePolylineLengthCheck, mapView)
        {
            // The geometry falls back to "polyline" when its key is absent, while the goal key may
            // stay null, which HasError and the indexer then report.
            _evaluationGeometry = CheckParameters.GetValueOrDefault("polylineevaluationgeometry", "polyline");
            _selectedEvaluationGoalKey = CheckParameters.GetValueOrDefault("evaluationgoal");
            var unitValue = CheckParameters.GetValueOrDefault("unit");
            // Null entries and entries with a null key are skipped. When no key equals the stored
            // unit, including when no unit is stored, the first linear unit is used, and First
            // throws if the list is empty.
            _selectedLinearUnit = ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x => x?.Key?.Equals(unitValue) == true, ReviewerRulesUtilities.LinearUnits.First());

            // Commas are turned into dots before invariant parsing, so "1,5" is read as 1.5. A
            // missing or unparsable value leaves the limit at 0, and the same holds for the upper
            // and lower limits below.
            if (double.TryParse(CheckParameters.GetValueOrDefault("polylineevaluationvaluelimit")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture,
                out var res))
            {
                _valueLimit = ConversionExtensions.ConvertToBase(_selectedLinearUnit, res);
            }

            if (double.TryParse(CheckParameters.GetValueOrDefault("polylineevaluationupperlimit")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture,
                out res))
            {
                _upperLimit = ConversionExtensions.ConvertToBase(_selectedLinearUnit, res);
            }

            if (double.TryParse(CheckParameters.GetValueOrDefault("polylineevaluationlowerlimit")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture,
                out res))
            {
                _lowerLimit = ConversionExtensions.ConvertToBase(_selectedLinearUnit, res);
            }

            // The constructor returns before initialization finishes, so the tolerance lookup and
            // the write-back handler are set up only after the awaited base initialization
            // completes.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        public string EvaluationGeometry
        {
            get => _evaluationGeometry;
            set => SetProperty(ref _evaluationGeometry, value);
        }
        public string SelectedEvaluationGoalKey
        {
            get => _selectedEvaluationGoalKey;
            set => SetProperty(ref _selectedEvaluationGoalKey, value);
        }

        public UnitVM SelectedLinearUnit
        {
            get => _selectedLinearUnit;
            // The base-unit limits are saved before the unit change and restored after the
            // MinimumLimit notification, so any limit writes triggered in between are undone and
            // the stored lengths stay fixed. The three notifications then let listeners re-read
            // the limits converted into the new unit.
            set
            {
                var oldValueLimit = _valueLimit;
                var oldUpperLimit = _upperLimit;
                var oldLowerLimit = _lowerLimit;
                SetProperty(ref _selectedLinearUnit, value);
                NotifyPropertyChanged(nameof(MinimumLimit));
                _valueLimit = oldValueLimit;
                _upperLimit = oldUpperLimit;
                _lowerLimit = oldLowerLimit;
                NotifyPropertyChanged(nameof(ValueLimit));
                NotifyPropertyChanged(nameof(UpperLimit));
                NotifyPropertyChanged(nameof(LowerLimit));
            }
        }
        public double ValueLimit
        {
            get => ConversionExtensions.ConvertFromBase(_selectedLinearUnit, _valueLimit);
            set => SetProperty(ref _valueLimit, ConversionExtensions.ConvertToBase(_selectedLinearUnit, value));
        }
        public double UpperLimit
        {
            get => ConversionExtensions.ConvertFromBase(_selectedLinearUnit, _upperLimit);
            set => SetProperty(ref _upperLimit, ConversionExtensions.ConvertToBase(_selectedLinearUnit, value));
        }

        public double LowerLimit
        {
            get => ConversionExtensions.ConvertFromBase(_selectedLinearUnit, _lowerLimit);
            set => SetProperty(ref _lowerLimit, ConversionExtensions.ConvertToBase(_selectedLinearUnit, value));
        }

        /// <summary>
        /// Gives the layer's XY tolerance in the selected unit, and reads as 0 until the tolerance
        /// has been fetched.
        /// </summary>
        public double MinimumLimit => ConversionExtensions.ConvertFromBase(SelectedLinearUnit, _toleranceXYInMeter);

        /// <summary>
        /// Restricts the check to line resources; the filter is built once into the static field
        /// below and shared by every instance.
        /// </summary>
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter
            {
                new LineFilter(),
            };
        }
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        /// <summary>
        /// Steps run in a fixed order: base initialization, a tolerance fetch if a layer is already
        /// selected, subscription of the write-back handler, then SetInitialized. Property changes
        /// raised before the subscription are therefore not mirrored into CheckParameters.
        /// </summary>
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            if (SelectedMapLayer != null)
            {
                await SelectedMapLayerUpdated();
            }
            PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(EvaluationGeometry):
                    case nameof(SelectedEvaluationGoalKey):
                    case nameof(SelectedLinearUnit):
                    case nameof(ValueLimit):
                    case nameof(UpperLimit):
                    case nameof(LowerLimit):
                        // Any of these changes rewrites every parameter, not only the one that
                        // changed.
                        CheckParameters["polylineevaluationgeometry"] = _evaluationGeometry;
                        CheckParameters["evaluationgoal"] = _selectedEvaluationGoalKey;
                        // A single-value goal keeps ValueLimit and sets both range limits to "-1",
                        // and any other goal does the reverse. Limits are written through the
                        // properties, so they are in the selected unit with invariant formatting,
                        // e.g. 2.5 becomes "2.5", matching how the constructor parses them back
                        // with the stored unit.
                        if (ReviewerRulesUtilities.IsSingleDefaultEvaluateCheckParameter(_selectedEvaluationGoalKey))
                        {
                            CheckParameters["polylineevaluationvaluelimit"] = ValueLimit.ToString(CultureInfo.InvariantCulture);
                            CheckParameters["polylineevaluationupperlimit"] = "-1";
                            CheckParameters["polylineevaluationlowerlimit"] = "-1";
                        }
                        else
                        {
                            CheckParameters["polylineevaluationvaluelimit"] = "-1";
                            CheckParameters["polylineevaluationupperlimit"] = UpperLimit.ToString(CultureInfo.InvariantCulture);
                            CheckParameters["polylineevaluationlowerlimit"] = LowerLimit.ToString(CultureInfo.InvariantCulture);
                        }

                        CheckParameters["unit"] = _selectedLinearUnit?.Key ?? "";
                        break;
                    case nameof(SelectedMapLayer):
                        // The tolerance fetch is started without awaiting, so the handler returns
                        // at once.
                        Utilities.Utilities.SafeNotAwait(SelectedMapLayerUpdated());
                        break;
                }
            };
            // Looks up the XY tolerance of the selected layer, passing null when it is not a
            // Layer, and then notifies MinimumLimit and HasError. Any exception is traced and
            // swallowed, which leaves the previous tolerance in place.
            async Task SelectedMapLayerUpdated()
            {
                try
                {
                    _toleranceXYInMeter = await ReviewerRulesUtilities.GetToleranceXYInMeters(SelectedMapLayer as ArcGIS.Desktop.Mapping.Layer);
                    NotifyPropertyChanged(() => MinimumLimit);
                    NotifyPropertyChanged(() => HasError);
                }
                catch (Exception e)
                {
                    Utilities.Utilities.TraceException(e);
                }
            }

            SetInitialized();
        }
        private bool _hasErrorEvaluateProps;
        public bool HasErrorEvaluateProps
        {
            get => _hasErrorEvaluateProps;
            set
            {
                // Besides the property notification, the setter also calls NotifyErrorChanged.
                SetProperty(ref _hasErrorEvaluateProps, value);
                NotifyErrorChanged();
            }
        }
        /// <summary>
        /// An error is reported while no goal is selected, while HasErrorEvaluateProps is set, or
        /// whenever the base reports one.
        /// </summary>
        public override bool HasError => string.IsNullOrEmpty(SelectedEvaluationGoalKey) || HasErrorEvaluateProps || base.HasError;
        public override string Error => base.Error;
        /// <summary>
        /// Only SelectedEvaluationGoalKey is validated here, returning null when a goal is set and
        /// a message otherwise; every other column is delegated to the base.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName != nameof(SelectedEvaluationGoalKey))
                {
                    return base[columnName];
                }
                if (!string.IsNullOrEmpty(SelectedEvaluationGoalKey))
                {
                    return null;
                }
                return "Evaluation Goal is not selected";
            }
        }

        /// <summary>
        /// Set by SelectedMapLayerUpdated and read only by MinimumLimit; it stays 0 until the first
        /// successful fetch.
        /// </summary>
        private double _toleranceXYInMeter;
    }
}
