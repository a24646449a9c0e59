using System.Windows;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  /// <summary>
  /// Shows the view models' messages in the framework's message box.
  /// </summary>
  internal class DialogService : IDialogService
  {
    public MessageBoxResult ShowMessageBox(string text, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Question)
    {
      return MessageBox.Show(text, caption, button, image);
    }
  }
}
