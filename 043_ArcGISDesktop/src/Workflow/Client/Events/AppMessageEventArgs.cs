/*
 * Event arguments that pair a typed message with a timestamp; Create infers the message type from
 * its argument.
 */
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events;

public class AppMessageEventArgs
{
  internal static AppMessageEventArgs<T> Create<T>(T t, long timestamp)
  {
    return new AppMessageEventArgs<T>() { Message = t, Timestamp = timestamp };
  }
}

public class AppMessageEventArgs<T> : EventArgs
{
  public T Message { get; set; }
  public long Timestamp { get; set; }
}
