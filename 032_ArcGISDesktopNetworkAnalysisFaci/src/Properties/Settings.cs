using System.Configuration;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Properties
{
  /// <summary>The utility network's user settings: the limits of the flow direction and trace options pages (their view models start from the same defaults).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("10000")]
    public int MaxFlowDirectionEdgeCount
    {
      get => (int)this[nameof(MaxFlowDirectionEdgeCount)];
      set => this[nameof(MaxFlowDirectionEdgeCount)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("10000")]
    public int MaxTraceStartingPointsCount
    {
      get => (int)this[nameof(MaxTraceStartingPointsCount)];
      set => this[nameof(MaxTraceStartingPointsCount)] = value;
    }
  }
}
