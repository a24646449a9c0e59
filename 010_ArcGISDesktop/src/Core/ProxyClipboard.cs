using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Catalog items copied or cut: put on the system clipboard as XML under a format of their own,
  /// so that another catalog window (or another instance) can paste them; the same XML is what a
  /// drag carries.
  /// </summary>
  public static class ProxyClipboard
  {
    private const string ClipboardFormat = "ArcGIS.Desktop.Core.ClipboardItems";
    private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(List<ClipboardItem>));

    public static void Put(List<ClipboardItem> clipboardItems)
    {
      Clipboard.SetData(ClipboardFormat, XmlSerializeClipboardItemList(clipboardItems));
    }

    /// <summary>The catalog items on the clipboard; empty when it holds none.</summary>
    public static List<ClipboardItem> Get()
    {
      if (!Clipboard.ContainsData(ClipboardFormat))
        return new List<ClipboardItem>();
      return DeserializeClipboardItemListFromXml(Clipboard.GetData(ClipboardFormat) as string);
    }

    public static string XmlSerializeClipboardItemList(List<ClipboardItem> clipboardItems)
    {
      using (var writer = new StringWriter())
      {
        _serializer.Serialize(writer, clipboardItems ?? new List<ClipboardItem>());
        return writer.ToString();
      }
    }

    /// <summary>The items written by <see cref="XmlSerializeClipboardItemList"/>; empty for no or other text.</summary>
    public static List<ClipboardItem> DeserializeClipboardItemListFromXml(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return new List<ClipboardItem>();
      try
      {
        using (var reader = new StringReader(xml))
          return _serializer.Deserialize(reader) as List<ClipboardItem> ?? new List<ClipboardItem>();
      }
      catch (System.InvalidOperationException)
      {
        return new List<ClipboardItem>();
      }
    }
  }
}
