using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// A warning of the system (low memory, the clipboard, ...) shown as a notification with its
  /// own view (Content) and a help topic.
  /// </summary>
  internal sealed class SystemWarningNotification : Notification
  {
    internal SystemWarningNotification(string message, uint helpContext, string helpTopic)
      : base(NotificationLevel.Application, NotificationType.Warning)
    {
      Title = Properties.Resources.AppName;
      Message = message;
      HelpContext = helpContext;
      HelpTopic = helpTopic;
      Severity = SeverityLevel.High;
    }

    /// <summary>The help context number of the warning.</summary>
    internal uint HelpContext { get; }

    /// <summary>The view shown in the notification.</summary>
    public System.Windows.FrameworkElement Content { get; set; }
  }

  /// <summary>The view of a system warning: the warning's text (its data context is the notification).</summary>
  internal sealed class SystemWarningView : UserControl
  {
    public SystemWarningView()
    {
      var text = new TextBlock { TextWrapping = System.Windows.TextWrapping.Wrap };
      text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Notification.Message)));
      Content = text;
    }
  }
}
