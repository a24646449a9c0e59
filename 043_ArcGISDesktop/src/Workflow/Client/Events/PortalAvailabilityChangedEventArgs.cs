/*
 * Event arguments reporting whether the portal is now available.
 */
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events;

public class PortalAvailabilityChangedEventArgs : EventArgs
{
  public bool IsAvailable { get; set; }
}
