/*
 * Shows a message box; by default it has no caption, an OK button and a question icon.
 */
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  internal interface IDialogService
  {
    MessageBoxResult ShowMessageBox(string text, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Question);
  }
}
