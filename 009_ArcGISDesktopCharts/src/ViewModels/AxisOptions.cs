using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Charts.LocalResources;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Charts.ViewModels
{
  /// <summary>
  /// All the options for an axis that the user is able to change.
  /// </summary>
  public class AxisOptions : PropertyChangedBase
  {
    private double? _minimumBound;
    private double? _maximumBound;
    private double? _Interval;
    private bool _bIntervalError;
    private bool _bCalculateAutomaticMax = true;
    private bool _bCalculateAutomaticMin = true;
    private bool _bCalculateAutomaticInterval = true;
    private bool _bIsLogAxis;
    private bool _bAllowLogarithm = true;
    private bool _bIsInvertedAxis;
    private bool _bAllowInvert = true;
    private bool _bShowInvertAxis;
    private bool _bShowCharacterLimit;
    private bool _bAxisOptionsEnabled = true;
    private bool _bShowAxisBounds = true;
    private bool _bShowAxisInterval = true;
    private bool _bShowLogAxis = true;
    private bool _bShowNumberFormat = true;
    private int _CharacterLimit = 11;
    private bool _bAxisChanged;
    private bool _bShowLabelOrientation;
    private string _LabelOrientation;
    private bool _bSignedValueEnabled;
    private bool _bHasNegativeValue = true;
    private bool _bHasPositiveValue = true;
    private bool _bSetByViewModel = true;
    private NumberFormatHelper _NumberFormatHelper;
    private Action<bool, bool> _updateFunction;
    /// <summary>
    /// Every setter that redraws calls _updateFunction directly without a null check, so a null
    /// updateFunction only stays quiet for number format changes; mainModel is accepted but never
    /// stored.
    /// </summary>
    public AxisOptions(INotifyPropertyChanged mainModel, Action<bool, bool> updateFunction)
    {
      _updateFunction = updateFunction;
      // Number format edits redraw the chart through the same callback with both flags false, like
      // every other setting here.
      _NumberFormatHelper = new NumberFormatHelper(ChartPaneRes.NumberFormatTooltip, ChartPaneRes.FormatCategory, () =>
      {
        _updateFunction?.Invoke(false, false);
      });
    }

    /// <summary>
    /// The finalizer disposes whatever helper the property currently holds, so a helper swapped in
    /// through AxisNumberFormatHelper is the one released, not the one built in the constructor.
    /// </summary>
    ~AxisOptions()
    {
      AxisNumberFormatHelper.Dispose();
    }

    /// <summary>
    /// Used when doing automatic axis calculation to the minimum bound of the axis.
    /// If a user changes this option the axis will no longer be calculated automatically.
    /// </summary>
    public double? MinimumBound {
      get {
        return _minimumBound;
      }
      set {
        // A user edit that would make the minimum equal to or above the maximum is dropped
        // silently. Lifted comparison is false when either bound is null, so a null on either side
        // always passes.
        if (!_bSetByViewModel && value >= _maximumBound)
          return;
        if (SetProperty(ref _minimumBound, value, () => MinimumBound))
        {
          // Only user edits switch off automatic calculation and mark the axis as changed; values
          // pushed by the view model keep the automatic flags as they are.
          if (!_bSetByViewModel)
          {
            CalculateAutomaticMin = false;
            _bAxisChanged = true;
          }
          // Runs only when SetProperty reports a real change, so setting the same value twice
          // never redraws.
          _updateFunction.Invoke(false, false);
        }
      }
    }

    /// <summary>
    /// Used when doing automatic axis calculation to the maximum bound of the axis.
    /// If a user changes this option the axis will no longer be calculated automatically.
    /// </summary>
    public double? MaximumBound
    {
      get
      {
        return _maximumBound;
      }
      set
      {
        // Mirror of the minimum check, e.g. with a minimum of 10 a user maximum of 10 or 5 is
        // ignored while 10.5 is stored.
        if (!_bSetByViewModel && _minimumBound >= value)
          return;
        if (SetProperty(ref _maximumBound, value, () => MaximumBound))
        {
          if (!_bSetByViewModel)
          {
            CalculateAutomaticMax = false;
            _bAxisChanged = true;
          }
          _updateFunction.Invoke(false, false);
        }
      }
    }

    /// <summary>
    /// Used when doing automatic axis calculation to the interval value between ticks for the axis.
    /// If a user changes this option the axis will no longer be calculated automatically.
    /// </summary>
    public double? Interval
    {
      get
      {
        return _Interval;
      }
      set
      {
        // Flags an interval as an error when it is zero or negative, or when it would give more
        // than 100 ticks, e.g. bounds 0 to 1000 with interval 5 give 200 ticks and set the error.
        // Any null bound makes the tick count null, so only the sign test applies then. View model
        // values and a null interval always clear the error.
        IntervalError = (!_bSetByViewModel && value != null && (value <= 0 || (MaximumBound - MinimumBound) / value > 100)) ?
          true : false;
        // An interval in error is still stored and raised to the binding so the field keeps what
        // the user typed, but it neither switches off automatic calculation nor redraws the chart.
        if (SetProperty(ref _Interval, value, () => Interval) && !IntervalError)
        {
          if (!_bSetByViewModel)
          {
            CalculateAutomaticInterval = false;
            _bAxisChanged = true;
          }
          _updateFunction.Invoke(false, false);
        }
      }
    }

    /// <summary>
    /// There was an interval error where it is divided by 0 or there is more than 100 breaks on the axis
    /// </summary>
    public bool IntervalError {
      get {
        return _bIntervalError;
      }
      set {
        SetProperty(ref _bIntervalError, value, () => IntervalError);
      }
    }

    /// <summary>
    /// Should the minimum bound be calculated automatically.
    /// </summary>
    public bool CalculateAutomaticMin
    {
      get
      {
        return _bCalculateAutomaticMin;
      }
      set
      {
        SetProperty(ref _bCalculateAutomaticMin, value, () => CalculateAutomaticMin);
      }
    }
    
    /// <summary>
    /// Should the maximum bound be calculated automatically.
    /// </summary>
    public bool CalculateAutomaticMax
    {
      get
      {
        return _bCalculateAutomaticMax;
      }
      set
      {
        SetProperty(ref _bCalculateAutomaticMax, value, () => CalculateAutomaticMax);
      }
    }

    /// <summary>
    /// Should the interval value be calculated automatically.
    /// </summary>
    public bool CalculateAutomaticInterval
    {
      get
      {
        return _bCalculateAutomaticInterval;
      }
      set
      {
        SetProperty(ref _bCalculateAutomaticInterval, value, () => CalculateAutomaticInterval);
      }
    }

    /// <summary>
    /// Should the axis be a logarithmic axis
    /// </summary>
    public bool IsLogAxis
    {
      get
      {
        return _bIsLogAxis;
      }
      set
      {
        // Only an actual change redraws, so the forced false from AllowLogarithm costs nothing
        // when the axis was not logarithmic.
        if(SetProperty(ref _bIsLogAxis, value, () => IsLogAxis))
        {
          _updateFunction.Invoke(false, false);
        }
      }
    }

    /// <summary>
    /// Can the axis be a logarithmic axis
    /// </summary>
    public bool AllowLogarithm
    {
      get
      {
        return _bAllowLogarithm;
      }
      set
      {
        SetProperty(ref _bAllowLogarithm, value, () => AllowLogarithm);
        // Runs after the allow flag is stored so that disallowing the log scale also turns it off
        // and redraws; allowing it again leaves IsLogAxis as it was.
        IsLogAxis = value ? IsLogAxis : false;
      }
    }

    /// <summary>
    /// Should the axis be inverted
    /// </summary>
    public bool IsInvertedAxis
    {
      get
      {
        return _bIsInvertedAxis;
      }
      set
      {
        if(SetProperty(ref _bIsInvertedAxis, value, () => IsInvertedAxis))
        {
          _updateFunction.Invoke(false, false);
        }
      }
    }

    /// <summary>
    /// Should the axis invert be visible.
    /// </summary>
    public bool ShowInvertAxis
    {
      get
      {
        return _bShowInvertAxis;
      }
      set
      {
        SetProperty(ref _bShowInvertAxis, value, () => ShowInvertAxis);
      }
    }
    
    /// <summary>
    /// Number of characters to limit the labels to.
    /// </summary>
    public int CharacterLimit
    {
      get
      {
        return _CharacterLimit;
      }
      set
      {
        // Any int is accepted here with no range check; a change always redraws.
        if (SetProperty(ref _CharacterLimit, value, () => CharacterLimit))
        {
          _updateFunction.Invoke(false, false);
        };
      }
    }
   
    /// <summary>
    /// Can the axis be inverted
    /// </summary>
    public bool AllowInvert
    {
      get
      {
        return _bAllowInvert;
      }
      set
      {
        SetProperty(ref _bAllowInvert, value, () => AllowInvert);
        // Same rule as AllowLogarithm: removing permission clears inversion, granting it keeps the
        // current state.
        IsInvertedAxis = value ? IsInvertedAxis : false;
      }
    }

    /// <summary>
    /// Is the axis option tab enabled?
    /// </summary>
    public bool AxisOptionsEnabled
    {
      get
      {
        return _bAxisOptionsEnabled;
      }
      set
      {
        SetProperty(ref _bAxisOptionsEnabled, value, () => AxisOptionsEnabled);
      }
    }

    /// <summary>
    /// Enable the axis interval option on the axis options tab
    /// </summary>
    public bool ShowAxisInterval
    {
      get
      {
        return _bShowAxisInterval;
      }
      set
      {
        SetProperty(ref _bShowAxisInterval, value, () => ShowAxisInterval);
      }
    }

    /// <summary>
    /// Enable the axis bounds options on the axis options tab
    /// </summary>
    public bool ShowAxisBounds
    {
      get
      {
        return _bShowAxisBounds;
      }
      set
      {
        SetProperty(ref _bShowAxisBounds, value, () => ShowAxisBounds);
      }
    }

    /// <summary>
    /// Enable the axis logarithmic option on the axis options tab
    /// </summary>
    public bool ShowLogAxis
    {
      get
      {
        return _bShowLogAxis;
      }
      set
      {
        SetProperty(ref _bShowLogAxis, value, () => ShowLogAxis);
      }
    }

    /// <summary>
    /// Enable the number format option on the axis options tab
    /// </summary>
    public bool ShowNumberFormat
    {
      get
      {
        return _bShowNumberFormat;
      }
      set
      {
        SetProperty(ref _bShowNumberFormat, value, () => ShowNumberFormat);
      }
    }

    public bool ShowCharacterLimit
    {
      get
      {
        return _bShowCharacterLimit;
      }
      set
      {
        SetProperty(ref _bShowCharacterLimit, value, () => ShowCharacterLimit);
      }
    }

    /// <summary>
    /// If the axis was changed by the user.
    /// </summary>
    public bool AxisChanged
    {
      get
      {
        return _bAxisChanged;
      }
      set
      {
        SetProperty(ref _bAxisChanged, value, () => AxisChanged);
      }
    }

    /// <summary>
    /// Show the option for the label orientation on the axis.
    /// </summary>
    public bool ShowLabelOrientation
    {
      get
      {
        return _bShowLabelOrientation;
      }
      set
      {
        SetProperty(ref _bShowLabelOrientation, value, () => ShowLabelOrientation);
      }
    }

    /// <summary>
    /// Text for the label orientation.
    /// </summary>
    public string LabelOrientationText
    {
      get
      {
        return _LabelOrientation;
      }
      set
      {
        // Null or any text is stored as given; the chart redraws only when the text differs from
        // the current value.
        if(SetProperty(ref _LabelOrientation, value, () => LabelOrientationText))
        {
          _updateFunction.Invoke(false, false);
        }
      }
    }
    
    /// <summary>
    /// Gets or sets if the field has positive and negative values
    /// </summary>
    public bool SignedValueEnabled
    {
      get
      {
        return _bSignedValueEnabled;
      }
      set
      {
        SetProperty(ref _bSignedValueEnabled, value, () => SignedValueEnabled);
        // Leaving signed mode resets both sign flags to true, which matches their initial values,
        // so a field outside signed mode is always treated as having both signs.
        if (!_bSignedValueEnabled)
        {
          HasNegativeValue = true;
          HasPositiveValue = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets if the field is has a negative value.
    /// </summary>
    public bool HasNegativeValue
    {
      get
      {
        return _bHasNegativeValue;
      }
      set
      {
        SetProperty(ref _bHasNegativeValue, value, () => HasNegativeValue);
      }
    }

    /// <summary>
    /// Gets or sets if the field is has a positive value.
    /// </summary>
    public bool HasPositiveValue
    {
      get
      {
        return _bHasPositiveValue;
      }
      set
      {
        SetProperty(ref _bHasPositiveValue, value, () => HasPositiveValue);
      }
    }

    /// <summary>
    /// Number format helper for the axis.
    /// </summary>
    public NumberFormatHelper AxisNumberFormatHelper
    {
      get
      {
        return _NumberFormatHelper;
      }
      set
      {
        SetProperty(ref _NumberFormatHelper, value, () => AxisNumberFormatHelper);
      }
    }

    /// <summary>
    /// Were the values set in the view model, or in the properties panel
    /// </summary>
    public bool SetByViewModel
    {
      get
      {
        return _bSetByViewModel;
      }
      set
      {
        // Decides how the bound and interval setters behave: while true they skip the ordering
        // check and the interval error, and never switch off automatic calculation or mark the
        // axis as changed.
        SetProperty(ref _bSetByViewModel, value, () => SetByViewModel);
      }
    }
  }
}
