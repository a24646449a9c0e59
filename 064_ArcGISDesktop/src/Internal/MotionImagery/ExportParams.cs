using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
  /// <summary>
  /// Settings handed to the native player when an export starts: what is exported, where, under
  /// which prefix and how often (FrequencyInterval counted in FrequencyUnit).
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct ExportParams
  {
    public ExportType ExportType;
    public string ProductPrefix;
    public string TargetPath;
    public int FrequencyInterval;
    public PulseType FrequencyUnit;
    [MarshalAs(UnmanagedType.I1)]
    public bool AddToMap;
  }

  /// <summary>
  /// What a single exported frame carries besides its image.
  /// </summary>
  public enum ExportFrameParameters
  {
    None = 0,
  }
}
