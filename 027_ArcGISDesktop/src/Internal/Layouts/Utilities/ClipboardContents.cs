using System;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>The elements put on the clipboard as XML: their CIM, the container they came from, its page unit and their extent there.</summary>
  [Serializable]
  public class ClipboardContents
  {
    public string SourceURI { get; set; }
    public int UnitID { get; set; }
    public double XMin { get; set; }
    public double YMin { get; set; }
    public double XMax { get; set; }
    public double YMax { get; set; }
    public string Elements { get; set; }
  }
}
