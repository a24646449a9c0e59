using System.Configuration;

namespace ArcGIS.Desktop.Indoors.Models
{
  /// <summary>The indoors editing options the options page edits: a new instance holds the values the user saved.</summary>
  internal class EditingSettings
  {
    public bool KeepCenterlinesChosen { get; set; } = Settings.Default.KeepCenterlinesChosen;

    public bool AutoReconcileForAcquiringLocks { get; set; } = Settings.Default.AutoReconcileForAcquiringLocks;

    public override bool Equals(object obj) => obj is EditingSettings other
      && other.KeepCenterlinesChosen == KeepCenterlinesChosen && other.AutoReconcileForAcquiringLocks == AutoReconcileForAcquiringLocks;

    public override int GetHashCode() => (KeepCenterlinesChosen ? 1 : 0) | (AutoReconcileForAcquiringLocks ? 2 : 0);

    public void SaveToProfile()
    {
      Settings.Default.KeepCenterlinesChosen = KeepCenterlinesChosen;
      Settings.Default.AutoReconcileForAcquiringLocks = AutoReconcileForAcquiringLocks;
      Settings.Default.Save();
    }

    /// <summary>The options as the user saved them; no file gives other defaults than the types' own.</summary>
    private sealed class Settings : ApplicationSettingsBase
    {
      public static Settings Default { get; } = (Settings)Synchronized(new Settings());

      [UserScopedSetting, DefaultSettingValue("False")]
      public bool KeepCenterlinesChosen { get => (bool)this[nameof(KeepCenterlinesChosen)]; set => this[nameof(KeepCenterlinesChosen)] = value; }

      [UserScopedSetting, DefaultSettingValue("False")]
      public bool AutoReconcileForAcquiringLocks { get => (bool)this[nameof(AutoReconcileForAcquiringLocks)]; set => this[nameof(AutoReconcileForAcquiringLocks)] = value; }
    }
  }
}
