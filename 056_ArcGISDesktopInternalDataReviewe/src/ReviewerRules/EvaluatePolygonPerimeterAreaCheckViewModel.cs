/*
 * Backs the editor for a polygon rule that compares area or perimeter against either a single
 * value or a lower/upper range. The constructor seeds its fields from the rule's string
 * CheckParameters, then starts the inherited asynchronous initialisation without awaiting it. Once
 * that finishes, a PropertyChanged handler becomes the one place that writes the evaluation
 * settings back to CheckParameters. A layer change refetches the XY tolerance that MinimumLimit
 * shows in the selected linear unit. Switching the linear or area unit rescales the stored limits
 * so they keep the same size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class EvaluatePolygonPerimeterAreaCheckViewModel : BaseCheckViewModel
  {
    /// <summary>
    /// Values of EvaluateType and of the polygonevaluationtype parameter; AREA is also the default
    /// when that parameter is absent.
    /// </summary>
    public const string AREA = "evaluatearea";
    public const string PERIMETER = "evaluateperimeter";
    private string _evaluateType;

    private string _evaluationGeometry;

    private UnitVM _selectedLinearUnit;

    private UnitVM _selectedAreaUnit;

    private double _valueLimit;

    private double _upperLimit;

    private double _lowerLimit;

    private bool _hasErrorEvaluateProps;

    private string _selectedEvaluationGoalKey;

    /// <summary>
    /// XY tolerance of the selected layer in metres, refreshed by SelectedMapLayerUpdated; it stays
    /// 0 until the first successful lookup.
    /// </summary>
    private double _toleranceXYInMeter;

    private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

    private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

    internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
    {
      // Adds the polygon filter to the basic data-check filter through a collection initializer;
      // the static field above caches the result.
      return new RunDataCheckBasicFilter { new PolygonFilter() };
    }

    public EvaluatePolygonPerimeterAreaCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
      : base(rule, ReviewerRuleType.EvaluatePolygonPerimeterArea, mapView)
    {
      _evaluateType = CheckParameters.GetValueOrDefault("polygonevaluationtype", AREA);
      _evaluationGeometry = CheckParameters.GetValueOrDefault("polygonevaluationgeometry", "polygon");
      _selectedEvaluationGoalKey = CheckParameters.GetValueOrDefault("evaluationgoal");
      // Commas become dots before invariant parsing, so "12,5" reads as 12.5 rather than the comma
      // acting as a group separator under NumberStyles.Any. A missing or unparsable value leaves
      // the limit at 0.
      if (double.TryParse(CheckParameters.GetValueOrDefault("polygonevaluationvaluelimit")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double valueLimit))
      {
        _valueLimit = valueLimit;
      }
      if (double.TryParse(CheckParameters.GetValueOrDefault("polygonevaluationupperlimit")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double upperLimit))
      {
        _upperLimit = upperLimit;
      }
      if (double.TryParse(CheckParameters.GetValueOrDefault("polygonevaluationlowerlimit")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double lowerLimit))
      {
        _lowerLimit = lowerLimit;
      }

      string unitValue = CheckParameters.GetValueOrDefault("unit");
      // A stored unit key that matches no entry falls back to the first unit in the list.
      _selectedLinearUnit = ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x =>
        x?.Key?.Equals(unitValue) ?? false) ?? ReviewerRulesUtilities.LinearUnits.First();

      unitValue = CheckParameters.GetValueOrDefault("areaunit");
      _selectedAreaUnit = ReviewerRulesUtilities.AreaUnits.FirstOrDefault(x =>
        x?.Key?.Equals(unitValue) ?? false) ?? ReviewerRulesUtilities.AreaUnits.First();

      // Not awaited; PropertyChanged is not hooked yet, so property changes made before
      // initialisation finishes do not touch CheckParameters.
      ArcGIS.Desktop.Internal.DataReviewer.Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
    }

    #region Properties

    public string EvaluateType
    {
      get => _evaluateType;
      set
      {
        if (SetProperty(ref _evaluateType, value, nameof(EvaluateType)))
        {
          // Area is never left paired with segments geometry: switching to area resets it to
          // polygon. MinimumLimit is re-raised because its value depends on the type.
          if (_evaluateType == AREA && _evaluationGeometry == "segments")
          {
            EvaluationGeometry = "polygon";
          }
          NotifyPropertyChanged(nameof(MinimumLimit));
        }
      }
    }

    public string EvaluationGeometry
    {
      get => _evaluationGeometry;
      set => SetProperty(ref _evaluationGeometry, value, nameof(EvaluationGeometry));
    }


    public string SelectedEvaluationGoalKey
    {
      get => _selectedEvaluationGoalKey;
      set => SetProperty(ref _selectedEvaluationGoalKey, value, nameof(SelectedEvaluationGoalKey));
    }

    public UnitVM SelectedLinearUnit
    {
      get => _selectedLinearUnit;
      set
      {
        // The old unit and limits are captured first because SetProperty overwrites the unit
        // field.
        var currentUnit = _selectedLinearUnit;
        var currentValueLimit = _valueLimit;
        var currentLowerLimit = _lowerLimit;
        var currentUpperLimit = _upperLimit;

        if (SetProperty(ref _selectedLinearUnit, value, nameof(SelectedLinearUnit)))
        {
          NotifyPropertyChanged(nameof(MinimumLimit));
          // Each limit goes from the old unit to the base unit and then to the new one, so its
          // physical size is kept; for example, 1500 in metres becomes 1.5 in kilometres. The
          // fields are set directly. After initialisation, the three notifications that follow are
          // what make OnPropertyChanged rewrite CheckParameters, including the new unit key.
          _valueLimit = _selectedLinearUnit.ConvertFromBase(currentUnit.ConvertToBase(currentValueLimit));
          _lowerLimit = _selectedLinearUnit.ConvertFromBase(currentUnit.ConvertToBase(currentLowerLimit));
          _upperLimit = _selectedLinearUnit.ConvertFromBase(currentUnit.ConvertToBase(currentUpperLimit));
          NotifyPropertyChanged(nameof(LowerLimit));
          NotifyPropertyChanged(nameof(ValueLimit));
          NotifyPropertyChanged(nameof(UpperLimit));
        }
      }
    }

    public UnitVM SelectedAreaUnit
    {
      get => _selectedAreaUnit;
      set
      {
        var currentUnit = _selectedAreaUnit;

        if (SetProperty(ref _selectedAreaUnit, value, nameof(SelectedAreaUnit)))
        {
          // Same rescaling through the base unit as the linear setter, applied to the same three
          // limits. The old values are read straight from the fields, which SetProperty does not
          // change.
          _valueLimit = _selectedAreaUnit.ConvertFromBase(currentUnit.ConvertToBase(_valueLimit));
          _lowerLimit = _selectedAreaUnit.ConvertFromBase(currentUnit.ConvertToBase(_lowerLimit));
          _upperLimit = _selectedAreaUnit.ConvertFromBase(currentUnit.ConvertToBase(_upperLimit));
          NotifyPropertyChanged(nameof(LowerLimit));
          NotifyPropertyChanged(nameof(ValueLimit));
          NotifyPropertyChanged(nameof(UpperLimit));
        }
      }
    }


    public double ValueLimit
    {
      get => _valueLimit;
      set
      {
        SetProperty(ref _valueLimit, value, nameof(ValueLimit));
      }
    }

    public double UpperLimit
    {
      get => _upperLimit;
      set => SetProperty(ref _upperLimit, value, nameof(UpperLimit));
    }

    public double LowerLimit
    {
      get => _lowerLimit;
      set => SetProperty(ref _lowerLimit, value, nameof(LowerLimit));
    }

    /// <summary>
    /// Zero for area. Otherwise it is the layer's XY tolerance in the selected linear unit, so a
    /// 0.001 m tolerance shows as 0.1 when centimetres are selected.
    /// </summary>
    public double MinimumLimit => EvaluateType == AREA
      ? 0
      : SelectedLinearUnit!.ConvertFromBase(_toleranceXYInMeter);

    #endregion

    #region Private Methods

    private protected override async Task InitializeAsync(RunDataCheckRule rule)
    {
      await base.InitializeAsync(rule);
      // A layer already selected at load needs its tolerance fetched here, because the
      // SelectedMapLayer handler is attached only afterwards.
      if (SelectedMapLayer != null)
      {
        await SelectedMapLayerUpdated();
      }

      // Subscribing last keeps constructor and load-time changes from writing parameters.
      PropertyChanged += OnPropertyChanged;
      SetInitialized();
    }

    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Any change to an evaluation setting rewrites the whole parameter set, not just the entry
      // that changed.
      switch (e.PropertyName)
      {
        case nameof(EvaluateType):
        case nameof(EvaluationGeometry):
        case nameof(SelectedEvaluationGoalKey):
        case nameof(ValueLimit):
        case nameof(UpperLimit):
        case nameof(LowerLimit):
          CheckParameters["polygonevaluationtype"] = _evaluateType;
          CheckParameters["polygonevaluationgeometry"] = _evaluationGeometry;
          CheckParameters["evaluationgoal"] = _selectedEvaluationGoalKey;
          // Single-value goals store only the value limit and -1 for both bounds; range goals do
          // the reverse, so bounds 10..50 give value -1, upper 50, lower 10.
          if (ReviewerRulesUtilities.IsSingleDefaultEvaluateCheckParameter(_selectedEvaluationGoalKey))
          {
            CheckParameters["polygonevaluationvaluelimit"] = _valueLimit.ToString(CultureInfo.InvariantCulture);
            CheckParameters["polygonevaluationupperlimit"] = "-1";
            CheckParameters["polygonevaluationlowerlimit"] = "-1";
          }
          else
          {
            CheckParameters["polygonevaluationvaluelimit"] = "-1";
            CheckParameters["polygonevaluationupperlimit"] = _upperLimit.ToString(CultureInfo.InvariantCulture);
            CheckParameters["polygonevaluationlowerlimit"] = _lowerLimit.ToString(CultureInfo.InvariantCulture);
          }

          // A null unit is stored as an empty key.
          CheckParameters["unit"] = _selectedLinearUnit?.Key ?? "";
          CheckParameters["areaunit"] = _selectedAreaUnit?.Key ?? "";
          break;
        case nameof(SelectedMapLayer):
          // The tolerance refresh runs without being awaited, so MinimumLimit updates only once
          // the refresh completes.
          ArcGIS.Desktop.Internal.DataReviewer.Utilities.Utilities.SafeNotAwait(SelectedMapLayerUpdated());
          break;
      }
    }

    private async Task SelectedMapLayerUpdated()
    {
      try
      {
        // On failure the exception is traced and the previous tolerance stays, so MinimumLimit
        // keeps its last value.
        _toleranceXYInMeter = await ReviewerRulesUtilities.GetToleranceXYInMeters(SelectedMapLayer as Layer);
        NotifyPropertyChanged(() => MinimumLimit);
        NotifyPropertyChanged(() => HasError);
      }
      catch (Exception e)
      {
        Utilities.Utilities.TraceException(e);
      }
    }
    #endregion

    #region Error Handling

    /// <summary>
    /// Error flag set from outside this class; its setter raises the error-changed notification
    /// even when the value is unchanged.
    /// </summary>
    public bool HasErrorEvaluateProps
    {
      get => _hasErrorEvaluateProps;
      set
      {
        SetProperty(ref _hasErrorEvaluateProps, value, nameof(HasErrorEvaluateProps));
        NotifyErrorChanged();
      }
    }

    /// <summary>
    /// An empty evaluation goal is an error on its own, whatever the limits hold.
    /// </summary>
    public override bool HasError => string.IsNullOrEmpty(SelectedEvaluationGoalKey) || HasErrorEvaluateProps || base.HasError;

    public override string Error
    {
      get
      {
        return base.Error;
      }
    }

    /// <summary>
    /// Only SelectedEvaluationGoalKey gets a local message, and null there means valid; every other
    /// column uses the base result.
    /// </summary>
    public override string this[string columnName]
    {
      get
      {
        if (columnName == nameof(SelectedEvaluationGoalKey))
        {
          return !string.IsNullOrEmpty(SelectedEvaluationGoalKey) ? null : "Evaluation Goal is not selected";
        }

        return base[columnName];
      }
    }
    #endregion
  }
}
