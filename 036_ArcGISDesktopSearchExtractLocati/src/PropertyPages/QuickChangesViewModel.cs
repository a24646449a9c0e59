/*
 * A property page that lists seven named settings presets and applies the chosen one to a
 * CustomizableSettings object. The page reads a shared object array from Data. Slot 0 holds the
 * target settings, and slot 1 receives this page's ID on uninitialize if the page is selected. The
 * Replace and Merge commands differ only in whether they call replaceWith or mergeWith on the
 * target.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  internal class QuickChangesViewModel : Framework.Contracts.Page
  {
    #region QuickChangesViewModel

    /// <summary>
    /// Each entry gets a lambda rather than a settings object, so the preset is read from its
    /// static property each time the lambda runs, not here.
    /// </summary>
    private QuickChangesViewModel() : base()
    {
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.EnglishSettingsName, () => { return CustomizableSettings.EnglishSettings; }));
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.ChineseSettingsName, () => { return CustomizableSettings.ChineseSettings; }));
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.RussianSettingsName, () => { return CustomizableSettings.RussianSettings; }));
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.FrenchSettingsName, () => { return CustomizableSettings.FrenchSettings; }));
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.GermanSettingsName, () => { return CustomizableSettings.GermanSettings; }));
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.SpanishSettingsName, () => { return CustomizableSettings.SpanishSettings; }));
      SettingsColl.Add(new DisplayCustomizableSettings(ExtractLocationsRes.JapaneseSettingsName, () => { return CustomizableSettings.JapaneseSettings; }));
    }

    #endregion QuickChangesViewModel

    /// <summary>
    /// The collection-expression initializer runs before the constructor body, so SettingsColl is
    /// already non-null when the constructor adds to it.
    /// </summary>
    public ObservableCollection<DisplayCustomizableSettings> SettingsColl { get; } = [];

    public DisplayCustomizableSettings? SelectedSetting { get; set; }

    #region Overrides
    protected override Task InitializeAsync()
    {
      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      // Writes into slot 1 only when the page is selected and the array has at least two elements,
      // so a one-element array is left unchanged.
      if (base.IsSelected && (Data != null) && (1 < (Data as object[])!.Length))
        ((object[])Data!)[1] = ID;

      base.Uninitialize();
    }

    #endregion Overrides

    private RelayCommand? _replaceCmd = null; // hold onto the Command object to ensure it is created at most once
    public System.Windows.Input.ICommand ReplaceCmd
    {
      get
      {
        // The command can execute only while a preset is selected. Execution still checks Data
        // again and does nothing when slot 0 is missing or is not a CustomizableSettings.
        _replaceCmd ??= new RelayCommand(() =>
        {
          if (SelectedSetting != null && Data != null && (Data as object[])!.Length > 0)
          {
            CustomizableSettings? targetCS = (Data as object[])![0] as CustomizableSettings;
            if(targetCS != null)
              targetCS.replaceWith(SelectedSetting.GetCS());
          }
        }, () => { return SelectedSetting != null; }, true, true);

        return _replaceCmd;
      }
    }

    private RelayCommand? _mergeCmd = null; // hold onto the Command object to ensure it is created at most once
    public System.Windows.Input.ICommand MergeCmd
    {
      get
      {
        // Follows the same checks as ReplaceCmd but calls mergeWith instead of replaceWith.
        _mergeCmd ??= new RelayCommand(() =>
        {
          if (SelectedSetting != null && Data != null && (Data as object[])!.Length > 0)
          {
            CustomizableSettings? targetCS = (Data as object[])![0] as CustomizableSettings;
            if (targetCS != null)
              targetCS.mergeWith(SelectedSetting.GetCS());
          }
        }, () => { return SelectedSetting != null; }, true, true);

        return _mergeCmd;
      }
    }
  }
}
