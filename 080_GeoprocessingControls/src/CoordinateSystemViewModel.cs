using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// Backs the coordinate system dialog of a coordinate system parameter (CoordinateSystemView beside it, which the dialog
  /// manager finds from this name in this assembly): the picker's properties that the dialog edits, its title, and how it
  /// was closed.
  /// </summary>
  internal class CoordinateSystemViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public CoordinateSystemViewModel(CoordinateSystemPickerProperties props)
    {
      CoordinateSystemPickerProps = props ?? new CoordinateSystemPickerProperties();
    }

    public CoordinateSystemPickerProperties CoordinateSystemPickerProps { get; }

    /// <summary>The dialog's title (the parameter's name).</summary>
    public string DialogTitle { get; set; }

    /// <summary>Null while the dialog is open or when it was closed without OK or Cancel; true is OK.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }
  }
}
