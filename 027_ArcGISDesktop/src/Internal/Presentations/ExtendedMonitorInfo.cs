/*
 * A plain record for one display: its names, whether it is internal or primary, an enumeration id,
 * and two rectangles stored as edge coordinates, the full monitor area and the work area.
 */
namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class ExtendedMonitorInfo
  {
    public string DeviceName { get; set; }
    public string MonitorName { get; set; }
    public bool IsInternalDisplay { get; set; }
    public bool IsPrimary { get; set; }
    public int MonitorEnumID { get; set; }

    public int MonitorAreaLeft { get; set; }
    public int MonitorAreaRight { get; set; }
    public int MonitorAreaTop { get; set; }
    public int MonitorAreaBottom { get; set; }

    public int WorkAreaLeft { get; set; }
    public int WorkAreaRight { get; set; }
    public int WorkAreaTop { get; set; }
    public int WorkAreaBottom { get; set; }
  }
}
