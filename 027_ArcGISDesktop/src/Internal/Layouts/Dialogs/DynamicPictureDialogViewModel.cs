using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// Collects a dynamic picture address. DynamicUrl starts empty and is not checked on OK.
  /// </summary>
  internal class DynamicPictureDialogViewModel : ViewModelBase
  {
    public DynamicPictureDialogViewModel(string title, string caption)
    {
      Title = title;
      Caption = caption;
      DynamicUrl = "";
    }
    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the caption.
    /// </summary>
    public string Caption { get; set; }

    private string _dynamicUrl;

    /// <summary>
    /// Gets or sets the dynamic URL.
    /// </summary>
    /// <value>The dynamic URL.</value>
    public string DynamicUrl
    {
      get { return _dynamicUrl; }
      set { SetProperty(ref _dynamicUrl, value, "DynamicUrl"); }
    }

    private bool? _dialogResult;
    /// <summary>
    /// Gets or sets the dialog result.
    /// </summary>
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    /// <summary>
    /// True for OK and false for Cancel. Null means the dialog is still open.
    /// </summary>
    public void OnOk()
    {
      DialogResult = true;
    }

    public void OnCancel()
    {
      DialogResult = false;
    }
  }
}
