using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Editing
{
  internal static partial class EditUtil
  {
    /// <summary>Shows the message with the caption and an OK button, on the UI thread.</summary>
    internal static Task<MessageBoxResult> ShowMessageBox(string text, string caption) =>
      Application.Current.Dispatcher.InvokeAsync(() => DialogManager.ShowMessageBox(text, caption, MessageBoxButton.OK, MessageBoxImage.Information)).Task;
  }
}
