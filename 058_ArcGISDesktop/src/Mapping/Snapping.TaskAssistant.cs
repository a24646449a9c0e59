using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The application's snapping: whether it is on and which snap modes are on.</summary>
  public static partial class Snapping
  {
    private static readonly HashSet<SnapMode> _snapModesOn = new HashSet<SnapMode>();

    /// <summary>Whether snapping is on.</summary>
    public static bool IsEnabled { get; set; }

    /// <summary>Whether the snap mode is on.</summary>
    public static bool GetSnapMode(SnapMode snapMode)
    {
      lock (_snapModesOn)
        return _snapModesOn.Contains(snapMode);
    }

    /// <summary>Turns the snap mode on or off.</summary>
    public static void SetSnapMode(SnapMode snapMode, bool isOn)
    {
      lock (_snapModesOn)
      {
        if (isOn)
          _snapModesOn.Add(snapMode);
        else
          _snapModesOn.Remove(snapMode);
      }
    }

    /// <summary>Turns exactly these snap modes on and the others off.</summary>
    public static void SetSnapModes(IEnumerable<SnapMode> snapModes)
    {
      lock (_snapModesOn)
      {
        _snapModesOn.Clear();
        _snapModesOn.UnionWith(snapModes);
      }
    }
  }
}
