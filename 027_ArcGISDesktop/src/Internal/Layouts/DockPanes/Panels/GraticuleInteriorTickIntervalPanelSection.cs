/*
 * Keeps the interior tick interval section's degree display format and cardinal-direction flag in
 * step with the shared `LatLongControlEnvironment.Settings`. `SetupEvents` copies both current
 * values and subscribes to the settings' `PropertyChanged`, and `RemoveEvents` unsubscribes. The
 * two calls must be paired, or the handler stays attached to the shared settings object. When
 * either setting changes, the handler copies the new value into the matching property and marks
 * the current project dirty.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GraticuleInteriorTickIntervalPanelSection : InteriorTickIntervalPanelSection
  {
    #region Constructor

    public GraticuleInteriorTickIntervalPanelSection(GridPanelVMBase vm) : base(vm) { }

    #endregion

    #region Internal Methods

    internal override void SetupEvents()
    {
      base.SetupEvents();
      // Values are copied here, before subscribing, so the properties are current even if no
      // change event ever arrives.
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
    /// For LatLong Edit Control
    /// </summary>
    private DegreeDisplayType _displayType;
    public DegreeDisplayType DisplayType
    { //DMS, DD, DDM
      get => _displayType;
      set => SetProperty(ref _displayType, value, () => DisplayType);
    }

    /// <summary>
    /// Seeded from the shared settings when the object is built; `SetupEvents` copies it again
    /// later.
    /// </summary>
    private bool _showCardinalDirection = LatLongControlEnvironment.Settings.ShowCardinalDirection;
    public bool ShowCardinalDirection
    {
      get => _showCardinalDirection;
      set => SetProperty(ref _showCardinalDirection, value, () => ShowCardinalDirection);
    }

    #endregion

    #region Event Handlers

    private void LatLongSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Property names are matched as literal strings, and the two checks are independent. Any
      // other name, including null or empty, matches neither check and changes nothing.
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
    /// Only forwards to the base class; this override adds no behaviour of its own.
    /// </summary>
    internal override void FinalizeSectionValues()
    {
      base.FinalizeSectionValues();
    }

    #endregion
  }
}
