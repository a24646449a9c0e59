namespace ArcGIS.Desktop.Framework.Utilities
{
  /// <summary>The timer that refreshes the commands while the application is idle.</summary>
  internal sealed class SmartTimer
  {
  }

  /// <summary>Runs queued calls one after another.</summary>
  internal sealed class SerialInvoker
  {
  }
}
