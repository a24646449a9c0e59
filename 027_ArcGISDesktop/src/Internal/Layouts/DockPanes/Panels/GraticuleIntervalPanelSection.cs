/*
 * Drives the graticule interval section, which mirrors the shared lat/long display settings and
 * forwards interval edits to the owning panel view model. `SetupEvents` copies the current display
 * type and cardinal-direction flag and subscribes to
 * `LatLongControlEnvironment.Settings.PropertyChanged`, which `RemoveEvents` later removes. A
 * settings change updates the matching property and marks the project dirty. `SetIntervalAsync`
 * sends a control's value on as a latitude or longitude interval. It is muted while
 * `FinalizeSectionValues` runs, so values loaded into the controls during that step are not
 * written back.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using System.Threading.Tasks;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{

  internal class GraticuleIntervalPanelSection : IntervalPanelSection
  {
    private bool _showCardinalDirection = LatLongControlEnvironment.Settings.ShowCardinalDirection;
    /// <summary>
    /// True only for the span of the base `FinalizeSectionValues` call; `SetIntervalAsync` checks
    /// it.
    /// </summary>
    private bool _sectionInitializing;

    public GraticuleIntervalPanelSection(GridPanelVMBase vm) : base(vm) { }

    #region Internal Methods

    internal override void SetupEvents()
    {
      base.SetupEvents();
      DisplayType = LatLongControlEnvironment.Settings.DisplayType;
      ShowCardinalDirection = LatLongControlEnvironment.Settings.ShowCardinalDirection;
      LatLongControlEnvironment.Settings.PropertyChanged += LatLongSettings_PropertyChanged;
    }

    internal override void RemoveEvents()
    {
      base.RemoveEvents();
      LatLongControlEnvironment.Settings.PropertyChanged -= LatLongSettings_PropertyChanged;
    }
    #endregion

    #region Properties

    /// <summary>
    /// For LatLon Edit Control
    /// </summary>
    private DegreeDisplayType _displayType;
    public DegreeDisplayType DisplayType
    { //DMS, DD, DDM
      get => _displayType;
      set => SetProperty(ref _displayType, value, () => DisplayType);
    }

    public bool ShowCardinalDirection
    {
      get => _showCardinalDirection;
      set => SetProperty(ref _showCardinalDirection, value, () => ShowCardinalDirection);
    }

    #endregion

    #region Event Handlers

    private void LatLongSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Literal names are compared; each branch runs independently, and names other than these two
      // are ignored.
      if (e.PropertyName == "DisplayType")
      {
        DisplayType = LatLongControlEnvironment.Settings.DisplayType;
        Project.Current.SetDirty(true);
      }
      if (e.PropertyName == "ShowCardinalDirection")
      {
        ShowCardinalDirection = LatLongControlEnvironment.Settings.ShowCardinalDirection;
        Project.Current.SetDirty(true);
      }
    }
    #endregion

    #region Internal Methods

    /// <summary>
    /// Returns without effect for a null control view model, or while the section is finalizing.
    /// Otherwise it reads the control's `DDValue`, whatever `DisplayType` is selected, and awaits
    /// the panel view model's `SetIntervalAsync` with that value and the latitude flag.
    /// </summary>
    internal async Task SetIntervalAsync(LatLongEditControlViewModel vm, bool isLatitude)
    {
      if (vm == null || _sectionInitializing)
        return;

      double value = vm.DDValue;
      await _vm.SetIntervalAsync(value, isLatitude);
    }

    internal override void FinalizeSectionValues()
    {
      // The flag is raised around the base call so that interval updates it triggers are dropped
      // by the guard in `SetIntervalAsync`.
      _sectionInitializing = true;
      base.FinalizeSectionValues();
      _sectionInitializing = false;
    }

    #endregion
  }
}
