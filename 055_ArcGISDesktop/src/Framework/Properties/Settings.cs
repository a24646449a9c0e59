using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Framework.Properties
{
  /// <summary>The framework's user settings (the user's settings file of the application).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>Shows each command's shortcut beside it on menus.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ShowShortcutsOnMenus
    {
      get => (bool)this[nameof(ShowShortcutsOnMenus)];
      set => this[nameof(ShowShortcutsOnMenus)] = value;
    }

    /// <summary>Looks for a newer version of the application when it starts.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool CheckForUpdatesAtStartup
    {
      get => (bool)this[nameof(CheckForUpdatesAtStartup)];
      set => this[nameof(CheckForUpdatesAtStartup)] = value;
    }

    /// <summary>The main window's last placement, as the window placement settings write it.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string MainWindowPlacement
    {
      get => (string)this[nameof(MainWindowPlacement)];
      set => this[nameof(MainWindowPlacement)] = value;
    }

    /// <summary>Plays a sound when a notification appears.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool NotificationPlaySound
    {
      get => (bool)this[nameof(NotificationPlaySound)];
      set => this[nameof(NotificationPlaySound)] = value;
    }

    /// <summary>The quick access toolbar's commands ("id;id;...").</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string QATSetting
    {
      get => (string)this[nameof(QATSetting)];
      set => this[nameof(QATSetting)] = value;
    }

    /// <summary>Where the quick access toolbar shows (above or below the ribbon).</summary>
    [UserScopedSetting, DefaultSettingValue("0")]
    public int QATPositionBars
    {
      get => (int)this[nameof(QATPositionBars)];
      set => this[nameof(QATPositionBars)] = value;
    }

    /// <summary>The ribbon is minimized.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsRibbonMinimized
    {
      get => (bool)this[nameof(IsRibbonMinimized)];
      set => this[nameof(IsRibbonMinimized)] = value;
    }

    /// <summary>The ribbon shows in its simplified layout.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool IsRibbonSimplified
    {
      get => (bool)this[nameof(IsRibbonSimplified)];
      set => this[nameof(IsRibbonSimplified)] = value;
    }

    /// <summary>The quick access toolbar below the ribbon shows its commands' captions.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool QatCaptionsOn
    {
      get => (bool)this[nameof(QatCaptionsOn)];
      set => this[nameof(QatCaptionsOn)] = value;
    }

    /// <summary>The last placement (WindowPlacement text) of each pane's secondary floating window, by pane ID.</summary>
    [UserScopedSetting, SettingsSerializeAs(SettingsSerializeAs.String)]
    public PanePlacements SecondaryFloatingWindowPlacement
    {
      get => (PanePlacements)this[nameof(SecondaryFloatingWindowPlacement)] ?? (SecondaryFloatingWindowPlacement = new PanePlacements());
      set => this[nameof(SecondaryFloatingWindowPlacement)] = value;
    }

    /// <summary>How each pane's secondary panes open ("behavior,stack additional"), by pane ID.</summary>
    [UserScopedSetting, SettingsSerializeAs(SettingsSerializeAs.String)]
    public PanePlacements SecondaryPaneDockBehaviors
    {
      get => (PanePlacements)this[nameof(SecondaryPaneDockBehaviors)] ?? (SecondaryPaneDockBehaviors = new PanePlacements());
      set => this[nameof(SecondaryPaneDockBehaviors)] = value;
    }

    /// <summary>The undo and redo lists keep the filter the user chose between sessions.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool PersistUndoRedoFilter
    {
      get => (bool)this[nameof(PersistUndoRedoFilter)];
      set => this[nameof(PersistUndoRedoFilter)] = value;
    }

    /// <summary>Features are not flashed on the map when they are pointed at.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DisableFlashEffect
    {
      get => (bool)this[nameof(DisableFlashEffect)];
      set => this[nameof(DisableFlashEffect)] = value;
    }

    /// <summary>Announcements are looked for when the application starts.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool IsAnnoucementsEnabled
    {
      get => (bool)this[nameof(IsAnnoucementsEnabled)];
      set => this[nameof(IsAnnoucementsEnabled)] = value;
    }

    /// <summary>New announcements show as toasts.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool IsAnnoucementToastsEnabled
    {
      get => (bool)this[nameof(IsAnnoucementToastsEnabled)];
      set => this[nameof(IsAnnoucementToastsEnabled)] = value;
    }

    /// <summary>Text is checked for spelling.</summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool IsSpellCheckingEnabled
    {
      get => (bool)this[nameof(IsSpellCheckingEnabled)];
      set => this[nameof(IsSpellCheckingEnabled)] = value;
    }

    /// <summary>The culture name of the spelling dictionary the user chose; empty for the application's language.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string SpellingDictionaryCulture
    {
      get => (string)this[nameof(SpellingDictionaryCulture)];
      set => this[nameof(SpellingDictionaryCulture)] = value;
    }

    /// <summary>The ribbon keeps the tab the user chose when another pane becomes active.</summary>
    [UserScopedSetting, DefaultSettingValue("False")]
    public bool KeepTabActive
    {
      get => (bool)this[nameof(KeepTabActive)];
      set => this[nameof(KeepTabActive)] = value;
    }

    /// <summary>The event log pane's level check boxes, "warn,info,debug" as 1 or 0.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string LogLevelFilterSettings
    {
      get => (string)this[nameof(LogLevelFilterSettings)];
      set => this[nameof(LogLevelFilterSettings)] = value;
    }

    /// <summary>The event log pane's recent filter texts, latest first.</summary>
    [UserScopedSetting]
    public System.Collections.Specialized.StringCollection DiagMonitorSearches
    {
      get => (System.Collections.Specialized.StringCollection)this[nameof(DiagMonitorSearches)];
      set => this[nameof(DiagMonitorSearches)] = value;
    }
  }

  /// <summary>Window placements by pane ID, saved as lines of "ID&lt;tab&gt;placement".</summary>
  [TypeConverter(typeof(PanePlacementsConverter))]
  internal sealed class PanePlacements : Dictionary<string, string>
  {
    public override string ToString() => string.Join("\n", this.Select(p => p.Key + "\t" + p.Value));
  }

  internal sealed class PanePlacementsConverter : TypeConverter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (!(value is string text))
        return base.ConvertFrom(context, culture, value);
      var placements = new PanePlacements();
      foreach (string line in text.Split('\n'))
      {
        int tab = line.IndexOf('\t');
        if (tab > 0)
          placements[line.Substring(0, tab)] = line.Substring(tab + 1);
      }
      return placements;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
      destinationType == typeof(string) && value is PanePlacements placements ? placements.ToString() : base.ConvertTo(context, culture, value, destinationType);
  }
}
