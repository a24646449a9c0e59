using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Media;
using System.IO;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The notification window displays notifications to the user in the lower right hand corner of the display.
  /// A notification can either be an informational notice, a hyperlink to some website, or an
  /// action that the user can trigger itself. 
  /// </summary>
  internal partial class NotificationWindow : Window
  {
    #region Constructors

    /// <summary>
    /// Constructor to create an instance of this window class
    /// </summary>
    internal NotificationWindow()
    {
      InitializeComponent();

      FlowDirection = FrameworkApplication.FlowDirection;

      // Bind the notifications collection to the control.
      NotificationsControl.DataContext = Notifications;

      this.Closing += NotificationWindow_Closing;

      double scaleFactor = FrameworkApplication.RegSettings.ScaleFactor;
      // The XAML width of 350 is scaled; at 1.5 this gives 525. Height follows content through
      // SizeToContent.
      if (scaleFactor != 1)
      {
        Width = Width * scaleFactor;
      }
    }
    #endregion

    #region Construction

    /// <summary>
    /// Attach to any 'Hyperlinks' in notification controls so that we can control navigation with clicks
    /// </summary>
    void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
      Hyperlink link = (Hyperlink)sender;
      if (link == null)
        return;
      var hyperlinkUri = link.NavigateUri;
      if (hyperlinkUri == null)
        return;

      if (Uri.IsWellFormedUriString(hyperlinkUri.ToString(), UriKind.Absolute))
      {
        // is the URI a command? We detect this with <command:NameOfCommand>
        if (hyperlinkUri.ToString().StartsWith("command:"))
        {
          // find the notification in the top level parent.  USing its ID to link up the event
          var parent = UIHelper.FindAncestorByName<Grid>(link, "NotificationWindow");
          // safety first?
          if (parent == null)
            return;
          
          // The template binds Grid.Tag to the notification's Id, so this parses back to that Id.
          int id = int.Parse(parent.Tag.ToString());
          // strip out the "command:"
          string commandName = hyperlinkUri.ToString().Substring(8);

          //command uses<command:x> => Notifications.OnHyperlinkCommand(x)
          {
            foreach (Notification n in Notifications)
            {
              if (n.Id == id)
              {
                n.OnHyperlinkCommand(commandName);
                break;
              }
            }
          }
        }
        else
        {
          //show the navigated page in the default browser
          System.Diagnostics.Process.Start(new ProcessStartInfo()
          {
            FileName = hyperlinkUri.ToString(), UseShellExecute = true 
          });
        }
      }
    }

    /// <summary>
    /// preventing the window from being closed
    /// </summary>
    private void NotificationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Always cancelled, so the window instance survives and is reused through Show and Hide.
      e.Cancel = true;
    }

    #endregion

    #region Show and Hide this window
    /// <summary>
    /// Adds a notification to the window.
    /// </summary>
    public void AddNotification(Notification notification)
    {
      try
      {
        if (!(Application.Current is FrameworkApplication app))
          return;

        if (app.CanSuppressNotification(notification))
          return;

        app.InitializeNotificationFramework();

        // The same instance already queued or on screen is dropped here, before an Id is assigned,
        // so one object never gets two Ids.
        if (buffer.Contains(notification) || Notifications.Contains(notification))
          return;

        // The duplicate key is the hash of (Title, Message), or of (Title, Content) when Message
        // is null or empty. With neither, the key stays 0, so all such notifications share one
        // entry.
        int hash = 0;
        if (!String.IsNullOrEmpty(notification.Message))
          hash = (notification.Title, notification.Message).GetHashCode();
        else
        {
          var contentItem = notification.GetType().GetProperty("Content")?.GetValue(notification, null);

          if (contentItem != null)
            hash = (notification.Title, contentItem).GetHashCode();
        }

        // This query is lazy; it is evaluated inside the foreach below, so the cutoff uses the
        // time at that point, not at this line.
        var oldCacheItems = _lastNotifications.Where(x => (DateTime.Now - x.Value).TotalSeconds >= FrameworkApplication.NotificationInterval);

        // Expired entries are purged only while the main window is not input-idle. Otherwise they
        // stay and keep matching keys, so repeats stay suppressed.
        if (!FrameworkWindow.Current.IsInputIdle)
        {
          // Enumerating _lastNotifications while removing from it throws; the surrounding catch
          // then drops the notification silently.
          foreach (var p in oldCacheItems)
            _lastNotifications.Remove(p.Key);
        }

        // High severity bypasses the repeat check and is never recorded below, so it never
        // suppresses later notices.
        if (!_lastNotifications.ContainsKey(hash) || notification.Severity == Notification.SeverityLevel.High)
        {
          // Ids are assigned in arrival order, including buffered items. Grid.Tag binds to Id, and
          // click, resize and command lookups parse it back.
          notification.Id = count++;
          //If the notifications collection is full store the new notification in the buffer.
          if (Notifications.Count + 1 > MAX_NOTIFICATIONS)
            buffer.Add(notification);
          else
          {
            Notifications.Add(notification);
            if (notification.ShowsInNotificationPane)
            {
              // Only notices shown at once go to the notification pane here; ones promoted from
              // the buffer later are not added.
              int id = notification.Id;
              //This message will become visible in the notifications pane
              NotificationManager.AddNotification(new NotificationItem(
                     key: id.ToString(),
                     isApplicationLevel: notification.IsApplicationLevel,
                     icon: "",
                     title: notification.Title,
                     imageSource: notification.ImageSource,
                     imageType: notification.Type,
                     onCloseCommand: null,
                     onCloseCommandParamter: null,
                     onCloseCommandExecutionContext: null,
                     message: notification.Message,
                     dateRaised: DateTime.Now,
                     onClickCommand: null,
                     onClickCommandParameter: null,
                     onClickCommandExecutionContext: null,
                     onHyperlinkCommand: (obj) => notification.OnHyperlinkCommand((obj as Hyperlink)?.NavigateUri.AbsoluteUri),
                     hideBuiltinBadge: false,
                     helpTopic: notification.HelpTopic,
                     onHelpTopicClicked: notification.OverrideLearnMore ? () => notification.OnHelpTextClicked() : null));
            }
          }

          // The window is shown with ShowActivated false, so it does not take focus from the main
          // window.
          if ((Notifications.Count > 0) && (!IsActive))
            Show();

          if (notification.Severity != Notification.SeverityLevel.High)
            _lastNotifications.Add(hash, DateTime.Now);
        }
      }
      catch { }
    }

    /// <summary>
    /// Removes a notification from the window.
    /// </summary>
    public void RemoveNotification(Notification notification)
    {
      if (Notifications.Contains(notification))
          Notifications.Remove(notification);

      //If the buffer is not empty move a notification from the buffer to the notifications collection
      if (buffer.Count > 0)
      {
        Notifications.Add(buffer[0]);
        buffer.RemoveAt(0);
      }
      //Hide the window if there are no notifications
      if (Notifications.Count < 1)
        Hide();
    }

    private void NotificationWindowSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Fix for the Performance Degradation issue in the notification panel.
      // The notification panel previously used to loop when the
      // notification count is more than 2 and if the 1st notification has a timeout.
      if (e.NewSize.Height != 0) return;

      var notificationWindowUIPanelGrid = sender as Grid;
      string strNotificationWindowTag = notificationWindowUIPanelGrid?.Tag?.ToString();
      // Bail if the tag is null or empty
      if (string.IsNullOrEmpty(strNotificationWindowTag)) return;

      // Try to find the notification that is being removed
      RemoveNotification(Notifications.First(n => n?.Id == int.Parse(strNotificationWindowTag)));
    }

    #endregion

    #region Mouse Events

    /// <summary>
    /// Handles the event when the user clicks on a notification
    /// </summary>
    private void NotificationMouseDown(object sender, MouseButtonEventArgs e)
    {
      int tag = int.Parse((sender as Grid).Tag.ToString());
      foreach (Notification n in Notifications)
      {
        // ClickCount 1 keeps the extra presses of a double click from running OnClick again.
        if (n.Id == tag && e.ClickCount == 1)
        {
          n.OnClick();
          break;
        }

      }
    }

    #endregion

    #region Misc
    private const byte MAX_NOTIFICATIONS = 4;
    //This collection contains the notifications that are currently shown in the window.
    internal Notifications Notifications = new Notifications();
    //This collection contains the items that are buffered and waiting to be added to the notifications collection.
    private readonly Notifications buffer = new Notifications();
    //This dictionary contains the hashcodes of the previous notifications with their creation time
    private Dictionary<int, DateTime> _lastNotifications = new Dictionary<int, DateTime>();
    private int count;
    #endregion

    /// <summary>
    /// Alarm sound when a notification appears
    /// </summary>
    private void NotificationWindow_Loaded(object sender, RoutedEventArgs e)
    {
      if (FrameworkApplication.NotificationPlaySound)
      {
        string notificationAudioResource = @"C:\Windows\Media\Windows Notify Messaging.wav";

        if (File.Exists(notificationAudioResource))
        {
          var player = new System.Media.SoundPlayer(notificationAudioResource);
          player.Play();
        }
        else
          SystemSounds.Exclamation.Play();
      }
    }

    private void HelpText_Click(object sender, RoutedEventArgs e)
    {
      var link = sender as Hyperlink;

      if (link == null)
        return;

      var notification = link.DataContext as Notification;

      if (notification == null)
        return;

      // OverrideLearnMore takes precedence over HelpTopic.
      if (notification.OverrideLearnMore)
        notification.OnHelpTextClicked();

      else if (!String.IsNullOrEmpty(notification.HelpTopic))
        FrameworkApplication.ShowHelpTopic(notification.HelpTopic);
    }
  }
  /// <summary>
  /// Simple container class for notifications
  /// </summary>
  internal class Notifications : ObservableCollection<Notification>
  { }
}
