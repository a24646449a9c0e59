using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// The model of the dialog that asks for one number (the radius of a circle being drawn: the new element
  /// feedback's key entry), shown in the page's units or not; as the part's text dialog, its DialogResult stays
  /// null until OnOk sets it true or OnCancel false.
  /// </summary>
  internal class NumberDialogViewModel : ViewModelBase
  {
    private string _dialogTitle;
    private double _numberValue;
    private bool _usePageUnits;
    private bool? _dialogResult;

    public string DialogTitle
    {
      get => _dialogTitle;
      set => SetProperty(ref _dialogTitle, value, () => DialogTitle);
    }

    /// <summary>The number shown and, once the dialog is confirmed, the one entered.</summary>
    public double NumberValue
    {
      get => _numberValue;
      set => SetProperty(ref _numberValue, value, () => NumberValue);
    }

    /// <summary>Whether the number is in the page's units (a length on the page) rather than a plain value.</summary>
    public bool UsePageUnits
    {
      get => _usePageUnits;
      set => SetProperty(ref _usePageUnits, value, () => UsePageUnits);
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public void OnOk() => DialogResult = true;

    public void OnCancel() => DialogResult = false;
  }
}
