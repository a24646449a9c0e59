using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The state of the align parcel tool that its commands switch: whether the search buffer is
  /// shown and whether the selection mode is switched.
  /// </summary>
  internal class AlignParcelViewModel : PropertyChangedBase
  {
    private bool _showBuffer;
    private bool _selectionModeSwitch;

    /// <summary>Whether the tool's search buffer is drawn.</summary>
    public bool ShowBuffer
    {
      get => _showBuffer;
      set => SetProperty(ref _showBuffer, value, () => ShowBuffer);
    }

    /// <summary>Whether the tool selects by its other selection mode.</summary>
    public bool SelectionModeSwitch
    {
      get => _selectionModeSwitch;
      set => SetProperty(ref _selectionModeSwitch, value, () => SelectionModeSwitch);
    }

    internal Task ToggleBuffer()
    {
      ShowBuffer = !ShowBuffer;
      return Task.CompletedTask;
    }

    internal Task SwitchSelection()
    {
      SelectionModeSwitch = !SelectionModeSwitch;
      return Task.CompletedTask;
    }
  }
}
