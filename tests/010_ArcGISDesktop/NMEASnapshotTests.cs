/*
 * Implements INMEASnapshotInterop with a device that reports only the geoid separation and the
 * average SNR. The test builds an NMEASnapshot from that device and checks that both values appear
 * on it. Every other Try method returns false and leaves its ref argument unchanged.
 */
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class NMEASnapshotTests
  {
    // A device that reports the signal ratio and the geoid separation, and nothing else.
    private sealed class Device : INMEASnapshotInterop
    {
      public bool TryGetLocation(ref WKSPoint point) => false;
      public bool TryGetDateTime(ref double dateTime) => false;
      public bool TryGetEffectiveZ(ref double effectiveZ) => false;
      public bool TryGetSpeedOverGround(ref double speedOverGround) => false;
      public bool TryGetCourseOverGround(ref double courseOverGround) => false;
      public bool TryGetHDOP(ref double hdop) => false;
      public bool TryGetVDOP(ref double vdop) => false;
      public bool TryGetPDOP(ref double pdop) => false;
      public bool TryGetGGAQualityIndicator(ref int ggaQualityIndicator) => false;
      public bool TryGetNumSatelliteVehiclesInUse(ref int svInUse) => false;
      public bool TryGetOrthometricHeight(ref double orthometricHeight) => false;
      /// <summary>
      /// Follows the Try pattern: the value is written through ref, and true marks it as reported.
      /// The value is negative, so the test also checks that the sign is kept.
      /// </summary>
      public bool TryGetGeoidSeparation(ref double geoidSeparation) { geoidSeparation = -28.5; return true; }
      public bool TryGetDifferentialRecordAge(ref double differentialRecordAge) => false;
      public bool TryGetStationId(ref int stationId) => false;
      public bool TryGetNumSatelliteVehiclesInView(ref int numSV) => false;
      public bool TryGetSatelliteVehicle(uint index, ref uint id, ref double elevation, ref double azimuth, ref uint snr) => false;
      public bool TryGetAccuracy(ref double horizontalAccuracy, ref double verticalAccuracy) => false;
      /// <summary>
      /// 41 is an integer literal stored into a double, and the assertion below compares it
      /// exactly.
      /// </summary>
      public bool TryGetAverageSNR(ref double averageSNR) { averageSNR = 41; return true; }
      public bool TryGetMeetsAccuracyThreshold(ref bool meetsAccuracyThreshold) => false;
    }

    // The snapshot keeps the geoid separation the device reported, beside its signal ratio.
    [Fact]
    public void SnapshotKeepsTheReportedGeoidSeparation()
    {
      // Only the device is passed in, and the properties are read right after, so the snapshot
      // takes its values from the device either at construction or on first read.
      var snapshot = new NMEASnapshot(new Device());

      Assert.Equal(-28.5, snapshot.GeoidSeparation);
      Assert.Equal(41, snapshot.AverageSNR);
    }
  }
}
