using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>Shows the views of view models as windows, and message and file dialogs (see <see cref="DialogManager"/>).</summary>
  public interface IDialogManager
  {
    Window Show(ViewModelBase viewModel, ViewModelBase parentViewModel, Point? showPosition, EventHandler callback);

    void ShowDialog(ViewModelBase viewModel, ViewModelBase parentViewModel, Point? showPosition, EventHandler callback);

    MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button, MessageBoxImage image = MessageBoxImage.Question);

    bool? ShowFileDialog(FileDialog dialog, Window owner);
  }

  /// <summary>Finds the window that shows a view model.</summary>
  public interface IDialogManagerUI
  {
    Window FindParentingWindow(ViewModelBase viewModel);

    IntPtr FindParentingWindowHandle(ViewModelBase viewModel);
  }

  /// <summary>A view model's link to the view that shows it; the dialog manager sets it.</summary>
  public interface IView
  {
    ContentControl View { get; set; }
  }
}
