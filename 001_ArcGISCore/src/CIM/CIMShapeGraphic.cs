/*
 * Abstract base that adds a name and popup HTML text to a graphic. It persists both strings in
 * XML, JSON and binary form after the base graphic's own data. Derived shape graphics call these
 * members first and then append their own fields. Its binary Serialize writes no class id, leaving
 * that to the concrete class that calls it.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base class for shape graphic classes: <see cref="CIMPointGraphic"/>, <see cref="CIMPolygonGraphic"/> .
  /// </summary>
  public abstract class CIMShapeGraphic : CIMGraphic
  {
    #region Private Constants
    private const string _xml_element_Name = "Name";
    private const string _xml_element_PopupHtmlText = "PopupHtmlText";
    private const string _json_property_name = "name";
    private const string _json_property_popupHtmlText = "popupHtmlText";
    #endregion

    #region Private Fields
    /// <summary>
    /// Both strings stay null until they are set or read.
    /// </summary>
    private string _name;
    private string _popupHtmlText;
    #endregion

    #region Public Properties

    /// <summary>
    /// The name/symbol label of the shape.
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
    /// The popup HTML text of the shape.
    /// </summary>
    public string PopupHtmlText
    {
      get { return _popupHtmlText; }
      set
      {
        _popupHtmlText = value;
        RaisePropertyChanged(_xml_element_PopupHtmlText);
      }
    }
    #endregion

    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first; a true result there means the element is already consumed.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PopupHtmlText)
      {
        _popupHtmlText = reader.ReadBasicElement<string>();
        return true;
      }

      // False passes the element back to the caller as unrecognised by this class or its bases.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<string>(_xml_element_Name, _name, false);
      writer.WriteElement<string>(_xml_element_PopupHtmlText, _popupHtmlText, false);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_popupHtmlText, _popupHtmlText, true);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The fields are filled through ref, so no property change notification fires while reading
      // JSON.
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_popupHtmlText, ref _popupHtmlText);
    }
    #endregion

    #region Implement IPersistableInternal

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Both strings use a character-count length prefix. Reader and writer must agree on
      // StringSizeType, or the prefix is taken as the wrong length.
      _name = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _popupHtmlText = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The writeCLSID argument goes unused here and false goes to the base, because the concrete
    /// subclass writes its own id before calling down.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
      Internal.CIM.BinaryUtil.WriteString(_name, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      Internal.CIM.BinaryUtil.WriteString(_popupHtmlText, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Implement IPersistableInternal

  }
}
