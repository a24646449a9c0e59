using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  /// <summary>
  /// One satellite vehicle in view of the device: its id, elevation and azimuth in degrees and its
  /// signal to noise ratio, as the NMEA snapshot reads them.
  /// </summary>
  public class SatelliteVehicle : PropertyChangedBase
  {
    private double _elevation;
    private double _azimuth;
    private int _signalToNoiseRatio;

    public SatelliteVehicle(int id, double elevation, double azimuth, int signalToNoiseRatio)
    {
      Id = id;
      _elevation = elevation;
      _azimuth = azimuth;
      _signalToNoiseRatio = signalToNoiseRatio;
    }

    public SatelliteVehicle(SatelliteVehicle other)
      : this(other.Id, other.Elevation, other.Azimuth, other.SignalToNoiseRatio)
    {
    }

    public int Id { get; }

    public double Elevation
    {
      get => _elevation;
      private set => SetProperty(ref _elevation, value, () => Elevation);
    }

    public double Azimuth
    {
      get => _azimuth;
      private set => SetProperty(ref _azimuth, value, () => Azimuth);
    }

    public int SignalToNoiseRatio
    {
      get => _signalToNoiseRatio;
      private set => SetProperty(ref _signalToNoiseRatio, value, () => SignalToNoiseRatio);
    }

    public void Update(double elevation, double azimuth, int signalToNoiseRatio)
    {
      Elevation = elevation;
      Azimuth = azimuth;
      SignalToNoiseRatio = signalToNoiseRatio;
    }
  }
}
