/*
 * Captures the text, caption, buttons, icon and default result of a message box at construction
 * and shows the ArcGIS Pro framework message box with them on each call, so one instance can be
 * shown more than once.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Intelligence.Interfaces;
using Microsoft.Win32;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  public class MessageBoxProxy : IMessageBox
  {
    public MessageBoxProxy(string message, string label, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
    {
      Message = message;
      Label = label;
      MessageBoxButton = button;
      MessageBoxImage = image;
      DefaultResult = defaultResult;
    }

    public string Message { get; }

    public string Label { get; }

    public MessageBoxButton MessageBoxButton { get; }

    public MessageBoxImage MessageBoxImage { get; }

    public MessageBoxResult DefaultResult { get; }

    public MessageBoxResult Show()
    {
      return MessageBox.Show(Message, Label, MessageBoxButton, MessageBoxImage, DefaultResult);
    }

    public MessageBoxResult ShowWithCheckBox(ref bool noRemind, string checkBoxMessage)
    {
      // noRemind is passed by ref so the checkbox state flows back to the caller; null and an
      // empty string fill the overload's remaining parameters.
      return MessageBox.Show(ref noRemind, checkBoxMessage, null,
        Message, Label, MessageBoxButton, MessageBoxImage, DefaultResult, "");
    }
  }
}
