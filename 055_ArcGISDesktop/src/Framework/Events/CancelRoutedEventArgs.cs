namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>Handed to those asked before something closes; setting Cancel keeps it open.</summary>
  public class CancelRoutedEventArgs : System.ComponentModel.CancelEventArgs
  {
  }
}
