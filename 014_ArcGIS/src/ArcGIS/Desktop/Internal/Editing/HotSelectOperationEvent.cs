using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>How an operation of a hot-select tool (split, cut) ended.</summary>
  internal enum ToolOperationEvent
  {
    OperationCompleted,
    OperationFailed
  }

  /// <summary>How the operation ended and, when it failed, why.</summary>
  internal sealed class HotSelectOperationEventArgs : EventArgs
  {
    internal HotSelectOperationEventArgs(ToolOperationEvent operationEvent, string message)
    {
      OperationEvent = operationEvent;
      Message = message;
    }

    internal ToolOperationEvent OperationEvent { get; }

    internal string Message { get; }
  }

  /// <summary>Raised by the hot-select tools when their operation completes or fails; their dialogs show it.</summary>
  internal sealed class HotSelectOperationEvent : CompositePresentationEvent<HotSelectOperationEventArgs>
  {
    internal static SubscriptionToken Subscribe(Action<HotSelectOperationEventArgs> action, bool keepSubscriberAlive = false) =>
      Model.EventAggregator.GetEvent<HotSelectOperationEvent>().Register(action, keepSubscriberAlive);

    internal static void Unsubscribe(SubscriptionToken token) =>
      Model.EventAggregator.GetEvent<HotSelectOperationEvent>().Unregister(token);

    internal static void Publish(ToolOperationEvent operationEvent, string message = null) =>
      Model.EventAggregator.GetEvent<HotSelectOperationEvent>().Broadcast(new HotSelectOperationEventArgs(operationEvent, message));
  }
}
