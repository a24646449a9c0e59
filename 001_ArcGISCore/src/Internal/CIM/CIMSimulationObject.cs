/*
 * Adds a name and a visibility flag to simulation objects, and carries both through XML, JSON and
 * binary round trips. Each reader and writer calls the base class first and then handles its own
 * two fields, so a subclass's data follows them. Setters raise change notifications keyed by the
 * XML element name.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Media;
using System.Security.Principal;
using ArcGIS.Core.Geometry;

using XmlElementAttribute = System.Xml.Serialization.XmlElementAttribute;
using XmlInclude = System.Xml.Serialization.XmlIncludeAttribute;
using XmlRootAttribute = System.Xml.Serialization.XmlRootAttribute;
using XmlTypeAttribute = System.Xml.Serialization.XmlTypeAttribute;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// Base class for simulation objects in projects.
  /// </summary>
  public abstract class CIMSimulationObject : CIMObject
  {
    #region protected constructors
    /// <exclude />
    /// <summary />
    protected CIMSimulationObject() { }
    #endregion

    #region private constants
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Visible = "Visible";
    private const string _json_property_name = "name";
    private const string _json_property_visible = "visible";
    #endregion

    #region private members
    private string _name;
    /// <summary>
    /// Defaults to true, so XML with no Visible element yields a visible object, since
    /// ReadXmlElement never assigns it then.
    /// </summary>
    private bool _visible = true;
    #endregion

    /// <summary>
    /// Gets or sets the simulation feature's name
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// Gets or sets whether it is visible.
    /// </summary>
    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are matched first. Returning false tells the caller the element belongs to
      // neither this class nor its base.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    /// <exclude />
    /// <summary />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_Visible, _visible);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
      jObject.TrySetSimpleMember<bool>(_json_property_visible, ref _visible);
    }

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary read order must mirror Serialize exactly: the name, prefixed by its character
      // count, then the flag. Any mismatch shifts every later field a subclass reads.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _visible = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The writeCLSID argument is ignored and false is passed on, so this class writes no CLSID
      // itself. Concrete subclasses write their own before calling down, as the shown ones do.
      base.Serialize(writer, false);

      // The CharacterCount size mode must match the one Deserialize uses, or the string length is
      // misread.
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_visible, writer);
    }
  }
}
