using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer file (.lyrx) read from disk: its CIM layer document (the layer definitions it holds). Written from its
  /// caller, the geoprocessing field expression control, which reads the data connection of a layer file's first layer.
  /// </summary>
  public class LayerDocument
  {
    private readonly string _path;

    /// <summary>The layer file at the path.</summary>
    public LayerDocument(string layerFilePath)
    {
      _path = layerFilePath;
    }

    /// <summary>The file's layer document (its JSON read as a CIM layer document).</summary>
    public CIMLayerDocument GetCIMLayerDocument() => File.ReadAllText(_path).FromJson<CIMLayerDocument>();
  }
}
