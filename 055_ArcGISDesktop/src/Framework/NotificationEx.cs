using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Notification manager allows displaying transient messages to the user or clearing notifications previously
  /// posted by the putNotification call.
  /// </summary>
  public class NotificationManagerEx : NotificationManager
  {
    /// <summary>
    /// Clears all notifications within a given group, 
    /// </summary>
    /// <param name="group"></param>
    public static new void ClearNotifications(string group)
    {
      // "new" hides the base static member, and the call just forwards to it.
      NotificationManager.ClearNotifications(group);
    }

    /// <summary>
    /// Observable Notification item collection - only for internal use
    /// </summary>
    public new static ObservableCollection<NotificationItem> NotificationItems
    {
      get
      {
        // The items come from the current NotificationManager instance, not a static list. Code
        // holding this collection sees later additions and removals.
        return NotificationManager.Current.NotificationItems;
      }
    }  
  }

  /// <summary>
  /// A wrapper around NotificationItem to allow public creation of outside of the internal utility code
  /// </summary>
  public class CustomNotificationItem : NotificationItem
  {
    /// <summary>
    /// Creates a custom notification item
    /// </summary>
    public CustomNotificationItem(string id,
                                    string groupName,
                                    string message,
                                    ImageSource imageSource,
                                    NotificationType type,
                                    string actionText,
                                    Delegate action = null,
                                    object[] actionArgs = null,
                                    string details = "",
                                    bool showContextMenu = true,
                                    string helpContextID = null,
                                    DateTime date = new DateTime(),
                                    string customContextMenuItemText = "",
                                    Delegate customContextMenuItemDelegate = null,
                                    object[] contextMenuItemArgs = null,
                                    Action<object> messageHyperlinkCallback = null,
                                    bool hideAlwaysDismiss = false)
      : base(id, false, groupName, message, imageSource, type, actionText, action, actionArgs, details, showContextMenu,
        helpContextID, date, customContextMenuItemText, customContextMenuItemDelegate, contextMenuItemArgs, messageHyperlinkCallback, hideAlwaysDismiss) 
    { }
  }
}
