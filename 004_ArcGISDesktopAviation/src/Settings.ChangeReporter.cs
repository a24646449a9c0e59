using System.Configuration;

namespace ArcGIS.Desktop.Aviation
{
  internal sealed partial class Settings
  {
    /// <summary>The change reporter's grouping levels offered but not chosen, comma separated.</summary>
    [UserScopedSetting, DefaultSettingValue("MapID,Status,ChangeType")]
    public string ChangeReporter_Grouping
    {
      get => (string)this[nameof(ChangeReporter_Grouping)];
      set => this[nameof(ChangeReporter_Grouping)] = value;
    }

    /// <summary>The change reporter's chosen grouping levels in order, comma separated (Source always among them).</summary>
    [UserScopedSetting, DefaultSettingValue("Source")]
    public string ChangeReporter_SelectedGrouping
    {
      get => (string)this[nameof(ChangeReporter_SelectedGrouping)];
      set => this[nameof(ChangeReporter_SelectedGrouping)] = value;
    }
  }
}
