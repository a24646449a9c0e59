/*
 * Serializes a value with an XmlSerializer built for its static type T into a UTF-8 memory stream,
 * then reads that stream back as a string.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  /// <summary>
  /// Serializes objects to UTF-8 XML text.
  /// </summary>
  internal sealed class XmlConverter
  {
    internal static string Serialize<T>(T serializable)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(T));
      MemoryStream ms = new MemoryStream();
      XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8);
      serializer.Serialize(writer, serializable);
      writer.Flush();
      // Flush must come before the rewind so buffered writer output is in the stream when it is
      // read.
      ms.Seek(0, SeekOrigin.Begin);
      StreamReader streamReader = new StreamReader(ms, Encoding.UTF8);
      return streamReader.ReadToEnd();
    }

  }
}
