using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// View model for the graticule options panel: clip-shape usage, degree display format and
  /// compass letters, kept in step with the shared lat/long settings.
  /// </summary>
  internal class GraticuleOptionsPanelVM : GridOptionsPanelVMBase
  {
    /// <summary>
    /// Null means the selected graticules disagree on clip-shape usage, so the check box shows as
    /// indeterminate.
    /// </summary>
    private bool? _useClipShape = false;
    private bool _isUseClipShapeEnabled;

    /// <summary>
    /// Use the clip shape of the map to clip the graticule
    /// </summary>
    public bool? UseClipShape
    {
      get => _useClipShape;
      set
      {
        if (SetProperty(ref _useClipShape, value, () => UseClipShape))
        {
          // An indeterminate value is never written back; only a definite true or false reaches
          // the graticules.
          if (value.HasValue)
            UpdateUseClipShape(value.Value);
        }
      }
    }

    /// <summary>
    /// Check the map clipping mode to determine if the clip shape is enabled.
    /// </summary>
    public bool IsUseClipShapeEnabled
    {
      get => _isUseClipShapeEnabled;
      set => SetProperty(ref _isUseClipShapeEnabled, value, () => IsUseClipShapeEnabled);
    }

    #region Constructor

    internal GraticuleOptionsPanelVM(GraticulePanelVM parent) : base(parent) { }

    #endregion

    #region Properties

    /// <summary>
    /// Reads the selected grids into the panel. Clip-shape state is computed after the base call so
    /// it reflects the same selection.
    /// </summary>
    public override async Task SetProperties(CIMMapGrid[] grids)
    {
      //remove graticule line options when multiple graticules selected that are not all the same type
      if (grids.Any(g => g is not CIMGraticule) || grids.Count() > 1)
      {
        // A mixed or multiple selection has no single name to show, so the name is cleared.
        GridName = "";
        NotifyPropertyChanged(nameof(SingleSelection));
      }

      //the CIM object (from the element) is read-only
      //so pass a copy back to Base Class to update when created/edited.
      await base.SetProperties(grids);

      //Notify for single selections
      NotifyPropertyChanged(() => CustomOriginX);
      NotifyPropertyChanged(() => CustomOriginY);
      NotifyPropertyChanged(nameof(SingleSelection));

      var grats = grids.OfType<CIMGraticule>().ToArray();
      if (grats != null)
      {
        // Distinct collapses agreeing graticules to one value; for example two true and one false
        // give two values, so the state becomes null.
        var graticuleClipUsage = grats.Select(g => g?.UseMapClipShape).Distinct();
        // The backing field is set directly so the setter does not push this read-back value onto
        // the graticules.
        _useClipShape = graticuleClipUsage?.Count() == 1 ? graticuleClipUsage.FirstOrDefault() : default(bool?);
        NotifyPropertyChanged(() => UseClipShape);

        //So that use clip shape is only enabled when clipping is on for the attatched map.
        var activeMapFrame = _parent?.CurrentLayout?.SelectedElements?.FirstOrDefault() as MapFrame;
        // Only the first selected element is checked; if it is not a map frame with a map,
        // clip-shape use is disabled.
        if (activeMapFrame?.Map is Map map)
        {
          // The map definition has to be read on the queued task thread, so this awaits it there.
          var mapDef = await QueuedTask.Run(() => map.GetDefinition());
          // Clip shape only makes sense when the map itself clips; a missing definition also
          // disables it.
          _isUseClipShapeEnabled = mapDef != null && mapDef.ClippingMode != ClippingMode.None;
        }
        else
          _isUseClipShapeEnabled = false;

        NotifyPropertyChanged(() => IsUseClipShapeEnabled);
      }
    }

    #endregion

    #region Internal Methods

    internal override void SetupEvents()
    {
      base.SetupEvents();
      // Settings are copied in before subscribing so the panel starts from the current shared
      // values.
      DisplayType = LatLongControlEnvironment.Settings.DisplayType;
      ShowCardinalDirection = LatLongControlEnvironment.Settings.ShowCardinalDirection;
      // Every subscription here is removed in RemoveEvents; a missing pairing would keep this
      // panel alive through the static settings object.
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

    private bool _showCardinalDirection = LatLongControlEnvironment.Settings.ShowCardinalDirection;
    public bool ShowCardinalDirection
    {
      get => _showCardinalDirection;
      set => SetProperty(ref _showCardinalDirection, value, () => ShowCardinalDirection);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Mirrors a shared setting change and marks the project changed. The custom origin is
    /// re-announced on any change because its displayed text depends on the format.
    /// </summary>
    private void LatLongSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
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
      NotifyPropertyChanged(() => CustomOriginX);
      NotifyPropertyChanged(() => CustomOriginY);
    }

    protected override void IsCustomOriginUpdated()
    {
      base.IsCustomOriginUpdated();
      NotifyPropertyChanged(() => CustomOriginX);
      NotifyPropertyChanged(() => CustomOriginY);
    }
    #endregion
  }
}
