using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// A view model shown in a modal dialog window with OK and Cancel; its view is the user control named as
  /// the view model without "Model" (PasteSpecialViewModel: PasteSpecialView). The dialog's result is kept
  /// in DialogResult.
  /// </summary>
  internal abstract class UserControlDialogViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }

    /// <summary>Whether OK may close the dialog.</summary>
    protected internal virtual bool CanAccept => true;

    /// <summary>Shows the view model in a modal dialog with the title, on the UI thread; resizable when asked.</summary>
    internal static Task ShowModal(string title, UserControlDialogViewModel viewModel, bool resizable)
    {
      if (FrameworkApplication.TestMode)
        return Task.CompletedTask;
      return Application.Current.Dispatcher.InvokeAsync(() =>
      {
        var viewType = viewModel.GetType().Assembly.GetType(viewModel.GetType().FullName.Substring(0, viewModel.GetType().FullName.Length - "Model".Length));
        var view = viewType != null ? (FrameworkElement)Activator.CreateInstance(viewType) : null;
        var window = new UserControlDialogView(viewModel, view)
        {
          Title = title,
          ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize,
        };
        if (FrameworkApplication.Current?.MainWindow is Window owner && owner.IsVisible)
          window.Owner = owner;
        viewModel.DialogResult = window.ShowDialog();
      }).Task;
    }
  }
}
