/*
 * Fills the report's system information with processor, rounded-up RAM in gigabytes, GPU details
 * when GPU processing is enabled, operating system and application version, mostly read from WMI
 * classes. Every field is cleared first, so values not reached before an exception stay empty.
 */
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Diagnostics;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
	internal partial class ReportContents
	{
		private void InitializeSystemInfo(IDroneProject project, ReportContentsJSON report)
		{
			SystemInformation.CPU = "";
			SystemInformation.RAM = "";
			SystemInformation.GPU = "";
			SystemInformation.OperatingSystem = "";
			SystemInformation.D2MVersion = "";
			SystemInformation.ShowGPU = false;

			try
			{
				// Only the first processor entry is used, and an empty result throws into the
				// catch.
				SystemInformation.CPU = ProcessingReportUtils.Instance.GetSystemInfo<string>("Win32_Processor", "Name")[0];
				ulong[] RAMGB = ProcessingReportUtils.Instance.GetSystemInfo<ulong>("Win32_OperatingSystem", "TotalVisibleMemorySize");
				// TotalVisibleMemorySize is in kilobytes, so 16,700,000 KB divided by 1,048,576 is
				// 15.93 and rounds up to 16.
				SystemInformation.RAM = Math.Ceiling(RAMGB[0] / (1024.0 * 1024.0)).ToString();

				if (OMTaskUtils.Instance.UseGPU())
				{
					SystemInformation.ShowGPU = true;
					// Only adapter index 0 is queried, and a null result shows Unknown.
					Tuple<int, string, string> gpu = ProcessingReportUtils.Instance.GetGPUInfo(0);
					if (gpu != null)
					{
						SystemInformation.GPU = $"{gpu.Item2} ({ProcessingReportStrings.Driver}: {gpu.Item3})";
					}
					else
					{
						SystemInformation.GPU = Strings.Unknown;
					}
				}

				SystemInformation.OperatingSystem = ProcessingReportUtils.Instance.GetSystemInfo<string>("Win32_OperatingSystem", "Caption")[0] + ", " + ProcessingReportUtils.Instance.GetSystemInfo<string>("Win32_OperatingSystem", "OSArchitecture")[0];
				SystemInformation.D2MVersion = Util.ApplicationUtils.GetFileVersion(false);
			}
			catch (Exception ex)
			{
				// The exception is logged but not rethrown.
				if (Debugger.IsAttached)
					Debugger.Break();
				Drone2MapLogger.Error(ex, nameof(ReportContents), nameof(InitializeSystemInfo), ServiceContracts.ApplicationLoggerType.Main);
				Drone2MapLogger.Error("Error building report contents", nameof(ReportContents), nameof(InitializeSystemInfo), ServiceContracts.ApplicationLoggerType.Main);
			}
		}
	}
}
