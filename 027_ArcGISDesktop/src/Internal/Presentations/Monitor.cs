/*
 * Pairs a Windows Forms Screen with optional extended info and a DPI scale. The pixel size is read
 * from Screen.Bounds once, at construction, in device pixels, and is never refreshed. IsPrimary
 * prefers MonitorInfo, then Screen.Primary, then false.
 */
using System.Windows.Forms;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class Monitor
  {
    public Screen Screen { get; private set; }
    public ExtendedMonitorInfo MonitorInfo { get; set; }
    public double DPIScale { get; private set; } = 1.0;

    // these are device pixels, not DIP/WPF pixels
    public int DevicePixelWidth { get; private set; }
    public int DevicePixelHeight { get; private set; }

    public bool IsPrimary => MonitorInfo?.IsPrimary ?? Screen?.Primary ?? false;
    public bool IsInternalDisplay => MonitorInfo?.IsInternalDisplay ?? false;

    public string MonitorName => MonitorInfo?.MonitorName;
    public string DeviceName => Screen?.DeviceName;

    public Monitor(Screen screen, double dpiScale)
    {
      this.Screen = screen;
      this.DevicePixelWidth = screen.Bounds.Width;
      this.DevicePixelHeight = screen.Bounds.Height;

      this.DPIScale = dpiScale; 
    }
  }
}
