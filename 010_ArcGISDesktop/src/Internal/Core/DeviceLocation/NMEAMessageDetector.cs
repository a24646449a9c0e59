/*
 * Checks whether a serial port is sending NMEA data by opening it with the given settings, reading
 * one line and testing for a leading '$'. Detect returns true when such a line arrived, along with
 * any exception message (empty otherwise). With a progressor source, the read runs on a background
 * task that Detect waits for; otherwise it runs inline.
 */
using ArcGIS.Core.Threading.Tasks;
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	internal class NMEAMessageDetector : INMEAMessageDetector
	{
		bool INMEAMessageDetector.IsMock()
		{
			return false;
		}

		Tuple<bool, string> INMEAMessageDetector.Detect(string comPort, BackgroundProgressorSource bps, int baudRate, int dataBits, Parity parity, StopBits stopBits, int time_limit)
		{
			var encounteredError = false;
			var errorString = string.Empty;

			using (var serialPort = new SerialPort(comPort) { BaudRate = baudRate, DataBits = dataBits, Parity = parity, StopBits = stopBits })
			{
				try
				{
					CloseSerialPort(serialPort);

					serialPort.Open();

					serialPort.DiscardNull = true;
					serialPort.RtsEnable = true;
					serialPort.DtrEnable = true;

					try
					{
						// A failure to set the break state is ignored, so detection still goes
						// ahead.
						serialPort.BreakState = true;
					}
					catch
					{
					}

					if (bps != null)
					{
						// Wait blocks until the read ends, and the lambda catches its own
						// exceptions, so their message reaches errorString.
						BackgroundTask.Run(TaskPriority.BackgroundMedium, () =>
						{
							try
							{
								encounteredError = HasGNSSMessage(serialPort, time_limit);
							}
							catch (Exception ex)
							{
								errorString = ex.Message;
							}
						}, bps.Progressor, TaskContinuationOptions.None).Wait();
					}
					else
					{
						encounteredError = HasGNSSMessage(serialPort, time_limit);
					}
				}
				catch (Exception ex)
				{
					errorString = ex.Message;
				}
				finally
				{
					CloseSerialPort(serialPort);
				}

			}

			return new Tuple<bool, string>(encounteredError, errorString);
		}

		string[] INMEAMessageDetector.GetPortNames()
		{
			var portsNames = SerialPort.GetPortNames();
			if (portsNames == null) return null;
			// The same port name can appear more than once, so duplicates are removed.
			var portsNamesDistinct = portsNames.Distinct();
			return portsNamesDistinct?.ToArray();
		}

		static private bool HasGNSSMessage(SerialPort sp, int time_limit)
		{
			// Timeouts under 500 ms are raised: 200 becomes 500, while 2000 stays 2000. If no line
			// arrives in time, ReadLine throws a TimeoutException, and Detect reports its message.
			sp.ReadTimeout = time_limit < 500 ? 500 : time_limit;

			var sentString = sp.ReadLine(); //ReadLine() blocks until the read timeout is reached if there is no input

			if (!string.IsNullOrEmpty(sentString) && sentString.StartsWith("$"))
				return true;
			return false;
		}

		private static void CloseSerialPort(SerialPort sp)
		{
			if (sp == null || !sp.IsOpen)
				return;

			try
			{
				// Any failure here is swallowed, because this also runs in Detect's finally block.
				sp.RtsEnable = false;
				sp.DtrEnable = false;
				sp.DiscardInBuffer();
				sp.DiscardOutBuffer();
				sp.Close();
			}
			catch
			{
				//if it cant be done, oh well.
			}
		}

	}
}
