/*
 * A message window built in code: a DockPanel row holding an optional 32-pixel icon docked left
 * and the wrapping text, stacked above a right-aligned OK button. IconOf picks a system icon for
 * the MessageType. The icon is converted to a WPF bitmap through its handle and added only when
 * IconOf returns one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// A window that tells the user a message: the kind's icon (error, warning, question,
  /// information), the text, and an OK button that closes it. Owned by the main window.
  /// </summary>
  public class ErrorMessageDialog : ProWindow
  {
    public ErrorMessageDialog(string title, string message, MessageType messageType)
    {
      Title = title;
      SizeToContent = SizeToContent.WidthAndHeight;
      ResizeMode = ResizeMode.NoResize;
      WindowStartupLocation = WindowStartupLocation.CenterOwner;
      // Together with SizeToContent and wrapping, long text wraps at 600 pixels instead of
      // widening the window.
      MaxWidth = 600;
      // The main window becomes the owner only when it exists and is loaded; otherwise the dialog
      // has no owner.
      if (Application.Current?.MainWindow != null && Application.Current.MainWindow.IsLoaded)
        Owner = Application.Current.MainWindow;

      // Being both default and cancel, the button is pressed by Enter as well as Escape, and each
      // closes the dialog.
      var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 80, Margin = new Thickness(0, 12, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
      ok.Click += (s, e) => Close();
      var text = new TextBlock { Text = message ?? string.Empty, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
      var row = new DockPanel();
      System.Drawing.Icon icon = IconOf(messageType);
      if (icon != null)
      {
        var image = new Image
        {
          Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()),
          Width = 32,
          Height = 32,
          Margin = new Thickness(0, 0, 12, 0),
          VerticalAlignment = VerticalAlignment.Top,
        };
        DockPanel.SetDock(image, Dock.Left);
        row.Children.Add(image);
      }
      row.Children.Add(text);
      var panel = new StackPanel { Margin = new Thickness(16) };
      panel.Children.Add(row);
      panel.Children.Add(ok);
      Content = panel;
    }

    private static System.Drawing.Icon IconOf(MessageType messageType)
    {
      switch (messageType)
      {
        case MessageType.Error: return System.Drawing.SystemIcons.Error;
        case MessageType.Warning: return System.Drawing.SystemIcons.Warning;
        case MessageType.Confirmation: return System.Drawing.SystemIcons.Question;
        case MessageType.Information: return System.Drawing.SystemIcons.Information;
        case MessageType.Lock: return System.Drawing.SystemIcons.Shield;
        case MessageType.Critical:
        case MessageType.Error_OK: return System.Drawing.SystemIcons.Error;
        case MessageType.OK:
        case MessageType.Success:
        case MessageType.Tip: return System.Drawing.SystemIcons.Information;
        // Any kind not listed gets no icon, so the text fills the whole row.
        default: return null;
      }
    }
  }
}
