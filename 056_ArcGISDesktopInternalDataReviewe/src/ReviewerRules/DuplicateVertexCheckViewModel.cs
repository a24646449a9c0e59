/*
 * View model for the duplicate vertex check on line and polygon layers. It restores the unit and
 * tolerance from CheckParameters, then loads the selected layer's XY tolerance in meters. That
 * minimum is shown in the chosen unit as MinXYTolerance and used to validate Tolerance. Once
 * InitializeAsync subscribes the view model to its own PropertyChanged, every Tolerance or
 * MinXYTolerance notification writes the tolerance and unit back into CheckParameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class DuplicateVertexCheckViewModel : BaseCheckViewModel
  {
    #region fields
    private double? _tolerance;
    private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
    double _minToleranceInMeter;
    UnitVM _selectedLinearUnit = null;
    #endregion

    #region static fields for ctor
    internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
    {
      return new RunDataCheckBasicFilter()
          {
            new LineFilter(),
            new PolygonFilter()
          };
    }
    #endregion

    #region ctor

    public DuplicateVertexCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
      : base(rule,  ReviewerRuleType.DuplicateVertex ,mapView)
    {
      // A missing "unit" parameter defaults to "meter". If neither the stored key nor "meter"
      // matches, the first non-null unit in the list is taken.
      var unit = CheckParameters.GetValueOrDefault("unit", "meter");
      // An unknown unit key falls back to meters, so MinXYTolerance always has a unit to
      // convert with.
      _selectedLinearUnit = ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x => Equals(x?.Key, unit))
        ?? ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x => Equals(x?.Key, "meter"))
        ?? ReviewerRulesUtilities.LinearUnits.FirstOrDefault(x => x != null);

      // Commas become dots so that "0,5" parses as 0.5 under the invariant culture. Text that
      // doesn't parse leaves _tolerance null, and a negative value also becomes null.
      if (double.TryParse(CheckParameters.GetValueOrDefault("tolerance")?.Replace(",", "."),
          NumberStyles.Any, CultureInfo.InvariantCulture, out double tolerance))
        _tolerance = tolerance < 0 ? null : tolerance;

      // Initialization runs without being awaited, so the constructor returns before the layer
      // tolerance is known. Until then _minToleranceInMeter is 0.
      Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
    }

    #endregion

    #region overrides
    private protected override async Task InitializeAsync(RunDataCheckRule rule)
    {
      await base.InitializeAsync(rule);
      // The handler is attached before the layer lookup. The notifications that lookup raises
      // therefore reach UpdateParameters and store the initial values.
      PropertyChanged += SelectedMapLayerUpdated;
      await SelectedMapLayerUpdated();
      SetInitialized();
    }
    #endregion

    #region Properties
    public UnitVM SelectedLinearUnit
    {
      get
      {
        return _selectedLinearUnit;
      }
      set
      {
        var unit = _selectedLinearUnit;
        if (SetProperty(ref _selectedLinearUnit, value))
        {
          if (_tolerance.HasValue)
            _tolerance = SelectedLinearUnit.ConvertFromBase(unit.ConvertToBase(_tolerance.Value));
          NotifyPropertyChanged(() => MinXYTolerance);
          NotifyPropertyChanged(() => Tolerance);
          NotifyPropertyChanged(() => HasError);
        }
      }
    }

    public double? Tolerance
    {
      get
      {
        return _tolerance;
      }
      set
      {
        if (SetProperty(ref _tolerance, value))
          NotifyPropertyChanged(() => HasError);
      }
    }
    //Tolerance in user units
    public double MinXYTolerance
    {
      get
      {
        return SelectedLinearUnit.ConvertFromBase(_minToleranceInMeter);
      }
    }
    #endregion

    #region Overrides
    private protected override IReviewerRuleResourceFilter RuleResourceFilter
    {
      get { return _ruleResourceFilter; }
    }

    public override bool HasError
    {
      get
      {
        // A base error or a missing tolerance always counts as an error. Otherwise the tolerance
        // fails only when it is below the minimum, for example 0.0005 against 0.001 in the same
        // unit.
        if (!base.HasError &&
             Tolerance.HasValue)
          return Tolerance < MinXYTolerance;

        return true;
      }
    }

    public override string this[string columnName]
    {
      get
      {
        // For Tolerance, a missing value or one below the minimum returns the watermark message
        // filled with MinXYTolerance. Every other column falls through to the base validation.
        if (columnName == nameof(Tolerance))
        {
          if (!Tolerance.HasValue ||
              Tolerance < MinXYTolerance)
            return string.Format(LocalResources.ReviewerRulesRes.DuplicateVertexToleranceWatermark, MinXYTolerance);
        }

        return base[columnName];
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Only layer, MinXYTolerance and Tolerance changes are acted on. The layer name is matched as
    /// a literal string.
    /// </summary>
    private async void SelectedMapLayerUpdated(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "SelectedMapLayer":
          {
            await SelectedMapLayerUpdated();
            break;
          }

        case nameof(MinXYTolerance):
          {
            UpdateParameters();
            break;
          }
        case nameof(Tolerance):
          {
            UpdateParameters();
            break;
          }
        default:
            break;
      }
    }

    private void UpdateParameters()
    {
      // With no tolerance set, the minimum is stored instead. The invariant culture writes a dot
      // decimal that the constructor's parser reads back.
      CheckParameters["tolerance"] = (Tolerance ?? MinXYTolerance).ToString(CultureInfo.InvariantCulture);
      CheckParameters["unit"] = _selectedLinearUnit?.Key ?? "";
    }

    private async Task SelectedMapLayerUpdated()
    {
      // A failed lookup is traced and swallowed. The previous minimum stays in place and no
      // notifications are raised.
      try
      {
        _minToleranceInMeter =
            await ReviewerRulesUtilities.GetToleranceXYInMeters(this.SelectedMapLayer as Layer);
        NotifyPropertyChanged(nameof(MinXYTolerance));
        NotifyPropertyChanged(nameof(Tolerance));
        NotifyPropertyChanged(nameof(HasError));
      }
      catch (Exception ex)
      {
        Utilities.Utilities.TraceException(ex);

      }
    }
    #endregion
  }
}
