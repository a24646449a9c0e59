using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// Backs the coordinate system dialog (CoordinateSystemView, found by the dialog manager from
  /// this name): the picker's properties the dialog edits and how the dialog was closed.
  /// </summary>
  internal class CoordinateSystemViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public CoordinateSystemViewModel(CoordinateSystemPickerProperties props)
    {
      CoordinateSystemPickerProps = props ?? new CoordinateSystemPickerProperties();
    }

    public CoordinateSystemPickerProperties CoordinateSystemPickerProps { get; }

    /// <summary>Null while the dialog is open or when it was closed without OK or Cancel; true is OK.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }
  }
}
