using System;
using ArcGIS.Desktop.Internal.Editing.COGO;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The conversions of a traverse's directions: a north azimuth is measured clockwise from north,
  /// a polar direction counterclockwise from east; both are kept in [0, 360) degrees. The engine
  /// computes in polar directions, the courses are entered and shown as north azimuths.
  /// </summary>
  internal static class TraverseUtils
  {
    /// <summary>The polar direction, in decimal degrees, of the north azimuth.</summary>
    internal static double NorthAzimuthDecimalDegreesToPolarDecimalDegrees(this double northAzimuth) => Normalize(90.0 - northAzimuth);

    /// <summary>The polar direction, in radians, of the north azimuth.</summary>
    internal static double NorthAzimuthDecimalDegreesToPolarRadians(this double northAzimuth) =>
      PolarDecimalDegreesToPolarRadians(NorthAzimuthDecimalDegreesToPolarDecimalDegrees(northAzimuth));

    /// <summary>The north azimuth, in decimal degrees, of the polar direction.</summary>
    internal static double PolarDecimalDegreesToNorthAzimuthDecimalDegrees(this double polar) => Normalize(90.0 - polar);

    /// <summary>The north azimuth, in decimal degrees, of the polar direction given in radians.</summary>
    internal static double PolarRadiansToNorthAzimuthDecimalDegrees(this double polarRadians) =>
      PolarDecimalDegreesToNorthAzimuthDecimalDegrees(polarRadians * 180.0 / Math.PI);

    /// <summary>The polar angle in radians.</summary>
    internal static double PolarDecimalDegreesToPolarRadians(this double polar) => polar * Math.PI / 180.0;

    /// <summary>The engine's adjustment method; snapping the last line adjusts nothing.</summary>
    internal static ServiceContracts.esriTraverseAdjustmentMethod ToEsriTraverseAdjustmentMethod(TraverseAdjustmentMethod adjustmentMethod)
    {
      switch (adjustmentMethod)
      {
        case TraverseAdjustmentMethod.Compass:
          return ServiceContracts.esriTraverseAdjustmentMethod.esriTraverseAdjustmentMethodCompass;
        case TraverseAdjustmentMethod.Transit:
          return ServiceContracts.esriTraverseAdjustmentMethod.esriTraverseAdjustmentMethodTransit;
        case TraverseAdjustmentMethod.Crandall:
          return ServiceContracts.esriTraverseAdjustmentMethod.esriTraverseAdjustmentMethodCrandall;
        default:
          return ServiceContracts.esriTraverseAdjustmentMethod.esriTraverseAdjustmentMethodNone;
      }
    }

    /// <summary>
    /// The engine's definition type of a circular arc course: the bearing it is entered by
    /// (chord, entrance or exit tangent, entrance or exit radial) with the curve parameter
    /// (chord length, arc length or delta angle).
    /// </summary>
    internal static ServiceContracts.esriCOGODefinitionType GetCOGODefinitionType(BearingTypeEnum bearingType, CurveParameterEnum curveParameter)
    {
      int i = curveParameter == CurveParameterEnum.chordLength ? 0 : curveParameter == CurveParameterEnum.arcLength ? 1 : 2;
      switch (bearingType)
      {
        case BearingTypeEnum.chordBearing:
          return new[] { ServiceContracts.esriCOGODefinitionType.esriCOGOChordBearingChordLength, ServiceContracts.esriCOGODefinitionType.esriCOGOChordBearingArcLength, ServiceContracts.esriCOGODefinitionType.esriCOGOChordBearingDelta }[i];
        case BearingTypeEnum.exitTangentBearing:
          return new[] { ServiceContracts.esriCOGODefinitionType.esriCOGOTangentExitBearingChordLength, ServiceContracts.esriCOGODefinitionType.esriCOGOTangentExitBearingArcLength, ServiceContracts.esriCOGODefinitionType.esriCOGOTangentExitBearingDelta }[i];
        case BearingTypeEnum.entranceRadialBearing:
          return new[] { ServiceContracts.esriCOGODefinitionType.esriCOGORadialEntranceBearingChordLength, ServiceContracts.esriCOGODefinitionType.esriCOGORadialEntranceBearingArcLength, ServiceContracts.esriCOGODefinitionType.esriCOGORadialEntranceBearingDelta }[i];
        case BearingTypeEnum.exitRadialBearing:
          return new[] { ServiceContracts.esriCOGODefinitionType.esriCOGORadialExitBearingChordLength, ServiceContracts.esriCOGODefinitionType.esriCOGORadialExitBearingArcLength, ServiceContracts.esriCOGODefinitionType.esriCOGORadialExitBearingDelta }[i];
        default:
          return new[] { ServiceContracts.esriCOGODefinitionType.esriCOGOTangentEntranceBearingChordLength, ServiceContracts.esriCOGODefinitionType.esriCOGOTangentEntranceBearingArcLength, ServiceContracts.esriCOGODefinitionType.esriCOGOTangentEntranceBearingDelta }[i];
      }
    }

    private static double Normalize(double degrees)
    {
      double normalized = degrees % 360.0;
      return normalized < 0 ? normalized + 360.0 : normalized;
    }
  }
}
