using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>The export pane's run mode picker: its modes, the one picked (the first, background, at the start) and its tooltip.</summary>
  internal class RunModeControlViewModel : PropertyChangedBase
  {
    private ObservableCollection<RunModePickerItem> _runModes;
    private RunModePickerItem _selectedMode;
    private string _toolTip;

    public ObservableCollection<RunModePickerItem> run_modes
    {
      get { return _runModes; }
      set
      {
        SetProperty(ref _runModes, value, () => run_modes);
        if (_selectedMode == null && value != null && value.Count > 0)
          selected_mode = value[0];
      }
    }

    public RunModePickerItem selected_mode
    {
      get { return _selectedMode; }
      set { SetProperty(ref _selectedMode, value, () => selected_mode); }
    }

    /// <summary>The picked mode's place in the list (0, background, when none is picked).</summary>
    public int SelectedIndex => _runModes == null || _selectedMode == null ? 0 : System.Math.Max(0, _runModes.IndexOf(_selectedMode));

    public string ToolTip_RunMode
    {
      get { return _toolTip; }
      set { SetProperty(ref _toolTip, value, () => ToolTip_RunMode); }
    }
  }
}
