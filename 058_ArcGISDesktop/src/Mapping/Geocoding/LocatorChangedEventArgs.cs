/*
 * Carries the kind of locator change, fixed at construction, to the event's handlers.
 */
using System;

namespace ArcGIS.Desktop.Mapping.Geocoding
{
  /// <summary>How a map's locators changed.</summary>
  public sealed class LocatorChangedEventArgs : EventArgs
  {
    public LocatorChangedEventArgs(LocatorChangedType changeType)
    {
      ChangeType = changeType;
    }

    public LocatorChangedType ChangeType { get; }
  }
}
