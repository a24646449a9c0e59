using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Contracts;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>The application's notifications (the toasts of the notification window), its backstage and its help.</summary>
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

    /// <summary>Plays a sound when a notification appears (the user's setting).</summary>
    public static bool NotificationPlaySound
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.NotificationPlaySound;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.NotificationPlaySound = value;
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
    internal bool CanSuppressNotification(Notification notification)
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

    /// <summary>Opens the backstage on the tab of the ID (its first tab when the ID is empty).</summary>
    public static void OpenBackstage(string tabID = "")
    {
      FrameworkWindow.Current?.OpenBackstage(tabID);
    }

    /// <summary>Closes the backstage.</summary>
    public static void CloseBackstage()
    {
      FrameworkWindow.Current?.CloseBackstage();
    }

    /// <summary>
    /// Opens the help on the topic: the configuration's help address (IConfigurationHelp) followed
    /// by the topic, or by its start page for "home" or no topic.
    /// </summary>
    public static void ShowHelpTopic(string helpContextID)
    {
      string address = GetHelpAddress(_this?.ConfigurationManager as IConfigurationHelp, helpContextID);
      if (address == null || TestMode)
        return;
      Process.Start(new ProcessStartInfo(address) { UseShellExecute = true });
    }

    /// <summary>The help address of the topic: the help's base address with the topic, or with its start page for "home" or no topic.</summary>
    internal static string GetHelpAddress(IConfigurationHelp help, string helpContextID)
    {
      if (help == null || string.IsNullOrEmpty(help.WebHelpURL))
        return null;
      string page = string.IsNullOrEmpty(helpContextID) || helpContextID == "home" ? help.HelpStartPage : Uri.EscapeDataString(helpContextID);
      return help.WebHelpURL.TrimEnd('/') + "/" + (page ?? string.Empty).TrimStart('/');
    }
  }
}
