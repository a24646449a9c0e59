using System.Diagnostics;
using System.IO;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>Shows a geodata transform's XML: written to a temporary .xml file opened by the system's viewer.</summary>
    internal static void ShowGeodataXformXML(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return;
      string path = Path.Combine(Path.GetTempPath(), $"GeodataXform_{Path.GetRandomFileName()}.xml");
      File.WriteAllText(path, xml);
      Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
    }
  }
}
