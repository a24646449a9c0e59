/*
 * Maps penalty factor types (High, Medium, Low, Custom, Undefined) to and from numbers, where High
 * is 10, Medium 1, Low 0 and Undefined NaN, and supplies their localized names. Values are
 * compared through DoubleComparisonHelper with a 1e-06 absolute tolerance, and valid values lie
 * between 0 and double.MaxValue.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal static class PenaltyFactorTypeHelper
  {
    public static double HighValue { get; }

    public static double MediumValue { get; }

    public static double LowValue { get; }

    public static double UninitializedCustomValue { get; }

    public static double UndefinedValue { get; }

    public static double MinValue { get; }

    public static double MaxValue { get; }

    public static double AbsoluteEpsilon { get; }

    static PenaltyFactorTypeHelper()
    {
      HighValue = 10;
      MediumValue = 1;
      LowValue = 0;
      MinValue = 0;
      MaxValue = double.MaxValue;
      UndefinedValue = double.NaN;
      UninitializedCustomValue = -1;
      AbsoluteEpsilon = 1e-06;
    }

    internal static bool AreEquivalentPenaltyFactorValues(double a, double b)
    {
      var isEquivalent = DoubleComparisonHelper.AreEquivalent(a, b, PenaltyFactorTypeHelper.AbsoluteEpsilon);
      return isEquivalent;
    }

    /// <summary>
    /// NaN and negative values are invalid, including UninitializedCustomValue -1. AreInRange falls
    /// back to AreEquivalent, which rejects any sign mismatch with a bound.
    /// </summary>
    internal static bool QueryIsValidPenaltyFactorValue(double penaltyFactorValue)
    {
      var isInRange = DoubleComparisonHelper.AreInRange(penaltyFactorValue, PenaltyFactorTypeHelper.MinValue, PenaltyFactorTypeHelper.MaxValue, PenaltyFactorTypeHelper.AbsoluteEpsilon);
      return isInRange;
    }

    /// <summary>
    /// Custom returns activeCustomValue without validating it; Undefined and any unlisted type give
    /// NaN.
    /// </summary>
    internal static double ConvertPenaltyFactorTypeToValue(PenaltyFactorType penaltyFactorType, double activeCustomValue)
    {
      switch (penaltyFactorType)
      {
        case PenaltyFactorType.High:
          return HighValue;
        case PenaltyFactorType.Medium:
          return MediumValue;
        case PenaltyFactorType.Low:
          return LowValue;
        case PenaltyFactorType.Custom:
          return activeCustomValue;
        case PenaltyFactorType.Undefined:
        default:
          return UndefinedValue;
      }
    }

    /// <summary>
    /// Invalid values give Undefined; the rest are tested against High, Medium and then Low within
    /// the tolerance, else they are Custom. So 10.0000005 is High and 5 is Custom. But 1e-07 is
    /// Custom rather than Low, because Math.Sign gives 1 for it and 0 for 0, and AreEquivalent
    /// treats that as different.
    /// </summary>
    internal static PenaltyFactorType ConvertPenaltyFactorValueToType(double penaltyFactorValue)
    {
      var isValidPenaltyFactor = QueryIsValidPenaltyFactorValue(penaltyFactorValue);
      if(!isValidPenaltyFactor)
      {
        return PenaltyFactorType.Undefined;
      }

      var isHigh = AreEquivalentPenaltyFactorValues(penaltyFactorValue, HighValue);
      var isMedium = !isHigh && AreEquivalentPenaltyFactorValues(penaltyFactorValue, MediumValue);
      var isLow = !isHigh && !isMedium && AreEquivalentPenaltyFactorValues(penaltyFactorValue, LowValue);

      if (isHigh)
      {
        return PenaltyFactorType.High;
      }

      if (isMedium)
      {
        return PenaltyFactorType.Medium;
      }

      if (isLow)
      {
        return PenaltyFactorType.Low;
      }

      return PenaltyFactorType.Custom;
    }

    /// <summary>
    /// Undefined and any unlisted type have no name and give an empty string.
    /// </summary>
    internal static string ConvertPenaltyFactorTypeToLocalizedName(PenaltyFactorType penaltyFactorType)
    {
      switch(penaltyFactorType)
      {
        case PenaltyFactorType.High:
          return CommandsRes.PenaltyFactorType_High;
        case PenaltyFactorType.Medium:
          return CommandsRes.PenaltyFactorType_Medium;
        case PenaltyFactorType.Low:
          return CommandsRes.PenaltyFactorType_Low;
        case PenaltyFactorType.Custom:
          return CommandsRes.PenaltyFactorType_Custom;
        case PenaltyFactorType.Undefined:
        default:
          {
            return string.Empty;
          }
      }
    }
  }
}
