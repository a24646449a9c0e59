/*
 * Event arguments that pair a message type with its raw JSON payload and a timestamp; Create
 * builds one in a single call.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events;

public class StepMessageEventArgs : EventArgs
{
  public Models.MessageType Type { get; set; }
  public JToken Message { get; set; }

  public long Timestamp { get; set; }

  internal static StepMessageEventArgs Create(Models.MessageType type, JToken t,  long timestamp)
  {
    return new StepMessageEventArgs() { Type = type, Message = t, Timestamp = timestamp };
  }
}
