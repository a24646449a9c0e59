/*
 * Holds the state behind a fields-picker dialog. The title, caption and FieldsPickerProperties are
 * fixed at construction, and a three-state DialogResult is set by OnOk and OnCancel.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class FieldsPickerDialogViewModel : ViewModelBase
  {
    #region Private Fields
    private bool? _dialogResult;
    #endregion

    #region Constructor
    public FieldsPickerDialogViewModel(string title, string caption, FieldsPickerProperties properties)
    {
      Title = title;
      Caption = caption;
      Properties = properties;
    }
    #endregion

    #region Properties
    public string Title { get; set; }
    public string Caption { get; set; }
    public FieldsPickerProperties Properties { get; set; }

    /// <summary>
    /// Stays null until OnOk or OnCancel runs, then holds true or false.
    /// </summary>
    public bool? DialogResult
    {
      get { return _dialogResult; }
      // Routed through SetProperty so a bound view sees the change.
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    #endregion

    #region Dialog Result Events
    public void OnOk()
    {
      DialogResult = true;
    }
    public void OnCancel()
    {
      DialogResult = false;
    }
    #endregion
  }
}
