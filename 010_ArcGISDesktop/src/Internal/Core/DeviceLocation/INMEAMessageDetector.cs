/*
 * Detect checks a COM port with defaults of 4800 baud, 8 data bits, no parity, one stop bit and a
 * time_limit of 1000, and returns a bool with a string.
 */
using System;
using System.IO.Ports;
using ArcGIS.Core.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public interface INMEAMessageDetector
	{
		Tuple<bool, string> Detect(string comPort, BackgroundProgressorSource bps = null, int baudRate = 4800, int dataBits = 8, Parity parity = Parity.None, StopBits stopBits = StopBits.One, int time_limit = 1000);
		string[] GetPortNames();
		bool IsMock();
	}
}
