using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// The machine's CUDA graphics cards, as the NVIDIA driver's system management tool lists them.
    /// </summary>
    internal static class CudaUtils
    {
        /// <summary>
        /// Each card's PCI bus id, name and driver version; empty when the tool is missing or fails.
        /// </summary>
        public static List<Tuple<int, string, string>> GetGPUInfo()
        {
            var gpus = new List<Tuple<int, string, string>>();
            try
            {
                var startInfo = new ProcessStartInfo("nvidia-smi", "--query-gpu=pci.bus,name,driver_version --format=csv,noheader")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using var process = Process.Start(startInfo);
                if (process == null)
                    return gpus;
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // One line a card: "0x01, NVIDIA RTX A4000, 537.13".
                foreach (var line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = line.Split(',');
                    if (parts.Length < 3)
                        continue;
                    var bus = parts[0].Trim();
                    if (bus.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                        bus = bus.Substring(2);
                    if (int.TryParse(bus, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int busId))
                        gpus.Add(new Tuple<int, string, string>(busId, parts[1].Trim(), parts[2].Trim()));
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(CudaUtils), nameof(GetGPUInfo));
            }
            return gpus;
        }
    }
}
