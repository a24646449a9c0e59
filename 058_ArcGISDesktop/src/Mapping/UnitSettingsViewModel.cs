/*
 * Holds the five unit lists of the unit settings and one modified flag shared by all of them. Each
 * display info is built with this view model as its owner. Each remove command goes through
 * RemoveUnit with its own list. A removal that really happens calls SetModified, which raises
 * IsModified through SetProperty. Nothing here clears the flag once it is set.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The unit settings: the angular, area, page, location and direction unit lists, each with its
  /// selection and default, and the commands that remove a unit from them.
  /// </summary>
  internal class UnitSettingsViewModel : ViewModelBase
  {
    /// <summary>
    /// Backs IsModified; false until SetModified or the setter changes it.
    /// </summary>
    private bool _isModified;

    public UnitSettingsViewModel()
    {
      AngularUnitsDisplayInfo = new AngularUnitsDisplayInfo(this);
      AreaUnitsDisplayInfo = new AreaUnitsDisplayInfo(this);
      PageUnitsDisplayInfo = new PageUnitsDisplayInfo(this);
      LocationUnitsDisplayInfo = new LocationUnitsDisplayInfo(this);
      DirectionUnitsDisplayInfo = new DirectionUnitsDisplayInfo(this);
      // A DisplayUnitRecord passed as the command parameter is removed. A null or other parameter
      // falls back to the angular list's selected unit. The other four commands below do the same
      // with their own list.
      RemoveAngularUnitCmd = new RelayCommand(p => RemoveUnit(AngularUnitsDisplayInfo.Units, p as DisplayUnitRecord ?? AngularUnitsDisplayInfo.SelectedUnitRecord), false);
      RemoveAreaUnitCmd = new RelayCommand(p => RemoveUnit(AreaUnitsDisplayInfo.Units, p as DisplayUnitRecord ?? AreaUnitsDisplayInfo.SelectedUnitRecord), false);
      RemovePageUnitCmd = new RelayCommand(p => RemoveUnit(PageUnitsDisplayInfo.Units, p as DisplayUnitRecord ?? PageUnitsDisplayInfo.SelectedUnitRecord), false);
      RemoveLocationUnitCmd = new RelayCommand(p => RemoveUnit(LocationUnitsDisplayInfo.Units, p as DisplayUnitRecord ?? LocationUnitsDisplayInfo.SelectedUnitRecord), false);
      RemoveDirectionUnitCmd = new RelayCommand(p => RemoveUnit(DirectionUnitsDisplayInfo.Units, p as DisplayUnitRecord ?? DirectionUnitsDisplayInfo.SelectedUnitRecord), false);
    }

    public AngularUnitsDisplayInfo AngularUnitsDisplayInfo { get; }
    public AreaUnitsDisplayInfo AreaUnitsDisplayInfo { get; }
    public PageUnitsDisplayInfo PageUnitsDisplayInfo { get; }
    public LocationUnitsDisplayInfo LocationUnitsDisplayInfo { get; }
    public DirectionUnitsDisplayInfo DirectionUnitsDisplayInfo { get; }

    /// <summary>True once a unit list or format was changed.</summary>
    public bool IsModified
    {
      get { return _isModified; }
      set { SetProperty(ref _isModified, value, () => IsModified); }
    }

    /// <summary>
    /// Only ever sets the flag to true; clearing it takes the IsModified setter.
    /// </summary>
    internal void SetModified()
    {
      IsModified = true;
    }

    public ICommand RemoveAngularUnitCmd { get; }
    public ICommand RemoveAreaUnitCmd { get; }
    public ICommand RemovePageUnitCmd { get; }
    public ICommand RemoveLocationUnitCmd { get; }
    public ICommand RemoveDirectionUnitCmd { get; }

    /// <summary>
    /// Removes a unit from its list; the list's default unit stays.
    /// </summary>
    internal void RemoveUnit(ObservableCollection<DisplayUnitRecord> units, DisplayUnitRecord record)
    {
      // Returns without marking anything in three cases: there is no record, the record is the
      // list's default, or Remove finds it absent. For example, removing the same unit twice marks
      // the settings modified only the first time.
      if (record == null || record.IsDefault || !units.Remove(record))
        return;
      // Reached only after a unit was actually taken out of the list.
      SetModified();
    }
  }
}
