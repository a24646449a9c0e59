/*
 * Backs the editor for a rule that checks how many parts a line or polygon feature has, keeping
 * the bound properties and the rule's string CheckParameters in step. The constructor reads the
 * comparison goal and three integer limits from CheckParameters and writes a default of 1 back for
 * any limit that is missing or unparsable. It then starts the inherited asynchronous
 * initialisation without awaiting it. Each property setter stores its value, rewrites every
 * part-count parameter through SetCheckParameters and re-raises HasError. Validation rests on a
 * selected comparison goal plus the HasValidationErrors flag set from outside.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class EvaluatePartCountCheckViewModel : BaseCheckViewModel
  {
    /// <summary>
    /// Combines a basic data-check filter with a line filter and a polygon filter; the result is
    /// built once and cached in the static _ruleResourceFilter field.
    /// </summary>
    internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
    {
      var resourceFilter = new RunDataCheckBasicFilter();
      resourceFilter.AddRuleResourceFilter(new LineFilter());
      resourceFilter.AddRuleResourceFilter(new PolygonFilter());
      return resourceFilter;
    }

    public EvaluatePartCountCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
      : base(rule, ReviewerRuleType.EvaluatePartCount, mapView)
    {
      // Matches the stored evaluationgoal text against each default operator's Key with an
      // invariant, case-sensitive comparison. A missing or unknown goal leaves the selection null,
      // which HasError and the indexer then report.
      _selectedCompareOperator = ReviewerRulesUtilities.DefaultEvaluateCheckParameters.FirstOrDefault(x =>
        StringComparer.InvariantCulture.Equals(x.Key, CheckParameters.GetValueOrDefault("evaluationgoal", null)));

      // A missing or non-integer limit falls back to 1 and is written back, so an absent
      // partcountvaluelimit becomes "1". Unlike SetCheckParameters, this step does not replace the
      // unused limits with -1.
      if (!int.TryParse(CheckParameters.GetValueOrDefault("partcountvaluelimit", null), CultureInfo.InvariantCulture, out _partCountValueLimit))
      {
        _partCountValueLimit = 1;
        CheckParameters["partcountvaluelimit"] = _partCountValueLimit.ToString(CultureInfo.InvariantCulture);
      }

      if (!int.TryParse(CheckParameters.GetValueOrDefault("partcountlowerlimit", null), CultureInfo.InvariantCulture, out _partCountLowerLimit))
      {
        _partCountLowerLimit = 1;
        CheckParameters["partcountlowerlimit"] = _partCountLowerLimit.ToString(CultureInfo.InvariantCulture);
      }
      if (!int.TryParse(CheckParameters.GetValueOrDefault("partcountupperlimit", null), CultureInfo.InvariantCulture, out _partCountUpperLimit))
      {
        _partCountUpperLimit = 1;
        CheckParameters["partcountupperlimit"] = _partCountUpperLimit.ToString(CultureInfo.InvariantCulture);
      }



      // The constructor does not await this, so it returns before base.InitializeAsync completes
      // and SetInitialized runs.
      ArcGIS.Desktop.Internal.DataReviewer.Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

      // Raised at once because the goal may already be unresolved, so bound error state shows
      // before any user edit.
      NotifyPropertyChanged(() => HasError);
    }

    /// <summary>
    /// Adds nothing to the base work except marking the view model initialised once that work
    /// completes.
    /// </summary>
    private protected override async Task InitializeAsync(RunDataCheckRule rule)
    {
      await base.InitializeAsync(rule);

      SetInitialized();
    }


    #region Properties

    private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

    private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

    private EvaluateCheckParameterViewModel _selectedCompareOperator;

    public EvaluateCheckParameterViewModel SelectedCompareOperator
    {
      get => _selectedCompareOperator;
      set
      {
        SetProperty(ref _selectedCompareOperator, value, () => SelectedCompareOperator);
        // Runs after every assignment, even one that leaves the value unchanged, so
        // CheckParameters is rewritten each time.
        SetCheckParameters();
        NotifyPropertyChanged(() => HasError);
      }
    }

    private int _partCountUpperLimit;
    /// <summary>
    /// Stored as a parameter only while the selected operator is single-valued; otherwise
    /// SetCheckParameters writes -1 for it.
    /// </summary>
    public int PartCountValueLimit
    {
      get => _partCountValueLimit;
      set
      {
        SetProperty(ref _partCountValueLimit, value, () => PartCountValueLimit);
        SetCheckParameters();
        NotifyPropertyChanged(() => HasError);
      }
    }

    private int _partCountValueLimit;
    /// <summary>
    /// Both bounds are stored only for range operators or when no operator is selected;
    /// single-value operators store -1 in both.
    /// </summary>
    public int PartCountLowerLimit
    {
      get => _partCountLowerLimit;
      set
      {
        SetProperty(ref _partCountLowerLimit, value, () => PartCountLowerLimit);
        SetCheckParameters();
        NotifyPropertyChanged(() => HasError);
      }
    }

    private int _partCountLowerLimit;
    public int PartCountUpperLimit
    {
      get => _partCountUpperLimit;
      set
      {
        SetProperty(ref _partCountUpperLimit, value, () => PartCountUpperLimit);
        SetCheckParameters();
        NotifyPropertyChanged(() => HasError);
      }
    }

    private bool _hasValidationErrors;

    /// <summary>
    /// Set from outside this class and read only by HasError.
    /// </summary>
    public bool HasValidationErrors
    {
      get => _hasValidationErrors;
      set
      {
        SetProperty(ref _hasValidationErrors, value, () => HasValidationErrors);
        NotifyPropertyChanged(() => HasError);
      }
    }

    #endregion // Properties

    public override bool HasError =>
      base.HasError || SelectedCompareOperator == null || HasValidationErrors;

    /// <summary>
    /// Per-property validation message: SelectedCompareOperator yields "Required" while it is null
    /// and defers to the base otherwise; every other column uses the base result.
    /// </summary>
    public override string this[string columnName]
    {
      get
      {
        if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedCompareOperator))
        {
          return SelectedCompareOperator != null
            ? base[columnName]
            : "Required";
        }

        return base[columnName];
      }
    }

    #region Private Methods

    /// <summary>
    /// Writes the full part-count parameter set from the current fields and puts "-1" in the unused
    /// limits. With a single-value operator and value limit 3 the stored limits are 3, -1, -1; with
    /// a range operator and bounds 2..5 they are -1, 2, 5. A null operator stores a null goal and
    /// takes the range branch.
    /// </summary>
    private void SetCheckParameters()
    {
      CheckParameters["evaluationgoal"] = _selectedCompareOperator?.Key.ToString();
      if (_selectedCompareOperator?.IsSingleValue == true)
      {
        CheckParameters["partcountvaluelimit"] = _partCountValueLimit.ToString(CultureInfo.InvariantCulture);
        CheckParameters["partcountlowerlimit"] = "-1";
        CheckParameters["partcountupperlimit"] = "-1";
      }
      else
      {
        CheckParameters["partcountvaluelimit"] = "-1";
        CheckParameters["partcountlowerlimit"] = _partCountLowerLimit.ToString(CultureInfo.InvariantCulture);
        CheckParameters["partcountupperlimit"] = _partCountUpperLimit.ToString(CultureInfo.InvariantCulture);
      }
    }

    #endregion Private Methods
  }
}
