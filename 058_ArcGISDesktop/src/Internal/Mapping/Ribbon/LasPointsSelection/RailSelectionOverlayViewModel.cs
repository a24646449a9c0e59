/*
 * View model for the rail-selection overlay's parameters: six positive lengths held by
 * DoubleTextVM instances, plus an unsigned outlier limit. The constructor creates the text view
 * models with this object as parent, raises their decimal places and then loads defaults.
 * ResetParametersCmd reloads those defaults on demand. GetParams packs the current values into a
 * RailParameters record and replaces any null value with its default. Validation goes through
 * IDataErrorInfo, whose indexer checks each value by the name string given to its DoubleTextVM.
 */
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using Microsoft.Xaml.Behaviors.Core;

#nullable enable

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection
{
  public class RailSelectionOverlayViewModel : ViewModelBase, IControlParent, System.ComponentModel.IDataErrorInfo
  {
    // ==============

    #region Fields and properties

    bool _isAdditionalParametersExpanded = false;

    public bool IsAdditionalParametersExpanded
    {
      get => _isAdditionalParametersExpanded;
      set => SetProperty(ref _isAdditionalParametersExpanded, value, nameof(IsAdditionalParametersExpanded));
    }

    uint _outlierLimit = LasSelectionConsts.Rail_MaximumOutliers_Default;
    public uint OutlierLimit
    {
      get => _outlierLimit;
      set => SetProperty(ref _outlierLimit, value, nameof(OutlierLimit));
    }

    #endregion

    public DoubleTextVM VerticalToleranceTextVM { get; }
    public DoubleTextVM RailThicknessTextVM { get; }
    public DoubleTextVM MaximumLengthTextVM { get; }
    public DoubleTextVM SearchRadiusTextVM { get; }
    public DoubleTextVM RailMovingLengthTextVM { get; }
    public DoubleTextVM VerticalThresholdTextVM { get; }

    // ============================

    public RailSelectionOverlayViewModel() : base()
    {
      // Only raises precision: 2 becomes 3, while 4 stays 4.
      void SetMinDecimalPlaces(DoubleTextVM doubleTextVM, int minDecimalPlaces)
      {
        if (doubleTextVM.NumDecimalPlaces < minDecimalPlaces)
        {
          doubleTextVM.NumDecimalPlaces = minDecimalPlaces;
        }
      }

      // All six fields share one linear display unit obtained for meters.
      LinearDisplayUnit linearDisplayUnit = DisplayUnitUtils.GetLinearDisplayUnit(esriUnits.esriMeters);

      // Overlay options
      VerticalToleranceTextVM = new DoubleTextVM(this, "VerticalTolerance", linearDisplayUnit) { Attributes = Attributes.Positive };
      RailThicknessTextVM = new DoubleTextVM(this, "RailThickness", linearDisplayUnit) { Attributes = Attributes.Positive };
      MaximumLengthTextVM = new DoubleTextVM(this, "MaximumLength", linearDisplayUnit) { Attributes = Attributes.Positive };
      SearchRadiusTextVM = new DoubleTextVM(this, "SearchRadius", linearDisplayUnit) { Attributes = Attributes.Positive };
      RailMovingLengthTextVM = new DoubleTextVM(this, "RailMovingLength", linearDisplayUnit) { Attributes = Attributes.Positive };
      VerticalThresholdTextVM = new DoubleTextVM(this, "VerticalThreshold", linearDisplayUnit) { Attributes = Attributes.Positive };

      // MaximumLength is left out and keeps the decimal places its DoubleTextVM starts with.
      SetMinDecimalPlaces(VerticalToleranceTextVM, 3);
      SetMinDecimalPlaces(RailThicknessTextVM, 3);
      SetMinDecimalPlaces(SearchRadiusTextVM, 3);
      SetMinDecimalPlaces(RailMovingLengthTextVM, 3);
      SetMinDecimalPlaces(VerticalThresholdTextVM, 3);

      // Must come after the text view models exist, since it assigns their Value properties.
      ResetParametersToDefaults();
    }

    // =====================

    public void ResetParametersToDefaults()
    {
      VerticalToleranceTextVM.Value = LasSelectionConsts.Rail_VerticalTolerance_Default;
      RailThicknessTextVM.Value = LasSelectionConsts.Rail_RailThickness_Default;
      MaximumLengthTextVM.Value = LasSelectionConsts.Rail_MaximumLength_Default;
      SearchRadiusTextVM.Value = LasSelectionConsts.Rail_SearchRadius_Default;
      RailMovingLengthTextVM.Value = LasSelectionConsts.Rail_RailMovingLength_Default;
      VerticalThresholdTextVM.Value = LasSelectionConsts.Rail_VerticalThreshold_Default;

      // Also resets the outlier limit, which the field initializer already set to the same default
      // at construction.
      OutlierLimit = LasSelectionConsts.Rail_MaximumOutliers_Default;
    }
    /// <summary>
    /// A new command object is created each time this property is read.
    /// </summary>
    public ICommand ResetParametersCmd => new ActionCommand(ResetParametersToDefaults);

    // =================

    public RailParameters GetParams()
    {
      // A null Value falls back to the default instead of failing. The arguments below follow the
      // record's order, which starts with SearchRadius rather than the declaration order of the
      // text view models. All of them are double, so a swap would still compile.
      double searchRadius = this.SearchRadiusTextVM.Value ?? LasSelectionConsts.Rail_SearchRadius_Default;
      double verticalTolerance = this.VerticalToleranceTextVM.Value ?? LasSelectionConsts.Rail_VerticalTolerance_Default;
      double railThickness = this.RailThicknessTextVM.Value ?? LasSelectionConsts.Rail_RailThickness_Default;
      double maximumLength = this.MaximumLengthTextVM.Value ?? LasSelectionConsts.Rail_MaximumLength_Default;
      double railMovingLength = this.RailMovingLengthTextVM.Value ?? LasSelectionConsts.Rail_RailMovingLength_Default;
      double verticalThreshold = this.VerticalThresholdTextVM.Value ?? LasSelectionConsts.Rail_VerticalThreshold_Default;

      RailParameters railParameters = new(searchRadius, verticalTolerance, railThickness, maximumLength, railMovingLength,
        verticalThreshold, this.OutlierLimit);
      return railParameters;
    }

    // ========================

    #region Data validation

    bool IControlParent.Initialized() => true;
    /// <summary>
    /// Change notifications from the text view models are ignored. GetParams reads the values on
    /// demand instead.
    /// </summary>
    void IControlParent.NotifyChanged(string propName, bool setModified)
    {
    }

    /// <summary>
    /// No object-level error is ever reported; all messages come from the per-name indexer.
    /// </summary>
    string System.ComponentModel.IDataErrorInfo.Error
    {
      get
      {
        return "";
      }
    }

    /// <summary>
    /// propName is compared against the exact names passed to the DoubleTextVM constructors, so
    /// renaming one side silently drops its validation. For example, RailThickness at 0 or -0.5
    /// returns "The RailThickness value must be greater than 0." A value of 0.2, null, or an
    /// unmatched name such as OutlierLimit returns an empty string, meaning no error.
    /// </summary>
    string System.ComponentModel.IDataErrorInfo.this[string propName]
    {
      get
      {
        string GreaterThan0Text()
        {
          return $"The {propName} value must be greater than 0.";
        }

        // Apply the conditions for validating the input.
        if (propName == "VerticalTolerance")
        {
          // The null test keeps an empty value from being flagged, although a lifted comparison
          // with null is already false.
          if (this.VerticalToleranceTextVM.Value <= 0 && this.VerticalToleranceTextVM.Value != null)
          {
            return GreaterThan0Text();
          }
        }

        if (propName == "RailThickness")
        {
          if (this.RailThicknessTextVM.Value <= 0 && this.RailThicknessTextVM.Value != null)
          {
            return GreaterThan0Text();
          }
        }

        if (propName == "MaximumLength")
        {
          if (this.MaximumLengthTextVM.Value <= 0 && this.MaximumLengthTextVM.Value != null)
          {
            return GreaterThan0Text();
          }
        }

        if (propName == "SearchRadius")
        {
          if (this.SearchRadiusTextVM.Value <= 0 && this.SearchRadiusTextVM.Value != null)
          {
            return GreaterThan0Text();
          }
        }

        if (propName == "RailMovingLength")
        {
          if (this.RailMovingLengthTextVM.Value <= 0 && this.RailMovingLengthTextVM.Value != null)
          {
            return GreaterThan0Text();
          }
        }

        if (propName == "VerticalThreshold")
        {
          if (this.VerticalThresholdTextVM.Value <= 0 && this.VerticalThresholdTextVM.Value != null)
          {
            return GreaterThan0Text();
          }
        }

        // This enforces that this method returns success if none of the above if conditions are met.
        return "";
      }
    }
    #endregion

    /// <summary>
    /// Immutable snapshot of the parameters. Its positional order is the constructor argument order
    /// that GetParams must follow.
    /// </summary>
    public record RailParameters(double SearchRadius, double VerticalTolerance, double RailThickness, double MaximumLength,
      double RailMovingLength, double VerticalThreshold, uint OutlierLimit);
  }
}
