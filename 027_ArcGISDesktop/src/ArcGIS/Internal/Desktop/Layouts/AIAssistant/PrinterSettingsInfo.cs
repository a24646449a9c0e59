namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>The printer settings of an assistant's print request (printing a layout is answered as not supported).</summary>
  internal class PrinterSettingsInfo
  {
  }
}
