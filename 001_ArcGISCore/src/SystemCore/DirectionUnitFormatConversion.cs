using System;

namespace ArcGIS.Core.SystemCore
{
  /// <summary>
  /// The direction types of the older conversion definition (ConversionDefinition); the CIM's
  /// DirectionType, which ConversionDefinitionEx takes, holds the same members.
  /// </summary>
  public enum DirectionType
  {
    NorthAzimuth,
    SouthAzimuth,
    Polar,
    QuadrantBearing
  }

  /// <summary>
  /// The direction units of the older conversion definition; as the CIM's DirectionUnits.
  /// </summary>
  public enum DirectionUnits
  {
    Radians,
    DecimalDegrees,
    DegreesMinutesSeconds,
    Gradians,
    Gons
  }

  /// <summary>
  /// Stand-in for the native engine's conversion of directions between text formats and numbers
  /// (the engine is not rebuilt here): every conversion throws NotSupportedException.
  /// </summary>
  public sealed class DirectionUnitFormatConversion
  {
    public static DirectionUnitFormatConversion Instance { get; } = new DirectionUnitFormatConversion();

    private DirectionUnitFormatConversion()
    {
    }

#pragma warning disable CS0618
    public double ConvertToDouble(string value, ConversionDefinition definition) =>
      throw new NotSupportedException("Direction conversion is the native engine's.");

    public string ConvertToString(double value, int decimalPlaces, ConversionDefinition definition) =>
      throw new NotSupportedException("Direction conversion is the native engine's.");
#pragma warning restore CS0618
  }
}
