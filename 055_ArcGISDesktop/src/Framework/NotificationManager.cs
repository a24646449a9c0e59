using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Keeps the application's notification list (the entries the notification pane shows): the
  /// parts add entries and remove them by ID, by group, or with the project they belong to. The
  /// application makes one at start (Init makes it the current one).
  /// </summary>
  public class NotificationManager
  {
    private static NotificationManager _current;
    private static readonly object _lock = new object();
    private readonly ObservableCollection<NotificationItem> _items = new ObservableCollection<NotificationItem>();

    /// <summary>The application's notification manager (made on first use when the application made none).</summary>
    public static NotificationManager Current
    {
      get
      {
        lock (_lock)
          return _current ??= new NotificationManager();
      }
    }

    /// <summary>Makes this the application's notification manager.</summary>
    public void Init()
    {
      lock (_lock)
        _current = this;
    }

    /// <summary>The entries, newest first.</summary>
    public ObservableCollection<NotificationItem> NotificationItems => _items;

    /// <summary>Adds the entry first in the list; an entry of the same ID is replaced.</summary>
    public static void AddNotification(NotificationItem item)
    {
      if (item == null)
        return;
      var items = Current._items;
      lock (items)
      {
        var old = items.FirstOrDefault(i => i.ID == item.ID);
        if (old != null)
          items.Remove(old);
        items.Insert(0, item);
      }
    }

    /// <summary>Removes the entry of the ID.</summary>
    public static void RemoveNotification(string id)
    {
      Remove(i => i.ID == id);
    }

    /// <summary>Removes the entries of the group.</summary>
    public static void ClearNotifications(string group)
    {
      Remove(i => i.Group == group);
    }

    /// <summary>Removes the entries that belong to the open project (all but the application's).</summary>
    public static void ClearProjectNotifications()
    {
      Remove(i => !i.IsApplicationLevel);
    }

    private static void Remove(Func<NotificationItem, bool> match)
    {
      var items = Current._items;
      lock (items)
      {
        foreach (var item in items.Where(match).ToList())
          items.Remove(item);
      }
    }
  }
}
