using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// An entry of the application's notification list (NotificationManager.AddNotification): what
  /// happened, when, of which kind, with the actions the user can take from it. The parts make
  /// entries with the constructors below, each naming its arguments in its own words; they all
  /// fill the same entry.
  /// </summary>
  public class NotificationItem : INotifyPropertyChanged
  {
    private bool _isRead;

    /// <summary>An entry with a text, its kind and the text shown when the entry is opened.</summary>
    public NotificationItem(string name, bool displaySourceName, string notificationText, NotificationType notificationType,
      string fullNotificationText = "", bool displayNotificationDetails = false)
    {
      ID = name;
      Title = notificationText;
      Details = fullNotificationText;
      Type = notificationType;
    }

    /// <summary>An entry with an image and an action the user can run from it.</summary>
    public NotificationItem(string id, bool displaySourceName, string message, object imageSource, NotificationType type,
      string actionText = null, Delegate action = null, object[] actionArgs = null, string details = "",
      bool showContextMenu = true, string helpContextID = null, DateTime date = new DateTime())
      : this(id, displaySourceName, null, message, imageSource, type, actionText, action, actionArgs, details, showContextMenu, helpContextID, date)
    {
    }

    /// <summary>An entry of a group (NotificationManager.ClearNotifications clears a group) with its actions.</summary>
    public NotificationItem(string id, bool displaySourceName, string groupName, string message, object imageSource, NotificationType type,
      string actionText, Delegate action = null, object[] actionArgs = null, string details = "", bool showContextMenu = true,
      string helpContextID = null, DateTime date = new DateTime(), string customContextMenuItemText = "",
      Delegate customContextMenuItemDelegate = null, object[] contextMenuItemArgs = null,
      Action<object> messageHyperlinkCallback = null, bool hideAlwaysDismiss = false)
    {
      ID = id;
      Group = groupName;
      Title = message;
      Image = imageSource;
      Type = type;
      Details = details;
      HelpTopic = helpContextID;
      Date = date;
      HyperlinkCallback = messageHyperlinkCallback;
      IsUserDismissable = !hideAlwaysDismiss;
      AddAction(actionText, action, actionArgs);
      AddAction(customContextMenuItemText, customContextMenuItemDelegate, contextMenuItemArgs);
    }

    /// <summary>An entry with details, whose context menu may offer one more action.</summary>
    public NotificationItem(string id, bool displaySourceName, string message, object imageSource, NotificationType type,
      string details, bool showContextMenu, DateTime date = new DateTime(), string customContextMenuItemText = "",
      Action customContextMenuItemDelegate = null)
    {
      ID = id;
      Title = message;
      Image = imageSource;
      Type = type;
      Details = details;
      Date = date;
      AddAction(customContextMenuItemText, customContextMenuItemDelegate, null);
    }

    /// <summary>An entry of a category with a callback, which the user may or may not dismiss.</summary>
    public NotificationItem(string name, bool delay, string description, object iconSource, NotificationType notificationType,
      string category, Delegate callback, object[] callbackParameters, string identifier, bool isUserDismissable,
      string telemetryId, DateTime timestamp, string imageFilename)
    {
      ID = string.IsNullOrEmpty(identifier) ? name : identifier;
      Title = name;
      Details = description;
      Image = iconSource ?? (string.IsNullOrEmpty(imageFilename) ? null : imageFilename);
      Type = notificationType;
      Group = category;
      IsUserDismissable = isUserDismissable;
      Date = timestamp;
      AddAction(null, callback, callbackParameters);
    }

    /// <summary>An entry with an update action and a view action (e.g. a project whose portal copy changed).</summary>
    public NotificationItem(object imageSource, bool imageIsAvatar, string title, NotificationType type,
      string updateActionText, Delegate updateAction, object[] updateActionArgs, string content, bool anchor,
      string itemID, DateTime timeStamp, string timeSpan, string viewActionText, Delegate viewAction, object[] viewActionArgs)
    {
      ID = Guid.NewGuid().ToString();
      Title = title;
      Details = content;
      Image = imageSource;
      Type = type;
      Date = timeStamp;
      AddAction(updateActionText, updateAction, updateActionArgs);
      AddAction(viewActionText, viewAction, viewActionArgs);
    }

    /// <summary>An entry that may be marked read, with a click action and another action.</summary>
    public NotificationItem(string uid, bool isRead, string title, object imageSource, NotificationType type,
      string additionalClickText, Delegate additionalClickCallback, object[] additionalClickArgs, string message,
      bool includeMessageInNotification, string notificationContent, DateTime imageSourceTime, string clickBehaviorText,
      Delegate clickCallback, object[] messageClickCallbackParams)
    {
      ID = uid;
      _isRead = isRead;
      Title = includeMessageInNotification && !string.IsNullOrEmpty(message) ? title + Environment.NewLine + message : title;
      Details = string.IsNullOrEmpty(notificationContent) ? message : notificationContent;
      Image = imageSource;
      Type = type;
      Date = imageSourceTime;
      AddAction(clickBehaviorText, clickCallback, messageClickCallbackParams);
      AddAction(additionalClickText, additionalClickCallback, additionalClickArgs);
    }

    /// <summary>An entry of a category, read already when it is kept only in the list.</summary>
    public NotificationItem(string id, bool addedToCache, string caption, object image, NotificationType notificationType,
      string message, bool isTimeout, string detailText, string category, Delegate onClickDelegate)
    {
      ID = id;
      _isRead = addedToCache;
      Title = caption;
      Details = string.IsNullOrEmpty(detailText) ? message : message + Environment.NewLine + detailText;
      Image = image;
      Type = notificationType;
      Group = category;
      AddAction(null, onClickDelegate, null);
    }

    /// <summary>An entry of a toast notification: commands for its click and close, its links and help topic.</summary>
    public NotificationItem(string key, bool isApplicationLevel, string icon, string title, object imageSource,
      NotificationType imageType, ICommand onCloseCommand, object onCloseCommandParamter, object onCloseCommandExecutionContext,
      string message, DateTime dateRaised, ICommand onClickCommand, object onClickCommandParameter,
      object onClickCommandExecutionContext, Action<object> onHyperlinkCommand, bool hideBuiltinBadge, string helpTopic,
      Action onHelpTopicClicked)
    {
      ID = key;
      IsApplicationLevel = isApplicationLevel;
      Title = title;
      Details = message;
      Image = imageSource ?? (string.IsNullOrEmpty(icon) ? null : icon);
      Type = imageType;
      Date = dateRaised;
      ClickCommand = onClickCommand;
      ClickCommandParameter = onClickCommandParameter;
      CloseCommand = onCloseCommand;
      CloseCommandParameter = onCloseCommandParamter;
      HyperlinkCallback = onHyperlinkCommand;
      HelpTopic = helpTopic;
      HelpTopicClicked = onHelpTopicClicked;
    }

    public string ID { get; }

    /// <summary>The group (category) of the entry; NotificationManager.ClearNotifications clears a group.</summary>
    public string Group { get; }

    public string Title { get; }

    public string Details { get; }

    /// <summary>The entry's image: an image source, or the path or address of one.</summary>
    public object Image { get; }

    public NotificationType Type { get; }

    public DateTime Date { get; }

    /// <summary>True for entries of the application; the others belong to the open project and go with it.</summary>
    public bool IsApplicationLevel { get; }

    public bool IsUserDismissable { get; } = true;

    public string HelpTopic { get; }

    public Action HelpTopicClicked { get; }

    public Action<object> HyperlinkCallback { get; }

    public ICommand ClickCommand { get; }

    public object ClickCommandParameter { get; }

    public ICommand CloseCommand { get; }

    public object CloseCommandParameter { get; }

    /// <summary>The actions the user can run from the entry, in order.</summary>
    public List<NotificationAction> Actions { get; } = new List<NotificationAction>();

    public bool IsRead
    {
      get => _isRead;
      set
      {
        if (_isRead == value)
          return;
        _isRead = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRead)));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Runs the entry's click: its click command, else its first action. The entry is read then.</summary>
    public void Click()
    {
      IsRead = true;
      if (ClickCommand != null)
      {
        if (ClickCommand.CanExecute(ClickCommandParameter))
          ClickCommand.Execute(ClickCommandParameter);
      }
      else if (Actions.Count > 0)
        Actions[0].Invoke();
    }

    private void AddAction(string text, Delegate callback, object[] args)
    {
      if (callback != null)
        Actions.Add(new NotificationAction(text, callback, args));
    }
  }

  /// <summary>An action of a notification entry: its caption and the callback with its arguments.</summary>
  public sealed class NotificationAction
  {
    internal NotificationAction(string text, Delegate callback, object[] args)
    {
      Text = text;
      Callback = callback;
      Arguments = args;
    }

    public string Text { get; }

    public Delegate Callback { get; }

    public object[] Arguments { get; }

    public object Invoke() => Callback.DynamicInvoke(Arguments);
  }
}
