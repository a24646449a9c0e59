/*
 * Forwards serial-port NMEA detection and port listing to an INMEAMessageDetector, either a new
 * NMEAMessageDetector by default or one supplied to the constructor.
 */
using System;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  public class NMEAMessageDetectorService
  {
    private INMEAMessageDetector _detector;
    public NMEAMessageDetectorService()
    {
      _detector = new NMEAMessageDetector();
    }

    /// <summary>
    /// A null detector is accepted: Detect and GetPortNames then return null, and IsMockDetector
    /// returns false.
    /// </summary>
    public NMEAMessageDetectorService( INMEAMessageDetector detector )
    {
      _detector = detector;
    }

    /// <summary>
    /// The defaults give 4800 baud, 8 data bits, no parity and one stop bit.
    /// </summary>
    public Tuple<bool, string> Detect( string comPort, BackgroundProgressorSource bps = null, int baudRate = 4800, int dataBits = 8, System.IO.Ports.Parity parity = System.IO.Ports.Parity.None, System.IO.Ports.StopBits stopBits = System.IO.Ports.StopBits.One, int time_limit = 1000 )
    {
      return _detector?.Detect( comPort, bps, baudRate, dataBits, parity, stopBits, time_limit );
    }

    public string[] GetPortNames()
    {
      return _detector?.GetPortNames();
    }

    public bool IsMockDetector()
    {
      return _detector != null && _detector.IsMock();
    }
  }
}
