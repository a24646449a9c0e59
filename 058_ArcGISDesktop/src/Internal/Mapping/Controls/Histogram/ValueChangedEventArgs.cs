using System;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.Histogram
{
  /// <summary>
  /// Raised by a histogram when a value of it (its number of bins) changes.
  /// </summary>
  public class ValueChangedEventArgs : EventArgs
  {
  }
}
