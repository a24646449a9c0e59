using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Writes objects as XML of the named schema (Geoprocessing.xsd, GISClient.xsd, ...); each derived
  /// serializer names its schema.
  /// </summary>
  public class XsdSerializer
  {
    protected XsdSerializer(string schemaName)
    {
      SchemaName = schemaName;
    }

    /// <summary>The file name of the schema the XML follows.</summary>
    public string SchemaName { get; }

    /// <summary>The object as XML text (UTF-8, no byte order mark); empty for null.</summary>
    public string SerializeObject(object obj)
    {
      if (obj == null)
        return string.Empty;
      var serializer = new XmlSerializer(obj.GetType());
      using var stream = new MemoryStream();
      using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
        serializer.Serialize(writer, obj);
      return Encoding.UTF8.GetString(stream.ToArray());
    }
  }
}
