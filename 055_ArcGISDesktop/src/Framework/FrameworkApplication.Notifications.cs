using System;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The application's notifications (the toasts of the notification window).</summary>
  public partial class FrameworkApplication
  {
    /// <summary>Seconds during which a notification of the same title and text is not shown again.</summary>
    public static int NotificationInterval
    {
      get => _this?._notificationInterval ?? 60;
      set
      {
        if (_this != null)
          _this._notificationInterval = value;
      }
    }

    /// <summary>Shows the notification in the notification window (on the UI thread).</summary>
    public static void AddNotification(Notification notification)
    {
      if (notification == null || _this == null)
        return;
      _this.Dispatcher.BeginInvoke(new Action(() =>
      {
        _this._notificationWindow ??= new NotificationWindow();
        _this._notificationWindow.AddNotification(notification);
      }), DispatcherPriority.Background);
    }

    /// <summary>Takes the notification off the notification window.</summary>
    public static void RemoveNotification(Notification notification)
    {
      if (notification == null || _this == null)
        return;
      _this.Dispatcher.BeginInvoke(new Action(() => _this._notificationWindow?.RemoveNotification(notification)));
    }

    /// <summary>True when the notification is not to be shown: under tests, and until the main window shows.</summary>
    protected internal virtual bool CanSuppressNotification(Notification notification)
    {
      if (TestMode || MainWindow == null || !MainWindow.IsLoaded)
        return true;
      return false;
    }

    /// <summary>Gives the notification window its owner and puts it at the lower right of the work area.</summary>
    internal void InitializeNotificationFramework()
    {
      NotificationWindow window = _notificationWindow;
      if (window == null)
        return;
      if (window.Owner == null && MainWindow != null && !ReferenceEquals(MainWindow, window))
        window.Owner = MainWindow;
      Rect area = SystemParameters.WorkArea;
      window.Left = area.Right - window.Width;
      window.Top = area.Bottom - (window.ActualHeight > 0 ? window.ActualHeight : 120);
    }

  }
}
