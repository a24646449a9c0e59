/*
 * Event arguments reporting whether the user is now signed in.
 */
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events;

public class ConnectionChangedEventArgs : EventArgs
{
  public bool IsSignedIn { get; set; }
}
