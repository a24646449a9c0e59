// Stand-in for the XML persistence helpers of the MindFusion WPF diagramming library (not served by
// the package registry), written from the model builder's (019) item classes, which write and read
// their own values through the context, and its diagram class, which handles the tag events. Values
// are child elements named after the value; items are referred to by their number in the file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace MindFusion.Diagramming.Wpf
{
  /// <summary>Writes and reads item values while a diagram is saved or loaded.</summary>
  public class XmlPersistContext
  {
    private readonly Diagram _diagram;
    private readonly XmlDocument _document;
    private readonly Dictionary<DiagramItem, int> _numbers = new Dictionary<DiagramItem, int>();
    private readonly Dictionary<int, DiagramItem> _items = new Dictionary<int, DiagramItem>();

    internal XmlPersistContext(Diagram diagram, XmlDocument document)
    {
      _diagram = diagram;
      _document = document;
    }

    internal void Number(DiagramItem item, int number)
    {
      _numbers[item] = number;
      _items[number] = item;
    }

    internal XmlElement AddChild(XmlElement parent, string name)
    {
      XmlElement element = _document.CreateElement(name);
      parent.AppendChild(element);
      return element;
    }

    internal XmlElement AddItemElement(XmlElement parent, string name, DiagramItem item)
    {
      XmlElement element = AddChild(parent, name);
      var (className, version) = Diagram.ClassOf(item.GetType());
      element.SetAttribute("Class", className);
      element.SetAttribute("Id", _numbers[item].ToString(CultureInfo.InvariantCulture));
      element.SetAttribute("Version", version.ToString(CultureInfo.InvariantCulture));
      return element;
    }

    private static string Read(string name, XmlElement parent)
    {
      return (parent[name] as XmlElement)?.InnerText;
    }

    public void WriteString(string value, string name, XmlElement parent)
    {
      if (value != null)
        AddChild(parent, name).InnerText = value;
    }

    public string ReadString(string name, XmlElement parent)
    {
      return Read(name, parent);
    }

    /// <summary>Writes the number of the enumeration value.</summary>
    public void WriteEnum(Enum value, string name, XmlElement parent)
    {
      AddChild(parent, name).InnerText = Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The number of the enumeration value written under the name (0 when there is none).</summary>
    public int ReadEnum(string name, XmlElement parent)
    {
      string text = Read(name, parent);
      return string.IsNullOrEmpty(text) ? 0 : (int)long.Parse(text, CultureInfo.InvariantCulture);
    }

    public void WriteUInt(uint value, string name, XmlElement parent)
    {
      AddChild(parent, name).InnerText = value.ToString(CultureInfo.InvariantCulture);
    }

    public uint ReadUInt(string name, XmlElement parent)
    {
      string text = Read(name, parent);
      return string.IsNullOrEmpty(text) ? 0u : uint.Parse(text, CultureInfo.InvariantCulture);
    }

    internal void WriteInt(int value, string name, XmlElement parent)
    {
      AddChild(parent, name).InnerText = value.ToString(CultureInfo.InvariantCulture);
    }

    internal int ReadInt(string name, XmlElement parent)
    {
      string text = Read(name, parent);
      return string.IsNullOrEmpty(text) ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
    }

    internal void WriteBool(bool value, string name, XmlElement parent)
    {
      AddChild(parent, name).InnerText = value ? "True" : "False";
    }

    internal bool ReadBool(string name, XmlElement parent, bool defaultValue)
    {
      string text = Read(name, parent);
      return string.IsNullOrEmpty(text) ? defaultValue : bool.Parse(text);
    }

    internal void WriteDouble(double value, string name, XmlElement parent)
    {
      AddChild(parent, name).InnerText = value.ToString("R", CultureInfo.InvariantCulture);
    }

    internal double ReadDouble(string name, XmlElement parent, double defaultValue)
    {
      string text = Read(name, parent);
      return string.IsNullOrEmpty(text) ? defaultValue : double.Parse(text, CultureInfo.InvariantCulture);
    }

    internal void WriteRect(Rect value, string name, XmlElement parent)
    {
      AddChild(parent, name).InnerText = value.IsEmpty ? "Empty" : value.ToString(CultureInfo.InvariantCulture);
    }

    internal Rect ReadRect(string name, XmlElement parent)
    {
      string text = Read(name, parent);
      return string.IsNullOrEmpty(text) ? Rect.Empty : Rect.Parse(text);
    }

    /// <summary>
    /// Writes a value that the item was given itself (not a default or styled one) in its string
    /// form; a value whose string form cannot be read back (a gradient brush, say) is left out.
    /// </summary>
    internal void WriteLocalValue(DependencyObject item, DependencyProperty property, XmlElement parent)
    {
      object value = item.ReadLocalValue(property);
      if (value == DependencyProperty.UnsetValue || value == null)
        return;
      var converter = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType);
      string text;
      try
      {
        text = converter.ConvertToInvariantString(value);
        converter.ConvertFromInvariantString(text);
      }
      catch (Exception e) when (e is NotSupportedException || e is FormatException)
      {
        return;
      }
      AddChild(parent, property.Name).InnerText = text;
    }

    internal void ReadLocalValue(DependencyObject item, DependencyProperty property, XmlElement parent)
    {
      string text = Read(property.Name, parent);
      if (text == null)
        return;
      var converter = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType);
      item.SetValue(property, converter.ConvertFromInvariantString(text));
    }

    internal void WriteReference(DiagramItem item, string name, XmlElement parent)
    {
      if (item == null || !_numbers.TryGetValue(item, out int number))
        return;
      XmlElement element = AddChild(parent, name);
      var (className, version) = Diagram.ClassOf(item.GetType());
      element.SetAttribute("Id", number.ToString(CultureInfo.InvariantCulture));
      element.SetAttribute("ClassId", className);
      element.SetAttribute("Version", version.ToString(CultureInfo.InvariantCulture));
    }

    internal DiagramItem ReadReference(string name, XmlElement parent)
    {
      return parent[name] is XmlElement element ? ReadReference(element) : null;
    }

    internal DiagramItem ReadReference(XmlElement element)
    {
      return int.TryParse(element.GetAttribute("Id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) && _items.TryGetValue(number, out var item) ? item : null;
    }

    /// <summary>
    /// Writes a tag or id: the diagram's SerializeTag handlers may write it themselves; otherwise
    /// simple values are written with their type name, and objects of a registered class as that
    /// class's XML.
    /// </summary>
    internal void WriteTag(object owner, string propertyName, object tag, XmlElement parent)
    {
      if (tag == null)
        return;
      XmlElement element = AddChild(parent, propertyName);
      var e = new SerializeTagEventArgs(owner, tag, propertyName, element);
      _diagram.RaiseSerializeTag(e);
      if (e.Handled)
        return;
      TypeCode code = Type.GetTypeCode(tag.GetType());
      if (code != TypeCode.Object)
      {
        element.SetAttribute("Type", code.ToString());
        element.InnerText = Convert.ToString(tag, CultureInfo.InvariantCulture);
        return;
      }
      var (className, _) = Diagram.ClassOf(tag.GetType());
      if (Diagram.TypeOf(className) == null)
      {
        parent.RemoveChild(element);
        return;
      }
      element.SetAttribute("Type", className);
      try
      {
        using (var writer = new StringWriter(CultureInfo.InvariantCulture))
        {
          new XmlSerializer(tag.GetType()).Serialize(writer, tag);
          var tagDocument = new XmlDocument();
          tagDocument.LoadXml(writer.ToString());
          element.AppendChild(_document.ImportNode(tagDocument.DocumentElement, true));
        }
      }
      catch (InvalidOperationException)
      {
        // A class that XML serialization cannot write is left out.
        parent.RemoveChild(element);
      }
    }

    /// <summary>Reads a tag or id written by WriteTag, letting the diagram's DeserializeTag handlers supply it.</summary>
    internal object ReadTag(object owner, string propertyName, XmlElement parent)
    {
      if (!(parent[propertyName] is XmlElement element))
        return null;
      var e = new SerializeTagEventArgs(owner, null, propertyName, element);
      _diagram.RaiseDeserializeTag(e);
      if (e.Handled)
        return e.Tag;
      string type = element.GetAttribute("Type");
      if (Enum.TryParse(type, out TypeCode code) && code != TypeCode.Object && code != TypeCode.Empty)
        return Convert.ChangeType(element.InnerText, code, CultureInfo.InvariantCulture);
      Type tagType = Diagram.TypeOf(type);
      if (tagType == null || element.FirstChild == null)
        return null;
      try
      {
        using (var reader = new StringReader(element.InnerXml))
          return new XmlSerializer(tagType).Deserialize(reader);
      }
      catch (InvalidOperationException)
      {
        return null;
      }
    }
  }

  /// <summary>The tag or id being written or read, and the element that holds it.</summary>
  public class SerializeTagEventArgs : EventArgs
  {
    public SerializeTagEventArgs(object obj, object tag, string propertyName, XmlElement representation)
    {
      Object = obj;
      Tag = tag;
      PropertyName = propertyName;
      Representation = representation;
    }

    /// <summary>The diagram or item that owns the value.</summary>
    public object Object { get; }

    /// <summary>The value written, or the value read (set by a handler that reads it).</summary>
    public object Tag { get; set; }

    /// <summary>"Tag" or "Id".</summary>
    public string PropertyName { get; }

    /// <summary>The element that holds the value in the document.</summary>
    public XmlElement Representation { get; }

    /// <summary>Set by a handler that has written or read the value itself.</summary>
    public bool Handled { get; set; }
  }
}
