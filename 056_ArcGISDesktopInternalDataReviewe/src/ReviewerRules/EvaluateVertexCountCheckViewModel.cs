/*
 * Edits the parameters of a vertex count check for line or polygon layers. The constructor matches
 * the stored evaluation goal to one of the default compare operators and parses the three integer
 * limits, writing a default of 1 back to CheckParameters for any limit that is missing or invalid.
 * Each property setter then stores its value, rewrites all check parameters through
 * SetCheckParameters and notifies HasError. Validation requires a compare operator and also
 * honours the HasValidationErrors flag.
 */
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class EvaluateVertexCountCheckViewModel : BaseCheckViewModel
    {
        private EvaluateCheckParameterViewModel _selectedCompareOperator;
        private int _vertexCountUpperLimit;
        private int _vertexCountValueLimit;
        private int _vertexCountLowerLimit;
        private bool _hasValidationErrors;

        public EvaluateVertexCountCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, rule.RuleType, mapView)
        {
            // Keys are compared with an invariant-culture string comparer. When nothing matches,
            // including when no goal is stored, the operator stays null and HasError is true.
            _selectedCompareOperator = ReviewerRulesUtilities.DefaultEvaluateCheckParameters.FirstOrDefault(x =>
                System.StringComparer.InvariantCulture.Equals(x.Key, CheckParameters.GetValueOrDefault("evaluationgoal")));

            // A missing or non-integer value becomes 1 and is written back, e.g. "abc" is stored
            // as "1". A stored "-1" left by the other goal mode parses successfully and is kept as
            // -1.
            if (!int.TryParse(CheckParameters.GetValueOrDefault("vertexcountvaluelimit"),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out _vertexCountValueLimit))
            {
                _vertexCountValueLimit = 1;
                CheckParameters["vertexcountvaluelimit"] = _vertexCountValueLimit.ToString(CultureInfo.InvariantCulture);
            }

            if (!int.TryParse(CheckParameters.GetValueOrDefault("vertexcountlowerlimit"),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out _vertexCountLowerLimit))
            {
                _vertexCountLowerLimit = 1;
                CheckParameters["vertexcountlowerlimit"] = _vertexCountLowerLimit.ToString(CultureInfo.InvariantCulture);
            }

            if (!int.TryParse(CheckParameters.GetValueOrDefault("vertexcountupperlimit"),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out _vertexCountUpperLimit))
            {
                _vertexCountUpperLimit = 1;
                CheckParameters["vertexcountupperlimit"] = _vertexCountUpperLimit.ToString(CultureInfo.InvariantCulture);
            }

            // Initialization runs without being awaited, and HasError is notified right away
            // without waiting for it.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

            NotifyPropertyChanged(() => HasError);
        }

        /// <summary>
        /// Accepts line and polygon resources; the filter is built once into the shared static
        /// field below.
        /// </summary>
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var runDataCheckBasicFilter = new RunDataCheckBasicFilter();
            runDataCheckBasicFilter.AddRuleResourceFilter(new LineFilter());
            runDataCheckBasicFilter.AddRuleResourceFilter(new PolygonFilter());

            return runDataCheckBasicFilter;
        }

        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        /// <summary>
        /// Nothing beyond base initialization is needed before the view model is marked
        /// initialized.
        /// </summary>
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            SetInitialized();
        }

        /// <summary>
        /// This setter and the three limit setters below share one order: store the value, rewrite
        /// all parameters, then notify HasError, so CheckParameters reflects the latest edit.
        /// </summary>
        public EvaluateCheckParameterViewModel SelectedCompareOperator
        {
            get => _selectedCompareOperator;
            set
            {
                SetProperty(ref _selectedCompareOperator, value);
                SetCheckParameters();
                NotifyPropertyChanged(nameof(HasError));
            }
        }
        public int VertexCountValueLimit
        {
            get => _vertexCountValueLimit;
            set
            {
                SetProperty(ref _vertexCountValueLimit, value);
                SetCheckParameters();
                NotifyPropertyChanged(nameof(HasError));
            }
        }
        public int VertexCountLowerLimit
        {
            get => _vertexCountLowerLimit;
            set
            {
                SetProperty(ref _vertexCountLowerLimit, value);
                SetCheckParameters();
                NotifyPropertyChanged(nameof(HasError));
            }
        }
        public int VertexCountUpperLimit
        {
            get => _vertexCountUpperLimit;
            set
            {
                SetProperty(ref _vertexCountUpperLimit, value);
                SetCheckParameters();
                NotifyPropertyChanged(nameof(HasError));
            }
        }
        /// <summary>
        /// Setting this flag only feeds HasError and leaves CheckParameters untouched.
        /// </summary>
        public bool HasValidationErrors
        {
            get => _hasValidationErrors;
            set
            {
                SetProperty(ref _hasValidationErrors, value);
                NotifyPropertyChanged(nameof(HasError));
            }
        }

        public override bool HasError => base.HasError || SelectedCompareOperator == null || HasValidationErrors;
        /// <summary>
        /// The operator column yields "Required" while no operator is selected and otherwise defers
        /// to the base, as every other column does.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedCompareOperator))
                {
                    if (SelectedCompareOperator != null)
                    {
                        return base[columnName];
                    }
                    return "Required";
                }
                return base[columnName];
            }
        }

        /// <summary>
        /// Rewrites all four parameters. A single-value operator keeps the value limit and stores
        /// "-1" for both range limits, while any other operator, and a null one, stores the range
        /// limits and "-1" for the value limit. With no operator the goal is stored as null. Values
        /// loaded by the constructor are not rewritten this way until one of the setters runs.
        /// </summary>
        private void SetCheckParameters()
        {
            CheckParameters["evaluationgoal"] = _selectedCompareOperator?.Key.ToString();
            if (_selectedCompareOperator?.IsSingleValue == true)
            {
                CheckParameters["vertexcountvaluelimit"] = _vertexCountValueLimit.ToString(CultureInfo.InvariantCulture);
                CheckParameters["vertexcountlowerlimit"] = "-1";
                CheckParameters["vertexcountupperlimit"] = "-1";
            }
            else
            {
                CheckParameters["vertexcountvaluelimit"] = "-1";
                CheckParameters["vertexcountlowerlimit"] = _vertexCountLowerLimit.ToString(CultureInfo.InvariantCulture);
                CheckParameters["vertexcountupperlimit"] = _vertexCountUpperLimit.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
