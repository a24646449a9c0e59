using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The editor's current height: how new vertices get their Z (none given, a constant, or from the
  /// map's elevation surface), and the mode the height button turns on (the last one chosen).
  /// </summary>
  internal sealed class CurrentZ : PropertyChangedBase
  {
    private CurrentZState _state = CurrentZState.None;
    private CurrentZState _currentCaptureModeState = CurrentZState.Constant;

    public CurrentZState State
    {
      get => _state;
      private set => SetProperty(ref _state, value);
    }

    /// <summary>The mode (Constant or Surface) that turning the height on takes: the last one chosen.</summary>
    public CurrentZState CurrentCaptureModeState
    {
      get => _currentCaptureModeState;
      private set => SetProperty(ref _currentCaptureModeState, value);
    }

    /// <summary>Whether a map view is active, in which heights can be given.</summary>
    public bool IsEnabledEnvironment => EditingModule.ActiveMapView != null;

    /// <summary>Whether the active map has an elevation surface.</summary>
    public bool HasSurfaces => EditingModule.TheMap?.GetElevationSurfaceLayers().Any() ?? false;

    /// <summary>Heights from the surface need the environment and a surface.</summary>
    public bool IsSurfaceZAllowable => IsEnabledEnvironment && HasSurfaces;

    /// <summary>Takes the state; a mode taken (Constant or Surface) is the one turning the height on takes later.</summary>
    internal Task SetState(CurrentZState state)
    {
      if (state != CurrentZState.None)
        CurrentCaptureModeState = state;
      State = state;
      return Task.CompletedTask;
    }

    /// <summary>Turns the height off when it is on, else on in the last mode chosen.</summary>
    internal Task ToggleState() => SetState(State == CurrentZState.None ? CurrentCaptureModeState : CurrentZState.None);
  }
}
