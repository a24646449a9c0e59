using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Events
{
  /// <summary>How an edit came to completion.</summary>
  public enum EditCompletedType
  {
    Save,
    Discard,
    Operation,
    Undo,
    Redo,
  }

  /// <summary>The edit that completed: how, and the features (by map member) that it created, changed and deleted.</summary>
  public sealed partial class EditCompletedEventArgs : EventArgs
  {
    public EditCompletedEventArgs(EditCompletedType completedType, SelectionSet creates, SelectionSet modifies, SelectionSet deletes)
    {
      CompletedType = completedType;
      Creates = creates ?? SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>>());
      Modifies = modifies ?? SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>>());
      Deletes = deletes ?? SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>>());
    }

    public EditCompletedType CompletedType { get; }

    public SelectionSet Creates { get; }

    public SelectionSet Modifies { get; }

    public SelectionSet Deletes { get; }
  }

  /// <summary>Raised when an edit operation has run, edits are saved or discarded, or an edit is undone or redone. Subscribers are awaited in turn.</summary>
  public sealed class EditCompletedEvent : AsyncPresentationEvent<EditCompletedEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<EditCompletedEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<EditCompletedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Func<EditCompletedEventArgs, Task> action)
    {
      Model.EventAggregator.GetEvent<EditCompletedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<EditCompletedEvent>().Unregister(token);
    }

    internal static Task PublishAsync(EditCompletedEventArgs args)
    {
      return Model.EventAggregator.GetEvent<EditCompletedEvent>().BroadcastAsync(args);
    }
  }

  /// <summary>The edit operation that starts running.</summary>
  public sealed class EditStartedEventArgs : EventArgs
  {
    public EditStartedEventArgs(EditOperation operation)
    {
      Operation = operation;
    }

    public EditOperation Operation { get; }
  }

  /// <summary>Raised on the worker thread when an edit operation starts running its edits.</summary>
  public sealed class EditStartedEvent : CompositePresentationEvent<EditStartedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<EditStartedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<EditStartedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<EditStartedEvent>().Unregister(token);
    }

    internal static void Publish(EditStartedEventArgs args)
    {
      Model.EventAggregator.GetEvent<EditStartedEvent>().Broadcast(args);
    }
  }

  /// <summary>The edit operation whose edits have run.</summary>
  public sealed class EditCompletingEventArgs : EventArgs
  {
    public EditCompletingEventArgs(EditOperation operation)
    {
      Operation = operation;
    }

    public EditOperation Operation { get; }
  }

  /// <summary>Raised on the worker thread when an edit operation has run its edits, before it completes.</summary>
  public sealed class EditCompletingEvent : CompositePresentationEvent<EditCompletingEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<EditCompletingEventArgs> action, bool keepSubscriberAlive = false)
    {
      return Model.EventAggregator.GetEvent<EditCompletingEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<EditCompletingEvent>().Unregister(token);
    }

    internal static void Publish(EditCompletingEventArgs args)
    {
      Model.EventAggregator.GetEvent<EditCompletingEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// A row about to be created, changed or deleted by an edit operation. A subscriber may cancel
  /// the edit: the operation then fails with the message (and the callback, when given, runs after it).
  /// </summary>
  public sealed class RowChangedEventArgs : EventArgs
  {
    public RowChangedEventArgs(Row row, EditType editType, Guid guid)
    {
      Row = row;
      EditType = editType;
      Guid = guid;
    }

    public Row Row { get; }

    public EditType EditType { get; }

    /// <summary>The id of the edit operation that makes the change.</summary>
    public Guid Guid { get; }

    internal bool IsCanceled { get; private set; }

    internal string CancelMessage { get; private set; }

    internal bool ShowCancelMessage { get; private set; }

    internal Func<Task<bool>> CancelCallback { get; private set; }

    public void CancelEdit(string message = null, bool showMessage = true)
    {
      IsCanceled = true;
      CancelMessage = message;
      ShowCancelMessage = showMessage;
    }

    public void CancelEdit(Func<Task<bool>> callback)
    {
      IsCanceled = true;
      CancelCallback = callback;
    }
  }

  /// <summary>The subscriptions of the row events: each subscriber hears only the rows of its table.</summary>
  public abstract class RowEventBase : CompositePresentationEvent<RowChangedEventArgs>
  {
    internal SubscriptionToken RegisterForTable(Action<RowChangedEventArgs> action, Table table, bool keepSubscriberAlive)
    {
      if (action == null)
        throw new ArgumentNullException(nameof(action));
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      string tableName = table.GetName();
      // The filter is held by the event; the subscriber itself is held weakly unless it is kept alive.
      var weakTarget = keepSubscriberAlive || action.Target == null ? null : new WeakReference(action.Target);
      var method = action.Method;
      Action<RowChangedEventArgs> strongAction = weakTarget == null ? action : null;
      return Register(args =>
      {
        var subscriber = strongAction;
        if (subscriber == null && weakTarget.Target is object target)
          subscriber = (Action<RowChangedEventArgs>)Delegate.CreateDelegate(typeof(Action<RowChangedEventArgs>), target, method);
        if (subscriber == null || args?.Row == null)
          return;
        using (var rowTable = args.Row.GetTable())
        {
          if (string.Equals(rowTable.GetName(), tableName, StringComparison.OrdinalIgnoreCase))
            subscriber(args);
        }
      }, true);
    }

    internal void Remove(SubscriptionToken token) => Unregister(token);

    internal void Publish(RowChangedEventArgs args) => Broadcast(args);
  }

  /// <summary>Raised before an edit operation creates a row in the subscribed table.</summary>
  public sealed class RowCreatedEvent : RowEventBase
  {
    public static SubscriptionToken Subscribe(Action<RowChangedEventArgs> action, Table table, bool keepSubscriberAlive = true)
    {
      return Model.EventAggregator.GetEvent<RowCreatedEvent>().RegisterForTable(action, table, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<RowCreatedEvent>().Remove(token);
    }
  }

  /// <summary>Raised before an edit operation stores a changed row of the subscribed table.</summary>
  public sealed class RowChangedEvent : RowEventBase
  {
    public static SubscriptionToken Subscribe(Action<RowChangedEventArgs> action, Table table, bool keepSubscriberAlive = true)
    {
      return Model.EventAggregator.GetEvent<RowChangedEvent>().RegisterForTable(action, table, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<RowChangedEvent>().Remove(token);
    }
  }

  /// <summary>Raised before an edit operation deletes a row of the subscribed table.</summary>
  public sealed class RowDeletedEvent : RowEventBase
  {
    public static SubscriptionToken Subscribe(Action<RowChangedEventArgs> action, Table table, bool keepSubscriberAlive = true)
    {
      return Model.EventAggregator.GetEvent<RowDeletedEvent>().RegisterForTable(action, table, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      Model.EventAggregator.GetEvent<RowDeletedEvent>().Remove(token);
    }
  }
}
