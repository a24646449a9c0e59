/*
 * Dialog view model whose title, caption and text are set once by the constructor. DialogResult
 * stays null until OnOk sets it to true or OnCancel sets it to false, and each change raises a
 * property notification.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class TextDialogViewModel : ViewModelBase
  {
    public TextDialogViewModel(string title, string caption, string text)
    {
      Title = title;
      NotifyPropertyChanged(() => Title);
      Caption = caption;
      NotifyPropertyChanged(() => Caption);
      Text = text;
      NotifyPropertyChanged(() => Text);
    }

    public string Title { get; set; }
    public string Caption { get; set; }
    public string Text { get; set; }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }
    private bool? _dialogResult = null;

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
