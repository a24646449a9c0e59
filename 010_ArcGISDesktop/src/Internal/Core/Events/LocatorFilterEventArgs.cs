using System;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  /// <summary>
  /// Carries the locator filter event; the providers that share a filter read no member of it yet.
  /// </summary>
  public class LocatorFilterEventArgs : EventArgs
  {
  }
}
